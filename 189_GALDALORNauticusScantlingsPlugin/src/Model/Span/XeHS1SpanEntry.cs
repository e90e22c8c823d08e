/*
 * Exposes the aft hot spot Xe value from a stiffener's UserSpanOverrides as a millimetre length
 * entry, shown only when HasXe_HS1 is set and written back through the shared expression parser.
 */
using GALDALOR.Commons.StructuralModel.Model;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class XeHS1SpanEntry : SpanEntryBase
    {
        public override string RuleValueDescription { get; } = "Calculated rule value of Xe hot spot aft";
        public override string UserValueDescription { get; } = "User override value of Xe hot spot aft";

        public XeHS1SpanEntry(IEnumerable<Stiffener> selectedStiffeners) : base(selectedStiffeners)
        {
        }

        public override string GetUserSpanValue(Stiffener stiffener)
        {
            return GetSpanExpression(
                stiffener.UserSpanOverrides.HasXe_HS1,
                stiffener.UserSpanOverrides.Xe_HS1);
        }

        public override void SetUserSpanValue(Stiffener stiffener, string expression)
        {
            // Only Xe_HS1 is written here; the HasXe_HS1 flag is left unchanged.
            stiffener.UserSpanOverrides.Xe_HS1 = GetSpanInmmFromExpression(expression);
        }
    }
}
