using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model
{
	public class WaterlineAreaHelper : IWaterlineAreaHelper
	{
		private readonly GlobalGeometryAndRoomsService _service;

		public WaterlineAreaHelper(GlobalGeometryAndRoomsService service)
		{
			_service = service;
		}

		public double GetWaterlineArea(double draught)
		{
			// A draught below the snap tolerance is treated as no waterplane at all.
			if (draught < Tolerance.Snap1D)
			{
				return 0;
			}

			var shellBodies = GeometryHelper.GetOuterShellSurfaces(_service.StructuralModelParts);

			var intersectionCurve = Curve.CreateIntersectionCurve();
			IntersectHelper.IntersectPlaneSurfaces(intersectionCurve, new PlaneObject(EnumCoordinate.Z, draught), shellBodies, EnumSortCriterion.Undefined, null, null, 16, out _);

			if (intersectionCurve.CurvePoints.Count <= 0)
			{
				return 0;
			}
			intersectionCurve.CreateCurveSegments();
			bool allPointsOnPort = true;
			bool allPointsOnSB = true;
			// Both flags start true and are cleared by GetAreaFromCurve when a point lies clearly
			// on that side of the centre line.
			var area = GetAreaFromCurve(intersectionCurve, ref allPointsOnPort, ref allPointsOnSB);
			// If every point lies on one side, or on the centre line, the curve covers half the
			// hull and the area is doubled.
			if (allPointsOnPort | allPointsOnSB)
			{
				return area * 2;
			}
			return area;
		}

		public double GetWaterlineAreaForwardOf(double xPos, double draught)
		{
			if (draught < Tolerance.Snap1D)
			{
				return 0;
			}

			var shellBodies = GeometryHelper.GetOuterShellSurfaces(_service.StructuralModelParts);

			var intersectionCurve = Curve.CreateIntersectionCurve();
			IntersectHelper.IntersectPlaneSurfaces(intersectionCurve, new PlaneObject(EnumCoordinate.Z, draught), shellBodies, EnumSortCriterion.Undefined, null, null, 8, out _);

			if (intersectionCurve.CurvePoints.Count <= 0)
			{
				return 0;
			}
			intersectionCurve.CreateCurveSegments();
			// Only the part of the waterline forward of xPos is kept before the area is taken.
			intersectionCurve.Trim(EnumIntersectPlane.X, xPos, GeometryRestrictions.GreaterThan, true);
			bool allPointsOnPort = true;
			bool allPointsOnSB = true;
			var area = GetAreaFromCurve(intersectionCurve, ref allPointsOnPort, ref allPointsOnSB);
			if (allPointsOnPort | allPointsOnSB)
			{
				return area * 2;
			}
			return area;
		}

		private const double TOLERANCE = 0.001;

		/// <summary>
		/// Area at the forecastle deck forward of the larger of x02AftofFP and xAftForecastleDeck,
		/// plus the deck area between the forecastle's aft end and x02AftofFP when the forecastle
		/// stops forward of that point.
		/// </summary>
		public double GetUpperDeckWaterlineArea(double x02AftofFP, double dept, double xAftForecastleDeck, double zAtForcastleDeck)
		{
			if (zAtForcastleDeck < Tolerance.Snap1D)
			{
				return 0;
			}

			var shellBodies = GeometryHelper.GetOuterShellSurfaces(_service.StructuralModelParts);

			// The plane sits just below the deck so it cuts the shell rather than lying on the
			// deck edge.
			var planeZ = zAtForcastleDeck - TOLERANCE;
			var xPos = xAftForecastleDeck;
			if (x02AftofFP > xAftForecastleDeck)
			{
				xPos = x02AftofFP;
			}

			var intersectionCurve = Curve.CreateIntersectionCurve();
			IntersectHelper.IntersectPlaneSurfaces(intersectionCurve, new PlaneObject(EnumCoordinate.Z, planeZ), shellBodies, EnumSortCriterion.Undefined, null, null, 8, out _);

			if (intersectionCurve.CurvePoints.Count <= 0)
			{
				return 0;
			}
			intersectionCurve.CreateCurveSegments();
			intersectionCurve.Trim(EnumIntersectPlane.X, xPos, GeometryRestrictions.GreaterThan, true);
			bool allPointsOnPort = true;
			bool allPointsOnSB = true;
			var area = GetAreaFromCurve(intersectionCurve, ref allPointsOnPort, ref allPointsOnSB);

			var sternArea = 0.0;
			// Stern area is only added when the forecastle curve begins forward of x02AftofFP;
			// otherwise the forecastle curve already reaches the limit.
			if (intersectionCurve.BoundingBox.MinPoint.X > x02AftofFP + Tolerance.SnapTolerant)
			{
				var planeZStern = dept - TOLERANCE;
				var intersectionCurveStern = Curve.CreateIntersectionCurve();
				IntersectHelper.IntersectPlaneSurfaces(intersectionCurveStern, new PlaneObject(EnumCoordinate.Z, planeZStern), shellBodies, EnumSortCriterion.Undefined, null, null, 8, out _);

				if (intersectionCurveStern.CurvePoints.Count <= 0)
				{
					// A missing deck curve makes the whole result zero, including the forecastle
					// area already found.
					return 0;
				}
				intersectionCurveStern.CreateCurveSegments();
				if (intersectionCurveStern.IsClosedCurve())
				{
					// The hull is the blunt so we have to be careful...
					// Find the restrictions points: that is the front- and back point of the deck curve at the deck volume and at the given stern limit.
					var intDeckCurve =
						intersectionCurveStern.IntersectAxisAllSolutions(EnumIntersectPlane.X,
							intersectionCurve.BoundingBox.MinPoint.X);
					var intDeckSternLimit =
						intersectionCurveStern.IntersectAxisAllSolutions(EnumIntersectPlane.X, x02AftofFP);
					// A closed deck curve must cross each x-position on exactly two sides, port
					// and starboard; any other count gives zero.
					if (intDeckCurve.Count != 2 || intDeckSternLimit.Count != 2)
					{
						// Something is a bit off.
						return 0;
					}

					// First trim of the most stern part that is not to account for in blunt hull scenario.
					intersectionCurveStern.Trim(EnumIntersectPlane.X,
						intersectionCurveStern.BoundingBox.MaxPoint.X - 1, GeometryRestrictions.LessThan, false);
					// Then trim in the place where the deck curve is also included.
					var restriction1P = intDeckCurve.GetObjectWithMaxValue(cp => cp.Y);
					var restriction1S = intDeckSternLimit.GetObjectWithMaxValue(cp => cp.Y);
					var restriction2P = intDeckCurve.GetObjectWithMinValue(cp => cp.Y);
					var restriction2S = intDeckSternLimit.GetObjectWithMinValue(cp => cp.Y);
					var intersectionCurvePort = intersectionCurveStern.CreateCopy();
					var intersectionCurveSB = intersectionCurveStern.CreateCopy();
					// If the copy reaches below y = 0, the two copies swap roles, so the side
					// handed the larger-y restriction points changes.
					if (intersectionCurvePort.BoundingBox.MinPoint.Y < -Tolerance.Snap)
					{
						// Swap
						var temp = intersectionCurveSB;
						intersectionCurveSB = intersectionCurvePort;
						intersectionCurvePort = temp;
					}
					// Each side copy is trimmed between its own pair of restriction points, those
					// with the larger Y for one and the smaller Y for the other.
					intersectionCurvePort.Trim(restriction1P, restriction1S, false, true);
					intersectionCurveSB.Trim(restriction2P, restriction2S, false, true);

					// Calculate the areas on each side and add them together
					sternArea += GetAreaFromCurve(intersectionCurvePort, ref allPointsOnPort, ref allPointsOnSB);
					sternArea += GetAreaFromCurve(intersectionCurveSB, ref allPointsOnPort, ref allPointsOnSB);
				}
				else
				{
					// Simply get the area and add it - a trimmed for the front area is still what we need to subtract.
					// Find the restrictions points: that is the front- and back point of the deck curve at the deck volume and at the given stern limit.
					var restriction1 =
						intersectionCurveStern.IntersectAxis(EnumIntersectPlane.X,
							intersectionCurve.BoundingBox.MinPoint.X);
					var restriction2 =
						intersectionCurveStern.IntersectAxis(EnumIntersectPlane.X, x02AftofFP);
					intersectionCurveStern.Trim(restriction1, restriction2, false, true);
					sternArea += GetAreaFromCurve(intersectionCurveStern, ref allPointsOnPort, ref allPointsOnSB);
				}
			}

			// Both parts are added as absolute values so the direction of a curve cannot cancel
			// area.
			var totalArea = Math.Abs(area) + Math.Abs(sternArea);
			if (allPointsOnPort | allPointsOnSB)
			{
				return totalArea * 2;
			}
			return totalArea;
		}

		/// <summary>
		/// Integrates Y over X by the trapezoid rule, for example dx 2 and Y values 3 and 5 give 8;
		/// the absolute value removes the sign of the traversal direction.
		/// </summary>
		private static double GetAreaFromCurve(Curve intersectionCurve, ref bool allPointsOnPort, ref bool allPointsOnSB)
		{
			var area = 0.0;

			// Get the points to use for calculations.
			var pointList = GetPointsForAreaCalculation(intersectionCurve);

			if (pointList.Count <= 0)
			{
				return 0;
			}
			var prePoint = pointList[0];
			// The first point is checked here because the loop only checks the earlier point of
			// each pair, and the last point is never checked.
			if (prePoint.Y < 0 - Tolerance.Snap)
			{
				allPointsOnPort = false;
			}
			if (prePoint.Y > 0 + Tolerance.Snap)
			{
				allPointsOnSB = false;
			}
			for (int i = 1; i < pointList.Count; i++)
			{
				Point3D point1 = pointList[i - 1];
				Point3D point2 = pointList[i];
				if (point1.Y < 0 - Tolerance.Snap)
				{
					allPointsOnPort = false;
				}
				if (point1.Y > 0 + Tolerance.Snap)
				{
					allPointsOnSB = false;
				}
				var dx = point2.X - point1.X;
				var avgY = (point1.Y + point2.Y) / 2.0;
				var dArea = dx * avgY;
				area += dArea;
			}
			return Math.Abs(area);
		}

		public double GetMaxZAtXPos(double xPos)
		{
			var shellBodies = GeometryHelper.GetOuterShellSurfacesAtX(_service.StructuralModelParts, xPos);

			var intersectionCurve = Curve.CreateIntersectionCurve();
			IntersectHelper.IntersectPlaneSurfaces(intersectionCurve, new PlaneObject(EnumCoordinate.X, xPos), shellBodies, EnumSortCriterion.Undefined, null, null, 0, out var entryList);

			if (intersectionCurve.CurvePoints.Count <= 0)
			{
				return 0;
			}

			// The highest edge point is taken over every intersected face; a result below zero is
			// returned as 0.
			return GetMazZFromEntryList(entryList);
		}

		private static double GetMazZFromEntryList(ListFaceIntersectEntry entryList)
		{
			var maxZ = 0.0;
			foreach (var surface in entryList)
			{
				foreach (var edgeCurve in surface.EdgePoints)
				{
					if (edgeCurve.Point3D.Z > maxZ)
					{
						maxZ = edgeCurve.Point3D.Z;
					}
				}
			}
			return maxZ;
		}

		public double GetMinXAtZPos(double zPos)
		{
			var shellBodies = GeometryHelper.GetOuterShellSurfaces(_service.StructuralModelParts);

			var intersectionCurve = Curve.CreateIntersectionCurve();
			IntersectHelper.IntersectPlaneSurfaces(intersectionCurve, new PlaneObject(EnumCoordinate.Z, zPos - 0.001), shellBodies, EnumSortCriterion.Undefined, null, null, 2, out _);

			if (intersectionCurve.CurvePoints.Count <= 0)
			{
				return 0;
			}

			// Positions aft of x = 0 are clamped to 0.
			return Math.Max(0, intersectionCurve.BoundingBox.MinPoint.X);
		}

		private static List<Point3D> GetPointsForAreaCalculation(Curve intCurve)
		{
			var pointList = new List<Point3D>();
			if (intCurve == null)
			{
				return pointList;
			}

			// Use the best quality setting if we are looking for the waterline as it is in the middle of the
			// Ship where things are important. If we on the other hand are looking for smaller areas elsewhere,
			// We cannot know the shape a priory and therefore we have to pick the best numbers (low quality is not good enough).
			var quality = intCurve.BoundingBox.MinPoint.Y < -1 ? 200 : 100;
			intCurve.GetPointList3D(pointList, quality);
			return pointList;
		}
	}
}
