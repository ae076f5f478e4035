using System.Windows.Forms;

namespace keygraph
{
	public class ChasenForm : System.Windows.Forms.Form
	{
	}
}
