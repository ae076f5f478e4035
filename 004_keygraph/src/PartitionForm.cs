using System.Windows.Forms;

namespace keygraph
{
	public class PartitionForm : System.Windows.Forms.Form
	{
	}
}
