/*
 * Shows one node's name, its frequency and whether it is a black or a red node (blank if neither).
 * Below that is a read-only grid bound to the table the node builds for its red-link candidates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// ノード（語）の情報：名前、頻度、色と、赤リンク候補の表
	/// </summary>
	public class ItemNodeView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView dataGridView1;

		public ItemNodeView(ItemNode node)
		{
			InitializeComponent();
			string color = node.IsBlackNode ? "黒ノード" : (node.IsRedNode ? "赤ノード" : "");
			label1.Text = node.Name + "　頻度 " + node.ItemCount + "　" + color;
			Text = node.Name;
			dataGridView1.DataSource = node.CreatePreRedLinkTable();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(600, 24);
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataGridView1
			// 
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.AllowUserToAddRows = false;
			// 
			// ItemNodeView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(600, 300);
			this.Controls.Add(this.dataGridView1);
			this.Controls.Add(this.label1);
			this.Name = "ItemNodeView";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
