/*
 * Builds finite-element face patches that close the bow or stern of the hull beyond a split X,
 * using plane sections of the positive-Y hull surfaces. GetHullformEndSplitX picks aft and forward
 * split positions from the centreline profile. GetHullformEndFaces cuts the hull at a given split
 * X, fixes seven control points on the model's midhull end curve, derives bottom, knuckle,
 * centreline and cross curves, and assembles named FeaFaces from them. The helpers share work by
 * changing objects in place: each section curve keeps its cutting plane as RefPlane, crossing
 * curves get a shared point added to both, and ReSetCurvePoints must run after those points exist
 * so that resampling keeps them. Knuckle handling also moves points of the model's own midhull end
 * VCurve, and two methods emit script text for trimming faces by an X plane.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers
{
    /// <summary>
    /// Apart from the name strings in HullFormConstants, the helpers hold no state of their own.
    /// They work on what callers pass in, and several of them rewrite in place the point lists of
    /// those FeaCurve objects or of the model's midhull VCurves.
    /// </summary>
    public static class FeaHullformHelper
    {
        /// <summary>
        /// Name pieces for generated geometry. GetHullformEndFaces uses NamePreFixAft or
        /// NamePreFixFwd as its prefix, so a stern face comes out as "HullEndGeo_Stern_F01" and a
        /// bow face as "HullEndGeo_Bow_F01". The first three MidHullEndCurveNames label the three
        /// segments cut from the midhull end curve.
        /// </summary>
        public static class HullFormConstants
        {
            //<summary>MidhullEndCurveNames</summary>
            public static List<string> MidHullEndCurveNames = new List<string>() { "EC_00_01", "EC_01_02", "EC_02_03", "EC_f00v", "EC_f01v", "EC_f02v" };

            public static string NamePrefixGeneral = "HullEndGeo_";

            /// <summary>
            /// Static initializers run once, in textual order, so the aft and forward prefixes are
            /// built from NamePrefixGeneral as it stands at type initialization. Assigning
            /// NamePrefixGeneral later does not change them.
            /// </summary>
            public static string NamePreFixAft = NamePrefixGeneral + "Stern_";

            public static string NamePreFixFwd = NamePrefixGeneral + "Bow_";

            public static string MidHullEndCurveName_Aft = NamePrefixGeneral + "MidHullEndCurve_Aft";

            public static string MidHullEndCurveName_Fwd = NamePrefixGeneral + "MidHullEndCurve_Fwd";
        }

        /// <summary>
        /// Keeps outer-shell reference faces whose bounding box starts at Y &gt;= 0, so faces on
        /// the positive-Y side and faces touching the centreline plane from that side pass, while
        /// any face reaching into negative Y is dropped. The survivors are then grouped into
        /// FeaFaces using the transverse side knuckle boundary rule.
        /// </summary>
        public static List<FeaFace> GetHullformFeaFaceByTranverseSideKnuckle(List<RefFace> modelRefFaces)
        {
            return GetFeaFaceHelper.GetFeaFaces(modelRefFaces
                .Where(x => FeaGeometryHelper.IsFaceOnOuterShell(x))
                .Where(x => x.GetBoundingBox().MinPoint.Y >= 0).ToList(),
                true, GetFeaFaceHelper.FeaFaceBoundaryCriteria.HullFormTransverseSideKnuckle);
        }
        /// <summary>
        /// Builds the patch faces that close one hull end beyond splitX. It cuts the positive-Y
        /// hull surfaces at X = splitX, places seven control points on the midhull end curve,
        /// derives bottom, centreline, knuckle and cross curves, links crossing curves through
        /// shared points, resamples them, and creates faces named prefix + F00, F01, F02, F10, F12,
        /// F20 and F22 as the geometry allows. An empty list is returned when the X plane misses
        /// the hull.
        /// </summary>
        public static List<FeaFace> GetHullformEndFaces(FeaGeometryModel feaModel, double splitX, bool isSternEnd)
        {
            try
            {
                // Returns early when the plane X = splitX cannot cut the hull. For example, with
                // all surfaces spanning X from 10 to 200 and splitX = 5, every MinPoint.X exceeds
                // 5 - Tolerance.Snap and an empty list comes back.
                if (feaModel.HullformSurfaces.All(x => x.BoundingBox.MinPoint.X > splitX - Tolerance.Snap) ||
                    feaModel.HullformSurfaces.All(x => x.BoundingBox.MaxPoint.X < splitX + Tolerance.Snap))
                    return new List<FeaFace>();

                // Only surfaces reaching past Y = Tolerance.Snap are kept, so every section taken
                // below lies on the positive-Y half; surfaces lying on or below the centreline
                // plane are never cut.
                var hullformSurfaces = feaModel.HullformSurfaces.Where(x => x.BoundingBox.MaxPoint.Y > Tolerance.Snap).ToList();
                // The defaults describe the stern: the aft prefix, an end-face normal along -X,
                // and the first midhull VCurve as the end edge. The bow branch swaps in the
                // forward prefix, a +X normal and the last VCurve.
                var prefix = HullFormConstants.NamePreFixAft;
                var quadFaceNormal = new OBBEBEX.One.Geometry.Vector3D(-1000, 0, 0);
                var endCurve = feaModel.MiddleHullForm.VCurves.First();
                // hasInnerFaceFwd stays true unless the section at splitX comes out as a single
                // piece. tipIsMeanLine and curve2EndsAtTip are set later, and either of them stops
                // F12 and F22 from being built.
                var hasInnerFaceFwd = true;
                var tipIsMeanLine = false;
                var curve2EndsAtTip = false;

                if (!isSternEnd)
                {
                    prefix = HullFormConstants.NamePreFixFwd;
                    quadFaceNormal = new OBBEBEX.One.Geometry.Vector3D(1000, 0, 0);
                    endCurve = feaModel.MiddleHullForm.VCurves.Last();
                }

                var sideQuadFaces = new List<FeaFace>();
                // Normal given to every side face: mostly +Y with a small -Z tilt. The tip faces
                // F20 and F22 use quadFaceNormal instead.
                var refVector = new OBBEBEX.One.Geometry.Vector3D(0, 1000, -10);
                // The centreline curves come from the Y = 0 section sorted by increasing X. The
                // first point of the first curve is therefore its aft tip and the last point its
                // forward tip, and tipPnt relies on that order.
                var clCurves = GetCenterlineCurves(hullformSurfaces);

                var tipPnt = new CurvePoint();
                if (isSternEnd)
                    tipPnt = clCurves.First().CurvePoints.First();
                else
                    tipPnt = clCurves.First().CurvePoints.Last();

                // Transverse section at X = splitX with Z effectively unbounded.
                // IntersectSurfaceBtwLimits returns pieces ordered by lowest Z, so with two or
                // more pieces curves[0] is the lower one and curves[1] the one above it.
                var curves = IntersectSurfaceBtwLimits(hullformSurfaces, new PlaneObject(EnumCoordinate.X, splitX), EnumCoordinate.Z, -1e6, 1e6);
                // X of the midhull end edge, read from its first point. Several lookups below find
                // the end of a curve lying on this plane by exact equality with this value, so
                // those ends must carry exactly this X.
                var modelEndX = endCurve.FeaPoints.First().X;
                if (curves.Count == 1)
                {
                    hasInnerFaceFwd = false;
                }

                FeaCurve curveA, curveB;
                FeaPoint point_front_11, point_front_12;
                double modelMinZ, modelMaxZ, topEdgeMaxZ;
                if (hasInnerFaceFwd)
                {
                    curveA = curves[0];
                    curveB = curves[1];
                    // With two pieces, the Z band for the end-edge control points is the gap
                    // between them, from the top of the lower piece to the bottom of the upper
                    // one. For example, a lower piece topping out at Z 4 and an upper piece
                    // starting at Z 10 give modelMinZ 4, modelMaxZ 10 and topEdgeMaxZ 7, the
                    // reference height for the knuckle search.
                    modelMinZ = curveA.BoundingBox.MaxPoint.Z;
                    modelMaxZ = curveB.BoundingBox.MinPoint.Z;
                    topEdgeMaxZ = (modelMinZ + modelMaxZ) / 2;
                    // One end of each section piece, picked by Z through
                    // GetPointByRelevantPosition with opposite flags, becomes the splitX corner of
                    // curve1 and of curve2.
                    point_front_11 = FeaGeometryHelper.GetPointByRelevantPosition(curveA.EndPoints, EnumCoordinate.Z, true);
                    point_front_12 = FeaGeometryHelper.GetPointByRelevantPosition(curveB.EndPoints, EnumCoordinate.Z, false);
                }
                else
                {
                    // Exact comparison: only a splitX equal to the centreline tip X marks the
                    // section as lying on the tip itself.
                    tipIsMeanLine = splitX == tipPnt.X;
                    curveB = curves[0];
                    // With a single piece the band is derived from it. The bottom Z of the piece
                    // is the top of the band and three quarters of that value is the bottom, so a
                    // piece starting at Z 8 gives modelMinZ 6. The knuckle reference height is
                    // fixed at 3.
                    modelMaxZ = curveB.BoundingBox.MinPoint.Z;
                    modelMinZ = modelMaxZ * 3 / 4;
                    topEdgeMaxZ = 3;
                    double lvalx, uvalx;
                    // The X window for the horizontal cut runs from the midhull end edge outwards:
                    // toward negative X at the stern and positive X at the bow.
                    if (isSternEnd)
                    {
                        lvalx = -1e6;
                        uvalx = modelEndX;
                    }
                    else
                    {
                        lvalx = modelEndX;
                        uvalx = 1e6;
                    }

                    // Horizontal cut at Z = modelMinZ inside that window. The end of its first
                    // piece that is not on the end-edge plane serves as the lower corner, because
                    // the single section piece offers only one.
                    var zSplitCrv = IntersectSurfaceBtwLimits(hullformSurfaces, new PlaneObject(EnumCoordinate.Z, modelMinZ), EnumCoordinate.X, lvalx, uvalx).First();
                    point_front_11 = zSplitCrv.EndPoints.Where(x => x.X != modelEndX).First();
                    point_front_12 = FeaGeometryHelper.GetPointByRelevantPosition(curveB.EndPoints, EnumCoordinate.Z, false);

                }
                // Seven points spread along the end edge (see GetHullEndPointsOnEndEdge). Index 0
                // is the edge's first point, 6 its last, 2 and 4 bound the Z band, and the odd
                // entries lie midway between. pnt04 and pnt14 are the end-edge ends of curve1 and
                // curve2, built next.
                var bottomLimitPnts = GetHullEndPointsOnEndEdge(endCurve, modelMinZ, modelMaxZ);
                var pnt04 = bottomLimitPnts[2];
                var pnt14 = bottomLimitPnts[4];

                //bottomCurve1
                var curve1 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_front_11, pnt04, EnumCoordinate.X);
                //bottomCurve2
                var curve2 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_front_12, pnt14, EnumCoordinate.X);

                // Looks for up to two knuckle edges of the side shell between point_front_12 and
                // the end edge, one above and one below topEdgeMaxZ. When any are found, curve1
                // and curve2 are rebuilt along the knuckles and the midhull end edge is adjusted
                // to meet them, which also yields a new set of seven control points.
                var knuckleCurves = GetHullFormGeneralKnuckleCurve(feaModel, point_front_12, endCurve.FeaPoints.First(), modelEndX, topEdgeMaxZ, clCurves, 1);
                if (knuckleCurves.Count > 0)
                {
                    bottomLimitPnts = SetF01EdgesByKnuckleLines(feaModel, hullformSurfaces, isSternEnd, knuckleCurves, endCurve, clCurves, point_front_11,
                                        point_front_12, pnt04, pnt14, out curve2, out curve1);
                }

                // Read again because SetF01EdgesByKnuckleLines may have replaced bottomLimitPnts
                // with points taken from the adjusted end edge.
                pnt04 = bottomLimitPnts[2];
                pnt14 = bottomLimitPnts[4];

                // endCurve is the model's own first or last VCurve, so point moves made by
                // UpdateMidHullEndEdgeByKnucklePoints are already visible here. The three segments
                // cut from it meet at pnt04 and pnt14, giving end-edge sides for F00, F01 and F02.
                var modelHalfPoints = endCurve.FeaPoints;

                //endCurve1
                var endCurve1 = GetSegmentOnMidhullEndCurve(modelHalfPoints, bottomLimitPnts[0], pnt04);
                //endCurve2
                var endCurve2 = GetSegmentOnMidhullEndCurve(modelHalfPoints, pnt04, pnt14);
                //endCurve3
                var endCurve3 = GetSegmentOnMidhullEndCurve(modelHalfPoints, pnt14, bottomLimitPnts[6]);


                // The far corners are refreshed from the final curve1 and curve2, because the
                // knuckle branch may have replaced those curves. The wanted end is the one whose X
                // differs from modelEndX.
                point_front_11 = curve1.EndPoints.Where(x => x.X != modelEndX).First();
                point_front_12 = curve2.EndPoints.Where(x => x.X != modelEndX).First();
                //vBottomCurve1 ~ Endcurve1
                var vBottomCurve1 = GetCurveSegmentBtwPoints(clCurves, point_front_11, point_front_12, EnumCoordinate.Z);

                // vBottomCurve2 runs up from point_front_12: along the centreline when that corner
                // sits at the tip X, otherwise along a section of the hull. tmpPnt, an end of that
                // curve, then starts vCurve3 toward the last end-edge point.
                FeaCurve vBottomCurve2;
                FeaPoint tmpPnt;
                //vBottomCurve2
                if (Math.Abs(point_front_12.X - tipPnt.X) < 0.001)    //BowEnd of the boat
                {
                    // Within 0.001 of the tip X the corner counts as sitting on the tip. The curve
                    // is then the centreline segment to the tip, and F12 and F22 are not built.
                    tmpPnt = new FeaPoint(tipPnt);
                    vBottomCurve2 = GetCurveSegmentBtwPoints(clCurves, point_front_12, tmpPnt);
                    curve2EndsAtTip = true;
                }
                else
                {
                    // Otherwise the hull is cut at the corner's X from its Z upward. Pieces come
                    // back with more than one point, so points[1], the second lowest by Z, exists.
                    var tipCurves = IntersectSurfaceBtwLimits(hullformSurfaces, new PlaneObject(EnumCoordinate.X, point_front_12.X), EnumCoordinate.Z, point_front_12.Z, 1e6);
                    var points = tipCurves.First().FeaPoints.OrderBy(p => p.Z).ToList();
                    var lowerPoint = points[1];
                    // At the bow only, the vertical section is replaced by a leaning plane through
                    // the section's lowest and highest points. This happens when the step from the
                    // lowest point to the second point lies within 15 degrees of the Y axis.
                    if (!isSternEnd && CheckIfShortestPathShouldApply(tipCurves.First(), lowerPoint.CurvePoint, EnumCoordinate.X))
                    {
                        // The third plane point sits at Y = 0 with its X shifted by 0.577 times
                        // the top point's Y. The plane therefore leans in X by 0.577 per unit of
                        // Y; a top point at Y 5 gives a shift of 2.885.
                        var refVec = isSternEnd ? new Point3D(points.Last().X + points.Last().Y * 0.577, 0, points.Last().Z)
                                            : new Point3D(points.Last().X - points.Last().Y * 0.577, 0, points.Last().Z);
                        var newPlaneObj = new PlaneObject(points.First().Point3D, points.Last().Point3D, refVec);
                        tipCurves = IntersectSurfaceBtwLimits(hullformSurfaces, newPlaneObj, EnumCoordinate.Z, point_front_12.Z, 1e6);
                    }
                    vBottomCurve2 = tipCurves.First();
                    // The lower-Z end of the piece is pushed to Y = 0 so that it sits on the
                    // centreline plane.
                    if (vBottomCurve2.FeaPoints.First().Z > vBottomCurve2.FeaPoints.Last().Z)
                        vBottomCurve2.FeaPoints.Last().SetPoint3D(EnumCoordinate.Y, 0);
                    else
                        vBottomCurve2.FeaPoints.First().SetPoint3D(EnumCoordinate.Y, 0);

                    tmpPnt = FeaGeometryHelper.GetPointByRelevantPosition(vBottomCurve2.EndPoints, EnumCoordinate.Z, true);

                }
                //vCurve3
                var vCurve3 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, tmpPnt, bottomLimitPnts[6], EnumCoordinate.X, 0, true);

                // These locals are assigned in both branches so the compiler sees them as
                // definitely assigned. Curves a branch does not build are set to null, and
                // ReSetCurvePoints returns at once for a null curve.
                FeaCurve eCrv4s0, eCurve2s0, eCrvs0s, inTsecPntA0, eCrvs0b, eCrvbs0, eCrvbsb, vBhCrv33s;
                FeaCurve hullEndCurve2, hem20, vtSideRef1, hullEndCurveCross, vtSideRef2;
                FeaCurve hullEndCurve1, vtSideRef0, htSideRef2, hullEndCurve1Cross, htSideRef;
                FeaPoint aSideRef1, aSideRef0;
                if (hasInnerFaceFwd)
                {
                    // Vertical section at the upper corner's X, limited to Z at or below that
                    // corner. Both of its ends are moved to Y = 0 so that the curve closes on the
                    // centreline plane.
                    curveA = IntersectSurfaceBtwLimits(hullformSurfaces, new PlaneObject(EnumCoordinate.X, point_front_11.X), EnumCoordinate.Z, -1e6, point_front_11.Z).First();
                    var point_aft_01 = FeaGeometryHelper.GetPointByRelevantPosition(curveA.EndPoints, EnumCoordinate.Z, false);
                    curveA.FeaPoints.First().SetPoint3D(EnumCoordinate.Y, 0);
                    curveA.FeaPoints.Last().SetPoint3D(EnumCoordinate.Y, 0);

                    //EdgeCurve4s0
                    eCrv4s0 = GetCurveSegmentBtwPoints(clCurves, point_aft_01, bottomLimitPnts[0]);
                    //EdgeCurveS0s
                    eCrvs0s = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, curveA, 0.5, bottomLimitPnts[1], EnumCoordinate.X);
                    // Cross curves are built in pairs and then tied together. CrossCurvesAtRatio
                    // joins the midpoints of two curves, and FoundAndAddIntersection finds where
                    // the first curve crosses the second's section plane and inserts that point
                    // into both, so the later ReSetCurvePoints calls can split at it.
                    inTsecPntA0 = CrossCurvesAtRatio(hullformSurfaces, eCrv4s0, curve1, EnumCoordinate.Z, 0.5);
                    FoundAndAddIntersection(eCrvs0s, inTsecPntA0);

                    //eCrvs0b
                    eCrvs0b = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, vBottomCurve1, 0.5, bottomLimitPnts[3], EnumCoordinate.X);
                    //eCrvbs0
                    eCrvbs0 = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, curve2, 0.5, FeaGeometryHelper.GetPointByRelevantPosition(inTsecPntA0.EndPoints, EnumCoordinate.Z, true), EnumCoordinate.Z);
                    // The same pairing is applied to the curves from the midpoints of
                    // vBottomCurve1 and curve2. The second of these aims at an end of inTsecPntA0
                    // chosen by Z.
                    FoundAndAddIntersection(eCrvs0b, eCrvbs0);

                    //eCrvbsb
                    eCrvbsb = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, vBottomCurve2, 0.5, bottomLimitPnts[5], EnumCoordinate.X, true);

                    //vBhCrv33s
                    vBhCrv33s = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, vCurve3, 0.5, FeaGeometryHelper.GetPointByRelevantPosition(eCrvbs0.EndPoints, EnumCoordinate.Z, true), EnumCoordinate.Z);
                    // vBhCrv33s starts at the midpoint of vCurve3 and ends at an end of eCrvbs0,
                    // so the F02 net shares corners with the region below it.
                    FoundAndAddIntersection(eCrvbsb, vBhCrv33s);

                    // When curve2 ends at the tip there is no room for the F12 region, so its
                    // curves stay null in this branch.
                    if (curve2EndsAtTip)
                    {
                        hem20 = null;
                        hullEndCurve2 = null;
                        aSideRef1 = null;
                        aSideRef0 = null;
                        hullEndCurveCross = null;
                        vtSideRef2 = null;
                        vtSideRef1 = null;
                    }
                    else
                    {
                        //hullEndCurve2
                        hullEndCurve2 = GetModelTipSplitCurve(hullformSurfaces, clCurves, point_front_12, true, isSternEnd);

                        // The two ends of hullEndCurve2, split by Z, anchor hem20 along the
                        // centreline back to point_front_12 and vtSideRef1 across the surface to
                        // tmpPnt.
                        aSideRef1 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve2.EndPoints, EnumCoordinate.Z, false);
                        aSideRef0 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve2.EndPoints, EnumCoordinate.Z, true);
                        //endCurve30
                        hem20 = GetCurveSegmentBtwPoints(clCurves, aSideRef1, point_front_12, EnumCoordinate.X);
                        //endCrv10s
                        vtSideRef1 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, aSideRef0, tmpPnt, EnumCoordinate.X, 0, true);

                        //hullEndCurveCross
                        hullEndCurveCross = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, hullEndCurve2, 0.5, eCrvbsb.EndPoints.Where(x => x.X != modelEndX).First(), EnumCoordinate.X, true);
                        //vtSideRef2
                        vtSideRef2 = CrossCurvesAtRatio(hullformSurfaces, hem20, vtSideRef1, EnumCoordinate.Z, 0.5);
                        // hullEndCurveCross and vtSideRef2 cross the F12 region in its two
                        // directions, and the shared point makes them a net.
                        FoundAndAddIntersection(hullEndCurveCross, vtSideRef2);
                    }

                    //hullEndCurve1
                    hullEndCurve1 = GetModelTipSplitCurve(hullformSurfaces, clCurves, point_front_11, false, isSternEnd);
                    // hullEndCurve1 is the downward tip split curve from point_front_11. Its ends,
                    // split by Z, bound the centreline pieces vtSideRef0 and htSideRef2 that frame
                    // F10.
                    var htSideRef0 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve1.EndPoints, EnumCoordinate.Z, false);
                    var htSideRef1 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve1.EndPoints, EnumCoordinate.Z, true);
                    //vtSideRef0
                    vtSideRef0 = GetCurveSegmentBtwPoints(clCurves, htSideRef0, point_aft_01, EnumCoordinate.Undefined);
                    // Passing EnumCoordinate.X makes GetCurveSegmentBtwPoints smooth this piece
                    // along X, while vtSideRef0 above passes Undefined and keeps every centreline
                    // point.
                    htSideRef2 = GetCurveSegmentBtwPoints(clCurves, htSideRef1, point_front_11, EnumCoordinate.X);

                    //hullEndCurve1_Cross
                    hullEndCurve1Cross = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, hullEndCurve1, 0.5, eCrvs0s.EndPoints.Where(x => x.X != modelEndX).First(), EnumCoordinate.Z);

                    //htSideRef2
                    htSideRef = CrossCurvesAtRatio(hullformSurfaces, vtSideRef0, htSideRef2, EnumCoordinate.Z, 0.5);
                    // hullEndCurve1Cross aims at the free end of eCrvs0s, which ties F10's net to
                    // F00's. Its crossing with htSideRef becomes their shared centre point.
                    FoundAndAddIntersection(hullEndCurve1Cross, htSideRef);
                    // eCurve2s0 is used only by the three-quad split, which applies when there is
                    // a single section piece.
                    eCurve2s0 = null;
                }
                else
                {
                    //endCurve2s0
                    eCurve2s0 = GetCurveSegmentBtwPoints(clCurves, bottomLimitPnts[0], point_front_11);
                    //eCrvbsb
                    eCrvbsb = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, vBottomCurve2, 0.5, bottomLimitPnts[5], EnumCoordinate.X, true);
                    //vBhCrv33s
                    vBhCrv33s = CrossCurvesAtRatio(hullformSurfaces, curve2, vCurve3, EnumCoordinate.Z, 0.5);
                    // With one section piece, vBhCrv33s joins the midpoints of curve2 and vCurve3
                    // directly, instead of reaching to an eCrvbs0 curve.
                    FoundAndAddIntersection(eCrvbsb, vBhCrv33s);

                    // The F12 curves are built exactly as in the two-piece branch, unless the
                    // section sits on the tip.
                    if (!tipIsMeanLine)
                    {
                        //hullEndCurve2
                        hullEndCurve2 = GetModelTipSplitCurve(hullformSurfaces, clCurves, point_front_12, true, isSternEnd);

                        aSideRef1 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve2.EndPoints, EnumCoordinate.Z, false);
                        aSideRef0 = FeaGeometryHelper.GetPointByRelevantPosition(hullEndCurve2.EndPoints, EnumCoordinate.Z, true);
                        //endCurve30
                        hem20 = GetCurveSegmentBtwPoints(clCurves, aSideRef1, point_front_12, EnumCoordinate.X);
                        //endCrv10s
                        vtSideRef1 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, aSideRef0, tmpPnt, EnumCoordinate.X, 0, true);

                        //hullEndCurveCross
                        hullEndCurveCross = CrossCurvesFromCurveRatioToPoint(hullformSurfaces, hullEndCurve2, 0.5, eCrvbsb.EndPoints.Where(x => x.X != modelEndX).First(), EnumCoordinate.X, true);
                        //vtSideRef2
                        vtSideRef2 = CrossCurvesAtRatio(hullformSurfaces, hem20, vtSideRef1, EnumCoordinate.Z, 0.5);
                        FoundAndAddIntersection(hullEndCurveCross, vtSideRef2);
                    }
                    else
                    {
                        hullEndCurve2 = null;
                        aSideRef1 = null;
                        aSideRef0 = null;
                        hem20 = null;
                        vtSideRef1 = null;
                        hullEndCurveCross = null;
                        vtSideRef2 = null;
                    }
                    // Everything belonging to F00's curve net and to F10 is nulled in this branch;
                    // F00 is instead split into three quads from eCurve2s0.
                    eCrv4s0 = null;
                    inTsecPntA0 = null;
                    eCrvs0s = null;
                    eCrvbs0 = null;
                    eCrvs0b = null;
                    vtSideRef0 = null;
                    htSideRef = null;
                    hullEndCurve1Cross = null;
                    htSideRef2 = null;
                    curveA = null;
                    hullEndCurve1 = null;
                }

                // The end-edge segments take names from prefix and the first three
                // MidHullEndCurveNames, switch to ModelCurve type, and have their code cleared.
                ResetPointCurveNameAndCodes(endCurve1, prefix, HullFormConstants.MidHullEndCurveNames[0]);
                ResetPointCurveNameAndCodes(endCurve2, prefix, HullFormConstants.MidHullEndCurveNames[1]);
                ResetPointCurveNameAndCodes(endCurve3, prefix, HullFormConstants.MidHullEndCurveNames[2]);

                // Resampling happens only after every intersection has been added. Each call
                // passes the partner curve whose point must be kept; ReSetCurvePoints finds the
                // first point shared within 0.001 and resamples both sides of it so that point
                // stays. A curve resampled earlier still holds the shared point, so a partner
                // resampled later finds it again.
                ReSetCurvePoints(eCrv4s0, inTsecPntA0);
                ReSetCurvePoints(eCurve2s0, null);
                ReSetCurvePoints(eCrvs0s, inTsecPntA0);

                ReSetCurvePoints(curve1, eCrvbs0);
                ReSetCurvePoints(eCrvs0b, eCrvbs0);
                // curve2 shares its crossing with eCrvbs0 in the two-piece case, and with
                // vBhCrv33s when eCrvbs0 is null.
                if (eCrvbs0 != null)
                    ReSetCurvePoints(curve2, eCrvbs0);
                else
                    ReSetCurvePoints(curve2, vBhCrv33s);

                ReSetCurvePoints(eCrvbsb, vBhCrv33s);
                ReSetCurvePoints(vCurve3, vBhCrv33s);

                ReSetCurvePoints(vtSideRef0, htSideRef);
                ReSetCurvePoints(hullEndCurve1Cross, htSideRef);
                ReSetCurvePoints(htSideRef2, htSideRef);

                ReSetCurvePoints(hem20, vtSideRef2);
                ReSetCurvePoints(hullEndCurveCross, vtSideRef2);
                ReSetCurvePoints(vtSideRef1, vtSideRef2);

                // inTsecPntA0 was already used above as a reference curve. Only now is it
                // resampled itself, keeping the point it shares with eCrvs0s.
                ReSetCurvePoints(inTsecPntA0, eCrvs0s);
                ReSetCurvePoints(curveA, eCrvs0s);

                ReSetCurvePoints(htSideRef, hullEndCurve1Cross);
                ReSetCurvePoints(hullEndCurve1, hullEndCurve1Cross);

                ReSetCurvePoints(eCrvbs0, eCrvs0b);
                ReSetCurvePoints(vBottomCurve1, eCrvs0b);

                ReSetCurvePoints(vBhCrv33s, eCrvbsb);
                ReSetCurvePoints(vBottomCurve2, eCrvbsb);

                ReSetCurvePoints(vtSideRef2, hullEndCurveCross);
                ReSetCurvePoints(hullEndCurve2, hullEndCurveCross);
                // hullEndCurve2 is resampled as a Hermite curve first and only then switched to
                // ShapePreservingCubicSpline.
                if (hullEndCurve2 != null)
                    hullEndCurve2.SetFeaCurveType(EnumFeaCurveType.ShapePreservingCubicSpline);

                // F01 is a cover face bounded by four edges: curve2, curve1, the middle end-edge
                // segment, and the centreline piece between the two corners.
                var csEdges = FeaGeometryHelper.GetFeaEdgesFromFeaCurves(new List<FeaCurve> { curve2, curve1, endCurve2, vBottomCurve1 });
                var csFace = new FeaFace(prefix + "F01", csEdges, new List<RefFace>(), EnumFeaFaceType.CoverCurves, true, true, true);
                csFace.SetPlaneNormal(refVector);
                sideQuadFaces.Add(csFace);

                // F02 is an interpolated curve net built from two lists of three curves. vBhCrv33s
                // and eCrvbsb cross inside it through the point added by FoundAndAddIntersection.
                csFace = new FeaFace(prefix + "F02", new List<FeaCurve>() { vCurve3, eCrvbsb, curve2 },
                                        new List<FeaCurve>() { endCurve3, vBhCrv33s, vBottomCurve2 },
                                        EnumFeaFaceType.InterpolateCurveNet);
                csFace.SetPlaneNormal(refVector);
                sideQuadFaces.Add(csFace);

                if (hasInnerFaceFwd)
                {
                    var cList = new List<FeaCurve>() { eCrv4s0, eCrvs0s, curve1 };
                    // At the stern the middle curve eCrvs0s is left out, so F00's net has two
                    // curves in that list against three in the other.
                    if (isSternEnd)
                        cList.Remove(eCrvs0s);

                    csFace = new FeaFace(prefix + "F00", cList, new List<FeaCurve>() { endCurve1, inTsecPntA0, curveA },
                                            EnumFeaFaceType.InterpolateCurveNet);
                    csFace.SetPlaneNormal(refVector);
                    sideQuadFaces.Add(csFace);

                    // F10 follows the same pattern, leaving out hullEndCurve1Cross at the stern.
                    var cListF10 = new List<FeaCurve>() { htSideRef2, hullEndCurve1Cross, vtSideRef0 };
                    if (isSternEnd)
                        cListF10.Remove(hullEndCurve1Cross);

                    FeaFace f10Face = new FeaFace(prefix + "F10", cListF10,
                                            new List<FeaCurve>() { curveA, htSideRef, hullEndCurve1 },
                                            EnumFeaFaceType.InterpolateCurveNet);
                    f10Face.SetPlaneNormal(refVector);

                    // GetTipFaceEdges gives no edge for a tip on the mean line and otherwise two
                    // or three edges. More than one edge therefore means a separate tip face F20
                    // can be closed with the ±X normal.
                    var tipEdges = GetTipFaceEdges(isSternEnd, hullEndCurve1, clCurves, hullformSurfaces);
                    if (tipEdges.Count > 1)
                    {
                        csFace = new FeaFace(prefix + "F20", tipEdges, new List<RefFace>(), EnumFeaFaceType.CoverCurves, true, true, true);
                        csFace.SetPlaneNormal(quadFaceNormal);
                        csFace.ResetJsCode(true);
                        sideQuadFaces.Add(csFace);
                    }
                    else if (CurveHasVerticalVectorAtEnd(vtSideRef0) || CurveHasVerticalVectorAtEnd(htSideRef2))
                    {
                        f10Face.SetFeaEdges(FeaGeometryHelper.GetFeaEdgesFromFeaCurves(new List<FeaCurve>() { hullEndCurve1, htSideRef2, vtSideRef0, curveA }));
                        f10Face.SetFaceType(EnumFeaFaceType.CoverCurves, "");
                        f10Face.ResetJsCode(true);
                    }
                    // F10 is added after any F20, so in the returned list the tip face comes
                    // before it.
                    sideQuadFaces.Add(f10Face);
                }
                else
                {
                    //traditional phrase splitting approach.
                    var quadFace_Strn = GetQuadFacesFrom3Edges(hullformSurfaces, bottomLimitPnts[0], point_front_11, endCurve1, curve1, eCurve2s0,
                                                                prefix + "F00", refVector);
                    // The three quads from GetQuadFacesFrom3Edges are named prefix + F00 with the
                    // suffixes _A, _B and _C.
                    sideQuadFaces.AddRange(quadFace_Strn);
                }

                // F12 and F22 need the hullEndCurve2 curves. These exist only when curve2 stops
                // short of the tip and the section is not on the tip.
                if (!curve2EndsAtTip && !tipIsMeanLine)
                {
                    List<FeaCurve> fcurves, bcurves;
                    // At the stern the net is three by three, with the cross curves in the middle.
                    // At the bow the cross curves are left out and the net is two by two.
                    if (isSternEnd)
                    {
                        bcurves = new List<FeaCurve>() { vBottomCurve2, vtSideRef2, hullEndCurve2 };
                        fcurves = new List<FeaCurve>() { vtSideRef1, hullEndCurveCross, hem20 };
                    }
                    else
                    {
                        bcurves = new List<FeaCurve>() { hullEndCurve2, vBottomCurve2 };
                        fcurves = new List<FeaCurve>() { vtSideRef1, hem20 };
                    }

                    FeaFace feaFace1 = new FeaFace(prefix + "F12", fcurves, bcurves, EnumFeaFaceType.InterpolateCurveNet);
                    feaFace1.SetPlaneNormal(refVector);
                    sideQuadFaces.Add(feaFace1);

                    //F22
                    var tipEdges = GetTipFaceEdges(isSternEnd, hullEndCurve2, clCurves, hullformSurfaces);
                    // As with F20, a tip face F22 is built only when GetTipFaceEdges returns more
                    // than one edge; here the edges are bounded by hullEndCurve2.
                    if (tipEdges.Count > 1)
                    {
                        csFace = new FeaFace(prefix + "F22", tipEdges, new List<RefFace>(), EnumFeaFaceType.CoverCurves, true, true, true);
                        csFace.SetPlaneNormal(quadFaceNormal);
                        csFace.ResetJsCode(true);
                        sideQuadFaces.Add(csFace);
                    }
                }
                return sideQuadFaces;
            }
            catch (Exception)
            {
                // Any failure, including throws from the helpers below, surfaces as this single
                // message; the caught exception is not attached as an inner exception.
                throw new Exception("Hull form is not exported sucessfully. The exporting function is limited for traditional monohull vessel.");
            }
        }

        /// <summary>
        /// Splits a three-sided region into three quad faces that meet at an inner hub. Each side
        /// gives a split point: the middle point of feaCurve_00_01, the middle point of
        /// feaCurve_00_11, and the point at three fifths of feaCurve_01_11 (index 6 for a 10-point
        /// curve). The hub is the middle of a cross curve from point_00 to point_11, three spokes
        /// run from it to the split points, and each face pairs two spokes with two sides.
        /// </summary>
        private static List<FeaFace> GetQuadFacesFrom3Edges(List<Surface> hullformSurfaces, FeaPoint point_00, FeaPoint point_11,
                                                            FeaCurve feaCurve_00_01, FeaCurve feaCurve_01_11, FeaCurve feaCurve_00_11, string namePrefix, Vector3D sidePlateNormal)
        {
            var point01 = feaCurve_00_01.FeaPoints[feaCurve_00_01.FeaPoints.Count / 2];
            var point00 = feaCurve_00_11.FeaPoints[feaCurve_00_11.FeaPoints.Count / 2];
            var point11 = feaCurve_01_11.FeaPoints[feaCurve_01_11.FeaPoints.Count * 3 / 5];   //galdalor-4043: enlarge the size of central quad face area.
            // The union of the three side boxes limits the spoke search, because
            // GetIntersectPlaneForShortestPath accepts a plane only when every inner point of its
            // cut lies inside this box. Working on a copy leaves the first curve's own box
            // unchanged.
            var planeBoundingBox = feaCurve_00_01.BoundingBox.CreateCopy();
            planeBoundingBox.Update(feaCurve_01_11.BoundingBox);
            planeBoundingBox.Update(feaCurve_00_11.BoundingBox);

            var crossCurve = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_00, point_11, EnumCoordinate.X);
            // The cross curve is resampled at evenly spaced parameters, so its middle list entry
            // is the point at mid-parameter rather than wherever the raw section points fall.
            ReSetCurvePoints(crossCurve, null);
            var point_PlaneNormal = crossCurve.FeaPoints[crossCurve.FeaPoints.Count / 2];

            // The spokes use a 6 degree angle step and the shortest-path plane search, so each
            // spoke is the shortest of five tilted plane sections that stays inside
            // planeBoundingBox.
            var lineCurve = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_PlaneNormal, point01, EnumCoordinate.X, 6, false, true, planeBoundingBox);
            var edgeLineCurve = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_PlaneNormal, point00, EnumCoordinate.X, 6, false, true, planeBoundingBox);
            var fwdLineCurve = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, point_PlaneNormal, point11, EnumCoordinate.X, 6, false, true, planeBoundingBox);

            ReSetCurvePoints(lineCurve, null);
            ReSetCurvePoints(edgeLineCurve, null);
            ReSetCurvePoints(fwdLineCurve, null);

            //this 3 edges separated quad surfaces will cause problems later on K30.
            var quadFaces = new List<FeaFace> { new FeaFace(namePrefix + "_A", new List<FeaCurve>() { lineCurve, feaCurve_00_11 },
                                                   new List<FeaCurve>() { edgeLineCurve, feaCurve_00_01 }, EnumFeaFaceType.InterpolateCurveNet),
                                       new FeaFace(namePrefix + "_B", new List<FeaCurve>() {lineCurve, feaCurve_01_11 },
                                                   new List<FeaCurve>() { fwdLineCurve, feaCurve_00_01 }, EnumFeaFaceType.InterpolateCurveNet),
                                       new FeaFace(namePrefix + "_C", new List<FeaCurve>() { edgeLineCurve, feaCurve_01_11 },
                                                   new List<FeaCurve>() { fwdLineCurve, feaCurve_00_11 }, EnumFeaFaceType.InterpolateCurveNet) };
            // All three quads take the side plate normal passed in.
            quadFaces.ForEach(x => x.SetPlaneNormal(sidePlateNormal));
            return quadFaces;
        }

        /// <summary>
        /// True when the curve's direction at its first or last point is within 3 degrees of +Z or
        /// -Z. AngleBetween is read in degrees here, as the 180 - angle tests show.
        /// </summary>
        private static bool CurveHasVerticalVectorAtEnd(FeaCurve curve)
        {
            var vertiVec = new Vector3D(0, 0, 1);
            var vec0 = curve.NHCurve.GetDirectionVector(curve.FeaPoints.First().Point3D);
            var vec1 = curve.NHCurve.GetDirectionVector(curve.FeaPoints.Last().Point3D);
            var angle0 = Vector3D.AngleBetween((Vector3D)vec0, vertiVec);
            var angle1 = Vector3D.AngleBetween((Vector3D)vec1, vertiVec);
            return angle0 < 3 || angle1 < 3 || 180 - angle0 < 3 || 180 - angle1 < 3;
        }

        /// <summary>
        /// Rebuilds the two bottom curves along knuckle edges. The highest knuckle becomes
        /// knuckleLine0; a second curve comes from the lower knuckles that pass
        /// Validate2ndKnuckleCurve, or is built across the surface when none pass. The higher of
        /// the pair by maximum Z is returned through feaCurve_02_12 and the other through
        /// feaCurve_01_11. The midhull end edge is then moved to meet both at modelEndX, and the
        /// seven control points of the adjusted edge are returned.
        /// </summary>
        private static List<FeaPoint> SetF01EdgesByKnuckleLines(FeaGeometryModel feaModel, List<Surface> hullformSurfaces, bool isSternEnd, List<FeaEdge> knuckleCurves, FeaCurve endEdge, List<Curve> centerCurves,
                                                                FeaPoint point_11, FeaPoint point_12, FeaPoint point_01, FeaPoint point_02, out FeaCurve feaCurve_02_12, out FeaCurve feaCurve_01_11)
        {
            var modelEndX = endEdge.FeaPoints.First().X;
            FeaPoint ZRefPoint;
            var pointsAbove1250 = new List<FeaPoint>();
            // The knuckles are sorted by top Z, so Last is the highest. The earlier entries are
            // tried as the second knuckle, in order from the lowest upward.
            knuckleCurves = knuckleCurves.OrderBy(x => x.BoundingBox.MaxPoint.Z).ToList();
            var knuckleLine0 = GetCurve_F01_HEdge(knuckleCurves.Last(), isSternEnd, endEdge);

            // ZRefPoint is the knuckle's end away from the end-edge plane, found by exact X
            // equality with modelEndX.
            if (knuckleLine0.FeaPoints.First().X == modelEndX)
                ZRefPoint = knuckleLine0.FeaPoints.Last();
            else
                ZRefPoint = knuckleLine0.FeaPoints.First();

            // pnt08 is where the highest knuckle meets the end edge. indexOfFF02 is the end-edge
            // point closest to it, and is used below to keep a constructed second curve at least
            // two points away.
            var pnt08 = knuckleLine0.EndPoints.Where(x => x.X == modelEndX).First();
            var indexOfFF02 = GetClosestPointIndex(endEdge.FeaPoints, pnt08);

            // Empty placeholder: a zero point count below means that no valid second knuckle was
            // found.
            FeaCurve knuckleCurve1 = new FeaCurve();

            if (knuckleCurves.Count > 1)
            {
                var knuckleLines = new List<FeaCurve>();
                for (int i = 0; i < knuckleCurves.Count - 1; ++i)
                {
                    var curveItem = GetCurve_F01_HEdge(knuckleCurves[i], isSternEnd, endEdge);
                    if (Validate2ndKnuckleCurve(knuckleLine0, curveItem, modelEndX))
                        knuckleLines.Add(curveItem);
                }
                if (knuckleLines.Count > 0)
                    knuckleCurve1 = knuckleLines.First();
            }

            // With no second knuckle, one is built across the surface. If the highest knuckle's
            // outer end lies above point_11, the new curve runs from point_11 to an end-edge point
            // at least two indices below indexOfFF02; otherwise it runs from point_12 to a point
            // at least two indices above. For example, indexOfFF02 = 10 with point_01 closest to
            // index 9 gives index 8.
            if (knuckleCurve1.FeaPoints.Count == 0)
            {
                FeaPoint pChoice;
                int pointIndex;
                if (ZRefPoint.Z > point_11.Z)
                {
                    pChoice = point_11;
                    pointIndex = GetClosestPointIndex(endEdge.FeaPoints, point_01);
                    if (pointIndex > indexOfFF02 - 2)
                        pointIndex = indexOfFF02 - 2;
                }
                else
                {
                    pChoice = point_12;
                    pointIndex = GetClosestPointIndex(endEdge.FeaPoints, point_02);
                    if (pointIndex < indexOfFF02 + 2)
                        pointIndex = indexOfFF02 + 2;
                }
                knuckleCurve1 = GetXZCurveBtw2PointsOnSurface(hullformSurfaces, pChoice, endEdge.FeaPoints[pointIndex], EnumCoordinate.X);
            }

            // The end of the second curve away from the end edge is moved to Y = 0.
            if (knuckleCurve1.FeaPoints.First().X == modelEndX)
                knuckleCurve1.FeaPoints.Last().SetPoint3D(EnumCoordinate.Y, 0);
            else
                knuckleCurve1.FeaPoints.First().SetPoint3D(EnumCoordinate.Y, 0);

            // Whichever curve reaches higher becomes the upper curve, regardless of which one was
            // found first.
            if (knuckleLine0.BoundingBox.MaxPoint.Z > knuckleCurve1.BoundingBox.MaxPoint.Z)
            {
                feaCurve_02_12 = knuckleLine0;
                feaCurve_01_11 = knuckleCurve1;
            }
            else
            {
                feaCurve_02_12 = knuckleCurve1;
                feaCurve_01_11 = knuckleLine0;
            }

            var shortPoint = feaCurve_02_12.FeaPoints.Where(x => x.X == modelEndX).First();

            // Both knuckle curves need a point at exactly modelEndX; otherwise the First calls
            // throw, and the outer catch turns that into its fixed message.
            UpdateMidHullEndEdgeByKnucklePoints(feaCurve_01_11.FeaPoints.Where(x => x.X == modelEndX).First(), shortPoint, feaModel, pointsAbove1250);

            return pointsAbove1250;
        }

        /// <summary>
        /// Accepts curve_01_11 as a second knuckle under curve_02_12 only if four conditions hold:
        /// both curves have an end at exactly refX, each curve's ends are more than 1 apart, the
        /// candidate's free end lies below the reference's free end, and its end-edge end lies
        /// below the reference's end-edge end.
        /// </summary>
        private static bool Validate2ndKnuckleCurve(FeaCurve curve_02_12, FeaCurve curve_01_11, double refX)
        {
            var sTol = 1;
            var point01 = curve_01_11.EndPoints.Where(x => x.X == refX).First();
            // ReferenceEquals selects the other end object, so a curve whose two ends both lie at
            // refX still yields a distinct second end.
            var pointA1 = curve_01_11.EndPoints.Where(x => !ReferenceEquals(x, point01)).First();
            var point02 = curve_02_12.EndPoints.Where(x => x.X == refX).First();
            var pointA0 = curve_02_12.EndPoints.Where(x => !ReferenceEquals(x, point02)).First();

            var dist1 = point01.DistanceTo(pointA1);
            var dist0 = point02.DistanceTo(pointA0);
            return dist1 > sTol && dist0 > sTol && pointA1.Z < pointA0.Z && point01.Z < point02.Z;
        }

        /// <summary>
        /// Moves the end-edge points nearest the two knuckle ends onto those ends, then records
        /// seven key points of the edge. The edge is the first midhull VCurve when its first point
        /// has exactly point01's X, otherwise the last one. If the two indices end up fewer than
        /// two apart, point01 is placed two below point02, and the point between them gets the
        /// curve point midway between the knuckle ends, so each segment keeps at least one inner
        /// point.
        /// </summary>
        private static void UpdateMidHullEndEdgeByKnucklePoints(FeaPoint point01, FeaPoint point02, FeaGeometryModel feaModel, List<FeaPoint> keyPoints)
        {
            int curveIndex;
            if (feaModel.MiddleHullForm.VCurves.First().FeaPoints.First().X == point01.X)
                curveIndex = 0;
            else
                curveIndex = feaModel.MiddleHullForm.VCurves.Count - 1;

            int pntIndex02, pntIndex01;
            var midHullEndCurve = feaModel.MiddleHullForm.VCurves[curveIndex];
            var modelPoints = midHullEndCurve.FeaPoints;

            pntIndex02 = GetClosestPointIndex(modelPoints, point02);
            pntIndex01 = GetClosestPointIndex(modelPoints, point01);

            feaModel.MiddleHullForm.VCurves[curveIndex].FeaPoints[pntIndex02].SetPoint3D(point02.Point3D, false);

            // Example: nearest indices 7 for point01 and 8 for point02 become index 6 for point01,
            // with index 7 taking the midway point.
            if (pntIndex02 - pntIndex01 < 2)
            {
                pntIndex01 = pntIndex02 - 2;

                var point00 = GetMiddlePointBtw2PointsOnCurve(midHullEndCurve, point01, point02);
                feaModel.MiddleHullForm.VCurves[curveIndex].FeaPoints[pntIndex02 - 1].SetPoint3D(point00.Point3D, false);
            }

            feaModel.MiddleHullForm.VCurves[curveIndex].FeaPoints[pntIndex01].SetPoint3D(point01.Point3D, false);
            feaModel.MiddleHullForm.VCurves[curveIndex].FeaPoints[pntIndex02].SetPoint3D(point02.Point3D, false);
            feaModel.MiddleHullForm.VCurves[curveIndex].ResetNameAndCode();

            // The key points follow the layout of GetHullEndPointsOnEndEdge. With 21 points,
            // point01 at 6 and point02 at 12, the indices are 0, 3, 6, 9, 12, 16 and 20, so the
            // caller's entries 2 and 4 are the knuckle ends.
            keyPoints.Add(modelPoints[0]);
            keyPoints.Add(modelPoints[pntIndex01 / 2]);
            keyPoints.Add(modelPoints[pntIndex01]);
            keyPoints.Add(modelPoints[(pntIndex01 + pntIndex02) / 2]);
            keyPoints.Add(modelPoints[pntIndex02]);
            keyPoints.Add(modelPoints[(pntIndex02 + modelPoints.Count - 1) / 2]);
            keyPoints.Add(modelPoints.Last());
        }

        /// <summary>
        /// Builds a separate Curve from a new list of the curve's points, so the insertion leaves
        /// the source list untouched. It then inserts the chord midpoint of pointA and pointB and
        /// returns the curve point stored at the index that InsertCurvePointCloseToCurve reports.
        /// </summary>
        private static CurvePoint GetMiddlePointBtw2PointsOnCurve(FeaCurve curve, FeaPoint pointA, FeaPoint pointB)
        {
            var cpList = new List<CurvePoint>();
            cpList.AddRange(curve.NHCurve.CurvePoints);
            var newCurve = Curve.CreateCurveCurvedSegments(cpList);
            var point00 = new CurvePoint((pointA.X + pointB.X) / 2, (pointA.Y + pointB.Y) / 2, (pointA.Z + pointB.Z) / 2);
            var neoIndex = newCurve.InsertCurvePointCloseToCurve(point00);
            return newCurve.CurvePoints[neoIndex];
        }

        //assumption： refPoint must be one of surrounding points of closetPoint
        private static int GetClosestPointIndex(List<FeaPoint> feaPoints, FeaPoint refPoint)
        {
            var minDist = feaPoints.Min(x => x.DistanceTo(refPoint));
            for (int i = 0; i < feaPoints.Count; ++i)
            {
                if (feaPoints[i].DistanceTo(refPoint) - minDist < Tolerance.Snap)
                    return i;
            }
            return feaPoints.Count;
        }

        /// <summary>
        /// Turns a knuckle edge into an open curve that starts at its outboard end. The points are
        /// reversed when X rises along the list at the bow, or does not rise at the stern. The
        /// first point is then moved to Y = 0, and the curve is trimmed to the X range beyond the
        /// end edge's bounding box.
        /// </summary>
        private static FeaCurve GetCurve_F01_HEdge(FeaEdge feaEdge, bool isSternEnd, FeaCurve endCurve)
        {
            var points = feaEdge.FeaPoints;
            if ((feaEdge.FeaPoints.First().X < feaEdge.FeaPoints.Last().X) ^ isSternEnd)
                points.Reverse();

            points.First().SetPoint3D(new Point3D(points.First().X, 0, points.First().Z));

            double xmin, xmax;
            if (isSternEnd)
            {
                xmin = -1e6;
                xmax = endCurve.BoundingBox.MinPoint.X;
            }
            else
            {
                xmin = endCurve.BoundingBox.MaxPoint.X;
                xmax = 1e6;
            }
            FeaCurve newFeaCurve = new FeaCurve(points, EnumFeaCurveType.HermiteCubicSpline);
            newFeaCurve.TrimCurveByXLimits(xmin, xmax);
            return newFeaCurve;
        }
        /// <summary>
        /// Chooses the X positions that separate the hull ends from the midhull. Both default to
        /// the midhull face's X bounds and keep those values when the centreline profile ends
        /// inside the midhull on that side. Otherwise the profile is sampled at 1000 parameters,
        /// and a split is taken from where it turns back or, failing that, from its curvature.
        /// Results are rounded to two decimals.
        /// </summary>
        internal static void GetHullformEndSplitX(List<Surface> hullformSurfaces, FeaFace midHullFace, List<FeaFace> innerFaces,
                                                  out double aftHullSplitX, out double fwdHullSplitX)
        {
            var tol = 0.1;
            double aftSplitPntX = 0, fwdSplitPntX = 0;
            bool hasPntAft = false, hasPntFwd = false;

            //default value set to Midhull Endplates
            aftHullSplitX = midHullFace.BoundingBox.MinPoint.X;
            fwdHullSplitX = midHullFace.BoundingBox.MaxPoint.X;

            //Use (x,z) instead of (y,z) to get stern/Bow points, due to the fact of Nautilus hull model orientation.
            var xzInterCurve = GetInterHullCurve(hullformSurfaces, EnumIntersectPlane.Y, 0);
            if (xzInterCurve.CurvePoints.Count <= 0)
                return;

            // hasPntAft is true when the profile reaches no further aft than the midhull, which
            // leaves the default split in place; hasPntFwd works the same way for the forward end.
            if (xzInterCurve.BoundingBox.MinPoint.X > midHullFace.BoundingBox.MinPoint.X - Tolerance.Snap)
                hasPntAft = true;

            if (xzInterCurve.BoundingBox.MaxPoint.X < midHullFace.BoundingBox.MaxPoint.X + Tolerance.Snap)
                hasPntFwd = true;

            if (hasPntAft && hasPntFwd)
                return;

            Dictionary<int, CurvePoint> pointsDict = new Dictionary<int, CurvePoint>();

            int pointNo = 1000;
            // Keys run from 1 to 1000 at t = key / 1000, so t = 0 is not sampled and key 1000 is
            // the end of the profile.
            for (int i = 1; i <= pointNo; ++i)
                pointsDict.Add(i, xzInterCurve.CreateCurvePointAtT(i * 1.0 / pointNo));

            var innerPlatePnts = FeaGeometryHelper.GetPointsWithCoordinateFromFaces(innerFaces, true, true);
            var splitXpntSet = false;
            var isSplitXMildCurve = false;

            if (!hasPntAft)
            {
                // Aft candidates are first-half samples that some earlier sample passes by more
                // than tol in X, so the profile has turned back on itself there. Samples within
                // tol of an inner plate point are excluded.
                var aftPntCandi = pointsDict.Where(x => x.Key < pointNo / 2 && pointsDict.Any(y => y.Key < x.Key && y.Value.X > x.Value.X + tol))
                                    .Where(p => innerPlatePnts.All(ip => ip.CurvePoint.DistanceToSquared(p.Value) > tol * tol)).Select(x => x.Value).ToList();
                if (aftPntCandi.Count > 0)
                {
                    // When the profile turns back, the split comes from GetMildCurvedPoint.
                    // Otherwise GetSplitXonMonoCurvedHull searches between the profile start and
                    // the midhull's first end curve.
                    aftSplitPntX = GetMildCurvedPoint(aftPntCandi, true);
                    isSplitXMildCurve = true;
                }
                if (!isSplitXMildCurve)
                    aftSplitPntX = GetSplitXonMonoCurvedHull(hullformSurfaces, pointsDict.First().Value.X, midHullFace.VCurves.First().FeaPoints.First().X, pointsDict, xzInterCurve.CurvePoints, true);

                // Rounded to two decimals; for example, 12.3456 becomes 12.35.
                aftHullSplitX = Math.Round(aftSplitPntX, 2);
            }

            if (!hasPntFwd)
            {
                // Mirror of the aft search: second-half samples that some later sample falls
                // behind by more than tol in X.
                var fwdPntCandi = pointsDict.Where(x => x.Key > pointNo / 2 && pointsDict.Any(y => y.Key > x.Key && y.Value.X < x.Value.X - tol))
                                    .Where(p => innerPlatePnts.All(ip => ip.CurvePoint.DistanceToSquared(p.Value) > tol * tol)).Select(x => x.Value).ToList();
                if (fwdPntCandi.Count > 0)
                {
                    fwdSplitPntX = GetMildCurvedPoint(fwdPntCandi, false);
                    splitXpntSet = true;
                }
                if (!splitXpntSet)
                    fwdSplitPntX = GetSplitXonMonoCurvedHull(hullformSurfaces, midHullFace.VCurves.Last().FeaPoints.First().X, pointsDict.Last().Value.X, pointsDict, xzInterCurve.CurvePoints, false);
                fwdHullSplitX = Math.Round(fwdSplitPntX, 2);
            }
        }

        /// <summary>
        /// Sorts the points by X, keeps only those higher than the point at the outer end, and
        /// orders them starting from the midhull side: ascending X at the bow, descending at the
        /// stern. Within the first third it returns the first point whose neighbours differ in X by
        /// between half and twice their Z difference; for example, dx 0.3 and dz 0.4 give 0.75 and
        /// pass. If none qualifies, the first point's X is returned.
        /// </summary>
        private static double GetMildCurvedPoint(List<CurvePoint> points, bool isAftEnd)
        {
            double endZ;
            points = points.OrderBy(x => x.X).ToList();
            if (isAftEnd)
                endZ = points.First().Z;
            else
                endZ = points.Last().Z;
            points = points.Where(x => x.Z > endZ).ToList();
            if (isAftEnd)
                points.Reverse();

            // Fewer than six points leave this loop without iterations. An empty list after
            // filtering makes First throw.
            for (int i = 1; i < points.Count / 3; ++i)
            {
                var dx = Math.Abs(points[i - 1].X - points[i + 1].X);
                var dz = Math.Abs(points[i - 1].Z - points[i + 1].Z);
                var ratio = dx / dz;
                if (ratio > 0.5 && ratio < 2)
                    return points[i].X;
            }
            return points.First().X;
        }

        /// <summary>
        /// Fallback used when the profile does not turn back. The pool holds samples above Z 1 that
        /// lie more than 1 inside the X range; an empty pool returns the range end on that side.
        /// Walking in sample order, the first point where consecutive chords turn by more than 15
        /// degrees gives the split. Failing that, a profile end standing vertically over more than
        /// 3 in Z, whose section at that X reaches more than 3 off the centreline, returns that
        /// end's X; otherwise the X of the highest pool point is returned.
        /// </summary>
        private static double GetSplitXonMonoCurvedHull(List<Surface> hullformSurfaces, double minX, double maxX,
            Dictionary<int, CurvePoint> pointsDict, List<CurvePoint> clCurvePoints, bool isAftEnd)
        {

            var pntPool = pointsDict.Where(x => x.Value.Z > 1 && x.Value.X > minX + 1 && x.Value.X < maxX - 1).Select(x => x.Value).ToList();

            if (pntPool.Count == 0)
            {
                if (isAftEnd)
                    return minX;
                else
                    return maxX;
            }

            //Use the 'most mild curved'point with the maximum Z to determine the end splitX value.
            for (int i = 1; i < pntPool.Count - 1; ++i)
            {
                Vector3D vector1 = pntPool[i].Point3D - pntPool[i - 1].Point3D;
                Vector3D vector2 = pntPool[i + 1].Point3D - pntPool[i].Point3D;
                if (Vector3D.AngleBetween(vector1, vector2) > 15)
                    return pntPool[i].X;
            }

            double refX;
            if (isAftEnd)
                refX = clCurvePoints.First().X;
            else
                refX = clCurvePoints.Last().X;

            // Exact X equality collects the profile points lying on the end X, that is, a vertical
            // end of the profile.
            var endCLine = clCurvePoints.Where(x => x.X == refX).ToList();

            if (endCLine.Count > 1)
            {
                if (Math.Abs(endCLine.Max(x => x.Z) - endCLine.Min(x => x.Z)) > 3)
                {
                    var yzInterCurve = GetInterHullCurve(hullformSurfaces, EnumIntersectPlane.X, refX);
                    var upperPntCurve = yzInterCurve.CurvePoints.Where(cp => cp.X == refX && Math.Abs(cp.Y) > Tolerance.Snap).ToList();

                    if (upperPntCurve.Count > 2)
                    {
                        var yDiff = upperPntCurve.Max(p => Math.Abs(p.Y));
                        if (yDiff > 3)
                            return refX;
                    }
                }
            }
            return pntPool.OrderBy(x => x.Z).Last().X;
        }

        /// <summary>
        /// Cuts the surfaces with the axis plane at val into a single Curve sorted by increasing X,
        /// through CreateCurveVDir.
        /// </summary>
        private static Curve GetInterHullCurve(List<Surface> surfaces, EnumIntersectPlane planeNormal, double val)
        {
            Curve tempCurve = new Curve();
            var planeObject = new PlaneObject() { PlaneType = EnumPlaneType.IntersectAxis, Axis = planeNormal, Value = val };
            var sortBy = EnumSortCriterion.IncreasingX;
            CreateCurveVDir(tempCurve, surfaces, planeObject, sortBy);
            return tempCurve;
        }
        /// <summary>
        /// Fills scurve with the plane intersection at refine level 6, projects each point back
        /// onto the curve, and builds segments. Console diagnostics are written for fewer than two
        /// points or for a segment with no spline; the messages print the plane value under the
        /// label x whatever the axis.
        /// </summary>
        private static void CreateCurveVDir(Curve scurve, List<Surface> surfaces, PlaneObject planeObject, EnumSortCriterion sortBy)
        {
            IntersectHelper.IntersectPlaneSurfaces(scurve, planeObject, surfaces, sortBy, null, null, false, 6);
            foreach (var interPt in scurve.CurvePoints)
            {
                Point3DS newProj = (Point3DS)interPt.Point3D;
                scurve.ProjectPoint(ref newProj, false);
                interPt.Point3D = (Point3D)newProj;
            }
            scurve.CreateCurveSegments();

            if (scurve.CurvePoints.Count < 2)
                Console.WriteLine("Intersection at x = " + planeObject.Value.ToString() + " failed - Less than 2 curve points");
            foreach (CurveSegment seg in scurve.Segments)
            {
                if (seg.Spline3D == null)
                    Console.WriteLine("Intersection at x = " + planeObject.Value.ToString() + " failed - No spline generated");
            }
        }

        /// <summary>
        /// Chooses seven points on the end edge around the Z band z0..z1. The window length step is
        /// the number of first-edge spacings that span the band, with a minimum of 2. The window
        /// must start no lower than 3 spacings under the band and end no higher than 0.3 spacing
        /// above it. For example, spacing 0.5 and band 6..8 give step 4, low 4.5 and upp 8.15.
        /// </summary>
        private static List<FeaPoint> GetHullEndPointsOnEndEdge(FeaCurve endEdge, double z0, double z1)
        {
            var endCurvePnts = endEdge.FeaPoints;
            var unit = endCurvePnts[0].DistanceTo(endCurvePnts[1]);
            int step = (int)(Math.Abs(z1 - z0) / unit);
            step = step > 2 ? step : 2;

            var low = Math.Min(z0, z1) - unit * 3;
            var upp = Math.Max(z0, z1) + unit * 0.3;

            int searchIndexMax = 0, searchIndexMin = 0;
            int pntIndexJ;

            // Later windows overwrite earlier ones, so the last fit wins. The slant test asks that
            // the last step's length be under twice its Z rise; while no window has been taken
            // yet, the first one inside the Z limits is accepted without that test. A step with no
            // Z rise divides to infinity and fails.
            for (int i = 0; i < endCurvePnts.Count - step; ++i)
            {
                var point0 = endCurvePnts[i];
                var point1 = endCurvePnts[i + step];
                var preP = endCurvePnts[i + step - 1];
                //should not too curved;
                if (point0.Z >= low && point1.Z <= upp && (point1.DistanceTo(preP) / Math.Abs(point1.Z - preP.Z) < 2 || (searchIndexMax == 0 && searchIndexMin == 0)))
                {
                    searchIndexMin = i;
                    searchIndexMax = i + step;
                }

            }

            // Output layout: first point, halfway to the window start, window start, window
            // middle, window end, halfway to the last point, last point. With 21 points and a
            // window 8..12 the indices are 0, 4, 8, 10, 12, 16 and 20. If no window qualifies,
            // both indices stay 0.
            List<FeaPoint> pointsFore = new List<FeaPoint>();
            pointsFore.Add(endCurvePnts.First());

            pntIndexJ = (int)(searchIndexMin * 0.5);
            pointsFore.Add(endCurvePnts[pntIndexJ]);
            pointsFore.Add(endCurvePnts[searchIndexMin]);

            pntIndexJ = (int)(((searchIndexMax - searchIndexMin) * 0.5) + searchIndexMin);
            pointsFore.Add(endCurvePnts[pntIndexJ]);
            pointsFore.Add(endCurvePnts[searchIndexMax]);

            pntIndexJ = (int)(((endCurvePnts.Count - 1 - searchIndexMax) * 0.5) + searchIndexMax);
            pointsFore.Add(endCurvePnts[pntIndexJ]);
            pointsFore.Add(endCurvePnts.Last());
            return pointsFore;
        }

        /// <summary>
        /// Renames the curve to namePrefix + newCurveName, marks it as a ModelCurve, and clears its
        /// code string.
        /// </summary>
        private static void ResetPointCurveNameAndCodes(FeaCurve curve, string namePrefix, string newCurveName)
        {
            curve.AssignNewJsName(namePrefix + newCurveName);
            curve.SetFeaCurveType(EnumFeaCurveType.ModelCurve);
            curve.SetJsCode("");
        }

        /// <summary>
        /// Wraps a curve as an edge by copying it with a zero offset vector.
        /// </summary>
        private static FeaEdge GetEdgeFromCurve(FeaCurve curve)
        {
            var edge = new FeaEdge();
            edge.CopyFrom(curve, Vector3D.Zero);
            return edge;
        }

        /// <summary>
        /// Finds the edges that close a hull end between zmin and zmax. If one of endFaces lies
        /// inside the box that runs from the side-face end X out to 1000 beyond it, that face's
        /// edges not shared with side faces are returned. Otherwise, side-face curves crossing
        /// refFeaCurve's highest X are each cut at that X, followed along the side faces to their
        /// outer end, snapped to refFeaCurve's ends within 0.1, and kept if they lie within the
        /// box.
        /// </summary>
        private static List<FeaEdge> GetEndFaceEdges(List<FeaFace> endFaces, List<FeaFace> sideFaces, bool isAftEnd,
                                                     double sideFacesEndXCoordinate, FeaCurve refFeaCurve, double zmin, double zmax)
        {
            var xLimit = sideFacesEndXCoordinate;
            double xmin, xmax;
            if (isAftEnd)
            {
                xmax = xLimit;
                xmin = -1000;
            }
            else
            {
                xmax = 1000;
                xmin = xLimit;
            }
            var tmpPntMin = new Point3D(xmin, 0, zmin);
            var tmpPntMax = new Point3D(xmax, 1000, zmax);
            var touchingBoundingBox = new BoundingBox(new List<Point3D>() { tmpPntMin, tmpPntMax });
            var excludedEdges = new List<RefCoEdge>();

            // Every coedge of every side-face edge is excluded, so a returned end-face edge shares
            // no coedge with the side faces.
            sideFaces.ForEach(x => x.FeaEdges.ForEach(y => excludedEdges.AddRange(y.RefCoEdges)));

            var faceFound = endFaces.Where(x=>touchingBoundingBox.IncludesGentle(x.BoundingBox)).ToList();

            if (faceFound.Count > 0)
            {
                return faceFound.First().FeaEdges.Where(x => x.RefCoEdges.All(y => !excludedEdges.Contains(y))).ToList();
            }
            else
            {
                // The fallback uses refFeaCurve's maximum X as the cutting position at either end.
                xLimit = refFeaCurve.BoundingBox.MaxPoint.X;
                if (isAftEnd)
                {
                    xmax = xLimit;
                    xmin = -1000;
                }
                else
                {
                    xmax = 1000;
                    xmin = xLimit;
                }
                var xzFeaCurves = FeaGeometryHelper.GetFeaCurvesFromFaces(sideFaces, false, false).Where(x => x.BoundingBox.MinPoint.X < xLimit && x.BoundingBox.MaxPoint.X > xLimit && x.BoundingBox.MinPoint.Z < zmax && x.BoundingBox.MaxPoint.Z > zmin).ToList();
                var xzEdges = new List<FeaEdge>();
                foreach (var xzCrv in xzFeaCurves)
                {
                    var endPnt = xzCrv.NHCurve.IntersectAxis(EnumIntersectPlane.X, xLimit);
                    var yzPnts = new List<CurvePoint>() { xzCrv.NHCurve.CurvePoints.First(), xzCrv.NHCurve.CurvePoints.Last() }.Where(x => x.X > xmin && x.X < xmax).ToList();
                    if (yzPnts.Count > 0)
                    {
                        var sideEdge = GetFeaCurveAlongEdgeByEnds(sideFaces, new FeaPoint(endPnt), new FeaPoint(yzPnts.First()), EnumCoordinate.X, new List<FeaCurve>() { xzCrv });
                        if (touchingBoundingBox.IncludesGentle(sideEdge.BoundingBox))
                        {
                            var tipPoints = new List<FeaPoint>() { refFeaCurve.FeaPoints.First(), refFeaCurve.FeaPoints.Last() };
                            FeaGeometryHelper.SnapAndRenamePoint(sideEdge.FeaPoints.First(), tipPoints, 0.1);
                            FeaGeometryHelper.SnapAndRenamePoint(sideEdge.FeaPoints.Last(), tipPoints, 0.1);
                            sideEdge.ResetNameAndCode();
                            var feaEdge = new FeaEdge();
                            feaEdge.CopyFrom(sideEdge, Vector3D.Zero);
                            xzEdges.Add(feaEdge);
                        }
                    }
                }
                return xzEdges;
            }
        }

        /// <summary>
        /// Builds the boundary of the small tip face beyond xLimitCurve. The tip is the end of the
        /// first centreline curve with the lower X at the stern or the higher X at the bow. It then
        /// counts the xLimitCurve points within Tolerance.Snap of Y = 0: two give one centreline
        /// edge between the curve's first and last points; one gives a centreline edge to the tip
        /// plus a leaning edge; any other count returns an empty list. xLimitCurve is added last,
        /// so a non-empty result has two or three edges.
        /// </summary>
        private static List<FeaEdge> GetTipFaceEdges(bool isAftEnd, FeaCurve xLimitCurve, List<Curve> centerCurves, List<Surface> surfaces)
        {
            var edgesResult = new List<FeaEdge>();

            FeaPoint tipPoint;
            var pntsAll = new List<CurvePoint>() { centerCurves.First().CurvePoints.First(), centerCurves.First().CurvePoints.Last() };
            pntsAll = pntsAll.OrderBy(x => x.X).ToList();
            if (isAftEnd)
                tipPoint = new FeaPoint(pntsAll.First());
            else
                tipPoint = new FeaPoint(pntsAll.Last());

            var tmpXzfeaPoints = xLimitCurve.FeaPoints;

            var midFeaPoints = tmpXzfeaPoints.Where(x => Math.Abs(x.Y) < Tolerance.Snap).Count();

            if (midFeaPoints == 2)
            {
                var midCurve = GetCurveSegmentBtwPoints(centerCurves, tmpXzfeaPoints.First(), tmpXzfeaPoints.Last());
                edgesResult.Add(GetEdgeFromCurve(midCurve));
            }
            else if (midFeaPoints == 1)
            {
                var midFeaPoint = tmpXzfeaPoints.Where(x => Math.Abs(x.Y) < Tolerance.Snap).First();
                var midCurve = GetCurveSegmentBtwPoints(centerCurves, midFeaPoint, tipPoint);
                var tmpPnt = tmpXzfeaPoints.Last();
                FeaCurve leanCurve;
                // Within 0.001 of the tip X, the leaning edge is a straight two-point curve from
                // the last point. Otherwise it follows the surface from the highest point of
                // xLimitCurve to the tip.
                if (Math.Abs(tmpPnt.X - tipPoint.X) < 0.001)   //BowEnd of the boat
                    leanCurve = new FeaCurve(new List<FeaPoint>() { tmpPnt, tipPoint }, EnumFeaCurveType.HermiteCubicSpline);
                else
                {
                    var pnt0 = tmpXzfeaPoints.OrderBy(p => p.Z).Last();
                    leanCurve = GetXZCurveBtw2PointsOnSurface(surfaces, pnt0, tipPoint, EnumCoordinate.X, 0, true);
                }

                edgesResult.Add(GetEdgeFromCurve(midCurve));
                edgesResult.Add(GetEdgeFromCurve(leanCurve));
            }
            else   //meanline tip,
                return edgesResult;

            edgesResult.Add(GetEdgeFromCurve(xLimitCurve));
            return edgesResult;
        }

        /// <summary>
        /// Finds the curve that closes a hull end between zLimitLow and zLimitUpp. Side-face edges
        /// inside the box from splitX to 1000 beyond it (Y 0 to 1000) with their centre at positive
        /// Y are sorted by lowest Z, oriented by Z and joined. If none qualify, the hull is cut at
        /// the X two thirds of the way from splitX to the outermost side-face point in the box, and
        /// the pieces inside are joined; null is returned when even that finds nothing.
        /// </summary>
        private static FeaCurve GetModelEndQuadFaceEndCurve(List<FeaFace> sideFeaFaces, List<Surface> sideSurfaces, double splitX, double zLimitLow, double zLimitUpp, bool isAftEnd)
        {
            List<FeaCurve> candiCrvs = new List<FeaCurve>();
            double zO = 1000;
            if (isAftEnd)
                zO = -1000;

            Point3D pointMin = new Point3D(splitX, 0, zLimitLow);
            Point3D pointmax = new Point3D(zO, 1000, zLimitUpp);

            BoundingBox modelEndPointBb = new BoundingBox(new List<Point3D>() { pointMin, pointmax });
            foreach (var feaFace in sideFeaFaces)
            {
                foreach (FeaEdge feaEdge in feaFace.FeaEdges)
                {
                    if (modelEndPointBb.IncludesGentle(feaEdge.BoundingBox))
                    {
                        Point3D pntYZ = feaEdge.BoundingBox.GetCentre();
                        if (pntYZ.Y > 0)
                            candiCrvs.Add(feaEdge);
                    }
                }
            }

            if (candiCrvs.Count > 0)
            {
                candiCrvs = candiCrvs.OrderBy(x => x.BoundingBox.MinPoint.Z).ToList();
                candiCrvs.ForEach(x => x.ReversePointsByOrder(EnumCoordinate.Z));
                return CombineCurves(candiCrvs);
            }
            else
            {
                List<FeaPoint> feaPnts = new List<FeaPoint>();

                foreach (var feaFace in sideFeaFaces)
                {
                    foreach (FeaEdge feaEdge in feaFace.FeaEdges)
                        feaPnts.AddRange(feaEdge.FeaPoints.Where(x => modelEndPointBb.Includes(x.Point3D, Tolerance.Snap)));
                }

                var modXMax = feaPnts.OrderBy(x => x.X).Last().X;
                if (isAftEnd)
                    modXMax = feaPnts.OrderBy(x => x.X).First().X;

                // Example: splitX 10 with the outermost point at X 4 (stern) gives (2·4 + 10) / 3
                // = 6. If no side-face point lies in the box, the OrderBy(...).Last() call throws.
                var modXMin = (2 * modXMax + splitX) / 3;

                var interCurves = IntersectSurfaceBtwLimits(sideSurfaces, new PlaneObject(EnumCoordinate.X, modXMin),
                    EnumCoordinate.Z, zLimitLow, zLimitUpp).Where(x => modelEndPointBb.IncludesGentle(x.BoundingBox, 0.01)).ToList();
                if (interCurves.Count > 0)
                    return CombineCurves(interCurves);

                return null;
            }
        }

        /// <summary>
        /// Finds the vertical curve that splits the hull tip at a reference point. The reference
        /// and one point of the first centreline curve bound a centreline piece whose outermost X
        /// is the tip. If that piece has several points at exactly the tip X, the tip is a vertical
        /// line and the section at the tip X is used; otherwise the hull is cut a third of the way
        /// from the tip toward refPnt. upwoards selects the piece with the highest top Z, otherwise
        /// the lowest.
        /// </summary>
        private static FeaCurve GetModelTipSplitCurve(List<Surface> surfaces, List<Curve> centerCurves, FeaPoint refPnt, bool upwoards, bool isAftEnd)
        {
            var clPnts = centerCurves.First().CurvePoints;
            var shape_start = new FeaPoint(clPnts.First());
            var shape_end = new FeaPoint(clPnts.Last());
            var shape_mid = new FeaPoint(clPnts[clPnts.Count / 2]);
            var width = refPnt.X;
            FeaPoint limitPntA, limitPntB;
            // At the stern, upward spans from the centreline start to refPnt and downward from
            // refPnt to the middle point. At the bow, upward runs from refPnt to the end point and
            // downward from the middle point to refPnt.
            if (upwoards & isAftEnd)
            {
                limitPntA = shape_start;
                limitPntB = refPnt;
            }
            else if (!upwoards & isAftEnd)
            {
                limitPntA = refPnt;
                limitPntB = shape_mid;
            }
            else if (upwoards && !isAftEnd)
            {
                limitPntA = refPnt;
                limitPntB = shape_end;
            }
            else
            {
                limitPntA = shape_mid;
                limitPntB = refPnt;
            }

            var partialBowL = GetCurveSegmentBtwPoints(centerCurves, limitPntA, limitPntB);
            FeaPoint tipPoint = new FeaPoint();
            //CL參考線宣告調大後界定底邊超過此線的解決方法
            if (isAftEnd)
                tipPoint = partialBowL.FeaPoints.OrderBy(x => x.X).First();
            else
                tipPoint = partialBowL.FeaPoints.OrderBy(x => x.X).Last();

            // More than one point at exactly the tip X means that the centreline runs vertically
            // at the tip.
            if (partialBowL.FeaPoints.Where(x => x.X == tipPoint.X).Count() > 1)
            {
                //D.5904
                FeaCurve hullEndCurve = new FeaCurve();
                List<FeaPoint> controlPoints;
                try
                {
                    var interCurves = IntersectSurfaceBtwLimits(surfaces, new PlaneObject(EnumCoordinate.X, tipPoint.X), EnumCoordinate.Z, -1e6, 1e6);
                    interCurves = interCurves.OrderBy(x => x.BoundingBox.MaxPoint.Z).ToList();
                    if (upwoards)
                        hullEndCurve = interCurves.Last();
                    else
                        hullEndCurve = interCurves.First();
                }
                catch (Exception)
                {
                    // If the section throws, surface edges lying wholly in the tip X plane are
                    // used instead. They are taken in order of decreasing Y reach; each one that
                    // does not overlap an already kept line is kept, and the kept lines are
                    // connected into one curve.
                    var lines = new List<Curve>();
                    foreach (var surface in surfaces)
                    {
                        foreach (var edge in surface.Edges)
                        {
                            if (edge.Curve.CurvePoints.All(x => x.X == tipPoint.X))
                                lines.Add(edge.Curve);
                        }
                    }

                    lines = lines.OrderByDescending(x => x.BoundingBox.MaxPoint.Y).ToList();
                    var featuredlines = new List<FeaCurve>();

                    foreach (var curve in lines)
                    {
                        if (!featuredlines.Any(x => x.BoundingBox.IsOverlapping(curve.BoundingBox, 0)))
                        {
                            var pnts = new List<FeaPoint>();
                            curve.CurvePoints.ForEach(x => pnts.Add(new FeaPoint(x)));
                            featuredlines.Add(new FeaCurve(pnts, EnumFeaCurveType.HermiteCubicSpline));
                        }
                        hullEndCurve = FeaGeometryHelper.GetConnectFeaCurves(featuredlines);
                    }
                }
                controlPoints = hullEndCurve.FeaPoints;
                // A curve lying within 0.05 of the centreline plane is replaced by a straight
                // two-point line at the tip X, running from its lowest Z to its highest.
                if (controlPoints.All(x => Math.Abs(x.Y) < 0.05))
                    return new FeaCurve(new List<FeaPoint>()
                    {new FeaPoint(new CurvePoint(tipPoint.X, 0 , controlPoints.Min(x => x.Z))),
                    new FeaPoint(new CurvePoint(tipPoint.X, 0 , controlPoints.Max(x => x.Z)))}, EnumFeaCurveType.HermiteCubicSpline);

                return hullEndCurve;
            }
            else
            {
                // width holds refPnt.X; for example, tip X 2 and refPnt X 11 give a cut at (2·2 +
                // 11) / 3 = 5.
                var searchPointX = (2 * tipPoint.X + width) / 3;
                var interCurves = IntersectSurfaceBtwLimits(surfaces, new PlaneObject(EnumCoordinate.X, searchPointX), EnumCoordinate.Z, -1e6, 1e6);
                if (interCurves.Count > 0)
                {
                    if (interCurves.First().FeaPoints.Count > 1)
                    {
                        interCurves = interCurves.OrderBy(x => x.BoundingBox.MaxPoint.Z).ToList();
                        if (upwoards)
                            return interCurves.Last();
                        else
                            return interCurves.First();
                    }
                }
            }
            // Null when the cut finds no piece, or when its first piece has only a single point.
            return null;
        }

        /// <summary>
        /// Sorts knuckle-split hull faces. A face lying wholly aft of SternLimit or wholly forward
        /// of BowLimit becomes a cover-curves end face with its code reset. Every other face is a
        /// side face, and its surfaces, taken from the first face of each reference face, are
        /// collected without duplicates.
        /// </summary>
        private static void SetupHullFormEndSurfaces(List<FeaFace> hullFormFacesByKnucle, List<FeaFace> endFaces, List<FeaFace> sideFeaFaces, List<Surface> sideSurfaces, FeaGeometryModel feaModel)
        {
            foreach (var feaFace in hullFormFacesByKnucle)
                if (feaFace.BoundingBox.MaxPoint.X < feaModel.SternLimit || feaFace.BoundingBox.MinPoint.X > feaModel.BowLimit)
                {
                    feaFace.SetFaceType(EnumFeaFaceType.CoverCurves, "");
                    feaFace.ResetJsCode(true);
                    endFaces.Add(feaFace);
                }
                else
                {
                    sideFeaFaces.Add(feaFace);
                    foreach (RefFace refFace in feaFace.RefFaces)
                    {
                        Surface s = refFace.Faces.First().Surface;
                        if (!sideSurfaces.Contains(s))
                            sideSurfaces.Add(s);
                    }
                }
        }

        /// <summary>
        /// Point-bounded form of the intersection, whose limits are the chosen coordinate of pointA
        /// and pointB (X for any other axis). The first piece has its first point moved to pointA
        /// and its last to pointB, whichever end each was near, and is rebuilt as a Hermite curve.
        /// Null is returned when nothing is cut.
        /// </summary>
        private static FeaCurve IntersectSurfaceBtwLimits(List<Surface> surfaces, PlaneObject plane, EnumCoordinate limitPlaneEnum, FeaPoint pointA, FeaPoint pointB)
        {
            double limitPntA, limitPntB;
            switch (limitPlaneEnum)
            {
                case EnumCoordinate.X:
                    limitPntA = pointA.X;
                    limitPntB = pointB.X;
                    break;

                case EnumCoordinate.Y:
                    limitPntA = pointA.Y;
                    limitPntB = pointB.Y;
                    break;

                case EnumCoordinate.Z:
                    limitPntA = pointA.Z;
                    limitPntB = pointB.Z;
                    break;

                default:
                    limitPntA = pointA.X;
                    limitPntB = pointB.X;
                    break;
            }

            var feaCurves = IntersectSurfaceBtwLimits(surfaces, plane, limitPlaneEnum, limitPntA, limitPntB);

            if (feaCurves.Count == 0)
                return null;

            var interCurveBtwEnd = feaCurves.First();

            interCurveBtwEnd.FeaPoints.First().SetPoint3D(pointA.Point3D);
            interCurveBtwEnd.FeaPoints.Last().SetPoint3D(pointB.Point3D);
            return new FeaCurve(interCurveBtwEnd.FeaPoints, EnumFeaCurveType.HermiteCubicSpline);
        }

        /// <summary>
        /// Centreline curves: the Y = 0 section at refine level 3, sorted by increasing X, with
        /// segments built for each curve.
        /// </summary>
        internal static List<Curve> GetCenterlineCurves(List<Surface> surfaces)
        {
            int refineLevel = 3;
            PlaneObject planeObject = new PlaneObject(EnumCoordinate.Y, 0);
            EnumSortCriterion sortBy = EnumSortCriterion.IncreasingX;
            List<Curve> curves = new List<Curve>();
            IntersectHelper.IntersectPlaneSurfaces(curves, "", planeObject, surfaces, sortBy, null, null, refineLevel);
            curves.ForEach(x => x.CreateCurveSegments());
            return curves;
        }

        /// <summary>
        /// Plane–surface intersection kept between lowerBound and upperBound along limitPlaneEnum.
        /// Surfaces whose boxes miss the range are skipped first, and pieces closer than 0.001 are
        /// merged. Pieces wholly outside the range, or no longer than Tolerance.Snap along the
        /// axis, are dropped, and with psOnly the negative-Y points are removed. Each surviving
        /// piece is trimmed to the range and keeps the plane as its RefPlane, and the list is
        /// ordered by lowest Z.
        /// </summary>
        public static List<FeaCurve> IntersectSurfaceBtwLimits(List<Surface> surfaces, PlaneObject plane, EnumCoordinate limitPlaneEnum, double lowerBound, double upperBound, bool psOnly = true)
        {
            var feaCurves = new List<FeaCurve>();
            EnumSortCriterion sortCriterion;
            // The Y case sorts by X; Z and any other axis sort by Z, and Undefined is treated like
            // Z.
            switch (limitPlaneEnum)
            {
                case EnumCoordinate.X:
                    sortCriterion = EnumSortCriterion.IncreasingX;
                    surfaces = surfaces.Where(s => s.BoundingBox.MinPoint.X < upperBound && s.BoundingBox.MaxPoint.X > lowerBound).ToList();
                    break;
                case EnumCoordinate.Y:
                    sortCriterion = EnumSortCriterion.IncreasingX;
                    surfaces = surfaces.Where(s => s.BoundingBox.MinPoint.Y < upperBound && s.BoundingBox.MaxPoint.Y > lowerBound).ToList();
                    break;
                case EnumCoordinate.Z:
                    sortCriterion = EnumSortCriterion.IncreasingZ;
                    surfaces = surfaces.Where(s => s.BoundingBox.MinPoint.Z < upperBound && s.BoundingBox.MaxPoint.Z > lowerBound).ToList();
                    break;
                default:
                    sortCriterion = EnumSortCriterion.IncreasingZ;
                    surfaces = surfaces.Where(s => s.BoundingBox.MinPoint.Z < upperBound && s.BoundingBox.MaxPoint.Z > lowerBound).ToList();
                    break;
            }

            int refineLevel = 3;
            List<Curve> curves = new List<Curve>();
            IntersectHelper.IntersectPlaneSurfaces(curves, "", plane, surfaces, sortCriterion, null, null, refineLevel);

            foreach (var curve in FeaGeometryHelper.MergeCloseCurves(curves, 0.001))
            {
                curve.CreateCurveSegments();
                double lPoint, uPoint;
                switch (limitPlaneEnum)
                {
                    case EnumCoordinate.X:
                        // lPoint holds the piece's maximum and uPoint its minimum along the axis.
                        // The test below therefore drops a piece that ends below lowerBound +
                        // Tolerance.Snap or starts above upperBound - Tolerance.Snap.
                        lPoint = curve.BoundingBox.MaxPoint.X;
                        uPoint = curve.BoundingBox.MinPoint.X;
                        break;

                    case EnumCoordinate.Y:
                        lPoint = curve.BoundingBox.MaxPoint.Y;
                        uPoint = curve.BoundingBox.MinPoint.Y;
                        break;

                    case EnumCoordinate.Z:
                        lPoint = curve.BoundingBox.MaxPoint.Z;
                        uPoint = curve.BoundingBox.MinPoint.Z;
                        break;

                    default:
                        lPoint = curve.BoundingBox.MaxPoint.Z;
                        uPoint = curve.BoundingBox.MinPoint.Z;
                        break;
                }
                if (lPoint < lowerBound + Tolerance.Snap || uPoint > upperBound - Tolerance.Snap)
                    continue;

                if (lPoint - uPoint <= Tolerance.Snap)
                    continue;

                var tmpPnts = new List<FeaPoint>();
                curve.CurvePoints.ForEach(x => tmpPnts.Add(new FeaPoint(x)));
                var newFeaPoints = new List<FeaPoint>();
                // When part of a section lies at negative Y, the walk starts at the first negative
                // point and goes once round the list cyclically. It keeps points with Y above
                // -Tolerance.Snap and skips repeats within 0.001. Y values 1, 2, -1, -2, 0.5, 3
                // are visited from index 2 and give 0.5, 3, 1, 2, one unbroken positive-Y run.
                if (psOnly && tmpPnts.Min(p => p.Y) < -Tolerance.Snap)
                {
                    int index0 = 0;
                    for (int i = 0; i < tmpPnts.Count; ++i)
                    {
                        if (tmpPnts[i].Y < -Tolerance.Snap)
                        {
                            index0 = i;
                            break;
                        }
                    }

                    for (int i = index0; i < tmpPnts.Count + index0; ++i)
                    {
                        var j = i;
                        if (i >= tmpPnts.Count)
                            j = i - tmpPnts.Count;
                        if (tmpPnts[j].Y > -Tolerance.Snap)
                        {
                            if (newFeaPoints.Count == 0 || !newFeaPoints.Last().IsSameFeaPoint(tmpPnts[j], 0.001))
                                newFeaPoints.Add(tmpPnts[j]);
                        }
                    }
                }
                else
                    newFeaPoints = tmpPnts;

                FeaCurve addingFeaCurve = new FeaCurve(newFeaPoints, EnumFeaCurveType.HermiteCubicSpline);
                // RefPlane lets FoundAndAddIntersection cut another curve with this curve's
                // cutting plane.
                addingFeaCurve.RefPlane = plane;
                addingFeaCurve.TrimCurveByLimits(limitPlaneEnum, lowerBound, upperBound, true);
                addingFeaCurve.ResetNameAndCode();
                if (addingFeaCurve.FeaPoints.Count > 1)
                    feaCurves.Add(addingFeaCurve);
            }
            return feaCurves.OrderBy(x => x.BoundingBox.MinPoint.Z).ToList();
        }

        /// <summary>
        /// Cuts out an inclusive run of the ordered list between the points nearest pointA and
        /// pointB, returned as a Hermite curve.
        /// </summary>
        private static FeaCurve GetSegmentOnMidhullEndCurve(List<FeaPoint> points, FeaPoint pointA, FeaPoint pointB)
        {
            return new FeaCurve(GetRangeByLimitFromOrderedPointList(points, pointA, pointB), EnumFeaCurveType.HermiteCubicSpline);
        }

        private static List<FeaPoint> GetRangeByLimitFromOrderedPointList(List<FeaPoint> points, FeaPoint pointA, FeaPoint pointB)
        {
            var closestPonintA = points.OrderBy(x => x.DistanceToSquared(pointA)).First();
            var closestPonintB = points.OrderBy(x => x.DistanceToSquared(pointB)).First();
            // Indices are found by JsName, so the points in the list need distinct names. When
            // both ends map to the same point, the run is stretched by two points so that it still
            // has length. An unknown name, or an end past the list, gives an empty list, and
            // pointB mapping before pointA gives GetRange a negative count, which throws.
            var index0 = points.FindIndex(x => x.JsName == closestPonintA.JsName);
            var index1 = points.FindIndex(x => x.JsName == closestPonintB.JsName);

            if (index1 == index0)
            {
                index1 = index1 + 2;    //Fixed issue of zero length line.
            }

            if (index0 == -1 || index1 > points.Count - 1)
                return new List<FeaPoint>();
            else
                return points.GetRange(index0, index1 - index0 + 1);
        }

        /// <summary>
        /// Intersects curveA with curveB's section plane and adds the first hit to both curves,
        /// giving them a shared point. curveB needs a RefPlane and at least one hit, otherwise
        /// First throws.
        /// </summary>
        private static void FoundAndAddIntersection(FeaCurve curveA, FeaCurve curveB)
        {
            var pnts = curveA.NHCurve.Intersect(curveB.RefPlane);

            AddPointToFeaCurve(curveA, pnts.First());
            AddPointToFeaCurve(curveB, pnts.First());
        }

        /// <summary>
        /// Puts a point into a curve. If an inner point lies within 0.1 it is moved onto the point;
        /// otherwise the point is inserted into the underlying curve and the FeaPoint list is
        /// rebuilt from new FeaPoint objects. A two-point curve has no inner points, so searchDist
        /// stays 100 and the point is inserted.
        /// </summary>
        private static void AddPointToFeaCurve(FeaCurve feaCurve, CurvePoint point)
        {
            var refFeaPoint = new FeaPoint(point);
            var allPoints = feaCurve.FeaPoints;
            List<FeaPoint> feaPoints = allPoints.GetRange(1, allPoints.Count - 2);
            double searchDist = 100;
            if (feaPoints.Count > 0)
                searchDist = feaPoints.Min(x => x.CurvePoint.DistanceTo(point));

            if (searchDist < 0.1)
            {
                List<FeaPoint> rePoints = new List<FeaPoint>();
                foreach (var feaPoint in allPoints)
                {
                    // Exact equality with the minimum selects the nearest point. The ends are
                    // checked as well, so an end at exactly the same distance is moved too.
                    if (feaPoint.DistanceTo(refFeaPoint) == searchDist)
                        feaPoint.SetPoint3D(refFeaPoint.Point3D);
                    rePoints.Add(feaPoint);
                }
                feaCurve.SetFeaPoints(rePoints);
            }
            else
            {
                var crv = feaCurve.NHCurve;
                crv.InsertCurvePointCloseToCurve(point, false);
                var newFeaPoints = new List<FeaPoint>();
                crv.CurvePoints.ForEach(x => newFeaPoints.Add(new FeaPoint(x)));
                feaCurve.SetFeaPoints(newFeaPoints);
            }
        }

        /// <summary>
        /// Joins the point at ratio along curve to a target point across the surfaces. When the
        /// shortest-path search applies, it uses angle step 9 and a bounding box of the curve plus
        /// the target. The new curve's end nearer the ratio point is added back into curve, so the
        /// two curves share that point.
        /// </summary>
        private static FeaCurve CrossCurvesFromCurveRatioToPoint(List<Surface> surfaces, FeaCurve curve, double ratio, FeaPoint point, EnumCoordinate curDir, bool shortestPath = false)
        {
            var pnt0 = GetCurveRatioPoint(curve.NHCurve, ratio);
            var pntA = new FeaPoint(pnt0);
            var pntB = point;

            var useShortestPath = shortestPath && CheckIfShortestPathShouldApply(curve, pnt0, curDir);
            var bb = new BoundingBox(curve.FeaPoints.Select(x => x.Point3D));
            bb.Update(point.Point3D);
            var pointsFore = GetXZCurveBtw2PointsOnSurface(surfaces, pntA, pntB, curDir, 9, false, useShortestPath, bb);
            if (pntA.DistanceToSquared(pointsFore.FeaPoints.First()) < pntB.DistanceToSquared(pointsFore.FeaPoints.First()))
            {
                AddPointToFeaCurve(curve, pointsFore.FeaPoints.First().CurvePoint);
            }
            else
            {
                AddPointToFeaCurve(curve, pointsFore.FeaPoints.Last().CurvePoint);
            }
            return pointsFore;
        }

        /// <summary>
        /// Decides whether the shortest-path plane search is used. For X, the direction from the
        /// curve's lowest point to pointA must lie within 15 degrees of +Y or -Y. For Z, the
        /// direction from either X-extreme end to pointA must lie within 15 degrees of +X or -X.
        /// Other axes give false.
        /// </summary>
        private static bool CheckIfShortestPathShouldApply(FeaCurve curve, CurvePoint pointA, EnumCoordinate curDir)
        {
            switch (curDir)
            {
                case EnumCoordinate.X:
                    {
                        var tipAngle = new Vector3D(0, 1, 0);
                        var angle = Vector3D.AngleBetween(pointA.Point3D - curve.FeaPoints.OrderBy(p => p.Z).First().Point3D, tipAngle);
                        return angle < 15 || angle > 165;
                    }
                case EnumCoordinate.Z:
                    {
                        var refVec = new Vector3D(1, 0, 0);
                        var vec0 = pointA.Point3D - curve.FeaPoints.OrderBy(p => p.X).First().Point3D;
                        var vec1 = pointA.Point3D - curve.FeaPoints.OrderBy(p => p.X).Last().Point3D;
                        var angle0 = Vector3D.AngleBetween(refVec, vec0);
                        var angle1 = Vector3D.AngleBetween(refVec, vec1);
                        return angle0 < 15 || angle1 < 15 || angle0 > 165 || angle1 > 165;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Joins the points at ratio along two curves across the surfaces and adds the new curve's
        /// ends into both curves. Each ratio point is replaced by an existing curve point within
        /// tol, so existing points are reused rather than near copies. tol is 0.005 but drops to
        /// length / 6 for a curve shorter than 0.01 (0.001 for length 0.006), and a drop made for
        /// curveA carries over to curveB.
        /// </summary>
        private static FeaCurve CrossCurvesAtRatio(List<Surface> surfaces, FeaCurve curveA, FeaCurve curveB, EnumCoordinate curDir, double ratio)
        {
            var tol = 0.005;

            var point0 = GetCurveRatioPoint(curveA.NHCurve, ratio);
            var point1 = GetCurveRatioPoint(curveB.NHCurve, ratio);
            if (curveA.Length < 2 * tol)
                tol = curveA.Length / 6;
            var ptA = GetSnapPointOnFeaCurveIfAny(curveA, point0, tol);
            if (curveB.Length < 2 * tol)
                tol = curveB.Length / 6;
            var ptB = GetSnapPointOnFeaCurveIfAny(curveB, point1, tol);

            var pointsFore = GetXZCurveBtw2PointsOnSurface(surfaces, ptA, ptB, curDir);

            if (ptA.DistanceToSquared(pointsFore.FeaPoints.First()) < ptB.DistanceToSquared(pointsFore.FeaPoints.First()))
            {
                AddPointToFeaCurve(curveA, pointsFore.FeaPoints.First().CurvePoint);
                AddPointToFeaCurve(curveB, pointsFore.FeaPoints.Last().CurvePoint);
            }
            else
            {
                AddPointToFeaCurve(curveA, pointsFore.FeaPoints.Last().CurvePoint);
                AddPointToFeaCurve(curveB, pointsFore.FeaPoints.First().CurvePoint);
            }
            return pointsFore;
        }

        /// <summary>
        /// Returns the curve's own FeaPoint object when one lies within tol; otherwise returns a
        /// new point.
        /// </summary>
        private static FeaPoint GetSnapPointOnFeaCurveIfAny(FeaCurve curve, CurvePoint point, double tol)
        {
            var fp = new FeaPoint(point);
            var foundpoints = curve.FeaPoints.Where(x => x.IsSameFeaPoint(fp, tol)).ToList();
            if (foundpoints.Count > 0)
                return foundpoints.First();
            return fp;
        }

        /// <summary>
        /// Rebuilds segments and takes the point at parameter ratio. For each coordinate that all
        /// curve points share exactly, that coordinate is forced onto the result; a curve lying in
        /// X = 12 thus yields a point with X exactly 12, so later exact equality tests on X still
        /// match.
        /// </summary>
        private static CurvePoint GetCurveRatioPoint(Curve curve, double ratio)
        {
            curve.CreateCurveSegments();
            CurvePoint curvePoint = curve.CreateCurvePointAtT(ratio, false, false);
            var refPnt = curve.CurvePoints.First();
            if (curve.CurvePoints.All(x => x.X == refPnt.X))
                curvePoint.SetCoordinate(EnumCoordinate.X, refPnt.X);
            if (curve.CurvePoints.All(x => x.Y == refPnt.Y))
                curvePoint.SetCoordinate(EnumCoordinate.Y, refPnt.Y);
            if (curve.CurvePoints.All(x => x.Z == refPnt.Z))
                curvePoint.SetCoordinate(EnumCoordinate.Z, refPnt.Z);
            return curvePoint;
        }

        /// <summary>
        /// Applies the same coordinate forcing to the first plane hit, and throws with both names
        /// when there is no hit.
        /// </summary>
        private static CurvePoint GetCurvePlaneIntersection(Curve curve, PlaneObject planeObj)
        {
            List<CurvePoint> interCurvePntList = curve.Intersect(planeObj);
            if (interCurvePntList.Count > 0)
            {
                CurvePoint interPnts = interCurvePntList.First();
                var refPnt = curve.CurvePoints.First();
                if (curve.CurvePoints.All(x => x.X == refPnt.X))
                    interPnts.SetCoordinate(EnumCoordinate.X, refPnt.X);
                if (curve.CurvePoints.All(x => x.Y == refPnt.Y))
                    interPnts.SetCoordinate(EnumCoordinate.Y, refPnt.Y);
                if (curve.CurvePoints.All(x => x.Z == refPnt.Z))
                    interPnts.SetCoordinate(EnumCoordinate.Z, refPnt.Z);
                return interPnts;
            }

            throw new Exception($"{curve.Name} not intersecting with {planeObj.Name}");
        }

        //xTol, yTol, zTol are optional variables, if xTol = -1 etc, then x tolerance of the boundingbox of target area will not be extended other wise this is the default value
        private static FeaCurve GetFeaCurveAlongEdgeByEnds(List<FeaFace> faces, FeaPoint limitPntA, FeaPoint limitPntB, EnumCoordinate sortingBy,
                                                           List<FeaCurve> feaCurves = null, double xTol = -1, double yTol = -1, double zTol = -1)
        {
            var pnts = new List<FeaPoint>() { limitPntA, limitPntB };

            switch (sortingBy)
            {
                case EnumCoordinate.X:
                    xTol = xTol == -1 ? 0 : xTol;
                    yTol = yTol == -1 ? 10 : yTol;
                    zTol = zTol == -1 ? 0 : zTol;
                    break;

                case EnumCoordinate.Y:
                    xTol = xTol == -1 ? 10 : xTol;
                    yTol = yTol == -1 ? 0 : yTol;
                    zTol = zTol == -1 ? 0 : zTol;
                    break;

                case EnumCoordinate.Z:
                    xTol = xTol == -1 ? 10 : xTol;
                    yTol = yTol == -1 ? 10 : yTol;
                    zTol = zTol == -1 ? 0 : zTol;
                    break;

                default:
                    xTol = xTol == -1 ? 0 : xTol;
                    yTol = yTol == -1 ? 0 : yTol;
                    zTol = zTol == -1 ? 0 : zTol;
                    break;
            }

            var tv = new Vector3D(xTol, yTol, zTol);
            var bb = new BoundingBox(new List<Point3D>() { limitPntA.Point3D - tv, limitPntA.Point3D + tv, limitPntB.Point3D - tv, limitPntB.Point3D + tv });
            var allFeaCurves = new List<FeaCurve>();

            if (feaCurves == null)
            {
                foreach (var face in faces)
                    allFeaCurves.AddRange(face.FeaEdges);
            }
            else
                allFeaCurves.AddRange(feaCurves);

            foreach (var curve in allFeaCurves)
            {
                foreach (var point in GetPointsOnCurveByIncrement(curve.NHCurve, 1))
                {
                    var tmpBb = new BoundingBox(new List<Point3D> { point.Point3D });
                    //should not snap with mid point.
                    if (bb.IncludesGentle(tmpBb) && !point.IsSameFeaPoint(limitPntA, 0.01) && !point.IsSameFeaPoint(limitPntB, 0.01) && !pnts.Any(x => x.IsSameFeaPoint(point, 0.001)))
                        pnts.Add(point);
                }
            }

            // If no sample was found, the midpoint of the two limits is added so the curve still
            // has three points.
            if (pnts.Count == 2)
            {
                var pntC = new FeaPoint(new Point3D((pnts.First().X + pnts.Last().X) / 2, (pnts.First().Y + pnts.Last().Y) / 2, (pnts.First().Z + pnts.Last().Z) / 2));
                pnts.Add(pntC);
            }

            switch (sortingBy)
            {
                case EnumCoordinate.X:
                    pnts = pnts.OrderBy(x => x.X).ToList();
                    break;

                case EnumCoordinate.Y:
                    pnts = pnts.OrderBy(x => x.Y).ToList();
                    break;

                case EnumCoordinate.Z:
                    pnts = pnts.OrderBy(x => x.Z).ToList();
                    break;

                default:
                    pnts = pnts.OrderBy(x => x.X).ToList();
                    break;
            }

            var curvesA = new FeaCurve(pnts, EnumFeaCurveType.HermiteCubicSpline);
            SmoothOutCurve(curvesA);

            return curvesA;
        }

        /// <summary>
        /// Samples at t = i / n for i below n = floor(arc length / increment), then adds the last
        /// curve point. Arc length 3.7 with increment 1 gives t 0, 1/3 and 2/3 plus the end; a
        /// curve shorter than the increment yields only its end point.
        /// </summary>
        private static List<FeaPoint> GetPointsOnCurveByIncrement(Curve curve, double increment)
        {
            var sp = curve.GetArcLength() / increment;
            double segCounts = Math.Truncate(sp);
            var pnts = new List<FeaPoint>();
            for (int i = 0; i < segCounts; ++i)
            {
                var pnt = curve.GetPointAtT(i / segCounts);
                pnts.Add(new FeaPoint(pnt));
            }
            pnts.Add(new FeaPoint(curve.CurvePoints.Last()));
            return pnts;
        }

        /// <summary>
        /// Section curve between two points across the surfaces. The range along limitPlaneEnum is
        /// shrunk by Tolerance.Snap at both ends and put in order, and the cutting plane comes from
        /// the shortest-path search or from GetIntersectPlane. Pieces are oriented along the axis
        /// and joined; the end nearer pointA is moved onto pointA and the other onto pointB, then
        /// the curve is smoothed and its box reset. With no piece and onTopEdge false,
        /// CombineCurves throws on the empty list.
        /// </summary>
        private static FeaCurve GetXZCurveBtw2PointsOnSurface(List<Surface> surfaces, FeaPoint pointA, FeaPoint pointB, EnumCoordinate limitPlaneEnum, 
                                                              double autoFitAngle = 0, bool onTopEdge = false, bool shortestPath = false, BoundingBox refBb = null)
        {
            List<FeaCurve> feaCurves;
            PlaneObject sPlane;
            double lowBound, topBound;
            switch (limitPlaneEnum)
            {
                case EnumCoordinate.X:
                    lowBound = pointA.X + Tolerance.Snap;
                    topBound = pointB.X - Tolerance.Snap;
                    break;

                case EnumCoordinate.Y:
                    lowBound = pointA.Y + Tolerance.Snap;
                    topBound = pointB.Y - Tolerance.Snap;
                    break;

                case EnumCoordinate.Z:
                    lowBound = pointA.Z + Tolerance.Snap;
                    topBound = pointB.Z - Tolerance.Snap;
                    break;

                default:
                    lowBound = pointA.X + Tolerance.Snap;
                    topBound = pointB.X - Tolerance.Snap;
                    break;
            }

            var lb = Math.Min(lowBound, topBound);
            var ub = Math.Max(lowBound, topBound);

            if (shortestPath)
                sPlane = GetIntersectPlaneForShortestPath(surfaces, pointA, pointB, limitPlaneEnum, autoFitAngle, refBb);
            else
                sPlane = GetIntersectPlane(surfaces, pointA, pointB, limitPlaneEnum, autoFitAngle);

            feaCurves = IntersectSurfaceBtwLimits(surfaces, sPlane, limitPlaneEnum, lb, ub);
            //when fitting threshold angle exceed certain value, the intersection between a flat plane and the geometry, may break into pieces.
            //instead of sealing the end, fail to catch the side panel
            //NOTE: an assumption is made, that  the side panel is never breaking into pieces.
            if (feaCurves.Count == 0 && onTopEdge)
                feaCurves.Add(GetTopEdgeCurve(surfaces, limitPlaneEnum, lb, ub, Math.Min(pointA.Z, pointB.Z)));

            feaCurves.ForEach(x => x.ReversePointsByOrder(limitPlaneEnum));
            //Combine intersecting curves to one curve.
            var interCurveBtwEnd = CombineCurves(feaCurves);
            if (pointA.DistanceToSquared(interCurveBtwEnd.FeaPoints.First()) < pointB.DistanceToSquared(interCurveBtwEnd.FeaPoints.First()))
            {
                interCurveBtwEnd.FeaPoints.First().SetPoint3D(pointA.Point3D);
                interCurveBtwEnd.FeaPoints.Last().SetPoint3D(pointB.Point3D);
                interCurveBtwEnd.SetFeaCurveType(EnumFeaCurveType.HermiteCubicSpline);
                interCurveBtwEnd.ResetNameAndCode();
            }
            else
            {
                interCurveBtwEnd.FeaPoints.First().SetPoint3D(pointB.Point3D);
                interCurveBtwEnd.FeaPoints.Last().SetPoint3D(pointA.Point3D);
                interCurveBtwEnd.SetFeaCurveType(EnumFeaCurveType.HermiteCubicSpline);
                interCurveBtwEnd.ResetNameAndCode();
            }

            SmoothOutCurve(interCurveBtwEnd, limitPlaneEnum);

            interCurveBtwEnd.ResetBoundingBox();
            return interCurveBtwEnd;
        }


        /// <summary>
        /// Fallback curve over the top of the surfaces: four planes evenly spaced from lowBound to
        /// uppBound (0, 3, 6 and 9 for the range 0..9), the highest cut point on each plane from
        /// minZ - 3 upward, joined as a shape-preserving spline.
        /// </summary>
        private static FeaCurve GetTopEdgeCurve(List<Surface> surfaces, EnumCoordinate limitPlaneEnum, double lowBound, double uppBound, double minZ)
        {
            int iCount = 3;
            var pointsHghtFair = new List<FeaPoint>();
            var planeList = new List<PlaneObject>();
            for (int i = 0; i <= iCount; ++i)
                planeList.Add(new PlaneObject(limitPlaneEnum, lowBound + i * (uppBound - lowBound) / iCount));
            foreach (var plane in planeList)
            {
                var ptTop = IntersectSurfaceBtwLimits(surfaces, plane, EnumCoordinate.Z, minZ - 3, 1e6).SelectMany(c => c.FeaPoints).OrderBy(p => p.Z).Last();
                pointsHghtFair.Add(ptTop);
            }
            return new FeaCurve(pointsHghtFair, EnumFeaCurveType.ShapePreservingCubicSpline);
        }


        /// <summary>
        /// Returns a plane through pointA, pointB and a third point, which by default is pointA
        /// moved 1 in Y. With autoFitAngle above 0, thin cuts 0.02 wide are taken through each
        /// point. If either cut's chord exceeds 0.02 / tan 12°, about 0.094, the section there is
        /// shallow, and the third point moves to the midpoint of A and B plus 1 in Y, tilted by
        /// tan(autoFitAngle). Any exception leaves the default third point.
        /// </summary>
        private static PlaneObject GetIntersectPlane(List<Surface> surfaces, FeaPoint pointA, FeaPoint pointB, EnumCoordinate limitPlaneEnum, double autoFitAngle)
        {
            var sTol = 0.01;
            var angleThreshold = Math.Tan(12.0 / 180 * Math.PI);
            var tan = Math.Tan(autoFitAngle * Math.PI / 180);
            var initPnt = new Point3D(pointA.X, pointA.Y + 1, pointA.Z);
            PlaneObject resultingPlane = new PlaneObject();

            if (autoFitAngle > 0)
            {
                try
                {
                    PlaneObject planeA, planeB;
                    EnumCoordinate intersectPlaneEnum;
                    double distAa, distAb, distBa, distBb;
                    switch (limitPlaneEnum)
                    {
                        case EnumCoordinate.X:
                            distAa = pointA.Z - sTol;
                            distAb = pointA.Z + sTol;
                            distBa = pointB.Z - sTol;
                            distBb = pointB.Z + sTol;
                            intersectPlaneEnum = EnumCoordinate.Z;
                            planeA = new PlaneObject(limitPlaneEnum, pointA.X);
                            planeB = new PlaneObject(limitPlaneEnum, pointB.X);
                            break;

                        case EnumCoordinate.Z:
                            distAa = pointA.X - sTol;
                            distAb = pointA.X + sTol;
                            distBa = pointB.X - sTol;
                            distBb = pointB.X + sTol;
                            intersectPlaneEnum = EnumCoordinate.X;
                            planeA = new PlaneObject(limitPlaneEnum, pointA.Z);
                            planeB = new PlaneObject(limitPlaneEnum, pointB.Z);
                            break;

                        default:
                            throw new Exception("Intersecting plane other than X or Z is not defined.");
                    }

                    var interCurveA = IntersectSurfaceBtwLimits(surfaces, planeA, intersectPlaneEnum, distAa, distAb);
                    var interCurveB = IntersectSurfaceBtwLimits(surfaces, planeB, intersectPlaneEnum, distBa, distBb);

                    if (interCurveA.Count > 0 && interCurveB.Count > 0)
                    {
                        var crvA = interCurveA.First();
                        var crvB = interCurveB.First();
                        var asA = sTol * 2 / crvA.FeaPoints.First().DistanceTo(crvA.FeaPoints.Last());
                        var asB = sTol * 2 / crvB.FeaPoints.First().DistanceTo(crvB.FeaPoints.Last());
                        if (asA < angleThreshold || asB < angleThreshold)
                        {
                            // The flatter cut, the one with the smaller ratio, sets the tilt. The
                            // exclusive-or of its fall in Z (or X) and its fall in Y between its
                            // ends sets the sign.
                            var tmpCrv = crvA;
                            if (asA > asB)
                                tmpCrv = crvB;
                            var dx = -1.0;
                            var refPnt0 = tmpCrv.FeaPoints.First().Point3D;
                            var refPnt1 = tmpCrv.FeaPoints.Last().Point3D;
                            var refPnt = new Point3D((pointA.X + pointB.X) / 2, (pointA.Y + pointB.Y) / 2, (pointA.Z + pointB.Z) / 2);
                            switch (limitPlaneEnum)
                            {
                                case EnumCoordinate.X:
                                    if (refPnt0.Z > refPnt1.Z ^ refPnt0.Y > refPnt1.Y)
                                        dx = 1;
                                    initPnt = new Point3D(refPnt.X, refPnt.Y + 1, refPnt.Z + tan * dx);
                                    break;

                                case EnumCoordinate.Z:
                                    if (refPnt0.X > refPnt1.X ^ refPnt0.Y > refPnt1.Y)
                                        dx = 1;
                                    initPnt = new Point3D(refPnt.X + tan * dx, refPnt.Y + 1, refPnt.Z);
                                    break;

                                default:
                                    return resultingPlane;
                            }
                        }
                    }
                }
                catch
                {
                    //make an exemption when 2 point has the same x
                }
            }
            resultingPlane = new PlaneObject(pointA.Point3D, pointB.Point3D, initPnt);
            return resultingPlane;
        }

        /// <summary>
        /// Tries five planes through pointA and pointB, each with a third point at pointA plus a
        /// unit vector turned from +Y toward -Z (X case) or -X (Z case), in steps of angleIncrement
        /// degrees (0 to 24 degrees for a step of 6). refBb is widened in place and must contain
        /// every inner point of a cut. Of the planes that pass, the one with the shortest total cut
        /// length wins; a default PlaneObject is returned when none passes.
        /// </summary>
        private static PlaneObject GetIntersectPlaneForShortestPath(List<Surface> surfaces, FeaPoint pointA, FeaPoint pointB, EnumCoordinate limitPlaneEnum,
                                                                    double angleIncrement, BoundingBox refBb)
        {
            PlaneObject bestPlane = new PlaneObject();
            var bestLen = 1e9;
            double dMax = 1e9;
            var lowerBound = 0.0;
            var upperBound = 0.0;
            // Converted from degrees to radians for Math.Cos and Math.Sin.
            angleIncrement = angleIncrement / 180 * Math.PI;

            switch (limitPlaneEnum)
            {
                case EnumCoordinate.X:
                    lowerBound = Math.Min(pointA.X, pointB.X);
                    upperBound = Math.Max(pointA.X, pointB.X);
                    refBb.Update(new Point3D(-dMax, -dMax, pointA.Z));
                    refBb.Update(new Point3D(dMax, dMax, pointA.Z));
                    break;
                case EnumCoordinate.Z:
                    lowerBound = Math.Min(pointA.Z, pointB.Z);
                    upperBound = Math.Max(pointA.Z, pointB.Z);
                    refBb.Update(new Point3D(pointA.X, -dMax, -dMax));
                    refBb.Update(new Point3D(pointA.X, dMax, dMax));
                    break;
            }

            var pnts = new List<Point3D>();

            for (int i = 0; i < 5; ++i)
            {
                switch (limitPlaneEnum)
                {
                    case EnumCoordinate.X:
                        var pnt = new Point3D(pointA.X, pointA.Y + Math.Cos(angleIncrement * i), pointA.Z - Math.Sin(angleIncrement * i));
                        pnts.Add(pnt);
                        break;

                    case EnumCoordinate.Z:
                        var pnt1 = new Point3D(pointA.X - Math.Sin(angleIncrement * i), pointA.Y + Math.Cos(angleIncrement * i), pointA.Z);
                        pnts.Add(pnt1);
                        break;

                    default:
                        throw new Exception("Intersecting plane other than X or Z is not defined.");
                }
            }

            foreach (var pnt in pnts)
            {
                var plane = new PlaneObject(pointA.Point3D, pointB.Point3D, pnt);
                var intCrvs = IntersectSurfaceBtwLimits(surfaces, plane, limitPlaneEnum, lowerBound, upperBound);
                var crvLength = intCrvs.Sum(c => c.Length);
                if (intCrvs.Count > 0 && crvLength < bestLen)
                {
                    if(intCrvs.All(cs=> cs.FeaPoints.GetRange(1,cs.FeaPoints.Count-2).All(fp=>refBb.Includes(fp.Point3D,Tolerance.Default))))
                    {
                        bestPlane = plane;
                        bestLen = crvLength;
                    }
                }
            }
            return bestPlane;
        }

        /// <summary>
        /// Removes at most one odd point per pass and stops at the first pass that removes nothing,
        /// running up to Count - 1 passes. The trimmed list is then written back into the curve.
        /// </summary>
        private static void SmoothOutCurve(FeaCurve curve, EnumCoordinate limitPlaneEnum = EnumCoordinate.Undefined)
        {
            var points = curve.FeaPoints;
            for (int i = 0; i < points.Count - 1; ++i)
                if (CheckAndRemoveOddPoints(points, limitPlaneEnum))
                    break;
            curve.SetFeaPoints(points);
        }

        /// <summary>
        /// Checks each inner point in order and removes the first one that fails. A point stays
        /// only if the turn at it is under 60 degrees, it lies strictly between its neighbours
        /// along the reference axis (any order for Undefined), neither adjacent chord is within 6
        /// degrees of the cross axis (Z for X or Undefined, X for Z), and the ratio of its chord
        /// lengths lies between 0.01 and 100. Example: X values 0, 1, 0.8, 2 along X remove the
        /// point at X 1. Returns true when nothing was removed.
        /// </summary>
        private static bool CheckAndRemoveOddPoints(List<FeaPoint> points, EnumCoordinate refCoodinate)
        {
            bool isSmooth = true;
            for (int i = 1; i < (points.Count - 1); ++i)
            {
                var preP = points[i - 1];
                var thisP = points[i];
                var nextP = points[i + 1];
                var vec0 = thisP.Point3D - preP.Point3D;
                var vec1 = nextP.Point3D - thisP.Point3D;
                bool dirttyDirection = Vector3D.AngleBetween(vec0, vec1) < 60;
                bool isBetweenX0_and_X1;
                Vector3D xAxis;    //For generical solution for shortest path.  In prevoiously, passing by x = Constant assumption
                switch (refCoodinate)
                {
                    case EnumCoordinate.X:
                        isBetweenX0_and_X1 = thisP.X > preP.X && thisP.X < nextP.X;
                        xAxis = new Vector3D(0, 0, 1);
                        break;
                    case EnumCoordinate.Z:
                        isBetweenX0_and_X1 = thisP.Z > preP.Z && thisP.Z < nextP.Z;
                        xAxis = new Vector3D(1, 0, 0);
                        break;
                    default:
                        isBetweenX0_and_X1 = true;
                        xAxis = new Vector3D(0, 0, 1);
                        break;

                }
                var tr0 = Vector3D.AngleBetween(xAxis, vec0);
                var tr1 = Vector3D.AngleBetween(xAxis, vec1);
                bool hasTooSharpTanju = tr0 > 6 && tr0 < 174 && tr1 > 6 && tr1 < 174;
                var s0s1 = thisP.DistanceTo(preP) / thisP.DistanceTo(nextP);
                bool isNormalDistribution = s0s1 < 100 && s0s1 > 0.01;
                if (!(dirttyDirection && isBetweenX0_and_X1 && hasTooSharpTanju && isNormalDistribution))
                {
                    points.RemoveAt(i);
                    isSmooth = false;
                    break;
                }
            }
            return isSmooth;
        }

        /// <summary>
        /// Joins curves end to end into the first curve's own point list, which is the list
        /// reversed and extended. For each next curve, the closest pair of ends sets the
        /// orientation. Start to start reverses the joined list, end to end reverses the new curve,
        /// new end to joined start reverses both, and joined end to new start needs nothing. Points
        /// already present within 0.001 are skipped, and the result keeps the first curve's
        /// RefPlane.
        /// </summary>
        private static FeaCurve CombineCurves(List<FeaCurve> curves)
        {
            var lineACurve = curves.First();
            List<FeaPoint> pointsA = lineACurve.FeaPoints;

            for (int i = 1; i < curves.Count; ++i)
            {
                var curve = curves[i];
                List<FeaPoint> pointsB = curve.FeaPoints;

                var lineA0 = pointsA.First();
                var lineA1 = pointsA.Last();
                var lineB0 = pointsB.First();
                var lineB1 = pointsB.Last();

                var d00 = lineA0.DistanceToSquared(lineB0);
                var d01 = lineA1.DistanceToSquared(lineB0);
                var d10 = lineA0.DistanceToSquared(lineB1);
                var d11 = lineA1.DistanceToSquared(lineB1);

                var ds = new List<double> { d00, d01, d10, d11 };
                var d = ds.Min();

                if (d == d00)
                    pointsA.Reverse();
                else if (d == d10)
                {
                    pointsA.Reverse();
                    pointsB.Reverse();
                }
                else if (d == d11)
                    pointsB.Reverse();

                foreach (var point in pointsB)
                {
                    if (!pointsA.Any(x => x.IsSameFeaPoint(point, 0.001)))
                        pointsA.Add(point);
                }
            }

            return new FeaCurve(pointsA, EnumFeaCurveType.HermiteCubicSpline) { RefPlane = curves.First().RefPlane };
        }

        /// <summary>
        /// Resamples a curve by parameter. pointsNo is 3 plus 2 per full 5 units of length, or 1
        /// under length 1, so length 12 gives 7. With no shared point the curve gets 2·pointsNo + 1
        /// points. With one, the curve is split at the first point within 0.001 of crossRefCurve;
        /// each half gets pointsNo + 1 points and the second half's first point is dropped, which
        /// puts the shared point exactly at index pointsNo (15 points, shared at index 7).
        /// </summary>
        private static void ReSetCurvePoints(FeaCurve curve, FeaCurve crossRefCurve)
        {
            if (curve == null)
                return;
            int pointsNo = 3 + (int)(curve.Length / 5) * 2;   //we want points are near every 5 ms;
            if (curve.Length < 1)
                pointsNo = 1;

            var reFeaPoints = new List<FeaPoint>();
            var refPoints = new List<FeaPoint>();
            if (crossRefCurve != null)
                refPoints = curve.FeaPoints.Where(x => crossRefCurve.FeaPoints.Any(y => y.IsSameFeaPoint(x, 0.001))).ToList();

            if (refPoints.Count == 0)
                reFeaPoints.AddRange(GetReducedFeaPointsRoughly(curve.NHCurve, pointsNo * 2));
            else
            {
                var refPoint = refPoints.First();
                var cpList = new List<CurvePoint>();
                curve.FeaPoints.ForEach(x => cpList.Add(x.CurvePoint));
                List<Curve> nCurves = Curve.CreateCurveCurvedSegments(cpList).Split(refPoint.Point3D);

                var newCurve1 = nCurves.Where(x => x.CurvePoints.Any(y => y.DistanceTo(curve.FeaPoints.First().CurvePoint) < Tolerance.Snap)).First();
                var newCurve2 = nCurves.Where(x => x.CurvePoints.Any(y => y.DistanceTo(curve.FeaPoints.Last().CurvePoint) < Tolerance.Snap)).First();
                if (newCurve1.CurvePoints.First().DistanceTo(curve.FeaPoints.First().CurvePoint) > Tolerance.Snap)
                    newCurve1.ReverseCurvePoints();
                if (newCurve2.CurvePoints.Last().DistanceTo(curve.FeaPoints.Last().CurvePoint) > Tolerance.Snap)
                    newCurve2.ReverseCurvePoints();

                newCurve1.CreateCurveSegments();
                newCurve2.CreateCurveSegments();

                reFeaPoints.AddRange(GetReducedFeaPointsRoughly(newCurve1, pointsNo));
                reFeaPoints.AddRange(GetReducedFeaPointsRoughly(newCurve2, pointsNo).GetRange(1, pointsNo));
            }
            curve.SetFeaPoints(reFeaPoints);
        }

        /// <summary>
        /// Returns pointsNo + 1 points at t = i / pointsNo, with both ends included.
        /// </summary>
        private static List<FeaPoint> GetReducedFeaPointsRoughly(Curve curve, int pointsNo)
        {
            List<FeaPoint> returnList = new List<FeaPoint>();
            for (int i = 0; i <= pointsNo; ++i)
            {
                double ind = i * 1.0 / pointsNo;
                CurvePoint newPoint = GetCurveRatioPoint(curve, ind);
                returnList.Add(new FeaPoint(newPoint));
            }
            return returnList;
        }

        /// <summary>
        /// Uses the first reference curve that passes within 0.5 of both points. It cuts out the
        /// inclusive run between them, inserting a point wherever one is not already a curve point,
        /// and moves the run's ends exactly onto pointA and pointB in list order. A limit axis
        /// other than Undefined also smooths the run along that axis. Throws with a fixed message
        /// when no reference curve holds both points.
        /// </summary>
        private static FeaCurve GetCurveSegmentBtwPoints(List<Curve> refCurves, FeaPoint pointA, FeaPoint pointB,
                                                         EnumCoordinate limitPlaneEnum = EnumCoordinate.Undefined)
        {
            var distDev = 0.5;  // because Snap is too samll to find existing curve in a wide range.
            foreach (var curve in refCurves)
            {
                curve.CreateCurveSegments();
                var isAonLine = curve.ICurvePointOnCurve(pointA.CurvePoint, out double paramA, out int curveA, out int segA, distDev);
                var isBonLine = curve.ICurvePointOnCurve(pointB.CurvePoint, out double paramB, out int curveB, out int segB, distDev);
                if (isAonLine && isBonLine)
                {
                    var cpList = new List<CurvePoint>();
                    cpList.AddRange(curve.CurvePoints);
                    var newCurve = Curve.CreateCurveCurvedSegments(cpList);
                    int indexA, indexB;
                    if (newCurve.IsPointInCurvePoints(pointA.Point3D))
                        indexA = newCurve.CurvePoints.FindIndex(x => x.DistanceTo(pointA.CurvePoint) < Tolerance.Snap);
                    else
                        indexA = newCurve.InsertCurvePointCloseToCurve(pointA.CurvePoint);

                    if (newCurve.IsPointInCurvePoints(pointB.Point3D))
                        indexB = newCurve.CurvePoints.FindIndex(x => x.DistanceTo(pointB.CurvePoint) < Tolerance.Snap);
                    else
                    {
                        indexB = newCurve.InsertCurvePointCloseToCurve(pointB.CurvePoint);
                        // Inserting B at or before A's index shifts A one place along the list.
                        if (indexA >= indexB)
                            indexA = indexA + 1;
                    }

                    int lIndex = Math.Min(indexA, indexB);
                    int uIndex = Math.Max(indexA, indexB);

                    var cps = newCurve.CurvePoints.GetRange(lIndex, uIndex - lIndex + 1);
                    var feaPoints = new List<FeaPoint>();
                    cps.ForEach(x => feaPoints.Add(new FeaPoint(x)));

                    if (indexA == lIndex)
                    {
                        feaPoints.First().SetPoint3D(pointA.Point3D);
                        feaPoints.Last().SetPoint3D(pointB.Point3D);
                    }
                    else
                    {
                        feaPoints.First().SetPoint3D(pointB.Point3D);
                        feaPoints.Last().SetPoint3D(pointA.Point3D);
                    }
                    FeaCurve returnCurve = new FeaCurve(feaPoints, EnumFeaCurveType.HermiteCubicSpline);
                    if (limitPlaneEnum != EnumCoordinate.Undefined)
                        SmoothOutCurve(returnCurve, limitPlaneEnum);
                    returnCurve.ResetBoundingBox();
                    return returnCurve;
                }
            }

            throw new Exception("Hullform surfaces are not exported successfully. Please adjust peaktank bulkhead positions and try again.");
        }

        /// <summary>
        /// Finds up to two knuckle edges on the positive-Y side shell near a hull end. Outer-shell
        /// faces inside a box that reaches outward from the reference end curve are grouped by the
        /// general knuckle rule. Edges between those groups that pass the span and position checks
        /// are reduced to the longest of each overlapping set. The lowest edge above refZ and the
        /// highest below it are kept and trimmed to the box's X range, and the first is cut short
        /// where it reaches the centreline twice.
        /// </summary>
        private static List<FeaEdge> GetHullFormGeneralKnuckleCurve(FeaGeometryModel feaModel, FeaPoint pointA, FeaPoint pointB,
                                                                    double refX, double refZ, List<Curve> centerCurves, double boundingTol = 1)
        {
            var knuckleEdges = new List<FeaEdge>();
            var refDist = Math.Abs(pointB.X - pointA.X);
            var outFaces = feaModel.ModelRefFaces.Where(x => FeaGeometryHelper.IsFaceOnOuterShell(x)).ToList();
            var sideFaces = outFaces.Where(x => x.GetBoundingBox().GetCentre().Y > 0).ToList();
            // The end curve whose first point is at exactly refX sets upperZVal; edges whose top
            // comes within 1 of it are not taken.
            var refZFEdge = feaModel.MiddleHullForm.VCurves.Where(x => x.FeaPoints.First().X == refX).First();
            var upperZVal = refZFEdge.BoundingBox.MaxPoint.Z;

            var sideFaces1 = sideFaces.Where(x => x.GetBoundingBox().MaxPoint.X - x.GetBoundingBox().MinPoint.X > Tolerance.Snap).ToList();

            var xLpv = 0.0;
            var xUpv = 0.0;

            // When the smaller X of the two points equals refX, the box extends forward to X 1000;
            // otherwise it extends aft to -1000.
            if (Math.Min(pointA.X, pointB.X) == refX)
            {
                xLpv = refX;
                xUpv = 1000;
            }
            else
            {
                xLpv = -1000;
                xUpv = refX;
            }

            var tmpPntMin = new Point3D(xLpv, 0, upperZVal - 1);
            var tmpPntMax = new Point3D(xUpv, pointB.Y + 1000, pointB.Z);

            //2 points form a bounding box covering a senario
            var touchingBoundingBox = new BoundingBox(new List<Point3D>() { tmpPntMin, tmpPntMax });

            var nFaces = GetFeaFaceHelper.GetFeaFaces(sideFaces1.Where(x => x.GetBoundingBox()
                                        .IsOverlappingOrTouching(touchingBoundingBox, boundingTol)).ToList(),true, GetFeaFaceHelper.FeaFaceBoundaryCriteria.HullFormGeneralKnuckle);
            // Fewer than two face groups means there is no boundary between groups, and so no
            // knuckle.
            if (nFaces.Count < 2)
                return knuckleEdges;

            var candiEdges = new List<FeaEdge>();
            var candiFaces = new List<RefFace>();
            nFaces.ForEach(x => candiEdges.AddRange(x.FeaEdges));
            nFaces.ForEach(x => candiFaces.AddRange(x.RefFaces));
            candiFaces = candiFaces.Distinct().OrderBy(x => x.Id).ToList();

            candiEdges = candiEdges.Distinct().ToList();

            var tSideEdges = new List<FeaEdge>();
            foreach (var edge in candiEdges)
            {
                // An edge is kept only if every face on its first coedge's edge belongs to the
                // candidate faces, it is not within 1 of an edge already kept, and it stays more
                // than 1 below upperZVal.
                var inclusionTest = edge.RefCoEdges.First().Edge.Faces.ToList().All(x => candiFaces.Contains(x));
                var duplicationTest = !tSideEdges.Any(y => y.IsSameCurve(edge, 1));
                var candiTest = edge.BoundingBox.MaxPoint.Z < upperZVal - 1;
                if (inclusionTest && duplicationTest && candiTest)
                    tSideEdges.Add(edge);
            }

            tSideEdges = tSideEdges.Where(x => ValidateKnuckLine(x, touchingBoundingBox, refX, refDist)).ToList();
            //last step, rule out half faces/quarter faces
            //galdalor-7706:交界處無線條，需另外處理
            tSideEdges = RemoveOverlappingEdges(tSideEdges);

            // topEdge is the edge with the lowest top among those above refZ, and ForeEdge the one
            // with the highest top among those below.
            var topEdge = tSideEdges.Where(x => x.BoundingBox.MaxPoint.Z > refZ).OrderBy(x => x.BoundingBox.MaxPoint.Z);
            var ForeEdge = tSideEdges.Where(x => x.BoundingBox.MaxPoint.Z < refZ).OrderByDescending(x => x.BoundingBox.MaxPoint.Z);
            if (topEdge.Count() > 0)
                knuckleEdges.Add(topEdge.First());
            if (ForeEdge.Count() > 0)
                knuckleEdges.Add(ForeEdge.First());

            knuckleEdges.ForEach(x => x.TrimCurveByXLimits(xLpv, xUpv));
            if (knuckleEdges.Count() > 0)
            {
                // The list is first reversed if it starts on the centreline. Example: Y values 3,
                // 2, 0, 0, 1, 0 keep 3, 2, 0 and stop at the second consecutive centreline point.
                if (knuckleEdges.First().FeaPoints.Where(p=>Math.Abs(p.Y)<Tolerance.Snap).Count()>1)
                {
                    //多段式底線，需進一步處理
                    var edge = knuckleEdges.First();
                    List<FeaPoint> points = new List<FeaPoint>();
                    var rPoints = edge.FeaPoints;
                    if(Math.Abs(rPoints.First().Y)<Tolerance.Snap)
                        rPoints.Reverse();

                    for (int i = 0; i < rPoints.Count(); ++i)
                    {
                        //galdalor-8119
                        if (points.Count > 0 && Math.Abs(points.Last().Y) < Tolerance.Snap && Math.Abs(rPoints[i].Y) < Tolerance.Snap)
                            break;
                        points.Add(rPoints[i]);
                    }
                    edge.SetFeaPoints(points);
                }
            }

            // ToList forces the query, so ValidateIntersectionWithCenterCurve runs on every
            // knuckle edge and extends or snaps its outer end onto the centreline curves. The
            // returned list is knuckleEdges as it stands.
            knuckleEdges.Where(rc => ValidateIntersectionWithCenterCurve(rc, centerCurves, refX)).ToList();
            return knuckleEdges;
        }

        /// <summary>
        /// Works on the end of the edge away from refX, found by exact X equality. The centreline
        /// crossing in the plane of the last two points is snapped onto that end when within
        /// Tolerance.Snap in X, and is added beyond the end otherwise.
        /// </summary>
        private static bool ValidateIntersectionWithCenterCurve(FeaEdge rc, List<Curve> centerCurves, double refX)
        {
            bool isValid = true;
            if (rc.FeaPoints.First().X == refX)
            {
                var edgeMidPnt = IntersectCenterLineByYPlane(rc.FeaPoints.Last(), rc.FeaPoints[rc.FeaPoints.Count - 2], centerCurves);
                if (edgeMidPnt != null)
                {
                    if (Math.Abs(edgeMidPnt.X - rc.FeaPoints.Last().X) < Tolerance.Snap)
                        rc.FeaPoints.Last().SetPoint3D(edgeMidPnt.Point3D);
                    else
                    {
                        rc.FeaPoints.Add(edgeMidPnt);
                        rc.ResetNameAndCode();
                    }
                }
                else
                    isValid = false;
            }
            else
            {
                var edgeMidPnt = IntersectCenterLineByYPlane(rc.FeaPoints[0], rc.FeaPoints[1], centerCurves);
                if (edgeMidPnt != null)
                {
                    if (Math.Abs(edgeMidPnt.X - rc.FeaPoints.First().X) < Tolerance.Snap)
                        rc.FeaPoints.First().SetPoint3D(edgeMidPnt.Point3D);
                    else
                    {
                        rc.FeaPoints.Insert(0, edgeMidPnt);
                        rc.ResetNameAndCode();
                    }
                }
                else
                    isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// The plane holds the two points plus a third point 10 away in Y, or in X when the two
        /// points share X, and it cuts the centreline curves. The hit nearest feaPoint1 in X is
        /// returned; with no hit at all, First throws.
        /// </summary>
        private static FeaPoint IntersectCenterLineByYPlane(FeaPoint feaPoint1, FeaPoint feaPoint2, List<Curve> centerCurves)
        {
            FeaPoint pnt3rd;
            if (Math.Abs(feaPoint1.X - feaPoint2.X) > Tolerance.Snap)
                pnt3rd = feaPoint1.CopyByOffset(new Vector3D(0, 10, 0));
            else
                pnt3rd = feaPoint1.CopyByOffset(new Vector3D(10, 0, 0));
            var plane = new PlaneObject(feaPoint1.Point3D, feaPoint2.Point3D, pnt3rd.Point3D);

            var cps = new List<CurvePoint>();
            foreach (var crv in centerCurves)
            {
                var pts = crv.Intersect(plane);
                if (pts != null)
                    cps.AddRange(pts);
            }
            return new FeaPoint(cps.OrderBy(cp => Math.Abs(cp.X - feaPoint1.X)).First());
        }

        /// <summary>
        /// Groups edges greedily: each edge joins the first group that holds an edge it partly
        /// overlaps, or else starts a new group. Groups are not merged afterwards, so the result
        /// can depend on input order. The longest edge of each group, by arc length, is returned.
        /// </summary>
        private static List<FeaEdge> RemoveOverlappingEdges(List<FeaEdge> edges)
        {
            var overlappings = new List<List<FeaEdge>>();
            foreach (var edge in edges)
            {
                var list = overlappings.Where(g => g.Any(e => e.IsPartiallyOverlapping(edge))).ToList();
                if (list.Count > 0)
                    list.First().Add(edge);
                else
                {
                    var l = new List<FeaEdge>() { edge };
                    overlappings.Add(l);
                }
            }
            var rList = new List<FeaEdge>();
            foreach (var l in overlappings)
            {
                var sortedL = l.OrderBy(x => x.NHCurve.GetArcLength()).ToList();
                rList.Add(sortedL.Last());
            }
            return rList;
        }

        /// <summary>
        /// A knuckle line must span more than 0.9·refDist in X (more than 9 for refDist 10),
        /// overlap or touch the box, start more than 0.5 above the box floor, and straddle refX
        /// within Tolerance.Snap.
        /// </summary>
        private static bool ValidateKnuckLine(FeaEdge edge, BoundingBox bb, double refX, double refDist)
        {
            //only perform threshold over XZ plane.
            var bbC = edge.BoundingBox;
            var bigSpan = (bbC.MaxPoint.X - bbC.MinPoint.X) > refDist * 0.9;
            var overRapping = bbC.IsOverlappingOrTouching(bb, 0);
            var zThreshold = bbC.MinPoint.Z > bb.MinPoint.Z + 0.5;
            var xRange = bbC.MinPoint.X < refX + Tolerance.Snap && bbC.MaxPoint.X > refX - Tolerance.Snap;
            return bigSpan && overRapping && zThreshold && xRange;
        }

        /// <summary>
        /// Returns the script text of a function SplitPlateByXPlane. It divides the plate at X =
        /// xPos, then either deletes the original and gives the divided-off part the original name,
        /// or deletes the divided-off part. TrimHullEndFaceByXPlane writes calls to this function.
        /// </summary>
        public static string WriteJsGenieFunction_TrimHullEndFacesByXPlane()
        {
            var functionCode = string.Empty + "   function SplitPlateByXPlane(targetPlate, xPos, keepFwdPart)             \n";
            functionCode = functionCode + "   {                                                                       \n";
            functionCode = functionCode + "     var tempName = targetPlate.name;                                      \n";
            functionCode = functionCode + "     tempPlate = targetPlate.divide(XPlane3d(xPos));                       \n";
            functionCode = functionCode + "     if(keepFwdPart)                                                       \n";
            functionCode = functionCode + "     {                                                                     \n";
            functionCode = functionCode + "           Delete(targetPlate);                                            \n";
            functionCode = functionCode + "           Rename(tempPlate, tempName);                                    \n";
            functionCode = functionCode + "     }                                                                     \n";
            functionCode = functionCode + "     else                                                                  \n";
            functionCode = functionCode + "     {     Delete(tempPlate);}                                             \n";
            functionCode = functionCode + "   }                                                                       \n";
            return functionCode;
        }

        /// <summary>
        /// Writes a call with the face's JsName, the position followed by the unit m, and the keep
        /// flag; for example, x 12.5 with true gives ", 12.5 m, true);" after the name.
        /// </summary>
        public static string TrimHullEndFaceByXPlane(FeaFace face, double x, bool keepFwdPart)
        {
            // The position is written with the invariant culture, so the decimal separator is
            // always a point. The boolean is lowered to match script literals.
            return "SplitPlateByXPlane(" + face.JsName + ", " + x.ToString(CultureInfo.InvariantCulture) + " m, " + keepFwdPart.ToString().ToLower() + ");\n";
        }
    }
}
