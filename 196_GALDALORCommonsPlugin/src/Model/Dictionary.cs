/*
 * Dictionary keyed by a pair of values. Each two-key member packs the keys into a Tuple, whose
 * equality compares both items, and forwards to the base dictionary, so reading a missing pair
 * throws KeyNotFoundException.
 */
namespace GALDALOR.Commons.Plugin.Model
{
	public class Dictionary<TKey1, TKey2, TValue> : System.Collections.Generic.Dictionary<Tuple<TKey1, TKey2>, TValue>
	{
		public TValue this[TKey1 key1, TKey2 key2]
		{
			get
			{
				return this[Tuple.Create(key1, key2)];
			}
			set
			{
				this[Tuple.Create(key1, key2)] = value;
			}
		}

		public void Add(TKey1 key1, TKey2 key2, TValue value)
		{
			Add(Tuple.Create(key1, key2), value);
		}

		public bool ContainsKey(TKey1 key1, TKey2 key2)
		{
			return ContainsKey(Tuple.Create(key1, key2));
		}

		public bool TryGetValue(TKey1 key1, TKey2 key2, out TValue value)
		{
			return TryGetValue(Tuple.Create(key1, key2), out value);
		}
	}
}
