/*
 * Builds face plates on a panel, either right away from clicked points or as a concept path (click
 * points or object references) whose wire of co-edges is filled in later by
 * BuildFacePlateGeometry. Click points are matched against cutout curves, free boundary edges and
 * limit edges of the panel's plate topology. References are resolved to their curves and then to
 * the edges on those curves. SetFacePlateWire orders the found co-edges into a loop or chain and
 * sets their directions. When start and end points are known, it trims the wire through
 * GetSplitWires and CreateTrimmedEdge. UpdateFacePlatesEdgeIds later copies the resulting edge ids
 * onto each face plate.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class CreateFacePlateHelper
    {
        /// <summary>
        /// Adds face plate to panel by clicking on several points
        /// </summary>
        /// <param name="panel">  Panel</param>
        /// <param name="stiffenerValues">properties for the face plate</param>
        /// <param name="pointList">Points</param>
        public static void AddFacePlate(Panel panel, Stiffener stiffenerValues, List<Point3D> pointList, double tolerance)
        {
            // Validation runs before any model change, so an empty point list returns before a
            // group is created; the failure is silent because this method returns nothing.
            if (ValidateClickPoints(pointList).Status == ResultStatus.Error)
            {
                return;
            }

            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // Edges are searched before anything is created, so when no edge matches the
                    // clicks the panel gets no empty face plate group.
                    var coEdges = GetApplicableEdges(panel, pointList, tolerance);

                    if (coEdges == null || coEdges.Count == 0)
                    {
                        return;
                    }

                    using (new InitializationScope(false, false))
                    {
                        // Each call creates a new group holding one face plate. Names use the
                        // count before creation, so a panel that already has two groups gets
                        // "FacePlateGroup2".
                        var facePlateGroup =
                            panel.CreateFacePlateGroup("FacePlateGroup" +
                                                                                  panel.FacePlateGroups.Count);
                        var facePlate = facePlateGroup.CreateFacePlate("FacePlate" +
                                                                       facePlateGroup.FacePlates.Count);

                        // Gives the template a path of the same kind as the one built below before
                        // the template is passed to PrepareGroup.
                        if (stiffenerValues.Path == null)
                        {
                            stiffenerValues.CreatePath<PathClickData>();
                        }

                        CreateStiffenerHelper.PrepareGroup(facePlate, stiffenerValues, 1);
                        // The last stiffener in the face plate's group receives the new path,
                        // which stores both the edges and the click points.
                        var stiffener = facePlate.StiffenerGroup.Stiffeners[facePlate.StiffenerGroup.Stiffeners.Count - 1];
                        var path = new PathClickData(stiffener, "FacePlatePath");
                        stiffener.Path = path;
                        // The co-edges go into the wire in the order GetApplicableEdges found
                        // them, without the loop sorting, direction setting and trimming that
                        // SetFacePlateWire performs.
                        path.Wire.CoEdges.AddRange(coEdges);
                        path.ClickPoints.AddRange(pointList);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, so the caller cannot tell from this void method
                // whether the face plate was added.
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Unlike AddFacePlate, stores only the click points on a PathClickData path and leaves the
        /// wire empty; BuildFacePlateGeometry derives the edges from these points later. Only
        /// emptiness of the list is checked here.
        /// </summary>
        public static void CreateFacePlateConcept(Panel panel, Stiffener stiffenerValues, List<Point3D> pointList)
        {
            if (ValidateClickPoints(pointList).Status == ResultStatus.Error)
            {
                return;
            }

            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    using (new InitializationScope(false, false))
                    {
                        var facePlateGroup =
                            panel.CreateFacePlateGroup("FacePlateGroup" +
                                                                                  panel.FacePlateGroups.Count);
                        var facePlate = facePlateGroup.CreateFacePlate("FacePlate" +
                                                                       facePlateGroup.FacePlates.Count);

                        if (stiffenerValues.Path == null)
                        {
                            stiffenerValues.CreatePath<PathClickData>();
                        }

                        CreateStiffenerHelper.PrepareGroup(facePlate, stiffenerValues, 1);
                        var stiffener = facePlate.StiffenerGroup.Stiffeners[facePlate.StiffenerGroup.Stiffeners.Count - 1];
                        var path = new PathClickData(stiffener, "FacePlatePath");
                        stiffener.Path = path;
                        path.ClickPoints.AddRange(pointList);
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Adds face plate to panel by clicking on several points.
        /// Added face plate will not have edges in wire, but will hold information on path.
        /// </summary>
        /// <param name="panel">  Panel</param>
        /// <param name="stiffenerValues">properties for the face plate</param>
        /// <param name="references">Path references</param>
        public static ResultItem CreateFacePlateConcept(Panel panel, Stiffener stiffenerValues, List<ReferencePathObject> references,
            Point3D? startPoint = null, Point3D? endPoint = null, Point3D? pointOnFacePlate = null)
        {
            var validationResult = ValidatePathReferences(references);
            if (validationResult.Status == ResultStatus.Error)
            {
                // The validation result is returned unchanged, so the caller gets the message
                // about empty references.
                return validationResult;
            }

            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    using (new InitializationScope(false, false))
                    {
                        var facePlateGroup = panel.CreateFacePlateGroup("FacePlateGroup" + panel.FacePlateGroups.Count);
                        var facePlate = facePlateGroup.CreateFacePlate("FacePlate" + facePlateGroup.FacePlates.Count);

                        if (stiffenerValues.Path == null)
                        {
                            stiffenerValues.CreatePath<ReferencePath>();
                        }

                        CreateStiffenerHelper.PrepareGroup(facePlate, stiffenerValues, 1);
                        var stiffener = facePlate.StiffenerGroup.Stiffeners[facePlate.StiffenerGroup.Stiffeners.Count - 1];
                        var path = new ReferencePath(stiffener, "FacePlatePath");
                        stiffener.Path = path;

                        // References are added in the given order. GetEdgesFromPlateTopology later
                        // drops curves that two references share.
                        foreach (var reference in references)
                        {
                            path.AddObjectReference(reference);
                        }

                        // ShouldTrimEdges reads these nullable points. Trimming happens only when
                        // both start and end are set and lie more than the snap tolerance apart,
                        // and the point on the face plate picks which side of a closed loop is
                        // kept.
                        path.StartPointOverride = startPoint;
                        path.EndPointOverride = endPoint;
                        path.PointOnPath = pointOnFacePlate;

                        // Returning inside the using blocks disposes both scopes before the caller
                        // sees the result.
                        return new ResultItem { Status = ResultStatus.Completed, ObjectCreated = facePlate };
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), ex);
                return new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding stiffener: " + ex.Message };
            }
        }

        /// <summary>
        /// Second step for concept face plates. It validates the stored path, derives co-edges from
        /// it and writes them into the path's wire through SetFacePlateWire. On success it returns
        /// the FacePlate that owns the stiffener, not the stiffener itself.
        /// </summary>
        public static ResultItem BuildFacePlateGeometry(Panel panel, Stiffener facePlate, double tolerance)
        {
            if(!IsPathValid(facePlate.Path, out string error))
            {
                return new ResultItem { Message = error, Status = ResultStatus.Error };
            }

            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    // Reference paths resolve through plate topology curves. Click paths use the
                    // same matching as AddFacePlate, including the cutout check.
                    var coEdgesOnFacePlate = GetEdgesFromPath(panel, facePlate.Path, tolerance);

                    if (coEdgesOnFacePlate == null || !coEdgesOnFacePlate.Any())
                    {
                        return new ResultItem { Status = ResultStatus.Error, Message = "Could not find edges for given point list." };
                    }

                    SetFacePlateWire(facePlate, coEdgesOnFacePlate);
                }
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ResultItem { Status = ResultStatus.Error, Message = "Error occured when adding face plate: " + e.Message };
            }

            return new ResultItem { Status = ResultStatus.Completed, ObjectCreated = facePlate.GetAncestor<FacePlate>() };
        }

        /// <summary>
        /// Any path type other than the two handled here yields null, which BuildFacePlateGeometry
        /// reports as "Could not find edges".
        /// </summary>
        private static List<RefCoEdge> GetEdgesFromPath(Panel panel, IDataFlowObject path, double tolerance)
        {
            if (path is ReferencePath referencePath)
            {
                return GetEdgesFromPlateTopology(panel, referencePath);
            }

            if (path is PathClickData pathClickData)
            {
                return GetApplicableEdges(panel, pathClickData.ClickPoints, tolerance);
            }

            return null;
        }

        private static bool IsPathValid(PathDefinition path, out string error)
        {
            // A null path, or any other path type, matches no case and falls through to the
            // generic error message below.
            switch (path)
            {
                case PathClickData pathClickData:
                    var result = ValidateClickPoints(pathClickData.ClickPoints);
                    error = result.Message;
                    return result.Status == ResultStatus.Completed;
                case ReferencePath referencePath:
                    var result2 = ValidatePathReferences(referencePath.PathObjectReferences);
                    error = result2.Message;
                    return result2.Status == ResultStatus.Completed;
            }

            error = "Failed to add face plate. Path not defined by points or concept references.";
            return false;
        }

        private static List<RefCoEdge> GetEdgesFromPlateTopology(Panel panel, ReferencePath path)
        {
            var applicableRefCoEdges = new List<RefCoEdge>();
            // One referenced object may yield several curves. Distinct keeps a curve shared by two
            // references from producing its edges twice.
            var distinctCurveReferences = path.PathObjectReferences.SelectMany(r => r.GetCurves(panel, panel.PlateTopology)).Distinct();

            foreach (var curveReference in distinctCurveReferences)
            {
                var edges = GetRefEdgesOnCurve(panel.PlateTopology, curveReference);
         
                foreach (var edge in edges)
                {
                    // Each ref edge becomes a co-edge built on its first surface edge, with
                    // Reverse false and empty UV points; SetFacePlateWire fixes order and
                    // direction later.
                    var refCoEdge = new RefCoEdge
                    {
                        SurfaceEdge = edge.Edges[0],
                        SurfaceFace = null,
                        Edge = edge,
                        StartPoint = new PointUV(),
                        EndPoint = new PointUV(),
                        Reverse = false
                    };
                    
                    applicableRefCoEdges.Add(refCoEdge);
                }
            }

            return applicableRefCoEdges;
        }

        public static void SetFacePlateWire(Stiffener facePlateStiffener, List<RefCoEdge> coEdges)
        {
            // Sorted wire
            var sortedCoEdges = coEdges.ToConnectedLoop();
            // If ToConnectedLoop returns as many co-edges as it was given, that loop order is
            // kept; otherwise the edges are ordered as an open chain by ToConnectedList.
            coEdges = sortedCoEdges.Count == coEdges.Count
                ? sortedCoEdges
                : coEdges.ToConnectedList();

            // Directions are set before trimming because GetSplitWires walks the wire from start
            // to end. They are set again after trimming because the split pieces are new co-edges
            // created with Reverse false.
            coEdges.SetCoEdgeDirectionOnSortedCoEdges();

            // Trim wire
            if (ShouldTrimEdges(facePlateStiffener.Path, out var trim1, out var trim2, out var pointOnFacePlate))
            {
                TrimEdges(coEdges, trim1, trim2, pointOnFacePlate);
                coEdges.SetCoEdgeDirectionOnSortedCoEdges();
            }

            facePlateStiffener.Path.Wire.CoEdges.AddRange(coEdges);
            // Runs after the wire is filled and only touches curve references that have no surface
            // normal vectors yet, so existing normals are not recomputed.
            SetSurfaceNormalVectorsIfMissing(coEdges);
        }

        private static void SetSurfaceNormalVectorsIfMissing(IEnumerable<RefCoEdge> coEdges)
        {
            foreach (var refCoEdge in coEdges)
            {
                if (!refCoEdge.SurfaceEdge.CurveReference.HasSurfaceNormalVectors())
                {
                    refCoEdge.SurfaceEdge.CurveReference.SetSurfaceNormalCurveFromEdgesAndFaces();
                }
            }
        }

        /// <summary>
        /// Rebuilds the EdgeIds list of every face plate in every group of the panel from the
        /// current stiffener wires.
        /// </summary>
        public static void UpdateFacePlatesEdgeIds(Panel panel)
        {
            foreach (var facePlateGroup in panel.FacePlateGroups)
            {
                foreach (var facePlate in facePlateGroup.FacePlates)
                {
                    UpdateOneFacePlateEdgeIds(facePlate);
                }
            }
        }

        private static void UpdateOneFacePlateEdgeIds(FacePlate facePlate)
        {
            // Clearing first lets the method be called repeatedly; without it, every call would
            // append the same ids again.
            facePlate.EdgeIds.Clear();

            foreach (var stiffener in facePlate.StiffenerGroup.Stiffeners)
            {
                foreach (var refCoedge in stiffener.Path.Wire.CoEdges)
                {
                    // Adds one id per co-edge, taken from the first surface edge of its ref edge.
                    // An edge used by two stiffeners of the same face plate appears twice.
                    facePlate.EdgeIds.Add(refCoedge.Edge.Edges[0].EID);
                }
            }
        }

        /// <summary>
        /// Picks the trim points from the stored path and reports whether trimming applies. For
        /// click data the point on the path is the middle click: five points give index 2 (the
        /// third), four points also give index 2, and two points give null.
        /// </summary>
        private static bool ShouldTrimEdges(IDataFlowObject path, out Point3D trimStart, out Point3D trimEnd, out Point3D? pointOnPath)
        {
            switch (path)
            {
                case ReferencePath referencePath:
                    // Both overrides must be set and more than snap apart. Otherwise the loop
                    // breaks out to the no-trim result and the full wire is used.
                    if (referencePath.StartPointOverride.HasValue &&
                        referencePath.EndPointOverride.HasValue &&
                        referencePath.StartPointOverride.Value.DistanceToSquared(referencePath.EndPointOverride.Value) > Tolerance.SnapSquared)
                    {
                        trimStart = referencePath.StartPointOverride.Value;
                        trimEnd = referencePath.EndPointOverride.Value;
                        pointOnPath = referencePath.PointOnPath;
                        return true;
                    }

                    break;

                case PathClickData clickData:
                    // A click path whose start and end lie within snap of each other, such as a
                    // closed click around a cutout, is not trimmed.
                    if (clickData.StartPoint.DistanceToSquared(clickData.EndPoint) > Tolerance.SnapSquared)
                    {
                        trimStart = clickData.StartPoint;
                        trimEnd = clickData.EndPoint;
                        // If there are only two clickpoints, there is no pointOnPath
                        pointOnPath = clickData.ClickPoints.Count > 2 
                            ? clickData.ClickPoints[clickData.ClickPoints.Count/2]
                            : null;
                        return true;
                    }

                    break;
            }

            // The out parameters must be assigned on the no-trim path. Undefined and null mark
            // them as unused.
            trimStart = Point3D.Undefined;
            trimEnd = Point3D.Undefined;
            pointOnPath = null;
            return false;
        }

        private static bool IsPointOnWireStartPoint(List<RefCoEdge> wire, Point3D point)
        {
            // True when the point lies within squared snap distance of the first co-edge's start;
            // a null or empty wire gives false.
            return wire != null &&
                   wire.Count > 0 &&
                   wire[0].Start.Point.DistanceToSquared(point) < Tolerance.SnapSquared;
        }

        private static bool IsPointOnWireEndPoint(List<RefCoEdge> wire, Point3D point)
        {
            // True when the point lies within squared snap distance of the last co-edge's end; a
            // null or empty wire gives false.
            return wire != null &&
                   wire.Count > 0 &&
                   wire[wire.Count - 1].End.Point.DistanceToSquared(point) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// Replaces the wire's contents in place, so the list passed in by SetFacePlateWire holds
        /// the trimmed result afterwards.
        /// </summary>
        private static void TrimEdges(List<RefCoEdge> wire, Point3D trim1, Point3D trim2, Point3D? pointOnPath)
        {
            if (wire == null || !wire.Any())
            {
                return;
            }

            // Trimmed without regard for points orientation
            if (trim1.DistanceToSquared(trim2) > Tolerance.SnapSquared &&
                IsPointOnWireStartPoint(wire, trim1) && IsPointOnWireEndPoint(wire, trim2) ||
                IsPointOnWireStartPoint(wire, trim2) && IsPointOnWireEndPoint(wire, trim1))
            {
                return;
            }

            // The copy is needed because the wire is both the input and the output, and it is
            // cleared before the pieces are added back.
            var wireRef = wire.ToList();
            wire.Clear();

            GetSplitWires(wireRef, trim1, trim2, out var trimmedWire1, out var trimmedWire2);

            // On a closed loop both pieces are valid candidates, so the point on the path chooses
            // the piece it lies on. Without that point, or on an open wire, trimmedWire1 is kept,
            // which is the part running from the earlier trim point to the later one.
            if (wireRef[0].Start == wireRef[wireRef.Count - 1].End && pointOnPath != null)
            {
                if (IsPointOnWire(trimmedWire1, pointOnPath.Value, out double distanceToWire1, out _, out _))
                {
                    wire.AddRange(trimmedWire1);
                    return;
                }

                if (IsPointOnWire(trimmedWire2, pointOnPath.Value, out double distanceToWire2, out _, out _))
                {
                    wire.AddRange(trimmedWire2);
                    return;
                }
                // When neither piece contains the point, both distances are minima over all their
                // edges, because IsPointOnWire stops early only on a hit. The nearer piece wins,
                // and ties go to trimmedWire2.
                if (distanceToWire1 < distanceToWire2)
                {
                    wire.AddRange(trimmedWire1);
                    return;
                }

                wire.AddRange(trimmedWire2);
                return;
            }

            wire.AddRange(trimmedWire1);
        }

        /// <summary>
        /// Scans the edges while keeping the smallest distance seen, and returns true at the first
        /// edge whose distance is below SnapSquared. After such an early return, the out values
        /// describe the edges scanned so far, not necessarily the nearest edge of the whole wire. A
        /// null wire gives false, MaxValue, null and Undefined.
        /// </summary>
        private static bool IsPointOnWire(IReadOnlyCollection<RefCoEdge> wire, Point3D point, out double distanceToWire, out RefCoEdge edgeWithNearestPoint, out Point3D nearestPointOnWire)
        {
            distanceToWire = double.MaxValue;
            edgeWithNearestPoint = null;
            nearestPointOnWire = Point3D.Undefined;

            if (wire == null)
            {
                return false;
            }

            foreach (var edge in wire)
            {
                var distToEdge = DistanceToEdge(edge, point, out var nearestPoint);
                if (distToEdge < distanceToWire)
                {
                    distanceToWire = distToEdge;
                    nearestPointOnWire = nearestPoint;
                    edgeWithNearestPoint = edge;
                }

                if (distToEdge < Tolerance.SnapSquared)
                {
                    return true;
                }
            }

            return false;
        }

        private static double DistanceToEdge(RefCoEdge coEdge, Point3D point, out Point3D nearestPointOnEdge)
        {
            nearestPointOnEdge = Point3D.Undefined;
            // Co-edges without a surface edge report MaxValue. They are never chosen as nearest by
            // IsPointOnWire, since MaxValue is not less than its starting MaxValue.
            if (coEdge?.SurfaceEdge == null)
            {
                return double.MaxValue;
            }

            nearestPointOnEdge = coEdge.SurfaceEdge.NearestPointOnEdge(point, Tolerance.Snap, out var distance);
            return distance;
        }

        private static Tuple<RefCoEdge, Point3D> GetNearestPointOnWire(List<RefCoEdge> wire, Point3D point)
        {
            // Returns the nearest edge and point whether or not the point lies on the wire. A null
            // or empty wire gives null.
            if (wire == null || wire.Count <= 0)
            {
                return null;
            }

            IsPointOnWire(wire, point, out var distToWire, out var refCoEdgeWithNearestPoint, out var nearestPointOnRefCoEdge);
            return new Tuple<RefCoEdge, Point3D>(refCoEdgeWithNearestPoint, nearestPointOnRefCoEdge);
        }

        /// <summary>
        /// Splits the wire at the two trim points into trimmedWire1, which runs forward from the
        /// earlier trim point to the later one, and trimmedWire2, the rest. On an open wire,
        /// trimmedWire2 holds only the edges before the first trim edge plus its leading piece, and
        /// the edges after the second trim edge are dropped. On a loop, trimmedWire2 runs from the
        /// later trim point around the loop back to the earlier one.
        /// </summary>
        private static void GetSplitWires(List<RefCoEdge> untrimmedWire, Point3D trim1, Point3D trim2, out List<RefCoEdge> trimmedWire1, out List<RefCoEdge> trimmedWire2)
        {
            trimmedWire1 = new List<RefCoEdge>();
            trimmedWire2 = new List<RefCoEdge>();
            var firstTrimEdgeFound = false;

            // Treats the wire as a loop when the first co-edge's start equals the last co-edge's
            // end.
            var isWireLoop = untrimmedWire[0].Start == untrimmedWire[untrimmedWire.Count - 1].End;
            var wire2InsertCounter = 0;
            // Each trim point is projected onto its nearest edge, and the split happens at these
            // projected points rather than at the raw inputs.
            var (edgeWithTrimPoint1, trim1NearestPoint) = GetNearestPointOnWire(untrimmedWire, trim1);
            var (edgeWithTrimPoint2, trim2NearestPoint) = GetNearestPointOnWire(untrimmedWire, trim2);
            Tuple<RefCoEdge, Point3D> trim1FirstEqualsTuple = null;
            Tuple<RefCoEdge, Point3D> trim2FirstEqualsTuple = null;

            foreach (var coEdge in untrimmedWire)
            {
                // Until the first trim edge is met, edges are appended to trimmedWire2, because on
                // a loop they belong to the part outside the trim range.
                if (trim1FirstEqualsTuple == null)
                {
                    // Whichever trim edge comes first along the wire becomes
                    // trim1FirstEqualsTuple, so the result does not depend on the order of trim1
                    // and trim2.
                    if (coEdge == edgeWithTrimPoint1)
                    {
                        trim1FirstEqualsTuple = new Tuple<RefCoEdge, Point3D>(edgeWithTrimPoint1, trim1NearestPoint);
                        trim2FirstEqualsTuple = new Tuple<RefCoEdge, Point3D>(edgeWithTrimPoint2, trim2NearestPoint);
                    }
                    else if (coEdge == edgeWithTrimPoint2)
                    {
                        trim1FirstEqualsTuple = new Tuple<RefCoEdge, Point3D>(edgeWithTrimPoint2, trim2NearestPoint);
                        trim2FirstEqualsTuple = new Tuple<RefCoEdge, Point3D>(edgeWithTrimPoint1, trim1NearestPoint);
                    }

                    firstTrimEdgeFound = trim1FirstEqualsTuple != null;

                    // Both trim points lie on the same edge. Example with loop e0..e3 and both
                    // trims on e1: e0 gives w2=[e0]; e1 gives w1=[e1 t1..t2] and w2=[e1 t2..end,
                    // e0, e1 start..t1]; then e2 and e3 are inserted at positions 1 and 2. That
                    // makes w2=[e1b, e2, e3, e0, e1a].
                    if (trim1FirstEqualsTuple != null && edgeWithTrimPoint1 == edgeWithTrimPoint2)
                    {
                        var trimmedCoEdge = CreateTrimmedEdge(coEdge, trim1FirstEqualsTuple.Item2, trim2FirstEqualsTuple.Item2);
                        trimmedWire1.Add(trimmedCoEdge);

                        if (!isWireLoop)
                        {
                            // On an open wire only the piece between the trims is needed, so the
                            // walk ends here.
                            return;
                        }

                        firstTrimEdgeFound = false;
                        var trimmedCoEdge1 = CreateTrimmedEdge(coEdge, trim2FirstEqualsTuple.Item2, coEdge.End.Point.Point3D);
                        var trimmedCoEdge2 = CreateTrimmedEdge(coEdge, coEdge.Start.Point.Point3D, trim1FirstEqualsTuple.Item2);

                        trimmedWire2.Insert(0, trimmedCoEdge1);
                        wire2InsertCounter = 1;
                        trimmedWire2.Add(trimmedCoEdge2);
                    }
                    else if (trim1FirstEqualsTuple != null && EdgeOnTrimStartNeedsTrimming(coEdge, trim1FirstEqualsTuple.Item2))
                    {
                        var trimmedCoEdge1 = CreateTrimmedEdge(coEdge, trim1FirstEqualsTuple.Item2, coEdge.End.Point.Point3D);
                        trimmedWire1.Add(trimmedCoEdge1);

                        wire2InsertCounter = 0;
                        var trimmedCoEdge2 = CreateTrimmedEdge(coEdge, coEdge.Start.Point.Point3D, trim1FirstEqualsTuple.Item2);
                        trimmedWire2.Add(trimmedCoEdge2);
                    }
                    else if (trim1FirstEqualsTuple != null)
                    {
                        trimmedWire1.Add(coEdge);
                    }
                    else
                    {
                        trimmedWire2.Add(coEdge);
                    }
                }
                else if (firstTrimEdgeFound)
                {
                    // Reaching the second trim edge ends trimmedWire1. Edges between the two trim
                    // edges went to trimmedWire1 unchanged.
                    if (coEdge == trim2FirstEqualsTuple.Item1)
                    {
                        if (EdgeOnTrimEndNeedsTrimming(coEdge, trim2FirstEqualsTuple.Item2))
                        {
                            var trimmedCoEdge1 = CreateTrimmedEdge(coEdge, coEdge.Start.Point.Point3D, trim2FirstEqualsTuple.Item2);
                            trimmedWire1.Add(trimmedCoEdge1);

                            var trimmedCoEdge2 = CreateTrimmedEdge(coEdge, trim2FirstEqualsTuple.Item2, coEdge.End.Point.Point3D);
                            trimmedWire2.Insert(0, trimmedCoEdge2);
                            // Setting the counter to 1 makes later loop edges land right after
                            // this leading piece of trimmedWire2.
                            wire2InsertCounter = 1;
                        }
                        else
                        {
                            trimmedWire1.Add(coEdge);
                            wire2InsertCounter = 0;
                        }

                        // On an open wire, edges after the second trim edge are dropped from both
                        // pieces.
                        if (!isWireLoop)
                        {
                            return;
                        }

                        firstTrimEdgeFound = false;
                    }
                    else
                    {
                        trimmedWire1.Add(coEdge);
                    }
                }
                else
                {
                    // After the second trim edge on a loop, the remaining edges are inserted in
                    // order after the leading piece. Example with loop e0..e4, trim A inside e1
                    // and trim B inside e3: w2 becomes [e3 B..end, e4, e0, e1 start..A].
                    trimmedWire2.Insert(wire2InsertCounter, coEdge);
                    wire2InsertCounter++;
                }
            }
        }

        /// <summary>
        /// Builds a new co-edge that covers only the part of the original edge's curve between the
        /// two points. Both points must lie on that curve within Snap.
        /// </summary>
        private static RefCoEdge CreateTrimmedEdge(RefCoEdge coEdge, Point3D trimStart, Point3D trimEnd)
        {
            var curvePoint1 = new CurvePoint(trimStart);
            var curvePoint2 = new CurvePoint(trimEnd);

            // If either point is not found on the curve, the original co-edge is returned
            // unchanged, so the wire keeps that full edge.
            if (!coEdge.SurfaceEdge.Curve.ICurvePointOnCurve(curvePoint1, out var t1, out var index1,
                out var indexSegment1, Tolerance.Snap))
                return coEdge;

            if (!coEdge.SurfaceEdge.Curve.ICurvePointOnCurve(curvePoint2, out var t2, out var index2,
                out var indexSegment2, Tolerance.Snap))
                return coEdge;

            // The new curve reference shares its curve and surface with the original, but the
            // trimmed edge is registered only in the new reference's Edges list.
            var curveReference = new CurveReference
            {
                Curve = coEdge.SurfaceEdge.CurveReference.Curve,
                Surface = coEdge.SurfaceEdge.CurveReference.Surface,
                OnBoundary = coEdge.SurfaceEdge.CurveReference.OnBoundary,
            };

            var vertex1 = new Vertex();
            // Each vertex stores the curve parameter and segment indices found by
            // ICurvePointOnCurve, which limit the new edge to the trimmed range.
            vertex1.VertexReferences.Add(new VertexReference
            {
                Point = curvePoint1,
                CurveReference = curveReference,
                Index = index1,
                IndexSegment = indexSegment1,
                T = t1
            });

            var vertex2 = new Vertex();
            vertex2.VertexReferences.Add(new VertexReference
            {
                Point = curvePoint2,
                CurveReference = curveReference,
                Index = index2,
                IndexSegment = indexSegment2,
                T = t2
            });

            var edge = new Edge { Name = coEdge.SurfaceEdge.Name + "_TrimmedDummy" };
            edge.Initialize(vertex1, vertex2);
            edge.CurveReference = curveReference;
            curveReference.Edges.Add(edge);
            edge.CurveReference.SetSurfaceNormalCurveFromSurfaceGeometry();

            // No vertex map is passed here, unlike in CreateDummyRefEdgesFromCurve.
            var refEdge = Utilities.CreateDummyRefEdge(edge, null);

            // Reverse is false; SetFacePlateWire sets the directions after trimming.
            var trimmedCoEdge = new RefCoEdge
            {
                SurfaceEdge = refEdge.Edges[0],
                SurfaceFace = null,
                Edge = refEdge,
                StartPoint = new PointUV(),
                EndPoint = new PointUV(),
                Reverse = false
            };

            return trimmedCoEdge;
        }

        private static bool EdgeOnTrimStartNeedsTrimming(RefCoEdge coEdge, Point3D point)
        {
            // A trim point within snap of the edge's start needs no split, so the whole edge is
            // used.
            return coEdge.Start.Point.DistanceToSquared(point) >= Tolerance.SnapSquared;
        }

        private static bool EdgeOnTrimEndNeedsTrimming(RefCoEdge coEdge, Point3D point)
        {
            // A trim point within snap of the edge's end needs no split, so the whole edge is
            // used.
            return coEdge.End.Point.DistanceToSquared(point) >= Tolerance.SnapSquared;
        }



        private static ResultItem ValidateClickPoints(List<Point3D> clickPoints)
        {
            // Only emptiness is checked. A single point passes here, but GetApplicableEdges(Panel,
            // ...) returns no edges for fewer than two points.
            if (!clickPoints.Any())
            {
                return new ResultItem { Status = ResultStatus.Error, Message = "Collection of click points is empty. Cannot add face plate stiffener." };
            }

            return new ResultItem { Status = ResultStatus.Completed };
        }

        private static ResultItem ValidatePathReferences(IEnumerable<ReferencePathObject> references)
        {
            if (!references.Any())
            {
                return new ResultItem { Status = ResultStatus.Error, Message = "Collection of path references is empty. Cannot add face plate stiffener." };
            }

            return new ResultItem { Status = ResultStatus.Completed };
        }

        /// <summary>
        /// Get all edges, half edges, that forms the boundary of a face plate
        /// </summary>
        /// <param name="possibleEdges">Edges that may hold the face plate</param>
        /// <param name="pointList">Points</param>
        /// <param name="tolerance">Tolerance</param>
        private static List<RefCoEdge> GetApplicableEdges(List<RefEdge> possibleEdges, List<Point3D> pointList, double tolerance)
        {
            var foundRefEdges = new HashSet<RefEdge>();
            double? snapTolerance = null;

            // Always use Snap tolerance, as face plate will be snapped to structure anyway
            if (tolerance > Tolerance.Snap)
            {
                snapTolerance = Tolerance.Snap;
            }

            var applicableRefCoEdges = new List<RefCoEdge>();

            if (snapTolerance != null)
            {
                // Both passes share foundRefEdges, so the looser pass only picks edges the tight
                // pass did not match.
                applicableRefCoEdges.AddRange(GetApplicableEdges(possibleEdges, pointList, (double)snapTolerance, foundRefEdges));
            }

            // Results of the looser pass are appended after those of the tight pass, without
            // checking that they connect.
            applicableRefCoEdges.AddRange(GetApplicableEdges(possibleEdges, pointList, tolerance, foundRefEdges));
            return applicableRefCoEdges;
        }

        private static List<RefCoEdge> GetApplicableEdges(List<RefEdge> possibleEdges, List<Point3D> pointList, double tolerance, HashSet<RefEdge> foundRefEdges)
        {
            var applicableRefCoEdges = new List<RefCoEdge>();

            //start is the first point selected, end is the second point select
            //we only create edge once for each face plate
            for (var k = 0; k < pointList.Count - 1; k++)
            {
                // Each consecutive pair of points forms one segment, so n points give n-1
                // segments.
                var start = pointList[k];
                var end = pointList[k + 1];
                var tempEdges = new List<RefCoEdge>();

                foreach (var edge in possibleEdges)
                {
                    // Skips ref edges without surface edges and edges already matched in this pass
                    // or an earlier one.
                    if (edge.Edges.Count <= 0 || foundRefEdges.Contains(edge))
                    {
                        continue;
                    }

                    // Both clicks lie on one edge, so the whole edge is used. Reverse is set when
                    // the start click is farther from the edge's start than the end click. For an
                    // edge from (0,0) to (10,0) with clicks (8,0) then (2,0): l1=4 and l2=64, so
                    // Reverse is true.
                    if (edge.Edges[0].IsPointOnEdge(start, tolerance) && edge.Edges[0].IsPointOnEdge(end, tolerance))
                    {
                        var l1 = edge.Edges[0].Start.Point.DistanceToSquared(end);
                        var l2 = edge.Edges[0].Start.Point.DistanceToSquared(start);

                        var curRefCoEdge = new RefCoEdge
                        {
                            SurfaceEdge = edge.Edges[0],
                            SurfaceFace = null,
                            Edge = edge,
                            StartPoint = new PointUV(),
                            EndPoint = new PointUV(),
                            Reverse = l2 > l1
                        };
                        applicableRefCoEdges.Add(curRefCoEdge);
                        foundRefEdges.Add(edge);
                        // At most one whole edge is taken per segment, and the scan for this
                        // segment stops here.
                        break;
                    }

                    //this is the case two points are on the edge, but not within, therefore, part of the edge will be used
                    double startCorrespondingParameter = 0d;
                    double endCorrespondingParameter = 0d;

                    // The parameters give each edge vertex's position along the click segment.
                    // When vertex1 lies farther along than vertex2, the edge runs against the
                    // click direction and is reversed.
                    if (Poly3D.IsPointOnLineSegment(edge.Vertex1.Vertex.Point.Point3D, start, end, tolerance, out startCorrespondingParameter) &&
                        Poly3D.IsPointOnLineSegment(edge.Vertex2.Vertex.Point.Point3D, start, end, tolerance, out endCorrespondingParameter))
                    {
                        var curRefCoEdge = new RefCoEdge
                        {
                            SurfaceEdge = edge.Edges[0],
                            SurfaceFace = null,
                            Edge = edge,
                            StartPoint = new PointUV(),
                            EndPoint = new PointUV(),
                            Reverse = startCorrespondingParameter > endCorrespondingParameter
                        };
                        tempEdges.Add(curRefCoEdge);
                        foundRefEdges.Add(edge);
                    }
                }

                if (tempEdges.Count > 0)
                {
                    // Edges lying inside the segment are chained, then attached to the last added
                    // co-edge at whichever end connects. If neither end connects, they are not
                    // added.
                    var sortedEdges = tempEdges.ToConnectedList();
                    if (applicableRefCoEdges.Count > 0)
                    {
                        var lastInserted = applicableRefCoEdges[applicableRefCoEdges.Count - 1];
                        if (AreEdgesConnected(lastInserted, sortedEdges[0]))
                        {
                            applicableRefCoEdges.AddRange(sortedEdges);
                        }
                        else if (AreEdgesConnected(lastInserted, sortedEdges[sortedEdges.Count - 1]))
                        {
                            // The chain connects at its far end, so it is appended in reverse
                            // order to keep the wire continuous.
                            for (var j = sortedEdges.Count - 1; j >= 0; j--)
                            {
                                applicableRefCoEdges.Add(sortedEdges[j]);
                            }
                        }
                    }
                    else
                    {
                        applicableRefCoEdges.AddRange(sortedEdges);
                    }
                }
            }

            return applicableRefCoEdges;
        }

        private static List<RefEdge> GetRefEdgesOnCurve(RefTopology topology, CurveReference curveReference)
        {
            var foundEdges = new List<RefEdge>();

            // A null curve or topology gives an empty list.
            if (curveReference == null || topology == null)
            {
                return foundEdges;
            }

            RefEdge refEdge = null;
            // A curve that bounds a hole but has no surface edges gets temporary ref edges built
            // from its own geometry.
            if (curveReference.Edges.Count <= 0 && CurveIsInternalBoundary(curveReference))
            {
                foundEdges.AddRange(CreateDummyRefEdgesFromCurve(curveReference));
            }
            else
            {
                foreach (var surfaceEdge in curveReference.Edges)
                {
                    // Surface edges with no ref edge in the topology are skipped.
                    if (topology.TryGetRefEdge(surfaceEdge, out refEdge))
                    {
                        foundEdges.Add(refEdge);
                    }
                }
            }

            // Second chance for hole boundaries whose surface edges had no ref edges in the
            // topology.
            if (!foundEdges.Any() && CurveIsInternalBoundary(curveReference))
            {
                foundEdges.AddRange(CreateDummyRefEdgesFromCurve(curveReference));
            }


            return foundEdges;
        }

        private static List<RefEdge> CreateDummyRefEdgesFromCurve(CurveReference curveRef)
        {
            // Uses a temporary surface holding only this curve, whose Prepare call produces the
            // vertices and edges to wrap.
            var helper = new Surface
            {
                PrepareOptions = new SurfacePrepareOptions(8, 8, true, false, false, true)
            };
            helper.AddCurve(curveRef.Curve);
            helper.Prepare();
            // Maps each vertex to a single RefVertex, so dummy edges that share a vertex also
            // share its RefVertex.
            var vertexToRefVertexMap = helper.Vertices.ToDictionary(v => v, v => new RefVertex { Vertex = v });
            return helper.Edges.Select(e => Utilities.CreateDummyRefEdge(e, vertexToRefVertexMap)).ToList();
        }

        private static bool CurveIsInternalBoundary(CurveReference curveRef)
        {
            // True only when a face of the curve's surface lists this exact curve reference among
            // its internal boundaries. Any null along the chain gives false.
            return curveRef?.Surface?.Faces.Any(f => f.InternalBoundaries.Any(ib => ib == curveRef)) == true;
        }

        private static List<RefEdge> GetCutoutRefEdges(Panel panel)
        {
            var cutOutRefEdges = new List<RefEdge>();

            // A null panel gives a new empty list. The returned list is always new and mutable, so
            // GetPossibleFacePlateEdges can add to it.
            if (panel == null)
            {
                return cutOutRefEdges;
            }

            return panel.CutOuts
                .SelectMany(c => GetRefEdgesOnCurve(panel.PlateTopology, GetCutoutCurveReference(c)))
                .ToList();
        }

        private static CurveReference GetCutoutCurveReference(CutOut cutout)
        {
            // Matches the cutout by any seam name its internal boundary shares with a topology
            // curve. A null cutout or parent gives null, which GetRefEdgesOnCurve turns into an
            // empty list.
            return cutout?.Parent?.PlateTopology.CurveReferences.FirstOrDefault(cRef =>
                cRef.Curve.SeamNames.Intersect(cutout.InternalBoundary.SeamNames).Any());
        }

        /// <summary>
        /// Find edges in panel that should be used for adding a face plate.
        /// If one click point is below tolerance to start point, there might be a click to a
        /// draw-plate cutout, and that should be used.
        /// </summary>
        private static List<RefCoEdge> GetApplicableEdges(Panel panel, List<Point3D> pointList, double tolerance)
        {
            var applicableRefCoEdges = new List<RefCoEdge>();
            // At least two points are needed to form a segment; fewer give an empty list.
            if (panel == null || pointList == null || pointList.Count < 2)
            {
                return applicableRefCoEdges;
            }

            // The cutout route is tried first. When it fails, the out value is discarded and the
            // generic edge search below runs.
            if (TryGetFacePlateEdgesFromCutouts(panel, pointList, tolerance, out applicableRefCoEdges))
            {
                return applicableRefCoEdges;
            }

            return GetApplicableEdges(GetPossibleFacePlateEdges(panel), pointList, tolerance);
        }

        private static bool TryGetFacePlateEdgesFromCutouts(Panel panel, List<Point3D> pointList, double tolerance, out List<RefCoEdge> edgesOnFacePlate)
        {
            // A click path whose first and last points meet within snap is treated as a closed
            // outline that may trace a cutout.
            var facePlateDrawnFromAutoPlate = pointList[0].DistanceToSquared(pointList[pointList.Count - 1]) < Tolerance.SnapSquared;

            edgesOnFacePlate = null;

            if (!facePlateDrawnFromAutoPlate)
            {
                return false;
            }

            // Dynamically recognized draw-plate cutout
            var cutout = FindCutout(panel, pointList, Tolerance.Snap);
            // Searches at Snap first and widens to the given tolerance only when nothing is found.
            if (cutout == null && tolerance > Tolerance.Snap)
            {
                cutout = FindCutout(panel, pointList, tolerance);
            }

            if (cutout == null)
            {
                return false;
            }

            edgesOnFacePlate = new List<RefCoEdge>();

            var cutoutCurveReference = panel.PlateTopology.CurveReferences
                .FirstOrDefault(cRef => cRef.Curve.SeamNames.Intersect(cutout.InternalBoundary.SeamNames).Any());
            // Repeats the closed-curve and on-curve checks with the given tolerance. A cutout
            // found with Snap also passes, because the tolerance is larger there.
            if (cutoutCurveReference != null &&
                cutoutCurveReference.Curve.IsClosedCurve() &&
                cutoutCurveReference.Curve.IsCurvePointOnCurve(new CurvePoint(pointList[0]), tolerance))
            {
                foreach (var refEdge in GetRefEdgesOnCurve(panel.PlateTopology, cutoutCurveReference))
                {
                    var refCoEdge = new RefCoEdge
                    {
                        SurfaceEdge = refEdge.Edges[0],
                        SurfaceFace = null,
                        Edge = refEdge,
                        StartPoint = new PointUV(),
                        EndPoint = new PointUV()
                    };

                    edgesOnFacePlate.Add(refCoEdge);
                }

                // Orders the cutout's co-edges as a loop and sets their directions.
                Utilities.SetCoEdgeDirectionOnSortedCoEdges(edgesOnFacePlate.ToConnectedLoop());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Candidate edges are cutout edges plus plate edges that touch only one face or have a
        /// curve carrying limit names. The same edge can appear twice, and foundRefEdges in
        /// GetApplicableEdges keeps it from being used twice.
        /// </summary>
        private static List<RefEdge> GetPossibleFacePlateEdges(Panel panel)
        {
            var possibleEdges = GetCutoutRefEdges(panel);
            possibleEdges.AddRange(
                panel.PlateTopology.Edges
                    .Where(e => e.Edges[0].NumberOfFaces == 1 ||
                                e.Edges.Any(ee => ee.Curve.LimitNames.Any())));

            return possibleEdges;
        }

        private static CutOut FindCutout(Panel panel, List<Point3D> facePlatePoints, double tolerance)
        {
            // Returns the first cutout whose closed curve passes through the first click point
            // within the tolerance.
            foreach (var cutout in panel.CutOuts)
            {
                var cutoutCurveReference = panel.PlateTopology.CurveReferences
                    .FirstOrDefault(cRef => cRef.Curve.SeamNames.Intersect(cutout.InternalBoundary.SeamNames).Any());
                if (cutoutCurveReference != null &&
                    cutoutCurveReference.Curve.IsClosedCurve() &&
                    cutoutCurveReference.Curve.IsCurvePointOnCurve(new CurvePoint(facePlatePoints[0]), tolerance))
                {
                    return cutout;
                }
            }

            return null;
        }

        private static bool AreEdgesConnected(RefCoEdge edge1, RefCoEdge edge2)
        {
            // Two co-edges count as connected when any end of one equals any end of the other, as
            // judged by the == operator of the end type.
            return edge1.Start == edge2.Start ||
                   edge1.Start == edge2.End ||
                   edge1.End == edge2.Start ||
                   edge1.End == edge2.End;
        }
    }
}
