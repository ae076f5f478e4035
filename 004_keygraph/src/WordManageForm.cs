using System.Windows.Forms;

namespace keygraph
{
	public class WordManageForm : System.Windows.Forms.Form
	{
	}
}
