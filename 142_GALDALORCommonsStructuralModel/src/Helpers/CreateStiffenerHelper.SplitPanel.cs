/*
 * Adds stiffeners to a panel by turning their paths into split data for the panel's stiffener
 * topology. The entry SplitPanel groups stiffeners by the runtime type of their path and sends
 * each group to its own handler: click points, positions along reference curves, or 3D curves. It
 * then joins the handlers' ResultItem lists in that fixed order. The positions handler finds the
 * start and end reference curves and a previous length on each. It walks the stiffeners, advancing
 * those lengths, and collects one MultiSplitData per accepted stiffener before splitting the panel
 * in a single call. The handlers turn failures into ResultItems with an error status instead of
 * rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        /// <summary>
        /// Applies every collected MultiSplitData to the panel's stiffener topology and EPP
        /// topology in one call. It is called once, after the position loop has built the whole
        /// list.
        /// </summary>
        private static void SplitPanel(Panel panel, List<MultiSplitData> splitDataList)
        {
            IntersectionHelper.SplitPanel(panel, panel.StiffenerTopology, splitDataList, panel.EppTopology);
        }

        /// <summary>
        /// Returns an empty list at once when there are no stiffeners. Otherwise the results come
        /// in this order: click-point stiffeners, then position stiffeners, then 3D-curve
        /// stiffeners. Each group is processed against the same panel topology, so an earlier
        /// group's splits are already present when a later group runs.
        /// </summary>
        private static List<ResultItem> SplitPanel(Panel panel, List<Stiffener> stiffeners, AddStiffenerInput input, bool isIncludeStart)
        {
            List<ResultItem> results = new();
            if (!stiffeners.Any())
                return results;

            // Buckets the stiffeners by path type. An unrecognised path type throws from inside
            // this call, and nothing in this method catches it, so the exception reaches the
            // caller.
            GetStiffenersOfDifferentPathType(
                stiffeners,
                out var clickPointStiffeners,
                out var pathPositionsStiffeners,
                out var generalCurveStiffeners,
                out var unknownPathStiffeners);

            if (clickPointStiffeners.Count > 0)
            {
                results.AddRange(SplitPanel_PathDefinedByClickPoints(panel, clickPointStiffeners));
            }

            if (pathPositionsStiffeners.Count > 0)
            {
                if (input.UpdateNumbering)
                {
                    // Orders by start distance so numbering follows position along the panel. The
                    // comparer never returns 0, so equal distances keep no defined order; only
                    // position stiffeners are sorted, so every cast to PathPositions holds.
                    pathPositionsStiffeners.Sort((i1, i2) => ((PathPositions)i1.Path).StartPosition.DistanceFromPanelStartInMillimeter < ((PathPositions)i2.Path).StartPosition.DistanceFromPanelStartInMillimeter ? -1 : 1);
                }
                // Receives only pathPositionsStiffeners; the other path types are handled by
                // their own branches.
                results.AddRange(SplitPanel_PathDefinedByPositions(panel, pathPositionsStiffeners, input, isIncludeStart));
            }

            // CurvePath and GeneralUVPath stiffeners both land here. They are inserted as curves
            // without splitting the panel.
            if (generalCurveStiffeners.Count > 0)
            {
                results.AddRange(SplitPanel_PathsDefinedAs3DCurves(panel, generalCurveStiffeners));
            }

            foreach (var stiffener in unknownPathStiffeners)
            {
                results.Add(new ResultItem { ObjectCreated = stiffener, Message = "Stiffener path type not supported.", Status = ResultStatus.Error});
            }

            return results;
        }

        /// <summary>
        /// Classifies by the runtime type of Path through pattern matching. A null Path matches
        /// none of the type patterns and falls to the default branch. Each list is freshly
        /// allocated, so callers can mutate it, for example by sorting it.
        /// </summary>
        private static void GetStiffenersOfDifferentPathType(
            IEnumerable<Stiffener> stiffeners,
            out List<Stiffener> clickPointStiffeners,
            out List<Stiffener> pathPositionsStiffeners,
            out List<Stiffener> generalCurveStiffeners,
            out List<Stiffener> unknownPathStiffeners)
        {
            clickPointStiffeners = new List<Stiffener>();
            pathPositionsStiffeners = new List<Stiffener>();
            generalCurveStiffeners = new List<Stiffener>();
            unknownPathStiffeners = new List<Stiffener>();

            foreach (var stiffener in stiffeners)
            {
                var pathDefinition = stiffener.Path;
                switch (pathDefinition)
                {
                    // CurvePath and GeneralUVPath share one bucket because the 3D-curve handler
                    // treats both as geometry-defined paths.
                    case CurvePath _:
                    case GeneralUVPath _:
                        generalCurveStiffeners.Add(stiffener);
                        break;
                    case PathPositions _:
                        pathPositionsStiffeners.Add(stiffener);
                        break;

                    case PathClickData _:
                        clickPointStiffeners.Add(stiffener);
                        break;
                    // The stiffener is added to the unsupported list before the throw, but the
                    // throw then abandons the whole classification, including the remaining
                    // stiffeners.
                    default:
                        unknownPathStiffeners.Add(stiffener);
                        throw new ArgumentOutOfRangeException("Stiffener.Path type is not handled when creating stiffeners.", innerException: null);
                }
            }
        }

        /// <summary>
        /// Returns true in two cases. The first is a single stiffener measured along a local
        /// coordinate. The second is more than one PathPositions path where every path equals the
        /// first, for example three identical paths coming from one wizard entry. Paths of other
        /// types are dropped before the comparison.
        /// </summary>
        private static bool StiffenersComeFromWizardAndNeedsAdjustment(List<Stiffener> stiffeners)
        {
            if (stiffeners == null || !stiffeners.Any())
            {
                return false;
            }

            var stiffenerPaths = stiffeners.Select(s => s.Path).OfType<PathPositions>().ToList();

            // A lone stiffener can only qualify through this check, because the equality test
            // below needs at least two position paths.
            if (IsOneStiffenerDefinedAsAlongCoordinate(stiffeners))
            {
                return true;
            }

            return stiffenerPaths.Count > 1 && stiffenerPaths.TrueForAll(sp => sp.Equals(stiffenerPaths[0]));
        }

        /// <summary>
        /// True only for exactly one stiffener whose panel does not create stiffener topology and
        /// whose path is a PathPositions. At least one of its positions must use a distance
        /// reference that IsGlobalDistRef rejects. Null, empty or multi-element lists give false.
        /// </summary>
        private static bool IsOneStiffenerDefinedAsAlongCoordinate(List<Stiffener> stiffeners)
        {
            if (stiffeners == null || !stiffeners.Any())
            {
                return false;
            }

            if (stiffeners.Count != 1)
            {
                return false;
            }

            var stiffener = stiffeners[0];
            if (stiffener.Panel.DoCreateStiffenerTopology())
            {
                return false;
            }

            if (stiffener.Path is PathPositions path)
            {
                return path.Positions.Any(p => !Utilities.IsGlobalDistRef(p.DistanceReference.Value));
            }

            return false;
        }

        /// <summary>
        /// On success, returns the Completed items built from the stiffeners and inserts their
        /// curves into the stiffener topology without splitting the panel. Any exception, from
        /// building the split data or from the insertion, is logged. In that case the Completed
        /// items are discarded and every stiffener is reported as TopologyCorruptedError.
        /// </summary>
        private static List<ResultItem> SplitPanel_PathsDefinedAs3DCurves(Panel panel, List<Stiffener> stiffeners)
        {
            try
            {
                var additionalCurves = GetSplitDataFrom3DCurveStiffeners(stiffeners, out List<MultiSplitData> splitDataList);
                IntersectionHelper.InsertCurvesWithoutSplittingPanel(panel.StiffenerTopology, splitDataList, panel.EppTopology);
                return additionalCurves;
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
                var results = new List<ResultItem>();
                foreach (var stiffener in stiffeners)
                {
                    results.Add(new ResultItem { ObjectCreated = stiffener, Status = ResultStatus.TopologyCorruptedError });
                }

                return results;
            }
        }

        /// <summary>
        /// Records a Completed item for every stiffener, even when no split data could be derived
        /// from its path (a null return). Such a stiffener is reported as completed but contributes
        /// no curve to splitData.
        /// </summary>
        private static List<ResultItem> GetSplitDataFrom3DCurveStiffeners(IEnumerable<Stiffener> stiffeners, out List<MultiSplitData> splitData)
        {
            splitData = new List<MultiSplitData>();
            var resultItems = new List<ResultItem>();
            foreach (var stiffener in stiffeners)
            {
                var data = Utilities.GetSplitDataFromPathDefinedByGeometryObject(stiffener.Name, stiffener.Path);
                if (data != null)
                {
                    splitData.Add(data);
                }

                resultItems.Add(new ResultItem { Status = ResultStatus.Completed, ObjectCreated = stiffener });
            }

            return resultItems;
        }

        /// <summary>
        /// Has two modes, chosen from the first stiffener's path. In simplified mode, numbering is
        /// assigned up front and all the work is delegated. Otherwise, reference curves are
        /// resolved, and each stiffener gets start and end points, collision checks and numbering
        /// before its split data is queued. Any exception escaping the per-stiffener try, such as
        /// one from curve lookup, marks every stiffener in the current list as
        /// TopologyCorruptedError.
        /// </summary>
        private static List<ResultItem> SplitPanel_PathDefinedByPositions(Panel panel, List<Stiffener> stiffeners, AddStiffenerInput input, bool isIncludeStart)
        {
            try
            {
                // The caller only calls this with a non-empty list, so index 0 exists. All
                // stiffeners are assumed to share the first one's path settings, type and parent
                // group.
                var first = stiffeners[0];
                if (first.Path is not PathPositions path)
                {
                    // This error item carries no ObjectCreated, so it is not tied to any
                    // particular stiffener.
                    return new List<ResultItem>() { new() { Message = "Wrong path type", Status = ResultStatus.Error } };
                }

                // In simplified mode, numbering is set from StartId and IncreaseId before
                // delegating, because the delegated helper receives no numbering input.
                if (path.CanUseSimplifiedPathPositionsIntersection())
                {
                    if (input.CreateNumbering)
                    {
                        SetIdNo(stiffeners, input.StartId, input.IncreaseId);
                    }

                    return CreateScantlingsObjectsIn3DModelHelper.SplitPanel_PathDefinedByPositions_WithoutStartAndEndCurve(panel, panel.StiffenerTopology, stiffeners, IntersectionCurveSplitTypes.ForceFullUpdate | IntersectionCurveSplitTypes.ForceFullUpdate, input.ConvertToUVPathIfPossible, isIncludeStart);
                }

                // Copies the input settings into locals that the loop below reads on every
                // iteration.
                var previous = input.Previous;
                var includeGirdersInNumbering = input.IncludeGirdersInNumbering;
                var startId = input.StartId;
                var increaseId = input.IncreaseId;
                var canAdjustId = input.CanAdjustId;
                var updateNumbering = input.UpdateNumbering;
                var createNumbering = input.CreateNumbering;
                var results = new List<ResultItem>();
                // These hold the previous lengths converted to panel direction.
                // SetPanelPanelIntersection can update them through ref.
                double prevLength = 0.0;
                double prevLength2 = 0.0;

                // The intersect axis later feeds GetSplitPlane. The sort criterion orders curve
                // points in each MultiSplitData.
                AxisAndSortCriterionHelper.GetStiffenerIntersectionAxisAndSortCriterion(panel, first.Type, out var intersectAxis, out var sortCriterion);

                // A transverse stiffener on the Z plane with no defined criterion takes one
                // derived from the panel's bounding box instead.
                if (first.Type == StiffenerType.Transverse && intersectAxis == EnumIntersectPlane.Z && sortCriterion == EnumSortCriterion.Undefined)
                {
                    sortCriterion = GetSortCriterionFromBoundingBox(panel);
                }

                // Re-selects the reference stiffener when the start position is measured from the
                // panel, or from a node with no node chosen, or has a default reference object
                // while no previous stiffener was supplied. Transverse stiffeners then get no
                // reference. Other types get the newest stiffener of the same type, searched
                // backward when the start direction is Backward. The search excludes the group
                // being added.
                if ((previous == null && path.StartPosition.ReferenceObject.Value == default(DistanceReferenceObject))
                     || path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel
                     || (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Node && !path.StartPosition.StructureReference.ReferenceNode.HasValue))
                {
                    if (first.Type == StiffenerType.Transverse)
                    {
                        previous = null;
                    }
                    else
                    {
                        previous = Utilities.GetNewestStiffener(
                        panel,
                        first.Type,
                        path.StartPosition.DistanceReferenceDirection.Value == EnumDistRefDirection.Backward,
                        panel.StiffenerGroups.Where(group => group != first.ParentGroup).ToList());
                    }
                }

                // A YZ grid overrides any selection above and measures without a previous
                // stiffener.
                if (input.IsYZGrid)
                {
                    previous = null;
                }

                PathPositions prevPath = null;
                if (previous != null)
                {
                    prevPath = previous.Path as PathPositions;
                }

                // Resolves the curve along which start positions are measured, and the arc length
                // of the previous stiffener on it. The seam name and plane found here are copied
                // into every MultiSplitData built below.
                GetCurveAndPreviousLength(
                    panel,
                    path.StartPosition,
                    first.Type,
                    previous,
                    path.ClickPoint,
                    out var curve,
                    out var previousLength,
                    out string startSeamName,
                    out PlaneObject startPlane);

                // Does the same for the end positions. curve2 may differ from curve when the end
                // uses another structure reference.
                GetCurveAndPreviousLength(
                    panel,
                    path.EndPosition,
                    first.Type,
                    previous,
                    path.ClickPoint,
                    out var curve2,
                    out var previousLength2,
                    out string endSeamName,
                    out PlaneObject endPlane);

                // Both missing curves are reported before returning, so the caller sees every
                // failing side, not only the first.
                if (curve == null)
                {
                    results.Add(new ResultItem() { Status = ResultStatus.Error, Message = $"Could not find start curve for stiffener type {first.Type}, {path.StartPosition.StructureReference.ReferenceType}" });
                }

                if (curve2 == null)
                {
                    results.Add(new ResultItem() { Status = ResultStatus.Error, Message = $"Could not find end curve for stiffener type {first.Type}, {path.EndPosition.StructureReference.ReferenceType}" });
                }

                if (curve == null || curve2 == null)
                {
                    return results;
                }

                var panelSortCriterion = AxisAndSortCriterionHelper.GetPanelSortCriterion(panel, first.Type);

                if (curve != null)
                {
                    // Converts the arc length into the panel's sort direction. The result is what
                    // SetPanelPanelIntersection adjusts by ref.
                    prevLength = IntersectionHelper.ConvertArcLengthToPanelDirection(previousLength, panelSortCriterion, curve);
                }

                if (curve2 != null)
                {
                    prevLength2 = IntersectionHelper.ConvertArcLengthToPanelDirection(previousLength2, panelSortCriterion, curve2);
                }

                // The numbering helper needs both curves to place numbers. StartId, IncreaseId and
                // CanAdjustId control the sequence it produces.
                var stiffenerNumberer = new StiffenerNumberingHelper(panel, curve, curve2, startId, increaseId, canAdjustId);

                // usePreviousStiffener is written by both calls. The value that remains is the one
                // from the end-position call, and it is passed to both SetPanelPanelIntersection
                // calls.
                var startPosOnCurve = GetStiffenersStartPositionFromCurve(previous, prevPath?.StartPosition, curve, panelSortCriterion, path.StartPosition.DistanceReferenceDirectionValue, out var usePreviousStiffener);
                var endPosOnCurve = GetStiffenersStartPositionFromCurve(previous, prevPath?.EndPosition, curve2, panelSortCriterion, path.EndPosition.DistanceReferenceDirectionValue, out usePreviousStiffener);
                // Wizard-style input has its distance values rewritten before any points are
                // computed. The loop then works from the adjusted values.
                if (StiffenersComeFromWizardAndNeedsAdjustment(stiffeners))
                {
                    // Check if the stiffeners come from the full interface else panel is split along its coordinate.
                    if (panel.DoCreateStiffenerTopology())
                    {
                        // A panel-based start that is not yet a panel-panel intersection is moved
                        // onto one. previousLength takes the returned length, and prevLength is
                        // updated through ref. The reference type is read again afterwards to
                        // decide whether the distance values also need adjusting.
                        if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Panel && curve != null && path.StartPosition.StructureReference.ReferenceType != StructureReferenceType.StartPanelPanelIntersection)
                        {
                            previousLength = SetPanelPanelIntersection(stiffeners, previousLength, stiffenerNumberer, curve, startPosOnCurve, panelSortCriterion, path.StartPosition, usePreviousStiffener, ref prevLength, StructureReferenceType.StartPanelPanelIntersection);
                            if (path.StartPosition.StructureReference.ReferenceType == StructureReferenceType.StartPanelPanelIntersection)
                            {
                                AdjustDistValueForPanelPanelIntersection(stiffeners, path.StartPosition);
                            }
                        }

                        // A node-based start adjusts its distance values. When no specific node is
                        // set, previousLength is moved to the length at the closest next node
                        // along the start curve.
                        if (path.StartPosition.ReferenceObject.Value == DistanceReferenceObject.Node && curve != null && path.StartPosition.StructureReference.ReferenceType == StructureReferenceType.StartPanelNode)
                        {
                            AdjustDistValueForPanelPanelIntersection(stiffeners, path.StartPosition);
                            if (!path.StartPosition.StructureReference.ReferenceNode.HasValue)
                            {
                                previousLength = stiffenerNumberer.GetLengthAtClosestNextNodeStartCurve(curve, startPosOnCurve, sortCriterion, path.StartPosition.DistanceReferenceDirectionValue, previousLength, false);
                            }
                        }

                        // Same handling as the start, applied to the end position with curve2,
                        // previousLength2 and prevLength2.
                        if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Panel && curve2 != null && path.EndPosition.StructureReference.ReferenceType != StructureReferenceType.EndPanelPanelIntersection)
                        {
                            previousLength2 = SetPanelPanelIntersection(stiffeners, previousLength2, stiffenerNumberer, curve2, endPosOnCurve, panelSortCriterion, path.EndPosition, usePreviousStiffener, ref prevLength2, StructureReferenceType.EndPanelPanelIntersection);
                            if (path.EndPosition.StructureReference.ReferenceType == StructureReferenceType.EndPanelPanelIntersection)
                            {
                                AdjustDistValueForPanelPanelIntersection(stiffeners, path.EndPosition);
                            }
                        }

                        if (path.EndPosition.ReferenceObject.Value == DistanceReferenceObject.Node && curve != null && path.EndPosition.StructureReference.ReferenceType == StructureReferenceType.EndPanelNode)
                        {
                            AdjustDistValueForPanelPanelIntersection(stiffeners, path.EndPosition);
                            if (!path.EndPosition.StructureReference.ReferenceNode.HasValue)
                            {
                                previousLength2 = stiffenerNumberer.GetLengthAtClosestNextNodeStartCurve(curve2, endPosOnCurve, sortCriterion, path.EndPosition.DistanceReferenceDirectionValue, previousLength2, false);
                            }
                        }
                    }
                    else
                    {
                        // Without stiffener topology, only positions whose distance reference is
                        // not global are adjusted for the 3D model.
                        if (!Utilities.IsGlobalDistRef(path.StartPosition.DistanceReference.Value))
                        {
                            AdjustDistValueFor3DModelStiffeners(stiffeners, path.StartPosition);
                        }

                        if (!Utilities.IsGlobalDistRef(path.EndPosition.DistanceReference.Value))
                        {
                            AdjustDistValueFor3DModelStiffeners(stiffeners, path.EndPosition);
                        }
                    }
                }

                // For transverse stiffeners measured along the curve at both ends, the list is
                // regenerated from the curve length, starting at distMeter. From here on, the loop
                // and the outer catch work on the replicated list, not the one passed in.
                if (first.Type == StiffenerType.Transverse && path != null && path.StartPosition.DistanceReference.Value == EnumDistRef.DISTCURVE && path.EndPosition.DistanceReference.Value == EnumDistRef.DISTCURVE)
                {
                    if (curve == null)
                    {
                        foreach (var stiffener in first.ParentGroup.Stiffeners)
                        {
                            results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener });
                        }
                        return results;
                    }

                    // Converts previousLength to the modelling direction of the start position
                    // before replication, so replication begins where the previous stiffener sits.
                    var distMeter = IntersectionHelper.ConvertArcLengthToModellingDirection(previousLength, panelSortCriterion, path.StartPosition.DistanceReferenceDirection.Value, curve);
                    stiffeners = ReplicateTransverseStiffenersAccordingToCurveLength(curve, first, distMeter);
                }

                // A null list means no YZ-grid checks. When it is non-null, count indexes into it
                // and advances only for stiffeners that found an intersection.
                var intersections = PrepareYZGridIntersectionList(previous, curve, path, input);
                var multiSplitList = new List<MultiSplitData>();
                Stiffener prev = null;
                int count = 0;
                foreach (var stiffener in stiffeners)
                {
                    try
                    {
                        // Without UpdateNumbering, the reference for numbering is re-read from the
                        // panel on each pass. With it, prev follows the last stiffener completed
                        // in this loop (see the end of the loop).
                        if (!updateNumbering)
                        {
                            prev = Utilities.GetLastStiffener(panel, first.Type, false);
                        }

                        var stiffenerPath = GetPathPositions(stiffener, results);
                        if (stiffenerPath == null)
                        {
                            continue;
                        }

                        // Updates previousLength and previousLength2 by ref before the points are
                        // computed from them.
                        AdjustPreviousLengthIfReferencePointNotFound(stiffenerPath, ref previousLength, ref previousLength2);

                        YZGridStiffenerIntersection intersection = null;
                        if (intersections != null)
                        {
                            intersection = GetYZIntersection(intersections, stiffener, count, stiffenerPath, results);
                            if (intersection == null)
                            {
                                continue;
                            }

                            count++;
                        }

                        // A false return skips this stiffener without touching previousLength, so
                        // the next stiffener is measured from the same place.
                        if (!GetStartAndEndPoint(previous, curve, previousLength, panelSortCriterion, curve2, previousLength2, results, stiffener, out var start, out var end))
                        {
                            continue;
                        }

                        // Either point may be null. A missing point is replaced by the other point
                        // measured on the same curve. For example, with start null, length1 is the
                        // end point's length on curve.
                        double length1 = start != null ? IntersectionHelper.GetLengthOnCurve(curve, start.Point) : IntersectionHelper.GetLengthOnCurve(curve, end.Point);
                        double length2 = end != null ? IntersectionHelper.GetLengthOnCurve(curve2, end.Point) : IntersectionHelper.GetLengthOnCurve(curve2, start.Point);
                        // Advances the running lengths to this stiffener so that the next
                        // iteration's GetStartAndEndPoint measures from it.
                        if (ShouldUpdatePrevLengthToCurrentStiffener(stiffener, stiffenerPath.StartPosition))
                        {
                            previousLength = length1;
                        }

                        if (ShouldUpdatePrevLengthToCurrentStiffener(stiffener, stiffenerPath.EndPosition))
                        {
                            previousLength2 = length2;
                        }

                        // The configured StiffenerAtPanelIntersectionAction decides whether a
                        // collision with an intersecting panel skips the stiffener.
                        if (IsStiffenerCollidingWithIntersectingPanels(stiffener, start, end, stiffenerNumberer, input.StiffenerAtPanelIntersectionAction, results))
                        {
                            continue;
                        }

                        // Collision with other stiffeners and the selected-segment check apply
                        // only to YZ-grid stiffeners.
                        if (intersection != null)
                        {
                            if (IsStiffenerCollidingWithOtherStiffener(panel, stiffener, start, end, results))
                            {
                                continue;
                            }

                            if (!IsStiffenerOnSelectedSegment(stiffener, input.SelectedUVSegments, start, intersection.DistRef, results))
                            {
                                continue;
                            }
                        }

                        // A null split plane skips the stiffener before any of its path values are
                        // written.
                        var splitPlane = GetSplitPlane(stiffener, start, end, sortCriterion, intersectAxis, results);
                        if (splitPlane == null)
                        {
                            continue;
                        }

                        // Converts the lengths to millimetres in panel direction, matching the
                        // unit of DistanceFromPanelStartInMillimeter.
                        var prevLengthInMillimeter = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(curve, length1, panelSortCriterion);
                        var prevLengthInMillimeter2 = IntersectionHelper.GetLengthOnCurveInPanelDirectionInMillimeter(curve2, length2, panelSortCriterion);

                        if (start != null)
                        {
                            stiffenerPath.StartPosition.StructureReference.PositionPoint = start.Point;
                        }

                        // The stored distance is overwritten only when it differs by more than
                        // Tolerance.Snap. A smaller difference keeps the value as stored.
                        if (Math.Abs(stiffenerPath.StartPosition.DistanceFromPanelStartInMillimeter - prevLengthInMillimeter) > SurfaceGeometry.Tolerance.Snap)
                        {
                            stiffenerPath.StartPosition.DistanceFromPanelStartInMillimeter = prevLengthInMillimeter;
                        }

                        if (end != null)
                        {
                            stiffenerPath.EndPosition.StructureReference.PositionPoint = end.Point;
                        }

                        if (Math.Abs(stiffenerPath.EndPosition.DistanceFromPanelStartInMillimeter - prevLengthInMillimeter2) > SurfaceGeometry.Tolerance.Snap)
                        {
                            stiffenerPath.EndPosition.DistanceFromPanelStartInMillimeter = prevLengthInMillimeter2;
                        }

                        // Runs after both distances are final, so the reference and value it
                        // adjusts reflect the computed positions.
                        AdjustDistRefAndValue(stiffenerPath);

                        // Set numbering
                        if (createNumbering)
                        {
                            // Numbers from the start point when there is one, otherwise from the
                            // end point. The start-present flag tells the numberer which curve the
                            // point lies on.
                            stiffener.IdNo = stiffenerNumberer.GetNextStiffenerNumber(start != null ? start.Point : end.Point, prev, start != null, includeGirdersInNumbering);
                        }

                        // Recalculate sortcriterion of stiffener
                        if (first.Type == StiffenerType.Transverse)
                        {
                            // A transverse stiffener needs both points to derive its criterion.
                            // When skipped here, it keeps any IdNo already assigned above.
                            if (start == null || end == null)
                            {
                                results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = $"Could not find start and end point for transverse stiffener {stiffener.Name}" });
                                continue;
                            }

                            // This overwrites the shared sortCriterion. Later stiffeners and the
                            // entries added after this point use the latest value.
                            sortCriterion = GetSortCriterionFromStartAndEndPoint(start.Point, end.Point);
                        }

                        // Make a list of the stiffeners being split
                        multiSplitList.Add(new MultiSplitData()
                        {
                            Name = stiffener.Name,
                            SeamStartName = startSeamName,
                            SeamEndName = endSeamName,
                            StartPlane = startPlane,
                            EndPlane = endPlane,
                            SortCurvePointsBy = sortCriterion,
                            SplitPlane = splitPlane,
                            PathPoints3D = new List<IntersectionPointData3D>() { start, end },
                        });

                        // The click point is converted to metres and attached to the entry just
                        // added, which is the last element of the list.
                        if (stiffenerPath.ClickPoint != null)
                        {
                            multiSplitList[multiSplitList.Count - 1].ClickPoints = new List<Point3DS>() { new(stiffenerPath.ClickPoint.X.ValueInMeter, stiffenerPath.ClickPoint.Y.ValueInMeter, stiffenerPath.ClickPoint.Z.ValueInMeter) };
                        }

                        // If the results already hold an entry for this stiffener, it is switched
                        // to Completed instead of adding a second one.
                        var result = results.FirstOrDefault(r => r.ObjectCreated == stiffener);
                        if (result != null)
                        {
                            result.Status = ResultStatus.Completed;
                        }
                        else
                        {
                            results.Add(new ResultItem() { Status = ResultStatus.Completed, ObjectCreated = stiffener });
                        }

                        // Only in update mode does the just-completed stiffener become the
                        // numbering reference for the next one.
                        if (updateNumbering)
                        {
                            prev = stiffener;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure affects only this stiffener. Its error is recorded and the
                        // loop continues with the next one.
                        results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = $"Could not create stiffener {stiffener.Name}" });
                        LogService.Error(ex);
                    }
                }

                // Split all stiffeners
                if (multiSplitList.Count > 0)
                {
                    // All accepted stiffeners are split in one call. Stiffeners skipped above
                    // contribute nothing to the topology.
                    SplitPanel(panel, multiSplitList);
                }

                return results;
            }
            catch (Exception ex)
            {
                // Discards any partial results. Every stiffener in the current list, including a
                // replicated transverse list, is reported as TopologyCorruptedError.
                LogService.Error(ex);
                var results = new List<ResultItem>();
                foreach (var stiffener in stiffeners)
                {
                    results.Add(new ResultItem { ObjectCreated = stiffener, Status = ResultStatus.TopologyCorruptedError });
                }

                return results;
            }
        }
    }
}
