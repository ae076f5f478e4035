/*
 * Represents one link from a word node to a cluster, carrying a link count and a sort mode from
 * which a ranking key is computed. Creating it with a node and a cluster also registers it with
 * that cluster. The key and both comparisons depend on the node's count, the cluster's link count
 * and this link's own count, all passed to Sort.SortKey.
 */
using System;

namespace keygraph {
    //------------------------------------------------
    // アイテム（語）誘因オブジェクト
    //------------------------------------------------
    [Serializable]
    public class ItemRedLink : IComparable<ItemRedLink> {
        private ItemNode     item;
        private ItemCluster  cluster;
        private bool         redlink = false;
        private bool         isuse = false;
        /// <summary>
        /// Starts at 1, since a link exists only once the word has been seen in the cluster.
        /// </summary>
        private int          count = 1;
        private Sort.Type    sorttype;

        /// <summary>
        /// Leaves the node and cluster null, so SortKey and Index throw until fields are set some
        /// other way.
        /// </summary>
        public ItemRedLink() {}
        // コンストラクタ
        public ItemRedLink(ItemNode node, ItemCluster cl) {
            item = node;
            cluster = cl;
            // The link adds itself to the cluster here, so each construction adds one more entry
            // to that cluster.
            cl.AddRedLink(this);
        }

        public void Reset() {
            // IsUse is left unchanged; only the red state and the count return to their starting
            // values.
            redlink = false;
            count = 1;
        }

        ///////////////////////////////////////////////
        // プロパティ
        ///////////////////////////////////////////////
        // 誘因状態？
        public bool IsRedLink {
            get { return redlink; }
            set { redlink = value; }
        }
        // 使用状態？
        public bool IsUse {
            get { return isuse;}
            set { isuse = value; }
        }
        // アイテムへの参照
        public ItemNode Item {
            get { return item;}
        }
        // クラスタへの参照
        public ItemCluster Cluster {
            get { return cluster; }
	    }

        public void AddCount() {
            count++;
        }

        public int LinkCount {
            get { return count; }
	    }

        public Sort.Type SortType {
            get { return sorttype; }
            set { sorttype = value; }
        }

         //  定義したSortTypeによるソート
        public float SortKey { 
            get { 
                // Uses this link's own SortType; Index below computes a key for any other type
                // without changing it.
                return Sort.SortKey(count,item.ItemCount,cluster.LinkCount,sorttype);
            }
        }
        
        // 任意のソートによるSortKeyを返すメソッド
        public float Index(Sort.Type type) { 
            return Sort.SortKey(count,item.ItemCount,cluster.LinkCount,type); 
        }

        //---------------------------------------------------
        // SortKey による比較
        //---------------------------------------------------
        public int CompareTo(object obj) {
            ItemRedLink other = (ItemRedLink)obj;
            // Casts without checking, so a non-ItemRedLink argument throws InvalidCastException. A
            // NaN key fails both tests and compares as equal here, unlike the generic version
            // below.
            if (SortKey > other.SortKey) {
                return 1;
            }
            else if (SortKey < other.SortKey) {
                return -1;
            }
            else {
                return 0;
            }
        }	

        //---------------------------------------------------
        // SortKey による比較
        //---------------------------------------------------
        public int CompareTo(ItemRedLink other) {
            // float.CompareTo orders NaN below every other value.
            return SortKey.CompareTo(other.SortKey);
        }	

    } // End public class ItemRedLink
} // End keygraph namespace
