namespace keygraph
{
    using keygraph.TFIDF;
    using System.Drawing;

    /// <summary>
    /// Draws a KeyGraph analysis (the earlier graph behind the current one).
    /// </summary>
    public class KeyGraphDraw
    {
        private KeyGraphAnalyze kga;   // the analysis drawn
        private GraphStyle graphStyle; // colours and fonts of the graph

        /// <summary>
        /// Constructor
        /// </summary>
        public KeyGraphDraw()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="kga">the analysis to draw</param>
        public KeyGraphDraw(KeyGraphAnalyze kga)
        {
            this.kga = kga;
        }
        /// <summary>
        /// Sets the graph style.
        /// </summary>
        /// <param name="gs">the style to draw with</param>
        public void SetGraphStyle(GraphStyle gs)
        {
            this.graphStyle = gs;
        }
        /// <summary>
        /// Sets the analysis to draw.
        /// </summary>
        /// <param name="kga">the analysis to draw</param>
        public void SetKeyGraph(KeyGraphAnalyze kga)
        {
            this.kga = kga;
        }
        /// <summary>
        /// Draws the graph on bitmapGraphics.
        /// </summary>
        /// <param name="bitmapGraphics">the Graphics to draw on</param>
        public void Draw(Graphics bitmapGraphics)
        {
            // With no analysis set nothing is drawn, and the bitmap is not even cleared. A
            // non-null kga also requires SetGraphStyle to have been called, or the paint methods
            // throw NullReferenceException.
            if (kga != null)
            {
                bitmapGraphics.Clear(Color.White);

                // Link
                linkdraw_paint(bitmapGraphics, true);
                // Order matters: lines first, then labels with white backgrounds over them, then
                // dots on top, so the label boxes hide the lines under the text.
                itemname_paint(bitmapGraphics);
                itemnode_paint(bitmapGraphics);
            }
        }
        /// <summary>
        /// Draws the node names.
        /// </summary>
        /// <param name="g">the Graphics to draw on</param>
        private void itemname_paint(Graphics g)
        {
            Brush blackBrush = new SolidBrush(graphStyle.BackBlackNodeLinkColor);
            Brush redBrush = new SolidBrush(graphStyle.BackRedNodeLinkColor);
            foreach (ItemNode node in this.kga.Nodes.BlackNodeList)
            {
                SizeF size = g.MeasureString(node.Name, graphStyle.LabelFont);
                float baseX = node.X - size.Width / 2;
                // The label starts 9 pixels below the node centre, which is just past the 4-pixel
                // dot radius drawn in itemnode_paint.
                float baseY = node.Y + 8f + 1f;
                g.FillRectangle(Brushes.White, baseX, baseY, size.Width, size.Height);
                g.DrawString(node.Name, graphStyle.LabelFont, blackBrush, baseX, baseY);
            }
            foreach (ItemNode node in this.kga.Nodes.RedNodeList)
            {
                // Hidden red nodes get no label, but itemnode_paint still draws their dot unless
                // they are also black.
                if (node.IsHiddenRedNode) continue;
                SizeF size = g.MeasureString(node.Name, graphStyle.LabelFont);
                float baseX = node.X - size.Width / 2;
                float baseY = node.Y + 8f + 1f;
                g.FillRectangle(Brushes.White, baseX, baseY, size.Width, size.Height);
                g.DrawString(node.Name, graphStyle.LabelFont, redBrush, baseX, baseY);
            }
            // The brushes are created on each call and released here. An exception in the loops
            // would skip this release.
            blackBrush.Dispose();
            redBrush.Dispose();
        }
        /// <summary>
        /// Draws the node dots.
        /// </summary>
        /// <param name="g">the Graphics to draw on</param>
        private void itemnode_paint(Graphics g)
        {
            Brush blackBrush = new SolidBrush(graphStyle.BackBlackNodeLinkColor);
            Brush redBrush = new SolidBrush(graphStyle.BackRedNodeLinkColor);
            int radius;
            foreach (ItemNode node in kga.Nodes.BlackNodeList)
            {
                // Radius 4 gives an 8x8 ellipse centred on the node.
                radius = 4;
                g.FillEllipse(blackBrush, node.X - radius, node.Y - radius,
                    radius * 2, radius * 2);
            }
            foreach (ItemNode node in kga.Nodes.RedNodeList)
            {
                // A node in both lists is drawn once, in the black colour.
                if (!node.IsBlackNode)
                {
                    radius = 4;
                    g.FillEllipse(redBrush, node.X - radius, node.Y - radius, radius * 2, radius * 2);
                }
            }
            blackBrush.Dispose();
            redBrush.Dispose();
        }
        /// <summary>
        /// Draws the links.
        /// </summary>
        /// <param name="g">the Graphics to draw on</param>
        /// <param name="bgflag">not read; every link is drawn the same way</param>
        private void linkdraw_paint(Graphics g, bool bgflag)
        {
            Pen blackLinkPen = new Pen(graphStyle.BackBlackNodeLinkColor, 1.5f);
            Pen singleLinkPen = new Pen(graphStyle.BackBlackNodeLinkColor, 1.5f);
            Pen redLinkPen = new Pen(graphStyle.BackRedNodeLinkColor, 1.5f);
            singleLinkPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // Single black links and all red links share the dotted style. Only colour tells them
            // apart, and the solid pen marks black links with more than one connection.
            singleLinkPen.DashOffset = 10;
            redLinkPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            redLinkPen.DashOffset = 10;
            foreach (ItemLink link in this.kga.Links.BlackLinkList)
            {
                // Links from kga are drawn at kga's node positions, so edits made through
                // KeyGraphDrawData appear here only after UpDate.
                if (link.IsSingleLink)
                {
                    g.DrawLine(singleLinkPen, link.Item1.X, link.Item1.Y, link.Item2.X, link.Item2.Y);
                }
                else
                {
                    g.DrawLine(blackLinkPen, link.Item1.X, link.Item1.Y, link.Item2.X, link.Item2.Y);
                }
            }
            foreach (ItemLink link in this.kga.Links.RedLinkList)
            {
                g.DrawLine(redLinkPen, link.Item1.X, link.Item1.Y, link.Item2.X, link.Item2.Y);
            }
            blackLinkPen.Dispose();
            singleLinkPen.Dispose();
            redLinkPen.Dispose();
        }

    }
}
