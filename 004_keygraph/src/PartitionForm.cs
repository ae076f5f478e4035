/*
 * Splits a CSV file into several output files and opens each result as data in the main window.
 * The input path, part count, mode, output folder and file name are taken straight from the
 * controls and handed to FilePartition. StartAnalyze and then Save run in that order on the UI
 * thread, after which FileList names the written files. Progress from FilePartition arrives
 * through the BackgroundWorker's ProgressChanged event and updates the bar and the status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using keygraph.partition;

namespace keygraph
{
	/// <summary>
	/// データ分割：CSV の行を語の数で分けてファイルに書き、データとして開く
	/// </summary>
	public class PartitionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelInput;
		private System.Windows.Forms.TextBox textBoxInput;
		private System.Windows.Forms.Button buttonInput;
		private System.Windows.Forms.Label labelNum;
		private System.Windows.Forms.NumericUpDown numericNum;
		private System.Windows.Forms.RadioButton radioRange;
		private System.Windows.Forms.RadioButton radioKassan;
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.TextBox textBoxFolder;
		private System.Windows.Forms.Button buttonFolder;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;

		public PartitionForm()
		{
			InitializeComponent();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.labelInput = new System.Windows.Forms.Label();
			this.textBoxInput = new System.Windows.Forms.TextBox();
			this.buttonInput = new System.Windows.Forms.Button();
			this.labelNum = new System.Windows.Forms.Label();
			this.numericNum = new System.Windows.Forms.NumericUpDown();
			this.radioRange = new System.Windows.Forms.RadioButton();
			this.radioKassan = new System.Windows.Forms.RadioButton();
			this.labelFolder = new System.Windows.Forms.Label();
			this.textBoxFolder = new System.Windows.Forms.TextBox();
			this.buttonFolder = new System.Windows.Forms.Button();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonStart = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.SuspendLayout();
			// 
			// input
			// 
			this.labelInput.Location = new System.Drawing.Point(8, 12);
			this.labelInput.Size = new System.Drawing.Size(90, 16);
			this.labelInput.Text = "入力ファイル";
			this.textBoxInput.Location = new System.Drawing.Point(100, 8);
			this.textBoxInput.Size = new System.Drawing.Size(240, 19);
			this.buttonInput.Location = new System.Drawing.Point(346, 7);
			this.buttonInput.Size = new System.Drawing.Size(60, 22);
			this.buttonInput.Text = "参照";
			this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
			this.openFileDialog1.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			// 
			// partition
			// 
			this.labelNum.Location = new System.Drawing.Point(8, 40);
			this.labelNum.Size = new System.Drawing.Size(90, 16);
			this.labelNum.Text = "分割数";
			this.numericNum.Location = new System.Drawing.Point(100, 36);
			this.numericNum.Minimum = 1;
			this.numericNum.Maximum = 1000;
			this.numericNum.Value = 3;
			this.radioRange.Checked = true;
			this.radioRange.Location = new System.Drawing.Point(100, 62);
			this.radioRange.Size = new System.Drawing.Size(100, 20);
			this.radioRange.Text = "範囲ごと";
			this.radioKassan.Location = new System.Drawing.Point(206, 62);
			this.radioKassan.Size = new System.Drawing.Size(100, 20);
			this.radioKassan.Text = "累積";
			// 
			// output
			// 
			this.labelFolder.Location = new System.Drawing.Point(8, 94);
			this.labelFolder.Size = new System.Drawing.Size(90, 16);
			this.labelFolder.Text = "出力フォルダ";
			this.textBoxFolder.Location = new System.Drawing.Point(100, 90);
			this.textBoxFolder.Size = new System.Drawing.Size(240, 19);
			this.buttonFolder.Location = new System.Drawing.Point(346, 89);
			this.buttonFolder.Size = new System.Drawing.Size(60, 22);
			this.buttonFolder.Text = "参照";
			this.buttonFolder.Click += new System.EventHandler(this.buttonFolder_Click);
			this.labelName.Location = new System.Drawing.Point(8, 120);
			this.labelName.Size = new System.Drawing.Size(90, 16);
			this.labelName.Text = "出力ファイル名";
			this.textBoxName.Location = new System.Drawing.Point(100, 116);
			this.textBoxName.Size = new System.Drawing.Size(240, 19);
			// 
			// start
			// 
			this.buttonStart.Location = new System.Drawing.Point(331, 146);
			this.buttonStart.Size = new System.Drawing.Size(75, 23);
			this.buttonStart.Text = "分割";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			this.progressBar1.Location = new System.Drawing.Point(8, 176);
			this.progressBar1.Size = new System.Drawing.Size(398, 20);
			this.labelProgress.Location = new System.Drawing.Point(8, 150);
			this.labelProgress.Size = new System.Drawing.Size(300, 16);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			// 
			// PartitionForm
			// 
			this.AcceptButton = this.buttonStart;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(414, 204);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.labelInput, this.textBoxInput, this.buttonInput,
				this.labelNum, this.numericNum, this.radioRange, this.radioKassan,
				this.labelFolder, this.textBoxFolder, this.buttonFolder, this.labelName, this.textBoxName,
				this.buttonStart, this.labelProgress, this.progressBar1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PartitionForm";
			this.Text = "データ分割";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonInput_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxInput.Text = openFileDialog1.FileName;
			}
		}

		private void buttonFolder_Click(object sender, EventArgs e)
		{
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				textBoxFolder.Text = folderBrowserDialog1.SelectedPath;
			}
		}

		/// <summary>
		/// 分割してファイルに書き、書いたファイルをデータとして開く。
		/// Save はメッセージボックスを出し、終わったワーカーの ReportProgress は例外になるので、
		/// 分割も保存もこのスレッドで行う（ワーカーは起動しないので、進捗の報告はそのまま ProgressChanged を呼ぶ）。
		/// </summary>
		private void buttonStart_Click(object sender, EventArgs e)
		{
			FilePartition fp = new FilePartition();
			fp.SetWordManage(WordManage.GetInstance());
			fp.SetBackGroundWorker(backgroundWorker1);
			// The bool is true when 累積 is chosen and false for the default 範囲ごと. The count is at
			// least 1 because of the box's Minimum.
			fp.SetPara(textBoxInput.Text, (int)numericNum.Value, radioKassan.Checked, textBoxFolder.Text, textBoxName.Text);
			try
			{
				fp.StartAnalyze();
				fp.Save();
			}
			catch (Exception ex)
			{
				MessageBox.Show("分割できませんでした\r\n" + ex.Message);
				return;
			}
			progressBar1.Value = 100;
			labelProgress.Text = "完了";
			// This requires the form to be an MDI child of MainForm. Each written file is opened
			// separately.
			foreach (string file in fp.FileList)
			{
				((MainForm)MdiParent).DataOpen(file);
			}
		}

		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Repaints only when the percentage or the text changes. Update forces the paint
			// immediately, because the UI thread stays busy inside buttonStart_Click and would not
			// otherwise handle paint messages.
			if (progressBar1.Value != e.ProgressPercentage || labelProgress.Text != (string)e.UserState)
			{
				progressBar1.Value = e.ProgressPercentage;
				labelProgress.Text = (string)e.UserState;
				Update();
			}
		}
	}
}
