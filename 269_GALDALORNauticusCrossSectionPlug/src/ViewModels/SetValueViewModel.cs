/*
 * Backs a dialog that edits a single length in millimetres through a HullExpression, with optional
 * lower and upper bounds. Each Initialize overload sets the name and the bounds, builds the
 * expression with ValidateExtra as its extra check and hooks ValueChanged, then writes a starting
 * text. One overload takes the starting text from the caller; the other derives it from the
 * bounds. Each value change raises IsInputValid, and Value wraps the current expression in a new
 * LengthParameter. Initialize must run before Value, IsInputValid, ValidateExtra or
 * SetCoordinatePickerValue, since they all read UIExpression.
 */
using System;
using System.Globalization;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    public class SetValueViewModel : GALDALOR.Commons.Plugin.Model.Observable
    {
        public void Initialize(string sourceExpression, string nameOfValue, double? minValueInMillimeter = null, double? maxValueInMillimeter = null)
        {
            ValueName = nameOfValue;

            // A null bound is left unset, so that side is not checked and its getter reports the
            // double extreme.
            if (minValueInMillimeter != null)
            {
                MinimumValueInMillimeter = (double)minValueInMillimeter;
            }

            if (maxValueInMillimeter != null)
            {
                MaximumValueInMillimeter = (double)maxValueInMillimeter;
            }

            UIExpression = new HullExpression
            {
                ShowUnit = false,
                ExtraValidateMethod = ValidateExtra,
                ThrowExceptions = false,
                UnitText = "[mm]"
            };

            // The handler is attached before ExpressionUI is assigned, so any ValueChanged raised
            // by the initial text already refreshes IsInputValid.
            UIExpression.ValueChanged += UIExpression_ValueChanged;

            UIExpression.ExpressionUI = sourceExpression;
        }
        private double? minimumValueInMillimeter;
        private double? maximumValueInMillimeter;

        public void Initialize(string nameOfValue, double minValueInMillimeter, double maxValueInMillimeter, EnumSetValueViewModelDefaultValues defaultValue)
        {
            ValueName = nameOfValue;

            // The bounds are assigned to the fields directly, without the change notifications
            // that the public setters raise.
            minimumValueInMillimeter = minValueInMillimeter;

            maximumValueInMillimeter = maxValueInMillimeter;

            UIExpression = new HullExpression
            {
                ShowUnit = false,
                ExtraValidateMethod = ValidateExtra,
                ThrowExceptions = false,
                UnitText = "[mm]"
            };

            UIExpression.ValueChanged += UIExpression_ValueChanged;

            switch (defaultValue)
            {
                case EnumSetValueViewModelDefaultValues.Zero:
                    UIExpression.ExpressionUI = "0 mm";
                    break;
                case EnumSetValueViewModelDefaultValues.Mid:
                    // The midpoint is formatted to whole millimetres; for example, min 100 and max
                    // 250 give 175, written as "175 mm".
                    var value = (minValueInMillimeter + maxValueInMillimeter) / 2.0;
                    UIExpression.ExpressionUI = value.ToString("0", CultureInfo.InvariantCulture) + " mm";
                    break;
                case EnumSetValueViewModelDefaultValues.Min:
                    UIExpression.ExpressionUI = minValueInMillimeter.ToString("0", CultureInfo.InvariantCulture) + " mm";
                    break;
                case EnumSetValueViewModelDefaultValues.Max:
                    UIExpression.ExpressionUI = maxValueInMillimeter.ToString("0", CultureInfo.InvariantCulture) + " mm";
                    break;
                default:
                    // An undefined enum value throws instead of leaving the expression without a
                    // starting text.
                    throw new ArgumentOutOfRangeException("defaultValue", defaultValue, null);

            }

        }

        public SplitValueTypes ValueType { get; set; }

        public string ValueName { get; set; }

        /// <summary>
        /// A new LengthParameter is built on each read from the current expression text.
        /// </summary>
        public LengthParameter Value => new LengthParameter(UIExpression.Expression);

        public HullExpression UIExpression { get; private set; }

        public double MinimumValueInMillimeter
        {
            // An unset bound reads as double.MinValue, and the upper bound below as
            // double.MaxValue.
            get => minimumValueInMillimeter.HasValue ? (double)minimumValueInMillimeter : double.MinValue;

            set
            {
                minimumValueInMillimeter = value;
                RaisePropertyChanged(nameof(MinimumValueInMillimeter));
            }
        }

        public double MaximumValueInMillimeter
        {
            get => maximumValueInMillimeter.HasValue ? (double)maximumValueInMillimeter : double.MaxValue;

            set
            {
                maximumValueInMillimeter = value;
                RaisePropertyChanged(nameof(MaximumValueInMillimeter));
            }
        }

        public bool IsInputValid
        {
            get
            {
                // True unless the HullExpression reports an error; the value is refreshed through
                // ValueChanged.
                return UIExpression.HasError ? false : true;
            }
        }


        private void UIExpression_ValueChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(IsInputValid));
        }

        public bool ValidateExtra(out string errorMessage)
        {
            // Both bounds are inclusive. With min 0 and max 500, a value of 500 mm passes, while
            // 600 mm fails with "<ValueName> out of range. Min: 0 mm, Max: 500 mm."
            if ((minimumValueInMillimeter.HasValue && minimumValueInMillimeter.Value >
                 UIExpression.ValueInMillimeter) ||
                (maximumValueInMillimeter.HasValue && maximumValueInMillimeter.Value <
                 UIExpression.ValueInMillimeter))
            {
                // The message names only the bounds that are set.
                if (minimumValueInMillimeter.HasValue && maximumValueInMillimeter.HasValue)
                {
                    errorMessage = $"{ValueName} out of range. Min: {minimumValueInMillimeter.Value.ToString("0")} mm, Max: {maximumValueInMillimeter.Value.ToString("0")} mm.";
                }
                else if (minimumValueInMillimeter.HasValue)
                {
                    errorMessage = $"{ValueName} out of range. Min: {minimumValueInMillimeter.Value.ToString("0")} mm.";
                }
                else
                {
                    errorMessage = $"{ValueName} out of range. Max: {maximumValueInMillimeter.Value.ToString("0")} mm.";
                }
                return false;
            }
            else
            {
                // An empty message signals success.
                errorMessage = "";
                return true;
            }
        }

        /// <summary>
        /// The picked coordinate text replaces the current expression text, just as typed input
        /// would.
        /// </summary>
        internal void SetCoordinatePickerValue(CoordinatePickerModeChanged message)
        {
            UIExpression.ExpressionUI = message.Selected;
        }
    }
}
