/*
 * Computes rule spans for longitudinal stiffener spans on transverse bulkheads or global models.
 * Effective bending and shear spans and the Xe values come from the end-connection conversion,
 * with plain rule values used if that conversion throws. The two GetValues variants then overlay
 * the user overrides from the span.
 */
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    public static class TrvBhdOrGlobalModelLongStiffenerSpanCalculator
    {
        public static SpanValues GetRuleValues(StiffenerSpan stSpan, out double spacing)
        {
            spacing = stSpan.GetSpacingRuleValue();
            var span = stSpan.GetSpanRuleValue();
            var retVal = new SpanValues() { Span = span };
            try
            {
                EndConnectionConverter.GetEffectiveSpans(stSpan, out double effBendingSpan, out double effShearSpan, out double effectiveXe_HS1, out double effectiveXe_HS2);
                retVal.BendingSpan = effBendingSpan;
                retVal.ShearSpan = effShearSpan;
                retVal.Xe_HS1 = effectiveXe_HS1;
                retVal.Xe_HS2 = effectiveXe_HS2;
            }
            catch(System.Exception exc) {
                System.Console.WriteLine(exc);
                // Any exception falls back as follows: the bending span equals the rule span, and
                // the shear span comes from the span's shear-span rule, using the user spacing and
                // user span where set. Both Xe values become 0.0.
                retVal.BendingSpan = span;
                retVal.ShearSpan = stSpan.GetShearSpanRuleValue(stSpan.UserSpacing ?? spacing, stSpan.UserSpan ?? span);
                retVal.Xe_HS1 = 0.0;
                retVal.Xe_HS2 = 0.0;

            }
            return retVal;
        }


        public static SpanValues GetValues(StiffenerSpan stSpan, out double spacing)
        {
            var ruleValues = GetRuleValues(stSpan, out spacing);

            //UseOverRides
            spacing = stSpan.UserSpacing ?? spacing;
            // This is a fresh SpanValues with only the three spans copied, so Xe_HS1 and Xe_HS2
            // from the rule values are not carried over.
            var span = new SpanValues();
            span.Span = stSpan.UserSpan ?? ruleValues.Span;
            span.BendingSpan = stSpan.UserBendingSpan ?? ruleValues.BendingSpan;
            span.ShearSpan = stSpan.UserShearSpan ?? ruleValues.ShearSpan;

            return span;
        }

        public static void GetValues(StiffenerSpan stSpan, out double spacing, out double span, out double bendingSpan, out double shearSpan)
        {
            var ruleValues = GetRuleValues(stSpan, out spacing);

            //UseOverRides
            spacing = stSpan.UserSpacing ?? spacing;
            span = stSpan.UserSpan ?? ruleValues.Span;
            bendingSpan = stSpan.UserBendingSpan ?? ruleValues.BendingSpan;
            shearSpan = stSpan.UserShearSpan ?? ruleValues.ShearSpan;
        }
    }
}
