/*
 * Tolerance comparisons: points match when each coordinate differs by at most Eps, and spring
 * moduli match when they differ by at most a millionth of the larger magnitude.
 */
using System;
using System.Windows.Media.Media3D;

namespace Autodesk.SMX.Core
{
	public static class Geometry
	{
		public const double Eps = 1e-6;
		public static readonly Vector3D VectorEps = new Vector3D(Eps, Eps, Eps);

		const double RelativeModulusTolerance = 1e-6;

		public static bool PointsEqual(Point3D point1, Point3D point2)
		{
			return Math.Abs(point1.X - point2.X) <= Eps && Math.Abs(point1.Y - point2.Y) <= Eps && Math.Abs(point1.Z - point2.Z) <= Eps;
		}

		public static bool SpringModulusEqual(double modulus1, double modulus2)
		{
			return RelativelyEqual(modulus1, modulus2);
		}

		public static bool RotSpringModulusEqual(double modulus1, double modulus2)
		{
			return RelativelyEqual(modulus1, modulus2);
		}

		static bool RelativelyEqual(double value1, double value2)
		{
			// 1000 and 1000.000001 are equal, since the difference 1e-6 is at most about 1e-3. Two
			// zeros are equal because 0 ≤ 0.
			return Math.Abs(value1 - value2) <= RelativeModulusTolerance * Math.Max(Math.Abs(value1), Math.Abs(value2));
		}
	}
}
