/*
 * Represents one word in a graph: its name, occurrence count, position, black, red and green role
 * flags, and its links to other nodes and to clusters. Each link collection stays null until its
 * first Add call, so BlackLinks, LinkNodeList, LinkWordList and ClusterNodeList can return null.
 * Black links are held twice: in a list that BlackLinkCount, BlackItems and BlackLinkDensity walk,
 * and in a table keyed by the other node that GetBlackLink and the black entropy methods read. Red
 * links are held in a table keyed by cluster. Reset empties the link state and flags but keeps
 * name, count, position, image, linked nodes and pending points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using keygraph.lib;
using MyLib;

namespace keygraph
{
	[System.Serializable]
	public class ItemNode : IComparable<ItemNode>
	{
		private string name;
		private float x;
		private float y;

		/// <summary>
		/// -1 until ClusterId is set; Reset puts it back to -1.
		/// </summary>
		private int clusterid = -1;
		/// <summary>
		/// Filled only by AddBlackLink, which keeps links whose IsBlacklink is true and skips
		/// duplicates.
		/// </summary>
		private List<ItemLink> blacklinks = null;
		private List<ItemLink> redlinks = null;
		private List<ItemNode> clusternodelist = null;

		/// <summary>
		/// Starts at 1 for a new node and grows by one per AddCount call; ItemCount and both
		/// CompareTo overloads order nodes by it.
		/// </summary>
		private int count = 1;

		private KeyGraph.NodeImage.ImageData imageD = null;

		List<ItemNode> linknodes = null;

		private bool blacknode = false;
		private bool rednode = false;
		private bool greennode = false;

		List<string> linkWordList = null;

		/// <summary>
		/// Holds one red link per cluster; AddRedLink keeps the first link given for a cluster and
		/// ignores later ones.
		/// </summary>
		Dictionary<ItemCluster, ItemRedLink> redlinktable = null;
		/// <summary>
		/// Holds one black link per other node, the first one given; read by GetBlackLink and the
		/// black entropy methods, not by BlackLinkCount or BlackItems.
		/// </summary>
		Dictionary<ItemNode, ItemLink> blackLinkTable = null;

		private bool canAddRedLink = true;

		private ItemCluster cluster =  null;

		Dictionary<ItemCluster, float> linkcluster = null;

		/// <summary>
		/// Pending offsets that SetPoint averages, applies to the position and then clears.
		/// </summary>
		List<System.Drawing.PointF> pointList = new List<PointF>();

		public ItemNode()
		{

		}

		public void Reset()
		{
			// Flags go back to false and canAddRedLink to true; lists are cleared in place rather
			// than set to null, so a list passed in through ClusterNodeList is emptied for every
			// holder of it.
			blacknode = false;
			rednode = false;
			greennode = false;

			canAddRedLink = true;
			isRedNodeCandidacy = false;
			if (blacklinks != null)
			{
				blacklinks.Clear();
			}
			if (redlinks != null)
			{
				redlinks.Clear();
			}
			if (clusternodelist != null)
			{
				clusternodelist.Clear();
			}
			if (linkcluster != null)
			{
				linkcluster.Clear();
			}
			if (redlinktable != null)
			{
				redlinktable.Clear();
			}
			if (linkWordList != null)
			{
				linkWordList.Clear();
			}
			if (blackLinkTable != null)
			{
				blackLinkTable.Clear();
			}
			clusterid = -1;
			cluster = null;
		}

		/// <summary>
		/// Only the name is set; count stays 1 and every link collection stays null until first
		/// used.
		/// </summary>
		public ItemNode(string name)
		{
			this.name = name;
		}

		public void AddCount()
		{
			count++;
		}

		public int ItemCount
		{
			get
			{
				// Name, ItemCount, IsBlackNode, IsRedNode, X and Y take lockObject; the other
				// members read and write their fields directly.
				lock (lockObject)
				{

				return count;
				}
			}
		}

		public string Name
		{
			set
			{
				lock (lockObject)
				{

				name = value;
				}
			}
			get
			{
				lock (lockObject)
				{

				return name;
				}
			}
		}

		/// <summary>
		/// 黒色ノードか
		/// </summary>
		public bool IsBlackNode
		{
			set
			{
				lock (lockObject)
				{

				blacknode = value;
				}
			}
			get
			{
				lock (lockObject)
				{

				return blacknode;
				}
			}
		}

		/// <summary>
		/// 赤色ノードか
		/// </summary>
		public bool IsRedNode
		{
			set
			{
				lock (lockObject)
				{
					rednode = value;
				}
			}
			get
			{
				lock (lockObject)
				{
					return rednode;
				}
			}
		}

		public bool IsHiddenRedNode
		{
			get
			{
				// True only when both the black and the red flag are set, for example after
				// IsRedNode is set on a node that is already black.
				if (this.blacknode && this.rednode)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Agentか
		/// </summary>
		public bool IsGreenNode
		{
			set
			{
				greennode = value;
			}
			get
			{
				return greennode;
			}
		}

		public int BlackLinkCount
		{
			get
			{
				if (blacklinks == null)
				{
					return 0;
				}
				else
				{
					int count = 0;
					foreach (ItemLink link in blacklinks)
					{
						// Single links and links whose IsBlacklink is now false are skipped, so
						// three links of which one is single count 2.
						if (!link.IsSingleLink && link.IsBlacklink)
						{    
							count++;
						}
					}
					return count;
				}
			}
		}

		public int RedLinkCount
		{
			get
			{
				if (redlinks == null)
				{
					return 0;
				}
				// Counts the redlinks list, which Reset clears; links added by AddRedLink go to
				// redlinktable and appear in RedLinkCollection instead.
				return redlinks.Count;
			}
		}

		/// <summary>
		/// 強制的に候補可能とするかどうか
		/// </summary>
		public bool IsForceRedNodeCandidacy
		{
			get
			{
				// A black node reports true whatever the stored flag holds; the flag itself
				// changes only through this setter and Reset.
				if (IsBlackNode) { return true; }
				return isRedNodeCandidacy;
			}
			set
			{
				isRedNodeCandidacy = value;
			}
		}

		/// <summary>
		/// ブラックリンクのリスト
		/// </summary>
		public List<ItemLink> BlackLinks
		{
			get
			{
				return blacklinks;
			}
		}

		/// <summary>
		/// クラスタリングされた時のクラスタ番号
		/// </summary>
		public int ClusterId
		{
			get
			{
				return clusterid;
			}
			set
			{
				clusterid = value;
			}
		}

		/// <summary>
		/// クラスタ
		/// </summary>
		public ItemCluster Cluster
		{
			get
			{
				return this.cluster;
			}
			set
			{
				cluster = value;
			}
		}

		/// <summary>
		/// X座標
		/// </summary>
		public float X
		{
			get
			{
				lock (lockObject)
				{

				return x;
				}
			}
			set
			{
				lock (lockObject)
				{

				x = value;
				}
			}
		}

		/// <summary>
		/// Y座標
		/// </summary>
		public float Y
		{
			get
			{
				lock (lockObject)
				{

				return y;
				}
			}
			set
			{
				lock (lockObject)
				{

				y = value;
				}
			}
		}

		public System.Drawing.PointF Point
		{
			get
			{
				return new System.Drawing.PointF(this.x, this.y);
			}
			set
			{
				this.x = value.X;
				this.y = value.Y;
			}
		}

		/// <summary>
		/// クラスターに含まれているノードのリストを返す
		/// </summary>
		public List<ItemNode> ClusterNodeList
		{
			get
			{
				return clusternodelist;
			}
			set
			{
				clusternodelist = value;
			}
		}

		/// <summary>
		/// 黒リンクの先のノード
		/// </summary>
		public List<ItemNode> BlackItems
		{
			get
			{
				// Builds a new list on each call with the same filter as BlackLinkCount, so its
				// Count equals BlackLinkCount; each entry is what link.LinkItem(this) returns.
				List<ItemNode> blackNodeList = new List<ItemNode>();

				if (blacklinks != null)
				{
					foreach (ItemLink link in blacklinks)
					{
						if (!link.IsSingleLink)
						{
							if (link.IsBlacklink)
							{
								blackNodeList.Add(link.LinkItem(this));
							}
						}
					}
				}

				return blackNodeList;
			}
		}

		/// <summary>
		/// リンクしているクラスタのリストを返す
		/// </summary>
		public Dictionary<ItemCluster, float> LinkCluster
		{
			get
			{
				// Creates the dictionary on first read, so LinkClusterCount is nonzero only after
				// entries are added through AddLinkCluster or this property.
				if (this.linkcluster == null)
				{
					this.linkcluster = new Dictionary<ItemCluster, float>();
				}
				return linkcluster;
			}
		}

		public int LinkClusterCount
		{
			get
			{
				if (linkcluster == null)
				{
					return 0;
				}
				else
				{
					return linkcluster.Count;
				}
			}
		}

		/// <summary>
		/// この単語からブラックリンクで繋がるネットワーク密度を計算する
		/// </summary>
		public int BlackLinkDensity(ItemNode skipnode)
		{
			int count = 0;
			foreach (ItemNode node in BlackItems)
			{
				// ItemNode does not override Equals, so this compares references and a null
				// skipnode excludes nothing. Each other neighbour adds 1 plus its own
				// BlackLinkCount: neighbours with 3 and 2 black links, skipping neither, give
				// 1+3+1+2 = 7.
				if (!node.Equals(skipnode))
				{
					count++;
					count += node.BlackLinkCount;
				}
			}
			return count;
		} 

		/// <summary>
		/// ブラックリンクリストに加える
		/// </summary>
		public void AddBlackLink(ItemLink link)
		{
			// Non-black links are dropped without notice; duplicates are found with ItemLink's
			// Equals.
			if (!link.IsBlacklink) { return; }
			if (blacklinks == null)
			{
				blacklinks = new List<ItemLink>();
			}
			if (!blacklinks.Contains(link))
			{
				blacklinks.Add(link);
			}
		}

		/// <summary>
		/// reflink時、新しく赤リンクを追加できるか
		/// </summary>
		public bool CanAddRedLink
		{
			get
			{
				return this.canAddRedLink;
			}
			set
			{
				canAddRedLink = value;
			}
		}

		bool isRedNodeCandidacy = false;

		public bool IsRedNodeCandidacy(float index)
		{
			// Returns true as soon as a second red link has SortKey strictly above index; black
			// nodes always get false, and the stored candidacy flag is not consulted. Example:
			// keys 0.5, 0.2 and 0 give true with index 0.1 and false with index 0.3.
			if (redlinktable == null) return false;
			if (IsBlackNode) { return false; }
			// 指数が０のクラスターへのリンクは数えない
			int count = 0;
			foreach (ItemRedLink link in redlinktable.Values)
			{
				if (link.SortKey > index)
				{
					count++;
					if (count > 1)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// リンクしているノードを追加
		/// </summary>
		/// <param name="node"></param>
		public void AddLinkNode(ItemNode node)
		{
			if (linknodes == null)
			{
				linknodes = new List<ItemNode>();
			}

			// Duplicates are detected by reference, since ItemNode does not override Equals.
			if (!linknodes.Contains(node))
			{
				linknodes.Add(node);
			}
		}


		/// <summary>
		/// リンクしているノードのリスト
		/// </summary>
		public List<ItemNode> LinkNodeList
		{
			get
			{
				return linknodes;
			}
		}

		/// <summary>
		/// リンクしているノードの名前のリスト
		/// </summary>
		public string LinkNodeListToString()
		{
			List<string> list = new List<string>();

			// linknodes is created only by AddLinkNode, so a node without linked nodes gives "".
			if (linknodes != null)
			{
				foreach (ItemNode node in linknodes)
				{
					list.Add(node.Name);
				}
			}

			// Names are sorted and each is followed by a comma, so linked nodes "pear" and "apple"
			// give "apple,pear,".
			list.Sort();

			string str = "";

			foreach (string s in list)
			{
				str = str + s + ",";
			}

			return str;

		}

		/// <summary>
		/// クラスタリンク情報の追加
		/// </summary>
		/// <param name="cluster"></param>
		/// <param name="index"></param>
		public void AddLinkCluster(ItemCluster cluster, float index)
		{
			if (linkcluster == null)
			{
				linkcluster = new Dictionary<ItemCluster, float>();
			}
			
			// The first index recorded for a cluster is kept; later calls for the same cluster are
			// ignored.
			if (!linkcluster.ContainsKey(cluster))
			{
				linkcluster.Add(cluster, index);
			}
		}

		/// <summary>
		/// 赤リンクの追加
		/// </summary>
		/// <param name="cluster"></param>
		/// <param name="redlink"></param>
		public void AddRedLink(ItemCluster cluster, ItemRedLink redlink)
		{
			if (redlinktable == null)
			{
				redlinktable = new Dictionary<ItemCluster, ItemRedLink>();
			}

			if (!redlinktable.ContainsKey(cluster))
			{
				redlinktable.Add(cluster, redlink);
			}
		}

		/// <summary>
		/// クラスター情報をリンクに追加しているかどうか
		/// </summary>
		/// <param name="cluster"></param>
		/// <returns></returns>
		public bool ContainsCluster(ItemCluster cluster)
		{
			// Creates the empty table as a side effect, so after even one lookup RedLinkCollection
			// and the red entropy methods find a table rather than null.
			if (redlinktable == null)
			{
				redlinktable = new Dictionary<ItemCluster, ItemRedLink>();
			}

			return redlinktable.ContainsKey(cluster);
		}

		/// <summary>
		/// 引数で指定されたクラスタへの赤リンクを返す
		/// </summary>
		/// <param name="cluster"></param>
		/// <returns></returns>
		public ItemRedLink GetItemRedLink(ItemCluster cluster)
		{
			// Throws KeyNotFoundException when this cluster has no red link here, and
			// NullReferenceException when no table exists yet; calling ContainsCluster first
			// avoids both.
			return redlinktable[cluster];
		}

		/// <summary>
		/// リンクしている単語を加える
		/// </summary>
		/// <param name="word"></param>
		public void AddLinkWord(string word)
		{
			if (linkWordList == null)
			{
				linkWordList = new List<string>();
			}
			if (!linkWordList.Contains(word))
			{
				linkWordList.Add(word);
			}
		}

		/// <summary>
		/// リンクしている単語のリストを返す
		/// </summary>
		public List<string> LinkWordList
		{
			get
			{
				return linkWordList;
			}
		}

		/// <summary>
		/// ブラックリンクをクリアする
		/// </summary>
		public void BlackLinkClear()
		{
			// Nothing to clear when no black link has ever been added.
			if (blacklinks != null) blacklinks.Clear();
		}

		#region nodelink_new

		/// <summary>
		/// ブラックリンク取り出し
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		public ItemLink GetBlackLink(ItemNode node)
		{
			// Returns null for a node with no recorded black link; the table is created on the
			// first call.
			if (blackLinkTable == null)
			{
				blackLinkTable = new Dictionary<ItemNode, ItemLink>();
			}
			if (blackLinkTable.ContainsKey(node))
			{
				return blackLinkTable[node];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// テーブルに追加していないものを追加する
		/// クラスタリング前：追加されているはず
		/// クラスタリング後：黒から赤になったら、追加されているはず
		/// </summary>
		/// <param name="node"></param>
		/// <param name="link"></param>
		public void AddTableBlackLink(ItemNode node, ItemLink link)
		{
			if (blackLinkTable == null)
			{
				blackLinkTable = new Dictionary<ItemNode, ItemLink>();
			}
			// The first link recorded for a node is kept; a later link for the same node does not
			// replace it.
			if (!blackLinkTable.ContainsKey(node))
			{
				blackLinkTable.Add(node, link);
			}
		}

		#endregion

		#region redlinkdata

		public DataTable CreatePreRedLinkTable()
		{
			DataTable table = new DataTable("PreRedLink");

			DataColumn dc;

			// カラムの作成
			dc = new DataColumn();
			// Filled automatically as 1, 2, 3 in the order rows are added, so it gives each red
			// link's rank in the descending order built below.
			dc.DataType = System.Type.GetType("System.Int32");
			dc.ColumnName = "order";
			dc.ReadOnly = true;
			dc.Unique = true;
			// 主キーが設定されていれば、それを参照。無ければ自動生成！！
			dc.AutoIncrement = true;
			dc.AutoIncrementSeed = 1;
			dc.AutoIncrementStep = 1;

			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "Name1";
			dc.AutoIncrement = false;
			dc.Caption = "Name1";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.String");
			dc.ColumnName = "Cluster";
			dc.AutoIncrement = false;
			dc.Caption = "Cluster";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Match";
			dc.AutoIncrement = false;
			dc.Caption = "Match";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Jaccard";
			dc.AutoIncrement = false;
			dc.Caption = "Jaccard";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Dice";
			dc.AutoIncrement = false;
			dc.Caption = "Dice";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Overlap";
			dc.AutoIncrement = false;
			dc.Caption = "Overlap";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Cosine";
			dc.AutoIncrement = false;
			dc.Caption = "Cosine";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Double");
			dc.ColumnName = "Dependent";
			dc.AutoIncrement = false;
			dc.Caption = "Dependent";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.DataType = System.Type.GetType("System.Boolean");
			dc.ColumnName = "IsRedLink";
			dc.AutoIncrement = false;
			dc.Caption = "黒リンク？";
			dc.ReadOnly = false;
			dc.Unique = false;
			table.Columns.Add(dc);

			// A node with no red link gives an empty table. Rows are in descending sort order of
			// the red links.
			List<ItemRedLink> redlist = redlinktable == null ? new List<ItemRedLink>() : new List<ItemRedLink>(redlinktable.Values);
			redlist.Sort();
			// 降順に変える
			redlist.Reverse();

			foreach (ItemRedLink redlink in redlist)
			{
				DataRow row = table.NewRow();

				row["Name1"] = redlink.Item.Name;
				row["Cluster"] = redlink.Cluster.Name();
				row["Match"]		= MathLib.NumberFormat(redlink.Index(Sort.Type.Match), 4);
				row["Jaccard"]		= MathLib.NumberFormat(redlink.Index(Sort.Type.Jaccard),   4);
				row["Dice"]			= MathLib.NumberFormat(redlink.Index(Sort.Type.Dice),      4);
				row["Overlap"]		= MathLib.NumberFormat(redlink.Index(Sort.Type.Overlap),   4);
				row["Cosine"]		= MathLib.NumberFormat(redlink.Index(Sort.Type.Cosine),      4);
				row["Dependent"]	= MathLib.NumberFormat(redlink.Index(Sort.Type.Dependent), 4);
				row["IsRedLink"] = redlink.IsRedLink;
              
				table.Rows.Add(row);
			}

			return table;
		}
        #endregion

		#region ポイント管理

		/// <summary>
		/// 座標をリストに追加
		/// </summary>
		public void AddPoint(PointF p)
		{
			pointList.Add(p);
		}

		/// <summary>
		/// 座標リストから平均を算出し現在の座標を移動
		/// </summary>
		public void SetPoint()
		{
			float ax = 0;
			float ay = 0;

			// Points act as offsets: they are averaged and added to the current position. Points
			// (2,0) and (4,-2) average to (3,-1), moving a node at (10,10) to (13,9). An empty
			// list leaves the position as it is, and the list is cleared in both cases.
			foreach (PointF p in pointList)
			{
				ax += p.X;
				ay += p.Y;
			}

			if (pointList.Count > 0)
			{
				ax /= pointList.Count;
				ay /= pointList.Count;
				// Goes through X and Y so the update takes lockObject.
				this.X += ax;
				this.Y += ay;
			}

			pointList.Clear();
		}
		#endregion

		public ICollection<ItemRedLink> RedLinkCollection
		{
			get
			{
				if (this.redlinktable == null)
				{
					this.redlinktable = new Dictionary<ItemCluster, ItemRedLink>();
				}
				// Returns the live values view, so later AddRedLink calls show up in it, and
				// adding while it is being enumerated throws.
				return this.redlinktable.Values;
			}
		}

		/// <summary>
		/// イメージデータ
		/// </summary>
		public KeyGraph.NodeImage.ImageData ImageData
		{
			get
			{
				return this.imageD;
			}
			set
			{
				this.imageD = value;
			}
		}

		object lockObject = new object();

		public int CompareTo(object obj)
		{
			// Orders the same way as CompareTo(ItemNode); the cast throws InvalidCastException for
			// a non-ItemNode argument.
			ItemNode node = (ItemNode)obj;
			if (this.ItemCount > node.ItemCount)
			{
				return 1;
			}
			else if (this.ItemCount < node.ItemCount)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// 指数ごとのリンクエントロピー
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public double GetRedLinkEntropy(Sort.Type type)
		{
			double entropy = 0;

			double index;

			if (redlinktable == null)
			{
				return 0;
			}

			foreach (ItemRedLink redLink in redlinktable.Values)
			{
				// Sums index·ln(index) over the raw index values without normalising them, then
				// negates: two links with index 0.5 give ln 2 ≈ 0.693. An index of exactly 0 makes
				// the term 0·(−∞), which is NaN in double arithmetic, so the result is NaN.
				index = redLink.Index(type);
				entropy += index * Math.Log(index);
			}

			return entropy * -1;
		}

		/// <summary>
		/// 指数ごとのリンクエントロピー
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public double GetBlackLinkEntropy(Sort.Type type)
		{
			double entropy = 0;

			// Same sum over blackLinkTable, not the blacklinks list; with no table the result is
			// zero.
			if (this.blackLinkTable != null)
			{
				double index;
				foreach (ItemLink link in blackLinkTable.Values)
				{
					index = link.Index(type);
					entropy += index * Math.Log(index);
				}
			}

			return entropy * -1;
		}


		/// <summary>
		/// 指数ごとのリンクエントロピー
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public double GetRedLinkEntropy2(Sort.Type type)
		{
			double valsum = 0;

			if (redlinktable == null)
			{
				return 0;
			}

			double val;
			foreach (ItemRedLink redLink in redlinktable.Values)
			{
				val = redLink.Index(type);
				valsum += val;
			}

			double entropy = 0;

			// Indices are first divided by their sum so they add up to 1: indices 1 and 3 become
			// 0.25 and 0.75 and give about 0.562. A sum of zero or less skips the loop and gives
			// zero.
			if (valsum > 0)
			{
				foreach (ItemRedLink redLink in redlinktable.Values)
				{
					val = redLink.Index(type) / valsum;
					entropy += val * Math.Log(val);
				}
			}

			return entropy * -1;
		}

		/// <summary>
		/// 指数ごとのリンクエントロピー
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public double GetBlackLinkEntropy2(Sort.Type type)
		{
			double valsum = 0;
			double entropy = 0;

			if (this.blackLinkTable != null)
			{
				double val;
				foreach (ItemLink link in blackLinkTable.Values)
				{
					val = link.Index(type);
					valsum += val;
				}

				// Same normalised form over blackLinkTable; zero when the table is missing or its
				// indices sum to zero or less.
				if (valsum > 0)
				{
					foreach (ItemLink link in blackLinkTable.Values)
					{
						val = link.Index(type) / valsum;
						entropy += val * Math.Log(val);
					}
				}
			}

			return entropy * -1;
		}

		#region IComparable メンバ

		public int CompareTo(ItemNode other)
		{
			// Ascending by occurrence count, so List.Sort puts the rarest node first; a null other
			// throws NullReferenceException.
			return this.ItemCount.CompareTo(other.ItemCount);
		}
		#endregion
	}
}
