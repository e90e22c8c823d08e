/*
 * Holds the span override for selected stiffeners in each stiffener's UserSpanOverrides, creating
 * that object on first write. After a write it can start an asynchronous rule recalculation
 * through a linked SpanEntries, and it then runs CheckUserSpanValues on the overrides.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    /// <summary>
    /// A span entry as span value and calculated span value entity
    /// </summary>
    public class SpanEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated span";
        public override string UserValueDescription { get; } = "User override value of stiffener span";

        public SpanEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            // With no override object the result is an empty string; otherwise HasSpan decides
            // between null and the span's expression text.
            if (stiffener.UserSpanOverrides == null)
            {
                return string.Empty;
            }

            return GetSpanExpression(stiffener.UserSpanOverrides.HasSpan, stiffener.UserSpanOverrides.Span);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            if (stiffener.UserSpanOverrides == null)
            {
                stiffener.UserSpanOverrides = new SpanValues();
            }

            // The value is stored before UpdateSpansAsync is called, so the recalculation can see
            // the new span.
            stiffener.UserSpanOverrides.Span = GetSpanInmmFromExpression(expression);
            if (ParentIfWebSpan != null)
            {
                // UpdateSpansAsync is not awaited, so the rule values may update after this method
                // has returned.
                ParentIfWebSpan.UpdateSpansAsync();
            }
            // Both flags are true here, where the shear entry passes true and false.
            CheckUserSpanValues(stiffener.UserSpanOverrides, true, true);
        }

        /// <summary>
        /// Web span needs link back to stiffener spans to trigger changes to webs.
        /// </summary>
        internal SpanEntries ParentIfWebSpan { get; set; }

    }
}
