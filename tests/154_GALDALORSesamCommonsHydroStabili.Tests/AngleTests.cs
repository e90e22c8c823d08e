using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library;
using Xunit;

namespace GALDALORSesamCommonsHydroStabili.Tests
{
    public class AngleTests
    {
        private static HeightCurve<double[]> Height(double z, double slope) =>
            new HeightCurve<double[]>(new[] { new[] { -10, z - 10 * slope }, new[] { 90, z + 90 * slope } }, p => p[0], p => p[1]);

        [Fact]
        public void TheNamedAnglesOfAGzCurveMatchTheirHandValues()
        {
            // The GZ curve rises 0.01 m a degree to 0.3 m at 30 degrees and falls to 0 at 60; a 0.2 m heeling arm meets it near 20
            // and between 40 and 50 degrees; the deck edge, 1 m up, goes under at 20 degrees; an unprotected opening 3.5 m up at 35.
            var gz = new[] { 0, 0.1, 0.2, 0.3, 0.25, 0.1, 0, -0.1 };
            var input = new ImoWeatherCriterionTests.RulesInput
            {
                EquilibriumInclinationAngle = 2, HasUnprotectedOpenings = true,
                RightingArmCurve = new LeverCurve<double[]>(gz.Select((v, i) => new[] { 10.0 * i, v }).ToArray(), p => p[0], p => p[1]),
                HeelingArmCurve = new LeverCurve<double[]>(new[] { new[] { -10, 0.2 }, new[] { 90, 0.2 } }, p => p[0], p => p[1]),
                DeckHeightCurve = Height(1, -0.05), MinimumUnprotectedOpeningHeightCurve = Height(3.5, -0.1)
            };
            var context = new StabilityRuleContext(input);

            Assert.Equal(2, new EquilibriumAngle().Compute(context));
            Assert.InRange(new FirstInterceptAngle().Compute(context), 19, 21);
            Assert.InRange(new SecondInterceptAngle().Compute(context), 43, 44);
            Assert.Equal(20, new DeckImmersionAngle().Compute(context), 6);
            Assert.Equal(35, new FloodingAngle().Compute(context), 6);
            Assert.Equal(new FirstInterceptAngle().Compute(context), new Inclination<FirstInterceptAngle>().Compute(context));
        }
    }
}
