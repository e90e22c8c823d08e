/*
 * Computes the sampled geometry of a stiffener path and the vectors from each sample to the top of
 * the stiffener web, with extra handling for transverse stiffeners whose ends meet another
 * stiffener, a node or a surface. GetGeometry samples each path co-edge into curve points,
 * tangents and normals and turns the normals to the web orientation. For transverse stiffeners,
 * GetWebDirections then replaces the two end normals with tilted vectors from
 * GetVector3DToTopOfStiffener, and ModifyVectorsToTopline merges kinks and keeps the web top line
 * from crossing the end webs. Both work on the same three index-aligned lists, and the isReverse
 * flag from the first feeds the second. The tilted end vectors come from candidate directions
 * under 75 degrees to the panel normal, stretched by 1/cos of the tilt. The remaining helpers
 * compute bracket and tangent points and snap sampled ends to exact edge points.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class TransverseStiffenerGeometry
    {
        /// <summary>
        /// Upper limit, in degrees, for the angle between the panel normal and a candidate web
        /// direction. Candidates at 75 degrees or more are dropped, which also keeps the 1/cos
        /// stretch applied to those candidates below about 3.9.
        /// </summary>
        private const double _maxAngleForIntersectingPanel = 75;
        public const double IntersectionTolerance = 5.0;

        /// <summary>
        /// Works in the plane of constant X: the 2D vector supplies the Y and Z components of a 3D
        /// vector with zero X. Only the Y and Z of the 3D result are returned, so any X part of the
        /// result is dropped.
        /// </summary>
        public static Vector2D GetVectorToTopOfStiffener(Position position, Vector2D perpendicularVector, LengthParameter webHeightOrMainFrameHeight, LengthParameter webHeight)
        {
            Vector3D perpendicularVector3D = new Vector3D(0, perpendicularVector.X, perpendicularVector.Y);
            Vector3D result = GetVector3DToTopOfStiffener(position, perpendicularVector3D, webHeightOrMainFrameHeight, webHeight);
            return new Vector2D(result.Y, result.Z);
        }

        /// <summary>
        /// Same YZ mapping as the other overload, for callers that have a point, the stiffener and
        /// the object it meets instead of a Position.
        /// </summary>
        public static Vector2D GetVectorToTopOfStiffener(Point3D point, Stiffener stiffener, Vector2D perpendicularVector, WorkspaceObject intersectionReference)
        {
            Vector3D perpendicularVector3D = new Vector3D(0, perpendicularVector.X, perpendicularVector.Y);
            Vector3D result = GetVector3DToTopOfStiffener(point, stiffener, perpendicularVector3D, intersectionReference);
            return new Vector2D(result.Y, result.Z);
        }

        /// <summary>
        /// Starts from the given normal and, depending on what the position references, replaces it
        /// by the direction the web should lean in. That is the normal of a stiffener met on the
        /// same panel side, or the best-aligned tangent of a node's curves or of a surface cut by
        /// the plane of constant X. The result is that direction scaled by webHeight / cos(angle to
        /// the original normal). webHeightOrMainFrameHeight serves only as the radius for the
        /// curve-intersection refinement in the node case.
        /// </summary>
        private static Vector3D GetVector3DToTopOfStiffener(Position position, Vector3D perpendicularVector, LengthParameter webHeightOrMainFrameHeight, LengthParameter webHeight)
        {
            var adjustedPerpendicularVector = perpendicularVector;
            // For a stiffener reference, the lean comes from the referenced stiffener's own web
            // normal where it crosses this position's X plane.
            if (position.StructureReference.ReferenceType == StructureReferenceType.Stiffener)
            {
                // The referenced stiffener is looked up by name among all stiffeners of the panel
                // that owns this position's stiffener. If no name matches, the normal is kept.
                var intersectingStiffener = position.ParentStiffener.ParentGroup.ParentPanel.GetAllStiffeners().FirstOrDefault(s => s.Name.Equals(position.StructureReference.PanelObjectName));
                // A stiffener on the opposite panel side does not change the direction.
                if (intersectingStiffener != null && intersectingStiffener.PanelSideValue == position.ParentStiffener.PanelSideValue)
                {
                    if (position.Point.HasValue)
                    {
                        var x = position.Point.Value.X;
                        foreach (var coEdge in intersectingStiffener.Path.Wire.CoEdges)
                        {
                            if (coEdge.Edge.Edges.Count != 0)
                            {
                                // Skips co-edges lying wholly on one side of the X plane beyond
                                // the snap tolerance. An edge whose end vertices straddle x, or
                                // touch it within tolerance, is intersected.
                                if (coEdge.Start.Vertex.GetVertexReferences()[0].Point.Point3D.X > x + Tolerance.Snap && coEdge.End.Vertex.GetVertexReferences()[0].Point.Point3D.X > x + Tolerance.Snap ||
                                    coEdge.Start.Vertex.GetVertexReferences()[0].Point.Point3D.X < x - Tolerance.Snap && coEdge.End.Vertex.GetVertexReferences()[0].Point.Point3D.X < x - Tolerance.Snap)
                                {
                                    continue;
                                }
                                var plane = new PlaneObject(EnumIntersectPlane.X, x);
                                var intersectionPoint = coEdge.Edge.Edges[0].Intersect(plane);
                                if (intersectionPoint != null)
                                {
                                    // The averaged surface normal at the cut point is turned to
                                    // the intersecting stiffener's horizontal or vertical web
                                    // orientation and flipped for a back-side stiffener, so it
                                    // points the way that stiffener's web stands.
                                    var vector = intersectionPoint.GetSurfaceNormalAveraged();
                                    vector = Vector3DHelper.AdjustVectorToHorizontalOrVertical(vector, coEdge.Edge.Edges[0].CurveReference.Curve,
                                        intersectingStiffener.WebOrientationValue == WebOrientations.Horizontal,
                                        intersectingStiffener.WebOrientationValue == WebOrientations.Vertical,
                                        true);
                                    if (intersectingStiffener.PanelSideValue == PanelSides.BackSide)
                                    {
                                        vector *= -1;
                                    }
                                    // The candidate is adopted unless it is within 1 degree of
                                    // perpendicular to the current direction. The current
                                    // direction is updated inside the loop, so when several
                                    // co-edges are cut, each is compared with the direction
                                    // adopted before it.
                                    if (Math.Abs(Vector3D.AngleBetween(adjustedPerpendicularVector, vector) - 90.0) > 1.0)
                                    {
                                        adjustedPerpendicularVector = vector;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (position.StructureReference.ReferenceType == StructureReferenceType.Node)
            {
                // For a node reference, candidate directions come from the curves meeting at the
                // node.
                if (position.StructureReference.ReferenceNode.HasValue)
                {
                    var connectedNodes = position.StructureReference.ReferenceNode.Value.GetAllConnectedNodes();
                    // A single connected node that has a snap panel is handled as a surface
                    // reference on that panel.
                    if (connectedNodes.Count == 1 && connectedNodes[0].SnapPanelDefined())
                    {
                        adjustedPerpendicularVector = GetWebDirectionsFromIntersectingSurface(connectedNodes[0].GetSnapPanel(), position, perpendicularVector);
                    }
                    else
                    {
                        if (connectedNodes.Count > 0)
                        {
                            var zeroVector = new Vector3DS(0, 0, 0);
                            // Each connected node contributes its outgoing tangent as is and its
                            // incoming tangent with Y and Z negated, so both point away from the
                            // node in the YZ plane; zero tangents are left out. Each candidate
                            // records its angle to the normal and its curve.
                            var outVectors = connectedNodes.Where(n => n.CurvePoint.DirectionOut != zeroVector)
                                .Select(n => new { Direction = new Vector3DS(n.CurvePoint.DirectionOut.X, n.CurvePoint.DirectionOut.Y, n.CurvePoint.DirectionOut.Z), Angle = Vector3D.AngleBetween(perpendicularVector, n.CurvePoint.DirectionOut), IsCurveIntersection = true, Curve = n.CurvePoint.Curve }).ToList();
                            outVectors.AddRange(connectedNodes.Where(n => n.CurvePoint.DirectionIn != zeroVector)
                                .Select(n => new { Direction = new Vector3DS(n.CurvePoint.DirectionIn.X, -n.CurvePoint.DirectionIn.Y, -n.CurvePoint.DirectionIn.Z), Angle = Vector3D.AngleBetween(perpendicularVector, new Vector3D(n.CurvePoint.DirectionIn.X, -n.CurvePoint.DirectionIn.Y, -n.CurvePoint.DirectionIn.Z)), IsCurveIntersection = true, Curve = n.CurvePoint.Curve }));
                            // 2 * count minus candidate count is the number of missing in or out
                            // tangents. With at least two nodes and at least two missing, nodes
                            // that have neither tangent add both senses of their curve direction
                            // at the node point. Example: two nodes, one with both tangents and
                            // one with none, give 4 - 2 = 2, so the second node adds its two curve
                            // senses.
                            if (connectedNodes.Count > 1 && 2 * connectedNodes.Count - outVectors.Count >= 2)
                            {
                                foreach (var u in connectedNodes.Where(n => n.CurvePoint.DirectionIn == zeroVector && n.CurvePoint.DirectionOut == zeroVector))
                                {
                                    // A node without a curve gives no direction.
                                    if (u.CurvePoint.Curve == null)
                                    {
                                        continue;
                                    }
                                    var dirVector = u.CurvePoint.Curve.GetDirectionVector(u.CurvePoint.Point3D);
                                    var candidateAngle = Vector3D.AngleBetween(perpendicularVector, dirVector);
                                    var minusAngle = Vector3D.AngleBetween(perpendicularVector, -1 * dirVector);
                                    // These candidates are marked as not coming from a curve
                                    // intersection, so they are never refined by
                                    // ModifyDirectionToCurveIntersection.
                                    outVectors.Add(new { Direction = dirVector, Angle = candidateAngle, IsCurveIntersection = false, Curve = u.CurvePoint.Curve });
                                    outVectors.Add(new { Direction = -1 * dirVector, Angle = minusAngle, IsCurveIntersection = false, Curve = u.CurvePoint.Curve });
                                }
                            }
                            // With one candidate or none the normal is kept. Otherwise the
                            // candidate with the smallest angle below the 75-degree limit wins,
                            // and NaN angles are ignored.
                            if (outVectors.Count > 1)
                            {
                                var dir = outVectors
                                    .Where(d => !Double.IsNaN(d.Angle))
                                    .Where(d => d.Angle < _maxAngleForIntersectingPanel)
                                    .OrderBy(d => d.Angle)
                                    .FirstOrDefault();
                                if (dir != null)
                                {
                                    dir.Direction.Normalize();
                                    adjustedPerpendicularVector = dir.Direction;
                                    // Only node tangent candidates are refined, and only with a
                                    // known point and a positive radius. The refinement intersects
                                    // their curve with a half circle of that radius around the
                                    // point.
                                    if (position.Point.HasValue && webHeightOrMainFrameHeight.ValueInMeter > 0 && dir.IsCurveIntersection)
                                    {
                                        ModifyDirectionToCurveIntersection(dir.Curve, position.Point.Value, webHeightOrMainFrameHeight.ValueInMeter, perpendicularVector, ref adjustedPerpendicularVector);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (position.StructureReference.ReferenceType == StructureReferenceType.Surface)
            {
                // A surface reference needs both the surface and the point; otherwise the normal
                // is kept.
                if (position.StructureReference.ReferenceSurface.HasValue)
                {
                    if (position.Point.HasValue)
                    {
                        adjustedPerpendicularVector = GetWebDirectionsFromIntersectingSurface(position.StructureReference.ReferenceSurface.Value, position, perpendicularVector);
                    } 
                }
            }
            // The scale makes the result's component along the original normal equal the web
            // height when the adjusted direction has unit length. Example: webHeight 0.3 m and a
            // 60-degree tilt give scalar 0.3 / 0.5 = 0.6. With no adjustment the angle is 0 and
            // the result is the given vector times the web height.
            var angle = Vector3D.AngleBetween(perpendicularVector, adjustedPerpendicularVector);
            var scalar = webHeight.ValueInMeter / Math.Cos(angle * Math.PI / 180);
            return new Vector3D(adjustedPerpendicularVector.X * scalar, adjustedPerpendicularVector.Y * scalar, adjustedPerpendicularVector.Z * scalar);
        }

        /// <summary>
        /// Variant of the Position-based method. The X plane is taken at the start point of the
        /// stiffener's path, point is used only in the surface case, and the web height is that of
        /// the stiffener's first profile property entry. There is no node case and no
        /// curve-intersection refinement.
        /// </summary>
        private static Vector3D GetVector3DToTopOfStiffener(Point3D point, Stiffener stiffener, Vector3D perpendicularVector, WorkspaceObject intersectionRef)
        {
            var adjustedPerpendicularVector = perpendicularVector;
            // A stiffener reference is used directly, and it must be on the same panel side as
            // this stiffener to change the direction.
            if (intersectionRef is Stiffener intersectingStiffener)
            {
                if (intersectingStiffener.PanelSideValue == stiffener.PanelSideValue)
                {
                    var startPointX = stiffener.Path.StartPoint.X;
                    foreach (var coEdge in intersectingStiffener.Path.Wire.CoEdges)
                    {
                        if (coEdge.Edge.Edges.Count != 0)
                        {
                            if (coEdge.Start.Vertex.GetVertexReferences()[0].Point.Point3D.X > startPointX + Tolerance.Snap && coEdge.End.Vertex.GetVertexReferences()[0].Point.Point3D.X > startPointX + Tolerance.Snap ||
                                coEdge.Start.Vertex.GetVertexReferences()[0].Point.Point3D.X < startPointX - Tolerance.Snap && coEdge.End.Vertex.GetVertexReferences()[0].Point.Point3D.X < startPointX - Tolerance.Snap)
                            {
                                continue;
                            }
                            var plane = new PlaneObject(EnumIntersectPlane.X, startPointX);
                            var intersectionPoint = coEdge.Edge.Edges[0].Intersect(plane);
                            if (intersectionPoint != null)
                            {
                                var vector = intersectionPoint.GetSurfaceNormalAveraged();
                                vector = Vector3DHelper.AdjustVectorToHorizontalOrVertical(vector, coEdge.Edge.Edges[0].CurveReference.Curve,
                                    intersectingStiffener.WebOrientationValue == WebOrientations.Horizontal,
                                    intersectingStiffener.WebOrientationValue == WebOrientations.Vertical,
                                    true);
                                if (intersectingStiffener.PanelSideValue == PanelSides.BackSide)
                                {
                                    vector *= -1;
                                }
                                if (Math.Abs(Vector3D.AngleBetween(adjustedPerpendicularVector, vector) - 90.0) > 1.0)
                                {
                                    adjustedPerpendicularVector = vector;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Any other reference counts only if it is a surface concept, or a panel with at
                // least one surface concept.
                if (IsSurfaceReference(intersectionRef, out SurfaceConceptBase surface))
                {
                    adjustedPerpendicularVector = GetWebDirectionsFromIntersectingSurface(surface, perpendicularVector, point);
                }
            }
            var angle = Vector3D.AngleBetween(perpendicularVector, adjustedPerpendicularVector);
            var scalar = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter / Math.Cos(angle * Math.PI / 180);
            return new Vector3D(adjustedPerpendicularVector.X * scalar, adjustedPerpendicularVector.Y * scalar, adjustedPerpendicularVector.Z * scalar);
        }

        /// <summary>
        /// Accepts a surface concept directly. For a panel it takes the first surface concept on
        /// it, and fails when the panel has none.
        /// </summary>
        private static bool IsSurfaceReference(WorkspaceObject workspaceObject, out SurfaceConceptBase surface)
        {
            if (workspaceObject is SurfaceConceptBase s)
            {
                surface = s;
                return true;
            }

            if (workspaceObject is Panel panel)
            {
                surface = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
                return surface != null;
            }
            surface = null;
            return false;
        }

        /// <summary>
        /// Returns the given normal unchanged when the position has no point or the surface is
        /// null.
        /// </summary>
        private static Vector3D GetWebDirectionsFromIntersectingSurface(SurfaceConceptBase surface, Position position, Vector3D perpendicularVector)
        {
            var adjustedPerpendicularVector = perpendicularVector;
            if (!position.Point.HasValue || surface == null)
            {
                return adjustedPerpendicularVector;
            }
            var point = position.Point.Value;
            return GetWebDirectionsFromIntersectingSurface(surface, perpendicularVector, point);
        }

        /// <summary>
        /// Cuts the surface with the plane of constant X through the point and collects the two
        /// tangent directions of the cut curve there. It returns the unit candidate closest to the
        /// normal if that is under 75 degrees; otherwise the normal is returned unchanged.
        /// </summary>
        private static Vector3D GetWebDirectionsFromIntersectingSurface(SurfaceConceptBase surface, Vector3D perpendicularVector, Point3D point)
        {
            var adjustedPerpendicularVector = perpendicularVector;
            if (surface == null)
            {
                return adjustedPerpendicularVector;
            }
            // Yields either an empty list or two directions, one pointing each way along the
            // curve. So the Count > 1 test below passes exactly when the point was found on or
            // near a cut curve.
            var surfaceIntersectionVectors = GetDirectionInAndOutAtSurfaceIntersection(surface, point);
            var directions = surfaceIntersectionVectors.Select(n => new { Direction = n, Angle = Vector3D.AngleBetween(perpendicularVector, n) }).ToList();
            if (directions.Count > 1)
            {
                var dir = directions
                    .Where(d => !Double.IsNaN(d.Angle))
                    .Where(d => d.Angle < _maxAngleForIntersectingPanel)
                    .OrderBy(d => d.Angle)
                    .FirstOrDefault();
                if (dir != null)
                {
                    adjustedPerpendicularVector = dir.Direction.Normalized();
                }
            }
            return adjustedPerpendicularVector;
        }
          
        /// <summary>
        /// Returns two tangent directions of the surface's X-plane cut at the point: the first
        /// points back along the curve, the second forward. A first pass looks for a curve passing
        /// through the point; if none does, a second pass accepts a curve whose nearer end lies
        /// close to the point. An empty list means no cut curve was near the point.
        /// </summary>
        private static List<Vector3D> GetDirectionInAndOutAtSurfaceIntersection(SurfaceConceptBase intersectingSurface, Point3D point)
        {
            // Five internal points per face are requested for the intersection.
            var intersectionOptions = new SurfaceIntersectionOptions() { NumberOfInternalFacePoints = 5 };
            var listListFaceIntersectEntry = intersectingSurface.Surface.IntersectPlane(string.Empty, new PlaneObject(EnumIntersectPlane.X, point.X), intersectionOptions);
            foreach (var curve in
                listListFaceIntersectEntry.Select(entries => entries.Curve))
            {
                {
                    // Segments are built on demand because the on-curve test and the segment
                    // tangents below need them.
                    if (curve.Segments.Count <= 0)
                    {
                        curve.CreateCurveSegments();
                    }

                    // Gives the segment index and parameter of the point, within the snap
                    // tolerance.
                    if (curve.ICurvePointOnCurve(new CurvePoint(point), out double tParameter, out _, out int iSegment, Tolerance.Snap))
                    {
                        var segment = curve.Segments[iSegment];
                        // At the start of the first segment there is no incoming tangent, so the
                        // outgoing one is used both ways. At a later segment start, the reversed
                        // incoming tangent and the outgoing tangent describe the two sides of a
                        // possible kink.
                        if (segment.StartPoint.DistanceToSquared(point) < Tolerance.SnapSquared)
                        {
                            if (iSegment == 0)
                            {
                                return new List<Vector3D>() { -1 * segment.StartPoint.DirectionOut, (Vector3D)segment.StartPoint.DirectionOut };
                            }
                            return new List<Vector3D>() { -1 * segment.StartPoint.DirectionIn, (Vector3D)segment.StartPoint.DirectionOut };
                        }
                        // At a segment end the mirror rule holds. The last segment has only an
                        // incoming tangent, used both ways; elsewhere the reversed incoming
                        // tangent and the outgoing tangent are returned.
                        if (segment.EndPoint.DistanceToSquared(point) < Tolerance.SnapSquared)
                        {
                            if (iSegment == curve.Segments.Count - 1)
                            {
                                return new List<Vector3D>() { -1 * segment.EndPoint.DirectionIn, (Vector3D)segment.EndPoint.DirectionIn };
                            }
                            return new List<Vector3D>() { -1 * segment.EndPoint.DirectionIn, (Vector3D)segment.EndPoint.DirectionOut };
                        }

                        // Inside a segment, the tangent at the found parameter is returned in both
                        // senses.
                        Vector3D directionOut = curve.Segments[iSegment].GetDirectionVector(tParameter, point, false);
                        return new List<Vector3D>() { -1 * directionOut, directionOut };

                    }
                }
            }
            // Fallback when the point is not on any cut curve. The nearer end of a curve is
            // accepted if its squared distance is under Tolerance.Snap, and its outgoing (start)
            // or incoming (end) tangent is returned in both senses. Ends at equal distance match
            // neither test.
            foreach (var curve in
                listListFaceIntersectEntry.Select(entries => entries.Curve))
            {
                {
                    var distanceStart = curve.CurvePoints[0].DistanceToSquared(point);
                    var distanceEnd = curve.CurvePoints[curve.CurvePoints.Count - 1].DistanceToSquared(point);
                    if (distanceStart < distanceEnd && distanceStart < Tolerance.Snap)
                    {
                        return new List<Vector3D>() { -1 * curve.CurvePoints[0].DirectionOut, (Vector3D)curve.CurvePoints[0].DirectionOut };
                    }
                    if (distanceEnd < distanceStart && distanceEnd < Tolerance.Snap)
                    {
                        var curvePoint = curve.CurvePoints[curve.CurvePoints.Count - 1];
                        return new List<Vector3D>() { -1 * curvePoint.DirectionIn, (Vector3D)curvePoint.DirectionIn };
                    }
                }
            }
            return new List<Vector3D>();
        }

        /// <summary>
        /// Replaces the first and last sampled points by the exact start or end point when they lie
        /// within snap distance of either. Both ends are tried because the samples may run against
        /// the edge direction, and the start is tested before the end. A list with fewer than two
        /// points is left untouched.
        /// </summary>
        public static void CorrectStartAndEndPoint(List<CurvePoint> curvePoints, CurvePoint startPoint, CurvePoint endPoint)
        {
            if (curvePoints.Count > 1)
            {
                if (curvePoints.First().DistanceToSquared(startPoint) < Tolerance.SnapSquared)
                {
                    curvePoints[0] = startPoint;
                }
                else if (curvePoints.First().DistanceToSquared(endPoint) < Tolerance.SnapSquared)
                {
                    curvePoints[0] = endPoint;
                }

                if (curvePoints.Last().DistanceToSquared(startPoint) < Tolerance.SnapSquared)
                {
                    curvePoints[curvePoints.Count - 1] = startPoint;
                }
                else if (curvePoints.Last().DistanceToSquared(endPoint) < Tolerance.SnapSquared)
                {
                    curvePoints[curvePoints.Count - 1] = endPoint;
                }
            }
        }

        /// <summary>
        /// Appends sampled curve points, with matching tangent and normal vectors, for every
        /// co-edge of the stiffener path in order, so the three output lists stay index-aligned.
        /// Normals are turned to the web orientation by the same rules as
        /// AdjustVectorToWebOrientation. With removeDuplicates, every co-edge after the first drops
        /// its first sample, which coincides with the previous co-edge's last one.
        /// </summary>
        public static void GetGeometry(Stiffener stiffener, List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool removeDuplicates = false)
        {
            for (int i = 0; i < stiffener.Path.Wire.CoEdges.Count; i++)
            {
                var coEdge = stiffener.Path.Wire.CoEdges[i];
                List<CurvePoint> cpoints = new List<CurvePoint>();
                List<Vector3D> dirVectors = new List<Vector3D>();
                List<Vector3D> nVectors = new List<Vector3D>();
                // Sample count is 2 for a straight edge. Short curved edges (t length under 3)
                // that have mesh points use the mesh-point count. Otherwise it is about one point
                // per 0.1 of t length plus one, capped at 150, or at 70 when t length is under 4.
                // Example: t length 30 gives about 301, capped to 150.
                if (coEdge.SurfaceEdge.IsEdgeStraight())
                {
                    coEdge.GetGeometry(cpoints, dirVectors, nVectors, 2, false);
                }
                else
                {
                    var tParameterLength = coEdge.SurfaceEdge.GetTParameterLength();
                    if (tParameterLength < 3.0 && coEdge.SurfaceEdge.GetNumberOfMeshPoints() > 0)
                    {
                        coEdge.GetGeometry(cpoints, dirVectors, nVectors, coEdge.SurfaceEdge.GetNumberOfMeshPoints(), false);
                    }
                    else
                    {
                        var numPoints = (int)(tParameterLength / 0.1) + 1;
                        if (tParameterLength < 4.0 && numPoints > 70) //tParameterLength < 4.0 at least, small brackets should not get an awful amount of points
                        {
                            numPoints = 70;
                        }
                        else if (numPoints > 150)
                        {
                            numPoints = 150;
                        }
                        coEdge.GetGeometry(cpoints, dirVectors, nVectors, numPoints, false);
                    }
                }
                // Snaps the sampled ends to the exact edge end points before normals are adjusted
                // and the lists appended.
                CorrectStartAndEndPoint(cpoints, coEdge.SurfaceEdge.GetStartPoint(), coEdge.SurfaceEdge.GetEndPoint());
                // Longitudinal stiffeners with a horizontal or vertical web use the edge curve to
                // level the normal. Transverse stiffeners in a cross-section part snap only to
                // global X, Y or Z, and all others may also use in-plane X, Y or Z.
                if (stiffener.Type == StiffenerType.Longitudinal && (stiffener.WebOrientationValue == WebOrientations.Horizontal || stiffener.WebOrientationValue == WebOrientations.Vertical))
                {
                    for (int n = 0; n < nVectors.Count; n++)
                    {
                        nVectors[n] = Vector3DHelper.AdjustVectorToHorizontalOrVertical(nVectors[n], coEdge.Edge.Edges[0].CurveReference.Curve,
                            stiffener.WebOrientationValue == WebOrientations.Horizontal, stiffener.WebOrientationValue == WebOrientations.Vertical, true);
                    }
                }
                else if (stiffener.Type == StiffenerType.Transverse && stiffener.ParentPart is ICrossSectionPart)
                {
                    for (int n = 0; n < nVectors.Count; n++)
                    {
                        nVectors[n] = Vector3DHelper.AdjustVectorToGlobalDirection(nVectors[n],
                            stiffener.WebOrientationValue == WebOrientations.GlobalX,
                            stiffener.WebOrientationValue == WebOrientations.GlobalY,
                            stiffener.WebOrientationValue == WebOrientations.GlobalZ, true);
                    }
                }
                else
                {
                    for (int n = 0; n < nVectors.Count; n++)
                    {
                        nVectors[n] = Vector3DHelper.AdjustVectorToGlobalDirection(nVectors[n],
                            stiffener.WebOrientationValue == WebOrientations.GlobalX,
                            stiffener.WebOrientationValue == WebOrientations.GlobalY,
                            stiffener.WebOrientationValue == WebOrientations.GlobalZ,
                            stiffener.WebOrientationValue == WebOrientations.InPlaneX,
                            stiffener.WebOrientationValue == WebOrientations.InPlaneY,
                            stiffener.WebOrientationValue == WebOrientations.InPlaneZ, true);
                    }
                }
                // When duplicates are removed, a co-edge with a single sample adds nothing, since
                // dropping its first sample leaves nothing.
                if (!removeDuplicates || i == 0)
                {
                    curvePoints.AddRange(cpoints);
                    directionVectors.AddRange(dirVectors);
                    normalVectors.AddRange(nVectors);
                }
                else if (cpoints.Count > 1)
                {
                    curvePoints.AddRange(cpoints.GetRange(1, cpoints.Count - 1));
                    directionVectors.AddRange(dirVectors.GetRange(1, dirVectors.Count - 1));
                    normalVectors.AddRange(nVectors.GetRange(1, nVectors.Count - 1));
                }
            }
        }

        /// <summary>
        /// Finds the first path co-edge holding the point within snap tolerance and returns the
        /// path tangent, the approximate panel normal and the web direction there. The web
        /// direction is the normal, turned to the web orientation when adjust is set and reversed
        /// for a back-side stiffener. If no co-edge holds the point, all three stay
        /// Vector3D.Undefined.
        /// </summary>
        public static void GetDirectionsAtPoint(Stiffener stiffener, Point3D point, 
            out Vector3D pathDirection, out Vector3D webDirection, out Vector3D panelNormal, bool adjust)
        {
            pathDirection = Vector3D.Undefined;
            webDirection = Vector3D.Undefined;
            panelNormal = Vector3D.Undefined;
            for (int i = 0; i < stiffener.Path.Wire.CoEdges.Count; i++)
            {
                RefCoEdge coEdge = stiffener.Path.Wire.CoEdges[i];
                if (coEdge.SurfaceEdge.IsPointOnEdge(point, Tolerance.Snap))
                {
                    pathDirection = coEdge.SurfaceEdge.Curve.GetDirectionVector(point);
                    var vector = coEdge.SurfaceEdge.CurveReference.GetApproximateSurfaceNormal(coEdge.SurfaceEdge, point);
                    panelNormal = vector;
                    if (adjust)
                    {
                        vector = AdjustVectorToWebOrientation(stiffener, vector, coEdge.Edge.Edges[0].CurveReference.Curve);
                    }
                    webDirection = vector;
                    if (stiffener.PanelSideValue == PanelSides.BackSide)
                    {
                        webDirection *= -1;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Turns a normal to the stiffener's web orientation. For longitudinal stiffeners with a
        /// horizontal or vertical web it is levelled along the curve. For transverse stiffeners in
        /// a cross-section part it is snapped to a global axis, and for the rest to a global or
        /// in-plane axis.
        /// </summary>
        public static Vector3D AdjustVectorToWebOrientation(Stiffener stiffener, Vector3D v,
            Curve curve)
        {
            if (stiffener.Type == StiffenerType.Longitudinal && (stiffener.WebOrientationValue == WebOrientations.Horizontal || stiffener.WebOrientationValue == WebOrientations.Vertical))
            {
                v = Vector3DHelper.AdjustVectorToHorizontalOrVertical(v, curve,
                    stiffener.WebOrientationValue == WebOrientations.Horizontal, stiffener.WebOrientationValue == WebOrientations.Vertical, true);
            }
            else if (stiffener.Type == StiffenerType.Transverse && stiffener.ParentPart is ICrossSectionPart)
            {
                v = Vector3DHelper.AdjustVectorToGlobalDirection(v,
                    stiffener.WebOrientationValue == WebOrientations.GlobalX,
                    stiffener.WebOrientationValue == WebOrientations.GlobalY,
                    stiffener.WebOrientationValue == WebOrientations.GlobalZ, true);
            }
            else
            {
                v = Vector3DHelper.AdjustVectorToGlobalDirection(v,
                    stiffener.WebOrientationValue == WebOrientations.GlobalX,
                    stiffener.WebOrientationValue == WebOrientations.GlobalY,
                    stiffener.WebOrientationValue == WebOrientations.GlobalZ,
                    stiffener.WebOrientationValue == WebOrientations.InPlaneX,
                    stiffener.WebOrientationValue == WebOrientations.InPlaneY,
                    stiffener.WebOrientationValue == WebOrientations.InPlaneZ, true);
            }
            return v;
        }

        /// <summary>
        /// For a transverse stiffener, finds which sampled end matches the path start and which the
        /// path end, and computes the vectors to the top of the web at both ends. For
        /// non-main-frame stiffeners with positions, these are written back as the end normals.
        /// isReverse reports that the samples run from path end to path start, and
        /// ModifyVectorsToTopline needs it.
        /// </summary>
        public static void GetWebDirections(Stiffener stiffener, List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors,
            out bool isReverse, out Vector3DS webDirStart, out Vector3DS webDirEnd)
        {
            webDirStart = (Vector3DS)Vector3D.Null;
            webDirEnd = (Vector3DS)Vector3D.Null;
            isReverse = false;
            // Other stiffener types and empty sample lists leave both end vectors as Vector3D.Null
            // and isReverse false.
            if (stiffener.Type != StiffenerType.Transverse || curvePoints == null || curvePoints.Count <= 0)
            {
                return;
            }
            // Without PathPositions there are no end references, so each end vector is just the
            // end normal times the web height.
            PathPositions pathPositions = stiffener.Path as PathPositions;
            // A back-side stiffener has its web on the other side of the normal, so the normal is
            // negated before use and the sign is reapplied when normals are written back.
            var webOrientation = stiffener.PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;
            LengthParameter la = stiffener.ProfilePropertyEntries[0].Properties.WebHeight;
            // Main-frame stiffeners pass their lower and upper bracket heights as the radius for
            // the node-curve refinement; others pass the web height.
            LengthParameter lowerBracketLa = stiffener.IsMainFrameStiffener ? stiffener.MainFrameEndBrackets.LowerBracketLa : la;
            LengthParameter upperBracketLa = stiffener.IsMainFrameStiffener ? stiffener.MainFrameEndBrackets.UpperBracketLa : la;
            // The path start is compared with the first sample, then with the last; a match with
            // the last means the samples are reversed.
            if ((stiffener.Path.StartPoint - curvePoints.First().Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                if (pathPositions != null)
                {
                    webDirStart = GetVector3DToTopOfStiffener(pathPositions.StartPosition, normalVectors[0] * webOrientation, lowerBracketLa, la);
                }
                else
                {
                    webDirStart = (Vector3DS)(normalVectors[0] * webOrientation * stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter);
                }
            }
            else if ((stiffener.Path.StartPoint - curvePoints.Last().Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                if (pathPositions != null)
                {
                    webDirStart = GetVector3DToTopOfStiffener(pathPositions.StartPosition, normalVectors[normalVectors.Count - 1] * webOrientation, lowerBracketLa, la);
                }
                else
                {
                    webDirStart = (Vector3DS)(normalVectors[normalVectors.Count - 1] * webOrientation * stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter);
                }
                isReverse = true;
            }
            // The path end matching the first sample also marks the samples as reversed. If
            // neither end matches, that end vector stays Vector3D.Null.
            if ((stiffener.Path.EndPoint - curvePoints.First().Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                if (pathPositions != null)
                {
                    webDirEnd = GetVector3DToTopOfStiffener(pathPositions.EndPosition, normalVectors[0] * webOrientation, upperBracketLa, la);
                }
                else
                {
                    webDirEnd = (Vector3DS)(normalVectors[0] * webOrientation * stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter);
                }
                isReverse = true;
            }
            else if ((stiffener.Path.EndPoint - curvePoints.Last().Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                if (pathPositions != null)
                {
                    webDirEnd = GetVector3DToTopOfStiffener(pathPositions.EndPosition, normalVectors[normalVectors.Count - 1] * webOrientation, upperBracketLa, la);
                }
                else
                {
                    webDirEnd = (Vector3DS)(normalVectors[normalVectors.Count - 1] * webOrientation * stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter);
                }
            }

            // Main-frame stiffeners and paths without positions keep their sampled normals.
            if (pathPositions == null || stiffener.IsMainFrameStiffener)
            {
                return;
            }
            // Dividing by the web height and reapplying the panel-side sign turns each end vector
            // back into a normal-convention vector. The top point is then still sample + normal *
            // sign * webHeight. When the samples are reversed, the start vector goes to the last
            // index.
            if (isReverse)
            {
                normalVectors[normalVectors.Count - 1] = webDirStart * webOrientation / stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
                normalVectors[0] = webDirEnd * webOrientation / stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            }
            else
            {
                normalVectors[0] = webDirStart * webOrientation / stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
                normalVectors[normalVectors.Count - 1] = webDirEnd * webOrientation / stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;
            }
        }

        /// <summary>
        /// Rebuilds the three parallel lists in place for a transverse stiffener, working on the
        /// line through the tops of the web. Normals at coinciding samples are merged and
        /// coinciding duplicates dropped. Interior tops whose web line crosses the web at either
        /// path end are pulled onto that end's web top. isReverse must match GetWebDirections so
        /// the right list end is taken as the path start.
        /// </summary>
        public static void ModifyVectorsToTopline(Stiffener stiffener, 
            List<CurvePoint> curvePoints, List<Vector3D> directionVectors, List<Vector3D> normalVectors, bool isReverse)
        {
            if (stiffener.Type != StiffenerType.Transverse || curvePoints == null || curvePoints.Count <= 0)
            {
                return;
            }

            // Where two consecutive samples coincide, both normals become the unit bisector
            // stretched by 1/cos of the angle to each original normal. Example: normals 90 degrees
            // apart give 45 degrees each and a length of about 1.414. Angles of 89 degrees or
            // more, or stretches of 5 or more, keep the unit bisector.
            for (int i = 1; i < curvePoints.Count; i++)
            {
                if ((curvePoints[i].Point3D - curvePoints[i - 1].Point3D).LengthSquared < Tolerance.SnapSquared)
                {
                    var vector = (Vector3DS)((normalVectors[i] + normalVectors[i - 1]) / 2);
                    vector.Normalize();
                    var angle = Vector3D.AngleBetween(normalVectors[i], vector);
                    var scalar = angle < 89 ? 1 / Math.Cos(angle * Math.PI / 180) : 1.0;
                    normalVectors[i] = scalar < 5.0 ? vector * scalar : vector;
                    angle = Vector3D.AngleBetween(normalVectors[i - 1], vector);
                    scalar = angle < 89 ? 1 / Math.Cos(angle * Math.PI / 180) : 1.0;
                    normalVectors[i - 1] = scalar < 5.0 ? vector * scalar : vector;
                }
            }
            
            // Fewer than two samples leave nothing to filter.
            if (curvePoints.Count < 2)
            {
                return;
            }
            var webOrientation = stiffener.PanelSideValue == PanelSides.BackSide ? -1.0 : 1.0;
            List<CurvePoint> cPoints = new List<CurvePoint>();
            List<Vector3D> dirVectors = new List<Vector3D>();
            List<Vector3D> nVectors = new List<Vector3D>();
            double webHeight = stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMeter;

            Point3D start = stiffener.Path.StartPoint;
            // Start and end guide segments run a length of 5 from the path ends along the end
            // normals, taken from the other list end when reversed. A guide is shortened to the
            // web height once a crossing with it is found.
            Point3D startPoint = start + (isReverse ? normalVectors.Last() : normalVectors.First()) * webOrientation * 5;
            Point3D end = stiffener.Path.EndPoint;
            Point3D endPoint = end + (isReverse ? normalVectors.First() : normalVectors.Last()) * webOrientation * 5;
            // The first and last samples are always kept. Interior samples are kept only when the
            // next sample does not coincide with them.
            cPoints.Add(curvePoints[0]);
            dirVectors.Add(directionVectors[0]);
            nVectors.Add(normalVectors[0]);

            Point3D pPoint = new Point3D();
            for (int i = 1; i < curvePoints.Count - 1; i++)
            {
                Point3D p0 = curvePoints[i].Point3D;
                Vector3D nVector = normalVectors[i] * webOrientation;

                if ((curvePoints[i + 1].Point3D - p0).LengthSquared <= Tolerance.SnapSquared)
                {
                    continue;
                }
                cPoints.Add(curvePoints[i]);
                dirVectors.Add(directionVectors[i]);
                nVectors.Add(normalVectors[i]);

                // Top of the web at this sample, using its current normal.
                Point3D p1 = p0 + nVector * webHeight;

                // If this web line crosses the start guide, the guide is cut to web height and
                // this sample's normal becomes (startPoint - p0) * sign / webHeight. This gives p0
                // + normal * sign * webHeight = startPoint, so the top lands on the start web's
                // top. The end guide is tested only when the start guide is not crossed.
                if (Poly3D.IntersectTwoLineSegments(p0, p1, start, startPoint, Tolerance.Snap, out pPoint))
                {
                    startPoint = start + (isReverse ? normalVectors.Last() : normalVectors.First()) * webOrientation * webHeight;
                    normalVectors[i] = nVectors[nVectors.Count - 1] = (startPoint - p0) * webOrientation / webHeight;
                }
                else if (Poly3D.IntersectTwoLineSegments(p0, p1, end, endPoint, Tolerance.Snap, out pPoint))
                {
                    endPoint = end + (isReverse ? normalVectors.First() : normalVectors.Last()) * webOrientation * webHeight;
                    normalVectors[i] = nVectors[nVectors.Count - 1] = (endPoint - p0) * webOrientation / webHeight;
                }
            }
            // The last sample is added after the loop, so a two-sample list comes through
            // unchanged.
            cPoints.Add(curvePoints[curvePoints.Count - 1]);
            dirVectors.Add(directionVectors[directionVectors.Count - 1]);
            nVectors.Add(normalVectors[normalVectors.Count - 1]);

            // The caller's lists are cleared and refilled, so anything holding them sees the
            // filtered data.
            curvePoints.Clear();
            normalVectors.Clear();
            directionVectors.Clear();
            curvePoints.AddRange(cPoints);
            normalVectors.AddRange(nVectors);
            directionVectors.AddRange(dirVectors);
        }

        /// <summary>
        /// Returns the point in Y and Z on the circle of radius h around sidePoint where a line
        /// from laPoint touches the circle; lower picks which of the two tangent points. Example:
        /// with equal X, laPoint 2 below sidePoint in Z and h = 1 give offsets (0.866, -0.5) for
        /// lower false and (-0.866, -0.5) for lower true, both at right angles to the line from
        /// laPoint.
        /// </summary>
        public static Point3D GetHPoint(Point3DS sidePoint, Point3D laPoint, double h, bool lower)
        {
            Point3DS hPoint = sidePoint;
            double lowerSign = lower ? -1 : 1;
            Vector3DS distVector = sidePoint - laPoint;
            // discr is the squared tangent length; when laPoint lies on or inside the circle, no
            // tangent exists.
            double discr = distVector.LengthSquared - (h * h);
            if (discr <= 0)
            {
                //non existing, point of laPoint is at minimal distance from side
                return hPoint;
            }
            double discr_sqr = Math.Sqrt(discr);
            // u and t are the Y and Z parts of the unit offset from sidePoint. They satisfy u * dY
            // + t * dZ = -h, which makes the offset perpendicular to the line from laPoint.
            double u = (-distVector.Y + (distVector.Z * lowerSign * discr_sqr / h)) * h / (h * h + discr);
            double t = ((discr_sqr * lowerSign * u) - distVector.Z) / h;
            hPoint.Y += (h * u);
            hPoint.Z += (h * t);
            return hPoint;
        }

        /// <summary>
        /// Steps h/2 (zero for negative h) from sidePoint along the bisector of the directions
        /// towards othersidePoint and laPoint. Example: directions +Y and +Z with h = 0.4 give
        /// sidePoint + 0.2 * (0, 0.707, 0.707).
        /// </summary>
        public static Point3D GetHPointAngleBisect(Point3D sidePoint, Point3D othersidePoint, Point3D laPoint, double h)
        {
            var s = (Vector3DS)(othersidePoint - sidePoint);
            s.Normalize();
            var a = (Vector3DS)(laPoint - sidePoint);
            a.Normalize();
            var v = (Vector3DS)(s + a);
            v.Normalize();
            return sidePoint + Math.Max(0, h) / 2 * v;
        }

        /// <summary>
        /// Uses only the direction of the bisector from GetHPointAngleBisect and stretches it by
        /// webHeight / cos(angle to normalVector), so the bracket point's component along a unit
        /// normalVector equals webHeight. Example: a bisector 45 degrees off the normal with
        /// webHeight 0.2 gives a distance of about 0.283.
        /// </summary>
        public static Point3D GetBracketPoint(Point3D sidePoint, Point3D othersidePoint, Point3D laPoint, double h, Vector3D normalVector, double webHeight)
        {
            var vector = (Vector3DS)(GetHPointAngleBisect(sidePoint, othersidePoint, laPoint, h) - sidePoint);
            vector.Normalize();
            var angle = Vector3D.AngleBetween(normalVector, vector);
            var scalar = webHeight / Math.Cos(angle * Math.PI / 180);
            return sidePoint + scalar * vector;
        }

        /// <summary>
        /// Replaces the direction by the unit YZ direction from middlePoint to where the curve
        /// crosses a half circle of the given radius on the direction's side. This happens only
        /// when the direction is not parallel or antiparallel to the panel normal within
        /// Tolerance.MinAngleGrad. With no crossing, the direction is kept.
        /// </summary>
        private static void ModifyDirectionToCurveIntersection(this Curve curve, Point3D middlePoint, double radiusInMeter, Vector3D perpendicularVector, ref Vector3D direction)
        {
            var intersectionPoint =  IntersectCurveSemiCircle(curve, middlePoint, radiusInMeter, direction);
            if (intersectionPoint == null)
            {
                return;
            }
            // The X difference is dropped, so the new direction lies in the plane of constant X.
            var directionVectorModified = new Vector3D(0, intersectionPoint.Point3D.Y - middlePoint.Y, intersectionPoint.Point3D.Z - middlePoint.Z).Normalized();

            var angle = Vector3D.AngleBetween(perpendicularVector, direction);
            if (angle > Tolerance.MinAngleGrad && angle < 180 -Tolerance.MinAngleGrad)
            {
                direction = directionVectorModified;
            }
        }

        /// <summary>
        /// Builds a cubic curve in the plane of constant X through three points of the half circle
        /// of the given radius around middlePoint: one side, the tip along direction, and the other
        /// side. Each point gets a fixed tangent (direction, the side vector reversed, then
        /// direction reversed) so the spline follows the arc. Its intersection with the curve is
        /// returned, and a radius of zero or less returns null.
        /// </summary>
        private static CurvePoint IntersectCurveSemiCircle(this Curve curve, Point3D middlePoint, double radiusInMeter, Vector3D direction)
        {
            if (radiusInMeter <= 0)
            {
                return null;
            }
            // Rotates the YZ part of direction by 90 degrees. Example: direction (0, 0, 1), middle
            // Y = Z = 0 and radius 0.5 give points at Y,Z (-0.5, 0), (0, 0.5) and (0.5, 0).
            var normalVector = new Vector2D(-direction.Z, direction.Y);
            //make curve in plane x
            Curve curveOnX = new Curve()
            {
                ProjectionPlane = EnumProjection.X,
                DoSortCurvePoints = false,
                SplineType = EnumSplineType.Cubic,
            };            
            List<double> projCoords = new List<double> { curve.BoundingBox.MaxPoint.X };
            curveOnX.CreateProjectionPoint(projCoords);
            curveOnX.CreateProjectionSegments();
            curveOnX.CurvePlane = EnumProjection.YZ;

            //y,z coordiantes
            List<double> coordinateInPlaneOfThePath = new List<double> { middlePoint.Y + normalVector.X * radiusInMeter, middlePoint.Z + normalVector.Y * radiusInMeter };
            CurvePoint curvePoint = curveOnX.CreateCurvePoint(coordinateInPlaneOfThePath);
            curvePoint.AngleInCode = EnumAngleCode.VectorGiven;
            curvePoint.DirectionIn = new Vector3D(0, direction.Y, direction.Z);
            curvePoint.AngleOutCode = EnumAngleCode.VectorGiven;
            curvePoint.DirectionOut = new Vector3D(0, direction.Y, direction.Z);

            List<double> coordinate2 = new List<double> { middlePoint.Y + direction.Y * radiusInMeter, middlePoint.Z + direction.Z * radiusInMeter };
            CurvePoint secondiCurvePoint = curveOnX.CreateCurvePoint(coordinate2);
            secondiCurvePoint.AngleInCode = EnumAngleCode.VectorGiven;
            secondiCurvePoint.DirectionIn = new Vector3D(0, -normalVector.X, -normalVector.Y);
            secondiCurvePoint.AngleOutCode = EnumAngleCode.VectorGiven;
            secondiCurvePoint.DirectionOut = new Vector3D(0, -normalVector.X, -normalVector.Y);

            List<double> coordinate3 = new List<double> { middlePoint.Y - normalVector.X * radiusInMeter, middlePoint.Z - normalVector.Y * radiusInMeter };
            CurvePoint thirdCurvePoint = curveOnX.CreateCurvePoint(coordinate3);
            thirdCurvePoint.AngleInCode = EnumAngleCode.VectorGiven;
            thirdCurvePoint.DirectionIn = new Vector3D(0, -direction.Y, -direction.Z);
            thirdCurvePoint.AngleOutCode = EnumAngleCode.VectorGiven;
            thirdCurvePoint.DirectionOut = new Vector3D(0, -direction.Y, -direction.Z);
            curveOnX.CreateCurveSegments();
            return curveOnX.IntersectCurveCurve(curve);
        }
    }
}
