/*
 * Builds a graph of Word objects and Renso links from CSV rows of four fields, keeping exactly one
 * Word per distinct string in wordTable and every link in rensoList. DataInput links the two words
 * of a row to each other, then uses the numeric kadai code, stored as TypeId on the rensou word,
 * to decide which of the two becomes the other's hypernym. Lookups, use-flag changes and filtering
 * by TypeId all read that one table, and the set of words marked unused can be read from or
 * written to a plain text file. The whole graph, Renso entries included, can be saved and restored
 * through binary serialization, which is why both classes are marked Serializable.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace RensoDic
{
    /// <summary>
    /// 単語データを管理するクラス
    /// 関連性辞書より生成される膨大なデータを保持する
    /// </summary>
    [Serializable]
    public class Words
    {
        /// <summary>
        /// 単語管理辞書
        /// </summary>
        Dictionary<string, Word> wordTable;

        /// <summary>
        /// 関連性リスト
        /// </summary>
        List<Renso> rensoList; 

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Words()
        {
            wordTable = new Dictionary<string, Word>();
            rensoList = new List<Renso>();
        }

        /// <summary>
        /// 単語データ生成機
        /// 動詞名詞形容詞を生成する
        /// </summary>
        /// <param name="sigeki"></param>
        /// <param name="kadai"></param>
        /// <param name="rensou"></param>
        /// <param name="dis"></param>
        public void DataInput(string sigeki, string kadai, string rensou, string dis)
		{
			// GetWord creates a Word the first time a string is seen, so a string repeated across
			// rows always resolves to the same shared Word.
			Word sigekiWord = GetWord(sigeki);
			Word rensouWord = GetWord(rensou);

            //関連性リンクを張る
            sigekiWord.AddLinkWord(rensouWord);
            rensouWord.AddLinkWord(sigekiWord);

            // Every row overwrites TypeId on its rensou word, so a word that appears as rensou in
            // several rows keeps the code from the last one. int.Parse and double.Parse throw on
            // non-numeric fields, which aborts FileLoad with the earlier rows already added.
            rensouWord.TypeId = int.Parse(kadai);

            //辞書に乗っている距離
            double distance = double.Parse(dis);

            //関連性データ生成
            Renso rs = new Renso(sigekiWord, rensouWord, distance);
            // Every row is recorded here, whatever its type code; only codes 1 and 2 also create
            // hypernym links.
            rensoList.Add(rs);

            //関連性によって上位下位を張り分ける
            if (rensouWord.TypeId == 1)
            {
                // With code 1 the rensou word becomes a hypernym of the sigeki word, and rs is
                // used as it is.
                sigekiWord.AddHypernymWord(rensouWord);
                sigekiWord.AddHypernymRenso(rs);
            }

            // With code 2 the direction is reversed: the sigeki word becomes the hypernym of the
            // rensou word. Any other code leaves only the mutual link and the rensoList entry.
            if (rensouWord.TypeId == 2)
            {
                rensouWord.AddHypernymWord(sigekiWord);
                //上位語は刺激語なので、連想語から刺激語への関連性にする
                rensouWord.AddHypernymRenso(new Renso(rensouWord, sigekiWord, distance));
            }
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="filename"></param>
        public void FileLoad(string filename)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(filename, System.Text.Encoding.GetEncoding("Shift_JIS"));

            // Reading continues while Peek reports a further character; at end of file Peek
            // returns -1 and the loop stops.
            while (sr.Peek() > 0)
            {
                string line = sr.ReadLine();

                // All spaces are removed from the whole line before splitting, so a word with
                // inner spaces is stored without them. Rows with fewer than four fields are
                // skipped, and any fields after the fourth are ignored.
                string[] fields = line.Replace(" ", "").Split(',');

                if (fields.Length > 3)
                {
                    this.DataInput(fields[0], fields[1], fields[2], fields[3]);
                }
            }
            sr.Close();
        }

        /// <summary>
        /// 単語管理辞書に入れ込む
        /// 必要なら管理辞書から取り出して返す
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        private Word GetWord(string w)
        {
            // w must not be null, because Dictionary throws ArgumentNullException for a null key.
            if (wordTable.ContainsKey(w))
            {
                return wordTable[w];
            }
            else
            {
                Word word = new Word(w);
                wordTable.Add(w, word);
                return word;
            }
        }

        /// <summary>
        /// 単語を検索する
        /// なければnullを返す
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        public Word Seach(string w)
        {
            // Unlike GetWord, this never adds an entry, so it is safe to use on words that may be
            // missing.
            if (wordTable.ContainsKey(w))
            {
                return wordTable[w];
            }
            return null;
        }


        /// <summary>
        /// Flips IsUse on the matching word; strings not in the table are silently ignored.
        /// </summary>
        public void ChengeUseFlag(string w)
        {
            Word word = Seach(w);

            if (word != null)
            {
                word.IsUse = !word.IsUse;
            }
        }


        /// <summary>
        /// 関連性リストのコレクションを返す
        /// </summary>
        public System.Collections.Generic.ICollection<Renso> RensoCollection
        {
            get
            {
                // Returns the underlying list itself, so an Add made through this collection
                // changes the stored links.
                return rensoList;
            }
        }

        /// <summary>
        /// 管理辞書のコレクションを返す
        /// </summary>
        public ICollection WordCollection
        {
            get
            {
                // A live view of the dictionary's values that reflects later additions.
                return wordTable.Values;
            }
        }

        /// <summary>
        /// 指定したIDのコレクションを返す
        /// </summary>
        public ICollection SelectWordCollection(int id)
        {
            // A new ArrayList is built on every call and follows the dictionary's enumeration
            // order; when no word has the given TypeId, it comes back empty.
            ArrayList list = new ArrayList();

            foreach (Word w in wordTable.Values)
            {
                if (w.TypeId == id)
                {
                    list.Add(w);
                }
            }
            return list;
        }

        /// <summary>
        /// 使用不可単語をファイルより取得する
        /// </summary>
        public void SetNotUseWord(string filename)
        {
            // Removing CR before splitting on LF lets both CRLF and LF files work. Words that are
            // listed are only ever set to unused; words that are not listed keep their current
            // flag.
            string[] words = MyLib.IO.TextFileRead(filename).Replace("\r", "").Split('\n');

            foreach (string w in words)
            {
                Word word = Seach(w);

                if (word != null)
                {
                    word.IsUse = false;
                }
            }
        }

        /// <summary>
        /// 使用不可単語をファイルに出力する
        /// </summary>
        public void SaveNotUseWord(string filename)
        {
            StringBuilder sb = new StringBuilder();

            foreach (Word w in wordTable.Values)
            {
                if (!w.IsUse)
                {
                    // Writes one unused word per line, ended by CRLF, which SetNotUseWord can read
                    // back.
                    sb.Append(w.ToString());
                    sb.Append("\r\n");
                }
            }
            MyLib.IO.TextFileWrite(filename, sb.ToString());
        }

        /// <summary>
        /// ファイルにを書き込む
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Save(string filename)
        {
            System.IO.Stream stream = System.IO.File.Create(filename);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Serializes this object and everything reachable from it, including every Word and
            // Renso.
            bf.Serialize(stream, this);
            stream.Close();
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public static Words Load(string filename)
        {
            object o;
            System.IO.Stream stream = null;
            try
            {
                // Follows the same error handling as RensoDictionary.Load, but returns a new
                // instance instead of changing an existing one.
                stream = System.IO.File.OpenRead(filename);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                o = bf.Deserialize(stream);
            }
            catch
            {
                throw new System.IO.IOException("ファイル読込に失敗");
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            if (o is Words)
            {
                return (Words)o;
            }
            else
            {
                throw new System.Exception("ファイル形式がおかしいです");
            }
        }
    }

    /// <summary>
    /// 関連性を管理するクラス
    /// </summary>
    [Serializable]
    public class Renso:IComparable<double>
    {
        /// <summary>
        /// 刺激の単語
        /// </summary>
        public Word SigekiWord;
        /// <summary>
        /// 上位語の単語
        /// </summary>
        public Word HypernymWord;
        /// <summary>
        /// 刺激と上位語の距離
        /// </summary>
        public double Distance;

         /// <summary>
         /// Leaves both words null and Distance at 0.
         /// </summary>
         public Renso(){}

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sigeki">刺激の単語</param>
        /// <param name="hypernym">上位語の単語</param>
        /// <param name="dis">刺激と上位語の距離</param>
        public Renso(Word sigeki, Word hypernym, double dis)
        {
            SigekiWord = sigeki;
            HypernymWord = hypernym;
            Distance = dis;
        }

        /// <summary>
        /// Compares Distance with a bare double rather than with another Renso; for example,
        /// Distance 2.0 against 3.5 gives a negative result.
        /// </summary>
        public int CompareTo(double other)
        {
            return Distance.CompareTo(other);
        }
    }
}
