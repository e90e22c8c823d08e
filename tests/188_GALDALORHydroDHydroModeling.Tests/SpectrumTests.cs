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
    }
}
