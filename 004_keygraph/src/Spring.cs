/*
 * Moves graph nodes with a spring model. Linked pairs are pulled or pushed toward a distance of
 * power, and nodes closer than power are pushed apart. Attractive and Reoulsive change X and Y
 * directly, while the ByPointDiff variants pass the same displacement to AddPoint instead.
 * Attractive moves both nodes, but Reoulsive moves node1 only.
 */
using System;
using System.Drawing;

namespace keygraph
{
	/// <summary>
	/// ばねモデルによるノードの移動。power はリンクのばねの自然長、反発の届く距離。
	/// </summary>
	public class Spring
	{
		/// <summary>
		/// node1 の移動量（node2 はその逆向き）：二つの距離を power に近づける
		/// </summary>
		private static PointF AttractiveDiff(ItemNode node1, ItemNode node2, float power, float rate)
		{
			float dx = node2.X - node1.X;
			float dy = node2.Y - node1.Y;
			double d = Math.Sqrt(dx * dx + dy * dy);
			if (d == 0)
			{
				return PointF.Empty;
			}
			// f is positive when the nodes are farther apart than power and negative when they are
			// nearer. Example: d 200, power 100 and rate 0.25 give f = 0.125, so node1 moves 25
			// toward node2, node2 moves 25 back, and the gap becomes 150.
			float f = (float)((d - power) / d * rate);
			return new PointF(dx * f, dy * f);
		}

		/// <summary>
		/// node1 の移動量：power より近いとき node2 から遠ざける
		/// </summary>
		private static PointF ReoulsiveDiff(ItemNode node1, ItemNode node2, float power)
		{
			float dx = node1.X - node2.X;
			float dy = node1.Y - node2.Y;
			double d = Math.Sqrt(dx * dx + dy * dy);
			if (d >= power)
			{
				return PointF.Empty;
			}
			// Nodes at the same point have no direction between them. dx is set to ±1 by name
			// order, and d is set to 1 so that the division below stays finite.
			if (d == 0)
			{
				// 同じ位置のときは名前の順で左右に分ける
				dx = string.CompareOrdinal(node1.Name, node2.Name) < 0 ? -1 : 1;
				d = 1;
			}
			// node1 moves (power - d) / 2 away from node2. At d 40 and power 100 it moves 30.
			float f = (float)((power - d) / d * 0.5);
			return new PointF(dx * f, dy * f);
		}

		public static void Attractive(ItemNode node1, ItemNode node2, int power)
		{
			PointF p = AttractiveDiff(node1, node2, power, 0.25f);
			node1.X += p.X;
			node1.Y += p.Y;
			node2.X -= p.X;
			node2.Y -= p.Y;
		}

		public static void Reoulsive(ItemNode node1, ItemNode node2, int power)
		{
			PointF p = ReoulsiveDiff(node1, node2, power);
			node1.X += p.X;
			node1.Y += p.Y;
		}

		/// <summary>
		/// 移動量を AddPoint に渡す（SetPoint で平均して動かす）。gensui で強さを減らす。
		/// </summary>
		public static void AttractiveByPointDiff(ItemNode node1, ItemNode node2, int power, float gensui)
		{
			// gensui scales the 0.25 rate, so gensui 0.5 halves each pull.
			PointF p = AttractiveDiff(node1, node2, power, 0.25f * gensui);
			node1.AddPoint(p);
			node2.AddPoint(new PointF(-p.X, -p.Y));
		}

		public static void ReoulsiveByPointDiff(ItemNode node1, ItemNode node2, int power)
		{
			PointF p = ReoulsiveDiff(node1, node2, power);
			// A node pair beyond power makes no AddPoint call at all.
			if (!p.IsEmpty)
			{
				node1.AddPoint(p);
			}
		}
	}
}
