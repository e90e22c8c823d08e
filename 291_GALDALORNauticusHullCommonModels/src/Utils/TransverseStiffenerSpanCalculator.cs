using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    public class TransverseStiffenerSpanCalculator
    {
        /// <summary>
        /// Calculates span calcs with the provided spacing. These values are used instead of Stiffener.Span and Stiffener.Spacing 
        /// in the calculations that follow.
        /// Span calculated span values according rules.
        /// Spacing stiffeners spacing
        /// </summary>
        /// <param name="stiffener"></param>
        /// <returns></returns>
        public SpanValues GetSpans(Stiffener stiffener, double spacingInMillimeter)
        {
            // Lazy means the rule calculation runs only if at least one of the three values has no
            // user override.
            var values = new Lazy<SpanValues>(() => GetRuleSpans(stiffener, spacingInMillimeter));

            var spans = new SpanValues()
            {
                Span = stiffener.UserSpanOverrides.HasSpan ? stiffener.UserSpanOverrides.Span : values.Value.Span,
                BendingSpan = stiffener.UserSpanOverrides.HasBendingSpan ? stiffener.UserSpanOverrides.BendingSpan : values.Value.BendingSpan,
                ShearSpan = stiffener.UserSpanOverrides.HasShearSpan ? stiffener.UserSpanOverrides.ShearSpan : values.Value.ShearSpan
            };

            return spans;
        }

        public static SpanValues GetSpans(StiffenerSpan span)
        {
            var values = new Lazy<SpanValues>(() => GetRuleSpans(span));
            var spans = new SpanValues()
            {
                Span = span.UserSpan ?? values.Value.Span,
                BendingSpan = span.UserBendingSpan ?? values.Value.BendingSpan,
                ShearSpan = span.UserShearSpan ?? values.Value.ShearSpan
            };

            return spans;
        }

        public static SpanValues GetRuleSpans(Stiffener stiffener)
        {
            return GetRuleSpans(stiffener, GetSpacing(stiffener));
        }

        private static SpanValues GetRuleSpans(Stiffener stiffener, double spacingInMillimeter)
        {
            //Use panel outline to calculate center spans
            var spanValues = TransverseStiffenerSpanGeometry.GetStiffenerChordLength(stiffener);

            //see par. 2.1.4.2 in sec.4 for ordinary stiffeners.
            var bendingSpan = (stiffener.UserSpanOverrides.HasSpan) ? stiffener.UserSpanOverrides.Span : spanValues;

            var result = new SpanValues()
            {
                Span = spanValues,
                BendingSpan = bendingSpan,
                ShearSpan = Math.Max(bendingSpan - spacingInMillimeter / 2.0, 0.0)
            };

            return result;
        }

        public static SpanValues GetRuleSpans(StiffenerSpan span)
        {
            var spanValue = TransverseStiffenerSpanGeometry.GetStiffenerChordLength(span);

            var bendingSpan = span.UserSpan ?? spanValue;
            var spacing = span.GetSpacingRuleValue();
            var result = new SpanValues()
            {
                Span = spanValue,
                BendingSpan = bendingSpan,
                ShearSpan = Math.Max(bendingSpan - spacing / 2.0, 0.0)
            };

            // For global models the effective spans from the end connections replace the plain
            // values, and Xe_HS1 and Xe_HS2 are only set on this path.
            if (span.ParentStiffener.ParentPart.IsGlobalModel)
            {
                EndConnectionConverter.GetEffectiveSpans(span, out double effBendingSpan, out double effShearSpan, out double effectiveXe_HS1, out double effectiveXe_HS2, bendingSpan);
                result.BendingSpan = effBendingSpan;
                result.ShearSpan = effShearSpan;
                result.Xe_HS1 = effectiveXe_HS1;
                result.Xe_HS2 = effectiveXe_HS2;
            }

            return result;
        }

        /// <summary>
        /// This methos calculate the chord length of a stiffener.
        /// </summary>
        /// <param name="stiffener">The stiffener to calculate on.</param>
        /// <returns>The length of the stiffener, between the panel edges.</returns>
        public static double GetStiffenerChordLength(Stiffener stiffener)
        {
            return TransverseStiffenerSpanGeometry.GetStiffenerChordLength(stiffener);
        }

        /// <summary>
        /// If the stiffener has a path, the path spacing value is used instead of the normal one.
        /// </summary>
        /// <param name="stiffener"></param>
        /// <returns></returns>
        private static double GetSpacing(Stiffener stiffener)
        {
            // For a path-based stiffener, the path's start distance in millimeters is used as the
            // spacing.
            return (stiffener.Path as PathPositions)?.StartPosition.DistanceValue.ValueInMillimeter ?? stiffener.Spacing.ValueInMillimeter;
        }
    }
}
