/*
 * Creates stiffeners on a panel or face plate and splits the panel along them.
 * SplitPanelForStiffeners groups the stiffeners by dependency and passes each group to
 * SplitPanelWithGroup, which can first drop stiffeners that overlap others in the batch, then
 * calls SplitPanel, refreshes stiffener edges on the whole panel and can build span concepts. The
 * PrepareGroup overloads copy template stiffeners into newly created stiffeners inside a group,
 * and give unnamed ones a type prefix plus a number. Outcomes are reported as ResultItem entries,
 * and SplitPanelWithGroupAndDeleteFailing removes the stiffeners that did not complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static partial class CreateStiffenerHelper
    {
        /// <summary>
        /// Builds a default name from a type prefix and a number. When GetHighestItemNumber reports
        /// a highest number n among the existing names of that type, the number is n + 1. Otherwise
        /// it is the stiffener count + 1, so two longitudinal stiffeners with no number found give
        /// "LongStiff3". Unlike SetName, an unknown type returns an empty string instead of
        /// throwing.
        /// </summary>
        private static string GetStiffenerName(Panel panel, StiffenerType stiffenerType)
        {
            switch (stiffenerType)
            {
                case StiffenerType.Longitudinal:

                    // Names are gathered from every stiffener group of the panel, not only from
                    // the group being filled.
                    if (panel.StiffenerGroups.SelectMany(gr => gr.LongitudinalStiffeners, (gr, longStiffStiff) => longStiffStiff.Name).ToList().GetHighestItemNumber(out var longStiffMaxIndex))
                        return "LongStiff" + (longStiffMaxIndex + 1);

                    return "LongStiff" + (panel.StiffenerGroups.SelectMany(g => g.LongitudinalStiffeners).Count() + 1);

                case StiffenerType.Transverse:
                    if (panel.StiffenerGroups.SelectMany(gr => gr.TransverseStiffeners, (gr, trvStiff) => trvStiff.Name).ToList().GetHighestItemNumber(out var trvStiffMaxIndex))
                        return "TrvStiff" + (trvStiffMaxIndex + 1);

                    return "TrvStiff" + (panel.StiffenerGroups.SelectMany(g => g.TransverseStiffeners).Count() + 1);

                case StiffenerType.Vertical:

                    if (panel.StiffenerGroups.SelectMany(gr => gr.VerticalStiffeners, (gr, longStiffStiff) => longStiffStiff.Name).ToList().GetHighestItemNumber(out var vertStiffMaxIndex))
                        return "VertStiff" + (vertStiffMaxIndex + 1);

                    return "VertStiff" + (panel.StiffenerGroups.SelectMany(g => g.VerticalStiffeners).Count() + 1);
                case StiffenerType.Undefined:

                    // Undefined uses the groups' full Stiffeners lists, so stiffeners of every
                    // type count toward the number.
                    if (panel.StiffenerGroups.SelectMany(gr => gr.Stiffeners, (gr, stiff) => stiff.Name).ToList()
                        .GetHighestItemNumber(out var stiffMaxIndex))
                        return "Stiff" + (stiffMaxIndex + 1);

                    return "Stiff" + (panel.StiffenerGroups.SelectMany(g => g.Stiffeners).Count() + 1);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Adds numberOfStiffeners copies of the template to the face plate's single stiffener
        /// group. If the template has a name, every copy gets that same name. Otherwise the
        /// fallback number is the group's Stiffeners.Count, read again on each pass.
        /// </summary>
        internal static void PrepareGroup(FacePlate facePlate, Stiffener stiffenerValues, int numberOfStiffeners)
        {
            for (var i = 0; i < numberOfStiffeners; i++)
            {
                var name = !string.IsNullOrWhiteSpace(stiffenerValues.Name)
                    ? stiffenerValues.Name
                    : "FacePlateStiffener" + facePlate.StiffenerGroup.Stiffeners.Count;
                var stiffener = GetNewStiffener(facePlate.StiffenerGroup, stiffenerValues, name);

                stiffener.ParentGroup = facePlate.StiffenerGroup;
            }
        }

        /// <summary>
        /// Always creates a new group on the panel, even when stiffenerValues is empty.
        /// </summary>
        private static IEnumerable<Stiffener> PrepareGroup(Panel panel, IEnumerable<Stiffener> stiffenerValues)
        {
            var group = panel.CreateStiffenerGroup();
            using (new InitializationScope(false, false))
            {
                // ToList forces the lazy Select to run here, inside the InitializationScope.
                // Without it the stiffeners would only be created when the caller enumerates,
                // after the scope is disposed, and CheckForPanelReferenceInGroup would see an
                // empty group.
                var stiffeners = stiffenerValues.Select(stiffenerValue =>
                {
                    // Unnamed stiffeners get a count-based name from SetName, not the
                    // highest-number logic of GetStiffenerName.
                    var name = string.IsNullOrWhiteSpace(stiffenerValue.Name) ? SetName(panel, stiffenerValue.Type) : stiffenerValue.Name;
                    var stiffener = GetNewStiffener(group, stiffenerValue, name);
                    stiffener.ParentGroup = group;
                    return stiffener;
                }).ToList();
                CheckForPanelReferenceInGroup(group);
                return stiffeners;
            }
        }

        /// <summary>
        /// Counts the panel's stiffeners of the given type across all groups and adds 1. Three
        /// transverse stiffeners give "TrvStiff4". Any type outside the four listed throws
        /// ArgumentException.
        /// </summary>
        private static string SetName(Panel panel, StiffenerType type)
        {
            switch (type)
            {
                case StiffenerType.Longitudinal:
                    return "LongStiff" + (panel.StiffenerGroups.SelectMany(g => g.LongitudinalStiffeners)
                                              .Count() + 1);
                case StiffenerType.Transverse:
                    return "TrvStiff" + (panel.StiffenerGroups.SelectMany(g => g.TransverseStiffeners)
                                             .Count() + 1);
                case StiffenerType.Vertical:
                    return "VertStiff" + (panel.StiffenerGroups.SelectMany(g => g.VerticalStiffeners)
                                              .Count() + 1);
                case StiffenerType.Undefined:
                    return "Stiff" + (panel.StiffenerGroups.SelectMany(g => g.Stiffeners)
                                          .Count() + 1);
                default:
                    throw new ArgumentException("Type is not supported");
            }
        }

        private static void CheckForPanelReferenceInGroup(StiffenerGroup group)
        {
            // Groups with fewer than two stiffeners are left unchanged.
            if (group.Stiffeners.Count < 2)
                return;

            // Only the first stiffener's path is checked, and only when it is a PathPositions.
            // Both its start and end positions are passed on with the whole group.
            var pathposition = group.Stiffeners[0].Path as PathPositions;

            if (pathposition is null)
                return;

            AdjustGeometryReferencesOnPosition(pathposition.StartPosition, group);
            AdjustGeometryReferencesOnPosition(pathposition.EndPosition, group);
        }

        /// <summary>
        /// Adjustment happens only when the position refers to a start or end panel-panel
        /// intersection and its distance reference object is not Panel. Every other position is
        /// left as it is.
        /// </summary>
        private static void AdjustGeometryReferencesOnPosition(Position pos, StiffenerGroup group)
        {
            if (pos.StructureReference.ReferenceType == StructureReferenceType.StartPanelPanelIntersection &&
                pos.ReferenceObject.Value != DistanceReferenceObject.Panel)
            {
                AdjustDistValueForPanelPanelIntersection(group.Stiffeners.ToList(), pos);
            }
            else
                if (pos.StructureReference.ReferenceType == StructureReferenceType.EndPanelPanelIntersection &&
                    pos.ReferenceObject.Value != DistanceReferenceObject.Panel)
                    AdjustDistValueForPanelPanelIntersection(group.Stiffeners.ToList(), pos);
        }

        /// <summary>
        /// The stiffener is created under the given name first and then takes the template's values
        /// through CopyFrom.
        /// </summary>
        private static Stiffener GetNewStiffener(StiffenerGroup group, Stiffener stiffenerValues, string name)
        {
            var stiffener = group.CreateStiffener(name);
            stiffener.CopyFrom(stiffenerValues, null, null, true, true);
            return stiffener;
        }

        /// <summary>
        /// The input always has IgnoreWhenOverlappingWithExisting set to false, so no overlap
        /// filtering happens on this path. Results are concatenated in the order the dependency
        /// groups come back.
        /// </summary>
        public static List<ResultItem> SplitPanelForStiffeners(Panel panel, List<Stiffener> validStiffeners, bool updateNumbering, bool createStiffenerSpans = true)
        {
            var result = new List<ResultItem>();

            var scantlingsGroups = Utilities.GroupScantlingsObjects(validStiffeners, StiffenerGroupingOptions.GroupByDependency);
            var input = new AddStiffenerInput
            {
                UpdateNumbering = updateNumbering,
                CreateNumbering = false,
                IgnoreWhenOverlappingWithExisting = false
            };

            foreach (var group in scantlingsGroups)
            {
                var stiffenerResults = SplitPanelWithGroup(panel, group, input, createStiffenerSpans);
                result.AddRange(stiffenerResults);
            }

            return result;
        }

        private static List<ResultItem> SplitPanelWithGroup(Panel panel, IEnumerable<Stiffener> group, AddStiffenerInput input, bool createStiffenerSpans = true,
            bool isIncludeStart = false)
        {
            var result = new List<ResultItem>();
            var stiffeners = group.ToList();
            List<Stiffener> resultStiffeners = stiffeners;
            // Overlap filtering runs only when the input asks for it.
            if (input.IgnoreWhenOverlappingWithExisting)
            {
                try
                {
                    var messages = new List<ResultItem>();
                    var scantlingsSplitData =
                        CreateScantlingsObjectsIn3DModelHelper.GetScantlingsSplitDataWithCurves(stiffeners, messages,
                                isIncludeStart)
                            .Where(dat => dat.Item1 is Stiffener).ToList();

                    // The filter is applied only when every stiffener produced split data. If any
                    // is missing, resultStiffeners stays the full unfiltered list.
                    if (scantlingsSplitData.Count == stiffeners.Count)
                    {
                        resultStiffeners = new List<Stiffener>();
                        foreach (var tuple in scantlingsSplitData)
                        {
                            // Segments are generated only when the curve has an empty segment
                            // list. A null curve or null list is skipped here, and the overlap
                            // check below skips it too.
                            if (tuple.Item2.Curve?.Segments is not null && !tuple.Item2.Curve.Segments.Any())
                            {
                                tuple.Item2.Curve.CreateCurveSegments();
                            }
                        }

                        // Each stiffener is compared against the stiffeners of this same batch,
                        // not against stiffeners already on the panel.
                        var existingStiffeners = scantlingsSplitData.Select(b => b.Item1 as Stiffener).ToList();
                        foreach (var tuple in scantlingsSplitData)
                        {
                            if (tuple.Item1 is not Stiffener newStiffener)
                            {
                                continue;
                            }

                            if (tuple.Item2.Curve?.Segments is not null &&
                                Utilities.IsOverlappingExisting(newStiffener, tuple.Item2.Curve, existingStiffeners))
                            {
                                // An overlapping stiffener is reported as an error and left out of
                                // the split.
                                result.Add(new ResultItem
                                {
                                    ObjectCreated = newStiffener,
                                    Message = "Stiffener is overlapping with existing stiffener.",
                                    Status = ResultStatus.Error
                                });
                                continue;
                            }

                            resultStiffeners.Add(newStiffener);
                        }
                    }
                }
                catch
                {
                    // Filtering is dropped and all stiffeners go to the split unfiltered.
                    result.Clear();
                    // Overlap errors were cleared just above, so the caller gets no error items
                    // for stiffeners that are now split after all.
                    resultStiffeners = stiffeners;
                }
            }

            var stiffenerResults = SplitPanel(panel, resultStiffeners, input, isIncludeStart);

            // Any overlap errors come first in the result, followed by the split outcomes.
            result.AddRange(stiffenerResults);
            // Edges are prepared before span concepts are created from the same results.
            SetStiffenersWire(stiffenerResults, panel);
            if (createStiffenerSpans)
                CreateStiffenerSpanConcepts(stiffenerResults);

            return result;
        }

        /// <summary>
        /// The first pass calls PrepareStiffenerEdges on each completed new stiffener. If it fails,
        /// the failure status and message overwrite the result item, and the stiffener is
        /// remembered so the second pass skips it.
        /// </summary>
        private static void SetStiffenersWire(IEnumerable<ResultItem> results,
            Panel panel)
        {
            var closedStiffeners = new HashSet<Stiffener>();

            foreach (var result in results)
            {
                if (result.ObjectCreated is Stiffener stiffener && result.Status == ResultStatus.Completed)
                {
                    var status = PrepareStiffenerEdges(stiffener);
                    if (status.Status != ResultStatus.Completed)
                    {
                        closedStiffeners.Add(stiffener);
                        result.Status = status.Status;
                        result.Message = status.Message;
                    }
                }
            }

            // Re-prepares edges for every valid stiffener on the panel except those that just
            // failed, because a split can change neighbouring stiffeners. Stiffeners that
            // completed in the first pass are not excluded here.
            foreach (var stiffener in panel.GetAllValidStiffeners())
            {
                if (!closedStiffeners.Contains(stiffener))
                    PrepareStiffenerEdges(stiffener);
            }
        }

        private static void CreateStiffenerSpanConcepts(IEnumerable<ResultItem> results)
        {
            // Result status is not checked, so spans are requested for every created stiffener,
            // including failed ones. OfType drops null and non-stiffener objects.
            var createdScantlings = results.Select(r => r.ObjectCreated);
            var createdStiffeners = createdScantlings.OfType<Stiffener>();

            StiffenerSpansCreator.CreateSpansWithInitializationScope(createdStiffeners);
        }

        private static List<ResultItem> SplitPanelWithGroupAndDeleteFailing(
            Panel panel, StiffenerGroup group, AddStiffenerInput input, bool isIncludeStart = false)
        {
            // Span creation is always requested on this path.
            var stiffenerResults =
                SplitPanelWithGroup(panel, group.Stiffeners.ToList(), input, true, isIncludeStart);
            DeleteFailingStiffeners(stiffenerResults);
            return stiffenerResults;
        }


        /// <summary>
        /// Removes every result stiffener whose status is not Completed. A group left empty is
        /// removed from its panel.
        /// </summary>
        private static void DeleteFailingStiffeners(List<ResultItem> results)
        {
            if (!results.Any())
                return;

            // The panel comes from the first result only. If that item is not a stiffener or has
            // no panel, nothing is deleted at all.
            var panel = (results[0].ObjectCreated as Stiffener)?.Panel;

            if (panel is null)
                return;

            var updateRelations = false;

            foreach (var result in results)
            {
                if (result.ObjectCreated is not Stiffener stiffener)
                    continue;

                // Relations are rebuilt once after the loop if any result reported a corrupted
                // topology.
                if (result.Status == ResultStatus.TopologyCorruptedError)
                    updateRelations = true;

                if (result.Status == ResultStatus.Completed) continue;

                stiffener.ParentGroup.Stiffeners.Remove(stiffener);
                if (stiffener.ParentGroup.Stiffeners.Count == 0)
                    stiffener.ParentGroup.ParentPanel.StiffenerGroups.Remove(stiffener.ParentGroup);

                // The generic failure is replaced by a specific message when a path distance is
                // negative and local.
                if (IsPathPositionDistanceLocalAndNegative(stiffener))
                {
                    result.Status = ResultStatus.Error;
                    result.Message = "Could not add stiffener. Negative input value not allowed.";
                }
            }

            if (updateRelations)
                panel.UpdateRelations(false);
        }

        /// <summary>
        /// True only for a PathPositions path where any position is below zero metres and uses
        /// DISTCURVE or a local distance reference. A click-point path always gives false.
        /// </summary>
        private static bool IsPathPositionDistanceLocalAndNegative(Stiffener stiffener)
        {
            return stiffener.Path is PathPositions pos &&
                   pos.Positions.Any(p =>
                       p.DistanceValue.ValueInMeter < 0 &&
                       (p.DistanceReference.Value == EnumDistRef.DISTCURVE ||
                        Utilities.IsLocalDistRef(p.DistanceReference.Value)));
        }

        /// <summary>
        /// A stiffener whose path is not click data, or has fewer than two click points, gets an
        /// error item and is not split.
        /// </summary>
        private static List<ResultItem> SplitPanel_PathDefinedByClickPoints(Panel panel, List<Stiffener> stiffeners)
        {
            var stiffenerSelections = new List<MultiSplitData>();
            var resultMessages = new List<ResultItem>();

            foreach (var stiffener in stiffeners)
                if (!(stiffener.Path is PathClickData clickPointData) || clickPointData.ClickPoints.Count < 2)
                {
                    resultMessages.Add(new ResultItem
                    {
                        Status = ResultStatus.Error,
                        ObjectCreated = stiffener,
                        Message =
                            "Stiffener not created. The stiffener can only be defined by at least 2 click points."
                    });
                }
                else
                {
                    EnumSortCriterion sortCriterion = default;
                    PlaneObject splitPlane = null;

                    // With exactly two points, a split plane is built through them along the
                    // type's intersection axis, and a sort criterion is chosen. With more points,
                    // SplitPlane stays null and the sort criterion keeps its default.
                    if (clickPointData.ClickPoints.Count == 2)
                    {
                        AxisAndSortCriterionHelper.GetStiffenerIntersectionAxisAndSortCriterion(panel, stiffener.Type,
                            out var axis, out sortCriterion);
                        splitPlane = IntersectionUtilities.GetSplitPlane(clickPointData.ClickPoints[0],
                            clickPointData.ClickPoints[1],
                            axis, panel);
                    }

                    stiffenerSelections.Add(new MultiSplitData
                    {
                        Name = stiffener.Name,
                        StartPlane = null,
                        EndPlane = null,
                        SortCurvePointsBy = sortCriterion,
                        SplitPlane = splitPlane,
                        ClickPoints = clickPointData.ClickPoints.Select(p => (Point3DS)p).ToList()
                    });

                    // Completed is recorded before the split runs.
                    resultMessages.Add(new ResultItem {Status = ResultStatus.Completed, ObjectCreated = stiffener});
                }

            // Whatever SplitPanel returns is not read here, so the returned items reflect only the
            // click-point check.
            SplitPanel(panel, stiffenerSelections);
            return resultMessages;
        }
    }
}
