// Stand-in for the Eflib native wave library's .NET entry points (OBBEBEX.Sesam.Eflib.Net.APIDLL): the wave spectra
// the spectrum concepts ask for, computed here with the standard formulas; a spectrum it does not compute reports an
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
        /// The two-peak Torsethaugen spectrum is not computed by this stand-in: ierr is 1.
        /// </summary>
        public static float[] CalculateTorsethaugenSpectrum(float[] frequencies, float hs, float omegap, float g, out int ierr)
        {
            ierr = 1;
            return new float[frequencies.Length];
        }
    }
}
