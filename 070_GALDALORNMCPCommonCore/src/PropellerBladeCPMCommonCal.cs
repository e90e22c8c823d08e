using System;

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// Open water thrust and absorbed power of a propeller from the Wageningen B-series regression
    /// (KT and KQ as polynomials in J, P/D, EAR and Z, Oosterveld and van Oossanen 1975), used by the
    /// propeller blade and controllable pitch mechanism estimates. The series has no data for ducted
    /// propellers: for them both give NaN, which the estimates treat as "no estimate".
    /// </summary>
    public static class PropellerBladeCPMCommonCal
    {
        private const double KnotToMeterPerSecond = 0.51444;
        private const double SeaWaterDensity = 1.025; // t/m³

        // Terms { C, s, t, u, v }: C · J^s · (P/D)^t · EAR^u · Z^v.
        private static readonly double[][] KtTerms =
        {
            new[] { 0.00880496, 0, 0, 0, 0 }, new[] { -0.204554, 1, 0, 0, 0 }, new[] { 0.166351, 0, 1, 0, 0 },
            new[] { 0.158114, 0, 2, 0, 0 }, new[] { -0.147581, 2, 0, 1, 0 }, new[] { -0.481497, 1, 1, 1, 0 },
            new[] { 0.415437, 0, 2, 1, 0 }, new[] { 0.0144043, 0, 0, 0, 1 }, new[] { -0.0530054, 2, 0, 0, 1 },
            new[] { 0.0143481, 0, 1, 0, 1 }, new[] { 0.0606826, 1, 1, 0, 1 }, new[] { -0.0125894, 0, 0, 1, 1 },
            new[] { 0.0109689, 1, 0, 1, 1 }, new[] { -0.133698, 0, 3, 0, 0 }, new[] { 0.00638407, 0, 6, 0, 0 },
            new[] { -0.00132718, 2, 6, 0, 0 }, new[] { 0.168496, 3, 0, 1, 0 }, new[] { -0.0507214, 0, 0, 2, 0 },
            new[] { 0.0854559, 2, 0, 2, 0 }, new[] { -0.0504475, 3, 0, 2, 0 }, new[] { 0.010465, 1, 6, 2, 0 },
            new[] { -0.00648272, 2, 6, 2, 0 }, new[] { -0.00841728, 0, 3, 0, 1 }, new[] { 0.0168424, 1, 3, 0, 1 },
            new[] { -0.00102296, 3, 3, 0, 1 }, new[] { -0.0317791, 0, 3, 1, 1 }, new[] { 0.018604, 1, 0, 2, 1 },
            new[] { -0.00410798, 0, 2, 2, 1 }, new[] { -0.000606848, 0, 0, 0, 2 }, new[] { -0.0049819, 1, 0, 0, 2 },
            new[] { 0.0025983, 2, 0, 0, 2 }, new[] { -0.000560528, 3, 0, 0, 2 }, new[] { -0.00163652, 1, 2, 0, 2 },
            new[] { -0.000328787, 1, 6, 0, 2 }, new[] { 0.000116502, 2, 6, 0, 2 }, new[] { 0.000690904, 0, 0, 1, 2 },
            new[] { 0.00421749, 0, 3, 1, 2 }, new[] { 0.0000565229, 3, 6, 1, 2 }, new[] { -0.00146564, 0, 3, 2, 2 }
        };

        private static readonly double[][] KqTerms =
        {
            new[] { 0.00379368, 0, 0, 0, 0 }, new[] { 0.00886523, 2, 0, 0, 0 }, new[] { -0.032241, 1, 1, 0, 0 },
            new[] { 0.00344778, 0, 2, 0, 0 }, new[] { -0.0408811, 0, 1, 1, 0 }, new[] { -0.108009, 1, 1, 1, 0 },
            new[] { -0.0885381, 2, 1, 1, 0 }, new[] { 0.188561, 0, 2, 1, 0 }, new[] { -0.00370871, 1, 0, 0, 1 },
            new[] { 0.00513696, 0, 1, 0, 1 }, new[] { 0.0209449, 1, 1, 0, 1 }, new[] { 0.00474319, 2, 1, 0, 1 },
            new[] { -0.00723408, 2, 0, 1, 1 }, new[] { 0.00438388, 1, 1, 1, 1 }, new[] { -0.0269403, 0, 2, 1, 1 },
            new[] { 0.0558082, 3, 0, 1, 0 }, new[] { 0.0161886, 0, 3, 1, 0 }, new[] { 0.00318086, 1, 3, 1, 0 },
            new[] { 0.015896, 0, 0, 2, 0 }, new[] { 0.0471729, 1, 0, 2, 0 }, new[] { 0.0196283, 3, 0, 2, 0 },
            new[] { -0.0502782, 0, 1, 2, 0 }, new[] { -0.030055, 3, 1, 2, 0 }, new[] { 0.0417122, 2, 2, 2, 0 },
            new[] { -0.0397722, 0, 3, 2, 0 }, new[] { -0.00350024, 0, 6, 2, 0 }, new[] { -0.0106854, 3, 0, 0, 1 },
            new[] { 0.0010903, 3, 3, 0, 1 }, new[] { -0.000313912, 0, 6, 0, 1 }, new[] { 0.0035985, 3, 0, 1, 1 },
            new[] { -0.00142121, 0, 6, 1, 1 }, new[] { -0.00383637, 1, 0, 2, 1 }, new[] { 0.0126803, 0, 2, 2, 1 },
            new[] { -0.00318278, 2, 3, 2, 1 }, new[] { 0.00334268, 0, 6, 2, 1 }, new[] { -0.00183491, 1, 1, 0, 2 },
            new[] { 0.000112451, 3, 2, 0, 2 }, new[] { -0.0000297228, 3, 6, 0, 2 }, new[] { 0.000269551, 1, 0, 1, 2 },
            new[] { 0.00083265, 2, 0, 1, 2 }, new[] { 0.00155334, 0, 2, 1, 2 }, new[] { 0.000302683, 0, 6, 1, 2 },
            new[] { -0.0001843, 0, 0, 2, 2 }, new[] { -0.000425399, 0, 3, 2, 2 }, new[] { 0.0000869243, 3, 3, 2, 2 },
            new[] { -0.0004659, 0, 6, 2, 2 }, new[] { 0.0000554194, 1, 6, 2, 2 }
        };

        /// <summary>
        /// Thrust at the operating point: the advance ratio J = Vs·0.51444·(1 - w) / (n·D) of the
        /// ship speed (knots), wake fraction and propeller speed (rpm), KT of the series at the
        /// pitch ratio, and the thrust KT·ρ·n²·D⁴ in kN (KTo). Fplot is the KT. The engine power
        /// (kW) does not enter the open water thrust.
        /// </summary>
        public static void CalculateThrustAccordingToBseriesData(double vs, double w, double ear, double enginePower, double diameter, double rpm, int z,
            string propellerShaftArrangement, double pitchRatio, out double fplot, out double kto)
        {
            double n = rpm / 60.0;
            fplot = propellerShaftArrangement == "open" ? Polynomial(KtTerms, AdvanceRatio(vs, w, n, diameter), pitchRatio, ear, z) : double.NaN;
            kto = fplot * SeaWaterDensity * n * n * Math.Pow(diameter, 4);
        }

        /// <summary>
        /// Power in kW the propeller absorbs at the operating point: 2π·ρ·n³·D⁵·KQ.
        /// </summary>
        public static double CalculatePowerAbsorbed(double vs, double w, double rpm, double ear, int z, double diameter, string propellerType, double pitchRatio)
        {
            double n = rpm / 60.0;
            double kq = propellerType == "open" ? Polynomial(KqTerms, AdvanceRatio(vs, w, n, diameter), pitchRatio, ear, z) : double.NaN;
            return 2 * Math.PI * SeaWaterDensity * Math.Pow(n, 3) * Math.Pow(diameter, 5) * kq;
        }

        private static double AdvanceRatio(double vs, double w, double n, double diameter)
        {
            return vs * KnotToMeterPerSecond * (1 - w) / (n * diameter);
        }

        private static double Polynomial(double[][] terms, double j, double pitchRatio, double ear, int z)
        {
            double sum = 0;
            foreach (var term in terms)
            {
                sum += term[0] * Math.Pow(j, term[1]) * Math.Pow(pitchRatio, term[2]) * Math.Pow(ear, term[3]) * Math.Pow(z, term[4]);
            }

            return sum;
        }
    }
}
