/*
 * Counts how often one word follows another and, once the pair is chosen, records the join on both
 * words.
 */
using System;

namespace keygraph.PhraseCheck
{
	/// <summary>
	/// 隣り合う二つの語の組。出現数で比べる。
	/// </summary>
	public class Phrase : IComparable
	{
		private Word preWord;
		private Word postWord;
		private int count = 0;

		public Phrase(Word pre, Word post)
		{
			preWord = pre;
			postWord = post;
		}

		public Word PreWord
		{
			get { return preWord; }
		}

		public Word PostWord
		{
			get { return postWord; }
		}

		public int Count
		{
			get { return count; }
		}

		public void AddCount()
		{
			count++;
		}

		/// <summary>
		/// この組をつながった語として採用する
		/// </summary>
		public void Adopt()
		{
			preWord.AddLinkWord(postWord);
			postWord.AddLinkedWord(preWord);
		}

		public int CompareTo(object obj)
		{
			// Orders by ascending count, so a plain sort puts the rarest pair first. A non-Phrase
			// argument throws on the cast.
			return count.CompareTo(((Phrase)obj).count);
		}

		/// <summary>
		/// 語句のキーで、つないだ語（語をそのまま続ける）
		/// </summary>
		public static string CreatePhrase(string pre, string post)
		{
			// Joins with no separator: "東京" and "駅" give "東京駅".
			return pre + post;
		}

		public static string CreatePhrase(string[] words)
		{
			return string.Concat(words);
		}
	}
}
