/*
 * Collects the input file path and the KeyGraph settings in a modal dialog and hands them to the
 * caller. After the dialog returns OK, the caller reads the numeric and sort-type properties and
 * calls SetSetting to push the link-match flag and the four word lists onto a KeyGraphAnalyze
 * object. No property keeps a copy: each getter reads the current value of its control. The dialog
 * closes with OK only when the chosen file exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// データを開くフォーム：CSV ファイルと KeyGraph の解析の設定を選ぶ
	/// </summary>
	public class OpenFileForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonFile;
		private System.Windows.Forms.Label labelBlackNode;
		private System.Windows.Forms.NumericUpDown numericBlackNode;
		private System.Windows.Forms.Label labelBlackLink;
		private System.Windows.Forms.NumericUpDown numericBlackLink;
		private System.Windows.Forms.Label labelRedNode;
		private System.Windows.Forms.NumericUpDown numericRedNode;
		private System.Windows.Forms.Label labelMaxLink;
		private System.Windows.Forms.NumericUpDown numericMaxLink;
		private System.Windows.Forms.Label labelCutCount;
		private System.Windows.Forms.NumericUpDown numericCutCount;
		private System.Windows.Forms.Label labelBlackSort;
		private System.Windows.Forms.ComboBox comboBlackSort;
		private System.Windows.Forms.Label labelRedSort;
		private System.Windows.Forms.ComboBox comboRedSort;
		private System.Windows.Forms.CheckBox checkLinkMatch;
		private System.Windows.Forms.Label labelForceBlack;
		private System.Windows.Forms.TextBox textForceBlack;
		private System.Windows.Forms.Label labelForceRed;
		private System.Windows.Forms.TextBox textForceRed;
		private System.Windows.Forms.Label labelCandidacy;
		private System.Windows.Forms.TextBox textCandidacy;
		private System.Windows.Forms.Label labelFilter;
		private System.Windows.Forms.TextBox textFilter;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		public OpenFileForm()
		{
			InitializeComponent();
			// Enum.GetNames returns names ordered by value. An item's index therefore equals its
			// Sort.Type value only while the values run 0, 1, 2… without gaps. The SelectedIndex
			// assignments here and the casts in BlackLinkSortType and RedLinkSortType depend on
			// that.
			comboBlackSort.Items.AddRange(Enum.GetNames(typeof(Sort.Type)));
			comboRedSort.Items.AddRange(Enum.GetNames(typeof(Sort.Type)));
			comboBlackSort.SelectedIndex = (int)Sort.Type.Jaccard;
			comboRedSort.SelectedIndex = (int)Sort.Type.Match;
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelFile = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonFile = new System.Windows.Forms.Button();
			this.labelBlackNode = new System.Windows.Forms.Label();
			this.numericBlackNode = new System.Windows.Forms.NumericUpDown();
			this.labelBlackLink = new System.Windows.Forms.Label();
			this.numericBlackLink = new System.Windows.Forms.NumericUpDown();
			this.labelRedNode = new System.Windows.Forms.Label();
			this.numericRedNode = new System.Windows.Forms.NumericUpDown();
			this.labelMaxLink = new System.Windows.Forms.Label();
			this.numericMaxLink = new System.Windows.Forms.NumericUpDown();
			this.labelCutCount = new System.Windows.Forms.Label();
			this.numericCutCount = new System.Windows.Forms.NumericUpDown();
			this.labelBlackSort = new System.Windows.Forms.Label();
			this.comboBlackSort = new System.Windows.Forms.ComboBox();
			this.labelRedSort = new System.Windows.Forms.Label();
			this.comboRedSort = new System.Windows.Forms.ComboBox();
			this.checkLinkMatch = new System.Windows.Forms.CheckBox();
			this.labelForceBlack = new System.Windows.Forms.Label();
			this.textForceBlack = new System.Windows.Forms.TextBox();
			this.labelForceRed = new System.Windows.Forms.Label();
			this.textForceRed = new System.Windows.Forms.TextBox();
			this.labelCandidacy = new System.Windows.Forms.Label();
			this.textCandidacy = new System.Windows.Forms.TextBox();
			this.labelFilter = new System.Windows.Forms.Label();
			this.textFilter = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// file
			// 
			this.labelFile.Location = new System.Drawing.Point(8, 12);
			this.labelFile.Size = new System.Drawing.Size(110, 16);
			this.labelFile.Text = "データファイル";
			this.textBoxFile.Location = new System.Drawing.Point(120, 8);
			this.textBoxFile.Size = new System.Drawing.Size(240, 19);
			this.buttonFile.Location = new System.Drawing.Point(366, 7);
			this.buttonFile.Size = new System.Drawing.Size(60, 22);
			this.buttonFile.Text = "参照";
			this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
			// 
			// numbers
			// 
			this.labelBlackNode.Location = new System.Drawing.Point(8, 40);
			this.labelBlackNode.Size = new System.Drawing.Size(110, 16);
			this.labelBlackNode.Text = "黒ノード数";
			this.numericBlackNode.Location = new System.Drawing.Point(120, 36);
			this.numericBlackNode.Maximum = 10000;
			this.numericBlackNode.Value = 30;
			this.labelBlackLink.Location = new System.Drawing.Point(8, 66);
			this.labelBlackLink.Size = new System.Drawing.Size(110, 16);
			this.labelBlackLink.Text = "黒リンク数";
			this.numericBlackLink.Location = new System.Drawing.Point(120, 62);
			this.numericBlackLink.Maximum = 10000;
			this.numericBlackLink.Value = 30;
			this.labelRedNode.Location = new System.Drawing.Point(8, 92);
			this.labelRedNode.Size = new System.Drawing.Size(110, 16);
			this.labelRedNode.Text = "赤ノード数";
			this.numericRedNode.Location = new System.Drawing.Point(120, 88);
			this.numericRedNode.Maximum = 10000;
			this.numericRedNode.Value = 10;
			this.labelMaxLink.Location = new System.Drawing.Point(8, 118);
			this.labelMaxLink.Size = new System.Drawing.Size(110, 16);
			this.labelMaxLink.Text = "最大リンク数";
			this.numericMaxLink.Location = new System.Drawing.Point(120, 114);
			this.numericMaxLink.Maximum = 10000;
			this.numericMaxLink.Value = 5;
			this.labelCutCount.Location = new System.Drawing.Point(8, 144);
			this.labelCutCount.Size = new System.Drawing.Size(110, 16);
			this.labelCutCount.Text = "丸総数の下限値";
			this.numericCutCount.Location = new System.Drawing.Point(120, 140);
			this.numericCutCount.Maximum = 10000;
			this.numericCutCount.Value = 1;
			// 
			// sort types
			// 
			this.labelBlackSort.Location = new System.Drawing.Point(8, 170);
			this.labelBlackSort.Size = new System.Drawing.Size(110, 16);
			this.labelBlackSort.Text = "黒リンクの指数";
			this.comboBlackSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBlackSort.Location = new System.Drawing.Point(120, 166);
			this.comboBlackSort.Size = new System.Drawing.Size(120, 20);
			this.labelRedSort.Location = new System.Drawing.Point(8, 196);
			this.labelRedSort.Size = new System.Drawing.Size(110, 16);
			this.labelRedSort.Text = "赤リンクの指数";
			this.comboRedSort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboRedSort.Location = new System.Drawing.Point(120, 192);
			this.comboRedSort.Size = new System.Drawing.Size(120, 20);
			this.checkLinkMatch.Location = new System.Drawing.Point(120, 218);
			this.checkLinkMatch.Size = new System.Drawing.Size(240, 20);
			this.checkLinkMatch.Text = "リンクマッチで黒リンクを計算";
			// 
			// word lists
			// 
			this.labelForceBlack.Location = new System.Drawing.Point(8, 248);
			this.labelForceBlack.Size = new System.Drawing.Size(110, 16);
			this.labelForceBlack.Text = "強制黒ノード";
			this.textForceBlack.Location = new System.Drawing.Point(120, 244);
			this.textForceBlack.Size = new System.Drawing.Size(306, 19);
			this.labelForceRed.Location = new System.Drawing.Point(8, 274);
			this.labelForceRed.Size = new System.Drawing.Size(110, 16);
			this.labelForceRed.Text = "強制赤ノード";
			this.textForceRed.Location = new System.Drawing.Point(120, 270);
			this.textForceRed.Size = new System.Drawing.Size(306, 19);
			this.labelCandidacy.Location = new System.Drawing.Point(8, 300);
			this.labelCandidacy.Size = new System.Drawing.Size(110, 16);
			this.labelCandidacy.Text = "赤ノード候補";
			this.textCandidacy.Location = new System.Drawing.Point(120, 296);
			this.textCandidacy.Size = new System.Drawing.Size(306, 19);
			this.labelFilter.Location = new System.Drawing.Point(8, 326);
			this.labelFilter.Size = new System.Drawing.Size(110, 16);
			this.labelFilter.Text = "フィルター";
			this.textFilter.Location = new System.Drawing.Point(120, 322);
			this.textFilter.Size = new System.Drawing.Size(306, 19);
			// 
			// buttons
			// 
			this.buttonOK.Location = new System.Drawing.Point(270, 356);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(351, 356);
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.Text = "キャンセル";
			this.openFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			// 
			// OpenFileForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 388);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelFile, this.textBoxFile, this.buttonFile,
				this.labelBlackNode, this.numericBlackNode, this.labelBlackLink, this.numericBlackLink,
				this.labelRedNode, this.numericRedNode, this.labelMaxLink, this.numericMaxLink,
				this.labelCutCount, this.numericCutCount, this.labelBlackSort, this.comboBlackSort,
				this.labelRedSort, this.comboRedSort, this.checkLinkMatch,
				this.labelForceBlack, this.textForceBlack, this.labelForceRed, this.textForceRed,
				this.labelCandidacy, this.textCandidacy, this.labelFilter, this.textFilter,
				this.buttonOK, this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenFileForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "データを開く";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public string FileName
		{
			get { return textBoxFile.Text; }
		}

		public int BlackNodeNum
		{
			// NumericUpDown.Value is a decimal. Every number box here keeps the default 0 decimal
			// places and is limited to 0–10000, so the cast to int drops nothing.
			get { return (int)numericBlackNode.Value; }
		}

		public int BlackLinkNum
		{
			get { return (int)numericBlackLink.Value; }
		}

		public int RedNodeNum
		{
			get { return (int)numericRedNode.Value; }
		}

		public int MaxLinkCount
		{
			get { return (int)numericMaxLink.Value; }
		}

		public int CutCount
		{
			get { return (int)numericCutCount.Value; }
		}

		public Sort.Type BlackLinkSortType
		{
			get { return (Sort.Type)comboBlackSort.SelectedIndex; }
		}

		public Sort.Type RedLinkSortType
		{
			get { return (Sort.Type)comboRedSort.SelectedIndex; }
		}

		/// <summary>
		/// カンマ区切りの語のリスト（空なら null）
		/// </summary>
		private static string[] WordList(TextBox textBox)
		{
			// Splits on the ASCII comma, the ideographic comma and the half-width space, and drops
			// empty pieces. For example, "A、B  C," gives {A, B, C}. Full-width spaces and tabs are
			// not separators.
			string[] list = textBox.Text.Split(new char[] { ',', '、', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Empty text, or text made only of separators, returns null. SetSetting then sets the
			// matching Use flag to false.
			return list.Length > 0 ? list : null;
		}

		/// <summary>
		/// リンクマッチと語のリストの設定を解析に渡す
		/// </summary>
		public void SetSetting(KeyGraphAnalyze kga)
		{
			kga.UseLinkMatch = checkLinkMatch.Checked;
			kga.ForceBlackNodes = WordList(textForceBlack);
			// Each Use flag is derived from its own list, so after this call a list and its flag
			// always agree.
			kga.UseForceBlackNode = kga.ForceBlackNodes != null;
			kga.ForceRedNodes = WordList(textForceRed);
			kga.UseForceRedNode = kga.ForceRedNodes != null;
			kga.RedNodeCandidacyList = WordList(textCandidacy);
			kga.UseRedNodeCandidacy = kga.RedNodeCandidacyList != null;
			kga.FilterList = WordList(textFilter);
			kga.UseFilter = kga.FilterList != null;
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxFile.Text = openFileDialog1.FileName;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Setting DialogResult is what ends the modal ShowDialog, so an unknown path keeps the
			// dialog open. Cancel closes through its own DialogResult and skips this check.
			if (!System.IO.File.Exists(textBoxFile.Text))
			{
				MessageBox.Show("データファイルを選んでください");
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
