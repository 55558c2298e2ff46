/*
 * The two index kinds behind IndexedTable: each turns an element into a key with the stored
 * selector and keeps a dictionary from key to element(s). The table calls CanAddElement on all
 * indexes before AddElement on any; keys are compared with the boxed value's Equals, so equal ints
 * match.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Autodesk.SMX.Core
{
	public abstract class IndexedTableIndex<T>
	{
		public Func<T, object> PropertySelector { get; protected set; }

		protected IndexedTableIndex(Func<T, object> selector)
		{
			PropertySelector = selector;
		}

		internal abstract bool CanAddElement(T element);
		internal abstract void AddElement(T element);
		internal abstract void RemoveElement(T element);
		internal abstract bool ContainsKey(object key);
	}

	public class IndexedTableNonuniqueIndex<T> : IndexedTableIndex<T>
	{
		/// <summary>
		/// Each key maps to the set of elements carrying it.
		/// </summary>
		Dictionary<object, HashSet<T>> Map { get; set; }

		public IndexedTableNonuniqueIndex(IEnumerable<T> elements, Func<T, object> selector)
			: base(selector)
		{
			Map = new Dictionary<object, HashSet<T>>();
			foreach(var element in elements)
			{
				AddElement(element);
			}
		}

		internal override bool CanAddElement(T element)
		{
			return true;
		}

		internal override bool ContainsKey(object key)
		{
			return Map.ContainsKey(key);
		}

		internal override void AddElement(T element)
		{
			var key = PropertySelector(element);
			if(!Map.ContainsKey(key))
			{
				Map.Add(key, new HashSet<T>());
			}
			Map[key].Add(element);
		}

		internal override void RemoveElement(T element)
		{
			var key = PropertySelector(element);
			if(Map.ContainsKey(key))
			{
				Map[key].Remove(element);
			}
			// Emptied keys are dropped so ContainsKey is true only while some element still has
			// that key.
			if(Map[key].Count == 0)
			{
				Map.Remove(key);
			}
		}

		/// <summary>
		/// Hands out the live set, so later adds and removes show through it.
		/// </summary>
		internal bool TryGetValueList(object key, out IEnumerable<T> values)
		{
			HashSet<T> set;
			if(Map.TryGetValue(key, out set))
			{
				values = set;
				return true;
			}
			values = null;
			return false;
		}
	}

	public class IndexedTableUniqueIndex<T> : IndexedTableIndex<T>
	{
		Dictionary<object, T> Map { get; set; }

		public IndexedTableUniqueIndex(IEnumerable<T> elements, Func<T, object> selector)
			: base(selector)
		{
			// Throws ArgumentException if the starting elements repeat a key.
			Map = elements.ToDictionary(e => selector(e));
		}

		/// <summary>
		/// The only rule a unique index enforces: the element's key must not be present yet.
		/// </summary>
		internal override bool CanAddElement(T element)
		{
			return ContainsKey(PropertySelector(element)) == false;
		}

		internal override bool ContainsKey(object key)
		{
			return Map.ContainsKey(key);
		}

		internal override void AddElement(T element)
		{
			Map.Add(PropertySelector(element), element);
		}

		internal override void RemoveElement(T element)
		{
			Map.Remove(PropertySelector(element));
		}

		internal bool TryGetValue(object key, out T value)
		{
			return Map.TryGetValue(key, out value);
		}
	}
}
