/*
 * Builds a word co-occurrence graph from comma-separated lines and computes its black and red
 * structure. FileLoad turns each line into a basket of distinct ItemNode words, held in dataList
 * and itemnodes. AnalyzeRun then chooses black nodes, builds black links, finds single links and
 * clusters, scores words against clusters as pre-red links, picks a red-link threshold, adds red
 * links, and writes the black and red link lists into their nodes. The results stay in itemnodes,
 * itemlinks and clusterlist, which the table builders and AnalyezeText read afterwards. FileLoad
 * needs SetWordManage first, AnalyzeRun needs FileLoad, and the link-based readers need
 * AnalyzeRun; an optional BackgroundWorker receives progress during loading and link building.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using MyLib;

namespace keygraph
{
	/// <summary>
	/// 集合
	/// </summary>
	[Serializable]
	public class KeyGraphAnalyze
	{
		// データリスト
		private List<List<ItemNode>> dataList;

		// 単語リスト
		private ItemNodes itemnodes;

		// リンクリスト
		private ItemLinks itemlinks;

		// データ入出力用のデータテーブル
		[NonSerialized] 
		private System.Data.DataSet ds;

		// クラスター
		private List<ItemCluster> clusterlist;

		// ----------------------------------------------
		// 単語の削除、非表示管理クラス
		// ----------------------------------------------
		[NonSerialized]
		private WordManage wordManage;

		// ----------------------------------------------
		// 計算済みかフラグ
		// ----------------------------------------------
		private bool hasAnalyzed;

		// ----------------------------------------------
		// ファイル名
		// ----------------------------------------------
		private string filename;

		// ----------------------------------------------
		// データ名
		// ----------------------------------------------
		private string title;

		// 1ノードの最大リンクリスト数
		private int maxLinkCount = 3;

		// 強制黒ノードリストを使うかどうか
		private bool useForceBlackNode = false;
		/// <summary>
		/// Names read by ItemNodes.ForceChangeBlackNodes only when useForceBlackNode is true; a
		/// null value is never touched while the flag is off.
		/// </summary>
		private string[] forceBlackNodesList = null;

		// リンクマッチを使った黒リンク計算法を使うかどうか
		private bool useLinkMatch = false;

		// 黒ノードの数、リンクの数
		private int blacknodenum = 0;
		/// <summary>
		/// Count passed to ItemLinks.ChangeBlackLinks after the black links are built, and again by
		/// ChangeBlackLink when the count changes without a full rerun.
		/// </summary>
		private int blacklinknum = 0;

		// 強制赤ノードリストを使うかどうか
		private bool useForceRedNode = false;
		/// <summary>
		/// ForceRedNode walks this array directly, so it has to be non-null whenever
		/// useForceRedNode is true; names with no matching node are skipped there.
		/// </summary>
		private string[] forceRedNodesList = null;

		// 赤ノードの数
		private int rednodenum = 0;

		// 丸総数の下限値
		private int cutCount = 0;

		// 最小赤リンク指数
		private float minRedLinkIndex = 0.0f;

		// 尤度
		private int greennodenum = 0;

		// ブラックリンクのソートタイプ
		private Sort.Type blacklinksorttype;

		// レッドリンクのソートタイプ
		private Sort.Type redlinksorttype;

		// 赤ノード候補単語を使うかどうか
		private bool useRedNodeCandidacy = false;

		// 赤ノード候補リスト
		private string[] redNodeCandidacyList = null;

		// フィルターを使うかどうか
		private bool useFilter = false;

		// フイルター単語リスト
		private string[] filterList = null;

		// フィルター単語テーブル
		[NonSerialized] 
		private Dictionary<int, List<string>> filterTable = new Dictionary<int, List<string>>();

		// 除外フィルターテーブル
		[NonSerialized] 
		private Dictionary<int, List<string>> skipFilterTable = new Dictionary<int, List<string>>();

		// ファイルの中身
		private string[] dataLines = null;

		// 進捗状況
		[NonSerialized]
		public keygraph.lib.Progress progress = new keygraph.lib.Progress();

		// バックグラウンドワーカー
		[NonSerialized]
		private System.ComponentModel.BackgroundWorker backgroundWorker;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public KeyGraphAnalyze()
		{
			// dataList stays null until FileLoad, and AnalyzeRun checks exactly that before doing
			// anything; itemnodes is replaced again on every load.
			itemnodes = new ItemNodes();
			// ds is not serialized, so after deserialization it is null; the table builders
			// recreate it in that case.
			ds = new DataSet();
			hasAnalyzed = false;
		}

		// 計算
		public void AnalyzeRun()
		{
			// The flag drops first so that an early return or an exception partway through leaves
			// HasAnalyzed false instead of presenting stale results as current.
			hasAnalyzed = false;

			if (dataList == null)
			{
				// No data loaded yet: report it and stop before any reset, so earlier results are
				// left as they were.
				System.Windows.Forms.MessageBox.Show("データが空");
				return;
			}

			// Allリセットしないと、前回の赤リンク計算の影響が残る。
			itemnodes.AllReset();

			// Forced black nodes are applied after this count-based choice, so
			// ForceChangeBlackNodes works on the result of this step.
			itemnodes.ChangeBlackNodes(blacknodenum);

			// 強制的に黒ノードにするものがあるとき
			if (useForceBlackNode)
			{
				itemnodes.ForceChangeBlackNodes(forceBlackNodesList);
			}

			// 黒リンク計算
			if (useLinkMatch)
			{
				// Both builders replace itemlinks with a new ItemLinks, so every later step in
				// this run works on links built here; the link-match variant scores pairs by
				// shared co-occurring words instead of by per-basket pairs.
				CreateBlackLinkForLinkMatch(blacklinksorttype);
			}
			else
			{
				CreateBlackLink(blacklinksorttype);
			}

			// 黒リンク数を変更（変更がなければなにもしない）
			itemlinks.ChangeBlackLinks(blacklinknum);

			// 単独リンク判定
			SingleLinkSearchForLink();

			// クラスター探索
			SearchCluster();

			// 赤ノード候補
			if (useRedNodeCandidacy)
			{
				// Candidacy flags must be set before CreatePreRedLink, which reads
				// IsForceRedNodeCandidacy to decide which words may be scored against clusters.
				itemnodes.SetRedNodeCandidacy(redNodeCandidacyList);
			}

			// 仮赤リンク計算
			CreatePreRedLink(redlinksorttype);

			// 赤ノード探索
			SearchRedNode(rednodenum);

			//赤ノード探索のi-thに基づく再設定
			itemnodes.SearchRedNode();

			// 赤リンク追加
			CreateRedLink();

			// 計算結果に含まれなくても赤ノードにしたいとき
			if (useForceRedNode)
			{
				// Runs after SearchRedNode and CreateRedLink because it compares against the
				// minRedLinkIndex set by SearchRedNode and adds its links to the same itemlinks.
				ForceRedNode();
			}

			// リンクを取得して追加
			AddLinkNodes();

			// Reached only when every step above returned normally.
			hasAnalyzed = true;

		}

		/// <summary>
		/// 各種パラメータ設定
		/// </summary>
		/// <param name="blacknodenum"></param>
		/// <param name="blacklinknum"></param>
		/// <param name="rednodenum"></param>
		/// <param name="greennodenum"></param>
		/// <param name="blacklinksorttype"></param>
		/// <param name="redlinksorttype"></param>
		public void AnalyzeSetUp(int blacknodenum, int blacklinknum, int rednodenum, int greennodenum, Sort.Type blacklinksorttype, Sort.Type redlinksorttype)
		{
			// Only stores the values; nothing is recomputed until the next AnalyzeRun reads them.
			this.blacknodenum = blacknodenum;
			this.blacklinknum = blacklinknum;
			this.rednodenum = rednodenum;
			this.greennodenum = greennodenum;
			this.blacklinksorttype = blacklinksorttype;
			this.redlinksorttype = redlinksorttype;
		}
	
		/// <summary>
		/// ブラックリンクの変更
		/// </summary>
		/// <param name="num"></param>
		/// <param name="type"></param>
		public void ChangeBlackLink(int num, Sort.Type type)
		{
			// Needs itemlinks from a previous AnalyzeRun. Each link's sort type is rewritten only
			// when the type really changes, then the count is reapplied; clusters and red links
			// stay as the last run computed them.
			if (blacklinksorttype != type)
			{
				blacklinksorttype = type;
				foreach (ItemLink link in itemlinks.BlackLinkListFull)
				{
					link.SortType = type;
				}
			}
			blacklinknum = num;
			itemlinks.ChangeBlackLinks(blacklinknum);
		}

		public int MaxLinkCount
		{
			get
			{
				return maxLinkCount;
			}
			set
			{
				// Values of 1 or less are ignored, so setting 1 keeps the previous value (3 by
				// default).
				if (value > 1)
					maxLinkCount = value;
			}
		}

		public bool UseForceBlackNode
		{
			get{ return useForceBlackNode; }
			set{ useForceBlackNode = value;}
		}

		public bool UseFilter
		{
			get{ return useFilter; }
			set{ useFilter = value;}
		}

		public string[] FilterList
		{
			get{ return filterList; }
			set{ filterList = value;}
		}

		public bool UseRedNodeCandidacy
		{
			get{ return useRedNodeCandidacy; }
			set{ useRedNodeCandidacy = value;}
		}

		public string[] RedNodeCandidacyList
		{
			get{ return redNodeCandidacyList; }
			set{ redNodeCandidacyList = value;}
		}

		public bool UseLinkMatch
		{
			get{ return useLinkMatch; }
			set{ useLinkMatch = value;}
		}

		public string[] ForceBlackNodes
		{
			get{ return forceBlackNodesList;}
			set{ forceBlackNodesList = value;}
		}

		public bool UseForceRedNode
		{
			get{ return useForceRedNode; }
			set{ useForceRedNode = value; }
		}
		public string[] ForceRedNodes
		{
			get{ return forceRedNodesList;}
			set{ forceRedNodesList = value; }
		}

		/// <summary>
		/// Exposes the baskets as a non-generic collection; null until FileLoad runs.
		/// </summary>
		public System.Collections.ICollection DataList
		{
			get{ return this.dataList; }
		}

		/// <summary>
		/// When lines are set, FileLoad parses them instead of opening filename; passing null makes
		/// the next load read the file again.
		/// </summary>
		public void SetDataLines(string[] lines)
		{
			this.dataLines = lines;
		}

		/// <summary>
		/// 赤ノード探索
		/// </summary>
		/// <param name="rednodenum"></param>
		private void SearchRedNode(int rednodenum)
		{
			// Candidate thresholds come from the pre-red link values; the loop walks them in the
			// order ItemLinks returns them and counts how many red nodes each would give.
			List<float> valuelist = itemlinks.GetRedLinkValueList(false);
			List<float> numlist = new List<float>();

			// 黒リンクをかけていき、与えられたノード数よりも上になったら止める
			bool exist = false;
			// i is declared outside the loop so that after a break it still points at the first
			// value whose red node count went over rednodenum.
			int i;
			for (i=0; i < valuelist.Count;i++)
			{
				int redNodeCount = itemnodes.CountRedNode(valuelist[i]);
				numlist.Add(redNodeCount);
				if (redNodeCount > rednodenum)
				{
					exist = true;
					break;
				}
			}

			// With an empty value list no branch below assigns, and the threshold stays 0.
			float bestvalue = 0.0f;
			// 尤度の値で一番良い値を返す。
			// 与えられたノード数を超えない一個前を戻す
			if (!exist)
			{
				// No value gave more than rednodenum red nodes, so the last value in the list is
				// used.
				if (valuelist.Count > 0)
					bestvalue = valuelist[valuelist.Count-1];
			}
			else
			{
				// The very first value already overshoots, and there is no earlier value to fall
				// back to.
				if (numlist.Count == 1)
				{
					bestvalue = valuelist[0];
				}
				else
				{
					// At the break, numlist[Count-1] belongs to valuelist[i] and numlist[Count-2]
					// to valuelist[i-1]; the value whose count is closer to rednodenum wins, and a
					// tie goes to valuelist[i]. With rednodenum 5 and counts 2, 4, 7 the distances
					// are 2 and 1, so valuelist[i-1] (count 4) is chosen; with counts 2, 4, 6 both
					// distances are 1 and valuelist[i] is chosen.
					if (Math.Abs((int)numlist[numlist.Count - 1] - rednodenum)
						> Math.Abs((int)numlist[numlist.Count - 2] - rednodenum))
					{
						bestvalue =valuelist[i-1];
					}
					else
					{
						bestvalue = valuelist[i];
					}
				}
			}

			// The chosen value is kept because ForceRedNode later uses it as its threshold for
			// accepting extra red links.
			this.minRedLinkIndex = bestvalue;
			itemlinks.ChangeRedLinks(bestvalue, this.maxLinkCount);
		}

		/// <summary>
		/// 黒リンク計算
		/// </summary>
		/// <param name="blacklinksorttype"></param>
		private void CreateBlackLink(Sort.Type blacklinksorttype)
		{
			// A new ItemLinks replaces the previous run's links, and AllCount receives the basket
			// count.
			itemlinks = new ItemLinks();
			itemlinks.AllCount = this.dataList.Count;
			itemlinks.BlackLinkSortType = blacklinksorttype;

			int tmpCount = 0;
			// Progress is reported every dataList.Count / 20 baskets, about every 5 percent: with
			// 1000 baskets reviewCount is 50 and reports go out at 50 (5%), 100 (10%) and so on.
			// Below 20 baskets reviewCount is 0, and the guard below skips reporting, which also
			// avoids a modulo by zero.
			int reviewCount = dataList.Count/20;
			foreach (List<ItemNode> lstNodes in dataList)
			{
				// m stops one short of the end because the last node has no later partner, and
				// non-black nodes are skipped on both sides.
				for (int m = 0; m < lstNodes.Count-1; m++)
				{
					ItemNode n1 = lstNodes[m];
					// 強制黒ノードリストにあるかどうか
					if (!n1.IsBlackNode)
						continue;

					// k starts at m + 1, so each unordered pair in a basket is passed once; a pair
					// that shares three baskets is passed to AddBlackLink three times.
					for (int k = m + 1; k < lstNodes.Count; k++)
					{
						ItemNode n2 = lstNodes[k];
						// 強制黒ノードリストにあるかどうか
						if (!n2.IsBlackNode)
							continue;

						itemlinks.AddBlackLink(n1, n2);
					}
				}

				tmpCount++;
				if (backgroundWorker != null)
				{
					if (reviewCount > 0)
					{
						if ((tmpCount % reviewCount) == 0)
							backgroundWorker.ReportProgress(tmpCount * 100 / dataList.Count, "黒リンク計算中");
					}
				}
			}
		}

		/// <summary>
		/// リンクマッチを使った黒リンク計算
		/// </summary>
		/// <param name="blacklinksorttype"></param>
		private void CreateBlackLinkForLinkMatch(Sort.Type blacklinksorttype)
		{
			itemlinks = new ItemLinks();
			itemlinks.AllCount = this.dataList.Count;
			itemlinks.BlackLinkSortType = blacklinksorttype;

			int tmpCount = 0;

			int reviewCount = dataList.Count / 20;

			foreach (List<ItemNode> lstNodes in dataList)
			{
				// For every black node in the basket, every name in the same basket, its own
				// included, is appended to its LinkWordList.
				for (int m = 0; m < lstNodes.Count; m++)
				{
					ItemNode n1 = lstNodes[m];
					if (!n1.IsBlackNode)
						continue;

					// ブラックノードのリンクを作成
					// 各バスケットには、黒以外のノードは格納されていないので、すべて黒ノード同士
					for (int k = 0; k < lstNodes.Count; k++)
					{
						ItemNode n2 = lstNodes[k];
						// 共起関係にあるノードをリストとして格納
						n1.AddLinkWord(n2.Name);
					}
				}

				tmpCount++;
				if (backgroundWorker != null)
				{
					if (reviewCount > 0 && (tmpCount % reviewCount) == 0)
						backgroundWorker.ReportProgress(tmpCount * 100 / dataList.Count, "黒リンク計算中");
				}
			}

			// リンクマッチ計算
			for (int m = 0; m < itemnodes.BlackNodeList.Count-1; m++)
			{
				// Each unordered pair of black nodes is compared once: m stops one before the end
				// and k starts at m + 1.
				ItemNode n1 = itemnodes.BlackNodeList[m];

				for (int k = m + 1; k < itemnodes.BlackNodeList.Count; k++)
				{
					ItemNode n2 = itemnodes.BlackNodeList[k];

					// マッチ数を計算
					int matchCount = ArrayListLib.MatchCount<string>(n1.LinkWordList, n2.LinkWordList);

					// The number of shared entries between the two LinkWordLists, as counted by
					// ArrayListLib.MatchCount, is handed to the link; the pair is passed even when
					// that count is zero.
					itemlinks.CreateBlackLink(n1, n2, matchCount);
				}
			}
		}
	
		/// <summary>
		/// ブラックノードの単独リンク探索（ノードからリンクへの伝播なし：現在使われていない）
		/// </summary>
		private void SingleLinkSearchForNode()
		{
			// Repeats full passes until one pass changes nothing. A black node with exactly one
			// black link marks that link single; since flags are only ever set to true, a second
			// pass finds nothing new and the loop ends.
			bool isSomeEvent = true;
			while (isSomeEvent)
			{
				isSomeEvent = false;
				foreach (ItemNode node in Nodes.BlackNodeList)
				{
					if (node.BlackLinkCount == 1)
					{
						ItemLink link = node.BlackLinks[0];
						if (link.IsSingleLink == false)
						{
							link.IsSingleLink = true;
							isSomeEvent = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// ブラックリンクの単独リンク探索（ノードからリンクへの伝播あり）
		/// </summary>
		private void SingleLinkSearchForLink()
		{
			// For each black link not already marked, a depth-first search over BlackItems starts
			// at one endpoint and looks for the other; the link stays single only if the search
			// never pops the other endpoint.
			foreach (ItemLink link in Links.BlackLinkList)
			{
				if (link.IsSingleLink == false)
				{
					// The capacity is only a size hint; the stack grows as needed.
					Stack<ItemNode> processingItems = new Stack<ItemNode>(Links.BlackLinkList.Count);
					List<ItemNode> passItems = new List<ItemNode>();

					ItemNode target;
					ItemNode checkItem;

					// どちらからのリスト探索が速いかチェック
					if (link.Item1.BlackLinkDensity(link.Item2) < link.Item2.BlackLinkDensity(link.Item1))
					{
						// The search starts from the endpoint whose BlackLinkDensity toward the
						// other is smaller, and the other endpoint becomes the node to look for.
						target = link.Item1;
						checkItem = link.Item2;
					}
					else
					{
						target = link.Item2;
						checkItem = link.Item1;
					}

					int find = 0;
					processingItems.Push(target);
					// The link is presumed single and is cleared only when the search reaches
					// checkItem.
					link.IsSingleLink = true;
					while (processingItems.Count > 0)
					{
						target = processingItems.Pop();
						// ターゲットがcheckItemだったとき
						if (target.Equals(checkItem))
						{
							// find is 1 after the first hit, so the first time checkItem is popped
							// the flag is cleared and the search stops.
							find++;
							if (find > 0)
							{
								link.IsSingleLink = false;
								break;
							}
							continue;
						}

						// passItems holds visited nodes, and the stack check keeps a node from
						// being pushed twice; both are linear scans, so each check costs time in
						// proportion to their size.
						passItems.Add(target);
						foreach (ItemNode node in target.BlackItems)
						{
							if (!passItems.Contains(node) && !processingItems.Contains(node))
							{
								processingItems.Push(node);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// クラスター探索
		/// </summary>
		private void SearchCluster()
		{
			// passNodeList collects every node placed in any cluster, so a black node already
			// reached from an earlier start is not used as a new start.
			List<ItemNode> passNodeList = new List<ItemNode>();
			// クラスターリスト
			this.clusterlist = new List<ItemCluster>();

			/* スタックを使った深さ優先探索 */
			Stack<ItemNode> processingNodes = new Stack<ItemNode>(itemnodes.BlackNodeList.Count);

			// Each unvisited black node starts a depth-first search over BlackItems, and
			// everything reached forms one connected cluster.
			foreach (ItemNode node1 in itemnodes.BlackNodeList)
			{
				ItemNode node = node1;
				// かならず黒ノードに開始点にする
				if (passNodeList.Contains(node))
					continue;

				List<ItemNode> clusterNodeList = new List<ItemNode>();

				processingNodes.Push(node);
				while (processingNodes.Count > 0)
				{
					node = processingNodes.Pop();
					// A node is added to the cluster when popped, and a neighbour is pushed only
					// if it is neither in this cluster nor on the stack, so no node lands in the
					// list twice.
					clusterNodeList.Add(node);
					passNodeList.Add(node);
					foreach (ItemNode linkNode in node.BlackItems)
					{
						if (!clusterNodeList.Contains(linkNode) && !processingNodes.Contains(linkNode))
						{
							processingNodes.Push(linkNode);
						}
					}
				}

				// AlterNode is called on each cluster built by a search before it is stored; the
				// one-node clusters made below are stored without it.
				ItemCluster cluster = new ItemCluster(clusterNodeList);
				cluster.AlterNode();
				clusterlist.Add(cluster);
			}

			// Any black node missing from passNodeList gets a cluster of its own.
			foreach(ItemNode node in itemnodes.BlackNodeList)
			{
				if (!passNodeList.Contains(node))
				{
					ItemCluster cluster = new ItemCluster(node);
					clusterlist.Add(cluster);
				}
			}
		}
	
		/// <summary>
		/// 仮赤リンク計算
		/// </summary>
		/// <param name="redlinksorttype"></param>
		private void CreatePreRedLink(Sort.Type redlinksorttype)
		{
			// 仮赤リンク計算
			itemlinks.RedLinkSortType = redlinksorttype;
			// Reused for each basket, it holds the distinct clusters touched by that basket's
			// words.
			List<ItemCluster> preMergeClusterList = new List<ItemCluster>();

			int tmpCount = 0;
			int reviewCount = dataList.Count / 20;

			foreach (List<ItemNode> lstNodes in dataList)
			{
				// バスケットごとにクラスターがどのノードを含んでいるのか調査
				preMergeClusterList.Clear();
				// Nodes without a cluster are skipped. Each cluster is recorded and counted once
				// per basket however many of its nodes the basket holds, so AddCount tallies
				// baskets, not words.
				for (int i = 0; i < lstNodes.Count; i++)
				{
					ItemNode node = lstNodes[i];
					if (node.Cluster != null)
					{
						if (!preMergeClusterList.Contains(node.Cluster))
						{
							preMergeClusterList.Add(node.Cluster);
							// （最終的にそのクラスターに含まれるノードを求める）
							node.Cluster.AddCount();
						}
					}
				}

				// Every word of the basket, the cluster's own members included, is paired with
				// each cluster the basket touches. For basket {a, b, x} with a and b in cluster C,
				// AddPreRedLink receives (a, C), (b, C) and (x, C) once each.
				foreach (ItemCluster cluster in preMergeClusterList)
				{
					// クラスターに含まれるノードをクラスターに追加
					for (int i = 0; i < lstNodes.Count; i++)
					{
						ItemNode node = lstNodes[i];
						// cutCount is the minimum ItemCount a word needs; the default 0 admits
						// every word whose count is at least 0.
						if (node.ItemCount >= cutCount)
						{
							// With candidacy on, only words flagged as candidates are scored; with
							// it off, every word passing cutCount is.
							if (useRedNodeCandidacy)
							{
								if (node.IsForceRedNodeCandidacy)
									itemlinks.AddPreRedLink(node, cluster);
							}
							else
							{
								itemlinks.AddPreRedLink(node, cluster);
							}
						}
					}

				}

				tmpCount++;
				if (backgroundWorker != null)
				{
					if (reviewCount > 0)
					{
						if ((tmpCount % reviewCount) == 0)
							backgroundWorker.ReportProgress(tmpCount * 100 / dataList.Count, "赤リンク計算中");
					}
				}
			}
		}
		
		/// <summary>
		/// 赤リンク追加
		/// </summary>
		private void CreateRedLink()
		{
			// Hidden red nodes are set aside and handled last, so their check against existing
			// cluster links sees the links added by visible red nodes and by single black links.
			List<ItemNode> hiddenRedNodes = new List<ItemNode>();
			foreach (ItemNode node in Nodes.RedNodeList)
			{
				if (node.IsHiddenRedNode)
				{
					hiddenRedNodes.Add(node);
				}
				else
				{
					// Clusters that already contain the node are skipped; for the rest, the node
					// gets a red link to each node that SearchLinkNode2 returns for the cluster.
					foreach (ItemCluster cluster in node.LinkCluster.Keys)
					{
						if (cluster.NodeList.Contains(node))
							continue;
						
						foreach (ItemNode linkNode in cluster.SearchLinkNode2(cluster))
						{
							// リンクリストに格納
							itemlinks.AddRedLink(node, linkNode);
						}

						// （クラスター間をつなげる）
						foreach (ItemCluster linkCluster in node.LinkCluster.Keys)
						{
							// Every other cluster in node.LinkCluster is registered with this one,
							// so for clusters A and B, neither containing the node, both
							// AddLinkCluster(A, B) and AddLinkCluster(B, A) are called.
							if(!cluster.Equals(linkCluster))
								itemlinks.AddLinkCluster(cluster, linkCluster);
						}
					}
				}
			}

			// 単独リンクの場合リンクを張る
			foreach (ItemLink blackLink in itemlinks.BlackLinkList)
			{
				// A single black link connects the clusters of its two endpoints.
				if (blackLink.IsSingleLink)
				{
					itemlinks.AddLinkCluster(blackLink.Item1.Cluster, blackLink.Item2.Cluster);
				}
			}

			foreach (ItemNode node in hiddenRedNodes)
			{
				foreach (ItemCluster cluster in node.LinkCluster.Keys)
				{
					if (cluster.NodeList.Contains(node))
						continue;

					// A hidden red node adds links only between its own cluster and clusters not
					// yet connected to it; the nodes each cluster returns for the other are linked
					// pairwise.
					if (!itemlinks.ContainsLinkCluster(node.Cluster, cluster))
					{
						// The clusters are recorded as connected only when at least one red link
						// was actually added.
						bool isReged = false;
						foreach (ItemNode n1 in node.Cluster.SearchLinkNode2(cluster))
						{
							foreach (ItemNode n2 in cluster.SearchLinkNode2(node.Cluster))
							{
								itemlinks.AddRedLink(n1, n2);
								isReged = true;
							
							}
						}

						if (isReged)
							itemlinks.AddLinkCluster(node.Cluster, cluster);
					}
				}
			}
		}

		/// <summary>
		/// リンクを取得して追加
		/// </summary>
		private void AddLinkNodes()
		{
			// ノードリストにリンクを登録する
			foreach (ItemLink link in itemlinks.BlackLinkList)
			{
				// Each black and red link is written into the link-node lists of both endpoints,
				// giving an undirected adjacency. AnalyzeRun calls this last so that links added
				// by ForceRedNode are included, and AnalyezeText groups red nodes by this
				// adjacency.
				link.Item1.AddLinkNode(link.Item2);
				link.Item2.AddLinkNode(link.Item1);
			}

			foreach (ItemLink link in itemlinks.RedLinkList)
			{
				link.Item1.AddLinkNode(link.Item2);
				link.Item2.AddLinkNode(link.Item1);
			}
		}
		
		/// <summary>
		/// フィルターテーブルを作成
		/// </summary>
		private void CreateFilterTable()
		{
			// Both tables are rebuilt from filterList on every filtered load, so edits to
			// FilterList take effect on the next FileLoad.
			filterTable = new Dictionary<int, List<string>>();
			skipFilterTable = new Dictionary<int, List<string>>();

			if (filterList != null)
			{
				foreach (string str in filterList)
				{
					// Empty entries are ignored. An entry starting with '-' goes to
					// skipFilterTable without the dash, and any other entry goes to filterTable;
					// both are keyed by word length so CheckFilter compares only same-length
					// entries: {"apple", "-pear"} gives filterTable[5] = {apple} and
					// skipFilterTable[4] = {pear}.
					if (str.Length > 0)
					{
						if (str.Substring(0, 1).Equals("-") == false)
						{
							if (filterTable.ContainsKey(str.Length))
							{
								filterTable[str.Length].Add(str);
							}
							else
							{
								List<string> strList = new List<string>();
								strList.Add(str);
								filterTable.Add(str.Length, strList);
							}
						}
						else
						{
							// The key is the length after the dash is removed, which matches the
							// length of the words it will be compared with.
							if (skipFilterTable.ContainsKey(str.Length-1))
							{
								skipFilterTable[str.Length-1].Add(str.Substring(1));
							}
							else
							{
								List<string> strList = new List<string>();
								strList.Add(str.Substring(1));
								skipFilterTable.Add(str.Length-1, strList);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// フィルターテーブルに照らし合わせる
		/// </summary>
		private bool CheckFilter(string[] data)
		{
			// Exclusion is checked first and wins: any word in skipFilterTable rejects the line
			// even if another of its words is in filterTable.
			if (skipFilterTable.Count > 0)
			{
				foreach (string str in data)
				{
					if (skipFilterTable.ContainsKey(str.Length))
					{
						if (skipFilterTable[str.Length].Contains(str))
							return false;
					}
				}
			}

			// Otherwise one word in filterTable accepts the line. With filterTable {apple} and
			// skip table {pear}, 'apple,kiwi' is kept, while 'pear,apple' and 'kiwi' are dropped.
			if (filterTable.Count > 0)
			{
				foreach (string str in data)
				{
					if (filterTable.ContainsKey(str.Length))
					{
						if (filterTable[str.Length].Contains(str))
							return true;
					}
				}
			}

			// With no inclusion words at all, every line not excluded is kept.
			if (filterTable.Count > 0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 重複を取り除く
		/// </summary>
		private List<ItemNode> repeat_del(string[] data)
		{
			// Turns one line's words into its basket: deleted words are dropped, the rest are
			// sorted and de-duplicated, and each survivor is registered with itemnodes. Needs
			// wordManage from SetWordManage.
			List<string> words = new List<string>();
			List<string> result = new List<string>();
			for (int i=0; i<data.Length; i++)
			{
				if(!wordManage.IsDelWord(data[i]))
				{
					words.Add(data[i]);
				}
			}
			// Sorting puts equal words side by side, so one comparison with the previously kept
			// word removes repeats: {b, a, b} becomes a, b.
			words.Sort();
			string prv = "";
			for(int i=0;i<words.Count;i++)
			{
				if(words[i].CompareTo(prv)!=0)
				{
					result.Add(words[i]);
					prv = words[i];
				}
			}
			// 空データの除去
			if( result.Contains("") == true)
				result.Remove("");

			List<ItemNode> nodeList = new List<ItemNode>();
			for (int i=0; i<result.Count; i++)
			{
				// Each word reaches AddNode once per basket after de-duplication, and the node
				// that SearchItemNode then finds for it is what goes into the basket.
				itemnodes.AddNode(result[i]);
				nodeList.Add(itemnodes.SearchItemNode(result[i]));
			}
			return nodeList;
		}

		/// <summary>
		/// ファイルを指定してファイルを読む、処理
		/// </summary>
		public void FileLoad(string filename)
		{
			// Stores the path first because the parameterless overload reads filename when no data
			// lines are set.
			this.filename = filename;
			FileLoad();
		}

		/// <summary>
		/// ファイルを読む、処理
		/// </summary>
		public void FileLoad()
		{
			// 単語リスト
			itemnodes = new ItemNodes();
			// データリスト
			dataList = new List<List<ItemNode>>();

			// The filter tables are built only when filtering is on; CheckFilter is consulted only
			// under the same flag.
			if (useFilter)
			{
				CreateFilterTable();
			}

			// count drives progress in both branches: a line index for in-memory lines, and the
			// last reported 5-percent step for the file.
			int count = 0;
			// データファイルを読む
			if (dataLines != null)
			{
				foreach(string line in dataLines)
				{
					// Words are comma-separated, and empty fields between commas are dropped, so
					// 'a,,b' yields a and b.
					string[] tmparr = line.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					// Lines rejected by the filter are skipped before their words are registered,
					// so they add no nodes; in this branch they also do not advance count.
					if (useFilter && CheckFilter(tmparr) == false)
					{
						continue;
					}
					List<ItemNode> wordlist = repeat_del(tmparr);
					if (wordlist.Count > 0)	// 空っぽのデータがはいっているかもしれないので、対策
						dataList.Add(wordlist);

					if (backgroundWorker != null)
					{
						// Percent is count * 100 over all lines, taken before count is
						// incremented, so the first line reports 0.
						int percent = count * 100 / dataLines.Length;
						backgroundWorker.ReportProgress(percent, "ファイル読み込み中");
					}

					count++;
				}
			}
			else
			{
				// MyLib.File.FileReadLine supplies the lines and the percent read, and it is
				// closed after the loop.
				MyLib.File.FileReadLine fr = new MyLib.File.FileReadLine(filename);
				while (fr.ExistNextLine())
				{
					string line = fr.ReadLine();
					// Any CRLF left in the line is removed before splitting.
					string[] tmparr = line.Replace("\r\n","").Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					if (useFilter && CheckFilter(tmparr) == false)
					{
						continue;
					}

					List<ItemNode> wordlist = repeat_del(tmparr);
					if (wordlist.Count > 0)	// 空っぽのデータがはいっているかもしれないので、対策
						dataList.Add(wordlist);

					if (backgroundWorker != null)
					{
						// A report goes out only when ReadPercent reaches the next 5-point step:
						// at 12 percent, 12 / 5 = 2 exceeds count 0, so 12 is reported and count
						// becomes 2; the next report waits for 15.
						if (fr.ReadPercent / 5 > count)
						{
							backgroundWorker.ReportProgress(fr.ReadPercent, "ファイル読み込み中");
							count = fr.ReadPercent / 5;
						}
					}
				}
				fr.Close();
			}

			// When a worker is set, a final 100 is reported in both branches.
			if (backgroundWorker != null)
				backgroundWorker.ReportProgress(100, "ファイル読み込み中");
		}

		/// <summary>
		/// 丸総数指定値
		/// </summary>
		public int CutCount
		{
			get
			{
				return this.cutCount;
			}
			set
			{
				// Takes effect at the next AnalyzeRun, when CreatePreRedLink compares each word's
				// ItemCount with it.
				this.cutCount = value;
			}
		}

		/// <summary>
		/// 強制赤ノード
		/// </summary>
		private void ForceRedNode()
		{
			// For each forced name, a node that exists and is not black is made red and linked
			// through its best-scoring red links.
			foreach (string name in forceRedNodesList)
			{
				ItemNode node = itemnodes.SearchItemNode(name);
				if (node != null)
				{
					if (node.IsBlackNode)
						continue;

					// The red flag is set even when the node has no red links; in that case
					// nothing is selected and no links are added.
					node.IsRedNode = true;
					List<ItemRedLink> sortedRedLinks = new List<ItemRedLink>(node.RedLinkCollection);
					List<ItemRedLink> selectedRedLinks = new List<ItemRedLink>();

					if (sortedRedLinks.Count > 0)
					{
						// Sort then Reverse yields the reverse of ItemRedLink's own order, and the
						// loop treats the first entry's SortKey as the best value.
						sortedRedLinks.Sort();
						sortedRedLinks.Reverse();

						// コンパレータ用に使われているので、消さないこと
						float preValue = sortedRedLinks[0].SortKey;
						
						foreach (ItemRedLink rlink1 in sortedRedLinks)
						{
							// A link whose SortKey equals the last accepted one is always taken,
							// so ties are never split.
							if (preValue == rlink1.SortKey)
								selectedRedLinks.Add(rlink1);
							else
							{
								// 通常の赤ノード（リンク）選定手法
								if (rlink1.SortKey >= this.minRedLinkIndex)
								{
									// リンクマッチングで、選択された赤ノード候補だけをつなげる
									if (selectedRedLinks.Count > this.maxLinkCount)
										continue;

									// Above the threshold, a link is added only while at most
									// maxLinkCount are selected, so up to maxLinkCount + 1 can be
									// accepted this way; once that is reached, later links are
									// passed over without ending the loop.
									selectedRedLinks.Add(rlink1);

									preValue = rlink1.SortKey;
								}
								//　必ず２つのリンクが見つかるまで探査
								else if (selectedRedLinks.Count < 2)
								{
									// Below the threshold, links are still taken until two are
									// selected, and then the loop stops. With keys 0.9, 0.9, 0.5,
									// 0.3, threshold 0.4 and maxLinkCount 3: both 0.9 entries tie,
									// 0.5 makes three, and 0.3 meets three selected links and ends
									// the loop.
									selectedRedLinks.Add(rlink1);
									preValue = rlink1.SortKey;
								}
								else
									break;
							}
						}
					}

					// リンクマッチングで、選択された赤ノード候補だけをつなげる
					for (int j = 0; j < selectedRedLinks.Count - 1; j++)
					{
						// Each pair of selected links is joined once: the forced node gets red
						// links to the nodes each cluster returns for the other, and the two
						// clusters are registered as connected.
						for (int k = j + 1; k < selectedRedLinks.Count; k++)
						{
							ItemRedLink rlink1 = selectedRedLinks[j];
							ItemRedLink rlink2 = selectedRedLinks[k];

							List<ItemNode> tmplist = new List<ItemNode>();

							tmplist.AddRange(rlink1.Cluster.SearchLinkNode2(rlink2.Cluster));
							tmplist.AddRange(rlink2.Cluster.SearchLinkNode2(rlink1.Cluster));

							foreach (ItemNode node2 in tmplist)
							{
								itemlinks.AddRedLink(node, node2);
							}

							itemlinks.AddLinkCluster(rlink1.Cluster, rlink2.Cluster);
						}
					}
				}
			}
		}

		/// <summary>
		/// データリストのバスケット数を返す
		/// </summary>
		/// <returns></returns>
		public int GetBasket()
		{
			// Needs a prior FileLoad; lines that ended up with no words are not counted because
			// they never become baskets.
			return dataList.Count;
		}

		/// <summary>
		/// データリストの単語数を返す
		/// </summary>
		/// <returns></returns>
		public int GetTango()
		{
			// Counts the nodes in itemnodes, which FileLoad rebuilds on each load.
			return itemnodes.Count;
		}	

		/// <summary>
		/// 入力データを文字列として返す
		/// </summary>
		/// <returns></returns>
		public string GetInputData()
		{
			System.Text.StringBuilder str = new System.Text.StringBuilder();

			int tmpcount = 0;
			foreach(List<ItemNode> nodes in this.dataList)
			{
				// Each basket becomes its index, a tab, then its words each followed by a space,
				// then a newline; indices start at 0 and follow dataList order, so lines dropped
				// while loading leave no gap.
				str.Append(tmpcount);
				str.Append("\t");
				foreach (ItemNode node in nodes)
				{
					str.Append(node.Name);
					str.Append(" ");
				}
				str.Append("\n");
				tmpcount++;
			}

			return str.ToString();
		}

		// 黒ノードのテーブル作成
		private void CreateBlackNodeTable()
		{
			// テーブルがあるときは、一時消す。
			if (ds != null && ds.Tables.Contains("BlackNode"))
			{
				// The old table is removed so each call rebuilds it from the current nodes; a
				// DataTable obtained earlier is no longer part of ds afterwards.
				ds.Tables.Remove("BlackNode");
			}

			// Data Table
			DataTable table = new DataTable("BlackNode");
			DataColumn column;

			// column for order
			column = new DataColumn();
			// The order column numbers rows from 1 in insertion order and is never set by hand.
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "order";
			column.ReadOnly = true;
			column.Unique = true;
			// AutoIncrement to be true.
			column.AutoIncrement = true;
			column.AutoIncrementSeed = 1;
			column.AutoIncrementStep = 1;

			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for name
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name";
			column.AutoIncrement = false;
			column.Caption = "Name";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Item count
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "ItemCount";
			column.AutoIncrement = false;
			column.Caption = "頻度";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
	
			// column for IsBlackNode
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "IsBlackNode";
			column.AutoIncrement = false;
			column.Caption = "黒ノード？";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
	
			if (ds == null)
			{
				// データセット
				ds = new DataSet();
			}
			ds.Tables.Add(table);

			// Rows follow itemnodes.AllNodes after SortDesc, so the table order matches that sort.
			itemnodes.SortDesc();
			itemnodes.Reset();

			// 単語データ
			foreach (ItemNode node in itemnodes.AllNodes)
			{
				DataRow row = ds.Tables["BlackNode"].NewRow();
				row["Name"] = node.Name;
				row["ItemCount"] = node.ItemCount;
				row["IsBlackNode"] = node.IsBlackNode;
				ds.Tables["BlackNode"].Rows.Add(row);
			}
		}

		// 黒リンクのテーブル作成
		private void CreateBlackLinkTable()
		{
			// テーブルがあるときは、一時消す。
			if (ds != null && ds.Tables.Contains("BlackLink"))
			{
				ds.Tables.Remove("BlackLink");
			}

			// Data Table
			DataTable table = new DataTable("BlackLink");
			DataColumn column;

			// column for order
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "order";
			column.ReadOnly = true;
			column.Unique = true;
			// AutoIncrement to be true.
			column.AutoIncrement = true;
			column.AutoIncrementSeed = 1;
			column.AutoIncrementStep = 1;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for name1
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name1";
			column.AutoIncrement = false;
			column.Caption = "Name1";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for name2
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name2";
			column.AutoIncrement = false;
			column.Caption = "Name2";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for match
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Match";
			column.AutoIncrement = false;
			column.Caption = "Match";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
			
			// column for Jaccard
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Jaccard";
			column.AutoIncrement = false;
			column.Caption = "Jaccard";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Dice
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Dice";
			column.AutoIncrement = false;
			column.Caption = "Dice";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Overlap
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Overlap";
			column.AutoIncrement = false;
			column.Caption = "Overlap";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Cosine
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Cosine";
			column.AutoIncrement = false;
			column.Caption = "Cosine";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Dependent
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Dependent";
			column.AutoIncrement = false;
			column.Caption = "Dependent";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
			
			// column for LogJaccard
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "LogJaccard";
			column.AutoIncrement = false;
			column.Caption = "LogJaccard";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for LogDependent
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "LogDependent";
			column.AutoIncrement = false;
			column.Caption = "LogDependent";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
			
			// column for IsBlackLink
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "IsBlackLink";
			column.AutoIncrement = false;
			column.Caption = "黒リンク？";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
	
			if (ds == null)
			{
				// データセット
				ds = new DataSet();
			}
			ds.Tables.Add(table);


			// With no black link step run yet, a message is shown and the empty table stays in ds.
			if (itemlinks != null)
			{
				itemlinks.SortDesc(itemlinks.BlackLinkList);

				// 単語データ
				foreach (ItemLink link in itemlinks.BlackLinkListFull)
				{
					// Rows come from BlackLinkListFull, and each carries all eight index values
					// formatted by MathLib.NumberFormat with argument 4, whatever sort type is
					// active.
					DataRow row = ds.Tables["BlackLink"].NewRow();
					row["Name1"] = link.Item1.Name;
					row["Name2"] = link.Item2.Name;
					row["Match"] = MathLib.NumberFormat(link.Index(Sort.Type.Match), 4);
					row["Jaccard"] = MathLib.NumberFormat(link.Index(Sort.Type.Jaccard), 4);
					row["Dice"] = MathLib.NumberFormat(link.Index(Sort.Type.Dice), 4);
					row["Overlap"] = MathLib.NumberFormat(link.Index(Sort.Type.Overlap), 4);
					row["Cosine"] = MathLib.NumberFormat(link.Index(Sort.Type.Cosine), 4);
					row["Dependent"] = MathLib.NumberFormat(link.Index(Sort.Type.Dependent), 4);
					row["LogJaccard"] = MathLib.NumberFormat(link.Index(Sort.Type.LogJaccard), 4);
					row["LogDependent"] = MathLib.NumberFormat(link.Index(Sort.Type.LogDependent), 4);
					row["IsBlackLink"] = link.IsBlacklink;
					ds.Tables["BlackLink"].Rows.Add(row);	
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("まだ計算していません");
			}
		}

		/// <summary>
		/// Rebuilds the RedLink table from every node's RedLinkCollection, in the reverse of
		/// ItemRedLink's sort order.
		/// </summary>
		private void CreateRedLinkTable()
		{
			if (ds != null && ds.Tables.Contains("RedLink"))
			{
				ds.Tables.Remove("RedLink");
			}

			// Data Table
			DataTable table = new DataTable("RedLink");
			DataColumn column;

			// column for order
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Int32");
			column.ColumnName = "order";
			column.ReadOnly = true;
			column.Unique = true;
			// AutoIncrement to be true.
			column.AutoIncrement = true;
			column.AutoIncrementSeed = 1;
			column.AutoIncrementStep = 1;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for name1
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Name1";
			column.AutoIncrement = false;
			column.Caption = "Name1";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Cluster
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.String");
			column.ColumnName = "Cluster";
			column.AutoIncrement = false;
			column.Caption = "Cluster";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for match
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Match";
			column.AutoIncrement = false;
			column.Caption = "Match";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
			
			// column for Jaccard
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Jaccard";
			column.AutoIncrement = false;
			column.Caption = "Jaccard";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Dice
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Dice";
			column.AutoIncrement = false;
			column.Caption = "Dice";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Overlap
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Overlap";
			column.AutoIncrement = false;
			column.Caption = "Overlap";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Cosine
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Cosine";
			column.AutoIncrement = false;
			column.Caption = "Cosine";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for Dependent
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Double");
			column.ColumnName = "Dependent";
			column.AutoIncrement = false;
			column.Caption = "Dependent";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
			
			// column for IsRedLink
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "IsRedLink";
			column.AutoIncrement = false;
			column.Caption = "赤リンク？";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			// column for IsBlackNode
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "IsBlackNode";
			column.AutoIncrement = false;
			column.Caption = "黒リンク？";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);
	
			// column for IsRedNode
			column = new DataColumn();
			column.DataType = System.Type.GetType("System.Boolean");
			column.ColumnName = "IsRedNode";
			column.AutoIncrement = false;
			column.Caption = "黒リンク？";
			column.ReadOnly = false;
			column.Unique = false;
			// Add column to the DataColumnCollection.
			table.Columns.Add(column);

			if (ds == null)
			{
				// データセット
				ds = new DataSet();
			}
			ds.Tables.Add(table);

			List<ItemRedLink> list = new List<ItemRedLink>();

			foreach (ItemNode node in Nodes.AllNodes)
			{
				list.AddRange(node.RedLinkCollection);
			}

			list.Sort();
			list.Reverse();
			
			// 単語データ
			foreach (ItemRedLink link in list)
			{
				DataRow row = table.NewRow();
				row["Name1"] = link.Item.Name;
				row["Cluster"] = link.Cluster.Name();
				row["Match"] = MathLib.NumberFormat(link.Index(Sort.Type.Match), 4);
				row["Jaccard"] = MathLib.NumberFormat(link.Index(Sort.Type.Jaccard), 4);
				row["Dice"] = MathLib.NumberFormat(link.Index(Sort.Type.Dice), 4);
				row["Overlap"] = MathLib.NumberFormat(link.Index(Sort.Type.Overlap), 4);
				row["Cosine"] = MathLib.NumberFormat(link.Index(Sort.Type.Cosine), 4);
				row["Dependent"] = MathLib.NumberFormat(link.Index(Sort.Type.Dependent), 4);
				row["IsRedLink"] = link.IsRedLink;
				row["IsBlackNode"] = link.Item.IsBlackNode;
				// A black word is written with IsRedNode false even if its red flag is set.
				if (link.Item.IsBlackNode)
					row["IsRedNode"] = false;
				else
					row["IsRedNode"] = link.Item.IsRedNode;
				table.Rows.Add(row);	
			}
		}

		// 黒ノードのテーブル情報を取得
		public System.Data.DataTable BlackNodeTable()
		{
			// Each call rebuilds the table, so every call costs a full rebuild and returns a new
			// DataTable.
			this.CreateBlackNodeTable();
			return ds.Tables["BlackNode"];
		}

		// 黒リンクのテーブル情報を取得
		public System.Data.DataTable BlackLinkTable()
		{
			this.CreateBlackLinkTable();
			return ds.Tables["BlackLink"];
		}

		// 赤リンクのテーブル情報を取得
		public System.Data.DataTable RedLinkTable()
		{
			this.CreateRedLinkTable();
			return ds.Tables["RedLink"];
		}

		// ノード集合のプロパティ

		public ItemNodes Nodes
		{
			// Returns the live collection, so callers see the state left by the last load or run.
			get
			{
				return itemnodes;
			}
		}

		// リンク集合のプロパティ
		public ItemLinks Links
		{
			get
			{
				// Null until the first AnalyzeRun reaches the black link step.
				return itemlinks;
			}
		}

		// クラスター集合の取得
		public List<ItemCluster> ClusterList
		{
			get
			{
				// Null until SearchCluster runs, and replaced wholesale by each run.
				return this.clusterlist;
			}
		}

		// 計算済みかどうか

		public bool HasAnalyzed
		{
			get
			{
				return hasAnalyzed;
			}
			// Can be set from outside; AnalyzeRun sets it false at the start and true only on
			// completion.
			set
			{
				hasAnalyzed = value;
			}
		}

		// 不要語、非表示語を管理するクラスをセットします
		public void SetWordManage(WordManage wm)
		{
			// Must be called before FileLoad because repeat_del uses wordManage directly; the
			// field is not serialized, so it must be set again after deserialization.
			wordManage = wm;
		}

		public string FileName
		{
			get
			{
				return filename;
			}
			set
			{
				filename = value;
			}
		}

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		
		public void SetBackGroundWorker(System.ComponentModel.BackgroundWorker worker)
		{
			// Optional; with null, every progress report in this class is skipped.
			backgroundWorker = worker;
		}

		/// <summary>
		/// アナライズ内容をテキストで取得する
		/// </summary>
		/// <returns></returns>
		public string AnalyezeText()
		{
			// Builds three sections separated by blank lines: sorted black node names, sorted red
			// names that are not black, and groups of red nodes that share the same link list.
			System.Text.StringBuilder analyze = new System.Text.StringBuilder();
			
			analyze.Append("Black Node List --------------- \r\n");

			List<string> nodeNameList = new List<string>();
			foreach (ItemNode node in itemnodes.BlackNodeList)
			{
				// Nodes in BlackNodeList are filtered again by IsBlackNode, so only those
				// currently flagged are written.
				if (node.IsBlackNode)
				{
					nodeNameList.Add(node.Name);
				}
			}
			nodeNameList.Sort();
			foreach (string name in nodeNameList)
			{
				analyze.Append(name);
				analyze.Append("\r\n");
			}
			analyze.Append("\r\n\r\n");
		
			analyze.Append("Red Node List --------------- \r\n");
			nodeNameList.Clear();
			foreach (ItemNode node in itemnodes.RedNodeList)
			{
				if (node.IsRedNode && !node.IsBlackNode)
				{
					nodeNameList.Add(node.Name);
				}
			}
			nodeNameList.Sort();
			foreach (string name in nodeNameList)
			{
				analyze.Append(name);
				analyze.Append("\r\n");
			}
			analyze.Append("\r\n\r\n");

			// Red nodes with identical link lists are grouped together. Sorting puts equal keys
			// next to each other, and a group is written when a run of two or more equal keys
			// ends, the last run after the loop.
			analyze.Append("The same structural  Red Node List --------------- \r\n");
			{
				ListWithSortKey sortList = new ListWithSortKey();
				foreach (ItemNode node in itemnodes.RedNodeList)
				{
					if (node.IsRedNode && !node.IsBlackNode)
					{
						// The key is the node's link list rendered as text, as filled by
						// AddLinkNodes, so red nodes with the same neighbours share a key.
						sortList.Add(node.LinkNodeListToString(), node.Name);
					}
				}

				sortList.Sort();
				string prv = "";
				bool hit = false;
				// With sorted keys A, A, B, C, C, the A group is written when B arrives, B is
				// never written, and the C group is written after the loop.
				foreach (object key in sortList.Keys)
				{
					string str = (string)key;

					if (str.Equals(prv))
					{
						hit = true;
					}
					else
					{
						if (hit)
						{
							analyze.Append(MyLib.List.ListToString(sortList.Search(prv)));
							analyze.Append("\r\n");
						}
						hit = false;
						prv = str;
					}
				}
				if (hit)
				{
					analyze.Append(MyLib.List.ListToString(sortList.Search(prv)));
					analyze.Append("\r\n");
				}
			}
			return analyze.ToString();
		}
	}
}
