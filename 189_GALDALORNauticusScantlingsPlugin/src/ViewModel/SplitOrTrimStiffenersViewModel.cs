/*
 * Drives a dialog that splits or trims the stiffeners selected in the workspace, either at a
 * coordinate plane given by an X, Y or Z expression or at a referenced surface concept or
 * stiffener. Four boolean flags choose the split input, each tied to a HullExpression. GetSplitDef
 * turns the first usable input, tried in X, Y, Z, object order, into a split definition. When a
 * trim option is chosen, a preview of trimmed curve copies is built, and it is rebuilt whenever
 * the selection or the option changes. Running the command applies the split or trim, publishes a
 * structure change for the affected part, clears the preview and optionally closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class SplitOrTrimStiffenersViewModel : AddScantlingsPathViewModelBase, ICommandsSelectionChanged
    {
        public DelegateCommand PerformSplitOrTrimCommand { get; protected set; }
        public DelegateCommand PerformSplitOrTrimCommandAndClose { get; protected set; }

        public DelegateCommand CancelCommand { get; protected set; }
        /// <summary>
        /// Only the X expression is given a Direction here; the Y and Z expressions keep their
        /// defaults.
        /// </summary>
        public HullExpression XExpression { get; set; } = new HullExpression { Direction = EnumCoordinate.X };
        public HullExpression YExpression { get; set; } = new HullExpression();
        public HullExpression ZExpression { get; set; } = new HullExpression();
        public HullExpression ObjectExpression { get; set; } = new HullExpression();
        // ReSharper disable once InconsistentNaming
        private bool _splitAtX;
        // ReSharper disable once InconsistentNaming
        private bool _splitAtY;
        // ReSharper disable once InconsistentNaming
        private bool _splitAtZ;
        // ReSharper disable once InconsistentNaming
        private bool _splitAtObject;
        private TrimOptions _trimOption;
        

        /// <summary>
        /// The base receives null as its first argument. _splitAtX is set on the field directly, so
        /// construction runs no preview session and opens no picker.
        /// </summary>
        public SplitOrTrimStiffenersViewModel(Commands commands) : base(null, commands)
        {
            PerformSplitOrTrimCommand = new DelegateCommand(() => SplitOrTrim(true), CanSplitOrTrim);
            PerformSplitOrTrimCommandAndClose = new DelegateCommand(() => SplitOrTrim(false), CanSplitOrTrim);
            CancelCommand = new DelegateCommand(Cancel, () => true);
            _splitAtX = true;
            XExpression.ValueChanged += ValueChanged;
            YExpression.ValueChanged += ValueChanged;
            ZExpression.ValueChanged += ValueChanged;
            ObjectExpression.ValueChanged += ValueChanged;

            // Every workspace selection change rebuilds the preview, whether or not the _isActive
            // check in CommandsSelectionChanged would pass.
            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<SelectionChanged>(SelectionChanged);
        }

        /// <summary>
        /// Empty override, so the base's request to create a new object does nothing in this
        /// dialog.
        /// </summary>
        protected override void CreateNewObject()
        {
        }

        protected override void OnPanelSetTypeSpecific(Panel panel)
        {
        }

        /// <summary>
        /// Returns null when no enabled input is usable. Inputs are tried in X, Y, Z, object order,
        /// so with SplitAtX and SplitAtY both true and both valued, X wins. A true flag whose
        /// expression has no value falls through to the next input. The object expression is
        /// evaluated by the scripting service and must yield a surface concept or a stiffener; any
        /// other result gives null.
        /// </summary>
        private ScantlingsSplitAtDefinition GetSplitDef()
        {
            if (SplitAtX && XExpression.HasValue)
            {
                return new SplitAtCoordinatePlaneDefinition(EnumCoordinate.X, new LengthParameter(XExpression.Expression));
            }

            if (SplitAtY && YExpression.HasValue)
            {
                return new SplitAtCoordinatePlaneDefinition(EnumCoordinate.Y, new LengthParameter(YExpression.Expression));
            }

            if (SplitAtZ && ZExpression.HasValue)
            {
                return new SplitAtCoordinatePlaneDefinition(EnumCoordinate.Z, new LengthParameter(ZExpression.Expression));
            }

            if (SplitAtObject && !string.IsNullOrWhiteSpace(ObjectExpression.Expression))
            {
                var obj = ServiceContainer.Current.Resolve<IScriptingService>().GetValue(ObjectExpression.Expression);
                if (obj is SurfaceConceptBase sc)
                {
                    return new SplitAtSurfaceDefinition(sc);
                }

                if (obj is Stiffener stiffener)
                {
                    return new SplitAtScantlingsObjectDefinition(stiffener);
                }
            }

            return null;
        }

        private void SplitOrTrim(bool stayOpen)
        {
            // Stiffeners are read from the live selection. The part is taken from the first
            // stiffener before the model changes, and it is null when nothing is selected.
            var stiffeners = GetStiffeners().ToList();
            var part = stiffeners.FirstOrDefault()?.ParentPart;
            var splitTrimDef = GetSplitDef();
            // Without a split definition nothing is modified and no change message is published,
            // but the preview is still cleared and the dialog may still close.
            if (splitTrimDef != null)
            {
                MouseCursor.SetBusyState();
                // TrimStart keeps the end portion and TrimEnd keeps the start portion, matching
                // the labels in TrimOptionsList. The boolean passed to Trim distinguishes the two.
                switch (TrimOption)
                {
                    case TrimOptions.NoTrim:
                        stiffeners.Split(splitTrimDef);
                        break;
                    case TrimOptions.TrimStart:
                        stiffeners.Trim(splitTrimDef, true);
                        break;
                    case TrimOptions.TrimEnd:
                        stiffeners.Trim(splitTrimDef, false);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                
                PluginWorkspace.PublishModelChangedMessage(part, ModelChangeMode.Structure, null, null);
            }
            ClearPreview();

            if (!stayOpen)
            {
                Cancel();
            }
        }

        /// <summary>
        /// Closing is done by clearing the dialog-open flag on the shared Commands object.
        /// </summary>
        private void Cancel()
        {
            _commands.IsSplitOrTrimScantlingsDialogOpen = false;
        }

        /// <summary>
        /// Only the first true flag, in X, Y, Z, object order, is checked. A true SplitAtX without
        /// an X value therefore disables the command even if another input has a value. The object
        /// check uses IsNullOrEmpty while GetSplitDef uses IsNullOrWhiteSpace. So a whitespace-only
        /// object expression enables the command, but the run finds no split definition and only
        /// clears the preview.
        /// </summary>
        private bool CanSplitOrTrim()
        {
            var stiffeners = GetStiffeners();
            if (!stiffeners.Any())
            {
                return false;
            }

            if (SplitAtX)
            {
                return XExpression.HasValue;
            }

            if (SplitAtY)
            {
                return YExpression.HasValue;
            }

            if (SplitAtZ)
            {
                return ZExpression.HasValue;
            }

            if (SplitAtObject)
            {
                return !string.IsNullOrEmpty(ObjectExpression.Expression);
            }

            return false;
        }

        /// <summary>
        /// Returns the panel of the first selected stiffener, or null when none is selected.
        /// GetYZGridDirection uses it for the End case.
        /// </summary>
        private Panel GetPanel()
        {
            return GetStiffeners().FirstOrDefault()?.Panel;
        }

        public bool SplitAtX
        {
            get => _splitAtX;
            set
            {
                // Each flag change runs inside PreviewSession. When pick mode may be activated and
                // the flag turns on, the picker opens for the matching expression; turning a flag
                // off only stores it. Setting one flag does not clear the others.
                PreviewSession(() =>
                {
                    _splitAtX = value;
                    RaisePropertyChanged(nameof(SplitAtX));
                    if (_canActivatePickMode && value)
                    {
                        // Each input is paired with its own EndReference value: X with Start, Y
                        // with End, Z with BeforeStart and the object input with AfterEnd.
                        // GetYZGridDirection maps these same values to a grid direction.
                        EnablePicker(EndReference.Start, XExpression);
                    }
                });
            }
        }
        public bool SplitAtY
        {
            get => _splitAtY;
            set
            {
                PreviewSession(() =>
                {
                    _splitAtY = value;
                    RaisePropertyChanged(nameof(SplitAtY));
                    if (_canActivatePickMode && value)
                    {
                        EnablePicker(EndReference.End, YExpression);
                    }
                });
            }
        }
        public bool SplitAtZ
        {
            get => _splitAtZ;
            set
            {
                PreviewSession(() =>
                {
                    _splitAtZ = value;
                    RaisePropertyChanged(nameof(SplitAtZ));
                    if (_canActivatePickMode && value)
                    {
                        EnablePicker(EndReference.BeforeStart, ZExpression);
                    }
                });
            }
        }

        public bool SplitAtObject
        {
            get => _splitAtObject;
            set
            {
                PreviewSession(() =>
                {
                    _splitAtObject = value;
                    RaisePropertyChanged(nameof(SplitAtObject));
                    if (_canActivatePickMode && value)
                    {
                        EnablePicker(EndReference.AfterEnd, ObjectExpression);
                    }
                });
            }
        }

        private void RaiseSplitVisibilitiesChanged()
        {
            RaisePropertyChanged(nameof(IsXInput));
            RaisePropertyChanged(nameof(IsYInput));
            RaisePropertyChanged(nameof(IsZInput));
            RaisePropertyChanged(nameof(IsObjectInput));
        }

        /// <summary>
        /// Coordinate inputs use the coordinate picker with the same EndReference pairing. The
        /// object input uses the object picker, which takes no EndReference.
        /// </summary>
        public void EnablePicker_X()
        {
            EnableCoordinatePicker(EndReference.Start, XExpression);
        }
        public void EnablePicker_Y()
        {
            EnableCoordinatePicker(EndReference.End, YExpression);
        }
        public void EnablePicker_Z()
        {
            EnableCoordinatePicker(EndReference.BeforeStart, ZExpression);
        }
        public void EnablePicker_Object()
        {
            EnableObjectPicker(ObjectExpression);
        }

        /// <summary>
        /// Each of these is true only for the input whose expression instance is the one selected
        /// for picking. When nothing is selected, every one of them is false.
        /// </summary>
        public bool IsXInput => IsValidInput(_selectedExpressionForPicking, XExpression);
        public bool IsYInput => IsValidInput(_selectedExpressionForPicking, YExpression);
        public bool IsZInput => IsValidInput(_selectedExpressionForPicking, ZExpression);
        public bool IsObjectInput => IsValidInput(_selectedExpressionForPicking, ObjectExpression);

        protected bool IsValidInput(object selectedExpression, HullExpression hullExpression)
        {
            // Both parameters are typed object, so == compares references, not expression
            // contents.
            return selectedExpression != null && selectedExpression == hullExpression;
        }

        public string ValueInputTooltip => "Select object to get coordinate or object reference";

        /// <summary>
        /// Start (the X input) gives Y, and BeforeStart (the Z input) gives Z. End (the Y input)
        /// gives Z only when the first surface of the selected stiffeners' panel is a plane of
        /// constant Z; for example, a deck plane at constant Z yields Z, and anything else yields
        /// Y. Any other value, including AfterEnd for the object input, gives an empty string.
        /// </summary>
        protected override string GetYZGridDirection(EndReference endRef)
        {
            switch (endRef)
            {
                case EndReference.Start:
                    return "Y";
                case EndReference.End:
                    var surface = GetPanel()?.GetSurfaces()?.FirstOrDefault();
                    if (surface != null && surface.IsPlane(
                            out var planeObject) &&
                        planeObject.HasConstantCoordinateValue(out var constantCoordinate) &&
                        constantCoordinate.ToEnumCoordinate() == EnumCoordinate.Z)
                    {
                        return "Z";
                    }
                    else
                    {
                        return "Y";
                    }
                case EndReference.BeforeStart:
                    return "Z";
                default:
                    return "";
            }
        }

        protected override bool IsInputValid()
        {
            return true;
        }

        protected override bool _preview => true;

        /// <summary>
        /// Builds the trim preview. For each selected stiffener, a copy of its curve is trimmed at
        /// the trim point the split definition finds on the stiffener's path. The copies are added
        /// to intersectionCurves as one group. Polygons are left untouched and the reduced bounding
        /// box is null.
        /// </summary>
        protected override void GetLimitPreview_TypeSpecific(List<List<Point3D>> polygons,
            List<List<Curve>> intersectionCurves,
            out BoundingBox reducedBounding)
        {
            reducedBounding = null;

            // Splitting without trimming has no preview, so any existing preview is cleared.
            if (_trimOption == TrimOptions.NoTrim)
            {
                ClearPreview();
                return;
            }
            var stiffeners = GetStiffeners().ToList();
            var tempCurves = new List<Curve>();

            var splitTrimDef = GetSplitDef();
            // With no usable split input no preview is added, and the existing one is not cleared
            // here.
            if (splitTrimDef == null)
            {
                return;
            }
            
            using (var session = new Build3DPreviewSession(View3D))
            {
                foreach(var stiffener in stiffeners)
                {
                    var trimPoint = splitTrimDef.GetTrimPoint(stiffener.Path);
                    // Trimming a copy leaves the real stiffener curve unchanged until the command
                    // runs.
                    var copy = stiffener.GetCurve().CreateCopy();
                    tempCurves.Add(copy);
                    switch (_trimOption)
                    {
                        case TrimOptions.TrimStart:
                            // TrimStart keeps the part from the trim point to the last curve
                            // point, and TrimEnd keeps the part from the first point to the trim
                            // point.
                            copy.Trim(trimPoint, copy.CurvePoints.Last(), false, true);
                            break;
                        case TrimOptions.TrimEnd:
                            copy.Trim(copy.CurvePoints[0], trimPoint, false, true);
                            break;
                        case TrimOptions.NoTrim:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                // With an empty selection, no empty group is added.
                if (tempCurves.Any())
                {
                    intersectionCurves.Add(tempCurves);
                }
            }
        }

        public override HullExpression SelectedExpressionForPicking
        {
            get => _selectedExpressionForPicking;
            set
            {
                _selectedExpressionForPicking = value;
                RaiseSplitVisibilitiesChanged();
            }
        }

        protected override bool CanPickSurfaceByReference => true;
        protected override bool CanPickStiffenerByReference => true;
        protected override bool CanPickSeamByReference => false;

        /// <summary>
        /// A new list is built on every read. The labels describe what remains: TrimEnd keeps the
        /// start and TrimStart keeps the end.
        /// </summary>
        public virtual List<KeyValuePair<TrimOptions, string>> TrimOptionsList
        {
            get
            {
                var list = new List<KeyValuePair<TrimOptions, string>>
                {
                    new KeyValuePair<TrimOptions, string>(TrimOptions.NoTrim, "No trim"),
                    new KeyValuePair<TrimOptions, string>(TrimOptions.TrimEnd, "Keep start"),
                    new KeyValuePair<TrimOptions, string>(TrimOptions.TrimStart, "Keep end")
                };
                return list;
            }
        }

        public TrimOptions TrimOption
        {
            get => _trimOption;
            set
            {
                // Choosing the same option again returns early and skips the preview rebuild.
                if (_trimOption == value)
                {
                    return;
                }

                _trimOption = value;
                RaisePropertyChanged(nameof(TrimOption));
                DoPreview();
            }
        }

        /// <summary>
        /// Reads the selection again on every call, so commands and preview reflect the selection
        /// at the time of the call. Objects that are not stiffeners are filtered out.
        /// </summary>
        private IEnumerable<Stiffener> GetStiffeners()
        {
            return GALDALOR.Commons.Plugin.Service.Helpers.SelectionHelper.GetObjectsOfTypeInSelection<Stiffener>(PluginWorkspace.CurrentInstance().SelectionContext.SelectedObjects);
        }

        /// <summary>
        /// Writes the clicked object's scriptable name into the input selected for picking. That
        /// input must be non-null, since it is dereferenced without a check.
        /// </summary>
        public void SetExpressionFrom2DClick(string scriptableName)
        {
            SelectedExpressionForPicking.ExpressionUI = scriptableName;
            RaisePropertyChanged(nameof(SelectedExpressionForPicking));
        }

        /// <summary>
        /// Pick results from a selection change are applied only while the dialog is active.
        /// </summary>
        public void CommandsSelectionChanged(SelectionChanged selMessage)
        {
            if (!_isActive) return;

            SetValueFromPick(selMessage.Selected);
        }

        /// <summary>
        /// Handler for the aggregator subscription made in the constructor; it only rebuilds the
        /// preview.
        /// </summary>
        private void SelectionChanged(SelectionChanged message)
        {
            DoPreview();
        }

        /// <summary>
        /// Empty override, so updating end references does nothing in this dialog.
        /// </summary>
        protected override void UpdateEndReferences()
        {
        }

    }
}
