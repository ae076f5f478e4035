/*
 * A WinForms user control that draws one ItemNode of a graph, either as a coloured dot or as an
 * image thumbnail, and lets the user drag it, drop an image onto it and act on its word from a
 * context menu. The x and y properties treat the control's centre as the node position; GetXY
 * copies that centre into the node and SetXY copies it back. A drag runs MouseDown, then
 * MouseMove, then MouseUp. MouseMove clamps the new position with the grandparent's Border, writes
 * it to the node, can pull linked nodes or the match node along, then invalidates the parent.
 * Painting rebuilds localBitmap in UpdateLocalBitmap, which reads Node and the GraphStyle, so both
 * must be set first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using keygraph.Draw;

namespace keygraph
{
	/// <summary>
	/// ItemNodeControl の概要の説明です。
	/// </summary>
	public class ItemNodeControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Hidden and disabled at construction; its handlers move the control by the raw mouse
		/// delta, without the Border clamp used by the control's own drag.
		/// </summary>
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Mouse position inside the control at press time; because the control follows the mouse,
		/// e.X - oldX on each move is the step since the last move.
		/// </summary>
		public int oldX, oldY;
		private bool isDragging;
		private ItemNode itemnode;
		private ContextMenu contextMenu1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		/// <summary>
		/// Set through SetWordManage; menuItem1_Click shows a message instead of adding when it is
		/// still null.
		/// </summary>
		private WordManage wordManage;
		private GraphStyle graphStyle;
		private bool isBlackNode;
		/// <summary>
		/// thumbnailSize (30x30) is used when the node has an image, basicSize (10x10) when it has
		/// none; ChangeSize still caps either at maxWidth.
		/// </summary>
		private Size thumbnailSize;
		private Size basicSize;
		/// <summary>
		/// Owned by this control: replaced and the old one disposed on every UpdateLocalBitmap, and
		/// disposed in Dispose.
		/// </summary>
		private Bitmap localBitmap;

		/// <summary>
		/// Only assigned through SetMatchNode with a non-null node; moved by the same delta during
		/// a Shift-drag.
		/// </summary>
		private ItemNode matchNode;
		/// <summary>
		/// Modifier flags are set from ModifierKeys on MouseDown and by KeyDown, and cleared by any
		/// KeyUp.
		/// </summary>
		private bool IsControlKey=false;
		private bool IsShiftKey=false;
        private bool IsMatchNode = false;
        /// <summary>
        /// Dot radius used unless the GraphStyle radius for the node's colour differs, in which
        /// case the control is resized to fit that radius.
        /// </summary>
        private int defaultRadius = 4;

		/// <summary>
		/// Toggled by AddDelWord; while true the dot is painted with alpha 60.
		/// </summary>
		private bool IsDelWord =false;
        /// <summary>
        /// Upper bound for the longer side of the control in ChangeSize.
        /// </summary>
        private int maxWidth = 120;

		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;


		public ItemNodeControl()
		{
			//
			// Windows フォーム デザイナ サポートに必要です
			//
			InitializeComponent();

			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			thumbnailSize = new Size(30,30);
			basicSize =new Size(10,10);
			this.Size= basicSize;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The cached node bitmap is released here along with designer components.
				if(localBitmap != null)
				{
					localBitmap.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region コンポーネント デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label1.Enabled = false;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "●";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.Visible = false;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label1_MouseDown);
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label1_MouseMove);
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label1_MouseUp);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "この語を削除";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "この語の情報を見る";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // ItemNodeControl
            // 
            this.AllowDrop = true;
            this.BackColor = System.Drawing.Color.White;
            this.ContextMenu = this.contextMenu1;
            this.Controls.Add(this.label1);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "ItemNodeControl";
            this.Size = new System.Drawing.Size(12, 12);
            this.Click += new System.EventHandler(this.ItemNodeControl_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ItemNodeControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ItemNodeControl_MouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ItemNodeControl_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ItemNodeControl_DragEnter);
            this.MouseEnter += new System.EventHandler(this.ItemNodeControl_MouseEnter);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ItemNodeControl_KeyUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ItemNodeControl_Paint);
            this.MouseLeave += new System.EventHandler(this.ItemNodeControl_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ItemNodeControl_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ItemNodeControl_KeyDown);
            this.ResumeLayout(false);
        }
		#endregion

        public void SetGraphStyle(GraphStyle gs)
        {
            graphStyle = gs;
        }

        public void SetWordManage(WordManage wm)
        {
            wordManage = wm;
        }

        public bool IsBlackNode
        {
            get
            {
                return isBlackNode;
            }
            set
            {
                isBlackNode = value;
            }
        }

        /// <summary>
        /// A null argument leaves any earlier match node and flag unchanged.
        /// </summary>
        public void SetMatchNode(ItemNode match)
        {
            if (match != null)
            {
                IsMatchNode = true;
                matchNode=match;
            }
        }

        /// <summary>
        /// Centre X: the setter truncates the value, then subtracts half the width with integer
        /// division. Example: width 11, x = 105.7 gives Left = 105 - 5 = 100, and the getter
        /// returns 100 + 5 = 105.
        /// </summary>
        public float x
        {
            set
            {
                this.Left = (int)value - this.Size.Width / 2;
            }
            get
            {
                return this.Left + this.Size.Width / 2;
            }
        }

        public float y
        {
            set
            {
                // Here the half height is subtracted before the cast: height 10, y = 105.7 gives
                // Top = (int)100.7 = 100.
                this.Top = (int)(value - this.Size.Height / 2);
            }
            get
            {
                return (this.Top + this.Size.Height / 2);
            }
        }

        public ItemNode Node
        {
            get
            {
                return itemnode;
            }
            set
            {
                this.itemnode = value;
            }
        }

        /// <summary>
        /// Copies the control's centre into the node, so the node's coordinates follow every drag
        /// step.
        /// </summary>
        public void GetXY()
        {
            this.itemnode.X =this.x;
            this.itemnode.Y =this.y;
        }

        /// <summary>
        /// Inverse of GetXY: places the control so its centre sits on the node's stored
        /// coordinates.
        /// </summary>
        public void SetXY()
        {
            this.x = this.itemnode.X;
            this.y = this.itemnode.Y;
        }

        private void ItemNodeControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ctrl or Shift pressed before this node took the focus sent its KeyDown elsewhere.
            IsControlKey = (ModifierKeys & Keys.Control) != 0;
            IsShiftKey = (ModifierKeys & Keys.Shift) != 0;
            // Starts a drag; MouseMove does nothing until this flag is set, and MouseUp clears it.
            isDragging = true;
            oldX = e.X;
            oldY = e.Y;
        }

        private void ItemNodeControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isDragging)
            {
                int newLeft;
                int newTop = this.Top + (e.Y - oldY);
                newLeft = this.Left + (e.X - oldX);
                // Border on the parent bounds the new top-left, so the graph control (the parent of
                // the panel the node sits on) must be a MixKeyGraphControl2.
                Point p=((MixKeyGraphControl2)this.Parent.Parent).Border(newLeft, newTop);
                this.Top = p.Y;
                this.Left =p.X;
                // The clamped position, not the raw one, is what gets stored in the node.
                GetXY();
                // Ctrl-drag: a linked node more than 80 px from this centre moves a quarter of the
                // way toward it, a nearer one shifts by the mouse step. Example: this node at
                // (0,0), linked node at (200,0), distance 200 > 80, so it moves to (150,0).
                if (IsControlKey && this.itemnode.LinkNodeList != null)
                {
                    foreach (ItemNode child in this.itemnode.LinkNodeList)
                    {
                        if (Math.Sqrt(Math.Pow(child.X - this.x, 2) + Math.Pow(child.Y - this.y, 2))>80)
                        {
                            child.X = (this.x - child.X) / 4 + child.X;
                            child.Y = (this.y - child.Y) / 4 + child.Y;
                        }
                        else
                        {
                            child.X = child.X + (e.X - oldX);
                            child.Y = child.Y + (e.Y - oldY);
                        }
                    }
                    // Every ordered pair of distinct linked nodes is passed to Spring.Reoulsive
                    // with 40, so each pair is handled twice, once in each order.
                    foreach (ItemNode child in this.itemnode.LinkNodeList)
                    {
                        foreach (ItemNode tmp2 in this.itemnode.LinkNodeList)
                        {
                            if (child != tmp2)
                            {
                                Spring.Reoulsive(child, tmp2,40);
                            }
                        }
                    }

                }

                // Shift-drag moves the match node by the same mouse step; its new position is not
                // passed through Border.
                if (IsShiftKey && matchNode !=null)
                {
                    matchNode.X = matchNode.X + (e.X - oldX);
                    matchNode.Y = matchNode.Y + (e.Y - oldY);
                }

                if (this.Parent != null)
                {
                    // Invalidating the parent lets it redraw with the node coordinates changed
                    // above.
                    this.Parent.Invalidate();
                }
            }
        }

        private void ItemNodeControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isDragging = false;
        }

        private void ItemNodeControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Draws through CreateGraphics rather than e.Graphics, rebuilding the bitmap on every
            // paint.
            Graphics g = this.CreateGraphics();
            UpdateLocalBitmap();
            g.DrawImage(localBitmap, 0, 0);
            g.Dispose();
        }

        public void UpdateLocalBitmap()
        {
            if (localBitmap != null)
            {
                localBitmap.Dispose();
            }
            // The bitmap always matches the current client size, so a resize before this call is
            // picked up.
            localBitmap = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
            Graphics g = Graphics.FromImage(localBitmap);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Clearing to fully transparent, together with SupportsTransparentBackColor, leaves
            // only the dot or image visible.
            g.Clear(Color.FromArgb(0, 0, 0, 0));
            if (this.itemnode.ImageData == null)
            {
                Brush brush;
                int radius = defaultRadius;
                if (itemnode.IsBlackNode)
                {
                    Color c;
                    if (IsDelWord)
                    {
                        c = Color.FromArgb(60, graphStyle.FrontBlackNodeLinkColor);
                    }
                    else
                    {
                        c = graphStyle.FrontBlackNodeLinkColor;
                    }
                    brush = new SolidBrush(c);
                    if (graphStyle.BlackNodeRadius != defaultRadius)
                    {
                        radius = graphStyle.BlackNodeRadius;
                        // Control size is the diameter plus 2, e.g. radius 6 gives 14x14, keeping
                        // the centre through ChangeSize.
                        ChangeSize(radius * 2 + 2, radius * 2 + 2);
                    }
                }
                else
                {
                    Color c;
                    if (IsDelWord)
                    {
                        c = Color.FromArgb(60, graphStyle.FrontRedNodeLinkColor);
                    }
                    else
                    {
                        c = graphStyle.FrontRedNodeLinkColor;
                    }

                    brush = new SolidBrush(c);
                    if (graphStyle.RedNodeRadius != defaultRadius)
                    {
                        radius = graphStyle.RedNodeRadius;
                        ChangeSize(radius * 2 + 2, radius * 2 + 2);
                    }
                }
                // Circle centred in the control, with diameter radius * 2.
                g.FillEllipse(brush, this.Width / 2 - radius, this.Height / 2 - radius, radius * 2, radius * 2);
                brush.Dispose();
            }
            else
            {
                // The node's image is stretched to the control size; the frame below uses width -
                // 1 and height - 1 so its right and bottom edges stay inside the bitmap.
                Bitmap b = new Bitmap(itemnode.ImageData.Image, this.Width, this.Height);
                g.DrawImage(b, 0, 0);
                b.Dispose();
                Pen p;
                if (itemnode.IsBlackNode)
                {
                    p = new Pen(graphStyle.FrontBlackNodeLinkColor, 1);
                }
                else
                {
                    p = new Pen(graphStyle.FrontRedNodeLinkColor, 1);
                }
                g.DrawRectangle(p, 0, 0, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
                p.Dispose();
            }
            g.Dispose();
        }


        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        private void label1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isDragging = true;
            oldX = e.X;
            oldY = e.Y;
        }

        private void label1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (isDragging)
            {
                this.Top += e.Y - oldY;
                this.Left += e.X - oldX;
                GetXY();
                // Redraws the parent after this unclamped label drag, as the control's own
                // MouseMove does.
                this.Parent.Invalidate();
            }
        }

        private void label1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            isDragging = false;
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            if (wordManage == null)
            {
                MessageBox.Show("WordManageクラスへの参照がありません");
            }
            else
            {
                // The word is added by node name; the confirmation message is shown only on this
                // branch.
                wordManage.AddDelWord(Node.Name);
                MessageBox.Show("「" + Node.Name + "」を削除語に追加しました");
            }
        }

        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            //この語の情報表示
            ItemNodeView inv = new ItemNodeView(this.Node);
            // The view window becomes a child of the MDI parent of the form that hosts this
            // control.
            inv.MdiParent = this.ParentForm.MdiParent;
            inv.Show();
        }

        private void ItemNodeControl_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only the first dropped file is checked; the drop is allowed as a copy only when
            // MyLib.IO.IsImageFile accepts it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fname = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                if (MyLib.IO.IsImageFile(fname[0]))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            else
                e.Effect = DragDropEffects.None;

        }

        private void ItemNodeControl_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            string[] fname = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // Images are kept in a shared ImageSet keyed by node name. For a known name the user
            // is asked before the image is replaced; on Cancel the old image stays, but the node
            // is still reloaded from the set below.
            KeyGraph.NodeImage.ImageSet imageSet = KeyGraph.NodeImage.ImageSet.GetInstance();
            if (imageSet.ContainsItem(this.itemnode.Name))
            {
                if (MessageBox.Show("すでに登録されていますが画像を変えますか？", "選択", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    imageSet.GetImageData(this.itemnode.Name).ChangeImage(fname[0]);
                }
            }
            else
            {
                imageSet.AddImageSet(this.itemnode.Name, fname[0]);
            }
            this.itemnode.ImageData = imageSet.GetImageData(this.itemnode.Name);
            this.ImageUpdate();
        }

        private void ItemNodeControl_MouseEnter(object sender, System.EventArgs e)
        {
            if (this.Node.ImageData != null)
            {
                // On hover an imaged node is raised above its siblings and grown to its image
                // size, passed height first and capped by ChangeSize.
                this.BringToFront();
                this.ChangeSize(this.Node.ImageData.Image.Height, this.Node.ImageData.Image.Width);
                this.UpdateLocalBitmap();
                this.Invalidate();
            }
        }

        private void ItemNodeControl_MouseLeave(object sender, System.EventArgs e)
        {
            if (this.Node.ImageData != null)
            {
                // Leaving the node shrinks it back to the thumbnail size; nodes without an image
                // are left as they are.
                this.ChangeSize(this.thumbnailSize.Height, this.thumbnailSize.Width);
                this.UpdateLocalBitmap();
                this.Invalidate();
            }
        }

        public void ImageUpdate()
        {
            if (this.Node.ImageData != null)
            {
                // Picks the thumbnail or dot size from whether the node now has an image, then
                // redraws.
                ChangeSize(this.thumbnailSize.Height, this.thumbnailSize.Width);
            }
            else
            {
                ChangeSize(this.basicSize.Height, this.basicSize.Width);
            }
            this.UpdateLocalBitmap();
            this.Invalidate();
        }

		/// <summary>
		/// Resizes while keeping the node's centre fixed: the centre is read before the size
		/// changes and written back after. The longer side is capped at maxWidth. Arguments are
		/// (height, width), so callers pass Height first. Example: 240 high by 60 wide gives 120
		/// high by 60 * 120 / 240 = 30 wide.
		/// </summary>
		private void ChangeSize(int height,int width){
			
			float tmpx=x;
			float tmpy=y;
            // Both sides under 120 are used as given; otherwise the longer side becomes 120 and
            // the other is scaled by the same ratio.
            if (maxWidth > height && maxWidth > width)
            {
                this.Height = height;
                this.Width = width;
            }
            else if(maxWidth <= height&&height>width)
            {
                this.Height = maxWidth;
                this.Width = width * maxWidth / height;
            }
            else
            {
                // Reached when width is at least height and one side is at least maxWidth.
                // Example: 100 high by 200 wide gives 100 * 120 / 200 = 60 high by 120 wide; 150
                // by 150 gives 120 by 120.
                this.Height = height * maxWidth / width;
                this.Width = maxWidth;
            }
			// Restoring the centre after resizing recomputes Left and Top from the new size, so
			// the node grows or shrinks around its centre.
			x=tmpx;
			y=tmpy;
		}

		private void ItemNodeControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only seen while this control has focus; MouseDown also reads ModifierKeys for the
			// same flags.
			if (e.KeyCode ==Keys.ControlKey){
				IsControlKey=true;
			}
			if (e.KeyCode ==Keys.ShiftKey){
				IsShiftKey=true;
			}
		}

		private void ItemNodeControl_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Both flags are cleared on releasing any key, not only Ctrl or Shift.
			IsControlKey=false;
			IsShiftKey=false;
		}

		private void ItemNodeControl_Click(object sender, System.EventArgs e)
		{
			// Acts only when the grandparent is a MixKeyGraphControl2; delete-word mode and
			// data-view mode are checked separately, so one click can trigger both.
			if (this.Parent.Parent is MixKeyGraphControl2){
				if(((MixKeyGraphControl2)this.Parent.Parent).DelWordMode){
					AddDelWord();
				}
				if (((MixKeyGraphControl2)this.Parent.Parent).DataViewMode){
					if (this.ParentForm is DataForm){
						// With Ctrl held the form's searchLineAddWord is called, otherwise
						// searchLine, each with the node name.
						if(this.IsControlKey){
							((DataForm)this.ParentForm).searchLineAddWord(Node.Name);
						}else{
							((DataForm)this.ParentForm).searchLine(Node.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only acts when the hosting form is a DataForm; it calls addDelWord on every click and
		/// toggles IsDelWord, and Refresh repaints at once so the dot switches between alpha 60 and
		/// full colour.
		/// </summary>
		public void AddDelWord(){
			if (this.ParentForm is DataForm){
				((DataForm)this.ParentForm).addDelWord(Node.Name);
				IsDelWord=!IsDelWord;
				this.Refresh();
			}
		}
	}
}
