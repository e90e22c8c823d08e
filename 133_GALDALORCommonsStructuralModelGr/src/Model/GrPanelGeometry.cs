/*
 * Displays a structural panel as mesh faces plus boundary curves, and controls how they respond to
 * view cases and view filters. Generate first assigns materials and visibility for each view case,
 * then Recreate rebuilds all children from the panel. Recreate meshes the faces not attached to a
 * plate and draws the boundary curves of each surface concept on the panel. It also records the
 * plate topology's face count so HasChanged can detect a topology edit. ApplyViewFilter and
 * UpdateBoundaryCurveVisibility share the boundaries-visible flag, which decides whether curves
 * and edges appear alongside the meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    public class GrPanelGeometry : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
        public Panel Panel { get; }
        private readonly ICollection<IViewCase> _viewCases;
        /// <summary>
        /// Face count recorded at the last Recreate. It is 0 when there is no plate topology or the
        /// first surface is an unbounded plane.
        /// </summary>
        private int _facesInPlateTopology;
        /// <summary>
        /// Written by UpdateBoundaryCurveVisibility and read by the Limits filter. It starts false,
        /// so that filter hides curves and edges until boundary display is switched on.
        /// </summary>
        private bool _areBoundariesVisible;

        public GrPanelGeometry(IDataFlowTarget target, IGraphicsFactory factory, Panel panel, int id, ICollection<IViewCase> viewCases)
            : base(target, nameof(GrPanelGeometry) + '_' + id.ToString(System.Globalization.CultureInfo.InvariantCulture), factory)
        {
            Panel = panel;
            _factory = factory; // access needed for Recreate()
            _viewCases = viewCases;
            AddReference(Panel.GraphicsContainer);
        }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Values must exist before Recreate, because the face meshes are built from
            // _viewCaseValues.
            CreateViewCaseValues(viewCases, _factory);
            Recreate(viewCases);
        }

        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            // The value slots are indexed in the enumeration order of viewCases, which the counter
            // i follows.
            ResizeViewCaseValues(viewCases.Count);
            var i = 0;
            foreach (var viewCase in viewCases)
            {
                // Only these four view cases in the Scantlings category show the panel, and every
                // other view case hides it. SurfaceNormals and AnalysisResults are made visible
                // without a value being set here.
                if (viewCase.Category == "Scantlings" &&
                    (viewCase.Name == "Scantlings" ||
                     viewCase.Name == "SurfaceNormals" ||
                     viewCase.Name == "AnalysisResults"||
                     viewCase.Name == "ImportDiagnostics"))
                {
                    if (viewCase.Name == "Scantlings")
                    {
                        var mat = new ColorMaterial(_factory) { Color = Colors.LightYellow };
                        SetViewCaseValue(i, mat, mat, DisplayOptions.BoundaryCurveLineColor);
                    }
                    else if (viewCase.Name == "ImportDiagnostics")
                    {
                        // Keeps light gray's colour channels but sets the first component to 75.
                        var mat = new ColorMaterial(_factory) { Color = new Color(75, Colors.LightGray.R, Colors.LightGray.G, Colors.LightGray.B) };
                        SetViewCaseValue(i, mat, mat, Colors.DarkGray);
                    }
                    SetViewCaseVisible(i, true);
                }
                else
                {
                    SetViewCaseVisible(i, false);
                }
                i++;
            }
        }

        private void CreateGraphicsOnFaceNotAttachedToPlate(GALDALOR.Commons.RefGeometry.RefFace refFace, ICollection<IViewCase> viewCases)
        {

            // Only the first face of the reference face is meshed. A null result is logged as a
            // warning and nothing is added.
            MeshGeometryModel model = GeometryHelper.CreateFaceMesh(this, refFace.Faces[0], new PanelTag(refFace.Faces[0], Panel), _viewCaseValues, viewCases, _factory);

            if (model == null)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error when creating face mesh for panel: " + Panel?.Name + ".");
                return;
            }

            model.IsSelectable = true;
            Add(model);
        }

        private void Recreate(ICollection<IViewCase> viewCases)
        {
            // Removes the previous children, so repeated rebuilds do not duplicate meshes or
            // curves.
            Clear();

            // A null surface makes this comparison false. An unbounded plane produces no graphics
            // at all.
            var hasInfiniteSurface = Panel.RefSurfaces.Count > 0 && Panel.RefSurfaces[0].Surface?.IsUnboundedPlane() == true;
            if (Panel.PlateTopology != null && !hasInfiniteSurface)
            {
                _facesInPlateTopology = Panel.PlateTopology.Faces.Count;
                foreach (var refFace in Panel.GetAllFacesNotAttachedToPlate())
                {
                    CreateGraphicsOnFaceNotAttachedToPlate(refFace, viewCases);
                }

                foreach (var surfaceConcept in Panel.GetSurfaceConceptsOnPanel())
                {
                    GeometryHelper.CreateSurfaceBoundaryCurvesGraphics(this, _factory, viewCases, Colors.Undefined, surfaceConcept);
                }
            }
            else
            {
                _facesInPlateTopology = 0;
            }

            // The panel is set as the tag even when no graphics were created.
            Tag = Panel;
        }

        public void Recreate()
        {
            // Uses the view cases given to the constructor, not those from the latest Generate
            // call.
            Recreate(_viewCases);
        }

        protected override void CheckValidParentReferenceAndUpdateChildrenVisible(List<IColorCodeToApply> parentReferences, bool visible, bool rootCause)
        {
            if (Panel == null) return;
            
            // The visibility is applied to this primitive and all of its children; the parent
            // references are not consulted here.
            this.SetVisibilityIncludingChildren(visible);
        }

        public bool HasChanged()
        {
            // True when the face count differs from the recorded one. For example, a count of 0
            // recorded for an unbounded panel reports a change as soon as its topology has any
            // faces.
            return _facesInPlateTopology != Panel.PlateTopology.Faces.Count;
        }

        /// <summary>
        /// Applies a <see cref="ViewFilterEntry"/> on this primitive.
        /// </summary>
        /// <param name="viewFilterEntry">The view filter entry to be applied on this primitive.</param>
        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            // For Limits, meshes follow the entry's Visible and Selectable settings directly.
            // Curves and edges are shown only when boundaries are enabled and the entry is
            // visible. The base filter is skipped.
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Limits)
            {
                var visible = _areBoundariesVisible && viewFilterEntry.Visible;

                foreach (var child in Children)
                {
                    ApplyFilterOnChild(child, visible);
                }

                return true;
            }
            
            return base.ApplyViewFilter(viewFilterEntry);

            void ApplyFilterOnChild(OBBEBEX.One.Graphics.Model child, bool visible)
            {
                //Only apply this filter to 'panel mesh, not the lines'
                if (child is MeshGeometryModel meshGeometryModel)
                {
                    meshGeometryModel.IsSelectable = viewFilterEntry.Selectable;
                    meshGeometryModel.IsVisible = viewFilterEntry.Visible;
                }

                // Visibility is set only when it actually changes.
                if (child is GCurve gCurve && gCurve.IsVisible != visible)
                    gCurve.SetVisibility(visible);
                if (child is GEdge gEdge && gEdge.IsVisible != visible)
                    gEdge.SetVisibility(visible);
            }
        }

        /// <summary>
        /// Updates the panel boundary curve visibility.
        /// </summary>
        /// <param name="isVisible">Boolean value indicating if display option is visible or not.</param>
        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            _areBoundariesVisible = isVisible;

            //check if triangulations on this primitive is actually visble, ie. not filtered off
            var isTriangulationVisible = _areBoundariesVisible && Children.Any(c => c is MeshGeometryModel {IsVisible: true});

            foreach (var child in Children)
            {
                UpdateBoundaryVisibility(child);
            }

            return true;
            void UpdateBoundaryVisibility(OBBEBEX.One.Graphics.Model child)
            {
                if (child is GCurve gCurve)
                {
                    // This return only ends the check for the current child.
                    if (gCurve.IsVisible == isTriangulationVisible) return;

                    gCurve.SetVisibility(isTriangulationVisible);
                }

                if (child is GEdge gEdge)
                {
                    if (gEdge.IsVisible == isTriangulationVisible) return;

                    gEdge.SetVisibility(isTriangulationVisible);
                }
            }
        }

        /// <inheritdoc />
        public Guid GetReference() => Guid.Empty;
        
        /// <summary>
        /// The tooltip text comes from the same helper that panel plates use.
        /// </summary>
        public override string GetTooltipText() => GrPanelPlate.GetPanelTooltipText(Panel);
        
        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }

        public override void EnableAdditionalPickableModels(bool enable)
        {
            // Pickable curves and edges use the display options' boundary line colour and
            // thickness.
            EnableAdditionalPickableCurvesAndEdges(enable, DisplayOptions.BoundaryCurveLineColor, DisplayOptions.BoundaryCurveLineThickness);
        }
    }
}
