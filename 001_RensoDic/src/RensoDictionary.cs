/*
 * RensoDictionary keeps one Words instance and replaces it in one of three ways: building it from
 * a CSV file (CreateDic), deserializing it from a binary file (Load), or accepting one directly
 * (SetWords); Save writes it back out. ExtendCSVFile and ExtendIS2File both walk lines of words,
 * look each word up in the current Words, and attach the hypernyms they find, so word data must be
 * built or loaded before either is called. ExtendCSVFile writes a new Shift_JIS text file and
 * leaves the input alone, while ExtendIS2File rewrites the extension words of the IS2Data lines in
 * place and then saves that data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace RensoDic
{
    /// <summary>
    /// 連想辞書を扱うクラス
    /// 単語データ管理のWordクラスを管理する
    /// </summary>
    public class RensoDictionary
    {
        /// <summary>
        /// 単語データ群
        /// </summary>
        Words words;

        /// <summary>
        /// 単語データ取得プロパティ
        /// </summary>
        public Words Words
        {
            // Returns the live instance rather than a copy, so changes made by callers change this
            // dictionary's data directly.
            get { return words; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RensoDictionary()
        {
            // Starting with empty Words lets Save and lookups run before anything has been loaded.
            words = new Words();
        }

        public void SetWords(Words w)
        {
            // Replaces the word data without copying or checking it; after passing null, Save
            // writes nothing and the extend methods throw at their first lookup.
            words = w;
        }

        /// <summary>
        /// ファイルから読み込み
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public bool Load(string filename)
        {
            bool result = false;
            object o;
            System.IO.Stream stream = null;
            try
            {
                // Any failure while opening or deserializing, including a missing file, is
                // rethrown as an IOException with a fixed message, and the original exception is
                // not attached.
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
            // An object of any type other than Words throws and leaves the current words
            // untouched, so result is only ever returned as true.
            if (o is Words)
            {
                words = (Words)o;
                result = true;
            }
            else
            {
                throw new System.Exception("ファイル形式がおかしいです");
            }
            return result;
        }

        /// <summary>
        /// ファイルにデータを書き込む
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Save(string filename)
        {
            // When words is null, no file is created at all.
            if (words != null)
            {
                System.IO.Stream stream = System.IO.File.Create(filename);
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bf.Serialize(stream, words);
                stream.Close();
            }
        }

        /// <summary>
        /// CSVファイルより辞書を生成する
        /// </summary>
        /// <param name="filename">CSVファイル名</param>
        public void CreateDic(string filename)
        {
            // The old data is replaced before reading starts, so it is lost even if FileLoad
            // throws partway through.
            words = new Words();
            words.FileLoad(filename);
        }

        /// <summary>
        /// CSVファイルを拡張語から拡張する
        /// </summary>
        /// <param name="inputFilename"></param>
        /// <param name="outputFilename"></param>
        public void ExtendCSVFile(string inputFilename, string outputFilename)
        {
            MyLib.File.FileReadLine fl = new MyLib.File.FileReadLine(inputFilename);
            ArrayList eList = new ArrayList();

            // Passing false for append truncates any existing output file; the text is written in
            // Shift_JIS.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(outputFilename,
                false, Encoding.GetEncoding("Shift_JIS"));

            string line = "";

            while (fl.ExistNextLine())
            {
                line = fl.ReadLine();

                // Empty input lines are copied as empty lines, so the output keeps the same line
                // count as the input.
                if (line.Length > 0)
                {
                    //	リストクリア
                    eList.Clear();
                    // Fields are looked up exactly as split, with no trimming, so " cat" will not
                    // match an entry stored as "cat".
                    string[] lineWords = line.Split(',');

                    foreach (string w in lineWords)
                    {
                        Word eWord = words.Seach(w);

                        if (eWord != null)
                        {
                            if (eWord.HypernymList.Count > 0)
                            {
                                // Fields that are not in the dictionary, or that have no
                                // hypernyms, add nothing to eList.
                                eList.AddRange(eWord.HypernymList);
                            }
                        }
                    }

                    //重複要素削除
                    eList = MyLib.ArrayListLib.OverlapToSingle(eList);

                    // The original line is always written unchanged, and the ",<extend>," marker
                    // plus the hypernym text follow only when at least one hypernym was found. For
                    // example, "a,b" where a has hypernym X becomes "a,b,<extend>," followed by
                    // ListToString's text for [X].
                    sw.Write(line);

                    if (eList.Count > 0)
                    {
                        sw.Write(",<extend>,");
                        sw.Write(MyLib.List.ListToString(eList));
                    }
                    sw.WriteLine();
                }
                else
                {
                    sw.WriteLine();
                }
            }
            fl.Close();
            sw.Close();
        }

        /// <summary>
        /// IS2データファイルをを拡張する
        /// </summary>
        /// <param name="is2Data"></param>
        public void ExtendIS2File(IS2DataLibrary.IS2Data is2Data)
        {
            // One list is reused for every line and cleared at the start of each, so hypernyms
            // never carry over from one line to the next.
            List<Renso> list = new List<Renso>();

            foreach (IS2DataLibrary.Line line in is2Data.Lines)
            {
                if (line != null)
                {
                    //	リストクリア
                    {
                        list.Clear();

                        foreach (string w in line.WordList)
                        {
                            Word eWord = words.Seach(w);

                            if (eWord != null)
                            {
                                list.AddRange(eWord.HypernymRensoList);
                            }
                        }
                        Dictionary<Word, Renso> rensoDic = new Dictionary<Word, Renso>();

                        // When several words on a line lead to the same hypernym, only the Renso
                        // with the smallest Distance is kept, and on a tie the first one stays.
                        // For example, distances 3.0 then 1.5 for X keep 1.5, while 1.5 then 1.5
                        // keep the first.
                        foreach (Renso r in list)
                        {
                            if (rensoDic.ContainsKey(r.HypernymWord))
                            {
                                double bdis = rensoDic[r.HypernymWord].Distance;

                                if (bdis > r.Distance)
                                {
                                    rensoDic[r.HypernymWord] = r;
                                }
                            }
                            else
                            {
                                rensoDic.Add(r.HypernymWord, r);
                            }
                        }

                        // Extension words already on the line are cleared first, so running this
                        // again replaces them instead of adding to them.
                        line.ClearExtendWord();

                        foreach (Renso r in rensoDic.Values)
                        {
                            // Each kept hypernym is stored together with the SigekiWord it was
                            // reached from.
                            line.AddExtednWord(r.HypernymWord.ToString(), r.SigekiWord.ToString());
                        }
                    }
                }
            }

            // Saves once, after every line has been processed; null lines are skipped and left
            // unchanged.
            is2Data.Save();
        }
    }
}
