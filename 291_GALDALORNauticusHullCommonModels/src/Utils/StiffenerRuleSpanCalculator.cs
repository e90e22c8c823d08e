/*
 * Collects the rule spacing, web angle and span values of one stiffener span into out parameters.
 * It uses one of three paths: transverse stiffeners; generation-2 longitudinal stiffeners on
 * cross-section parts that enable generation-2 connections; and all other longitudinal stiffeners.
 * GetRuleValues returns only the computed rule values. GetValues calls it and then replaces each
 * value the user has overridden on the span. The flag tells callers whether separate upper and
 * lower spacings mean anything, and only the transverse path sets it to true.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using System;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    public static class StiffenerRuleSpanCalculator
    {
        public static void GetRuleValues(StiffenerSpan stSpan, out double spacing, out double spacingUpper, out double spacingLower,
            out double webAnglePlate, out double span, out double bendingSpan, out double shearSpan, out double xe_HS1, out double xe_HS2,
            out bool isUpperLowerSpacingApplicable)
        {
            // Transverse is tested first, so a transverse stiffener never reaches the generation-2
            // check even if it is a generation-2 stiffener.
            if (stSpan.ParentStiffener.IsTransverse())
            {
                isUpperLowerSpacingApplicable = true;

                //first calculate spans
                SpanValues spans = TransverseStiffenerSpanCalculator.GetRuleSpans(stSpan);

                //then the spacings
                TransStiffenerSpacingCalculator spacingCalc = new();
                // For outer-shell spans the spacing calculator writes SpacingUpper, SpacingLower
                // and WebAnglePlate onto the span, so it must run before the span's spacing
                // getters and WebAnglePlate are read below.
                spacingCalc.CalculateSpacings(stSpan);

                spacing = stSpan.GetSpacingRuleValue();
                spacingUpper = stSpan.GetSpacingUpperRuleValue();
                spacingLower = stSpan.GetSpacingLowerRuleValue();
                webAnglePlate = stSpan.WebAnglePlate;
                span = spans.Span;
                bendingSpan = spans.BendingSpan;
                shearSpan = spans.ShearSpan;
                xe_HS1 = spans.Xe_HS1;
                xe_HS2 = spans.Xe_HS2;
            }
            else if (stSpan.ParentStiffener.IsGeneration2 && stSpan.ParentStiffener.ParentPart is GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart part && part.UseGen2ConnectionsOnLongitudinalStiffeners)
            {
                //Spacings are not applicable to CA long generation 2
                isUpperLowerSpacingApplicable = false;

                //CA Generation 2
                Stiffener stiffener = stSpan.ParentStiffener;
                // Spans are computed from the parent stiffener alone, not from this particular
                // span.
                SpanValues spans = new LongitudinalStiffenerSpanCalculator().GetRuleSpans(stiffener);
                // This normal is passed as both direction arguments to the web-angle helper
                // further down.
                Vector3D stiffenerNormal = StiffenerUtilities.GetNormalFromStiffener(stiffener);

                spacingUpper = 0.0;
                spacingLower = 0.0;
                webAnglePlate = 90.0;

                // Set all of the span related values on the output variables
                span = spans.Span;
                bendingSpan = spans.BendingSpan;
                shearSpan = spans.ShearSpan;
                xe_HS1 = spans.Xe_HS1;
                xe_HS2 = spans.Xe_HS2;

                //Structural part normal is of course the same as stiffener normal
                webAnglePlate = StiffenerUtilities.GetWebAngleInDegree(stiffener, stiffenerNormal, stiffenerNormal);

                // Fixed at 0.0 for common models
                spacing = 0.0;
            }
            else
            {
                //Spacings are not applicable to BHD/CA long/Trv
                isUpperLowerSpacingApplicable = false;

                //Both TRV_BHD and GM
                var spans = TrvBhdOrGlobalModelLongStiffenerSpanCalculator.GetRuleValues(stSpan, out spacing);
                // This path has only one spacing, so upper and lower spacing both take the rule
                // spacing.
                spacingUpper = spacing; spacingLower = spacing;
                webAnglePlate = 90.0;
                span = spans.Span;
                bendingSpan = spans.BendingSpan;
                shearSpan = spans.ShearSpan;
                xe_HS1 = spans.Xe_HS1;
                xe_HS2 = spans.Xe_HS2;

            }
        }

        /// <summary>
        /// Gives the same outputs as GetRuleValues, but any user override on the span wins. For
        /// example, a UserSpan of 2.5 replaces the rule span, while a null UserSpan keeps the
        /// computed one.
        /// </summary>
        public static void GetValues(StiffenerSpan stSpan, out double spacing, out double spacingUpper, out double spacingLower,
            out double webAnglePlate, out double span, out double bendingSpan, out double shearSpan, out double xe_HS1, out double xe_HS2,
            out bool isUpperLowerSpacingApplicable)
        {
            // The applicability flag has no user override and passes straight through from the
            // rule calculation.
            GetRuleValues(stSpan, out spacing, out spacingUpper, out spacingLower, out webAnglePlate, out span, out bendingSpan, out shearSpan, out xe_HS1, out xe_HS2, out isUpperLowerSpacingApplicable);
            //UseOverRides
            spacing = stSpan.UserSpacing ?? spacing;
            spacingUpper = stSpan.UserSpacingUpper ?? spacingUpper;
            spacingLower = stSpan.UserSpacingLower ?? spacingLower;
            webAnglePlate = stSpan.UserWebAnglePlate ?? webAnglePlate;
            span = stSpan.UserSpan ?? span;
            bendingSpan = stSpan.UserBendingSpan ?? bendingSpan;
            shearSpan = stSpan.UserShearSpan ?? shearSpan;
            xe_HS1 = stSpan.User_Xe_HS1 ?? xe_HS1;
            xe_HS2 = stSpan.User_Xe_HS2 ?? xe_HS2;
        }

    }
}
