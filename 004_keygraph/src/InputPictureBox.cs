/*
 * A PictureBox that paints a base image with an overlay image on top of it, both scaled by factors
 * set through Resize, and scrolls its parent Panel when the user drags. OpenImage fills both slots
 * of DrawImage and repaints, and OnPaint clears the background and then draws the two images
 * scaled. Mouse down records the start point and sets a flag, mouse move scrolls the Panel while
 * the flag is set, and mouse up clears it. Dragging only happens when the base Image property is
 * set, not DrawImage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MyLib;
using System.Drawing.Drawing2D;

namespace keygraph
{
	public class InputPictureBox : System.Windows.Forms.PictureBox
	{
		private bool imageselected = false;
		private Point oldMousePoint = new Point(0, 0);
		private double resizeX = 1;
		private double resizeY = 1;
		private Image backImage = null;

		public Image[] DrawImage = new Image[2];

		public InputPictureBox()
		{
		}

		

		public double ResizeX
		{
			get { return resizeX; }
		}

		public double ResizeY
		{
			get { return resizeY; }
		}

		public void OpenImage(string filename)
		{
			DrawImage[0] = Image.FromFile(filename);
			try
			{
				DrawImage[1] = Image.FromFile(IO.FileNameChangeExtension(filename, "ps.png"));
			}
			catch
			{
				// If the companion file cannot be loaded, the overlay becomes a copy of the base
				// image, so OnPaint always has two images to draw.
				DrawImage[1] = (Image)(DrawImage[0].Clone());
			}
			Refresh();
		}

		public void Resize(double rx, double ry)
		{
			this.resizeX = rx;
			this.resizeY = ry;
		}

		/// <summary>
		/// Returns the box spanning two points, padded by 2 on each side; for example, (10,5) and
		/// (4,9) give x=2, y=3, width=10, height=8.
		/// </summary>
		protected Rectangle makeRectangle(Point start, Point end)
		{
			int x, y, width, height;
			x = Math.Min(start.X, end.X) - 2;
			y = Math.Min(start.Y, end.Y) - 2;
			width = Math.Abs(start.X - end.X) + 4;
			height = Math.Abs(start.Y - end.Y) + 4;
			return new Rectangle(x, y, width, height);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
			if (DrawImage[0] == null) return;
			if (backImage == null)
			{
				Brush b = new SolidBrush(this.BackColor);
				pe.Graphics.FillRectangle(b, this.ClientRectangle);
				b.Dispose();
			}
			else
			{
				pe.Graphics.DrawImage(backImage, new Point(0, 0));
			}
			// The scale is applied after the background is painted, so only the two images are
			// scaled.
			pe.Graphics.ScaleTransform((float)resizeX, (float)resizeY);
			pe.Graphics.DrawImage(DrawImage[0], new Point(0, 0));
			pe.Graphics.DrawImage(DrawImage[1], new Point(0, 0));
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			imageselected = false;
			base.OnMouseUp (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (this.Image != null)
			{
				imageselected = true;
				oldMousePoint.X = e.X;
				oldMousePoint.Y = e.Y;
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (this.Image != null)
			{
				// The AutoScrollPosition getter returns negative offsets, but the setter takes
				// positive ones, hence the negation; dragging 20 pixels left from offset 100 sets
				// 120.
				if (imageselected &&(this.Parent is Panel) )
				{
					((Panel)this.Parent).AutoScrollPosition = 
						new Point(-((Panel)this.Parent).AutoScrollPosition.X - e.X + oldMousePoint.X,
						-((Panel)this.Parent).AutoScrollPosition.Y - e.Y + oldMousePoint.Y);
				}
			}
			base.OnMouseMove (e);
		}
	}
}
