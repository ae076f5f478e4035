/*
 * Tests phrase detection over comma-separated word lines. It counts adjacent word pairs, adopts a
 * pair as one word in the data, and exports a phrase dictionary that another PhraseCheck imports
 * to convert a file. The constructor and Dispose, which xUnit calls around every test, give each
 * test a fresh folder and a reset WordManage.
 */
using System;
using System.IO;
using System.Linq;
using keygraph;
using keygraph.PhraseCheck;
using Xunit;

public class PhraseCheckTests : IDisposable
{
	/// <summary>
	/// 情報-処理 occurs twice; 処理-学会, 処理-技術, 情報-検索 and データ-処理 occur once each, five pairs in all.
	/// </summary>
	const string Data = "情報,処理,学会\r\n情報,処理,技術\r\n情報,検索\r\nデータ,処理\r\n";
	readonly string dir = Path.Combine(Path.GetTempPath(), "phrase" + Guid.NewGuid().ToString("N"));

	public PhraseCheckTests()
	{
		Directory.CreateDirectory(dir);
		TestSupport.ResetWordManage();
	}

	public void Dispose()
	{
		TestSupport.ResetWordManage();
		Directory.Delete(dir, true);
	}

	string Write(string name, string text)
	{
		string file = Path.Combine(dir, name);
		MyLib.IO.TextFileWrite(file, text);
		return file;
	}

	PhraseCheck Open()
	{
		PhraseCheck pc = new PhraseCheck();
		pc.SetDataText(Write("data.csv", Data));
		pc.SetWordManage(WordManage.GetInstance());
		pc.DataReading();
		return pc;
	}

	static string[] Listed(PhraseCheck pc)
	{
		return pc.PhraseCollection.Cast<Phrase>().Select(p => p.PreWord.Text + "-" + p.PostWord.Text + ":" + p.Count).ToArray();
	}

	[Fact]
	public void AnalyzeCountsNeighbourPairsOfWordsAboveTheMinimum()
	{
		PhraseCheck pc = Open();
		pc.Analyze(0);
		// Running twice checks that a new run replaces the list instead of adding to it.
		pc.Analyze(0);
		string[] all = Listed(pc);
		Assert.Equal(5, all.Length);
		// The most frequent pair comes first.
		Assert.Equal("情報-処理:2", all[0]);
		Assert.Contains("データ-処理:1", all);
		// A minimum of 2 keeps only pairs counted at least twice.
		pc.Analyze(2);
		Assert.Equal(new[] { "情報-処理:2" }, Listed(pc));
	}

	[Fact]
	public void AdoptedPairIsWrittenAsOneWord()
	{
		PhraseCheck pc = Open();
		pc.Analyze(0);
		// Adopted entries are passed as "joined word:count".
		pc.CreatePhrase(new[] { "情報処理:2" });
		pc.CreateDataText();
		string saved = Path.Combine(dir, "out.csv");
		pc.FileSave(saved);
		// Every written line ends with a comma; StartsWith allows for more text after the data.
		Assert.StartsWith("情報処理,学会,\r\n情報処理,技術,\r\n情報,検索,\r\nデータ,処理,\r\n", MyLib.IO.TextFileRead(saved));
	}

	[Fact]
	public void ImportedDictionaryConvertsAnotherFile()
	{
		PhraseCheck pc = Open();
		pc.Analyze(0);
		string dic = pc.CreateDictonary(new[] { "情報処理:2", "情報処理:2" }, "");
		// The entry given twice is written once, as its two words joined by '-'.
		Assert.Equal(1, dic.Split('\n').Count(l => l == "情報-処理\r"));

		PhraseCheck other = new PhraseCheck();
		other.InportPhrase(MyLib.IO.TextFileRead(Write("dic.txt", dic)));
		string second = Write("second.csv", "情報,処理,研究\r\nデータ,処理\r\n");
		// The converted file is written beside the input, with _conv added before the extension.
		other.PhraseConvert(second, "", "_conv");
		Assert.Equal("情報処理,研究,\r\nデータ,処理,\r\n", MyLib.IO.TextFileRead(Path.Combine(dir, "second_conv.csv")));
	}
}
