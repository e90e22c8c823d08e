/*
 * Provides a bounding-box holder and a static hypotenuse helper.
 */
namespace GALDALOR.Nauticus.Hull.CrossSection
{
	using System;

	public class MMinMax
	{
		/// <summary>
		/// Starts inverted so any real coordinate compared against it replaces both the min and the
		/// max.
		/// </summary>
		public double minY = 9.9e+99;
		public double minZ = 9.9e+99;
		public double maxY = -9.9e+99;
		public double maxZ = -9.9e+99;
	}

	///<summary>
	/// Singleton-class for common calculation routines</summary>
	public class MCalc
	{
		public static double hypot(double s1, double s2)
		{
			return Math.Sqrt(s1*s1 + s2*s2);
		}
	}
}
