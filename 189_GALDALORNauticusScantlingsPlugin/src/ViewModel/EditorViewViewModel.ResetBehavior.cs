/*
 * Partial view-model code that switches the 2D editor between its interaction modes, hands
 * keyboard and mouse-leave events to the active drawing behavior, and reacts to messages about
 * compartments, finished analyses and enclosed areas. The three toggle methods share a tri-state
 * pattern: null from the toggle clears that mode's flag only; false on an active mode runs
 * ResetBehavior; otherwise ResetAddModes clears the other add flags before the chosen mode is
 * enabled and its behavior installed. ResetBehavior puts the CustomDragger behavior back and
 * raises change notifications so bound toggle buttons follow the flags. Bound properties for
 * background, tooltips, selection list and the node-snap result type complete the code.
 */
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using DynamicGeometry;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IViewCaseProvider, IProjection2DProvider
    {
        #region fields

        /// <summary>
        /// Static, so one array is shared by every instance; it holds the characters 'm' and space.
        /// </summary>
        static private char[] _unitFilter = new char[] { 'm', ' ' };

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the new cut-out behavior only when the mode is switched on, and null in every
        /// other case. Example: true while off runs ResetAddModes, sets the flag and returns the
        /// behavior; false while off only runs ResetAddModes and returns null.
        /// </summary>
        private Behavior SetDetailedCutOut(bool? isEditable)
        {
            if (isEditable == null)
            {
                _isAddDetailedCutOut = false;
                RaisePropertyChanged("IsAddDetailedCutOutChecked");
                return null;
            }

            if (!(bool)isEditable && _isAddDetailedCutOut)
            {
                ResetBehavior(true);
                return null;
            }

            // ResetAddModes clears _isAddDetailedCutOut, so the check below depends only on
            // isEditable.
            ResetAddModes();

            if ((bool)isEditable && !_isAddDetailedCutOut)
            {
                _isAddDetailedCutOut = true;
                Behavior behavior = SetAddDetailedCutOutBehavior();

                RaisePropertyChanged("IsAddDetailedCutOutChecked");

                return behavior;
            }

            return null;
        }

        /// <summary>
        /// Same tri-state handling as SetDetailedCutOut, with the cursor kept in step: default for
        /// null, for a reset, or when nothing was enabled, and the first-pick cursor once the
        /// stiffener behavior is built for the given mode.
        /// </summary>
        public Behavior SetAddTrvStiffener(bool? isEditable, TrvStiffenerBehaviorMode mode)
        {
            if (isEditable == null)
            {
                _isAddStiffener = false;

                ChangeCursor(CursorMode.Default);
                RaisePropertyChanged("IsAddStiffenerChecked");
                
                return null;
            }

            if (!(bool)isEditable && _isAddStiffener)
            {
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);

                return null;
            }

            ResetAddModes();
            
            if ((bool) isEditable && !_isAddStiffener)
            {
                _isAddStiffener = true;

                // Clears any pending scantling item before the new stiffener behavior is created.
                _addScantlingItem = null;
                
                Behavior behavior = SetAddTrvStiffenerBehavior(mode);

                RaisePropertyChanged("IsAddStiffenerChecked");
                ChangeCursor(CursorMode.TrvStiffenerPick1);

                return behavior;
            }

            ChangeCursor(CursorMode.Default);

            return null;
        }

        /// <summary>
        /// Returns true when the mode was turned off by a reset or turned on, false for null or
        /// when nothing changed. ResetAddModes leaves the girder/stringer flag alone, so true
        /// arriving while the mode is already on skips both branches and returns false with the
        /// default cursor.
        /// </summary>
        public bool SetAddGirderStringer(bool? isEditable)
        {
            if (isEditable == null)
            {
                IsAddGirderStringerChecked = false;

                ChangeCursor(CursorMode.Default);
                RaisePropertyChanged("IsAddGirderStringerChecked");

                return false;
            }

            if (!(bool) isEditable && IsAddGirderStringerChecked)
            {
                ResetBehavior(true);
                ChangeCursor(CursorMode.Default);

                return true;
            }

            ResetAddModes();

            if ((bool) isEditable && !IsAddGirderStringerChecked)
            {
                IsAddGirderStringerChecked = true;
                ChangeCursor(CursorMode.AddGirderStringer);

                // Unlike the other toggles, the behavior is installed without being returned to
                // the caller.
                SetAddGirderStringerBehavior();
                RaisePropertyChanged("IsAddGirderStringerChecked");
                
                return true;
            }

            ChangeCursor(CursorMode.Default);

            return false;
        }

        /// <summary>
        /// Acts only when at least one mode flag is set; otherwise it returns false and raises
        /// nothing. When it acts, every mode flag is cleared and the default dragger behavior is
        /// restored.
        /// </summary>
        public bool ResetBehavior(bool resetRubberBand)
        {
            if (_isAddNode || _isAddPlate || _isAddStiffener || _isAddGirderStringer || _isChooseNode ||
                _isChooseStiffener || _isChooseGridLine || _copyStiffener || _isChooseObject || _isAddDetailedCutOut)
            {
                // && binds tighter than ||, so resetRubberBand only matters for node adding;
                // stiffener adding and copying reset the rubber band even when it is false. The
                // check reads the flags, so it must run before they are cleared.
                if (IsAddNodeChecked && resetRubberBand || IsAddStiffenerChecked || _copyStiffener)
                    ResetRubberBand();

                _isAddNode = false;
                _isAddPlate = false;
                _isAddStiffener = false;
                _isAddGirderStringer = false;
                _isChooseNode = false;
                _isChooseStiffener = false;
                _isChooseGridLine = false;
                _copyStiffener = false;
                _isChooseObject = false;
                _isAddDetailedCutOut = false;

                // Replaces whatever add or choose behavior was active with the default dragging
                // behavior.
                SetCustomDraggerBehavior();
                
                RaisePropertyChanged("IsAddNodeChecked");
                RaisePropertyChanged("IsAddPlateChecked");
                RaisePropertyChanged("IsAddStiffenerChecked");
                RaisePropertyChanged("IsAddGirderStringerChecked");
                RaisePropertyChanged("IsChooseNodeChecked");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false and does nothing while there is no workspace. Otherwise it asks the
        /// registered receiver to leave its add mode and drops the reference so it is not asked
        /// again, then restores the default cursor before the local reset.
        /// </summary>
        public bool ResetBehaviorGlobally(bool resetRubberBand)
        {
            if (Workspace == null)
            {
                return false;
            }

            _addModeReceiver?.ResetAddMode();
            _addModeReceiver = null;

            ChangeCursor(CursorMode.Default);

            return ResetBehavior(resetRubberBand);
        }

        /// <summary>
        /// Clears the add and choose flags unconditionally and always returns true. It does not
        /// clear the girder/stringer or copy-stiffener flags and does not change the drawing
        /// behavior or cursor, so callers install the next behavior themselves.
        /// </summary>
        public bool ResetAddModes()
        {
            _isAddNode = false;
            _isAddPlate = false;
            _isAddStiffener = false;
            _isChooseNode = false;
            _isChooseStiffener = false;
            _isChooseGridLine = false;
            _isChooseObject = false;
            _isAddDetailedCutOut = false;

            RaisePropertyChanged("IsAddNodeChecked");
            RaisePropertyChanged("IsAddPlateChecked");
            RaisePropertyChanged("IsAddStiffenerChecked");
            RaisePropertyChanged("IsAddGirderStringerChecked");
            RaisePropertyChanged("IsChooseNodeChecked");
            RaisePropertyChanged("IsAddDetailedCutOutChecked");

            return true;
        }

        /// <summary>
        /// Each as-cast yields null unless the active behavior is of that type, so only a node
        /// creator or a custom dragger receives key presses.
        /// </summary>
        public void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            UvNodeCreator uvNodeCreator = DrawingHost.DrawingControl.Drawing.Behavior as UvNodeCreator;
            if (uvNodeCreator != null)
            {
                uvNodeCreator.KeyDown(sender, e);
            }

            CustomDragger customDragger = DrawingHost.DrawingControl.Drawing.Behavior as CustomDragger;
            if (customDragger != null)
            {
                customDragger.KeyDown(sender, e);
            }
        }

        /// <summary>
        /// Key releases go only to a node creator; other behaviors never see them.
        /// </summary>
        public void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            UvNodeCreator uvNodeCreator = DrawingHost.DrawingControl.Drawing.Behavior as UvNodeCreator;
            if (uvNodeCreator != null)
            {
                uvNodeCreator.KeyUp(sender, e);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Clears the temporary graphics of whichever of the three behavior types is active; the
        /// null-conditional calls make it a no-op for any other behavior.
        /// </summary>
        private void ResetRubberBand()
        {
            (DrawingHost.DrawingControl.Drawing.Behavior as UvNodeCreator)?.ResetRubberband();
            (DrawingHost.DrawingControl.Drawing.Behavior as AddTrvStiffenerBehavior)?.ResetBehaviorGraphics();
            (DrawingHost.DrawingControl.Drawing.Behavior as CopyTrvStiffenerBehavior)?.ResetBehaviorGraphics();
        }

        public void OnMouseLeave()
        {
            //Resetting HighlightGrUVNode, because the last time MouseMove evens didn't get trigered
            if (DrawingHost.DrawingControl.Drawing.Behavior is CustomDragger customDragger)
            {
                // Clears highlight and tooltip first, then lets the dragger process its
                // rubber-band box as the pointer leaves.
                customDragger.ResetHighlightedAndTooltip(DrawingHost.DrawingControl);
                customDragger.ProcessRubberbandBox();
            }

            UvNodeCreator uvNodeCreator = DrawingHost.DrawingControl.Drawing.Behavior as UvNodeCreator;
            if (uvNodeCreator != null)
            {
                // The node creator drops its rubber band, closes its tooltip and clears its
                // highlighted node.
                uvNodeCreator.ResetRubberband();
                uvNodeCreator.ForceCloseTooltip(DrawingHost.DrawingControl);
                uvNodeCreator.ResetHighlighted();
            }
        }
        #endregion

        /// <summary>
        /// Graphics are refreshed for every message; mapping caching happens only when the
        /// selection is a Compartment.
        /// </summary>
        public void CompartmentChanged(CompartmentChanged message)
        {
            _compartmentDraw2DHelper.UpdateGraphicsOnMappingChanged();

            if (message.Selected is Compartment selectedCompartment)
            {
                // The resolved service is cast to the concrete type; any other implementation
                // yields null and caching is skipped.
                GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService globalGeometryAndRoomsService =
                    ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>() as GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService;

                if (globalGeometryAndRoomsService != null)
                {
                    globalGeometryAndRoomsService.SetCachedCompartmentMapping(selectedCompartment, selectedCompartment.CsisMapping);

                    // GeometryPart may be null, in which case there is no mirrored compartment to
                    // update.
                    Compartment symmetrical = selectedCompartment.GeometryPart?.GetMirroredCompartment(selectedCompartment);

                    if (symmetrical != null)
                    {
                        // The mirrored compartment caches its own mapping so both sides stay in
                        // step with the selection.
                        globalGeometryAndRoomsService.SetCachedCompartmentMapping(symmetrical, symmetrical.CsisMapping);
                    }
                }
            }
        }

        public bool IsTransverseBulkheadCompartmentView
        {
            get
            {
                // True only for a transverse bulkhead part shown in compartment mode; any other
                // part or view case gives false.
                return _currentWorkspaceItem is TransverseBulkheadPart && CurrentViewCase == PanelViewModeEnum.TransverseBulkheadCompartmentMode;
            }
        }

        public bool AlternativeCompartmentView
        {
            get { return _alternativeCompartmentView; }
            set
            {
                // An unchanged value returns early, avoiding a reselection and a redraw.
                if (_alternativeCompartmentView == value)
                {
                    return;
                }

                _alternativeCompartmentView = value;
                RaisePropertyChanged("AlternativeCompartmentView");

                // Reselecting the current item and publishing SelectionChanged lets listeners
                // refresh for the new view; Workspace must be set when the value changes.
                Workspace.SelectionContext.SetSelected(Workspace.CurrentItem);
                _eventAggregator.Publish(new SelectionChanged { Sender = this, Item = Workspace.CurrentItem , Selected = Workspace.CurrentItem });
                if (CurrentViewCase == PanelViewModeEnum.TransverseBulkheadCompartmentMode)
                {
                    // In compartment mode the drawn compartments are removed and drawn again to
                    // reflect the view choice.
                    _drawingManager.RemoveCompartments();
                    TryToDrawCompartments();
                }
            }
        }

        public Brush Background2D
        {
            get { return _background2D; }
            set
            {
                // No equality check, so every assignment raises a notification.
                _background2D = value;
                RaisePropertyChanged("Background2D");
            }
        }

        //Responsible for using the colorpicker in the plugin through event aggregation.
        //Lets the user pick he/her own background-color.
        public void GetUserColor()
        {
            // The message carries no data; whichever handler subscribes to it performs the
            // picking.
            _eventAggregator.Publish(new BackgroundColorPickerRequested());
        }

        /// <summary>
        /// Returns (station, mapped bitmap) pairs and an empty list when the workspace, bitmap item
        /// or frame table is missing. Example: a position of "12500" parses to 12500 and is stored
        /// as 12.5.
        /// </summary>
        private List<System.Tuple<double, object>> CreateBitmaps(PluginWorkspace workspace)
        {
            List<System.Tuple<double, object>> stations = new List<System.Tuple<double, object>>();

            if (workspace == null)
            {
                return stations;
            }

            // Only the first bitmap item and the first frame table are used.
            BitmapWorkspaceItem bitmapItem = workspace.Items.OfType<BitmapWorkspaceItem>().FirstOrDefault();
            FrameTable.Plugin.Model.FrameTable frameTable = workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

            if (bitmapItem == null)
            {
                return stations;
            }
            if (frameTable == null)
            {
                return stations;
            }

            foreach (MappedBitmap map in bitmapItem.ModelFacade.BitmapCollection)
            {
                double frame;
                // Positions containing '#' are converted through the frame table first; text that
                // still fails to parse under the current culture skips that bitmap.
                if (double.TryParse(map.Map.Position.Contains('#') ? frameTable.Convert_FrameToPos(map.Map.Position) : map.Map.Position, out frame))
                {
                    stations.Add(new System.Tuple<double, object>(frame / 1000, map));
                }
            }
            return stations;
        }

        
        /// <summary>
        /// Stored on the shared custom dragger rather than in this view model; every set raises a
        /// notification.
        /// </summary>
        public bool UseSelectionList
        {
            get
            {
                return _customDragger.UseSelectionList;
            }
            set
            {
                _customDragger.UseSelectionList = value;
                RaisePropertyChanged("UseSelectionList");
            }
        }

        public SnapViewModel SnapVM
        {
            get
            {
                // Comes from a settings singleton, so all editors share the same snap settings.
                return DynamicGeometry.Settings.Instance.SnapVM;
            }
        }

        public void OnCrossSectionAnalysisCompleted(CrossSectionAnalysisCompleted analyzesCompleted)
        {
            CrossSectionPart currentPart = CurrentWorkspaceItem as CrossSectionPart;
            // A TransverseBulkheadPart can be passed as a CrossSectionPart, so it is excluded here
            // and handled by OnTrvBulkheadAnalysisCompleted.
            if (currentPart != null && !(CurrentWorkspaceItem is TransverseBulkheadPart))
            {
                UpdatesAfterAnalysisCompleted(currentPart);
            }
        }

        public void OnTrvBulkheadAnalysisCompleted(TrvBulkheadAnalysisCompleted analyzesCompleted)
        {
           var currentPart = CurrentWorkspaceItem as TransverseBulkheadPart;
            if (currentPart != null)
            {
                UpdatesAfterAnalysisCompleted(currentPart);
            }
        }

        /// <summary>
        /// Does nothing until results exist. The strength-check mode is added once; the Contains
        /// check stops duplicates and repeated combo-box refreshes.
        /// </summary>
        private void UpdatesAfterAnalysisCompleted(CrossSectionPart currentPart)
        {
            if (!currentPart.AreResultsAvailable())
            {
                return;
            }

            //Update "view strength analyze" if results is available
            if (!currentPart.SupportedModes.Contains(PanelViewModeEnum.StrengthCheckNH))
            {
                currentPart.AddSupportedMode(PanelViewModeEnum.StrengthCheckNH);
                SelectAndViewViewModel.RefreshComboBox(currentPart);
            }
        }

        public bool IsGlobal3DModel
        {
            get { return _isGlobal3DModel; }
            set
            {
                // Unchanged values raise nothing; a change also notifies the combined flag and the
                // three tooltips, which are computed from it.
                if (value != _isGlobal3DModel)
                {
                   _isGlobal3DModel = value;
                    RaisePropertyChanged("IsGlobal3DModel");
                    RaisePropertyChanged("IsGeneralCrossSectionOrGlobalModel");

                    RaisePropertyChanged("ToolTip_LongStiffenerButton");
                    RaisePropertyChanged("ToolTip_TrvStiffenerButton");
                    RaisePropertyChanged("ToolTip_LongPlateButton");
                }
            }
        }

        public bool IsGeneralCrossSection
        {
            get { return _isGeneralCrossSection; }
            set
            {
                // Same notifications as IsGlobal3DModel, since the combined flag and the tooltips
                // also read this value.
                if (value != _isGeneralCrossSection)
                {
                    _isGeneralCrossSection = value;
                    RaisePropertyChanged("IsGeneralCrossSection");
                    RaisePropertyChanged("IsGeneralCrossSectionOrGlobalModel");

                    RaisePropertyChanged("ToolTip_LongStiffenerButton");
                    RaisePropertyChanged("ToolTip_TrvStiffenerButton");
                    RaisePropertyChanged("ToolTip_LongPlateButton");
                }
            }
        }

        public bool IsGeneralCrossSectionOrGlobalModel
        {
            get
            {
                // Computed on read with no backing field, so it relies on both setters to announce
                // its changes.
                return IsGlobal3DModel || IsGeneralCrossSection;
            }
        }

        public string ToolTip_LongStiffenerButton
        {
            get
            {
                // The global model takes precedence: with both flags true the intersecting text is
                // returned.
                if (IsGlobal3DModel)
                {
                    return "Selection filter intersecting stiffeners";
                }
                else if (IsGeneralCrossSection)
                {
                    return "Selection filter stiffener";
                }
                else
                {
                    return "Selection filter longitudinal stiffener";
                }
            }
        }
        public string ToolTip_TrvStiffenerButton
        {
            get
            {
                // Has no general-cross-section case; anything but the global model gives the
                // transverse text.
                if (IsGlobal3DModel)
                {
                    return "Selection filter in-plane intersecting stiffener";
                }
                else
                {
                    return "Selection filter transverse stiffener";
                }
            }
        }

        public string ToolTip_LongPlateButton
        {
            get
            {
                // Same precedence as the stiffener tooltip: global model, then general cross
                // section, then the longitudinal default.
                if (IsGlobal3DModel)
                {
                    return "Selection filter intersecting plate";
                }
                else if (IsGeneralCrossSection)
                {
                    return "Selection filter plate";
                }
                else
                {
                    return "Selection filter longitudinal plate";
                }
            }
        }

        public void HideWaterLines(out bool wasWaterLinesVisible, out bool wasIceWaterLinesVisible, out bool wasIceRegionsVisible)
        {
            // Reports the prior visibility of each line set so SetWaterLineVisibility can later
            // restore it.
            _drawingManager.HideWaterLines(out wasWaterLinesVisible, out wasIceWaterLinesVisible, out wasIceRegionsVisible);
        }

        public void SetWaterLineVisibility(bool waterLinesVisible, bool iceWaterLinesVisible, bool wasIceRegionsVisible)
        {
            _drawingManager.SetWaterLineVisibility(waterLinesVisible, iceWaterLinesVisible, wasIceRegionsVisible);
        }

        public void OnGeneralCrossSectionShowEnclosedArea(GeneralCrossSectionShowEnclosedArea message)
        {
            // Clears compartment drawings first, since the enclosed area is drawn through the same
            // compartment layer.
            _drawingManager.RemoveCompartments();

            // One cell is created lazily and reused for every later message.
            if (_enclosedAreaCell == null)
            {
                _enclosedAreaCell = new Cell2D();
            }

            // Removes from the last index down so the indices still to visit are not shifted by
            // each removal.
            for (int i = _enclosedAreaCell.Segments.Count; i > 0; i--)
            {
                _enclosedAreaCell.Segments.Remove(_enclosedAreaCell.Segments[i - 1]);
            }

            var segmentList = message.EnclosedSegmentList;
            for (var i = 0; i < segmentList.Count; i++)
            {
                _enclosedAreaCell.Segments.Add(segmentList[i]);
            }

            var colorCellList = new List<ColorCell2D>();
            // The enclosed area is drawn as one light green cell built from the message's
            // segments.
            var colorCell = new ColorCell2D { Cell2D = _enclosedAreaCell, Color = System.Windows.Media.Colors.LightGreen};
            colorCellList.Add(colorCell);

            _drawingManager.DrawCompartments(colorCellList);
        }

        public void OnGeneralCrossSectionHideEnclosedArea(GeneralCrossSectionHideEnclosedArea message)
        {
            // Removing compartments also removes the enclosed-area drawing.
            _drawingManager.RemoveCompartments();
        }

        /// <summary>
        /// Outcome of a node snap, built only through the factory methods: not found, an error that
        /// may be a circular dependency, or a valid find with a master, a slave or neither.
        /// </summary>
        private class NodeSnapResult
        {
            private NodeSnapResultStates _state;
            private UVNode _master;
            private UVNode _slave;
            private bool _errorIsCircularDependency;

            private NodeSnapResult() { }

            internal static NodeSnapResult CreateError(bool errorIsCircularDependency = false)
            {
                return new NodeSnapResult { _state = NodeSnapResultStates.FoundAndError, _errorIsCircularDependency = errorIsCircularDependency };
            }

            internal static NodeSnapResult CreateNotFound()
            {
                return new NodeSnapResult { _state = NodeSnapResultStates.NotFound };
            }

            internal static NodeSnapResult CreateFoundMaster(UVNode master)
            {
                return new NodeSnapResult { _state = NodeSnapResultStates.FoundAndValid, _master = master };
            }

            internal static NodeSnapResult CreateFoundSlave(UVNode slave)
            {
                return new NodeSnapResult { _state = NodeSnapResultStates.FoundAndValid, _slave = slave };
            }

            /// <summary>
            /// A valid result with neither node set, meaning a plain snap.
            /// </summary>
            internal static NodeSnapResult CreateFoundSnap()
            {
                return new NodeSnapResult { _state = NodeSnapResultStates.FoundAndValid };
            }

            /// <summary>
            /// The out value is always assigned, but is meaningful only when the method returns
            /// true.
            /// </summary>
            internal bool IsMaster(out UVNode master)
            {
                master = _master;

                return _state == NodeSnapResultStates.FoundAndValid && _master != null;
            }

            internal bool IsSlave(out UVNode slave)
            {
                slave = _slave;

                return _state == NodeSnapResultStates.FoundAndValid && _slave != null;
            }

            internal bool IsSnap()
            {
                // Only the master is checked, so a slave result also passes this test.
                return _state == NodeSnapResultStates.FoundAndValid && _master == null;
            }

            internal bool IsFoundAndError()
            {
                return _state == NodeSnapResultStates.FoundAndError;
            }

            internal bool IsFoundAndErrorIsCircularDependency()
            {
                // True only for error results created with the circular-dependency flag set.
                return _state == NodeSnapResultStates.FoundAndError && _errorIsCircularDependency;
            }

            internal bool IsInvalid()
            {
                // Only not-found results count here; error results are not reported as invalid.
                return _state == NodeSnapResultStates.NotFound;
            }
        }
    }
}
