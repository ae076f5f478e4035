/*
 * A list of the red nodes that are not black nodes. Double-clicking one asks the graph control to
 * draw or clear its proposed red links. SortDistance reorders the list by distance from a point.
 * SetKeyGraph must run before either, since graph and kga start null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using keygraph.Draw;

namespace keygraph.Control
{
	/// <summary>
	/// 赤ノードパレット：赤ノードの一覧。選んだ赤ノードの赤リンクの提案をグラフに描く。
	/// </summary>
	public class RedNodePaletteControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListBox listBox1;
		private MixKeyGraphControl2 graph;
		private KeyGraphAnalyze kga;

		public RedNodePaletteControl()
		{
			InitializeComponent();
		}

		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox1.DisplayMember = "Name";
			this.listBox1.Name = "listBox1";
			this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
			// 
			// RedNodePaletteControl
			// 
			this.Controls.Add(this.listBox1);
			this.Name = "RedNodePaletteControl";
			this.Size = new System.Drawing.Size(200, 300);
			this.ResumeLayout(false);
		}
		#endregion

		public void SetKeyGraph(MixKeyGraphControl2 graph, KeyGraphAnalyze kga)
		{
			this.graph = graph;
			this.kga = kga;
			listBox1.Items.Clear();
			foreach (ItemNode node in kga.Nodes.RedNodeListWithoutBlackNode)
			{
				listBox1.Items.Add(node);
			}
		}

		/// <summary>
		/// 点 (x, y) に近い順に並べ替える
		/// </summary>
		public void SortDistance(int x, int y)
		{
			// The list is copied first, so sorting does not reorder the analysis's own list.
			List<ItemNode> nodes = new List<ItemNode>(kga.Nodes.RedNodeListWithoutBlackNode);
			nodes.Sort(delegate(ItemNode a, ItemNode b)
			{
				// Squared distances give the same order as real ones without a square root; from
				// (0,0), a node at (3,4) scores 25 and comes before (6,0) at 36.
				double da = Math.Pow(a.X - x, 2) + Math.Pow(a.Y - y, 2);
				double db = Math.Pow(b.X - x, 2) + Math.Pow(b.Y - y, 2);
				return da.CompareTo(db);
			});
			listBox1.Items.Clear();
			foreach (ItemNode node in nodes)
			{
				listBox1.Items.Add(node);
			}
		}

		/// <summary>
		/// 選んだ赤ノードの提案を描く（もう一度選ぶと消す）
		/// </summary>
		private void listBox1_DoubleClick(object sender, EventArgs e)
		{
			if (listBox1.SelectedItem != null)
			{
				graph.ProposeRedNode((ItemNode)listBox1.SelectedItem);
			}
		}
	}
}
