/*
 * Shows every open data form in a list, and on Apply reanalyzes each one with the same three
 * counts from the spin boxes. The list is rebuilt from the shared DataFormManage when the window
 * is built and every time it is activated. Forms opened or closed elsewhere therefore appear once
 * this window gets focus again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// 一括処理：開いているすべてのデータフォームを同じ数（黒ノード、黒リンク、赤ノード）で解析しなおす
	/// </summary>
	public class DataFormManageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label labelBlackNode;
		private System.Windows.Forms.NumericUpDown numericBlackNode;
		private System.Windows.Forms.Label labelBlackLink;
		private System.Windows.Forms.NumericUpDown numericBlackLink;
		private System.Windows.Forms.Label labelRedNode;
		private System.Windows.Forms.NumericUpDown numericRedNode;
		private System.Windows.Forms.Button buttonApply;

		private DataFormManage dataFormManage;

		public DataFormManageForm(DataFormManage dfm)
		{
			InitializeComponent();
			dataFormManage = dfm;
			ListUpdate();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.labelBlackNode = new System.Windows.Forms.Label();
			this.numericBlackNode = new System.Windows.Forms.NumericUpDown();
			this.labelBlackLink = new System.Windows.Forms.Label();
			this.numericBlackLink = new System.Windows.Forms.NumericUpDown();
			this.labelRedNode = new System.Windows.Forms.Label();
			this.numericRedNode = new System.Windows.Forms.NumericUpDown();
			this.buttonApply = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(8, 8);
			this.listBox1.Size = new System.Drawing.Size(260, 100);
			this.listBox1.DisplayMember = "Text";
			// 
			// numbers
			// 
			this.labelBlackNode.Location = new System.Drawing.Point(8, 120);
			this.labelBlackNode.Size = new System.Drawing.Size(100, 16);
			this.labelBlackNode.Text = "黒ノード数";
			this.numericBlackNode.Location = new System.Drawing.Point(110, 116);
			this.numericBlackNode.Maximum = 10000;
			this.numericBlackNode.Value = 30;
			this.labelBlackLink.Location = new System.Drawing.Point(8, 146);
			this.labelBlackLink.Size = new System.Drawing.Size(100, 16);
			this.labelBlackLink.Text = "黒リンク数";
			this.numericBlackLink.Location = new System.Drawing.Point(110, 142);
			this.numericBlackLink.Maximum = 10000;
			this.numericBlackLink.Value = 30;
			this.labelRedNode.Location = new System.Drawing.Point(8, 172);
			this.labelRedNode.Size = new System.Drawing.Size(100, 16);
			this.labelRedNode.Text = "赤ノード数";
			this.numericRedNode.Location = new System.Drawing.Point(110, 168);
			this.numericRedNode.Maximum = 10000;
			this.numericRedNode.Value = 10;
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(193, 196);
			this.buttonApply.Size = new System.Drawing.Size(75, 23);
			this.buttonApply.Text = "適用";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// DataFormManageForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(276, 228);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.listBox1, this.labelBlackNode, this.numericBlackNode, this.labelBlackLink,
				this.numericBlackLink, this.labelRedNode, this.numericRedNode, this.buttonApply});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DataFormManageForm";
			this.Text = "一括処理";
			this.Activated += new System.EventHandler(this.DataFormManageForm_Activated);
			this.ResumeLayout(false);
		}
		#endregion

		private void ListUpdate()
		{
			listBox1.Items.Clear();
			foreach (DataForm form in dataFormManage.List)
			{
				listBox1.Items.Add(form);
			}
		}

		private void DataFormManageForm_Activated(object sender, EventArgs e)
		{
			ListUpdate();
		}

		private void buttonApply_Click(object sender, EventArgs e)
		{
			// The spin boxes hold whole numbers from 0 to 10000, so the casts from decimal to int
			// lose nothing.
			foreach (DataForm form in dataFormManage.List)
			{
				form.Reanalyze((int)numericBlackNode.Value, (int)numericBlackLink.Value, (int)numericRedNode.Value);
			}
		}
	}
}
