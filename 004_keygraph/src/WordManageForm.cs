/*
 * Tool window that edits the delete-word table of the shared WordManage instance directly. The
 * grid is bound to that table, so edits go straight into it. The one-character checkbox writes
 * through to the same instance. New words come from the text box, a file is opened through the
 * parent MainForm, and Clear is passed on to WordManage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace keygraph
{
	/// <summary>
	/// 削除／置換：すべての解析が使う削除語（WordManage）を編集する
	/// </summary>
	public class WordManageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxWord;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnWord;
		private System.Windows.Forms.DataGridViewCheckBoxColumn columnNotUse;
		private System.Windows.Forms.BindingSource bindingSource1;
		private System.Windows.Forms.CheckBox checkBoxOneWord;
		private System.Windows.Forms.Button buttonFile;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		private WordManage wordManage;

		public WordManageForm()
		{
			InitializeComponent();
			wordManage = WordManage.GetInstance();
			bindingSource1.DataSource = wordManage.WordDataSet.DelWordDataTable;
			// This runs after InitializeComponent has wired CheckedChanged, so a change here
			// raises the handler, which writes the same value back to wordManage.
			checkBoxOneWord.Checked = wordManage.IsOneWordDel;
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.textBoxWord = new System.Windows.Forms.TextBox();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.columnWord = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnNotUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.bindingSource1 = new System.Windows.Forms.BindingSource();
			this.checkBoxOneWord = new System.Windows.Forms.CheckBox();
			this.buttonFile = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
			this.SuspendLayout();
			// 
			// add
			// 
			this.textBoxWord.Location = new System.Drawing.Point(8, 8);
			this.textBoxWord.Size = new System.Drawing.Size(180, 19);
			this.buttonAdd.Location = new System.Drawing.Point(194, 6);
			this.buttonAdd.Size = new System.Drawing.Size(75, 23);
			this.buttonAdd.Text = "追加";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// dataGridView1
			// 
			this.columnWord.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnWord.DataPropertyName = "Word";
			this.columnWord.HeaderText = "削除語";
			this.columnWord.Width = 150;
			this.columnNotUse.DataPropertyName = "NotUse";
			this.columnNotUse.HeaderText = "使わない";
			this.columnNotUse.Width = 60;
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AutoGenerateColumns = false;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.columnWord, this.columnNotUse});
			this.dataGridView1.DataSource = this.bindingSource1;
			this.dataGridView1.Location = new System.Drawing.Point(8, 36);
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.Size = new System.Drawing.Size(261, 220);
			this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
			this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
			this.dataGridView1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView1_DataError);
			// 
			// checkBoxOneWord
			// 
			this.checkBoxOneWord.Location = new System.Drawing.Point(8, 262);
			this.checkBoxOneWord.Size = new System.Drawing.Size(261, 20);
			this.checkBoxOneWord.Text = "1文字の語を削除する";
			this.checkBoxOneWord.CheckedChanged += new System.EventHandler(this.checkBoxOneWord_CheckedChanged);
			// 
			// buttons
			// 
			this.buttonFile.Location = new System.Drawing.Point(8, 290);
			this.buttonFile.Size = new System.Drawing.Size(130, 23);
			this.buttonFile.Text = "ファイルから読み込む";
			this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
			this.buttonClear.Location = new System.Drawing.Point(194, 290);
			this.buttonClear.Size = new System.Drawing.Size(75, 23);
			this.buttonClear.Text = "クリア";
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			this.openFileDialog1.Filter = "text files (*.txt)|*.txt|All files (*.*)|*.*";
			// 
			// WordManageForm
			// 
			this.AcceptButton = this.buttonAdd;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(277, 321);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.textBoxWord, this.buttonAdd, this.dataGridView1, this.checkBoxOneWord,
				this.buttonFile, this.buttonClear});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "WordManageForm";
			this.Text = "削除／置換";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			wordManage.AddDelWord(textBoxWord.Text);
			textBoxWord.Clear();
		}

		/// <summary>
		/// チェックボックスは押したときに値を確定する
		/// </summary>
		private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Without this explicit commit, a checkbox click stays pending until the cell loses
			// focus, and CellValueChanged would not fire until then.
			if (dataGridView1.IsCurrentCellDirty && dataGridView1.CurrentCell is DataGridViewCheckBoxCell)
			{
				dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
			}
		}

		/// <summary>
		/// 行の編集を終えて、次の解析が変更を読むようにする
		/// </summary>
		private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			try
			{
				// Pushes the edit into the bound DataRow. A rejected value, such as a duplicate
				// Word, is rolled back by CancelEdit and then reported.
				bindingSource1.EndEdit();
			}
			catch (Exception ex)
			{
				bindingSource1.CancelEdit();
				MessageBox.Show(ex.Message);
			}
		}

		private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// Handling DataError replaces the grid's default error dialog with the exception
			// message.
			MessageBox.Show(e.Exception.Message);
			e.Cancel = true;
		}

		private void checkBoxOneWord_CheckedChanged(object sender, EventArgs e)
		{
			wordManage.IsOneWordDel = checkBoxOneWord.Checked;
		}

		private void buttonFile_Click(object sender, EventArgs e)
		{
			// The cast requires this form to be shown as an MDI child of MainForm.
			if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
			{
				((MainForm)MdiParent).OpenDelWordFile(openFileDialog1.FileName);
			}
		}

		private void buttonClear_Click(object sender, EventArgs e)
		{
			wordManage.Clear();
		}
	}
}
