/*
 * Span entry for the effective bending span of the selected stiffeners. It reads and writes each
 * stiffener's user span override through helpers inherited from SpanEntryBase.
 */
using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class BendingSpanEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated rule value of effective bending span";
        public override string UserValueDescription { get; } = "User override value of effective bending span";
        public BendingSpanEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            // A stiffener with no overrides yet reports an empty expression.
            if (stiffener.UserSpanOverrides == null)
                return string.Empty;
            return GetSpanExpression(stiffener.UserSpanOverrides.HasBendingSpan, stiffener.UserSpanOverrides.BendingSpan);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            // The override set is created on first write so the bending span has somewhere to go.
            // The base check then runs on the updated set.
            if (stiffener.UserSpanOverrides == null)
                stiffener.UserSpanOverrides = new SpanValues();
            stiffener.UserSpanOverrides.BendingSpan = GetSpanInmmFromExpression(expression);
            CheckUserSpanValues(stiffener.UserSpanOverrides, false, true);
        }
    }
}
