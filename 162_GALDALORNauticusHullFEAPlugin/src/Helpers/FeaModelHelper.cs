/*
 * Helpers that turn a hull structure model into the input for an FEA model. One group turns
 * numbers, material names, profiles and frame numbers into identifier-safe names for generated
 * script objects. Others split and extend FEA curves, derive a longitudinal stiffener's local
 * axes, and filter candidate FEA faces by UV segments, reference surfaces or faces. One builds
 * plane faces for a vertically corrugated bulkhead, and the last group reads ship-type flags from
 * the ship data in the current workspace. Several geometric tests drop X and compare only Y and Z,
 * using fixed tolerances such as 0.001 or Tolerance.Snap. The class keeps no state between calls.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry;
using GALDALOR.Commons.SurfaceGeometry.FeaGeometry.FeaHelpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Helpers
{
    public static class FeaModelHelper
    {
        #region ScriptableName
        /// <summary>
        /// Rounds to three decimals and formats with the invariant culture, so the decimal
        /// separator is always '.' and GetScriptableName turns it into '_'. For example, 12.34567
        /// becomes "12.346" and then "12_346", and -1.5 becomes "__1_5".
        /// </summary>
        public static string GetScriptableNameForLengthInM(Double d)
        {
            return GetScriptableName(Math.Round(d, 3).ToString(CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Removes every '#' and then applies the same substitutions, so "#12 A" becomes "12 A" and
        /// then "12_A". A null name throws, because Replace is called on it.
        /// </summary>
        public static string GetScriptbleNameFromGeneralName(string name)
        {
            return GetScriptableName(name.Replace("#", ""));
        }

        /// <summary>
        /// The "0.##" format keeps at most two decimals and drops trailing zeros. For example, 8.0
        /// gives "8" and 12.5 gives "12_5".
        /// </summary>
        public static string GetScriptableNameForThicknessInMM(Double d)
        {
            return GetScriptableName(d.ToString("0.##", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The order matters: '.' is replaced before '-', and '-' becomes a double underscore, so a
        /// minus sign stays distinct from a decimal point. For example, "0.5" gives "0_5" and
        /// "-0.5" gives "__0_5". Spaces, ':' and ';' each become a single underscore.
        /// </summary>
        private static string GetScriptableName(string str)
        {
            return str.Replace(".", "_").Replace("-", "__").Replace(" ", "_").Replace(":", "_").Replace(";", "_");
        }
        
        /// <summary>
        /// Unlike GetScriptableName, '-' becomes a single underscore and ';' is left in place. In
        /// this class it is used only for material names.
        /// </summary>
        private static string GetScriptableNameNonNumber(string str)
        {
            return str.Replace(".", "_").Replace("-", "_").Replace(" ", "_").Replace(":", "_");
        }

        /// <summary>
        /// For example, 12.5 mm gives "Th_12_5" and 10 mm gives "Th_10".
        /// </summary>
        public static string GetGeniEThicknessJsName(Double valueInMM)
        {
            return "Th_" + GetScriptableNameForThicknessInMM(valueInMM);
        }
        
        /// <summary>
        /// For example, a material named "S 355" gives "Mat_S_355".
        /// </summary>
        public static string GetGenieMaterialJsName(string materialName)
        {
            return "Mat_" + GetScriptableNameNonNumber(materialName);
        }
        /// <summary>
        /// This function is used to create object name in js file
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public static string GetPlateJsName(string keyword)
        {
            // The keyword is appended without any substitution, so any '.', '-' or space in it
            // reaches the name unchanged.
            return "Plate_" + keyword;
        }

        public static string GetStiffenerCurveName(string stiffenerJsName)
        {
            // Both overloads give the same name for a stiffener and for its JsName, so a curve can
            // be found from either.
            return FeaConstants.DummyCurveNamePrefix + stiffenerJsName;
        }

        public static string GetStiffenerCurveName(FeaStiffener stiffener)
        {
            return GetStiffenerCurveName(stiffener.JsName);
        }


        /// <summary>
        /// Get Hull Genie Section name
        /// </summary>
        /// <param name="profile"></param>
        /// <returns></returns>
        internal static string GetFeaSectionJsName(StiffenerProfile profile)
        {
            // The size part comes entirely from StiffenerProfile.ToString, so this name changes
            // whenever that text changes.
            string profilesizeString = profile.ToString();
            // After the type label and size are joined, every space and comma is removed and '.',
            // '/', '+' and '-' become '_'. For example, the label "HP Bulb" with a size text of
            // "200x10.5" gives "HPBulb200x10_5".
            return (ProfileTypeToString(profile.ProfileType) + " " + profilesizeString).Replace(" ", "").Replace(".", "_").Replace(",", "").Replace("/", "_").Replace("+", "_").Replace("-", "_");
        }

        /// <summary>
        /// Get Frame No string for js group name
        /// </summary>
        /// <param name="frameNo"></param>
        /// <returns></returns>
        internal static string GetFrameNoJsString(string frameNo)
        {
            // Removes '#' and spaces and turns '+' and '-' into '_', so "#12+5" gives "12_5".
            return frameNo.Replace("#", "").Replace(" ", "").Replace("+", "_").Replace("-", "_");
        }

        internal static string ProfileTypeToString(ProfileType profileType)
        {
            // All Fundia Tb sizes share one label, and so do all Fundia Atb sizes. The label text
            // is joined into section names by GetFeaSectionJsName, and any enum value not listed
            // here returns "Unknown profile".
            switch (profileType)
            {
                case ProfileType.Flatbar:
                    return "FB";
                case ProfileType.HpBulb:
                    return "HP Bulb";
                case ProfileType.Dp2SidedBulb:
                    return "DP Bulb";
                case ProfileType.ColvilleBulb:
                    return "Colville";
                case ProfileType.PeinerBulb:
                    return "Peiner Bulb";
                case ProfileType.PolishBulb:
                    return "Polish Bulb";
                case ProfileType.JapaneseBulb:
                    return "Japenese Bulb";
                case ProfileType.RussianSingleBulb:
                    return "Russian Single Bulb";
                case ProfileType.RussianDoubleBulb:
                    return "Russian Double Bulb";
                case ProfileType.BsraBulb:
                    return "BSRA Bulb";
                case ProfileType.InexaJumboBulb:
                    return "INEXA Jumbo Bulb";
                case ProfileType.ExtrudedHollowBulb:
                    return "Extruded Bulb";
                case ProfileType.RolledAngle:
                    return "Rolled L";
                case ProfileType.LheadOnSlab:
                    return "L Head on Slab";
                case ProfileType.WeldedAngle:
                    return "Welded L";
                case ProfileType.AngleFlangeOnTop:
                    return "Flange on top L";
                case ProfileType.AngleFlangeOnWeb:
                    return "Flange on web L";
                case ProfileType.JapaneseAngle:
                    return "Japanese L";
                case ProfileType.InexaNjaAngle:
                    return "INEXA Nja L";
                case ProfileType.InexaLargeAngle:
                    return "INEXA Large L";
                case ProfileType.FundiaRolledAngle:
                    return "FUNDIA L";
                case ProfileType.BuiltUpTbar:
                    return "Built Up T";
                case ProfileType.TheadOnSlab:
                    return "Head on Slab T";
                case ProfileType.WeldedTbar:
                    return "Welded T";
                case ProfileType.InexaTbar:
                    return "INEXA T";
                case ProfileType.FundiaTb:
                case ProfileType.FundiaTb160X40:
                case ProfileType.FundiaTb160X45:
                case ProfileType.FundiaTb200X45:
                case ProfileType.FundiaTb200X50:
                    return "FUNDIA Tb T";
                case ProfileType.FundiaAtb:
                case ProfileType.FundiaAtb125X40:
                case ProfileType.FundiaAtb125X45:
                    return "FUNDIA Atb T";
                default:
                    return "Unknown profile";
            }
        }

        #endregion



        #region FeaCurve
        /// <summary>
        /// Splits each curve at every end point of another curve in the list that lies on it. Pass
        /// one collects these T-junction points per curve; pass two splits the curves that have
        /// any. Crossings where no end point touches the other curve are left unsplit. With fewer
        /// than two curves the same list instance is returned. Unsplit curves are returned as the
        /// same instances, while split pieces are new FeaCurve objects.
        /// </summary>
        internal static List<FeaCurve> SplitFeaCurvesAtIntersection(List<FeaCurve> feaCurves, double tol = 0.001)
        {
            if (feaCurves.Count < 2)
            {
                return feaCurves;
            }

            var intersectPoints = new List<List<Point3D>>();
            foreach (var curve in feaCurves)
            {
                var curveIntersects = new List<Point3D>();
                foreach (var otherCurve in feaCurves)
                {
                    // The inner loop also visits the curve itself, but its own end points are
                    // removed by the coincidence test on the next line.
                    foreach (var ep in otherCurve.EndPoints)
                    {
                        // The own-end-point exclusion always uses a fixed 0.001, while the
                        // on-curve test uses tol, so raising tol does not widen the exclusion.
                        if (curve.EndPoints.Any(x => x.IsSameFeaPoint(ep, 0.001)) == false && curve.NHCurve.IsCurvePointOnCurve(ep.CurvePoint, tol))
                        {
                            curveIntersects.Add(ep.Point3D);
                        }
                    }
                }
                intersectPoints.Add(curveIntersects);
            }

            var feaCurveSplitByPoints = new List<FeaCurve>();
            for (int i = 0; i < intersectPoints.Count; i++)
            {
                var intersects = intersectPoints[i];
                var feaCurve = feaCurves[i];
                if (intersects.Count > 0)
                {
                    // Split is applied to the result of CreateCopy rather than to NHCurve itself.
                    // It cuts the curve at all collected points at once.
                    var curves = feaCurve.NHCurve.CreateCopy().Split(intersects, true, false);
                    foreach (var curve in curves)
                    {
                        // Pieces are always rebuilt as shape-preserving cubic splines, whatever
                        // the type of the original curve.
                        var tmpFeaCurve = new FeaCurve(curve, EnumFeaCurveType.ShapePreservingCubicSpline);
                        // A piece is kept only if no entry already in the result has the same
                        // ends. Where two input curves overlap along a stretch, that stretch
                        // appears once. Unsplit curves added in the else branch skip this check.
                        if (feaCurveSplitByPoints.Any(x => x.IsSameCurveByEnds(tmpFeaCurve, false)) == false)
                        {
                            feaCurveSplitByPoints.Add(tmpFeaCurve);
                        }
                    }
                }
                else
                {
                    feaCurveSplitByPoints.Add(feaCurve);
                }
            }

            return feaCurveSplitByPoints;
        }
        
        /// <summary>
        /// FeaCurve Length Extension for connecting with surface orthogonal boundary
        /// Feacurves can be stiffener curve and brackets ( create tripping brackets) 
        /// </summary>
        /// <param name="originalCurve"></param>
        /// <param name="distFirst"></param>
        /// <param name="distLast"></param>
        /// <param name="parentPlate"></param>
        /// <param name="intersectPlateBoundary"></param>
        /// <returns></returns>
        public static FeaCurve ExtendFeaCurveEndByDistanceIfOB(FeaCurve originalCurve, double distFirst, double distLast, FeaPlate parentPlate, out bool intersectPlateBoundary, bool forceExtend = false)
        {
            // The curve needs at least two FeaPoints. The first end is projected from points[1]
            // through points[0] by distFirst, and the last end from points[n-2] through
            // points[n-1] by distLast. An end is moved only when its projected point is not on
            // parentPlate, that is, when the extension crosses the plate boundary. forceExtend
            // moves both ends regardless.
            List<FeaPoint> points = originalCurve.FeaPoints;

            var featPointCount = originalCurve.FeaPoints.Count;
            // pointB belongs to the first end and pointA to the last end, whatever the letters
            // suggest.
            FeaPoint pointB = FeaGeometryHelper.ExtendTwoPointsByDistance(points[1], points[0], distFirst);
            FeaPoint pointA = FeaGeometryHelper.ExtendTwoPointsByDistance(points[featPointCount - 2], points[featPointCount - 1], distLast);

            var pointBShouldExtend = !parentPlate.IsPointOnPlate(pointB, true);
            var pointAShouldExtend = !parentPlate.IsPointOnPlate(pointA, true);
            // The out flag reports whether at least one projected point lies off the plate. It
            // does not depend on forceExtend.
            intersectPlateBoundary = pointBShouldExtend || pointAShouldExtend;

            if (pointBShouldExtend || forceExtend)
            {
                points[0] = pointB;
            }
            if (pointAShouldExtend || forceExtend)
            {
                points[featPointCount - 1] = pointA;
            }

            if (intersectPlateBoundary || forceExtend)
            {
                // A new shape-preserving cubic spline is built whenever an end moved. Otherwise
                // the caller gets back the original instance, not a copy.
                return new FeaCurve(points, EnumFeaCurveType.ShapePreservingCubicSpline);
            }
            else
            {
                return originalCurve;
            }
        }

        /// <summary>
        /// Get Stiffener x direction and z direction
        /// If web orientation path is for touchface
        /// </summary>
        /// <param name="lngStiff"></param>
        /// <param name="xVec"></param>
        /// <param name="zVec"></param>
        /// <returns></returns>
        public static bool GetLongibudinalStiffenerLocalSystem(Stiffener lngStiff, out Vector3DS xVec, out Vector3DS zVec)
        {
            // These are the values the caller receives on every false return: xVec is global +X
            // and zVec is a zero vector.
            xVec = new Vector3DS(1, 0, 0);
            zVec = default(Vector3DS);

            // A null stiffener, or a missing Path, Wire or CoEdges, or an empty CoEdges list, ends
            // the method with false before any geometry is read.
            if (lngStiff == null ||
                lngStiff.Path == null ||
                lngStiff.Path.Wire == null || lngStiff.Path.Wire.CoEdges == null || lngStiff.Path.Wire.CoEdges.Count <= 0)
            {
                return false;
            }

            var stiRefCoEdge = lngStiff.Path.Wire.CoEdges[0];
            if (stiRefCoEdge.Edge == null || stiRefCoEdge.Edge.Curve == null || stiRefCoEdge.Edge.Curve.CurvePoints.Count <= 0)
            {
                return false;
            }

            // directionFactorz is to indicate the web normal direction, because WebOrientation is known,
            // when you look at the web direction with the x axis(viewing ship from backward), if web is on right hand is 1,while webOrientationz is -1
            // directionFactorx is similar when you look at the flange direction with the z axis, is 1 and -1 similarly
            double directionFactorz = (lngStiff.PanelSideValue == PanelSides.Right) ? 1.0 : -1.0;
            // Only FlangeOrientations.Left gives -1, which later flips xVec to -X. Every other
            // flange orientation keeps +X.
            double directionFactorx = (lngStiff.FlangeOrientationValue == FlangeOrientations.Left) ? -1.0 : 1.0;

            CurvePoint curvePoint = stiRefCoEdge.Edge.Curve.CurvePoints[0];
            // The web normal is taken from the first curve point of the first co-edge. A normal
            // shorter than 0.001 is treated as missing and triggers the fallback below.
            Vector3DS webNormal = curvePoint.SurfaceNormalIn;
            //Add one more recovery in case point on multi-plate
            if (webNormal.Length < 0.001)
            {
                // Fallback: each co-edge's first sub-edge is cut by the plane X = the mid X of its
                // two vertices, and the normal at that cut point is read. The loop stops at the
                // first normal longer than 0.001.
                foreach (var refCoEdge in lngStiff.Path.Wire.CoEdges)
                {
                    PlaneObject plane_YZ = new PlaneObject(EnumIntersectPlane.X, (refCoEdge.Edge.Vertex1.Vertex.Point.X + refCoEdge.Edge.Vertex2.Vertex.Point.X) / 2.0);
                    curvePoint = refCoEdge.Edge.Edges[0].Intersect(plane_YZ);

                    if (curvePoint != null)
                    {
                        webNormal = curvePoint.SurfaceNormalIn;
                        if (webNormal.Length > 0.001)
                        {
                            break;
                        }
                    }
                }
            }
            //Still does not work, exit!
            if (curvePoint == null || webNormal.Length < 0.001)
            {
                // Reached when the fallback ended with no intersection point or with every normal
                // still near zero. The outputs keep their initial values.
                return false;
            }
            // Normal keeps only the Y component of the web normal and GlobalX keeps only the Z
            // component, and both are normalized. Any other orientation uses the full normal,
            // scaled but not normalized. For example, with webNormal (0, -0.8, 0.6) and
            // PanelSides.Right: Normal gives (0,-1,0), GlobalX gives (0,0,1), and the default
            // gives (0,-0.8,0.6).
            switch (lngStiff.WebOrientationValue)
            {
                case WebOrientations.Normal:
                    zVec.X = 0;
                    zVec.Y = webNormal.Y * directionFactorz;
                    zVec.Z = 0;
                    zVec.Normalize();
                    break;
                case WebOrientations.GlobalX:
                    zVec.X = 0;
                    zVec.Y = 0;
                    zVec.Z = webNormal.Z * directionFactorz;
                    zVec.Normalize();
                    break;
                default:
                    zVec.X = webNormal.X * directionFactorz;
                    zVec.Y = webNormal.Y * directionFactorz;
                    zVec.Z = webNormal.Z * directionFactorz;
                    break;
            }

            // xVec is therefore only ever (1,0,0) or (-1,0,0).
            xVec.X *= directionFactorx;
            xVec.Y *= directionFactorx;
            xVec.Z *= directionFactorx;

            return true;
        }
        #endregion


        #region surface helper
        public static bool IsBoundBoxOnXPlane(IBoundingBox bb)
        {
            // True when the box has almost no extent in X, meaning it lies in a plane of constant
            // X.
            return Math.Abs(bb.MaxPoint.X - bb.MinPoint.X) < Tolerance.Snap;
        }


        /// <summary>
        /// Compare ProjectInYZ between two boundingBoxes
        /// </summary>
        /// <param name="bbA"></param>
        /// <param name="bbB"></param>
        /// <returns></returns>
        public static bool IsProjectOnXTheSame(IBoundingBox bbA, IBoundingBox bbB)
        {
            // Only the Y and Z values of both corners are compared, each within Tolerance.Snap.
            // Two boxes at different X positions with the same YZ outline therefore match.
            if (Math.Abs(bbA.MaxPoint.Y - bbB.MaxPoint.Y) < Tolerance.Snap)
            {
                if (Math.Abs(bbA.MaxPoint.Z - bbB.MaxPoint.Z) < Tolerance.Snap)
                {
                    if (Math.Abs(bbA.MinPoint.Y - bbB.MinPoint.Y) < Tolerance.Snap)
                    {
                        if (Math.Abs(bbA.MinPoint.Z - bbB.MinPoint.Z) < Tolerance.Snap)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Decides whether points are collinear once X is dropped. Fewer than three points returns
        /// false, and so does the case where all points lie within 0.1 of the first. The first
        /// point and the first point more than 0.1 away from it define the line.
        /// </summary>
        public static bool AreUVPointsOnSameLine(List<Point3D> points)
        {
            if (points.Count < 3)
            {
                return false;
            }
            List<Point3D> points2d = new List<Point3D>();
            foreach (var point in points)
            {
                // FeaPoint is used here only to build a copy of the point with X set to zero.
                FeaPoint p2d = new FeaPoint(0, point.Y, point.Z);
                points2d.Add(p2d.Point3D);
            }

            var refPnt1 = points2d.First();

            var pntDiffLines = points2d.Where(x => x.DistanceTo(refPnt1) > 0.1).ToList();

            if (pntDiffLines.Count == 0)
            {
                return false;
            }

            var extValueFor01 = 200;
            double angleTol = 0.000001;
            var refPnt2 = pntDiffLines.First();
            // A reference point 200 units along the line lets one angle test accept points on both
            // sides of refPnt1. Each point's direction from refPnt0 must match refVector within
            // angleTol, so a point beyond refPnt0 along the line fails.
            var refPnt3 = FeaGeometryHelper.ExtendTwoPointsByDistance(new FeaPoint(refPnt1), new FeaPoint(refPnt2), extValueFor01);
            Point3D refPnt0 = refPnt3.Point3D;
            Vector3D refVector = refPnt1 - refPnt0;

            return points2d.All(x => Vector3D.AngleBetween(refVector, (x - refPnt0)) < angleTol);
        }

        /// <summary>
        /// Both segments must be parallel to a coordinate axis, and all four of their end points
        /// must be collinear in YZ. Swapping the arguments changes only which point becomes the
        /// reference of the collinearity test.
        /// </summary>
        public static bool TwoUVsegmentOnSameLine(UVSegment uvSeg, UVSegment prevUvseg)
        {
            var uvsegStart = uvSeg.StartNode.Value.CurvePoint.Point3D;
            var uvsegEnd = uvSeg.EndNode.Value.CurvePoint.Point3D;
            var prevUVsegStart = prevUvseg.StartNode.Value.CurvePoint.Point3D;
            var prevUVsegEnd = prevUvseg.EndNode.Value.CurvePoint.Point3D;

            var curvePoints = new List<Point3D>
            {
                uvsegStart,
                uvsegEnd,
                prevUVsegStart,
                prevUVsegEnd,
            };
            var curVector = uvsegStart - uvsegEnd;
            var preVector = prevUVsegStart - prevUVsegEnd;

            if (!IsVectorOnMajorAxis(curVector) || !IsVectorOnMajorAxis(preVector))
            {
                return false;
            }
            return AreUVPointsOnSameLine(curvePoints);

        }

        /// <summary>
        /// True when at least two components are within 1e-6 of zero, meaning the vector is
        /// parallel to a coordinate axis. For example, (0, 3, 0) passes and (0, 3, 1) fails. A zero
        /// vector also passes, with a count of three.
        /// </summary>
        private static bool IsVectorOnMajorAxis(Vector3D vector)
        {
            int count = 0;
            double tol = 0.000001;
            if (Math.Abs(vector.X) < tol)
            {
                count++;
            }
            if (Math.Abs(vector.Y) < tol)
            {
                count++;
            }
            if (Math.Abs(vector.Z) < tol)
            {
                count++;
            }
            return count > 1;
        }

        /// <summary>
        /// Compare if the X plane of two uvbounding box are in the same plane and they are touching or overlapped.
        /// </summary>
        /// <param name="uvBB1"></param>
        /// <param name="uvBB2"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public static bool IsUVBoundingBoxTouchingOrOverlapping(IBoundingBox uvBB1, IBoundingBox uvBB2, double tol)
        {

            // X is set to zero in every corner, so only the YZ rectangles are compared, with tol
            // passed to IsOverlappingOrTouching.
            Point3D minP1 = new Point3D(0, uvBB1.MinPoint.Y, uvBB1.MinPoint.Z);
            Point3D maxP1 = new Point3D(0, uvBB1.MaxPoint.Y, uvBB1.MaxPoint.Z);
            Point3D minP2 = new Point3D(0, uvBB2.MinPoint.Y, uvBB2.MinPoint.Z);
            Point3D maxP2 = new Point3D(0, uvBB2.MaxPoint.Y, uvBB2.MaxPoint.Z);
            BoundingBox bb1 = new BoundingBox(new List<Point3D>() { minP1, maxP1 });
            BoundingBox bb2 = new BoundingBox(new List<Point3D>() { minP2, maxP2 });
            return bb1.IsOverlappingOrTouching(bb2, tol);
        }

        /// <summary>
        /// Compare if the objBB is in the range of refBB, default tol is 0.01 meter
        /// </summary>
        /// <param name="objBb"></param>
        /// <param name="refBb"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        public static bool IsObjectOnOrInBoundingBox(BoundingBox objBb, BoundingBox refBb, double tol = 1.0E-2)
        {
            // A quick overlap check runs first. Then, for each axis where both boxes extend more
            // than tol, the object must reach more than tol inside the reference range from both
            // sides. For example, with reference X 0..10 and tol 0.01, an object at 5..12 passes,
            // while one at 9.995..12 fails because 9.995 is not below 9.99. An axis where either
            // box is flat within tol is skipped.
            bool objOnBox = true;

            if (refBb.IsOverlapping(objBb, -Tolerance.Snap) == false)
            {
                return false;
            }

            if (objOnBox && refBb.MaxPoint.X - refBb.MinPoint.X > tol)
            {
                if (objBb.MaxPoint.X - objBb.MinPoint.X > tol)
                {
                    if (!(objBb.MaxPoint.X > refBb.MinPoint.X + tol && objBb.MinPoint.X < refBb.MaxPoint.X - tol))
                    {
                        objOnBox = false;
                    }
                }
            }

            if (objOnBox && refBb.MaxPoint.Y - refBb.MinPoint.Y > tol)
            {
                if (objBb.MaxPoint.Y - objBb.MinPoint.Y > tol)
                {
                    if (!(objBb.MaxPoint.Y > refBb.MinPoint.Y + tol && objBb.MinPoint.Y < refBb.MaxPoint.Y - tol))
                    {
                        objOnBox = false;
                    }
                }
            }

            if (objOnBox && refBb.MaxPoint.Z - refBb.MinPoint.Z > tol)
            {
                if (objBb.MaxPoint.Z - objBb.MinPoint.Z > tol)
                {
                    if (!(objBb.MaxPoint.Z > refBb.MinPoint.Z + tol && objBb.MinPoint.Z < refBb.MaxPoint.Z - tol))
                    {
                        objOnBox = false;
                    }
                }
            }
            return objOnBox;
        }

        /// <summary>
        /// With any candidates present, uvsegments must hold at least one segment, because First is
        /// called on it. The segments' boxes are merged into one. A face is kept when a point at
        /// that merged box's centre X, with the face centre's Y and Z, lies inside the merged box,
        /// and the face also lies on the line from the first segment's start node to the last
        /// segment's end node. The Contains check drops repeated candidates. Results are ordered by
        /// minimum X, then Y, then Z.
        /// </summary>
        public static List<FeaFace> GetFeaFacesByUvSegment(List<FeaFace> feaFaceCandidates, List<UVSegment> uvsegments)
        {
            var facesFoundByUv = new List<FeaFace>();
            if (feaFaceCandidates.Count != 0)
            {
                // find the UVsegment bounding box
                BoundingBox uvbb = uvsegments.First().BoundingBox;
                uvsegments.ForEach(x => uvbb.Update(x.BoundingBox));

                //test face --uvsegment list
                foreach (FeaFace feaface in feaFaceCandidates)
                {
                    if (!facesFoundByUv.Contains(feaface))
                    {
                        //find the central point of the face
                        Point3D facebbcd = feaface.BoundingBox.GetCentre();
                        Point3D uvbbcd = uvbb.GetCentre();

                        //build a middle point on the xdirection plane where the face center point locates
                        Point3D middlepoint = new Point3D((uvbbcd.X), facebbcd.Y, facebbcd.Z);

                        //determine if the middle point is inside the uv bounding box
                        if (uvbb.Includes(middlepoint, Tolerance.Snap))
                        {
                            //authenticate it whether it is on the line formed by uvStart and uvEnd
                            if (IsFeaFaceOn2UVNodeLine(feaface, uvsegments.First().StartNode.Value.CurvePoint, uvsegments.Last().EndNode.Value.CurvePoint))
                            {
                                facesFoundByUv.Add(feaface);
                            }
                        }
                    }
                }
            }
            facesFoundByUv = (from x in facesFoundByUv orderby x.BoundingBox.MinPoint.X, x.BoundingBox.MinPoint.Y, x.BoundingBox.MinPoint.Z select x).ToList();
            return facesFoundByUv;
        }

        //Determine if the face lies on the straight line between two UV nodes
        private static bool IsFeaFaceOn2UVNodeLine(FeaFace feaface, CurvePoint curvePoint1, CurvePoint curvePoint2)
        {
            // A face that is flat in X, lying in a constant-X plane, is rejected before any line
            // test.
            if (IsBoundBoxOnXPlane(feaface.BoundingBox))
            {
                return false;
            }
            Point3D facebbcd = feaface.BoundingBox.GetCentre();

            //find the extremes point
            var points = FeaGeometryHelper.GetSnappedPointsFromFaces(new List<FeaFace>() { feaface }, true, false);
            var sortedPoints = (from x in points orderby x.Y, x.Z select x).ToList();
            var p1 = (sortedPoints.First()).CurvePoint;
            var p2 = (sortedPoints.Last()).CurvePoint;

            //generate zcoordinates
            FeaPoint uvP1ZCoord = new FeaPoint(0, curvePoint1.Y, curvePoint1.Z);
            FeaPoint uvP2ZCoord = new FeaPoint(0, curvePoint2.Y, curvePoint2.Z);
            // The two UV nodes, projected to X = 0, define the straight segment that every face
            // point is tested against.
            FeaCurve stiffenerOfUv = new FeaCurve(uvP1ZCoord, uvP2ZCoord, EnumFeaCurveType.TwoPointsLine);

            FeaPoint facecpcd = new FeaPoint(0, facebbcd.Y, facebbcd.Z);
            FeaPoint p1onZ = new FeaPoint(0, p1.Y, p1.Z);
            FeaPoint p2onZ = new FeaPoint(0, p2.Y, p2.Z);
            // The face centre must lie on the segment, together with at least one of the two
            // extremes. The centre is tested with false and the extremes with true as the last
            // argument.
            bool if1 = FeaGeometryHelper.IsPointOnStraightSegment(stiffenerOfUv, facecpcd, false);
            bool if2 = FeaGeometryHelper.IsPointOnStraightSegment(stiffenerOfUv, p1onZ, true);
            bool if3 = FeaGeometryHelper.IsPointOnStraightSegment(stiffenerOfUv, p2onZ, true);
            return (if1 && (if2 || if3));
        }

        /// <summary>
        /// Get FeaFace list by refsufaces
        /// </summary>
        /// <param name="feaFaceCandidates"></param>
        /// <param name="nhPanelRefSurfaces"></param>
        /// <returns></returns>
        public static List<FeaFace> GetFeaFacesFromSurfaces(List<FeaFace> feaFaceCandidates, List<RefSurface> nhPanelRefSurfaces)
        {
            // Keeps each candidate that lies within the given reference surfaces, adding a
            // repeated candidate only once. The result is ordered by minimum Y and then minimum Z.
            var facesFoundByPanelSurfaces = new List<FeaFace>();
            if (feaFaceCandidates.Count != 0)
            {
                foreach (var feaFace in feaFaceCandidates)
                {
                    if (!facesFoundByPanelSurfaces.Contains(feaFace))
                    {
                        if (FeaGeometryHelper.IsFeaFaceWithinRefSurface(feaFace, nhPanelRefSurfaces))
                        {
                            facesFoundByPanelSurfaces.Add(feaFace);
                        }
                    }
                }
            }
            facesFoundByPanelSurfaces = facesFoundByPanelSurfaces.OrderBy(x => x.BoundingBox.MinPoint.Y).ThenBy(x => x.BoundingBox.MinPoint.Z).ToList();
            return facesFoundByPanelSurfaces;
        }

        /// <summary>
        /// GetFeaFaces from refface or faces by Face Deconstruct function
        /// </summary>
        /// <param name="feaFaceCandidates"></param>
        /// <param name="faces"></param>
        /// <returns></returns>
        public static List<FeaFace> GetFeaFacesFromFaces(List<FeaFace> feaFaceCandidates, List<Face> faces)
        {
            // A face is kept when it lies within the given faces. Otherwise it is kept when its
            // JsName marks it as a flange plate and the first face of its first RefFace has the
            // same name as one of the given faces. The result is ordered by minimum Y and then Z.
            var facesFoundByFaces = new List<FeaFace>();
            if (feaFaceCandidates.Count != 0)
            {
                foreach (var feaface in feaFaceCandidates)
                {
                    if (!facesFoundByFaces.Contains(feaface))
                    {
                        var isFeaFaceFound = false;
                        if (FeaGeometryHelper.IsFeaFaceWithinFaces(feaface, faces))
                        {
                            facesFoundByFaces.Add(feaface);
                            isFeaFaceFound = true;
                        }

                        // search flange plates
                        if (!isFeaFaceFound)
                        {
                            // The JsName test comes first, so the RefFaces.First() lookup only
                            // runs for flange-named faces. That lookup throws if such a face has
                            // no RefFaces.
                            if (feaface.JsName.Contains(FeaConstants.FlangePlateNameKey) && faces.Any(f => f.Name == (feaface.RefFaces.First().Faces.First().Name)))
                            {
                                facesFoundByFaces.Add(feaface);
                            }
                        }
                    }
                }
            }

            facesFoundByFaces =
                   (from x in facesFoundByFaces orderby x.BoundingBox.MinPoint.Y, x.BoundingBox.MinPoint.Z select x).ToList();

            return facesFoundByFaces;
        }

        /// <summary>
        /// Compare the NH panel is plate or longitudinal bulkhead
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        public static bool IsPannelNonStrType(GeneralPanel3DBase panel)
        {
            // Delegates to IsSurfaceTypeNonStr with the panel's single FunctionType.
            return IsSurfaceTypeNonStr(panel.FunctionType);
        }

        public static bool IsPannelNonStrType(Panel panel)
        {
            // Only the first function type is checked. A panel with no function types counts as
            // structural.
            if (panel.FunctionTypes.Count > 0)
            {
                return IsSurfaceTypeNonStr(panel.FunctionTypes.First());
            }
            return false;
        }

        public static bool IsSurfaceTypeNonStr(EnumSurfaceFunctionType surfaceType)
        {
            // Only NonStructuralBulkhead counts as non-structural. Every other function type
            // returns false.
            return surfaceType == EnumSurfaceFunctionType.NonStructuralBulkhead;
        }

        public static BoundingBox GetGetBoundingBoxFromNHPlate(Plate plate)
        {
            IBoundingBox nhPlateBB = plate.GetBoundingBox();
            // All returns true when every face has no boundary co-edges, and also when plate.Faces
            // is empty. In that case the box is grown by the bounding box of each RefEdge curve.
            if (plate.Faces.All(x => x.Boundary.CoEdges.Count == 0)) //if Nh plate only has one RefFace
            {
                foreach (RefFace refFace in plate.Faces)
                {
                    foreach (var refEdge in refFace.RefEdges)
                    {
                        nhPlateBB.Update(refEdge.Curve.BoundingBox);
                    }
                }
            }
            // The as cast returns null when the plate's box object is not a BoundingBox.
            return nhPlateBB as BoundingBox;
        }

        /// <summary>
        /// Get the overlapped part of two BoundingBox, null if they do not overlap
        /// </summary>
        /// <param name="bb1"></param>
        /// <param name="bb2"></param>
        /// <returns></returns>
        public static BoundingBox GetOverLappedPartOfTwoBoundingBox(BoundingBox bb1, BoundingBox bb2)
        {
            // With zero tolerance, boxes that only touch still pass and give a box of zero
            // thickness on the touching axis. For example, X ranges 0..2 and 2..5 give X 2..2.
            if (!bb1.IsOverlappingOrTouching(bb2, 0))
            {
                return null;
            }
            Point3D p1 = new Point3D(Math.Max(bb1.MinPoint.X, bb2.MinPoint.X), Math.Max(bb1.MinPoint.Y, bb2.MinPoint.Y), Math.Max(bb1.MinPoint.Z, bb2.MinPoint.Z));
            Point3D p2 = new Point3D(Math.Min(bb1.MaxPoint.X, bb2.MaxPoint.X), Math.Min(bb1.MaxPoint.Y, bb2.MaxPoint.Y), Math.Min(bb1.MaxPoint.Z, bb2.MaxPoint.Z));
            return new BoundingBox(new List<Point3D> { p1, p2 });
        }

        /// <summary>
        /// faceGroup must not be empty. The curve is trimmed to the group's merged box and sampled
        /// at t = 0.05, 0.5 and 0.95. It overlaps the group when any sample lies on an edge shared
        /// by two or more faces of the group, or on any face plane within 0.001.
        /// </summary>
        public static bool IsCurveOverLappingFaceGroup(Curve curve, List<Face> faceGroup)
        {
            BoundingBox bb = faceGroup.First().BoundingBox;
            faceGroup.ForEach(x => bb.Update(x.BoundingBox));
            // Curves whose box does not reach the group's merged box within
            // Tolerance.SnapPlateSeam return false without being trimmed or sampled.
            if (!curve.BoundingBox.IsOverlappingOrTouching(bb, Tolerance.SnapPlateSeam)) return false;
            Curve curveTrimed = TrimCurveByBoundingBox(curve, bb);

            //Evenly generate three point to check if they are located in the faceGroup
            FeaPoint p1 = new FeaPoint(curveTrimed.GetPointAtT(0.05));
            FeaPoint p2 = new FeaPoint(curveTrimed.GetPointAtT(0.5));
            FeaPoint p3 = new FeaPoint(curveTrimed.GetPointAtT(0.95));
            var pList = new List<FeaPoint>() { p1, p2, p3 };

            //Construct the faceGroup's curve list
            //and record how many timesthey appear
            var faceGroupCurvesList = new List<FeaCurve>();
            var faceGroupCurveCountList = new List<int>();
            foreach (var face in faceGroup)
            {
                foreach (var edge in face.Edges)
                {
                    bool isFoundCurveInCurvelist = false;
                    // Each edge is wrapped as a two-point line, so matching edges and the later
                    // on-segment tests treat edges as straight between their ends.
                    var feaCurve = new FeaCurve(edge.Curve, EnumFeaCurveType.TwoPointsLine);
                    for (int i = 0; i < faceGroupCurvesList.Count; ++i)
                    {
                        // The loop does not break. An edge matching several stored entries
                        // increments each of their counts.
                        if (faceGroupCurvesList[i].IsSameCurve(feaCurve, 0.01))
                        {
                            faceGroupCurveCountList[i]++;
                            isFoundCurveInCurvelist = true;
                        }
                    }
                    if (!isFoundCurveInCurvelist)
                    {
                        faceGroupCurvesList.Add(feaCurve);
                        faceGroupCurveCountList.Add(1);
                    }
                }
            }
            //internalCurves的数量是faceGroupCurve的数量若个个位置所包含curve数量大于1的子集。
            var internalCurves = new List<FeaCurve>();
            // A count above one means the edge is shared by at least two faces of the group, a
            // seam inside it. Samples lying on such seams are accepted before the face-plane test
            // is tried.
            for (int i = 0; i < faceGroupCurveCountList.Count; ++i)
            {
                if (faceGroupCurveCountList[i] > 1)
                {
                    internalCurves.Add(faceGroupCurvesList[i]);
                }
            }

            if (pList.Any(x => internalCurves.Any(y => FeaGeometryHelper.IsPointOnStraightSegment(y, x, false))))
            {
                return true;
            }

            return pList.Any(x => faceGroup.Any(y => FeaGeometryHelper.IsPointOnPlaneFace(x, y, false, 0.001)));
        }
        #endregion

        /// <summary>
        /// Calculate the feaface for corrugate bulkhead
        /// </summary>
        /// <param name="corrBhd"></param>
        /// <param name="extrudeMinX"></param>
        /// <param name="extrudeMaxX"></param>
        /// <returns></returns>
        public static List<FeaFace> GetVerticalCorrBhdFaces(VerticallyCorrugatedLongitudinalBulkhead3D corrBhd, double extrudeMinX, double extrudeMaxX)
        {
            // Builds planar plate faces for a vertically corrugated bulkhead between extrudeMinX
            // and extrudeMaxX. The faces are named after the bulkhead's ScriptableName followed by
            // a running index.
            var feaFaces = new List<FeaFace>();

            string prefix = corrBhd.ScriptableName;

            double lowDeckVerticalPosition = corrBhd.BulkheadParameters.YPosition.ValueInMeter;
            double corrHeight = corrBhd.BulkheadParameters.VerticalCorrugation.Height.ValueInMeter;
            double corrFlangeWidth = corrBhd.BulkheadParameters.VerticalCorrugation.FlangeWidth.ValueInMeter;
            double corrWidthProj = corrBhd.BulkheadParameters.VerticalCorrugation.WidthProj.ValueInMeter;



            #region Collect movement start point information
            // The minimum trackers start very large and the maximum trackers very small. They are
            // updated only by reference curve points lying within 0.001 of those two levels.
            var firstNodeMinZ = 9.999e+100;
            var firstNodeMaxZ = -9.999e+100;
            var lastNodeMinZ = 9.999e+100;
            var lastNodeMaxZ = -9.999e+100;
            //The reference surface is created with offset of UV segment.
            var refCorrSurface = corrBhd.CorrugationPanel;
            var refCorrCurves = ((Surface)refCorrSurface.Value.SurfaceObject).CurveReferences;
            // The deck and hatch levels lie half a corrugation height below and above the Y
            // position. For example, Y = 10 and height 4 give 8 and 12.
            var deckPos = lowDeckVerticalPosition - corrHeight / 2.0;
            var hatchPos = lowDeckVerticalPosition + corrHeight / 2.0;

            // Only curve points within 0.001 of one of the two levels update that level's Z range.
            // Every other point is ignored.
            foreach (var refCorrCurve in refCorrCurves)
            {
                foreach (var curvePoint in refCorrCurve.Curve.CurvePoints)
                {
                    if (Math.Abs(curvePoint.Y - deckPos) < 0.001)
                    {
                        firstNodeMinZ = Math.Min(firstNodeMinZ, curvePoint.Z);
                        firstNodeMaxZ = Math.Max(firstNodeMaxZ, curvePoint.Z);
                    }
                    if (Math.Abs(curvePoint.Y - hatchPos) < 0.001)
                    {
                        lastNodeMinZ = Math.Min(lastNodeMinZ, curvePoint.Z);
                        lastNodeMaxZ = Math.Max(lastNodeMaxZ, curvePoint.Z);
                    }
                }
            }
            #endregion

            // A level with no matching points keeps max below min, and a level with a single
            // matching point gives max equal to min. Either case, like a non-positive flange plus
            // projected width, returns an empty list.
            if (firstNodeMaxZ <= firstNodeMinZ
                || lastNodeMaxZ <= lastNodeMinZ
                || corrFlangeWidth + corrWidthProj <= 0)
            {
                return feaFaces;
            }

            // extruded section 
            var sectionStartFaceCorners = new List<List<Point3D>>();
            var intervalFlag = 0;

            // Stepping starts one projected width before extrudeMinX. GetNextCorrBhdPoints
            // advances startingPointX and intervalFlag by reference, and each call adds one list
            // of section corners, until the start passes extrudeMaxX minus the snap tolerance.
            var startingPointX = extrudeMinX - corrWidthProj;
            while (startingPointX < extrudeMaxX - Tolerance.Snap)
            {
                var resultVertexes = NeoGeometryHelper.GetNextCorrBhdPoints(lowDeckVerticalPosition, corrHeight, corrFlangeWidth, corrWidthProj,
                                                             firstNodeMinZ, lastNodeMinZ, firstNodeMaxZ, lastNodeMaxZ,
                                                             ref startingPointX, ref intervalFlag);

                sectionStartFaceCorners.Add(resultVertexes);
            }

            //Build the surface
            var faceCount = 0;
            // Each pair of consecutive corner lists forms a four-edge quad from their corners 0
            // and 1. N lists give N-1 faces, and a single list gives none.
            for (int i = 0; i < sectionStartFaceCorners.Count - 1; i++)
            {
                var pPair1 = sectionStartFaceCorners[i];
                var pPair2 = sectionStartFaceCorners[i + 1];

                var edges = new List<FeaEdge>()
                    {
                        new FeaEdge(new FeaPoint(pPair1[0]), new FeaPoint(pPair1[1]), EnumFeaCurveType.TwoPointsLine),
                        new FeaEdge(new FeaPoint(pPair1[1]), new FeaPoint(pPair2[1]), EnumFeaCurveType.TwoPointsLine),
                        new FeaEdge(new FeaPoint(pPair2[0]), new FeaPoint(pPair2[1]), EnumFeaCurveType.TwoPointsLine),
                        new FeaEdge(new FeaPoint(pPair2[0]), new FeaPoint(pPair1[0]), EnumFeaCurveType.TwoPointsLine),
                    };

                var feaExtrudeFace = new FeaFace(prefix + "_" + faceCount.ToString(), edges, new List<RefFace>(), EnumFeaFaceType.PlanePlate, false, true, true);

                // The normal comes from corners pPair1[0], pPair1[1] and pPair2[0], so the corner
                // order sets its sign.
                Plane plane = new Plane(pPair1[0], pPair1[1], pPair2[0]);
                feaExtrudeFace.SetPlaneNormal(plane.Normal);
                // Only faces reaching beyond extrudeMaxX by more than Tolerance.Snap are trimmed,
                // and the trim applies both X limits.
                if (feaExtrudeFace.BoundingBox.MaxPoint.X > extrudeMaxX + Tolerance.Snap)
                {
                    feaExtrudeFace.TrimFaceByXLimits(extrudeMinX, extrudeMaxX);
                }
                feaFaces.Add(feaExtrudeFace);
                faceCount++;
            }

            return feaFaces;
        }


        /// <summary>
        /// Trims are applied to the result of CreateCopy, not to OriCurve. Each side of each axis
        /// is cut only when the curve extends past the box there, working through X, then Y, then
        /// Z. Each check reads the curve's box after the earlier trims. For example, a curve
        /// spanning X -1..5 against a box of X 0..3 is cut at X = 0, keeping the part above, and at
        /// X = 3, keeping the part below.
        /// </summary>
        public static Curve TrimCurveByBoundingBox(Curve OriCurve, BoundingBox bb)
        {
            Curve trimedCurve = OriCurve.CreateCopy();
            if (trimedCurve.BoundingBox.MinPoint.X < bb.MinPoint.X)
            {
                trimedCurve.Trim(EnumIntersectPlane.X, bb.MinPoint.X, GeometryRestrictions.GreaterThan, false);
            }
            if (trimedCurve.BoundingBox.MaxPoint.X > bb.MaxPoint.X)
            {
                trimedCurve.Trim(EnumIntersectPlane.X, bb.MaxPoint.X, GeometryRestrictions.LessThan, false);
            }
            if (trimedCurve.BoundingBox.MinPoint.Y < bb.MinPoint.Y)
            {
                trimedCurve.Trim(EnumIntersectPlane.Y, bb.MinPoint.Y, GeometryRestrictions.GreaterThan, false);
            }
            if (trimedCurve.BoundingBox.MaxPoint.Y > bb.MaxPoint.Y)
            {
                trimedCurve.Trim(EnumIntersectPlane.Y, bb.MaxPoint.Y, GeometryRestrictions.LessThan, false);
            }
            if (trimedCurve.BoundingBox.MinPoint.Z < bb.MinPoint.Z)
            {
                trimedCurve.Trim(EnumIntersectPlane.Z, bb.MinPoint.Z, GeometryRestrictions.GreaterThan, false);
            }
            if (trimedCurve.BoundingBox.MaxPoint.Z > bb.MaxPoint.Z)
            {
                trimedCurve.Trim(EnumIntersectPlane.Z, bb.MaxPoint.Z, GeometryRestrictions.LessThan, false);
            }
            return trimedCurve;
        }


        /// <summary>
        /// Get ShipModel
        /// </summary>
        /// <returns></returns>
        public static ShipData.Plugin.Model.ShipData GetShipModel()
        {
            // The workspace service is resolved on every call. The method returns the first
            // ShipData child of the current workspace, or null if there is none.
            return ((CompositeConcept)(ServiceContainer.Current.Resolve<IWorkspaceService>()
                .CurrentWorkspace as PluginWorkspace)).Children
                .OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
        }

        /// <summary>
        /// Determine if the rule is for bullker carrier
        /// </summary>
        /// <returns></returns>
        public static bool IsBulkCarrier()
        {
            var shipbase = GetShipModel();
            if (shipbase == null)
            {
                // Without ship data, the ship counts as a bulk carrier. The other ship-type
                // queries return false in that case.
                return true;
            }

            // BulkCarrier is cast to uint, so any nonzero value counts as a bulk carrier.
            return (uint)shipbase.ApplicableRules.BulkCarrier > 0;
        }

        /// <summary>
        /// Determine if the rule is for Dry cargo
        /// </summary>
        /// <returns></returns>
        public static bool IsDryCargo()
        {
            // The ship model is fetched again on each call. Without ship data the result is false.
            var shipbase = GetShipModel();
            if (shipbase == null)
            {
                return false;
            }

            return shipbase.ApplicableRules.IsDryCargo;
        }

        /// <summary>
        /// Determine if the ship is container vessel
        /// </summary>
        /// <returns></returns>
        public static bool IsContainerVessel()
        {
            // The ship model is fetched again on each call. Without ship data the result is false.
            var shipdata = GetShipModel();
            if (shipdata == null)
            {
                return false;
            }

            return shipdata.ApplicableRules.IsContainerCarrier;
        }

        /// <summary>
        /// Determine if the Ship has long center cargo holder, will mainly affect the hull condition 
        /// </summary>
        /// <returns></returns>
        public static bool IsLongCenterCargoHold()
        {
            // The ship model is fetched again on each call. Without ship data the result is false.
            var shipdata = GetShipModel();
            if (shipdata == null)
            {
                return false;
            }

            return shipdata.ApplicableRules.IsLongCentreCargoHold;
        }
    }
}
