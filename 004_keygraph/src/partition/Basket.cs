/*
 * Collects strings for one basket and removes duplicates lazily, on the first read of Count or
 * ToString. Baskets compare by their number of distinct items, so a list of them sorts by size.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace keygraph.partition {
    /// <summary>
    /// バスケットデータ
    ///　keygraph.data.WordIndexにアイテムを分割するためのデータ
    /// </summary>
    public class Basket : IComparable {
        private ArrayList list;
        /// <summary>
        /// Set once duplicates are removed and never cleared, so strings added after the first
        /// Count or ToString read are not deduplicated again.
        /// </summary>
        private bool IsOverlapDelete = false;

        public Basket() {
            list = new ArrayList();
        }
        public int Count {
            get {
                if (!IsOverlapDelete) {
                    OverlapDelete();
                }
                return list.Count;
            }
        }

        public override string ToString() {
            if (!IsOverlapDelete) {
                OverlapDelete();
            }
            string str = "";
            foreach(string a in list) {
                str += a + ",";
            }
            str +="\r\n";
            return str;
        }
        
        public void Add(string str) {
            list.Add(str);
        }
        private void OverlapDelete() {
            if(list == null ) {
                list = new ArrayList();
            }else {
                // Sorting brings equal strings together, so comparing each one to the last kept
                // one removes all repeats. Example: b, a, b becomes a, b, so Count is 2 and
                // ToString gives "a,b," followed by a line break.
                list.Sort();
                ArrayList tlist = new ArrayList();
                string pre = "";
                for(int i = 0; i < list.Count; i ++) {
                    if (list[i].ToString().CompareTo(pre) != 0) {
                        tlist.Add(list[i]);
                        pre = list[i].ToString();
                    }
                }
                list = tlist;
                IsOverlapDelete = true;
            }
        }
        public int CompareTo(object obj) {
            // Reading Count on both baskets can trigger their deduplication as a side effect of
            // comparing.
            Basket basket = (Basket)obj ;
            if (this.Count > basket.Count) {
                return 1;
            }
            else if (this.Count < basket.Count) {
                return  -1;
            }
            else {
                return 0;
            }
        }
    }
}
