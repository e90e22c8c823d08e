/*
 * Holds the edit state for a distance value and its reference kind, seeded from a plate layout
 * property, and checks the pair after each change. The constructor copies the expression and
 * reference from the context and picks the reference choices by whether the context is a general
 * cross section. It then validates once, and later edits to the expression or the reference
 * validate again.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class DistRefValueEditorViewModel : InputDataValidation
    {
        private EnumDistRef _distanceReference;
        public DistRefValueEditorViewModel(PlateRuleStatusLayoutProperty context,string widthText)
        {
            DistanceValue = new LengthParameter { Expression = context.DistValueString };
            // This goes through the property setter, which skips validation when the value equals
            // the field's default, so Validate is still called at the end of the constructor.
            DistanceReference = context.Reference;
            DistRefList = context.IsGeneralCrossSection ? Utilities.EnumDistRefList_GeneralCrossSection : Utilities.EnumDistRefListLong;
            WidthText = widthText;
            Validate();
        }

        public string WidthText { get; set; }

        public List<KeyValuePair<EnumDistRef, string>> DistRefList { get; private set; }

        public LengthParameter DistanceValue { get; set; }

        public string DistanceValueExpression
        {
            get { return DistanceValue.Expression; }
            set
            {
                DistanceValue.Expression = value;
                Validate();
            }
        }

        public EnumDistRef DistanceReference
        {
            get { return _distanceReference; }
            set
            {
                if (_distanceReference == value) return;

                _distanceReference = value;
                Validate();
            }
        }

        protected override bool InputValidation(out string errorMessage)
        {
            // Only the between-1-and-2 reference is checked, and a value within Tolerance.Default
            // of zero passes. So 0 mm is accepted, while any other value below MinPlateWidth,
            // negatives included, is rejected.
            if (DistanceReference == EnumDistRef.entBetween1And2
                && DistanceValue.ValueInMillimeter < GALDALOR.Commons.SurfaceGeometry.Tolerance.MinPlateWidth
                && Math.Abs(DistanceValue.ValueInMeter) > GALDALOR.Commons.SurfaceGeometry.Tolerance.Default)
            {
                errorMessage = $"Width less than {GALDALOR.Commons.SurfaceGeometry.Tolerance.MinPlateWidth} mm";
                return false;
            }
            errorMessage = "";
            return true;
        }

    }
}
