/*
 * Tracks which geometry part and which object a 2D drawing view is focused on, and turns that
 * focus into the list of 2D intersections to draw, each with matching bitmaps attached.
 * SetSelection sorts an incoming selection by type and updates the current part, the previous part
 * and the selected object. ShouldResetView and ShouldRedraw compare the current and previous parts
 * by reference to decide whether the view has to change. PrepareProjections picks the
 * intersections for the selected object's type, falling back to all intersections of the current
 * part, and UpdateSelection marks the matching figures of an already built drawing as selected.
 * SetWorkspace supplies the workspace used by the fallbacks, the bitmap lookup and the ownership
 * check.
 */
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Obrezo.HullGeometry.Figures;
using DynamicGeometry;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using System.Globalization;

namespace GALDALOR.Obrezo.Scantlings.Plugin.Helpers
{
    public class GeometryDraw2DHelper
    {
        /// <summary>
        /// Used as the fallback source of the current part, as the place where the bitmap item and
        /// frame table are looked up, and as the owner that PrepareProjectionsForGeometryPart
        /// checks the current part against.
        /// </summary>
        private PluginWorkspace _workspace;
        public GeometryPartConceptModel CurrentGeometryPart { get; private set; }
        /// <summary>
        /// Holds the part from before the latest SetSelection branch ran; it is only ever compared
        /// by reference with CurrentGeometryPart.
        /// </summary>
        private GeometryPartConceptModel PreviousGeometryPart { get; set; }
        /// <summary>
        /// Can hold a node, a list of nodes, a segment, a list of segments, a panel, a surface
        /// concept, a multi panel, a part or null; its runtime type decides the branch taken in
        /// both PrepareProjections and UpdateSelection.
        /// </summary>
        public object CurrentSelectedGeometryObject { get; private set; }

        /// <summary>
        /// When true, ShouldRedraw returns true whatever the parts are; nothing in this class sets
        /// it back to false.
        /// </summary>
        public bool ForceRedraw { get; set; }

        public void SetWorkspace(PluginWorkspace workspace)
        {
            _workspace = workspace;
        }

        /// <summary>
        /// Keeps the current part while newPart is the same part or a parent of it, so selecting
        /// inside a parent does not move the view off a child part. Example: with child C current,
        /// passing its parent P leaves C in place, while passing an unrelated part Q switches to Q.
        /// A null newPart changes nothing unless no part is set yet.
        /// </summary>
        private void SetCurrentGeometryPart(GeometryPartConceptModel newPart)
        {
            if (CurrentGeometryPart == null || (newPart != null && !newPart.IsEqualToOrParentItemOf(CurrentGeometryPart)))
            {
                CurrentGeometryPart = newPart;
            }
        }

        public void SetSelection(object selected)
        {
            // First pass: if any relational object in the selection is not a part and has no
            // PluginWorkspace ancestor, the workspace's current item becomes the part and the
            // method stops. This path leaves PreviousGeometryPart untouched.
            var rels = SelectionHelper.GetObjectsOfTypeInSelection<IRelationalObject>(selected);
            if (rels is not null)
            {
                foreach (var rel in rels)
                {
                    if (rel is not GeometryPartConceptModel && rel?.GetAncestor<PluginWorkspace>(false) is null) 
                    {
                        CurrentGeometryPart = _workspace?.CurrentItem as GeometryPartConceptModel;
                        CurrentSelectedGeometryObject = CurrentGeometryPart;
                        return;
                    }
                }
            }

            // A graphic node is unwrapped to its model node; a null node returns early and leaves
            // all state as it was.
            if (selected is GrUVNode grUVNode)
            {
                UVNode node = grUVNode.Node;
                if (node == null)
                    return;
                // Each branch saves the old part before changing it, so ShouldResetView and
                // ShouldRedraw can see the switch.
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(node.ParentPanel?.ParentPart);
                CurrentSelectedGeometryObject = node;
                return;
            }

            if (selected is UVNode uvNode)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(uvNode.ParentPanel?.ParentPart);
                CurrentSelectedGeometryObject = uvNode;
                return;
            }

            // For lists only the first element decides the part; an empty list fails the pattern
            // and ends up in the final fallback.
            if (selected is List<UVNode> { Count: > 0 } uvNodes)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(uvNodes[0].ParentPanel?.ParentPart);
                CurrentSelectedGeometryObject = uvNodes;
                return;
            }

            if (selected is UVSegment segment)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(segment.ParentPanel?.ParentPart);
                CurrentSelectedGeometryObject = segment;
                return;
            }

            if (selected is List<UVSegment> { Count: > 0 } segments)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(segments[0].ParentPanel?.ParentPart);
                CurrentSelectedGeometryObject = segments;
                return;
            }

            if (selected is GeneralPanel panel)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                // A panel without a parent part keeps the current part, and since previous was
                // just set to the same value, ShouldResetView returns false.
                if (panel.ParentPart == null)
                {
                    CurrentGeometryPart = PreviousGeometryPart;
                }
                else
                {
                    SetCurrentGeometryPart(panel.ParentPart);
                }
                CurrentSelectedGeometryObject = panel;
                return;
            }

            // Surface concepts are found inside a wrapped selection, not only by a direct type
            // test.
            if (SelectionHelper.TryGetObjectOfTypeInSelection(selected, out SurfaceConceptBase surfaceConcept))
            {
                PreviousGeometryPart = CurrentGeometryPart;
                if (surfaceConcept.ParentPart == null)
                {
                    CurrentGeometryPart = PreviousGeometryPart;
                }
                else
                {
                    SetCurrentGeometryPart(surfaceConcept.ParentPart);
                }
                CurrentSelectedGeometryObject = surfaceConcept;
                return;
            }

            if (SelectionHelper.TryGetObjectOfTypeInSelection(selected, out MultiGeneralPanel3D multiPanel3D))
            {
                PreviousGeometryPart = CurrentGeometryPart;
                // A multi panel's part is found by an ancestor lookup rather than a parent
                // property.
                SetCurrentGeometryPart(multiPanel3D.GetAncestor<GeometryPartConceptModel>(false));
                CurrentSelectedGeometryObject = multiPanel3D;
                return;
            }

            if (selected is GeometryPartConceptModel geometryPart)
            {
                PreviousGeometryPart = CurrentGeometryPart;
                SetCurrentGeometryPart(geometryPart);
                CurrentSelectedGeometryObject = geometryPart;
                return;
            }

            // Anything not matched above, null included, replaces the part with the workspace's
            // current item directly, bypassing the parent rule of SetCurrentGeometryPart.
            PreviousGeometryPart = CurrentGeometryPart;
            CurrentGeometryPart = _workspace?.CurrentItem as GeometryPartConceptModel;
            CurrentSelectedGeometryObject = CurrentGeometryPart;
        }

        /// <summary>
        /// Clears only the selected object; the part stays, so PrepareProjections then falls
        /// through to the whole part's intersections.
        /// </summary>
        public void ResetCurrentSelectedCsObject()
        {
            CurrentSelectedGeometryObject = null;
        }

        /// <summary>
        /// Clears all three values; afterwards ShouldResetView is false because both parts are
        /// null.
        /// </summary>
        public void Reset()
        {
            CurrentGeometryPart = null;
            PreviousGeometryPart = null;
            CurrentSelectedGeometryObject = null;
        }

        /// <summary>
        /// True whenever the last SetSelection changed the part by reference, including a change to
        /// or from null.
        /// </summary>
        public bool ShouldResetView()
        {
            if (!ReferenceEquals(CurrentGeometryPart, PreviousGeometryPart))
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Apart from ForceRedraw, a part change counts only when the new part is not the
        /// workspace's Current3DModel.
        /// </summary>
        public bool ShouldRedraw()
        {
            if (ForceRedraw)
            {
                return true;
            }

            if (!ReferenceEquals(CurrentGeometryPart, PreviousGeometryPart) &&
                !ReferenceEquals(CurrentGeometryPart, _workspace.Current3DModel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Test order matters: the first check sends relational objects with no part ancestor to
        /// the whole-part path, and GeneralPanel is tested before GeneralPanel3DBase. Nodes,
        /// segments, surfaces and parts reach the final whole-part call.
        /// </summary>
        public List<GeometryConceptIntersection2D> PrepareProjections()
        {
            if (CurrentSelectedGeometryObject is IRelationalObject rel && rel.GetAncestor<GeometryPartConceptModel>(false) is null)
            {
                return PrepareProjectionsForGeometryPart();
            }
            if (CurrentSelectedGeometryObject is GeneralPanel)
            {
                return PrepareProjectionsForGeneralPanel();
            }
            if (CurrentSelectedGeometryObject is GeneralPanel3DBase)
            {
                return PrepareProjectionsForGeneralPanel3DBase();
            }
            if (CurrentSelectedGeometryObject is MultiGeneralPanel3D)
            {
                return PrepareProjectionsForMultiGeneralPanel3D();
            }

            return PrepareProjectionsForGeometryPart();
        }

        /// <summary>
        /// Only one branch runs, chosen by the first cast that succeeds. The node branch is the
        /// only one that also clears Selected on figures that do not match; the others only set it
        /// to true.
        /// </summary>
        public void UpdateSelection(Drawing currentDrawing)
        {
            var uvNode = CurrentSelectedGeometryObject as UVNode;
            var uvSegment = CurrentSelectedGeometryObject as UVSegment;
            var panel3D = CurrentSelectedGeometryObject as GeneralPanel3DBase;
            var surface = CurrentSelectedGeometryObject as SurfaceConceptBase;
            var multiPanel3D = CurrentSelectedGeometryObject as MultiGeneralPanel3D;
            if (uvNode != null)
            {
                foreach (var figure in currentDrawing.Figures.OfType<GrUVNode>())
                {
                    var node = figure.Node;
                    if (node == null) continue;
                    if (ReferenceEquals(node, uvNode))
                    {
                        figure.Selected = true;
                    }
                    else if (node.GetSlaves().FirstOrDefault(s => ReferenceEquals(s, uvNode)) != null)
                    {
                        figure.Selected = true;
                    }
                    else
                    {
                        figure.Selected = false;
                    }
                }
            }
            else if (uvSegment != null)
            {
                foreach (var figure in currentDrawing.Figures.OfType<IGrUVSegment>())
                {
                    var segment = figure.Segment;
                    if (segment == null) continue;
                    if (ReferenceEquals(segment, uvSegment))
                    {
                        figure.Selected = true;
                    }
                }
            }
            else if (panel3D != null)
            {
                foreach (var dg in currentDrawing.Figures)
                {
                    var curve = dg as IGrGraphicsTrackableCurve;
                    var segment = dg as IGrGraphicsTrackableCurveSegment;
                    var uvSegment2 = dg as IGrUVSegment;
                    // A curve figure belongs to the panel when its reference curve is selectable
                    // and the curve's TagForGraphicModel resolves to that same GeneralPanel3DBase.
                    if (curve?.ReferenceCurve != null && curve.ReferenceCurve.IsSelectable)
                    {
                        var g3D = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel3DBase>(curve.ReferenceCurve
                            .TagForGraphicModel);
                        if (g3D != null && ReferenceEquals(g3D, panel3D))
                        {
                            curve.Selected = true;
                        }
                    }

                    // A matching segment figure also marks its parent curve figure. Because of the
                    // else, the UV segment test runs only when this segment test fails.
                    if (segment?.ReferenceCurveFigure?.ReferenceCurve != null &&
                        segment.ReferenceCurveFigure.ReferenceCurve.IsSelectable)
                    {
                        var g3D = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel3DBase>(segment
                            .ReferenceCurveFigure.ReferenceCurve.TagForGraphicModel);
                        if (g3D != null && ReferenceEquals(g3D, panel3D))
                        {
                            segment.Selected = true;
                            segment.ReferenceCurveFigure.Selected = true;
                        }
                    }
                    else if (uvSegment2 != null)
                    {
                        // UV segment figures match through the 3D panel their segment belongs to.
                        if (ReferenceEquals(uvSegment2.Segment?.ParentPanel3D, panel3D))
                        {
                            uvSegment2.Selected = true;
                        }
                    }
                }
            }
            else if (surface != null)
            {
                SetSurfaceGraphicsSelected(surface, currentDrawing);
            }
            else if (multiPanel3D != null)
            {
                foreach (var dg in currentDrawing.Figures)
                {
                    var curve = dg as IGrGraphicsTrackableCurve;
                    var segment = dg as IGrGraphicsTrackableCurveSegment;
                    var uvSegment2 = dg as IGrUVSegment;
                    if (curve?.ReferenceCurve != null && curve.ReferenceCurve.IsSelectable)
                    {
                        var g3D = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel3DBase>(curve.ReferenceCurve
                            .TagForGraphicModel);
                        // Here a curve matches when its tagged panel is any of the multi panel's
                        // sub-panels, compared with ==.
                        if (g3D != null && multiPanel3D.Panels.Any(subPanel => subPanel == g3D))
                        {
                            curve.Selected = true;
                        }
                    }

                    if (segment?.ReferenceCurveFigure?.ReferenceCurve != null &&
                        segment.ReferenceCurveFigure.ReferenceCurve.IsSelectable)
                    {
                        var g3D = SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel3DBase>(segment
                            .ReferenceCurveFigure.ReferenceCurve.TagForGraphicModel);
                        if (g3D != null && multiPanel3D.Panels.Any(subPanel => subPanel == g3D))
                        {
                            segment.Selected = true;
                            segment.ReferenceCurveFigure.Selected = true;
                        }
                    }
                    else if (uvSegment2 != null)
                    {
                        // A UV segment figure matches when its segment's MultiGeneralPanel3D
                        // ancestor, stored in parentored, is the selected multi panel.
                        var parentored = uvSegment2.Segment?.GetAncestor<MultiGeneralPanel3D>(false);
                        if (parentored == multiPanel3D)
                        {
                            uvSegment2.Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks two kinds of figures: surface figures whose parent surface is the concept itself,
        /// and UV segment figures whose panel's node surface references it as a global surface.
        /// </summary>
        private static void SetSurfaceGraphicsSelected(SurfaceConceptBase surfaceConcept, Drawing currentDrawing)
        {
            foreach (var figure in currentDrawing.Figures.OfType<GrTrvSurface>())
            {
                if (ReferenceEquals(figure.TrvSurface.ParentSurface, surfaceConcept))
                {
                    figure.Selected = true;
                }
            }

            foreach (var grUVSegment in currentDrawing.Figures.OfType<IGrUVSegment>())
            {
                if (grUVSegment.ParentPanel.NodeSurface?.IsReferencingGlobalSurface(surfaceConcept) == true)
                {
                    grUVSegment.Selected = true;
                }
            }
        }

        /// <summary>
        /// Only an intersection on the P3D plane is returned on its own; any other plane falls back
        /// to the whole part, and a missing intersection gives null.
        /// </summary>
        private List<GeometryConceptIntersection2D> PrepareProjectionsForGeneralPanel()
        {

          if (CurrentSelectedGeometryObject is GeneralPanel generalPanel)
            {
                var gc = generalPanel.GeometryIntersection2D;

                if (gc != null)
                {
                 
                    if (gc.LocationPlane != EnumProjection.P3D)
                    {
                        return PrepareProjectionsForGeometryPart();
                    }

                    // Bitmaps are matched against the panel's location plane value in millimetres.
                    gc.Attachments = GetBitmaps(generalPanel.LocationPlaneValue.ValueInMillimeter);
                    return new List<GeometryConceptIntersection2D> { gc };
                }
            }

            return null;
        }

        /// <summary>
        /// Gathers the intersection of each 2D panel that has at least one general panel, attaching
        /// bitmaps for the first panel's location. Returns null when there is no 3D panel or it has
        /// no 2D panels.
        /// </summary>
        private List<GeometryConceptIntersection2D> PrepareProjectionsForGeneralPanel3DBase()
        {
            if (!(CurrentSelectedGeometryObject is GeneralPanel3DBase generalPanel3DBase))
            {
                return null;
            }
            var gcIntersections2D = new List<GeometryConceptIntersection2D>();

            if (generalPanel3DBase.GeneralPanels.Count == 0)
            {
                return null;
            }

            foreach (var generalPanel in generalPanel3DBase.GeneralPanels)
            {
                var gc = generalPanel.GeometryIntersection2D;

                if (gc != null)
                {
                    var gp = gc.GetGeneralPanels();
                    if (gp.Count > 0)
                    {
                        gc.Attachments = GetBitmaps(gp[0].LocationPlaneValue.ValueInMillimeter);
                        gcIntersections2D.Add(gc);
                    }
                }
            }

            // All is true for an empty list, so when nothing was collected, or none lies on P3D,
            // the whole part's intersections are used instead.
            if (gcIntersections2D.All(p => p.LocationPlane != EnumProjection.P3D))
            {
                return PrepareProjectionsForGeometryPart();
            }

            return gcIntersections2D;
        }

        /// <summary>
        /// Only the first sub-panel's 2D panels are used; the other sub-panels add nothing to the
        /// result.
        /// </summary>
        private List<GeometryConceptIntersection2D> PrepareProjectionsForMultiGeneralPanel3D()
        {
            if (!(CurrentSelectedGeometryObject is MultiGeneralPanel3D multiPanel))
            {
                return null;
            }

            if (multiPanel.Panels.Count == 0 || multiPanel.Panels[0].GeneralPanels.Count == 0)
            {
                return null;
            }

            var gcIntersections2D = new List<GeometryConceptIntersection2D>();
            foreach (var generalPanel in multiPanel.Panels[0].GeneralPanels)
            {
                var gc = generalPanel.GeometryIntersection2D;

                if (gc != null)
                {
                    var gp = gc.GetGeneralPanels();
                    if (gp.Count > 0)
                    {
                        gc.Attachments = GetBitmaps(gp[0].LocationPlaneValue.ValueInMillimeter);
                        gcIntersections2D.Add(gc);
                    }
                }
            }

            if (gcIntersections2D.All(p => p.LocationPlane != EnumProjection.P3D))
            {
                return PrepareProjectionsForGeometryPart();
            }

            return gcIntersections2D;
        }
        
        /// <summary>
        /// Returns null when no part is set. If the part belongs to another workspace, Reset clears
        /// all selection state before returning null. Otherwise it keeps each intersection that has
        /// general panels or reference curves, attaching bitmaps for its ProjectionValue.
        /// </summary>
        private List<GeometryConceptIntersection2D> PrepareProjectionsForGeometryPart()
        {

            if (CurrentGeometryPart == null)
            {
                return null;
            }

            if (CurrentGeometryPart.GetWorkspace() != _workspace)
            {
                Reset();
                return null;
            }

            var gcIntersections2DPrepared = new List<GeometryConceptIntersection2D>();
            
            foreach (var gcIntersections2D in CurrentGeometryPart.GeometryIntersections2D)
            {
                var hasGeneralPanels = gcIntersections2D.GetGeneralPanels().Count > 0;
                // A null ReferenceCurves collection counts as having none.
                var hasReferenceCurves = gcIntersections2D.ReferenceCurves != null && gcIntersections2D.ReferenceCurves.Count > 0;
          
                if (hasGeneralPanels || hasReferenceCurves)
                {
                    gcIntersections2D.Attachments = GetBitmaps(gcIntersections2D.ProjectionValue);
                    gcIntersections2DPrepared.Add(gcIntersections2D);
                }
            }

            return gcIntersections2DPrepared;
        }

        
        /// <summary>
        /// Returns null when there is no workspace, no bitmap item or no frame table, and an empty
        /// list when the item's facade is not a BitmapModelFacade or nothing matches.
        /// </summary>
        private List<object> GetBitmaps(double position)
        {
            if (_workspace != null)
            {
                var plugin = _workspace.Items.OfType<BitmapWorkspaceItem>().FirstOrDefault();
                var ft = _workspace.Children.OfType<FrameTable>().FirstOrDefault();

                if (plugin == null) return null;
                if (ft == null) return null;

                var res = new List<object>();

                
                if (plugin.ModelFacade is BitmapModelFacade bitmapWorkspace)
                {
                    foreach (var bitmap in bitmapWorkspace.BitmapCollection)
                    {
                        // A map position containing '#' is first converted through the frame
                        // table, then compared as text with the position formatted in the
                        // invariant culture. Example: 2500 formats as "2500" and 1250.5 as
                        // "1250.5", so only map text of exactly that form matches.
                        if ((bitmap.Map.Position.Contains('#') ? ft.Convert_FrameToPos(bitmap.Map.Position) : bitmap.Map.Position).Equals(
                            position.ToString(CultureInfo.InvariantCulture)))
                        {
                            res.Add(bitmap);
                        }
                    }
                }

                return res; 
            }

            return null;
        }
    }
}
