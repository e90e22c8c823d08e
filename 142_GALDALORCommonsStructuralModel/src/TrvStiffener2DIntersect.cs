/*
 * Represents a stiffener cut in a 2D section and writes span results back to the stiffener it was
 * built from. Two stiffeners are kept: Stiffener, which may be the global model counterpart, and
 * the constructor's argument. The other members use the argument's path, curve and result list.
 * AddResultSpan maps 2D y and z coordinates onto that stiffener's curve, and ClearResultSpans
 * empties the list. IsEquivalentWith compares two stiffeners by web direction and by overlap along
 * a panel intersection curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using Projection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvStiffener2DIntersect : ITrvStiffener2DIntersect
    {
	    /// <summary>
	    /// The stiffener passed to the constructor, kept even when Stiffener holds its global
	    /// counterpart.
	    /// </summary>
	    readonly Stiffener _crossSectionStiffener;
	    /// <summary>
	    /// Fetched on the first AddResultSpan call and reused afterwards.
	    /// </summary>
	    Curve _stiffenerCurve;

		public IReadOnlyList<StiffenerSpanPlateIntersection> TrvStiffenerSpanPlateIntersections => _crossSectionStiffener.StiffenerSpanPlateIntersections;

        public Stiffener Stiffener { get; }
        public Point2D Position1 { get; set; }
        public Point2D Position2 { get; set; }
        public Vector2D WebDirection { get; set; }
        public Vector2D FlangeDirection { get; set; }
        public double WebAngleInDegrees { get; set; }
        public double Spacing { get; set; }
        public double SpacingUpper { get; set; }
        public double SpacingLower { get; set; }
        public OBBEBEX.One.Geometry.Point3D StartPoint => _crossSectionStiffener.Path.StartPoint;
        public OBBEBEX.One.Geometry.Point3D EndPoint => _crossSectionStiffener.Path.EndPoint;
        /// <summary>
        /// Null when the path is not a PathPositions.
        /// </summary>
        public Position StartPosition => (_crossSectionStiffener.Path as PathPositions)?.StartPosition;
        public Position EndPosition => (_crossSectionStiffener.Path as PathPositions)?.EndPosition;

        public TrvStiffener2DIntersect(Stiffener stiffener, bool useGlobalReference)
        {
	        // When the global reference is requested but none is set, falls back to the given
	        // stiffener.
	        Stiffener = useGlobalReference
		        ? (stiffener.GlobalModelReference.Value ?? stiffener)
		        : stiffener;

	        _crossSectionStiffener = stiffener;
        }

        public Guid Id { get; set; }
        public object MStiffener { get; set; }
        public static bool ShowSpans { get; set; }

		public Projection2D Projection{ get; set; }
        public IModel2D Model2DGrafic { get; set; }
        public Point2D MidPosition { get; set; }
        public StiffenerPurpose Purpose { get; set; }
		public List<TrvStiffenerSpan2DIntersect> Spans { get; } = new List<TrvStiffenerSpan2DIntersect>();
		public Vector2D WebDirectionAtMidPosition { get; set; }
		public List<TrvStiffenerPoint> PointsList { get; } = new List<TrvStiffenerPoint>();


		/// <summary>
		/// Runs two tests. The web directions, lifted to 3D with z = 0, must have a non-negative
		/// dot product. The parameter intervals along the panel curve must also overlap by more
		/// than Snap1D. For example, (0.2, 0.5) and (0.4, 0.8) pass, but (0.2, 0.5) and (0.5, 0.8)
		/// only touch and fail.
		/// </summary>
		public bool IsEquivalentWith(TrvStiffener2DIntersect otherStiffener, Curve panelIntersectionCurve)
		{
			var v1 = new Vector3D(WebDirectionAtMidPosition.X, WebDirectionAtMidPosition.Y, 0);
			var v2 = new Vector3D(otherStiffener.WebDirectionAtMidPosition.X, otherStiffener.WebDirectionAtMidPosition.Y, 0);
			//0-90 deg is acceptable and they point in the same direction.
			if (Vector3D.DotProduct(v1, v2) < 0)
				return false;

			var uvt1 = GetStiffenerInterval(panelIntersectionCurve);
			var uvt2 = otherStiffener.GetStiffenerInterval(panelIntersectionCurve);
			return (uvt1.Item2 > uvt2.Item1 + Tolerance.Snap1D && uvt1.Item1 < uvt2.Item2 - Tolerance.Snap1D);

		}

		/// <summary>
		/// Lifts both 2D positions into 3D, using the curve's first x as x and the 2D x and y as y
		/// and z. It projects both onto the curve and returns their relative parameters in
		/// ascending order.
		/// </summary>
		private Tuple<double, double> GetStiffenerInterval(Curve curve)
		{
			var x = curve.CurvePoints[0].X;
			var p1 = new OBBEBEX.One.Geometry.Point3D(x, Position1.X, Position1.Y);
			var p2 = new OBBEBEX.One.Geometry.Point3D(x, Position2.X, Position2.Y);

			//no need for a stiffer snap when comparing to panel intersection
			var pclosest_1 = curve.NearestPointOnCurve(p1);
			var pclosest_2 = curve.NearestPointOnCurve(p2);

			curve.TryGetRelativeTAtPoint(pclosest_1, out var a);
			curve.TryGetRelativeTAtPoint(pclosest_2, out var b);

			if (a > b)
				return new Tuple<double, double>(b, a);
			return new Tuple<double, double>(a, b);

		}

        /// <summary>
        /// Appends one wrapper per span without clearing first, so a second call adds duplicates.
        /// </summary>
        public void SetSpans(Stiffener stiffener)
		{
			foreach (var span in stiffener.Spans)
			{
				Spans.Add(new TrvStiffenerSpan2DIntersect(span));
			}
		}

		public void ClearResultSpans()
		{
			_crossSectionStiffener.StiffenerSpanPlateIntersections.Clear();
		}

		private void InitStiffenerCurveIfNeeded()
		{
			if (_stiffenerCurve == null)
			{
				_stiffenerCurve = _crossSectionStiffener.GetCurve();
			}
		}

		/// <summary>
		/// Coordinates are in metres. Both ends are snapped onto the stiffener curve, and the
		/// result is added to the cross-section stiffener's list and also returned.
		/// </summary>
		public StiffenerSpanPlateIntersection AddResultSpan(double yStartInMeter, double zStartInMeter, double yEndInMeter, double zEndInMeter, bool isOppositeDirection, TrvStiffenerSpan2DIntersect span2DIntersect)
		{
			InitStiffenerCurveIfNeeded();

			//The x-coordinate will always be the same independently of direction
			var x = _stiffenerCurve.CurvePoints[0].X;

			using (new InitializationScope())
			{
				var stiffenerSpanPlateIntersection = new StiffenerSpanPlateIntersection()
				{
					StiffenerSpan = span2DIntersect.GetCrossSectionSpan(),
					StartPoint = ToPoint3D(x, yStartInMeter, zStartInMeter, _stiffenerCurve),
					EndPoint = ToPoint3D(x, yEndInMeter, zEndInMeter, _stiffenerCurve),
					IsInOppositeDirection = isOppositeDirection
				};
				_crossSectionStiffener.StiffenerSpanPlateIntersections.Add(stiffenerSpanPlateIntersection);
				return stiffenerSpanPlateIntersection;
			}
		}

		/// <summary>
		/// Returns the curve's nearest point to (x, y, z), within Tolerance.Snap.
		/// </summary>
		private static OBBEBEX.One.Geometry.Point3D ToPoint3D(double x, double y, double z, Curve stiffenerCurve)
		{
			var point = new OBBEBEX.One.Geometry.Point3D(x, y, z);
			return stiffenerCurve.NearestPointOnCurve(point, Tolerance.Snap);
		}

		/// <summary>
		/// Takes the valid stiffeners on the cross-section stiffener's panel, keeps only those of
		/// type Transverse, and passes each through GetCorrespondingGlobalModelStiffenerIfExisting.
		/// </summary>
		public List<Stiffener> GetAllStiffenersOnPanel()
		{
			return _crossSectionStiffener.Panel.GetAllValidStiffeners()
				.Where(s => s.Type == StiffenerType.Transverse)
				.Select(s => s.GetCorrespondingGlobalModelStiffenerIfExisting())
				.ToList();
		}
	}
}
