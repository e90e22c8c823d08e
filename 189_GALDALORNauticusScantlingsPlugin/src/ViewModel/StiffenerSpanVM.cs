using System.Globalization;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Model.Span;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// One span of the selected stiffener on the stiffener property page: its spacings, spans and span factors, each
    /// with the rule value worked out from the span and the user's override.
    /// </summary>
    public class StiffenerSpanVM : Observable
    {
        public StiffenerSpanVM(StiffenerSpan span, int index)
        {
            Span = span;
            Index = index;
            var spans = new[] { span };
            Spacing = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.Spacing) { ParentIfWebSpan = this };
            SpacingUpper = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.SpacingUpper) { ParentIfWebSpan = this };
            SpacingLower = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.SpacingLower) { ParentIfWebSpan = this };
            SpanLength = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.Span) { ParentIfWebSpan = this };
            BendingSpan = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.BendingSpan);
            ShearSpan = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.ShearSpan);
            F_bdg = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.f_bdg);
            F_shr = new RuleAndOverrideValueEntry(spans, StiffenerSpanOverrideables.f_shr);
            UpdateSpansAsync();
        }

        public StiffenerSpan Span { get; }

        public int Index { get; }

        public string DisplayName => $"Span {Index}";

        public RuleAndOverrideValueEntry Spacing { get; }

        public RuleAndOverrideValueEntry SpacingUpper { get; }

        public RuleAndOverrideValueEntry SpacingLower { get; }

        public RuleAndOverrideValueEntry SpanLength { get; }

        public RuleAndOverrideValueEntry BendingSpan { get; }

        public RuleAndOverrideValueEntry ShearSpan { get; }

        public RuleAndOverrideValueEntry F_bdg { get; }

        public RuleAndOverrideValueEntry F_shr { get; }

        /// <summary>
        /// Works out the rule values again; the bending and shear spans follow the spacing and span in force (rule value
        /// or override), so a change of those is passed on here.
        /// </summary>
        internal void UpdateSpansAsync()
        {
            Span.GetSpacingAndSpanValues(out double spacing, out _, out _, out _, out double span, out _, out _);
            Spacing.RuleValue = Format(Span.GetSpacingRuleValue());
            SpacingUpper.RuleValue = Format(Span.GetSpacingUpperRuleValue());
            SpacingLower.RuleValue = Format(Span.GetSpacingLowerRuleValue());
            SpanLength.RuleValue = Format(Span.GetSpanRuleValue());
            BendingSpan.RuleValue = Format(span);
            ShearSpan.RuleValue = Format(Span.GetShearSpanRuleValue(spacing, span));
            F_bdg.RuleValue = Format(Span.GetF_bdgRuleValue());
            F_shr.RuleValue = Format(Span.GetF_shrRuleValue());
        }

        private static string Format(double value) => value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
