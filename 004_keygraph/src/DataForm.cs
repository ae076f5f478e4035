/*
 * An MDI child that shows one KeyGraph analysis. It has a graph tab with tool modes and side
 * palettes, tables for black nodes, black links and red links, and text tabs for results and
 * input. Callers set the counts with SetAnalyzeNumber and then call Analyze before the form loads;
 * OnLoad then gives the graph its first analysis. Reanalyze copies the current settings into a new
 * KeyGraphAnalyze and analyzes again. Analyze keeps the old analysis so the graph can draw the new
 * one over it. Delete mode gathers words, and applying them adds them to the shared WordManage and
 * reanalyzes. Both data-line searches use the same dataLines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using keygraph.Control;
using keygraph.Draw;

namespace keygraph
{
	/// <summary>
	/// 一つのデータの KeyGraph を表示するフォーム（MDI の子）
	/// グラフと解析結果の表、データ表示、赤ノードパレット、検索パレットを持つ
	/// </summary>
	public class DataForm : System.Windows.Forms.Form
	{
		public MixKeyGraphControl2 mixKeyGraphControl1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGraph;
		private System.Windows.Forms.TabPage tabBlackNode;
		private System.Windows.Forms.TabPage tabBlackLink;
		private System.Windows.Forms.TabPage tabRedLink;
		private System.Windows.Forms.TabPage tabText;
		private System.Windows.Forms.TabPage tabInput;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton delWordModeButton;
		private System.Windows.Forms.ToolStripButton applyDelWordButton;
		private System.Windows.Forms.ToolStripButton dataViewModeButton;
		private System.Windows.Forms.ToolStripButton searchModeButton;
		private System.Windows.Forms.ToolStripButton sortRedNodeButton;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.TabControl tabSide;
		private System.Windows.Forms.TabPage tabData;
		private System.Windows.Forms.TabPage tabRedNode;
		private System.Windows.Forms.TabPage tabSearch;
		private System.Windows.Forms.TextBox textBoxData;
		private RedNodePaletteControl redNodePaletteControl1;
		private SearchPaletteControl searchPaletteControl1;
		private System.Windows.Forms.DataGridView gridBlackNode;
		private System.Windows.Forms.DataGridView gridBlackLink;
		private System.Windows.Forms.DataGridView gridRedLink;
		private System.Windows.Forms.TextBox textBoxAnalyze;
		private System.Windows.Forms.TextBox textBoxInput;

		/// <summary>
		/// 解析（AnalyzeSetUp に渡す数と指数）
		/// </summary>
		private int blackNodeNum;
		private int blackLinkNum;
		private int redNodeNum;
		private Sort.Type blackLinkSortType;
		private Sort.Type redLinkSortType;

		/// <summary>
		/// データファイルの行
		/// </summary>
		private string[] dataLines = new string[0];

		/// <summary>
		/// データ表示で探している語
		/// </summary>
		private List<string> searchWords = new List<string>();

		/// <summary>
		/// 削除モードで選んだ語
		/// </summary>
		private List<string> delWords = new List<string>();

		/// <summary>
		/// This is null until the first Analyze, and OnLoad and Reanalyze both read it, so Analyze
		/// must come first.
		/// </summary>
		private KeyGraphAnalyze keyGraph;

		public DataForm()
		{
			InitializeComponent();
			// The graph here and every KeyGraphAnalyze made in Reanalyze take the object from
			// WordManage.GetInstance(). applyDelWordButton_Click adds deleted words to that same
			// object.
			mixKeyGraphControl1.SetWordManage(WordManage.GetInstance());
			mixKeyGraphControl1.SetRedNodePaletteForm(redNodePaletteControl1);
			mixKeyGraphControl1.SetSearchPaletteControl(searchPaletteControl1);
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.mixKeyGraphControl1 = new keygraph.Draw.MixKeyGraphControl2();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabGraph = new System.Windows.Forms.TabPage();
			this.tabBlackNode = new System.Windows.Forms.TabPage();
			this.tabBlackLink = new System.Windows.Forms.TabPage();
			this.tabRedLink = new System.Windows.Forms.TabPage();
			this.tabText = new System.Windows.Forms.TabPage();
			this.tabInput = new System.Windows.Forms.TabPage();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.delWordModeButton = new System.Windows.Forms.ToolStripButton();
			this.applyDelWordButton = new System.Windows.Forms.ToolStripButton();
			this.dataViewModeButton = new System.Windows.Forms.ToolStripButton();
			this.searchModeButton = new System.Windows.Forms.ToolStripButton();
			this.sortRedNodeButton = new System.Windows.Forms.ToolStripButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tabSide = new System.Windows.Forms.TabControl();
			this.tabData = new System.Windows.Forms.TabPage();
			this.tabRedNode = new System.Windows.Forms.TabPage();
			this.tabSearch = new System.Windows.Forms.TabPage();
			this.textBoxData = new System.Windows.Forms.TextBox();
			this.redNodePaletteControl1 = new keygraph.Control.RedNodePaletteControl();
			this.searchPaletteControl1 = new keygraph.Control.SearchPaletteControl();
			this.gridBlackNode = new System.Windows.Forms.DataGridView();
			this.gridBlackLink = new System.Windows.Forms.DataGridView();
			this.gridRedLink = new System.Windows.Forms.DataGridView();
			this.textBoxAnalyze = new System.Windows.Forms.TextBox();
			this.textBoxInput = new System.Windows.Forms.TextBox();
			this.tabControl1.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.delWordModeButton,
				this.applyDelWordButton,
				this.dataViewModeButton,
				this.searchModeButton,
				this.sortRedNodeButton});
			this.delWordModeButton.CheckOnClick = true;
			this.delWordModeButton.Text = "削除モード";
			this.delWordModeButton.Click += new System.EventHandler(this.modeButton_Click);
			this.applyDelWordButton.Text = "削除を適用";
			this.applyDelWordButton.Click += new System.EventHandler(this.applyDelWordButton_Click);
			this.dataViewModeButton.CheckOnClick = true;
			this.dataViewModeButton.Text = "データ表示";
			this.dataViewModeButton.Click += new System.EventHandler(this.modeButton_Click);
			this.searchModeButton.CheckOnClick = true;
			this.searchModeButton.Text = "検索";
			this.searchModeButton.Click += new System.EventHandler(this.modeButton_Click);
			this.sortRedNodeButton.CheckOnClick = true;
			this.sortRedNodeButton.Text = "赤ノード並べ替え";
			this.sortRedNodeButton.Click += new System.EventHandler(this.modeButton_Click);
			// 
			// mixKeyGraphControl1
			// 
			this.mixKeyGraphControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mixKeyGraphControl1.Name = "mixKeyGraphControl1";
			// 
			// side palettes
			// 
			this.textBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxData.Multiline = true;
			this.textBoxData.ReadOnly = true;
			this.textBoxData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxData.WordWrap = false;
			this.redNodePaletteControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.searchPaletteControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabData.Text = "データ";
			this.tabData.Controls.Add(this.textBoxData);
			this.tabRedNode.Text = "赤ノード";
			this.tabRedNode.Controls.Add(this.redNodePaletteControl1);
			this.tabSearch.Text = "検索";
			this.tabSearch.Controls.Add(this.searchPaletteControl1);
			this.tabSide.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabSide.Controls.Add(this.tabData);
			this.tabSide.Controls.Add(this.tabRedNode);
			this.tabSide.Controls.Add(this.tabSearch);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Panel1.Controls.Add(this.mixKeyGraphControl1);
			this.splitContainer1.Panel2.Controls.Add(this.tabSide);
			this.splitContainer1.Size = new System.Drawing.Size(880, 520);
			this.splitContainer1.SplitterDistance = 640;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			// 
			// tables and texts
			// 
			this.gridBlackNode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridBlackNode.ReadOnly = true;
			this.gridBlackNode.AllowUserToAddRows = false;
			this.gridBlackLink.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridBlackLink.ReadOnly = true;
			this.gridBlackLink.AllowUserToAddRows = false;
			this.gridRedLink.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridRedLink.ReadOnly = true;
			this.gridRedLink.AllowUserToAddRows = false;
			this.textBoxAnalyze.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxAnalyze.Multiline = true;
			this.textBoxAnalyze.ReadOnly = true;
			this.textBoxAnalyze.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxInput.Multiline = true;
			this.textBoxInput.ReadOnly = true;
			this.textBoxInput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxInput.WordWrap = false;
			// 
			// tabs
			// 
			this.tabGraph.Text = "グラフ";
			this.tabGraph.Controls.Add(this.splitContainer1);
			this.tabGraph.Controls.Add(this.toolStrip1);
			this.tabBlackNode.Text = "黒ノード";
			this.tabBlackNode.Controls.Add(this.gridBlackNode);
			this.tabBlackLink.Text = "黒リンク";
			this.tabBlackLink.Controls.Add(this.gridBlackLink);
			this.tabRedLink.Text = "赤リンク";
			this.tabRedLink.Controls.Add(this.gridRedLink);
			this.tabText.Text = "解析結果";
			this.tabText.Controls.Add(this.textBoxAnalyze);
			this.tabInput.Text = "入力データ";
			this.tabInput.Controls.Add(this.textBoxInput);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Controls.Add(this.tabGraph);
			this.tabControl1.Controls.Add(this.tabBlackNode);
			this.tabControl1.Controls.Add(this.tabBlackLink);
			this.tabControl1.Controls.Add(this.tabRedLink);
			this.tabControl1.Controls.Add(this.tabText);
			this.tabControl1.Controls.Add(this.tabInput);
			// 
			// DataForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(900, 600);
			this.Controls.Add(this.tabControl1);
			this.Name = "DataForm";
			this.Text = "DataForm";
			this.tabControl1.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// このフォームの KeyGraph
		/// </summary>
		public KeyGraphAnalyze KeyGraph
		{
			get { return keyGraph; }
		}

		/// <summary>
		/// 黒ノード数、黒リンク数、赤ノード数と、黒リンク、赤リンクの指数
		/// </summary>
		public void SetAnalyzeNumber(int blacknode, int blacklink, int rednode, Sort.Type blacksort, Sort.Type redsort)
		{
			blackNodeNum = blacknode;
			blackLinkNum = blacklink;
			redNodeNum = rednode;
			blackLinkSortType = blacksort;
			redLinkSortType = redsort;
		}

		/// <summary>
		/// ファイルを読んで解析し、結果を表示する。前の解析があればグラフの後ろに描く。
		/// </summary>
		public void Analyze(KeyGraphAnalyze kga)
		{
			// Set-up, data lines, file load and run are called in this order. The counts and sort
			// types come from SetAnalyzeNumber or Reanalyze.
			kga.AnalyzeSetUp(blackNodeNum, blackLinkNum, redNodeNum, 0, blackLinkSortType, redLinkSortType);
			// The lines are read once: the analysis takes them through SetDataLines, the data view keeps them.
			dataLines = System.IO.File.ReadAllLines(kga.FileName, MyLib.IO.ShiftJIS);
			kga.SetDataLines(dataLines);
			kga.FileLoad();
			kga.AnalyzeRun();

			// On the first call pre is null and the graph gets its analysis in OnLoad. Later calls
			// pass both analyses to the graph and spread the new layout with SpringLarge.
			KeyGraphAnalyze pre = keyGraph;
			keyGraph = kga;
			Text = kga.Title;
			gridBlackNode.DataSource = kga.BlackNodeTable();
			gridBlackLink.DataSource = kga.BlackLinkTable();
			gridRedLink.DataSource = kga.RedLinkTable();
			textBoxAnalyze.Text = "バスケット数 " + kga.GetBasket() + "\r\n単語数 " + kga.GetTango() + "\r\n\r\n" + kga.AnalyezeText();
			textBoxInput.Text = kga.GetInputData().Replace("\n", "\r\n");
			// Both palettes are given the new analysis, so their lists and searches never point at
			// the old one.
			redNodePaletteControl1.SetKeyGraph(mixKeyGraphControl1, kga);
			searchPaletteControl1.SetKeyGraph(kga, dataLines);
			if (pre != null)
			{
				mixKeyGraphControl1.SetKeyGraph(pre, kga);
				mixKeyGraphControl1.SpringLarge();
			}
		}

		/// <summary>
		/// 数を変えて、同じファイルと設定でもう一度解析する
		/// </summary>
		public void Reanalyze(int blacknode, int blacklink, int rednode)
		{
			blackNodeNum = blacknode;
			blackLinkNum = blacklink;
			redNodeNum = rednode;
			// A fresh analysis object is built and the current one's options, file and title are
			// carried over, so only the three counts change.
			KeyGraphAnalyze kga = new KeyGraphAnalyze();
			kga.SetWordManage(WordManage.GetInstance());
			kga.UseLinkMatch = keyGraph.UseLinkMatch;
			kga.UseForceBlackNode = keyGraph.UseForceBlackNode;
			kga.ForceBlackNodes = keyGraph.ForceBlackNodes;
			kga.UseForceRedNode = keyGraph.UseForceRedNode;
			kga.ForceRedNodes = keyGraph.ForceRedNodes;
			kga.UseRedNodeCandidacy = keyGraph.UseRedNodeCandidacy;
			kga.RedNodeCandidacyList = keyGraph.RedNodeCandidacyList;
			kga.UseFilter = keyGraph.UseFilter;
			kga.FilterList = keyGraph.FilterList;
			kga.MaxLinkCount = keyGraph.MaxLinkCount;
			kga.CutCount = keyGraph.CutCount;
			kga.FileName = keyGraph.FileName;
			kga.Title = keyGraph.Title;
			Analyze(kga);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The docked controls are laid out first, so the first layout spreads the nodes over the window size.
			PerformLayout();
			mixKeyGraphControl1.SetKeyGraph(keyGraph);
		}

		/// <summary>
		/// 語を含むデータの行を表示する
		/// </summary>
		public void searchLine(string word)
		{
			// This starts a new search, while searchLineAddWord narrows the current one.
			searchWords.Clear();
			searchLineAddWord(word);
		}

		/// <summary>
		/// 探す語を加え、そのすべてを含むデータの行を表示する
		/// </summary>
		public void searchLineAddWord(string word)
		{
			// A word already in the list is not added twice, and the list is shown again anyway.
			if (!searchWords.Contains(word))
			{
				searchWords.Add(word);
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Join(",", searchWords.ToArray()) + "\r\n");
			for (int i = 0; i < dataLines.Length; i++)
			{
				// Empty fields are dropped and fields are compared whole. After "a" and then "b",
				// only lines with both a field "a" and a field "b" are listed.
				List<string> words = new List<string>(dataLines[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
				if (searchWords.TrueForAll(words.Contains))
				{
					sb.Append((i + 1) + ": " + dataLines[i] + "\r\n");
				}
			}
			textBoxData.Text = sb.ToString();
			tabSide.SelectedTab = tabData;
		}

		/// <summary>
		/// 削除モードで選んだ語（もう一度選ぶと外す）
		/// </summary>
		public void addDelWord(string word)
		{
			// Picking a word a second time removes it, so each click toggles it.
			if (delWords.Contains(word))
			{
				delWords.Remove(word);
			}
			else
			{
				delWords.Add(word);
			}
		}

		private void modeButton_Click(object sender, EventArgs e)
		{
			ToolStripButton button = (ToolStripButton)sender;
			// The modes exclude each other: the others are unchecked and the clicked one keeps the
			// state CheckOnClick gave it. Clicking the active mode therefore leaves no mode on.
			foreach (ToolStripButton mode in new ToolStripButton[] { delWordModeButton, dataViewModeButton, searchModeButton, sortRedNodeButton })
			{
				if (mode != button)
				{
					mode.Checked = false;
				}
			}
			// The graph control's mode flags copy the buttons, so only one flag can be true at a
			// time.
			mixKeyGraphControl1.DelWordMode = delWordModeButton.Checked;
			mixKeyGraphControl1.DataViewMode = dataViewModeButton.Checked;
			mixKeyGraphControl1.SearchMode = searchModeButton.Checked;
			mixKeyGraphControl1.SortRedNode = sortRedNodeButton.Checked;
			if (searchModeButton.Checked)
			{
				tabSide.SelectedTab = tabSearch;
			}
			if (sortRedNodeButton.Checked)
			{
				tabSide.SelectedTab = tabRedNode;
			}
		}

		/// <summary>
		/// 選んだ語を削除語に加えて、もう一度解析する
		/// </summary>
		private void applyDelWordButton_Click(object sender, EventArgs e)
		{
			if (delWords.Count == 0)
			{
				MessageBox.Show("削除モードで削除する語を選んでください");
				return;
			}
			foreach (string word in delWords)
			{
				WordManage.GetInstance().AddDelWord(word);
			}
			// The list is cleared and delete mode turned off before the new analysis, so the same
			// words are not sent a second time.
			delWords.Clear();
			delWordModeButton.Checked = false;
			mixKeyGraphControl1.DelWordMode = false;
			// The same three counts are passed back, so only the deleted words change the result.
			Reanalyze(blackNodeNum, blackLinkNum, redNodeNum);
		}
	}
}
