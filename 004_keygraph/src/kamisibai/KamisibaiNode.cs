/*
 * Groups ItemNodes under one node. PointChange moves every child onto this node's position, and
 * PointAvg moves this node to the mean of its children.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using MyLib;

namespace keygraph.kamisibai
{
	public class KamisibaiNode : ItemNode
	{
		private List<ItemNode> nodeList;
		private List<PointF> pointList = new List<PointF>();

		public KamisibaiNode()
		{
			this.nodeList = new List<ItemNode>();
		}
		public KamisibaiNode(string name)
		{
			this.Name = name;
			this.nodeList = new List<ItemNode>();
		}
		public void Add(ItemNode node)
		{
			this.nodeList.Add(node);
		}

		public void PointChange()
		{
			foreach (ItemNode node in this.nodeList)
			{
				node.X = this.X;
				node.Y = this.Y;
			}
		}

		public void PointAvg()
		{
			float x = 0;
			float y = 0;
			int num = 0;
			foreach(ItemNode node in this.nodeList)
			{
				x += node.X;
				y += node.Y;
				num ++;
			}
			// With no children, num is 0, so both coordinates become NaN (0f/0).
			X = x / num;
			Y = y / num;
		}
	}
}
