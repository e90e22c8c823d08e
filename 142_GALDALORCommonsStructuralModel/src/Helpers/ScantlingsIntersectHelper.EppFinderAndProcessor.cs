using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;


namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public partial class ScantlingsIntersectHelper
    {
        #region EppFinder Code
        /// <summary>
        /// Finds the curve segment info whose point index range covers the entry, first one that
        /// contains the entry, then one the entry contains; null when neither matches.
        /// </summary>
        private static CurveSegmentSurfaceInfo GetSegmentInfo(Dictionary<CurveSegment, CurveSegmentSurfaceInfo> funcTypeDictionary,
            Curve curve, FaceIntersectEntry entry)
        {
            // Index stays -1 if no curve point lies within snap distance of the entry start, which
            // lets any segment starting at 0 or above pass the second search.
            int startIndex = -1;

            for (int pIndex = 0; pIndex < curve.CurvePoints.Count; pIndex++)
            {
                var kp = curve.CurvePoints[pIndex].Point3D;
                if (kp.DistanceTo(entry.StartPoint.Point.Point3D) < Tolerance.Snap)
                {
                    startIndex = pIndex;
                    break;
                }
            }

            int endIndex = -1;
            for (int pIndex = 0; pIndex < curve.CurvePoints.Count; pIndex++)
            {
                var kp = curve.CurvePoints[pIndex].Point3D;
                if (kp.DistanceTo(entry.EndPoint.Point.Point3D) < Tolerance.Snap)
                {
                    endIndex = pIndex;
                    break;
                }
            }

            CurveSegmentSurfaceInfo segmentInfo = null;
            foreach (var varSegment in funcTypeDictionary)
            {
                var segment = varSegment.Key;
                if ((segment != null) && (segment.StartIndex <= startIndex) && (segment.EndIndex >= endIndex))
                {
                    segmentInfo = varSegment.Value;
                    break;
                }
            }
            if (segmentInfo == null)
            {
                foreach (var varSegment in funcTypeDictionary)
                {
                    var segment = varSegment.Key;
                    if ((segment != null) && (segment.StartIndex >= startIndex) && (segment.EndIndex <= endIndex))
                    {
                        segmentInfo = varSegment.Value;
                        break;
                    }
                }
            }

            return segmentInfo;
        }

        /// <summary>
        /// Collects the edges that touch or cross the section plane inside the part box, each with
        /// an empty 2D node to fill later, and the faces that have such an edge.
        /// </summary>
        private static void FindXSectFacesCreateNodes(RefCellTopology cellTopology, Projection2D projection, out List<RefFace> remainingFaces,
            out Dictionary<RefEdge, Node2D> dictionaryEdgeNode)
        {
            remainingFaces = new List<RefFace>();
            BoundingBox buBox = cellTopology.GeometryPart.BoundingBox;
            BoundingBox bBox = new BoundingBox();
            // For Y and Z projections the box is widened by the intersect tolerance on every side;
            // the X branch computes the same values.
            if (projection.Projection.IsY() || projection.Projection.IsZ())
            {
                bBox.MinPoint = new OBBEBEX.One.Geometry.Point3D(buBox.MinPoint.X - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MinPoint.Y - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MinPoint.Z - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect);
                bBox.MaxPoint = new OBBEBEX.One.Geometry.Point3D(buBox.MaxPoint.X + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MaxPoint.Y + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MaxPoint.Z + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect);
            }
            else
            {
                double miny = buBox.MinPoint.Y - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect;
                bBox.MinPoint = new OBBEBEX.One.Geometry.Point3D(buBox.MinPoint.X - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, miny, buBox.MinPoint.Z - GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect);
                bBox.MaxPoint = new OBBEBEX.One.Geometry.Point3D(buBox.MaxPoint.X + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MaxPoint.Y + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect, buBox.MaxPoint.Z + GALDALOR.Commons.SurfaceGeometry.Tolerance.Intersect);
            }

            dictionaryEdgeNode = new Dictionary<RefEdge, Node2D>();
            foreach (var edge in cellTopology.Edges)
            {
                if (edge.Vertex1 != null && edge.Vertex2 != null)
                {
                    var p1 = edge.Vertex1.Vertex.Point.Point3D;
                    var p2 = edge.Vertex2.Vertex.Point.Point3D;
                    if (projection.IsTouchingOrCrossingPlane(p1, p2))
                    {
                        if (bBox.Includes(p1, Tolerance.Snap) && bBox.Includes(p2, Tolerance.Snap))
                        {
                            var node = new Node2D(new Point2D());
                            dictionaryEdgeNode.Add(edge, node);
                        }
                    }
                }
            }

            foreach (var face in cellTopology.Faces)
            {
                foreach (var edge in face.RefEdges)
                {
                    if (edge.Vertex1 != null && edge.Vertex2 != null)
                    {
                        var p1 = edge.Vertex1.Vertex.Point.Point3D;
                        var p2 = edge.Vertex2.Vertex.Point.Point3D;
                        if (projection.IsTouchingOrCrossingPlane(p1, p2))
                        {
                            // A face is kept once, on its first crossing edge, and only if its
                            // whole bounding box lies in the widened box.
                            if (bBox.IncludesGentle(face.GetBoundingBox(), 1E-5))
                            {
                                remainingFaces.Add(face);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the faces whose first surface belongs to the named concept out of remainingFaces,
        /// and lists their distinct surfaces in first-seen order.
        /// </summary>
        private static void GetSurfaceFaces(string currentSurfaceName, List<RefFace> remainingFaces, out List<RefFace> facesOnSurface,
            out List<Surface> splitSurfaces)
        {
            facesOnSurface = new List<RefFace>();
            foreach (var face in remainingFaces)
            {
                var surface = face.Faces[0].Surface;
                if (surface.ParentConceptScriptableName == currentSurfaceName)
                {
                    facesOnSurface.Add(face);
                }
            }

            splitSurfaces = new List<Surface>();
            foreach (var fac in facesOnSurface)
            {
                remainingFaces.Remove(fac);
                if (!splitSurfaces.Contains(fac.Faces[0].Surface))
                    splitSurfaces.Add(fac.Faces[0].Surface);
            }
        }

        /// <summary>
        /// The segment is always added to the node, but coordinates and normals are only set when
        /// the node point is a Point2D.
        /// </summary>
        private static void UpdateNode(EdgeCurvePointEntry p3D, Segment2D seg2D, Node2D node2D, bool atSegmentStart, Projection2D projection)
        {
            node2D.Segments.Add(seg2D);
            if (node2D.Point is not Point2D)
                return;

            bool isOpposite = p3D.Point.AreSurfaceNormalsOpposite();
            bool isKnuckle = p3D.Point.IsKnucklePoint();

            // At opposite normals or a knuckle the single side normal is used, out at a segment
            // start and in at a segment end, since averaging there would blur or cancel the
            // direction.
            Vector3D normal = isOpposite || isKnuckle
                ? (atSegmentStart ? p3D.Point.SurfaceNormalOut : p3D.Point.SurfaceNormalIn)
                : p3D.Point.GetSurfaceNormalAveraged();

            // The 3D point is dropped onto the plane axes: X gives (Y, Z), Z gives (X, Y), Y gives
            // (X, Z).
            if (projection.Projection.IsX())
            {
                (node2D.Point as Point2D).X = p3D.Point3D.Y;
                (node2D.Point as Point2D).Y = p3D.Point3D.Z;
                (node2D.Point as Point2D).AddNormal(seg2D, normal.Y, normal.Z);
            }
            else if (projection.Projection.IsZ())
            {
                (node2D.Point as Point2D).X = p3D.Point3D.X;
                (node2D.Point as Point2D).Y = p3D.Point3D.Y;
                (node2D.Point as Point2D).AddNormal(seg2D, normal.X, normal.Y);
            }
            else if (projection.Projection.IsY())
            {
                (node2D.Point as Point2D).X = p3D.Point3D.X;
                (node2D.Point as Point2D).Y = p3D.Point3D.Z;
                (node2D.Point as Point2D).AddNormal(seg2D, normal.X, normal.Z);
            }
        }

        /// <summary>
        /// Picks another edge of the previous face, apart from the given edge, that has a node;
        /// with several, one not at the previous point and crossed by an entry edge point is
        /// preferred, else the first.
        /// </summary>
        private static RefEdge FindOtherEdge(Dictionary<RefEdge, Node2D> dictionaryEdgeNode,
            RefFace prevFace, RefEdge edge, Point3D prevPoint3D, FaceIntersectEntry entry)
        {
            if (prevFace == null)
                return null;

            List<RefEdge> faceBorder = new List<RefEdge>();
            faceBorder.AddRange(prevFace.RefEdges);
            faceBorder.Remove(edge);

            List<RefEdge> rList = new List<RefEdge>();
            foreach (var refEdge in faceBorder)
            {
                if (dictionaryEdgeNode.ContainsKey(refEdge))
                    rList.Add(refEdge);
            }

            if (rList.Count <= 0)
                return null;

            if (rList.Count == 1)
                return rList[0];

            foreach (var refEdge in rList)
            {
                var s3D = refEdge.Edges[0].GetStartPoint().Point3D;
                bool contain = s3D.DistanceTo(prevPoint3D) < Tolerance.Snap;
                if (contain)
                    continue;

                var e3D = refEdge.Edges[0].GetEndPoint().Point3D;
                contain = e3D.DistanceTo(prevPoint3D) < Tolerance.Snap;
                if (contain)
                    continue;

                if (entry.EdgePoints[0].HasIntersectingEdges)
                {
                    foreach (var intrEdge in entry.EdgePoints[0].GetIntersectingEdges)
                    {
                        if (refEdge.Edges.Contains(intrEdge))
                            return refEdge;
                    }
                }
                if (entry.EdgePoints[1].HasIntersectingEdges)
                {
                    foreach (var intrEdge in entry.EdgePoints[1].GetIntersectingEdges)
                    {
                        if (refEdge.Edges.Contains(intrEdge))
                            return refEdge;
                    }
                }
            }

            return rList[0];
        }

        /// <summary>
        /// Finds the node edge shared by two faces; when the topology reports none, edges of either
        /// face that hold the edges cut by the entry points are used instead.
        /// </summary>
        private static RefEdge FindCommonEdgeInDictionary(RefCellTopology cellTopology,
            Dictionary<RefEdge, Node2D> dictionaryEdgeNode, RefFace prevFace, RefFace face, FaceIntersectEntry entry)
        {
            List<RefEdge> commonEdgeList = new List<RefEdge>();
            cellTopology.FindCommonEdges(prevFace, face, commonEdgeList);

            if (commonEdgeList.Count == 0)
            {
                foreach (var edgePoint in entry.EdgePoints)
                {
                    if (edgePoint.HasIntersectingEdges)
                    {
                        foreach (var intrEdge in edgePoint.GetIntersectingEdges)
                        {
                            if (entry.Face.Edges.Contains(intrEdge))
                            {
                                if (prevFace?.Faces.Contains(entry.Face) == true)
                                {
                                    foreach (var refEdge1 in prevFace.RefEdges)
                                    {
                                        if (refEdge1.Edges.Contains(intrEdge) && !commonEdgeList.Contains(refEdge1))
                                            commonEdgeList.Add(refEdge1);
                                    }
                                }
                                if (face?.Faces.Contains(entry.Face) == true)
                                {
                                    foreach (var refEdge1 in face.RefEdges)
                                    {
                                        if (refEdge1.Edges.Contains(intrEdge) && !commonEdgeList.Contains(refEdge1))
                                            commonEdgeList.Add(refEdge1);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            List<RefEdge> tList = new List<RefEdge>();
            foreach (var refEdge in commonEdgeList)
            {
                if (dictionaryEdgeNode.ContainsKey(refEdge))
                    tList.Add(refEdge);
            }

            if (tList.Count == 1)
                return tList[0];

            if (tList.Count > 1)
            {
                foreach (var refEdge in tList)
                {
                    if (entry.EdgePoints[0].HasIntersectingEdges)
                    {
                        foreach (var intrEdge in entry.EdgePoints[0].GetIntersectingEdges)
                        {
                            if (refEdge.Edges.Contains(intrEdge))
                                return refEdge;
                        }
                    }
                    if (entry.EdgePoints[1].HasIntersectingEdges)
                    {
                        foreach (var intrEdge in entry.EdgePoints[1].GetIntersectingEdges)
                        {
                            if (refEdge.Edges.Contains(intrEdge))
                                return refEdge;
                        }
                    }
                }

                // Second pass for entry points without intersecting edges: an edge whose vertex
                // lies within snap distance of such a point is taken.
                foreach (var refEdge in tList)
                {
                    if (!entry.EdgePoints[0].HasIntersectingEdges)
                    {
                        if (refEdge.Vertex1.Vertex.Point.DistanceToSquared(entry.EdgePoints[0].Point) < Tolerance.SnapSquared)
                            return refEdge;
                        if (refEdge.Vertex2.Vertex.Point.DistanceToSquared(entry.EdgePoints[0].Point) < Tolerance.SnapSquared)
                            return refEdge;
                    }
                    if (!entry.EdgePoints[1].HasIntersectingEdges)
                    {
                        if (refEdge.Vertex1.Vertex.Point.DistanceToSquared(entry.EdgePoints[1].Point) < Tolerance.SnapSquared)
                            return refEdge;
                        if (refEdge.Vertex2.Vertex.Point.DistanceToSquared(entry.EdgePoints[1].Point) < Tolerance.SnapSquared)
                            return refEdge;
                    }
                }
            }

            // Null when no shared node edge could be found.
            return null;
        }

        public static List<double> FindProjectionPositionsFromXIntersections(
            List<Intersection2D> xIntersections, EnumProjection projection, bool hasImported3DCompartments)
        {
            List<double> intersectionPositions = new List<double>();
            foreach (Intersection2D xIntersection in xIntersections)
            {
                FindProjectionPositionsFromXIntersection(intersectionPositions, xIntersection, projection, hasImported3DCompartments);
            }
            // Results are sorted ascending; entries closer than the snap tolerance have already
            // been merged.
            intersectionPositions.Sort();
            return intersectionPositions;
        }

        public static List<double> FindProjectionPositionsFromXIntersection(Intersection2D xIntersection, EnumProjection projection, bool hasImported3DCompartments)
        {
            List<double> intersectionPositions = new List<double>();
            FindProjectionPositionsFromXIntersection(intersectionPositions, xIntersection, projection, hasImported3DCompartments);
            intersectionPositions.Sort();
            return intersectionPositions;
        }

        /// <summary>
        /// This method will find all the single/unique positions along the direction perpendicular to PS which can be used to FLOOD cells.
        /// </summary>
        /// <param name="intersectionPositions">current list of double positions</param>
        /// <param name="xIntersection">x-section</param>
        /// <param name="projection">PROJECTION direction - x = PS</param>
        /// <param name="hasImported3DCompartments">FLOOD marks applied on N M Hull already</param>
        public static void FindProjectionPositionsFromXIntersection(List<double> intersectionPositions, Intersection2D xIntersection, EnumProjection projection, bool hasImported3DCompartments)
        {
            if (xIntersection.Panels.Count > 0)
            {
                double start = Double.MaxValue;
                double end = Double.MinValue;
                foreach (var pi in xIntersection.Panels)
                {
                    // Double.MinValue never matches a real slope, so the first flood segment of
                    // each panel always records its start position.
                    double previousSlope = Double.MinValue;     // distinctive old slope value
                    if (pi.Segments.Count > 0)
                    {
                        IPoint2D startInner = pi.Segments[0].StartNode.Point;
                        bool foundFlood = false;
                        for (int i = 0; i < pi.Segments.Count; i++)
                        {
                            Segment2D currSegment = pi.Segments[i] as Segment2D;
                            if (currSegment != null)
                            {
                                IPoint2D endInner = currSegment?.EndNode.Point;
                                // A segment counts as a flood boundary when it is a straight
                                // two-point segment and either any cell is attached (with imported
                                // 3D compartments) or it separates two different cells.
                                if (((hasImported3DCompartments && ((currSegment.LeftCell != null) || (currSegment.RightCell != null))) ||
                                    ((currSegment.LeftCell != null) && (currSegment.RightCell != null) && (currSegment.RightCell != currSegment.LeftCell))) &&
                                    (currSegment.CurvePoints.Count == 2))
                                {
                                    if (projection == EnumProjection.X)
                                    {
                                        double currSlope;
                                        if (!IsVertical(currSegment))
                                        {
                                            foundFlood = true;
                                            // Slope is dY/dX, for example a segment from (2, 1) to
                                            // (4, 2) gives 0.5; vertical segments are excluded
                                            // first so the division never sees a zero run.
                                            currSlope = (endInner.Y - startInner.Y) / (endInner.X - startInner.X);
                                            double suppSlope = Math.Abs(currSlope - previousSlope);
                                            // A new position is recorded only where the slope
                                            // changes by more than the snap tolerance, so
                                            // collinear runs of segments give a single start
                                            // position.
                                            if (suppSlope > Tolerance.Snap)
                                            {
                                                AddUniqueDoubleValueToList(intersectionPositions, startInner.X);
                                                previousSlope = currSlope;
                                            }
                                            // The end point of a sloped run is added only for the
                                            // last segment of the panel.
                                            if (i == pi.Segments.Count - 1)
                                            {   // NOT doing this for all lines for performance reasons - the final point is given 'seperately' ('Get X-Section Position' in result document for seperate windows)
                                                AddUniqueDoubleValueToList(intersectionPositions, endInner.X);
                                            }
                                        }
                                        else
                                        {
                                            // After a vertical segment the slope memory is reset,
                                            // so the next sloped segment records its start again.
                                            previousSlope = Double.MinValue;
                                            AddUniqueDoubleValueToList(intersectionPositions, endInner.X);
                                        }
                                    }
                                    else if (projection == EnumProjection.Z)
                                    {
                                        double currSlope;
                                        if (!IsHorizontal(currSegment))
                                        {
                                            foundFlood = true;
                                            // For the Z projection the roles are swapped: dX/dY,
                                            // with horizontal segments excluded so dY is never
                                            // zero.
                                            currSlope = (endInner.X - startInner.X) / (endInner.Y - startInner.Y);
                                            double suppSlope = Math.Abs(currSlope - previousSlope);
                                            if (suppSlope > Tolerance.Snap)
                                            {
                                                AddUniqueDoubleValueToList(intersectionPositions, startInner.Y);
                                                previousSlope = currSlope;
                                            }
                                            if (i == pi.Segments.Count - 1)
                                            {   // NOT doing this for all lines for performance reasons - the final point is given 'seperately' ('Get X-Section Position' in result document for seperate windows)
                                                AddUniqueDoubleValueToList(intersectionPositions, endInner.Y);
                                            }
                                        }
                                        else
                                        {
                                            previousSlope = Double.MinValue;
                                            AddUniqueDoubleValueToList(intersectionPositions, endInner.Y);
                                        }
                                    }
                                }
                                else if (foundFlood)
                                {
                                    foundFlood = false;             // reset at time of flood found in order to use slope approach over it
                                    previousSlope = Double.MinValue;
                                    if (projection == EnumProjection.X)
                                    {
                                        AddUniqueDoubleValueToList(intersectionPositions, endInner.X);
                                    }
                                    else if (projection == EnumProjection.Z)
                                    {
                                        AddUniqueDoubleValueToList(intersectionPositions, endInner.Y);
                                    }
                                }
                                // Start and end track the outer extent of all cell-bearing
                                // segments over every panel, added after the loop as overall
                                // limits.
                                if ((currSegment.LeftCell != null) || (currSegment.RightCell != null))
                                {
                                    if (projection == EnumProjection.X)
                                    {
                                        if (startInner.X < start) start = startInner.X;
                                        if (startInner.X > end) end = startInner.X;
                                        if (endInner.X < start) start = endInner.X;
                                        if (endInner.X > end) end = endInner.X;
                                    }
                                    else if (projection == EnumProjection.Z)
                                    {
                                        if (startInner.Y < start) start = startInner.Y;
                                        if (startInner.Y > end) end = startInner.Y;
                                        if (endInner.Y < start) start = endInner.Y;
                                        if (endInner.Y > end) end = endInner.Y;
                                    }
                                }
                                // Segments are expected to be chained end to start; the start of
                                // the next segment is taken from the end of this one, and
                                // non-Segment2D entries do not advance it.
                                startInner = endInner;
                            }
                        }
                    }
                }
                // The sentinels are only replaced when a cell-bearing segment was met, so an
                // intersection with no cells adds no extent values.
                if (start != Double.MaxValue) AddUniqueDoubleValueToList(intersectionPositions, start);
                if (end != Double.MinValue) AddUniqueDoubleValueToList(intersectionPositions, end);
            }
        }

        /// <summary>
        /// Values within the snap tolerance of an existing entry are treated as duplicates, so 1.0
        /// and 1.0 plus half the tolerance give one entry; the first value always goes in.
        /// </summary>
        private static void AddUniqueDoubleValueToList(List<double> list, double val)
        {
            if (list.Count > 0)
            {
                // compare existing positions with new one
                if (!list.Exists(v => (Math.Abs(v - val) < Tolerance.Snap)))
                {
                    list.Add(val);
                }
            }
            else
            {
                list.Add(val);
            }
        }

        private static bool IsHorizontal(Segment2D seg)
        {
            if (Math.Abs(seg.StartNode.Point.Y - seg.EndNode.Point.Y) < Tolerance.Snap1D) return true;
            return false;
        }

        private static bool IsVertical(Segment2D seg)
        {
            if (Math.Abs(seg.StartNode.Point.X - seg.EndNode.Point.X) < Tolerance.Snap1D) return true;
            return false;
        }

        /// <summary>
        /// Moves a cut that lands exactly on a hull vertex position off that position by at most
        /// 1E-3, toward the next vertex, else toward the previous one.
        /// </summary>
        private static double FindBestPosition(EnumCoordinate coord, double xyz, RefCellTopology cellTopology)
        {
            double cutPos = xyz;        // the projected position of the cut by default

            if (cellTopology == null) return cutPos;
            var vertexPositions = cellTopology.GetAllVertexPositions(coord);
            // Contains uses exact equality, so a cut only a rounding error away from a vertex
            // keeps its position.
            if (!vertexPositions.Contains(xyz)) return cutPos;         // not part of hull - so just return

            // LastOrDefault and FirstOrDefault yield 0 when nothing qualifies, so each branch
            // first checks that such a vertex position exists.
            double prevPosition = vertexPositions.LastOrDefault(c => c < xyz - 1E-3);
            double nextPosition = vertexPositions.FirstOrDefault(c => c > xyz + 1E-3);

            if (vertexPositions.Any(c => c > xyz + 1E-3) && Math.Abs(nextPosition - xyz) > 1E-3)
            {
                // For example xyz = 10 and next = 10.5 gives min(10.25, 10.001) = 10.001.
                cutPos = Math.Min((nextPosition + xyz) / 2, xyz + 1E-3);
            }
            else if (vertexPositions.Any(c => c < xyz - 1E-3) && Math.Abs(prevPosition - xyz) > 1E-3)
            {
                cutPos = Math.Max((prevPosition + xyz) / 2, xyz - 1E-3);
            }
            return cutPos;
        }
        #endregion EppFinder Code

        #region EppProcessor Code
        /// <summary>
        /// This method will get the 2D intersection points for the panel plates and epps
        /// It will create a 2D curve each time the orientation changes and store it in the panel intersection Epp list.
        /// The Epp will store its 2D intersection curves into its EppPlateIntersection2D.
        /// </summary>
        /// <param name="projection">Intersection Projection</param>
        /// <param name="panel">Actual TubeConcept Panel</param>
        /// <param name="intersectionPanel">2D panel intersection container</param>
        /// <param name="intersectCurve">3D Intersection with Epp topology</param>
        public static void IntersectPanelEpps(Projection2D projection, Panel panel, PanelIntersection intersectionPanel, out Curve intersectCurve)
        {
            // The out curve is always assigned, so callers get an empty intersection curve when
            // the panel has no plate strakes.
            intersectCurve = Curve.CreateIntersectionCurve();

            if (panel.GetAllPlateStrakes().Count > 0)
            {
                // SurfaceGeometry supports intersecting on baseplane, not direction - thus, plane at '0' position needs to be used
                var basePlane = projection.GetPlaneObject();
                // Get the 3D Intersection of the panel Epp Topology - contains all faces from all SSs and the stiffeners.
                var eppTopoFaces = panel.IntersectEppTopology(basePlane, out intersectCurve);   // we need to keep the intersectCurve
                // Segments are built before face processing, which walks the curve points in
                // order.
                intersectCurve.CreateCurveSegments();

                // Process the intersections on the faces according to EPP - set up Epp list with Epps and their Plate intersections.
                IntersectFacesForEpps(projection, panel, intersectionPanel, eppTopoFaces, intersectCurve);
            }
        }

        /// <summary>
        /// This method identifies the EppPlateIntersection from the local EMs of the Epp that intersects 3D curve
        /// It groups the EppPlateIntersections into the corresponding Epp.
        /// It goes through all the points on the intersection curve, checks if the same Face and therefore Epp continue.
        /// (This means the 2D curve comprises several 3D-curves...)
        /// </summary>
        /// <param name="projection">Intersection Projection</param>
        /// <param name="panel">Actual TubeConcept Panel</param>
        /// <param name="intersectionPanel">2D intersection panel object where we update the Epp list and the Epps contain the curves</param>
        /// <param name="eppTopologyFaces">The 3D intersection of the panel topology with the projection baseplane, with the stiffeners identified on faces</param>
        /// <param name="intersectCurve">The 3D Curve of the intersection</param>
        private static void IntersectFacesForEpps(Projection2D projection, Panel panel, IPanelIntersection intersectionPanel,
            IReadOnlyCollection<Face> eppTopologyFaces, Curve intersectCurve)
        {
            // Clear the Epp List Container
            intersectionPanel.Epps.Clear();

            if ((eppTopologyFaces == null) || (eppTopologyFaces.Count <= 0))
                return;

            // The faces are copied into a list that the face lookup can work on.
            List<Face> tempPanelEppFaces = new List<Face>(); 
            tempPanelEppFaces.AddRange(eppTopologyFaces);

            Epp currentEpp = null;
            EppPlateIntersection currentEpPlateIntersection = null;
            // First() throws on a curve with no points, so the faces check above does not cover an
            // empty curve.
            CurvePoint currCurvePoint = intersectCurve.CurvePoints.First();
            List<EppPlateIntersection2D> eppPlateIntersection2DIntersectList = new List<EppPlateIntersection2D>();

            // loop all the 3D CurvePoints in the 3D intersection curve in order
            for (int i = 0; i < intersectCurve.CurvePoints.Count - 1; i++)
            {
                // use the 3D curve to get the cut Faces from 3D intersection on panel
                CurvePoint curvePoint = intersectCurve.CurvePoints[i] as CurvePoint;
                
                // find the cut Face from the panel Epp topology
                Face currentFaceIntersect = GetFaceFromCurvePoint(tempPanelEppFaces, curvePoint);
                
                // Find the EPP from the panel using the Faces from the 3D intersection with the panels Epp topology, using the RefFaces of the Epp to identify
                if (currentFaceIntersect != null)
                {
                    Epp eppToProcess = FindEppOnProjection(panel, currentFaceIntersect);

                    // process to Epp 
                    if (eppToProcess != null)
                    {
                        EppPlateIntersection eppPlateIntersection = FindEppPlateIntersectionOnProjection(eppToProcess, currentFaceIntersect);

                        // Create projection curves for the current EppPlateIntersection, and add the EppPlateIntersection to the list with current Epp
                        if (currentEpPlateIntersection != eppPlateIntersection)
                        {
                            // When the plate intersection changes, the curve from the last change
                            // point up to this point goes to the previous plate, whose 2D entry is
                            // last in the list.
                            if ((currentEpPlateIntersection != null) && (eppPlateIntersection2DIntersectList.Count > 0))
                            {
                                CreateEppPlateIntersectionCurve(currCurvePoint, curvePoint, intersectionPanel, intersectCurve, (Projection2D)projection, eppPlateIntersection2DIntersectList);

                                currCurvePoint = curvePoint;
                            }
                        }

                        // Add the EppPlateIntersection list of the previous Epp to the Epp list and reset the list
                        if ((currentEpp != eppToProcess) && (currentEpp != null) && (eppPlateIntersection2DIntersectList.Count > 0))
                        {
                            Epp2D eppIntersection = new Epp2D(currentEpp, true);
                            eppIntersection.EppPlateIntersections.AddRange(eppPlateIntersection2DIntersectList);
                            intersectionPanel.Epps.Add(eppIntersection);

                            eppPlateIntersection2DIntersectList.Clear();
                        }

                        // Set current Epp and EppPlateIntersection
                        currentEpp = eppToProcess;

                        // A null plate intersection adds no 2D entry and leaves the current one in
                        // place, so its points join the previous curve.
                        if ((currentEpPlateIntersection != eppPlateIntersection) && eppPlateIntersection != null)
                        {
                            EppPlateIntersection2D eppPlateIntersection2D = new EppPlateIntersection2D(eppPlateIntersection);
                            eppPlateIntersection2DIntersectList.Add(eppPlateIntersection2D);

                            currentEpPlateIntersection = eppPlateIntersection;
                        }
                    }
                }
                // We've looped through the curvepoints and Eppplates
            }

            // Make sure to add the final 3D curve to 2D and the last part of the Epps to their container
            if ((currentEpp != null) && (eppPlateIntersection2DIntersectList.Count > 0))
            {
                CreateEppPlateIntersectionCurve(currCurvePoint, intersectCurve.CurvePoints.Last(), intersectionPanel, intersectCurve, (Projection2D)projection, eppPlateIntersection2DIntersectList);

                Epp2D eppIntersection = new Epp2D(currentEpp, true);
                eppIntersection.EppPlateIntersections.AddRange(eppPlateIntersection2DIntersectList);
                intersectionPanel.Epps.Add(eppIntersection);
            }

        }

        /// <summary>
        /// Create a 2D curve from the 3D curve.
        /// </summary>
        /// <param name="startCurvePoint">Start position on the 3D curve</param>
        /// <param name="endCurvePoint">End position on 3D curve</param>
        /// <param name="intersectionPanel">The 2D Panel intersection that holds the Epp container with the 2D curve</param>
        /// <param name="intersectCurve">The 3D curve containing the 3D points of the intersection</param>
        /// <param name="projection">Transformation Matrix</param>
        /// <param name="eppPlateIntersection2DIntersectList">The EPP plate intersection you are adding the curves to.</param>
        private static void CreateEppPlateIntersectionCurve(CurvePoint startCurvePoint, CurvePoint endCurvePoint, IPanelIntersection intersectionPanel, Curve intersectCurve, Projection2D projection, IEnumerable<EppPlateIntersection2D> eppPlateIntersection2DIntersectList)
        {
            // The EppPlateIntersection2D is the last one in the list sent in, since methodcall is only done when a new epp plate is met.
            EppPlateIntersection2D eppPlateIntersection2DIntersect = eppPlateIntersection2DIntersectList.Last();
            
            // Create the 2D curves, register them to the EPP Plate intersection - note that we overwrite the IsPlane to false...
            CreateCurve2D(intersectCurve, intersectionPanel, startCurvePoint, endCurvePoint, projection.WorldToLocal, eppPlateIntersection2DIntersect.Segments, false, false);

            // create a point in the middle of the curves and transform to 2D mid position on Projection2D - user interface will use this when making post-reinforcement line
            var posEppplate = projection.WorldToLocal.Transform(intersectCurve.GetPointAtT(startCurvePoint, endCurvePoint, 0.5));
            // The mid position is the curve point at parameter 0.5 between start and end, moved to
            // the local 2D frame.
            eppPlateIntersection2DIntersect.MidPosition = new Point2D() { X = posEppplate.X, Y = posEppplate.Y };
        }

        #endregion EppProcessor Code

    }

}
