/*
 * Sorts a list of curve points in place along one chosen coordinate, then drops points that lie
 * within snap distance of the point before them. The public Sort picks a tolerant comparer for X,
 * Y or Z, with Y reversed when the starboard flag is set. It hands that comparer to a private
 * insertion sort, which rebuilds the list and merges near-coincident neighbours.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
	public static class CurvePointsByCoordinateSorter
	{
		/// <summary>
		/// Undefined returns with the list untouched and unmerged, and any value outside the enum
		/// throws; the starboard flag only affects Y.
		/// </summary>
		public static void Sort(EnumCoordinate sortCoordinate, List<CurvePoint> curvePoints, bool isAtStarboardSide = false)
		{
			switch (sortCoordinate)
			{
				case EnumCoordinate.X:
				{
					Sort(curvePoints, CompareX);
					break;
				}

				case EnumCoordinate.Y:
				{
					// Starboard sorts Y from largest to smallest, for example 2, 0, -3 instead of
					// -3, 0, 2.
					if (isAtStarboardSide)
					{
						Sort(curvePoints, CompareNegativeY);
					}
					else
					{
						Sort(curvePoints, CompareY);
					}

					break;
				}

				case EnumCoordinate.Z:
				{
					Sort(curvePoints, CompareZ);
					break;
				}

				case EnumCoordinate.Undefined:
					return;
				default:
					throw new ArgumentOutOfRangeException("sortCoordinate", sortCoordinate, null);
			}
		}

		/// <summary>
		/// Values closer than Tolerance.Snap1D compare equal, so their relative order comes from
		/// the input, not the coordinate.
		/// </summary>
		private static int CompareX(CurvePoint p1, CurvePoint p2)
		{
			if (p2.X - p1.X > Tolerance.Snap1D)
			{
				return -1;
			}

			if (p1.X - p2.X > Tolerance.Snap1D)
			{
				return 1;
			}

			return 0;
		}

		private static int CompareY(CurvePoint p1, CurvePoint p2)
		{
			if (p2.Y - p1.Y > Tolerance.Snap1D)
			{
				return -1;
			}

			if (p1.Y - p2.Y > Tolerance.Snap1D)
			{
				return 1;
			}

			return 0;
		}

		private static int CompareZ(CurvePoint p1, CurvePoint p2)
		{
			if (p2.Z - p1.Z > Tolerance.Snap1D)
			{
				return -1;
			}

			if (p1.Z - p2.Z > Tolerance.Snap1D)
			{
				return 1;
			}

			return 0;
		}

		private static int CompareNegativeY(CurvePoint p1, CurvePoint p2)
		{
			if (p2.Y - p1.Y > Tolerance.Snap1D)
			{
				return 1;
			}

			if (p1.Y - p2.Y > Tolerance.Snap1D)
			{
				return -1;
			}

			return 0;
		}

		private static void Sort(List<CurvePoint> curvePoints, Comparison<CurvePoint> comparison)
		{
			List<CurvePoint> curvePointList = new List<CurvePoint>();
			foreach (CurvePoint curvePoint in curvePoints)
			{
				bool inserted = false;
				if (curvePointList.Count == 0)
				{
					curvePointList.Add(curvePoint);
				}
				else
				{
					// Scans back from the end and inserts just after the last point that is not
					// greater, so equal points keep input order; for example X values 3, 1, 2
					// build [3], then [1, 3] through the insert at 0, then [1, 2, 3].
					for (int index = curvePointList.Count - 1; index >= 0; --index)
					{
						if (comparison(curvePointList[index], curvePoint) <= 0)
						{
							if (index == curvePointList.Count - 1)
							{
								curvePointList.Add(curvePoint);
								inserted = true;
								break;
							}

							curvePointList.Insert(index + 1, curvePoint);
							inserted = true;
							break;
						}
					}

					if (!inserted)
					{
						curvePointList.Insert(0, curvePoint);
					}
				}
			}

			curvePoints.Clear();
			if (curvePointList.Count == 0)
			{
				return;
			}

			CurvePoint curvePoint1 = curvePointList[0];
			curvePoints.Add(curvePoint1);
			// Each point is compared with the one just before it in sorted order, whether or not
			// that one was kept; a point within snap distance is dropped, and its outgoing angle
			// code, angle and direction are copied onto curvePoint1.
			for (int index = 1; index < curvePointList.Count; ++index)
			{
				CurvePoint p2 = curvePointList[index];
				double dx = curvePoint1.X - p2.X;
				double dy = curvePoint1.Y - p2.Y;
				double dz = curvePoint1.Z - p2.Z;
				if (dx * dx + dy * dy + dz * dz < Tolerance.SnapSquared)
				{
					curvePoint1.AngleOutCode = p2.AngleOutCode;
					curvePoint1.AngleOut = p2.AngleOut;
					curvePoint1.DirectionOut = p2.DirectionOut;
				}
				else
				{
					curvePoints.Add(p2);
				}

				curvePoint1 = p2;
			}
		}
	}
}
