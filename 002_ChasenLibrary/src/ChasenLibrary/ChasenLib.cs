/*
 * Turns ChaSen-style tab-separated analysis output into comma-separated word lists, written either
 * to a Shift_JIS text file or into IS2Data lines; it also splits plain text and builds reading
 * replacement pairs. The analysis methods read line by line. The literal line "EOS" ends a
 * sentence, and any other row with more than two tab columns carries its surface in column 0 and a
 * hyphenated tag in column 3. ChasenAnalyizeSetting decides for each row whether the word is kept
 * and whether it is glued to the previous kept word. A comma goes before each new word, so a
 * sentence starts with a comma and a joined word has none in front.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using IS2DataLibrary;


namespace ChasenLibrary
{
	/// <summary>
	/// 茶筅の解析結果を扱うライブラリ
	/// </summary>
	public class ChasenLib
	{
		private ChasenLib()
		{
		}
		/// <summary>
		/// 指定した文字列で文を分割する。文字列の後ろに\r\nを付加する物とし、分割した時に最後に\rが分離する物は特別も処理する
		/// </summary>
		/// <param name="statement"></param>
		/// <param name="separter"></param>
		/// <returns></returns>
		public static	string[]	SeparateStatement(string statement,string separter)
		{
			//////////////////////////////
			//分割
			if(!separter.Equals(" "))
			{	//スペース以外の区切りの時
				//物によってはスペースを区切り文字に登録しているときがあるので、その場合は文章中のスペースを消す
				statement = statement.Replace(" ","");
			}
			//実際に分割を行の分割を行う
			
			string[]	strarray = statement.Split( separter.ToCharArray());
			//////////////////////////////
			//分割した行に\r\nを付加する
			for(int i=0;i<strarray.Length;i++)
			{
				// Works like Cabocha.SeparateStatement: with separter "。" the text "a。b。" gives
				// "a\r\n", "b\r\n" and a final "\r\n" from the empty piece after the last
				// separator.
				strarray[i] = strarray[i].Replace("\r\n","") + "\r\n";
			}
			return strarray;
		}
		/// <summary>
		/// 読み変換用のXMLを読み込み変換データテーブルを作る
		/// </summary>
		/// <param name="lines"></param>
		/// <returns></returns>
		public static List<KeyValuePair<string,string>> CreateReplaceList(string[] lines,Chasen chasen)
		{
			// A line with a non-empty second tab column becomes a direct pair of its first two
			// columns, and a blank line is skipped. Any other line, taken whole, is run through
			// chasen and paired with the result.
			List<KeyValuePair<string,string>>	pairlist = new List<KeyValuePair<string,string>>();
			foreach(string str in lines)
			{
				if(str.Length>0)
				{
					string[] strarry = str.Split('\t');
					if(strarry.Length>1 && strarry[1].Length>0)
					{	//タブで分けた行が２つの場合は次のような物出るものとして、直接変換物として登録する
						//社会	しゃかい
                        pairlist.Add(new KeyValuePair<string, string>(strarry[0], strarry[1]));
					}
					else
					{
						// The same chasen object is reused for every line, so setting input, Start
						// and GetOutput must stay in this order; the value joins column 1 of every
						// output row that has more than two columns.
						chasen.SetInputText(str);
						chasen.Start();
						string[] retstr = MyLib.String.String2Lines(chasen.GetOutput());
						StringBuilder	retbuf = new StringBuilder();
						foreach(string l in retstr)
						{
							string[]	clm = l.Split('\t');
							if(clm.Length > 2)
							{
								retbuf.Append(clm[1]);
							}
						}
                        pairlist.Add(new KeyValuePair<string, string>(str, retbuf.ToString()));
					}
				}
			}
			return pairlist;
		}
		//指定した区切り文字で変換する
		/// <summary>
		/// 指定した文字列で変換を行う
		/// </summary>
		/// <param name="inputfilename"></param>
		/// <param name="outputfilename"></param>
		/// <param name="separter"></param>
		public static	void	SeparateConvert(string inputfilename,string outputfilename,string separter)
		{
			// With "\r\n" as the separator, the input is copied unchanged and overwrites any
			// existing output, so no space stripping or blank-line collapsing takes place.
			if(separter.Equals("\r\n"))
			{	//行毎の分割時はファイルのコピー物として行う
				File.Copy(inputfilename,outputfilename,true);
				return;
			}

			
			//入力ファイルをShift_JISで読み込み
			string	inputstatement;
			try
			{
				StreamReader	sr = new StreamReader(inputfilename, Encoding.GetEncoding("Shift_JIS"));
				inputstatement = sr.ReadToEnd();
				sr.Close();
			}
			catch
			{
				// A read failure is rethrown as an IOException with a fixed message, and the
				// original exception is not attached.
				throw new IOException("入力ファイル読み込みに失敗");
			}
			
			// Every piece ends in "\r\n", so each non-blank piece becomes a line; with "。" the
			// text "a。b。" leaves a trailing blank piece after a non-blank one, which is dropped,
			// giving "a\r\nb\r\n".
			string[]	stringlist = SeparateStatement(inputstatement,separter);
			//////////////////////////////
			//変換（ここでは改行のみ変換）
			StringBuilder	outstatement = new StringBuilder();
			//前の行
			string	previousString;
			previousString = "";

			foreach(string str in stringlist)
			{
				// A piece that is only "\r\n" is written only when the piece before it was also
				// bare. Presetting previousString to "" stops a third one in a row from matching,
				// so a run of three blanks writes one line break.
				if(str.Equals("\r\n"))
				{	//改行の時はさらに前の行が改行だったら出力に追加
					if(previousString.Equals("\r\n"))
					{
						outstatement.Append(str);
						previousString = "";
						continue;
					}
				}
				else
				{	//現在の行が改行でない場合は出力に追加
					outstatement.Append(str);
				}
				//現在の行を前の行に退避
				previousString = str;
			}
			//////////////////////////////
			//出力
			try
			{
				StreamWriter	sw = new StreamWriter(outputfilename, false,Encoding.GetEncoding("Shift_JIS"));
				sw.Write(outstatement.ToString());
				sw.Close();
			}
			catch
			{
				throw new IOException("出力ファイル読み込みに失敗");
			}
		}

		//////////////////////////////
		//分かち書き操作
		//////////////////////////////
		/// <summary>
		/// 指定したファイルで分かち書き操作をおこなう
		/// </summary>
		/// <param name="inputfilename">入力ファイルパス</param>
		/// <param name="outputfilename">出力ファイルパス</param>
		/// <param name="setting">分かち書き設定</param>
		public	static	void	Analyze(string inputfilename,string outputfilename,ChasenAnalyizeSetting setting)
		{
			// Holds the tag of the last kept row and is not reset at EOS.
			string	str="";
			string	str_pre="";
			// A missing input returns quietly, and no output file is created.
			if(!File.Exists(inputfilename))
			{	//茶筅での入力ファイルがなければ終了
				return;
			}
			//入力ファイル読み込み
			StreamReader	sr = new StreamReader(inputfilename, Encoding.GetEncoding("Shift_JIS"));
			StringBuilder stringBuilder = new StringBuilder();
			while(sr.Peek() != -1)
			{	//行の終わりまで繰り返し
				str = sr.ReadLine();

				// Each sentence becomes one output line; the whole result stays in memory and is
				// written only after all input is read.
				if(str.Equals("EOS"))
				{	//文章の終わりだったら改行を出力に追加
					stringBuilder.Append("\r\n");
				}
				else
				{
					string[] columns = str.Split('\t');
					if(columns.Length > 2)
					{
						if(setting.IsChoice(columns[3]))
						{	//設定で選択しているものの場合
							// With GetGokei 0, rows "A" (名詞-一般) and "B" (名詞-接尾-一般) give ",A,B",
							// but with ConectPostfix set the suffix gets no comma and they give
							// ",AB".
							if(!setting.IsConectPostfix(columns[3]) && !setting.IsConectNumeral(columns[3],str_pre))
							{	//接尾語を繋ぐ設定ではない場合はそのまま追加
								stringBuilder.Append(",");
							}
							// GetGokei picks the column written, and an empty cell there falls
							// back to the surface in column 0.
							if(columns[setting.GetGokei].Equals(""))
							{	//原型が未登録の時は元の言葉を追加
								stringBuilder.Append(columns[0] );
							}
							else
							{	//原型が登録してある物場合は原型を追加
								stringBuilder.Append(columns[setting.GetGokei] );
							}
							str_pre = columns[3];
						}
						else
						{	//選択していない品詞の場合
							if(setting.IsConjunction(columns[3]))
							{	//接続詞の場合
								// A skipped conjunction still leaves a comma, so the words on each
								// side stay apart even when a joining rule matches the next word.
								stringBuilder.Append(",");			//文章の区切りのための","を追加する
							}
						}
					}
				}
			}
			sr.Close();
			//出力ファイルを作成
			StreamWriter	wr = new StreamWriter(outputfilename, false,Encoding.GetEncoding("Shift_JIS"));
			wr.Write(stringBuilder.ToString());
			wr.Close();
		}

		/// <summary>
		/// 数の読みを数字に変換する
		/// </summary>
		/// <param name="num">数の読み</param>
		/// <returns>数字（該当しない場合は空文字）</returns>
		private static	string	ChangeNumber(string num)
		{
			// Only single-digit readings map; e.g. "サン" gives "3", and any other reading returns
			// "", after which the caller keeps the surface text.
			switch(num)
			{
				case "ゼロ":
					return "0";
				case "イチ":
					return "1";
				case "ニ":
					return "2";
				case "サン":
					return "3";
				case "ヨン":
					return "4";
				case "ゴ":
					return "5";
				case "ロク":
					return "6";
				case "ナナ":
					return "7";
				case "ハチ":
					return "8";
				case "キュウ":
					return "9";
				default:
					return "";
			}
		}

		/// <summary>
		/// 指定したファイルで分かち書き操作をおこなう
		/// </summary>
		/// <param name="inputfilename">入力ファイルパス</param>
		/// <param name="outputfilename">出力ファイルパス</param>
		/// <param name="setting">分かち書き設定</param>
		public	static	void	Analyze2(string inputfilename,string outputfilename,ChasenAnalyizeSetting setting)
		{
			string	str="";
			string	str_pre="";
			if(!File.Exists(inputfilename))
			{	//茶筅での入力ファイルがなければ終了
				return;
			}
			//入力ファイル読み込み
			StreamReader	sr = new StreamReader(inputfilename, Encoding.GetEncoding("Shift_JIS"));
			// Unlike Analyze, the output is opened before reading and each sentence is written at
			// its EOS; rows after the last EOS stay in the buffer and are not written.
			StreamWriter	wr = new StreamWriter(outputfilename, false,Encoding.GetEncoding("Shift_JIS"));
			StringBuilder stringBuilder = new StringBuilder();
			// Collects column 0 of every row in the sentence, kept or not, for the optional
			// original-text suffix.
			StringBuilder sourcestringbuilder = new StringBuilder();
			while(sr.Peek() != -1)
			{	//行の終わりまで繰り返し
				str = sr.ReadLine();

				if(str.Equals("EOS"))
				{	//文章の終わりだったら改行を出力に追加
					// With AddOrignal set, a sentence line ends with ",------------" followed by
					// the sentence's full surface text.
					if(setting.AddOrignal)
						stringBuilder.Append(",------------" + sourcestringbuilder.ToString());
					stringBuilder.Append("\r\n");

					wr.Write(stringBuilder.ToString());
					stringBuilder.Length=0;
					sourcestringbuilder.Length=0;
				}
				else
				{
					string[] columns = str.Split('\t');
					if(columns.Length > 2)
					{
						sourcestringbuilder.Append(columns[0] );
						// Selection here uses only the prefix list and ignores the noun, verb and
						// other flags, so SetUseHinsiList must be called first or every row is
						// dropped.
						if(setting.IsChoiceUseHinsiList(columns[3]))
						{	//設定で選択しているものの場合
							//特別処理：１文字の未知語は飛ばす
							if(columns[3].Equals("未知語"))
							{
								// A one-character unknown word is dropped but still becomes
								// str_pre, so the next word's joining is judged against the
								// unknown-word tag.
								if(columns[0].Length == 1)
								{
									str_pre = columns[3];
									continue;
								}
							}
						
						
							// Four joining rules are checked, and any one that matches holds back
							// the comma; e.g. "A" then "B" tagged 記号-アルファベット give ",AB" without
							// any setting.
							if(!setting.IsConectPostfix(columns[3]) && !setting.IsConectNumeral(columns[3],str_pre) && !setting.IsConectAlphabet(columns[3],str_pre) && !setting.IsConectParticle(columns[3],str_pre))
							{	//接尾語を繋ぐ設定ではない場合はそのまま追加
								stringBuilder.Append(",");
							}
							if(columns[3].Equals("名詞-数"))
							{
								// A number word is written as the digit that ChangeNumber returns
								// for its column 1; with ConectNumeral set, rows whose column 1 is
								// イチ and then ニ give ",12".
								string digit = ChangeNumber(columns[1]);
								if(digit.Length>0)
								{
									stringBuilder.Append(digit );
								}
								else
								{
									stringBuilder.Append(columns[0] );
								}
							}
							else
							{
								if(columns[setting.GetGokei].Equals(""))
								{	//原型が未登録の時は元の言葉を追加
									stringBuilder.Append(columns[0] );
								}
								else
								{	//原型が登録してある物場合は原型を追加
									stringBuilder.Append(columns[setting.GetGokei] );
								}
							}
							str_pre = columns[3];
						}
						else
						{	//選択していない品詞の場合
							if(setting.IsConjunction(columns[3]))
							{	//接続詞の場合
								stringBuilder.Append(",");			//文章の区切りのための","を追加する
							}
						}
					}
				}
			}
			sr.Close();
			wr.Close();
		}

		//分かち処理
		/// <summary>
		/// 指定したファイルで分かち書き操作をおこなう
		/// IS2Dataライブラリに保存する
		/// </summary>
		/// <param name="inputfilename">入力ファイルパス</param>
		/// <param name="outputfilename">出力ファイルパス</param>
		/// <param name="setting">分かち書き設定</param>
		public	static	void	AnalyzeForIS2Data(string inputfilename,string outputfilename,ChasenAnalyizeSetting setting)
		{
			string	str="";
			string	str_pre="";
			if(!File.Exists(inputfilename))
			{	//茶筅での入力ファイルがなければ終了
				return;
			}
			//入力ファイル読み込み
			StreamReader	sr = new StreamReader(inputfilename, Encoding.GetEncoding("Shift_JIS"));
			// Holds the comma-prefixed kept words of the current sentence, built the same way as
			// one output line of Analyze.
			StringBuilder Dividestringbuilder = new StringBuilder();
			StringBuilder sourcestringbuilder = new StringBuilder();
			//分かち書きデータを初期化
			IS2Data	data = new IS2Data();
			// Gets every row of the sentence in ChasenResultList as a surface and tag pair, kept
			// or not; a new Line replaces it after each EOS, so rows after the last EOS never
			// reach data.
			Line line = new Line();
			while(sr.Peek() != -1)
			{	//行の終わりまで繰り返し
				str = sr.ReadLine();

				if(str.Equals("EOS"))
				{	//文章の終わりだったら改行を出力に追加
					// The word list comes from splitting on commas. Empty pieces are dropped, as
					// the buffer starts with a comma; a sentence with no kept words yields [].
					string[] deviedstr = Dividestringbuilder.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    List<string> deviedList = new List<string>(deviedstr);
					Dividestringbuilder.Length=0;
					line.WordList = deviedList;
					line.OriginalText = sourcestringbuilder.ToString();
					sourcestringbuilder.Length = 0;
					
					data.Lines.Add(line);
					line = new Line();
				}
				else
				{
					string[] columns = str.Split('\t');
					if(columns.Length > 2)
					{
						sourcestringbuilder.Append(columns[0] );
						line.ChasenResultList.Add(new WordPair(columns[0],columns[3]));
						if(setting.IsChoice(columns[3]))
						{	//設定で選択しているものの場合
							if(!setting.IsConectPostfix(columns[3]) && !setting.IsConectNumeral(columns[3],str_pre))
							{	//接尾語を繋ぐ設定ではない場合はそのまま追加
								Dividestringbuilder.Append(",");
							}
							if(columns[setting.GetGokei].Equals(""))
							{	//原型が未登録の時は元の言葉を追加
								Dividestringbuilder.Append(columns[0] );
							}
							else
							{	//原型が登録してある物場合は原型を追加
								Dividestringbuilder.Append(columns[setting.GetGokei] );
							}
							str_pre = columns[3];
						}
						else
						{	//選択していない品詞の場合
							if(setting.IsConjunction(columns[3]))
							{	//接続詞の場合
								Dividestringbuilder.Append(",");			//文章の区切りのための","を追加する
							}
						}
					}
				}
			}
			// data is passed to Save only once all input has been read.
			sr.Close();
			//出力ファイルを作成
			data.Save(outputfilename);
		}

	}
}
