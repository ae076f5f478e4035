/*
 * Reads and writes Shift_JIS text files and builds file names. It also provides two line readers:
 * one streams lines and reports progress, the other loads the whole file for access by line index.
 */
using System.Collections.Generic;
using System.Text;

namespace MyLib
{
	/// <summary>
	/// テキストファイルとファイル名の操作。テキストはすべて Shift_JIS。
	/// </summary>
	public class IO
	{
		/// <summary>
		/// Every reader and writer here uses this one field, so all files share the same encoding.
		/// </summary>
		public static readonly Encoding ShiftJIS = Encoding.GetEncoding("Shift_JIS");

		public static string TextFileRead(string filename)
		{
			return System.IO.File.ReadAllText(filename, ShiftJIS);
		}

		public static void TextFileWrite(string filename, string text)
		{
			System.IO.File.WriteAllText(filename, text, ShiftJIS);
		}

		/// <summary>
		/// 拡張子を変える（"a.png" と "ps.png" から "a.ps.png"）
		/// </summary>
		public static string FileNameChangeExtension(string filename, string extension)
		{
			return System.IO.Path.ChangeExtension(filename, extension);
		}

		/// <summary>
		/// 拡張子が画像ファイルのものか
		/// </summary>
		public static bool IsImageFile(string filename)
		{
			List<string> extensions = new List<string>(new string[] { ".jpg", ".jpeg", ".png", ".bmp", ".gif" });
			// ToLower makes the check case-insensitive, so "photo.JPG" matches. A name without an
			// extension gives "" and is not treated as an image.
			return extensions.Contains(System.IO.Path.GetExtension(filename).ToLower());
		}

		/// <summary>
		/// ファイル名の前後に文字列を付ける（"d\a.csv" から "d\{header}a{footer}.csv"）
		/// </summary>
		public static string FileNameAddHeaderFooter(string filename, string header, string footer)
		{
			string name = header + System.IO.Path.GetFileNameWithoutExtension(filename) + footer + System.IO.Path.GetExtension(filename);
			// Example: "d\a.csv" with header "x_" and footer "_y" gives "d\x_a_y.csv". For a bare
			// "a.csv" the directory is empty, so Combine returns only the new name.
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), name);
		}
	}
}

namespace MyLib.File
{
	/// <summary>
	/// Shift_JIS のテキストファイルを一行ずつ読む
	/// </summary>
	public class FileReadLine
	{
		private System.IO.StreamReader reader;

		public FileReadLine(string filename)
		{
			// The file stays open from here until Close is called.
			reader = new System.IO.StreamReader(filename, IO.ShiftJIS);
		}

		public bool ExistNextLine()
		{
			// Peek returns -1 at the end of the stream, so this becomes false once every character
			// has been read.
			return reader.Peek() >= 0;
		}

		public string ReadLine()
		{
			return reader.ReadLine();
		}

		/// <summary>
		/// 読み終えた割合（0から100）
		/// </summary>
		public int ReadPercent
		{
			get
			{
				// Position belongs to the underlying stream, which the reader fills in buffered
				// blocks, so the percentage can run ahead of the lines returned so far. 512 of
				// 2048 bytes gives 25. An empty file reports 100, which avoids dividing by zero.
				long length = reader.BaseStream.Length;
				if (length == 0)
				{
					return 100;
				}
				return (int)(reader.BaseStream.Position * 100 / length);
			}
		}

		public void Close()
		{
			reader.Close();
		}
	}

	/// <summary>
	/// Shift_JIS のテキストファイルの任意の行を読む（行番号は0から）
	/// </summary>
	public class FileRandomReadLine
	{
		private string[] lines;

		public FileRandomReadLine(string filename)
		{
			lines = System.IO.File.ReadAllLines(filename, IO.ShiftJIS);
		}

		public string ReadLine(int n)
		{
			// An n outside 0 to (line count - 1) throws IndexOutOfRangeException.
			return lines[n];
		}
	}
}
