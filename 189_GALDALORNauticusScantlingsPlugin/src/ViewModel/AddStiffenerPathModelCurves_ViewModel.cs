/*
 * Sets up a stiffener path bounded by a start reference, an end reference and two side limits
 * (End1, End2), previews those limits, and turns them into evenly distributed stiffeners on the
 * current panel. Each limit pairs an EndReference choice with a HullExpression. Changing EndAt
 * updates its expression inside a preview session and may start picking in the model.
 * UpdateEndReferences fits all four choices to their option lists, and
 * GetLimitPreview_BetweenCurves feeds the same four pairs into one shared bounding box.
 * CreateModelObjects turns them into StiffenerLimitObject values, calls the creation helper and
 * copies its error and spacing figures back to the parent view model.
 */
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;
using System;
using System.Collections.Generic;
using System.Windows;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Adds the EndAt reference to the start and End1/End2 references kept by the base class, and
    /// implements IAddStiffenerPathViewModel so the parent can ask this path to create stiffeners.
    /// </summary>
    public class AddStiffenerPathModelCurves_ViewModel : AddScantlingsPathWithCountAndSpacing_ViewModel, IAddStiffenerPathViewModel
    {
        /// <summary>
        /// Kept with its concrete type so numbering settings can be read before creation and error
        /// and spacing results written back after it.
        /// </summary>
        private readonly AddStiffenersViewModel _parentStiffenerViewModel;

        public HullExpression EndAtExpression { get; set; } = new HullExpression();

        private EndReference _endAt;

        public AddStiffenerPathModelCurves_ViewModel(AddStiffenersViewModel parentViewModel, Commands commands) : base(parentViewModel, commands)
        {
            // Edits to the end expression go to the same ValueChanged handler used by the other
            // inputs, so typing there causes the same refresh.
            EndAtExpression.ValueChanged += ValueChanged;

            // Set initial values.
            _startAt3DOption = EndReference.AnyCoordinate;
            _endAt = EndReference.AnyCoordinate;

            // Like the start and end values above, these backing fields are set directly, which
            // bypasses the property setters that open a preview session and may enable picking.
            // Side limits start as X coordinates, while start and end start as AnyCoordinate.
            _end1Ref = EndReference.X;
            _end2Ref = EndReference.X;

            // Needed references.
            _parentStiffenerViewModel = parentViewModel;
            // _parentViewModel is filled by the base constructor, which has already run by the
            // time this body executes.
            SetPanelViewModel = _parentViewModel.SetPanelViewModel;
        }

        protected override void CreateNewObject() { _commands.NewStiffenerCommand.Execute(); }

        protected override bool CanPickSurfaceByReference { get { return true; } }
        protected override bool CanPickStiffenerByReference { get { return true; } }
        protected override bool CanPickSeamByReference { get { return false; } }
        public override HullExpression SelectedExpressionForPicking
        {
            get { return _selectedExpressionForPicking; }
            set
            {
                // Set new value.
                _selectedExpressionForPicking = value;

                // Show as selected in User Interface.
                RaisePropertyChanged(nameof(IsStartInput));
                // All four input flags and the tooltip are refreshed because a new picking target
                // can turn one highlight off and another one on.
                RaisePropertyChanged(nameof(IsEndAtInput));
                RaisePropertyChanged(nameof(IsEnd1Input));
                RaisePropertyChanged(nameof(IsEnd2Input));
                RaisePropertyChanged(nameof(ValueInputTooltip));
            }
        }
        public EndReference EndAt
        {
            get { return _endAt; }
            set
            {
                // The field change, the expression update, the notifications and the optional
                // picker all run inside one preview session.
                PreviewSession(() =>
                {
                    _endAt = value;
                    UpdateExpression(EndAtExpression, value);

                    RaisePropertyChanged(nameof(IsEndAtInput));
                    RaisePropertyChanged(nameof(IsEndAtEnabled));
                    RaisePropertyChanged(nameof(EndAt));
                    
                    // Start PickMode if needed.
                    if (_canActivatePickMode)
                    {
                        // Picking starts only when _canActivatePickMode allows it at the moment
                        // EndAt changes.
                        EnablePicker(_endAt, EndAtExpression);
                    }
                });
            }
        }
        /// <summary>
        /// True only when the end reference points to an object or a coordinate.
        /// </summary>
        public bool IsEndAtEnabled { get { return _endAt.IsObjectRef() || _endAt.IsCoordinateRef(); } }
        public void EnablePicker_EndAt() { EnablePicker(EndAt, EndAtExpression); }
        /// <summary>
        /// Passes the current picking target, this path's end expression and its reference type to
        /// IsValidInput.
        /// </summary>
        public bool IsEndAtInput { get { return IsValidInput(_selectedExpressionForPicking, EndAtExpression, _endAt); } }

        protected override void UpdateEndReferences()
        {
            DoActionWhileBlockingPickModes(() =>
            {
                // The assignments go through the properties so each setter's side effects run, all
                // inside DoActionWhileBlockingPickModes. Start and end are fitted to the
                // model-curve option list, and the side limits to EndReferenceOptions.
                StartAt3DOption = GetBestEndReferenceFit(EndReferenceOptionsModelCurves, StartAt3DOption);
                EndAt = GetBestEndReferenceFit(EndReferenceOptionsModelCurves, EndAt);

                End1Ref = GetBestEndReferenceFit(EndReferenceOptions, End1Ref);
                End2Ref = GetBestEndReferenceFit(EndReferenceOptions, End2Ref);
            });
        }
        /// <summary>
        /// Option list shared by the start and end selectors.
        /// </summary>
        public List<KeyValuePair<EndReference, string>> EndReferenceOptionsModelCurves { get { return Utilities.EnumEndReference_XYZ_ObjectAnyCoordinate; } }

        /// <summary>
        /// This path type is always previewed as a region between curves.
        /// </summary>
        protected override void GetLimitPreview_TypeSpecific(List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, out BoundingBox reducedBounding)
        {
            GetLimitPreview_BetweenCurves(polygons, intersectionCurves, out reducedBounding);
        }

        public void GetLimitPreview_BetweenCurves(List<List<Point3D>> polygons, List<List<Curve>> intersectionCurves, out BoundingBox reducedBounding)
        {
            // Initial bouding box.
            var boundingBoxInitial = GetInitialBoundingBoxForPreview();

            // Create preview bounding box.
            var boundingBoxPreview = new BoundingBoxBuilder();

            // The four limits are applied in a fixed order against the same initial box. Each one
            // adds to the shared builder and to the polygon and curve lists.
            var intersectionOptions = _intersectionOptions;
            GetLimitPreview_Expression(StartAt3DOption, StartAtExpression, boundingBoxInitial, boundingBoxPreview, polygons, intersectionCurves, _panel, intersectionOptions);
            GetLimitPreview_Expression(EndAt, EndAtExpression, boundingBoxInitial, boundingBoxPreview, polygons, intersectionCurves, _panel, intersectionOptions);
            GetLimitPreview_Expression(End1Ref, End1Expression, boundingBoxInitial, boundingBoxPreview, polygons, intersectionCurves, _panel, intersectionOptions);
            GetLimitPreview_Expression(End2Ref, End2Expression, boundingBoxInitial, boundingBoxPreview, polygons, intersectionCurves, _panel, intersectionOptions);

            // The result is the union of what the four limits added and the initial box.
            reducedBounding = boundingBoxPreview.Union(boundingBoxInitial);
        }

        public List<ResultItem> CreateModelObjects(StructuralPartModel structuralPart, Stiffener inputProperties)
        {
            //// Get limits.
            StiffenerLimitObject startLimit = GetStartAtLimit_ModelCurves();
            // The end limit comes from GetEndAtLimit in this class, while the two side limits come
            // from the base class.
            StiffenerLimitObject endLimit = GetEndAtLimit();

            StiffenerLimitObject end1Limit = GetEnd1Limit();
            StiffenerLimitObject end2Limit = GetEnd2Limit();

            // Create objects.
            double maxErrorInMM;
            double minSpacing;
            double maxSpacing;
            // Passes the parent's numbering start, numbering direction and girder-numbering
            // setting, plus the object count. The last arguments are the model-curve intersection
            // count and a true flag.
            List<ResultItem> resultItems = CreateStiffenerHelper.AddStiffeners_EvenlyDistributed(_panel, inputProperties, _parentStiffenerViewModel.FirstIdNumber, _parentStiffenerViewModel.FirstIdDirectionIsIncreasing(), _parentStiffenerViewModel.IncludeGirdersInNumbering,
                                                                                                NumberOfObjectsToCreate, startLimit, endLimit, end1Limit, end2Limit, out maxErrorInMM, out minSpacing, out maxSpacing, NumberOfModelCurvesIntersections, true);
            
            // Send to parent.
            _parentStiffenerViewModel.MaxErrorInMillimeter = maxErrorInMM;
            // The helper's error and spacing figures are stored on the parent after every
            // creation.
            _parentStiffenerViewModel.MinResultingSpacing = minSpacing;
            _parentStiffenerViewModel.MaxResultingSpacing = maxSpacing;

            return resultItems;
        }

        public bool TrySetStiffenerPathProperties(Stiffener stiffener)
        {
            // Returns true without reading or changing the stiffener.
            return true;
        }

        public StiffenerLimitObject GetStartAtLimit_ModelCurves()
        {
            // Coordinate choices build a limit from an axis and the raw expression text. For
            // example, Y gives StiffenerLimitObject(EnumCoordinate.Y, expression). Curve, object
            // and any-coordinate choices let TryCreateLimitObject interpret the text, and any
            // other value throws.
            switch (StartAt3DOption)
            {
                case EndReference.X: { return new StiffenerLimitObject(EnumCoordinate.X, StartAtExpression.Expression); }
                case EndReference.Y: { return new StiffenerLimitObject(EnumCoordinate.Y, StartAtExpression.Expression); }
                case EndReference.Z: { return new StiffenerLimitObject(EnumCoordinate.Z, StartAtExpression.Expression); }
                case EndReference.SurfaceCurve:
                case EndReference.ObjectStiffener:
                case EndReference.ObjectSeam:
                case EndReference.AnyCoordinate: { return ScantlingsLimitObject.TryCreateLimitObject<StiffenerLimitObject>(StartAtExpression.Expression); }
                default: { throw new ArgumentOutOfRangeException(); }
            }
        }

        public StiffenerLimitObject GetEndAtLimit()
        {
            // Uses the same mapping as GetStartAtLimit_ModelCurves, applied to EndAt and
            // EndAtExpression.
            switch (EndAt)
            {
                case EndReference.X: { return new StiffenerLimitObject(EnumCoordinate.X, EndAtExpression.Expression); }
                case EndReference.Y: { return new StiffenerLimitObject(EnumCoordinate.Y, EndAtExpression.Expression); }
                case EndReference.Z: { return new StiffenerLimitObject(EnumCoordinate.Z, EndAtExpression.Expression); }
                case EndReference.SurfaceCurve:
                case EndReference.ObjectStiffener:
                case EndReference.ObjectSeam:
                case EndReference.AnyCoordinate: { return ScantlingsLimitObject.TryCreateLimitObject<StiffenerLimitObject>(EndAtExpression.Expression); }
                default: { throw new ArgumentOutOfRangeException(); }
            }
        }

        /// <summary>
        /// Focusing the end expression box starts picking for that expression.
        /// </summary>
        private void EndAtExpression_GotFocus(object sender, RoutedEventArgs e) { EnablePicker_EndAt(); }
    }
}
