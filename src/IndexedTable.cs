/*
 * In-memory table of distinct elements with any number of keyed indexes, each defined by a lambda
 * selecting one member. Add and RemoveElement keep the element set and every index in step;
 * lookups go through access objects that carry the indexed member back into GetBy, GetListBy or
 * ContainsKey. A unique index refuses a second element with the same key, a nonunique one groups
 * elements per key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace Autodesk.SMX.Core
{
	[Serializable]
	public class IndexedTable<T>
	{
		[NonSerialized]
		Dictionary<MemberInfo, IndexedTableIndex<T>> _indexes = new Dictionary<MemberInfo, IndexedTableIndex<T>>();
		protected HashSet<T> _elements = new HashSet<T>();

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			// indexes are not serialized: the derived tables add them again, so the set must hold its elements first
			_elements.OnDeserialization(this);
			_indexes = new Dictionary<MemberInfo, IndexedTableIndex<T>>();
		}

		public int Count
		{
			get { return _elements.Count; }
		}
		public IndexedTableUniqueAccess<T> AddUniqueIndex(Expression<Func<T, object>> propertySelectorExpression)
		{
			return (IndexedTableUniqueAccess<T>)AddIndex(propertySelectorExpression, true);
		}

		public IndexedTableNonuniqueAccess<T> AddNonuniqueIndex(Expression<Func<T, object>> propertySelectorExpression)
		{
			return (IndexedTableNonuniqueAccess<T>)AddIndex(propertySelectorExpression, false);
		}

		/// <summary>
		/// An index added to a table that already holds elements is filled from them at once; a
		/// unique index over existing duplicate keys fails inside ToDictionary.
		/// </summary>
		IndexedTableAccess<T> AddIndex(Expression<Func<T, object>> propertySelectorExpression, bool unique)
		{
			// MemberExpressionは convertをネストしてもっている可能性がある
			Expression bodyExpression = propertySelectorExpression.Body;

			// Only one Convert layer is removed, which covers value-type members boxed to object,
			// as in e => e.SmxId.
			if(bodyExpression.NodeType == ExpressionType.Convert)
			{
				bodyExpression = ((UnaryExpression)bodyExpression).Operand;
			}

			if(!(bodyExpression is MemberExpression))
			{
				throw new InvalidOperationException("the expression should be member expression");
			}

			MemberExpression memberExpression = (MemberExpression)bodyExpression;

			if(memberExpression.Member == null)
			{
				throw new InvalidOperationException("the expression should provide member");
			}

			var member = memberExpression.Member;

			if(member == null)
			{
				throw new InvalidOperationException("given Property does not exists");
			}

			if(_indexes.ContainsKey(member))
			{
				throw new InvalidOperationException("Index for property already exists");
			}

			// The compiled delegate computes each element's key; the member is only used to find
			// the index again.
			var func = propertySelectorExpression.Compile();

			IndexedTableIndex<T> index;

			if(unique)
			{
				index = new IndexedTableUniqueIndex<T>(_elements, func);
				_indexes.Add(member, index);

				return new IndexedTableUniqueAccess<T>(member, this);
			}
			else
			{
				index = new IndexedTableNonuniqueIndex<T>(_elements, func);
				_indexes.Add(member, index);

				return new IndexedTableNonuniqueAccess<T>(member, this);
			}
		}

		/// <summary>
		/// Duplicates (by the element's Equals) throw rather than being ignored.
		/// </summary>
		public void Add(T element)
		{
			if(_elements.Contains(element))
			{
				throw new InvalidOperationException("Element already exists in IndexedTable");
			}

			// All indexes are checked before any is changed, so a refused element leaves every
			// index and the set untouched.
			foreach(var index in _indexes.Values)
			{
				if(!index.CanAddElement(element))
				{
					throw new InvalidOperationException("Cannot add element to table");
				}
			}

			foreach(var index in _indexes.Values)
			{
				index.AddElement(element);
			}

			_elements.Add(element);
		}

		/// <summary>
		/// Removing from the indexes first lets them compute keys from an element that is still
		/// consistent with the set.
		/// </summary>
		public void RemoveElement(T element)
		{
			if(!_elements.Contains(element))
			{
				throw new InvalidOperationException("Element does not exists in IndexedTable");
			}

			foreach(var index in _indexes.Values)
			{
				index.RemoveElement(element);
			}

			_elements.Remove(element);
		}

		public bool Contains(T element)
		{
			return _elements.Contains(element);
		}

		internal T GetBy(MemberInfo memberForIndex, object key)
		{
			var indexBase = _indexes[memberForIndex];
			if(!(indexBase is IndexedTableUniqueIndex<T>))
			{
				throw new InvalidOperationException("Using GetBy for non-unique index!");
			}
			IndexedTableUniqueIndex<T> index = (IndexedTableUniqueIndex<T>)indexBase;
			T returnValue = default(T);
			index.TryGetValue(key, out returnValue);//not found returns default(T) = null
			return returnValue;
		}

		/// <summary>
		/// Returns null, not an empty sequence, when no element has the key.
		/// </summary>
		internal IEnumerable<T> GetListBy(MemberInfo memberForIndex, object key)
		{
			var indexBase = _indexes[memberForIndex];
			if(!(indexBase is IndexedTableNonuniqueIndex<T>))
			{
				throw new InvalidOperationException("Using GetListBy for unique index!");
			}
			IndexedTableNonuniqueIndex<T> index = (IndexedTableNonuniqueIndex<T>)indexBase;
			IEnumerable<T> value = null;
			index.TryGetValueList(key, out value);
			return value;
		}

		/// <summary>
		/// Throws KeyNotFoundException from the dictionary if no index was added for the member.
		/// </summary>
		public bool ContainsKey(MemberInfo memberForIndex, object key)
		{
			return _indexes[memberForIndex].ContainsKey(key);
		}
	}
}
