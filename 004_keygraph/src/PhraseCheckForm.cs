using System.Windows.Forms;

namespace keygraph
{
	public class PhraseCheckForm : System.Windows.Forms.Form
	{
	}
}
