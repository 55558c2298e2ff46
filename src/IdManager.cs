/*
 * Hands out ids one above the largest id registered so far. Reading FreeId reserves nothing, so
 * callers must register each id they actually use.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SMX.Core
{
	class IdManager
	{
		int _maxId;

		public IdManager()
		{
			Reset();
		}

		internal int FreeId
		{
			get
			{
				return _maxId + 1;
			}
		}

		internal void RegisterId(int id)
		{
			// Only the maximum is kept, so ids at or below it (including negatives) change
			// nothing; after Reset the first FreeId is 1.
			_maxId = Math.Max(_maxId, id);
		}

		internal void RegisterIds(IEnumerable<int> ids)
		{
			foreach(var id in ids)
			{
				RegisterId(id);
			}
		}

		internal void Reset()
		{
			_maxId = 0;
		}
	}
}
