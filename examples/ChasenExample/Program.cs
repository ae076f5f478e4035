/*
 * Console demo of morphological analysis tools. ChaSen runs over the whole input, and its output
 * file is converted to a CSV and to an IS2 file, both of which are printed. The first line is then
 * analysed through the DLL, and CaboCha's output gives a list of person names. The arguments are
 * the chasen.exe path, the input text, the cabocha.exe path and an optional chasenrc path.
 */
using System;
using System.Collections.Generic;
using ChasenLibrary;
using IS2DataLibrary;

namespace ChasenExample
{
	/// <summary>
	/// ChasenLibrary の例：日本語のテキストを茶筅で解析して CSV と IS2 にし、
	/// 一文を chasen.dll で解析し、CaboCha の結果から人名を取り出す
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.WriteLine("使い方: ChasenExample.exe chasen.exeのパス 入力.txt cabocha.exeのパス [chasenrc]");
				Console.WriteLine("（茶筅の一時ファイルと chasen_result.csv、chasen_result.is2 は今のフォルダに書きます）");
				return;
			}
			string text = MyLib.IO.TextFileRead(args[1]);

			// 名詞・動詞・形容詞を原型で取る
			ChasenAnalyizeSetting setting = new ChasenAnalyizeSetting(0, true, true, true, false);
			setting.SetUseHinsiList(new List<string>(new string[] { "名詞", "動詞-自立", "形容詞" }));

			Chasen chasen = new Chasen(args[0]);
			chasen.SetInputText(text);
			// Both converters below read the file named by OutputFileName after Start has run.
			chasen.Start();

			ChasenLib.Analyze2(chasen.OutputFileName, "chasen_result.csv", setting);
			Console.WriteLine("Analyze2 の CSV:");
			foreach (string line in MyLib.String.String2Lines(MyLib.IO.TextFileRead("chasen_result.csv")))
			{
				Console.WriteLine("  " + line);
			}

			ChasenLib.AnalyzeForIS2Data(chasen.OutputFileName, "chasen_result.is2", setting);
			Console.WriteLine("AnalyzeForIS2Data の IS2 の各行の語:");
			foreach (Line line in IS2Data.Load("chasen_result.is2").Lines)
			{
				Console.WriteLine("  " + line.OriginalText + " → " + MyLib.List.ListToString(line.GetWord()));
			}

			// The input needs at least one line. An empty text gives no lines, and indexing [0]
			// would throw.
			string sentence = MyLib.String.String2Lines(text)[0];
			// Without a fourth argument, the chasenrc path defaults to "/etc/chasenrc".
			ChasenByDll dll = new ChasenByDll(args.Length > 3 ? args[3] : "/etc/chasenrc");
			// TrimEnd removes trailing whitespace from the result before it is printed.
			Console.WriteLine("ChasenByDll.Analyze(" + sentence + "): " + dll.Analyze(sentence, setting).TrimEnd());

			Cabocha.Cabocha cabocha = new Cabocha.Cabocha(args[2]);
			cabocha.SetInputText(text);
			cabocha.Start();
			Cabocha.CabochaAnalyize analyize = new Cabocha.CabochaAnalyize();
			Console.WriteLine("CaboCha の人名: " + MyLib.List.ListToString(analyize.GetPersonList(cabocha.GetOutput())));
		}
	}
}
