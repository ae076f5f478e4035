/*
 * Tests the ChaSen helpers. Analyze2 turns tab-separated ChaSen output into one comma line per
 * sentence, and ChasenAnalyizeSetting holds the join and part-of-speech rules. ChasenHinsiTree
 * unchecks the parents of an unchecked node, and SeparateConvert splits text on a delimiter. File
 * tests write Shift_JIS temp files, read the result back with the same encoding and then delete
 * the folder.
 */
using System.Collections.Generic;
using System.IO;
using ChasenLibrary;
using Xunit;

public class ChasenTests
{
	[Fact]
	public void ChasenOutputBecomesWordCsvOfChosenHinsi()
	{
		// ChaSen output of three sentences, captured from the chasen adapter
		string[] chasenOutput = {
			"太郎\tタロウ\t太郎\t名詞-固有名詞-人名-名\t\t",
			"は\tハ\tは\t助詞-係助詞\t\t",
			"東京\tトウキョウ\t東京\t名詞-固有名詞-地域-一般\t\t",
			"の\tノ\tの\t助詞-連体化\t\t",
			"大学\tダイガク\t大学\t名詞-一般\t\t",
			"で\tデ\tで\t助詞-格助詞-一般\t\t",
			"3\tサン\t3\t名詞-数\t\t",
			"年間\tネンカン\t年間\t名詞-接尾-助数詞\t\t",
			"経済\tケイザイ\t経済\t名詞-一般\t\t",
			"学\tガク\t学\t名詞-接尾-一般\t\t",
			"を\tヲ\tを\t助詞-格助詞-一般\t\t",
			"学ん\tマナン\t学ぶ\t動詞-自立\t五段・バ行\t連用タ接続",
			"だ\tダ\tだ\t助動詞\t特殊・ダ\t基本形",
			"EOS",
			"花子\tハナコ\t花子\t名詞-固有名詞-人名-名\t\t",
			"は\tハ\tは\t助詞-係助詞\t\t",
			"京都\tキョウト\t京都\t名詞-固有名詞-地域-一般\t\t",
			"に\tニ\tに\t助詞-格助詞-一般\t\t",
			"住ん\tスン\t住む\t動詞-自立\t五段・マ行\t連用タ接続",
			"で\tデ\tで\t助詞-接続助詞\t\t",
			"いる\tイル\tいる\t動詞-自立\t一段\t基本形",
			"EOS",
			"二\tニ\t二\t名詞-数\t\t",
			"人\tニン\t人\t名詞-接尾-助数詞\t\t",
			"は\tハ\tは\t助詞-係助詞\t\t",
			"毎年\tマイトシ\t毎年\t名詞-副詞可能\t\t",
			"夏\tナツ\t夏\t名詞-一般\t\t",
			"に\tニ\tに\t助詞-格助詞-一般\t\t",
			"海\tウミ\t海\t名詞-一般\t\t",
			"へ\tヘ\tへ\t助詞-格助詞-一般\t\t",
			"行く\tイク\t行く\t動詞-自立\t五段・カ行促音便\t基本形",
			"EOS",
		};
		string dir = TestSupport.TempDir();
		string input = Path.Combine(dir, "chasen_output.tmp"), csv = Path.Combine(dir, "out.csv");
		// The input must be written as Shift_JIS because the result is read back with
		// MyLib.IO.ShiftJIS and compared as text.
		File.WriteAllLines(input, chasenOutput, MyLib.IO.ShiftJIS);

		ChasenAnalyizeSetting setting = new ChasenAnalyizeSetting();
		// Only tags starting with 名詞, plus exactly 動詞-自立, are kept, so particles and the 助動詞 だ
		// disappear from the output.
		setting.SetUseHinsiList(new List<string> { "名詞", "動詞-自立" });
		// With postfix and numeral joining on, 3+年間 becomes 3年間 and 経済+学 becomes 経済学; 二+人 comes
		// out as 2人, so the kanji numeral is written as a digit.
		setting.ConectPostfix = true;
		setting.ConectNumeral = true;
		ChasenLib.Analyze2(input, csv, setting);

		// Each EOS closes one line ending in CRLF, and every line begins with a comma, so its
		// first field is empty.
		Assert.Equal(",太郎,東京,大学,3年間,経済学,学ん\r\n,花子,京都,住ん,いる\r\n,2人,毎年,夏,海,行く\r\n",
			File.ReadAllText(csv, MyLib.IO.ShiftJIS));
		Directory.Delete(dir, true);
	}

	[Fact]
	public void JoinRulesFollowTheirSettings()
	{
		// A fresh setting has postfix, numeral and particle joining off.
		ChasenAnalyizeSetting s = new ChasenAnalyizeSetting();
		Assert.False(s.IsConectPostfix("名詞-接尾-助数詞"));
		Assert.False(s.IsConectNumeral("名詞-数", "名詞-数"));
		Assert.False(s.IsConectParticle("助詞-係助詞", "名詞-一般"));
		// アルファベットは設定なしで繋ぐ
		Assert.True(s.IsConectAlphabet("記号-アルファベット", "記号-アルファベット"));
		// Alphabet joining needs no setting, but it needs both tags to be 記号-アルファベット.
		Assert.False(s.IsConectAlphabet("記号-アルファベット", "名詞-一般"));

		s.ConectPostfix = s.ConectNumeral = s.ConectParticle = true;
		Assert.True(s.IsConectPostfix("名詞-接尾-助数詞"));
		Assert.False(s.IsConectPostfix("名詞-一般"));
		Assert.True(s.IsConectNumeral("名詞-数", "名詞-数"));
		Assert.False(s.IsConectNumeral("名詞-数", "名詞-一般"));
		Assert.True(s.IsConectParticle("助詞-係助詞", "名詞-一般"));
		// Particle joining also accepts 助動詞 and 動詞-非自立 as the first tag, but not 動詞-自立.
		Assert.True(s.IsConectParticle("助動詞", "名詞-一般"));
		Assert.True(s.IsConectParticle("動詞-非自立", "動詞-自立"));
		Assert.False(s.IsConectParticle("動詞-自立", "名詞-一般"));
	}

	[Fact]
	public void HinsiListMatchesByPrefixAndSymbolsFollowDelSymbol()
	{
		ChasenAnalyizeSetting s = new ChasenAnalyizeSetting();
		s.SetUseHinsiList(new List<string> { "名詞", "動詞-自立" });
		// Entries match by prefix: 名詞 covers any 名詞-… tag, while 動詞-自立 does not cover 動詞-非自立.
		Assert.True(s.IsChoiceUseHinsiList("名詞-固有名詞-人名-姓"));
		Assert.True(s.IsChoiceUseHinsiList("動詞-自立"));
		Assert.False(s.IsChoiceUseHinsiList("動詞-非自立"));
		Assert.False(s.IsChoiceUseHinsiList("助動詞"));

		// With DelSymbol at its default, 記号-句点 is dropped and 記号-アルファベット kept; turning DelSymbol
		// off keeps the period too.
		Assert.True(s.IsChoice("記号-アルファベット"));
		Assert.False(s.IsChoice("記号-句点"));
		s.DelSymbol = false;
		Assert.True(s.IsChoice("記号-句点"));
	}

	[Fact]
	public void UncheckingAHinsiUnchecksItsParentsWhateverIsSelected()
	{
		ChasenHinsiTree tree = new ChasenHinsiTree();
		tree.SetUseHinsi(new List<string> { "名詞", "名詞-一般", "動詞" });
		// The TreeView is the control's first child. 動詞 is selected first to show that the
		// unchecking depends on no selection.
		System.Windows.Forms.TreeView view = (System.Windows.Forms.TreeView)tree.Controls[0];
		view.SelectedNode = view.Nodes["動詞"];
		view.Nodes["名詞"].Nodes["一般"].Checked = false;
		Assert.Equal(new[] { "動詞" }, tree.GetUseHinsiList());
	}

	[Fact]
	public void SeparateConvertKeepsOneBlankLineForARunOfBlankPieces()
	{
		string dir = TestSupport.TempDir();
		string input = Path.Combine(dir, "in.txt"), output = Path.Combine(dir, "out.txt");
		// Runs of two or three empty pieces between delimiters each collapse into one blank line,
		// and the last line keeps its CRLF.
		File.WriteAllText(input, "一。二。。。三。。。。四\r\n", MyLib.IO.ShiftJIS);
		ChasenLib.SeparateConvert(input, output, "。");
		Assert.Equal("一\r\n二\r\n\r\n三\r\n\r\n四\r\n", File.ReadAllText(output, MyLib.IO.ShiftJIS));
		Directory.Delete(dir, true);
	}
}
