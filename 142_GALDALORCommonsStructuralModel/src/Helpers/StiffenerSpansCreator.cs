using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// The static methods create a new instance per panel for each run. The constructor fixes which
    /// stiffeners are recalculated, and CreateSpans then fills and consumes the intersection
    /// dictionary; CalculateSpacingInMeter builds one only to reach its part and panel.
    /// </summary>
    public class StiffenerSpansCreator
    {
        /// <summary>
        /// Stiffeners on the panel that are not being recalculated.
        /// IntersectExistingStiffenersAtEndPoints tests them for end-to-end contact with the new
        /// ones, CreateSpans later replaces the set with the panel's longitudinal stiffeners for
        /// the loose-end pass, and the span-killer lookups fall back to their current spans.
        /// </summary>
        private readonly HashSet<Stiffener> existingStiffeners;
        /// <summary>
        /// Grows during a run: existing stiffeners that touch a new one end to end, and the chains
        /// joined behind them, are appended, so every later step covers them too.
        /// </summary>
        private readonly List<Stiffener> stiffenersToCalculate;
        /// <summary>
        /// Panels never intersected with the stiffeners, such as deleted ones; null when built by
        /// the panel-only constructor, which ShouldPanelBeIntersected accepts.
        /// </summary>
        private readonly HashSet<Panel> panelsToExclude;
        /// <summary>
        /// The panel whose stiffeners are processed; it is itself never intersected with them.
        /// </summary>
        private readonly Panel panel;
        private readonly StructuralPartModel part;
        /// <summary>
        /// Lets CreateSpanConcepts compute spacing even when the part is a global model.
        /// </summary>
        private readonly bool _calculateSpacingOnGlobalModel;
        /// <summary>
        /// For each stiffener, its crossings with panels and stiffeners; after
        /// SortIntersectionPoints each list runs in order along the stiffener curve. Later steps
        /// change the lists in place, including CompleteFirstSpan and CompleteLastSpan, whose added
        /// end points CreateConnectionConcepts then sees.
        /// </summary>
        private Dictionary<Stiffener, List<StiffenerIntersectionPoint>> stiffenerIntersections;
        /// <summary>
        /// Set for each stiffener in CreateSpanConcepts(Stiffener) just before CreateSpan reads it
        /// to choose the end fixity.
        /// </summary>
        private bool _isCSRH;
        /// <summary>
        /// When not null, switches the run to a window around this X value: only panel crossings
        /// near it are used, loose ends are not resolved, and spans and connections outside the new
        /// range are kept.
        /// </summary>
        private readonly LengthParameter _xPos;

        /// <summary>
        /// Used by the panel entry point and by CalculateSpacingInMeter: every span-creation
        /// stiffener of the panel is recalculated, no existing stiffeners are considered, no panels
        /// are excluded and no X window is set.
        /// </summary>
        private StiffenerSpansCreator(Panel panel)
        {
            part = panel.StructuralPart;
            this.panel = panel;
            stiffenersToCalculate = part.GetStiffenersForSpanCreation(panel);
            existingStiffeners = new HashSet<Stiffener>();
        }

        /// <summary>
        /// The panel may be null, in which case both stiffener collections stay empty and
        /// CreateSpans returns at once. panelsToExclude must not be null, since it is copied into a
        /// HashSet.
        /// </summary>
        private StiffenerSpansCreator(Panel panel, IEnumerable<Stiffener> newStiffeners, IEnumerable<Panel> panelsToExclude, bool isTriggeredManually,
            bool calculateSpacingOnGlobalModel = false, LengthParameter xPos = null)
        {
            this.panel = panel;
            part = panel?.StructuralPart;
            _xPos = xPos;
            _calculateSpacingOnGlobalModel = calculateSpacingOnGlobalModel;
            this.panelsToExclude = new HashSet<Panel>(panelsToExclude);

            if (part != null)
            {
                stiffenersToCalculate = part.GetStiffenersForSpanCreation(newStiffeners);
                
                // A manual run considers only the other stiffeners whose spans are out of date; an
                // automatic run considers every other span-creation stiffener on the panel.
                if (isTriggeredManually)
                {
                    existingStiffeners = new HashSet<Stiffener>(part.GetStiffenersForSpanCreation(panel)
                        .Where(s => s.AreSpansOutOfDate() && !stiffenersToCalculate.Contains(s)));
                }
                else
                {
                    existingStiffeners = new HashSet<Stiffener>(part.GetStiffenersForSpanCreation(panel)
                        .Where(s => !stiffenersToCalculate.Contains(s)));
                }
              
            }
            else
            {
                stiffenersToCalculate = new List<Stiffener>();
                existingStiffeners = new HashSet<Stiffener>();
            }
        }

        /// <summary>
        /// Recalculates every span-creation stiffener of the panel inside an InitializationScope;
        /// forceCreate bypasses the part's check for automatic creation.
        /// </summary>
        public static void CreateSpansWithInitializationScope(Panel panel, bool forceCreate)
        {
            var creator = new StiffenerSpansCreator(panel);
            creator.CreateSpansWithInitializationScope(forceCreate);
        }

        /// <summary>
        /// forceCreate is also passed as the manual-trigger flag, so forcing a run limits the
        /// existing stiffeners to those with out-of-date spans. One instance runs for each panel.
        /// </summary>
        public static void CreateSpansWithInitializationScope(IEnumerable<Stiffener> stiffeners, bool forceCreate = false, bool calculateSpacingOnGlobalModel = false,
            LengthParameter xPos = null)
        {
            var stiffenersGroupedByPanels = GetStiffenersGroupedByPanel(stiffeners);
            foreach (var stiffenerGrouped in stiffenersGroupedByPanels)
            {
                var creator = new StiffenerSpansCreator(stiffenerGrouped.Key, stiffenerGrouped.Value, Array.Empty<Panel>(), forceCreate,
                    calculateSpacingOnGlobalModel, xPos);
                creator.CreateSpansWithInitializationScope(forceCreate);
            }
        }

        /// <summary>
        /// Groups the stiffeners and runs each panel exactly as the overload above does; the X
        /// window comes only from xPos.
        /// </summary>
        public static void CreateSpansWithInitializationScopeAtXPosition(IEnumerable<Stiffener> stiffeners, bool forceCreate, bool calculateSpacingOnGlobalModel = false,
            LengthParameter xPos = null)
        {
            var stiffenersGroupedByPanels = GetStiffenersGroupedByPanel(stiffeners);
            foreach (var stiffenerGrouped in stiffenersGroupedByPanels)
            {
                var creator = new StiffenerSpansCreator(stiffenerGrouped.Key, stiffenerGrouped.Value, Array.Empty<Panel>(), forceCreate,
                    calculateSpacingOnGlobalModel, xPos);
                creator.CreateSpansWithInitializationScope(forceCreate);
            }
        }

        /// <summary>
        /// Null input gives an empty list. Stiffeners are keyed by their Panel, so each panel gets
        /// one list holding its stiffeners in input order.
        /// </summary>
        private static List<KeyValuePair<Panel, List<Stiffener>>> GetStiffenersGroupedByPanel(IEnumerable<Stiffener> stiffeners)
        {
            if (stiffeners == null)
            {
                return new List<KeyValuePair<Panel, List<Stiffener>>>();
            }

            var stiffenerGroupsByPanel = new Dictionary<Panel, List<Stiffener>>();
            foreach (var stiffener in stiffeners)
            {
                if (stiffenerGroupsByPanel.TryGetValue(stiffener.Panel, out var stiffenerGroup))
                {
                    stiffenerGroup.Add(stiffener);
                }
                else
                {
                    stiffenerGroupsByPanel.Add(stiffener.Panel, new List<Stiffener> { stiffener });
                }
            }

            return stiffenerGroupsByPanel.ToList();
        }

        /// <summary>
        /// Unlike the public entry points, these runs are not wrapped in an InitializationScope and
        /// never force creation, so the part's automatic-creation check decides.
        /// </summary>
        private static void CreateSpans(IEnumerable<Stiffener> stiffeners, IEnumerable<Panel> panelsToExclude)
        {
            var stiffenersGroupedByPanels = stiffeners.GroupBy(s => s.Panel);
            var panelsToExcludeArray = panelsToExclude.ToArray();
            foreach (var stiffenersGroupedByPanel in stiffenersGroupedByPanels)
            {
                var creator = new StiffenerSpansCreator(stiffenersGroupedByPanel.Key, stiffenersGroupedByPanel, panelsToExcludeArray, false);
                creator.CreateSpans(false);
            }
        }

        /// <summary>
        /// Recalculates only stiffeners whose current spans start or end at a deleted panel, and
        /// keeps the deleted panels out of the new intersection so no new span can end at them.
        /// </summary>
        public static void CreateSpansWhenGeometryDeleted(StructuralPartModel part, IEnumerable<SurfaceConceptBase> deletedSurfaces)
        {
            var deletedPanels = new HashSet<Panel>(deletedSurfaces.Select(s => s.GetScantlingsPanel()));
            var stiffenersToCalculate = part.StructuralObjects.SelectMany(so => so.Panels)
                .SelectMany(part.GetStiffenersForSpanCreation)
                .Where(s => s.Spans.Count > 0)
                .Where(s => s.Spans
                    .Any(span => deletedPanels.Contains(span.Start.Value) || deletedPanels.Contains(span.End.Value)));

            CreateSpans(stiffenersToCalculate, deletedPanels);
        }

        /// <summary>
        /// Combines the deleted-panel selection of CreateSpansWhenGeometryDeleted with the
        /// stiffeners crossed by changed surfaces; the HashSet keeps a stiffener found by both only
        /// once.
        /// </summary>
        public static void CreateSpansWhenGeometryChanged(StructuralPartModel part, IEnumerable<SurfaceConceptBase> deletedSurfaces,
            IEnumerable<SurfaceConceptBase> changedSurfaces)
        {
            var deletedPanels = new HashSet<Panel>(deletedSurfaces.Select(s => s.GetScantlingsPanel()));
            var stiffenersToCalculate = part.StructuralObjects.SelectMany(so => so.Panels)
                .SelectMany(part.GetStiffenersForSpanCreation)
                .Where(s => s.Spans.Count > 0)
                .Where(s => s.Spans
                    .Any(span => deletedPanels.Contains(span.Start.Value) || deletedPanels.Contains(span.End.Value))).ToHashSet();
            stiffenersToCalculate.UnionWith(GetStiffenersAffectedByChangedGeometry(part, changedSurfaces));

            CreateSpans(stiffenersToCalculate, deletedPanels);
        }

        /// <summary>
        /// Nothing is excluded here, since no panel was removed.
        /// </summary>
        public static void CreateSpansWhenGeometryAddedOrChanged(StructuralPartModel part, IEnumerable<SurfaceConceptBase> changedSurfaces)
        {
            CreateSpans(GetStiffenersAffectedByChangedGeometry(part, changedSurfaces), Array.Empty<Panel>());
        }

        /// <summary>
        /// Tests every stiffener that already has spans against each changed panel and returns
        /// those with at least one crossing; stiffeners without spans are never returned. Changed
        /// surfaces with no scantlings panel are skipped.
        /// </summary>
        private static IEnumerable<Stiffener> GetStiffenersAffectedByChangedGeometry(StructuralPartModel part,
            IEnumerable<SurfaceConceptBase> changedSurfaces)
        {
            var panelsNeedingStiffenerSpansToBeUpdated = new HashSet<Panel>(changedSurfaces.Select(s => s.GetScantlingsPanel()).Where(p => p != null));
            var existingStiffeners = part.StructuralObjects.SelectMany(so => so.Panels)
                .SelectMany(part.GetStiffenersForSpanCreation)
                .Where(s => s.Spans.Count > 0).ToArray();
            // All keys are added before the loop, so the parallel body below only reads and
            // overwrites values of entries that already exist.
            var affectedStiffenersDict = existingStiffeners.ToDictionary(s => s, _ => false);

            foreach (var panel in panelsNeedingStiffenerSpansToBeUpdated)
            {
                Parallel.ForEach(existingStiffeners, new SurfaceGeometryParallelOptions(), stiffener =>
                {
                    // A stiffener already found to cross an earlier panel is not intersected
                    // again.
                    if (affectedStiffenersDict[stiffener])
                    {
                        return;
                    }

                    var intersections = IntersectPanelAndStiffener(panel, stiffener);
                    affectedStiffenersDict[stiffener] = intersections.Any();
                });
            }

            return affectedStiffenersDict.Where(kv => kv.Value).Select(kv => kv.Key);
        }

        /// <summary>
        /// Runs the whole pipeline for this instance's panel. Existing stiffeners are added before
        /// panel crossings are computed so they get crossings too; sorting precedes every step that
        /// compares neighbours or list ends; SetPenetration precedes duplicate removal, which reads
        /// its results; span creation precedes connection creation because it inserts stiffener end
        /// points into the shared lists.
        /// </summary>
        private void CreateSpans(bool forceCreate)
        {
            if (part == null || panel == null)
            {
                return;
            }

            // Done before the empty check, so cross-section parts get default longitudinal
            // connections and spans even when no stiffener is recalculated.
            if (part is ICrossSectionPart crossSectionPart)
            {
                crossSectionPart.SetDefaultLongitudinalStiffenerConnectionsAndSpans(panel);
            }

            if (stiffenersToCalculate == null || stiffenersToCalculate.Count <= 0)
            {
                return;
            }

            // Without force and without automatic creation nothing is computed; existing spans are
            // cleared only when the part also forbids manual creation.
            if (!(forceCreate || part.CanCreateStiffenerSpansAutomatically(panel)))
            {
                if (!part.CanCreateStiffenerSpansManually())
                {
                    ClearSpans();
                }

                return;
            }

            // Starts every stiffener of the run with an empty list; existing stiffeners get their
            // lists later in AddStiffenerIntersection, seeded from their current spans.
            stiffenerIntersections = stiffenersToCalculate.ToDictionary(s => s, _ => new List<StiffenerIntersectionPoint>());

            IntersectExistingStiffenersAtEndPoints();

            IntersectPanels();
            IntersectNewStiffenersWithEachOther();
            SortIntersectionPoints();
            SetPenetration();
            RemoveDuplicatedIntersectionPoints();
            // The trim relies on the lists already being sorted along each curve.
            if (_xPos != null)
            {
                RemoveIntersectionPointsOutsideSecondAftAndFwd();
            }

            // Only transverse stiffeners are checked. A loose end is a first or last span boundary
            // that is not a panel crossing.
            if (TryResolveLooseEnds(out var newStiffenersToCheck))
            {
                var stiffenersWithLooseEnds = GetStiffenersWithLooseEnds(newStiffenersToCheck);

                if (stiffenersWithLooseEnds.Any())
                {
                    // From here on existingStiffeners means all longitudinal stiffeners of the
                    // panel, which also changes what the span-killer fallback in
                    // TryGetFirstSpanKillerOnStiffener and TryGetLastSpanKillerOnStiffener sees.
                    existingStiffeners.Clear();
                    existingStiffeners.UnionWith(panel.GetAllStiffeners().Where(s => s.IsLongitudinal));

                    // Adds every crossing with those longitudinals as a span killer, then removes
                    // the crossings not needed on the loose sides.
                    IntersectExistingLongitudinalStiffeners(stiffenersWithLooseEnds.Select(s => s.Stiffener));
                    SortIntersectionPoints();
                    RemoveUnnecessaryLongitudinalStiffenerIntersections(stiffenersWithLooseEnds);
                    RemoveDuplicatedIntersectionPoints();
                }
            }

            CreateSpanConcepts();
            CreateConnectionConcepts();
        }

        /// <summary>
        /// Runs HasLooseEnd on each stiffener; it works on copies, so this probe leaves the shared
        /// lists unchanged.
        /// </summary>
        private List<StiffenerAndLooseEndInfo> GetStiffenersWithLooseEnds(List<Stiffener> stiffenersToCheck)
        {
            var stiffenersWithLooseEnds = new List<StiffenerAndLooseEndInfo>();
            foreach (var stiffener in stiffenersToCheck)
            {
                if (HasLooseEnd(stiffener, out var looseStart, out var looseEnd))
                {
                    stiffenersWithLooseEnds.Add(new StiffenerAndLooseEndInfo(stiffener, looseStart, looseEnd));
                }
            }

            return stiffenersWithLooseEnds;
        }

        /// <summary>
        /// Records which ends of a transverse stiffener are loose, for
        /// RemoveUnnecessaryLongitudinalStiffenerIntersections.
        /// </summary>
        private class StiffenerAndLooseEndInfo
        {
            internal Stiffener Stiffener { get; }
            internal bool LooseStart { get; }
            internal bool LooseEnd { get; }

            internal StiffenerAndLooseEndInfo(Stiffener stiff, bool looseStart, bool looseEnd)
            {
                Stiffener = stiff;
                LooseStart = looseStart;
                LooseEnd = looseEnd;
            }
        }

        private void RemoveUnnecessaryLongitudinalStiffenerIntersections(List<StiffenerAndLooseEndInfo> stiffenersWithLooseEnds)
        {
            foreach (var stiffenerAndLooseEnd in stiffenersWithLooseEnds)
            {
                RemoveUnnecessaryLongitudinalStiffenerIntersections(stiffenerAndLooseEnd.Stiffener, stiffenerAndLooseEnd.LooseStart,
                    stiffenerAndLooseEnd.LooseEnd);
            }
        }

        /// <summary>
        /// Keeps longitudinal crossings only outside the outermost panel crossings on a loose side;
        /// end-to-end meetings are never removed. With only the end loose, S0 P S1 P S2 becomes P P
        /// S2; with only the start loose, S0 P S1 P S2 becomes S0 P P. In the end-only case a lone
        /// panel crossing at index 0 leaves the list unchanged.
        /// </summary>
        private void RemoveUnnecessaryLongitudinalStiffenerIntersections(Stiffener stiffener, bool hasLooseStart, bool hasLooseEnd)
        {
            if (stiffenerIntersections.TryGetValue(stiffener, out var intersections))
            {
                var panelStart = -1;
                var panelEnd = -1;
                // Finds the first and last index holding a panel crossing; both stay -1 when there
                // is none.
                for (var i = 0; i < intersections.Count; i++)
                {
                    if (intersections[i].IntersectingObject is Panel)
                    {
                        if (panelStart < 0)
                        {
                            panelStart = i;
                        }

                        if (i > panelEnd)
                        {
                            panelEnd = i;
                        }
                    }
                }

                // When both ends are loose, only crossings strictly between the first and the last
                // panel crossing are removed. A panel crossing at index 0 also takes this branch.
                if (hasLooseStart && hasLooseEnd && panelStart >= 0 && panelEnd >= 0)
                {
                    for (var i = panelEnd - 1; i > panelStart; i--)
                    {
                        if (intersections[i].IntersectingObject is Stiffener && !intersections[i].StiffenersMeetAtStartOrEndPoints)
                        {
                            intersections.RemoveAt(i);
                        }
                    }
                }
                else if (hasLooseStart && !hasLooseEnd && panelStart >= 0)
                {
                    for (var i = intersections.Count - 1; i > panelStart; i--)
                    {
                        if (intersections[i].IntersectingObject is Stiffener && !intersections[i].StiffenersMeetAtStartOrEndPoints)
                        {
                            intersections.RemoveAt(i);
                        }
                    }
                }
                else if (hasLooseEnd && !hasLooseStart && panelEnd > 0)
                {
                    for (var i = panelEnd - 1; i >= 0; i--)
                    {
                        if (intersections[i].IntersectingObject is Stiffener && !intersections[i].StiffenersMeetAtStartOrEndPoints)
                        {
                            intersections.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Trims each list in X mode. It takes the entries at the aft and forward ends by X, and
        /// drops an end entry that is a stiffener meeting when the panel crossings already include
        /// a second one on that side.
        /// </summary>
        private void RemoveIntersectionPointsOutsideSecondAftAndFwd()
        {
            foreach (var stiffener in stiffenersToCalculate)
            {
                if (stiffenerIntersections.TryGetValue(stiffener, out var intersections) && intersections.Count >= 1)
                {
                    var firstIntersection = intersections[0];
                    var lastIntersection = intersections[^1];
                    var firstInList = firstIntersection.Point.X < lastIntersection.Point.X
                        ? firstIntersection
                        : lastIntersection;
                    var lastInList = firstIntersection.Point.X < lastIntersection.Point.X
                        ? lastIntersection
                        : firstIntersection;

                    if (firstInList.IntersectingObject is Stiffener && IsSecondAftFound(intersections))
                    {
                        intersections.Remove(firstInList);
                    }

                    if (lastInList.IntersectingObject is Stiffener && IsSecondFwdFound(intersections))
                    {
                        intersections.Remove(lastInList);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one run in an InitializationScope, which is disposed even when CreateSpans throws.
        /// </summary>
        private void CreateSpansWithInitializationScope(bool forceCreate)
        {
            using (var _ = new InitializationScope())
            {
                CreateSpans(forceCreate);
            }
        }

        /// <summary>
        /// Only stiffeners that still have spans are touched.
        /// </summary>
        private void ClearSpans()
        {
            using (var _ = new InitializationScope())
            {
                foreach (var stiffener in stiffenersToCalculate.Where(s => s.Spans.Count > 0))
                {
                    stiffener.Spans.Clear();
                }
            }
        }

        /// <summary>
        /// Checks each unordered pair once. A meeting point is added to both stiffeners, each side
        /// subject to the X-window check in IsIntersectionPointOkForStiffener.
        /// </summary>
        private void IntersectNewStiffenersWithEachOther()
        {
            for (var i = 0; i < stiffenersToCalculate.Count; i++)
            {
                var stiffener1 = stiffenersToCalculate[i];
                for (var j = i + 1; j < stiffenersToCalculate.Count; j++)
                {
                    var stiffener2 = stiffenersToCalculate[j];
                    var intersections = IntersectStiffenersAtEndPoints(stiffener1, stiffener2);
                    foreach (var intersection in intersections)
                    {
                        if (IsIntersectionPointOkForStiffener(stiffener1, intersection))
                        {
                            AddStiffenerIntersection(stiffener1, stiffener2, intersection, false);
                        }

                        if (IsIntersectionPointOkForStiffener(stiffener2, intersection))
                        {
                            AddStiffenerIntersection(stiffener2, stiffener1, intersection, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each existing stiffener, records its end-to-end meetings with the new ones on the
        /// existing stiffener only, and pulls in the chain of existing stiffeners joined behind it.
        /// A touched stiffener is appended to stiffenersToCalculate so its spans are rebuilt. The
        /// list is copied before the inner loop because AddChainedStiffeners also appends to it.
        /// </summary>
        private void IntersectExistingStiffenersAtEndPoints()
        {
            foreach (var eStiffener in existingStiffeners)
            {
                var hasStiffenerChanged = false;
                var newStiffeners = stiffenersToCalculate.ToList();
                foreach (var newStiffener in newStiffeners)
                {
                    var intersections = IntersectStiffenersAtEndPoints(eStiffener, newStiffener);
                    foreach (var intersection in intersections)
                    {
                        hasStiffenerChanged = true;
                        AddStiffenerIntersection(eStiffener, newStiffener, intersection, false);
                        AddChainedStiffeners(eStiffener, intersection);
                    }
                }

                if (hasStiffenerChanged)
                {
                    stiffenersToCalculate.Add(eStiffener);
                }
            }
        }


        /// <summary>
        /// Used only in the loose-end pass; allowAsSpanKiller keeps crossings in the middle of the
        /// transverse stiffener, not only end-to-end meetings.
        /// </summary>
        private void IntersectExistingLongitudinalStiffeners(IEnumerable<Stiffener> transverseStiffeners)
        {
            foreach (var transverseStiffener in transverseStiffeners)
            {
                foreach (var existingStiffener in existingStiffeners)
                {
                    foreach (var intersection in IntersectStiffenerWithTransverseStiffener(existingStiffener,
                                 transverseStiffener))
                    {
                        AddStiffenerIntersection(transverseStiffener, existingStiffener, intersection, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns points on the transverse stiffener where the other stiffener crosses it. With
        /// stiffener topology the two paths are intersected directly. Otherwise the other
        /// stiffener's edges are cut by the X plane through the transverse stiffener's start, and a
        /// cut point counts only if it lies within SnapTolerant of the transverse curve, in which
        /// case the nearest point on that curve is returned.
        /// </summary>
        private static List<Point3D> IntersectStiffenerWithTransverseStiffener(Stiffener stiffener,
            Stiffener transverseStiffener)
        {
            if (stiffener.Panel.DoCreateStiffenerTopology())
            {
                return stiffener.Path.Intersect(transverseStiffener.Path);
            }

            var intersections = new List<Point3D>();
            // Squared so it can be compared with the squared distance returned by
            // GetDistanceSquaredToPoint below.
            var tolerance = Tolerance.SnapTolerant * Tolerance.SnapTolerant;

            var coordinate = transverseStiffener.Path.StartPoint.X;
            var spacingPlane3 = new PlaneObject(EnumCoordinate.X, coordinate);
            var boundingBox2 = transverseStiffener.GetBoundingBox();
            var curve = transverseStiffener.GetCurve();

            foreach (var edge in stiffener.Path.Wire.CoEdges.Select(ce => ce.SurfaceEdge))
            {
                // Skips edges whose box, with a margin of 1, cannot reach the transverse
                // stiffener.
                if (!edge.GetBoundingBox(false).IsOverlappingOrTouching(boundingBox2, 1))
                {
                    continue;
                }

                var point3d = (edge.Intersect(spacingPlane3) as PointObject)?.Point3D;
                if (point3d != null)
                {
                    Point3D nearestPoint = Point3D.Origin;
                    if (curve.GetDistanceSquaredToPoint(point3d.Value, out nearestPoint) < tolerance)
                    {
                        intersections.Add(nearestPoint);
                    }
                }
            }
            return intersections;
        }
        
        /// <summary>
        /// Starts at the end of startingStiffener away from the meeting point and follows existing
        /// stiffeners joined end to end. Each one found joins the run with an empty intersection
        /// list. Example: A meets the new stiffener at its start, so the walk starts at A's end; if
        /// B starts there and C starts at B's end, both B and C are added.
        /// </summary>
        private void AddChainedStiffeners(Stiffener startingStiffener, Point3D connectedPointOtherEnd)
        {
            var startPoint = startingStiffener.Path.StartPoint;
            var endPoint = startingStiffener.Path.EndPoint;
            // Picks the endpoint farther from connectedPointOtherEnd; on a tie the start point is
            // taken.
            var nextConnectionPoint = connectedPointOtherEnd.DistanceToSquared(endPoint) >
                connectedPointOtherEnd.DistanceToSquared(startPoint)
                ? endPoint
                : startPoint;
            var nextPoint = Point3D.Origin;
            // The lambda's out argument writes the captured nextPoint on every call.
            // FirstOrDefault stops at the match, so afterwards nextPoint is the far end of the
            // stiffener found.
            var nextStiffener = existingStiffeners.FirstOrDefault(s =>
                s != startingStiffener && IsConnected(nextConnectionPoint, s, out nextPoint));

            var stiffenersThatNeedTemporarySpans = new List<Stiffener>();
            // The walk excludes the starting stiffener and every stiffener already visited, so a
            // closed loop of stiffeners joined end to end ends the walk.
            while (nextStiffener != null)
            {
                stiffenersThatNeedTemporarySpans.Add(nextStiffener);

                var currentStiffener = nextStiffener;
                var currentPoint = nextPoint;
                nextStiffener =
                    existingStiffeners.FirstOrDefault(s => s != currentStiffener && s != startingStiffener &&
                        !stiffenersThatNeedTemporarySpans.Contains(s) && IsConnected(currentPoint, s, out nextPoint));
            }

            // This must be done after the stiffener has been complete (not being added to existingStiffeners in this case), 
            // or intersections won't be recreated
            foreach (var stiffener in stiffenersThatNeedTemporarySpans)
            {
                if (!stiffenersToCalculate.Contains(stiffener))
                {
                    stiffenersToCalculate.Add(stiffener);
                }

                if (!stiffenerIntersections.ContainsKey(stiffener))
                {
                    stiffenerIntersections.Add(stiffener, new List<StiffenerIntersectionPoint>());
                }
            }
        }

        /// <summary>
        /// True when either end of the stiffener lies within snap distance of connectionPoint, with
        /// nextPoint set to the opposite end; the start is tested first. A stiffener without
        /// exactly one usable curve never connects.
        /// </summary>
        private static bool IsConnected(Point3D connectionPoint, Stiffener stiffener, out Point3D nextPoint)
        {
            nextPoint = Point3D.Origin;
            if (!TryGetStartAndEndPointOnStiffener(stiffener, out var startPoint, out var endPoint))
            {
                return false;
            }

            if (connectionPoint.DistanceToSquared(startPoint) < Tolerance.SnapSquared)
            {
                nextPoint = endPoint;
                return true;
            }

            if (connectionPoint.DistanceToSquared(endPoint) < Tolerance.SnapSquared)
            {
                nextPoint = startPoint;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns at most one point: stiffener1's start if the two meet there end to end, else its
        /// end, else nothing. stiffener2's ends are tested only through
        /// StiffenersIntersectAtEndPoints.
        /// </summary>
        private static IEnumerable<Point3D> IntersectStiffenersAtEndPoints(Stiffener stiffener1, Stiffener stiffener2)
        {
            var startPoint = GetStartPoint(stiffener1);
            if (StiffenersIntersectAtEndPoints(startPoint, stiffener1, stiffener2))
            {
                return new List<Point3D> { startPoint };
            }

            var endPoint = GetEndPoint(stiffener1);
            if (StiffenersIntersectAtEndPoints(endPoint, stiffener1, stiffener2))
            {
                return new List<Point3D> { endPoint };
            }

            return new List<Point3D>();
        }

        /// <summary>
        /// Adds a stiffener-to-stiffener point to currentStiffener's list. Without
        /// allowAsSpanKiller only end-to-end meetings are accepted. Span killers are always
        /// appended, while a meeting is skipped when any entry already lies within snap distance of
        /// it.
        /// </summary>
        private void AddStiffenerIntersection(Stiffener currentStiffener,
            Stiffener intersectingStiffener,
            Point3D intersectionPoint, bool allowAsSpanKiller)
        {
            var stiffenersMeetAtStartOrEndPoints = StiffenersIntersectAtEndPoints(intersectionPoint, currentStiffener,
                intersectingStiffener);
            if (!stiffenersMeetAtStartOrEndPoints && !allowAsSpanKiller)
            {
                return;
            }

            // A stiffener seen for the first time is seeded with its current span boundaries, so
            // an existing stiffener keeps its previous cuts next to the new meeting.
            if (!stiffenerIntersections.ContainsKey(currentStiffener))
            {
                var existingIntersections = GetSortedStiffenerIntersectionsFromStiffenerSpans(currentStiffener);
                stiffenerIntersections.Add(currentStiffener, existingIntersections);
            }

            var intersection = new StiffenerIntersectionPoint
            {
                Stiffener = currentStiffener,
                Point = intersectionPoint,
                IntersectingObject = intersectingStiffener,
                StiffenersMeetAtStartOrEndPoints = stiffenersMeetAtStartOrEndPoints,
            };

            if (stiffenersMeetAtStartOrEndPoints)
            {
                if (!IntersectionListContains(stiffenerIntersections[currentStiffener], intersection))
                {
                    stiffenerIntersections[currentStiffener].Add(intersection);
                }
            }
            else
            {
                stiffenerIntersections[currentStiffener].Add(intersection);
            }
        }

        /// <summary>
        /// True when the point lies within snap distance of an end of each curve and the directions
        /// leading from the point into the two stiffeners are within 10 of 180 apart, so that one
        /// stiffener continues the other almost straight. Example: stiffener1 runs along +X and
        /// ends at P, and stiffener2 starts at P running along +X; the directions are -X and +X,
        /// 180 apart, so the result is true. If stiffener2 ran along +Y they would be 90 apart,
        /// giving false.
        /// </summary>
        private static bool StiffenersIntersectAtEndPoints(Point3D point,
            IScantlingsObjectWithPathDefinition stiffener1,
            IScantlingsObjectWithPathDefinition stiffener2)
        {
            var curve1 = stiffener1.Path.GetCurve();
            var curve2 = stiffener2.Path.GetCurve();

            if (curve1 == null || curve1.CurvePoints.Count < 2 || curve2 == null || curve2.CurvePoints.Count < 2)
            {
                return false;
            }

            var cp1Start = curve1.CurvePoints.First();
            var cp1End = curve1.CurvePoints.Last();
            var cp2Start = curve2.CurvePoints.First();
            var cp2End = curve2.CurvePoints.Last();

            var stiffener1IntersectsAtStart = cp1Start.DistanceToSquared(point) < Tolerance.SnapSquared;
            var stiffener1IntersectsAtEnd = cp1End.DistanceToSquared(point) < Tolerance.SnapSquared;
            if (!stiffener1IntersectsAtStart && !stiffener1IntersectsAtEnd)
            {
                return false;
            }

            var stiffener2IntersectsAtStart = (cp2Start.DistanceToSquared(point) < Tolerance.SnapSquared);
            var stiffener2IntersectsAtEnd = (cp2End.DistanceToSquared(point) < Tolerance.SnapSquared);
            if (!stiffener2IntersectsAtStart && !stiffener2IntersectsAtEnd)
            {
                return false;
            }

            // At the start the curve leaves the point along DirectionOut. At the end the arriving
            // direction is negated, so it also points from the point into the stiffener.
            var directionOut1 = (stiffener1IntersectsAtStart
                ? curve1.CurvePoints.First().DirectionOut
                : -1 * curve1.CurvePoints.Last().DirectionIn);

            var directionOut2 = (stiffener2IntersectsAtStart
                ? curve2.CurvePoints.First().DirectionOut
                : -1 * curve2.CurvePoints.Last().DirectionIn);


            if (Math.Abs(Vector3D.AngleBetween(directionOut1, directionOut2) - 180) <= 10)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Intersects each stiffener of the run with every other panel of the part. Each parallel
        /// iteration fills its own list, and the lists are merged into stiffenerIntersections
        /// afterwards on one thread; the merged lists stay unsorted until SortIntersectionPoints.
        /// </summary>
        private void IntersectPanels()
        {
            if (_xPos != null)
            {
                IntersectPanelsNearestPosition();
                return;
            }
            
            if (panel == null || stiffenersToCalculate == null || stiffenerIntersections == null)
            {
                return;
            }

            var panels = part.GetPanels()
                .Where(ShouldPanelBeIntersected).ToList();

            var panelIntersections = panels.Select(_ => new List<StiffenerIntersectionPoint>()).ToList();
            Parallel.For(0, panels.Count, new SurfaceGeometryParallelOptions(), iPanel =>
            {
                var panelToIntersect = panels[iPanel];
                foreach (var stiffener in stiffenersToCalculate)
                {
                    var intersections = IntersectPanelAndStiffener(panelToIntersect, stiffener);

                    panelIntersections[iPanel].AddRange(intersections);
                }
            });
            foreach (var intersection in panelIntersections.SelectMany(pi => pi))
            {
                // The dictionary was built from stiffenersToCalculate, and stiffeners appended
                // later got entries in AddStiffenerIntersection or AddChainedStiffeners.
                stiffenerIntersections[intersection.Stiffener]?.Add(intersection);
            }
        }

        /// <summary>
        /// X-window version of IntersectPanels. For each stiffener it keeps only panel crossings
        /// from the second nearest aft of the position to the second nearest forward of it,
        /// including those within tolerance of the position.
        /// </summary>
        private void IntersectPanelsNearestPosition()
        {
            if (panel == null || stiffenersToCalculate == null || stiffenerIntersections == null)
            {
                return;
            }

            var panels = part.GetPanels()
                .Where(ShouldPanelBeIntersected).ToList();
            // Panels closest to the position come first, so the window narrows early and the
            // bounding-box tests below skip more panels.
            var panelsSorted = GetPanelsSortedOutwardsFromX(panels);

            var safeDictionaryStiffenerIntersections = new List<Tuple<Stiffener, List<StiffenerIntersectionPoint>>>();
            for (int i = 0; i < stiffenersToCalculate.Count; i++)
            {
                safeDictionaryStiffenerIntersections.Add(new Tuple<Stiffener, List<StiffenerIntersectionPoint>>(stiffenersToCalculate[i],
                    new List<StiffenerIntersectionPoint>()));
            }

            // MaxX2 and MinX2 track the nearest crossing forward and aft of the position, and
            // MaxX1 and MinX1 the second nearest; the extreme starting values mean none has been
            // found yet. Each iteration writes only to its own slot of the list built above.
            Parallel.For(0, stiffenersToCalculate.Count, new SurfaceGeometryParallelOptions(), i =>
            {
                var stiffener = stiffenersToCalculate[i];
                double MinX1 = double.MinValue;
                double MinX2 = double.MinValue;
                double MaxX1 = double.MaxValue;
                double MaxX2 = double.MaxValue;
                var intersectionPosition = _xPos.ValueInMeter;

                var intersections = new List<StiffenerIntersectionPoint>();
                foreach (var panelToIntersect in panelsSorted)
                {
                    var bBox = panelToIntersect.BoundingBox;
                    // Skips panels lying wholly forward of the second forward crossing or wholly
                    // aft of the second aft crossing found so far.
                    if (!(bBox.MinPoint.X < MaxX1 + Tolerance.Snap1D))
                    {
                        continue;
                    }

                    if (!(bBox.MaxPoint.X > MinX1 - Tolerance.Snap1D))
                    {
                        continue;
                    }

                    var panelIntersections = IntersectPanelAndStiffener(panelToIntersect, stiffener);
                    foreach (var intersection in panelIntersections)
                    {
                        intersections.Add(intersection);

                        // Example with position 10 and forward crossings 14, 12, 13: after 14 the
                        // nearest is 14; 12 becomes nearest and 14 second; 13 then lies between
                        // them and replaces 14 as second, leaving MaxX2 at 12 and MaxX1 at 13. A
                        // crossing within tolerance of the nearest changes neither.
                        if (intersection.Point.X > intersectionPosition + Tolerance.Snap1D )
                        {
                            if (intersection.Point.X < MaxX1 - Tolerance.Snap1D)
                            {
                                if (intersection.Point.X < MaxX2 - Tolerance.Snap1D)
                                {
                                    MaxX1 = MaxX2;
                                    MaxX2 = intersection.Point.X;
                                }
                                else if (intersection.Point.X > MaxX2 + Tolerance.Snap1D)
                                {
                                    MaxX1 = intersection.Point.X;
                                }
                            }
                        }
                        else if (intersection.Point.X < intersectionPosition - Tolerance.Snap1D )
                        {
                            // Mirror of the forward case: MinX2 becomes the nearest aft crossing
                            // and MinX1 the second nearest.
                            if (intersection.Point.X > MinX1 + Tolerance.Snap1D)
                            {
                                if (intersection.Point.X > MinX2 + Tolerance.Snap1D)
                                {
                                    MinX1 = MinX2;
                                    MinX2 = intersection.Point.X;
                                }
                                else if (intersection.Point.X < MinX2 - Tolerance.Snap1D)
                                {
                                    MinX1 = intersection.Point.X;
                                }
                            }
                        }
                    }
                }

                // Every crossing seen is filtered afterwards, because a panel tested early may
                // have crossings beyond the final window.
                foreach (var intersection in intersections)
                {
                    if (intersection.Point.X > MinX1 - Tolerance.Snap1D)
                    {
                        if (intersection.Point.X < MaxX1 + Tolerance.Snap1D)
                        {
                            safeDictionaryStiffenerIntersections[i].Item2.Add(intersection);
                        }
                    }
                }
            });

            // Merged on one thread; each stiffener of the run has a key in the dictionary by now.
            foreach (var item in safeDictionaryStiffenerIntersections)
            {
                stiffenerIntersections[item.Item1].AddRange(item.Item2);
            }
        }

        /// <summary>
        /// Orders panels by how close their start X lies to the position, working outwards.
        /// Example: panels starting at X 0, 4, 8, 12, 16 with the position at 9; the first starting
        /// after 9 is 12 at index 3, so the order is 8, 12, 4, 0, 16. The input order is returned
        /// unchanged with fewer than three panels or when no panel starts forward of the position.
        /// </summary>
        private List<Panel> GetPanelsSortedOutwardsFromX(List<Panel> panels)
        {
            if (panels.Count < 3)
            {
                // Sorting makes no sense with less than 3
                return panels;
            }

            var panelsSortedInX = panels.OrderBy(p => p.BoundingBox.MinPoint.X).ToList();
            var panelAtXPos = panelsSortedInX.FirstOrDefault(p => p.BoundingBox.MinPoint.X > _xPos.ValueInMeter + Tolerance.Snap1D);
            if (panelAtXPos == null)
            {
                return panels;
            }

            var panelsSorted = new List<Panel>();
            var index = panelsSortedInX.IndexOf(panelAtXPos);
            if (index > 0)
            {
                panelsSorted.Add(panelsSortedInX[index - 1]);
            }

            panelsSorted.Add(panelsSortedInX[index]);

            for (var i = index - 2; i >= 0; i--)
            {
                panelsSorted.Add(panelsSortedInX[i]);
            }

            for (var i = index + 1; i < panelsSortedInX.Count; i++)
            {
                panelsSorted.Add(panelsSortedInX[i]);
            }

            return panelsSorted;
        }

        /// <summary>
        /// Without an X position every meeting is accepted. Otherwise the stiffener's direction
        /// decides which end is aft; for a stiffener running to higher X the start is aft. A
        /// meeting nearer the aft end is rejected once a second aft panel crossing is known, and
        /// one nearer the forward end once a second forward crossing is known.
        /// </summary>
        private bool IsIntersectionPointOkForStiffener(Stiffener stiffener, Point3D intersectionPoint)
        {
            if (_xPos == null)
            {
                return true;
            }

            bool isPositiveX = IsStiffenerInPositiveXDirection(stiffener);

            if (isPositiveX)
            {
                bool isConnectedAtAft = intersectionPoint.DistanceToSquared(GetStartPoint(stiffener)) <
                                        intersectionPoint.DistanceToSquared(GetEndPoint(stiffener));
                if (isConnectedAtAft)
                {
                    bool isSecondAftFound = IsSecondAftFound(stiffener);
                    return (!isSecondAftFound);
                }
                else
                {
                    bool isSecondFwdFound = IsSecondFwdFound(stiffener);
                    return (!isSecondFwdFound);
                }
            }

            bool isConnectedAtFwd = intersectionPoint.DistanceToSquared(GetStartPoint(stiffener)) <
                                    intersectionPoint.DistanceToSquared(GetEndPoint(stiffener));
            if (isConnectedAtFwd)
            {
                bool isSecondFwdFound = IsSecondFwdFound(stiffener);
                return (!isSecondFwdFound);
            }
            else
            {
                bool isSecondAftFound = IsSecondAftFound(stiffener);
                return (!isSecondAftFound);
            }
        }

        /// <summary>
        /// Compares the X of the curve's end and start; a stiffener with equal X at both ends
        /// counts as not positive.
        /// </summary>
        private static bool IsStiffenerInPositiveXDirection(Stiffener stiffener)
        {
            var start = GetStartPoint(stiffener);
            return GetEndPoint(stiffener).X > start.X;
        }
        
        /// <summary>
        /// Can refuse only in X mode: the start is not completed when the panel crossings already
        /// include a second one on the start's side, which is aft for a stiffener running to higher
        /// X and forward otherwise.
        /// </summary>
        private bool ShouldTryToCompleteFirstSpan(Stiffener stiffener)
        {
            if (_xPos == null)
            {
                return true;
            }

            bool isPositiveX = IsStiffenerInPositiveXDirection(stiffener);

            if (isPositiveX)
            {
                bool isSecondAftFound = IsSecondAftFound(stiffener);

                // Now we are exceeding the secondAft (assuming we are in positive x direction..
                // next span will be reversed, so then we should extend to secondAft (=secondFwd in original) and stop..
                if (isSecondAftFound)
                    return false;
            }
            else
            {
                bool isSecondFwdFound = IsSecondFwdFound(stiffener);
                if (isSecondFwdFound)
                    return false;
            }

            // we don't want to continue out of bounds to the other side...
            return true;
        }

        /// <summary>
        /// Mirror of ShouldTryToCompleteFirstSpan for the end of the stiffener: it refuses when a
        /// second crossing is already known on the end's side.
        /// </summary>
        private bool ShouldTryToCompleteLastSpan(Stiffener stiffener)
        {
            if (_xPos == null)
            {
                return true;
            }
            
            bool isPositiveX = IsStiffenerInPositiveXDirection(stiffener);

            if (isPositiveX)
            {
                bool isSecondFwdFound = IsSecondFwdFound(stiffener);
                
                // Now we are exceeding the secondFwd (assuming we are in positive x direction..
                // next span will be reversed, so then we should extend to secondfwd (=secondAft in original) and stop..
                if (isSecondFwdFound)
                    return false;
            }
            else
            {
                bool isSecondAftFound = IsSecondAftFound(stiffener);
                if (isSecondAftFound)
                    return false;
            }

            // we don't want to continue out of bounds to the other side...
            return true;
        }

        /// <summary>
        /// False outside X mode and for a stiffener without a list.
        /// </summary>
        private bool IsSecondAftFound(Stiffener stiffener)
        {
            if (_xPos == null)
            {
                return false;
            }
            bool isSecondAftFound = stiffenerIntersections.TryGetValue(stiffener, out var intersections) &&
                                    IsSecondAftFound(intersections);
            return isSecondAftFound;
        }

        private bool IsSecondFwdFound(Stiffener stiffener)
        {
            if (_xPos == null)
            {
                return false;
            }
            bool isSecondFwdFound = stiffenerIntersections.TryGetValue(stiffener, out var intersections) &&
                                    IsSecondFwdFound(intersections);
            return isSecondFwdFound;
        }

        /// <summary>
        /// Orients the panel crossings so that X grows from first to last, then compares each later
        /// crossing with the first one. A crossing more than tolerance past the first, but not past
        /// the position, means two aft crossings exist. The scan returns false at the first
        /// crossing forward of the position. Example with position 10: crossings at 4, 7, 12 give
        /// true at 7, while 4 and 12 give false.
        /// </summary>
        private bool IsSecondAftFound(List<StiffenerIntersectionPoint> intersections)
        {
            if (intersections == null || intersections.Count <= 0)
            {
                return false;
            }

            var sortedIntersections = GetIntersectionsSortedAlongX(intersections);

            if (!sortedIntersections.Any())
            {
                return false;
            }

            var tolerance = Tolerance.Snap1D;
                    
            var intersectionPosition = _xPos.ValueInMeter; 
            if (Math.Abs(sortedIntersections[0].Point.X - intersectionPosition) < tolerance)
            {
                // second AFT is exactly at the origin - lets not worry on that...
                return false;
            }

            var previousPos = sortedIntersections[0].Point.X;
            for (var i = 1; i < sortedIntersections.Count; i++)
            {
                var intersection = sortedIntersections[i];
                var currentPos = intersection.Point.X;

                if (currentPos > previousPos + tolerance)
                {
                    // previous section was going in the positive X-direction
                    if (currentPos < intersectionPosition + tolerance)
                    {
                        // But we are before the origin..reverse section found..
                        // found a second aft
                        return true;
                    }
                }

                if (currentPos > intersectionPosition + tolerance)
                {
                    // no second aft - we are to deep..
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Reverses a copy when the first entry has the larger X, so the caller's list is never
        /// reordered; only panel crossings are returned. The orientation is decided by the whole
        /// list's end entries, which may be stiffener meetings.
        /// </summary>
        private static List<StiffenerIntersectionPoint> GetIntersectionsSortedAlongX(List<StiffenerIntersectionPoint> intersections)
        {
            List<StiffenerIntersectionPoint> intersectionReversed;

            // are the intersections sorted increasing or decreasingly?
            if (intersections[0].Point.X > intersections[intersections.Count - 1].Point.X)
            {
                intersectionReversed = intersections.ToList();
                intersectionReversed.Reverse();
            }
            else
            {
                intersectionReversed = intersections;
            }

            return intersectionReversed.Where(i => i.IntersectingObject is Panel).ToList();
        }

        /// <summary>
        /// Mirror of IsSecondAftFound from the forward end. Starting at the last crossing, it walks
        /// back and returns true at a crossing more than tolerance aft of the last but still
        /// forward of the position; reaching one at or aft of the position gives false. Example
        /// with position 10: 8, 13, 16 gives true at 13, while 8, 16 gives false.
        /// </summary>
        private bool IsSecondFwdFound(List<StiffenerIntersectionPoint> intersections)
        {
            if (intersections == null || intersections.Count <= 0)
            {
                return false;
            }

            var intersectionPosition = _xPos.ValueInMeter;
            var tolerance = Tolerance.Snap1D;

            var sortedIntersections = GetIntersectionsSortedAlongX(intersections);

            if (!sortedIntersections.Any())
            {
                return false;
            }

            // we are going "reverse" so the current pos is at the last end
            var currentPos = sortedIntersections[sortedIntersections.Count - 1].Point.X;

            if (Math.Abs(currentPos - intersectionPosition) < tolerance)
            {
                // second FWD is exactly at the origin - lets not worry on that...
                return false;
            }


            for (var i = sortedIntersections.Count - 2; i >= 0; i--)
            {
                var intersection = sortedIntersections[i];
                var previousPos = intersection.Point.X;

                if (previousPos < currentPos - tolerance)
                {
                    // previoust part of the stiffener had som positive x-direction

                    if (previousPos > intersectionPosition + tolerance)
                    {
                        // but are still fwd from the aft x=0 point.. found a second fwd = two "reverse" sections
                        return true;
                    }
                }

                if (previousPos < intersectionPosition + tolerance)
                {
                    // reached the point we are no longer going reverse..
                    return false;
                }
            }

            return false;
        }


        /// <summary>
        /// Excludes the stiffeners' own panel and the panels listed for exclusion.
        /// </summary>
        private bool ShouldPanelBeIntersected(Panel panelToIntersect)
        {
            return panelToIntersect != panel &&
                   (panelsToExclude == null || !panelsToExclude.Contains(panelToIntersect));
        }

        /// <summary>
        /// Returns panel crossings for a stiffener whose path has exactly one curve, or else an
        /// empty list. The limit-curve method is tried first; the plain surface-curve intersection
        /// runs only when that method reports it did not apply.
        /// </summary>
        private static IEnumerable<StiffenerIntersectionPoint> IntersectPanelAndStiffener(Panel intersectingPanel, Stiffener stiffener)
        {
            if (intersectingPanel == null || stiffener == null)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            var intersectionPoints = new List<StiffenerIntersectionPoint>();
            if (!TryGetCurvesOnStiffener(stiffener, out var curves) || curves.Count != 1)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            var curve = curves.FirstOrDefault();
            if (curve == null)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            if (!FindIntersectionsWithTolerantCurveCurveIntersection(intersectingPanel, stiffener, curve,
                    intersectionPoints))
            {
                FindIntersectionsWithSurfacePlaneIntersection(intersectingPanel, stiffener, curve, intersectionPoints);
            }

            return intersectionPoints;
        }

        /// <summary>
        /// Intersects the stiffener curve with every surface concept on the panel and records each
        /// point with the panel as the intersecting object.
        /// </summary>
        private static void FindIntersectionsWithSurfacePlaneIntersection(Panel intersectingPanel, Stiffener stiffener,
            Curve stiffenerCurve, List<StiffenerIntersectionPoint> intersectionPoints)
        {
            var surfaces = intersectingPanel.GetSurfaceConceptsOnPanel();
            foreach (var surfaceConcept in surfaces)
            {
                var intersectionPointsOnSurface = surfaceConcept.Surface.IntersectCurve(stiffenerCurve);
                intersectionPoints.AddRange(intersectionPointsOnSurface.Select(ip =>
                    new StiffenerIntersectionPoint
                    {
                        Stiffener = stiffener,
                        Point = ip,
                        IntersectingObject = intersectingPanel
                    }));
            }
        }

        /// <summary>
        /// Applies only where outer shell is involved. If the stiffener's own panel has outer-shell
        /// surfaces, the intersecting panel's limit curves on those surfaces are used. Otherwise,
        /// if the intersecting panel is outer shell, the own panel's limits against its surfaces
        /// are used. In both cases the intersecting panel is recorded as the span killer, and false
        /// sends the caller to the surface intersection.
        /// </summary>
        private static bool FindIntersectionsWithTolerantCurveCurveIntersection(Panel intersectingPanel,
            Stiffener stiffener, Curve stiffenerCurve, List<StiffenerIntersectionPoint> intersectionPoints)
        {
            var panel = stiffener?.Panel;

            var outerShellSurfaceConcept = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (outerShellSurfaceConcept == null || outerShellSurfaceConcept.ParentPart is ITransverseBulkheadPart)
            {
                // transverse bulkheads are surface geometry and is therefore not needed to be intersected
                return false;
            }

            var outerShellSurfaces = new List<SurfaceConceptBase> { outerShellSurfaceConcept };
            if (outerShellSurfaceConcept.IsCombined(out List<SurfaceConceptBase> combinedSurfaces))
            {
                outerShellSurfaces.AddRange(combinedSurfaces);
            }

            // Only calculate spans to and from stiffeners on the outer shell
            if (outerShellSurfaces.Any(s => s.IsOuterShell()))
            {
                return FindIntersectionsWithTolerantCurveCurveIntersection_UsingSurfaceLimitCurves(
                    outerShellSurfaces, intersectingPanel, intersectingPanel, stiffener,
                    stiffenerCurve, intersectionPoints);
            }

            var otherSurfaces = new List<SurfaceConceptBase>();
            var intersectingOuterShellSurfaceConcept = intersectingPanel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (intersectingOuterShellSurfaceConcept == null)
            {
                return false;
            }

            otherSurfaces.Add(intersectingOuterShellSurfaceConcept);
            if (intersectingOuterShellSurfaceConcept.IsCombined(out List<SurfaceConceptBase> combinedOtherSurfaces))
            {
                otherSurfaces.AddRange(combinedOtherSurfaces);
            }

            return otherSurfaces.Any(s => s.IsOuterShell()) && FindIntersectionsWithTolerantCurveCurveIntersection_UsingSurfaceLimitCurves(
                otherSurfaces, panel, intersectingPanel, stiffener, stiffenerCurve, intersectionPoints);
        }

        /// <summary>
        /// Cuts the stiffener curve with the given limit curves. It returns false only when there
        /// are no limit curves; once curves exist it returns true even if no point was found, so
        /// the surface fallback is not tried.
        /// </summary>
        private static bool FindIntersectionsWithTolerantCurveCurveIntersection_UsingSurfaceLimitCurves(
            List<SurfaceConceptBase> outerShellSurfaces, Panel intersectingPanel, WorkspaceObject spanKiller,
            Stiffener stiffener,
            Curve stiffenerCurve, List<StiffenerIntersectionPoint> intersectionPoints)
        {
            var allLimitCurves = GetLimitCurves(intersectingPanel, outerShellSurfaces);
            if (!allLimitCurves.Any())
            {
                return false;
            }

            var drawingPoints = new List<Point3D>();
            // Planes the stiffener curve lies in are not used to cut it, since a curve lying in a
            // plane has no isolated crossing with it.
            stiffenerCurve.IsInPlane(out var plane1, out var plane2);
            var planesToAvoidAsIntersectREsult = new List<PlaneObject>();
            if (plane1 != null)
            {
                planesToAvoidAsIntersectREsult.Add(plane1);    
            }

            if (plane2 != null)
            {
                planesToAvoidAsIntersectREsult.Add(plane2);
            }

            Point3D nearestPoint = default;
            foreach (var limitCurve in allLimitCurves)
            {
                // A limit curve lying in a coordinate plane is handled directly: the stiffener
                // curve is cut by that plane, and a cut point is kept when its squared distance to
                // the limit curve is below Tolerance.Snap.
                if (IsCurveInCoordinatePlane(limitCurve, out var coordinatePlanes, planesToAvoidAsIntersectREsult))
                {
                    foreach (var (intersectPlane, value) in coordinatePlanes)
                    {
                        foreach (var stiffenerIntersection in stiffenerCurve.Intersect(intersectPlane, value))
                        {
                            if (limitCurve.GetDistanceSquaredToPoint(stiffenerIntersection.Point3D) < Tolerance.Snap)
                            {
                                drawingPoints.Add(stiffenerIntersection.Point3D);
                            }
                        }
                    }
                    continue;
                }

                // Other limit curves use a nearest-points search. When it yields no points its
                // points at distance are used; failing both, a stiffener end within the 0.000025
                // squared-distance threshold of the limit curve is taken.
                var drawingPoints3d = stiffenerCurve.FindNearestPointsCurveCurve(limitCurve, 100, 4, Tolerance.Default,
                    0.1, Tolerance.Snap, out var ptsatdist, out var pts, out _);
                if (drawingPoints3d?.Count > 0)
                {
                    drawingPoints.AddRange(drawingPoints3d.Select(cp => cp.Point3D));
                }
                else if (ptsatdist?.Count > 0)
                {
                    drawingPoints.AddRange(ptsatdist.Select(cp => cp.Point3D));
                }
                else if (limitCurve.GetDistanceSquaredToPoint(stiffenerCurve.CurvePoints[0].Point3D,
                             out nearestPoint) < 0.000025)
                {
                    drawingPoints.Add(stiffenerCurve.CurvePoints[0].Point3D);
                }
                else if (limitCurve.GetDistanceSquaredToPoint(stiffenerCurve.CurvePoints.Last().Point3D, out nearestPoint) <
                         0.000025)
                {
                    drawingPoints.Add(stiffenerCurve.CurvePoints.Last().Point3D);
                }
            }

            intersectionPoints.AddRange(drawingPoints.Select(ip =>
                new StiffenerIntersectionPoint
                {
                    Stiffener = stiffener,
                    Point = ip,
                    IntersectingObject = spanKiller
                }));
            return true;
        }

        /// <summary>
        /// Cross-section parts take the intersection curves already defined between the given
        /// surfaces and the panel's surfaces. Other parts take the panel's limit curves whose limit
        /// has curves and whose surface is either unset or one of the given surfaces.
        /// </summary>
        private static List<Curve> GetLimitCurves(Panel intersectingPanel, List<SurfaceConceptBase> outerShellSurfaces)
        {
            if (intersectingPanel.StructuralPart is ICrossSectionPart)
            {
                return GetExistingIntersectionCurves(intersectingPanel, outerShellSurfaces);
            }

            return Utilities.GetPanelLimits(intersectingPanel)
                .Where(l => l.SurfaceLimit?.IntersectionCurves.Count > 0 &&
                            (!l.Surface.HasValue || outerShellSurfaces.Contains(l.Surface.Value)))
                .SelectMany(l => l.SurfaceLimit.IntersectionCurves).ToList();
        }

        /// <summary>
        /// The panel's first surface concept plus its combined surfaces, or an empty list for a
        /// null panel or one without surfaces.
        /// </summary>
        private static List<SurfaceConceptBase> GetSurfacesOnPanel(Panel panel)
        {
            var intersectingSurfaceConcept = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (intersectingSurfaceConcept == null)
            {
                return new List<SurfaceConceptBase>();
            }

            var intersectingSurfaces = new List<SurfaceConceptBase> { intersectingSurfaceConcept };
            if (intersectingSurfaceConcept.IsCombined(out List<SurfaceConceptBase> combinedSurfaces))
            {
                intersectingSurfaces.AddRange(combinedSurfaces);
            }

            return intersectingSurfaces;
        }

        /// <summary>
        /// Collects every predefined intersection curve between each given surface and each surface
        /// of the panel. The same list variable is passed by ref to each call, and its current
        /// contents are appended after each hit.
        /// </summary>
        private static List<Curve> GetExistingIntersectionCurves(Panel panel, IEnumerable<SurfaceConceptBase> surfaces)
        {
            var allIntersectionCurves = new List<Curve>();
            var intersectingSurfaces = GetSurfacesOnPanel(panel);
            List<Curve> intersectionCurves = null;
            foreach (var surface in surfaces)
            {
                foreach (var intersectingSurface in intersectingSurfaces)
                {
                    if (surface.Surface.IsIntersectionCurveAlreadyDefined(intersectingSurface.Surface,
                            ref intersectionCurves))
                    {
                        allIntersectionCurves.AddRange(intersectionCurves);
                    }
                }
            }

            return allIntersectionCurves;
        }

        /// <summary>
        /// Returns up to two coordinate planes, as axis and value, that the curve lies in, leaving
        /// out any that match a plane to ignore; true when at least one remains.
        /// </summary>
        private static bool IsCurveInCoordinatePlane(Curve curve,
            out List<Tuple<EnumIntersectPlane,double>> coordinatePlanes, List<PlaneObject> planesToIgnore)
        {
            coordinatePlanes = new List<Tuple<EnumIntersectPlane, double>>();

            if (curve.IsInPlane(out var plane1, out var plane2))
            {
                if (plane1 != null)
                {
                    var safeIntersectPlane1 = EnumIntersectPlane.Z;
                    var safeValue = double.NegativeInfinity;
                    if (plane1.HasConstantCoordinateValue(out safeIntersectPlane1, out safeValue))
                    {
                        if (!planesToIgnore.Any(p => p.IsSamePlaneAs(plane1)))
                        {
                            coordinatePlanes.Add(new Tuple<EnumIntersectPlane, double>(safeIntersectPlane1, safeValue));
                        }
                    }
                }

                if (plane2 != null)
                {
                    var safeIntersectPlane1 = EnumIntersectPlane.Z;
                    var safeValue = double.NegativeInfinity;
                    if (plane2.HasConstantCoordinateValue(out safeIntersectPlane1, out safeValue))
                    {
                        if (!planesToIgnore.Any(p => p.IsSamePlaneAs(plane2)))
                        {
                            coordinatePlanes.Add(new Tuple<EnumIntersectPlane, double>(safeIntersectPlane1, safeValue));
                        }
                    }
                }
            }

            return coordinatePlanes.Count > 0;
        }

        /// <summary>
        /// Computes penetration and web angle once for every crossing of every stiffener in the
        /// run, in parallel; each call writes only to its own intersection object.
        /// </summary>
        private void SetPenetration()
        {
            var intersections = new List<StiffenerIntersectionPoint>();
            foreach (var stiffener in stiffenersToCalculate)
            {
                if (stiffenerIntersections.TryGetValue(stiffener, out var ints))
                {
                    intersections.AddRange(ints);
                }
            }

            Parallel.ForEach(intersections, new SurfaceGeometryParallelOptions(), intersection => { intersection.CheckPenetration(); });
        }

        /// <summary>
        /// Needs sorted lists, since only neighbours are compared, and needs SetPenetration's
        /// results. Of two points within snap distance, an end-to-end meeting beats anything else,
        /// then a penetrating crossing beats a non-penetrating one, then the web angle closer to 90
        /// wins. Walking backwards means a run of three equal points collapses to one.
        /// </summary>
        private void RemoveDuplicatedIntersectionPoints()
        {
            foreach (var stiffener in stiffenersToCalculate)
            {
                if (stiffenerIntersections.TryGetValue(stiffener, out var intersections))
                {
                    for (var i = intersections.Count - 1; i > 0; i--)
                    {
                        var intersection1 = intersections[i - 1];
                        var intersection2 = intersections[i];
                        if (intersection1.PointEquals(intersection2.Point))
                        {
                            if (intersection1.StiffenersMeetAtStartOrEndPoints &&
                                !intersection2.StiffenersMeetAtStartOrEndPoints)
                            {
                                intersections.RemoveAt(i - 1);
                            }
                            else if (intersection2.StiffenersMeetAtStartOrEndPoints &&
                                     !intersection1.StiffenersMeetAtStartOrEndPoints)
                            {
                                intersections.RemoveAt(i);
                            }
                            else if (intersection1.IsPenetrating == intersection2.IsPenetrating)
                            {
                                if (IsMoreOrthogonal(intersection1, intersection2))
                                {
                                    intersections.RemoveAt(i);
                                }
                                else
                                {
                                    intersections.RemoveAt(i - 1);
                                }
                            }
                            else
                            {
                                if (intersection1.IsPenetrating)
                                {
                                    intersections.RemoveAt(i);
                                }
                                else
                                {
                                    intersections.RemoveAt(i - 1);
                                }
                            }
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Replaces each list with a new list sorted along the stiffener curve.
        /// </summary>
        private void SortIntersectionPoints()
        {
            foreach (var stiffener in stiffenersToCalculate)
            {
                if (stiffenerIntersections.TryGetValue(stiffener, out var intersections))
                {
                    var sortedIntersections = SortStiffenerIntersections(stiffener, intersections);
                    stiffenerIntersections[stiffener] = sortedIntersections;
                }
            }
        }

        /// <summary>
        /// An angle beats no angle; with two angles the one closer to 90 wins, so 85 beats 70. Ties
        /// and two missing angles give false, so the caller keeps the later point.
        /// </summary>
        private static bool IsMoreOrthogonal(StiffenerIntersectionPoint i1, StiffenerIntersectionPoint i2)
        {
            if (i1.WebAngle.HasValue && !i2.WebAngle.HasValue)
            {
                return true;
            }

            if (!i1.WebAngle.HasValue && i2.WebAngle.HasValue)
            {
                return false;
            }

            if (i1.WebAngle.HasValue && i2.WebAngle.HasValue)
            {
                return (Math.Abs(i1.WebAngle.Value - 90) < Math.Abs(i2.WebAngle.Value - 90));
            }

            return false;
        }

        /// <summary>
        /// Builds spans for every stiffener of the run, then computes spacing for all their spans
        /// in parallel with one processor left free. Global-model parts skip spacing unless
        /// calculateSpacingOnGlobalModel was set.
        /// </summary>
        private void CreateSpanConcepts()
        {
            foreach (var stiffener in stiffenersToCalculate)
            {
                CreateSpanConcepts(stiffener);
            }

            if (panel.StructuralPart.IsGlobalModel && !_calculateSpacingOnGlobalModel)
            {
                return;
            }

            Parallel.ForEach(stiffenersToCalculate.SelectMany(s => s.Spans),
                new SurfaceGeometryParallelOptions(Environment.ProcessorCount - 1), span =>
                {
                    span.Spacing = CalculateSpacing(span, out var sUpper, out var sLower, out var webAngle);
                    span.SpacingUpper = sUpper;
                    span.SpacingLower = sLower;
                    span.WebAnglePlate = webAngle;
                });
        }

        /// <summary>
        /// Turns the sorted list into spans while keeping span objects whose start and end match a
        /// new span within snap distance, updating only their connected objects. In X mode,
        /// existing spans lying wholly aft or forward of the new range are put back around the new
        /// ones; otherwise the old spans are dropped. This call adds the stiffener's start and end
        /// points to its shared list.
        /// </summary>
        private void CreateSpanConcepts(Stiffener stiffener)
        {
            var tempSpans = GetTemporarySpansFromIntersections(stiffener, false);
            var existingSpans = stiffener.Spans.ToList();
            var tempSpansAndExistingSpans = new List<object>();
            foreach (var tempSpan in tempSpans)
            {
                var existingSpanSameAsTempSpan =
                    existingSpans.FirstOrDefault(span => SpanEquals(span, tempSpan));
                if (existingSpanSameAsTempSpan != null)
                {
                    existingSpanSameAsTempSpan.Start = tempSpan.StartPoint.IntersectingObject;
                    existingSpanSameAsTempSpan.End = tempSpan.EndPoint.IntersectingObject;
                    tempSpansAndExistingSpans.Add(existingSpanSameAsTempSpan);
                }
                else
                {
                    tempSpansAndExistingSpans.Add(tempSpan);
                }
            }

            // Outside X mode the range is unbounded and both helpers return empty lists.
            GetMinMaxXFromTempSpans(tempSpans, out var tempSpansMinX, out var tempSpansMaxX);
            var existingSpansBeforeX = GetExistingSpansBeforeX(existingSpans, tempSpansMinX);
            var existingSpansAfterX = GetExistingSpansAfterX(existingSpans, tempSpansMaxX);

            stiffener.Spans.Clear();
            _isCSRH = IsCSRH();

            existingSpansBeforeX.ForEach(s => stiffener.Spans.Add(s));
            foreach (var tempSpanObject in tempSpansAndExistingSpans)
            {
                if (tempSpanObject is StiffenerSpan span)
                {
                    stiffener.Spans.Add(span);
                }
                else if (tempSpanObject is TemporaryStiffenerSpan tempSpan)
                {
                    CreateSpan(stiffener, tempSpan);
                }
            }

            existingSpansAfterX.ForEach(s => stiffener.Spans.Add(s));

            stiffener.NotifySpansChanged();
        }

        /// <summary>
        /// Probes on copies, so neither the added end points nor moves into neighbouring stiffeners
        /// change the shared list. An end counts as loose when its boundary is not a panel
        /// crossing, which includes a bare stiffener end added by the completion step.
        /// </summary>
        private bool HasLooseEnd(Stiffener stiffener, out bool looseStart, out bool looseEnd)
        {
            var tempSpans = GetTemporarySpansFromIntersections(stiffener, true);
            looseStart = (tempSpans.Count > 0) && IsLooseIntersection(tempSpans.First().StartPoint);
            looseEnd = (tempSpans.Count > 0) && IsLooseIntersection(tempSpans.Last().EndPoint);

            return looseStart || looseEnd;
        }

        private static bool IsPanelIntersection(StiffenerIntersectionPoint intersection)
        {
            return (intersection.IntersectingObject is Panel);
        }

        private static bool IsLooseIntersection(StiffenerIntersectionPoint intersection)
        {
            return !IsPanelIntersection(intersection);
        }


        /// <summary>
        /// Refuses for transverse bulkhead parts and in X mode; otherwise offers the run's
        /// transverse stiffeners and succeeds when there is at least one.
        /// </summary>
        private bool TryResolveLooseEnds(out List<Stiffener> stiffenersToCheck)
        {
            if (part is ITransverseBulkheadPart || _xPos != null)
            {
                // cannot make an intelligent guess for next spacing, when generating additional supports..
                stiffenersToCheck = null;
                return false;
            }

            stiffenersToCheck = stiffenersToCalculate.Where(s => s.IsTransverse()).ToList();
            return stiffenersToCheck.Count > 0;
        }

        /// <summary>
        /// Outside X mode, or with no spans, the range stays unbounded. The range comes from the
        /// first span's start and the last span's end, whichever way the stiffener runs.
        /// </summary>
        private void GetMinMaxXFromTempSpans(List<TemporaryStiffenerSpan> tempSpans, out double tempSpansMinX, out double tempSpansMaxX)
        {
            tempSpansMinX = double.MinValue;
            tempSpansMaxX = double.MaxValue;
            if (_xPos == null)
            {
                return;
            }

            if (tempSpans?.Count > 0)
            {
                double x1 = tempSpans.First().StartPoint.Point.X;
                double x2 = tempSpans.Last().EndPoint.Point.X;
                tempSpansMinX = Math.Min(x1, x2);
                tempSpansMaxX = Math.Max(x1, x2);
            }
        }
        

        /// <summary>
        /// Scans in list order and stops at the first span reaching past x, so only a leading run
        /// of spans counts.
        /// </summary>
        private List<StiffenerSpan> GetExistingSpansBeforeX(List<StiffenerSpan> stiffenerSpans, double x)
        {
            var spansBeforeX = new List<StiffenerSpan>();
            if (_xPos == null)
            {
                return spansBeforeX;
            }
            
            foreach (var span in stiffenerSpans)
            {
                double spanMaxX = Math.Max(span.StartPoint.X, span.EndPoint.X);
                if (spanMaxX < x + Tolerance.Snap1D)
                {
                    spansBeforeX.Add(span);
                }
                else
                {
                    break;
                }
            }

            return spansBeforeX;
        }

        /// <summary>
        /// Unlike the scan above, every span starting at or past x, within tolerance, is taken
        /// wherever it sits in the list.
        /// </summary>
        private List<StiffenerSpan> GetExistingSpansAfterX(List<StiffenerSpan> stiffenerSpans, double x)
        {
            var spansAfterX = new List<StiffenerSpan>();
            if (_xPos == null)
            {
                return spansAfterX;
            }

            foreach (var span in stiffenerSpans)
            {
                double spanMinX = Math.Min(span.StartPoint.X, span.EndPoint.X);
                if (spanMinX > x - Tolerance.Snap1D)
                {
                    spansAfterX.Add(span);
                }
            }
            return spansAfterX;
        }

        /// <summary>
        /// Same range as for spans, read from a reused connection's position or a pending
        /// intersection's point; an entry of any other type leaves the range unbounded.
        /// </summary>
        private void GetMinMaxXFromTempConnections(List<object> tempConnectionObjects, out double tempConnectionsMinX, out double tempConnectionsSpansMaxX)
        {
            tempConnectionsMinX = double.MinValue;
            tempConnectionsSpansMaxX = double.MaxValue;
            if (_xPos == null)
            {
                return;
            }

            if (tempConnectionObjects.Count > 0)
            {
                var firstConnection = tempConnectionObjects.First();
                var lastConnection = tempConnectionObjects.Last();
                double x1, x2;
                
                if (firstConnection is StiffenerConnectionConcept scc1)
                {
                    x1 = scc1.LogicalPosition.X;
                }
                else if (firstConnection is StiffenerIntersectionPoint sip1)
                {
                    x1 = sip1.Point.X;
                }
                else
                {
                    return;
                }

                if (lastConnection is StiffenerConnectionConcept scc2)
                {
                    x2 = scc2.LogicalPosition.X;
                }
                else if (lastConnection is StiffenerIntersectionPoint sip2)
                {
                    x2 = sip2.Point.X;
                }
                else
                {
                    return;
                }

                tempConnectionsMinX = Math.Min(x1, x2);
                tempConnectionsSpansMaxX = Math.Max(x1, x2);
            }
        }

        /// <summary>
        /// Keeps the leading run of connections more than SnapTolerant aft of x; a connection at
        /// the boundary is taken from the new set instead.
        /// </summary>
        private List<StiffenerConnectionConcept> GetExistingConnectionsBeforeX(List<StiffenerConnectionConcept> existingConnections, double x)
        {
            var connectionsBeforeX = new List<StiffenerConnectionConcept>();
            if (_xPos == null)
            {
                return connectionsBeforeX;
            }

            foreach (var connection in existingConnections)
            {
                if (connection.LogicalPosition.X < x - Tolerance.SnapTolerant)
                {
                    connectionsBeforeX.Add(connection);
                }
                else
                {
                    break;
                }
            }

            return connectionsBeforeX;
        }

        /// <summary>
        /// Takes every connection more than SnapTolerant forward of x.
        /// </summary>
        private List<StiffenerConnectionConcept> GetExistingConnectionsAfterX(List<StiffenerConnectionConcept> existingConnections, double x)
        {
            var connectionsAfterX = new List<StiffenerConnectionConcept>();
            if (_xPos == null)
            {
                return connectionsAfterX;
            }

            foreach (var connection in existingConnections)
            {
                if (connection.LogicalPosition.X > x + Tolerance.SnapTolerant)
                {
                    connectionsAfterX.Add(connection);
                }
            }

            return connectionsAfterX;
        }

        private void CreateConnectionConcepts()
        {
            foreach (var stiffener in stiffenersToCalculate)
            {
                CreateConnectionConcepts(stiffener);
            }
        }

        /// <summary>
        /// Must run after CreateSpanConcepts, whose completion step added the stiffener's end
        /// points to this list; those entries have no intersecting object and become connections at
        /// the stiffener's ends. Existing connections at the same point are updated and reused, and
        /// stiffener crossings become connections only when they are end-to-end meetings.
        /// </summary>
        private void CreateConnectionConcepts(Stiffener stiffener)
        {
            var intersections = stiffenerIntersections[stiffener];
            var existingConnections = stiffener.StiffenerConnectionConcepts.ToList();
            var tempConnectionObjects = new List<object>();
            var firstIntersection = intersections.FirstOrDefault();
            var lastIntersection = intersections.LastOrDefault();
            foreach (var intersection in intersections)
            {
                if (intersection == null)
                {
                    continue;
                }

                var existingConnection =
                    existingConnections.FirstOrDefault(conConf =>
                        conConf != null && intersection.PointEquals(conConf.LogicalPosition));

                // An end entry moved into a neighbouring stiffener by
                // TryExtendSpanIntoNeighbouringStiffener lies off this stiffener and is left out.
                if (IsConnectionOutsideStiffenerPath(intersection, firstIntersection, lastIntersection, stiffener))
                {
                    continue;
                }

                if (existingConnection != null)
                {
                    UpdateStiffenerConnectionConcepts(existingConnection, intersection);
                    tempConnectionObjects.Add(existingConnection);
                }
                else if (intersection.IntersectingObject is Stiffener)
                {
                    if (intersection.StiffenersMeetAtStartOrEndPoints)
                    {
                        tempConnectionObjects.Add(intersection);
                    }
                }
                else if (!(intersection.IntersectingObject is Stiffener))
                {
                    tempConnectionObjects.Add(intersection);
                }
            }

            // In X mode, existing connections outside the new range are kept around the new ones,
            // as for spans.
            GetMinMaxXFromTempConnections(tempConnectionObjects, out var minX, out var maxX);
            var connectionsBeforeX = GetExistingConnectionsBeforeX(existingConnections, minX);
            var connectionsAfterX = GetExistingConnectionsAfterX(existingConnections, maxX);
            stiffener.StiffenerConnectionConcepts.Clear();
            connectionsBeforeX.ForEach(c => stiffener.StiffenerConnectionConcepts.Add(c));

            foreach (var connectionObject in tempConnectionObjects)
            {
                if (connectionObject is StiffenerConnectionConcept existingConnectionConcept)
                {
                    stiffener.StiffenerConnectionConcepts.Add(existingConnectionConcept);
                }
                else if (connectionObject is StiffenerIntersectionPoint intersection)
                {
                    var tempConnection = stiffener.CreateStiffenerConnectionConcept();
                    UpdateStiffenerConnectionConcepts(tempConnection, intersection);
                }
            }

            connectionsAfterX.ForEach(c => stiffener.StiffenerConnectionConcepts.Add(c));

            // UpdateStiffenerConnectionConcepts clears WebStiffener, so for UV paths it is set
            // afterwards: a first or last connection at the path's first or last node takes the
            // stiffener snapped at that node.
            if (stiffener.Path is GeneralUVPath path)
            {
                var startNode = path.GeneralPanel.UVNodes.FirstOrDefault();
                if (startNode != null)
                {
                    var connection = stiffener.StiffenerConnectionConcepts.FirstOrDefault();
                    if (connection != null &&
                        startNode.CurvePoint.Point3D.DistanceToSquared(connection.LogicalPosition) <
                        Tolerance.SnapSquared)
                    {
                        Stiffener intersectingStiffener = startNode.GetSnapUVObject() as Stiffener;
                        if (intersectingStiffener != null)
                        {
                            connection.WebStiffener = intersectingStiffener;
                        }
                    }
                }

                var endNode = path.GeneralPanel.UVNodes.LastOrDefault();
                if (endNode != null)
                {
                    var connection = stiffener.StiffenerConnectionConcepts.LastOrDefault();
                    if (connection != null &&
                        endNode.CurvePoint.Point3D.DistanceToSquared(connection.LogicalPosition) <
                        Tolerance.SnapSquared)
                    {
                        Stiffener intersectingStiffener = endNode.GetSnapUVObject() as Stiffener;
                        if (intersectingStiffener != null)
                        {
                            connection.WebStiffener = intersectingStiffener;
                        }
                    }
                }
            }
            else
            {
                // Connections on other paths are each initialised by InitIfNeeded.
                foreach (var connection in stiffener.StiffenerConnectionConcepts)
                {
                    connection.InitIfNeeded();
                }
            }
        }
        /// <summary>
        /// Only the first and last entries can be outside. Without an X position they are outside
        /// when farther than snap distance from both stiffener ends; in X mode, when they do not
        /// lie on the stiffener curve within SnapTolerant.
        /// </summary>
        private bool IsConnectionOutsideStiffenerPath(StiffenerIntersectionPoint intersection, StiffenerIntersectionPoint firstIntersection,
                        StiffenerIntersectionPoint lastIntersection, Stiffener stiffener)
        {
            if (intersection == null)
            {
                return false;
            }
                    
            if (intersection != firstIntersection && intersection != lastIntersection)
            {
                return false;
            }
                    
            if (_xPos == null)
            {
                if (intersection == firstIntersection || intersection == lastIntersection)
                {
                    if ((intersection.Point.DistanceToSquared(GetStartPoint(stiffener)) > Tolerance.SnapSquared) &&
                        (intersection.Point.DistanceToSquared(GetEndPoint(stiffener)) > Tolerance.SnapSquared))
                    {
                        return true;
                    }
                }
                return false;
            }
            bool isPointOnStiffenerPath = stiffener.GetCurve()
                .IsCurvePointOnCurve(new CurvePoint(intersection.Point), Tolerance.SnapTolerant);
            return (!isPointOnStiffenerPath);
        }
        /// <summary>
        /// Copies position, penetration and web angle into the connection and resets WebStiffener.
        /// A stiffener meeting leaves PenetratedPanel as it was.
        /// </summary>
        private static void UpdateStiffenerConnectionConcepts(StiffenerConnectionConcept conn,
            StiffenerIntersectionPoint intersection)
        {
            conn.LogicalPosition = intersection.Point;
            if (intersection.IntersectingObject is Panel panel)
            {
                conn.PenetratedPanel = panel;
            }

            conn.SetPenetrationAndWebAngle(intersection.IsPenetrating, intersection.WebAngle);
            conn.WebStiffener = (Stiffener)null;
        }

        /// <summary>
        /// Rebuilds span boundaries as intersections: the end point of every span but the last,
        /// skipping boundaries at a stiffener. Example: three spans ending at a panel, a stiffener
        /// and a panel give one point, the first span's end. The stiffener's own ends are added
        /// later by the completion step.
        /// </summary>
        private static List<StiffenerIntersectionPoint> GetSortedStiffenerIntersectionsFromStiffenerSpans(
            Stiffener stiffener)
        {
            if (stiffener == null || stiffener.Spans.Count <= 0)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            var existingIntersections = new List<StiffenerIntersectionPoint>();
            for (var i = 0; i < stiffener.Spans.Count - 1; i++)
            {
                var span = stiffener.Spans[i];
                if (span.End.Value is Stiffener)
                {
                    continue;
                }

                existingIntersections.Add(new StiffenerIntersectionPoint
                {
                    Stiffener = stiffener,
                    Point = span.EndPoint,
                    IntersectingObject = span.End.Value
                });
            }

            return existingIntersections;
        }

        /// <summary>
        /// Matches by position alone, within snap distance.
        /// </summary>
        private static bool IntersectionListContains(
            IEnumerable<StiffenerIntersectionPoint> stiffenerIntersections,
            StiffenerIntersectionPoint stiffenerIntersectionPoint)
        {
            return stiffenerIntersections?.FirstOrDefault(si =>
                si.Point.DistanceToSquared(stiffenerIntersectionPoint.Point) < Tolerance.SnapSquared) != null;
        }

        /// <summary>
        /// Without coedges the list is returned as it is; when the path has no single curve an
        /// empty list is returned, dropping all crossings. Otherwise each point is wrapped in a new
        /// CurvePoint, sorted by the curve and mapped back to its intersection.
        /// </summary>
        private static List<StiffenerIntersectionPoint> SortStiffenerIntersections(
            IScantlingsObjectWithPathDefinition stiffener, List<StiffenerIntersectionPoint> intersections)
        {
            if (stiffener == null || stiffener.Path.Wire.CoEdges.Count <= 0)
            {
                return intersections;
            }

            if (!TryGetCurvesOnStiffener(stiffener, out var curves) || curves.Count != 1)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            var curve = curves.FirstOrDefault();
            if (curve == null)
            {
                return new List<StiffenerIntersectionPoint>();
            }

            var pointsToIntersectionMap = new Dictionary<CurvePoint, StiffenerIntersectionPoint>();
            var unsortedCurvePoints = new List<CurvePoint>();
            intersections.ForEach(i =>
            {
                var cp = new CurvePoint(i.Point);
                unsortedCurvePoints.Add(cp);
                pointsToIntersectionMap.Add(cp, i);
            });
            return curve.PointsToSortedList(unsortedCurvePoints)
                .Select(vRef => pointsToIntersectionMap[vRef.Point]).ToList();
        }

        /// <summary>
        /// The ends come from the first and last curve points of the single curve; false, with
        /// default points, when there is not exactly one curve with at least two points.
        /// </summary>
        private static bool TryGetStartAndEndPointOnStiffener(Stiffener stiffener, out Point3D startPoint,
            out Point3D endPoint)
        {
            startPoint = default;
            endPoint = default;
            if (!TryGetCurvesOnStiffener(stiffener, out var curves) || curves.Count != 1)
            {
                return false;
            }

            var curve = curves.FirstOrDefault();
            if (curve == null || curve.CurvePoints.Count < 2)
            {
                return false;
            }

            startPoint = curve.CurvePoints.First().Point3D;
            endPoint = curve.CurvePoints.Last().Point3D;
            return true;
        }

        /// <summary>
        /// Returns the default point when the ends cannot be read; GetEndPoint below works the same
        /// way.
        /// </summary>
        private static Point3D GetStartPoint(Stiffener stiffener)
        {
            TryGetStartAndEndPointOnStiffener(stiffener, out var startPoint, out _);
            return startPoint;
        }

        private static Point3D GetEndPoint(Stiffener stiffener)
        {
            TryGetStartAndEndPointOnStiffener(stiffener, out _, out var endPoint);
            return endPoint;
        }

        /// <summary>
        /// Logs a warning and fails when the path has no edges, or when it has more than one curve
        /// once repeated curves are merged.
        /// </summary>
        private static bool TryGetCurvesOnStiffener(IScantlingsObjectWithPathDefinition stiffener,
            out ICollection<Curve> curves)
        {
            if (!StiffenerCanCalculateSpans(stiffener))
            {
                curves = null;
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Cannot calculate spans on stiffener. No curves in stiffener path.\nStiffener: " +
                    stiffener.ScriptableName);
                return false;
            }

            curves = new HashSet<Curve>(
                stiffener.Path.Wire.CoEdges.Select(ce => ce.SurfaceEdge.Curve));
            if (curves.Count > 1)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Cannot calculate spans on stiffener. More than one curve in stiffener path is not supported.\nStiffener: " +
                    stiffener.ScriptableName);
            }

            return curves.Count == 1;
        }

        /// <summary>
        /// A null stiffener, or a path without coedges, cannot get spans.
        /// </summary>
        private static bool StiffenerCanCalculateSpans(IScantlingsObjectWithPathDefinition stiffener)
        {
            if (stiffener == null)
            {
                return false;
            }

            return stiffener.Path.Wire.CoEdges.Count > 0;
        }

        /// <summary>
        /// Makes spans from consecutive entries after completing both ends, so n entries give n - 1
        /// spans. Example: two panel crossings inside the stiffener plus its start and end give
        /// four entries and three spans. With copies the shared list is untouched; without them the
        /// added end points stay in it.
        /// </summary>
        private List<TemporaryStiffenerSpan> GetTemporarySpansFromIntersections(Stiffener newStiffener,
            bool useIntersectionCopies)
        {
            var sortedIntersections = stiffenerIntersections[newStiffener];
            if (useIntersectionCopies)
            {
                sortedIntersections = sortedIntersections.Select(i => new StiffenerIntersectionPoint
                {
                    IntersectingObject = i.IntersectingObject,
                    Point = i.Point,
                    Stiffener = i.Stiffener,
                    StiffenersMeetAtStartOrEndPoints = i.StiffenersMeetAtStartOrEndPoints
                }).ToList();
            }

            CompleteFirstSpan(newStiffener, sortedIntersections);
            CompleteLastSpan(newStiffener, sortedIntersections);

            var tempSpans = new List<TemporaryStiffenerSpan>();
            for (var i = 0; i < sortedIntersections.Count - 1; i++)
            {
                var tempSpan = new TemporaryStiffenerSpan
                {
                    StartPoint = sortedIntersections[i],
                    EndPoint = sortedIntersections[i + 1]
                };
                tempSpans.Add(tempSpan);
            }

            return tempSpans;
        }
        
        /// <summary>
        /// When the first entry lies at the stiffener start, only an end-to-end meeting there is
        /// changed, by moving it into the neighbouring stiffener so the span continues across the
        /// joint. When it does not lie there, the start is inserted as a boundary with no
        /// intersecting object.
        /// </summary>
        private void CompleteFirstSpan(Stiffener newStiffener,
            IList<StiffenerIntersectionPoint> sortedIntersections)
        {
            if (!ShouldTryToCompleteFirstSpan(newStiffener) ||
                !TryGetStartAndEndPointOnStiffener(newStiffener, out var stiffenerStartPoint, out _))
            {
                return;
            }

            var firstIntersection = sortedIntersections.FirstOrDefault();
            if (firstIntersection?.PointEquals(stiffenerStartPoint) == true)
            {
                if (firstIntersection.StiffenersMeetAtStartOrEndPoints)
                {
                    TryExtendSpanIntoNeighbouringStiffener(firstIntersection);
                }
            }
            else
            {
                var intersectionPoint = new StiffenerIntersectionPoint
                {
                    Stiffener = newStiffener,
                    Point = stiffenerStartPoint
                };

                sortedIntersections.Insert(0, intersectionPoint);
            }
        }

        /// <summary>
        /// Mirror of CompleteFirstSpan for the stiffener end; adding to the collection puts the
        /// point last.
        /// </summary>
        private void CompleteLastSpan(Stiffener newStiffener, ICollection<StiffenerIntersectionPoint> sortedIntersections)
        {
            if (!ShouldTryToCompleteLastSpan(newStiffener) ||
                !TryGetStartAndEndPointOnStiffener(newStiffener, out _, out var stiffenerEndPoint))
            {
                return;
            }

            var lastIntersection = sortedIntersections.LastOrDefault();
            if (lastIntersection?.PointEquals(stiffenerEndPoint) == true)
            {
                if (lastIntersection.StiffenersMeetAtStartOrEndPoints)
                {
                    TryExtendSpanIntoNeighbouringStiffener(lastIntersection);
                }
            }
            else
            {
                sortedIntersections.Add(new StiffenerIntersectionPoint
                {
                    Stiffener = newStiffener,
                    Point = stiffenerEndPoint
                });
            }
        }

        /// <summary>
        /// Replaces the point and object with the neighbour's span killer. IsOnStiffener becomes
        /// false, so the moved entry is not later taken as a span killer of its own stiffener.
        /// </summary>
        private void TryExtendSpanIntoNeighbouringStiffener(StiffenerIntersectionPoint intersection)
        {
            if (TryExtendSpanIntoNeighbouringStiffener_GetPoint(intersection, out var point, out var intersectingObject))
            {
                intersection.Point = point;
                intersection.IntersectingObject = intersectingObject;
                intersection.StiffenersMeetAtStartOrEndPoints = intersectingObject is Stiffener;
                intersection.IsOnStiffener = false;
            }
        }

        /// <summary>
        /// Follows the chain across neighbours: at a neighbour's start it takes that stiffener's
        /// first span killer, at its end the last one. When the killer found is itself an
        /// end-to-end meeting, the walk continues from a new intersection built there, leaving the
        /// caller's object unchanged until the end.
        /// </summary>
        private bool TryExtendSpanIntoNeighbouringStiffener_GetPoint(StiffenerIntersectionPoint intersection,
            out Point3D point, out WorkspaceObject intersectingObject)
        {
            // intersection (as parameter) might be modified while moving between the stiffeners that are next to each other. Failing to modify the original intersection should not be an issue.
            while (true)
            {
                point = Point3D.Origin;
                intersectingObject = default;
                if (!(intersection?.IntersectingObject is Stiffener neighbouringStiffener) ||
                    !TryGetStartAndEndPointOnStiffener(neighbouringStiffener, out var stiffenerStartPoint,
                        out var stiffenerEndPoint))
                {
                    return false;
                }

                var foundRecursionPoint = false;
                if (stiffenerStartPoint.DistanceToSquared(intersection.Point) < Tolerance.SnapSquared &&
                    TryGetFirstSpanKillerOnStiffener(neighbouringStiffener, out var nPoint, out var nIntersectingObject,
                        out foundRecursionPoint))
                {
                    point = nPoint;
                    intersectingObject = nIntersectingObject;
                }
                else if (stiffenerEndPoint.DistanceToSquared(intersection.Point) < Tolerance.SnapSquared &&
                         TryGetLastSpanKillerOnStiffener(neighbouringStiffener, out point, out intersectingObject,
                             out foundRecursionPoint))
                {
                    // Nothing more
                }

                if (!foundRecursionPoint)
                {
                    break;
                }

                intersection = new StiffenerIntersectionPoint
                {
                    Point = point,
                    IntersectingObject = intersectingObject,
                    StiffenersMeetAtStartOrEndPoints = true,
                    IsOnStiffener = false
                };
            }

            return true;
        }

        /// <summary>
        /// Takes the first entry that is on the stiffener, is not a stiffener and is not an
        /// end-to-end meeting. Failing that it uses the last entry, replaced by the stiffener's end
        /// point, with the flag set, when that entry is an end-to-end meeting at that end. A
        /// stiffener with no list but with spans and in existingStiffeners gives the end of its
        /// first span.
        /// </summary>
        private bool TryGetFirstSpanKillerOnStiffener(Stiffener stiffener, out Point3D point,
            out WorkspaceObject intersectingObject, out bool stiffenersMeetAtStartOrEndPoint)
        {
            stiffenersMeetAtStartOrEndPoint = false;
            if (stiffenerIntersections.TryGetValue(stiffener, out var stiffenerIntersectionList))
            {
                var firstNonEndpointIntersection = stiffenerIntersectionList.FirstOrDefault(i =>
                    !i.StiffenersMeetAtStartOrEndPoints && i.IsOnStiffener && !(i.IntersectingObject is Stiffener));
                if (firstNonEndpointIntersection != null)
                {
                    point = firstNonEndpointIntersection.Point;
                    intersectingObject = firstNonEndpointIntersection.IntersectingObject ??
                                         StiffenerSpan.GetSnappableObjectAtPoint(stiffener, point) as WorkspaceObject;
                    return true;
                }

                var lastIntersection = stiffenerIntersectionList.LastOrDefault();

                // we require the object to exist and it must have path defined.. scantings not defined yet..
                if (lastIntersection != null)
                {
                    if (lastIntersection.StiffenersMeetAtStartOrEndPoints &&
                        TryGetStartAndEndPointOnStiffener(stiffener, out _, out var intersectingPoint))
                    {
                        point = intersectingPoint;
                        if (lastIntersection.PointEquals(intersectingPoint))
                        {
                            intersectingObject = lastIntersection.IntersectingObject ??
                                                 StiffenerSpan.GetSnappableObjectAtPoint(stiffener,
                                                     point) as WorkspaceObject;
                            // Providing an intersection object could give double spacing points
                            stiffenersMeetAtStartOrEndPoint = true;
                        }
                        else
                        {
                            intersectingObject =
                                StiffenerSpan.GetSnappableObjectAtPoint(stiffener, point) as WorkspaceObject;
                            // providing an intersectin point can split a long span in 2, even if a door opening is in between..
                        }

                        return true;
                    }

                    point = lastIntersection.Point;
                    intersectingObject = lastIntersection.IntersectingObject;
                    return true;
                }
            }
            // the stiffener is already existing and has spans; set the point to the end of the first span..
            else if (stiffener.Spans.Any() && existingStiffeners.Contains(stiffener))
            {
                var span = stiffener.Spans.FirstOrDefault();
                if (span != null)
                {
                    point = span.EndPoint;
                    intersectingObject = span.EndConnectedObject as WorkspaceObject;
                    return true;
                }
            }

            point = Point3D.Origin;
            intersectingObject = null;
            return false;
        }

        /// <summary>
        /// Mirror of TryGetFirstSpanKillerOnStiffener from the other side: the last entry on the
        /// stiffener, then its first entry checked against the stiffener start, then the start of
        /// its last span.
        /// </summary>
        private bool TryGetLastSpanKillerOnStiffener(Stiffener stiffener, out Point3D point,
            out WorkspaceObject intersectingObject, out bool stiffenersMeetAtStartOrEndPoint)
        {
            stiffenersMeetAtStartOrEndPoint = false;
            if (stiffenerIntersections.TryGetValue(stiffener, out var stiffenerIntersectionList))
            {
                var lastNonEndpointIntersection = stiffenerIntersectionList.LastOrDefault(i =>
                    !i.StiffenersMeetAtStartOrEndPoints && i.IsOnStiffener && !(i.IntersectingObject is Stiffener));
                if (lastNonEndpointIntersection != null)
                {
                    point = lastNonEndpointIntersection.Point;
                    intersectingObject = lastNonEndpointIntersection.IntersectingObject ??
                                         StiffenerSpan.GetSnappableObjectAtPoint(stiffener, point) as WorkspaceObject;
                    stiffenersMeetAtStartOrEndPoint = lastNonEndpointIntersection.StiffenersMeetAtStartOrEndPoints;
                    return true;
                }

                var firstIntersection = stiffenerIntersectionList.FirstOrDefault();

                // we require the object to exist and it must have path defined.. scantings not defined yet..
                if (firstIntersection != null)
                {
                    if (firstIntersection.StiffenersMeetAtStartOrEndPoints &&
                        TryGetStartAndEndPointOnStiffener(stiffener, out var intersectingPoint, out _))
                    {
                        point = intersectingPoint;
                        if (firstIntersection.PointEquals(intersectingPoint))
                        {
                            intersectingObject = firstIntersection.IntersectingObject ??
                                                 StiffenerSpan.GetSnappableObjectAtPoint(stiffener,
                                                     point) as WorkspaceObject;
                            // Providing an intersection object could give double spacing points
                            stiffenersMeetAtStartOrEndPoint = true;
                        }
                        else
                        {
                            intersectingObject =
                                StiffenerSpan.GetSnappableObjectAtPoint(stiffener, point) as WorkspaceObject;
                            // providing an intersectin point can split a long span in 2, even if a door opening is in between..
                        }

                        return true;
                    }

                    point = firstIntersection.Point;
                    intersectingObject = firstIntersection.IntersectingObject;
                    return true;
                }
            }
            // the stiffener is already existing and has spans; set the point to the start of the last  span..
            else if (stiffener.Spans.Any() && existingStiffeners.Contains(stiffener))
            {
                var span = stiffener.Spans.LastOrDefault();
                if (span != null)
                {
                    point = span.StartPoint;
                    intersectingObject = span.StartConnectedObject as WorkspaceObject;
                    return true;
                }
            }

            point = Point3D.Origin;
            intersectingObject = null;
            return false;
        }

        /// <summary>
        /// Direction matters: starts are compared with starts and ends with ends.
        /// </summary>
        private static bool SpanEquals(StiffenerSpan span, TemporaryStiffenerSpan tempSpan)
        {
            return span != null && tempSpan != null &&
                   span.StartPoint.DistanceToSquared(tempSpan.StartPoint.Point) < Tolerance.SnapSquared &&
                   span.EndPoint.DistanceToSquared(tempSpan.EndPoint.Point) < Tolerance.SnapSquared;
        }


        /// <summary>
        /// One point where a stiffener is cut, with the object cutting it; a null object marks a
        /// bare stiffener end added when completing spans.
        /// </summary>
        private class StiffenerIntersectionPoint
        {
            internal Stiffener Stiffener { get; set; }
            internal Point3D Point { get; set; }
            internal WorkspaceObject IntersectingObject { get; set; }
            /// <summary>
            /// Set only by CheckPenetration.
            /// </summary>
            internal bool IsPenetrating { get; private set; }
            internal double? WebAngle { get; private set; }
            internal bool StiffenersMeetAtStartOrEndPoints { get; set; }

            // if no intersection, the penetration and webangle is defined at start and end point
            internal bool IsOnStiffener { get; set; } = true;

            /// <summary>
            /// Equality of positions within snap distance.
            /// </summary>
            internal bool PointEquals(Point3D point)
            {
                return Point.DistanceToSquared(point) < Tolerance.SnapSquared;
            }

            /// <summary>
            /// For stiffener crossings the Panel cast yields null.
            /// </summary>
            internal void CheckPenetration()
            {
                IsPenetrating = StiffenerConnectionConcept.IsStiffenerPenetrating(Stiffener, Point,
                    IntersectingObject as Panel);
                WebAngle = StiffenerConnectionConcept.ComputePsmWebAngle(Stiffener, Point,
                    IntersectingObject as Panel);
            }
        }

        /// <summary>
        /// A candidate span between two consecutive intersections, before it is matched to an
        /// existing span or created.
        /// </summary>
        private class TemporaryStiffenerSpan
        {
            internal StiffenerIntersectionPoint StartPoint { get; set; }
            internal StiffenerIntersectionPoint EndPoint { get; set; }
        }
        
        /// <summary>
        /// Start and End are set before the fixity is computed, since ComputeEndFixity reads the
        /// connected objects.
        /// </summary>
        private void CreateSpan(Stiffener stiffener, TemporaryStiffenerSpan tempSpan)
        {
            var span = stiffener.CreateSpan();
            span.Start = tempSpan.StartPoint.IntersectingObject;
            span.End = tempSpan.EndPoint.IntersectingObject;
            span.StartPoint = tempSpan.StartPoint.Point;
            span.EndPoint = tempSpan.EndPoint.Point;
            span.EndFixity = ComputeEndFixity(span, _isCSRH);
        }

        /// <summary>
        /// Both ends at a panel or a longitudinal stiffener give BothEndsFixed; otherwise CSR-H
        /// gives Specified. Two stiffener ends give OneEndSimplysupported if either is
        /// longitudinal, else NonContinousSimplySupportedEnds. One stiffener end gives
        /// OneEndSimplysupported, and the remaining cases give BothEndsFixed.
        /// </summary>
        private static StiffenerEndFixity ComputeEndFixity(StiffenerSpan span, bool isCSRH)
        {
            var startObject = span.StartConnectedObject;
            var endObject = span.EndConnectedObject;
            var startIsOk = span.IsConnectedObjectPanel(startObject) ||
                            span.IsConnectedObjectLongitudinalStiffener(startObject);
            var endIsOk = span.IsConnectedObjectPanel(endObject) ||
                          span.IsConnectedObjectLongitudinalStiffener(endObject);
            if (startIsOk && endIsOk)
            {
                return StiffenerEndFixity.BothEndsFixed;
            }

            if (isCSRH)
            {
                return StiffenerEndFixity.Specified;
            }

            if (span.IsConnectedObjectStiffener(startObject) && span.IsConnectedObjectStiffener(endObject))
            {
                return span.IsConnectedObjectLongitudinalStiffener(startObject) ||
                       span.IsConnectedObjectLongitudinalStiffener(endObject)
                    ? StiffenerEndFixity.OneEndSimplysupported
                    : StiffenerEndFixity.NonContinousSimplySupportedEnds;
            }

            return span.IsConnectedObjectStiffener(startObject) || span.IsConnectedObjectStiffener(endObject)
                ? StiffenerEndFixity.OneEndSimplysupported
                : StiffenerEndFixity.BothEndsFixed;
        }

        internal static Point3D GetMidPoint(StiffenerSpan span)
        {
            return span.GetMidPoint();
        }


        /// <summary>
        /// Points at 10 and 90 percent of the span: along the parent curve when it has more than
        /// two points and both span ends lie on it within Tolerance.Snap, otherwise on the straight
        /// line between the span ends.
        /// </summary>
        private static void GetPointsNearStartAndEnd(StiffenerSpan span, out Point3D p1, out Point3D p2)
        {
            var parent = span.ParentStiffener;
            var parentCurve = parent.GetCurve();
            var spanStartPoint = span.GetStartPointOnStiffener();
            var spanEndPoint = span.GetEndPointOnStiffener();

            if (parentCurve.CurvePoints.Count == 2)
            {
                p1 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.1);
                p2 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.9);
                return;
            }

            if (!parentCurve.ICurvePointOnCurve(new CurvePoint(spanStartPoint), out double safet, out _, out int safeiParam1, Tolerance.Snap))
            {
                p1 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.1);
                p2 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.9);
                return;
            }

            if (!parentCurve.ICurvePointOnCurve(new CurvePoint(spanEndPoint), out double safet2, out _, out int safeiParam2, Tolerance.Snap))
            {
                p1 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.1);
                p2 = Point3D.Interpolate(spanStartPoint, spanEndPoint, 0.9);
                return;
            }

            p1 = parentCurve.GetPointAtT(safeiParam1, safeiParam2, safet, safet2, 0.1);
            p2 = parentCurve.GetPointAtT(safeiParam1, safeiParam2, safet, safet2, 0.9);
        }

        /// <summary>
        /// Spacing only, discarding the upper, lower and web-angle results.
        /// </summary>
        public static double CalculateSpacingInMeter(StiffenerSpan span)
        {
            return CalculateSpacingInMeter(span, out _, out _, out _);
        }

        /// <summary>
        /// Builds a throwaway instance for the stiffener's panel only to reach part and panel; the
        /// run list is cleared because spacing does not use it.
        /// </summary>
        public static double CalculateSpacingInMeter(StiffenerSpan span, out double spacingUpper,
            out double spacingLower, out double webPlateAngle)
        {
            var creator = new StiffenerSpansCreator(span.ParentStiffener.Panel);

            creator.stiffenersToCalculate.Clear();
            return creator.CalculateSpacing(span, out spacingUpper, out spacingLower, out webPlateAngle);
        }
        /// <summary>
        /// Runs in parallel over the given spans with one processor left free; each span gets its
        /// own instance through CalculateSpacingInMeter.
        /// </summary>
        public static void CalculateSpacing(IEnumerable<StiffenerSpan> spans)
        {
            Parallel.ForEach(spans, new SurfaceGeometryParallelOptions(Environment.ProcessorCount - 1), span =>
            {
                span.Spacing = CalculateSpacingInMeter(span, out var sUpper, out var sLower, out var webAngle);
                span.SpacingUpper = sUpper;
                span.SpacingLower = sLower;
                span.WebAnglePlate = webAngle;
            });
        }
        /// <summary>
        /// Longitudinals in section-scantlings cross-sections use the cached spacing, and
        /// transverse stiffeners with a valid own spacing use that, both converted from
        /// millimetres. Other non-transverse stiffeners off the outer shell are measured once at
        /// the span midpoint. The rest are measured near both ends: lower and upper follow which
        /// end is lower, and the larger value is returned. The web angle stays 90 unless it is
        /// measured.
        /// </summary>
        private double CalculateSpacing(StiffenerSpan span, out double spacingUpper, out double spacingLower,
            out double webPlateAngle)
        {
            var span1 = span;
            var parent1 = span1.ParentStiffener;
            webPlateAngle = 90;
            var part = parent1.ParentPart;

            if (parent1.Type == StiffenerType.Longitudinal && part.IsSectionScantlingsCrossSection())
            {
                var spacingInMeter = StiffenerSpacingCache.Instance.GetSpacingInMillimeter(parent1) / 1000;
                spacingUpper = spacingInMeter;
                spacingLower = spacingInMeter;
                return spacingInMeter;
            }

            // If stiffener knows its own spacing, return it..
            if (parent1.Type == StiffenerType.Transverse && parent1.TransverseSpacingIsValid(out var spacingMm))
            {
                var spacingInMeter = spacingMm / 1000;
                spacingUpper = spacingInMeter;
                spacingLower = spacingInMeter;
                return spacingInMeter;
            }

            if (!span.ParentStiffener.Panel.IsOuterShell &&
                !span.ParentStiffener.IsTransverse())
            {
                var midPoint = GetMidPoint(span);
                var spacing = CalculateSpacingAtPoint(span, midPoint, true, out _);
                spacingLower = spacing;
                spacingUpper = spacing;
                return spacing;
            }

            GetPointsNearStartAndEnd(span, out var pNearStart, out var pNearEnd);

            var spacingAtStart = CalculateSpacingAtPoint(span, pNearStart, false, out var panelNormalNearStart);
            var spacingAtEnd = CalculateSpacingAtPoint(span, pNearEnd, false, out var panelNormalNearEnd);
            webPlateAngle =
                WebAngleCalculator.GetWebAnglePlateFromNormalVectors(span, panelNormalNearStart, panelNormalNearEnd);

            if (IsLowerEndAtStart(span))
            {
                spacingLower = spacingAtStart;
                spacingUpper = spacingAtEnd;
            }
            else
            {
                spacingLower = spacingAtEnd;
                spacingUpper = spacingAtStart;
            }

            return Math.Max(spacingAtStart, spacingAtEnd);
        }

        /// <summary>
        /// True when the span starts at the lower end given by StiffenerUtilities, within snap
        /// distance.
        /// </summary>
        private static bool IsLowerEndAtStart(StiffenerSpan span)
        {
            StiffenerUtilities.GetStartEndPointFromTransverseStiffenerSpan(span, out var start, out _);
            return start.DistanceToSquared(span.StartPoint) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// Measures in a plane through the point with the web direction as normal, taking signed
        /// squared distances from a second plane with normal web direction × plate normal, so
        /// neighbours fall on a positive or negative side. Stiffeners, then panels, lower the
        /// nearest value on each side from the starting ±100000. Both sides found give the mean of
        /// the two distances: squared values 0.36 and -0.64 give (0.6 + 0.8) / 2 = 0.7. One side
        /// gives that distance, and none gives 0.
        /// </summary>
        private double CalculateSpacingAtPoint(StiffenerSpan span, Point3D point, bool considerStiffenerGrouping,
            out Vector3D panelNormal)
        {
            span.ParentStiffener.GetStiffenerWebDirection(point, out var webDirection, out var stiffenerPlateNormal, false);
            panelNormal = (span.ParentStiffener.PanelSideValue == PanelSides.BackSide)
                ? stiffenerPlateNormal * -1
                : stiffenerPlateNormal;
            // Undefined directions give spacing 0 and a zero normal.
            if (Vector3D.IsUndefined(stiffenerPlateNormal) || Vector3D.IsUndefined(webDirection))
            {
                panelNormal = new Vector3D();
                return 0;
            }

            webDirection = webDirection.Normalized();

            var spacingPlane = new PlaneObject
            {
                PlaneType = EnumPlaneType.ThreePoint,
                Normal = webDirection,
                P1 = new PointObject(point)
            };
            var stiffenerPlane = new PlaneObject
            {
                PlaneType = EnumPlaneType.ThreePoint,
                Normal = Vector3D.CrossProduct(webDirection, stiffenerPlateNormal),
                P1 = new PointObject(point)
            };

            span.stiffenerSpanGroupSuggestionData = new StiffenerSpanGroupSuggestionData();
            var minDistPos = 100000.0;
            var minDistNeg = -100000.0;

            GetSpacingFromNeighbourStiffeners(span, spacingPlane, stiffenerPlane, ref minDistPos, ref minDistNeg, considerStiffenerGrouping);
            GetSpacingFromNeighbourPanels(span, spacingPlane, stiffenerPlane, ref minDistPos, ref minDistNeg,
                out var isPanelOnNegSide, out var isPanelOnPosSide);

            // For grouping, the span is first in a group when a panel bounds either side or a side
            // is still beyond 10000, that is, no neighbour lowered it; the neighbouring span on
            // such a side is cleared.
            if (considerStiffenerGrouping)
            {
                span.stiffenerSpanGroupSuggestionData.FirstStiffenerSpan = isPanelOnNegSide || isPanelOnPosSide || minDistNeg < -10000 || minDistPos > 10000;
                span.stiffenerSpanGroupSuggestionData.StiffenerGroupSatisfied = true;

                if (isPanelOnNegSide || minDistNeg < -10000)
                {
                    span.stiffenerSpanGroupSuggestionData.negStiffenerSpan = null;
                }
                if (isPanelOnPosSide || minDistPos > 10000)
                {
                    span.stiffenerSpanGroupSuggestionData.posStiffenerSpan = null;
                }
            }

            if (minDistPos < 10000 && minDistNeg > -10000)
            {
                return (Math.Sqrt(minDistPos) + Math.Sqrt(-minDistNeg)) / 2.0;
            }

            if (minDistPos < 10000)
            {
                return Math.Sqrt(minDistPos);
            }

            if (minDistNeg > -10000)
            {
                return Math.Sqrt(-minDistNeg);
            }

            return 0;
        }

        /// <summary>
        /// Builds a box between the point moved along the stiffener-plane normal by minDistPos and
        /// by minDistNeg, and tests it for overlap with the candidate's box with margin 1; as the
        /// minima shrink, fewer candidates pass.
        /// </summary>
        private static bool IsBoundingBoxCloseEnough(IBoundingBox boundingBox, PlaneObject spacingPlane,
            PlaneObject stiffenerPlane,
            double minDistPos, double minDistNeg)
        {
            var normal = stiffenerPlane.Normal;

            var p1 = normal * minDistPos + spacingPlane.P1.Point3D;
            var p2 = normal * minDistNeg + spacingPlane.P1.Point3D;

            var bBox2 = new BoundingBox(new Point3D[] { p1, p2 });

            return bBox2.IsOverlappingOrTouching(boundingBox, 1);
        }

        /// <summary>
        /// Scans the panel's span-creation stiffeners other than the span's own and cuts each
        /// single-curve stiffener with the spacing plane. Points within SnapSquared of the
        /// stiffener plane are ignored. Closer ones on each side replace the current minima and,
        /// with grouping on, record the neighbour span nearest the point.
        /// </summary>
        private void GetSpacingFromNeighbourStiffeners(StiffenerSpan span, PlaneObject intersectionPlane,
            PlaneObject stiffenerPlane, ref double minDistPos, ref double minDistNeg, bool considerStiffenerGrouping = true)
        {
            foreach (var stiffener in part.GetStiffenersForSpanCreation(panel))
            {
                if (span.ParentStiffener == stiffener)
                {
                    continue;
                }

                if (!IsBoundingBoxCloseEnough(stiffener.GetBoundingBox(), intersectionPlane, stiffenerPlane,
                        minDistPos, minDistNeg))
                {
                    continue;
                }

                if (!TryGetCurvesOnStiffener(stiffener, out var curves) || curves.Count != 1)
                {
                    continue;
                }

                var curve = curves.FirstOrDefault();
                if (curve == null)
                {
                    continue;
                }

                foreach (var thisPoint in curve.Intersect(intersectionPlane, false))
                {
                    var distance = stiffenerPlane.DistanceSquaredFromPlaneSigned(thisPoint.Point3D);

                    if (distance < -Tolerance.SnapSquared && distance > minDistNeg)
                    {
                        minDistNeg = distance;
                        if (considerStiffenerGrouping)
                        {
                            span.stiffenerSpanGroupSuggestionData.negStiffenerSpan = stiffener.GetStiffenerSpanClosestToPoint(thisPoint.Point3D);
                        }
                    }

                    if (distance > Tolerance.SnapSquared && distance < minDistPos)
                    {
                        minDistPos = distance;
                        if (considerStiffenerGrouping)
                        {
                            span.stiffenerSpanGroupSuggestionData.posStiffenerSpan = stiffener.GetStiffenerSpanClosestToPoint(thisPoint.Point3D);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans panels nearest first. For an outer-shell parent panel with predefined intersection
        /// curves against another panel, those curves are cut by the spacing plane; otherwise the
        /// panel's first reference surface is cut by the spacing plane and a third plane through
        /// the point. Points on the panels where the span starts or ends are skipped when they lie
        /// within Tolerance.Snap of the stiffener plane.
        /// </summary>
        private void GetSpacingFromNeighbourPanels(StiffenerSpan span, PlaneObject spacingPlane,
            PlaneObject stiffenerPlane, ref double minDistPos, ref double minDistNeg,
            out bool isPanelOnNegSide, out bool isPanelOnPosSide)
        {
            isPanelOnNegSide = false;
            isPanelOnPosSide = false;
            if (spacingPlane.PlaneType != EnumPlaneType.ThreePoint ||
                stiffenerPlane.PlaneType != EnumPlaneType.ThreePoint)
            {
                return;
            }

            var dirThreeOpPlane = Vector3D.CrossProduct(spacingPlane.Normal, stiffenerPlane.Normal);
            var plane2 = new PlaneObject(spacingPlane.P1, dirThreeOpPlane);

            var panelsToCheck = part.GetPanels().Where(ShouldPanelBeIntersected).ToList();
            foreach (var otherPanel in GetPanelsSortedByExpectedSpacingDistance(panelsToCheck, spacingPlane, stiffenerPlane, minDistPos, minDistNeg))
            {
                if (!IsBoundingBoxCloseEnough(otherPanel.BoundingBox, spacingPlane, stiffenerPlane, minDistPos,
                        minDistNeg))
                {
                    continue;
                }

                List<CurvePoint> points = new List<CurvePoint>(50);
                
                if (span.ParentStiffener.Panel != otherPanel &&
                    span.ParentStiffener.Panel.IsOuterShell &&
                    IsIntersectionCurveAlreadyDefined(span.ParentStiffener.Panel, otherPanel, out var intersectionCurves))
                {
                    foreach (var intersectionCurve in intersectionCurves)
                    {
                        var intersectionPoints = intersectionCurve.Intersect(spacingPlane, false);
                        points.AddRange(intersectionPoints);
                    }
                }
                else
                {
                    points = IntersectHelper.IntersectSurfaceWithTwoPlanes(
                        otherPanel.RefSurfaces.FirstOrDefault()?.Surface,
                        spacingPlane, plane2);
                }

                if (points == null)
                {
                    continue;
                }

                foreach (var thisPoint in points)
                {
                    var distance = stiffenerPlane.DistanceSquaredFromPlaneSigned(thisPoint.Point3D);
                    if ((otherPanel == span.Start.Value) || (otherPanel == span.End.Value))
                    {
                        if (Math.Abs(distance) < Tolerance.Snap)
                            continue;
                    }

                    if (distance < -Tolerance.SnapSquared && distance > minDistNeg)
                    {
                        minDistNeg = distance;
                        isPanelOnNegSide = true;
                    }

                    if (distance > Tolerance.SnapSquared && distance < minDistPos)
                    {
                        minDistPos = distance;
                        isPanelOnPosSide = true;
                    }
                }
            }
        }

        /// <summary>
        /// A combined surface concept contributes its combined list instead of itself. Every
        /// predefined curve between the two lists is gathered, and true means at least one was
        /// found.
        /// </summary>
        private static bool IsIntersectionCurveAlreadyDefined(Panel panel1, Panel panel2, 
            out List<Curve> allIntersectionCurves)
        {
            allIntersectionCurves = new List<Curve>();
            
            var surfaceConcept1 = panel1.GetSurfaceConceptsOnPanel().FirstOrDefault();
            var surfaceConcept2 = panel2.GetSurfaceConceptsOnPanel().FirstOrDefault();
            if (surfaceConcept1 == null || surfaceConcept2 == null)
            {
                return false;
            }
                    
            var surfaceConceptsOnPanel1 = new List<SurfaceConceptBase>();
            if (surfaceConcept1.IsCombined(out List<SurfaceConceptBase> combinedSurfaceConceptOnPanel1))
            {
                surfaceConceptsOnPanel1.AddRange(combinedSurfaceConceptOnPanel1);
            }
            else
            {
                surfaceConceptsOnPanel1.Add(surfaceConcept1);
            }

            var surfaceConceptsOnPanel2 = new List<SurfaceConceptBase>();
            if (surfaceConcept2.IsCombined(out List<SurfaceConceptBase> combinedSurfaceConceptOnPanel2))
            {
                surfaceConceptsOnPanel2.AddRange(combinedSurfaceConceptOnPanel2);
            }
            else
            {
                surfaceConceptsOnPanel2.Add(surfaceConcept2);
            }

            List<Curve> intersectionCurves = null;
            foreach (var surface1 in surfaceConceptsOnPanel1)
            {
                foreach (var surface2 in surfaceConceptsOnPanel2)
                {
                    if (surface1.Surface.IsIntersectionCurveAlreadyDefined(surface2.Surface,
                            ref intersectionCurves))
                    {
                        allIntersectionCurves.AddRange(intersectionCurves);
                    }
                }
            }

            return allIntersectionCurves.Count > 0;
        }
        /// <summary>
        /// Drops panels with no reference surface or outside the current box, cuts each remaining
        /// surface with the spacing plane, and orders the panels by squared distance from the point
        /// to the nearest cut curve; a panel with no cut curves sorts last.
        /// </summary>
        private static List<Panel> GetPanelsSortedByExpectedSpacingDistance(List<Panel> panelsToIntersect,
            PlaneObject spacingPlane,
            PlaneObject stiffenerPlane, double minDistPos, double minDistNeg)
        {
            var panelsUncheckedList = new List<Tuple<Panel, double>>();
            foreach (var panelToIntersect in panelsToIntersect)
            {
                var surface = panelToIntersect.RefSurfaces.FirstOrDefault()?.Surface;
                if (surface == null || !IsBoundingBoxCloseEnough(surface.BoundingBox, spacingPlane,
                        stiffenerPlane, minDistPos, minDistNeg))
                {
                    continue;
                }

                var assemblyFaceIntersectionOptions = new SurfaceIntersectionOptions
                    { iterateCurveAccuracy = false, NumberOfInternalFacePoints = 14 };
                var intersectEntries = surface.IntersectPlane(string.Empty, spacingPlane,
                    options: assemblyFaceIntersectionOptions);
                var minDist = GetClosestPointOnCurve(spacingPlane.P1.Point3D,
                    intersectEntries.Select(c => c.Curve));
                panelsUncheckedList.Add(new Tuple<Panel, double>(panelToIntersect, minDist));
            }

            return panelsUncheckedList.OrderBy(pu => pu.Item2).Select(p => p.Item1).ToList();
        }

        /// <summary>
        /// Smallest squared distance from the point to any curve, building segments first where
        /// they are missing; double.MaxValue when there are no curves.
        /// </summary>
        private static double GetClosestPointOnCurve(Point3D point, IEnumerable<Curve> curves)
        {
            double minDistanceSq = double.MaxValue;
            foreach (var curve in curves)
            {
                if (curve.Segments.Count <= 0)
                {
                    curve.CreateCurveSegments();
                }

                var testDistanceSq = curve.NearestPointOnCurve(point, Tolerance.Snap).DistanceToSquared(point);
                if (testDistanceSq < minDistanceSq)
                {
                    minDistanceSq = testDistanceSq;
                }
            }

            return minDistanceSq;
        }
        
        /// <summary>
        /// True only when the workspace's ShipData has rule category CSR_H; no workspace or no
        /// ShipData gives false, and SingleOrDefault throws if there is more than one ShipData
        /// child.
        /// </summary>
        private bool IsCSRH()
        {
            return PluginWorkspace.CurrentInstance()?.Children.OfType<ShipData>().SingleOrDefault()?.ApplicableRules
                .RuleCategory == RuleCategory.CSR_H;
        }
    }
}
