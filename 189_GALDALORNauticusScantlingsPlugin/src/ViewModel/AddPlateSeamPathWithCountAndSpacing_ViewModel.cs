/*
 * Specialises the count-and-spacing path view model for plate seams. Reference picking is
 * restricted: stiffeners are never pickable, seams always are, and surfaces only for the start
 * expression in 3D-curve mode. End-reference choices come from seam-specific lists that depend on
 * Is3DCurveDistEnabled. Picked names are checked by resolving them as plate seam limit objects
 * against whichever expression is the pick target, and an error is set on the matching end
 * expression when that fails. CreateModelObjects builds seams either along a curve from a start
 * reference, or from the start and spacing expressions with a direction taken from the end
 * references.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddPlateSeamPathWithCountAndSpacing_ViewModel : AddScantlingsPathWithCountAndSpacing_ViewModel, IAddPlateSeamPathViewModel
    {
        public AddPlateSeamPathWithCountAndSpacing_ViewModel(AddScantlingsObjectsViewModelBase parentViewModel, Commands commands) : base(parentViewModel, commands)
        { }

        protected override void CreateNewObject()
        {
            _commands.NewPlateSeam3D();
        }

        public override bool IncludeStartEnabled
        {
            get
            {
                // Include-start is offered only when a count can be entered and 3D-curve distance
                // is off.
                return NumberOfObjectsIsEnabled && !Is3DCurveDistEnabled; //Remove 3D distance as it does not work;
            }
        }

        /// <summary>
        /// True only when the start expression is the current pick target and 3D-curve distance is
        /// on. A null target fails the first check.
        /// </summary>
        protected override bool CanPickSurfaceByReference => SelectedExpressionForPicking != null &&
                                                             SelectedExpressionForPicking == StartAtExpression &&
                                                             Is3DCurveDistEnabled;

        protected override bool CanPickStiffenerByReference => false;  //Forbid adding references in this step, as they may be wrongly created with plates and stiffeners limits

        protected override bool CanPickSeamByReference => true;

        /// <summary>
        /// The name is resolved against the reference option of whichever expression is the pick
        /// target. If none of the three is the target, obj stays null and the result is false.
        /// </summary>
        public bool IsValidPlateSeamLimitObject(string scriptableName)
        {
            ScantlingsLimitObject obj = null;

            if (SelectedExpressionForPicking == End1Expression)
            {
                obj = GetEndLimit<PlateSeamLimitObject>(_end1Ref, scriptableName);
            }
            else if (SelectedExpressionForPicking == End2Expression)
            {
                obj = GetEndLimit<PlateSeamLimitObject>(_end2Ref, scriptableName);
            }
            else if (SelectedExpressionForPicking == StartAtExpression)
            {
                obj = GetEndLimit<PlateSeamStartReferenceObject>(_startAt3DOption, scriptableName);
            }

            return obj != null;
        }

        protected override List<KeyValuePair<EndReference, string>> GetEndReferenceOptions(ICollection<EnumCoordinate> invalidCoordinates)
        {
            if (Is3DCurveDistEnabled)
            {
                return Utilities.GetEndReferences_Seam_AlongCurve(invalidCoordinates);
            }
            return Utilities.GetEndReferences_Seam(invalidCoordinates);
        }

        internal bool CheckValidPlateSeamLimitObject(string text)
        {
            // Both end errors are cleared first, so an error from an earlier pick disappears once
            // a new pick is checked.
            End1Expression.Error = String.Empty;
            End2Expression.Error = String.Empty;

            // Null or empty text is accepted without any lookup.
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            if (!IsValidPlateSeamLimitObject(text))
            {
                // Only end expressions get error text. A failed name on the start expression
                // returns false with no message set.
                PlateSeamLimitObjectInvalid();
                return false;
            }

            return true;
        }

        private void PlateSeamLimitObjectInvalid()
        {
            if (SelectedExpressionForPicking == End1Expression)
            {
                End1Expression.Error = "Geometries not accepted as limits for plate seams";
                RaisePropertyChanged("End1Expression");
            }
            else if (SelectedExpressionForPicking == End2Expression)
            {
                End2Expression.Error = "Geometries not accepted as limits for plate seams";
                RaisePropertyChanged("End2Expression");
            }
        }

        public virtual List<ResultItem> CreateModelObjects()
        {
            List<ResultItem> lines;
            // Both end limits are resolved before branching because both helpers take them.
            PlateSeamLimitObject end1Limit = GetEnd1Limit<PlateSeamLimitObject>();
            PlateSeamLimitObject end2Limit = GetEnd2Limit<PlateSeamLimitObject>();

            if (Is3DCurveDistEnabled)
            {
                PlateSeamStartReferenceObject start = GetStartAtLimit<PlateSeamStartReferenceObject>();

                lines = CreateGeneralPlateSeamHelper.AddPlateSeams_AlongCurve(_panel, NumberOfObjectsToCreate, start, StartAt3DOption.ToCoordinate(), Spacing.ValueInMillimeter, end1Limit, end2Limit, out var maxErrorInMillimeter, NumberOfModelCurvesIntersections, validateSpacing: true);   //Discard boundary seams too close
                MaxErrorInMillimeter = maxErrorInMillimeter;
            }
            else
            {
                // The direction comes from End1Ref and falls back to End2Ref when End1Ref maps to
                // Undefined. If both are Undefined, Undefined is passed on.
                EnumCoordinate direction = End1Ref.ToCoordinate();
                if (direction == EnumCoordinate.Undefined)
                {
                    direction = End2Ref.ToCoordinate();
                }

                // Unlike the curve branch, start and spacing are passed as LengthParameter
                // expressions rather than millimetre values, along with the distance reference and
                // the include-start flag.
                lines = CreateGeneralPlateSeamHelper.AddPlateSeams(_panel, NumberOfObjectsToCreate, new LengthParameter(StartAtExpression.Expression), DistanceReference, new LengthParameter(Spacing.Expression), end1Limit, end2Limit, direction, IsIncludeStart);
            }
            return lines;
        }
    }
}
