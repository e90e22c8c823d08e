/*
 * Extends Panel with checks on whether it belongs to a 2D projection or view, collection of path
 * references from its scantlings objects, and a search that chains neighbouring stiffener spans
 * into group suggestions. The search reads and clears per-span flags held in each span's
 * stiffenerSpanGroupSuggestionData. PanelModelProperties keeps a panel's geometry load time so two
 * snapshots can be compared. The extension class rebuilds panel topologies one dependency level at
 * a time, running the panels within a level in parallel, and also merges bounding boxes and opens
 * undo scopes for a set of panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public partial class Panel : CompositeConcept, IPanel, ISurfaceConceptProvider
    {
        /// <summary>
        /// Each valid scantlings object with a path appends its own references into one shared
        /// list; passing null skips nothing.
        /// </summary>
        public IEnumerable<ISortableObject> GetGeneralUVPathSources(IScantlingsObjectWithPathDefinition objectToIgnore)
        {
            var referenceList = new List<ISortableObject>();

            foreach (var scantlingsObj in GetAllValidScantlingsObjectsWithPath())
            {
                // The skip uses reference identity, so a distinct but equal object is still
                // included.
                if (objectToIgnore != null && ReferenceEquals(scantlingsObj, objectToIgnore))
                {
                    continue;
                }

                scantlingsObj.AddPanelReferences(referenceList);
            }
            return referenceList;
        }

        public bool IncludeIntersectionInProjection(Projection2D projection, out PlaneObject intersectionPlane)
        {
            return StructuralPart.IncludePanelIntersectionInProjection(this, projection, out intersectionPlane);
        }

        public bool IncludeInProjection(Projection2D projection)
        {
            var bb = BoundingBox;
            // A transverse bulkhead panel whose X extent is below
            // MaxSegmentLengthForCurvedProjection is accepted for any projection.
            if (StructuralPart is ITransverseBulkheadPart &&
                IsTransverse(bb))
            {
                return true;
            }

            var transferFuntction = new TransferFunctionProjection2D(projection);
            // Only the first surface of the plate geometry is tested; a panel with no surfaces
            // returns false.
            var first = PlateTopology.GeometryPart.Surfaces.FirstOrDefault();
            return first != null && transferFuntction.CanSurfaceUseTransformation(first);
        }

        public bool TryGetDefaultProjection(out Projection2D projection2D)
        {
            projection2D = null;
            // With no reference surfaces this returns false and leaves projection2D null;
            // otherwise only the first reference surface decides.
            if (RefSurfaces.Count <= 0)
            {
                return false;
            }
            return RefSurfaces[0].Surface.TryGetProjection(out projection2D);
        }

        public bool IsInProjection(Projection2D projection)
        {
            var bb = BoundingBox;
            if (StructuralPart is ITransverseBulkheadPart &&
                IsTransverse(bb))
            {
                return true;
            }

            // Stricter than IncludeInProjection: the first surface must be planar and lie in the
            // projection's own plane, not merely allow the transformation.
            var first = PlateTopology.GeometryPart.Surfaces.FirstOrDefault();
            return first != null && first.IsPlane(out var plane) && projection.GetPlaneObject().IsSamePlaneAs(plane);
        }

        private static bool IsTransverse(BoundingBox boundingBox)
        {
            // Only the X extent is measured, e.g. min X 10.000 and max X 10.002 give 0.002, which
            // counts as transverse when the threshold is larger.
            return Math.Abs(boundingBox.MinPoint.X - boundingBox.MaxPoint.X) < MaxSegmentLengthForCurvedProjection;
        }

        /// <summary>
        /// Interface method check if we can include panel in 2D view.
        /// </summary>
        public bool ShouldIncludeIn2DView()
        {
            if (IsPlateStiffener) return false;
            // Plate stiffeners are always excluded. Otherwise any reference surface concept
            // excludes the panel, and a panel with no surface concepts is included because All is
            // true on an empty sequence.
            return GetSurfaceConceptsOnPanel().All(sc => !sc.IsReferenceSurface);
        }

        /// <summary>
        /// Ask the structural part if we should create a stiffener topology.
        /// </summary>
        public bool DoCreateStiffenerTopology()
        {
            // A panel without a structural part returns false.
            return StructuralPart?.DoCreateStiffenerTopology(this) ?? false;
        }

        /// <summary>
        /// Find all stiffener groups that can be made based on search algorithm.
        /// </summary>
        /// <returns>Stiffener groups that can be made from stiffeners on panel</returns>
        public List<StiffenerGroupSuggestions> MakeStiffenerGroupSuggestions()
        {
            var groupSuggestions = new List<StiffenerGroupSuggestions>();
            foreach (var stiffenerGroup in StiffenerGroups)
            {
                foreach (var stiffener in stiffenerGroup.Stiffeners)
                {
                    foreach (var sp in stiffener.Spans)
                    {
                        // A chain starts only at a span flagged as first whose group condition is
                        // satisfied; spans absorbed into an earlier chain have had that flag
                        // cleared.
                        if (sp.stiffenerSpanGroupSuggestionData.FirstStiffenerSpan && 
                            sp.stiffenerSpanGroupSuggestionData.StiffenerGroupSatisfied)
                        {
                            var stiffenerGroupSuggestion = new StiffenerGroupSuggestions();
                            stiffenerGroupSuggestion.StiffenerSpans = new List<StiffenerSpan>();
                            stiffenerGroupSuggestion.StiffenerSpans.Add(sp);
                            var previous = sp;
                            // The walk goes in the positive direction when that neighbour exists,
                            // and otherwise in the negative direction.
                            var nextSpan =
                                sp.stiffenerSpanGroupSuggestionData.posStiffenerSpan ??
                                sp.stiffenerSpanGroupSuggestionData.negStiffenerSpan;

                            bool okToGroup = true;
                            var nOfIteractions = 0;
                            // The iteration cap stops the walk if the neighbour links form a
                            // cycle.
                            while (nextSpan != null && nOfIteractions < 1001 && okToGroup)
                            {
                                if (nextSpan.stiffenerSpanGroupSuggestionData.StiffenerGroupSatisfied)
                                {
                                    nOfIteractions++;
                                    // Clearing the flag stops this span from starting its own
                                    // chain later in the loops; the flag stays cleared after the
                                    // method returns.
                                    nextSpan.stiffenerSpanGroupSuggestionData.FirstStiffenerSpan = false;
                                    stiffenerGroupSuggestion.StiffenerSpans.Add(nextSpan);
                                    // The walk moves to whichever neighbour is not the span it
                                    // came from. If it did not arrive through the opposite link,
                                    // the links are one-sided and the group is flagged for
                                    // checking. Example: A.pos=B, B.neg=A, B.pos=C; at B the walk
                                    // takes C, and since previous A equals B.neg, no flag is set.
                                    if (nextSpan.stiffenerSpanGroupSuggestionData.posStiffenerSpan != null &&
                                        nextSpan.stiffenerSpanGroupSuggestionData.posStiffenerSpan != previous)
                                    {
                                        if (previous != nextSpan.stiffenerSpanGroupSuggestionData.negStiffenerSpan)
                                        {
                                            stiffenerGroupSuggestion.StiffenerGroupingToBeChecked = true;
                                        }
                                        previous = nextSpan;
                                        nextSpan = nextSpan.stiffenerSpanGroupSuggestionData.posStiffenerSpan;
                                    }
                                    else if (nextSpan.stiffenerSpanGroupSuggestionData.negStiffenerSpan != null &&
                                             nextSpan.stiffenerSpanGroupSuggestionData.negStiffenerSpan != previous)
                                    {
                                        if (previous != nextSpan.stiffenerSpanGroupSuggestionData.posStiffenerSpan)
                                        {
                                            stiffenerGroupSuggestion.StiffenerGroupingToBeChecked = true;
                                        }
                                        previous = nextSpan;
                                        nextSpan = nextSpan.stiffenerSpanGroupSuggestionData.negStiffenerSpan;
                                    }
                                    else
                                    {
                                        // There is no unvisited neighbour, so the chain ends here;
                                        // a span with no links at all was reached by a one-way
                                        // link and is flagged.
                                        if (nextSpan.stiffenerSpanGroupSuggestionData.negStiffenerSpan == null &&
                                            nextSpan.stiffenerSpanGroupSuggestionData.posStiffenerSpan == null)
                                        {
                                            stiffenerGroupSuggestion.StiffenerGroupingToBeChecked = true;
                                        }
                                        nextSpan = null;
                                    }

                                    // Each consecutive pair must pass the spacing and rule-value
                                    // test; one failure discards the whole suggestion at the Count
                                    // check below.
                                    if (nextSpan != null && !OkToGroupStiffeners(previous, nextSpan))
                                    {
                                        okToGroup = false;
                                    }
                                }
                                else
                                {
                                    // Reaching a span whose group condition is not satisfied also
                                    // discards the whole chain, not just its tail.
                                    okToGroup = false;
                                }
                            }

                            // When 1000 or more follow-on spans have been absorbed, the walk is
                            // treated as runaway and throws. The message includes the pending
                            // span's start and end Y/Z, rounded to 4 decimals, when one remains.
                            if (nOfIteractions > 999)
                            {
                                if (nextSpan != null)
                                {
                                    throw new Exception("Stiffener grouping failed. Too many stiffeners found. Panel: "
                                        + this.Name + ", stiffener " + stiffener.Name + ", span: "
                                        + "(y, z)_startpoint = (" + Math.Round(nextSpan.StartPoint.Y, 4, MidpointRounding.AwayFromZero) + ", " + Math.Round(nextSpan.StartPoint.Z, 4, MidpointRounding.AwayFromZero) + "), "
                                        + "(y, z)_endpoint = (" + Math.Round(nextSpan.EndPoint.Y, 4, MidpointRounding.AwayFromZero) + ", " + Math.Round(nextSpan.EndPoint.Z, 4, MidpointRounding.AwayFromZero) + ")"
                                        );
                                }
                                else
                                {
                                    throw new Exception("Stiffener grouping failed. Too many stiffeners found. Panel: "
                                        + this.Name + ", stiffener " + stiffener.Name);
                                }
                            }

                            // Only chains with at least two spans that passed every check become
                            // suggestions.
                            if (okToGroup && stiffenerGroupSuggestion.StiffenerSpans.Count > 1)
                            {
                                groupSuggestions.Add(stiffenerGroupSuggestion);
                            }
                        }
                    }
                }
            }

            return groupSuggestions;
        }

        private bool OkToGroupStiffeners(StiffenerSpan prevSpan, StiffenerSpan currentSpan)
        {
            // Spacing must agree within 0.001 and the span rule value within 1.0. For example,
            // spacings 0.8000 and 0.8005 with rule values 12.3 and 12.9 pass, while rule values
            // 12.3 and 13.4 fail.
            if  (   Math.Abs(prevSpan.Spacing - currentSpan.Spacing) < 0.001 &&
                    Math.Abs(prevSpan.GetSpanRuleValue() - currentSpan.GetSpanRuleValue()) < 1.0
                )
            {
                return true;
            }

            return false;
        }

        public Point3D GetBoundingBoxCentre()
        {
            return BoundingBox.GetCentre();
        }
    }

    /// <summary>
    /// Snapshot of a panel's GeometryLastLoaded, used to tell whether its geometry was reloaded
    /// between two snapshots.
    /// </summary>
    public class PanelModelProperties
    {
        private readonly DateTime geometryLastLoaded;

        public PanelModelProperties(Panel panel)
        {
            if (panel == null)
            {
                // A null panel leaves the default DateTime, so two snapshots of null panels
                // compare equal.
                return;
            }

            geometryLastLoaded = panel.GeometryLastLoaded;
        }

        /// <summary>
        /// Compares only the stored load time. This is an overload, not an override of
        /// object.Equals, so default equality in collections does not use it.
        /// </summary>
        public bool Equals(PanelModelProperties otherPanel)
        {
            if (otherPanel == null)
            {
                return false;
            }

            return otherPanel.geometryLastLoaded == geometryLastLoaded;
        }
    }

    public static class PanelEnumerableExtensions
    {
        /// <summary>
        /// Returns early on null or empty input. Levels are processed one after another, and
        /// Parallel.ForEach blocks until every panel in a level is built before the next level
        /// starts.
        /// </summary>
        public static void UpdateTopologies(this IEnumerable<Panel> panels, BuildTopologyOptions options)
        {
            if (panels == null) return;

            var arrayPanels = panels.ToArray();
            if (arrayPanels.Length == 0) return;

            var panelLevelDictionary = arrayPanels.ToLeveledListSortedByDependency();

            // Each panel's result list is created before the parallel loop, so worker threads only
            // read the dictionary and write to their own list.
            var badResults = arrayPanels.ToDictionary(panel => panel, panel => new List<ResultItem>());

            foreach (var panels2 in panelLevelDictionary)
            {
                System.Threading.Tasks.Parallel.ForEach(panels2, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), panel => {
                    panel.BuildTopology(badResults[panel], options);
                });
            }

            if (options.DeleteFailingObjects)
                StructuralPartModel.DeleteFailedObjects(badResults.SelectMany(k => k.Value).ToList());
        }

        public static void UpdateTopologies(this IEnumerable<Panel> panels, bool deleteFailedObjects = false, bool updateNumbering = false, bool adjustLastPlateStrake = true, bool updatePlates = true, bool updateStiffeners = true)
        {
            var options = new BuildTopologyOptions
            {
                UpdateNumbering = updateNumbering,
                AdjustLastPlateStrake = adjustLastPlateStrake,
                DeleteFailingObjects = deleteFailedObjects
            };

            // Only one flag set selects PlatesOnly or StiffenersOnly; both true or both false
            // leave ScantlingsChange at its default.
            if (updatePlates && !updateStiffeners)
                options.ScantlingsChange = ScantlingsChange.PlatesOnly;
            else if (!updatePlates && updateStiffeners)
                options.ScantlingsChange = ScantlingsChange.StiffenersOnly;

            UpdateTopologies(panels, options);
        }

        public static BoundingBox GetBoundingBox(this IEnumerable<Panel> panels)
        {
            BoundingBox boundingBox = new BoundingBox();
            // The box is reset before merging; an empty sequence returns the reset box, and a null
            // panel passes a null box to Update.
            boundingBox.Reset();
            foreach (var panel in panels)
            {
                boundingBox.Update(panel?.BoundingBox);
            }
            return boundingBox;
        }

        public static UndoRedo.ScantlingsUndoTransactionScope BeginScantlingsUndoScope(this IEnumerable<Panel> panels, string command = null, string description = null, ScantlingsChange change = ScantlingsChange.Undefined, UndoRedo.PanelUpdateTypeInUndoTransaction panelUpdateTypeInUndoTransaction = UndoRedo.PanelUpdateTypeInUndoTransaction.BuildTopology)
        {
            // Opens a scantlings undo transaction over these panels, forwarding the command,
            // change kind and panel update type.
            return new UndoRedo.ScantlingsUndoTransactionScope(panels, command, change, panelUpdateTypeInUndoTransaction);
        }
    }
}
