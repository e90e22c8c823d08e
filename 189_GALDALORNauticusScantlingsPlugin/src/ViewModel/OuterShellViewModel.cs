/*
 * Drives a dialog that defines an outer shell as a list of planar sections: X-position sections,
 * plus a centre-line section at Y = 0. Each section holds rows of points with segment information.
 * Sections can be typed in, added as a centre line, or generated in bulk by intersecting the
 * existing hull surfaces, which fills each section's rows from the intersection curve. Batch edits
 * are wrapped in two nesting counters that suppress preview and value-change handling, followed by
 * one explicit DoPreview that draws 3D pipes and redraws the 2D view of the current section.
 * OnLoaded supplies the 2D drawing host and loads the hull, breadth and replace mode, and
 * WorkspaceChanged messages reload the same state. Apply either follows the base path or replaces
 * the outer shell on the current structural part.
 */
#define ENABLE_TRACING
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Extensions;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using DynamicGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using System.Threading;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.HullGeometry;
using System.Linq.Expressions;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using Math = System.Math;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The section list and the selected section are the wizard's working state; _justApplied,
    /// Preview, View3D and the apply pipeline used here are inherited, since this class does not
    /// declare them.
    /// </summary>
    public class OuterShellViewModel : CreateSurfaceBaseViewModel
    {
        #region Private Fields

        /// <summary>
        /// Set only by OnLoaded; while it is null, Update2DView and Initialize2DView return without
        /// drawing.
        /// </summary>
        private DrawingHost _drawingHost;
        /// <summary>
        /// Surfaces of the current outer shell, reloaded on load and on workspace change; a
        /// non-empty list enables filling new sections from intersections and the hull-form
        /// command.
        /// </summary>
        private List<SurfaceConceptBase> _existingHull;

        /// <summary>
        /// Half of the main dimension B in metres, or null when ship data or main dimensions are
        /// missing; passed straight to the intersection helper.
        /// </summary>
        private double? _breadthHalf;

        private bool _isReplaceHullFormMode;
        /// <summary>
        /// Nesting counters rather than flags, so overlapping Begin/End pairs keep handling
        /// suspended until the outermost End; any value above zero means suspended.
        /// </summary>
        private int _valueChangedSuspensionCounter;
        private int _previewSuspensionCounter;
        /// <summary>
        /// Section shown in the point grid and the 2D view; it may be null, and setting it through
        /// the property raises all dependent notifications.
        /// </summary>
        private OuterShellViewModel_PositionWithPoints _currentCurve;

        // commands
        private DelegateCommand _addNewXPosCommand;
        private DelegateCommand _addCentreLineCommand;
        private DelegateCommand _addXPositionsFromHullFormCommand;
        private DelegateCommand _deleteXPosCommand;
        private DelegateCommand _insertRowCommand;
        private DelegateCommand _clearDataCommand;

        #endregion

        #region Public API

        /// <summary>
        /// X sections are kept in ascending position order by InsertXPosSorted, and non-X sections
        /// are inserted at index 0; its CollectionChanged handler hooks the Points list of every
        /// added section.
        /// </summary>
        public ObservableCollection<OuterShellViewModel_PositionWithPoints> Curves { get; } = new ObservableCollection<OuterShellViewModel_PositionWithPoints>();
        /// <summary>
        /// Input box for a typed X position; AddNewXPos reads it and then clears it.
        /// </summary>
        public HullExpression NewXPos { get; } = new HullExpression
        {
            Direction = EnumCoordinate.X
        };

        /// <summary>
        /// The initial ValueChanged call runs before the collection handler is attached and before
        /// any drawing host exists, so it draws no pipes and no 2D figures.
        /// </summary>
        public OuterShellViewModel()
        {
            // Default values
            Name = "HULL";
            PosCode = EnumSurfaceFunctionType.OUTERSHELL;

            ValueChanged(null, null);

            Curves.CollectionChanged += Curves_CollectionChanged;

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The subscription is skipped when no event aggregator is registered, and hull or mode
            // updates then come only from OnLoaded.
            eventAggregator?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }


        /// <summary>
        /// When true, Apply replaces the existing outer shell and CloseDialogue closes the "Replace
        /// Outer shell" dialog; the change notification fires only on a real change.
        /// </summary>
        public bool IsReplaceHullFormMode
        {
            get => _isReplaceHullFormMode;
            set
            {
                if (value == _isReplaceHullFormMode)
                    return;

                _isReplaceHullFormMode = value;

                RaisePropertyChanged(() => IsReplaceHullFormMode);
            }
        }

        #endregion

        #region Private API

        /// <summary>
        /// The first point only starts the curve, so it has no incoming segment; every later point
        /// gets one. Null or empty sections are left untouched.
        /// </summary>
        private static void SetSegmentAvailable(OuterShellViewModel_PositionWithPoints xPos)
        {
            if (xPos is not null && xPos.Points.Any())
            {
                xPos.Points[0].IsSegmentAvailable = false;
                for (int i = 1; i < xPos.Points.Count; i++)
                    xPos.Points[i].IsSegmentAvailable = true;
            }
        }

        /// <summary>
        /// Connects the row's value-change callback to ValueChanged, so edits to A, B or segment
        /// data trigger a preview.
        /// </summary>
        private void OnPointAdded(OuterShellViewModel_PointWithSegmentInfo point)
        {
            point.SetValueChanged(ValueChanged);
        }

        /// <summary>
        /// Only Add and Remove are handled; any other action, such as the Reset raised by Clear,
        /// only clears _justApplied.
        /// </summary>
        private void Curves_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _justApplied = false;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IEnumerable<OuterShellViewModel_PositionWithPoints> newXPositions = e.NewItems.OfType<OuterShellViewModel_PositionWithPoints>();
                foreach (OuterShellViewModel_PositionWithPoints newItem in newXPositions)
                {
                    // From here on, rows added to this section are wired through
                    // Points_CollectionChanged.
                    newItem.Points.CollectionChanged += Points_CollectionChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Removing a section redraws the preview at once when preview is on; during
                // XPosModified this is suppressed by the preview counter.
                if (Preview)
                    DoPreview();
            }
        }

        /// <summary>
        /// Runs for any hooked section's Points list, but segment flags are recomputed on
        /// CurrentCurve rather than on the sender list.
        /// </summary>
        private void Points_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _justApplied = false;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // The cast assumes every row in a Points list is an
                // OuterShellViewModel_PointWithSegmentInfo.
                foreach (OuterShellViewModel_PointWithSegmentInfo newItem in e.NewItems)
                {
                    OnPointAdded(newItem);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (Preview)
                    DoPreview();
            }
            SetSegmentAvailable(CurrentCurve);
        }

        /// <summary>
        /// Re-entry guard: the value-changed counter is raised around DoPreview, so value
        /// notifications fired while the preview is built do not start another preview.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            if (IsValueChangedSuspended) return;

            _justApplied = false;

            BeginSuspendValueChanged();
            try
            {
                DoPreview();
            }
            finally
            {
                EndSuspendValueChanged();
            }
        }

        /// <summary>
        /// Handles an X section's position expression changing. It removes and reinserts the
        /// section to keep ascending order, then reselects it, and draws once at the end.
        /// </summary>
        private void XPosModified(object sender, EventArgs e)
        {
            if (IsValueChangedSuspended)
            {
                return;
            }

            _justApplied = false;

            OuterShellViewModel_PositionWithPoints currentXPos = CurrentCurve;
            // Suspending preview keeps the Remove handler and the CurrentCurve setter from drawing
            // intermediate states.
            BeginSuspendPreview();
            Curves.Remove(currentXPos);
            InsertXPosSorted(currentXPos);
            // Reassigning raises the dependent property notifications; its Update2DView is skipped
            // while preview is suspended, and the DoPreview below redraws.
            CurrentCurve = currentXPos;

            RaisePropertyChanged(nameof(Curves));
            EndSuspendPreview();
            DoPreview();
        }

        /// <summary>
        /// True while any BeginSuspendValueChanged call has no matching End.
        /// </summary>
        private bool IsValueChangedSuspended
        {
            get { return _valueChangedSuspensionCounter > 0; }
        }
        public void BeginSuspendValueChanged()
        {
            Interlocked.Add(ref _valueChangedSuspensionCounter, 1);
        }
        public void EndSuspendValueChanged()
        {
            Interlocked.Add(ref _valueChangedSuspensionCounter, -1);
        }

        /// <summary>
        /// True while any BeginSuspendPreview call has no matching End; DoPreview and Update2DView
        /// both return early then.
        /// </summary>
        private bool IsPreviewSuspended
        {
            get { return _previewSuspensionCounter > 0; }
        }
        public void BeginSuspendPreview()
        {
            Interlocked.Add(ref _previewSuspensionCounter, 1);
        }
        /// <summary>
        /// Pass doPreview as true to redraw immediately; the preview then runs only if this End
        /// brought the counter back to zero.
        /// </summary>
        public void EndSuspendPreview(bool doPreview = false)
        {
            Interlocked.Add(ref _previewSuspensionCounter, -1);

            if (doPreview) DoPreview();
        }

        /// <summary>
        /// Converts every section that yields a Curve. When Preview is on, it draws each valid
        /// curve with at least two sampled points as a pipe inside one 3D preview session. The 2D
        /// view is redrawn even when Preview is off.
        /// </summary>
        protected override void DoPreview()
        {
            if (IsPreviewSuspended) return;

            var curves = GetCurves();

            if (Preview)
            {
                using (new Build3DPreviewSession(View3D))
                {
                    foreach (var curve in curves)
                    {
                        if (curve.IsValid())
                        {
                            var points = GetPointsForPreview(curve);
                            if (points.Count > 1)
                            {
                                View3D?.PreviewPipe(points, "Preview");
                            }
                        }
                    }
                }
            }

            Update2DView();
        }

        /// <summary>
        /// Sections whose TryGetCurve fails, for example incomplete ones, are skipped without
        /// notice, so the preview can show fewer curves than there are sections.
        /// </summary>
        private List<Curve> GetCurves()
        {
            var curves = new List<Curve>();

            foreach (var xPos in Curves)
            {
                if (xPos.TryGetCurve(out Curve curve))
                {
                    curves.Add(curve);
                }
            }

            return curves;
        }

        /// <summary>
        /// Starts with the first curve point, then appends each segment in turn. A segment with
        /// more than five curve points contributes those points. A shorter one is sampled with
        /// GetPointList3D(10, false), and the first sample is dropped because the running list
        /// already holds the point the segment starts from.
        /// </summary>
        private static List<Point3D> GetPointsForPreview(Curve curve)
        {
            if (curve is not null && curve.Segments.Count > 0 && curve.CurvePoints.Count >= 2)
            {
                List<Point3D> points = new List<Point3D>();

                points.Add(curve.CurvePoints[0].Point3D);

                foreach (CurveSegment segment in curve.Segments)
                {
                    var curvePointsOnSegment = segment.GetCurvePointsOnSegment();

                    if (curvePointsOnSegment.Count > 5)
                        points.AddRange(curvePointsOnSegment.Select(cp => cp.Point3D));
                    else
                    {
                        var pointsOnSegment = segment.GetPointList3D(10, false);
                        pointsOnSegment.RemoveAt(0);
                        points.AddRange(pointsOnSegment);
                    }
                }
                return points;
            }
            // Null curves, curves without segments and curves with fewer than two points give an
            // empty list, which DoPreview skips.
            return new List<Point3D>();
        }

        #endregion


        #region Define Outer shell from hull form

        /// <summary>
        /// Computed from _existingHull, so callers raise its change notification by hand after
        /// reloading the hull.
        /// </summary>
        public bool CanDefinePositionsFromHullForm
        {
            get
            {
                return _existingHull?.Count > 0;
            }
        }



        #endregion

        #region Properties

        /// <summary>
        /// The setter has no equality check; each assignment, including the same value, raises six
        /// notifications and redraws the 2D view.
        /// </summary>
        public OuterShellViewModel_PositionWithPoints CurrentCurve
        {
            get
            {
                return _currentCurve;
            }
            set
            {
                _currentCurve = value;
                RaisePropertyChanged(nameof(CurrentCurve));
                RaisePropertyChanged(nameof(CurrentPoints));
                RaisePropertyChanged(nameof(CurrentPosValue));
                RaisePropertyChanged(nameof(IsAnyCurrentPosition));
                RaisePropertyChanged(nameof(CurrentFirstCoordinate));
                RaisePropertyChanged(nameof(CurrentSecondCoordinate));

                Update2DView();
            }
        }

        /// <summary>
        /// With no current section this returns a fresh empty collection each time, so rows added
        /// to it are lost.
        /// </summary>
        public ObservableCollection<OuterShellViewModel_PointWithSegmentInfo> CurrentPoints
        {
            get
            {
                return CurrentCurve?.Points ?? new ObservableCollection<OuterShellViewModel_PointWithSegmentInfo>();
            }
        }

        public bool IsAnyCurrentPosition => CurrentCurve != null;

        /// <summary>
        /// With no current section this returns a new empty expression, so the bound position
        /// editor is never null.
        /// </summary>
        public HullExpression CurrentPosValue
        {
            get
            {
                return CurrentCurve?.Position ?? new HullExpression();
            }
        }
        /// <summary>
        /// Axis names for the point grid headers come from the current section, and are null when
        /// none is selected.
        /// </summary>
        public string CurrentFirstCoordinate
        {
            get
            {
                return CurrentCurve?.FirstCoordinateName;
            }
        }

        public string CurrentSecondCoordinate
        {
            get
            {
                return CurrentCurve?.SecondCoordinateName;
            }
        }

        #endregion

        #region Commands

        #region AddNewXPos

        public DelegateCommand AddNewXPosCommand
        {
            get
            {
                if (_addNewXPosCommand == null)
                {
                    // The command's can-execute check always passes; validity is checked inside
                    // AddNewXPos, which returns silently on invalid input.
                    _addNewXPosCommand = new DelegateCommand(AddNewXPos, CanAddNewXPos_Command);
                }
                return _addNewXPosCommand;
            }
        }

        public DelegateCommand AddCentreLineCommand
        {
            get
            {
                if (_addCentreLineCommand == null)
                {
                    _addCentreLineCommand = new DelegateCommand(AddCentreLine, CanAddCentreLine);
                }
                return _addCentreLineCommand;
            }
        }

        public DelegateCommand AddXPositionsFromHullFormCommand
        {
            get
            {
                if (_addXPositionsFromHullFormCommand == null)
                {
                    // Always enabled; AddXPositionsFromHullForm itself returns when no hull
                    // surfaces are loaded.
                    _addXPositionsFromHullFormCommand = new DelegateCommand(AddXPositionsFromHullForm, () => true);
                }
                return _addXPositionsFromHullFormCommand;
            }
        }

        /// <summary>
        /// The input is cleared even when AddNewPos returns null because the intersection gave
        /// fewer than two points, so a rejected position leaves no section and an empty input.
        /// </summary>
        private void AddNewXPos()
        {
            if (!CanAddNewXPos())
                return;

            try
            {
                AddNewXPos(NewXPos.ExpressionUI);
                NewXPos.ExpressionUI = "";

                RaisePropertyChanged(nameof(Curves));
                RaisePropertyChanged(nameof(CurrentCurve));
                RaisePropertyChanged(nameof(CurrentPosValue));
                RaisePropertyChanged(nameof(CurrentPoints));
                RaisePropertyChanged(nameof(CurrentFirstCoordinate));
                RaisePropertyChanged(nameof(CurrentSecondCoordinate));

            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every section from the hull with both counters raised, so the many AddNewPos
        /// calls inside neither preview nor redraw. The counters are released in finally, followed
        /// by a single DoPreview. After an exception the sections created so far are kept and a
        /// warning is logged.
        /// </summary>
        private void AddXPositionsFromHullForm()
        {
            if (!CanDefinePositionsFromHullForm)
                return;

            BeginSuspendPreview();
            BeginSuspendValueChanged();
            try
            {
                AddXPositionsFromHull();
            }
            catch (Exception ex)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Outer shell wizard: An unknown error occured when intersecting the hull form.", ex);
            }
            finally
            {
                EndSuspendPreview();
                EndSuspendValueChanged();
            }

            DoPreview();
            // Cleared after the preview, so Apply becomes possible again for the regenerated
            // sections.
            _justApplied = false;

            RaisePropertyChanged(nameof(Curves));
            RaisePropertyChanged(nameof(CurrentCurve));
            RaisePropertyChanged(nameof(CurrentPosValue));
            RaisePropertyChanged(nameof(CurrentPoints));
            RaisePropertyChanged(nameof(CurrentFirstCoordinate));
            RaisePropertyChanged(nameof(CurrentSecondCoordinate));
        }

        /// <summary>
        /// Adds a Y = 0 section named "0m"; CanAddCentreLine allows this only while no non-X
        /// section exists, so there is at most one.
        /// </summary>
        private void AddCentreLine()
        {
            if (!CanAddCentreLine())
                return;

            try
            {
                AddNewPos(EnumCoordinate.Y, "0m");

                RaisePropertyChanged(nameof(Curves));
                RaisePropertyChanged(nameof(CurrentCurve));
                RaisePropertyChanged(nameof(CurrentPosValue));
                RaisePropertyChanged(nameof(CurrentPoints));
                RaisePropertyChanged(nameof(CurrentFirstCoordinate));
                RaisePropertyChanged(nameof(CurrentSecondCoordinate));
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
            }
        }

        private static bool CanAddNewXPos_Command()
        {
            return true;
        }

        private bool CanAddNewXPos()
        {
            return CanAddNewXPos(NewXPos);
        }

        /// <summary>
        /// Needs a value and no existing X section within 0.1 mm; Y sections are ignored. Example:
        /// with an X section at 10000 mm, 10000.05 mm is rejected (difference 0.05) and 10000.2 mm
        /// is accepted.
        /// </summary>
        private bool CanAddNewXPos(HullExpression pos)
        {
            return
                pos.HasValue &&
                (
                    !Curves.Any() ||
                    Curves.All(x => !x.IsX || Math.Abs(x.Position.ValueInMillimeter - pos.ValueInMillimeter) > 0.1)
                );
        }

        /// <summary>
        /// True when every section is an X section, which includes an empty list.
        /// </summary>
        private bool CanAddCentreLine()
        {
            return
                Curves.All(c => c.IsX);
        }

        private OuterShellViewModel_PositionWithPoints AddNewXPos(string xPos, double? yFlatBottomMax = null)
        {
            return AddNewPos(EnumCoordinate.X, xPos, yFlatBottomMax);
        }

        /// <summary>
        /// Builds a section for the given axis and value. When hull surfaces exist, it intersects
        /// them and returns null, adding nothing, if fewer than two curve points result. Without a
        /// hull, an empty section is added for manual input. The new section becomes current, and a
        /// full preview runs only when a hull exists.
        /// </summary>
        private OuterShellViewModel_PositionWithPoints AddNewPos(EnumCoordinate coordinate, string value, double? yFlatBottomMax = null)
        {
            OuterShellViewModel_PositionWithPoints newPos = new OuterShellViewModel_PositionWithPoints(coordinate);
            newPos.Position.ExpressionUI = value;

            if (_existingHull?.Count > 0)
            {
                Curve intersectionCurve = CreateIntersectionCurve(coordinate, newPos, yFlatBottomMax);

                if (intersectionCurve is null || intersectionCurve.CurvePoints.Count < 2)
                    return null;

                // The counters keep the row additions below from firing previews while the section
                // is still being built.
                BeginSuspendPreview();
                BeginSuspendValueChanged();
                try
                {
                    foreach (var curvePoint in intersectionCurve.CurvePoints)
                    {
                        OuterShellViewModel_PointWithSegmentInfo xRow = new OuterShellViewModel_PointWithSegmentInfo();
                        // Coordinates come in metres and are scaled to millimetres. An X first
                        // coordinate keeps its sign, while any other coordinate is clamped at
                        // zero. Example: Y = -0.0003 m gives 0 mm and Y = 4.25 m gives 4250 mm.
                        var a = (newPos.FirstCoordinate == EnumCoordinate.X) ? curvePoint.GetCoordinate(newPos.FirstCoordinate) * 1000 : Math.Max(curvePoint.GetCoordinate(newPos.FirstCoordinate), 0) * 1000;
                        var b = Math.Max(curvePoint.GetCoordinate(newPos.SecondCoordinate), 0) * 1000;

                        // X values use the frame expression when the frame table yields one
                        // containing '#'. Otherwise they are written in millimetres with at most
                        // one decimal in invariant culture, e.g. 12345.67 becomes "12345.7mm".
                        if (newPos.FirstCoordinate == EnumCoordinate.X && TryGetFrameExpression(a, out var frameExpression))
                            xRow.A.ExpressionUI = frameExpression;
                        else
                            xRow.A.ExpressionUI = a.ToString("0.#", CultureInfo.InvariantCulture) + "mm";
                        xRow.B.ExpressionUI = b.ToString("0.#", CultureInfo.InvariantCulture) + "mm";

                        // The segment type comes from the intersection segment that ends at this
                        // point. The first point has no such segment and defaults to Spline, and
                        // SetSegmentAvailable later marks it as having no segment anyway.
                        var segment = intersectionCurve.Segments.FirstOrDefault(s => s.EndPoint == curvePoint);
                        if (segment != null)
                        {
                            if (segment.IsSegmentStraight(false))
                                xRow.SegmentType = OuterShellViewModel_SegmentTypes.Straight;
                            else
                                xRow.SegmentType = OuterShellViewModel_SegmentTypes.Spline;
                        }
                        else
                        {
                            xRow.SegmentType = OuterShellViewModel_SegmentTypes.Spline;
                        }

                        if (curvePoint.IsKnucklePoint())
                            xRow.IsKnuckle = true;

                        newPos.Points.Add(xRow);

                        // newPos is not in Curves yet, so Points_CollectionChanged is not
                        // subscribed for it and the value callback must be wired here directly.
                        OnPointAdded(xRow);
                    }

                    // When a run of rows fits a circle arc, the interior rows between startIndex
                    // and endIndex are removed, highest index first, so lower indices stay valid.
                    // The end row then becomes a Radius segment. Example: start 2, end 6 removes
                    // rows 5, 4 and 3.
                    if (newPos.CanBeModelledAsCircleArc(out var startIndex, out var endIndex, out var radius))
                    {
                        // The reference is taken before the removals because the end row's index
                        // shifts down as rows are removed.
                        var pointInRadius = newPos.Points[endIndex];
                        for (int i = endIndex - 1; i > startIndex; i--)
                        {
                            newPos.Points.RemoveAt(i);
                        }

                        pointInRadius.SegmentType = OuterShellViewModel_SegmentTypes.Radius;
                        pointInRadius.Radius.ExpressionUI = radius.Expression;
                    }

                    SetSegmentAvailable(newPos);
                }
                finally
                {
                    EndSuspendPreview();
                    EndSuspendValueChanged();
                }
            }

            // Only X sections resort themselves when their position expression changes.
            if (newPos.IsX)
            {
                newPos.Position.ValueChanged += XPosModified;
            }

            // X sections go into the position order; the centre-line section goes to the front.
            if (newPos.IsX)
                InsertXPosSorted(newPos);
            else
                Curves.Insert(0, newPos);
            CurrentCurve = newPos;

            if (_existingHull?.Count > 0)
                DoPreview();
            else
                Update2DView();

            return newPos;
        }

        /// <summary>
        /// The section position is converted from millimetres to metres for the helper, together
        /// with the optional flat-bottom Y limit and the half breadth.
        /// </summary>
        private Curve CreateIntersectionCurve(EnumCoordinate coordinate, OuterShellViewModel_PositionWithPoints newPos, double? yFlatBottomMax = null)
            => IntersectOuterShellHelper.CreateIntersectionCurve(_existingHull, coordinate, newPos.Position.ValueInMillimeter / 1000, yFlatBottomMax, _breadthHalf);

        /// <summary>
        /// Union of the minimum and maximum corners of every hull surface's bounding box, in
        /// metres; null when there is no hull.
        /// </summary>
        private BoundingBox GetExistingHullBoundingBox()
        {
            if (_existingHull == null || !_existingHull.Any())
            {
                return null;
            }

            var box = new BoundingBox();
            box.Reset();

            foreach (var surface in _existingHull)
            {
                var sbox = surface.BoundingBox;
                box.Update(sbox.MinPoint);
                box.Update(sbox.MaxPoint);
            }

            return box;
        }

        /// <summary>
        /// Returns false when there is no frame table. Otherwise it converts the frame number at
        /// the position and reports success only if the text contains '#', which the callers take
        /// as a frame-based expression.
        /// </summary>
        private static bool TryGetFrameExpression(double valueInMillimeter, out string frameExpression)
        {
            var frameTable = FrameTable.Plugin.Model.FrameTable.CurrentInstance();
            if (frameTable == null)
            {
                frameExpression = null;
                return false;
            }

            frameExpression = FrameUtils.FrameToFrameExpression(frameTable.GetFrameNoAtPos(valueInMillimeter));

            return frameExpression.Contains('#');
        }

        /// <summary>
        /// Rebuilds all sections. It clears the list, adds the centre line, and takes the X range
        /// from it. It then steps about five frames at a time from xMin to 2000 mm short of xMax,
        /// snapping to frame numbers divisible by five. The flat-bottom ends are inserted when they
        /// are found, and a position whose intersection fails is retried one to three frames away.
        /// </summary>
        private void AddXPositionsFromHull()
        {
            MouseCursor.SetBusyState();
            Curves.Clear();

            AddNewPos(EnumCoordinate.Y, "0m");

            // With the centre line current, the range is the min and max of its A values in
            // millimetres; with no current section the hull bounding box is used.
            GetXInterval(CurrentCurve, out var xMin, out var xMax);

            DefineMidshipPositions(out var xMidShipAftPos, out var xMidShipFwdPos, out var yFlatBottomMax);

            var nextPos = GetHullExpressionWithFrameNumber(xMin);
            var firstPos = nextPos;
            // The last station is placed 2000 mm aft of the forward extent.
            var lastPos = GetHullExpressionWithFrameNumber(xMax - 2000);

            // Midpoint between the first and last stations; a failure beyond it ends the stepping
            // loop.
            var middelX = ((lastPos.ValueInMillimeter + firstPos.ValueInMillimeter) / 2.0);

            bool previousShipMidXPos = false;
            while (nextPos.ValueInMillimeter < lastPos.ValueInMillimeter)
            {
                var currentPos = nextPos;
                // Candidate five frames forward. hasCleanFrameNumber is true only for plain "#n"
                // expressions, and frameNoRoundedDown then holds n + 5.
                nextPos = GetNextExpression(currentPos, 5, false, out var hasCleanFrameNumber, out var frameNoRoundedDown);

                // When this step would jump over the aft end of the flat bottom (1 mm tolerance),
                // that end is used instead, and the next step goes straight to its forward end.
                if (xMidShipAftPos != null && currentPos.ValueInMillimeter < xMidShipAftPos.ValueInMillimeter + 1 && nextPos.ValueInMillimeter > xMidShipAftPos.ValueInMillimeter)
                {
                    currentPos = xMidShipAftPos;
                    if (xMidShipFwdPos != null)
                        nextPos = xMidShipFwdPos;
                }

                // Snaps to frames divisible by five. Example: from "#12" the candidate is frame
                // 17, which rounds to 15, so the current station becomes "#10" (unless it is the
                // first or the forward midship station) and the next becomes "#15". Offset
                // expressions such as "#n+o" always take this path.
                var nearestFrameNumber = RoundToNearestFive(frameNoRoundedDown);
                if (!hasCleanFrameNumber || nearestFrameNumber != frameNoRoundedDown)
                {
                    if (!ReferenceEquals(currentPos, firstPos) && !ReferenceEquals(currentPos, xMidShipFwdPos))
                    {
                        currentPos = new HullExpression { ExpressionUI = "#" + (nearestFrameNumber - 5) };
                    }

                    nextPos = new HullExpression { ExpressionUI = "#" + nearestFrameNumber };
                }

                // The loop ends once the next station would lie more than 2000 mm beyond the last
                // station; smaller overshoots are still processed.
                var delta = lastPos.ValueInMillimeter - nextPos.ValueInMillimeter;
                if (delta < 0)
                {
                    if (delta < -2000)
                        break;
                }

                // The flat-bottom Y limit is passed only for the two midship stations, and is null
                // otherwise.
                var yfb = (xMidShipAftPos != null && (ReferenceEquals(currentPos, xMidShipAftPos) || ReferenceEquals(currentPos, xMidShipFwdPos))) ? yFlatBottomMax : null;

                // On failure, the code first tries up to three frames aft and keeps the first one
                // accepted. In the aft half it also tries up to three frames forward, so two
                // stations can replace one. In the forward half the loop then stops.
                if (AddNewXPos(currentPos.ExpressionUI, yfb) == null)
                {
                    previousShipMidXPos = currentPos.ValueInMillimeter > middelX;
                    for (int i = 1; i <= 3; i++)
                    {
                        var altPos = GetNextExpression(currentPos, -i);
                        if (altPos != null && CanAddNewXPos(altPos))
                        {
                            AddNewXPos(altPos.ExpressionUI);
                            break;
                        }
                    }

                    if (!previousShipMidXPos)
                    {
                        for (int i = 1; i <= 3; i++)
                        {
                            var altPos = GetNextExpression(currentPos, i);
                            if (altPos != null && CanAddNewXPos(altPos))
                            {
                                AddNewXPos(altPos.ExpressionUI);
                                break;
                            }
                        }
                    }
                }

                if (previousShipMidXPos)
                    break;
            }

            // The last station is added only when the loop was not stopped by a failure in the
            // forward half.
            if (!previousShipMidXPos)
            {
                if (AddNewXPos(lastPos.ExpressionUI) == null)
                {
                    // GetNextExpression returns a value on every path, so this loop stops at the
                    // candidate one frame aft of lastPos, which is added only if no X section lies
                    // within 0.1 mm.
                    HullExpression altPos = null;
                    for (int i = 1; i <= 3; i++)
                    {
                        altPos = GetNextExpression(lastPos, -i);
                        if (altPos != null)
                            break;
                    }

                    if (altPos != null && CanAddNewXPos(altPos))
                        AddNewXPos(altPos.ExpressionUI);
                }
            }
        }

        private void GetXInterval(OuterShellViewModel_PositionWithPoints currentCurve, out double xMin, out double xMax)
        {
            if (currentCurve == null)
            {
                var bbox = GetExistingHullBoundingBox();
                xMin = bbox.MinPoint.X * 1000;
                xMax = bbox.MaxPoint.X * 1000;
                return;
            }

            var points = CurrentCurve.Points;
            xMin = points.Min(p => p.A.ValueInMillimeter);
            xMax = points.Max(p => p.A.ValueInMillimeter);
        }

        /// <summary>
        /// Rounds to the nearest multiple of five: 17 gives 15, 18 gives 20, and -7 gives -5.
        /// Integer input never falls exactly halfway, so the midpoint rounding mode does not
        /// matter.
        /// </summary>
        private static int RoundToNearestFive(int frameNo)
        {
            return (int)(Math.Round(frameNo / 5.0) * 5);
        }

        /// <summary>
        /// Finds hull vertices at Z = 0 within Tolerance.Snap1D. Their largest Y is the flat-bottom
        /// edge, and it must reach at least half the largest surface bounding-box Y; for a largest
        /// Y of 16 m, an edge at 9 m passes. The aft and forward X of vertices on that edge become
        /// the midship stations.
        /// </summary>
        private void DefineMidshipPositions(out HullExpression xMidShipAftPos, out HullExpression xMidShipFwdPos, out double? yFlatBottomMax)
        {
            xMidShipAftPos = null;
            xMidShipFwdPos = null;
            yFlatBottomMax = null;

            var zPoints0 = _existingHull
                .SelectMany(s => s.Surface.Vertices)
                .Select(v => v.Point)
                .Where(v => Math.Abs(v.Z) < Tolerance.Snap1D)
                .ToList();

            if (!zPoints0.Any())
                return;

            double breadthMax = _existingHull
                .Max(s => s.BoundingBox.MaxPoint.Y);

            yFlatBottomMax = zPoints0.Max(p => p.Y);
            // On this early return yFlatBottomMax stays set while both stations stay null; the
            // caller uses the limit only when the aft station exists.
            if (yFlatBottomMax < breadthMax / 2.0)
                return;

            double yFlatBottomMaxValue = yFlatBottomMax.Value;
            var zPoints = zPoints0
                .Where(p => Math.Abs(p.Y - yFlatBottomMaxValue) < Tolerance.Snap1D)
                .ToList();

            // At least two edge vertices are needed so that an aft and a forward end can be taken.
            if (zPoints.Count > 1)
            {
                var xMidShipAft = zPoints.GetObjectWithMinValue(p => p.X).X * 1000;
                var xMidShipFwd = zPoints.GetObjectWithMaxValue(p => p.X).X * 1000;

                xMidShipAftPos = GetHullExpressionWithFrameNumber(xMidShipAft);
                xMidShipFwdPos = GetHullExpressionWithFrameNumber(xMidShipFwd);
            }
        }

        /// <summary>
        /// Prefers a frame expression, and falls back to a millimetre string with at most one
        /// decimal.
        /// </summary>
        private static HullExpression GetHullExpressionWithFrameNumber(double xInMillimeter)
        {
            if (TryGetFrameExpression(xInMillimeter, out var frameExpression))
            {
                return new HullExpression { ExpressionUI = frameExpression };
            }

            return new HullExpression { ExpressionUI = xInMillimeter.ToString("0.#", CultureInfo.InvariantCulture) + "mm" };
        }

        private static HullExpression GetNextExpression(HullExpression currentExpression, int deltaFrame)
        {
            return GetNextExpression(currentExpression, deltaFrame, false, out _, out _);
        }

        /// <summary>
        /// Parses "#n+o", "#n-o", "#-n-o", "#-n" and "#n", and shifts the frame by deltaFrame while
        /// keeping any offset unless roundDownToNearestFrame is set. Example: "#-12-300" splits
        /// into three parts on '-', is rebuilt as "-12" and "300", and with delta 5 becomes frame
        /// -7 with offset 300. frameNoRoundedDown stays -1000 when no frame number is parsed.
        /// </summary>
        private static HullExpression GetNextExpression(HullExpression currentExpression, int deltaFrame, bool roundDownToNearestFrame, out bool hasCleanFrameNumber, out int frameNoRoundedDown)
        {
            frameNoRoundedDown = -1000;
            hasCleanFrameNumber = false;

            HullExpression nextPos = new HullExpression();
            nextPos.Direction = EnumCoordinate.X;

            string[] split1 = currentExpression.Expression.Split('+');
            string[] split2 = currentExpression.Expression.Split('-');
            // A leading minus sign on the frame number gives three parts; the first two are joined
            // again so the frame keeps its sign.
            if (split2.Length == 3)
            {
                split2 = new string[]
                {
                    "-" + split2[1],
                    split2[2]
                };
            }
            else if (split2.Length == 2 && split2[0] == "#")
            {
                split2 = new string[]
                {
                    "-" + split2[1]
                };
            }

            // A '+' offset takes precedence when both separators are present.
            if (split1.Length == 2)
            {
                split1[0] = split1[0].Trim('#');
                if (Int32.TryParse(split1[0], out int splitFrameNumber))
                {
                    frameNoRoundedDown = splitFrameNumber + deltaFrame;
                    if (roundDownToNearestFrame)
                    {
                        nextPos.ExpressionUI = FrameUtils.FrameToFrameExpression("#" + frameNoRoundedDown.ToString());
                    }
                    else
                    {
                        nextPos.ExpressionUI = FrameUtils.FrameToFrameExpression("#" + (splitFrameNumber + deltaFrame) + "+" + split1[1]);
                    }
                    return nextPos;
                }
            }
            else if (split2.Length == 2)
            {
                split2[0] = split2[0].Trim('#');
                if (Int32.TryParse(split2[0], out int splitFrameNumber))
                {
                    frameNoRoundedDown = splitFrameNumber + deltaFrame;
                    if (roundDownToNearestFrame)
                    {
                        nextPos.ExpressionUI = FrameUtils.FrameToFrameExpression("#" + frameNoRoundedDown.ToString());
                    }
                    else
                    {
                        nextPos.ExpressionUI = FrameUtils.FrameToFrameExpression("#" + (splitFrameNumber + deltaFrame) + "-" + split2[1]);
                    }
                    return nextPos;
                }
            }
            else
            {
                // Only the plain-frame form sets hasCleanFrameNumber.
                if (currentExpression.Expression.Contains("#"))
                {
                    if (Int32.TryParse(currentExpression.Expression.Trim('#'), out int intValue))
                    {
                        hasCleanFrameNumber = true;
                        frameNoRoundedDown = intValue + deltaFrame;
                        nextPos.ExpressionUI = FrameUtils.FrameToFrameExpression("#" + frameNoRoundedDown.ToString());
                        return nextPos;
                    }
                }
            }


            // No previous step to derive the increment from, so a step of 10 meters is used.
            nextPos.ExpressionUI = (currentExpression.ValueInMillimeter + 10000).ToString("0", CultureInfo.InvariantCulture) + "mm";
            return nextPos;
        }

        #endregion

        #region Insert X-position

        /// <summary>
        /// Inserts before the first X section with a larger position; non-X sections are skipped in
        /// the comparison, and equal positions go after. Example: [Y, 5000, 12000] with 8000
        /// inserted lands at index 2.
        /// </summary>
        private void InsertXPosSorted(OuterShellViewModel_PositionWithPoints newPos)
        {
            for (int i = 0; i < Curves.Count; i++)
            {
                OuterShellViewModel_PositionWithPoints curve = Curves[i];
                if (curve.IsX && curve.Position.ValueInMillimeter > newPos.Position.ValueInMillimeter)
                {
                    Curves.Insert(i, newPos);
                    return;
                }
            }
            Curves.Add(newPos);
        }

        #endregion

        #region Delete X-position

        public DelegateCommand DeleteXPosCommand
        {
            get
            {
                if (_deleteXPosCommand == null)
                {
                    _deleteXPosCommand = new DelegateCommand(DeleteXPos, CanDeleteXPos);
                }
                return _deleteXPosCommand;
            }
        }

        /// <summary>
        /// Moves the selection to the previous section, or else the next, or else to none, with
        /// Preview off while it moves. Preview is restored before the removal, so the Remove
        /// handler redraws the 3D preview once if it was on. It works for the centre line as well.
        /// </summary>
        private void DeleteXPos()
        {
            var curve = CurrentCurve;
            var prevPreviewSetting = Preview;
            Preview = false;

            if (CanPrevXPos())
            {
                PrevXPos();
            }
            else if (CanNextXPos())
            {
                NextXPos();
            }
            else
            {
                CurrentCurve = null;
            }

            Preview = prevPreviewSetting;

            Curves.Remove(curve);

            _justApplied = false;
            RaisePropertyChanged(nameof(Curves));
        }

        private bool CanDeleteXPos()
        {
            return CurrentCurve != null;
        }

        #endregion

        #region Prev XPos

        /// <summary>
        /// The scan starts at index 1 because the first section has no predecessor; it does nothing
        /// if the current section is not found.
        /// </summary>
        private void PrevXPos()
        {
            if (CurrentCurve == null)
                return;

            for (int i = 1; i < Curves.Count; i++)
            {
                if (Curves[i] == CurrentCurve)
                {
                    CurrentCurve = Curves[i - 1];
                    Update2DView();
                    return;
                }
            }
        }

        private bool CanPrevXPos()
        {
            if (CurrentCurve == null || Curves.FirstOrDefault() == CurrentCurve)
                return false;

            return true;
        }

        #endregion

        #region Next XPos

        private void NextXPos()
        {
            if (CurrentCurve == null)
                return;

            // The scan stops before the last index because the last section has no successor.
            for (int i = 0; i < Curves.Count - 1; i++)
            {
                if (Curves[i] == CurrentCurve)
                {
                    CurrentCurve = Curves[i + 1];
                    Update2DView();
                    return;
                }
            }
        }

        private bool CanNextXPos()
        {
            if (CurrentCurve == null || Curves.LastOrDefault() == CurrentCurve)
                return false;

            return true;
        }

        #endregion

        #region Insert row

        public DelegateCommand InsertRowCommand
        {
            get
            {
                if (_insertRowCommand == null)
                {
                    _insertRowCommand = new DelegateCommand(InsertRow, CanInsertRow);
                }
                return _insertRowCommand;
            }
        }

        /// <summary>
        /// Inserts a blank row before the selected one. The Points handler then wires it for
        /// previews and recomputes the segment flags. A row not in the current section leaves
        /// everything unchanged.
        /// </summary>
        private void InsertRow()
        {
            try
            {
                if (CurrentItem is OuterShellViewModel_PointWithSegmentInfo xRow)
                {
                    var index = CurrentCurve.Points.IndexOf(xRow);
                    if (index >= 0)
                        CurrentCurve.Points.Insert(index, new OuterShellViewModel_PointWithSegmentInfo());
                }
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
            }
        }

        private bool CanInsertRow()
        {
            return CurrentItem is OuterShellViewModel_PointWithSegmentInfo;
        }

        #endregion

        #region Clear Data

        public DelegateCommand ClearDataCommand
        {
            get
            {
                if (_clearDataCommand == null)
                {
                    _clearDataCommand = new DelegateCommand(ClearData, CanClearData);
                }
                return _clearDataCommand;
            }
        }

        /// <summary>
        /// Clears the input, the sections and the selection, resets the inherited common
        /// properties, re-enables free edges, and redraws the empty preview; errors are logged, not
        /// thrown.
        /// </summary>
        private void ClearData()
        {
            try
            {
                NewXPos.ExpressionUI = string.Empty;
                Curves.Clear();
                CurrentCurve = null;
                ResetCommonPropertiesToDefault();
                AllowFreeEdges = true;
                DoPreview();
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, ex.Message);
            }
        }

        private static bool CanClearData()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// The dialog title to close depends on the mode, so the mode must be unchanged since the
        /// dialog opened.
        /// </summary>
        protected override void CloseDialogue()
        {
            IDockDialogService dockDialogService = ServiceContainer.Current.Resolve<IDockDialogService>();

            if (IsReplaceHullFormMode)
            {
                dockDialogService?.Close("Replace Outer shell");
            }
            else
            {
                dockDialogService?.Close("Outer shell");
            }
        }

        /// <summary>
        /// Value handling is suspended while each section is converted by CreateUVCurve, so
        /// notifications raised during conversion do not start previews.
        /// </summary>
        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            BeginSuspendValueChanged();
            try
            {
                Global3DModelOuterShellInput outerShellInput = new()
                {
                    Name = Name,
                    Curves = Curves.Select(x => x.CreateUVCurve()).ToList(),
                    ReplaceHullForm = _isReplaceHullFormMode,
                };

                return outerShellInput;
            }
            finally
            {
                EndSuspendValueChanged();
            }
        }

        protected override void Apply_Core()
        {
            if (IsReplaceHullFormMode)
            {
                Apply_ReplaceHullForm();
            }
            else
            {
                base.Apply_Core();
            }
        }

        /// <summary>
        /// Returns silently when the current 3D model is not a StructuralPart, so nothing is
        /// replaced.
        /// </summary>
        private void Apply_ReplaceHullForm()
        {
            Global3DModelSurfaceWizardInput wizardInput = CreateInputFromViewModel();

            StructuralPart structuralPart = PluginWorkspace.CurrentInstance().Current3DModel as StructuralPart;
            if (structuralPart == null)
            {
                return;
            }
            structuralPart.ReplaceOuterShellUsingWizard(wizardInput);
        }

        /// <summary>
        /// Needs at least two sections with two or more rows each, and no apply since the last
        /// edit. Example: a centre line plus one X section with five rows is enough; a single
        /// section is not.
        /// </summary>
        protected override bool CanApplyTypeSpecific(object parameter)
        {
            if (Curves.Count >= 2 && Curves.All(x => x.Points.Count >= 2))
            {
                return _justApplied == false;
            }

            return false;
        }

        protected override void SetSelectedExpressionTypeSpecific(object dataContext)
        {
            // A whole point row is selected as one unit, so a later picked selection can fill both
            // its coordinates.
            if (dataContext is OuterShellViewModel_PointWithSegmentInfo row)
            {
                SelectedExpression = row;
            }
            else
            {
                SetSelectedHullExpression(dataContext);
            }
        }

        /// <summary>
        /// For a point row, the selection message is offered to both A and B, letting one pick set
        /// both coordinates.
        /// </summary>
        internal override void SelectionChangedTypeSpecific(SelectionChanged selMessage)
        {
            if (SelectedExpression is OuterShellViewModel_PointWithSegmentInfo row)
            {
                SetHullExpressionOnSelectionChanged(selMessage, row.A);
                SetHullExpressionOnSelectionChanged(selMessage, row.B);
            }
            else
            {
                SetHullExpressionOnSelectionChanged(selMessage, SelectedExpression);
            }
        }

        /// <summary>
        /// Loads the hull, mode and breadth, then re-evaluates every expression with both counters
        /// raised, since values such as frame-based ones can depend on current tables. It re-sorts
        /// the sections by position value, restores the selection, and redraws.
        /// </summary>
        public void OnLoaded(DrawingHost drawingHost = null)
        {
            _drawingHost = drawingHost;

            _existingHull = GetOuterShellResource();

            IsReplaceHullFormMode = ShouldReplaceOuterShell();

            SetBreadth();
            RaisePropertyChanged(nameof(CanDefinePositionsFromHullForm));

            BeginSuspendPreview();
            BeginSuspendValueChanged();

            foreach (var curve in Curves)
            {
                curve.Position.ReEvaluateInput();
                foreach (var point in curve.Points)
                {
                    point.A.ReEvaluateInput();
                    point.B.ReEvaluateInput();
                }
            }

            var oldCurves = Curves.ToList();

            var cc = CurrentCurve;
            Curves.Clear();
            // All sections, the centre line included, are ordered by their position value here, so
            // the centre line sits among the X sections by value rather than at the front.
            Curves.AddRange(oldCurves.OrderBy(p => p.Position.ValueInMillimeter));
            CurrentCurve = cc;

            EndSuspendValueChanged();
            EndSuspendPreview();
            DoPreview();

            Initialize2DView();
        }

        /// <summary>
        /// Returns the outer-shell surfaces of the workspace's single GeometryPartConcept child, or
        /// an empty list. SingleOrDefault throws if there is more than one such child.
        /// </summary>
        private static List<SurfaceConceptBase> GetOuterShellResource()
        {
            var pluginWorkspace = PluginWorkspace.CurrentInstance();
            if (pluginWorkspace == null) return new List<SurfaceConceptBase>();

            List<SurfaceConceptBase> outerShell;
            GeometryPartConcept geometryPartConcept = pluginWorkspace.Children.OfType<GeometryPartConcept>().SingleOrDefault();

            if (geometryPartConcept?.TryGetOuterShell(out outerShell) == true)
            {
                return outerShell;
            }

            return new List<SurfaceConceptBase>();
        }

        /// <summary>
        /// Replace mode applies when the model already has an outer shell and a new one may not be
        /// created.
        /// </summary>
        private static bool ShouldReplaceOuterShell()
        {
            var model = PluginWorkspace.CurrentInstance()?.Current3DModel as GeometryPartConceptModel;
            if (model == null)
            {
                return false;
            }

            return model.TryGetOuterShell(out var _) && !CanCreateNewOuterShell();
        }

        /// <summary>
        /// Refreshes the same state as the start of OnLoaded, without re-evaluating or re-sorting
        /// sections.
        /// </summary>
        private void WorkspaceChanged(WorkspaceChanged message)
        {
            _existingHull = GetOuterShellResource();

            IsReplaceHullFormMode = ShouldReplaceOuterShell();

            SetBreadth();
            RaisePropertyChanged(nameof(CanDefinePositionsFromHullForm));
        }

        /// <summary>
        /// Null propagates when ship data or main dimensions are missing, leaving the intersection
        /// without a breadth.
        /// </summary>
        private void SetBreadth()
        {
            _breadthHalf = ShipData.Plugin.Model.ShipData.CurrentInstance()?.MainDimensions?.B.ValueInMeter / 2;
        }

        /// <summary>
        /// Resets the drawing, makes the first line style brown with width 4, flips the X axis,
        /// installs a Dragger as default behavior, and zooms to the extents before the first
        /// redraw.
        /// </summary>
        private void Initialize2DView()
        {
            if (_drawingHost == null)
                return;

            _drawingHost.Clear();

            // First throws when no line style is registered; the cast yields null for an
            // incompatible style, which skips the styling.
            var firstLineStyle = _drawingHost.CurrentDrawing.StyleManager.GetCompatibleStyles(typeof(LineStyle)).First() as LineStyle;
            if (firstLineStyle != null)
            {
                firstLineStyle.StrokeWidth = 4;
                firstLineStyle.Color = System.Windows.Media.Colors.Brown;
            }

            _drawingHost.CurrentDrawing.Recalculate();
            _drawingHost.CurrentDrawing.CoordinateSystem.IsFlipX = true;

            Behavior.Default = new Dragger();
            _drawingHost.CurrentDrawing.SetDefaultBehavior();

            if (_drawingHost.DrawingControl.Drawing != null)
            {
                _drawingHost.DrawingControl.Drawing.Recalculate();
                _drawingHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(true, 22, 22);
            }
            Update2DView();
        }

        /// <summary>
        /// Removes every figure except the coordinate grid and guide points, and draws the current
        /// section's nodes when they form one non-empty list. The X axis is flipped for X sections
        /// and whenever nothing is drawn. Failures go to the console only.
        /// </summary>
        private void Update2DView()
        {
            if (IsPreviewSuspended) return;

            try
            {
                var drawing = _drawingHost?.DrawingControl?.Drawing;
                if (drawing == null)
                    return;

                Actions.RemoveMany(drawing, drawing.Figures.Where(f =>
                    f != drawing.CoordinateGrid &&
                    !f.IsGuidePoint()));

                drawing.Figures.Add(new FreePoint { Visible = false });

                var curveDeserializer = new CurveDeserializer();
                var nodes = GetNodesFor2DView();

                if (CurrentCurve != null && nodes.Count == 1 && nodes[0].Any())
                {
                    curveDeserializer.OpenDrawing(drawing, nodes, new List<GALDALOR.Commons.SurfaceConcepts.Intersection2D.GraphicsTrackableCurve>(), new List<GALDALOR.Commons.Plugin.Interfaces.IGeneralPanel>(), null, null);
                    drawing.CoordinateSystem.IsFlipX = CurrentCurve.IsX;
                }
                else
                {
                    drawing.CoordinateSystem.IsFlipX = true;
                }

                drawing.Recalculate();
                drawing.CoordinateSystem.ZoomExtend(true, 22, 22);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Update 2D view failed!  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns one node list for the current section, with editing switched off on every node,
        /// so the 2D view is display-only; the list is empty when no section is selected.
        /// </summary>
        private List<List<UVNode>> GetNodesFor2DView()
        {
            if (CurrentCurve == null)
                return new List<List<UVNode>>();

            using (new InitializationScope())
            {
                var generalPanel = CurrentCurve.CreateUVCurve().CreateGeneralPanel();
                foreach (var uvNode in generalPanel.UVNodes)
                {
                    uvNode.EditableMode = EditModeEnum.EditOff;
                }

                return new List<List<UVNode>> { generalPanel.UVNodes.ToList() };
            }
        }

        /// <summary>
        /// True when the model has no surfaces, or when every surface is outer shell and none
        /// carries scantlings; false with no model or with any other surface.
        /// </summary>
        public static bool CanCreateNewOuterShell()
        {
            var workspace = PluginWorkspace.CurrentInstance();
            var geometryPartConcept = workspace?.Current3DModel as GeometryPartConceptModel;
            if (geometryPartConcept == null)
            {
                return false;
            }

            if (!geometryPartConcept.Surfaces.Any())
            {
                return true;
            }

            if (geometryPartConcept.Surfaces.Any())
            {
                if (geometryPartConcept.Surfaces.All(s => s.IsOuterShell()))
                {
                    foreach (var surface in geometryPartConcept.Surfaces)
                    {
                        if (HasScantlings(surface))
                            return false;
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts seams, valid plates, stiffeners and valid cutouts on the scantlings panel; a
        /// surface without a panel has none.
        /// </summary>
        private static bool HasScantlings(SurfaceConceptBase surface)
        {
            var panel = surface.GetScantlingsPanel();
            return panel != null && (panel.GetAllPlateSeams().Any() || panel.GetAllValidPlates().Any() || panel.GetAllStiffeners().Any() || panel.GetAllValidCutouts().Any());
        }

        #endregion

    }
}
