/*
 * Lookup handles returned when an index is added: each stores the indexed member and its table and
 * forwards every call to that table, so the handle follows later adds and removes.
 */
using System.Collections.Generic;

namespace Autodesk.SMX.Core
{
	public abstract class IndexedTableAccess<T>
	{
		protected System.Reflection.MemberInfo _memberForIndex;
		protected IndexedTable<T> _indexedTable;

		internal IndexedTableAccess(System.Reflection.MemberInfo memberForIndex, IndexedTable<T> indexedTable)
		{
			_memberForIndex = memberForIndex;
			_indexedTable = indexedTable;
		}

		public bool ContainsKey(object key)
		{
			return _indexedTable.ContainsKey(_memberForIndex, key);
		}
	}

	public class IndexedTableUniqueAccess<T> : IndexedTableAccess<T>
	{
		internal IndexedTableUniqueAccess(System.Reflection.MemberInfo memberForIndex, IndexedTable<T> indexedTable)
			: base(memberForIndex, indexedTable)
		{

		}

		/// <summary>
		/// Yields default(T), which is null for classes, when the key is missing.
		/// </summary>
		public T this[object key]
		{
			get { return _indexedTable.GetBy(_memberForIndex, key); }
		}
	}

	public class IndexedTableNonuniqueAccess<T> : IndexedTableAccess<T>
	{
		internal IndexedTableNonuniqueAccess(System.Reflection.MemberInfo memberForIndex, IndexedTable<T> indexedTable)
			: base(memberForIndex, indexedTable)
		{

		}

		/// <summary>
		/// Yields null when the key is missing, otherwise the index's own set of matching elements.
		/// </summary>
		public IEnumerable<T> this[object key]
		{
			get { return _indexedTable.GetListBy(_memberForIndex, key); }
		}
	}
}
