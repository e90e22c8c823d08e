/*
 * Exposes three native routines from a 64-bit native library to rule scripts as static methods
 * that take and return plain doubles. Each public wrapper passes its arguments by reference
 * together with a zero-initialised output slot, then returns whatever the native call wrote there.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using System.Runtime.InteropServices;





namespace GALDALOR.Nauticus.Hull.FatigueComponent
{
    [RuleInterfaceVisible("FatigueFunctions", "object", false, "Fatigue functions")]
    public class FatigueFunctions
    {
        #region wrappers for external dll functions
        /// <summary>
        /// Every entry point uses the Cdecl convention and takes all arguments by reference, so
        /// callers must supply assignable variables rather than literals.
        /// </summary>
        [DllImport("JTPFatNaLib64.dll", EntryPoint = "DGAMMA_JTP", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DGAMMA_JTP(ref double x, ref double res1);

        [DllImport("JTPFatNaLib64.dll", EntryPoint = "DGAMIC_JTP", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DGAMIC_JTP(ref double a, ref double x, ref double res2);

        [DllImport("JTPFatNaLib64.dll", EntryPoint = "DGAMI_JTP", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DGAMI_JTP(ref double a, ref double x, ref double res2);
        #endregion

        [RuleInterfaceVisible("DGAMIC", "Method", false, "DGAMIC")]
        public static double DGAMIC(double a, double x)
        {
            // The output starts at 0, so 0 comes back if the native routine leaves it untouched.
            double d = 0;
            DGAMIC_JTP(ref a, ref x, ref d);
            return d;
        }

        [RuleInterfaceVisible("DGAMI", "Method", false, "DGAMI")]
        public static double DGAMI(double a, double x)
        {
            double d = 0;
            DGAMI_JTP(ref a, ref x, ref d);
            return d;
        }

        [RuleInterfaceVisible("DGAMMA", "Method", false, "DGAMMA")]
        public static double DGAMMA(double x)
        {
            double d = 0;
            DGAMMA_JTP(ref x, ref d);
            return d;
        }


    }
}
