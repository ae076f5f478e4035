/*
 * Shows the black and red nodes within searchRadius of a point, then every data line holding any
 * of their names as a whole comma-separated field. SetKeyGraph must be called first to supply the
 * analysis and the lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace keygraph.Control
{
	/// <summary>
	/// 検索パレット：グラフ上の点の近くのノードと、その語を含むデータの行を表示する
	/// </summary>
	public class SearchPaletteControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox textBox1;
		private KeyGraphAnalyze kga;
		private string[] dataLines;

		/// <summary>
		/// 点からこの距離までのノードを探す
		/// </summary>
		private int searchRadius = 40;

		public SearchPaletteControl()
		{
			InitializeComponent();
		}

		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.WordWrap = false;
			// 
			// SearchPaletteControl
			// 
			this.Controls.Add(this.textBox1);
			this.Name = "SearchPaletteControl";
			this.Size = new System.Drawing.Size(200, 300);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public void SetKeyGraph(KeyGraphAnalyze kga, string[] dataLines)
		{
			this.kga = kga;
			this.dataLines = dataLines;
			textBox1.Text = "";
		}

		/// <summary>
		/// 点 (x, y) の近くのノードと、その語のどれかを含むデータの行
		/// </summary>
		public void Search(int x, int y)
		{
			List<string> words = new List<string>();
			foreach (ItemNode node in kga.Nodes.BlackRedNodeList)
			{
				// From (0,0), a node at (24,32) is exactly 40 away and counts; one at (30,40) is
				// 50 away and does not.
				if (Math.Sqrt(Math.Pow(node.X - x, 2) + Math.Pow(node.Y - y, 2)) <= searchRadius)
				{
					words.Add(node.Name);
				}
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Join(",", words.ToArray()) + "\r\n");
			for (int i = 0; i < dataLines.Length; i++)
			{
				// Fields are matched whole, not as substrings, so the word "b" matches the line
				// "a,b" but not "a,bc".
				foreach (string word in dataLines[i].Split(','))
				{
					if (words.Contains(word))
					{
						sb.Append((i + 1) + ": " + dataLines[i] + "\r\n");
						// One match is enough, so each line is listed once, with a number counted
						// from 1.
						break;
					}
				}
			}
			textBox1.Text = sb.ToString();
		}
	}
}
