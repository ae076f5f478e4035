/*
 * A list of key/value baskets that can be sorted by key and searched by key. Sort and Reverse
 * change the stored order, and Keys, Search, GetKeyValuePairList and BasketCollection follow that
 * order.
 */
using System.Collections.Generic;
using System.Linq;

namespace MyLib
{
	/// <summary>
	/// ソートキーつきのリスト。Sort はキーの昇順で、同じキーどうしは追加した順を保つ。
	/// </summary>
	public class ListWithSortKey<K, V>
	{
		/// <summary>
		/// キーと値の組
		/// </summary>
		public class Basket<SK, SV>
		{
			public SK sortkey;
			public SV val;

			public Basket(SK sortkey, SV val)
			{
				this.sortkey = sortkey;
				this.val = val;
			}
		}

		private List<Basket<K, V>> list = new List<Basket<K, V>>();

		public void Add(K key, V val)
		{
			list.Add(new Basket<K, V>(key, val));
		}

		/// <summary>
		/// Keys are ordered with Comparer&lt;K&gt;.Default, so in the object-keyed subclass all
		/// keys must be comparable with each other.
		/// </summary>
		public void Sort()
		{
			// OrderBy は安定ソートなので、同じキーは追加順のまま
			list = list.OrderBy(b => b.sortkey, Comparer<K>.Default).ToList();
		}

		public void Reverse()
		{
			// Reverses in place. For example, (2, a), (1, b), (2, c) sorts to (1, b), (2, a), (2,
			// c) and then reverses to (2, c), (2, a), (1, b), so equal keys end up in reverse
			// insertion order.
			list.Reverse();
		}

		public int Count
		{
			get { return list.Count; }
		}

		public K GetKey(int i)
		{
			return list[i].sortkey;
		}

		/// <summary>
		/// 今の並びのままのキー（重複も含む）
		/// </summary>
		public List<K> Keys
		{
			get
			{
				List<K> keys = new List<K>();
				foreach (Basket<K, V> b in list)
				{
					keys.Add(b.sortkey);
				}
				return keys;
			}
		}

		/// <summary>
		/// 今の並びのままのキー（重複を除く）
		/// </summary>
		public List<K> GetKeysCutOverLap()
		{
			// Duplicates are removed by Equals and GetHashCode, not by the comparer that Search
			// uses.
			return ArrayListLib.OverlapToSingle(Keys);
		}

		/// <summary>
		/// 指定したキーを持つ値
		/// </summary>
		public List<V> Search(K key)
		{
			Comparer<K> comparer = Comparer<K>.Default;
			List<V> result = new List<V>();
			foreach (Basket<K, V> b in list)
			{
				// Searches with the same comparer that Sort uses, and returns the matching values
				// in the current order.
				if (comparer.Compare(b.sortkey, key) == 0)
				{
					result.Add(b.val);
				}
			}
			return result;
		}

		public List<KeyValuePair<K, V>> GetKeyValuePairList()
		{
			List<KeyValuePair<K, V>> result = new List<KeyValuePair<K, V>>();
			foreach (Basket<K, V> b in list)
			{
				result.Add(new KeyValuePair<K, V>(b.sortkey, b.val));
			}
			return result;
		}

		public ICollection<Basket<K, V>> BasketCollection
		{
			// Returns the inner list itself. Because Sort assigns a new list, a collection
			// obtained before Sort keeps the old order.
			get { return list; }
		}
	}

	/// <summary>
	/// キーと値を object で持つ ListWithSortKey
	/// </summary>
	public class ListWithSortKey : ListWithSortKey<object, object>
	{
	}
}
