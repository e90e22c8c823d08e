/*
 * Helpers used when creating and editing stiffeners on a panel: they check a candidate stiffener,
 * change the panel side of existing stiffeners, and pick a sort direction. The private checks
 * share one pattern: a failed check adds an error ResultItem to the caller's results list, with
 * the stiffener and an empty message, besides signalling it through the return value. SetPanelSide
 * makes all of its changes inside one undo scope with data flow suspended. For generation-2
 * stiffeners and the stiffeners connected to them, it clears spans and connections first and
 * rebuilds them only after dependencies are updated.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        /// <summary>
        /// Returns the intersection at index and writes its distance reference and grid-line label
        /// into both ends of path, in place, with StartPanel and EndPanel references. An index at
        /// or past Count, including any index on an empty list, adds an error and returns null.
        /// </summary>
        private static YZGridStiffenerIntersection GetYZIntersection(List<YZGridStiffenerIntersection> intersectionList, Stiffener stiffener, int index, PathPositions path, List<ResultItem> results)
        {
            if (index < intersectionList.Count)
            {
                YZGridStiffenerIntersection retval = intersectionList[index];
                path.StartPosition.StructureReference.ReferenceType = StructureReferenceType.StartPanel;
                path.StartPosition.DistanceReference.Value = retval.DistRef;
                ((ParameterWithScriptingExpression)path.StartPosition.DistanceValue).Expression = retval.GridLineLabel;
                path.EndPosition.StructureReference.ReferenceType = StructureReferenceType.EndPanel;
                path.EndPosition.DistanceReference.Value = retval.DistRef;
                ((ParameterWithScriptingExpression)path.EndPosition.DistanceValue).Expression = retval.GridLineLabel;
                return retval;
            }

            results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "" });
            return null;
        }

        /// <summary>
        /// A null or empty selection places no restriction and returns true. Otherwise the method
        /// returns true only if some segment, cut at the start point's Z or Y value, gives a point
        /// whose squared distance to the start point is below Tolerance.Snap.
        /// </summary>
        private static bool IsStiffenerOnSelectedSegment(Stiffener stiffener, List<UVSegment> selectedUVSegments, IntersectionPointData3D startPoint, EnumDistRef distRef, List<ResultItem> results)
        {
            if (selectedUVSegments != null && selectedUVSegments.Count > 0)
            {
                bool found = false;
                foreach (var segment in selectedUVSegments)
                {
                    if (segment != null && segment is UVSegment)
                    {
                        var newUVSegment = segment as UVSegment;
                        Point3D? intersectionPoint = null;

                        // Calculate the intersection point of the axin that we want and the segment
                        if (distRef == EnumDistRef.GLOBALZ)
                        {
                            // Finds where the segment crosses the constant-Z level through the
                            // start point; for a distRef other than GLOBALZ or GLOBALY no point is
                            // computed, so no segment can match.
                            intersectionPoint = newUVSegment.IntersectAxis(startPoint.Point.Z, EnumCoordinate.Z);
                        }

                        if (distRef == EnumDistRef.GLOBALY)
                        {
                            intersectionPoint = newUVSegment.IntersectAxis(startPoint.Point.Y, EnumCoordinate.Y);
                        }

                        // IF the point is on the segment
                        if (intersectionPoint.HasValue)
                        {
                            // if the distance from the start point to intesection point is small it means that the start point is on the selected segment
                            if (startPoint.Point.DistanceToSquared(intersectionPoint.Value) < Tolerance.Snap)
                            {
                                found = true;
                                // The first matching segment is enough, so the remaining segments
                                // are not tested.
                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "" });
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reports a collision only for a longitudinal stiffener on the panel whose start and end
        /// points both equal the new ones under Equals, with no tolerance, and whose panel side
        /// matches. A stiffener drawn in the reverse direction is not treated as a collision.
        /// </summary>
        private static bool IsStiffenerCollidingWithOtherStiffener(Panel panel, Stiffener stiffener, IntersectionPointData3D startPoint, IntersectionPointData3D endPoint, List<ResultItem> results)
        {
            var list = new List<Stiffener>();
            // Every stiffener group is searched.
            for (int i = 0; i < panel.StiffenerGroups.Count; i++)
            {
                foreach (Stiffener st in panel.StiffenerGroups[i].LongitudinalStiffeners)
                {
                    list.Add(st);
                }
            }

            foreach (Stiffener newStiffener in list)
            {
                if (startPoint.Point.Equals(newStiffener.Path.StartPoint))
                {
                    if(endPoint.Point.Equals(newStiffener.Path.EndPoint) && newStiffener.PanelSideValue == stiffener.PanelSideValue)
                    {
                        results.Add(new ResultItem() { Status = ResultStatus.Error, ObjectCreated = stiffener, Message = "" });
                        return true;
                    }
                }
            }

            return false;
        }

        public static void SetPanelSide(List<Stiffener> stiffenerList, PanelSides panelSide)
        {
            // Null entries and stiffeners already on the requested side are dropped; if none
            // remain, the method returns before any undo scope or script command is created.
            var stiffenersToChange = stiffenerList.Where(p => p != null && p.PanelSideValue != panelSide).ToList();
            if(stiffenersToChange.Count < 1) return;
            
            try
            {
                // The undo scope covers the panels of the changed stiffeners and records a
                // SetPanelSide script command. If an exception is thrown before Complete, the
                // scope is never marked complete.
                using(var undoScope = stiffenersToChange.Select(s => s.Panel).BeginScantlingsUndoScope(GeometryScriptCommandsBase.GetScriptCommand("SetPanelSide", null , stiffenersToChange.ToArray(), panelSide), "Set panel side for the given list of stiffeners", Model.ScantlingsChange.StiffenersOnly, PanelUpdateTypeInUndoTransaction.SetLastModified))
                {
                    using (new SuspendDataFlowServiceScope(false, false))
                    {
                        var gen2Stiffeners = new List<Stiffener>();
                        foreach (Stiffener stiff in stiffenersToChange)
                        {
                            if (stiff.IsGeneration2)
                            {
                                gen2Stiffeners.Add(stiff);

                                // For each connection, the stiffener on the other side is
                                // collected: either the parent of the master connection, or the
                                // parent of the slave connection found at the end, which is then
                                // cleared. The Contains checks keep each stiffener in the rebuild
                                // list only once.
                                foreach (var connection in stiff.StiffenerConnectionConcepts)
                                {
                                    if (connection.MasterConnectionForWebStiff != null)
                                    {
                                        if (!gen2Stiffeners.Contains(connection.MasterConnectionForWebStiff.ParentStiffener))
                                            gen2Stiffeners.Add(connection.MasterConnectionForWebStiff.ParentStiffener);
                                    }
                                    else
                                    {
                                        var connectionAtEnd = connection.TryFindSlaveConnection();
                                        if (connectionAtEnd != null)
                                        {
                                            if (!gen2Stiffeners.Contains(connectionAtEnd.ParentStiffener))
                                                gen2Stiffeners.Add(connectionAtEnd.ParentStiffener);
                                            connectionAtEnd.ClearAll();
                                        }
                                    }
                                }

                                // Spans and connections are cleared only after the loop over them
                                // has ended; they are rebuilt later by StiffenerSpansCreator.
                                stiff.Spans.Clear();
                                stiff.StiffenerConnectionConcepts.Clear();
                            }

                            stiff.PanelSide.Value = panelSide;
                            stiff.NotifyStructurePropertiesChanged();

                            if (stiff.Type == StiffenerType.Longitudinal)
                            {
                                // Only longitudinal stiffeners are checked against the minimum
                                // scantlings distance, and a stiffener with no panel is skipped.
                                stiff.Panel?.ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);
                            }
                        }

                        // Runs once, after every side has been set and before spans are rebuilt,
                        // so the rebuild sees the updated dependencies.
                        UpdateDependencies(stiffenersToChange);

                        if (gen2Stiffeners.Any())
                        {
                            StiffenerSpansCreator.CreateSpansWithInitializationScope(gen2Stiffeners, true, true);
                        }
                    }

                    undoScope.Complete();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged as a warning and not rethrown, so callers get no signal
                // apart from the log.
                LogService.WarningMessage(Constants.LogServiceModellingCategory, "Could not set panel side: " + ex.Message, true, false, ex);
            }
        }

        /// <summary>
        /// Sorts along the longer extent of the panel's stiffener topology. For example, Y from 0
        /// to 10 and Z from 0 to 4 gives IncreasingY. A tie also gives IncreasingY, and a
        /// decreasing order is never returned.
        /// </summary>
        private static EnumSortCriterion GetSortCriterionFromBoundingBox(Panel panel)
        {
            BoundingBox bbox = panel.StiffenerTopology.GeometryPart.BoundingBox;
            double lBB = bbox.MaxPoint.Y - bbox.MinPoint.Y;
            double hBB = bbox.MaxPoint.Z - bbox.MinPoint.Z;

            if (hBB > lBB)
                return EnumSortCriterion.IncreasingZ;

            return EnumSortCriterion.IncreasingY;
        }

        /// <summary>
        /// The axis with the larger absolute change is chosen, and the sign of that change sets the
        /// direction. For example, start (Y 5, Z 0) and end (Y 1, Z 2) give a width of -4 and a
        /// height of 2, so the result is DecreasingY. Equal absolute changes fall to Z, so
        /// identical points give DecreasingZ.
        /// </summary>
        private static EnumSortCriterion GetSortCriterionFromStartAndEndPoint(Point3DS startPoint, Point3DS endPoint)
        {
            var meanWidth = endPoint.Y - startPoint.Y;
            var meanHeight = endPoint.Z - startPoint.Z;

            if (Math.Abs(meanWidth) > Math.Abs(meanHeight))
            {
                if (meanWidth > 0)
                    return EnumSortCriterion.IncreasingY;

                return EnumSortCriterion.DecreasingY;
            }

            if (meanHeight > 0)
                return EnumSortCriterion.IncreasingZ;

            return EnumSortCriterion.DecreasingZ;
        }
    }
}
