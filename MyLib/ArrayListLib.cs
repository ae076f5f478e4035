/*
 * Small helpers for lists and strings: removing duplicates in first-seen order, counting shared
 * elements, a tagged counter, joining with commas, splitting lines and rounding.
 */
using System.Collections;
using System.Collections.Generic;

namespace MyLib
{
	/// <summary>
	/// リスト操作の共通関数
	/// </summary>
	public class ArrayListLib
	{
		/// <summary>
		/// 重複要素を取り除く（最初に出てきた順を保つ）
		/// </summary>
		public static List<T> OverlapToSingle<T>(List<T> list)
		{
			List<T> result = new List<T>();
			HashSet<T> seen = new HashSet<T>();
			foreach (T item in list)
			{
				// HashSet.Add returns false for an element already seen, so [b, a, b, c, a]
				// becomes [b, a, c]. Equality uses the type's default Equals and GetHashCode.
				if (seen.Add(item))
				{
					result.Add(item);
				}
			}
			return result;
		}

		/// <summary>
		/// 重複要素を取り除く（最初に出てきた順を保つ）
		/// </summary>
		public static ArrayList OverlapToSingle(ArrayList list)
		{
			// Elements are compared as object, so the elements' own Equals decides what counts as
			// a duplicate.
			return new ArrayList(OverlapToSingle(new List<object>(list.ToArray())));
		}

		/// <summary>
		/// list1 の要素のうち list2 にも含まれるものの数
		/// </summary>
		public static int MatchCount<T>(List<T> list1, List<T> list2)
		{
			HashSet<T> set = new HashSet<T>(list2);
			int count = 0;
			// Each duplicate in list1 is counted: [a, a, b] against [a] gives 2.
			foreach (T item in list1)
			{
				if (set.Contains(item))
				{
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// タグ付きのカウンタ
	/// </summary>
	public class CountClass
	{
		private object tag;
		private int count = 0;

		public CountClass(object tag)
		{
			this.tag = tag;
		}

		public void Add()
		{
			count++;
		}

		public int Count
		{
			get { return count; }
		}

		public object Tag
		{
			get { return tag; }
		}
	}

	/// <summary>
	/// リストを文字列にする
	/// </summary>
	public class List
	{
		/// <summary>
		/// 要素をカンマ区切りでつなぐ
		/// </summary>
		public static string ListToString(ICollection list)
		{
			List<string> items = new List<string>();
			foreach (object item in list)
			{
				// Every element must be non-null, because each one is converted with ToString. An
				// empty collection gives "".
				items.Add(item.ToString());
			}
			return string.Join(",", items.ToArray());
		}
	}

	/// <summary>
	/// 文字列操作
	/// </summary>
	public class String
	{
		/// <summary>
		/// 改行で行に分ける（末尾の改行のあとの空行は含まない）
		/// </summary>
		public static string[] String2Lines(string text)
		{
			// CRLF is replaced before a lone CR, so one line break is not counted twice.
			// "a\r\nb\r\n" gives ["a", "b"]. Only one trailing empty line is dropped, so "a\n\n"
			// gives ["a", ""], and "" gives an empty array.
			string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
			if (lines.Length > 0 && lines[lines.Length - 1].Length == 0)
			{
				System.Array.Resize(ref lines, lines.Length - 1);
			}
			return lines;
		}
	}

	/// <summary>
	/// 数値の表示
	/// </summary>
	public class MathLib
	{
		/// <summary>
		/// 小数点以下 digits 桁に丸める
		/// </summary>
		public static double NumberFormat(double value, int digits)
		{
			// Math.Round rounds halves to the even digit: 2.5 at 0 digits gives 2, and 3.5 gives
			// 4.
			return System.Math.Round(value, digits);
		}
	}
}
