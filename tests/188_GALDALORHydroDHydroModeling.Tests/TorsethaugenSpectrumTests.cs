using System;
using System.Linq;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.HydroModeling.Tests
{
    public class TorsethaugenSpectrumTests
    {
        /// <summary>
        /// The two-peak spectrum as DNV-RP-C205 (3.5.7) writes it, per angular frequency: S(w) = sum over the primary and
        /// secondary sea of Ej Sj(fn) / 2 pi, fn = w Tpj / 2 pi, Ej = Hj^2 Tpj / 16, Sj = G0 Ag fn^-4 exp(-fn^-4)
        /// gamma^exp(-(fn - 1)^2 / 2 sigma^2), G0 = 3.26, Ag = (1 + 1.1 (ln gamma)^1.19) / gamma.
        /// </summary>
        private static double Torsethaugen(double hs, double tp, double w)
        {
            const double g = 9.80665;
            var tf = 6.6 * Math.Pow(hs, 1.0 / 3);
            var windSea = tp <= tf;
            var eps = Math.Min(1, windSea ? (tf - tp) / (tf - 2 * Math.Sqrt(hs)) : (tp - tf) / (25 - tf));
            var r = windSea ? 0.7 + 0.3 * Math.Exp(-Math.Pow(eps / 0.5, 2)) : 0.6 + 0.4 * Math.Exp(-Math.Pow(eps / 0.3, 2));
            double h1 = r * hs, h2 = Math.Sqrt(1 - r * r) * hs;
            var gamma = windSea ? 35 * Math.Pow(2 * Math.PI * h1 / (g * tp * tp), 0.857) : 35 * Math.Pow(2 * Math.PI * hs / (g * tf * tf), 0.857) * (1 + 6 * eps);
            double Sea(double h, double tpj, double gam)
            {
                var fn = w * tpj / (2 * Math.PI);
                var sigma = fn <= 1 ? 0.07 : 0.09;
                var ag = (1 + 1.1 * Math.Pow(Math.Log(gam), 1.19)) / gam;
                return h * h * tpj / 16 * 3.26 * ag * Math.Pow(fn, -4) * Math.Exp(-Math.Pow(fn, -4)) * Math.Pow(gam, Math.Exp(-Math.Pow(fn - 1, 2) / (2 * sigma * sigma))) / (2 * Math.PI);
            }
            return Sea(h1, tp, gamma) + Sea(h2, windSea ? tf + 2 : 6.6 * Math.Pow(h2, 1.0 / 3), 1);
        }

        [Fact]
        public void TheTorsethaugenSpectrumsPlotValuesFollowItsTwoPeakFormula()
        {
            // A sea whose peak period is under that of a fully developed sea of its height (Tf = 6.6 Hs^(1/3)), so the wind
            // sea is primary, and one whose is over it, so the swell is.
            foreach (var (hs, tp) in new[] { (10.0, 10.0), (2.0, 15.0) })
            {
                var spectrum = new TorsethaugenSpectrum { Hs = hs * Length.Metre, Tp = tp * Time.Second };

                // What Create plot's line series plots: the density over the wave periods 0.5 s to 39.9 s.
                var points = Assert.Single(spectrum.GetPlottableDataSources()).Items.Cast<WaveSpectrumResult>().ToList();
                Assert.Equal(395, points.Count);
                foreach (var point in points)
                {
                    var expected = Torsethaugen(hs, tp, 2 * Math.PI / point.WavePeriod.ConvertTo(Time.Second));
                    Assert.Equal(expected, point.WaveSpectralDensity.ConvertTo(LengthSquaredTime.MeterSquaredSecond), 1e-3 * expected + 1e-9);
                }
            }
        }
    }
}
