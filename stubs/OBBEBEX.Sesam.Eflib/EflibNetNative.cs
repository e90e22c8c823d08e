// Stand-in for the Eflib native wave library's .NET entry points (OBBEBEX.Sesam.Eflib.Net.APIDLL): the wave spectra
// the spectrum concepts ask for, computed here with their published formulas; input a formula does not take reports an
// error code, as the native library does for input it rejects.
using System;

namespace OBBEBEX.Sesam.Eflib.Net.APIDLL
{
    public static class EflibNetNative
    {
        /// <summary>
        /// Two-parameter Pierson-Moskowitz (Bretschneider) spectrum S(w) = 4 pi^3 Hs^2 / (w^5 Tz^4) exp(-16 pi^3 / (w^4 Tz^4))
        /// at the angular frequencies (rad/s); ierr is 0, or 1 for input that is not positive.
        /// </summary>
        public static float[] CalculateBrechtScneiderSpectrum(float[] frequencies, float hs, float tz, float g, out int ierr)
        {
            var result = new float[frequencies.Length];
            ierr = hs <= 0 || tz <= 0 ? 1 : 0;
            if (ierr != 0)
            {
                return result;
            }

            var a = 4 * Math.Pow(Math.PI, 3) * hs * hs / Math.Pow(tz, 4);
            var b = 16 * Math.Pow(Math.PI, 3) / Math.Pow(tz, 4);
            for (var i = 0; i < frequencies.Length; i++)
            {
                double w = frequencies[i];
                result[i] = w <= 0 ? 0 : (float)(a / Math.Pow(w, 5) * Math.Exp(-b / Math.Pow(w, 4)));
            }

            return result;
        }

        /// <summary>
        /// JONSWAP spectrum from Hs and Tp: the Pierson-Moskowitz spectrum 5/16 Hs^2 wp^4 w^-5 exp(-5/4 (w/wp)^-4) scaled by
        /// (1 - 0.287 ln gamma) and raised by gamma^exp(-(w - wp)^2 / (2 sigma^2 wp^2)), sigma being sigmaA below the peak
        /// and sigmaB above it.
        /// </summary>
        public static float[] CalculateJonswapSpectrumTp(float[] frequencies, float hs, float tp, float gamma, float sigmaA, float sigmaB, float g, out int ierr)
        {
            var result = new float[frequencies.Length];
            ierr = hs <= 0 || tp <= 0 || gamma < 1 ? 1 : 0;
            if (ierr != 0)
            {
                return result;
            }

            var wp = 2 * Math.PI / tp;
            var normalization = 1 - (0.287 * Math.Log(gamma));
            for (var i = 0; i < frequencies.Length; i++)
            {
                double w = frequencies[i];
                if (w <= 0)
                {
                    continue;
                }

                var pm = 5.0 / 16.0 * hs * hs * Math.Pow(wp, 4) / Math.Pow(w, 5) * Math.Exp(-1.25 * Math.Pow(w / wp, -4));
                var sigma = w <= wp ? sigmaA : sigmaB;
                var peak = Math.Pow(gamma, Math.Exp(-0.5 * Math.Pow((w - wp) / (sigma * wp), 2)));
                result[i] = (float)(normalization * pm * peak);
            }

            return result;
        }

        /// <summary>
        /// Two-peak Torsethaugen spectrum from Hs and the peak frequency wp = 2 pi / Tp, in the simplified form of Torsethaugen
        /// and Haver (2004) that DNV-RP-C205 (3.5.7) gives: a primary and a secondary sea, each (3.26/16) Hj^2 wj^3 w^-4
        /// exp(-(wj/w)^4) (wj = 2 pi / Tpj), the primary one raised by gamma^exp(-(w - w1)^2 / (2 sigma^2 w1^2)) (sigma 0.07 up
        /// to its peak, 0.09 above) and scaled by (1 + 1.1 (ln gamma)^1.19) / gamma. Tf = 6.6 Hs^(1/3) parts the sea states:
        /// up to it the wind sea is primary (H1 = rw Hs, rw = 0.7 + 0.3 exp(-(el/0.5)^2), el = (Tf - Tp) / (Tf - 2 sqrt(Hs))
        /// at most 1, gamma = 35 (2 pi H1 / (g Tp^2))^0.857) and the swell peaks at Tf + 2 s; above it the swell is (H1 = rs Hs,
        /// rs = 0.6 + 0.4 exp(-(eu/0.3)^2), eu = (Tp - Tf) / (25 - Tf) at most 1, gamma = 35 (2 pi Hs / (g Tf^2))^0.857
        /// (1 + 6 eu)) and the wind sea peaks at 6.6 H2^(1/3); H2 = sqrt(1 - r^2) Hs (none when r is 1). A gamma under 1 is
        /// taken as 1 (no peak). ierr is 0, or 1 for input that is not positive.
        /// </summary>
        public static float[] CalculateTorsethaugenSpectrum(float[] frequencies, float hs, float omegap, float g, out int ierr)
        {
            var result = new float[frequencies.Length];
            ierr = hs <= 0 || omegap <= 0 ? 1 : 0;
            if (ierr != 0)
            {
                return result;
            }

            var tp = 2 * Math.PI / omegap;
            var tf = 6.6 * Math.Pow(hs, 1.0 / 3);
            double r, gamma, tp2;
            if (tp <= tf)
            {
                r = 0.7 + 0.3 * Math.Exp(-Math.Pow(Math.Min(1, (tf - tp) / (tf - 2 * Math.Sqrt(hs))) / 0.5, 2));
                gamma = 35 * Math.Pow(2 * Math.PI * r * hs / (g * tp * tp), 0.857);
                tp2 = tf + 2;
            }
            else
            {
                var eu = Math.Min(1, (tp - tf) / (25 - tf));
                r = 0.6 + 0.4 * Math.Exp(-Math.Pow(eu / 0.3, 2));
                gamma = 35 * Math.Pow(2 * Math.PI * hs / (g * tf * tf), 0.857) * (1 + 6 * eu);
                tp2 = 6.6 * Math.Pow(Math.Sqrt(1 - r * r) * hs, 1.0 / 3);
            }

            gamma = Math.Max(1, gamma);
            var normalization = (1 + 1.1 * Math.Pow(Math.Log(gamma), 1.19)) / gamma;
            double Sea(double h, double wj, double w) => h == 0 ? 0 : 3.26 / 16 * h * h * Math.Pow(wj, 3) / Math.Pow(w, 4) * Math.Exp(-Math.Pow(wj / w, 4));
            var w1 = (double)omegap;
            var w2 = 2 * Math.PI / tp2;
            for (var i = 0; i < frequencies.Length; i++)
            {
                double w = frequencies[i];
                if (w <= 0)
                {
                    continue;
                }

                var sigma = w <= w1 ? 0.07 : 0.09;
                var peak = Math.Pow(gamma, Math.Exp(-0.5 * Math.Pow((w - w1) / (sigma * w1), 2)));
                result[i] = (float)(normalization * Sea(r * hs, w1, w) * peak + Sea(Math.Sqrt(1 - r * r) * hs, w2, w));
            }

            return result;
        }
    }
}
