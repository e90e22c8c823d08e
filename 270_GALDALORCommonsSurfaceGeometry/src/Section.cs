/*
 * Builds and keeps the cross-section curve of a set of surfaces at one plane position (UValue),
 * and finds points on that curve by girth length. CreateCurve intersects the plane with the
 * surfaces and records the curve's arc length. It then adds an extrapolated point past the last
 * real point, and GetPointAtLength depends on that layout.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System.Collections.Generic;
    using System.Linq;

    public class Section
    {
        public double UValue { get; set; }
        public double ArcLength { get; private set; }

        private readonly List<Curve> _curves = new List<Curve>();

        public IReadOnlyList<Curve> Curves => this._curves;

        /// <summary>
        /// Only the first curve is checked, and every query here also works only on _curves[0].
        /// </summary>
        public bool IsCurveDefined => this._curves.Any() && this._curves[0].IsValid();

        internal void CopyFrom(Section section, TransformationInfo transInfo)
        {
            // Clearing first makes CopyFrom replace the curves rather than append to them, so a
            // reused Section ends up with exactly the source's curves.
            _curves.Clear();
            this.UValue = section.UValue;
            this.ArcLength = section.ArcLength;
            foreach (var curve in section.Curves)
            {
                var newCurve = new Curve();
                newCurve.CopyFrom(curve, transInfo);
                _curves.Add(newCurve);
            }
        }

        private static bool CreateSectionCurveByIntersection(Curve scurve, List<Surface> surfaces
            , PlaneObject planeObject, EnumSortCriterion sortBy)     
        {
            IntersectHelper.IntersectPlaneSurfaces(scurve, planeObject, surfaces, sortBy);
            
            // Fewer than two intersection points cannot form a segment, so the attempt counts as
            // failed and no segments are built.
            if (scurve.CurvePoints.Count < 2)
            {
                return false;
            }

            scurve.CreateCurveSegments();
            // Succeeds only when every segment got a spline; an empty segment list also satisfies
            // All.
            return scurve.Segments.All(seg => seg.Spline3D != null);
        }

        internal void CreateCurve(EnumIntersectPlane direction, List<Surface> surfaces, EnumSortCriterion sortCriterion)
        {
            var projPlane = SProjectionHelper.ToEnumProjection(direction);
            var scurve = new Curve { Name = "Section" + UValue.ToString("0.#"), DoSortCurvePoints = false, ProjectionPlane = projPlane, CurvePlane = SProjectionHelper.GetCurvePlaneFromLocation(projPlane) };
            scurve.AddProjectionPoint(new CurvePoint(new OBBEBEX.One.Geometry.Point3D(UValue, UValue, UValue)));

            var planeObject = new PlaneObject(SProjectionHelper.ToEnumIntersection(projPlane), UValue);
            
            if (CreateSectionCurveByIntersection(scurve, surfaces, planeObject, sortCriterion))
            {
                this._curves.Add(scurve);
                if (scurve.CurvePoints.Count < 2)
                {
                    return;
                }
                // ArcLength is taken before the extension point below is added, so it measures
                // only the real intersection curve.
                this.ArcLength = scurve.GetArcLength();
                var p1 = scurve.CurvePoints[scurve.CurvePoints.Count - 2].Point3D;
                var p2 = scurve.CurvePoints.Last().Point3D;
                // Extends the curve 20 chord lengths past its last point along the final chord: p1
                // (0,0,0) and p2 (0,1,0) give (0,20,0). The segments are then rebuilt to include
                // the new point.
                scurve.AddCurvePoint(new CurvePoint(p1 + 20.0 * (p2 - p1)));
                scurve.CreateCurveSegments();
            }
        }

        public OBBEBEX.One.Geometry.Point3D GetPointAtLength(double girthLength)
        {
            if (!this.Curves.Any() || this._curves[0].CurvePoints.Count < 2)
            {
                return new OBBEBEX.One.Geometry.Point3D();
            }
            // At the full girth length the second-last point is returned. That is the last real
            // point, because CreateCurve appended the extension point after it.
            if (System.Math.Abs(girthLength - ArcLength) < Tolerance.Snap1D)
            {
                return this._curves[0].CurvePoints[this._curves[0].CurvePoints.Count - 2].Point3D;
            }
            var curve = this._curves[0];
            var point = curve.GetPointAtArcLength(girthLength);
            // Snaps the evaluated point onto a curve point that carries intersection curves when
            // it lies within snap distance, so queries near such points return them exactly.
            return curve.CurvePoints.Where(cp => cp.IntersectionCurves.Count > 0)
                .FirstOrDefault(cp => cp.DistanceToSquared(point) < Tolerance.SnapSquared)?.Point3D ?? point;
        }
    }
}
