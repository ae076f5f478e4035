/*
 * Covers the library side. IS2Data counts words, keeps delete and extend words, and saves and
 * loads .is2 files. RensoDictionary is built from a CSV and extends CSV and IS2 data with
 * hypernyms. The ChaSen and CaboCha process wrappers run against executables from the stubs
 * folder, and ChasenByDll runs with /etc/chasenrc. Write creates the test's temp folder on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cabocha;
using ChasenLibrary;
using IS2DataLibrary;
using RensoDic;
using Xunit;

/// <summary>
/// ライブラリの仕事（IS2DataLibrary、ChasenLibrary、RensoDic）とその規則
/// </summary>
public class LibraryTests
{
	const string RensoCsv = "犬,1,動物,2\r\n猫,1,動物,3\r\n果物,2,りんご,1\r\n";

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own random folder; it is
	/// not deleted here.
	/// </summary>
	string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	string Write(string name, string text)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, name), text, MyLib.IO.ShiftJIS);
		return Path.Combine(dir, name);
	}

	static string Stub(string name)
	{
		// The stubs folder is found four levels above the test assembly's folder, so a different
		// build output layout changes where stubs are looked for.
		string bin = Path.GetDirectoryName(new Uri(typeof(LibraryTests).Assembly.CodeBase).LocalPath);
		return Path.GetFullPath(Path.Combine(bin, "../../../../stubs/" + name));
	}

	[Fact]
	public void IS2DataJobCountsAndKeepsDeleteAndExtendWordsThroughIS2()
	{
		IS2Data data = IS2Data.Load(Write("w.csv", "犬,猫,犬\r\n犬,魚\r\n犬,猫\r\n"));
		// Counts are per line: 犬 is in all three lines, twice in the first, and scores 3. The list
		// is ordered by count, descending.
		Assert.Equal(new[] { new KeyValuePair<int, string>(3, "犬"), new KeyValuePair<int, string>(2, "猫"), new KeyValuePair<int, string>(1, "魚") }, data.CountWordList(false));

		data.AddDelWord("魚");
		data.Lines[0].AddExtednWord("動物", "犬");
		data.Save(Path.Combine(dir, "w.is2"));
		IS2Data loaded = IS2Data.Load(Path.Combine(dir, "w.is2"));
		// After Save and Load, CountWordList(true) no longer lists 魚 and counts the extend word 動物
		// once.
		Assert.Equal(new[] { new KeyValuePair<int, string>(3, "犬"), new KeyValuePair<int, string>(2, "猫"), new KeyValuePair<int, string>(1, "動物") }, loaded.CountWordList(true));
	}

	[Fact]
	public void DeleteWordsAreHeldOnceAndRemoveEveryOccurrence()
	{
		IS2Data data = new IS2Data();
		data.AddDelWord("犬");
		data.AddDelWord("犬");
		data.AddRangeDelWord(new[] { "猫", "犬", "猫" });
		// Repeats collapse, keeping the order in which each word was first added.
		Assert.Equal(new[] { "犬", "猫" }, data.DelWordList);

		List<string> words = new List<string> { "犬", "魚", "犬", "猫" };
		// ApplyDelWord returns a filtered list and leaves the four-item argument unchanged.
		Assert.Equal(new[] { "魚" }, data.ApplyDelWord(words));
		Assert.Equal(4, words.Count);
		data.AddLine(words, "");
		// The line's words also come back without 犬 and 猫.
		Assert.Equal(new[] { "魚" }, data.Lines[0].GetWordWithExtend());
	}

	[Fact]
	public void LineWordListsMatchPartsOfSpeechAndApplyTheParentsDeleteWords()
	{
		IS2Data data = new IS2Data();
		data.AddLine(new List<string>(), "太郎は走る");
		Line line = data.Lines[0];
		line.AddChasenResult("太郎", "名詞-固有名詞-人名-名");
		line.AddChasenResult("は", "助詞-係助詞");
		line.AddChasenResult("走る", "動詞-自立");
		// は matches none of the filters, so CreateWordList leaves it out.
		line.CreateWordList(new List<string> { "名詞", "人名", "動詞" });
		Assert.Equal(new[] { "太郎", "走る" }, line.GetWord());

		line.AddExtednWord("人", "太郎");
		line.AddExtednWord("動作", "走る");
		Assert.Equal(new[] { "人", "動作" }, line.GetExtendWord());
		// Delete words added to the parent data later still filter this line's words and extend
		// words, dropping 走る and 動作.
		data.AddRangeDelWord(new[] { "走る", "動作" });
		Assert.Equal(new[] { "太郎", "人" }, line.GetWordWithExtend());
	}

	[Fact]
	public void RensoDicJobBuildsSavesLoadsExtendsACsvAndKeepsNotUseWords()
	{
		RensoDictionary dic = new RensoDictionary();
		dic.CreateDic(Write("r.csv", RensoCsv));
		dic.Save(Path.Combine(dir, "r.dic"));
		RensoDictionary loaded = new RensoDictionary();
		Assert.True(loaded.Load(Path.Combine(dir, "r.dic")));

		// 1 は連想語が刺激語の上位語、2 は刺激語が連想語の上位語。上位語は重複なし
		loaded.ExtendCSVFile(Write("d.csv", "犬,猫\r\nりんご\r\n\r\n果物,動物\r\n犬\r\n"), Path.Combine(dir, "e.csv"));
		Assert.Equal(new[] { "犬,猫,<extend>,動物", "りんご,<extend>,果物", "", "果物,動物", "犬,<extend>,動物" }, MyLib.String.String2Lines(MyLib.IO.TextFileRead(Path.Combine(dir, "e.csv"))));

		// Only words the dictionary knows are kept as not-use words, so ない語 is not saved.
		loaded.Words.SetNotUseWord(Write("n.txt", "猫\r\nない語\r\n"));
		loaded.Words.SaveNotUseWord(Path.Combine(dir, "n2.txt"));
		Assert.Equal("猫\r\n", MyLib.IO.TextFileRead(Path.Combine(dir, "n2.txt")));
	}

	[Fact]
	public void ExtendIS2FileGivesEachLineItsNearestHypernyms()
	{
		RensoDictionary dic = new RensoDictionary();
		dic.CreateDic(Write("r.csv", RensoCsv));
		IS2Data.Load(Write("d.csv", "猫,犬\r\nりんご\r\n")).Save(Path.Combine(dir, "d.is2"));
		// 読み込んだ .is2 の Save() は、その読み込んだファイルへ書く
		IS2Data.Load(Path.Combine(dir, "d.is2")).Save(Path.Combine(dir, "copy.is2"));
		dic.ExtendIS2File(IS2Data.Load(Path.Combine(dir, "copy.is2")));

		// The original d.is2 stays without extend words; ExtendIS2File wrote to copy.is2, the file
		// it was loaded from.
		Assert.Empty(IS2Data.Load(Path.Combine(dir, "d.is2")).Lines[0].GetExtendWord());
		List<Line> lines = IS2Data.Load(Path.Combine(dir, "copy.is2")).Lines;
		Assert.Equal(new[] { "動物" }, lines[0].GetExtendWord());
		// The pair's value is the word the hypernym came from, here 犬 rather than 猫.
		Assert.Equal("犬", lines[0].ExtendWordPairList[0].Value);
		Assert.Equal(new[] { "果物" }, lines[1].GetExtendWord());
	}

	[Fact]
	public void ChasenJobAnalyzesTextIntoIS2AndCabochaFindsPersons()
	{
		string cwd = Environment.CurrentDirectory;
		Directory.CreateDirectory(dir);
		// The wrappers use relative file names, so the temp folder becomes the current directory;
		// finally restores it for other tests.
		Environment.CurrentDirectory = dir;
		try
		{
			Chasen chasen = new Chasen(Stub("chasen.exe"));
			// Test reports false when the executable does not exist.
			Assert.False(new Chasen(Stub("none.exe")).Test());
			chasen.InputFileName = "in.txt";
			chasen.SetInputText("太郎は東京で本を買う。\r\n");
			chasen.Start();
			ChasenLib.AnalyzeForIS2Data(chasen.OutputFileName, "a.is2", new ChasenAnalyizeSetting(0, true, true, true, false));
			Line line = IS2Data.Load("a.is2").Lines[0];
			Assert.Equal(new[] { "太郎", "東京", "本", "買う" }, line.GetWord());
			Assert.Equal("名詞-固有名詞-人名-名", line.ChasenResultList[0].Value);

			Cabocha.Cabocha cabocha = new Cabocha.Cabocha(Stub("cabocha.exe"));
			cabocha.InputFileName = "in.txt";
			cabocha.SetInputText("山田太郎は花子と会った。\r\n会ったのは山田花子\r\n田中太郎は来た。\r\n彼は佐藤次郎\r\n");
			cabocha.Start();
			Assert.Equal(new object[] { "山田太郎", "花子", "山田花子", "田中太郎", "佐藤次郎" }, new CabochaAnalyize().GetPersonList(cabocha.GetOutput()).ToArray());
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
		}
	}

	[Fact]
	public void ChasenByDllAnalyzesASentenceAndHinsiListHoldsTheTags()
	{
		ChasenByDll dll = new ChasenByDll("/etc/chasenrc");
		// Chosen words are joined with commas and end with a trailing comma and CRLF, and 読んだ
		// comes back as its base form 読む.
		Assert.Equal("太郎,東京,本,読む,\r\n", dll.Analyze("太郎は東京で本を読んだ。", new ChasenAnalyizeSetting(0, true, true, true, false)));
		Assert.Contains("名詞-固有名詞-人名-姓", Chasen.HinsiList);
	}
}
