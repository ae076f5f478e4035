/*
 * Holds settings with defaults. GraphStyleForm copies every property into its controls and writes
 * all of them back only on OK, so an instance is changed in place rather than replaced.
 */
using System.Drawing;

namespace keygraph
{
	/// <summary>
	/// グラフの文字と色とノードの大きさ（Front は今のグラフ、Back は後ろに描く前のグラフ）
	/// </summary>
	public class GraphStyle
	{
		/// <summary>
		/// The setter stores the caller's Font instance as it is and does nothing with the previous
		/// one.
		/// </summary>
		private Font labelFont = new Font("MS UI Gothic", 9F);
		private Color labelFontColor = Color.Black;
		private Color frontBlackNodeLinkColor = Color.Black;
		private Color frontRedNodeLinkColor = Color.Red;
		private Color backBlackNodeLinkColor = Color.DarkGray;
		private Color backRedNodeLinkColor = Color.LightPink;
		/// <summary>
		/// Both radii start at 4, inside the 1 to 50 range of GraphStyleForm's spin boxes. A value
		/// outside that range makes the form throw when it loads the style.
		/// </summary>
		private int blackNodeRadius = 4;
		private int redNodeRadius = 4;

		public Font LabelFont
		{
			get { return labelFont; }
			set { labelFont = value; }
		}

		public Color LabelFontColor
		{
			get { return labelFontColor; }
			set { labelFontColor = value; }
		}

		public Color FrontBlackNodeLinkColor
		{
			get { return frontBlackNodeLinkColor; }
			set { frontBlackNodeLinkColor = value; }
		}

		public Color FrontRedNodeLinkColor
		{
			get { return frontRedNodeLinkColor; }
			set { frontRedNodeLinkColor = value; }
		}

		public Color BackBlackNodeLinkColor
		{
			get { return backBlackNodeLinkColor; }
			set { backBlackNodeLinkColor = value; }
		}

		public Color BackRedNodeLinkColor
		{
			get { return backRedNodeLinkColor; }
			set { backRedNodeLinkColor = value; }
		}

		public int BlackNodeRadius
		{
			get { return blackNodeRadius; }
			set { blackNodeRadius = value; }
		}

		public int RedNodeRadius
		{
			get { return redNodeRadius; }
			set { redNodeRadius = value; }
		}
	}
}
