/*
 * Holds one text line: its word list, original text, cluster id, Chasen result pairs of word and
 * hinsi, and extension pairs. CreateWordList builds WordList from the Chasen pairs, keeping those
 * whose hinsi matches a wanted value. GetWord returns WordList as it is, or WordList plus the
 * extension words with the Parent's delete words removed. Parent must be set for those delete
 * words to apply.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MyLib;

namespace IS2DataLibrary
{
    [Serializable()]
    public class Line
    {
        public List<string> WordList;
        public int ClusterId = 0;
        public string OriginalText;
        /// <summary>
        /// Lists are created at declaration, so both new and deserialized lines start with empty
        /// lists.
        /// </summary>
        public List<WordPair> ChasenResultList = new List<WordPair>();
        public List<WordPair> ExtendWordPairList = new List<WordPair>();

        /// <summary>
        /// Parent is not saved; LoadFromIS2 sets it again after reading.
        /// </summary>
        [NonSerialized()] [XmlIgnore()] public IS2Data Parent;

        #region use chasen result


        public void AddChasenResult(string word, string hinsi)
        {
            WordPair pair = new WordPair(word, hinsi);
            ChasenResultList.Add(pair);
        }

        /// <summary>
        /// Key holds extendWord and Value holds word; GetExtendWord reads only Key.
        /// </summary>
        public void AddExtednWord(string extendWord, string word)
        {
            WordPair pair = new WordPair(extendWord, word);
            ExtendWordPairList.Add(pair);
        }

        /// <summary>
        /// A match is a substring test: a Value of "ab-c" with hinsiList ["ab"] keeps the word, and
        /// break adds each pair once even if several hinsi match. Word order follows
        /// ChasenResultList.
        /// </summary>
        public void CreateWordList(List<string> hinsiList)
        {
            List<string> wordList = new List<string>();

            foreach (WordPair pair in ChasenResultList)
            {
                foreach (string hinsi in hinsiList)
                {
                    if (pair.Value.Contains(hinsi))
                    {
                        wordList.Add(pair.Key);
                        break;
                    }
                }
            }
            WordList = wordList;
        }

        public void ClearExtendWord()
        {
            ExtendWordPairList.Clear();
        }

        public List<string> GetWordWithExtend()
        {
            List<string> returnList = new List<string>();

            // WordList must already be set, or AddRange throws ArgumentNullException.
            returnList.AddRange(WordList);
            returnList.AddRange(GetExtendWord());
            // With no Parent, no delete words are removed.
            if (Parent != null)
            {
                foreach (string del in Parent.DelWordList)
                {
                    if (returnList.Contains(del))
                    {
                        // Every occurrence of each delete word is removed.
                        returnList.RemoveAll(w => w == del);
                    }
                }
            }
            return returnList;
        }

        public List<string> GetExtendWord()
        {
            List<string> extList = new List<string>();

            foreach (WordPair pair in ExtendWordPairList)
            {
                extList.Add(pair.Key);
            }

            return extList;
        }

        #endregion

        #region get word

        public List<string> GetWord(bool useExtendWord)
        {
            if (useExtendWord)
            {
                return GetWordWithExtend();
            }
            else
            {
                return GetWord();
            }
        }

        /// <summary>
        /// Returns the stored list itself without applying delete words, so a caller that changes
        /// it changes the Line.
        /// </summary>
        public List<string> GetWord()
        {
            return WordList;
        }

        #endregion

    }

    /// <summary>
    /// 語と品詞、拡張語と元の語の組（KeyValuePair は XmlSerializer で中身が保存されないため）
    /// </summary>
    [Serializable()]
    public struct WordPair
    {
        public string Key;
        public string Value;

        public WordPair(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
