/*
 * Tests WordManage's delete words and FilePartition. Words from a tab-separated delete file vanish
 * from KeyGraph nodes, and IsDelWord skips rows marked NotUse or deleted. With IsOneWordDel on,
 * IsDelWord also drops one-character words. FilePartition orders lines by their count of distinct
 * non-delete words and writes one file per part. Each test resets the shared WordManage in finally
 * so its delete words do not carry over.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using keygraph;
using keygraph.partition;
using Xunit;

public class WordsTests
{
	// 削除語ファイル（タブ区切り）の語は、次の解析のノードに出ない
	[Fact]
	public void AnalysisLosesWordsOfTheDeleteWordFile()
	{
		string dir = TestSupport.TempDir();
		string csv = Path.Combine(dir, "data.csv");
		File.WriteAllText(csv, "東京,大阪,温泉\r\n東京,温泉,観光\r\n大阪,観光,東京\r\n", MyLib.IO.ShiftJIS);
		string del = Path.Combine(dir, "del.txt");
		File.WriteAllText(del, "温泉\t観光\r\n", MyLib.IO.ShiftJIS);
		// ResetWordManage returns the shared instance, so the delete file is read into the same
		// manager the analysis uses.
		TestSupport.ResetWordManage().InputDelWordFile(del);
		try
		{
			KeyGraphAnalyze kga = new KeyGraphAnalyze();
			kga.SetWordManage(WordManage.GetInstance());
			// Limits far above the word count keep every remaining word, so only the delete words
			// are missing.
			kga.AnalyzeSetUp(30, 30, 10, 0, Sort.Type.Jaccard, Sort.Type.Match);
			kga.FileLoad(csv);
			kga.AnalyzeRun();
			Assert.Equal(new HashSet<string> { "東京", "大阪" }, new HashSet<string>(kga.Nodes.AllNodes.Select(n => n.Name)));
		}
		finally
		{
			TestSupport.ResetWordManage();
			Directory.Delete(dir, true);
		}
	}

	// 使わない行は削除せず（読んだあとの変更も効く）、1文字の語は IsOneWordDel のときだけ消す。Clear で表は空
	[Fact]
	public void IsDelWordSkipsNotUseRowsAndDropsOneCharacterWords()
	{
		WordManage wm = TestSupport.ResetWordManage();
		try
		{
			wm.AddDelWord("温泉");
			Assert.True(wm.IsDelWord("温泉"));
			((WordManageDataSet.DelWordDataTableRow)wm.WordDataSet.DelWordDataTable.Rows[0]).NotUse = true;
			Assert.False(wm.IsDelWord("温泉"));

			Assert.False(wm.IsDelWord("山"));
			wm.IsOneWordDel = true;
			Assert.True(wm.IsDelWord("山"));
			Assert.False(wm.IsDelWord("東京"));

			wm.AddDelWord("東京");
			Assert.True(wm.IsDelWord("東京"));
			// 管理画面で消した行は削除語でない
			wm.WordDataSet.DelWordDataTable.Rows[1].Delete();
			Assert.False(wm.IsDelWord("東京"));
			wm.AddDelWord("東京");
			wm.Clear();
			Assert.Equal(0, wm.WordDataSet.DelWordDataTable.Rows.Count);
			Assert.False(wm.IsDelWord("東京"));
		}
		finally
		{
			TestSupport.ResetWordManage();
		}
	}

	// 行は重複と削除語を除いた語の数で並ぶ。残る6行を3つに分ける切れ目は、並べた2、4、6番目の行の語の数（1, 1, 3）。
	// 切れ目と同じ数の行はすべてその部分に入り、前と同じ切れ目は前の部分をもう一度書く（"(same)"）
	[Fact]
	public void PartitionSplitsLinesByDistinctWordCount()
	{
		string dir = TestSupport.TempDir();
		string csv = Path.Combine(dir, "in.csv");
		File.WriteAllLines(csv, new string[] { "b,a,b", "a", "", "c,del", "a,b,c", "d,d", "del", "e" }, MyLib.IO.ShiftJIS);
		TestSupport.ResetWordManage().AddDelWord("del");
		try
		{
			string[] ones = { "a", "c,del", "d,d", "e" };
			// Without kassan, each part holds the lines above the previous cut up to its own, so
			// the count-2 line falls into part 3. Part 2 repeats part 1 because both cuts are 1.
			Assert.Equal(new string[][] { ones, ones, new string[] { "b,a,b", "a,b,c" } }, Partition(csv, dir, "r", false));
			// With kassan, the last part also gathers every earlier line.
			Assert.Equal(new string[][] { ones, ones, ones.Concat(new string[] { "b,a,b", "a,b,c" }).ToArray() }, Partition(csv, dir, "c", true));

			// 分割数より行が少ないと、はじめの部分は空
			FilePartition fp = new FilePartition();
			fp.SetWordManage(WordManage.GetInstance());
			// Nine parts over six lines leave the first parts with cut 0 and no lines.
			fp.SetPara(csv, 9, false, dir, "s");
			fp.StartAnalyze();
			fp.Save();
			Assert.Empty(File.ReadAllLines(Path.Combine(dir, "s1-9_0(same).csv")));
			Assert.Equal(9, fp.FileList.Count);
		}
		finally
		{
			TestSupport.ResetWordManage();
			Directory.Delete(dir, true);
		}
	}

	static string[][] Partition(string csv, string dir, string name, bool kassan)
	{
		FilePartition fp = new FilePartition();
		fp.SetWordManage(WordManage.GetInstance());
		fp.SetPara(csv, 3, kassan, dir, name);
		fp.StartAnalyze();
		fp.Save();
		// Names are prefix, part, '-', total, '_', cut, plus (same) when the cut equals the
		// previous one.
		string[] parts = { "1-3_1", "2-3_1(same)", "3-3_3" };
		Assert.Equal(parts.Length, fp.FileList.Count);
		// 出力フォルダに書かれている
		return parts.Select(p => File.ReadAllLines(Path.Combine(dir, name + p + ".csv"), MyLib.IO.ShiftJIS)).ToArray();
	}
}
