using System;
using Object = System.Object;



namespace GALDALOR.Nauticus.Hull.CsisModel
{ 
    /// <summary>
    /// Implements dll interface for fetching and setting data.  
    /// </summary>
    public class Rlibgen
    {

        /// <summary>
        /// NV variant code to Value.
        /// </summary>
        /// <param name="NVText">NV code such as "NV-235" or "NV-NS"</param>
        /// <returns></returns>
        public static double NVToSigmaF(string NVText)
        {
 
            // A null NVText throws here; only whitespace around the code is tolerated.
            NVText = NVText.Trim();

            string NVstring;

            double NVcode;

            if (NVText == "NV-NS")
                NVcode = 235;
            else if (NVText.StartsWith("NV-"))
            {
                NVstring = NVText.Replace("NV-", "");
                try
                {
                    // The number after "NV-" is multiplied by 9.80665, for example "NV-32" gives
                    // 313.8128. Non-integer text falls back to 235.
                    NVcode = Convert.ToInt32(NVstring) * 0.980665 * 10;
                }
                catch
                {
                    NVcode = 235;
                }
            }
            else
                NVcode = 235;

             return NVcode;
        }

        /// <summary>
        /// Value to NV variant code.
        /// </summary>
        /// <param name="sigmaF">Value such as 235</param>
        /// <returns></returns>
        public static string SigmaFToNV(double sigmaF)
        {
            // Values up to 245, including 235, map back to "NV-NS".
            if (sigmaF <= 245)
                return "NV-NS";
            else
            {
                // Rounds to the nearest integer, for example 313.8128 / 9.80665 = 32.0, which
                // gives "NV-32".
                return "NV-" + ((int) (sigmaF/9.80665 + 0.5)).ToString();
            }
        }
    }

    

}
