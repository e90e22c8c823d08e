/*
 * Builds curves from point lists and projects a curve's 3D segments into 2D panel segments made of
 * cubic Bezier pieces. The factory methods wrap each input point in a new CurvePoint, add it with
 * DoSortCurvePoints off, and then call CreateCurveSegments. Reading Panels creates one
 * PanelIntersection on first use and rebuilds its segments on every read, through the Projection's
 * WorldToLocal matrix and CreateCurve2D. Each projected 2D point is cached in its CurvePoint's
 * Point2D, so a CurvePoint shared by two segments gives both the same Point2D instance. The Bezier
 * builders read those cached points, so points must be transformed before Bezier pieces are built.
 * Other helpers project a T range, measure how far a new point bends the curve, and use root
 * finding to slide a point toward another curve's projection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A Curve is analytically defined by a spline. Segments refer to this single spline. A CurvePoint is both a 3D and 2D point and therefore one CurvePoint instance can be shared between segments.
    /// </summary>
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        /// <summary>
        /// Scans IntersectionReferences first and then CurvePoints. A point is taken when its own
        /// Curve, or any of its IntersectionCurves, matches the given name either by Name or
        /// through SeamNames. A point is added once for each match, so it can appear several times
        /// in the result, for example when it is found in both lists or matches more than one
        /// curve.
        /// </summary>
        private List<CurvePoint> FindAllPointsAtIntersectingCurve(string seamOrCurveName)
        {
            var downstreamPointsAtCurve = new List<CurvePoint>();
            var allCurvePoints = new List<CurvePoint>();
            allCurvePoints.AddRange(IntersectionReferences);
            allCurvePoints.AddRange(CurvePoints);
            foreach (var cp in allCurvePoints)
            {
                if (cp.Curve != null)
                {
                    if (cp.Curve.Name == seamOrCurveName || cp.Curve.SeamNames.Contains(seamOrCurveName))
                        downstreamPointsAtCurve.Add(cp);
                }
                foreach (var icurve in cp.IntersectionCurves)
                {
                    if (icurve.Name == seamOrCurveName || icurve.SeamNames.Contains(seamOrCurveName))
                        downstreamPointsAtCurve.Add(cp);
                }
            }
            return downstreamPointsAtCurve;
        }

        /// <summary>
        /// Builds a straight-segment curve: each input is wrapped in a new CurvePoint with Free in
        /// and out angle codes and its directions reset, then the segments are built in input
        /// order.
        /// </summary>
        public static Curve CreateCurveStraightSegments(IEnumerable<CurvePoint> points)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ
            };
            foreach (var p in points)
            {
                var cp = new CurvePoint(p)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                cp.ResetDirectionInOut();
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }

        /// <summary>
        /// Does the same as the CurvePoint overload, but starts from bare 3D positions.
        /// </summary>
        public static Curve CreateCurveStraightSegments(IEnumerable<Point3D> points)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ
            };
            foreach (var p in points)
            {
                var cp = new CurvePoint(p)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                cp.ResetDirectionInOut();
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }

        /// <summary>
        /// Unlike the straight variants, leaves the angle codes at the CurvePoint defaults and only
        /// resets the directions before the points are added.
        /// </summary>
        public static Curve CreateCurveCurvedSegments(IEnumerable<CurvePoint> points)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ
            };
            foreach (var p in points)
            {
                var cp = new CurvePoint(p);
                cp.ResetDirectionInOut();
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }

        public static Curve CreateCurveCurvedSegments(IEnumerable<Point3D> points)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ
            };
            foreach (var p in points)
            {
                var cp = new CurvePoint(p);
                cp.ResetDirectionInOut();
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }

        /// <summary>
        /// Panel positions are defined by CurvePoints? Maybe there are none, in that case the panels are not available.
        /// </summary>
        public IList<IPanelIntersection> Panels
        {
            // On the first read this creates a single panel named after the curve. Later reads
            // cast the first stored entry to PanelIntersection, which throws if some other
            // IPanelIntersection was stored there. Every read clears and rebuilds that panel's
            // segments, so Segment2D objects taken from an earlier read are no longer in the list.
            get
            {
                PanelIntersection panel;
                if (_panels.Count == 0)
                {
                    panel = new PanelIntersection
                    {
                        Name = Name
                    };
                    _panels.Add(panel);
                }
                else panel = (PanelIntersection)_panels[0];
                UpdatePanelIntersection(panel);
                return _panels;
            }
        }

        public IProjection2D Projection
        {
            // The projection is built once. Its plane and origin are set only when
            // ProjectionPoints is non-empty, using the first projection point; otherwise it keeps
            // Projection2D's defaults.
            get
            {
                if (_projection == null)
                {
                    _projection = new Projection2D();
                    if (ProjectionPoints.Count > 0)
                        _projection.SetProjection(ProjectionPlane, ProjectionPoints[0].Point3D);
                }
                return _projection;
            }
            // A value that is not a Projection2D leaves the field null, so the next read builds a
            // fresh default projection.
            set => _projection = value as Projection2D;
        }

        /// <summary>
        /// Segments in Panel3D are not yet matched with this intersection.
        /// </summary>
        /// <param name="panel"></param>
        private void UpdatePanelIntersection(PanelIntersection panel)
        {
            // Clearing first keeps segments from piling up, because Panels calls this on every
            // read.
            panel.Segments.Clear();
            var tm = ((Projection2D)Projection).WorldToLocal;

            CreateCurve2D(panel, tm);
        }

        /// <summary>
        /// All segments from panel3D.GetSegments() are transformed into panel2D with segments Segment2D.
        /// Both panels are linked.
        /// Segments are continuous, for example CurvePoints[1] in the first subsegment is equal to CurvePoints[0] in the second sub-segment.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="pm"></param>
        public void CreateCurve2D(IPanelIntersection panel, Matrix3DS pm)
        {
            // Holds the previous 2D segment so that its end node can become the next segment's
            // start node.
            Segment2D segm = null;
            foreach (var subSeg in Segments)
            {
                // translate CurvePoints of Segment3D to CurvePoints in Segment 2D.
                var newSegm = new Segment2D();
                panel.Segments.Add(newSegm);
                // Fills newSegm with the projected CurvePoints from the subsegment's start index
                // to its end index, inclusive. Both endpoints must be in CurvePoints, or the index
                // lookup fails.
                TransformCurvePoints(this, subSeg, pm, newSegm);

                // define nodes
                INode2D newNode;
                // The first segment gets a fresh start node. Each later segment reuses the
                // previous end node, and that shared node lists both segments, which links the
                // chain; for three segments there are four nodes.
                if (segm != null)
                    newNode = segm.EndNode;
                else
                    newNode = new Node2D((Point2D)newSegm.CurvePoints[0]);
                newSegm.StartNode = newNode;
                newSegm.StartNode.Point.EditableMode = EditModeEnum.Free;
                newNode.Segments.Add(newSegm);
                if (segm != null)
                    newNode.Segments.Add(segm);

                // A new end node is made every time; the next iteration takes it over as its start
                // node.
                var endNode = new Node2D((Point2D)newSegm.CurvePoints[newSegm.CurvePoints.Count - 1]);
                newSegm.EndNode = endNode;
                newSegm.EndNode.Point.EditableMode = EditModeEnum.Free;
                endNode.Segments.Add(newSegm);

                // Straight subsegments, or those with fewer than two projected points, keep only
                // their point list and get no Bezier pieces.
                if (newSegm.CurvePoints.Count < 2 || subSeg.IsSegmentStraight())
                {
                    segm = newSegm;
                    continue;
                }
                var nBezierSeg = newSegm.CurvePoints.Count - 1;
                CreateBezierCurves(pm, this, subSeg, newSegm, nBezierSeg);
                segm = newSegm;
            }
        }

        /// <summary>
        /// if nStart = nEnd then p0 =  point on first curveSegment, p0 = point on second curveSegment
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="edgeStart"></param>
        /// <param name="edgeEnd"></param>
        /// <param name="iSegV1">segment index of start point</param>
        /// <param name="tV1">T value on segment at start point.</param>
        /// <param name="iSegV2">segment index of end point</param>
        /// <param name="tV2">T value on segment at end point.</param>
        /// <param name="pm">transform matrix.</param>
        /// <param name="segmentList">List to fill inn with new segments</param>
        /// <param name="addToPanelIntersection">add parent ranges between point0</param>
        /// <param name="useCurvePointsIfMany">if many curve point, create bezier based on the points.</param>
        public void CreateCurve2DFromTo(IPanelIntersection panel, CurvePoint edgeStart, CurvePoint edgeEnd, int iSegV1, double tV1, int iSegV2, double tV2, Matrix3DS pm,
            List<ISegment2D> segmentList, bool addToPanelIntersection = true, bool useCurvePointsIfMany = false)
        {
            // If both ends are in one segment, the range is projected in one piece. Otherwise it
            // is split: the first segment runs from tV1 to its TLength, any segments between run
            // over their full T range, and the last runs from 0 to tV2. For example, iSegV1 = 1
            // and iSegV2 = 3 gives [tV1, TLength] on segment 1, all of segment 2, and [0, tV2] on
            // segment 3.
            if (iSegV1 == iSegV2)
            {
                var cSegg = Segments[iSegV1];
                CreateCurve2DFromToSegment(panel, edgeStart, edgeEnd, tV1, tV2, pm, cSegg, segmentList, addToPanelIntersection,
                    useCurvePointsIfMany);
            }
            else
            {
                var seg1 = Segments[iSegV1];
                CreateCurve2DFromToSegment(panel, edgeStart, seg1.EndPoint, tV1, seg1.TLength, pm, seg1, segmentList, addToPanelIntersection,
                    useCurvePointsIfMany);
                for (int i = iSegV1 + 1; i < iSegV2; ++i)
                {
                    var seg = Segments[i];
                    CreateCurve2DFromToSegment(panel, seg.StartPoint, seg.EndPoint, 0, seg.TLength, pm, seg, segmentList, addToPanelIntersection,
                        useCurvePointsIfMany);
                }

                var seg2 = Segments[iSegV2];
                CreateCurve2DFromToSegment(panel, seg2.StartPoint, edgeEnd, 0, tV2, pm, seg2, segmentList, addToPanelIntersection,
                    useCurvePointsIfMany);
            }
        }

        private static void CreateCurve2DFromToSegment(IPanelIntersection panel, CurvePoint startPoint, CurvePoint endPoint, double tStart, double tEnd, Matrix3DS pm,
            CurveSegment curveSegment, List<ISegment2D> segmentList, bool addToPanelIntersection, bool useCurvePointsIfMany)
        {
            // A T span shorter than Tolerance.Intersect adds nothing, so segmentList can get fewer
            // entries than the number of segments covered.
            if (Math.Abs(tEnd - tStart) < Tolerance.Intersect)
                return;

            var cPointList = new List<CurvePoint>();
            var tValueList = new List<double>();
            // A curved segment is sampled into several points, each with its T value. A straight
            // one uses only its two ends.
            if (!curveSegment.IsSegmentStraight())
            {
                var tupleList = GetPointsForBezierSegments(curveSegment, tStart, tEnd, startPoint, endPoint, useCurvePointsIfMany);
                cPointList.AddRange(tupleList.Select(p => p.Item2));
                tValueList.AddRange(tupleList.Select(p => p.Item1));
            }
            else
            {
                cPointList.Add(startPoint);
                tValueList.Add(tStart);
                cPointList.Add(endPoint);
                tValueList.Add(tEnd);
            }

            var segment = new Segment2D();
            // The new segment always goes into segmentList, but goes into the panel only when
            // addToPanelIntersection is set.
            if (addToPanelIntersection)
                panel.Segments.Add(segment);
            segmentList.Add(segment);
            // This loop sets Point2D on every point, and CreateBezierCurvesFromTo below depends on
            // that.
            foreach (var cPoint in cPointList) TransformCurvePoint(pm, segment, cPoint);

            // Create Bezier Curve is number of points is 3 or more
            if (cPointList.Count > 2)
                CreateBezierCurvesFromTo(pm, curveSegment, segment, cPointList, tValueList);
        }

        private static List<Tuple<double, CurvePoint>> GetPointsForBezierSegments(CurveSegment curveSegment, double tStart, double tEnd, CurvePoint startPoint, CurvePoint endPoint, bool useCurvePointsIfMany)
        {
            List<Point3D> p3DList;
            List<Tuple<double, CurvePoint>> tupleList;
            double deltaT;
            double curT;
            // Takes the existing curve points in the range and thins them with
            // PickEachNObjectInList(2). They are used only when more than six remain; otherwise
            // the segment is sampled from the spline instead.
            if (useCurvePointsIfMany) // use existing curve points if many
            {
                var tupleListA = curveSegment.GetCurvePointsOnSegment(tStart, tEnd, true, true);
                tupleListA = tupleListA.PickEachNObjectInList(2);
                if (tupleListA.Count > 6)
                    return tupleListA.Select(tup => new Tuple<double, CurvePoint>(tup.Item1, tup.Item2)).ToList();
            }
            p3DList = curveSegment.GetPointList3D(tStart, tEnd, 6, true);
            tupleList = new List<Tuple<double, CurvePoint>>();
            // Assumes the samples are evenly spaced in T. For example, tStart 0, tEnd 1 and six
            // samples give deltaT 0.2, so the interior T values are 0.2, 0.4, 0.6 and 0.8.
            deltaT = (tEnd - tStart) / (p3DList.Count - 1);
            curT = tStart + deltaT;
            // The first and last samples are skipped; the given endpoints take their place below.
            // Each interior sample gets the spline normal at its T on both its in and out sides.
            for (int i = 1; i < p3DList.Count - 1; ++i)
            {
                var curvePoint = new CurvePoint(p3DList[i]);
                var a = curveSegment.Spline3D.GetN(curT);
                curvePoint.SurfaceNormalIn = a;
                curvePoint.SurfaceNormalOut = a;
                tupleList.Add(new Tuple<double, CurvePoint>(curT, curvePoint));
                curT += deltaT;
            }

            // Throws if the sampling gave no interior points. An endpoint is added only if it lies
            // farther than the snap distance from the nearest sample; otherwise that sample stands
            // in for it.
            if (startPoint.DistanceToSquared(tupleList[0].Item2) > Tolerance.SnapSquared)
                tupleList.Insert(0, new Tuple<double, CurvePoint>(tStart, startPoint));
            if (endPoint.DistanceToSquared(tupleList[tupleList.Count - 1].Item2) > Tolerance.SnapSquared)
                tupleList.Add(new Tuple<double, CurvePoint>(tEnd, endPoint));
            return tupleList;
        }

        /// <summary>
        /// Curve Points are transformed into segment 2D.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="curveSegment"></param>
        /// <param name="pm"></param>
        /// <param name="segment"></param>
        public static void TransformCurvePoints(Curve curve, CurveSegment curveSegment, Matrix3DS pm, ISegment2D segment)
        {
            // Both indices come from IndexOf, so the segment's endpoints must be in
            // curve.CurvePoints, with the start before the end. Otherwise the loop reads an
            // invalid index.
            var iStart = curve.CurvePoints.IndexOf(curveSegment.StartPoint);
            var iEnd = curve.CurvePoints.IndexOf(curveSegment.EndPoint);
            TransformCurvePointsFromTo(curve, pm, segment, iStart, iEnd);
        }

        /// <summary>
        /// Transform of interval CurvePoints[nStart-nEnd] is used to create 2D Curve for
        /// a = 2DProjection(Betaplane, IntersectingCurve[i]) between position a[nStart] and a[nEnd].
        /// The curve must be either a single segment or continuous curve.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="pm"></param>
        /// <param name="segment"></param>
        /// <param name="iStart">Start index of curvepoint.</param>
        /// <param name="iEnd">End index of curvepoint</param>
        public static void TransformCurvePointsFromTo(Curve curve, Matrix3DS pm, ISegment2D segment, int iStart, int iEnd)
        {
            // The range includes both iStart and iEnd, so neighbouring segments each add their
            // shared endpoint.
            for (var n = iStart; n <= iEnd; n++)
            {
                var cp = curve.CurvePoints[n];
                TransformCurvePoint(pm, segment, cp);
            }
        }

        private static void TransformCurvePoint(Matrix3DS pm, ISegment2D segment, CurvePoint curvePoint)
        {
            // The first projection is stored on the CurvePoint, and later calls reuse it. A shared
            // point therefore adds the same Point2D instance to each segment, and a later matrix
            // does not re-project points that are already cached.
            if (curvePoint.Point2D == null)
            {
                var p2 = TransformCurvePoint(pm, curvePoint);
                curvePoint.Point2D = p2;
                segment.CurvePoints.Add(p2);
            }
            else segment.CurvePoints.Add(curvePoint.Point2D);
        }

        /// <summary>
        /// return iff Point2D is already created in CurvePoint.
        /// </summary>
        /// <param name="pm"></param>
        /// <param name="curvePoint"></param>
        /// <returns></returns>
        private static Point2D TransformCurvePoint(Matrix3DS pm, CurvePoint curvePoint)
        {
            if (curvePoint.Point2D != null)
                return curvePoint.Point2D as Point2D;
            // The averaged surface normal is carried into the 2D point as Nx and Ny.
            var n3DP = curvePoint.GetSurfaceNormalAveraged();
            return TransformPoint3D(pm, curvePoint.Point3D, n3DP);
        }

        private static Point2D TransformPoint3D(Matrix3DS pm, Point3D p3DP, Vector3D n3DP)
        {
            // Only the X and Y of the transformed point are kept; Z is dropped.
            var p2DP = pm.Transform(p3DP);
            var curvePoint2D2 = new Point2D { X = p2DP.X, Y = p2DP.Y };
            var n2DP = pm.Transform(n3DP);
            curvePoint2D2.Nx = n2DP.X;
            curvePoint2D2.Ny = n2DP.Y;
            return curvePoint2D2;
        }

        private static Point2D TransformPoint3D(Matrix3DS pm, Point3D p3DP)
        {
            var p2DP = pm.Transform(p3DP);
            return new Point2D { X = p2DP.X, Y = p2DP.Y };
        }

        /// <summary>
        /// Create pre-Bezier curves on 2D plane between. The number of new bezier curves is nBezierSect = int CurveSegment.nBezierSect.
        /// Note that all the points in the segments are CurvePoints and already created in curve.CurvePoints.
        /// </summary>
        /// <param name="pm">Transform matrix 3Dto2D</param>
        /// <param name="curve">Link to the 3D curve.</param>
        /// <param name="curveSegment">Segment at curve at 3D</param>
        /// <param name="segment">Segment at 2D</param>
        /// <param name="nBezierSeg"></param>
        public static void CreateBezierCurves(Matrix3DS pm, Curve curve, CurveSegment curveSegment, ISegment2D segment, int nBezierSeg)
        {
            var iStart = curve.CurvePoints.IndexOf(curveSegment.StartPoint);
            var iEnd = curve.CurvePoints.IndexOf(curveSegment.EndPoint);
            // Throws when either endpoint of the segment cannot be found in the curve's point
            // list.
            if (iStart < 0 || iStart > curve.CurvePoints.Count - 1 || iEnd < 0 || iEnd > curve.CurvePoints.Count - 1)
                throw new Exception("Error in CreateBezierCurves: CurvePoint not on Curve");
            CreateBezierCurvesFromSegment(pm, curve, curveSegment, segment, iStart, iEnd);
        }

        /// <summary>
        /// Create Bezier curves from the 3D interval of points given for curveSegment.
        /// </summary>
        /// <param name="pm"></param>
        /// <param name="curve"></param>
        /// <param name="curveSegment"></param>
        /// <param name="segment"></param>
        /// <param name="iStart"></param>
        /// <param name="iEnd"></param>
        public static void CreateBezierCurvesFromSegment(Matrix3DS pm, Curve curve, CurveSegment curveSegment, ISegment2D segment, int iStart, int iEnd)
        {
            // Spans of up to five points get one Bezier piece per point interval. Longer spans
            // step by span/5, using integer division. For example, iStart 0 and iEnd 12 gives a
            // step of 2 and six pieces. iEnd 13 also gives a step of 2, but the last piece is
            // clipped to run from 12 to 13.
            var nBezier = 1;
            if (iEnd - iStart > 5)
                nBezier = (iEnd - iStart) / 5;
            for (var n = iStart; n < iEnd; n += nBezier)
            {
                var nEnd = n + nBezier;
                if (nEnd > iEnd) nEnd = iEnd;

                var p1 = curve.CurvePoints[n];
                // GetT takes the point's index relative to iStart, not its index in the whole
                // curve.
                var tP1 = curveSegment.Spline3D.GetT(n - iStart);

                var p3 = curve.CurvePoints[nEnd];
                var tDistance = curveSegment.Spline3D.GetT(nEnd - iStart) - tP1;
                // The two inner control points are spline positions at one third and two thirds of
                // the piece's T interval, projected together with their spline normals.
                var t1 = tP1 + tDistance / 3;
                var t2 = tP1 + tDistance * 2 / 3;

                // Intermediate point number 1
                var p2 = (Point2D)p1.Point2D;
                var p2Dp = curveSegment.Spline3D.GetPoint3D(t1);
                var n3D = new Vector3D(curveSegment.Spline3D.GetNX(t1), curveSegment.Spline3D.GetNY(t1), curveSegment.Spline3D.GetNZ(t1));
                var p2Dn = TransformPoint3D(pm, p2Dp, n3D);

                // Intermediate point number 2
                var p3Dp = curveSegment.Spline3D.GetPoint3D(t2);
                var n3D2 = new Vector3D(curveSegment.Spline3D.GetNX(t2), curveSegment.Spline3D.GetNY(t2), curveSegment.Spline3D.GetNZ(t2));
                var p3Dn = TransformPoint3D(pm, p3Dp, n3D2);

                // end point
                var p4 = (Point2D)p3.Point2D;

                var segDraw = new BezierSegment(p2, p2Dn, p3Dn, p4);
                segment.BezierSegments.Add(segDraw);
            }
        }

        public static BezierSegment CreateBezierCurvesFromTo(Matrix3DS pm, Curve curve, CurvePoint cp1, CurvePoint cp2)
        {
            // Returns null when there is no curve, or when GetTParameterLength finds no positive T
            // length between the two points.
            if (curve == null)
                return null;
            var tLength = curve.GetTParameterLength(cp1, cp2, out var startIndex, out var endIndex, out var tStart, out var tEnd,
                out var edgeStartPoint, out var edgeEndPoint);
            if (tLength <= 0)
                return null;

            var p1 = TransformCurvePoint(pm, edgeStartPoint);

            // Intermediate point number 1
            var pt1 = curve.PointAtT(startIndex, endIndex, tStart, 0.33333333, tLength);
            var p2 = TransformPoint3D(pm, pt1);

            // Intermediate point number 2
            var pt2 = curve.PointAtT(startIndex, endIndex, tStart, 0.66666666, tLength);
            var p3 = TransformPoint3D(pm, pt2);

            // The end points reuse any Point2D already cached on the edge points, or are projected
            // without being cached.
            var p4 = TransformCurvePoint(pm, edgeEndPoint);
            return new BezierSegment(p1, p2, p3, p4);
        }

        /// <summary>
        /// Builds one Bezier piece for each neighbouring pair of points, so n points give n - 1
        /// pieces. Each piece's inner controls are spline points at one third and two thirds of the
        /// pair's T gap; for example, T values 0.2 and 0.5 give 0.3 and 0.4. The anchors read
        /// Point2D, which the caller must have set first.
        /// </summary>
        private static void CreateBezierCurvesFromTo(Matrix3DS pm, CurveSegment curveSegment, ISegment2D segment, List<CurvePoint> curvePoints, List<double> tValues)
        {
            // create bezier curves
            for (int i = 0; i < curvePoints.Count - 1; i++)
            {
                var p1 = curvePoints[i];
                var t1 = tValues[i];
                var p2 = curvePoints[i + 1];
                var deltaT = tValues[i + 1] - t1;
                var t2 = t1 + deltaT / 3;
                var t3 = t1 + deltaT * 2 / 3;

                // Intermediate 2D point number 1
                var a = (Point2D)p1.Point2D;
                var pt2 = curveSegment.Spline3D.GetPoint3D(t2);
                var n3D = new Vector3D(curveSegment.Spline3D.GetNX(t2), curveSegment.Spline3D.GetNY(t2), curveSegment.Spline3D.GetNZ(t2));
                var b = TransformPoint3D(pm, pt2, n3D);

                // Intermediate point number 2
                var pt3 = curveSegment.Spline3D.GetPoint3D(t3);
                var n3D2 = new Vector3D(curveSegment.Spline3D.GetNX(t3), curveSegment.Spline3D.GetNY(t3), curveSegment.Spline3D.GetNZ(t3));
                var c = TransformPoint3D(pm, pt3, n3D2);

                // end 2D point
                var d = (Point2D)p2.Point2D;
                var segDraw = new BezierSegment(a, b, c, d);
                segment.BezierSegments.Add(segDraw);
            }
        }

        [System.Text.Json.Serialization.JsonIgnore]
        public IIntersection2D Intersection
        {
            // The curve is its own intersection; assigning one throws.
            get => this;
            set => throw new NotSupportedException();
        }

        [System.Text.Json.Serialization.JsonIgnore]
        public IList<GALDALOR.Commons.Plugin.Interfaces.Intersection2D.ICompartment2D> Compartments =>
            throw new NotSupportedException();

        [SuppressMessage("ReSharper", "UseCollectionExpression")]
        public static Curve CreateCurveStraightSegments(string name, List<PointObject> points)
        {
            var curve = new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false,
                Name = name
            };
            foreach (var p in points)
            {
                var cp = new CurvePoint(p.Point3D)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                cp.AddRangeIntersectionCurves(p.IntersectionCurves);
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }

        [SuppressMessage("ReSharper", "SuggestBaseTypeForParameterInConstructor")]
        public static Curve CreateCurveStraightSegments(string name, List<CurvePoint> points)
        {
            // Each CurvePoint is passed on as a PointObject, so its Point3D and IntersectionCurves
            // feed the overload above.
            var list = points.Cast<PointObject>().ToList();
            return CreateCurveStraightSegments(name, list);
        }

        [SuppressMessage("ReSharper", "UseCollectionExpression")]
        public static void CreateCurveStraightSegments(Curve curve, List<PointObject> points)
        {
            // Works on a curve passed in, not a new one. It does not set the name and does not
            // copy IntersectionCurves.
            curve.DoSortCurvePoints = false;
            curve.ProjectionPlane = EnumProjection.XYZ;
            curve.CurvePlane = EnumProjection.XYZ;
            foreach (var p in points)
            {
                var cp = new CurvePoint(p.Point3D)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                curve.AddCurvePoint(cp);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
        }
        
        public static void CreateCurveStraightSegments(Curve curve, List<CurvePoint> points)
        {
            var list = points.Cast<PointObject>().ToList();
            CreateCurveStraightSegments(curve, list);
        }

        public static Curve CreateIntersectionCurve()
        {
            // Returns an empty curve with sorting off, ready for points to be added with
            // AddCurvePoint.
            return new Curve()
            {
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false
            };
        }

        public double DeviationToNewPoint(CurvePoint newPoint)
        {
            // Measures the angle between the vector from the best neighbouring point to the new
            // point and the vector from the new point to the next point. A small angle means the
            // new point lies nearly in line with them.
            var bestI = FindBestIndexOfNewPoint(newPoint.Point3D, false);
            // A negative index means no insertion position was found, and the deviation is
            // reported as 0.
            if (bestI < 0)
                return 0;
            var bestI1 = bestI + 1;
            // On a closed curve, a best index at either end wraps around to use index 1 as the
            // following point.
            if (IsClosedCurve() && (bestI == 0 || bestI == CurvePoints.Count - 1))
                bestI1 = 1;
            else if (bestI == CurvePoints.Count - 1) // error
                return 1000;
            var v = CurvePoints[bestI1].Point3D - newPoint.Point3D;
            var v2 = newPoint.Point3D - CurvePoints[bestI].Point3D;
            return Vector3D.AngleBetween(v, v2);
        }

        /// <summary>
        ///  Find a new point from project point at this curve and the nearest position
        ///  on projectionCurve. This process may fail, and then null is return.
        ///  Otherwise try to iterate with function PointOnCurveDistanceToOtherCurveProjection.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="projectionCurve"></param>
        /// <param name="maxDeltaT"></param>
        /// <returns></returns>
        public Point3D? AdjustPointAlongCurveIntoOtherCurveProjection(Point3D startPoint, Curve projectionCurve, double maxDeltaT)
        {
            // A point already within Snap1D of the other curve's location plane is returned
            // unchanged.
            if (projectionCurve.IsPointInLocationPlane(startPoint, Tolerance.Snap1D))
                return startPoint;

            // Finds the start point's T position on this curve; the check below relies on a
            // negative result meaning the point is not on the curve.
            var t = GetTParameterLength(new CurvePoint(startPoint));
            if (t < 0)  // GetTParameterLength return value < 0 if point not on curve.
                return null;
            var l = GetTParameterLength();
            if (l < Tolerance.Default)
                return null;
            // The search window is t ± maxDeltaT, clamped to [0, l].
            var tStart = t - maxDeltaT;
            if (tStart < 0)
                tStart = 0;
            var tEnd = t + maxDeltaT;
            if (tEnd > l)
                tEnd = l;
            // FindRoots works on T scaled to [0, 1]. For example, l = 10, t = 3 and maxDeltaT = 5
            // gives the window [0, 8], which scales to [0, 0.8].
            var tStartScaled = tStart / l;
            var tEndScaled = tEnd / l;
            IntersectHelper.FindRoots(x => PointOnCurveDistanceToOtherCurveProjection(projectionCurve, x), tStartScaled, tEndScaled, Tolerance.Default,
                out var roots,
                20);
            Point3D? p = null;
            // Only the first root is used, and GetPointAtT takes it as a scaled T. With no root
            // found, the method returns null.
            if (roots.Count > 0)
                p = GetPointAtT(roots[0]);
            return p;
        }
    }
}
