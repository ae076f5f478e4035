/*
 * Collects weighted links between item nodes and promotes the strongest of them to final black and
 * red link sets. Callers feed node pairs through AddBlackLink or CreateBlackLink, and node-cluster
 * pairs through AddPreRedLink. Then ChangeBlackLinks and the ChangeRedLinks overloads rank or
 * filter those candidates by sort order or SortKey, copy the winners into the fix lists and mark
 * them on their nodes. Set the sort types before adding links, because each new link copies the
 * current value. The class is also its own single-pass enumerator over itemlinklist.
 */
using System;
namespace keygraph {
	[Serializable]
	public class ItemLinks : System.Collections.IEnumerable,
		System.Collections.IEnumerator {
		// 黒線の辞書
		private System.Collections.Generic.Dictionary<Items,ItemLink> blacklinktable =
			new System.Collections.Generic.Dictionary<Items,ItemLink>();
		// 赤線候補の辞書
		private System.Collections.Generic.Dictionary<Items,ItemRedLink> preredlinktable = 
			new System.Collections.Generic.Dictionary<Items,ItemRedLink>();
		// アイテム間のリンクのリスト
		private System.Collections.Generic.List<ItemLink> itemlinklist =
			new System.Collections.Generic.List<ItemLink>();
		// 黒線のリスト
		private System.Collections.Generic.List<ItemLink> blacklinklist =
			new System.Collections.Generic.List<ItemLink>();
		/// <summary>
		/// Black links picked by the last ChangeBlackLinks call; it clears and refills this list,
		/// which BlackLinkList exposes.
		/// </summary>
		private System.Collections.Generic.List<ItemLink> blacklinklistfix =
			new System.Collections.Generic.List<ItemLink>();

		// 赤線候補のリスト
		private System.Collections.Generic.List<ItemRedLink> preredlinklist =
			new System.Collections.Generic.List<ItemRedLink>();
		/// <summary>
		/// Red candidates that were promoted. Only the int overload of ChangeRedLinks clears this
		/// list; the float overloads append to it.
		/// </summary>
		private System.Collections.Generic.List<ItemRedLink> preredlinklistfix =
			new System.Collections.Generic.List<ItemRedLink>();

		// 赤線の辞書
		private System.Collections.Generic.Dictionary<Items,ItemLink> redlinktable =
			new System.Collections.Generic.Dictionary<Items,ItemLink>();
		// 赤線のリスト
		private System.Collections.Generic.List<ItemLink> redlinklist =
			new System.Collections.Generic.List<ItemLink>();


		// リンク クラスターのリスト
		private System.Collections.Generic.List<Clusters>
			 linkclusterlist =
			new System.Collections.Generic.List<Clusters>();

		/// <summary>
		/// Copied into each black link when it is created, so a later change does not affect
		/// existing links.
		/// </summary>
		private Sort.Type blacklinksorttype;
		/// <summary>
		/// Copied into each red candidate that AddPreRedLink creates.
		/// </summary>
		private Sort.Type redlinksorttype;

		private int allcount;
		public int AllCount {
			get {
				return allcount;
			}
			set {
				this.allcount = value;
			}
		}
		// クラスター
		[Serializable]
		private struct Clusters {
			public ItemCluster cluster;
			public ItemCluster cluster1;
			/// <summary>
			/// Puts the pair in hash-code order, so (a,b) and (b,a) give equal structs and
			/// List.Contains matches them either way; on equal hashes the argument order is kept.
			/// </summary>
			public Clusters(ItemCluster c1,ItemCluster c2) {
				if(c1.GetHashCode()>c2.GetHashCode()) {
					cluster1 = c1;
					cluster = c2;
				} else {
					cluster = c1;
					cluster1 = c2;
				}
			}
		}
		[Serializable]
		// アイテム間のリンク
		public struct Items {
			/// <summary>
			/// Dictionary key for a node pair; the builders order the two nodes so that one pair
			/// always yields one key.
			/// </summary>
			public ItemNode itemnode1;
			public ItemNode itemnode2;
		}
		// クラスター-ノード
		[Serializable]
		private struct ClusterItem {
			public ItemCluster cluster;
			public ItemNode itemnode;
		}
		// 黒線を作るメソッド
		public void AddBlackLink(ItemNode itemnode1,ItemNode itemnode2) {
			// キー構造体作成
			Items key= new Items();
			// The greater name goes first: for "b" and "a", itemnode1 is "b". Equal names take the
			// else branch.
			if(itemnode1.Name.CompareTo(itemnode2.Name)>0) {
				key.itemnode1 = itemnode1;
				key.itemnode2 = itemnode2;
			} else {
				key.itemnode1 = itemnode2;
				key.itemnode2 = itemnode1;
			}
			// An existing link is found through the first node, not through blacklinktable, and
			// only gets its count raised.
			ItemLink l = key.itemnode1.GetBlackLink(key.itemnode2);
			if(l!=null) {
				l.AddCount();
			} else {
				ItemLink link = new ItemLink(key.itemnode1,key.itemnode2);
				link.SortType = this.blacklinksorttype;
				// Dictionary.Add throws ArgumentException if the key is already present, so this
				// depends on the node lookup having found any earlier link.
				this.blacklinktable.Add(key,link);
				this.blacklinklist.Add(link);
				key.itemnode1.AddTableBlackLink(key.itemnode2,link);
			}
		}
		/// <summary>
		/// Unlike AddBlackLink, this always makes a new link with the given count and never
		/// registers it on the node. Two calls for one pair put two links in blacklinklist, while
		/// the table keeps the first.
		/// </summary>
		public void CreateBlackLink(ItemNode itemnode1,ItemNode itemnode2,int count) {
			// キー構造体作成
			Items key= new Items();
			if(itemnode1.Name.CompareTo(itemnode2.Name)>0) {
				key.itemnode1 = itemnode1;
				key.itemnode2 = itemnode2;
			} else {
				key.itemnode1 = itemnode2;
				key.itemnode2 = itemnode1;
			}
			ItemLink link = new ItemLink(key.itemnode1,key.itemnode2);
			link.SortType = this.blacklinksorttype;
			link.UseLinkMatch = true;
			link.SetCount(count);

			if(!this.blacklinktable.ContainsKey(key)) {
				this.blacklinktable.Add(key,link);
			}
			this.blacklinklist.Add(link);

		}
		// 赤線構築用(プリ)のメソッド
		public void AddPreRedLink(ItemNode itemnode,ItemCluster cluster) {
			ClusterItem key = new ClusterItem();
			key.cluster=cluster;
			key.itemnode = itemnode;
			ItemRedLink link;
			// The count per node-cluster pair lives on the node; only a first occurrence adds a
			// candidate to preredlinklist.
			if(itemnode.ContainsCluster(cluster)) {
				link = itemnode.GetItemRedLink(cluster);
				link.AddCount();
			} else {
				link = new ItemRedLink(itemnode,cluster);
				link.SortType = this.redlinksorttype;
				itemnode.AddRedLink(cluster,link);
				this.preredlinklist.Add(link);
			}
		}
		// 赤線作成メソッド
		public void AddRedLink(ItemNode itemnode1,ItemNode itemnode2) {
			// キー構造体作成
			Items key= new Items();
			// A null endpoint is ignored, which also avoids calling GetHashCode on null.
			if(itemnode1==null || itemnode2 == null) {
				return;
			}
			// Red keys are ordered by hash code, not by name as black keys are; a repeated pair is
			// skipped and has no count.
			if(itemnode1.GetHashCode()>itemnode2.GetHashCode()) {
				key.itemnode1 = itemnode1;
				key.itemnode2 = itemnode2;
			} else {
				key.itemnode1 = itemnode2;
				key.itemnode2 = itemnode1;
			}
			if(!this.redlinktable.ContainsKey(key)) {
				ItemLink link = new ItemLink(key.itemnode1,key.itemnode2);
				link.IsRedLink = true;
				this.redlinktable.Add(key,link);
				this.redlinklist.Add(link);
			}
		}
		/// <summary>
		/// Uses the same ordering as AddRedLink, so the result matches redlinktable keys; with a
		/// null argument both fields stay null.
		/// </summary>
		public static Items GetItemsStruct(ItemNode itemnode1,ItemNode itemnode2) {
			// キー構造体作成
			Items key= new Items();
			if(itemnode1==null || itemnode2 == null) {
				return key;
			}
			if(itemnode1.GetHashCode()>itemnode2.GetHashCode()) {
				key.itemnode1 = itemnode1;
				key.itemnode2 = itemnode2;
			} else {
				key.itemnode1 = itemnode2;
				key.itemnode2 = itemnode1;
			}
			return key;
		}
		// クラスターのリンク作成メソッド
		public void AddLinkCluster(ItemCluster c1,ItemCluster c2) {
			Clusters cluster= new Clusters(c1,c2);
			if(!this.linkclusterlist.Contains(cluster)) {
				this.linkclusterlist.Add(cluster);
			}
		}
		public bool ContainsLinkCluster(ItemCluster c1,ItemCluster c2) {
			Clusters cluster= new Clusters(c1,c2);
			return this.linkclusterlist.Contains(cluster);
		}
		/// <summary>
		/// Sorts in descending order and keeps indices 0 through the index returned by
		/// SearchOptimizeNumber; for example, index 4 keeps five links. Marks from earlier calls
		/// stay on the links.
		/// </summary>
		public void ChangeBlackLinks(int blacklinknum) {
			this.SortDesc<ItemLink>(this.blacklinklist);
			this.blacklinklistfix.Clear();
			int index = Sort.SearchOptimizeNumber<ItemLink>(blacklinknum,this.blacklinklist);
			for(int i=0;i<index+1;i++) {
				ItemLink link = this.blacklinklist[i];
				link.IsBlacklink = true;
				this.blacklinklistfix.Add(link);
				link.Item1.AddBlackLink(link);
				link.Item2.AddBlackLink(link);
			}
		}
		public void ChangeRedLinks(int redlinknum) {
			this.SortDesc<ItemRedLink>(this.preredlinklist);
			this.preredlinklistfix.Clear();
			int index = Sort.SearchOptimizeNumber<ItemRedLink>(redlinknum,this.preredlinklist);
			for(int i=0;i<index+1;i++) {
				ItemRedLink link = this.preredlinklist[i];
				link.IsRedLink = true;
				link.Item.AddLinkCluster(link.Cluster,link.SortKey);
				this.preredlinklistfix.Add(link);
			}
		}
		/// <summary>
		/// Strictly greater than the threshold; it appends to the fix list without clearing it.
		/// </summary>
		public void ChangeRedLinks(float index) {
			foreach(ItemRedLink link in this.preredlinklist) {
				if(link.SortKey>index) {
					link.IsRedLink = true;
					link.Item.AddLinkCluster(link.Cluster,link.SortKey);
					this.preredlinklistfix.Add(link);
				}
			}
		}
		/// <summary>
		/// Handles distinct SortKey values from high to low, so stronger links claim a node first.
		/// The cap is checked only after a whole tier of equal values: with maxlinkcount 2, a node
		/// holding one link that gets two tied links ends with three.
		/// </summary>
		public void ChangeRedLinks(float index,int maxlinkcount) {
			// 赤線になるSortKeyリストリスト
			System.Collections.Generic.List<float> valueList
				= this.GetRedLinkValueList(true);
			System.Collections.Generic.List<ItemNode> nodeList
				= new System.Collections.Generic.List<ItemNode>();

			foreach(float value in valueList) {
				if(value>=index) {
					nodeList.Clear();
					foreach(ItemRedLink link in this.preredlinklist) {
						if(link.SortKey==value) {
							if(link.Item.CanAddRedLink) {
								link.IsRedLink = true;
								link.Item.AddLinkCluster(link.Cluster,link.SortKey);
								this.preredlinklistfix.Add(link);
								nodeList.Add(link.Item);
							}
						}
					}
					foreach(ItemNode node in nodeList) {
						if(node.LinkClusterCount>=maxlinkcount) {
							node.CanAddRedLink = false;
						}
					}
				}
			}
		}
		/// <summary>
		/// Returns distinct SortKey values in descending order, e.g. 3,5,5,1 gives 5,3,1; when
		/// false, it skips candidates whose node IsBlackNode.
		/// </summary>
		public System.Collections.Generic.List<float> GetRedLinkValueList(bool isIncludeBlackNode) {
			System.Collections.Generic.List<float> list
				= new System.Collections.Generic.List<float>();
			foreach(ItemRedLink link in this.preredlinklist) {
				if(isIncludeBlackNode) {
					list.Add(link.SortKey);
				} else {
					if(!link.Item.IsBlackNode) {
						list.Add(link.SortKey);
					}
				}
			}
			System.Collections.Generic.List<float> retlist
				= new System.Collections.Generic.List<float>();
			
			if(list.Count>0) {
				list.Sort();
				list.Reverse();
				float beforeval = list[0];
				retlist.Add(beforeval);
				// Starting at 0 is harmless because the first comparison is false; in the
				// descending list a value is added only when it drops.
				for(int i=0;i<list.Count;i++) {
					if(beforeval>list[i]) {
						beforeval = list[i];
						retlist.Add(beforeval);
					}
				}
			}
			return retlist;
		}
		/// <summary>
		/// Walks back over links equal to the one at i and returns the index just before that tie
		/// run. For values 9,7,7,7 and i=3 it returns 0. It gives -1 for i&lt;=0 and Count-1 past
		/// the end.
		/// </summary>
		private int BlackLinkSearch(int i) {
			if(i<=0) {
				return -1;
			}
			if(i>this.blacklinklist.Count-1) {
				return this.blacklinklist.Count-1;
			}
			try {
				ItemLink link = this.blacklinklist[i-1];
				ItemLink link1 = this.blacklinklist[i];
				if(link.CompareTo(link1)==0) {
					return this.BlackLinkSearch(i-1);
				}
				return i-1;
			} catch {
				return 0;
			}
		}
		/// <summary>
		/// These getters return the live lists, not copies.
		/// </summary>
		public System.Collections.Generic.List<ItemLink> BlackLinkList {
			get {
				return this.blacklinklistfix;
			}
		}
		public System.Collections.Generic.List<ItemLink> BlackLinkListFull {
			get {
				return this.blacklinklist;
			}
		}
		public System.Collections.Generic.List<ItemRedLink> PreRedLinkList {
			get {
				return this.preredlinklistfix;
			}
		}
		public System.Collections.Generic.List<ItemLink> RedLinkList {
			get {
				return this.redlinklist;
			}
		}
		/// <summary>
		/// List.Sort needs T to be comparable, or it throws InvalidOperationException; its order
		/// for equal items is not stable.
		/// </summary>
		public void SortDesc<T>(System.Collections.Generic.List<T> list) {
			list.Sort();
			list.Reverse();
		}

		/// <summary>
		/// The fix lists, the red link table and list, allcount and the enumerator position are
		/// left as they are.
		/// </summary>
		public void Clear() {
			this.blacklinktable.Clear();
			this.preredlinktable.Clear();
			this.itemlinklist.Clear();
			this.blacklinklist.Clear();
			this.preredlinklist.Clear();
			this.itemlinklist.Clear();
			this.linkclusterlist.Clear();
		}
		
		public Sort.Type BlackLinkSortType {
			set {
				this.blacklinksorttype = value;
			}
			get {
				return this.blacklinksorttype;
			}
		}
		public Sort.Type RedLinkSortType {
			set {
				this.redlinksorttype = value;
			}
			get {
				return this.redlinksorttype;
			}
		}
		// 列挙子
		private int pos = -1;
		/// <summary>
		/// Position -1 makes the first MoveNext land on index 0.
		/// </summary>
		public void Reset() {
			this.pos = -1;
		}
		public object Current {
			get {
				return this.itemlinklist[this.pos];
			}
		}
		/// <summary>
		/// Moves forward only while another item exists; after the end, the position stays on the
		/// last item.
		/// </summary>
		public  bool MoveNext() {
			if(this.pos < this.itemlinklist.Count-1) {
				this.pos++;
				return true;
			} else {
				return false;
			}
		}
		/// <summary>
		/// Returns this object, so every enumeration shares one position; call Reset before
		/// enumerating again.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() {
			return this;
		} 
	}
}
