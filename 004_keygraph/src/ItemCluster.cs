/*
 * Groups ItemNode objects into a cluster that holds a member list, a list of ItemRedLink entries
 * without duplicates, a counter and an id. Members point back to the cluster through their Cluster
 * property, which the single-node constructor and AlterNode set. The two SearchLinkNode methods
 * read each member's LinkCluster weight toward another cluster and return the members filed under
 * one key of a ListWithSortKey.
 */
using System;
using System.Collections.Generic;
using MyLib;

namespace keygraph
{
    [Serializable]
    public class ItemCluster
    {
        private List<ItemNode> clusterlist;
        private List<ItemRedLink> redlinklist;

        private int count = 0;

        /// <summary>
        /// Keeps the caller's list itself and does not set the members' Cluster; call AlterNode
        /// afterwards so they point here.
        /// </summary>
        public ItemCluster(List<ItemNode> list)
        {
            clusterlist = list;
            redlinklist = new List<ItemRedLink>();
        }

        public ItemCluster(ItemNode node)
        {
            clusterlist = new List<ItemNode>();
            redlinklist = new List<ItemRedLink>();
            clusterlist.Add(node);
            node.Cluster = this;
        }

        public void AlterNode()
        {
            if (clusterlist != null)
                foreach (ItemNode node in clusterlist)
                    node.Cluster = this;
        }

        public List<ItemNode> NodeList
        {

            set { clusterlist = value; }
            get { return clusterlist; }
        }

        public List<ItemRedLink> RedLinkList
        {
            get
            {
                return redlinklist;
            }
        }

        public int LinkCount
        {
            get { return count; }
        }



        public ICollection<ItemNode> SearchLinkNode(ItemCluster cluster)
        {

            ListWithSortKey<float, ItemNode> list = new ListWithSortKey<float, ItemNode>();

            foreach (ItemNode node in clusterlist)
            {
                // Members with no entry for the target cluster are left out.
                if (node.LinkCluster.ContainsKey(cluster))
                {
                    list.Add(node.LinkCluster[cluster], node);
                }
            }

            // The last of the de-duplicated keys picks which nodes come back; null is returned
            // when no member links to the cluster.
            List<float> keylist = list.GetKeysCutOverLap();
            if (keylist.Count > 0)
            {
                return list.Search(keylist[keylist.Count - 1]);
            }
            else
            {
                return null;
            }

        }

        public void AddRedLink(ItemRedLink link)
        {
            if (redlinklist == null)
            {
                redlinklist = new List<ItemRedLink>();
            }

            // Contains uses the link's equality, so adding the same link twice keeps one entry.
            if (!redlinklist.Contains(link))
            {
                redlinklist.Add(link);
            }
        }

   

        public ICollection<ItemNode> SearchLinkNode2(ItemCluster cluster)
        {

            ListWithSortKey<float, ItemNode> list = new ListWithSortKey<float, ItemNode>();

            foreach (ItemNode node in clusterlist)
            {
                if (node.LinkCluster.ContainsKey(cluster))
                {
                    list.Add(node.LinkCluster[cluster], node);
                }
            }

            // Sorts and reverses before reading the keys; unlike SearchLinkNode, when no member
            // links to the target it returns a one-element list holding the first member, so the
            // cluster needs at least one member.
            list.Sort();
            list.Reverse();

            List<float> keylist = list.GetKeysCutOverLap();
            if (keylist.Count > 0)
            {
                return list.Search(keylist[keylist.Count - 1]);
            }
            else
            {
               
                List<ItemNode> nodelist = new List<ItemNode>();
                nodelist.Add(clusterlist[0]);
                return nodelist;
            }

        }


        private int id;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Clears the lists in place, so a list passed to the constructor is emptied for every
        /// holder of it.
        /// </summary>
        public void Reset()
        {
            count = 0;
            clusterlist.Clear();
            redlinklist.Clear();
        }

        /// <summary>
        /// Appends a comma after each name, e.g. members a and b give "a,b,"; an empty cluster
        /// gives "".
        /// </summary>
        public string Name()
        {
            string rtn = "";

            foreach (ItemNode node in clusterlist)
            {
                rtn = rtn + node.Name + ",";
            }

            return rtn;
        }

        /// <summary>
        /// The counter changes only here and in Reset; LinkCount reads it.
        /// </summary>
        public void AddCount()
        {
            count++;
        }

    }
}
