/*
 * Console demo of the association dictionary. It builds a dictionary from a CSV, prints each word
 * with its hypernyms, saves and reloads it, uses the reloaded copy to extend a CSV and an IS2
 * file, and writes a not-used word list back out. With "--form" it opens the dictionary creation
 * form instead.
 */
using System;
using System.Windows.Forms;
using IS2DataLibrary;
using RensoDic;

namespace RensoDicExample
{
	/// <summary>
	/// RensoDic の例：CSV から連想辞書を作って保存・読み込みし、CSV と IS2 を拡張し、使わない語のファイルを読み書きする。
	/// --form では CreateRensoDicForm を開く
	/// </summary>
	class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the thread that calls
		/// Application.Run.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// This is checked before the argument count, so "--form" works on its own.
			if (args.Length > 0 && args[0] == "--form")
			{
				Application.Run(new CreateRensoDicForm());
				return;
			}
			if (args.Length < 3)
			{
				Console.WriteLine("使い方: RensoDicExample.exe 連想.csv 拡張する.csv 使わない語.txt（結果は今のフォルダに書きます）");
				Console.WriteLine("        RensoDicExample.exe --form");
				return;
			}
			RensoDictionary dic = new RensoDictionary();
			dic.CreateDic(args[0]);
			Console.WriteLine("辞書の語と上位語:");
			foreach (Word word in dic.Words.WordCollection)
			{
				Console.WriteLine("  " + word + "\t" + MyLib.List.ListToString(word.HypernymList));
			}

			dic.Save("renso.dic");
			RensoDictionary loaded = new RensoDictionary();
			loaded.Load("renso.dic");
			Console.WriteLine("renso.dic に保存して読み込みました（" + loaded.Words.WordCollection.Count + "語）");

			// The reloaded dictionary is used from here on, so the output reflects what was kept
			// through Save and Load.
			loaded.ExtendCSVFile(args[1], "extend.csv");
			Console.WriteLine("ExtendCSVFile の出力 extend.csv:");
			foreach (string line in MyLib.String.String2Lines(MyLib.IO.TextFileRead("extend.csv")))
			{
				Console.WriteLine("  " + line);
			}

			IS2Data data = IS2Data.Load(args[1]);
			// The data is written as extend.is2 before it is extended. The listing below reads
			// that file back from disk instead of printing data.
			data.Save("extend.is2");
			loaded.ExtendIS2File(data);
			Console.WriteLine("ExtendIS2File で拡張した extend.is2 の各行の拡張語（拡張語←元の語）:");
			foreach (Line line in IS2Data.Load("extend.is2").Lines)
			{
				Console.Write("  " + MyLib.List.ListToString(line.GetWord()) + " :");
				foreach (WordPair pair in line.ExtendWordPairList)
				{
					Console.Write(" " + pair.Key + "←" + pair.Value);
				}
				Console.WriteLine();
			}

			loaded.Words.SetNotUseWord(args[2]);
			loaded.Words.SaveNotUseWord("notuse_out.txt");
			// CRLF is replaced with spaces so the written file prints on one line.
			Console.WriteLine("SetNotUseWord のあと SaveNotUseWord で書いた notuse_out.txt: " + MyLib.IO.TextFileRead("notuse_out.txt").Replace("\r\n", " "));
		}
	}
}
