/*
 * A dialog that runs a Japanese text file through chasen.exe and opens the resulting word CSV as
 * data. The browse buttons only fill the path text boxes. Clicking OK splits the text into
 * sentences in the file the Chasen object uses as input, runs chasen, and turns its output into a
 * CSV. The CSV keeps only the ticked parts of speech and follows the option boxes. If nothing
 * throws, the owning MainForm opens that CSV. Any error is shown in a message box and nothing is
 * opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ChasenLibrary;

namespace keygraph
{
	/// <summary>
	/// ChaSenで解析：日本語のテキストファイル（Shift_JIS）を文に区切って茶筅にかけ、
	/// 選んだ品詞の語の CSV を作ってデータとして開く
	/// </summary>
	public class ChasenForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInput;
		private System.Windows.Forms.TextBox textBoxInput;
		private System.Windows.Forms.Button buttonInput;
		private System.Windows.Forms.Label labelSeparator;
		private System.Windows.Forms.TextBox textBoxSeparator;
		private System.Windows.Forms.Label labelChasen;
		private System.Windows.Forms.TextBox textBoxChasen;
		private System.Windows.Forms.Button buttonChasen;
		private System.Windows.Forms.Label labelOutput;
		private System.Windows.Forms.TextBox textBoxOutput;
		private System.Windows.Forms.Button buttonOutput;
		private System.Windows.Forms.Label labelHinsi;
		private ChasenLibrary.ChasenHinsiTree chasenHinsiTree1;
		private System.Windows.Forms.CheckBox checkConectPostfix;
		private System.Windows.Forms.CheckBox checkConectNumeral;
		private System.Windows.Forms.CheckBox checkConectParticle;
		private System.Windows.Forms.CheckBox checkCutConjunction;
		private System.Windows.Forms.CheckBox checkAddOrignal;
		private System.Windows.Forms.RadioButton radioGenkei;
		private System.Windows.Forms.RadioButton radioKana;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;

		public ChasenForm()
		{
			InitializeComponent();
			// Only nouns are ticked in the part-of-speech tree when the dialog opens.
			chasenHinsiTree1.SetUseHinsi(new List<string>(new string[] { "名詞" }));
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelInput = new System.Windows.Forms.Label();
			this.textBoxInput = new System.Windows.Forms.TextBox();
			this.buttonInput = new System.Windows.Forms.Button();
			this.labelSeparator = new System.Windows.Forms.Label();
			this.textBoxSeparator = new System.Windows.Forms.TextBox();
			this.labelChasen = new System.Windows.Forms.Label();
			this.textBoxChasen = new System.Windows.Forms.TextBox();
			this.buttonChasen = new System.Windows.Forms.Button();
			this.labelOutput = new System.Windows.Forms.Label();
			this.textBoxOutput = new System.Windows.Forms.TextBox();
			this.buttonOutput = new System.Windows.Forms.Button();
			this.labelHinsi = new System.Windows.Forms.Label();
			this.chasenHinsiTree1 = new ChasenLibrary.ChasenHinsiTree();
			this.checkConectPostfix = new System.Windows.Forms.CheckBox();
			this.checkConectNumeral = new System.Windows.Forms.CheckBox();
			this.checkConectParticle = new System.Windows.Forms.CheckBox();
			this.checkCutConjunction = new System.Windows.Forms.CheckBox();
			this.checkAddOrignal = new System.Windows.Forms.CheckBox();
			this.radioGenkei = new System.Windows.Forms.RadioButton();
			this.radioKana = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// files
			// 
			this.labelInput.Location = new System.Drawing.Point(8, 12);
			this.labelInput.Size = new System.Drawing.Size(100, 16);
			this.labelInput.Text = "テキストファイル";
			this.textBoxInput.Location = new System.Drawing.Point(110, 8);
			this.textBoxInput.Size = new System.Drawing.Size(250, 19);
			this.buttonInput.Location = new System.Drawing.Point(366, 7);
			this.buttonInput.Size = new System.Drawing.Size(60, 22);
			this.buttonInput.Text = "参照";
			this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
			this.labelSeparator.Location = new System.Drawing.Point(8, 38);
			this.labelSeparator.Size = new System.Drawing.Size(100, 16);
			this.labelSeparator.Text = "文の区切り文字";
			this.textBoxSeparator.Location = new System.Drawing.Point(110, 34);
			this.textBoxSeparator.Size = new System.Drawing.Size(60, 19);
			this.textBoxSeparator.Text = "。";
			this.labelChasen.Location = new System.Drawing.Point(8, 64);
			this.labelChasen.Size = new System.Drawing.Size(100, 16);
			this.labelChasen.Text = "chasen.exe";
			this.textBoxChasen.Location = new System.Drawing.Point(110, 60);
			this.textBoxChasen.Size = new System.Drawing.Size(250, 19);
			this.textBoxChasen.Text = "C:\\Program Files\\ChaSen\\chasen.exe";
			this.buttonChasen.Location = new System.Drawing.Point(366, 59);
			this.buttonChasen.Size = new System.Drawing.Size(60, 22);
			this.buttonChasen.Text = "参照";
			this.buttonChasen.Click += new System.EventHandler(this.buttonChasen_Click);
			this.labelOutput.Location = new System.Drawing.Point(8, 90);
			this.labelOutput.Size = new System.Drawing.Size(100, 16);
			this.labelOutput.Text = "出力CSV";
			this.textBoxOutput.Location = new System.Drawing.Point(110, 86);
			this.textBoxOutput.Size = new System.Drawing.Size(250, 19);
			this.buttonOutput.Location = new System.Drawing.Point(366, 85);
			this.buttonOutput.Size = new System.Drawing.Size(60, 22);
			this.buttonOutput.Text = "参照";
			this.buttonOutput.Click += new System.EventHandler(this.buttonOutput_Click);
			// 
			// chasenHinsiTree1
			// 
			this.labelHinsi.Location = new System.Drawing.Point(8, 116);
			this.labelHinsi.Size = new System.Drawing.Size(100, 16);
			this.labelHinsi.Text = "使う品詞";
			this.chasenHinsiTree1.Location = new System.Drawing.Point(8, 134);
			this.chasenHinsiTree1.Name = "chasenHinsiTree1";
			this.chasenHinsiTree1.Size = new System.Drawing.Size(230, 240);
			// 
			// settings
			// 
			this.checkConectPostfix.Location = new System.Drawing.Point(246, 134);
			this.checkConectPostfix.Size = new System.Drawing.Size(180, 20);
			this.checkConectPostfix.Text = "接尾語を繋ぐ";
			this.checkConectNumeral.Location = new System.Drawing.Point(246, 158);
			this.checkConectNumeral.Size = new System.Drawing.Size(180, 20);
			this.checkConectNumeral.Text = "数を繋ぐ";
			this.checkConectParticle.Location = new System.Drawing.Point(246, 182);
			this.checkConectParticle.Size = new System.Drawing.Size(180, 20);
			this.checkConectParticle.Text = "助詞、助動詞、動詞を繋ぐ";
			this.checkCutConjunction.Location = new System.Drawing.Point(246, 206);
			this.checkCutConjunction.Size = new System.Drawing.Size(180, 20);
			this.checkCutConjunction.Text = "接続詞で区切る";
			this.checkAddOrignal.Location = new System.Drawing.Point(246, 230);
			this.checkAddOrignal.Size = new System.Drawing.Size(180, 20);
			this.checkAddOrignal.Text = "元の文を付加する";
			this.radioGenkei.Checked = true;
			this.radioGenkei.Location = new System.Drawing.Point(246, 262);
			this.radioGenkei.Size = new System.Drawing.Size(80, 20);
			this.radioGenkei.Text = "原型";
			this.radioKana.Location = new System.Drawing.Point(330, 262);
			this.radioKana.Size = new System.Drawing.Size(80, 20);
			this.radioKana.Text = "仮名";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(351, 351);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "解析";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.openFileDialog1.Filter = "text files (*.txt)|*.txt|All files (*.*)|*.*";
			this.saveFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			// 
			// ChasenForm
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(434, 382);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelInput, this.textBoxInput, this.buttonInput,
				this.labelSeparator, this.textBoxSeparator,
				this.labelChasen, this.textBoxChasen, this.buttonChasen,
				this.labelOutput, this.textBoxOutput, this.buttonOutput,
				this.labelHinsi, this.chasenHinsiTree1,
				this.checkConectPostfix, this.checkConectNumeral, this.checkConectParticle,
				this.checkCutConjunction, this.checkAddOrignal, this.radioGenkei, this.radioKana,
				this.buttonOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "ChasenForm";
			this.Text = "ChaSenで解析";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonInput_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxInput.Text = openFileDialog1.FileName;
				// The output CSV defaults to the input path with its extension changed, for
				// example "memo.txt" becomes "memo.csv".
				textBoxOutput.Text = Path.ChangeExtension(openFileDialog1.FileName, ".csv");
			}
		}

		private void buttonChasen_Click(object sender, EventArgs e)
		{
			// The same open dialog and its text-file filter serve both this button and the input
			// button, so the current chasen path is put in first as the starting choice.
			openFileDialog1.FileName = textBoxChasen.Text;
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxChasen.Text = openFileDialog1.FileName;
			}
		}

		private void buttonOutput_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxOutput.Text = saveFileDialog1.FileName;
			}
		}

		/// <summary>
		/// 文に区切って茶筅にかけ、選んだ品詞の語を CSV に書いてデータとして開く
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// This is declared outside the try so it can be used after it, and the catch returns,
			// so csv is always set when the open call is reached.
			string csv;
			try
			{
				// An empty output box falls back to the input path with ".csv", as the input
				// browse button does.
				if (textBoxOutput.Text.Length == 0)
				{
					textBoxOutput.Text = Path.ChangeExtension(textBoxInput.Text, ".csv");
				}
				csv = textBoxOutput.Text;
				Chasen chasen = new Chasen(textBoxChasen.Text);
				// The input is split at the separator text and written into chasen.InputFileName
				// before Start is called; this order has to be kept.
				ChasenLib.SeparateConvert(textBoxInput.Text, chasen.InputFileName, textBoxSeparator.Text);
				chasen.Start();

				ChasenAnalyizeSetting setting = new ChasenAnalyizeSetting();
				setting.SetUseHinsiList(chasenHinsiTree1.GetUseHinsiList());
				setting.ConectPostfix = checkConectPostfix.Checked;
				setting.ConectNumeral = checkConectNumeral.Checked;
				setting.ConectParticle = checkConectParticle.Checked;
				setting.CutConjunction = checkCutConjunction.Checked;
				setting.AddOrignal = checkAddOrignal.Checked;
				// 1 is passed when 仮名 is chosen and 0 for 原型, which is checked at start.
				setting.GetGokei = radioKana.Checked ? 1 : 0;
				// This reads the file named by chasen.OutputFileName after Start has run and
				// writes the filtered words to csv.
				ChasenLib.Analyze2(chasen.OutputFileName, csv, setting);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				// Returning here means a failed step never reaches DataOpen, so a partial CSV is
				// not opened.
				return;
			}
			((MainForm)MdiParent).DataOpen(csv);
		}
	}
}
