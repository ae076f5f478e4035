/*
 * Holds one word with a part-of-speech id, a use flag and three lists: linked words, hypernym
 * words and hypernym Renso items. Each list rejects an item already present, and linked words are
 * read back either as a copy or filtered by use flag and type id. Words order by their strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RensoDic
{
	/// <summary>
	/// Word の概要の説明です。
	/// </summary>
	[Serializable()]
	public class Word :IComparable,IComparer<Word>, IComparable<Word>
	{
		string word;				//単語
		ArrayList linkList;		//その言葉が出てくるセット
		ArrayList hypernymList;	//上位語リスト
		List<Renso> hypernymRensoList;	//上位語　連想語

		int typeId	=0;	//単語の品詞

		/// <summary>
		/// LinkWordSelect leaves out linked words whose flag is false.
		/// </summary>
		bool isUse = true;					//使わないワードはfalse

		public Word()
		{
			Init();
		}

		#region 生成

		public Word(string w,int type)
		{
			word = w;
			typeId = type;
			Init();
		}

		public Word(string w)
		{
			word = w;
			Init();
		}

		public bool IsUse
		{
			get
			{
				return isUse;
			}
			set
			{
				isUse = value;
			}
		}

		/// <summary>
		/// Called by every constructor so the lists are never null; the string constructors set
		/// their fields before calling it.
		/// </summary>
		private void Init()
		{
			linkList = new ArrayList();
			this.hypernymList = new ArrayList();
			this.hypernymRensoList = new List<Renso>();
		}

		#endregion

		#region プロパティ

		public string WordString
		{
			get
			{
				return word;
			}
			set
			{
				word = value;
			}
		}

		public int TypeId
		{
			get
			{
				return typeId;
			}
			set
			{
				typeId = value;
			}
		}

		#endregion

		#region オーバライド

		public override string ToString()
		{
			return word;
		}

		public void AddLinkWord(Word w)
		{
			// ArrayList.Contains uses Equals, which Word does not override, so duplicates are
			// found by reference: two Word objects with the same text are both added.
			if (!linkList.Contains(w))
			{
				linkList.Add(w);
			}
		}

		public void AddHypernymWord(Word w)
		{
			if (!this.hypernymList.Contains(w))
			{
				this.hypernymList.Add(w);
			}
		}

		public void AddHypernymRenso(Renso r)
		{
			if (!this.hypernymRensoList.Contains(r))
			{
				this.hypernymRensoList.Add(r);
			}
		}


		public ICollection HypernymList
		{
			get
			{
				return this.hypernymList;
			}
		}
		public ICollection<Renso> HypernymRensoList
		{
			get
			{
				return this.hypernymRensoList;
			}
		}

		/// <summary>
		/// Empties only the links; hypernym lists are kept.
		/// </summary>
		public void Clear()
		{
			linkList.Clear();
		}

		public ICollection LinkWord
		{
			get
			{
				// Returns a new list, so changes to the result do not reach linkList.
				ArrayList arr = new ArrayList();
				foreach (Word w in linkList)
				{
					arr.Add(w);
				}
				return arr;
			}
		}

		/// <summary>
		/// For example, id 2 returns linked words with TypeId 2 and IsUse true, in insertion order.
		/// </summary>
		public ICollection LinkWordSelect(int id)
		{
			ArrayList arr = new ArrayList();
			foreach (Word w in linkList)
			{
				if (w.IsUse)							//使う
				{
					if (w.TypeId == id)
					{
						arr.Add(w);
					}
				}
			}
			return arr;
		}

		#endregion

		#region IComparable メンバ

		/// <summary>
		/// Compares the ToString texts, so any object can be compared; a null obj or a null word
		/// throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			return ToString().CompareTo(obj.ToString());
		}

		#endregion

		#region IComparer<Word> メンバ

		public int Compare(Word x, Word y)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region IComparable<Word> メンバ

		public int CompareTo(Word other)
		{
			return word.CompareTo(other.word);
		}

		#endregion
	}
}
