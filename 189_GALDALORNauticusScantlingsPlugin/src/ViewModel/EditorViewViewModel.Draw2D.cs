/*
 * Drives the 2D editor drawing: Draw2D rebuilds the intersection view model's projection
 * dictionary and publishes it, Clear2D resets the helpers and that dictionary, and Update2D passes
 * added and removed items to the drawing manager. Graphics2DModelChanged reacts to a selection
 * message by sorting the selected intersection items into geometry projections, scantlings
 * projections and bitmap attachments, drawing them, and then either restoring the previous
 * viewport or applying a saved or startup one. These methods share the drawing manager, the draw
 * helpers, IntersectionViewModel and the current workspace item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using log4net;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using IWorkspaceItem = GALDALOR.Commons.Plugin.Interfaces.IWorkspaceItem;
using DynamicGeometry;
using GALDALOR.Commons.GenericDataControl;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Represents a wrapper around the GALDALOR.Nauticus.Commons.PresentationCore.View.2DEditor
    /// which has a DrawingHost control
    /// </summary>
    public partial class EditorViewViewModel : Observable,
                                               IDataFlowTarget,
                                               IViewCaseProvider,
                                               IProjection2DProvider
    {
        #region Public Methods

        /// <summary>
        /// Updates the drawing with the added and removed items
        /// </summary>
        /// <param name="itemsAdded">The added items</param>
        /// <param name="itemsRemoved">The removed items</param>
        /// <param name="part">The geometry part</param>
        private void Update2D(List<object> itemsAdded, List<object> itemsRemoved, GeometryPartConceptModel part)
        {
            List<IScantlingsProjection> scantlingsProjections;

            // Fills scantlingsProjections, which the check below uses to find removed plates whose
            // panel lies in a current projection.
            PrepareProjectionsAndUpdateIntersectionViewModelDictionary(out scantlingsProjections);

            // The incremental update runs first; the panel redraw below is an extra pass on top of
            // it.
            _drawingManager.UpdateDrawing(itemsAdded, itemsRemoved);
            
            //if panel was deleted, we need to update editor view
            if (itemsRemoved?.OfType<GeneralPlate>()
                .Where(x => x.ParentGroup?.ParentPanel != null
                            && scantlingsProjections
                                .Select(sp => sp.Projection)
                                .OfType<Projection2D>()
                                .Any(p => x.ParentGroup.ParentPanel.IncludeInProjection(p))).Count() > 0)
            {
                // Runs only if at least one removed GeneralPlate has a parent panel included in
                // one of the current Projection2D projections. Deleting a plate from a panel that
                // is shown therefore redraws the whole part with the panels now in view.
                _drawingManager.UpdateDrawing(part, _scantlingDraw2DHelper.CurrentPanelsInView);
            }
        }
        /// <summary> Draws the 2 d. </summary>
        /// <param name="resetView">if set to <c> true </c> [reset view].</param>
        /// <param name="resetSettings">if set to <c> true </c> [reset settings].</param>
        public void Draw2D(bool resetView, bool resetSettings = false)
        {
            if (resetSettings)
            {
                // Stored drawing settings for the current workspace item are dropped before the
                // projections are rebuilt, so the rebuild starts from defaults.
                _drawingManager.ClearSettings(_currentWorkspaceItem);
            }
            // The dictionary must be filled before it is published; resetView is passed to both
            // steps.
            PrepareProjectionsAndSetIntersectionViewModelDictionary(resetView);
            IntersectionViewModel.PublishGraphicsFromDictionary(resetView);
        }

        /// <summary> Clears the 2 d. </summary>
        /// <param name="publishGraphics">if set to <c> true </c> [publish graphics].</param>
        public void Clear2D(bool publishGraphics = false)
        {
            _lastSelectedModel = null;
            // Clears every 2D state source (settings, the three helpers and the intersection view
            // model) so the next draw starts empty.
            _drawingManager.ClearSettings(_currentWorkspaceItem);
            _scantlingDraw2DHelper.ResetSc();
            _geometryDraw2DHelper.Reset();
            _compartmentDraw2DHelper.Reset();
            IntersectionViewModel.StructuralObject = null;
            IntersectionViewModel.ClearDictionary();
            if (publishGraphics)
            {
                // Publishing the now-empty dictionary with a reset clears the graphics that are
                // shown.
                IntersectionViewModel.PublishGraphicsFromDictionary(true);
            }
        }

        private void GetProjectionsFromIntersectionViewModel(out List<GeometryConceptIntersection2D> geomProj, out List<Projection2D> scantProj)
        {
            List<object> objects = IntersectionViewModel.GetObjectList();
            // Attachments are discarded here; only the two projection lists are returned.
            GetProjectionsFromObjectList(objects, out geomProj, out scantProj, out _);
        }

        private void GetProjectionsFromObjectList(List<object> objects, 
                                                  out List<GeometryConceptIntersection2D> geomProj, 
                                                  out List<Projection2D> scantProj, 
                                                  out List<MappedBitmap> attachments)
        {
            geomProj = new List<GeometryConceptIntersection2D>();
            scantProj = new List<Projection2D>();
            attachments = new List<MappedBitmap>();
            // Null when the workspace item is not an IModel3DFacade or has no view context;
            // attachment layers are then not registered.
            ModelView modelView = (_currentWorkspaceItem as IModel3DFacade)?.ViewContext?.GetCurrentModelView();
            foreach (object o in objects)
            {
                // Objects that are not IntersectionItem are skipped, so the lists can be shorter
                // than the input.
                if (!(o is IntersectionItem item)) continue;
                if (item.Attachment is MappedBitmap attach)
                {
                    // Each bitmap attachment's name is added to the model view's active layers,
                    // and the attachment is also collected below. One item can add entries to all
                    // three lists.
                    modelView?.ActiveLayers.Add(attach.Name);
                }
                if (item.GeometryIntersection != null)
                    geomProj.Add(item.GeometryIntersection);
                if (item.ScantlingsIntersection != null)
                    scantProj.Add((item.ScantlingsIntersection as Projection2D));
                if (item.Attachment is MappedBitmap mb)
                {
                    attachments.Add(mb);
                }
            }
        }

        public void Graphics2DModelChanged(Graphics2DModelChanged message)
        {
            if (DrawingHost.DrawingControl.Drawing == null)
            {
                return;
            }
            // The current viewport corners are captured before redrawing so that a non-reset
            // update can keep the same view.
            Point[] vertices = DrawingHost.DrawingControl.Drawing.CoordinateSystem.GetPositionCoordinates();

            ModelView modelView = (_currentWorkspaceItem as IModel3DFacade)?.ViewContext?.GetCurrentModelView();

            // Active layers are cleared first so that only attachments of the selected items are
            // added back by the call below.
            modelView?.ActiveLayers.Clear();
            GetProjectionsFromObjectList(message.SelectedItems.ToList(), out List<GeometryConceptIntersection2D> geomProj, out List<Projection2D> scantProj, out List<MappedBitmap> attachments);
            DrawIntersection(geomProj, scantProj, attachments);
            if (message.ResetView)
            {
                // A saved viewport is used only if it has at least two points and the workspace
                // item is an IViewStateProvider. It is then set to null, so it applies to this one
                // reset.
                if (modelView != null && modelView.LastViewport2D?.Length >= 2 && _currentWorkspaceItem is IViewStateProvider)
                {
                    DrawingHost.DrawingControl.Drawing.CoordinateSystem.SetPreviousViewport(
                        Array.ConvertAll(modelView.LastViewport2D, p => (Point)p));
                    modelView.LastViewport2D = null;
                }
                else
                {
                    // With no usable saved viewport, the drawing host goes back to its startup
                    // view settings.
                    DrawingHostSetStartupSettings();
                }
            }
            else
            {
                // Reapplies the captured corners, so the redraw keeps the user's current zoom and
                // pan.
                DrawingHost.DrawingControl.Drawing.CoordinateSystem.SetPreviousViewport(vertices);
            }
            // The drawing's action manager is cleared after each redraw.
            DrawingHost.CurrentDrawing.ActionManager.Clear();
        }

        #endregion

    }
}
