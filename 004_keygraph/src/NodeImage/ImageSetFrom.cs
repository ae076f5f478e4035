/*
 * Lets the user load, save, add to from a folder and clear the shared ImageSet table of words and
 * image files. The table is shown in a read-only grid bound to the singleton's table. Every button
 * acts directly on the singleton, so there is nothing to cancel. Each action that can record
 * errors is followed by ErrUpdate, which copies the set's accumulated error text into the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace KeyGraph.NodeImage
{
	/// <summary>
	/// ノードの画像：単語と画像ファイルの対応表（ImageSet）を読む、保存する、フォルダから足す、消す
	/// 対応表はその場で変わるので、閉じるときはいつも OK を返す（グラフが画像を読みなおす）
	/// </summary>
	public class ImageSetFrom : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonInput;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonFolder;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.Label labelErr;
		private System.Windows.Forms.TextBox textBoxErr;
		private System.Windows.Forms.Button buttonErrClear;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

		/// <summary>
		/// Every instance of this form works on the same singleton, so edits made here do not stay
		/// local to the form.
		/// </summary>
		private ImageSet imageSet = ImageSet.GetInstance();

		public ImageSetFrom()
		{
			InitializeComponent();
			// The grid is bound to the table object itself, so rows that the set adds or removes
			// appear without rebinding.
			dataGridView1.DataSource = imageSet.DataSet.Tables["アイテム画像対応表"];
			ErrUpdate();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.buttonInput = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonFolder = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.labelErr = new System.Windows.Forms.Label();
			this.textBoxErr = new System.Windows.Forms.TextBox();
			this.buttonErrClear = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// buttons
			// 
			this.buttonInput.Location = new System.Drawing.Point(8, 8);
			this.buttonInput.Size = new System.Drawing.Size(100, 23);
			this.buttonInput.Text = "リストを開く";
			this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
			this.buttonSave.Location = new System.Drawing.Point(114, 8);
			this.buttonSave.Size = new System.Drawing.Size(100, 23);
			this.buttonSave.Text = "リストを保存";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			this.buttonFolder.Location = new System.Drawing.Point(220, 8);
			this.buttonFolder.Size = new System.Drawing.Size(100, 23);
			this.buttonFolder.Text = "フォルダを追加";
			this.buttonFolder.Click += new System.EventHandler(this.buttonFolder_Click);
			this.buttonClear.Location = new System.Drawing.Point(326, 8);
			this.buttonClear.Size = new System.Drawing.Size(100, 23);
			this.buttonClear.Text = "すべて消す";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.Location = new System.Drawing.Point(8, 38);
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.Size = new System.Drawing.Size(500, 220);
			// 
			// errors
			// 
			this.labelErr.Location = new System.Drawing.Point(8, 268);
			this.labelErr.Size = new System.Drawing.Size(100, 16);
			this.labelErr.Text = "エラー";
			this.textBoxErr.Location = new System.Drawing.Point(8, 286);
			this.textBoxErr.Multiline = true;
			this.textBoxErr.ReadOnly = true;
			this.textBoxErr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxErr.Size = new System.Drawing.Size(500, 70);
			this.buttonErrClear.Location = new System.Drawing.Point(8, 362);
			this.buttonErrClear.Size = new System.Drawing.Size(100, 23);
			this.buttonErrClear.Text = "エラーを消す";
			this.buttonErrClear.Click += new System.EventHandler(this.buttonErrClear_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(433, 362);
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.Text = "OK";
			// 
			// dialogs
			// 
			this.openFileDialog1.Filter = "txt files (*.txt)|*.txt|csv files (*.csv)|*.csv|All files (*.*)|*.*";
			this.saveFileDialog1.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
			this.folderBrowserDialog1.Description = "画像のフォルダを選んでください";
			// 
			// ImageSetFrom
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(516, 394);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.buttonInput, this.buttonSave, this.buttonFolder, this.buttonClear,
				this.dataGridView1, this.labelErr, this.textBoxErr, this.buttonErrClear, this.buttonOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImageSetFrom";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ノードの画像";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageSetFrom_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ErrUpdate()
		{
			textBoxErr.Text = imageSet.ErrText;
		}

		/// <summary>
		/// 「単語,画像ファイル」の行のリストを読む
		/// </summary>
		private void buttonInput_Click(object sender, EventArgs e)
		{
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				imageSet.InputData(openFileDialog1.FileName);
				ErrUpdate();
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				// Saving does not refresh the error box; only loading, adding a folder, clearing
				// and clearing errors do.
				imageSet.Save(saveFileDialog1.FileName);
			}
		}

		/// <summary>
		/// フォルダの下の画像をすべて足す（単語はフォルダからの相対パス）
		/// </summary>
		private void buttonFolder_Click(object sender, EventArgs e)
		{
			if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
			{
				imageSet.FolderInput(folderBrowserDialog1.SelectedPath);
				ErrUpdate();
			}
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			imageSet.AllClear();
			ErrUpdate();
		}

		private void buttonErrClear_Click(object sender, EventArgs e)
		{
			imageSet.ErrClear();
			ErrUpdate();
		}

		/// <summary>
		/// 消した画像をグラフに残さないよう、閉じるボックスでも OK にする
		/// </summary>
		private void ImageSetFrom_FormClosing(object sender, FormClosingEventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
	}
}
