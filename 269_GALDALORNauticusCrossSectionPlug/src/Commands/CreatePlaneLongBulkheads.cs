/*
 * Creates plane longitudinal bulkheads in a cross-section part and rebuilds them when their
 * parameters change. The static entry points build a private instance for the part, which records
 * that part's existing plane longitudinal bulkheads and the script command name, then pass entries
 * to the inherited Create. The overrides supply panel creation, the chain of UV nodes and segments
 * that outlines the bulkhead, and the allowed position range. InitializeGeneralPanel ties each
 * node to the outer-shell side and deck reference surfaces when they are found, or else to
 * intersections with panels already in the part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using PluginModelBase = GALDALOR.Commons.Plugin.Service.Model.PluginModelBase;


namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    using static CrossSectionCommandBase;
    public class CreatePlaneLongBulkheads : CreateListOfPlanePanelsCommandBase
    {
        private CreatePlaneLongBulkheads(CrossSectionPart csPart)
            : base(csPart)
        {
            existingPanelsOfSameType = part.PlaneLongitudinalBulkheads.OfType<GeneralParameterPanel3D>().ToList();
            ScriptCommandBase = "CreatePlaneLongitudinalBulkhead";
        }

        public static bool Create(CrossSectionPart part, List<LongitudinalPlaneBulkheadEntry> bulkheadEntries)
        {
            var csBulkheadPanelCreator = new CreatePlaneLongBulkheads(part);
            return csBulkheadPanelCreator.Create(bulkheadEntries);
        }

        /// <summary>
        /// Sets the inner function type on the caller's own entry object, so the change stays
        /// visible to the caller, then creates it as a batch of one.
        /// </summary>
        public static bool CreateInnerSide(CrossSectionPart part, LongitudinalPlaneBulkheadEntry entry)
        {
            entry.FunctionType = EnumSurfaceFunctionType.PlaneLongitudinalBulkheadInner;
            return Create(part, new List<LongitudinalPlaneBulkheadEntry>() { entry });
        }
        protected override GeneralParameterPanel3D CreatePanel<T>(T entry)
        {
            // Wraps the single entry in a list for the part's generic batch creation and keeps
            // only the first panel, or null if none was produced.
            return part.CreatePanel<T, PlaneLongitudinalBulkhead, PlaneLongitudinalBulkhead3D>(new List<T>() { entry }).FirstOrDefault();
        }

        protected override void InitializeGeneralPanel(GeneralParameterPanel3D panel3D,
            List<GeneralPanel3DBase> existingSurfaces, HashSet<GeneralPanel3DBase> changedSurfaces)
        {
            // Only a PlaneLongitudinalBulkhead parameter set is accepted; any other type present
            // in Parameters is skipped by OfType.
            var parameters = panel3D.Parameters.OfType<PlaneLongitudinalBulkhead>().FirstOrDefault();
            if (parameters == null)
            {
                throw new Exception("Failed to create bulkhead - parameters are null");
            }
            var yPosParameter = parameters.YPos;
            var generalPanel = panel3D.GeneralPanels[0];
            var functionType = parameters.FunctionType;
            var limitToInner = parameters.SplitAtInnerStructure.Value;
            List<UVNode> uvNodes;
            List<Tuple<Point3D, UVSegment>> intersectionPoints;
            // First Node - check for outer shell
            var refSurface1Port = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter);
            var refSurface1Sb = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter);
            var refSurfaceDeck1 = part.GetDeckLimitReferenceSurface(part.XStart.ValueInMeter);
            var refSurfaceDeck2 = part.GetDeckLimitReferenceSurface(part.XEnd.ValueInMeter);
            bool hasSides = (refSurface1Port != null && refSurface1Sb != null);
            bool hasDeck = (refSurfaceDeck1 != null && refSurfaceDeck2 != null);

            // With limitToInner the intersections come back as uvNodes, otherwise as
            // intersectionPoints; both are sorted by U along the line V = YPos.
            if (!GetIntersectingPanels(part, existingSurfaces, changedSurfaces, limitToInner, 
                    yPosParameter, EnumCoordinate.V, EnumSortCriterion.U, out uvNodes, out intersectionPoints))
            {
                // A failed intersection search is tolerated only when both side and deck
                // references exist, because the outline can then be anchored on those alone.
                if (!hasSides || !hasDeck)
                {
                    throw new Exception("Failed to create bulkhead - no outer shell found");
                }
            }
            // A single intersection is enough only if at least one of the side or deck references
            // exists to provide the other end.
            if (uvNodes?.Count == 1 ||
                intersectionPoints?.Count == 1)
            {
                if (!hasSides && !hasDeck)
                {
                    throw new Exception("Failed to create bulkhead - no outer shell found");
                }
            }
            
            // Only the list that the chosen mode reads must exist; the other one may be null.
            if (limitToInner && uvNodes == null)
            {
                throw new Exception("Failed to create bulkhead - not outer shell found");
            }

            if (!limitToInner && intersectionPoints == null)
            {
                throw new Exception("Failed to create bulkhead - not outer shell found");
            }
            int startindex = 0;
            var masterSurface = yPosParameter.Expression;
            using (var scope = new InitializationScope(false))
            {
                UVSegment segment;
                var node = generalPanel.NewNode(true, out segment);

                // Splitting at inner structure with no side reference slaves the first node to the
                // first intersection, so the loop starts at index 1 and does not reuse it.
                if (!hasSides && limitToInner)
                {
                    startindex = 1;
                    node.SetMasterNode(uvNodes.First());
                }
                else if (!hasSides)
                {
                    CrossSectionCommandBase.SetNodeProperties(generalPanel.UVNodes.Last(), masterSurface, "0 m",
                        intersectionPoints.First().Item2.ParentPanel3D.ScriptableName, false);
                }
                else
                {
                    CrossSectionCommandBase.SetNodeProperties(node, masterSurface, "0 m", refSurface1Port.ScriptableName, refSurface1Sb.ScriptableName, false);
                }

                // With limitToInner every remaining uvNode becomes a slaved node; for example,
                // three uvNodes and no sides give nodes at indices 0, 1 and 2 joined by two
                // straight segments.
                var count = limitToInner ? uvNodes.Count : intersectionPoints.Count;
                for (int i = startindex; i < count; i++)
                {
                    // Without limitToInner only the last intersection point adds a node; with four
                    // points, indices 0 to 2 are skipped and index 3 is used.
                    if (!limitToInner && i != count - 1)
                    {
                        continue;
                    }
                    node = generalPanel.NewNode(true, out segment);

                    if (!limitToInner)
                    {
                        if (!hasDeck)
                        {
                            // This node gets the deck height "D" on the intersected panel only
                            // when no deck reference exists; otherwise the deck node added after
                            // the loop sets the top.
                            CrossSectionCommandBase.SetNodeProperties(node, masterSurface, "D",
                                intersectionPoints[i].Item2.ParentPanel3D.ScriptableName, false);
                        }
                    }
                    else
                    {
                        node.SetMasterNode(uvNodes[i]);
                    }

                    CrossSectionCommandBase.SetStraightSegmentProperties(segment, functionType);
                }

                // The deck node is appended last, so it closes the outline at height "D" between
                // the deck references at both ends of the part.
                if (hasDeck)
                {
                    node = generalPanel.NewNode(true, out segment);
                    CrossSectionCommandBase.SetNodeProperties(node, masterSurface, "D", refSurfaceDeck1.ScriptableName, refSurfaceDeck2.ScriptableName, false);
                    CrossSectionCommandBase.SetStraightSegmentProperties(segment, functionType);
                }
            }
        }
        protected override double GetRangeMinValue()
        {
            return 0;
        }

        protected override double GetRangeMaxValue()
        {
            // Positions range from the centreline to half the hull breadth; for example, a breadth
            // of 32 m allows 0 to 16 m.
            return part.HullBreadth.ValueInMeter / 2.0;
        }

        public new static void RegenerateFromParameters(PlaneLongitudinalBulkhead3D panel)
        {
            // The end YPos is forced to use the start expression, so the regenerated bulkhead is a
            // single plane at one Y position.
            if (panel.BulkheadParameters[0].YPos != panel.BulkheadParameters[1].YPos)
            {
                panel.BulkheadParameters[1].YPos.Expression = panel.BulkheadParameters[0].YPos.Expression;
            }
            var currentPanels = panel.ParentPart as CrossSectionPart;
            // The panel being regenerated is left out of existing panels, so it is not counted as
            // a clash with itself.
            var csBulkheadCreator = new CreatePlaneLongBulkheads(currentPanels) { existingPanelsOfSameType = currentPanels.PlaneLongitudinalBulkheads.OfType<GeneralParameterPanel3D>().Where(p => p != panel).ToList() };

            var verticalCorrugationBulkheads = currentPanels.VerticallyCorrugatedLongitudinalBulkheads;
            var horizontalCorrugationBulkheads = currentPanels.HorizontallyCorrugatedLongitudinalBulkheads;

            var longPlaneCsBulkheadEntry = new LongitudinalPlaneBulkheadEntry()
            {
                Axis = EnumIntersectPlane.Horizontal,
                ID = panel.Name,
                PositionStartParameter = new DatagridLengthParameter { Expression = panel.BulkheadParameters[0].YPos.Expression },
                PositionEndParameter = new DatagridLengthParameter { Expression = panel.BulkheadParameters[1].YPos.Expression },
                SplitAtInnerStructure = new BoolParameter(panel.BulkheadParameters[0].SplitAtInnerStructure.Value),
                FunctionType = panel.BulkheadParameters[0].FunctionType
            };

            // Regeneration stops if a corrugated bulkhead's bounding box covers the Y range from
            // the start to the end position; the horizontally corrugated ones are checked the same
            // way below.
            foreach (var csCbh in verticalCorrugationBulkheads)
            {
                var bbox = csCbh.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
                if (bbox.MinPoint.Y <= panel.BulkheadParameters[0].YPos.ValueInMeter &&
                    bbox.MaxPoint.Y >= panel.BulkheadParameters[1].YPos.ValueInMeter)
                {
                    Console.WriteLine(longPlaneCsBulkheadEntry.ID + " not created - A panel already exists at the given position");
                    return;
                }
            }

            foreach (var csHbh in horizontalCorrugationBulkheads)
            {
                var bbox = csHbh.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
                if (bbox.MinPoint.Y <= panel.BulkheadParameters[0].YPos.ValueInMeter &&
                    bbox.MaxPoint.Y >= panel.BulkheadParameters[1].YPos.ValueInMeter)
                {
                    Console.WriteLine(longPlaneCsBulkheadEntry.ID + " not created - A panel already exists at the given position");
                    return;
                }
            }

            // Validation must accept the one entry; otherwise the panel is left as it was and
            // nothing is rebuilt.
            if (csBulkheadCreator.InputValidation(new List<LongitudinalPlaneBulkheadEntry>() { longPlaneCsBulkheadEntry }).Count != 1) return;

            csBulkheadCreator.RegenerateFromParametersCore(panel);
        }

    }
}
