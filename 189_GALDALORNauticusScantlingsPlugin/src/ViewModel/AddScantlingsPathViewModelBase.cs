/*
 * Runs the shared part of a scantlings path editor that binds to one panel. It draws a live 3D
 * preview of the path limits, drives coordinate and object picking in the 3D view, and writes
 * picked values back into hull expressions. A derived class supplies the limit geometry, input
 * validation, end-reference lists and object creation, and this base class renders that geometry
 * and handles pick messages. Preview redraws go through a counter-based suspension, so work done
 * inside PreviewSession redraws once at the end. OnLoaded and OnUnloaded mark the active period:
 * outside it no preview is drawn, and OnUnloaded turns off every pick mode.
 */
extern alias SurfaceGeometryGraphics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using Utilities = GALDALOR.Commons.StructuralModel.Helpers.Utilities;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using Primitive3D = SurfaceGeometryGraphics::GALDALOR.Commons.SurfaceGeometry.Graphics.Primitive3D;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Derived classes supply the abstract members, and the parent view model supplies the preview
    /// flag and the panel side.
    /// </summary>
    public abstract class AddScantlingsPathViewModelBase : Observable, ILoadableViewModelWithPanel
    {
        /// <summary>
        /// The panel currently being edited; it may be null, and the preview helpers then fall back
        /// to defaults.
        /// </summary>
        protected Panel _panel;
        /// <summary>
        /// The end reference of the expression being picked; SetValueFromPick uses it to choose
        /// between writing an X, Y or Z value and writing an object name.
        /// </summary>
        protected EndReference _selectedEndReferenceForPicking;

        /// <summary>
        /// Null means the orientation is not known yet. OnPanelSet_Inactive clears it, and
        /// OnPanelSet and OnLoaded recompute it from the panel's default projection.
        /// </summary>
        protected EnumCoordinate? _panelOrientation;

        protected readonly Commands _commands;
        protected readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// The owner of the shared preview toggle and the panel-side choice; _preview and
        /// TryGetPanelSideForPreviewGraphics read from it.
        /// </summary>
        protected AddScantlingsObjectsViewModelBase _parentViewModel;

        /// <summary>
        /// True only between OnLoaded and OnUnloaded; CanTryPreview refuses to draw while it is
        /// false.
        /// </summary>
        protected bool _isActive;

        /// <summary>
        /// Cached on first successful lookup by the View3D property.
        /// </summary>
        private View3D _view3D;

        /// <summary>
        /// Cached on first successful lookup by the FrameTable property; it stays null when the
        /// workspace holds no frame table, and the lookup then repeats.
        /// </summary>
        private FrameTable.Plugin.Model.FrameTable _frameTable;

        /// <summary>
        /// Static, so every instance of every derived class shares one options object.
        /// </summary>
        protected static SurfaceIntersectionOptions _intersectionOptions = new SurfaceIntersectionOptions
        {
            ReturnExistingCurvesIfPossible = false,
            NumberOfInternalFacePoints = 14
        };

        /// <summary>
        /// Margin added around the panel bounding box in GetInitialBoundingBoxForPreview.
        /// </summary>
        protected const double _previewOffset = 1;


        /// <summary>
        /// Nesting depth of preview suspension; a preview is drawn only at depth zero.
        /// </summary>
        private int _previewSuspensionCounter = 0;

        /// <summary>
        /// Set when this instance subscribes to picker mode messages; DisableCoordinatePicker uses
        /// its presence to decide whether to publish a disable message.
        /// </summary>
        protected SubscriptionToken? _gridToken;

        /// <summary>
        /// Cleared only while DoActionWhileBlockingPickModes runs its action.
        /// </summary>
        protected bool _canActivatePickMode = true;

        /// <summary>
        /// Backing field that derived classes can use for SelectedExpressionForPicking; pick
        /// results are written into that property.
        /// </summary>
        protected HullExpression _selectedExpressionForPicking;
        public abstract HullExpression SelectedExpressionForPicking { get; set; }

        /// <summary>
        /// Runs inside a PreviewSession from OnPanelSet, so any preview triggered inside it is held
        /// back until it returns.
        /// </summary>
        protected abstract void OnPanelSetTypeSpecific(Panel panel);


        /// <summary>
        /// Also decides whether NewObjectCommand can run, through CanNewObject.
        /// </summary>
        protected abstract bool IsInputValid();

        /// <summary>
        /// Called during OnLoaded inside the preview session, after OnLoadedTypeSpecific.
        /// </summary>
        protected abstract void UpdateEndReferences();

        /// <summary>
        /// Fills the two lists with boundary polygons and intersection-curve groups, and returns
        /// the box that CreatePreviewGraphics trims curves to; a null box means no trimming.
        /// </summary>
        protected abstract void GetLimitPreview_TypeSpecific(List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, out BoundingBox reducedBounding);

        /// <summary>
        /// When false, a picked surface, plate or panel still supplies a centre coordinate, but not
        /// its scriptable name.
        /// </summary>
        protected abstract bool CanPickSurfaceByReference { get; }

        protected abstract bool CanPickSeamByReference { get; }

        protected abstract bool CanPickStiffenerByReference { get; }

        public DelegateCommand NewObjectCommand { get; protected set; }

        /// <summary>
        /// Resolves the event aggregator from the global service container once, at construction
        /// time.
        /// </summary>
        protected AddScantlingsPathViewModelBase(AddScantlingsObjectsViewModelBase parentViewModel, Commands commands)
        {
            // Whether the command can run is decided by IsInputValid through CanNewObject.
            NewObjectCommand = new DelegateCommand(CreateNewObject, CanNewObject);
            _commands = commands;
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _parentViewModel = parentViewModel;
        }

        /// <summary>
        /// Adds nothing to IsInputValid; it gives the delegate command its can-execute callback.
        /// </summary>
        protected bool CanNewObject()
        {
            return IsInputValid();
        }

        #region ILoadableViewModelWithPanel Functions

        protected abstract void CreateNewObject();


        /// <summary>
        /// The active path: it recomputes the orientation before storing the panel, then runs the
        /// type-specific setup so that only one preview is drawn at the end.
        /// </summary>
        public void OnPanelSet(Panel panel)
        {
            _panelOrientation = GetPanelOrientation(panel);
            _panel = panel;
            PreviewSession(() => OnPanelSetTypeSpecific(panel));
        }

        /// <summary>
        /// Used while the view is not loaded: it only stores the new panel and clears the
        /// orientation, and draws no preview. Passing the same panel instance keeps the cached
        /// orientation.
        /// </summary>
        public virtual void OnPanelSet_Inactive(Panel panel)
        {
            if (!ReferenceEquals(_panel, panel))
            {
                _panel = panel;
                _panelOrientation = null;
            }
        }

        /// <summary>
        /// Returns the coordinate that IsCoordinatePlane reports for the panel's default
        /// projection. It returns Undefined when the panel is null, has no default projection, or
        /// its projection is not a coordinate plane.
        /// </summary>
        private EnumCoordinate GetPanelOrientation(Panel panel)
        {
            // Determine panel orientation

            Projection2D projection;
            if (panel != null &&
                panel.TryGetDefaultProjection(out projection))
            {
                EnumCoordinate coordinate;
                double arb;
                if (projection.IsCoordinatePlane(out coordinate, out arb))
                {
                    return coordinate;
                }
            }
            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Marks the view active first, because CanTryPreview needs _isActive to be true for the
        /// closing DoPreview of the session to draw anything.
        /// </summary>
        public void OnLoaded()
        {
            _isActive = true;
            // Recomputed on every load, because OnPanelSet_Inactive may have changed the panel and
            // cleared the orientation.
            _panelOrientation = GetPanelOrientation(_panel);
            PreviewSession(() =>
            {
                OnLoadedTypeSpecific();
                UpdateEndReferences();
            });
        }

        /// <summary>
        /// Empty hook for extra load work in derived classes; it runs before UpdateEndReferences.
        /// </summary>
        protected virtual void OnLoadedTypeSpecific() { }

        /// <summary>
        /// Picks which end reference to show after the list of choices changes. It keeps the
        /// current choice if it is still offered, and otherwise maps node refs to Better and
        /// UV1/UV2/UV3 to Object, or failing that to X/Y/Z. Otherwise it falls back to the first
        /// entry, so the list must not be empty.
        /// </summary>
        protected static EndReference GetBestEndReferenceFit(List<KeyValuePair<EndReference, string>> endReferences, EndReference selectedEndRef)
        {
            if (endReferences.Any(kv => kv.Key == selectedEndRef))
            {
                return selectedEndRef;
            }
            // Example: the selection is UV2 and the list holds only X and Y. There is no exact
            // match and no Object entry, so the method returns Y.
            switch (selectedEndRef)
            {
                case EndReference.Node1:
                case EndReference.Node2:
                case EndReference.Node3:
                    if (endReferences.Any(kv => kv.Key == EndReference.Better))
                    {
                        return EndReference.Better;
                    }
                    break;
                case EndReference.UV1:
                    if (endReferences.Any(kv => kv.Key == EndReference.Object))
                    {
                        return EndReference.Object;
                    }
                    if (endReferences.Any(kv => kv.Key == EndReference.X))
                    {
                        return EndReference.X;
                    }
                    break;
                case EndReference.UV2:
                    if (endReferences.Any(kv => kv.Key == EndReference.Object))
                    {
                        return EndReference.Object;
                    }
                    if (endReferences.Any(kv => kv.Key == EndReference.Y))
                    {
                        return EndReference.Y;
                    }
                    break;
                case EndReference.UV3:
                    if (endReferences.Any(kv => kv.Key == EndReference.Object))
                    {
                        return EndReference.Object;
                    }
                    if (endReferences.Any(kv => kv.Key == EndReference.Z))
                    {
                        return EndReference.Z;
                    }
                    break;
            }
            // Reached when no preferred substitute exists. On an empty list, indexing element 0
            // throws ArgumentOutOfRangeException.
            return endReferences[0].Key;
        }

        /// <summary>
        /// Tears down in this order: clears the picking expression, which switches off the view's
        /// coordinate picker, then turns off all pick modes, then removes the preview graphics, and
        /// last marks the view inactive.
        /// </summary>
        public virtual void OnUnloaded()
        {
            SetCurrentPickingExpression(null);
            DisableAllPickModes();
            ClearPreview();
            _isActive = false;
        }

        #endregion //(ILoadableViewModelWithPanel Functions)

        #region Properties
    
        /// <summary>
        /// Lazy lookup that keeps retrying until the current 3D view instance is non-null, then
        /// caches it.
        /// </summary>
        protected View3D View3D { get { return _view3D ?? (_view3D = View3D.GetCurrentInstance()); } }

        /// <summary>
        /// Lazily finds the first FrameTable among the workspace's direct children.
        /// SetValueFromPick uses it to turn X positions into frame expressions.
        /// </summary>
        protected FrameTable.Plugin.Model.FrameTable FrameTable
        {
            get
            {
                return _frameTable ??
                       (_frameTable =
                           PluginWorkspace.CurrentInstance().Children.OfType<FrameTable.Plugin.Model.FrameTable>()
                               .FirstOrDefault());
            }
        }

        /// <summary>
        /// The preview is drawn only when a 3D view exists, the view is loaded, and no
        /// PreviewSession or DoWithPreviewSuspended is in progress.
        /// </summary>
        protected virtual bool CanTryPreview()
        {
            return View3D != null && _isActive && !IsPreviewSuspended;
        }

        /// <summary>
        /// The parent's preview toggle; it is false when there is no parent.
        /// </summary>
        protected virtual bool _preview { get { return _parentViewModel?.Preview ?? false; } }

        #endregion

        #region Preview
        /// <summary>
        /// Entry point for redrawing the preview, also reached through ValueChanged. When the
        /// preview toggle is off, it removes existing graphics instead of leaving stale ones.
        /// </summary>
        public void DoPreview()
        {
            //Abort if preview should not be shown
            if(!CanTryPreview())
            {
                return;
            }
            //Remove graphics if preview is deactivated and return
            if (!_preview)
            {
                ClearPreview();
                return;
            }
            // Draws the preview without clearing first; any clearing of older graphics is left to
            // the View3D preview calls.
            CreatePreviewGraphics();
        }

        public void ClearPreview()
        {
            View3D?.ClearPreview();
        }

        /// <summary>
        /// Asks the derived class for limit geometry, then draws every polygon as a preview polygon
        /// and every intersection curve as a pipe.
        /// </summary>
        protected void CreatePreviewGraphics()
        {
            List<List<Point3D>> polygons = new List<List<Point3D>>();
            List<List<Curve>> intersectionCurves = new List<List<Curve>>();

            BoundingBox bbPreview;
            // The two lists start empty on each call, so only geometry produced by this call is
            // drawn.
            GetLimitPreview_TypeSpecific(polygons, intersectionCurves, out bbPreview);

            // All polygons and pipes are added inside one Build3DPreviewSession scope, which is
            // disposed after the last of them.
            using(new Build3DPreviewSession(View3D))
            {
                //Show boundaries
                foreach (var p in polygons)
                {
                    View3D.PreviewPolygon(
                        p,
                        null,
                        "Preview");
                }

                //Show intersections
                foreach (var curves in intersectionCurves)
                {
                    foreach (var curve in curves)
                    {
                        IEnumerable<Point3D> pts;
                        // Each curve is cut at every face of the preview box that it extends past,
                        // axis by axis. The cuts change the curve objects in place, which is why
                        // the expression helpers add copies of curves owned by referenced objects.
                        if (bbPreview != null)
                        {
                            var bbMax = bbPreview.MaxPoint;
                            var bbMin = bbPreview.MinPoint;

                            // Segments are rebuilt before the bounding-box tests, because those
                            // tests read curve.BoundingBox.
                            curve.CreateCurveSegments();

                            if (curve.BoundingBox.MaxPoint.X > bbMax.X)
                            {
                                curve.Trim(EnumIntersectPlane.YZ, bbMax.X, GeometryRestrictions.LessThan);
                            }
                            if (curve.BoundingBox.MinPoint.X < bbMin.X)
                            {
                                curve.Trim(EnumIntersectPlane.YZ, bbMin.X, GeometryRestrictions.GreaterThan);
                            }
                            if (curve.BoundingBox.MaxPoint.Y > bbMax.Y)
                            {
                                curve.Trim(EnumIntersectPlane.XZ, bbMax.Y, GeometryRestrictions.LessThan);
                            }
                            if (curve.BoundingBox.MinPoint.Y < bbMin.Y)
                            {
                                curve.Trim(EnumIntersectPlane.XZ, bbMin.Y, GeometryRestrictions.GreaterThan);
                            }
                            if (curve.BoundingBox.MaxPoint.Z > bbMax.Z)
                            {
                                curve.Trim(EnumIntersectPlane.XY, bbMax.Z, GeometryRestrictions.LessThan);
                            }
                            if (curve.BoundingBox.MinPoint.Z < bbMin.Z)
                            {
                                curve.Trim(EnumIntersectPlane.XY, bbMin.Z, GeometryRestrictions.GreaterThan);
                            }
                        }

                        // Thins the curve to a bounded point count before its points are handed to
                        // the pipe renderer.
                        curve.ReduceCurvePoints(100);
                        pts = curve.CurvePoints.Select(p => p.Point3D);

                        View3D.PreviewPipe(
                            pts,
                            "Preview",
                            outDia: 0.95,
                            innDia: 0.1);
                    }
                }

            }
        }

        /// <summary>
        /// The panel box grown by _previewOffset on each side, or a fixed default box when no panel
        /// is set.
        /// </summary>
        protected BoundingBox GetInitialBoundingBoxForPreview()
        {
            return (_panel != null)
                ? _panel.BoundingBox.Expand(_previewOffset)
                : new BoundingBox(new[] { new Point3D(-5, -1, -1), new Point3D(120, 30, 30) });
        }

        /// <summary>
        /// Adjusts intersection curves of a grid line an offset on the panel side.
        /// The structure behind the plate must be offset. Positive values offset 
        /// the plane grid in the positive normal direction, negative values (e.g. -0.5)
        /// moves it into the negative normal direction.
        /// </summary>
        protected void AdjustIntersectionCurvesForPanelSide(List<List<Curve>> intersectionCurves)
        {
            // Does nothing when the parent cannot say which side of the panel the structure is on.
            PanelSides panelSide;
            if (!TryGetPanelSideForPreviewGraphics(out panelSide))
                return;

            // A factor of 1.0 (BothSides and any unlisted side) means no adjustment. Any other
            // value moves every point along its averaged surface normal by that signed amount.
            double offsetFactor = GetPanelSideOffsetFactor(panelSide);
            if (Math.Abs(offsetFactor - 1.0) > 1e-5)
            {
                // Example: for PanelSides.Negative the factor is 0.5, so each point moves half a
                // unit along its averaged normal; Positive moves it the same distance the other
                // way.
                foreach (var pt in intersectionCurves.SelectMany(c => c).SelectMany(c => c.CurvePoints))
                    pt.Point3D += (pt.GetSurfaceNormalAveraged() * offsetFactor);

                // Segments are rebuilt after the points move so that segment data and bounding
                // boxes follow the new positions.
                foreach (var curve in intersectionCurves.SelectMany(c => c))
                    curve.CreateCurveSegments();
            }
        }


        /// <summary>
        /// Adjusts intersection curve on an offset on the panel side.
        /// The structure behind the plate must be offset. Positive values offset 
        /// the plane grid in the positive normal direction, negative values (e.g. -0.5)
        /// moves it into the negative normal direction.
        /// </summary>
        protected void AdjustIntersectionCurveForPanelSide(Curve intersectionCurve)
        {
            // Single-curve form of the adjustment above, with the same side test and offset
            // factors.
            PanelSides panelSide;
            if (!TryGetPanelSideForPreviewGraphics(out panelSide))
                return;

            double offsetFactor = GetPanelSideOffsetFactor(panelSide);
            if (Math.Abs(offsetFactor - 1.0) > 1e-5)
            {
                foreach (var pt in   intersectionCurve.CurvePoints)
                    pt.Point3D += (pt.GetSurfaceNormalAveraged() * offsetFactor);

                // Rebuilds the segments so the curve's derived data matches the moved points.
                intersectionCurve.CreateCurveSegments();
            }
        }

        /// <summary>
        /// Maps the panel side to a signed normal offset; 1.0 serves as the "leave unchanged" value
        /// checked by both callers.
        /// </summary>
        private double GetPanelSideOffsetFactor(PanelSides panelSide)
        {
            switch (panelSide)
            {
                case PanelSides.Negative: return 0.5;
                case PanelSides.Positive: return -0.5;
                case PanelSides.BothSides:
                default:
                    return 1.0;
            }
        }

        /// <summary>
        /// Positive depth means some suspension scope is still open.
        /// </summary>
        private bool IsPreviewSuspended { get { return _previewSuspensionCounter > 0; } }

        /// <summary>
        /// The increment and decrement are atomic, but the read in IsPreviewSuspended is a plain
        /// read.
        /// </summary>
        private void BeginSuspendPreview()
        {
            Interlocked.Add(ref _previewSuspensionCounter, 1);
        }

        private void EndSuspendPreview()
        {
            Interlocked.Add(ref _previewSuspensionCounter, -1);
        }

        /// <summary>
        /// Runs the action with previews held back, then draws once. Nested sessions draw only when
        /// the outermost one ends: the inner DoPreview still sees depth 1, and CanTryPreview
        /// refuses.
        /// </summary>
        protected void PreviewSession(Action action)
        {
            BeginSuspendPreview();
            try
            {
                action();
            }
            finally
            {
                // The depth is restored in finally, so an exception inside the action cannot leave
                // previews blocked for good. The redraw also still happens before the exception
                // propagates.
                EndSuspendPreview();
                DoPreview();
            }
        }

        /// <summary>
        /// Like PreviewSession, but with no closing redraw; the caller decides when to call
        /// DoPreview.
        /// </summary>
        protected void DoWithPreviewSuspended(Action action)
        {
            BeginSuspendPreview();
            try
            {
                action();
            }
            finally
            {
                EndSuspendPreview();
            }
        }

        #endregion
        
        #region Pick Expression/Objects

        /// <summary>
        /// Sets the expression that picks will fill and the end reference that decides how a pick
        /// is turned into text. Passing null switches the view's coordinate picker off.
        /// </summary>
        public void SetCurrentPickingExpression(HullExpression expression, EndReference endRef = EndReference.NA)
        {
            SelectedExpressionForPicking = expression;
            _selectedEndReferenceForPicking = endRef;

            // The X, Y and Z references get frame-specific hover tooltips; every other reference
            // keeps the default tooltip text.
            MouseHoverTooltipTextModes mode = MouseHoverTooltipTextModes.Default;
            switch (_selectedEndReferenceForPicking)
            {
                case EndReference.X:
                    mode = MouseHoverTooltipTextModes.FrameXMode;
                    break;
                case EndReference.Y:
                    mode = MouseHoverTooltipTextModes.FrameYMode;
                    break;
                case EndReference.Z:
                    mode = MouseHoverTooltipTextModes.FrameZMode;
                    break;
                case EndReference.Better:
                default:
                    break;
            }

            View3D?.EnableCoordinatePicker(SelectedExpressionForPicking != null, mode);
        }

        /// <summary>
        /// Maps an end reference to the grid picker direction "Y" or "Z", using the panel's two
        /// in-plane coordinates. The first coordinate maps to "Y" and the second to "Z", and an
        /// empty string means no grid direction.
        /// </summary>
        protected virtual string GetYZGridDirection(EndReference endRef)
        {
            // Own coordinate system 
            var firstCoordinate = GetFirstCoordinate();
            var secondCoordinate = GetSecondCoordinate();

            // Example: for orientation Z the first coordinate is X and the second is Y. So X gives
            // "Y", Y gives "Z", and Z gives "". For orientation X the coordinates are Y and Z: X
            // gives "", Y gives "Y", and Z gives "Z".
            switch (endRef)
            {
                case EndReference.X:
                    if (firstCoordinate == EnumCoordinate.X) return "Y";
                    return "";
                case EndReference.Y:
                    if (firstCoordinate == EnumCoordinate.Y) return "Y";
                    if (secondCoordinate == EnumCoordinate.Y) return "Z";
                    return "";
                case EndReference.Z:
                    if (secondCoordinate == EnumCoordinate.Z) return "Z";
                    return "";
                default:
                    return "";
            }
        }

        

        /// <summary>
        /// Panel orientation X gives Y, and Undefined gives Undefined. Any other value, including a
        /// null orientation, gives X.
        /// </summary>
        private EnumCoordinate GetFirstCoordinate()
        {
            if (_panelOrientation == EnumCoordinate.X)
                return EnumCoordinate.Y;

            if (_panelOrientation == EnumCoordinate.Undefined)
                return EnumCoordinate.Undefined;

            return EnumCoordinate.X;
        }

        /// <summary>
        /// Panel orientation Z gives Y, and Undefined gives Undefined. Any other value, including
        /// null, gives Z.
        /// </summary>
        private EnumCoordinate GetSecondCoordinate()
        {
            if (_panelOrientation == EnumCoordinate.Z)
                return EnumCoordinate.Y;
            
            if (_panelOrientation == EnumCoordinate.Undefined)
                return EnumCoordinate.Undefined;
            
            return EnumCoordinate.Z;
        }

        /// <summary>
        /// Always disables the current grid picker first. A direction other than "Y" or "Z", such
        /// as the empty string from GetYZGridDirection, leaves it disabled.
        /// </summary>
        protected void ChangePickerType(string direction)
        {
            DisableCoordinatePicker();
            if (direction == "Y")
            {
                EnableCoordinatePicker(GridPickerMode.EnabledY, ObjectPickerMode.ObjectFirst);
            }
            else if (direction == "Z")
            {
                EnableCoordinatePicker(GridPickerMode.EnabledZ, ObjectPickerMode.ObjectFirst);
            }
        }

        /// <summary>
        /// Read-only flag that is false while DoActionWhileBlockingPickModes runs.
        /// </summary>
        public bool CanActivatePickMode
        {
            get { return _canActivatePickMode; }
        }

        /// <summary>
        /// The finally block restores the flag even if the action throws.
        /// </summary>
        protected void DoActionWhileBlockingPickModes(Action action)
        {
            _canActivatePickMode = false;
            try
            {
                action();
            }
            finally
            {
                _canActivatePickMode = true;
            }
        }

        /// <summary>
        /// Subscribes to picker mode messages before publishing, so this instance hears other
        /// senders' later mode changes. Its own messages are filtered out by the handler.
        /// </summary>
        protected void EnableCoordinatePicker(GridPickerMode mode, ObjectPickerMode objectMode = ObjectPickerMode.Disabled)
        {
            _gridToken = _eventAggregator.Subscribe<CoordinatePickerModeChanged>(CoordinatePickerModeChanged);
            // Broadcasts the requested grid and object picker modes, tagged with this instance as
            // sender.
            _eventAggregator.Publish(new CoordinatePickerModeChanged
            {
                Sender = this,
                Mode = mode,
                ObjectMode = objectMode,
            });
        }

        /// <summary>
        /// Only acts if a subscription token was ever stored. It broadcasts that both picker modes
        /// are off, then drops the subscription.
        /// </summary>
        protected void DisableCoordinatePicker()
        {
            if (_gridToken.HasValue)
            {
                _eventAggregator?.Publish(new CoordinatePickerModeChanged
                {
                    Sender = this,
                    Mode = GridPickerMode.Disabled,
                    ObjectMode = ObjectPickerMode.Disabled,
                });

                _eventAggregator?.Unsubscribe(_gridToken.Value);
            }
        }

        /// <summary>
        /// Clears the picking target and resets the 2D add mode on the shared commands.
        /// </summary>
        public void ResetObjectSelection()
        {
            SelectedExpressionForPicking = null;
            _commands?.ResetAddModeIn2D();
        }

        /// <summary>
        /// Switches to picking a model object. The Object end reference makes SetValueFromPick
        /// write the picked object's scriptable name rather than a coordinate.
        /// </summary>
        protected void EnableObjectPicker(HullExpression hullExpression)
        {
            SelectedExpressionForPicking = hullExpression;
            ChooseObject();
            SetCurrentPickingExpression(hullExpression, EndReference.Object);
        }

        /// <summary>
        /// Resets the 2D add mode, switches the grid picker to the direction that fits the panel
        /// orientation, and then records the end reference so the pick result becomes an X, Y or Z
        /// value.
        /// </summary>
        protected void EnableCoordinatePicker(EndReference endRef, HullExpression endCoordinate)
        {
            _commands?.ResetAddModeIn2D();

            SelectedExpressionForPicking = endCoordinate;
            ChangePickerType(GetYZGridDirection(endRef));
            SetCurrentPickingExpression(endCoordinate, endRef);
        }

        protected void ChooseObject()
        {
            _commands?.ChooseObject();
        }

        /// <summary>
        /// Chooses object picking or coordinate picking from the kind of end reference; a reference
        /// that is neither leaves the picking state unchanged.
        /// </summary>
        protected void EnablePicker(EndReference endRef, HullExpression hullExpression)
        {
            if (endRef.IsObjectRef())
            {
                EnableObjectPicker(hullExpression);
            }
            else if (endRef.IsCoordinateRef())
            {
                EnableCoordinatePicker(endRef, hullExpression);
            }
        }

        /// <summary>
        /// Handles picker mode messages from other senders. A Disabled message drops this
        /// instance's subscription. XCoordinate and YCoordinate messages carry a pick result, which
        /// is written into the current picking expression, and then picking ends.
        /// </summary>
        protected void CoordinatePickerModeChanged(CoordinatePickerModeChanged message)
        {
            // Skips the echo of messages this instance published itself.
            if (Equals(message.Sender, this))
                return;

            if (message.Mode == GridPickerMode.Disabled)
            {
                if (_gridToken != null)
                {
                    _eventAggregator?.Unsubscribe(_gridToken.Value);
                }
            }

            if ((message.Mode == GridPickerMode.XCoordinate) ||
                (message.Mode == GridPickerMode.YCoordinate))
            {
                if (SelectedExpressionForPicking != null)
                {
                    // XCoordinate carries ready-made expression text. YCoordinate carries an
                    // object, which is wrapped in a List<object> so that SetValueFromPick reaches
                    // its generic-list branch.
                    if (message.Mode == GridPickerMode.XCoordinate)
                        SelectedExpressionForPicking.ExpressionUI = message.Selected;
                    else if (message.Mode == GridPickerMode.YCoordinate)
                        SetValueFromPick(new List<object>{ message.SelectedObject });

                    // Cleared only after SetValueFromPick has run, because that method returns
                    // early when no expression is selected.
                    SelectedExpressionForPicking = null;
                    DisableCoordinatePicker();
                }
            }
        }

        //This is actually TurnOff all pick modes.
        public void DisableAllPickModes()
        {
            // Turns off grid picking, then object selection, then the view's coordinate picker and
            // the stored end reference.
            DisableCoordinatePicker();
            ResetObjectSelection();
            SetCurrentPickingExpression(null);
        }

        /// <summary>
        /// Forwards a selection from the commands layer; the payload is expected to be one of the
        /// list types that SetValueFromPick unwraps.
        /// </summary>
        public void CommandsSelectionChanged(SelectionChanged selMessage)
        {
            SetValueFromPick(selMessage.Selected);
        }

        /// <summary>
        /// Accepts a surface concept, a plate or a panel. A plate uses its parent group's parent
        /// panel for the name. On failure both out values are null.
        /// </summary>
        protected bool IsPickedObjectSurface(object selObject, out string scriptableName, out IBoundingBox boundingBox)
        {
            var pickedSurface = selObject as SurfaceConceptBase;
            if (pickedSurface != null)
            {
                boundingBox = pickedSurface.BoundingBox;
                scriptableName = pickedSurface.ScriptableName;
                return true;
            }

            var pickedPlate = selObject as Plate;
            if (pickedPlate != null)
            {
                boundingBox = pickedPlate.GetBoundingBox();
                var panel = pickedPlate.ParentGroup.ParentPanel;
                scriptableName = Utilities.GetSurfaceScriptableNameFromPanel(panel);
                return true;
            }

            var pickedPanel = selObject as Panel;
            if (pickedPanel != null)
            {
                boundingBox = pickedPanel.BoundingBox;
                scriptableName = Utilities.GetSurfaceScriptableNameFromPanel(pickedPanel);
                return true;
            }

            scriptableName = null;
            boundingBox = null;
            return false;
        }

        /// <summary>
        /// Turns a pick into text for the selected expression. It takes the first element of a
        /// recognised list, finds that object's bounding-box centre and, if allowed, its scriptable
        /// name. It then writes either the name, for object references, or a millimetre or frame
        /// value, for coordinate references.
        /// </summary>
        protected void SetValueFromPick(object selected)
        {
            // Nothing happens unless picking is active and there is a selection.
            if (SelectedExpressionForPicking == null || selected == null)
                return;

            // Stays null for an empty list or for a payload type not listed below, and the method
            // then stops.
            object obj = null;

            //Check for SurfaceConceptBase Selection
            if (selected is List<SurfaceConceptBase> surfList)
            {
                obj = surfList.FirstOrDefault();
            }
            //Check for Plate Selection
            else if (selected is List<Plate> plateList)
            {
                obj = plateList.FirstOrDefault();
            }
            //Check for Stiffener Selection
            else if (selected is List<Stiffener> stfList)
            {
                obj = stfList.FirstOrDefault();
            }
            //Check for PlateSeam Selection
            else if (selected is List<PlateSeam> seamList)
            {
                obj = seamList.FirstOrDefault();
            }
            //Check for 3D Selection
            else if (selected is List<object> genericObjectList)
            {
                obj = genericObjectList.FirstOrDefault();
            }

            //Check if valid object.
            if (obj == null)
            {
                return;
            }
            //Initialize bounding box and expression values.
            Point3D centre = Point3D.Undefined;
            // Only surfaces, plates, stiffeners, seams and panels can supply a name, and each only
            // when its CanPick...ByReference flag allows it. A generic 3D primitive supplies only
            // a centre.
            string expressionName = null;
            //Get bounding box and expression
            if (obj is SurfaceConceptBase surface)
            {
                centre = surface.BoundingBox.GetCentre();
                expressionName = CanPickSurfaceByReference ? surface.ScriptableName : null;
            }
            else if (obj is Plate plate)
            {
                centre = plate.GetBoundingBox().GetCentre();
                expressionName = CanPickSurfaceByReference ? Utilities.GetSurfaceScriptableNameFromPanel(plate.ParentGroup.ParentPanel) : null;
            }
            else if (obj is Stiffener stf)
            {
                centre = stf.GetBoundingBox().GetCentre();
                expressionName = CanPickStiffenerByReference ? stf.ScriptableName : null;
            }
            else if (obj is PlateSeam seam)
            {
                centre = seam.GetBoundingBox().GetCentre();
                expressionName = CanPickSeamByReference ? seam.ScriptableName : null;
            }
            else if (IsSelectionPanel(obj, out Panel panel))
            {
                centre = panel.BoundingBox.GetCentre();
                expressionName = CanPickSurfaceByReference ? Utilities.GetSurfaceScriptableNameFromPanel(panel) : null;
            }
            else if (SelectionHelper.TryGetObjectOfTypeInSelection(obj, out Primitive3D foundPart))
            {
                centre = foundPart.GetBounds().Center;
            }

            // Objects of an unrecognised type leave the centre undefined, and the pick is ignored.
            if (Point3D.IsUndefined(centre))
                return;
            // Stays empty for end references other than X, Y and Z, including object references.
            string value = "";
            switch (_selectedEndReferenceForPicking)
            {
                case EndReference.X:
                    value = ConvertValueToExpression(centre.X);
                    //Special Handling for Frames.
                    if (FrameTable != null)
                    {
                        // The frame table takes millimetres, so the centre's X in metres is scaled
                        // by 1000. Example: a centre at 24.5 m gives a lookup at 24500.
                        value = FrameTable.GetFrameNoAtPos(centre.X * 1000);
                        value = FrameUtils.FrameToFrameExpression(value);
                    }
                    break;
                case EndReference.Y:
                    value = ConvertValueToExpression(centre.Y);
                    break;
                case EndReference.Z:
                    value = ConvertValueToExpression(centre.Z);
                    break;
                default:
                    break;
            }
            // An object reference writes the object name. If the name is already there, the
            // expression is re-evaluated, so picking the same object again still refreshes it.
            if (_selectedEndReferenceForPicking.IsObjectRef() && (expressionName != null))
            {
                if (SelectedExpressionForPicking.ExpressionUI != expressionName)
                    SelectedExpressionForPicking.ExpressionUI = expressionName;
                else
                    SelectedExpressionForPicking.ReEvaluateInput();
            }
            else
            {
                // Coordinate references, and object references whose name was withheld, write the
                // computed value. For the latter the value is the empty string.
                if (SelectedExpressionForPicking.ExpressionUI != value)
                {
                    SelectedExpressionForPicking.ExpressionUI = value;
                }
                else
                    SelectedExpressionForPicking.ReEvaluateInput();
            }
        }

        /// <summary>
        /// Converts metres to a whole number of millimetres with a "mm" suffix. Math.Round rounds
        /// halves to even, so 1.2345 m (1234.5) gives "1234mm". The invariant culture keeps the
        /// text free of locale-specific formatting.
        /// </summary>
        protected static string ConvertValueToExpression(double valueInMeter)
        {
            return Math.Round(valueInMeter*1000).ToString(CultureInfo.InvariantCulture) + "mm";
        }
        

        /// <summary>
        /// Treats a PanelTag as its panel. It returns false when the tag's panel is not a Panel, or
        /// when the object is neither a tag nor a panel.
        /// </summary>
        protected static bool IsSelectionPanel(object selected, out Panel panel)
        {
            var panelTag = selected as PanelTag;
            if (panelTag != null)
            {
                panel = panelTag.GetPanel() as Panel;
                return panel != null;
            }
            panel = selected as Panel;
            return panel != null;
        }

        #endregion

        #region Additional/Helper Functions

        /// <summary>
        /// Clears the node, surface and panel-object references, but leaves ReferenceType and the
        /// coordinate fields as they are.
        /// </summary>
        protected static void ClearStructureReference(GALDALOR.Commons.StructuralModel.Position pos)
        {
            pos.StructureReference.ReferenceNode = null;
            pos.StructureReference.ReferenceSurface = null;
            pos.StructureReference.PanelObjectName = null;
        }

        /// <summary>
        /// Looks up the name in the scripting service and records a surface as a panel reference,
        /// or a stiffener by name as a structure reference. Other objects, a missing service or an
        /// unknown variable leave the position unchanged.
        /// </summary>
        protected static void SetPositionObjectReference(GALDALOR.Commons.StructuralModel.Position position, string scriptableName)
        {
            var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
            if (scriptingService == null || !scriptingService.HasVariable(scriptableName))
                return;

            var posInputObject = scriptingService.GetValue(scriptableName);
            var posInputSurface = posInputObject as SurfaceConceptBase;
            if (posInputSurface != null)
            {
                position.StructureReference.ReferenceSurface = posInputSurface;
                position.StructureReference.ReferenceType = StructureReferenceType.PanelReference;
            }
            else if (posInputObject is Stiffener)
            {
                position.StructureReference.PanelObjectName = scriptableName;
                position.StructureReference.ReferenceType = StructureReferenceType.StructureReference;
            }
        }
        
        /// <summary>
        /// Stores the expression's text, not its evaluated value, as the position coordinate,
        /// together with the axis matching the end reference.
        /// </summary>
        protected static void SetPositionCoordinateReference(GALDALOR.Commons.StructuralModel.Position position, EndReference axis, HullExpression value)
        {
            position.StructureReference.PositionCoordinate = new LengthParameter(value.Expression);
            position.StructureReference.PositionAxis = axis.ToCoordinate();
            position.StructureReference.ReferenceType = StructureReferenceType.CoordinateReference;
        }

        /// <summary>
        /// Adds preview geometry for a limit at a fixed coordinate in metres. It intersects the
        /// first surface concept on the panel with the axis plane at that coordinate. If that
        /// yields no curves, it adds two rectangles spanning bbPart on either side of the plane.
        /// The coordinate is always added to bbb.
        /// </summary>
        protected static bool GetLimitPreview_Meter(EndReference limitRef, double meter, BoundingBox bbPart, BoundingBoxBuilder bbb, List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, Panel panel, SurfaceIntersectionOptions intersectionOptions)
        {
            // Half the gap between the two fallback rectangles, so they sit at meter - 0.01 and
            // meter + 0.01.
            const double overlap = 0.01;
            // Only the polygon count is recorded, so the result says whether fallback rectangles
            // were added.
            int coutintersection_curves = polygons.Count;
            bool isCurveAdded = false;

            // Limit references other than X, Y and Z add no geometry, add nothing to bbb and
            // return false.
            if (limitRef == EndReference.X)
            {
                // Create Dummy Frame part

                var surfacePanel = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (surfacePanel != null)
                {
                    // Example: limitRef X at 12.0 m intersects the panel surface with the plane x
                    // = 12.0. If nothing is found, rectangles at x = 11.99 and x = 12.01 are
                    // added, spanning bbPart's Y and Z range, and bbb gets X = 12.0.
                    PlaneObject selectedGrid = new PlaneObject(EnumCoordinate.X, meter);

                    // Every curve of this one intersection goes into a single group, so it is
                    // trimmed and drawn as a unit.
                    List<Curve> curves = new List<Curve>(surfacePanel.Surface.IntersectPlane("", selectedGrid, (Curve)null, null, intersectionOptions).Select(c => c.Curve));

                    if (curves.Count > 0)
                    {
                        intersectionCurves.Add(curves);
                        isCurveAdded = true;
                    }
                }

                // Rectangles are used only when there is no panel surface or the plane misses it.
                if (!isCurveAdded)
                {
                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(meter - overlap, bbPart.MinPoint.Y, bbPart.MinPoint.Z),
                        new Point3D(meter - overlap, bbPart.MaxPoint.Y, bbPart.MinPoint.Z),
                        new Point3D(meter - overlap, bbPart.MaxPoint.Y, bbPart.MaxPoint.Z),
                        new Point3D(meter - overlap, bbPart.MinPoint.Y, bbPart.MaxPoint.Z),
                    });

                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(meter + overlap, bbPart.MinPoint.Y, bbPart.MinPoint.Z),
                        new Point3D(meter + overlap, bbPart.MaxPoint.Y, bbPart.MinPoint.Z),
                        new Point3D(meter + overlap, bbPart.MaxPoint.Y, bbPart.MaxPoint.Z),
                        new Point3D(meter + overlap, bbPart.MinPoint.Y, bbPart.MaxPoint.Z),
                    });
                }

                // Added whichever representation was chosen, so the limit always constrains the
                // reduced preview box.
                bbb.AddX(meter);
            }
            else if (limitRef == EndReference.Y)
            {
                // Create Dummy Transverse part

                var surfacePanel = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (surfacePanel != null)
                {
                    PlaneObject selectedGrid = new PlaneObject(EnumCoordinate.Y, meter);

                    List<Curve> curves = new List<Curve>(surfacePanel.Surface.IntersectPlane("", selectedGrid, (Curve)null, null, intersectionOptions).Select(c => c.Curve));

                    if (curves.Count > 0)
                    {
                        intersectionCurves.Add(curves);
                        isCurveAdded = true;
                    }
                }

                if (!isCurveAdded)
                {
                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(bbPart.MinPoint.X, meter - overlap, bbPart.MinPoint.Z),
                        new Point3D(bbPart.MaxPoint.X, meter - overlap, bbPart.MinPoint.Z),
                        new Point3D(bbPart.MaxPoint.X, meter - overlap, bbPart.MaxPoint.Z),
                        new Point3D(bbPart.MinPoint.X, meter - overlap, bbPart.MaxPoint.Z),
                    });

                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(bbPart.MinPoint.X, meter + overlap, bbPart.MinPoint.Z),
                        new Point3D(bbPart.MaxPoint.X, meter + overlap, bbPart.MinPoint.Z),
                        new Point3D(bbPart.MaxPoint.X, meter + overlap, bbPart.MaxPoint.Z),
                        new Point3D(bbPart.MinPoint.X, meter + overlap, bbPart.MaxPoint.Z),
                    });
                }

                // Same pattern as the X branch, with the plane y = meter and rectangles spanning
                // bbPart in X and Z.
                bbb.AddY(meter);
            }
            else if (limitRef == EndReference.Z)
            {
                // Create Dummy Waterline part

                var surfacePanel = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (surfacePanel != null)
                {
                    PlaneObject selectedGrid = new PlaneObject(EnumCoordinate.Z, meter);

                    List<Curve> curves = new List<Curve>(surfacePanel.Surface.IntersectPlane("", selectedGrid, (Curve)null, null, intersectionOptions).Select(c => c.Curve));

                    if (curves.Count > 0)
                    {
                        intersectionCurves.Add(curves);
                        isCurveAdded = true;
                    }
                }

                if (!isCurveAdded)
                {
                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(bbPart.MinPoint.X, bbPart.MinPoint.Y, meter - overlap),
                        new Point3D(bbPart.MaxPoint.X, bbPart.MinPoint.Y, meter - overlap),
                        new Point3D(bbPart.MaxPoint.X, bbPart.MaxPoint.Y, meter - overlap),
                        new Point3D(bbPart.MinPoint.X, bbPart.MaxPoint.Y, meter - overlap),
                    });

                    polygons.Add(new List<Point3D>
                    {
                        new Point3D(bbPart.MinPoint.X, bbPart.MinPoint.Y, meter + overlap),
                        new Point3D(bbPart.MaxPoint.X, bbPart.MinPoint.Y, meter + overlap),
                        new Point3D(bbPart.MaxPoint.X, bbPart.MaxPoint.Y, meter + overlap),
                        new Point3D(bbPart.MinPoint.X, bbPart.MaxPoint.Y, meter + overlap),
                    });
                }

                // Same pattern again, with the plane z = meter and rectangles spanning bbPart in X
                // and Y.
                bbb.AddZ(meter);
            }

            // True only when fallback rectangles were appended; adding intersection curves alone
            // returns false.
            return coutintersection_curves != polygons.Count; //Did GetLimitPreview operation actually change the intersection_curves
        }
        /// <summary>
        /// Expression form of the limit preview. A coordinate reference goes to
        /// GetLimitPreview_Meter. An object reference draws the intersection with a referenced
        /// surface, or the referenced path curve, and adds a limit coordinate to bbb when the
        /// geometry is flat in one axis.
        /// </summary>
        protected static bool GetLimitPreview_Expression(EndReference limitRef, HullExpression posExpression, BoundingBox bbPart, BoundingBoxBuilder bbb, List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, Panel panel, SurfaceIntersectionOptions intersectionOptions)
        {
            const double overlap = 0.01;

            int coutintersection_curves = polygons.Count;
            // References that are neither coordinate nor object references add nothing and return
            // false.
            if (limitRef.IsCoordinateRef())
            {
                // A NaN value, for an expression that does not evaluate, draws nothing for this
                // limit.
                if (!double.IsNaN(posExpression.ValueInMillimeter))
                {
                    // The expression value is in millimetres; dividing by 1000 gives the metres
                    // that GetLimitPreview_Meter expects.
                    return GetLimitPreview_Meter(limitRef, posExpression.ValueInMillimeter / 1000, bbPart, bbb, polygons, intersectionCurves, panel, intersectionOptions);
                }

            }
            else if (limitRef.IsObjectRef())
            {
                // The surface check and the path check below are independent, so an object that is
                // both adds geometry from both.
                var surfaceRefFound = posExpression.RefObject as SurfaceConceptBase;
                if (surfaceRefFound != null)
                {
                    if (surfaceRefFound.BoundingBox.IsValid)
                    {
                        //AddLimitBoundingBoxFromSurface 
                        var bb = surfaceRefFound.BoundingBox;
                        // A component under 0.001 marks the surface as flat in that axis, and so
                        // as a frame, transverse or waterline plane.
                        var bbSize = bb.MaxPoint - bb.MinPoint;
                        bool hasIntersectionBetweenBBPartAndRef = false;

                        // Only the first surface concept on the panel is intersected with the
                        // reference.
                        var surfacePanel = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                        if ((surfacePanel != null) && CanIntersectSurfaces(surfacePanel, surfaceRefFound))
                        {
                            // Copies are stored because later trimming and normal offsetting
                            // change curves in place.
                            var refCurves = surfaceRefFound.Surface.GetIntersectionCurves(surfacePanel.Surface, false);
                            if (refCurves.Count > 0)
                            {
                                // When this group is added, it is the last entry of
                                // intersectionCurves; the oblique branch below relies on that.
                                intersectionCurves.Add(refCurves.Select(c => c.CreateCopy()).ToList());
                                hasIntersectionBetweenBBPartAndRef = true;
                            }
                        }

                        //Perpendicular to X
                        if (Math.Abs(bbSize.X) < 0.001)
                        {
                            //Create Dummy Frame surface
                            if (!hasIntersectionBetweenBBPartAndRef)
                            {
                                // Two rectangles straddle the flat reference surface at ±overlap
                                // in X, spanning its Y and Z extent. They are added only when no
                                // real intersection curve was found.
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X - overlap, bb.MinPoint.Y, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X - overlap, bb.MaxPoint.Y, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X - overlap, bb.MaxPoint.Y, bb.MaxPoint.Z),
                                    new Point3D(bb.MinPoint.X - overlap, bb.MinPoint.Y, bb.MaxPoint.Z),
                                });
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X + overlap, bb.MinPoint.Y, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X + overlap, bb.MaxPoint.Y, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X + overlap, bb.MaxPoint.Y, bb.MaxPoint.Z),
                                    new Point3D(bb.MinPoint.X + overlap, bb.MinPoint.Y, bb.MaxPoint.Z),
                                });
                            }
                            // For a flat surface, min equals max within 0.001 in this axis, so
                            // either value serves as the limit.
                            bbb.AddX(bb.MinPoint.X);
                        }
                        //Perpendicular to Y
                        else if (Math.Abs(bbSize.Y) < 0.001)
                        {
                            //Create Dummy Transverse surface
                            if (!hasIntersectionBetweenBBPartAndRef)
                            {
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y - overlap, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y - overlap, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y - overlap, bb.MaxPoint.Z),
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y - overlap, bb.MaxPoint.Z),
                                });
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y + overlap, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y + overlap, bb.MinPoint.Z),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y + overlap, bb.MaxPoint.Z),
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y + overlap, bb.MaxPoint.Z),
                                });
                            }
                            bbb.AddY(bb.MinPoint.Y);
                        }
                        //Perpendicular to Z
                        else if (Math.Abs(bbSize.Z) < 0.001)
                        {
                            //Create Dummy Waterline surface
                            if (!hasIntersectionBetweenBBPartAndRef)
                            {
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y, bb.MinPoint.Z - overlap),
                                    new Point3D(bb.MinPoint.X, bb.MaxPoint.Y, bb.MinPoint.Z - overlap),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y, bb.MaxPoint.Z - overlap),
                                    new Point3D(bb.MaxPoint.X, bb.MinPoint.Y, bb.MaxPoint.Z - overlap),
                                });
                                polygons.Add(new List<Point3D>
                                {
                                    new Point3D(bb.MinPoint.X, bb.MinPoint.Y, bb.MinPoint.Z + overlap),
                                    new Point3D(bb.MinPoint.X, bb.MaxPoint.Y, bb.MinPoint.Z + overlap),
                                    new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y, bb.MaxPoint.Z + overlap),
                                    new Point3D(bb.MaxPoint.X, bb.MinPoint.Y, bb.MaxPoint.Z + overlap),
                                });
                            }
                            bbb.AddZ(bb.MinPoint.Z);
                        }
                        else
                        {
                            // The reference is not axis-aligned. The intersection's own extent is
                            // then tested, and every axis in which the curves are flat becomes a
                            // limit.
                            if (hasIntersectionBetweenBBPartAndRef)
                            {
                                // Reads the group added at the intersection step above, which is
                                // the last one when hasIntersectionBetweenBBPartAndRef is true.
                                var bbCurve = intersectionCurves.Last().GetBoundingBox();
                                var min = bbCurve.MinPoint;
                                var max = bbCurve.MaxPoint;

                                if (Math.Abs(max.X - min.X) < 0.001)
                                {
                                    bbb.AddX(max.X);
                                }
                                if (Math.Abs(max.Y - min.Y) < 0.001)
                                {
                                    bbb.AddY(max.Y);
                                }
                                if (Math.Abs(max.Z - min.Z) < 0.001)
                                {
                                    bbb.AddZ(max.Z);
                                }
                            }
                        }
                    }
                }

                // A referenced object that defines its own path contributes a copy of its curve,
                // whether or not it is flat.
                var posInputPath = posExpression.RefObject as IScantlingsObjectWithPathDefinition;
                if (posInputPath != null)
                {
                    // Skipped when the path's box is not a BoundingBox or is not valid.
                    var bb = posInputPath.Path.GetBoundingBox() as BoundingBox;
                    if (bb != null && bb.IsValid)
                    {
                        intersectionCurves.Add(new List<Curve>() { posInputPath.GetCurve().CreateCopy() });
                        var bbSize = bb.MaxPoint - bb.MinPoint;
                        // Only the first flat axis found, tested in X, Y, Z order, is added to
                        // bbb.
                        if (Math.Abs(bbSize.X) < 0.001)
                        {
                            bbb.AddX(bb.MinPoint.X);
                        }
                        else if (Math.Abs(bbSize.Y) < 0.001)
                        {
                            bbb.AddY(bb.MinPoint.Y);
                        }
                        else if (Math.Abs(bbSize.Z) < 0.001)
                        {
                            bbb.AddZ(bb.MinPoint.Z);
                        }
                    }
                }
            }

            // As in GetLimitPreview_Meter, this reports only whether rectangles were added; added
            // curves leave it false.
            return coutintersection_curves != polygons.Count; //Did GetLimitPreview operation actually change the intersection_curves
        }

        /// <summary>
        /// Refuses to intersect a surface with itself, or with a surface that is part of the same
        /// combined group in either direction. A null argument also gives false.
        /// </summary>
        private static bool CanIntersectSurfaces(SurfaceConceptBase surface1, SurfaceConceptBase surface2)
        {
            if (surface1 == null || surface2 == null)
                return false;
            if (surface1 == surface2)
                return false;

            List<SurfaceConceptBase> combinedList;
            if (surface1.IsCombined(out combinedList) && combinedList.Contains(surface2))
                return false;

            if (surface2.IsCombined(out combinedList) && combinedList.Contains(surface1))
                return false;

            return true;
        }

        /// <summary>
        /// Signature-compatible event handler so value-change events can trigger a redraw.
        /// </summary>
        protected void ValueChanged(object sender, EventArgs e)
        {
            DoPreview();
        }

        /// <summary>
        /// Delegates to the parent view model, which must be set; a null parent throws here.
        /// </summary>
        protected bool TryGetPanelSideForPreviewGraphics(out PanelSides panelSide)
        {
            return _parentViewModel.TryGetPanelSideForPreviewGraphics(out panelSide);
        }

        /// <summary>
        /// A coordinate reference is defined when the expression has a value. An object reference
        /// is defined when it resolves to an object. Any other reference, or a null expression, is
        /// not defined.
        /// </summary>
        protected static bool IsExpressionDefined(HullExpression expression, EndReference endRef)
        {
            if (expression == null)
                return false;

            if (endRef.IsCoordinateRef())
                return (expression.HasValue);

            if (endRef.IsObjectRef())
                return expression.RefObject != null;

            return false;
        }
        #endregion
    }
}
