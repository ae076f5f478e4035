/*
 * Holds a set of text lines, each carrying its own word list, plus a list of delete words, and
 * reads and writes them as XML. Data comes in through Load, which picks between an .is2 XML file
 * and a comma-separated text file, or through AddLine. Each Line gets a Parent link to this object
 * so that it can read DelWordList when it builds its words. CountWordList walks every line's words
 * and pairs each distinct word with how often it appeared. Save() with no argument writes to
 * FileName, so Load, ConvertFromCsv or Save(string) must have set it first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

namespace IS2DataLibrary
{
    [Serializable()]
    public class IS2Data
    {
        /// <summary>
        /// Public fields are what XmlSerializer writes, so these make up the saved file.
        /// </summary>
        public List<Line> Lines;
        /// <summary>
        /// Read by ApplyDelWord and by Line.GetWordWithExtend to drop words from a word list.
        /// </summary>
        public List<string> DelWordList;
        public List<string> SomWordList;
        /// <summary>
        /// The target of Save(); it is set by LoadFromIS2, ConvertFromCsv and Save(string).
        /// </summary>
        public string FileName;

        public bool UseExtendWord = false;
        

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and calls it before filling
        /// the fields from the XML.
        /// </summary>
        public IS2Data()
        {
            Lines = new List<Line>();
            DelWordList = new List<string>();
        }

        /// <summary>
        /// The line keeps the caller's list object itself, so later changes to wordList also show
        /// in the line.
        /// </summary>
        public void AddLine(List<string> wordList, string orignal)
        {
            if (Lines == null)
            {
                Lines = new List<Line>();
            }
            Line line = new Line();
            line.OriginalText = orignal;
            line.WordList = wordList;
            line.Parent = this;
            Lines.Add(line);
        }

        /// <summary>
        /// Duplicates are skipped, and the test is an exact, case-sensitive string match.
        /// </summary>
        public void AddDelWord(string del)
        {
            if (DelWordList.Contains(del) == false)
            {
                DelWordList.Add(del);
            }
        }

        /// <summary>
        /// After appending, DelWordList is replaced by whatever OverlapToSingle returns, so it may
        /// become a different list object.
        /// </summary>
        public void AddRangeDelWord(ICollection<string> delList)
        {
            DelWordList.AddRange(delList);
            DelWordList = MyLib.ArrayListLib.OverlapToSingle(DelWordList);
        }

        public void AddLine(string chasenResult)
        {

            string[] lineAry = chasenResult.Split('\n');

            foreach (string line in lineAry)
            {
                string[] wordAry = line.Split('\t');
            }
        }

        /// <summary>
        /// Works on a copy, so the caller's list is unchanged. Every occurrence of a delete word is
        /// removed.
        /// </summary>
        public List<string> ApplyDelWord(List<string> list)
        {
            List<string> newList = new List<string>(list);
            // Example: list ["a","b","a"] with DelWordList ["a"] gives ["b"].
            foreach (string del in DelWordList)
            {
                if (newList.Contains(del))
                {
                    newList.RemoveAll(w => w == del);
                }
            }
            return newList;
        }

        /// <summary>
        /// The dictionary holds one CountClass per distinct word, so Add is called once for each
        /// time a word appears in a line's list after it has passed through OverlapToSingle.
        /// </summary>
        public List<KeyValuePair<int, string>> CountWordList(bool useExtendWord)
        {
            Dictionary<string, MyLib.CountClass> dic = new Dictionary<string, MyLib.CountClass>();

            foreach (Line line in Lines)
            {
                List<string> wordList = MyLib.ArrayListLib.OverlapToSingle(line.GetWord(useExtendWord));

                foreach (string word in wordList)
                {
                    if (dic.ContainsKey(word))
                    {
                        dic[word].Add();
                    }
                    else
                    {
                        // A new counter gets Add at once, so a word's first appearance is counted
                        // like the later ones.
                        MyLib.CountClass count = new MyLib.CountClass(word);
                        dic.Add(word, count);

                        count.Add();
                    }
                }
            }


            // The count is the sort key and the word, taken from Tag, is the value.
            MyLib.ListWithSortKey<int, string> list = new MyLib.ListWithSortKey<int,string>();
            foreach (MyLib.CountClass count in dic.Values)
            {
                list.Add(count.Count, count.Tag.ToString());
            }


            // The final order comes from ListWithSortKey's Sort, turned around by Reverse.
            list.Sort();
            list.Reverse();

            return list.GetKeyValuePairList();
        }

        #region save load

        /// <summary>
        /// Only the extension decides the reader; any name other than .is2 goes to the
        /// comma-separated reader.
        /// </summary>
        public static IS2Data Load(string filename)
        {
            // The extension test ignores case, so "data.IS2" is read as IS2 data too.
            if (Path.GetExtension(filename).Equals(".is2", StringComparison.OrdinalIgnoreCase))
            {
                return LoadFromIS2(filename);
            }
            else
            {
                return ConvertFromCsv(filename);
            }
        }

        public static IS2Data LoadFromIS2(string filename)
        {
            IS2Data data;

            XmlSerializer serializer = new XmlSerializer(typeof(IS2Data));

            // FileMode.Open needs the file to exist; otherwise FileNotFoundException is thrown.
            using (FileStream fs = new FileStream(filename, FileMode.Open))
            {
                data = (IS2Data)serializer.Deserialize(fs);
            }
            // Parent is not in the XML, so each line is joined to data again.
            foreach (Line line in data.Lines)
            {
                line.Parent = data;
            }
            // Save() writes back to the file that was loaded, whatever name the XML holds.
            data.FileName = filename;
            return data;
        }

        public static IS2Data ConvertFromCsv(string filename)
        {
            // Each text line becomes one Line.
            MyLib.File.FileReadLine reader = new MyLib.File.FileReadLine(filename);
            IS2Data data = new IS2Data();

            while (reader.ExistNextLine())
            {
                string line = reader.ReadLine();

                Line is2Line = new Line();
                // Empty entries are dropped, so "a,,b," gives ["a","b"]; an empty text line still
                // adds a Line, with an empty word list.
                is2Line.WordList = new List<string>(line.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
                is2Line.OriginalText = line;
                // Parent is set here because the XML does not hold it.
                is2Line.Parent = data;

                data.Lines.Add(is2Line);
            }
            reader.Close();

            // The folder is kept, so a later Save() writes beside the CSV.
            data.FileName = Path.ChangeExtension(filename, ".is2");

            return data;
        }

        public void Save(string filename)
        {
            // FileMode.Create overwrites any existing file.
            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {

                XmlSerializer serializer = new XmlSerializer(typeof(IS2Data));
                serializer.Serialize(fs, this);
                // FileName changes only after Serialize returns, so a failed write leaves it as it
                // was.
                FileName = filename;
            }
        }

        

        /// <summary>
        /// On a fresh object FileName is null, and FileStream then throws ArgumentNullException.
        /// </summary>
        public void Save()
        {
            Save(FileName);
        }



        #endregion

    }
}
