/*
 * Measures straight-line chord lengths between neighbouring x stations along the hull curve cut by
 * a constant-Z or constant-Y plane. Both public methods build the plane and delegate to the
 * private method. That method mirrors the y value through the service, gets curve points from the
 * structural model parts, and measures each consecutive pair.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model
{
	public class StiffenerCordLengthHelper : IStiffenerCordLengthHelper
	{
		private readonly GlobalGeometryAndRoomsService _service;

		public StiffenerCordLengthHelper(GlobalGeometryAndRoomsService service)
		{
			_service = service;
		}

		public bool GetChordLength_ConstantZ(double startY, double startZ, List<double> xVals, out List<double> chordLengths)
		{
			PlaneObject waterlinePlane = new PlaneObject(EnumIntersectPlane.Z, startZ );
			return GetChordLength_InPlane(waterlinePlane, startY, startZ, xVals, out chordLengths);
		}

		public bool GetChordLength_ConstantY(double startY, double startZ, List<double> xVals, out List<double> chordLengths)
		{
			PlaneObject waterlinePlane = new PlaneObject(EnumIntersectPlane.Y, startY);
			return GetChordLength_InPlane(waterlinePlane, startY, startZ, xVals, out chordLengths);
		}

		private bool GetChordLength_InPlane(PlaneObject waterlinePlane, double startY, double startZ, List<double> xVals, out List<double> chordLengths)
		{
			chordLengths = new List<double>();

			// With fewer than two stations there is no pair, so this returns false with an empty
			// list.
			if (xVals.Count <= 1)
			{
				return false;
			}

			startY = _service.MirroredYValue(startY);
			// Index 1 always exists here because the check above guarantees at least two values.
			Point3D startPoint = new Point3D(xVals[1], startY, startZ); // Any x-value will be projected to the plane.

			var outerShell = _service.StructuralModelParts;
			var curvePointsDict = GeometryHelper.GetCurvePoints(outerShell, waterlinePlane, xVals, startPoint);

			for (int i = 0; i < xVals.Count - 1; i++)
			{
				var xVal1 = xVals[i];
				var xVal2 = xVals[i + 1];
				if (!curvePointsDict.TryGetValue(xVal1, out var curvePoint1) || !curvePointsDict.TryGetValue(xVal2, out var curvePoint2) || curvePoint1 == null || curvePoint2 == null)
				{
					// A -1 keeps one entry per pair, so entry i still matches stations i and i+1.
					chordLengths.Add(-1);
					continue;
				}

				var point1 = curvePoint1.Point3D;
				var point2 = curvePoint2.Point3D;
				// Taking absolute values does not change the length; for example, (0,0,0) to
				// (3,4,0) gives 5.
				var xDist = System.Math.Abs(point2.X - point1.X);
				var yDist = System.Math.Abs(point2.Y - point1.Y);
				var zDist = System.Math.Abs(point2.Z - point1.Z);
				Vector3D distanceVec = new Vector3D(xDist, yDist, zDist);
				var length = distanceVec.Length;
				chordLengths.Add(length);
			}

			return true;
		}
	}
}
