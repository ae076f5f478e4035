/*
 * A panel with four buttons that all work on one shared RensoDictionary held in dic. You can build
 * a dictionary from a CSV and save it, open a saved one, or use the current one to extend a CSV or
 * IS2 file. The extend buttons use whatever dictionary was last built or opened, and nothing in
 * this control checks that one exists. Each handler gets its paths from OpenFile and SaveFile and
 * stops quietly if either returns null. Success messages and caught exception messages are
 * appended to the read-only text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RensoDic
{
	/// <summary>
	/// 連想辞書の作成、読み込みと、CSVファイル、IS2ファイルの拡張を行うコントロール
	/// </summary>
	public class CreateRensoDicControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonLoad;
		private System.Windows.Forms.Button buttonExtendCSV;
		private System.Windows.Forms.Button buttonExtendIS2;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 連想辞書
		/// </summary>
		private RensoDictionary dic = new RensoDictionary();

		public CreateRensoDicControl()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonLoad = new System.Windows.Forms.Button();
			this.buttonExtendCSV = new System.Windows.Forms.Button();
			this.buttonExtendIS2 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.SuspendLayout();
			// 
			// buttonCreate
			// 
			this.buttonCreate.Location = new System.Drawing.Point(8, 8);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(188, 24);
			this.buttonCreate.TabIndex = 0;
			this.buttonCreate.Text = "CSVから辞書を作成して保存";
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonLoad
			// 
			this.buttonLoad.Location = new System.Drawing.Point(204, 8);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(188, 24);
			this.buttonLoad.TabIndex = 1;
			this.buttonLoad.Text = "保存した辞書を開く";
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			// 
			// buttonExtendCSV
			// 
			this.buttonExtendCSV.Location = new System.Drawing.Point(8, 40);
			this.buttonExtendCSV.Name = "buttonExtendCSV";
			this.buttonExtendCSV.Size = new System.Drawing.Size(188, 24);
			this.buttonExtendCSV.TabIndex = 2;
			this.buttonExtendCSV.Text = "CSVファイルを拡張";
			this.buttonExtendCSV.Click += new System.EventHandler(this.buttonExtendCSV_Click);
			// 
			// buttonExtendIS2
			// 
			this.buttonExtendIS2.Location = new System.Drawing.Point(204, 40);
			this.buttonExtendIS2.Name = "buttonExtendIS2";
			this.buttonExtendIS2.Size = new System.Drawing.Size(188, 24);
			this.buttonExtendIS2.TabIndex = 3;
			this.buttonExtendIS2.Text = "IS2ファイルを拡張";
			this.buttonExtendIS2.Click += new System.EventHandler(this.buttonExtendIS2_Click);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBox1.Location = new System.Drawing.Point(8, 72);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(384, 430);
			this.textBox1.TabIndex = 4;
			// 
			// CreateRensoDicControl
			// 
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.buttonLoad);
			this.Controls.Add(this.buttonExtendCSV);
			this.Controls.Add(this.buttonExtendIS2);
			this.Controls.Add(this.textBox1);
			this.Name = "CreateRensoDicControl";
			this.Size = new System.Drawing.Size(402, 512);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void Message(string text)
		{
			// The text box only breaks lines on "\r\n", so each message ends with one; AppendText
			// adds it after the existing log.
			textBox1.AppendText(text + "\r\n");
		}

		private string OpenFile(string filter)
		{
			openFileDialog1.Filter = filter;
			// The one open dialog is shared by all buttons, so the name is cleared to stop the
			// last picked file from being offered again.
			openFileDialog1.FileName = "";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				return openFileDialog1.FileName;
			}
			// Null means the user cancelled, and every caller returns at once on it.
			return null;
		}

		private string SaveFile(string filter, string filename)
		{
			saveFileDialog1.Filter = filter;
			// The caller passes a suggested name, such as "words.dic" for an input of "words.csv".
			saveFileDialog1.FileName = filename;
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				return saveFileDialog1.FileName;
			}
			return null;
		}

		/// <summary>
		/// CSV（刺激語,課題,連想語,距離）から辞書を作って保存する
		/// </summary>
		private void buttonCreate_Click(object sender, System.EventArgs e)
		{
			string csv = OpenFile("csv files (*.csv)|*.csv|All files (*.*)|*.*");
			if (csv == null) return;
			try
			{
				// CreateDic replaces the contents of dic before the save dialog opens, so
				// cancelling the save still leaves the new dictionary in memory for the extend
				// buttons.
				dic.CreateDic(csv);
				Message("「" + csv + "」から辞書を作成しました（" + dic.Words.WordCollection.Count + "語）");
				string save = SaveFile("dic files (*.dic)|*.dic|All files (*.*)|*.*", System.IO.Path.GetFileNameWithoutExtension(csv) + ".dic");
				if (save == null) return;
				dic.Save(save);
				Message("「" + save + "」に保存しました");
			}
			catch (Exception ex)
			{
				// Exceptions from reading, building or saving are written to the log instead of
				// propagating, and a partly done step is not undone.
				Message(ex.Message);
			}
		}

		private void buttonLoad_Click(object sender, System.EventArgs e)
		{
			string file = OpenFile("dic files (*.dic)|*.dic|All files (*.*)|*.*");
			if (file == null) return;
			try
			{
				dic.Load(file);
				Message("「" + file + "」を開きました（" + dic.Words.WordCollection.Count + "語）");
			}
			catch (Exception ex)
			{
				Message(ex.Message);
			}
		}

		private void buttonExtendCSV_Click(object sender, System.EventArgs e)
		{
			string input = OpenFile("csv files (*.csv)|*.csv|All files (*.*)|*.*");
			if (input == null) return;
			// Both paths are asked for before anything runs, so a cancel leaves no file written;
			// "data.csv" gives the suggestion "data_extend.csv".
			string output = SaveFile("csv files (*.csv)|*.csv|All files (*.*)|*.*", System.IO.Path.GetFileNameWithoutExtension(input) + "_extend.csv");
			if (output == null) return;
			try
			{
				dic.ExtendCSVFile(input, output);
				Message("「" + input + "」を拡張して「" + output + "」に保存しました");
			}
			catch (Exception ex)
			{
				Message(ex.Message);
			}
		}

		private void buttonExtendIS2_Click(object sender, System.EventArgs e)
		{
			string file = OpenFile("is2 files (*.is2)|*.is2|csv files (*.csv)|*.csv|All files (*.*)|*.*");
			if (file == null) return;
			try
			{
				IS2DataLibrary.IS2Data data = IS2DataLibrary.IS2Data.Load(file);
				// No save dialog is shown here; the message reports data.FileName as the place the
				// result was saved.
				dic.ExtendIS2File(data);
				Message("「" + file + "」を拡張して「" + data.FileName + "」に保存しました");
			}
			catch (Exception ex)
			{
				Message(ex.Message);
			}
		}
	}
}
