/*
 * Runs the KeyGraph analysis on small Shift_JIS CSV baskets. It checks node and link classes, the
 * similarity measures, the cut that keeps ties, spring moves, command-line parsing, red-node
 * proposals, and layout reuse across analyses and in the kamisibai view. Analyze wires one
 * KeyGraphAnalyze in a fixed order: word manager, limits, file name, AnalyzeSetUp, FileLoad,
 * AnalyzeRun. Analysing tests call TestSupport.ResetWordManage first because WordManage is one
 * shared instance and its delete words would otherwise carry between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using keygraph;
using keygraph.kamisibai;
using keygraph.Draw;
using MyLib.Console;
using Xunit;

public class KeyGraphTests
{
	static string WriteCsv(string name, params string[] lines)
	{
		// All files go to one shared kgtests folder and are overwritten by name; this class never
		// deletes them.
		string dir = Path.Combine(Path.GetTempPath(), "kgtests");
		Directory.CreateDirectory(dir);
		string file = Path.Combine(dir, name);
		File.WriteAllLines(file, lines, MyLib.IO.ShiftJIS);
		return file;
	}

	// As MainForm.DataOpen and DataForm.Analyze join it.
	static KeyGraphAnalyze Analyze(string file, int blacknode, int blacklink, int rednode, int cutcount = 1)
	{
		KeyGraphAnalyze kga = new KeyGraphAnalyze();
		kga.SetWordManage(WordManage.GetInstance());
		kga.MaxLinkCount = 5;
		kga.CutCount = cutcount;
		kga.FileName = file;
		// The three counts set how many black nodes, black links and red nodes are kept; both sort
		// types are passed fixed, Jaccard then Match.
		kga.AnalyzeSetUp(blacknode, blacklink, rednode, 0, Sort.Type.Jaccard, Sort.Type.Match);
		kga.FileLoad();
		kga.AnalyzeRun();
		return kga;
	}

	static List<string> Names(IEnumerable<ItemNode> nodes)
	{
		List<string> names = new List<string>();
		foreach (ItemNode node in nodes) names.Add(node.Name);
		// Ordinal sorting makes the assertions independent of the order the analysis stores its
		// nodes.
		names.Sort(string.CompareOrdinal);
		return names;
	}

	static List<string> Links(IEnumerable<ItemLink> links)
	{
		List<string> names = new List<string>();
		foreach (ItemLink link in links)
		{
			// Both ends are sorted first, so a link reads the same whichever node is Item1.
			List<string> pair = Names(new ItemNode[] { link.Item1, link.Item2 });
			names.Add(pair[0] + "-" + pair[1]);
		}
		names.Sort(string.CompareOrdinal);
		return names;
	}

	[Fact]
	public void AnalysisFindsBlackNodesLinksAndTheRedNodeBetweenThem()
	{
		TestSupport.ResetWordManage();
		string file = WriteCsv("analyze.csv",
			"経済,市場", "経済,市場", "経済,市場", "経済,市場", "経済,市場,政策",
			"教育,学校", "教育,学校", "教育,学校", "教育,学校,政策", "政策,今日,今日");
		// 経済-市場 and 教育-学校 each occur four or five times and give the black nodes. 政策 occurs in
		// lines of both clusters, so it becomes the only red node.
		KeyGraphAnalyze kga = Analyze(file, 4, 2, 1);

		Assert.Equal(new[] { "学校", "市場", "教育", "経済" }, Names(kga.Nodes.BlackNodeList).ToArray());
		Assert.Equal(new[] { "政策" }, Names(kga.Nodes.RedNodeListWithoutBlackNode).ToArray());
		Assert.Equal(new[] { "学校-教育", "市場-経済" }, Links(kga.Links.BlackLinkList).ToArray());
		Assert.True(kga.Links.BlackLinkList.TrueForAll(delegate(ItemLink l) { return l.IsSingleLink; }));
		// Red links join 政策 to all four black nodes, while each black link stays inside one
		// cluster.
		Assert.Equal(new[] { "学校-政策", "市場-政策", "政策-教育", "政策-経済" }, Links(kga.Links.RedLinkList).ToArray());
		// 今日 twice in a line counts once; the word counts and the tables follow the data
		Assert.Equal(10, kga.GetBasket());
		// Ten lines give ten baskets, and the six distinct words are 経済, 市場, 政策, 教育, 学校 and 今日.
		Assert.Equal(6, kga.GetTango());
		Assert.Equal(1, kga.Nodes.SearchItemNode("今日").ItemCount);
		Assert.Equal(6, kga.BlackNodeTable().Rows.Count);
		Assert.Contains("政策", kga.AnalyezeText());
		// with a cut count of 5, the black node 教育 (4 times) has no red link candidate; its node window shows an empty table
		kga = Analyze(file, 4, 2, 1, 5);
		Assert.True(kga.Nodes.SearchItemNode("教育").IsBlackNode);
		Assert.Equal(0, kga.Nodes.SearchItemNode("教育").CreatePreRedLinkTable().Rows.Count);
	}

	[Fact]
	public void MeasuresAndTheCutThatKeepsTies()
	{
		// With co-occurrence 2 and counts 4 and 5, the measures are: Jaccard 2/(4+5−2) = 2/7, Dice
		// 2·2/9 = 4/9, Overlap 2/min = 0.5, Cosine 2/√20, Dependent 2/4. The log variants multiply
		// Jaccard and Dependent by ln 3.
		Assert.Equal(2f, Sort.SortKey(2, 4, 5, Sort.Type.Match));
		Assert.Equal(2f / 7f, Sort.SortKey(2, 4, 5, Sort.Type.Jaccard), 5);
		Assert.Equal(4f / 9f, Sort.SortKey(2, 4, 5, Sort.Type.Dice), 5);
		Assert.Equal(0.5f, Sort.SortKey(2, 4, 5, Sort.Type.Overlap), 5);
		Assert.Equal((float)(2 / Math.Sqrt(20)), Sort.SortKey(2, 4, 5, Sort.Type.Cosine), 5);
		Assert.Equal(0.5f, Sort.SortKey(2, 4, 5, Sort.Type.Dependent), 5);
		Assert.Equal((float)(2.0 / 7 * Math.Log(3)), Sort.SortKey(2, 4, 5, Sort.Type.LogJaccard), 5);
		Assert.Equal((float)(0.5 * Math.Log(3)), Sort.SortKey(2, 4, 5, Sort.Type.LogDependent), 5);

		// counts 5, 4, 4, 3 sorted descending: a cut inside the tie of 4s takes neither
		List<ItemNode> list = new List<ItemNode>();
		foreach (int count in new[] { 5, 4, 4, 3 })
		{
			ItemNode node = new ItemNode("n" + list.Count);
			// AddCount runs count−1 times, so each node's count assumes a new ItemNode starts at
			// 1.
			for (int i = 1; i < count; i++) node.AddCount();
			list.Add(node);
		}
		// Asking for 2 falls inside the tie of 4s, so the cut drops back to index 0 (only the 5).
		// Asking for 3 reaches index 2 with both 4s, 0 gives −1, and 9 is clamped to the last
		// index, 3.
		Assert.Equal(0, Sort.SearchOptimizeNumber(2, list));
		Assert.Equal(2, Sort.SearchOptimizeNumber(3, list));
		Assert.Equal(-1, Sort.SearchOptimizeNumber(0, list));
		Assert.Equal(3, Sort.SearchOptimizeNumber(9, list));
	}

	static ItemNode Node(string name, float x, float y)
	{
		ItemNode node = new ItemNode(name);
		node.X = x;
		node.Y = y;
		return node;
	}

	[Fact]
	public void SpringsPullToTheirLengthAndPushOnlyWithinReach()
	{
		ItemNode a = Node("a", 0, 0), b = Node("b", 300, 0);
		// At distance 300 with rest length 100, both nodes move inward by the same amount, so
		// their sum stays 300, but one step does not close the gap to 100.
		Spring.Attractive(a, b, 100);
		Assert.True(a.X > 0 && b.X < 300 && b.X - a.X > 100);
		Assert.Equal(300f, a.X + b.X, 3);

		ItemNode c = Node("c", 0, 0), d = Node("d", 50, 0);
		// Within reach 90, only the first node is pushed away and d stays at 50. At distance 200,
		// beyond reach, e does not move.
		Spring.Reoulsive(c, d, 90);
		Assert.True(c.X < 0);
		Assert.Equal(50f, d.X);
		ItemNode e = Node("e", 0, 0), f = Node("f", 0, 200);
		Spring.Reoulsive(e, f, 90);
		Assert.Equal(0f, e.Y);

		// displacements wait in AddPoint until SetPoint moves the node by their average
		ItemNode g = Node("g", 0, 0), h = Node("h", 200, 0), i = Node("i", -200, 0);
		Spring.AttractiveByPointDiff(g, h, 100, 1f);
		// The pulls from h and i are equal and opposite, so their average in SetPoint leaves g at
		// 0.
		Spring.AttractiveByPointDiff(g, i, 100, 1f);
		Assert.Equal(0f, g.X);
		g.SetPoint();
		Assert.Equal(0f, g.X, 3);
		// h also queued a move toward g, which SetPoint applies.
		h.SetPoint();
		Assert.True(h.X < 200);
	}

	[Fact]
	public void CommandLineOptionsAsProgramSetsThem()
	{
		// -d has no value because the next token is another option; -CloseAll is a flag.
		GetOpt opt = new GetOpt(new[] { "-f", "data.csv", "-p", "2-30-10", "-d", "-CloseAll" });
		opt.SetOpts("f=?", "p=?", "h", "help", "hide", "d=?", "CloseAll");
		opt.Parse();
		Assert.Equal("data.csv", opt.GetOptionArg("f"));
		Assert.Equal("2-30-10", opt.GetOptionArg("p"));
		Assert.True(opt.IsDefined("d") && !opt.HasArgument("d"));
		Assert.True(opt.IsDefined("CloseAll") && !opt.IsDefined("h"));

		GetOpt bad = new GetOpt(new[] { "-h", "-x" });
		bad.SetOpts("f=?", "p=?", "h", "help", "hide", "d=?", "CloseAll");
		// The unknown -x makes Parse throw ArgumentException, yet -h, read before it, stays
		// recorded.
		Assert.Throws<ArgumentException>(delegate { bad.Parse(); });
		Assert.True(bad.IsDefined("h"));
	}

	[Fact]
	public void SameStructuredRedNodesAreListedAndTheProposalJoinsTheTwoClusters()
	{
		TestSupport.ResetWordManage();
		// two triangles of black nodes; 橋 and 霧 both link to each, and 政策-先生 joins them
		KeyGraphAnalyze kga = Analyze(WriteCsv("propose.csv",
			"経済,市場,政策", "経済,市場,政策", "経済,市場,政策", "経済,市場,政策", "教育,学校,先生", "教育,学校,先生", "教育,学校,先生", "教育,学校,先生",
			"経済,橋,教育", "政策,橋,先生", "経済,霧,教育", "政策,霧,先生", "政策,先生"), 6, 6, 2);
		// the last group of red nodes with the same links is written too
		Assert.Matches("Red Node List --------------- \r\n(霧,橋|橋,霧)\r\n$", kga.AnalyezeText());

		// as the red node palette asks the graph: each cluster's node that links to the other cluster
		MixKeyGraphControl2 graph = new MixKeyGraphControl2();
		graph.ProposeRedNode(kga.Nodes.SearchItemNode("橋"));
		// proposeRedLinkList is private and read by reflection, so renaming the field breaks this
		// test.
		List<ItemLink> proposed = (List<ItemLink>)typeof(MixKeyGraphControl2).GetField("proposeRedLinkList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
		Assert.Equal(new[] { "教育-橋", "橋-経済" }, Links(proposed).ToArray());
	}

	[Fact]
	public void NoRedLinkJoinsTwoBlackNodesWhereARedNodeJoinsTheClusters()
	{
		TestSupport.ResetWordManage();
		// There are two triangles of black nodes. 橋 and 霧 each touch both clusters, while 雨 and 風
		// each sit beside one black node only.
		KeyGraphAnalyze kga = Analyze(WriteCsv("redlink.csv",
			"犬,猫,鳥", "犬,猫", "犬,鳥", "猫,鳥", "犬,猫,鳥", "海,山,川", "海,山", "海,川", "山,川", "海,山,川",
			"橋,犬,海", "橋,猫,山", "雨,犬", "風,海", "霧,鳥", "霧,川"), 6, 6, 1);
		// 雨 and 風 reach only one cluster, so they are not red nodes.
		Assert.Equal(new[] { "橋", "霧" }, Names(kga.Nodes.RedNodeListWithoutBlackNode).ToArray());
		// 8 red links, each from 橋 or 霧; none joins two black nodes
		Assert.Equal(new[] { "山-橋", "山-霧", "川-橋", "川-霧", "橋-猫", "橋-鳥", "猫-霧", "霧-鳥" }, Links(kga.Links.RedLinkList).ToArray());
	}

	[Fact]
	public void SharedWordsKeepTheirEarlierPlaceAndAResizeKeepsTheKamisibaiLayout()
	{
		TestSupport.ResetWordManage();
		string file = WriteCsv("again.csv", "経済,市場", "経済,市場", "経済,市場,政策", "教育,学校", "教育,学校,政策", "政策,今日");
		KeyGraphAnalyze pre = Analyze(file, 4, 2, 1);
		int i = 0;
		// The earlier analysis's nodes get a staircase of distinct points so each can be
		// recognised after the second analysis.
		foreach (ItemNode node in pre.Nodes.BlackRedNodeList)
		{
			node.X = 100 + 60 * i;
			node.Y = 80 + 40 * i++;
		}
		KeyGraphAnalyze kga = Analyze(file, 4, 2, 1);

		// as DataForm.Analyze joins a new analysis to the graph of an MDI child window; the worker runs these springs
		Form mdi = new Form();
		mdi.IsMdiContainer = true;
		Form child = new Form();
		child.MdiParent = mdi;
		child.ClientSize = new Size(600, 400);
		MixKeyGraphControl2 graph = new MixKeyGraphControl2();
		graph.Dock = DockStyle.Fill;
		child.Controls.Add(graph);
		// After SetKeyGraph and 20 damped spring rounds, each black node of the new analysis still
		// sits at the point its namesake had before.
		graph.SetKeyGraph(pre, kga);
		graph.SpringCalculateRepeatWithGensui(20, 1.5f);
		foreach (ItemNode node in kga.Nodes.BlackNodeList)
		{
			Assert.Equal(pre.Nodes.SearchItemNode(node.Name).Point, node.Point);
		}

		// 紙芝居 turns ReLayout off and places the nodes; a later resize leaves them there
		graph.ReLayout = false;
		kga.Nodes.BlackNodeList[0].Point = new PointF(300, 200);
		// Resizing the docked child triggers layout, and with ReLayout off the hand-set point
		// stays.
		child.ClientSize = new Size(500, 350);
		Assert.Equal(new PointF(300, 200), kga.Nodes.BlackNodeList[0].Point);
	}

	[Fact]
	public void KamisibaiPutsSharedWordsAtOnePlaceInsideTheBorder()
	{
		TestSupport.ResetWordManage();
		KeyGraphAnalyze kga1 = Analyze(WriteCsv("k1.csv", "経済,市場", "経済,市場", "経済,市場,政策", "教育,学校", "教育,学校,政策"), 4, 2, 1);
		KeyGraphAnalyze kga2 = Analyze(WriteCsv("k2.csv", "経済,政策", "経済,政策", "経済,政策,環境", "森林,環境", "森林,環境,市場"), 4, 2, 1);
		KamisibaNodes nodes = new KamisibaNodes();
		nodes.AddKGA(kga1);
		nodes.AddKGA(kga2);
		// Nodes are placed in a 400 by 300 area once both analyses are added.
		nodes.SetSize(400, 300);
		nodes.CalculateStart();

		// 経済 and 政策 occur in both data sets and get identical coordinates in both analyses.
		foreach (string word in new[] { "経済", "政策" })
		{
			ItemNode n1 = kga1.Nodes.SearchItemNode(word), n2 = kga2.Nodes.SearchItemNode(word);
			Assert.Equal(n1.X, n2.X);
			Assert.Equal(n1.Y, n2.Y);
		}
		foreach (ItemNode node in kga1.Nodes.BlackRedNodeList)
		{
			// Every node of the first analysis ends at least 30 from each edge of the area.
			Assert.InRange(node.X, 30f, 370f);
			Assert.InRange(node.Y, 30f, 270f);
		}
	}
}
