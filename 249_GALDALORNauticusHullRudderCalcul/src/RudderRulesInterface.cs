/*
 * Static helpers that pass a yield stress rEH to rule-base routines and return the material factor
 * k they compute. Any k above 1e98 is mapped to 0.
 */
using GALDALOR.Common;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin
{
    public static class RudderRulesInterface
    {
        public static double GetMaterialK(double rEH)
        {
            // A new log is created for each call and is never returned, so rule messages stay
            // local, as does the int out value.
            GALDALOR.Common.MessageLog log = new GALDALOR.Common.MessageLog();

            double k;
            int i;

            GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_6_k(1, rEH, 0, out k, out i, log);
            // Any k above 1e98 is returned as 0. For example, k = 1e99 gives 0, while k = 0.78 is
            // returned unchanged.
            if (k > 1e+098) return 0;
            return k;
        }

        /// <summary>
        /// Works the same way as GetMaterialK, including the 1e98 cutoff, but calls a different
        /// rule routine that takes one fewer numeric input.
        /// </summary>
        public static double GetMaterialKch3(double rEH)
        {
            GALDALOR.Common.MessageLog log = new GALDALOR.Common.MessageLog();
            double k;
            int i;
            GALDALOR.Nauticus.RuleInprocService.RuleBase.OBBEBEXRudderRuleBase.OBBEBEX_Pt3_Ch14_Sec1_1_6_2_k(1, rEH, out k, out i, log);
            if (k > 1e+098) return 0;
            return k;
        }

        public static bool CalculateResults(LengthParameter shaftA, LengthParameter shaftB, LengthParameter shaftL, out double shaftDf, out double shaftDl)
        {
            // Flange connection
            shaftDf = -1;
            shaftDl = -2;

            return true;
        }

    }
}
