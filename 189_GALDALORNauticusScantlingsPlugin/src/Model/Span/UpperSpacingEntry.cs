/*
 * Exposes the upper end spacing of transverse stiffeners as an editable span entry, reading it as
 * a length expression only when HasUpperSpacing is set and writing the parsed millimetre value
 * back to TransverseStiffenerProperties.UpperSpacing.
 */
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class UpperSpacingEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated upper end spacing using hullform ";
        public override string UserValueDescription { get; } = "User override value of upper end spacing";

        public UpperSpacingEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            return GetSpanExpression(
                stiffener.TransverseStiffenerProperties.HasUpperSpacing,
                stiffener.TransverseStiffenerProperties.UpperSpacing.ValueInMillimeter);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            // Only the millimetre value is written here; the HasUpperSpacing flag is left
            // unchanged.
            stiffener.TransverseStiffenerProperties.UpperSpacing.ValueInMillimeter = GetSpanInmmFromExpression(expression);
        }
    }
}
