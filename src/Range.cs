/*
 * Set of disjoint numeric intervals stored by start value. AddRange merges a new interval with
 * every interval it touches, and RemoveRange splits or trims them; endpoints within Geometry.Eps
 * count as touching.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SMX.Core
{
	public class Range
	{
		public class AtomRange
		{
			public double Start { get; private set; }
			public double End { get; private set; }

			public AtomRange(double start, double end)
			{
				Start = start;
				End = end;
			}
		}
		public IEnumerable<AtomRange> SimpleRanges { get { return _atomRanges.Values; } }
		private SortedDictionary<double, AtomRange> _atomRanges = new SortedDictionary<double, AtomRange>();

		public Range()
		{

		}

		public Range(double start, double end)
		{
			AddRange(start, end);
		}

		/// <summary>
		/// Example: with [0,2] and [5,7] stored, AddRange(1,6) finds the end 2 and the start 5
		/// inside [1-Eps, 6+Eps] and replaces both with [0,7]; an interval already covered adds
		/// nothing.
		/// </summary>
		public void AddRange(double start, double end)
		{
			var startEps = start - Geometry.Eps;
			var endEps = end + Geometry.Eps;
			var hasContains = SimpleRanges.Any(r => (r.Start - Geometry.Eps <= start) && (end <= r.End + Geometry.Eps));
			if(hasContains)
			{
				return;
			}
			var intersecteds = SimpleRanges.Where(r => (startEps <= r.Start && r.Start <= endEps ) || (startEps <= r.End && r.End <= endEps)).ToArray();
			AtomRange newAtomRange = null;
			if(intersecteds.Count() == 0)
			{
				newAtomRange = new AtomRange(start, end);
			}
			else
			{
				newAtomRange = new AtomRange(Math.Min(start, intersecteds.Min(r => r.Start)), Math.Max(end, intersecteds.Max(r => r.End)));
			}
			foreach(var intersected in intersecteds)
			{
				// Merged intervals are removed by their start key before the combined one is
				// added, so the dictionary never holds overlaps.
				_atomRanges.Remove(intersected.Start);
			}
			_atomRanges.Add(newAtomRange.Start, newAtomRange);
		}

		/// <summary>
		/// Example: [0,10] minus (3,4) splits into [0,3] and [4,10]. With [0,5], [6,7], [8,12],
		/// removing (4,9) drops [6,7], trims [0,5] to [0,4] and trims [8,12] to [9,12].
		/// </summary>
		public void RemoveRange(double start, double end)
		{
			var containing = SimpleRanges.FirstOrDefault(r => (r.Start + Geometry.Eps <= start) && (end <= r.End - Geometry.Eps));
			if(containing != null)
			{
				AtomRange range1 = new AtomRange(containing.Start, start);
				AtomRange range2 = new AtomRange(end, containing.End);
				_atomRanges.Remove(containing.Start);
				_atomRanges.Add(range1.Start, range1);
				_atomRanges.Add(range2.Start, range2);
				return;
			}
			// Past this point no single interval strictly contains the removed span, so each side
			// is handled separately.
			var insides = _atomRanges.Values.Where(r => (start - Geometry.Eps <= r.Start && r.End <= end + Geometry.Eps)).ToArray();
			foreach(var i in insides)
			{
				_atomRanges.Remove(i.Start);
			}
			var leftIntersected = SimpleRanges.FirstOrDefault(r => (r.Start + Geometry.Eps <= start) && (start <= r.End - Geometry.Eps));
			if(leftIntersected != null)
			{
				AtomRange range = new AtomRange(leftIntersected.Start, start);
				_atomRanges.Remove(leftIntersected.Start);
				_atomRanges.Add(range.Start, range);
			}
			var rightIntersected = SimpleRanges.FirstOrDefault(r => (r.Start + Geometry.Eps <= end) && (end <= r.End - Geometry.Eps));
			if(rightIntersected != null)
			{
				AtomRange range = new AtomRange(end, rightIntersected.End);
				_atomRanges.Remove(rightIntersected.Start);
				_atomRanges.Add(range.Start, range);
			}
		}
	}
}
