/*
 * Drives one PhraseCheck object through the phrase workflow. It loads a CSV, counts adjacent word
 * pairs above a minimum, and then either writes the data with the checked pairs joined or collects
 * those pairs into a phrase dictionary. The dictionary lives as editable text in textBoxDic:
 * adding, opening and saving all work on that text. Importing loads the dictionary's phrases into
 * the same PhraseCheck so that Convert can apply them to another file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// 語句チェック：隣り合う語の組を数え、選んだ組を一語につなぐ。語句辞書の作成、読み込み、取り込みと変換
	/// </summary>
	public class PhraseCheckForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelFile;
		private System.Windows.Forms.TextBox textBoxFile;
		private System.Windows.Forms.Button buttonFile;
		private System.Windows.Forms.Label labelCount;
		private System.Windows.Forms.NumericUpDown numericCount;
		private System.Windows.Forms.Button buttonAnalyze;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Button buttonAdopt;
		private System.Windows.Forms.Label labelDic;
		private System.Windows.Forms.TextBox textBoxDic;
		private System.Windows.Forms.Button buttonDicCreate;
		private System.Windows.Forms.Button buttonDicOpen;
		private System.Windows.Forms.Button buttonDicSave;
		private System.Windows.Forms.Button buttonImport;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.TextBox textBoxHeader;
		private System.Windows.Forms.Label labelFooter;
		private System.Windows.Forms.TextBox textBoxFooter;
		private System.Windows.Forms.Button buttonConvert;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openDicDialog;
		private System.Windows.Forms.SaveFileDialog saveDicDialog;

		/// <summary>
		/// A single instance is used by every handler, so its state carries over from one button to
		/// the next.
		/// </summary>
		private keygraph.PhraseCheck.PhraseCheck phraseCheck = new keygraph.PhraseCheck.PhraseCheck();

		public PhraseCheckForm()
		{
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelFile = new System.Windows.Forms.Label();
			this.textBoxFile = new System.Windows.Forms.TextBox();
			this.buttonFile = new System.Windows.Forms.Button();
			this.labelCount = new System.Windows.Forms.Label();
			this.numericCount = new System.Windows.Forms.NumericUpDown();
			this.buttonAnalyze = new System.Windows.Forms.Button();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.buttonAdopt = new System.Windows.Forms.Button();
			this.labelDic = new System.Windows.Forms.Label();
			this.textBoxDic = new System.Windows.Forms.TextBox();
			this.buttonDicCreate = new System.Windows.Forms.Button();
			this.buttonDicOpen = new System.Windows.Forms.Button();
			this.buttonDicSave = new System.Windows.Forms.Button();
			this.buttonImport = new System.Windows.Forms.Button();
			this.labelHeader = new System.Windows.Forms.Label();
			this.textBoxHeader = new System.Windows.Forms.TextBox();
			this.labelFooter = new System.Windows.Forms.Label();
			this.textBoxFooter = new System.Windows.Forms.TextBox();
			this.buttonConvert = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openDicDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveDicDialog = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// data
			// 
			this.labelFile.Location = new System.Drawing.Point(8, 12);
			this.labelFile.Size = new System.Drawing.Size(70, 16);
			this.labelFile.Text = "データ";
			this.textBoxFile.Location = new System.Drawing.Point(80, 8);
			this.textBoxFile.ReadOnly = true;
			this.textBoxFile.Size = new System.Drawing.Size(150, 19);
			this.buttonFile.Location = new System.Drawing.Point(236, 7);
			this.buttonFile.Size = new System.Drawing.Size(60, 22);
			this.buttonFile.Text = "開く";
			this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
			this.labelCount.Location = new System.Drawing.Point(8, 40);
			this.labelCount.Size = new System.Drawing.Size(70, 16);
			this.labelCount.Text = "最小出現数";
			this.numericCount.Location = new System.Drawing.Point(80, 36);
			this.numericCount.Maximum = 10000;
			this.numericCount.Size = new System.Drawing.Size(60, 19);
			this.numericCount.Value = 2;
			this.buttonAnalyze.Location = new System.Drawing.Point(236, 35);
			this.buttonAnalyze.Size = new System.Drawing.Size(60, 22);
			this.buttonAnalyze.Text = "解析";
			this.buttonAnalyze.Click += new System.EventHandler(this.buttonAnalyze_Click);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(8, 64);
			this.checkedListBox1.Size = new System.Drawing.Size(288, 280);
			// 
			// buttonAdopt
			// 
			this.buttonAdopt.Location = new System.Drawing.Point(8, 352);
			this.buttonAdopt.Size = new System.Drawing.Size(140, 23);
			this.buttonAdopt.Text = "採用して保存";
			this.buttonAdopt.Click += new System.EventHandler(this.buttonAdopt_Click);
			// 
			// dictionary
			// 
			this.labelDic.Location = new System.Drawing.Point(308, 12);
			this.labelDic.Size = new System.Drawing.Size(70, 16);
			this.labelDic.Text = "語句辞書";
			this.buttonDicCreate.Location = new System.Drawing.Point(308, 35);
			this.buttonDicCreate.Size = new System.Drawing.Size(90, 22);
			this.buttonDicCreate.Text = "辞書に追加";
			this.buttonDicCreate.Click += new System.EventHandler(this.buttonDicCreate_Click);
			this.buttonDicOpen.Location = new System.Drawing.Point(404, 35);
			this.buttonDicOpen.Size = new System.Drawing.Size(60, 22);
			this.buttonDicOpen.Text = "開く";
			this.buttonDicOpen.Click += new System.EventHandler(this.buttonDicOpen_Click);
			this.buttonDicSave.Location = new System.Drawing.Point(470, 35);
			this.buttonDicSave.Size = new System.Drawing.Size(60, 22);
			this.buttonDicSave.Text = "保存";
			this.buttonDicSave.Click += new System.EventHandler(this.buttonDicSave_Click);
			this.textBoxDic.Location = new System.Drawing.Point(308, 64);
			this.textBoxDic.Multiline = true;
			this.textBoxDic.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxDic.Size = new System.Drawing.Size(222, 200);
			this.textBoxDic.WordWrap = false;
			this.buttonImport.Location = new System.Drawing.Point(308, 270);
			this.buttonImport.Size = new System.Drawing.Size(90, 22);
			this.buttonImport.Text = "取り込む";
			this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
			// 
			// convert
			// 
			this.labelHeader.Location = new System.Drawing.Point(308, 302);
			this.labelHeader.Size = new System.Drawing.Size(50, 16);
			this.labelHeader.Text = "ヘッダ";
			this.textBoxHeader.Location = new System.Drawing.Point(360, 298);
			this.textBoxHeader.Size = new System.Drawing.Size(80, 19);
			this.labelFooter.Location = new System.Drawing.Point(308, 328);
			this.labelFooter.Size = new System.Drawing.Size(50, 16);
			this.labelFooter.Text = "フッタ";
			this.textBoxFooter.Location = new System.Drawing.Point(360, 324);
			this.textBoxFooter.Size = new System.Drawing.Size(80, 19);
			this.textBoxFooter.Text = "_phrase";
			this.buttonConvert.Location = new System.Drawing.Point(308, 352);
			this.buttonConvert.Size = new System.Drawing.Size(90, 23);
			this.buttonConvert.Text = "変換";
			this.buttonConvert.Click += new System.EventHandler(this.buttonConvert_Click);
			// 
			// dialogs
			// 
			this.openFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			this.saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			this.openDicDialog.Filter = "text files (*.txt)|*.txt|All files (*.*)|*.*";
			this.saveDicDialog.Filter = "text files (*.txt)|*.txt|All files (*.*)|*.*";
			// 
			// PhraseCheckForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(538, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelFile, this.textBoxFile, this.buttonFile, this.labelCount, this.numericCount,
				this.buttonAnalyze, this.checkedListBox1, this.buttonAdopt, this.labelDic, this.buttonDicCreate,
				this.buttonDicOpen, this.buttonDicSave, this.textBoxDic, this.buttonImport, this.labelHeader,
				this.textBoxHeader, this.labelFooter, this.textBoxFooter, this.buttonConvert});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "PhraseCheckForm";
			this.Text = "語句チェック";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// CSV を読み込む（削除語を除く）
		/// </summary>
		private void buttonFile_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
			try
			{
				phraseCheck.SetDataText(openFileDialog1.FileName);
				phraseCheck.SetWordManage(WordManage.GetInstance());
				phraseCheck.DataReading();
				// The path box is read-only and is set only after reading succeeds. The old pair
				// list is cleared because it belonged to the previous data.
				textBoxFile.Text = openFileDialog1.FileName;
				checkedListBox1.Items.Clear();
			}
			catch (Exception ex)
			{
				MessageBox.Show("「" + openFileDialog1.FileName + "」を開けませんでした\r\n" + ex.Message);
			}
		}

		/// <summary>
		/// 隣り合う語の組を数えて「語句:出現数」で並べる
		/// </summary>
		private void buttonAnalyze_Click(object sender, EventArgs e)
		{
			// The count box (default 2, range 0–10000) supplies the minimum passed to Analyze.
			// Each listed entry looks like "東京駅:5".
			phraseCheck.Analyze((int)numericCount.Value);
			checkedListBox1.Items.Clear();
			foreach (keygraph.PhraseCheck.Phrase phrase in phraseCheck.PhraseCollection)
			{
				checkedListBox1.Items.Add(keygraph.PhraseCheck.Phrase.CreatePhrase(phrase.PreWord.Text, phrase.PostWord.Text) + ":" + phrase.Count);
			}
		}

		/// <summary>
		/// チェックした組をつないだデータを保存する
		/// </summary>
		private void buttonAdopt_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(this) != DialogResult.OK) return;
			// The checked entries reach CreatePhrase as these display strings. The join is applied
			// and the text is rebuilt before FileSave writes it. Cancelling the save dialog skips
			// all three steps.
			phraseCheck.CreatePhrase(checkedListBox1.CheckedItems);
			phraseCheck.CreateDataText();
			phraseCheck.FileSave(saveFileDialog1.FileName);
		}

		private void buttonDicCreate_Click(object sender, EventArgs e)
		{
			// Passes the current box text, so the checked pairs are added to what is already
			// there, including any hand edits.
			textBoxDic.Text = phraseCheck.CreateDictonary(checkedListBox1.CheckedItems, textBoxDic.Text);
		}

		private void buttonDicOpen_Click(object sender, EventArgs e)
		{
			if (openDicDialog.ShowDialog(this) != DialogResult.OK) return;
			textBoxDic.Text = phraseCheck.OpenDictonary(openDicDialog.FileName, textBoxDic.Text);
		}

		private void buttonDicSave_Click(object sender, EventArgs e)
		{
			if (saveDicDialog.ShowDialog(this) != DialogResult.OK) return;
			// Writes the box exactly as it appears, so manual edits are saved too.
			MyLib.IO.TextFileWrite(saveDicDialog.FileName, textBoxDic.Text);
		}

		private void buttonImport_Click(object sender, EventArgs e)
		{
			phraseCheck.InportPhrase(textBoxDic.Text);
		}

		/// <summary>
		/// 取り込んだ語句で別のファイルを変換し、ヘッダとフッタを付けた名前で書き出す
		/// </summary>
		private void buttonConvert_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) != DialogResult.OK) return;
			phraseCheck.PhraseConvert(openFileDialog1.FileName, textBoxHeader.Text, textBoxFooter.Text);
			// Rebuilds the output name from the same header and footer that were passed to
			// PhraseConvert. The footer defaults to "_phrase" and the header to empty.
			MessageBox.Show("「" + MyLib.IO.FileNameAddHeaderFooter(openFileDialog1.FileName, textBoxHeader.Text, textBoxFooter.Text) + "」に書き出しました");
		}
	}
}
