using System;
using System.Collections.Generic;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class SpectrumTests
    {
        [Fact]
        public void TheFrequencyRangeOfASpectrumDoesNotDependOnItsWaveHeight()
        {
            // The range is widened until it holds the area under the spectrum, m0 = Hs^2 / 16. A JONSWAP spectrum scales
            // with Hs^2 at every frequency, so the range that holds its energy is the same for every Hs.
            double[] Range(double hs)
            {
                var spectrum = new Jonswap5Spectrum { Peakedness = 3.3, SigmaA = 0.07, SigmaB = 0.09, Hs = hs * Length.Metre, Tp = 10 * Time.Second };
                spectrum.FindFrequencyRange(out var first, out var last);
                return new[] { first, last };
            }

            var fourMetres = Range(4);
            Assert.Equal(fourMetres, Range(1));
            Assert.Equal(fourMetres, Range(10));
        }

        [Fact]
        public void CosineSpreadingWeighsHeadingsAroundTheCircleAlikeOnEitherSideOfTheMainDirection()
        {
            // cos^2 spreading about heading 0, headings every 90 degrees: 0 owns -45..45 and takes 1/2 + 1/pi of the
            // energy, 90 and 270 (that is -90) each own a 45 degree edge of the lobe, 1/4 - 1/(2 pi), and 180 takes none.
            var headings = new List<Angle> { 0 * Angle.Degree, 90 * Angle.Degree, 180 * Angle.Degree, 270 * Angle.Degree };
            var weights = new List<double>();

            new CosineSpreadingFunction().FindWeights(headings, weights);

            Func<double, double> weightAt = degrees => weights[headings.FindIndex(h => Math.Abs(h.ConvertTo(Angle.Degree) - degrees) < 1e-9)];
            Assert.Equal(0.5 + 1 / Math.PI, weightAt(0), 6);
            Assert.Equal(0.25 - 0.5 / Math.PI, weightAt(90), 6);
            Assert.Equal(0.25 - 0.5 / Math.PI, weightAt(270), 6);
            Assert.Equal(0, weightAt(180), 6);
        }
    }
}
