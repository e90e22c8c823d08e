/*
 * Converts between stored length values and frame-based text such as "#12+30", using an
 * IFrameTable to map millimetre positions to frame names and back. Convert turns the backend value
 * (a number, a Length or a string) into millimetres, asks the frame table for the frame name at
 * that position, and rewrites any offset into DisplayUnit. ConvertBack splits user text at the
 * first + or -, resolves the frame position and the offset to millimetres, and hands their sum or
 * difference to ToExpression in InternalUnit. Text matching the frame-plus-offset pattern can
 * instead be kept as normalized text. The same file also holds a plain numeric converter that
 * clamps and rounds entries, and a validation rule that only checks whether text parses as a
 * number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using QuantityTypes;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.GlobalParameterEditorConverters
{
    /// <summary>
    /// Builds on the length converter, so plain numbers and unit-qualified lengths still go through
    /// the base logic. In Convert, frame handling applies only when DisplayMode is not LengthOnly.
    /// In ConvertBack, it applies only when the input contains '#' or a sign.
    /// </summary>
    public class FrameParameterConverter : LengthParameterConverter
    {
        #region Constructor and Fields

        /// <summary>
        /// The InternalUnit default switches to millimetres here, whereas the length base uses
        /// metres; this matches ConvertBack's requirement that XPosition and String expressions use
        /// millimetres.
        /// </summary>
        static FrameParameterConverter()
        {
            // Defaults to null; with no table, Convert returns Binding.DoNothing and
            // TryParseSegment throws for any '#' text.
            FrameTableProperty = DependencyProperty.Register(nameof(FrameTable), typeof(IFrameTable), typeof(FrameParameterConverter),
                new PropertyMetadata(null, FrameTableChanged));

            // Defaults to QuantityString, so ConvertBack results for Unknown or String expression
            // types use the base quantity formatting unless the mode is changed.
            BackendFieldModeProperty = DependencyProperty.Register(nameof(BackendFieldMode), typeof(BackendFieldMode), typeof(FrameParameterConverter),
                new PropertyMetadata(BackendFieldMode.QuantityString));

            // override default property with another metadata
            InternalUnitProperty.OverrideMetadata(typeof(FrameParameterConverter), new PropertyMetadata(Length.Millimetre));
        }

        #endregion

        #region Static Fields and Properties

        /// <summary>
        /// Provides the source of frame values and transformations
        /// Needed to get displayable frame+offset for position converter.
        /// </summary>
        public static readonly DependencyProperty FrameTableProperty;

        /// <summary>
        /// Quantity string mode is getting values in form that can be value back to quantity.
        /// Pure number mode makes the converter to use AmountBase directly.
        /// </summary>
        public static readonly DependencyProperty BackendFieldModeProperty;

        #endregion // static

        #region Static methods

        /// <summary>
        /// Strips every whitespace run, so "#12 + 30" is matched as "#12+30".
        /// </summary>
        private static readonly Regex WhitespaceRemoval = new Regex("\\s+", RegexOptions.Compiled);
        /// <summary>
        /// Only the first + or - found splits frame text, so "#12+30" gives "#12", "30" and "+".
        /// </summary>
        private static readonly char[] SignSplit = { '+', '-' };

        /// <summary>
        /// Accepts '#', one to four digits, up to three lowercase letters and one sign, then either
        /// "a/" followed by a number or a number followed by "a". The number may carry one '.' or
        /// ',' with at most one digit after it, e.g. "#12+3a" or "#120ab-a/4.5". The pattern is
        /// anchored at both ends, so any extra character fails the match.
        /// </summary>
        private static readonly Regex SplittingFormatRegex =
            new Regex(@"^#[0-9]{1,4}[a-z]{0,3}[\+\-]((a/[0-9]+[\.,]?[0-9]?)|([0-9]+[\.,]?[0-9]?a))$", RegexOptions.Compiled);

        private static void FrameTableChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion // static

        #region Dependecy properties

        /// <summary>
        /// Wraps a dependency property, so the table can be supplied through a binding.
        /// </summary>
        public IFrameTable FrameTable
        {
            get { return (IFrameTable) GetValue(FrameTableProperty); }
            set { SetValue(FrameTableProperty, value); }
        }

        /// <summary>
        /// Chooses what ToExpression produces for Unknown or String expression types, and whether
        /// ConvertBack may write normalized frame-plus-offset text back.
        /// </summary>
        public BackendFieldMode BackendFieldMode
        {
            get { return (BackendFieldMode) GetValue(BackendFieldModeProperty); }
            set { SetValue(BackendFieldModeProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, not a dependency property. LengthOnly makes Convert skip all frame
        /// handling and format like the length base.
        /// </summary>
        public FrameDisplayMode DisplayMode { get; set; }

        #endregion  // dependency properties

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null backend value shows as "0" before any expression type or unit bookkeeping
            // runs.
            if (value == null)
            {
                return "0";
            }

            // This is a direct cast, so a non-null parameter of another type throws
            // InvalidCastException here.
            RecognizeExpressionType(value, (GlobalParameterEditorState) parameter);
            UpdateDisplayUnitIfNecessary(parameter);

            if (DisplayMode == FrameDisplayMode.LengthOnly)
            {
                return base.Convert(value, targetType, parameter, culture);
            }

            // Without a frame table no frame name can be produced; Binding.DoNothing leaves the
            // displayed text as it is.
            if (FrameTable == null)
            {
                return Binding.DoNothing;
            }

            var stringValue = value as string;
            if (stringValue != null)
            {
                // check for split between frames
                var state = parameter as GlobalParameterEditorState;
                // The call strips whitespace from stringValue through ref even when it returns
                // false, so GetBaseValue later sees the stripped text. A pattern match is shown as
                // that text rather than recalculated. So is a number with a non-zero fraction,
                // with or without '#': for example, "#1930.5" is rewritten to "#1930+0.5a".
                if (CheckForSpacingSplitFormats(culture, ref stringValue))
                {
                    // we have displayed pure string
                    CleanDisplayedUnitText(state);
                    return stringValue;
                }

                // Exactly one of CleanDisplayedUnitText and RestoreDefaultDisplayedUnitText runs
                // for every string value.
                RestoreDefaultDisplayedUnitText(state);
            }

            // For string values, this passes the whitespace-stripped text. Other types pass
            // through as they are and are converted to millimetres from InternalUnit.
            var valueMilimeters = GetBaseValue(stringValue ?? value);
            // The frame table returns frame text for the millimetre position; SplitFramedFormat
            // then splits it at its first sign.
            var frameNo = FrameTable.GetFrameNoAtPos(valueMilimeters);
            var tuple = SplitFramedFormat(frameNo, culture);

            if (string.IsNullOrWhiteSpace(tuple.Item3)) // no offset display only snapped frame
            {
                return frameNo;
            }

            // Parsed with the invariant culture because the text comes from the frame table, not
            // from the user; a non-numeric offset throws FormatException here.
            var offset = double.Parse(tuple.Item2, NumberStyles.Number, InternalCulture);

            // offset should always be in mm because frame table contains only distances in mm.
            // to display it in other units we need to convert it.

            if (offset == 0)
            {
                // A zero offset keeps the sign and shows 0 with no unit conversion.
                return tuple.Item1 + tuple.Item3 + ValueToText(0.0, culture);
            }

            // Example: a 250 mm offset with DisplayUnit in metres becomes 0.25, shown as the frame
            // part and sign followed by ValueToText(0.25).
            if (DisplayUnit.CompareTo(Length.Millimetre) != 0)
            {
                var offsetMeters = Length.Millimetre.MultiplyBy(offset).ConvertTo(DisplayUnit); // convert to actual display unit

                return tuple.Item1 + tuple.Item3 + ValueToText(offsetMeters, culture);
            }

            return tuple.Item1 + tuple.Item3 + ValueToText(offset, culture);
        }

        public override IEnumerable<ValidationRule> GetValidationRules()
        {
            // Returns a single rule that wraps the base length rules, so frame text is checked
            // alongside them.
            yield return new FrameConverterUserInputValidation(this, base.GetValidationRules());
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The state is required because the unit check and ToExpression depend on its
            // ExpressionType.
            var state = parameter as GlobalParameterEditorState;

            if (state == null)
            {
                throw new ArgumentException("Expected State parameter!");
            }

            // For String expressions, ToExpression may pass the result straight to
            // FrameTable.GetFrameNoAtPos, which Convert feeds with millimetres, so other internal
            // units are refused.
            if (state.ExpressionType == ExpressionType.XPosition || state.ExpressionType == ExpressionType.String)
            {
                if (InternalUnit != Length.Millimetre)
                {
                    throw new NotSupportedException("XPosition converter must use Millimeters as InternalUnit.");
                }
            }

            // Expects text from the editor; a non-string value throws InvalidCastException on this
            // cast.
            var uservalue = (string) value;

            // first try to parse frame string 
            if (uservalue.Contains("#"))
            {
                var displayState = parameter as GlobalParameterEditorState;

                // Signal the changing of the display state, when the input text contains spaces, which indicates offset from frame
                if (CheckForSpacingSplitFormats(culture, ref uservalue))
                {
                    // Normalized split text such as "#12+3a" is stored as it is only in
                    // FramePlusOffsetOrSlicing mode; every other mode leaves the source unchanged
                    // through Binding.DoNothing.
                    if (BackendFieldMode == BackendFieldMode.FramePlusOffsetOrSlicing)
                    {
                        // the state is O.K.
                        CleanupDisplayStateIfNecessary(displayState);
                        return uservalue;
                    }

                    return Binding.DoNothing;
                }

                // Other '#' text continues with its whitespace removed, so "#12 + 30" is handled
                // below as "#12+30".
                RestoreDefaultDisplayedUnitText(displayState);
            }
            else
            {
                // Text with no '#' and no sign is an ordinary length entry. Text with a sign but
                // no '#', such as "+30", goes on to the frame path with a segment position of 0.
                var itIsNotSpecial = uservalue.IndexOfAny(SignSplit) < 0;
                if (itIsNotSpecial)
                {
                    return base.ConvertBack(value, targetType, parameter, culture);
                }
            }

            // Item1 is the frame part, Item2 the offset text and Item3 the sign; the last two are
            // null when there is no sign.
            var frameNameSign = SplitFramedFormat(uservalue, culture);

            // Without a sign the offset stays 0, so the final subtraction branch yields the frame
            // position alone.
            var offset = 0.0;
            var positionAndSegment = 0.0;
            if (!string.IsNullOrWhiteSpace(frameNameSign.Item3))
            {
                // Offsets are read in DisplayUnit unless they carry their own unit.
                if (!TryParseOffset(frameNameSign.Item2.Trim(), culture, out offset))
                {
                    // There was a split with + or - but no Offset exist on the right side
                    return Binding.DoNothing;
                }
            }

            // A frame name unknown to the table fails here; text without '#' counts as position 0.
            if (!TryParseSegment(frameNameSign.Item1.Trim(), culture, out positionAndSegment))
            {
                return Binding.DoNothing;
            }

            UpdateDisplayUnitIfNecessary(parameter);

            // Example with InternalUnit and DisplayUnit in millimetres and frame #12 at 5000 mm:
            // "#12+30" gives 5000 + 30 = 5030 for ToExpression, and "#12-30" gives 4970.
            if (frameNameSign.Item3 == "+")
            {
                return ToExpression(
                    Length.Millimetre.MultiplyBy(positionAndSegment).ConvertTo(InternalUnit) +
                    Length.Millimetre.MultiplyBy(offset).ConvertTo(InternalUnit), state);
            }

            return ToExpression(
                Length.Millimetre.MultiplyBy(positionAndSegment).ConvertTo(InternalUnit) -
                Length.Millimetre.MultiplyBy(offset).ConvertTo(InternalUnit), state);
        }

        /// <summary>
        /// Parses the frame and segment (this could be slice) string. String is following to snapping frame rule like this, #1000+31.23, #1000(+-)31.23. 
        /// Returns true if string progressed. returns value in mm because they are both used to set internal base value.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <param name="unit"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        private bool TryParseFrameString(string value, CultureInfo culture, Length unit, out double ret)
        {
            // Used only by GetBaseValue for stored strings. Any exception, including a null
            // FrameTable or an unknown frame, ends in NaN and false.
            try
            {
                double outputRes;

                var idx = value.IndexOfAny(SignSplit);
                if (idx >= 0)
                {
                    // The text after the first sign is the offset. A plain number is taken in the
                    // given unit and converted to millimetres; for example, 0.03 with metres gives
                    // 30.
                    var segmentString = value.Substring(idx + 1);

                    if (double.TryParse(segmentString, NumberStyles.Number, culture, out double result))
                    {
                        outputRes = unit.MultiplyBy(result).ConvertTo(Length.Millimetre);
                    }
                    else
                    {
                        // Unit-qualified offsets are converted from their own unit instead.
                        if (MyUnitProvider.TryParse(typeof(Length), segmentString, culture, out var pureUnit))
                        {
                            outputRes = ((Length) pureUnit).ConvertTo(Length.Millimetre);
                        }
                        else
                        {
                            ret = Double.NaN;
                            return false;
                        }
                    }
                }
                else
                {
                    // With no sign, the whole text is the frame name and the offset is zero.
                    outputRes = 0.0;
                    idx = value.Length;
                }

                // The result is the frame position in millimetres plus the offset.
                ret = FrameTable.GetPosOfFrameNo(value.Substring(0, idx)) + outputRes;
                return true;
            }
            catch (Exception)
            {
                ret = Double.NaN;
            }

            return false;
        }

        /// <summary>
        /// Splits Frame format to Left and Right side. e.g. #100+30, Left is #100, Right is 30.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        internal Tuple<string, string, string> SplitFramedFormat(string value, CultureInfo culture)
        {
            // Splits at the first + or -, so "#12-3+4" gives "#12", "3+4" and "-".
            var idx = value.IndexOfAny(SignSplit);
            if (idx >= 0)
            {
                var s1 = value.Substring(0, idx);
                var s2 = value.Substring(idx + 1);
                var spl = value.Substring(idx, 1);
                return new Tuple<string, string, string>(s1, s2, spl);
            }

            return new Tuple<string, string, string>(value, null, null);
        }

        /// <summary>
        /// Return true if string format currectly processed.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        internal static bool CheckForSpacingSplitFormats(CultureInfo culture, ref string input)
        {
            // The stripped text is written back through ref whatever the result, so callers see it
            // afterwards.
            input = WhitespaceRemoval.Replace(input, string.Empty);

            // Relative offset from frame format case.
            if (SplittingFormatRegex.Match(input).Success)
            {
                return true;
            }

            // Only sign-free text can be this shorthand. Example: "#1930.123" gives whole 1930 and
            // ofset 0.123, so input becomes "#1930+0.123a" and true is returned. By contrast,
            // "#1930" or "1930.0" gives ofset 0 and returns false.
            if (input.IndexOfAny(SignSplit) == -1)
            {
                decimal value;
                var sourceExpression = input.Replace("#", string.Empty);

                if (decimal.TryParse(sourceExpression, NumberStyles.Number, culture, out value))
                {
                    // calculate whole number e.g. for 1930.123 this is 1930.0
                    var whole = Math.Truncate(value);
                    // calculate a rest of number e.g. for 1930.123 this is 0.123
                    var ofset = value - whole;

                    // Negative numbers contain '-' and never get here, so ofset is never below
                    // zero.
                    if (ofset > decimal.Zero)
                    {
                        input = $"#{whole}+{ofset.ToString(culture)}a";
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the given backend value to a millimetre length value.
        /// </summary>
        private double GetBaseValue(object value)
        {
            // Numeric values are amounts in InternalUnit. For example, 5 stays 5 with the default
            // millimetre unit and becomes 5000 with metres.
            if (value is double)
            {
                return InternalUnit.MultiplyBy((double) value).ConvertTo(Length.Millimetre);
            }

            if (value is int)
            {
                return InternalUnit.MultiplyBy((int) value).ConvertTo(Length.Millimetre);
            }

            if (value is long)
            {
                return InternalUnit.MultiplyBy((long) value).ConvertTo(Length.Millimetre);
            }

            // Length values carry their own unit and need no InternalUnit.
            if (value is Length)
            {
                return ((Length) value).ConvertTo(Length.Millimetre);
            }

            if (value is string)
            {
                // Stored strings are read with the invariant culture, first as a unit-qualified
                // length and then as frame text such as "#12+30". If both fail, a FormatException
                // propagates out of Convert.
                if (MyUnitProvider.TryParse(typeof(Length), value.ToString(), InternalCulture, out var result))
                {
                    return ((Length) result).ConvertTo(Length.Millimetre);
                }

                double retValue;
                if (!TryParseFrameString((string) value, InternalCulture, InternalUnit, out retValue))
                {
                    throw new FormatException("Invalid backing field's string format for FrameParameterConverter.");
                }

                return retValue;
            }

            // Any other type is refused; null never gets here from Convert, which returns early
            // for it.
            throw new NotSupportedException($"{nameof(FrameParameterConverter)} cannot be used with backing fields of type {value.GetType()}.");
        }

        protected override object ToExpression(double value, GlobalParameterEditorState state)
        {
            // Only Unknown and String expression types use BackendFieldMode; value is in
            // InternalUnit.
            switch (state.ExpressionType)
            {
                case ExpressionType.Unknown:
                case ExpressionType.String:
                    switch (BackendFieldMode)
                    {
                        case BackendFieldMode.QuantityString:
                            return base.ToExpression(value, state);

                        case BackendFieldMode.PureNumber:
                            // Writes invariant text, matching the invariant parsing in
                            // GetBaseValue.
                            return value.ToString(InternalCulture);

                        case BackendFieldMode.FramePlusOffsetOnly:
                            // Stores the frame name at the position, which is why ConvertBack
                            // insists on a millimetre InternalUnit for String expressions.
                            return FrameTable.GetFrameNoAtPos(value);

                        case BackendFieldMode.FramePlusOffsetOrSlicing:
                            // In this mode only the split text that ConvertBack returns directly
                            // is stored; any numeric result that reaches here throws.
                            throw new NotSupportedException("This format is not supported at this level of converter.");

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                case ExpressionType.XPosition:
                    // This will never happen.
                    throw new NotSupportedException();

                default:
                    return base.ToExpression(value, state);
            }
        }
        
        protected override ExpressionType? GetExpressionType(Type type)
        {
            return base.GetExpressionType(type);
        }

        internal bool TryParseOffset(string offsetString, CultureInfo cultureInfo, out double offsetMilimeters)
        {
            // Square brackets are dropped, so "[30 mm]" is parsed as "30 mm".
            if (offsetString.Contains("["))
            {
                offsetString = offsetString.Replace("[", String.Empty).Replace("]", String.Empty);
            }

            if (Double.TryParse(offsetString, NumberStyles.Number, cultureInfo, out var offset))
            {
                // A bare number is in DisplayUnit; for example, 1.5 with metres gives 1500 mm.
                offsetMilimeters = DisplayUnit.MultiplyBy(offset).ConvertTo(Length.Millimetre);
            }
            else
            {
                if (MyUnitProvider.TryParse(typeof(Length), offsetString, cultureInfo, out var lengthWithUnit))
                {
                    offsetMilimeters = ((Length) lengthWithUnit).ConvertTo(Length.Millimetre);
                }
                else
                {
                    offsetMilimeters = double.NaN;
                    return false;
                }
            }

            return true;
        }

        internal bool TryParseSegment(string frameString, CultureInfo cultureInfo, out double frameMilimeters)
        {
            // Only '#'-prefixed text is looked up. Anything else, including the empty frame part
            // of "+30", counts as position 0.
            if (frameString.StartsWith("#"))
            {
                // A missing table throws instead of returning false, because this check sits
                // outside the try block.
                if (FrameTable == null)
                {
                    throw new InvalidOperationException("Frame table not available.");
                }

                // Lookup failures such as an unknown frame name become NaN and false.
                try
                {
                    frameMilimeters = FrameTable.GetPosOfFrameNo(frameString);
                }
                catch (Exception)
                {
                    frameMilimeters = double.NaN;
                    return false;
                }

            }
            else
            {
                frameMilimeters = 0.0;
            }

            return true;
        }
    }

    #region Type converter

    /// <summary>
    /// Provides value converter that allows conversion of numbers or text to a numeric value
    /// </summary>
    public class GenericNumberParameterConverter : BaseNumericParameterConverter
    {
        #region Overrides of BaseNumericParameterConverter

        /// <summary>
        /// Runs the display-state cleanup and records the expression type before formatting;
        /// ToResult later picks the output type from state.ExpressionType.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CleanupDisplayStateIfNecessary(parameter);
            RecognizeExpressionType(value, (GlobalParameterEditorState) parameter);
            return ConvertToText(value, culture);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CleanupDisplayStateIfNecessary(parameter);
            return ParseUserEntry((string) value, culture, (GlobalParameterEditorState) parameter);
        }

        private object ParseUserEntry(string value, CultureInfo culture, GlobalParameterEditorState state)
        {
            // Blank input becomes null only when AllowNullValue is set; otherwise it is treated as
            // 0 and clamped like any other number.
            if (string.IsNullOrWhiteSpace(value))
            {
                if (AllowNullValue)
                {
                    return null;
                }

                value = "0";
            }

            // Text that does not parse as a number in the given culture is returned unchanged as a
            // string.
            if (double.TryParse(value, NumberStyles.Float, culture, out double result))
            {
                return ToExpression(result, state);
            }

            return value;
        }

        public override IEnumerable<ValidationRule> GetValidationRules()
        {
            yield return new NumericConverterValidationRule(base.GetValidationRules());
        }

        #endregion

        /// <summary>
        /// Null stays null; double, int and long go through ValueToText, and any other type uses
        /// its own ToString.
        /// </summary>
        private string ConvertToText(object value, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value is double)
            {
                return ValueToText((double) value, culture);
            }

            if (value is int)
            {
                return ValueToText((int) value, culture);
            }

            if (value is long)
            {
                return ValueToText((long) value, culture);
            }

            return value.ToString();
        }

        protected virtual object ToExpression(double value, GlobalParameterEditorState state)
        {
            // Clamps into [MinValue, MaxValue] before rounding; for example, with MaxValue 100 an
            // entry of 250 becomes 100.
            if (value > MaxValue)
            {
                value = MaxValue;
            }
            else if (value < MinValue)
            {
                value = MinValue;
            }

            // Rounding follows ValueKind, and any other kind throws.
            switch (ValueKind)
            {
                case ValueKind.Integer:
                    return ToResult(RoundInteger(value), state);
                case ValueKind.Real:
                    return ToResult(RoundReal(value), state);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private object ToResult(double value, GlobalParameterEditorState state)
        {
            // The result type follows the expression type. Int and LargeInt are plain casts of the
            // rounded value, and any other type throws NotSupportedException.
            switch (state.ExpressionType)
            {
                case ExpressionType.Double:
                    return value;

                case ExpressionType.Int:
                    return (int) value;

                case ExpressionType.LargeInt:
                    return (long) value;

                default:
                    throw new NotSupportedException();
            }
        }
    }

    #endregion

    #region Validation rule

    /// <summary>
    /// A validation rule that validates the given string input as numeric value
    /// </summary>
    public class NumericConverterValidationRule : BaseValidationRule
    {
        public NumericConverterValidationRule(IEnumerable<ValidationRule> validationRules)
            : base(validationRules)
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Blank text passes; ParseUserEntry turns it into null or 0. Any other text must parse
            // as a float in the given culture.
            if (string.IsNullOrWhiteSpace((string) value))
            {
                return new ValidationResult(true, null);
            }

            double result;
            if (!double.TryParse((string) value, NumberStyles.Float, cultureInfo, out result))
            {
                return new ValidationResult(false, "Invalid numeric value. You might also check your locale settings.");
            }

            return new ValidationResult(true, null);
        }
    }

    #endregion
}
