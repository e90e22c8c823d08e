using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Builders;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    public class LongitudinalStiffenerSpanCalculator
    {
        // With current start position, this indicates to builder that we are in rule span calculator, since it still doesn't set needed
        // values for span calculation on its own
        public SpanValues GetRuleSpans(Stiffener stiffener)
        {
            var retSpanValues = new SpanValues();

            // Builds at the parent cross-section position if there is one. Otherwise it builds
            // 0.01 m past the path start, e.g. a start at X = 12.00 gives 12.01.
            var xPosition = (stiffener.ParentPart as CrossSectionPart)?.Position.ValueInMeter ?? stiffener.Path.StartPoint.X + 0.01;
            var displayModel = new LongitudinalStiffenerModelBuilder().BuildAt(stiffener, xPosition, true);
            // If the builder returns nothing, every span value keeps its SpanValues default.
            if (displayModel != null)
            {
                retSpanValues.Span = displayModel.WebDist;
                retSpanValues.Span2ndAft = displayModel.WebDist2ndAft;
                retSpanValues.Span2ndFwd = displayModel.WebDist2ndFwd;

                retSpanValues.BendingSpan = displayModel.Span;
                retSpanValues.ShearSpan = displayModel.SpanShear;
                retSpanValues.Xe_HS1 = displayModel.EndConnectionAft.x_e;
                retSpanValues.Xe_HS2 = displayModel.EndConnectionFwd.x_e;
            }

            return retSpanValues;
        }
    }
}
