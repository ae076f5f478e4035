/*
 * Console demo of word counting with delete words. It loads and counts a CSV, adds delete words
 * from a text file, and shows each line before and after ApplyDelWord. It then counts again, saves
 * the data, and loads it back to check that the delete words were kept.
 */
using System;
using System.Collections.Generic;
using IS2DataLibrary;

namespace IS2DataExample
{
	/// <summary>
	/// IS2DataLibrary の例：CSV の語を数え、削除語を登録して .is2 に保存し、読み戻して数え直す
	/// </summary>
	class Program
	{
		static void Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.WriteLine("使い方: IS2DataExample.exe 入力.csv 削除語.txt（.is2 は CSV と同じフォルダに書きます）");
				return;
			}
			IS2Data data = IS2Data.Load(args[0]);
			PrintCount("CSV の語の数", data.CountWordList(false));

			// 削除語：一つ目を AddDelWord で、全部を AddRangeDelWord で（重複は一つになる）
			List<string> delList = new List<string>(MyLib.String.String2Lines(MyLib.IO.TextFileRead(args[1])));
			// delList[0] needs a delete-word file that is not empty, because an empty file yields
			// no lines.
			data.AddDelWord(delList[0]);
			data.AddRangeDelWord(delList);
			Console.WriteLine("削除語: " + MyLib.List.ListToString(data.DelWordList));
			foreach (Line line in data.Lines)
			{
				Console.WriteLine("  " + MyLib.List.ListToString(line.GetWord()) + " → " + MyLib.List.ListToString(data.ApplyDelWord(line.GetWord())));
			}
			PrintCount("削除語を除いた語の数", data.CountWordList(true));

			data.Save();
			IS2Data loaded = IS2Data.Load(data.FileName);
			Console.WriteLine("「" + data.FileName + "」に保存して読み戻しました（削除語: " + MyLib.List.ListToString(loaded.DelWordList) + "）");
			PrintCount("読み戻した語の数", loaded.CountWordList(true));
		}

		/// <summary>
		/// 語の数を多い順に表示する
		/// </summary>
		static void PrintCount(string title, List<KeyValuePair<int, string>> list)
		{
			Console.WriteLine(title + ":");
			foreach (KeyValuePair<int, string> pair in list)
			{
				// Prints the string Value, a tab, then the int Key, one pair per line in the
				// list's order.
				Console.WriteLine("  " + pair.Value + "\t" + pair.Key);
			}
		}
	}
}
