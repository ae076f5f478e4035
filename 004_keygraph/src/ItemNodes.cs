/*
 * Keeps every distinct word seen as one ItemNode, counting repeats, and sorts them so the leading
 * ones can be marked as black nodes, while nodes linked to two or more clusters are flagged red. A
 * dictionary finds a node by its word and a list holds the same nodes in ranked order; both must
 * receive each new node together. Callers add words, then sort and choose black nodes by count or
 * share, then search red nodes, and AllReset returns the counts to a fresh start without dropping
 * the words. The class also enumerates its own list through a shared cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace keygraph {
    //------------------------------------------------
    // アイテム（語）の集合
    //------------------------------------------------
    [Serializable]
    public class ItemNodes : IEnumerable,IEnumerator{
        // 全アイテムのリスト
        private Dictionary<string,ItemNode> itemnodetable;    // ハッシュ表
        /// <summary>
        /// Holds the same ItemNode objects as the table; SortDesc reorders it in place, so indexes
        /// into it change after every sort.
        /// </summary>
        private List<ItemNode> itemnodelist;  // ソート用リスト
        
        // BlackNodeの配列
        private List<ItemNode> blacknodelist;    
        /// <summary>
        /// Filled only by SearchRedNode; RedNodeList reads the IsRedNode flags instead, so it can
        /// differ from this list.
        /// </summary>
        private List<ItemNode> rednodelist;      // 赤アイテムのリスト

        /// <summary>
        /// Cache built lazily by BlackRedNodeList; null means not yet built.
        /// </summary>
        private List<ItemNode> blackrednodelist;  // 黒赤アイテムのリスト
        /// <summary>
        /// Single shared cursor, so two enumerations of one instance at the same time move the same
        /// position.
        /// </summary>
        private int pos = -1;  // IEnumerable 用イテレータインターフェースの現在位置
        
        //---------------------------------------------------
        // コンストラクタ
        //---------------------------------------------------
        public ItemNodes() {
            itemnodelist = new List<ItemNode>();
            itemnodetable = new Dictionary<string,ItemNode>();
            blacknodelist = new List<ItemNode>();
            rednodelist = new List<ItemNode>();
        }
        
        //---------------------------------------------------
        // すべてのノードの登場回数のみ初期化
        // （Addは行わない）
        //---------------------------------------------------
        public void AllReset() {
            // Words stay registered; only each node's own state and the derived black, red and
            // combined lists are cleared.
            foreach(ItemNode item in itemnodelist) {
                item.Reset();
            }
            blacknodelist.Clear();
	        rednodelist.Clear();
            // Nulling the cache makes the next BlackRedNodeList read rebuild it from the current
            // flags.
            blackrednodelist = null;
        }
        //---------------------------------------------------
        // node 追加
        //---------------------------------------------------
        public void AddNode(string item) {
            // A first sighting creates the node and puts it in both the list and the table, so the
            // two stay the same size; a repeat only increments the existing node's count.
            ItemNode node;
            // 始めてならば、NodeをセットしListに追加
            if (!itemnodetable.ContainsKey(item)) {
                node  = new ItemNode(item);
                itemnodelist.Add(node);
                itemnodetable.Add(item,node);
            }
            else {
                // LoopならばList中の語の登場回数をあげる
                node = itemnodetable[item];
                node.AddCount();
            }
            
        }

        public List<ItemNode> BlackNodeList {
            get { 
                return blacknodelist; 
            }
        }
        
        // 語から、インデックスを返す
        public ItemNode SearchItemNode(string item) {
            // Returns null for an unknown word rather than throwing.
            if (itemnodetable.ContainsKey(item)) {
                return itemnodetable[item];
            }
            else {
                return null;
            }
        }
        
        public ItemNode this[int i] {
            get {
                // Positions follow the current order of the list, which changes after each sort.
                if (i < 0 || i >= itemnodelist.Count) {
                	throw new IndexOutOfRangeException("Out of Range!");
                }
                return itemnodelist[i];
            }
          	set {}
	    }
        
        public List<ItemNode> AllNodes {
            get { return itemnodelist; }
        }
        
        public int Count {
            get{ return itemnodelist.Count;}
        }
        
        //--------------------------------------------------
        // IndexData 上における、RedNode候補を検索　
        // Rednodeのリストを得る
        //--------------------------------------------------
        public void SearchRedNode() {
            // Flags are only set here, never cleared, so a node marked red earlier keeps IsRedNode
            // even after its cluster count drops below 2.
            rednodelist.Clear(); 
            foreach(ItemNode node in itemnodelist) {
                if (node.LinkClusterCount >= 2) {
                    rednodelist.Add(node);
                    node.IsRedNode = true;
                }
            }
        }
        
        public List<ItemNode> RedNodeList {
            get { 
                List<ItemNode> rednodetmp = new List<ItemNode>();
                foreach(ItemNode node in itemnodelist) {
                	if (node.IsRedNode ) {
                		rednodetmp.Add(node);
                	}
                }
                return rednodetmp;
            }
        }
        
         public List<ItemNode> RedNodeListWithoutBlackNode {
            get { 
                List<ItemNode> rednodetmp = new List<ItemNode>();
                foreach(ItemNode node in itemnodelist) {
                	if (node.IsRedNode && node.IsBlackNode == false) {
                		rednodetmp.Add(node);
                	}
                }
                return rednodetmp;
            }
        }
        
        //----------------------------------------------------
        // 全アイテムを降順にソートする
        //----------------------------------------------------
        public void SortDesc() {
            // List.Sort uses ItemNode's own comparison in ascending order; reversing puts the
            // highest-ranked node first.
            itemnodelist.Sort();
            itemnodelist.Reverse();  // 逆順処理に注意
        }
        
        //-------------------------------------------------
        // 黒ノードの指定
        // args: int 黒ノードの数
        //--------------------------------------------------
        public void ChangeBlackNodes( int blacknodenum) {
            // Sorting first makes the cutoff index refer to the highest-ranked nodes; black flags
            // set earlier are not cleared here.
            SortDesc();
            blacknodelist.Clear();
            // BlackNodeSearch can return -1, in which case the loop runs zero times and no node
            // becomes black.
            int index = BlackNodeSearch(blacknodenum);
            for (int i = 0; i < index+1 ; i++) {
                ItemNode node = itemnodelist[i];
		        node.IsBlackNode = true;
                blacknodelist.Add(node);
            }
        }

        //-------------------------------------------------
        // 黒ノードの指定
        // args: p 割合 (0 - 1)
        //--------------------------------------------------
        public int ChangeBlackNodesByZip(double p) {
            // Only measures where the cutoff falls: it sorts and returns a node count, without
            // setting any black flags.
            int totalcount = 0; // 全登場回数
            SortDesc();
            foreach(ItemNode node in  itemnodelist)  {
                totalcount += node.ItemCount; // 全登場回数
		        
            }
            int count = 0;  // 現在の登場数
            int preitemcount = 0; // 前リンク登場数
            int i = 0; // 黒候補中のindex
            foreach(ItemNode node in  itemnodelist) {
            
            // Stops only where the count changes from the previous node, so tied nodes are never
            // split. Example with p = 0.5 and counts 5, 3, 2 (total 10): the share before each
            // node is 0, 0.5, 0.8; the loop breaks at the third node since 0.8 > 0.5, and returns
            // 2. An empty list returns 0.
            if (preitemcount != node.ItemCount && ((double)count / (double)totalcount) > p)  {
                    break;
                }
                count += node.ItemCount;
                preitemcount = node.ItemCount;
                i++;
            }
            return i;
        }

        //--------------------------------------------
        // 全体登場回数に対する黒ノード登場回数の割合 p を返す
        // args : なし
        // returns : p 割合 (0 - 1)
        //--------------------------------------------
        public double GetPercentBlackNodesByZip() {
             // Sums counts over all nodes, and separately over those currently flagged black; with
             // counts 5, 3, 2 and the first two black the result is 0.8.
             int totalcount = 0; // 全登場回数
             int keycount = 0;
             foreach(ItemNode node in itemnodelist){
                 totalcount += node.ItemCount;
                 if (node.IsBlackNode) {
                     keycount += node.ItemCount;
                 }
             }
             return (double)keycount/(double)totalcount;
        }
        
        //-------------------------------------------------
        // 手動指定により赤候補ノードを変更する
        // args : redNodeCandidacyList : 追加赤アイテムのリスト
        //-------------------------------------------------
         
        public  void SetRedNodeCandidacy(string[] redNodeCandidacyList) {
            // Words not present in the table are ignored.
            foreach (string node in redNodeCandidacyList) {
                if (itemnodetable.ContainsKey(node)) {
                    itemnodetable[node].IsForceRedNodeCandidacy = true;
                }
            }
        }
        
        //----------------------------------------------------
        // - + で指示された語を指定する
        // - は、ノードから外す。 黒ノードを指定
        //---------------------------------------------------
        public void ForceChangeBlackNodes(string[] nodeList) {
            foreach(string node in nodeList) {
                  if (node.Length == 0) {
                      continue;
                  }
                  // A leading "-" removes the rest of the word from the black nodes; any other
                  // entry adds it. The Contains checks keep the list free of duplicates.
                  if (node.Substring(0,1).Equals("-")) {
                      if (itemnodetable.ContainsKey(node.Substring(1))) {
                          ItemNode itemnode = itemnodetable[node.Substring(1)];
                          itemnode.IsBlackNode = false;
                          if (blacknodelist.Contains(itemnode)) {
                          	blacknodelist.Remove(itemnode);
                          }
                      }
                      
                  }
                  else {
                      if (itemnodetable.ContainsKey(node)) {
                          ItemNode itemnode = itemnodetable[node];
                          itemnode.IsBlackNode = true;
                          if (!blacknodelist.Contains(itemnode)) {
                          	blacknodelist.Add(itemnode);
                          }
                      }
                  }
            }
        }
        //-------------------------------------------------
        // 黒ノードのカットオフポイント
        // RedNodeAlive より小さい数
        // KeyGraph 正解データの生成用
        //-------------------------------------------------
        private int BlackNodeSearch(int i) {
            // Finds the last index to include so that a run of tied nodes is not cut in half.
            // Example: asking for 3 with nodes 2 and 3 comparing equal recurses to 2; if nodes 1
            // and 2 differ, it returns 1 and only two nodes become black.
            if (i <= 0) { 
                return -1;
            }
            // Asking for as many nodes as the list holds, or more, returns the last index, so
            // every node becomes black.
            if (i > itemnodelist.Count - 1) {
                return  itemnodelist.Count - 1;
                
            }
            try {
                ItemNode node1 = itemnodelist[i-1];
                ItemNode node2 = itemnodelist[i];
                if (node1.CompareTo(node2) == 0) {
                    return BlackNodeSearch(i-1);
                }
                else {
                    return i-1;
                }
            }
            catch {
                return 0;
            }

        }
               
        public List<ItemNode> BlackRedNodeList {
            get {
                // Built once from the flags at first read and then kept until AllReset, so later
                // flag changes do not appear here until then.
                if (blackrednodelist == null) {
                    blackrednodelist = CreateBlackRedNodeList;
                }
                return blackrednodelist;
            }
        }
        
        private List<ItemNode> CreateBlackRedNodeList {
            get {
                List<ItemNode> blackrednode = new List<ItemNode>();
                foreach(ItemNode node in itemnodelist) {
                    if ((node.IsBlackNode == true) || (node.IsRedNode == true)) {
                        blackrednode.Add(node);
                    }
                }
                return blackrednode;
            }
        }
        
        public int CountRedNode(float index) {
            int count = 0;
            foreach(ItemNode node in itemnodelist) {
                // Counts only non-black nodes; the candidacy test with the given threshold is made
                // by ItemNode itself.
                if (node.IsBlackNode == false) {
                    if (node.IsRedNodeCandidacy(index)) {
                        count++;
                    }
                }
            }
            return count;
        }
        
        public int GetMaxCount()  {
            int maxcount = 0;
            // Looks only at the black nodes; an empty black list gives 0.
            foreach(ItemNode node in blacknodelist) {
                if (node.ItemCount > maxcount) { 
                    maxcount = node.ItemCount;
                }
            }
            return maxcount;
        }
        
        public int GetMinCount() {
            // Starting from the maximum means an empty black list yields 0 instead of
            // int.MaxValue.
            int mincount = GetMaxCount();
            foreach(ItemNode node in blacknodelist) {
                if (node.ItemCount < mincount) { 
                    mincount = node.ItemCount;
                }
            }
            return mincount;
        }
        
        // IEnumerable インターフェース以下
        // IEnumerator インターフェース用
        public void Reset() {
            pos = -1;
        }
        // IEnumerator インターフェース用
        public Object Current {
            // Valid only after MoveNext has returned true; with pos at -1 the list indexer throws.
            get { return itemnodelist[pos]; }
        }    
        // IEnumerator インターフェース用
        public bool MoveNext() {
            // Advances until the last index, so an empty list returns false straight away.
            if (pos < (this.itemnodelist.Count) -1) {
                pos++;
                return true;
            }
            return false;
        }  
        // IEnumerable インターフェース用
        public System.Collections.IEnumerator GetEnumerator() {
            // Returns this instance itself after resetting the cursor, so each foreach starts from
            // the first node.
            Reset();
            return this;
        }
    }// end of class ItemNodes
   
} // End of keygraph namespace
