/*
 * Reads rows of comma-separated words in Shift_JIS and keeps one shared Word per distinct text,
 * counting how often each appears. Analyze then counts adjacent pairs of frequent words as
 * Phrases. The chosen phrase keys feed CreatePhrase and CreateDictonary, whose dictionaries are
 * lines of "pre-post". CreateDataText rewrites the rows with linked words merged. DataReading or
 * FileOpen must follow SetDataText, and Analyze must run before any phrase-key lookup. When
 * UseWordManage is true, SetWordManage must be called before parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace keygraph.PhraseCheck
{
	public class PhraseCheck
	{
		private WordManage wordManage = null;
		private Hashtable wordHashtable;
		private Hashtable phraseHashtable;
		private ArrayList datalist;
		private ArrayList phraselist;
		private ArrayList createPhraseList;

		private String datatext;

		private bool useWordManage = true;

		public PhraseCheck()
		{
			wordHashtable = new Hashtable();
			phraseHashtable = new Hashtable();
			phraselist = new ArrayList();
			datalist = new ArrayList();
			createPhraseList = new ArrayList();
		}

		public void SetWordManage(WordManage wm)
		{
			this.wordManage = wm;
		}

		public bool UseWordManage
		{
			get
			{
				return useWordManage;
			}
			set
			{
				useWordManage = value;
			}
		}

		public void SetDataText(String filename)
		{
			StreamReader sr = new StreamReader(filename, Encoding.GetEncoding("Shift_JIS"));
			datatext = sr.ReadToEnd();
			sr.Close();
		}

		/// <summary>
		/// Rows with no comma are dropped and empty fields are skipped. Each occurrence raises the
		/// shared Word's count, so "a,b,a" yields the row [a,b,a] with a counted twice. Because the
		/// word table is cleared first, counts restart from new Word objects.
		/// </summary>
		public void DataReading()
		{
			wordHashtable.Clear();
			phraseHashtable.Clear();

			if (datatext == null) {
				throw(new NullReferenceException("datatextが空です"));
			}
			String text = datatext.Replace("\r", "");
			String[] datarow = text.Split('\n');

			String str;
			datalist.Clear();
			foreach (String row in datarow)
			{
				str = row;
				if (useWordManage) {
					str = wordManage.CheckCSV(str);
				}
				String[] value = str.Split(',');
				if (value.Length > 1) {
					ArrayList wordlist = new ArrayList();
					foreach (String word in value)
					{
						if (word == "") continue;
						if (wordHashtable.ContainsKey(word))
						{
							Word w = (Word)wordHashtable[word];
							w.AddCount();
							wordlist.Add(w);
						}	
						else
						{
							Word w = new Word(word);
							w.AddCount();
							wordHashtable.Add(word, w);
							wordlist.Add(w);
						}
					}
					datalist.Add(wordlist);
				}
			}

		}

		/// <summary>
		/// Parses the already loaded datatext exactly as DataReading does, except that there is no
		/// null check.
		/// </summary>
		public void FileOpen(String filename)
		{
			wordHashtable.Clear();
			phraseHashtable.Clear();

			String text = datatext.Replace("\r", "");
			String[] datarow = text.Split('\n');

			String str;
			datalist.Clear();
			foreach (String row in datarow)
			{
				str = row;
				if (useWordManage) {
					str = wordManage.CheckCSV(str);
				}
				String[] value = str.Split(',');
				if (value.Length > 1) {
					ArrayList wordlist = new ArrayList();
					foreach (String word in value)
					{
						if (word == "") continue;
						if (wordHashtable.ContainsKey(word))
						{
							Word w = (Word)wordHashtable[word];
							w.AddCount();
							wordlist.Add(w);
						}	
						else
						{
							Word w = new Word(word);
							w.AddCount();
							wordHashtable.Add(word, w);
							wordlist.Add(w);
						}
					}
					datalist.Add(wordlist);
				}
			}
		}

		public void FileSave(String filename)
		{
			StreamWriter sw = new StreamWriter(filename, false, Encoding.GetEncoding("Shift_JIS"));
			try
			{
				sw.Write(datatext);
			}
			catch
			{
				throw new IOException("ファイル書き込みに失敗");
			}
			finally
			{
				sw.Close();
			}
		}

		/// <summary>
		/// The text before the first ':' in each item must be a key produced by the last Analyze,
		/// or the lookup returns null.
		/// </summary>
		public void CreatePhrase(ICollection checkCollection)
		{
			String[] words;
			foreach (String word in checkCollection)
			{
				words = word.Split(':');
				Phrase phrase = (Phrase)phraseHashtable[words[0]];
				phrase.Adopt();
			}
		}

		/// <summary>
		/// Adds "pre-post" lines for the checked phrases to the existing dictionary lines, skipping
		/// any line already present. The result ends each line, including the last, with CRLF.
		/// </summary>
		public String CreateDictonary(ICollection checkCollection, string dic)
		{
			String str = dic.Replace("\r", "");
			String[] dics = str.Split('\n');
			List<string> diclist = new List<string>(dics);

			string link = "";
			foreach (String word in checkCollection)
			{
				String[] words = word.Split(':');
				Phrase phrase = (Phrase)phraseHashtable[words[0]];
				link = phrase.PreWord.Text + "-" + phrase.PostWord.Text;
				if (diclist.Contains(link) == false)
				{
					diclist.Add(link);
				}
			}
			StringBuilder sb = new StringBuilder();
			foreach(string word in diclist)
			{
				sb.Append(word);
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Merges the lines of a dictionary file into the given dictionary text, using the same
		/// duplicate check and CRLF output as CreateDictonary.
		/// </summary>
		public String OpenDictonary(String filename, string dic)
		{
			String text = MyLib.IO.TextFileRead(filename);

			String[] readdics = text.Replace("\r", "").Split('\n');
			String str = dic.Replace("\r", "");
			String[] dics = str.Split('\n');
			List<string> diclist = new List<string>(dics);
			foreach (string word in readdics)
			{
				if (diclist.Contains(word) == false)
				{
					diclist.Add(word);
				}
			}
			StringBuilder sb = new StringBuilder();
			foreach(string word in diclist)
			{
				sb.Append(word);
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Joins words with ':' when IsLink holds for the next word, and with ',' otherwise. Each
		/// ':' group is then replaced by Phrase.CreatePhrase. For example, [a,b,c] with a linked to
		/// b gives "a:b,c", which becomes CreatePhrase({a,b}) + "," + "c,". Every token is followed
		/// by a comma, so an empty list yields ",".
		/// </summary>
		private String CreateConnectList(ArrayList list)
		{
			StringBuilder sb = new StringBuilder();
			int i;
			for(i = 0; i < list.Count - 1; i++) {
				if (((Word)list[i]).IsLink((Word)list[i + 1])) {
					sb.Append(((Word)list[i]).Text);
					sb.Append(":");
				} else {
					sb.Append(((Word)list[i]).Text);
					sb.Append(",");
				}
			}
			if (list.Count > 0) {
				sb.Append(((Word)list[list.Count - 1]).Text);
			}

			String str = sb.ToString();
			ArrayList words = new ArrayList(str.Split(','));
			String word2;
			String[] strs;
			sb.Length = 0;
			foreach(String word in words) {
				strs = word.Split(':');
				if (strs.Length > 1) {
					word2 = Phrase.CreatePhrase(strs);
				} else {
					word2 = word;
				}
				sb.Append(word2);
				sb.Append(",");
			}
			return sb.ToString();
		}

		public void CreateDataText()
		{
			StringBuilder sb = new StringBuilder();
			createPhraseList.Clear();
			foreach(ArrayList list in datalist)
			{
				sb.Append(this.CreateConnectList(list));
				sb.Append("\r\n");
			}
			// Replaces datatext with one merged line per row in datalist, so FileSave afterwards
			// writes the converted form.
			this.datatext = sb.ToString();
		}

		/// <summary>
		/// Reset keeps word counts but drops earlier phrases and links. Only pairs whose two words
		/// both occur at least num times count. Each new phrase is stored both in the phrase table
		/// and in the first word's link table.
		/// </summary>
		public void Analyze(int num)
		{
			Reset();
			String str;
			Word preword, postword;
			Phrase phrase, created;
			foreach (ArrayList wordlist in datalist) {
				for(int i = 0; i < wordlist.Count - 1; i++) {
					preword = (Word)wordlist[i];
					postword = (Word)wordlist[i + 1];
					if (preword.Count < num || postword.Count < num) continue;
					str = Phrase.CreatePhrase(preword.Text, postword.Text);
					phrase = (Phrase)phraseHashtable[str];
					if (phrase != null) {
						phrase.AddCount();
					} else {
						created = new Phrase(preword, postword);
						created.AddCount();
						preword.LinkWordTable.Add(str, created);
						phraseHashtable.Add(str, created);
					}
				}
			}
			phraselist = new ArrayList(phraseHashtable.Values);
			// Sorting uses Phrase's own ordering, and the reversal turns it into descending order.
			phraselist.Sort();
			phraselist.Reverse();
		}

		public ICollection PhraseCollection
		{
			get { return phraselist; }
		}

		public ICollection WordCollection
		{
			get 
			{ 
				// A fresh list is built on each read, so callers may change it without touching
				// the table.
				ArrayList list = new ArrayList(wordHashtable.Values);
				list.Sort();
				list.Reverse();
				return list;
			}
		}

		public void Reset()
		{
			foreach (Word w in wordHashtable.Values) {
				w.LinkWordTable.Clear();
			}
			phraseHashtable.Clear();
		}

		/// <summary>
		/// Returns the existing Word or registers a new one without counting it.
		/// </summary>
		private Word GetWord(String w)
		{
			if (wordHashtable == null) {
				wordHashtable = new Hashtable();
			}
			Word word;
			if (wordHashtable.Contains(w)) {
				word = (Word)wordHashtable[w];
			} else {
				word = new Word(w);
				wordHashtable.Add(w, word);
			}
			return word;
		}

		public void PhraseConvert(String filename, String header, String footer)
		{
			StreamReader sr = null;
			StringBuilder newdatatext = new StringBuilder();
			String text;
			String[] datarow;
			ArrayList newdatalist;
			Word word;
			String outputFilename;
			// Any read error ends the loop silently, and whatever was converted so far is still
			// written to the output file below. Empty fields become Words too.
			try
			{
				sr = new StreamReader(filename, Encoding.GetEncoding("Shift_JIS"));
				while((text=sr.ReadLine()) != null) {
					newdatalist = new ArrayList();
					datarow = (text.Replace("\r\n", "")).Split(',');
					foreach(String value in datarow) {
						word = GetWord(value);
						newdatalist.Add(word);
					}
					newdatatext.Append(this.CreateConnectList(newdatalist));
					newdatatext.Append("\r\n");
				}
			}
			catch
			{
			}
			finally
			{
				if (sr != null) 
					sr.Close();
			}
			outputFilename = MyLib.IO.FileNameAddHeaderFooter(filename, header, footer);
			MyLib.IO.TextFileWrite(outputFilename, newdatatext.ToString());
		}

		public void InportPhrase(String dic)
		{
			String text = dic.Replace("\r", "");
			String[] datarow = text.Split('\n');
			
			foreach (String row in datarow)
			{
				String[] value = row.Split('-');
				if (value.Length > 1) {
					for (int i = 0; i < value.Length - 1; i++) {
						// The product is positive only when both parts are non-empty. For example,
						// "a-b-c" links a to b and b to c, each in both directions.
						if (value[i].Length * value[i + 1].Length > 0) {
							Word word1 = GetWord(value[i]);
							Word word2 = GetWord(value[i + 1]);
							word1.AddLinkWord(word2);
							word2.AddLinkedWord(word1);
						}
					}
				}
			}
		}
	}
}
