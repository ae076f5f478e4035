/*
 * Scores how strongly two items go together, from the number of times they occur together and the
 * number of times each occurs. SortKey picks one score by Type, and the two Log variants weight
 * Jaccard or Dependent by ln(1 + count). SearchOptimizeNumber finds where to cut a descending list
 * without splitting a tie.
 */
using System;
using System.Collections.Generic;

namespace keygraph
{
	/// <summary>
	/// リンクの指数とソート
	/// count は二つが同時に出てくる数、a と b はそれぞれが出てくる数
	/// </summary>
	public class Sort
	{
		/// <summary>
		/// 指数の種類（ItemLink.SortTypeEnum と同じ順）
		/// </summary>
		public enum Type { Match, Jaccard, Dice, Overlap, Cosine, Dependent, LogJaccard, LogDependent };

		public static float SortKey(int count, int a, int b, Type type)
		{
			// Example with count 2, a 4 and b 3: Jaccard 2/5 = 0.4, Dice 4/7 ≈ 0.57, Overlap 2/3 ≈
			// 0.67, Cosine 2/√12 ≈ 0.58, Dependent 2/4 = 0.5, and LogJaccard 0.4 × ln 3 ≈ 0.44.
			// Any unlisted value, including Match, returns the raw count.
			switch (type)
			{
				case Type.Jaccard:
					return Jaccard(count, a, b);
				case Type.Dice:
					return Dice(count, a, b);
				case Type.Overlap:
					return Overlap(count, a, b);
				case Type.Cosine:
					return Cosine(count, a, b);
				case Type.Dependent:
					return Dependent(count, a, b);
				case Type.LogJaccard:
					return Jaccard(count, a, b) * (float)Math.Log(1 + count);
				case Type.LogDependent:
					return Dependent(count, a, b) * (float)Math.Log(1 + count);
				default:
					return Match(count, a, b);
			}
		}

		public static float Match(int count, int a, int b)
		{
			return count;
		}

		public static float Jaccard(int count, int a, int b)
		{
			return (float)count / (a + b - count);
		}

		public static float Dice(int count, int a, int b)
		{
			return 2.0f * count / (a + b);
		}

		public static float Overlap(int count, int a, int b)
		{
			return (float)count / Math.Min(a, b);
		}

		public static float Cosine(int count, int a, int b)
		{
			// The product is taken as a double, so a * b cannot overflow int.
			return (float)(count / Math.Sqrt((double)a * b));
		}

		public static float Dependent(int count, int a, int b)
		{
			return (float)count / a;
		}

		/// <summary>
		/// 降順に並んだリストの上から num 個を取るときの最後の位置。
		/// 切れ目で同じ値が並ぶときは、その値のものをすべて外す。num が 0 以下なら -1。
		/// </summary>
		public static int SearchOptimizeNumber<T>(int num, List<T> list) where T : IComparable<T>
		{
			if (num <= 0)
			{
				return -1;
			}
			// When num reaches or passes the last index, the whole list is kept and ties are not
			// checked.
			if (num > list.Count - 1)
			{
				return list.Count - 1;
			}
			// Example [9, 7, 5, 5, 3] with num 3: indices 2 and 3 tie, so num drops to 2. Then 7
			// and 5 differ, so 1 is returned and only 9 and 7 are kept. If every compared pair
			// ties, num reaches 0 and the result is -1.
			while (num > 0 && list[num - 1].CompareTo(list[num]) == 0)
			{
				num--;
			}
			return num - 1;
		}
	}
}
