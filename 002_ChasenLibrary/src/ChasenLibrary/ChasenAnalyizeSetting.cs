/*
 * Holds the options that decide which part-of-speech tags are kept and which neighbouring words
 * are joined when segmented text is built from ChaSen output. Tags are hyphen-separated paths such
 * as "名詞-数", and the checks split them on '-' and look at the first segment, the second segment or
 * the whole string. Words are selected in one of two ways. IsChoice uses the broad noun, verb,
 * adjective, other and symbol flags, while IsChoiceUseHinsiList matches against a prefix list that
 * SetUseHinsiList must fill first. The IsConect checks compare the current tag with the tag of the
 * previous kept word.
 */
using System;
using System.Collections.Generic;

namespace ChasenLibrary
{
	/// <summary>
	/// 茶筅の結果表示設定クラス
	/// </summary>
	public class	ChasenAnalyizeSetting
	{
		//選択される品詞
		//「選択品詞（ス）-大分類（スペース）-中分類（スペース）-小分類1（スペース）-小分類2.採用する品詞のみ、原型、仮名が選択されます。

		private	string[]	useHinsiList;//選択する品詞リスト
        private bool getverb = true;//動詞を採用
		private	bool getnoun = true;//名詞を採用
		private	bool	getadjective = true;	//形容詞を採用
		private	bool	getother = true;		//その他：上記以外のすべての品詞を採用
		//返す原型（原型:０, 仮名:１, ローマ字:２）
		private	int		getgokei=0;
		private	bool	cutconjunction=false;	//接続詞以前を打ち切るか
		private	bool	conectpostfix=false;	//接尾語を繋ぐか
        private bool conectnumeral = false;//数を繋げるか
		private	bool	conectparticle=false;	//助詞、助動詞、動詞を繋ぐか
		private	bool	delSymbol=true;			//記号を削除するか
        /// <summary>
        /// Maps a first tag segment to every full entry from the use list that starts with it, so a
        /// lookup compares only entries in the same top-level group.
        /// </summary>
        private Dictionary<string, List<string>> useHinsiDic = new Dictionary<string, List<string>>();


		public ChasenAnalyizeSetting()
		{
		}
        /// <summary>
        /// 品詞と原型のみ設定を取得するコンストラクタ
        /// </summary>
        /// <param name="gokei">原型</param>
        /// <param name="noun">名詞採用</param>
        /// <param name="verb">動詞採用</param>
        /// <param name="adjective">形容詞採用</param>
        /// <param name="other">その他採用</param>
		public ChasenAnalyizeSetting(int gokei,bool noun,bool verb,bool adjective,bool other)
		{
			getgokei = gokei;
			getnoun=noun;
			getverb=verb;
			getadjective =adjective;
			getother=other;
		}
        /// <summary>
        /// 原型のみのを取得するコンストラクタ
        /// </summary>
        /// <param name="gokei">原型</param>
        public ChasenAnalyizeSetting(int gokei)
        {
            getgokei = gokei;
        }
        /// <summary>
		/// 品詞と原型のみ設定を取得するコンストラクタ（記号削除）
		/// </summary>
		/// <param name="gokei"></param>
		/// <param name="noun"></param>
		/// <param name="verb"></param>
		/// <param name="adjective"></param>
		/// <param name="other"></param>
		/// <param name="symbol"></param>
		public ChasenAnalyizeSetting(int gokei,bool noun,bool verb,bool adjective,bool other,bool symbol)
		{
			getgokei = gokei;
			getnoun=noun;
			getverb=verb;
			getadjective =adjective;
			getother=other;
			delSymbol = symbol;
		}

        /// <summary>
        /// 採用する品詞のリストを設定する
        /// </summary>
        /// <param name="list">品詞リスト</param>
		public void SetUseHinsiList(List<string> list)
		{
            // Replaces any earlier list and grouping; e.g. "名詞-固有名詞" and "名詞-数" both land under
            // "名詞".
            useHinsiList = list.ToArray();
			useHinsiDic.Clear();
			foreach(string s in useHinsiList)
			{
				string[] strlist = s.Split('-');
				// Split always returns at least one piece, so every entry is stored, and an entry
				// given twice is stored twice.
				if(strlist.Length>0)
				{
					if(useHinsiDic.ContainsKey(strlist[0]))
					{
                        useHinsiDic[strlist[0]].Add(s);
					}
					else
					{
                       List<string> templist = new List<string>();
                        templist.Add(s);
                        useHinsiDic.Add(strlist[0], templist);
					}
				}
			}
		}
		//
		//getgokei：原型（原型:０, 仮名:１, ローマ字:２）
		//		
		public	int	GetGokei
		{
			get
			{
				return getgokei;
			}
			set
			{
				// Any value below 3 is stored and a larger one is ignored without error; the
				// constructors assign gokei without this check.
				if(value <3)
				{
					getgokei = value;
				}
			}
		}
		//onverb：動詞を採用
		public	bool	GetVerb
		{
			get{return getverb;}
			set	{getverb=value;}
		}
		//名詞を採用
		public	bool	GetNoun
		{
			get{return getnoun;}
			set{getnoun=value;}
		}
		//
		//getadjective：形容詞を採用
		public	bool	GetAdjective
		{
			get{return getadjective;}
			set{getadjective=value;}
		}
		//
		//getother：その他：上記以外のすべての品詞を採用
		public	bool	GetOther
		{
			get{return getother;}
			set{getother=value;}
		}
		//
		//cutconjunction：接続詞以前を打ち切る
		public	bool	CutConjunction
		{
			get{return cutconjunction;}
			set{cutconjunction=value;}
		}
		//
		//conectpostfix：接尾語を繋ぐ
		public	bool	ConectPostfix
		{
			get{return conectpostfix;}
			set{conectpostfix=value;}
		}
		//
        //ConectNumeral：数を繋ぐ
        public bool ConectNumeral
        {
            get { return conectnumeral; }
            set { conectnumeral = value; }
        }
		//
        //AddOrignal：元の文を付加する
        public bool AddOrignal
        {
            get { return addOrignal; }
            set { addOrignal = value; }
        }
        private bool addOrignal = false;
		//conectparticle：助詞、助動詞、動詞を繋ぐ
        public bool ConectParticle
        {
            get{return conectparticle;}
            set {conectparticle = value;}
        }
		//
		//delsymbol：記号削除
		public	bool	DelSymbol
		{
			get{return delSymbol;}
			set{delSymbol=value;}
		}
		//選択されているか
		public	bool	IsChoice(string str)
		{
			// Only the first segment decides, except for 記号. Alphabet symbols follow the other
			// flag, and all other symbols are kept only when delSymbol is false, so "記号-句点" is
			// dropped under the defaults. Tags outside the four named groups, such as "助詞-格助詞",
			// follow getother.
			string[] strlist = str.Split('-');
			//動詞
			if(strlist[0].Equals( "動詞"))
			{
				return getverb;
			}
			//名詞
			if(strlist[0].Equals( "名詞"))
			{
				return getnoun;
			}
			//形容詞
			if(strlist[0].Equals( "形容詞"))
			{
				return getadjective;
			}
			//記号
			if(strlist[0].Equals( "記号"))
			{
				if(strlist[1].Equals("アルファベット"))
				{	//アルファベットは解析を許可
					return getother;
				}
				else
				{	//アルファベット以外の記号は設定に従う
					return !delSymbol;
				}
			}
			return getother;
		}
		/// <summary>
		/// 指定した品詞が使うのリストにあるかどうか
		/// </summary>
		/// <param name="hinsi"></param>
		/// <returns></returns>
		public	bool	IsChoiceUseHinsiList(string hinsi)
		{
			// Returns false when the first segment has no group, so with an empty list nothing
			// matches. An entry matches when the tag starts with it: "名詞-固有名詞" accepts
			// "名詞-固有名詞-人名-姓" but not "名詞-一般", and a bare "名詞" accepts every noun tag.
			bool b = false;
			string[] strlist = hinsi.Split('-');
			if(strlist.Length>0)
			{
				if(useHinsiDic.ContainsKey(strlist[0]))
				{
					foreach(string s in useHinsiDic[strlist[0]])
					{
						if(hinsi.IndexOf(s) == 0)
						{
							b = true;
							break;
						}

					}
				}
			}
			return b;
		}

		//取得する接続詞
		public	bool	IsConjunction(string str)
		{
			// True only for conjunction tags and only when cutconjunction is set; callers then put
			// in a word boundary even though they do not keep the conjunction.
			if(cutconjunction)
			{
				string[] strlist = str.Split('-');

				if(strlist[0].Equals( "接続詞"))
				{
					return true;
				}
			}
			return false;
		}
		//接尾語？
		public	bool	IsConectPostfix(string str)
		{
			if(conectpostfix)
			{
				string[] strlist = str.Split('-');

				// The length check sends a one-segment tag to false, and a suffix tag such as
				// "名詞-接尾-一般" returns true.
				if(strlist.Length>1 && strlist[1].Equals("接尾"))
				{
					return true;
				}
			}
			return false;
		}
		//助詞・助動詞・動詞
        public bool IsConectParticle(string str,string str_pre)
        {
            if (conectparticle)
            {
                // These are substring tests. Tags containing 助詞 or 助動詞 join whatever came before,
                // but a verb tag joins only when the previous kept tag also contains 動詞, e.g.
                // "動詞-非自立" after "動詞-自立".
                if (str.Contains("助詞"))
                {
                    return true;
                }
                else if (str.Contains("助動詞"))
                {
                    return true;
                }
                else if (str.Contains("動詞") && 
                    str_pre.Contains("動詞"))
                {
                    return true;
                }
            }
            return false;
        }
		//数？
		public bool IsConectNumeral(string str,string str_pre)
		{
			if(conectnumeral)
			{
				// Both tags must equal "名詞-数" exactly, so a run of number words becomes one piece.
				if(str_pre.Equals("名詞-数") && str.Equals("名詞-数"))
				{
					return true;
				}
			}
			return false;
		}
		
        //アルファベットが続く時は繋ぐ
		public bool IsConectAlphabet(string str,string str_pre)
		{
			// Unlike the other joining checks, this one has no setting and applies whenever two
			// alphabet symbols follow each other.
			if(str_pre.Equals("記号-アルファベット") && str.Equals("記号-アルファベット"))
			{
				return true;
			}
            return false;
		}
	}
}
