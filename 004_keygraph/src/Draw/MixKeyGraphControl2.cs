/*
 * Shows a KeyGraph as a WinForms control, optionally over an earlier graph drawn behind it, and
 * lays out its nodes with a spring model. Node positions live on ItemNode objects, and each
 * ItemNodeControl on panel1 is synchronised with its node through SetXY and GetXY. Spring steps
 * run on a KeyGraphDrawData copy (kgdd), either synchronously or on backgroundWorker1, and nodes
 * whose names occur in both graphs are pinned to their earlier positions before and after each
 * step. Every paint renders the background, links, labels, nodes and overlays into an off-screen
 * bitmap that is then copied onto panel1. PNG export reuses the same routines, and SaveSVG writes
 * links and nodes separately.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using MyLib;
using keygraph.Control;
using System.Drawing.Drawing2D;
using System.Threading;



namespace keygraph.Draw
{
	/// <summary>
	/// KeyGraph を描画するためのビューコントロール
	/// </summary>
	public class MixKeyGraphControl2 : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// When true and an earlier graph is set, kgd draws that graph as the background of both
		/// the screen paint and the PNG export; otherwise the bitmap is cleared to BackColor.
		/// menuItem1 flips it.
		/// </summary>
		private bool BGflag = true;
		/// <summary>
		/// Gates the centring pass in layout, in spring steps and on resize, and the re-pinning of
		/// shared nodes on resize.
		/// </summary>
		private bool reLayout=true;
		private bool springDrawing=false;
		/// <summary>
		/// Lets a synchronous spring run call Refresh between steps; runs on the worker redraw
		/// through ProgressChanged instead.
		/// </summary>
		private bool doAnimation=true;
		/// <summary>
		/// When set, each label gets the node's ItemCount appended in parentheses.
		/// </summary>
		private bool viewFreq =false;
		/// <summary>
		/// Potential view: black nodes become 15-pixel circles whose alpha follows log frequency,
		/// and all links are drawn at alpha 50.
		/// </summary>
		private bool potensharu = false;
		private System.ComponentModel.BackgroundWorker backgroundWorker1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem menuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        /// <summary>
        /// Candidate red links and nodes built by ProposeRedNode, drawn in light pink by
        /// propose_paint and emptied by ProposeReset.
        /// </summary>
        List<ItemLink> proposeRedLinkList = new List<ItemLink>();
		List<ItemNode> proposeRedNodeList = new List<ItemNode>();
		/// <summary>
		/// MouseDown tests sortRedNode first, then searchMode, then delWordMode, so a left click
		/// acts in only the first mode that is on.
		/// </summary>
		bool sortRedNode=false;
		bool delWordMode=false;
		bool dataViewMode=false;
		bool searchMode=false;
        bool viewHiddenLink = false;
		/// <summary>
		/// Must run after InitializeComponent, because it attaches the paint handler to panel1.
		/// </summary>
		private void Init(){
			nodelist = new List<ItemNodeControl>();
            matchlist = new List<MatchNodes>();
			graphStyle = new GraphStyle();
			// With Opaque set, WinForms paints no background, so the paint handler fills the whole
			// bitmap itself before copying it.
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw,true);
			this.Paint += new System.Windows.Forms.PaintEventHandler(DblBuff_Paint);
			// The nodes' panel covers the control and repaints itself, so the graph is drawn on its paint too.
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(DblBuff_Paint);
		}

        #region メンバ
        /// <summary>
        /// Earlier graph, drawn behind by kgd and used to find shared node names; null when only
        /// one graph is shown.
        /// </summary>
        private KeyGraphAnalyze kga_pre;
        private KeyGraphAnalyze kga;
        private List<MatchNodes> matchlist;
        private List<ItemNodeControl> nodelist;
        private WordManage wordManage;
        /// <summary>
        /// Draws kga_pre as the background layer.
        /// </summary>
        private KeyGraphDraw kgd;
        private GraphStyle graphStyle;
        private int MouseX, MouseY;
        private RedNodePaletteControl rnpf;
        keygraph.Control.SearchPaletteControl spc;
        /// <summary>
        /// Node and link data the spring steps run on; BorderJudgment, GetCenterPoint and
        /// CenterConvert also read its node list, so it must be set before any of them runs.
        /// </summary>
        private KeyGraphDrawData kgdd;
        #endregion


		/// <summary>
		/// Points drawn as pink circles of red-node radius under the links; replaced from outside
		/// through HintNodeList.
		/// </summary>
		List<Point> hintNodeList = new List<Point>();
		/// <summary>
		/// Extra links drawn dotted pink when viewHiddenLink is on, and handed to every new kgdd.
		/// </summary>
		List<ItemLink> hiddenLinkList = new List<ItemLink>();
		#region パラメータ調整用
        /// <summary>
        /// Strengths passed to the Spring attraction and repulsion calls; StretchToEdegPower
        /// multiplies the damping factor to give the outward push in CenterConvert.
        /// </summary>
        public int BlackLinkAttractivePower = 150;
        public int RedLinkAttractivePower = 120;
        public int ReoulsivePower = 90;
        public float StretchToEdegPower = 5.0f;
		#endregion
		public MixKeyGraphControl2()
		{
			InitializeComponent();
			Init();
		}
		public MixKeyGraphControl2(KeyGraphAnalyze kga_pre,KeyGraphAnalyze kga)
		{
			InitializeComponent();
			Init();
			this.kga=kga;
			this.kga_pre=kga_pre;

			this.kgd = new KeyGraphDraw(kga_pre);
			kgdd = new KeyGraphDrawData();
			kgdd.SetData(kga);
			// matchlist must be built before layout, because ItemLayout turns it into the
			// hashtable it passes to each black node control.
			matchlist = GetMatchList();
			layout();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(710, 527);
			this.panel1.TabIndex = 0;
			this.panel1.Resize += new System.EventHandler(this.MixKeyGraphControl_Resize);
			this.panel1.ContextMenuStrip = this.contextMenuStrip1;
			this.panel1.DoubleClick += new System.EventHandler(this.MixKeyGraphControl_DoubleClick);
			this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseDown);
			this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseMove);
			this.panel1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseUp);
			// 
			// backgroundWorker1
			// 
			this.backgroundWorker1.WorkerReportsProgress = true;
			this.backgroundWorker1.WorkerSupportsCancellation = true;
			this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
			this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
			this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem1,
				this.toolStripMenuItem2,
				this.toolStripMenuItem3,
				this.toolStripMenuItem4,
				this.toolStripMenuItem5,
				this.toolStripMenuItem6,
				this.toolStripMenuItem7,
				this.toolStripMenuItem8});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			this.contextMenuStrip1.ShowImageMargin = false;
			this.contextMenuStrip1.Size = new System.Drawing.Size(166, 180);
			// 
			// menuItem1
			// 
			this.menuItem1.Name = "menuItem1";
			this.menuItem1.Size = new System.Drawing.Size(165, 22);
			this.menuItem1.Text = "後ろのキーグラフON/OFF";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem2.Text = "PNGで保存";
			this.toolStripMenuItem2.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem3.Text = "SVGで保存";
			this.toolStripMenuItem3.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem4.Text = "グラフのスタイル";
			this.toolStripMenuItem4.Click += new System.EventHandler(this.menuItem2_Click_1);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem5.Text = "ノードの画像";
			this.toolStripMenuItem5.Click += new System.EventHandler(this.menuItem3_Click_1);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem6.Text = "頻度の表示ON/OFF";
			this.toolStripMenuItem6.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem7.Text = "ポテンシャル表示ON/OFF";
			this.toolStripMenuItem7.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			this.toolStripMenuItem8.Size = new System.Drawing.Size(165, 22);
			this.toolStripMenuItem8.Text = "再レイアウト";
			this.toolStripMenuItem8.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// MixKeyGraphControl2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "MixKeyGraphControl2";
			this.Size = new System.Drawing.Size(710, 527);
			this.DoubleClick += new System.EventHandler(this.MixKeyGraphControl_DoubleClick);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MixKeyGraphControl_MouseUp);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Replaces the background graph and drawing data every time, but rebuilds the node
		/// controls only when a different current graph object is passed.
		/// </summary>
		public void SetKeyGraph(KeyGraphAnalyze kga_pre,KeyGraphAnalyze kga)
		{

            this.kga_pre = kga_pre;
            kgd = new KeyGraphDraw(kga_pre);
            kgd.SetGraphStyle(graphStyle);
            ProposeReset();
            kgdd = new KeyGraphDrawData();
            kgdd.SetData(kga);
			// With the same kga, existing controls and positions are kept; only background,
			// proposals and menu state change.
			if(this.kga!=kga)
			{
				this.kga=kga;
                panel1.Controls.Clear();
				matchlist = GetMatchList();
				layout();
			}
			// The background toggle is offered only when there is an earlier graph to show.
			if(this.kga_pre==null)
			{
				menuItem1.Visible=false;
			}
			else
			{
				menuItem1.Visible=true;
			}
			this.Invalidate();
		}
		public void SetRedNodePaletteForm(RedNodePaletteControl rnpf)
		{
			this.rnpf = rnpf;
		}
		public void SetSearchPaletteControl(SearchPaletteControl spc)
		{
			this.spc=spc;
		}

		/// <summary>
		/// Single-graph view: clears the earlier graph, proposals and hints, scatters nodes at
		/// random and starts a full spring layout on the worker.
		/// </summary>
		public void SetKeyGraph(KeyGraphAnalyze kga)
		{
			this.kga=kga;
			kga_pre=null;
            panel1.Controls.Clear();
			ProposeReset();
			hintNodeList = new List<Point>();
			matchlist = GetMatchList();
			menuItem1.Visible=false;
			FirstLayout();
			// Resets the outward push to its default before the layout run starts.
			StretchToEdegPower=5.0f;
			SpringLarge();

		}

        private void ControlsDispose()
        {
            foreach (ItemNodeControl item in panel1.Controls)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// Places each node control at a random point in the middle 30% of the control; used when
        /// there are no earlier positions.
        /// </summary>
        private void FirstLayout() 
        {

            panel1.SuspendLayout();
			// Seed comes from the current time, so each call gives a different scatter.
			int n= System.DateTime.Now.Millisecond * System.DateTime.Now.Second* System.DateTime.Now.Minute;
			Random rnd = new Random(n);
			nodelist = new List<ItemNodeControl>();
			foreach(ItemNode node in kga.Nodes.BlackNodeList)
			{
				// For a width of 700 this gives x in 245 to 454, since Random.Next excludes its
				// upper bound.
				int x = rnd.Next((int)(this.Width*0.35),(int)(this.Width*0.65));
				int y = rnd.Next((int)(this.Height*0.35),(int)(this.Height*0.65));
				ItemNodeControl tmpC = new ItemNodeControl();
				tmpC.Location = new System.Drawing.Point(x,y);
				tmpC.SetWordManage(wordManage);
				tmpC.IsBlackNode =true;
				tmpC.SetGraphStyle(graphStyle);
				tmpC.Node = node;
				panel1.Controls.Add(tmpC);
				nodelist.Add(tmpC);
			}
			foreach(ItemNode node in kga.Nodes.RedNodeList)
			{
				// A red-list node that is also black already has a control from the black loop, so
				// it is skipped here to give each node one control.
				if(!node.IsBlackNode)
				{
					int x = rnd.Next((int)(this.Width*0.35),(int)(this.Width*0.65));
					int y = rnd.Next((int)(this.Height*0.35),(int)(this.Height*0.65));
					ItemNodeControl tmpC = new ItemNodeControl();
					tmpC.Location = new System.Drawing.Point(x,y);
					tmpC.SetWordManage(wordManage);
					tmpC.IsBlackNode =false;
					tmpC.Node = node;
					tmpC.SetGraphStyle(graphStyle);
					panel1.Controls.Add(tmpC);
					nodelist.Add(tmpC);
				}

			}
			SetImage();
			panel1.ResumeLayout(false);
		}
		public void layout() 
		{

            ItemLayout();
		}
        public void LayoutClear() 
        {
            panel1.Controls.Clear();
            nodelist.Clear();
        }
        /// <summary>
        /// Builds node controls from positions already on the nodes, after centring (no outward
        /// push), pulling back from the border and pinning shared nodes.
        /// </summary>
        private void ItemLayout() 
        {
            panel1.SuspendLayout();
            nodelist = new List<ItemNodeControl>();
            // Maps each current node to its namesake in the earlier graph.
            Hashtable hs = GetMatchHashTable();
            if (this.reLayout == true)
			{
				CenterConvert(0);
			}
			BorderJudgment();
			MatchAttractive();
            foreach (ItemNode node in kga.Nodes.BlackNodeList)
            {
                ItemNodeControl tmpC = new ItemNodeControl();
                tmpC.Node = node;
                tmpC.SetWordManage(wordManage);
                tmpC.SetXY();
                tmpC.IsBlackNode = true;
                tmpC.SetGraphStyle(graphStyle);
                // For a black node with no match, the Hashtable indexer returns null, so
                // SetMatchNode receives null.
                tmpC.SetMatchNode((ItemNode)hs[node]);
                panel1.Controls.Add(tmpC);
                nodelist.Add(tmpC);
            }
            foreach (ItemNode node in kga.Nodes.RedNodeList)
            {
                if (!node.IsBlackNode)
                {
                    ItemNodeControl tmpC = new ItemNodeControl();
                    tmpC.Node = node;
                    tmpC.SetWordManage(wordManage);
                    tmpC.SetXY();
                    tmpC.IsBlackNode = false;
                    tmpC.SetGraphStyle(graphStyle);

                    panel1.Controls.Add(tmpC);
                    nodelist.Add(tmpC);
                }
            }
            SetImage();
            panel1.ResumeLayout(false);
        }

		#region 描画メソッド
		/// <summary>
		/// ダブルバッファ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DblBuff_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {

            // Always draws on panel1, whichever control raised Paint, and sizes the bitmap to
            // panel1's client area.
            Graphics g2 = panel1.CreateGraphics();
			Bitmap imgDbl = new Bitmap(panel1.ClientRectangle.Width,
				panel1.ClientRectangle.Height);
			// Node controls are synchronised before drawing, so they sit where the painted circles
			// are.
			AllNodeSetXY();
			Graphics g = Graphics.FromImage(imgDbl);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			if(kga_pre!=null && this.BGflag== true)
			{
				kgd.Draw(g);
			}else{
				g.Clear(this.BackColor);
			}
			// Drawing order sets stacking: background, hints, hidden links, links, labels, nodes,
			// proposals, then the selection rectangle on top.
			if(hintNodeList.Count>0)
			{
				hintPointPaint(g);
			}
            if (viewHiddenLink)
            {
                hiddenLinkDrawPaint(g);
            }
			if(kga!=null)
			{
				linkdraw_paint(g);
				itemname_paint(g);
				itemnode_paint(g);
			}
			if(proposeRedNodeList.Count>0)
			{
				propose_paint(g);
			}
			if(selectRange)
			{
				SelectRangePaint(g);
			}
			// The finished bitmap is copied in one call, so a partly drawn frame is never shown.
			g2.DrawImage(imgDbl,0,0);
			g.Dispose();
			imgDbl.Dispose();
			g2.Dispose();
		}

		private void itemnode_paint(Graphics g)
		{
			// In potential mode brushB is replaced for every black node and the last one is
			// disposed at the end.
			Brush brushB = new SolidBrush(this.graphStyle.FrontBlackNodeLinkColor);
			Brush brushR = new SolidBrush(this.graphStyle.FrontRedNodeLinkColor);
            int max_cnt = this.kga.Nodes.GetMaxCount();
            int min_cnt = this.kga.Nodes.GetMinCount();
			foreach(ItemNode node in kga.Nodes.BlackNodeList)
			{
				int r = this.graphStyle.BlackNodeRadius;
                // GetMaxCount and GetMinCount are read before the loop, so every node is scaled
                // against the same range.
                if (!this.potensharu)
                {
                    g.FillEllipse(brushB, node.X - r, node.Y - r, r * 2, r * 2);
                }
                else
                {
                    // Alpha scales with log frequency between 30 and 100. Example: min 2, max 32,
                    // node count 8 gives number = ln 16 ≈ 2.77, val = ln 4 ≈ 1.39, alpha =
                    // floor(1.39/2.77*70+30) = 65. When min equals max, number is 0 and every
                    // node gets 100.
                    double number = -Math.Log(min_cnt / (double)max_cnt);
                    double val = -Math.Log(node.ItemCount / (double)max_cnt);
                    int alpha = number > 0 ? (int)Math.Floor((number - val) / number * 70.0 + 30.0) : 100;
                    r = 15;
                    brushB.Dispose();
                    brushB = new SolidBrush(Color.FromArgb(alpha, Color.Black));
                    g.FillEllipse(brushB, node.X - r, node.Y - r, r * 2, r * 2);
                }
			}
			foreach(ItemNode node in kga.Nodes.RedNodeList)
			{
				if(!node.IsBlackNode)
				{
					// Red nodes that are also black are skipped, so a shared node is drawn once,
					// as black.
					int r = this.graphStyle.RedNodeRadius;
					g.FillEllipse(brushR,node.X-r,node.Y-r,r*2,r*2);
				}
			}
			brushB.Dispose();
			brushR.Dispose();
		}

		private void itemname_paint(Graphics g)
		{
			Brush brush = new SolidBrush(this.graphStyle.LabelFontColor);
			// Each label is centred under its node, one pixel below the circle for that node's
			// colour, on a white box that hides the links behind it.
			foreach(ItemNode node in kga.Nodes.BlackRedNodeList)
			{
				string s = node.Name;
				if(this.viewFreq==true)
				{
					s+= "("+node.ItemCount.ToString()+")";
				}
				System.Drawing.SizeF size=g.MeasureString(s,this.graphStyle.LabelFont);
				float x= node.X-size.Width/2;
				float y = 0;
				if(node.IsBlackNode == true)
				{
					y = node.Y+this.graphStyle.BlackNodeRadius+1;
				}else{
					y =  node.Y+this.graphStyle.RedNodeRadius+1;
				}
				g.FillRectangle(Brushes.White,x,y,size.Width,size.Height);
				g.DrawString(s,
					this.graphStyle.LabelFont,brush,
					x,
					y
					);

			}
			brush.Dispose();
		}

		/// <summary>
		/// Three pens: solid black for black links that are not single links, dotted black for
		/// single links, dotted for red links.
		/// </summary>
		private void linkdraw_paint(Graphics g)
		{
			Pen penB;
			Pen penBgray;
			Pen penR;
			if(!this.potensharu)
			{
				penB = new Pen(this.graphStyle.FrontBlackNodeLinkColor,1.8f);
				penBgray = new Pen(this.graphStyle.FrontBlackNodeLinkColor,1.5f);
				penR = new Pen(this.graphStyle.FrontRedNodeLinkColor,1.5f);
			}else{
				// Potential mode fades all links to alpha 50 so the frequency-shaded nodes stand
				// out.
				penB = new Pen(Color.FromArgb(50,this.graphStyle.FrontBlackNodeLinkColor),1.8f);
				penBgray = new Pen(Color.FromArgb(50,this.graphStyle.FrontBlackNodeLinkColor),1.5f);
				penR = new Pen(Color.FromArgb(50,this.graphStyle.FrontRedNodeLinkColor),1.5f);
			}
			penBgray.DashStyle = DashStyle.Dot;
			penBgray.DashOffset = 20;
			penR.DashStyle = DashStyle.Dot;
			penR.DashOffset = 20;
			foreach(ItemLink lnk in kga.Links.BlackLinkList)
			{
				
				if(lnk.IsSingleLink)
				{
					g.DrawLine(penBgray,lnk.Item1.X,lnk.Item1.Y,lnk.Item2.X,lnk.Item2.Y);
				}else{
					g.DrawLine(penB,lnk.Item1.X,lnk.Item1.Y,lnk.Item2.X,lnk.Item2.Y);
				}				
			}
			foreach(ItemLink lnk in kga.Links.RedLinkList)
			{
				g.DrawLine(penR,lnk.Item1.X,lnk.Item1.Y,lnk.Item2.X,lnk.Item2.Y);

			}
			penB.Dispose();
			penBgray.Dispose();
			penR.Dispose();

		}

		/// <summary>
		/// Proposed links are dotted light pink; proposed nodes are light pink circles with labels
		/// in the same colour on a white box.
		/// </summary>
		private void propose_paint(Graphics g)
		{
			Pen pen = new Pen(Color.LightPink,1.8f);
			pen.DashStyle = DashStyle.Dot;
			pen.DashOffset = 20;
			Brush brush = new SolidBrush(Color.LightPink);

			foreach(ItemLink tmpL in proposeRedLinkList)
			{
				g.DrawLine(pen,tmpL.Item1.X,tmpL.Item1.Y,tmpL.Item2.X,tmpL.Item2.Y);
			}
			foreach(ItemNode node in proposeRedNodeList)
			{
				int r = this.graphStyle.RedNodeRadius;
				g.FillEllipse(brush,node.X-r,node.Y-r,r*2,r*2);
				SizeF size=g.MeasureString(node.Name,this.graphStyle.LabelFont);
				float x =node.X-size.Width/2;
				float y =node.Y+r+1;
				g.FillRectangle(Brushes.White,x,y,size.Width,size.Height);
				g.DrawString(node.Name,
					this.graphStyle.LabelFont,brush,
					x,
					y
					);

			}
			pen.Dispose();
			brush.Dispose();
		}

		public List<Point> HintNodeList
		{
			get{return this.hintNodeList;}
			set{this.hintNodeList =value;}
		}
		/// <summary>
		/// Hint points use the red node radius from the current style.
		/// </summary>
		private void hintPointPaint(Graphics g)
		{
			Brush brushR = new SolidBrush(Color.LightPink);
			foreach(Point point in hintNodeList)
			{
				int r = graphStyle.RedNodeRadius;
				g.FillEllipse(brushR,point.X-r,point.Y-r,r*2,r*2);
			}
			brushR.Dispose();
		}

        /// <summary>
        /// Pen width is the default; dotted with offset 30, like the selection rectangle.
        /// </summary>
        private void hiddenLinkDrawPaint(Graphics g)
        {
            Pen pen = new Pen(Color.LightPink);
            pen.DashStyle = DashStyle.Dot;
            pen.DashOffset = 30;
            foreach (ItemLink tmpL in hiddenLinkList)
            {
                g.DrawLine(pen, tmpL.Item1.X, tmpL.Item1.Y, tmpL.Item2.X, tmpL.Item2.Y);
            }
            pen.Dispose();
        }
		#endregion
		#region スプリング メソッド
		/// <summary>
		/// Moves positions in kga directly rather than through kgdd; used by SpringCalculateRepeat.
		/// </summary>
		private void SpringCalculate()
		{
			if(kga==null)
			{
			}else{
				AllNodeGetXY();
				if(kga_pre!=null)
				{
					MatchAttractive();
				}
				foreach(ItemLink lnk in kga.Links.RedLinkList)
				{

					Spring.Attractive(lnk.Item1,lnk.Item2,RedLinkAttractivePower);
				}
				foreach(ItemLink lnk in kga.Links.BlackLinkList)
				{

					if(lnk.IsSingleLink)
					{
						Spring.Attractive(lnk.Item1,lnk.Item2,BlackLinkAttractivePower);
					}else{
						Spring.Attractive(lnk.Item1,lnk.Item2,BlackLinkAttractivePower);						
					}
				}
				// Every ordered pair is visited, so each unordered pair gets two repulsion calls:
				// n nodes make n(n−1) calls per step.
				foreach(ItemNode tmpN in kga.Nodes.BlackRedNodeList)
				{
					foreach(ItemNode eachN in kga.Nodes.BlackRedNodeList)
					{
						if(!tmpN.Equals(eachN))
						{
							Spring.Reoulsive(tmpN,eachN,ReoulsivePower);
						}
					}
				}
				// Border pull-back and re-pinning come after the forces, so pinned nodes end each
				// step exactly on their earlier positions.
				BorderJudgment();
				if(kga_pre!=null)
				{
					MatchAttractive();
				}
				AllNodeSetXY();
			}
		}
		/**
		 * 現在変位を反映
		 * 
		 * **/
		private void SpringCalculateWithGensui(float gensui)
		{
			if(kga==null)
			{
			}else{
				if(kga_pre!=null)
				{
					MatchAttractive();
				}
				if(this.reLayout==true)
				{
					// The outward push shrinks with gensui; the first step of a 1.5 pass pushes
					// 1.5 × 1.01 × 5 ≈ 7.6 pixels.
					CenterConvert(gensui*this.StretchToEdegPower);
				}
				foreach(ItemLink lnk in kgdd.RedLinkList)
				{

					Spring.AttractiveByPointDiff(lnk.Item1,lnk.Item2,RedLinkAttractivePower,gensui);
				}
				foreach(ItemLink lnk in kgdd.BlackLinkList)
				{

					if(lnk.IsSingleLink)
					{
						Spring.AttractiveByPointDiff(lnk.Item1,lnk.Item2,BlackLinkAttractivePower,gensui);
					}else{
						Spring.AttractiveByPointDiff(lnk.Item1,lnk.Item2,BlackLinkAttractivePower,gensui);						
					}
				}
				// SetPoint runs on every node after the attraction pass and again after the
				// repulsion pass, so each pass is applied before the next one starts.
				foreach(ItemNode node in kgdd.BlackRedNodeList)
				{
					node.SetPoint();
				}
				foreach(ItemNode tmpN in kgdd.BlackRedNodeList)
				{
					foreach(ItemNode eachN in kgdd.BlackRedNodeList)
					{
						if(!tmpN.Equals(eachN))
						{
							Spring.ReoulsiveByPointDiff(tmpN,eachN,ReoulsivePower);
						}
					}
				}
				foreach(ItemNode node in kgdd.BlackRedNodeList)
				{
					node.SetPoint();
				}
				BorderJudgment();
				if(kga_pre!=null)
				{
					MatchAttractive();
				}
			}
		}
		private void AllNodeSetXY()
		{
			foreach(ItemNodeControl node in nodelist)
			{
				node.SetXY();
			}
		}
		private void AllNodeGetXY()
		{
			foreach(ItemNodeControl node in nodelist)
			{
				node.GetXY();
			}
		}
		private void NodeControlVisibleONOFF()
		{
			foreach(System.Windows.Forms.Control c in nodelist)
			{
				c.Visible=!c.Visible;
			}
		}
		private void ALLNodeControlVisible(bool val)
		{
			foreach(System.Windows.Forms.Control ctrl in nodelist)
			{
				ctrl.Visible=val;
			}
		}
		/// <summary>
		/// ノードの描画位置がはみでつづけるのを補正しよう
		/// 
		/// </summary>
		private void BorderJudgment()
		{
			// A node beyond a 30-pixel margin is reflected back by half its overshoot: with width
			// 700, x 10 becomes 40 and x 690 becomes 660. Bounds come from the control's client
			// area, not panel1's.
			foreach(ItemNode node in kgdd.BlackRedNodeList)
			{
				#region 座標を補正
				if(node.X < 30)
				{
					node.X = (float)(30+Math.Abs(node.X-30)*0.5);
				}else if(node.X>this.ClientRectangle.Width-30)
				{
					node.X = (float)(this.ClientRectangle.Width-30-Math.Abs(node.X-(this.ClientRectangle.Width-30))*0.5);
				}
				if(node.Y<30)
				{
					node.Y=(float)(30+Math.Abs(node.Y-30)*0.5);
				}else if(node.Y>this.ClientRectangle.Height-30)
				{
					node.Y=(float)(this.ClientRectangle.Height-30-Math.Abs(node.Y-(this.ClientRectangle.Height-30))*0.5);
				}

				#endregion
			}
		}
		/// <summary>
		/// Clamps a point into the drawable area instead of reflecting it; the top margin is 20
		/// while the other sides use 30.
		/// </summary>
		public Point Border(int x,int y)
		{
			Point val = new Point(x,y);
			if(x<30)
			{
				val.X=30;
			}else if(x>this.ClientRectangle.Width-30)
			{
				val.X=this.ClientRectangle.Width-30;
			}
			if(y<20)
			{
				val.Y=20;
			}else if(y>this.ClientRectangle.Height-30)
			{
				val.Y=this.ClientRectangle.Height-30;
			}
			return val;
		}
		
		/// <summary>
		/// Flips node control visibility before and after the loop, so controls are hidden during
		/// the steps only if they were all visible on entry.
		/// </summary>
		public void SpringCalculateRepeat(int count)
		{
			NodeControlVisibleONOFF();
			this.Invalidate();
			for(int i=0;i<count;i++)
			{
				SpringCalculate();
			}
			this.Invalidate();
			NodeControlVisibleONOFF();
		}
		/// <summary>
		/// Builds kgdd on demand, then runs count steps with damping falling steadily from about
		/// keisu.
		/// </summary>
		public void SpringCalculateRepeatWithGensui(int count,float keisu)
		{
			if(kgdd==null)
			{
				kgdd = new KeyGraphDrawData();
				kgdd.SetData(kga);
                if (hiddenLinkList.Count > 0)
                {
                    kgdd.SetHiddenLinkList(hiddenLinkList);
                }
			}
			float gensui = 1.0f;
			for(int i=0;i<count;i++)
			{
				// For count 20 and keisu 0.3, gensui goes from 0.303 at the first step to 0.018 at
				// the last.
				gensui = (1.01f-(float)i/count)*keisu;
				SpringCalculateWithGensui(gensui);
				if(count%5==0)
				{
                    kgdd.UpDate();
					// On the worker thread, ReportProgress hands the redraw to the UI thread; a
					// synchronous run refreshes directly, and only when its form is the active MDI
					// child and animation is on.
					if(this.backgroundWorker1.IsBusy ==true)
					{
						this.backgroundWorker1.ReportProgress(100);
					}else{
						if(this.ParentForm.MdiParent.ActiveMdiChild == this.ParentForm )
						{
							if(this.doAnimation==true)
							{
								this.Refresh();
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns the mean position of all nodes in kgdd.
		/// </summary>
		private PointF GetCenterPoint()
		{
			float x=0,y=0;
			foreach(ItemNode node in kgdd.BlackRedNodeList)
			{
				x+=node.X;
				y+=node.Y;
			}
			int count = kgdd.BlackRedNodeList.Count;
			return new PointF(x/count,y/count);
		}
		/**
		 * 質量中心を全ノードに足そう
		 * **/
		private void CenterConvert(float keisu)
		{
			PointF centerPoint =new PointF(this.panel1.Width/2,this.panel1.Height/2);
			PointF centerOfMass = GetCenterPoint();

            foreach (ItemNode node in kgdd.BlackRedNodeList)
			{
                double yori = Math.Atan2(node.Y-centerOfMass.Y, node.X - centerOfMass.X);
                node.X = node.X - centerOfMass.X + centerPoint.X + (float)Math.Cos(yori)*keisu;
                node.Y = node.Y - centerOfMass.Y + centerPoint.Y + (float)Math.Sin(yori) * keisu;

			}
		}
		/**
		 * 暫定赤リンク
		 * 
		 * **/
		private void MatchAttractive()
		{
			if(matchlist==null)
			{
			}else{
				foreach(MatchNodes matchnode in matchlist)
				{
					// The current node takes the earlier node's point, so shared nodes keep their
					// places from the earlier graph.
					matchnode.itemnode.Point = matchnode.itemnode_pre.Point;
					// The spring steps move kgdd's copies and UpDate writes them back, so the copy is pinned too.
					foreach(ItemNode copy in kgdd.BlackRedNodeList)
					{
						if(copy.Name == matchnode.itemnode.Name)
						{
							copy.Point = matchnode.itemnode_pre.Point;
						}
					}
				}
			}
		}
		/// <summary>
		/// Keys must be unique: Hashtable.Add throws if the same current node appears in two
		/// matches.
		/// </summary>
		private Hashtable GetMatchHashTable()
		{
			Hashtable resultH = new Hashtable();
			foreach(MatchNodes matchnode in matchlist)
			{
				resultH.Add(matchnode.itemnode,matchnode.itemnode_pre);
			}
			return resultH;
		}
		/// <summary>
		/// Returns an empty list when either graph is missing, so matching and pinning do nothing
		/// in single-graph view.
		/// </summary>
		private List<MatchNodes> GetMatchList()
		{
			ArrayList names = new ArrayList();
			if(kga_pre==null || kga==null)
			{
				return new List<MatchNodes>();
			}else{
				foreach(ItemNode node in kga_pre.Nodes.BlackNodeList)
				{
					names.Add(node.Name);
				}
				foreach(ItemNode node in kga.Nodes.BlackNodeList)
				{
					names.Add(node.Name);
				}
				names.Sort();
				List<MatchNodes> resultArray = new List<MatchNodes>();
				string str = names[0].ToString();
				// The sorted list holds the current and earlier black node names together, so a
				// name present in both graphs appears as two adjacent entries; each equal
				// neighbour pair yields one match. An empty list here makes names[0] throw, so
				// this branch expects at least one black node between the two graphs.
				for(int i=1;i<names.Count;i++)
				{
					if(str.CompareTo(names[i].ToString())==0)
					{
						MatchNodes matchnode;
						matchnode = new MatchNodes();
						// Both nodes are looked up by name; a name found three times in the sorted
						// list gives two matches, because str is kept while equal neighbours
						// continue.
						matchnode.itemnode_pre = kga_pre.Nodes.SearchItemNode(str);
						matchnode.itemnode = kga.Nodes.SearchItemNode(str);
						resultArray.Add(matchnode);
					}else{
						str =names[i].ToString();
					}
				}
				
				return resultArray;
			}
		}
		/// <summary>
		/// Pairs a node of the earlier graph with the node of the same name in the current graph.
		/// </summary>
		private struct MatchNodes
		{
			public ItemNode itemnode_pre;
			public ItemNode itemnode;
		}
		#endregion

        #region 描画法則定数
        //マウスキー
		Point mouseStartPoint = new Point();
		/// <summary>
		/// Corners of the drag rectangle in panel coordinates; selectRange is true while a drag in
		/// word-deletion mode is in progress.
		/// </summary>
		Point mouseEndPoint = new Point();
		bool selectRange=false; 
		#endregion
		#region Event


		private void MixKeyGraphForm_DoubleClick(object sender, System.EventArgs e)
		{
			SpringCalculateRepeat(1);
		}

		private void MixKeyGraphControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// A double click while the worker runs requests cancellation; otherwise it runs a short
		/// synchronous layout pass.
		/// </summary>
		private void MixKeyGraphControl_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.backgroundWorker1.IsBusy==true)
			{
				this.backgroundWorker1.CancelAsync();
				this.Invalidate();
			}else{
				if(!this.springDrawing)
				{
					SpringSmall();
				}
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if(this.BGflag==true)
			{
				this.BGflag=false;
			}else{
				this.BGflag=true;
			}
			this.Invalidate();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			SpringCalculateRepeat(10);
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		}


		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			SpringCalculateRepeat(100);
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			SaveImage();
		}
		/// <summary>
		/// Suggests the graph title with a .png extension and reports any failure while writing
		/// with a message box.
		/// </summary>
		public void SaveImage()
		{
			saveFileDialog1.Filter = "png files (*.png)|*.png|All files (*.*)|*.*";//"デフォルトファイルを含めたフィルタ文字"
			saveFileDialog1.FilterIndex = 1;//"デフォルトで表示される選択肢（フィルタ文字）の位置"
			saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(this.kga.Title)+".png";
			saveFileDialog1.RestoreDirectory =true;//"前回開いたフォルダを記憶するか"

			if(saveFileDialog1.ShowDialog()==DialogResult.OK)
			{
				try
				{
					SaveImage(saveFileDialog1.FileName);
				}
				catch
				{
					MessageBox.Show("セーブに失敗しました");
				}
			}
		}
		public void SaveImage(string filename)
		{
			// Exports only the background, links, labels and nodes; hints, hidden links, proposals
			// and the selection rectangle are left out.
			Bitmap imgDbl = new Bitmap(this.ClientRectangle.Width,
				this.ClientRectangle.Height);
			Graphics g = Graphics.FromImage(imgDbl);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			if(kga_pre!=null && this.BGflag== true)
			{
				kgd.Draw(g);
			}else{
				g.Clear(this.BackColor);
			}
			if(kga!=null)
			{
				linkdraw_paint(g);
				itemname_paint(g);
				itemnode_paint(g);
			}
			imgDbl.Save(filename,System.Drawing.Imaging.ImageFormat.Png);

			g.Dispose();
			imgDbl.Dispose();
		}
		/// <summary>
		/// Writes links first and nodes second, so circles cover line ends; every node uses radius
		/// 5 and a label 20 pixels below its centre.
		/// </summary>
		private void SaveSVG(string filename)
		{
			DrawSVG draw = new DrawSVG(filename);
			//リンク
			/**ブラックリンク**/
			foreach(ItemLink lnk in kga.Links.BlackLinkList)
			{
				if(lnk.IsSingleLink)
				{
					// Single black links and red links are dashed at width 0.75; other black links
					// are solid at width 1.
					draw.DrawLine((int)lnk.Item1.X,(int)lnk.Item1.Y,(int)lnk.Item2.X,(int)lnk.Item2.Y,"black","black","stroke-dasharray:3,5;stroke-width:0.75;");

				}else{
					draw.DrawLine((int)lnk.Item1.X,(int)lnk.Item1.Y,(int)lnk.Item2.X,(int)lnk.Item2.Y,"black","black","stroke-width:1;");
				}
			}
			/**赤リンク**/
			foreach(ItemLink lnk in kga.Links.RedLinkList)
			{
				draw.DrawLine((int)lnk.Item1.X,(int)lnk.Item1.Y,(int)lnk.Item2.X,(int)lnk.Item2.Y,"red","red","stroke-dasharray:3,5;stroke-width:0.75;");

			}
			ArrayList drawnNodes = new ArrayList();
			/**黒ノード**/
			foreach(ItemNode node in kga.Nodes.BlackNodeList)
			{
				// drawnNodes keeps each node from being written twice when it appears in more than
				// one list.
				if(!drawnNodes.Contains(node))
				{
					draw.DrawCircle((int)node.X,(int)node.Y,5,"black","black","");
					draw.DrawText((int)node.X,(int)node.Y+20,node.Name,"","black","text-anchor:middle;font-size:12;font-family:MS-Mincho;");
					drawnNodes.Add(node);
				}
			}
			/**赤ノード**/
			foreach(ItemNode node in kga.Nodes.RedNodeList)
			{
				if(!drawnNodes.Contains(node))
				{
					// A red-list node that is also black is skipped, matching the screen drawing.
					if(!node.IsBlackNode)
					{
						draw.DrawCircle((int)node.X,(int)node.Y,5,"red","red","");
						draw.DrawText((int)node.X,(int)node.Y+20,node.Name,"","black","text-anchor:middle;font-size:12;font-family:MS-Mincho;");
						drawnNodes.Add(node);
					}
				}
			}
			draw.End();
			
		}

		/// <summary>
		/// Recentres with a 0.1-pixel outward push and pulls nodes back inside the new bounds.
		/// </summary>
		private void MixKeyGraphControl_Resize(object sender, System.EventArgs e)
		{
			if(kga!=null)
			{
				if(this.reLayout==true)
				{
					CenterConvert(0.1f);
				}
				BorderJudgment();
				// With ReLayout off, as after 紙芝居, a resize keeps the layout and does not put
				// shared nodes back on their earlier-graph places.
				if(this.reLayout==true)
				{
					MatchAttractive();
				}
			}
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			SpringLarge();
			doAnimation=true;
		}
		/// <summary>
		/// Hides the node controls, builds a fresh kgdd from kga and the hidden links, and runs the
		/// three-pass layout on the worker; the completion handler shows the controls again.
		/// </summary>
		public void SpringLarge()
		{
			doAnimation=true;
			if(!this.backgroundWorker1.IsBusy)
			{
				// Node positions are collected from the controls first, so the new kgdd starts
				// from any changes made there.
				AllNodeGetXY();
				ALLNodeControlVisible(false);
				kgdd = new KeyGraphDrawData();
				kgdd.SetData(kga);
				kgdd.SetHiddenLinkList(hiddenLinkList);
				backgroundWorker1.RunWorkerAsync();
			}else{
				// Waits for the running layout to finish by sleeping and retrying on the calling
				// thread; RunWorkerAsync throws if called while the worker is busy. DoEvents lets
				// the worker's completion run, which clears IsBusy.
				Application.DoEvents();
				Thread.Sleep(10);
				SpringLarge();
			}
		}
		/// <summary>
		/// Synchronous short layout: 20 steps at keisu 0.3 on a fresh kgdd, with node controls
		/// hidden until it ends.
		/// </summary>
		public void SpringSmall()
		{
			AllNodeGetXY();
			ALLNodeControlVisible(false);
			
			kgdd = new KeyGraphDrawData();
			kgdd.SetData(kga);
			kgdd.SetHiddenLinkList(hiddenLinkList);
			SpringCalculateRepeatWithGensui(20,0.3f);
			ALLNodeControlVisible(true);
		}

		/// <summary>
		/// The style dialog gets this control's own GraphStyle object, and Invalidate redraws with
		/// whatever it holds when the dialog closes.
		/// </summary>
		private void menuItem2_Click_1(object sender, System.EventArgs e)
		{
			GraphStyleForm gsform =new GraphStyleForm();
			gsform.SetGraphStyle(this.graphStyle);
			gsform.ShowDialog();
			this.Invalidate();
		}

		private void menuItem3_Click_1(object sender, System.EventArgs e)
		{
			KeyGraph.NodeImage.ImageSetFrom isform = new KeyGraph.NodeImage.ImageSetFrom();
			if(isform.ShowDialog()==DialogResult.OK)
			{
				SetImage();
				this.Invalidate();
			}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			SetImage();
			this.Invalidate();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			saveFileDialog1.Filter = "svg files (*.svg)|*.svg|All files (*.*)|*.*";//"デフォルトファイルを含めたフィルタ文字"
			saveFileDialog1.FilterIndex = 1;//"デフォルトで表示される選択肢（フィルタ文字）の位置"
			saveFileDialog1.FileName = Path.GetFileNameWithoutExtension(this.kga.Title)+".svg";
			saveFileDialog1.RestoreDirectory =true;//"前回開いたフォルダを記憶するか"

			if(saveFileDialog1.ShowDialog()==DialogResult.OK)
			{
				try
				{
					this.SaveSVG(saveFileDialog1.FileName);
				}
				catch
				{
					MessageBox.Show("セーブに失敗しました");
				}
			}
		}
		/// <summary>
		/// Sets each node's ImageData from the shared ImageSet, or null when its name has no image,
		/// then calls ImageUpdate on every node control.
		/// </summary>
		public void SetImage()
		{
			KeyGraph.NodeImage.ImageSet imgset = KeyGraph.NodeImage.ImageSet.GetInstance();
			foreach(ItemNode node in kga.Nodes.BlackRedNodeList)
			{
				if(imgset.ContainsItem(node.Name))
				{
					node.ImageData=imgset.GetImageData(node.Name);
				}else{
					node.ImageData=null;
				}
			}
			foreach(ItemNodeControl node in nodelist)
			{
				node.ImageUpdate();
			}
		}
		
		#endregion

		public bool ReLayout
		{
			get{
				return this.reLayout;
			}
			set{
				this.reLayout = value;
			}
		}
		public bool DoAnimaiton
		{
			get{
				return this.doAnimation;
			}
			set{
				this.doAnimation = value;
			}
		}
		public void SetWordManage(WordManage wm)
		{
			this.wordManage =wm;
		}

		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			this.reLayout=!this.reLayout;
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			this.viewFreq = !this.viewFreq;
			this.Invalidate();
		}
		public void ViewFreq()
		{
			this.viewFreq = !this.viewFreq;
			this.Refresh();
		}


		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			this.potensharu = !this.potensharu;
			this.Invalidate();
		}
		/// <summary>
		/// Toggles a red-node proposal: a node already proposed is removed with its links;
		/// otherwise candidate links from the node are built from its strongest red links.
		/// </summary>
		public	void ProposeRedNode(ItemNode node)
		{
			if(this.proposeRedNodeList.Contains(node))
			{
				this.proposeRedNodeList.Remove(node);
				List<ItemLink> tmpList =new List<ItemLink>(this.proposeRedLinkList.AsReadOnly());
				foreach(ItemLink link in tmpList)
				{
					// Proposed links are created with the proposed node as Item1, so this removes
					// exactly the links belonging to it.
					if(link.Item1==node)
					{
						this.proposeRedLinkList.Remove(link);
					}
				}
				this.Refresh();
			}else{
				List<ItemRedLink> tmpRL =new List<ItemRedLink>(node.RedLinkCollection);
				List<ItemRedLink> rL = new List<ItemRedLink>();
				if(tmpRL.Count>0)
				{
					// After Sort and Reverse, the first entry's SortKey becomes the starting key.
					tmpRL.Sort();
					tmpRL.Reverse();
					float bairitsu = tmpRL[0].SortKey;
					foreach(ItemRedLink redlink in tmpRL)
					{
						// Keeps every link with the current key; a new key is taken only while
						// fewer than two links are kept. Keys 5,3,3,2 keep 5,3,3; keys 5,5,3 keep
						// only the two 5s.
						if(bairitsu == redlink.SortKey)
						{
							rL.Add(redlink);
						}else{
							if(rL.Count<2)
							{
								rL.Add(redlink);
								bairitsu = redlink.SortKey;
							}else{
								break;
							}
						}
					}
				}
				List<ItemNode> nodelist = new List<ItemNode>();
				List<ItemLink> linkList= new List<ItemLink>();
				// Each pair of kept red links has its two clusters searched in both directions,
				// and each node found becomes a red link from the proposed node; with fewer than
				// two kept links no links are made.
				for(int js=0;js<rL.Count-1;js++)
				{
					for(int j2 =js+1;j2<rL.Count;j2++)
					{
						ItemRedLink redcluster = rL[js];
						ItemRedLink redcluster2 = rL[j2];
						List<ItemNode> templist = new List<ItemNode>();
						templist.AddRange(redcluster.Cluster.SearchLinkNode2(redcluster2.Cluster));
						templist.AddRange(redcluster2.Cluster.SearchLinkNode2(redcluster.Cluster));
						foreach(ItemNode tmpNode in templist)
						{
							ItemLink tLink = new ItemLink(node,tmpNode);
							tLink.IsRedLink = true;
							linkList.Add(tLink);

						}
						nodelist.AddRange(templist);
					}
				}
				// Candidate links pass through ArrayListLib.OverlapToSingle before they are
				// appended.
				proposeRedLinkList.AddRange(ArrayListLib.OverlapToSingle<ItemLink>(linkList));
				proposeRedNodeList.Add(node);

				this.Refresh();
			}
		}
		public void ProposeReset()
		{
			this.proposeRedNodeList.Clear();
			this.proposeRedLinkList.Clear();
		}


		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			this.sortRedNode = !this.sortRedNode;
		}
		public bool SortRedNode
		{
			get{
				return this.sortRedNode;
			}
			set{
				this.sortRedNode =value;
			}
		}
		public bool DelWordMode
		{
			get{
				return delWordMode;
			}
			set{
				this.delWordMode =value;
			}
		}
		public bool DataViewMode
		{
			get{
				return this.dataViewMode;
			}
			set{
				this.dataViewMode =value;
			}
		}
		public bool SearchMode
		{
			get{
				return this.searchMode;
			}
			set{
				this.searchMode =value;
			}
		}
        public bool ViewHiddenLink
        {
            get
            {
                return viewHiddenLink;
            }
            set
            {
                viewHiddenLink = value;
            }
        }

        /// <summary>
        /// Stores the list and forwards it to the current kgdd; every kgdd built later receives it
        /// too.
        /// </summary>
        public void SetHiddenLink(List<ItemLink> link)
        {
            hiddenLinkList = link;
            if (kgdd != null)
            {
                kgdd.SetHiddenLinkList(link);
            }
        }

		/// <summary>
		/// Returns node controls strictly inside the rectangle spanned by the two points, whichever
		/// corner the drag began at; controls exactly on an edge are left out.
		/// </summary>
		private List<ItemNodeControl> GetSeletRange(Point startPoint,Point endPoint)
		{
			int rightX = Math.Max(startPoint.X,endPoint.X);
			int bottomY = Math.Max(startPoint.Y,endPoint.Y);
			int leftX = Math.Min(startPoint.X,endPoint.X);
			int topY = Math.Min(startPoint.Y,endPoint.Y);
			List<ItemNodeControl> list = new List<ItemNodeControl>();
			foreach(ItemNodeControl nctrl in nodelist)
			{
				if(nctrl.x >leftX && nctrl.x < rightX && nctrl.y >topY && nctrl.y <bottomY)
				{
					list.Add(nctrl);
				}
			}
			return list;
		}

		/// <summary>
		/// Ending a drag in word-deletion mode calls AddDelWord on each node control inside the
		/// rectangle and clears the drag state.
		/// </summary>
		private void MixKeyGraphControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseX = e.X;
			MouseY = e.Y;
			if(this.delWordMode==true)
			{
				this.mouseEndPoint.X = this.MouseX;
				this.mouseEndPoint.Y = this.MouseY;
				this.selectRange=false;
				foreach(ItemNodeControl nodectrl in GetSeletRange(mouseStartPoint,mouseEndPoint))
				{
					nodectrl.AddDelWord();
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Only while a deletion drag is active does moving update the far corner and redraw the
		/// rectangle.
		/// </summary>
		private void MixKeyGraphControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(this.delWordMode==true && this.selectRange==true)
			{
				this.mouseEndPoint.X = e.X;
				this.mouseEndPoint.Y = e.Y;
				this.Invalidate();
			}
		}

		/// <summary>
		/// The rectangle starts with both corners at the press point, so a click without movement
		/// selects nothing.
		/// </summary>
		private void MixKeyGraphControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseX = e.X;
			MouseY = e.Y;
			if(this.sortRedNode == true && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if(this.rnpf!=null && this.rnpf.IsDisposed == false)
				{
					this.rnpf.SortDistance(MouseX,MouseY);
				}else
				{
					MessageBox.Show("赤パレットが開いていません。");
				}
			}
			else if(this.searchMode == true && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if(spc!=null)
				{
					spc.Search(MouseX,MouseY);
				}
			}
			else if(this.delWordMode==true && e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.selectRange=true;
				mouseStartPoint.X = MouseX;
				mouseStartPoint.Y = MouseY;
				mouseEndPoint.X = mouseStartPoint.X;
				mouseEndPoint.Y = mouseStartPoint.Y;
			}
		}

		public GraphStyle Style
		{
			get{return this.graphStyle;}
		}


		#region Event




		/// <summary>
		/// Normalises the corners so a drag in any direction draws a rectangle with non-negative
		/// width and height.
		/// </summary>
		private void SelectRangePaint(Graphics g)
		{
			Pen pen = new Pen(Color.Green);
			pen.DashStyle = DashStyle.Dot;
			pen.DashOffset = 30;
			int rightX = Math.Max(this.mouseStartPoint.X,this.mouseEndPoint.X);
			int bottomY = Math.Max(this.mouseStartPoint.Y,this.mouseEndPoint.Y);
			int leftX = Math.Min(this.mouseStartPoint.X,this.mouseEndPoint.X);
			int topY = Math.Min(this.mouseStartPoint.Y,this.mouseEndPoint.Y);
			g.DrawRectangle(pen,leftX,topY,rightX-leftX,bottomY-topY);
			pen.Dispose();
		}

		private void MixKeyGraphControl_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Three damped passes of 20 steps each, with keisu 1.5, 0.8 and 0.3, going from coarse
		/// moves to fine adjustment.
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			SpringCalculateRepeatWithGensui(20,1.5f);
			SpringCalculateRepeatWithGensui(20,0.8f);
			SpringCalculateRepeatWithGensui(20,0.3f);
		}



		/// <summary>
		/// Runs on the UI thread; with a parent form it refreshes immediately only when that form
		/// is the active MDI child, and without one it just invalidates.
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if(this.ParentForm != null)
			{
				if(this.ParentForm.MdiParent.ActiveMdiChild == this.ParentForm )
				{
					this.Refresh();
				}
			}else{
				this.Invalidate();
			}
		}

		/// <summary>
		/// Shows the node controls hidden by SpringLarge and repaints once the layout has finished.
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			ALLNodeControlVisible(true);
			this.Invalidate();
		}
		#endregion


    }
}
