using System.Windows.Forms;

namespace KeyGraph.NodeImage
{
	public class ImageSetFrom : System.Windows.Forms.Form
	{
	}
}
