using System.Windows.Forms;

namespace keygraph
{
	public class GraphStyleForm : System.Windows.Forms.Form
	{
		public void SetGraphStyle(GraphStyle gs)
		{
		}
	}
}
