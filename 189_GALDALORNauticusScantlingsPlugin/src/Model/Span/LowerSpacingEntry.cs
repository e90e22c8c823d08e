/*
 * Span entry for the lower end spacing of transverse stiffeners. It reads and writes the
 * millimetre value in each stiffener's transverse properties through SpanEntryBase helpers.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class LowerSpacingEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated lower end spacing using hullform ";
        public override string UserValueDescription { get; } = "User override value of lower end spacing";

        public LowerSpacingEntry(IEnumerable<Stiffener> selectedStiffeners)
            : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            // Each stiffener must already have TransverseStiffenerProperties and a LowerSpacing.
            // Unlike the bending entry, nothing is created when they are missing.
            return GetSpanExpression(stiffener.TransverseStiffenerProperties.HasLowerSpacing,
                stiffener.TransverseStiffenerProperties.LowerSpacing.ValueInMillimeter);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            stiffener.TransverseStiffenerProperties.LowerSpacing.ValueInMillimeter = GetSpanInmmFromExpression(expression);
        }
    }
}
