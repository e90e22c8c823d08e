/*
 * Measures axis-aligned rectangles and boxes given as minimum and maximum corners. It gives their
 * area or volume, the area or volume they share, and the deviation between them. The deviation is
 * both sizes minus twice the shared part, i.e. the part covered by only one of them. The overlap
 * and deviation methods reject any box whose minimum exceeds its maximum. The overlap methods then
 * build the intersection box from the larger minima and smaller maxima and hand it to MUTArea or
 * MUTVolume. Those two return zero for any non-positive extent, which is how disjoint or merely
 * touching boxes end up with zero overlap.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	public class MUTGeometry
	{
		/// <summary>
		/// Returns width times height, or zero when either extent is zero or negative. Reversed
		/// corners are not an error here, unlike in the callers.
		/// </summary>
		public static double MUTArea(double x1,double y1,double x2,double y2)
		{
			double dSizeX = x2 - x1;
			double dSizeY = y2 - y1;
			double dArea = 0;
			if (dSizeX > 0 && dSizeY > 0)
				dArea = dSizeX * dSizeY;
			return dArea;
		}

		/// <summary>
		/// This function calculates the overlap between two rectangles described by the minimum and maximum (x,y) values.
		/// </summary>
		/// <returns>The overlaping area between the rectanles.</returns>
		public static double MUT2DOverlap(
			double x1A,double y1A,double x2A,double y2A
			,double x1B,double y1B,double x2B,double y2B)
		{
			// Equal minimum and maximum are accepted, giving a flat rectangle of zero area; only a
			// minimum strictly above the maximum throws.
			if (x1A > x2A)
				throw new ApplicationException("MinX (" + x1A.ToString() + ") is bigger than MaxX (" + x2A.ToString() + ") for rectangle A. [MUT2DOverlap]");
			if (y1A > y2A)
				throw new ApplicationException("MinY (" + y1A.ToString() + ") is bigger than MaxY (" + y2A.ToString() + ") for rectangle A. [MUT2DOverlap]");

			if (x1B > x2B)
				throw new ApplicationException("MinX (" + x1B.ToString() + ") is bigger than MaxX (" + x2B.ToString() + ") for rectangle B. [MUT2DOverlap]");
			if (y1B > y2B)
				throw new ApplicationException("MinY (" + y1B.ToString() + ") is bigger than MaxY (" + y2B.ToString() + ") for rectangle B. [MUT2DOverlap]");

			// Intersection corners take the larger minimum and the smaller maximum on each axis.
			// For disjoint inputs such as x 0..4 and 5..7 this gives x1=5 and x2=4, a negative
			// width that MUTArea turns into zero.
			double x1 = Math.Max(x1A,x1B);
			double y1 = Math.Max(y1A,y1B);
			double x2 = Math.Min(x2A,x2B);
			double y2 = Math.Min(y2A,y2B);

			return MUTArea(x1,y1,x2,y2);
		}

		/// <summary>
		/// This function calculates the deviation (in terms of area) between two rectangles described by the minimum and maximum (x,y) values.
		/// </summary>
		/// <returns>The sum of both areas less twice the overlaping area.</returns>
		public static double MUT2DDeviation(
			double x1A,double y1A,double x2A,double y2A
			,double x1B,double y1B,double x2B,double y2B)
		{
			if (x1A > x2A)
				throw new ApplicationException("MinX (" + x1A.ToString() + ") is bigger than MaxX (" + x2A.ToString() + ") for rectangle A. [MUT2DDeviation]");
			if (y1A > y2A)
				throw new ApplicationException("MinY (" + y1A.ToString() + ") is bigger than MaxY (" + y2A.ToString() + ") for rectangle A. [MUT2DDeviation]");

			if (x1B > x2B)
				throw new ApplicationException("MinX (" + x1B.ToString() + ") is bigger than MaxX (" + x2B.ToString() + ") for rectangle B. [MUT2DDeviation]");
			if (y1B > y2B)
				throw new ApplicationException("MinY (" + y1B.ToString() + ") is bigger than MaxY (" + y2B.ToString() + ") for rectangle B. [MUT2DDeviation]");

			double areaA = MUTArea(x1A,y1A,x2A,y2A);
			double areaB = MUTArea(x1B,y1B,x2B,y2B);
			double dOverlap = MUT2DOverlap(x1A,y1A,x2A,y2A , x1B,y1B,x2B,y2B);

			// Example: A (0,0)-(4,3) has area 12 and B (2,1)-(6,5) has area 16. Their intersection
			// (2,1)-(4,3) has area 4, so the result is 12+16-8=20. Identical rectangles give 0.
			return areaA + areaB - 2*dOverlap;
		}

		/// <summary>
		/// Three-axis form of MUTArea: the product of the three extents, or zero if any extent is
		/// not positive.
		/// </summary>
		public static double MUTVolume(double x1,double y1,double z1,double x2,double y2,double z2)
		{
			double dSizeX = x2 - x1;
			double dSizeY = y2 - y1;
			double dSizeZ = z2 - z1;
			double dVolume = 0;
			if (dSizeX > 0 && dSizeY > 0 && dSizeZ > 0)
				dVolume = dSizeX * dSizeY * dSizeZ;
			return dVolume;
		}

		/// <summary>
		/// This function calculates the overlap between two 3D rectangles described by the minimum and maximum (x,y,z) values.
		/// </summary>
		/// <returns>The overlaping volume between the rectanles.</returns>
		public static double MUT3DOverlap(
			double x1A,double y1A,double z1A,double x2A,double y2A,double z2A
			,double x1B,double y1B,double z1B,double x2B,double y2B,double z2B)
		{
			if (x1A > x2A)
				throw new ApplicationException("MinX (" + x1A.ToString() + ") is bigger than MaxX (" + x2A.ToString() + ") for rectangle A. [MUT3DOverlap]");
			if (y1A > y2A)
				throw new ApplicationException("MinY (" + y1A.ToString() + ") is bigger than MaxY (" + y2A.ToString() + ") for rectangle A. [MUT3DOverlap]");
			if (z1A > z2A)
				throw new ApplicationException("MinZ (" + z1A.ToString() + ") is bigger than MaxZ (" + z2A.ToString() + ") for rectangle A. [MUT3DOverlap]");

			if (x1B > x2B)
				throw new ApplicationException("MinX (" + x1B.ToString() + ") is bigger than MaxX (" + x2B.ToString() + ") for rectangle B. [MUT3DOverlap]");
			if (y1B > y2B)
				throw new ApplicationException("MinY (" + y1B.ToString() + ") is bigger than MaxY (" + y2B.ToString() + ") for rectangle B. [MUT3DOverlap]");
			if (z1B > z2B)
				throw new ApplicationException("MinZ (" + z1B.ToString() + ") is bigger than MaxZ (" + z2B.ToString() + ") for rectangle B. [MUT3DOverlap]");

			// Same intersection as the 2D case, on three axes; a gap on any single axis makes the
			// volume zero.
			double x1 = Math.Max(x1A,x1B);
			double y1 = Math.Max(y1A,y1B);
			double z1 = Math.Max(z1A,z1B);
			double x2 = Math.Min(x2A,x2B);
			double y2 = Math.Min(y2A,y2B);
			double z2 = Math.Min(z2A,z2B);

			return MUTVolume(x1,y1,z1,x2,y2,z2);
		}

		/// <summary>
		/// This function calculates the deviation (in terms of volume) between two 3D rectangles described by the minimum and maximum (x,y,z) values.
		/// </summary>
		/// <returns>The sum of both volumes less twice the overlaping volume.</returns>
		public static double MUT3DDeviation(
			double x1A,double y1A,double z1A,double x2A,double y2A,double z2A
			,double x1B,double y1B,double z1B,double x2B,double y2B,double z2B)
		{
			if (x1A > x2A)
				throw new ApplicationException("MinX (" + x1A.ToString() + ") is bigger than MaxX (" + x2A.ToString() + ") for rectangle A. [MUT3DOverlap]");
			if (y1A > y2A)
				throw new ApplicationException("MinY (" + y1A.ToString() + ") is bigger than MaxY (" + y2A.ToString() + ") for rectangle A. [MUT3DOverlap]");
			if (z1A > z2A)
				throw new ApplicationException("MinZ (" + z1A.ToString() + ") is bigger than MaxZ (" + z2A.ToString() + ") for rectangle A. [MUT3DOverlap]");

			if (x1B > x2B)
				throw new ApplicationException("MinX (" + x1B.ToString() + ") is bigger than MaxX (" + x2B.ToString() + ") for rectangle B. [MUT3DOverlap]");
			if (y1B > y2B)
				throw new ApplicationException("MinY (" + y1B.ToString() + ") is bigger than MaxY (" + y2B.ToString() + ") for rectangle B. [MUT3DOverlap]");
			if (z1B > z2B)
				throw new ApplicationException("MinZ (" + z1B.ToString() + ") is bigger than MaxZ (" + z2B.ToString() + ") for rectangle B. [MUT3DOverlap]");

			double volA = MUTVolume(x1A,y1A,z1A,x2A,y2A,z2A);
			double volB = MUTVolume(x1B,y1B,z1B,x2B,y2B,z2B);
			// The overlap call repeats the input checks already done above. Example: cubes
			// (0,0,0)-(2,2,2) and (1,1,1)-(3,3,3) have volume 8 each and overlap in
			// (1,1,1)-(2,2,2) with volume 1, giving 8+8-2=14.
			double dOverlap = MUT3DOverlap(x1A,y1A,z1A,x2A,y2A,z2A , x1B,y1B,z1B,x2B,y2B,z2B);
			return volA + volB - 2*dOverlap;
		}
	}
}
