/*
 * Loads images without keeping the file open, and writes SVG drawings. DrawSVG collects elements
 * in a buffer and tracks the largest coordinates seen. End then writes the XML header, an svg
 * element sized from those coordinates, and the buffered elements. Every shape must therefore be
 * drawn before End is called.
 */
using System.Drawing;
using System.Text;

namespace MyLib
{
	/// <summary>
	/// 画像の読み込み
	/// </summary>
	public class Draw
	{
		/// <summary>
		/// ファイルから画像を読む。読めないときは null。ファイルは開いたままにしない。
		/// </summary>
		public static Image GetImageFromFile(string filename)
		{
			try
			{
				using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
				using (Image image = Image.FromStream(fs))
				{
					// Copying into a new Bitmap lets both the stream and the decoded image be
					// disposed, which releases the file. Any failure, such as a missing file or
					// one that is not an image, is caught and returns null.
					return new Bitmap(image);
				}
			}
			catch
			{
				return null;
			}
		}
	}

	/// <summary>
	/// SVG ファイルを書く。End で図の大きさを決めて書き出す。
	/// </summary>
	public class DrawSVG
	{
		private string filename;
		private StringBuilder body = new StringBuilder();
		private int width = 0;
		private int height = 0;

		public DrawSVG(string filename)
		{
			this.filename = filename;
		}

		private void Extend(int x, int y)
		{
			// Adds a 20-unit margin. A circle at (100, 50) with r 10 extends to (110, 60), which
			// gives width 130 and height 80.
			width = System.Math.Max(width, x + 20);
			height = System.Math.Max(height, y + 20);
		}

		private static string Escape(string text)
		{
			return System.Security.SecurityElement.Escape(text);
		}

		public void DrawLine(int x1, int y1, int x2, int y2, string stroke, string fill, string style)
		{
			Extend(System.Math.Max(x1, x2), System.Math.Max(y1, y2));
			body.AppendFormat("<line x1=\"{0}\" y1=\"{1}\" x2=\"{2}\" y2=\"{3}\" stroke=\"{4}\" fill=\"{5}\" style=\"{6}\"/>\r\n",
				x1, y1, x2, y2, Escape(stroke), Escape(fill), Escape(style));
		}

		public void DrawCircle(int x, int y, int r, string stroke, string fill, string style)
		{
			Extend(x + r, y + r);
			body.AppendFormat("<circle cx=\"{0}\" cy=\"{1}\" r=\"{2}\" stroke=\"{3}\" fill=\"{4}\" style=\"{5}\"/>\r\n",
				x, y, r, Escape(stroke), Escape(fill), Escape(style));
		}

		public void DrawText(int x, int y, string text, string stroke, string fill, string style)
		{
			// Only the anchor point of the text counts toward the size, not the width of the text.
			Extend(x, y);
			// An empty stroke becomes "none". The other attributes are escaped and written even
			// when they are empty.
			body.AppendFormat("<text x=\"{0}\" y=\"{1}\" stroke=\"{2}\" fill=\"{3}\" style=\"{4}\">{5}</text>\r\n",
				x, y, stroke.Length > 0 ? Escape(stroke) : "none", Escape(fill), Escape(style), Escape(text));
		}

		public void End()
		{
			StringBuilder sb = new StringBuilder();
			// The declared Shift_JIS encoding matches the encoding that IO.TextFileWrite uses.
			sb.Append("<?xml version=\"1.0\" encoding=\"Shift_JIS\"?>\r\n");
			sb.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\">\r\n", width, height);
			sb.Append(body.ToString());
			sb.Append("</svg>\r\n");
			IO.TextFileWrite(filename, sb.ToString());
		}
	}
}
