/*
 * Keeps its own copy of the given points and computes their bounding box once, in the constructor;
 * since the copy never changes afterwards, BoundingBox stays in step with what enumeration
 * returns.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Media.Media3D;

namespace Autodesk.SMX.Core
{
	public class Contour3D : IEnumerable<Point3D>
	{
		private List<Point3D> _points;
		public Box3D BoundingBox { get; private set; }

		public Contour3D(IEnumerable<Point3D> points)
		{
			_points = new List<Point3D>(points);
			BoundingBox = new Box3D(_points);
		}

		public IEnumerator<Point3D> GetEnumerator()
		{
			return _points.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _points.GetEnumerator();
		}
	}
}
