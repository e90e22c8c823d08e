/*
 * Derives ice-class hull values from the 3D outer-shell model and writes them into an
 * IIceClassData object. Each measurement builds a plane, cuts it against the outer-shell surfaces
 * whose bounding box spans a chosen X, and reads points and surface normals off the resulting
 * intersection curve; an invalid curve aborts with an exception. GetIceClassData runs four steps
 * in a fixed order. The upper and lower ice waterline steps cache forward and aft curves and
 * planes in fields and may move the waterline end positions. The polar sub-region step and the
 * Baltic step then read those caches and positions. Positions arrive in millimetres and are cut in
 * metres, and results are stored in millimetres or in degrees rounded to one decimal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Obrezo.GlobalGeometryAndRoomsService.Model
{
    /// <summary>
    /// An instance is stateful: the cached curves and planes are overwritten by each waterline step
    /// and read by the later steps of the same GetIceClassData call.
    /// </summary>
    public class IceClassGeometry
    {
        /// <summary>
        /// Supplies the structural model parts whose outer-shell surfaces are cut, and the bow
        /// impact geometry that turns a point into two angles.
        /// </summary>
        private readonly Nauticus.GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService _service;
        /// <summary>
        /// Upper ice waterline curve running forward from the mid point (or the aft point when mid
        /// z is unset); set by GetIceClassDataUpperIwl and read by the sub-region and Baltic steps.
        /// </summary>
        private Curve _uiwlCurveFwd;
        /// <summary>
        /// Upper ice waterline curve from the aft point to the mid (or forward) point, used only
        /// for the aft sub-region angles.
        /// </summary>
        private Curve _uiwlCurveAft; 
        /// <summary>
        /// Inclined plane of the forward upper ice waterline, cut against the stem sections to get
        /// the stem rake.
        /// </summary>
        private PlaneObject _upperWlPlaneFwd;

        /// <summary>
        /// Lower counterpart of _uiwlCurveFwd, set by GetIceClassDataLowerIwl.
        /// </summary>
        private Curve _liwlCurveFwd;
        /// <summary>
        /// Lower counterpart of _upperWlPlaneFwd, used for the lower waterline stem rakes.
        /// </summary>
        private PlaneObject _lowerWlPlaneFwd;

        public IceClassGeometry(Nauticus.GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService service)
        {
            _service = service;
        }

        /// <summary>
        /// Get the angle from horizontal of the bow at the waterline.
        /// return, Angle in degrees, always 90.0 (vertical)
        /// </summary>
        public double GetBowAngleFromHorizontal(PlaneObject waterlinePlane)
        {
            var angle = 90.0;
            return angle;
        }

        /// <summary>
        /// Collects outer-shell surfaces whose bounding box spans the given X. The test point takes
        /// the box's own mid Y and mid Z, so only X decides: a box from X 80 to 120 m is kept for x
        /// 100 but not for x 130, within Tolerance.Snap. Null surfaces and those of any other
        /// function type are skipped.
        /// </summary>
        private List<Surface> GetSurfacesCrossingthisFrame(double xFramePosInMeter)
        {
            var surfaces = new List<Surface>();
            foreach (var partConceptModel in _service.StructuralModelParts)
            {
                var part = partConceptModel.GetGeometryPart();
                // A part with no surfaces has its geometry rebuilt before its surfaces are read.
                if (part.Surfaces.Count <= 0)
                {
                    partConceptModel.RebuildGeometryPart();
                }

                foreach (var surface in part.Surfaces)
                {
                    if (surface == null || surface.FunctionType != EnumSurfaceFunctionType.OUTERSHELL)
                        continue;
                    var box = surface.GetBoundingBox();
                    if(box.Includes(new Point3D(xFramePosInMeter, (box.MinPoint.Y + box.MaxPoint.Y)*0.5, (box.MinPoint.Z + box.MaxPoint.Z)*0.5), Tolerance.Snap))
                        surfaces.Add(surface);
                }
            }
            return surfaces;
        }

        /// <summary>
        /// All three points lie at z = draftAtX and span the X and Y directions, so this is the
        /// horizontal plane at that draft; the X value only anchors it.
        /// </summary>
        private static PlaneObject GetHorisontalWaterlinePlane(double xFramePosInMeter, double draftAtX)
        {
            return new PlaneObject()
            {
                P1 = new PointObject(xFramePosInMeter, 0.0, draftAtX),
                P2 = new PointObject(xFramePosInMeter + 1, 0.0, draftAtX),
                P3 = new PointObject(xFramePosInMeter, 1.0, draftAtX)
            };
        }

        /// <summary>
        /// The plane holds pnt, the step along dir and the step straight up, so it is vertical and
        /// contains dir; with dir a surface normal it cuts the hull square to the waterline.
        /// </summary>
        private static PlaneObject GetVerticalNormalPlane(CurvePoint pnt, Vector3D dir)
        {
            return new PlaneObject()
            {
                P1 = pnt,
                P2 = new PointObject(pnt.X + dir.X, pnt.Y + dir.Y, pnt.Z + dir.Z),
                P3 = new PointObject(pnt.X, pnt.Y, pnt.Z + 1.0)
            }; ;
        }

        /// <summary>
        /// Get the data for ice class for both waterline and frame plane.
        /// All values are returned in degrees.
        /// </summary>
        public void GetIceClassAngles(double xFramePosInMeter, double draftUiwlAtXinMeter, out double horizontalWaterlineAngleInDegrees, out double verticalNormalFrameAngleInDegrees)
        {
            // Both outputs stay 0 when no outer-shell surface spans the frame or a cut finds no
            // point; an invalid intersection curve throws from ValidateCurve instead.
            horizontalWaterlineAngleInDegrees = 0.0;
            verticalNormalFrameAngleInDegrees = 0.0;

            var curve = Curve.CreateIntersectionCurve();
            var surfaces = GetSurfacesCrossingthisFrame(xFramePosInMeter);
            if (surfaces.Count <= 0)
                return;

            var waterlinePlane = GetHorisontalWaterlinePlane(xFramePosInMeter, draftUiwlAtXinMeter);

            // The waterline cut sorts its points by increasing X.
            IntersectHelper.IntersectPlaneSurfaces(curve, waterlinePlane, surfaces, EnumSortCriterion.IncreasingX, null, null, true, 4, out ListFaceIntersectEntry _);
            curve.CreateCurveSegments();
            ValidateCurve(curve);
            // Finds where the waterline curve meets the plane X = xFramePosInMeter; the surface
            // normal there sets the first angle and the direction of the second cut.
            var pnt = curve.Intersect(EnumIntersectPlane.X, EnumIntersectAsign.GreaterThan, xFramePosInMeter, null, false);
            if (pnt == null)
                return;

            var normalDir = curve.GetSurfaceNormal(pnt.Point3D);
            // AngleBetween returns degrees, so the result is used as it is. It is the angle
            // between the waterline normal and the transverse Y axis.
            var sectionAngle = Vector3D.AngleBetween(normalDir, new Vector3D(0, 1, 0));

            horizontalWaterlineAngleInDegrees = sectionAngle;

            //Get vertical sections
            curve = Curve.CreateIntersectionCurve();

            //Define normal plane through the found point with the direction normalDir
            var verticalPlane = GetVerticalNormalPlane(pnt, normalDir);
            // A fresh curve is cut along the vertical plane through that point and its normal,
            // sorted by increasing Z, so the section is taken square to the waterline.
            IntersectHelper.IntersectPlaneSurfaces(curve, verticalPlane, surfaces, EnumSortCriterion.IncreasingZ, null, null, true, 4, out _);
            curve.CreateCurveSegments();
            ValidateCurve(curve);

            // Takes the section point at the draft height, where the second normal is read.
            pnt = curve.Intersect(EnumIntersectPlane.Z, EnumIntersectAsign.GreaterThan, draftUiwlAtXinMeter, null, false);
            if (pnt == null)
                return;

            normalDir = curve.GetSurfaceNormal(pnt.Point3D);
            sectionAngle = Vector3D.AngleBetween(normalDir, new Vector3D(0, 0, 1));


            // Turns the angle from the vertical Z axis into an angle from horizontal: a horizontal
            // normal gives 90 and so 0, while a normal tilted 30 degrees up from horizontal gives
            // 60 and so 30.
            verticalNormalFrameAngleInDegrees = Math.Abs(sectionAngle - 90.0);
        }

        /// <summary>
        /// Get the data for ice class, from Csis and from 3D hull model.
        /// </summary>
        public void GetIceClassData(IIceClassData iceClassData, CsisShip csisShip)
        {
            // Order matters. The two waterline steps fill the cached curves and planes and may
            // move UiwlAftXInMM and UiwlFwdXInMM, which the sub-region step reads; the Baltic step
            // reads the same caches.
            GetIceClassDataUpperIwl(iceClassData, csisShip);
            GetIceClassDataLowerIwl(iceClassData, csisShip);
            GetPolarRegionsAlfaBeta(iceClassData);
            GetBalticClAndB4Values(iceClassData, csisShip);
        }

        /// <summary>
        /// Writes waterline angles a quarter of mB off the centreline, stem rakes at the centreline
        /// and at that quarter breadth for both ice waterlines, and the bow waterline areas. Each
        /// block except the area blocks runs only when its cached curve or plane is present.
        /// </summary>
        private void GetBalticClAndB4Values(IIceClassData iceClassData, CsisShip csisShip)
        {
            // The value read is mB itself; the cuts below are taken at Y = mB / 4, and the area
            // uses mB / 2 read separately.
            double halfB = csisShip.ShipData.CVesselPrincipleDataAttr.mB;
            if (_uiwlCurveFwd != null && _uiwlCurveFwd.IsValid())
            {
                // Cuts the forward curve with the plane Y = mB / 4. The comparator puts the
                // largest Y first, and that point goes to the bow impact geometry, whose second
                // angle output is stored.
                var points = _uiwlCurveFwd.Intersect(EnumIntersectPlane.Y, halfB / 4.0);
                points.Sort((p1, p2) => p1.Point3D.Y > p2.Point3D.Y ? -1 : 1);
                var pnt = points[0];
                _service.BowImpactGeometry.GetBowImpactAngles(pnt.X, pnt.Y, pnt.Z, out _, out var angleDegr);
                // Rounding uses one decimal with ties away from zero, so 22.25 becomes 22.3.
                iceClassData.WaterLineAngleAtB4 = Math.Round(angleDegr, 1, MidpointRounding.AwayFromZero); //Degr
            }
            if (_liwlCurveFwd != null && _liwlCurveFwd.IsValid())
            {
                // Same measurement on the lower ice waterline curve.
                var points = _liwlCurveFwd.Intersect(EnumIntersectPlane.Y, halfB / 4.0);
                points.Sort((p1, p2) => p1.Point3D.Y > p2.Point3D.Y ? -1 : 1);
                var pnt = points[0];
                _service.BowImpactGeometry.GetBowImpactAngles(pnt.X, pnt.Y, pnt.Z, out _, out var angleDegr);
                iceClassData.WaterLineAngleAtB4LowerWl = Math.Round(angleDegr, 1, MidpointRounding.AwayFromZero); //Degr
            }
            //Stem curve
            var xFp = csisShip.ShipData.CVesselPrincipleDataAttr.mLpp;
            // The plane Y = 0.01 runs along X and Z just off the centreline and is cut against the
            // surfaces that span the forward perpendicular at x = mLpp.
            var stemCurve = GetBowIntersectionCurve(xFp); //At center line
            if (_upperWlPlaneFwd != null && stemCurve.IsValid())
            {
                // Of the points where the stem curve meets the inclined waterline plane, the last
                // one is used.
                var points = stemCurve.Intersect(_upperWlPlaneFwd);
                var curveNormalAtWl = points[points.Count - 1].SurfaceNormalOut;
                var vector0 = new Vector3D(1.0, 0.0, 0.0);
                // Crossing the normal with the Y axis gives a vector in the XZ plane square to the
                // normal, and its angle to X is the rake. A normal (0.866, 0, -0.5) gives (0.5, 0,
                // 0.866) and 60 degrees; a normal straight along X gives 90.
                var vector1 = Vector3D.CrossProduct((Vector3D)curveNormalAtWl, new Vector3D(0.0, 1.0, 0.0));

                iceClassData.StemRakeAtCl = Math.Round(Vector3D.AngleBetween(vector0, vector1), 1, MidpointRounding.AwayFromZero); //Degr
            }
            if (_lowerWlPlaneFwd != null && stemCurve.IsValid())
            {
                // Same rake where the centreline stem meets the lower waterline plane.
                var points = stemCurve.Intersect(_lowerWlPlaneFwd);
                var curveNormalAtWl = points[points.Count - 1].SurfaceNormalOut;
                var vector0 = new Vector3D(1.0, 0.0, 0.0);
                var vector1 = Vector3D.CrossProduct((Vector3D)curveNormalAtWl, new Vector3D(0.0, 1.0, 0.0));

                iceClassData.StemRakeAtClLowerWl = Math.Round(Vector3D.AngleBetween(vector0, vector1), 1, MidpointRounding.AwayFromZero); //Degr
            }
            // Stem section at Y = mB / 4, cut against the surfaces that span x = mLpp.
            var stemCurveAtb4 = GetBowIntersectionCurve4(xFp, halfB / 4.0); 
            if (_upperWlPlaneFwd != null && stemCurveAtb4.IsValid())
            {
                // Rake at the quarter breadth against the upper waterline plane, built the same
                // way as the centreline rake.
                var points = stemCurveAtb4.Intersect(_upperWlPlaneFwd);
                var curveNormalAtWl = points[points.Count - 1].SurfaceNormalOut;
                Vector3D vector0 = new Vector3D(1.0, 0.0, 0.0);
                Vector3D vector1 = Vector3D.CrossProduct((Vector3D)curveNormalAtWl, new Vector3D(0.0, 1.0, 0.0));

                iceClassData.StemRakeAtB4 = Math.Round(Vector3D.AngleBetween(vector0, vector1), 1, MidpointRounding.AwayFromZero); //Degr
            }
            if (_lowerWlPlaneFwd != null && stemCurveAtb4.IsValid())
            {
                // Rake at the quarter breadth against the lower waterline plane.
                var points = stemCurveAtb4.Intersect(_lowerWlPlaneFwd);
                var curveNormalAtWl = points[points.Count - 1].SurfaceNormalOut;
                var vector0 = new Vector3D(1.0, 0.0, 0.0);
                var vector1 = Vector3D.CrossProduct((Vector3D)curveNormalAtWl, new Vector3D(0.0, 1.0, 0.0));

                iceClassData.StemRakeAtB4LowerWl = Math.Round(Vector3D.AngleBetween(vector0, vector1), 1, MidpointRounding.AwayFromZero); //Degr
            }

            // Both area blocks call IsValid on the forward curves directly, so both waterline
            // steps must have run first.
            if (_uiwlCurveFwd.IsValid())
            {
                //Get total area for upper IWL from center line to side of ship
                var upperArea = GetCurveArea(_uiwlCurveFwd, csisShip.ShipData.CVesselPrincipleDataAttr.mB / 2.0);
                iceClassData.UpperIceWlBowArea = Math.Round(upperArea, 1, MidpointRounding.AwayFromZero);
            }
            if(_liwlCurveFwd.IsValid())
            {
                //Get total area for lower IWL from center line to side of ship
                var lowerArea = GetCurveArea(_liwlCurveFwd, csisShip.ShipData.CVesselPrincipleDataAttr.mB / 2.0);
                iceClassData.LowerIceWlBowArea = Math.Round(lowerArea, 1, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Integrates the half waterplane area forward of the last point at the ship side with the
        /// trapezoid rule, then doubles it for both sides. Example with b2 = 5: Y = 5, 5, 5, 3, 1
        /// at X = 10, 20, 30, 35, 40 starts at the third point and gives 5 × 4 + 5 × 2 = 30, so the
        /// area is 60.
        /// </summary>
        private static double GetCurveArea(Curve curveFwd, double b2)
        {
            double area = 0.0;

            //First find the start index at the ship side
            var i = 0;
            // Counts points until the first one within a fifth of Tolerance.SnapTolerant of the
            // side.
            foreach (var curvePoint in curveFwd.CurvePoints)
            {
                if (curvePoint.Point3D.Y > (b2 - Tolerance.SnapTolerant/5.0))
                    break;
                i++;
            }
            // Adds every later point at the side. After the decrement, i is the last side point
            // when the side points form one run.
            for (int j = i; j < curveFwd.CurvePoints.Count; j++)
            {
                if (curveFwd.CurvePoints[j].Point3D.Y >= (b2 - Tolerance.SnapTolerant / 5.0))
                    i++;
            }
            
            // If no point reaches the side, i becomes the last index and the loop below adds
            // nothing, so the area is 0.
            i--;
            var prevCurvePnt = curveFwd.CurvePoints[i];
            for (int j = i + 1; j < curveFwd.CurvePoints.Count; j++)
            {
                var curvePnt = curveFwd.CurvePoints[j];
                // dX stays positive because the intersection points are sorted by increasing X.
                var dX = curvePnt.Point3D.X - prevCurvePnt.Point3D.X;
                var yAvg = (curvePnt.Point3D.Y + prevCurvePnt.Point3D.Y) / 2;
                var areaPart = dX * yAvg;
                area += areaPart;

                prevCurvePnt = curvePnt;
            }
            return area * 2.0;
        }

        /// <summary>
        /// Places four positions at 1/8, 3/8, 5/8 and 7/8 of the span from the 10-degree point to
        /// the forward end of the upper waterline, the middles of four equal parts. For 100000 to
        /// 180000 mm, dX is 10000 and the positions are 110000, 130000, 150000 and 170000. An empty
        /// or reversed span leaves the fields unchanged.
        /// </summary>
        private void SetFwdSubRegionPositions(IIceClassData iceClassData)
        {
            double x0 = iceClassData.UiwlAngle10DegrXInMM;
            double xn = iceClassData.UiwlFwdXInMM;
            if(xn > x0)
            {
                double dX = (xn - x0) / 8;
                iceClassData.XPosSubRegion1FwdInMM = x0 + dX*1;
                iceClassData.XPosSubRegion2FwdInMM = x0 + dX * 3;
                iceClassData.XPosSubRegion3FwdInMM = x0 + dX * 5;
                iceClassData.XPosSubRegion4FwdInMM = x0 + dX * 7;
            }
        }

        /// <summary>
        /// Same split for the span from the aft end of the upper waterline up to
        /// PolarSternRegionForwardPos.
        /// </summary>
        private void SetAftSubRegionPositions(IIceClassData iceClassData)
        {
            double x0 = iceClassData.UiwlAftXInMM;
            double xn = iceClassData.PolarSternRegionForwardPos;
            if (xn > x0)
            {
                double dX = (xn - x0) / 8;
                iceClassData.XPosSubRegion1AftInMM = x0 + dX * 1;
                iceClassData.XPosSubRegion2AftInMM = x0 + dX * 3;
                iceClassData.XPosSubRegion3AftInMM = x0 + dX * 5;
                iceClassData.XPosSubRegion4AftInMM = x0 + dX * 7;
            }
        }

        /// <summary>
        /// Fills alfa and betta angles at four forward and four aft sub-region positions. It cuts
        /// the cached upper waterline curves with planes X = const and passes the first point to
        /// the bow impact geometry. Positions that sum to 0 or less count as unset and are derived
        /// here.
        /// </summary>
        private void GetPolarRegionsAlfaBeta(IIceClassData iceClassData)
        {
            //All in meter here for intersections

            var xSubRegion1Fwd = iceClassData.XPosSubRegion1FwdInMM / 1000;
            var xSubRegion2Fwd = iceClassData.XPosSubRegion2FwdInMM / 1000;
            var xSubRegion3Fwd = iceClassData.XPosSubRegion3FwdInMM / 1000;
            var xSubRegion4Fwd = iceClassData.XPosSubRegion4FwdInMM / 1000;

            if (xSubRegion1Fwd + xSubRegion2Fwd + xSubRegion3Fwd + xSubRegion4Fwd <= 0)
            {
                // Forward positions are derived only when the upper waterline step found
                // UiwlAngle10DegrXInMM.
                if (iceClassData.UiwlAngle10DegrXInMM > 0)
                {
                    SetFwdSubRegionPositions(iceClassData);
                    xSubRegion1Fwd = iceClassData.XPosSubRegion1FwdInMM / 1000;
                    xSubRegion2Fwd = iceClassData.XPosSubRegion2FwdInMM / 1000;
                    xSubRegion3Fwd = iceClassData.XPosSubRegion3FwdInMM / 1000;
                    xSubRegion4Fwd = iceClassData.XPosSubRegion4FwdInMM / 1000;
                }
            }

            // When positions 1 and 2 match after truncation to whole millimetres, as when both are
            // still 0, no forward angle is computed.
            bool intersectSubRegionFwd = !((int)iceClassData.XPosSubRegion1FwdInMM == (int)iceClassData.XPosSubRegion2FwdInMM);

            if (_uiwlCurveFwd != null && _uiwlCurveFwd.IsValid())
            {
                double x = xSubRegion1Fwd;
                if (intersectSubRegionFwd)
                {
                    var points = _uiwlCurveFwd.Intersect(EnumIntersectPlane.X, x);
                    // The first point of each cut is used. The second angle output goes to the
                    // Alfa field and the first to the Betta field.
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion1Fwd = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion1Fwd = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion2Fwd;
                if (intersectSubRegionFwd)
                {
                    var points = _uiwlCurveFwd.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion2Fwd = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion2Fwd = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion3Fwd;
                if (intersectSubRegionFwd)
                {
                    var points = _uiwlCurveFwd.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion3Fwd = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion3Fwd = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion4Fwd;
                if (intersectSubRegionFwd)
                {
                    var points = _uiwlCurveFwd.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion4Fwd = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion4Fwd = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }
            }

            if (iceClassData.XPosSubRegion1AftInMM + iceClassData.XPosSubRegion2AftInMM + iceClassData.XPosSubRegion3AftInMM + iceClassData.XPosSubRegion4AftInMM <= 0)
            {
                // Aft positions are derived whenever they are unset, with no further condition.
                SetAftSubRegionPositions(iceClassData);
            }

            var xSubRegion1Aft = iceClassData.XPosSubRegion1AftInMM / 1000;
            var xSubRegion2Aft = iceClassData.XPosSubRegion2AftInMM / 1000;
            var xSubRegion3Aft = iceClassData.XPosSubRegion3AftInMM / 1000;
            var xSubRegion4Aft = iceClassData.XPosSubRegion4AftInMM / 1000;
            // Same whole-millimetre check as on the forward side.
            bool intersectSubRegionAft = !((int)iceClassData.XPosSubRegion1AftInMM == (int)iceClassData.XPosSubRegion2AftInMM);
            if (_uiwlCurveAft != null && _uiwlCurveAft.IsValid())
            {
                double x = xSubRegion1Aft;
                if (intersectSubRegionAft)
                {
                    var points = _uiwlCurveAft.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion1Aft = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion1Aft = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion2Aft;
                if (intersectSubRegionAft)
                {
                    var points = _uiwlCurveAft.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion2Aft = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion2Aft = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion3Aft;
                if (intersectSubRegionAft)
                {
                    var points = _uiwlCurveAft.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion3Aft = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion3Aft = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }

                x = xSubRegion4Aft;
                if (intersectSubRegionAft)
                {
                    var points = _uiwlCurveAft.Intersect(EnumIntersectPlane.X, x);
                    _service.BowImpactGeometry.GetBowImpactAngles(x, points[0].Y, points[0].Z, out var alfa, out var beta);
                    iceClassData.AlfaSubRegion4Aft = Math.Round(beta, 1, MidpointRounding.AwayFromZero); //Degr
                    iceClassData.BettaSubRegion4Aft = Math.Round(alfa, 1, MidpointRounding.AwayFromZero); //Degr
                }
            }
        }

        /// <summary>
        /// Cuts the hull with inclined planes through the upper ice waterline points and caches the
        /// forward and aft curves. It writes the parallel-body limits and the 10-degree position.
        /// When the curves pass X = 0 or mLpp, it also writes new end positions.
        /// </summary>
        private void GetIceClassDataUpperIwl(IIceClassData iceClassData, CsisShip csisShip)
        {
            //All in meter here for intersections
            double b2 = csisShip.ShipData.CVesselPrincipleDataAttr.mB / 2.0;
            var xAft = iceClassData.UiwlAftXInMM / 1000 ;
            var zAft = iceClassData.UiwlAftZInMM / 1000;
            var xMid = iceClassData.UiwlMidXInMM / 1000;
            var zMid = iceClassData.UiwlMidZInMM / 1000;
            var xFwd = iceClassData.UiwlFwdXInMM / 1000;
            var zFwd = iceClassData.UiwlFwdZInMM / 1000;
            //If the mid position has a valid z define this as aft <-- Stern arch
            if (zMid > Tolerance.Snap)
            {
                xAft = xMid;
                zAft = zMid;
            }

            // Surfaces are picked by the X midway between the plane's end points, so only shell
            // surfaces whose bounding box spans that X are cut.
            var x50 = 0.5 * (xFwd + xAft);


            // The plane passes through both end points and runs along Y; its points are sorted by
            // increasing X.
            var curve = GetIntersectionCurve(x50, xAft, zAft, xFwd, zFwd, EnumSortCriterion.IncreasingX, out _upperWlPlaneFwd);
            _uiwlCurveFwd = curve;// Save this curve for later use in bow angle calculations

            //From the curve edges find parallel intersection
            double maxValue = Double.MinValue;
            // Walks back from the forward end and stops at the first point at full half breadth,
            // giving the most forward X of the parallel body; side points from X 60 to 90 m give
            // 90 m and 90000 mm.
            for (int i = curve.CurvePoints.Count - 1; i >= 0; i--)
            {
                var pnt = curve.CurvePoints[i].Point3D;
                if (pnt.X > maxValue && pnt.Y >= b2 - Tolerance.Snap)
                {
                    maxValue = pnt.X;
                    break;
                }
            }
            // A maxValue still at Double.MinValue means no point reached the side, and the field
            // keeps its value.
            if (maxValue > Double.MinValue + Tolerance.Snap)
            {
                iceClassData.UiwlParallelFwdXInMM = maxValue * 1000.0;
            }

            Vector3D dir0 = new Vector3D(1.0, 0.0, 0.0);
            var point = curve.CurvePoints.FirstOrDefault();
            CurvePoint nextPoint = null;
            var ind = -1;
            // Looks for the first horizontal step that turns inboard by more than 10. The 10 is
            // compared with the result of AngleBetween directly, in degrees.
            for (int i = 1; i < curve.CurvePoints.Count - 1; i++)
            {
                var cPnt = curve.CurvePoints[i];
                nextPoint = curve.CurvePoints[i + 1];
                // Only the horizontal part of each step counts. A step of (1, -0.2) m gives about
                // 11.3 degrees and, because it moves inboard, stops the search.
                var v = (Vector3DS)(nextPoint.Point3D - cPnt.Point3D);
                v.Z = 0.0;
                var angleIwl = Vector3D.AngleBetween(dir0, (Vector3D)v);
                if (v.Y < 0.0 && angleIwl > 10.0)
                {
                    ind = i - 1;
                    break;
                }
                // point trails one index behind, so at the break it is the point before cPnt, and
                // nextPoint is the one after.
                point = cPnt;
            }
            // With no such step, ind stays -1 and UiwlAngle10DegrXInMM is left unchanged.
            if (ind >= 0)
            {
                var curveSegLength = curve.GetSegmentAtPoint(point, out var lengthAfterS);
                var nextCurveSegLength = curve.GetSegmentAtPoint(nextPoint, out var lengthAfter);
                
                var curvePoints = new List<Point3D>();
                var normalsIn = new List<Vector3D>();
                var normalsOut = new List<Vector3D>();
                // Samples points with inner and outer normals from the segment at point to the
                // segment at nextPoint.
                curve.GetPointList3D(curvePoints, normalsIn, normalsOut, curveSegLength.StartIndex, lengthAfterS, nextCurveSegLength.StartIndex, lengthAfter, 40);
                for (int i = 0; i < normalsIn.Count; i++)
                {
                    var n = normalsIn[i];
                    Vector3DS v = (Vector3DS)new Vector3D(n.X, n.Y, 0.0);
                    v.Normalize();
                    // The first sample whose horizontal inner normal lies more than 10 degrees off
                    // the X axis gives the 10-degree position in millimetres.
                    var angle10 = Vector3D.AngleBetween(dir0, (Vector3D)v);
                    if (angle10 > 10.0)
                    {
                        maxValue = curvePoints[i].X;
                        iceClassData.UiwlAngle10DegrXInMM = maxValue * 1000.0;
                        break;
                    }
                }

            }
            // maxPoint holds the smallest X of the forward curve and is checked against X = 0 at
            // the end.
            var maxPoint = curve.CurvePoints.Min(p => p.Point3D.X);
            // Get aft parallelity
            xAft = iceClassData.UiwlAftXInMM / 1000;
            zAft = iceClassData.UiwlAftZInMM / 1000;
            xMid = iceClassData.UiwlMidXInMM / 1000;
            zMid = iceClassData.UiwlMidZInMM / 1000;
            xFwd = iceClassData.UiwlFwdXInMM / 1000;
            zFwd = iceClassData.UiwlFwdZInMM / 1000;
            //If the mid position has a valid z define this as fwd <-- Stern arch
            if (zMid > Tolerance.Snap)
            {
                xFwd = xMid;
                zFwd = zMid;
            }

            x50 = 0.5 * (xFwd + xAft);

             // Aft curve from the aft point to the mid or forward point, kept for the aft
             // sub-region angles.
             curve = GetIntersectionCurve(x50, xAft, zAft, xFwd, zFwd, EnumSortCriterion.IncreasingX, out var planeObj);
            _uiwlCurveAft = curve;// Save this curve for later use in bow angle calculations

            //And from the curve edges find parallel intersection
            maxValue = Double.MaxValue;
            // Walks from the aft end and stops at the first point at the side, giving the most aft
            // X of the parallel body.
            foreach (var curvePnt in curve.CurvePoints)
            {
                var pnt = curvePnt.Point3D;
                if (pnt.X < maxValue && pnt.Y >= b2 - Tolerance.Snap)
                {
                    maxValue = pnt.X;
                    break;
                }
            }
            if (maxValue < Double.MaxValue - Tolerance.Snap)
            {
                iceClassData.UiwlParallelAftXInMM = maxValue * 1000.0;
            }

            // minPoint holds the largest X of the aft curve and is checked against mLpp.
            var minPoint = curve.CurvePoints.Max(p => p.Point3D.X);

            //Extend the ice waterline range if the curves go aft of AP or forward of FP
            if (maxPoint < -Tolerance.Snap)
            {
                // A forward curve reaching X = -2 m sets UiwlAftXInMM to -2000. This also shifts
                // the aft sub-region span built later.
                iceClassData.UiwlAftXInMM = maxPoint * 1000.0;
            }

            if (minPoint > csisShip.ShipData.CVesselPrincipleDataAttr.mLpp + Tolerance.Snap)
            {
                iceClassData.UiwlFwdXInMM = minPoint * 1000.0;
            }
        }

        /// <summary>
        /// Lower waterline counterpart of the upper step. It caches the forward curve and plane and
        /// writes the forward and aft parallel-body limits. It has no 10-degree search and no
        /// end-position update.
        /// </summary>
        public void GetIceClassDataLowerIwl(IIceClassData iceClassData, CsisShip csisShip)
        {
            //All in meter here for intersections
            var b2 = csisShip.ShipData.CVesselPrincipleDataAttr.mB / 2.0;
            var xAft = iceClassData.LiwlAftXInMM / 1000;
            var zAft = iceClassData.LiwlAftZInMM / 1000;
            var xMid = iceClassData.LiwlMidXInMM / 1000;
            var zMid = iceClassData.LiwlMidZInMM / 1000;
            var xFwd = iceClassData.LiwlFwdXInMM / 1000;
            var zFwd = iceClassData.LiwlFwdZInMM / 1000;
            //If the mid position has a valid z define this as aft <-- Stern arch
            if (zMid > Tolerance.Snap)
            {
                xAft = xMid;
                zAft = zMid;
            }

            var x50 = 0.5 * (xFwd + xAft);


            var curve = GetIntersectionCurve(x50, xAft, zAft, xFwd, zFwd, EnumSortCriterion.IncreasingX, out _lowerWlPlaneFwd);
            _liwlCurveFwd = curve; //Save the curve for later use in bow impact angle calculation

            //And from the curve edges find parallel intersection
            double maxValue = Double.MinValue;
            for (int i = curve.CurvePoints.Count - 1; i >= 0; i--)
            {
                var pnt = curve.CurvePoints[i].Point3D;
                if (pnt.X > maxValue && pnt.Y >= b2 - Tolerance.Snap)
                {
                    maxValue = pnt.X;
                    break;
                }
            }
            if (maxValue > Double.MinValue + Tolerance.Snap)
            {
                iceClassData.LiwlParallelFwdXInMM = maxValue * 1000.0;
            }

            // Get aft parallelity
            xAft = iceClassData.LiwlAftXInMM / 1000;
            zAft = iceClassData.LiwlAftZInMM / 1000;
            xMid = iceClassData.LiwlMidXInMM / 1000;
            zMid = iceClassData.LiwlMidZInMM / 1000;
            xFwd = iceClassData.LiwlFwdXInMM / 1000;
            zFwd = iceClassData.LiwlFwdZInMM / 1000;
            //If the mid position has a valid z define this as fwd <-- Stern arch
            if (zMid > Tolerance.Snap)
            {
                xFwd = xMid;
                zFwd = zMid;
            }


            x50 = 0.5 * (xFwd + xAft);

            // The aft curve and its plane are not kept.
            curve = GetIntersectionCurve(x50, xAft, zAft, xFwd, zFwd, EnumSortCriterion.IncreasingX, out var _);

            //And from the curve edges find parallel intersection
            maxValue = Double.MaxValue;
            // This loop has no break, so it ends with the smallest X among all side points; with X
            // sorted increasing, that is the first side point.
            foreach (var curvePnt in curve.CurvePoints)
            {
                var pnt = curvePnt.Point3D;
                if (pnt.X < maxValue && pnt.Y >= b2 - Tolerance.Snap)
                {
                    maxValue = pnt.X;
                }
            }
            if (maxValue < Double.MaxValue - Tolerance.Snap)
            {
                iceClassData.LiwlParallelAftXInMM = maxValue * 1000.0;
            }
        }

        /// <summary>
        /// Builds the plane through (x1, 0, z1) and (x2, 0, z2) that also runs along Y, so it tilts
        /// only in the XZ plane; aft (10, 8) and forward (150, 10) give a plane rising 2 m over 140
        /// m. The plane is handed back even when no surface spans xCrossing, and the curve then
        /// comes back empty and unchecked.
        /// </summary>
        private Curve GetIntersectionCurve(double xCrossing, double x1, double z1, double x2, double z2, EnumSortCriterion sortCriterion, out PlaneObject planeObj)
        {
            var plane = new PlaneObject()
            {
                P1 = new PointObject(x1, 0.0, z1),
                P2 = new PointObject(x1, 20.0, z1),
                P3 = new PointObject(x2, 0.0, z2)
            };
            planeObj = plane;

            var curve = Curve.CreateIntersectionCurve();
            var surfaces = GetSurfacesCrossingthisFrame(xCrossing);
            if (surfaces.Count <= 0)
                return curve;

            // Otherwise the curve is cut, split into segments and must pass ValidateCurve, or the
            // call throws.
            IntersectHelper.IntersectPlaneSurfaces(curve, plane, surfaces, sortCriterion, null, null, true, 4, out ListFaceIntersectEntry _);
            curve.CreateCurveSegments();
            ValidateCurve(curve);

            return curve;
        }

        /// <summary>
        /// Same pattern as GetIntersectionCurve with a fixed longitudinal plane at Y = 0.01; an
        /// empty curve comes back when no surface spans xFp.
        /// </summary>
        private Curve GetBowIntersectionCurve(double xFp)
        {
            var plane = new PlaneObject()
            {
                P1 = new PointObject(xFp, 0.01, 0.0),
                P2 = new PointObject(xFp + 10.0, 0.01, 0.0),
                P3 = new PointObject(xFp, 0.01, 10.0)
            };

            var curve = Curve.CreateIntersectionCurve();
            var surfaces = GetSurfacesCrossingthisFrame(xFp);
            if (surfaces.Count <= 0)
                return curve;

            IntersectHelper.IntersectPlaneSurfaces(curve, plane, surfaces, EnumSortCriterion.IncreasingX, null, null, true, 4, out ListFaceIntersectEntry _);
            curve.CreateCurveSegments();
            ValidateCurve(curve);

            return curve;
        }
        /// <summary>
        /// Like GetBowIntersectionCurve, but the longitudinal plane sits at Y = b4.
        /// </summary>
        private Curve GetBowIntersectionCurve4(double xFp, double b4)
        {
            var plane = new PlaneObject()
            {
                P1 = new PointObject(xFp, b4, 0.0),
                P2 = new PointObject(xFp + 10.0, b4, 0.0),
                P3 = new PointObject(xFp, b4, 10.0)
            };

            var curve = Curve.CreateIntersectionCurve();
            var surfaces = GetSurfacesCrossingthisFrame(xFp);
            if (surfaces.Count <= 0)
                return curve;

            IntersectHelper.IntersectPlaneSurfaces(curve, plane, surfaces, EnumSortCriterion.IncreasingX, null, null, true, 4, out ListFaceIntersectEntry _);
            curve.CreateCurveSegments();
            ValidateCurve(curve);

            return curve;
        }

        /// <summary>
        /// Every cut that finds surfaces passes through here, so one failed intersection ends the
        /// whole GetIceClassData or GetIceClassAngles call with this exception.
        /// </summary>
        private static void ValidateCurve(Curve curve)
        {
            if (!curve.IsValid())
                throw new Exception("Not able to get ice class data - Intersection of the 3D model failed.");
        }
    }
}
