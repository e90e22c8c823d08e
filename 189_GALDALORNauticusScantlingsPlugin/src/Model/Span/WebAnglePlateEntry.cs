/*
 * Exposes the angle between a stiffener's web and its attached plate as an editable entry in
 * degrees rather than a length. Its rule value starts at 90 instead of the base NaN, values are
 * shown rounded to one decimal, and user input is parsed leniently with a fallback to zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class WebAnglePlateEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated web angle to attached plate";
        public override string UserValueDescription { get; } = "User override value of web angle to attached plate";

        public WebAnglePlateEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
            // Set after the base constructor, so a later InvalidateRuleValue still resets it to
            // NaN.
            RuleValue = 90.0;
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            return GetSpanExpressionAngle(
                stiffener.HasWebAnglePlate,
                stiffener.WebAnglePlateInDegrees);
        }

        protected static string GetSpanExpressionAngle(bool hasValue, double angleInDegrees)
        {
            string expression = null;
            if (hasValue)
            {
                // Rounding to one decimal before the "0.#" format removes trailing zeros; e.g.
                // 89.96 rounds to 90.0 and is shown as "90", while 45.5 stays "45.5".
                expression = Math.Round(angleInDegrees, 1, MidpointRounding.AwayFromZero).ToString("0.#", CultureInfo.InvariantCulture);
            }
            return expression;
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            // Trailing 'm' and space characters are stripped, so "85 mm" parses as 85. Parsing
            // tries the invariant culture used for display first, then the current culture, and
            // signs are not allowed. Unparsable input, including a negative value, stores 0.
            var trimmed = expression.TrimEnd("mm ".ToCharArray());
            if (double.TryParse(trimmed, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out var value)
                || double.TryParse(trimmed, NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out value))
            {
                stiffener.WebAnglePlateInDegrees = value;
            }
            else
            {
                stiffener.WebAnglePlateInDegrees = 0;
            }
        }
    }
}
