/*
 * Bidirectional maps between SMX ids and native ids, each stored as IdMapElem pairs in an
 * IndexedTable. The four classes differ only in which side must be unique: a unique index allows
 * one pair per key and makes Add throw on a second, a nonunique index returns every pair for a
 * key. The indexes are not serialized, so each class builds them in its constructor and again
 * after deserialization. AddMap is the normal way in; only IdMap1To1 replaces conflicting pairs,
 * while the others silently skip exact duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Autodesk.SMX.Core
{
	#region IdMapElem
	/// <summary>
	/// One SMX-to-native pair; the parameterless constructor sets both ids to -1 until the XML
	/// attributes fill them in.
	/// </summary>
	[Serializable]
	public class IdMapElem
	{
		[System.Xml.Serialization.XmlAttribute]
		public int SmxId { get; set; }
		[System.Xml.Serialization.XmlAttribute]
		public int NativeId { get; set; }

		public IdMapElem()
		{
			SmxId = -1;
			NativeId = -1;
		}

		public IdMapElem(int smxId, int nativeId)
		{
			SmxId = smxId;
			NativeId = nativeId;
		}

		/// <summary>
		/// Equality compares both ids, while the hash just adds them, so (1,2) and (2,1) share a
		/// hash but are different elements.
		/// </summary>
		public override int GetHashCode()
		{
			return SmxId + NativeId;
		}

		public override bool Equals(object obj)
		{
			if(obj is IdMapElem)
			{
				var idMap = (IdMapElem)obj;
				return SmxId == idMap.SmxId && NativeId == idMap.NativeId;
			}
			return false;
		}
	}
	#endregion

	#region IdMap_1_to_1
	/// <summary>
	/// Strict one-to-one map: each SMX id and each native id appears in at most one pair.
	/// </summary>
	[Serializable]
	public class IdMap1To1 : IndexedTable<IdMapElem>, IEnumerable<IdMapElem>
	{
		[field: NonSerialized]
		public IndexedTableUniqueAccess<IdMapElem> BySmxId { get; private set; }

		[field: NonSerialized]
		public IndexedTableUniqueAccess<IdMapElem> ByNativeId { get; private set; }

		public IdMap1To1()
		{
			BySmxId = AddUniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddUniqueIndex(idMapElem => idMapElem.NativeId);
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			BySmxId = AddUniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddUniqueIndex(idMapElem => idMapElem.NativeId);
		}

		/// <summary>
		/// Makes the new pair win over older ones. Example: with (1,10) and (2,20) stored,
		/// AddMap(1,20) removes (1,10) by SMX id and (2,20) by native id, then adds (1,20).
		/// </summary>
		public void AddMap(int smxId, int nativeId)
		{
			// The exact pair is already stored; removing and re-adding it would be wasted work.
			if(BySmxId.ContainsKey(smxId) && ByNativeId.ContainsKey(nativeId) && BySmxId[smxId].Equals(ByNativeId[nativeId]))
			{
				return;
			}
			if(BySmxId.ContainsKey(smxId))
			{
				RemovElementOfSMXId(smxId);
			}
			if(ByNativeId.ContainsKey(nativeId))
			{
				RemovElementOfNativeId(nativeId);
			}
			Add(new IdMapElem(smxId, nativeId));
		}

		/// <summary>
		/// Unknown ids are ignored rather than raising an error.
		/// </summary>
		public void RemovElementOfSMXId(int smxId)
		{
			if(!BySmxId.ContainsKey(smxId))
			{
				return;
			}
			var idMapElem = BySmxId[smxId];
			RemoveElement(idMapElem);
		}

		public void RemovElementOfNativeId(int nativeId)
		{
			if(!ByNativeId.ContainsKey(nativeId))
			{
				return;
			}
			var idMapElem = ByNativeId[nativeId];
			RemoveElement(idMapElem);
		}

		public IEnumerator<IdMapElem> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}
	}
	#endregion

	#region IdMap_1_to_N
	/// <summary>
	/// One SMX id may map to many native ids, but each native id belongs to one SMX id; BySmxId
	/// returns null for an unknown id.
	/// </summary>
	[Serializable]
	public class IdMap1ToN : IndexedTable<IdMapElem>, IEnumerable<IdMapElem>
	{
		[field: NonSerialized]
		public IndexedTableNonuniqueAccess<IdMapElem> BySmxId { get; private set; }

		[field: NonSerialized]
		public IndexedTableUniqueAccess<IdMapElem> ByNativeId { get; private set; }

		public IdMap1ToN()
		{
			BySmxId = AddNonuniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddUniqueIndex(idMapElem => idMapElem.NativeId);
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			BySmxId = AddNonuniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddUniqueIndex(idMapElem => idMapElem.NativeId);
		}

		public void AddMap(int smxId, int nativeId)
		{
			var newIdMapElem = new IdMapElem(smxId, nativeId);
			// An equal pair would make Add throw, so exact duplicates are skipped; a native id
			// already used with another SMX id still throws from the unique index.
			if(_elements.Contains(newIdMapElem))
			{
				return;
			}
			Add(newIdMapElem);
		}

		public IEnumerator<IdMapElem> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}
	}
	#endregion

	#region IdMap_N_to_1
	/// <summary>
	/// Many native ids may share... each SMX id maps to one native id, while a native id may belong
	/// to several SMX ids; reusing an SMX id with a different native id makes Add throw.
	/// </summary>
	[Serializable]
	public class IdMapNTo1 : IndexedTable<IdMapElem>, IEnumerable<IdMapElem>
	{
		[field: NonSerialized]
		public IndexedTableUniqueAccess<IdMapElem> BySmxId { get; private set; }

		[field: NonSerialized]
		public IndexedTableNonuniqueAccess<IdMapElem> ByNativeId { get; private set; }

		public IdMapNTo1()
		{
			BySmxId = AddUniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddNonuniqueIndex(idMapElem => idMapElem.NativeId);
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			BySmxId = AddUniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddNonuniqueIndex(idMapElem => idMapElem.NativeId);
		}

		public void AddMap(int smxId, int nativeId)
		{
			var newIdMapElem = new IdMapElem(smxId, nativeId);
			if(_elements.Contains(newIdMapElem))
			{
				return;
			}
			Add(newIdMapElem);
		}

		public IEnumerator<IdMapElem> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}
	}
	#endregion

	#region IdMap_N_to_N
	/// <summary>
	/// Many-to-many map: only an exact duplicate pair is refused, and both lookups return sets of
	/// pairs.
	/// </summary>
	[Serializable]
	public class IdMapNToN : IndexedTable<IdMapElem>, IEnumerable<IdMapElem>
	{
		[field: NonSerialized]
		public IndexedTableNonuniqueAccess<IdMapElem> BySmxId { get; private set; }

		[field: NonSerialized]
		public IndexedTableNonuniqueAccess<IdMapElem> ByNativeId { get; private set; }

		public IdMapNToN()
		{
			BySmxId = AddNonuniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddNonuniqueIndex(idMapElem => idMapElem.NativeId);
		}

		[OnDeserialized]
		void OnDeserialized(StreamingContext context)
		{
			BySmxId = AddNonuniqueIndex(idMapElem => idMapElem.SmxId);
			ByNativeId = AddNonuniqueIndex(idMapElem => idMapElem.NativeId);
		}

		public void AddMap(int smxId, int nativeId)
		{
			var newIdMapElem = new IdMapElem(smxId, nativeId);
			if(_elements.Contains(newIdMapElem))
			{
				return;
			}
			Add(newIdMapElem);
		}

		public IEnumerator<IdMapElem> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _elements.GetEnumerator();
		}
	}
	#endregion
}
