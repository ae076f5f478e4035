/*
 * Lets a caller edit node positions on copies of a KeyGraph analysis and then write only the
 * positions back. SetData copies every node in the analysis's BlackRedNodeList, records each
 * original-to-copy pair, and rebuilds the black and red links between the copies.
 * SetHiddenLinkList maps further links onto those same copies. UpDate then writes each copy's X
 * and Y back to its original node. SetData must run first, because the pair list and the pair
 * dictionary do not exist until it does.
 */
namespace keygraph
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Copies of a KeyGraph analysis's nodes and links for drawing; moves made on the
    /// copies reach the analysis through UpDate.
    /// </summary>
    internal class KeyGraphDrawData
    {
        private List<ItemLink> blackLinkList;
        private List<ItemLink> redLinkList;
        private List<ItemNode> allNodeList;
        /// <summary>
        /// Kept in copy order so that UpDate can walk every original node together with its copy.
        /// </summary>
        private List<NodePair> pairNodeList;
        /// <summary>
        /// Maps each original node to its copy so that links can be re-pointed at the copies; the
        /// dictionary's default equality comparer decides which keys count as the same node.
        /// </summary>
        private Dictionary<ItemNode, ItemNode> pairNodeDictionary;
        private KeyGraphAnalyze kga;
        /// <summary>
        /// Created in the constructor so the Clear at the top of SetHiddenLinkList has a list to
        /// clear even before SetData runs.
        /// </summary>
        private List<ItemLink> hiddenLinkList;

        public KeyGraphDrawData()
        {
            allNodeList = new List<ItemNode>();
            hiddenLinkList = new List<ItemLink>();
        }
        /// <summary>
        /// Builds a detached copy of kga's nodes and links so positions can be edited without
        /// touching kga until UpDate runs. Every list is reset here, so calling SetData twice keeps
        /// only the new copies in BlackRedNodeList.
        /// </summary>
        public void SetData(KeyGraphAnalyze kga)
        {
            this.kga = kga;
            pairNodeList = new List<NodePair>();
            pairNodeDictionary = new Dictionary<ItemNode, ItemNode>();
            blackLinkList = new List<ItemLink>();
            redLinkList = new List<ItemLink>();
            hiddenLinkList = new List<ItemLink>();
            allNodeList = new List<ItemNode>();

            ItemNode tmp;
            NodePair pair;
            foreach (ItemNode node in kga.Nodes.BlackRedNodeList)
            {
                tmp = new ItemNode(node.Name);
                tmp.X = node.X;
                tmp.Y = node.Y;
                tmp.IsBlackNode = node.IsBlackNode;
                tmp.IsRedNode = node.IsRedNode;
                pair = new NodePair();
                pair.Node = node;
                pair.tmpNode = tmp;
                this.pairNodeList.Add(pair);
                // Dictionary.Add throws ArgumentException if BlackRedNodeList holds the same node
                // twice.
                this.pairNodeDictionary.Add(node, tmp);
                this.allNodeList.Add(tmp);
            }


            ItemLink tmplink;
            ItemNode item1Node, item2Node;
            foreach (ItemLink link in kga.Links.BlackLinkList)
            {
                // The indexer throws KeyNotFoundException for a link end that is not in
                // BlackRedNodeList, and nothing in SetData catches it.
                item1Node = pairNodeDictionary[link.Item1];
                item2Node = pairNodeDictionary[link.Item2];
                // Only the three flags below are copied onto the new link; any other link state
                // comes from the ItemLink constructor.
                tmplink = new ItemLink(item1Node, item2Node);
                tmplink.IsBlacklink = link.IsBlacklink;
                tmplink.IsRedLink = link.IsRedLink;
                tmplink.IsSingleLink = link.IsSingleLink;
                this.blackLinkList.Add(tmplink);
            }
            foreach (ItemLink link in kga.Links.RedLinkList)
            {
                item1Node = pairNodeDictionary[link.Item1];
                item2Node = pairNodeDictionary[link.Item2];
                tmplink = new ItemLink(item1Node, item2Node);
                tmplink.IsBlacklink = link.IsBlacklink;
                tmplink.IsRedLink = link.IsRedLink;
                tmplink.IsSingleLink = link.IsSingleLink;
                this.redLinkList.Add(tmplink);
            }
        }
        public void SetHiddenLinkList(List<ItemLink> list)
        {
            this.hiddenLinkList.Clear();
            try
            {
                ItemNode item1Node, item2Node;
                foreach (ItemLink link in list)
                {
                    // A link is dropped without notice if either end has no copy, and the links
                    // that are kept carry none of the original's flags.
                    if (pairNodeDictionary.ContainsKey(link.Item1) &&
                        pairNodeDictionary.ContainsKey(link.Item2))
                    {
                        item1Node = pairNodeDictionary[link.Item1];
                        item2Node = pairNodeDictionary[link.Item2];
                        ItemLink hiddenLink = new ItemLink(item1Node, item2Node);
                        this.hiddenLinkList.Add(hiddenLink);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, such as a null list or a call made before SetData, leaves the
                // list empty instead of partly filled.
                this.hiddenLinkList.Clear();
            }
        }

        /// <summary>
        /// Returns the live list of copies; moving a node means setting X and Y on these objects.
        /// </summary>
        public List<ItemNode> BlackRedNodeList
        {
            get
            {
                return this.allNodeList;
            }
        }
        public List<ItemLink> BlackLinkList
        {
            get
            {
                return this.blackLinkList;
            }
        }
        public List<ItemLink> RedLinkList
        {
            get
            {
                return this.redLinkList;
            }
        }
        public List<ItemLink> HiddenLinkList
        {
            get
            {
                return this.hiddenLinkList;
            }
        }
        public void UpDate()
        {
            foreach (NodePair pair in pairNodeList)
            {
                // Locks each original node while it is written; name and black or red flags
                // changed on a copy are not carried back.
                lock (pair.Node)
                {
                    pair.Node.X = pair.tmpNode.X;
                    pair.Node.Y = pair.tmpNode.Y;
                }
            }
        }

        private struct NodePair
        {
            public ItemNode tmpNode;
            public ItemNode Node;
        }
    }
}
