/*
 * The MDI main window: it creates the tool window, opens files into analysed data forms and opens
 * the other child windows. Each data form opened through DataOpen is registered in dataFormManage
 * and removed again by DataForm_FormClosed. The batch window and the spring layout therefore see
 * exactly the data forms that are open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using keygraph.kamisibai;

namespace keygraph
{
	/// <summary>
	/// KeyGraph のメインウィンドウ（ToolForm とデータフォームを子に持つ MDI フレーム）
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileMenu;
		private System.Windows.Forms.ToolStripMenuItem chasenMenu;
		private System.Windows.Forms.ToolStripMenuItem phraseCheckMenu;

		private ToolForm toolForm;
		private OpenFileForm openFileForm = new OpenFileForm();
		private DataFormManage dataFormManage = new DataFormManage();

		public MainForm()
		{
			InitializeComponent();

			toolForm = new ToolForm();
			toolForm.MdiParent = this;
			// Gives the tool window a reference back to this form.
			toolForm.mainform = this;
			toolForm.Show();
			// Mono leaves the tool window's caption out of its height, which hides half of the buttons.
			toolForm.Height += SystemInformation.ToolWindowCaptionHeight;
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.chasenMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.phraseCheckMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileMenu});
			this.menuStrip1.Name = "menuStrip1";
			// 
			// fileMenu
			// 
			this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.chasenMenu,
				this.phraseCheckMenu});
			this.fileMenu.Text = "ファイル(&F)";
			this.chasenMenu.Text = "ChaSenで解析";
			this.chasenMenu.Click += new System.EventHandler(this.chasenMenu_Click);
			this.phraseCheckMenu.Text = "語句チェック";
			this.phraseCheckMenu.Click += new System.EventHandler(this.phraseCheckMenu_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1000, 720);
			this.Controls.Add(this.menuStrip1);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.Text = "KeyGraph";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// 開いているデータフォーム
		/// </summary>
		public DataFormManage DataFormManage
		{
			get { return dataFormManage; }
		}

		/// <summary>
		/// データを開くフォームで、ファイルと解析の設定を選んで開く
		/// </summary>
		public void OpenFileFormOpen()
		{
			if (openFileForm.ShowDialog(this) == DialogResult.OK)
			{
				DataOpen(openFileForm.FileName);
			}
		}

		/// <summary>
		/// データを開くフォームの設定でデータを開く
		/// </summary>
		public void DataOpen(string filename)
		{
			// Takes every count from the open-file form's current fields, so it repeats the last
			// choices made there.
			DataOpen(filename, openFileForm.BlackNodeNum, openFileForm.BlackLinkNum, openFileForm.RedNodeNum,
				openFileForm.MaxLinkCount, openFileForm.CutCount);
		}

		/// <summary>
		/// 黒ノード数、黒リンク数、赤ノード数、1ノードの最大リンク数、丸総数の下限値を指定してデータを開く
		/// （ほかの設定はデータを開くフォームのもの）
		/// </summary>
		public void DataOpen(string filename, int blacknode, int blacklink, int rednode, int maxlinkcount, int cutcount)
		{
			KeyGraphAnalyze kga = new KeyGraphAnalyze();
			// Each analyser gets the shared word manager, the same instance that OpenDelWordFile
			// loads delete words into.
			kga.SetWordManage(WordManage.GetInstance());
			openFileForm.SetSetting(kga);
			// These are assigned after SetSetting, so these two arguments win over anything
			// SetSetting wrote to the analyser.
			kga.MaxLinkCount = maxlinkcount;
			kga.CutCount = cutcount;
			kga.FileName = filename;
			kga.Title = System.IO.Path.GetFileName(filename);

			DataForm form = new DataForm();
			try
			{
				form.SetAnalyzeNumber(blacknode, blacklink, rednode, openFileForm.BlackLinkSortType, openFileForm.RedLinkSortType);
				form.Analyze(kga);
			}
			catch (Exception e)
			{
				// On failure the half-built form is disposed and is never registered or shown, so
				// the list holds only forms whose analysis succeeded.
				form.Dispose();
				MessageBox.Show("「" + filename + "」を開けませんでした\r\n" + e.Message);
				return;
			}
			// Hooked before the form is registered, so closing it by any path takes it back out of
			// the shared list.
			form.FormClosed += new FormClosedEventHandler(DataForm_FormClosed);
			dataFormManage.List.Add(form);
			ShowChild(form);
		}

		private void DataForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			dataFormManage.List.Remove((DataForm)sender);
		}

		/// <summary>
		/// 削除語ファイル（タブ区切り）を読み込む
		/// </summary>
		public void OpenDelWordFile(string filename)
		{
			try
			{
				WordManage.GetInstance().InputDelWordFile(filename);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + "\r\n" + filename);
			}
		}

		/// <summary>
		/// データフォームをすべて閉じる
		/// </summary>
		public void CloseAll()
		{
			// Loops over a copy because each Close raises FormClosed, which removes the form from
			// the live list during the loop.
			foreach (DataForm form in dataFormManage.List.ToArray())
			{
				form.Close();
			}
		}

		/// <summary>
		/// フォームをこのウィンドウの子として開く
		/// </summary>
		private void ShowChild(Form form)
		{
			form.MdiParent = this;
			form.Show();
		}

		public void WordManageOpen()
		{
			ShowChild(new WordManageForm());
		}

		public void PartitionFormOpen()
		{
			ShowChild(new PartitionForm());
		}

		/// <summary>
		/// 開いているすべてのデータフォームのグラフを一つのばねモデルで配置する
		/// </summary>
		public void KamisibaiFormOpen()
		{
			// With no data forms there is no graph to take a layout size from, so nothing is
			// opened.
			if (dataFormManage.List.Count == 0)
			{
				MessageBox.Show("データが開かれていません");
				return;
			}
			// The layout fits the smallest graph. Start sizes the windows for a graph that fills them,
			// so each window gets its own size back afterwards.
			Size size = dataFormManage.List[0].mixKeyGraphControl1.ClientSize;
			// Example: graph areas of 800x600 and 640x700 give a shared layout size of 640x600.
			List<Size> formSizes = new List<Size>();
			foreach (DataForm dataForm in dataFormManage.List)
			{
				formSizes.Add(dataForm.Size);
				size.Width = Math.Min(size.Width, dataForm.mixKeyGraphControl1.ClientSize.Width);
				size.Height = Math.Min(size.Height, dataForm.mixKeyGraphControl1.ClientSize.Height);
			}
			KamisaibaSpringForm form = new KamisaibaSpringForm();
			form.Show(this);
			// Refresh paints the new window at once, before Start runs; Start returns before Close
			// on the next line.
			form.Refresh();
			form.Start(dataFormManage, size.Width, size.Height);
			form.Close();
			// Sizes are restored by index, which relies on Start leaving the set and order of data
			// forms unchanged.
			for (int i = 0; i < formSizes.Count; i++)
			{
				dataFormManage.List[i].Size = formSizes[i];
				dataFormManage.List[i].mixKeyGraphControl1.Invalidate();
			}
		}

		public void DataFormManageFormOpen()
		{
			ShowChild(new DataFormManageForm(dataFormManage));
		}

		public void ChasenFormOpen()
		{
			ShowChild(new ChasenForm());
		}

		public void PhraseCheckFormOpen()
		{
			ShowChild(new PhraseCheckForm());
		}

		private void chasenMenu_Click(object sender, EventArgs e)
		{
			ChasenFormOpen();
		}

		private void phraseCheckMenu_Click(object sender, EventArgs e)
		{
			PhraseCheckFormOpen();
		}
	}
}
