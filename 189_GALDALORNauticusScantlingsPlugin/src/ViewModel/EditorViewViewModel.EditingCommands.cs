/*
 * Rebuilds the editor's 2D drawing from cross-section and scantlings projections, attaches the
 * view model to whichever interaction behavior the drawing switches to, and handles the Undo, Redo
 * and Delete routed commands. DrawIntersection detaches the drawing's event handlers, lets the
 * drawing manager rebuild the figures, reattaches the handlers and empties the undo history, so a
 * rebuild is never itself undoable. Delete and CanDelete choose an action from the type of the
 * object selected in the geometry helper, then from the scantlings helper. Deletion goes either to
 * model commands on nodes, segments and panels, or to the nearest IDeletable found by walking up
 * Concept parents. The Add*Visible properties read the same selection state, together with the
 * current view case.
 */
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;
using DynamicGeometry;
using GALDALOR.Obrezo.HullGeometry.Figures;
using static DynamicGeometry.Drawing;
using Microsoft.Win32;
using QuantityTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using MessageBox = System.Windows.MessageBox;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        private void DrawIntersection(List<GeometryConceptIntersection2D> crossSectionProjections, List<Projection2D> scantlingsProjections,
            List<MappedBitmap> attachments)
        {
            // Both handlers are detached while the figures are replaced, so the rebuild neither
            // publishes selections nor wires behaviors halfway through.
            DrawingHost.DrawingControl.Drawing.SelectionChanged -= drawing_SelectionChanged;
            DrawingHost.DrawingControl.Drawing.BehaviorChanged -= Drawing_BehaviorChanged;

            // Undo entries that refer to the old figures are dropped before those figures are
            // replaced.
            DrawingHost.DrawingControl.Drawing.ActionManager.Clear();

            _scantlingsProjections = scantlingsProjections;
            var colorCells = new List<ColorCell2D>();
            if (_compartmentDraw2DHelper != null)
            {
                // The cast yields null when the current item is not a CrossSectionPart, and null
                // is passed on as it is.
                SetCurrentCrossSectionKey(_currentWorkspaceItem as CrossSectionPart);
                // The flag is true only when the alternative compartment view is on and the
                // current item is a transverse bulkhead part. In every other case the cells are
                // requested with false.
                colorCells = _compartmentDraw2DHelper.Get2DCells((AlternativeCompartmentView && _currentWorkspaceItem is ITransverseBulkheadPart) ).ToList();
            }

            _drawingManager.OpenDrawing(Workspace, DrawingHost.DrawingControl.Drawing, crossSectionProjections,
                scantlingsProjections, colorCells, attachments, _scantlingDraw2DHelper.CurrentStructuralObject, _scantlingDraw2DHelper.CurrentPanelsInView,
                _scantlingDraw2DHelper.CurrentSelectedPanel, this);

            // Cell figures are taken from the manager only when compartment cells were actually
            // drawn.
            if (_compartmentDraw2DHelper != null && !colorCells.IsEmpty())
            {
                _compartmentDraw2DHelper.CellFigures = _drawingManager.GetCellFigures();
            }


            // Reattached before SetCurrentBehavior, so the handler can wire whichever behavior
            // that call activates.
            DrawingHost.DrawingControl.Drawing.BehaviorChanged += Drawing_BehaviorChanged;

            SetCurrentBehavior();

            // Reattached only after the behavior, visibility and fill style are set, so none of
            // these steps raises a selection publish.
            DrawingHost.DrawingControl.Drawing.SelectionChanged += drawing_SelectionChanged;

            UpdateVisibility(Workspace.FilterContext);

            UpdateFillStyle(ChangeIsFilledCommand.IsFilled);

            // Cleared a second time so that actions recorded during the visibility and fill
            // updates are not undoable either.
            DrawingHost.DrawingControl.Drawing.ActionManager.Clear();
        }

        /// <summary>
        /// The figures selected in the drawing are published as this view's selection, so the commands and the other
        /// views follow it.
        /// </summary>
        private void drawing_SelectionChanged(object sender, EventArgs e)
        {
            // Item is null when the current workspace item is not an IWorkspaceItem.
            _eventAggregator.Publish(new SelectionChanged
            {
                Sender = this,
                Item = _currentWorkspaceItem as IWorkspaceItem,
                Selected = DrawingHost.DrawingControl.Drawing.GetSelectedFigures().ToList()
            });
        }

        private void SetCurrentCrossSectionKey(CrossSectionPart part)
        {
            // Both the workspace and the compartment helper must exist. Otherwise the key is left
            // unchanged and only a console message is written.
            if (Workspace == null || _compartmentDraw2DHelper == null)
            {
                Console.WriteLine("Error: Current Cross Section Key Cannot Be Set");
                return;
            }

            _compartmentDraw2DHelper.SetCurrentCrossSectionKey(part);
        }

        /// <summary>
        /// Subscribes this view model to the events of the behavior that has just become active.
        /// Each subscription is preceded by a matching unsubscribe, so activating the same behavior
        /// instance again never registers a handler twice.
        /// </summary>
        private void Drawing_BehaviorChanged(Behavior obj)
        {
            // The cursor handler is removed and added back, leaving exactly one subscription. The
            // preview-move handler is removed from the custom dragger and comes back below only if
            // the new behavior is a Dragger.
            if (_customDragger != null)
            {
                _customDragger.PreviewMouseMoveCoordinates -= EditorViewViewModel_PreviewMouseMoveCoordinates;
                _customDragger.ChangeCursorEvent -= EditorViewViewModel_CustomDraggerChangeCursor;

                _customDragger.ChangeCursorEvent += EditorViewViewModel_CustomDraggerChangeCursor;
            }

            // The type checks are independent rather than else-if, so a behavior that matches more
            // than one type receives every matching handler.
            if (obj is Dragger dragger)
            {
                dragger.PreviewMouseMoveCoordinates += EditorViewViewModel_PreviewMouseMoveCoordinates;
            }

            if (obj is UvNodeCreator uvNodeCreator)
            {
                uvNodeCreator.NodeAdded -= EditorViewViewModel_NodeAdded;
                uvNodeCreator.NodeAdded += EditorViewViewModel_NodeAdded;
                uvNodeCreator.AddNodeModeExit -= EditorViewViewModel_AddNodeModeExit;
                uvNodeCreator.AddNodeModeExit += EditorViewViewModel_AddNodeModeExit;
                uvNodeCreator.AddNodeModeReset -= EditorViewViewModel_AddNodeModeReset;
                uvNodeCreator.AddNodeModeReset += EditorViewViewModel_AddNodeModeReset;
                uvNodeCreator.AddNodeModeChangeCursor -= EditorViewViewModel_AddNodeChangeCursor;
                uvNodeCreator.AddNodeModeChangeCursor += EditorViewViewModel_AddNodeChangeCursor;
            }

            if (obj is UvNodePicker uvNodePicker)
            {
                uvNodePicker.OnItemSelected -= EditorViewViewModel_UvNodeSelected;
                uvNodePicker.OnItemSelected += EditorViewViewModel_UvNodeSelected;
            }

            if (obj is ObjectPicker objPicker)
            {
                objPicker.OnItemSelected -= EditorViewViewModel_ObjectSelected;
                objPicker.OnItemSelected += EditorViewViewModel_ObjectSelected;
            }
            if (obj is StiffenerPicker stiffenerPicker)
            {
                stiffenerPicker.OnItemSelected -= EditorViewViewModel_StiffenerSelected;
                stiffenerPicker.OnItemSelected += EditorViewViewModel_StiffenerSelected;
            }

            if (obj is CoordinatePickerBehavior coordinatePickerBehavior)
            {
                coordinatePickerBehavior.OnCoordinateObjectSelected -= EditorViewViewModel_CoordinateObjectSelected;
                coordinatePickerBehavior.OnCoordinateObjectSelected += EditorViewViewModel_CoordinateObjectSelected;
            }

            if (obj is CustomDragger cus)
            {
                cus.NodesMoved -= EditorViewViewModel_NodesMoved;
                cus.NodesMoved += EditorViewViewModel_NodesMoved;
            }

            if (obj is AddScantlingsItemBehavior addBehavior)
            {
                addBehavior.OnItemAdded -= EditorViewViewModel_ScantlingsItemAdded;
                addBehavior.OnItemAdded += EditorViewViewModel_ScantlingsItemAdded;
            }

            if (obj is AddTrvStiffenerBehavior addTrvBehavior)
            {
                addTrvBehavior.OnItemSelected -= EditorViewViewModel_TrvStiffenerOnSelected;
                addTrvBehavior.OnItemSelected += EditorViewViewModel_TrvStiffenerOnSelected;
            }

            if (obj is AddDetailedCutOutBehavior addDetailedCutOut)
            {
                addDetailedCutOut.OnItemSelected -= EditorViewViewModel_AddDetailedCutOutOnSelected;
                addDetailedCutOut.OnItemSelected += EditorViewViewModel_AddDetailedCutOutOnSelected;
            }

            if (obj is AddGirderStringerBehavior addGirderBehavior)
            {
                addGirderBehavior.OnItemAdded -= EditorViewViewModel_GirderStringerAdded;
                addGirderBehavior.OnItemAdded += EditorViewViewModel_GirderStringerAdded;
            }

            if (obj is CopyTrvStiffenerBehavior copyTrvBehavior)
            {
                copyTrvBehavior.OnItemSelected -= EditorViewViewModel_CopyTrvStiffenerOnSelected;
                copyTrvBehavior.OnItemSelected += EditorViewViewModel_CopyTrvStiffenerOnSelected;

                copyTrvBehavior.OnItemMoving -= EditorViewViewModel_CopyTrvStiffenerOnMoving;
                copyTrvBehavior.OnItemMoving += EditorViewViewModel_CopyTrvStiffenerOnMoving;
            }
        }

        #region Editing Commands

        /// <summary>
        /// With no current drawing the event is left unhandled, so routing continues and CanExecute
        /// keeps its default of false.
        /// </summary>
        public void CanUndo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DrawingHost?.CurrentDrawing != null)
            {
                e.CanExecute = DrawingHost.CurrentDrawing.ActionManager.CanUndo;
                e.Handled = true;
            }
        }

        /// <summary>
        /// This relies on a current drawing being present, which is also the condition under which
        /// CanUndo enables the command.
        /// </summary>
        public void Undo(object sender, ExecutedRoutedEventArgs e)
        {
            DrawingHost.CurrentDrawing.ActionManager.Undo();
            e.Handled = true;
        }

        public void CanRedo(object sender, CanExecuteRoutedEventArgs e)
        {
            if (DrawingHost?.CurrentDrawing != null)
            {
                e.CanExecute = DrawingHost.CurrentDrawing.ActionManager.CanRedo;
                e.Handled = true;
            }
        }

        public void Redo(object sender, ExecutedRoutedEventArgs e)
        {
            DrawingHost.CurrentDrawing.ActionManager.Redo();
            e.Handled = true;
        }


        /// <summary>
        /// The geometry selection is checked first. When it holds a node, segment or panel type,
        /// the answer is final and the scantlings selection is never consulted.
        /// </summary>
        public void CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_geometryDraw2DHelper != null)
            {
                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is UVNode ||
                    _geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVNode> ||
                    _geometryDraw2DHelper.CurrentSelectedGeometryObject is UVSegment ||
                    _geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVSegment> ||
                    _geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel ||
                    _geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel3DBase)
                {
                    // The command starts out disabled, and each check below may enable it.
                    e.CanExecute = false;

                    if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVNode> uvNodes)
                    {
                        // A list is enabled only if every element passes. An empty list passes
                        // All, so an empty node list enables Delete.
                        if (uvNodes.All(CanDeleteModelObject))
                        {
                            e.CanExecute = true;
                        }
                    }

                    if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVSegment> uvSegments)
                    {
                        if (uvSegments.All(CanDeleteModelObject))
                        {
                            e.CanExecute = true;
                        }
                    }

                    // For a single object this decides the result. A List is not an
                    // IRelationalObject, so lists fall to false here, which leaves the result from
                    // the checks above unchanged.
                    if (CanDeleteModelObject(_geometryDraw2DHelper.CurrentSelectedGeometryObject))
                    {
                        e.CanExecute = true;
                    }

                    e.Handled = true;
                    return;
                }
            }

            if (_scantlingDraw2DHelper != null)
            {
                // Panels of a global model cannot be deleted from this view, whatever their
                // IDeletable ancestor would allow.
                if (_scantlingDraw2DHelper.CurrentSelectedScObject is Panel &&
                    _scantlingDraw2DHelper.CurrentStructuralPart.IsGlobalModel)
                {
                    e.CanExecute = false;
                    e.Handled = true;
                    return;
                }


                //  if current selected scantlings item implements IDeletable
                if (FindIDeletable(_scantlingDraw2DHelper.CurrentSelectedScObject) is { } deletable)
                {
                    // The nearest IDeletable in the parent chain decides. If none is found, the
                    // event stays unhandled and keeps routing.
                    e.CanExecute = deletable.CanDelete(sender, _scantlingDraw2DHelper.CurrentSelectedScObject);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// An object is deletable only if it is relational, sits under a PluginWorkspace, and its
        /// GeometryPartConceptModel ancestor is not a CrossSectionCalculationPart. If there is no
        /// such ancestor, the null fails the type test and the object counts as deletable.
        /// </summary>
        private static bool CanDeleteModelObject(object obj)
        {
            if (!(obj is IRelationalObject relational) || relational.GetAncestor<PluginWorkspace>() == null)
            {
                return false;
            }

            return !(relational.GetAncestor<GeometryPartConceptModel>() is CrossSectionCalculationPart);
        }


        public void Delete(object sender, ExecutedRoutedEventArgs e)
        {
            // The branches are tried in a fixed order: node, node list, segment, segment list,
            // scantlings IDeletable, general panel, 3D panel, surface concept. The first match
            // wins.
            if (e.Command == ApplicationCommands.Delete && _geometryDraw2DHelper != null)
            {
                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is UVNode uvNode)
                {
                    if (MessageBox.Show("Delete selected node?", "Delete Confirmation", MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        RemoveNode(uvNode);
                    }
                    return;
                }

                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVNode> uvNodes)
                {
                    if (MessageBox.Show("Delete selected nodes?", "Delete Confirmation", MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        RemoveNode(uvNodes);
                    }
                    return;
                }

                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is UVSegment uvSegment)
                {
                    // The confirmation text is built from the parent panel before CanBeDeleted is
                    // checked. If the check fails, only the refusal reason is shown.
                    var confirmationText = uvSegment.ParentPanel.GetDeleteSegmentText() + "?";

                    if (!uvSegment.CanBeDeleted(out var descr))
                    {
                        MessageBox.Show(descr, "Delete", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    if (MessageBox.Show(confirmationText, "Delete Confirmation", MessageBoxButton.YesNo,
                            MessageBoxImage.Question) ==
                        MessageBoxResult.Yes)
                    {
                        // DeleteSegments takes a list of indices, so the single segment is passed
                        // as a one-element list holding its position in the parent panel.
                        var indices = new List<int> { uvSegment.ParentPanel.UVSegments.IndexOf(uvSegment) };

                        MouseCursor.SetBusyState();

                        _scantlingDraw2DHelper.CurrentStructuralPart.DeleteSegments(uvSegment.ParentPanel, indices);
                    }

                    return;
                }

                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is List<UVSegment> uvSegmentList)
                {
                    // For an empty list the conditional access yields null, and null + "?" gives
                    // just "?" as the prompt.
                    var confirmationText = uvSegmentList.FirstOrDefault()?.ParentPanel.GetDeleteSegmentsText() + "?";

                    if (MessageBox.Show(confirmationText, "Delete Confirmation", MessageBoxButton.YesNo,
                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        DeleteMultipleSegmentsCommand.DoDelete(uvSegmentList, confirmationText);
                    }
                    return;
                }

                // This comes before the general-panel branch, so a non-Panel scantlings item with
                // an IDeletable ancestor is deleted in preference to a selected general panel.
                if (_scantlingDraw2DHelper != null &&
                    !(_scantlingDraw2DHelper.CurrentSelectedScObject is Panel) &&
                    FindIDeletable(_scantlingDraw2DHelper.CurrentSelectedScObject) is { } deletable)
                {
                    e.Handled = deletable.Delete(sender, _scantlingDraw2DHelper.CurrentSelectedScObject);
                    // After deletion, the selection falls back to the current workspace item and
                    // the drawing's figure selection is cleared, so no removed item stays
                    // selected.
                    Workspace.SelectionContext.Reset();
                    Workspace.SelectionContext.SelectedObjects.Add(Workspace.CurrentItem);
                    DrawingHost.DrawingControl.Drawing.Figures.ClearSelection();

                    return;
                }

                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel gp)
                {
                    // The deletability check is made only when the panel has a node surface.
                    // Without one, the panel goes straight to confirmation.
                    if (gp.NodeSurface != null && !gp.ParentPart.CanDeletePanel(gp.NodeSurface, out var errorString))
                    {
                        MessageBox.Show(errorString, "Delete", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    if (MessageBox.Show(
                            "Delete " + gp.GeneralPanelContainer.Name + "?",
                            "Delete",
                            MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        // The helper's selection is cleared before the panel is removed, so it no
                        // longer holds the panel being deleted.
                        _geometryDraw2DHelper.ResetCurrentSelectedCsObject();
                        RemoveGp(gp);
                    }

                    return;
                }

                if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is GeneralPanel3DBase glp3D)
                {
                    // A 3D panel is deleted through its MultiGeneralPanel3D parent. With no such
                    // parent, only a message is shown.
                    if (glp3D.GetParent() is not MultiGeneralPanel3D combinedParent)
                    {
                        MessageBox.Show("Can not delete panel. Parent panel is null.", "Delete", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else if (!glp3D.ParentPart.CanDeletePanel(glp3D, out var errorString))
                    {
                        MessageBox.Show(errorString, "Delete", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else if (MessageBox.Show(
                                "Delete panel " + combinedParent.Name + "?",
                                "Delete",
                                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        _geometryDraw2DHelper.ResetCurrentSelectedCsObject();
                        RemoveGlp3D(glp3D, combinedParent);
                    }
                }
                else if (_geometryDraw2DHelper.CurrentSelectedGeometryObject is SurfaceConceptBase surfaceConcept)
                {
                    // Handled reflects the parent part's result and is false when the concept has
                    // no parent part.
                    e.Handled = surfaceConcept.ParentPart != null && surfaceConcept.ParentPart.Delete(sender, surfaceConcept);
                }
            }
            else if (e.Command == ApplicationCommands.Delete && _scantlingDraw2DHelper != null)
            {
                if (FindIDeletable(_scantlingDraw2DHelper.CurrentSelectedScObject) is { } deletable)
                {
                    e.Handled = deletable.Delete(sender,
                        _scantlingDraw2DHelper.CurrentSelectedScObject);

                }

            }

            // This is reached by the 3D-panel, surface-concept and scantlings-only paths, and when
            // nothing matched. It marks the event handled in all of these cases.
            e.Handled = true;
        }

        /// <summary>
        /// The Concept case is tested before IEnumerable, so a Concept that is also enumerable is
        /// resolved through its own parents.
        /// </summary>
        private static IDeletable FindIDeletable(object currentObject)
        {
            switch (currentObject)
            {
                case Concept concept:
                    return LoopForIDeletable(concept);

                case IEnumerable enumerable:
                    {
                        var collection = enumerable.OfType<Concept>().ToList();
                        // Only the first Concept in the collection is resolved. With elements A
                        // and B, where A has no IDeletable ancestor, the result is null even if B
                        // has one.
                        return collection.Select(LoopForIDeletable).FirstOrDefault();
                    }

                default:
                    return null;
            }
        }

        /// <summary>
        /// Recursively walks up GetParent until it reaches an IDeletable. It returns null when the
        /// chain ends or reaches a parent that is not a Concept.
        /// </summary>
        private static IDeletable LoopForIDeletable(Concept item)
        {
            if (item is null) return null;

            if (item is IDeletable deletable) return deletable;

            return LoopForIDeletable(item.GetParent() as Concept);
        }


        public void RemoveNode(UVNode node)
        {
            // Does nothing when the node or its parent panel is null.
            node?.ParentPanel?.DeleteUVNodeCommand(node);
        }

        public void RemoveNode(List<UVNode> nodes)
        {
            DeleteMultipleNodesCommand.DoDelete(nodes);
        }

        /// <summary>
        /// Only panels whose parent part is a CrossSectionPart are handled. After deletion, the
        /// part becomes the selection, its geometry change is raised, and delete and selection
        /// messages are published to other views.
        /// </summary>
        public void RemoveGp(GeneralPanel gp)
        {
            if (gp?.ParentPart is not CrossSectionPart part) return;
            part.DeleteGeneralPanelParent(gp);
            Workspace.SelectionContext.SetSelected(part);
            part.OnGeometryChanged();
            _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Delete,
                CrossSectionChangeMode.PanelSplit,
                part));
            _eventAggregator.Publish(new SelectionChanged { Item = Workspace.CurrentItem });
        }

        public void RemoveGlp3D(GeneralPanel3DBase glp3D, MultiGeneralPanel3D combinedParent)
        {
            if (glp3D?.ParentPart is not CrossSectionPart part) return;

            // The whole combined parent is deleted, not only the chosen sub-panel. A null parent
            // leaves the part untouched.
            if (combinedParent != null)
            {
                part.DeleteMultiGeneralPanel(combinedParent);
                part.OnDeleted();
            }
        }

        #endregion
        #region Add panel subpanel visibility

        /// <summary>
        /// Visible only with a geometry helper, a selected general panel, and the separated-items
        /// or combined calculation-panel view case.
        /// </summary>
        public Visibility AddNodeVisible
        {
            get
            {
                if (_geometryDraw2DHelper != null &&
                    GetSelectedGeneralPanel() is { } panel)
                {
                    if ((CurrentViewCase == PanelViewModeEnum.SeparatedItems ||
                         CurrentViewCase == PanelViewModeEnum.CombinedCSCalcPanel))
                    {
                        return Visibility.Visible;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Visible only in the combined calculation-panel view case, when the scantlings selection
        /// is a Panel or a Plate.
        /// </summary>
        public Visibility AddPlateVisible
        {
            get
            {
                if (CurrentViewCase == PanelViewModeEnum.CombinedCSCalcPanel
                    && _scantlingDraw2DHelper != null)
                {
                    if (_scantlingDraw2DHelper.CurrentSelectedScObject is Panel ||
                        _scantlingDraw2DHelper.CurrentSelectedScObject is Plate)
                    {
                        return Visibility.Visible;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Uses the same view-case rule as AddPlateVisible, but requires a Panel or a Stiffener to
        /// be selected.
        /// </summary>
        public Visibility AddStiffenerVisible
        {
            get
            {
                if (CurrentViewCase == PanelViewModeEnum.CombinedCSCalcPanel
                    && _scantlingDraw2DHelper != null)
                {
                    if (_scantlingDraw2DHelper.CurrentSelectedScObject is Panel ||
                        _scantlingDraw2DHelper.CurrentSelectedScObject is Stiffener)
                    {
                        return Visibility.Visible;
                    }
                }

                return Visibility.Collapsed;
            }
        }
        #endregion
    }
}
