/*
 * Serves as a base for context commands that change several selected geometry segments at once. It
 * is visible only when no selected segment has a StructuralPart ancestor. Each setter opens one
 * undo scope from the first segment and sets each segment's GUI expression properties while the
 * data flow service is suspended. A segment that throws is logged and skipped. The setter then
 * completes the scope and requests an asynchronous "Geometry" data flow update. The counting and
 * panel checks let derived commands decide check marks and availability.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModelConcept;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using DynamicGeometry;
    using GALDALOR.Commons.Plugin.Service;
    public abstract class MultipleGeometrySegmentsCommandBase : ContextCommandBase
    {
        public override bool IsVisible(ContextMenuContext context)
        {
            // All returns true on an empty list, but the preceding multiple-selection test
            // excludes that case.
            return context.AreMultipleGeometrySegmentsSelected && context.SelectedSegments.All(s => s.GetAncestor<StructuralPart>() == null);
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return context.AreMultipleGeometrySegmentsSelected;
        }

        protected static void SwitchWaterTightSegments(bool allWatertight, ContextMenuContext context)
        {
            // With no selected segments, nothing is changed and no update is requested. Here only
            // the figure refresh loop below still runs.
            if (context.SelectedSegments.Count > 0)
            {
                // One undo scope covers every segment, so a single undo reverts the whole batch.
                // If the scope is null, the changes still apply but are not recorded through it.
                using (var undoScope = context.SelectedSegments.First().BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false))
                    {
                        foreach (var selectedSegment in context.SelectedSegments)
                        {
                            try
                            {
                                selectedSegment.IsWaterTightGUIExpression = allWatertight;
                            }
                            catch (System.Exception ex)
                            {
                                // A failure on one segment does not stop the loop. The remaining
                                // segments are still changed and the scope is still completed.
                                LogService.Error($"Error on set watertight property of segment '{selectedSegment.ScriptableName}': {ex.Message}", true);
                            }
                        }
                    }
                    undoScope?.Complete();
                }

                // The update is requested only after the suspension scope and the undo scope have
                // closed.
                DataFlowService.Service.UpdateAsync("Geometry");
            }

            // Runs over all selected figures, even when no segments were selected. Figures that
            // are not IGrUVSegment are skipped by the cast.
            foreach (var segment in context.SelectedFigures)
            {
                (segment as IGrUVSegment)?.Update();
            }
        }

        protected static void SetStraight(bool allStraight, ContextMenuContext context)
        {
            if (context.SelectedSegments.Count > 0)
            {
                using (var undoScope = context.SelectedSegments.First().BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false))
                    {
                        foreach (var selectedSegment in context.SelectedSegments)
                        {
                            try
                            {
                                // Making a segment straight first resets its radius to "0 mm".
                                // Clearing the flag leaves the radius unchanged.
                                if (allStraight)
                                {
                                    selectedSegment.RadiusGUIExpression = "0 mm";
                                }
                                selectedSegment.IsStraightGUIExpression = allStraight;
                            }
                            catch (System.Exception ex)
                            {
                                LogService.Error($"Error on set shape type of segment '{selectedSegment.ScriptableName}' to straight: {ex.Message}", true);
                            }
                        }
                    }
                    undoScope?.Complete();
                }
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        protected void SetRadius(double radiusInMM, ContextMenuContext context)
        {
            if (context.SelectedSegments.Count > 0)
            {
                using (var undoScope = context.SelectedSegments.First().BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false))
                    {
                        foreach (var selectedSegment in context.SelectedSegments)
                        {
                            try
                            {
                                // A positive radius forces the segment out of straight mode. A
                                // zero or negative value only writes the radius text, for example
                                // 25 gives "25 mm".
                                if (radiusInMM > 0)
                                {
                                    selectedSegment.IsStraightGUIExpression = false;
                                }
                                selectedSegment.RadiusGUIExpression = radiusInMM + " mm";
                            }
                            catch (System.Exception ex)
                            {
                                LogService.Error($"Error on set radius of segment '{selectedSegment.ScriptableName}': {ex.Message}", true);
                            }
                        }
                    }
                    undoScope?.Complete();
                }
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        protected static void SetSpline(bool allSpline, ContextMenuContext context)
        {
            if (context.SelectedSegments.Count > 0)
            {
                using (var undoScope = context.SelectedSegments.First().BeginUndoScope())
                {
                    using (new SuspendDataFlowServiceScope(false))
                    {
                        foreach (var selectedSegment in context.SelectedSegments)
                        {
                            try
                            {
                                // The radius is always zeroed, and the straight flag is the
                                // inverse of allSpline. So a call with false makes the segments
                                // straight.
                                selectedSegment.RadiusGUIExpression = "0 mm";
                                selectedSegment.IsStraightGUIExpression = !allSpline;
                            }
                            catch (System.Exception ex)
                            {
                                LogService.Error($"Error on set shape type of segment '{selectedSegment.ScriptableName}' to spline: {ex.Message}", true);
                            }
                        }
                    }
                    undoScope?.Complete();
                }
                DataFlowService.Service.UpdateAsync("Geometry");
            }
        }

        protected static int CountWatertightSegments(ContextMenuContext context)
        {
            // Counts the selected segments whose watertight flag is set. For example, 3 segments
            // with 1 watertight give 1, and an empty selection gives 0.
            int number = 0;

            foreach (var segment in context.SelectedSegments)
            {
                if (segment.IsWaterTightGUIExpression)
                    number++;
            }

            return number;
        }

        protected static bool AreTwoSegmentsFromDifferentPanelsSelected(ContextMenuContext context)
        {
            // Requires exactly two figures that are both segments. Only the first two segments in
            // enumeration order are compared by parent panel.
            return context.SelectedFigures.Count == 2 && context.SelectedSegments.Count == 2 &&
                context.SelectedSegments.First().ParentPanel !=
                context.SelectedSegments.Skip(1).First().ParentPanel;
        }
    }
}
