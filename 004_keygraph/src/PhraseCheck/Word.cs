/*
 * Adds to the base word the phrase candidates that start with it, plus the words joined after and
 * before it. Phrase.Adopt fills these lists in pairs.
 */
using System;
using System.Collections.Generic;

namespace keygraph.PhraseCheck
{
	/// <summary>
	/// 語句チェックの語。文字列と出現数は TFIDF.Word のものを使い、出現数で比べる。
	/// </summary>
	public class Word : keygraph.TFIDF.Word, IComparable
	{
		// Analyze が登録する語句の候補（語句のキー → 語句）
		private Dictionary<string, Phrase> linkWordTable = new Dictionary<string, Phrase>();
		// 採用または取り込みでつながった後ろの語と前の語
		private List<Word> linkWords = new List<Word>();
		private List<Word> linkedWords = new List<Word>();

		public Word(string text) : base(text)
		{
		}

		public Dictionary<string, Phrase> LinkWordTable
		{
			get { return linkWordTable; }
		}

		public void AddLinkWord(Word word)
		{
			// The linear Contains check keeps each neighbour only once, so adopting the same pair
			// twice changes nothing.
			if (!linkWords.Contains(word))
			{
				linkWords.Add(word);
			}
		}

		public void AddLinkedWord(Word word)
		{
			if (!linkedWords.Contains(word))
			{
				linkedWords.Add(word);
			}
		}

		/// <summary>
		/// next がこの語の後ろにつながる語か
		/// </summary>
		public bool IsLink(Word next)
		{
			return linkWords.Contains(next);
		}

		/// <summary>
		/// Because the class lists IComparable again, calls through the interface reach this method
		/// rather than the hidden base one.
		/// </summary>
		public new int CompareTo(object obj)
		{
			return Count.CompareTo(((Word)obj).Count);
		}
	}
}
