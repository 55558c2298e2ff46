/*
 * Axis-aligned box over Point3D corners, used by the octree to bound both elements and octants. A
 * box built from a point list starts empty and grows through ExtendBy: the first non-empty
 * argument copies its bounds, and later ones widen them axis by axis. The corner constructor
 * leaves IsEmpty false, so that box counts as non-empty exactly as given. Contains and Intersects
 * compare each axis with eps widening this box on every side.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace Autodesk.SMX.Core
{
	public class Box3D
	{
		public Point3D MinPoint { get; private set; }
		public Point3D MaxPoint { get; private set; }
		public bool IsEmpty { get; private set; }

		/// <summary>
		/// Each point is merged as a zero-size box. With no points, IsEmpty stays true and both
		/// corners keep their default of (0,0,0).
		/// </summary>
		public Box3D(IEnumerable<Point3D> points)
		{
			IsEmpty = true;
			foreach(var point in points)
			{
				ExtendBy(new Box3D(point, point));
			}
		}

		public Box3D(Point3D minPoint, Point3D maxPoint)
		{
			MinPoint = minPoint;
			MaxPoint = maxPoint;
		}

		public void ExtendBy(Box3D other)
		{
			if(other.IsEmpty)
			{
				return;
			}
			if(IsEmpty)
			{
				MinPoint = other.MinPoint;
				MaxPoint = other.MaxPoint;
				IsEmpty = false;
				return;
			}
			// Each axis is merged on its own. For example, (0,0,0)-(1,1,1) extended by
			// (2,-1,0)-(3,0,0) becomes (0,-1,0)-(3,1,1).
			MinPoint = new Point3D(Math.Min(MinPoint.X, other.MinPoint.X), Math.Min(MinPoint.Y, other.MinPoint.Y), Math.Min(MinPoint.Z, other.MinPoint.Z));
			MaxPoint = new Point3D(Math.Max(MaxPoint.X, other.MaxPoint.X), Math.Max(MaxPoint.Y, other.MaxPoint.Y), Math.Max(MaxPoint.Z, other.MaxPoint.Z));
		}

		public Point3D GetCenter()
		{
			return new Point3D((MinPoint.X + MaxPoint.X) / 2.0, (MinPoint.Y + MaxPoint.Y) / 2.0, (MinPoint.Z + MaxPoint.Z) / 2.0);
		}

		public double GetDX()
		{
			return MaxPoint.X - MinPoint.X;
		}

		public bool Contains(Box3D other, double eps)
		{
			return MinPoint.X - eps <= other.MinPoint.X && other.MaxPoint.X <= MaxPoint.X + eps
				&& MinPoint.Y - eps <= other.MinPoint.Y && other.MaxPoint.Y <= MaxPoint.Y + eps
				&& MinPoint.Z - eps <= other.MinPoint.Z && other.MaxPoint.Z <= MaxPoint.Z + eps;
		}

		/// <summary>
		/// Faces that only touch count as meeting, so with eps 0 the x ranges 0..1 and 1..2
		/// intersect.
		/// </summary>
		public bool Intersects(Box3D other, double eps)
		{
			return MinPoint.X - eps <= other.MaxPoint.X && other.MinPoint.X <= MaxPoint.X + eps
				&& MinPoint.Y - eps <= other.MaxPoint.Y && other.MinPoint.Y <= MaxPoint.Y + eps
				&& MinPoint.Z - eps <= other.MaxPoint.Z && other.MinPoint.Z <= MaxPoint.Z + eps;
		}
	}
}
