/*
 * Computes partial safety factors and a combined bending moment with a factored limit for one hull
 * position. It reads the still-water and wave factors from the ultimate-strength rule client, then
 * feeds the wave factor, the ship, the position and the moments into the wide-container-ship
 * factor rule. The combined moment is built from the results, and its limit is scaled by a hog or
 * sag factor.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static bool OBBEBEX_Pt5_Ch2_Sec4_2_6_2(int iMode, Ship iCsisShipData, double iXPos, bool iUseWIVLevel2, double iMD, double iMSW, double iMWV,
            out double oGamma_Wstd, out double oGamma_WH, out double oGamma_WH_HMON, out double oGamma_WH_general, out double oGamma_dU, out double oGamma_S, out double oGamma_W,
            out double oM, out double oMR, out int oNumErr,
            MessageLog uMessageLog)
        {
            // Outputs are zeroed first, so a false return leaves every out value at zero.
            oNumErr = 0;

            oGamma_Wstd = 0;
            oGamma_WH = 0;
            oGamma_WH_HMON = 0;
            oGamma_WH_general = 0;
            oGamma_dU = 0;
            oGamma_W = 0;
            oGamma_S = 0;
            oM = 0;
            oMR = 0;

            if (OBBEBEXTaskModelRunner.UltimateStrengthRuleClient == null)
                return false;

            dynamic r = OBBEBEXTaskModelRunner.UltimateStrengthRuleClient.Rules.CH5_Sec2_PartialSafetyFactors_OK;
            r.designLoadScenario = "A";
            double gss = r.gamma_S;
            oGamma_S = gss;
            double gw = r.gamma_W;
            double alpha11;
            oGamma_Wstd = alpha11 = gw;
            // An iMWV of exactly zero counts as hog.
            string HogOrSag = "Hog";
            if (iMWV < 0)
                HogOrSag = "Sag";
            r = OBBEBEXTaskModelRunner.UltimateStrengthRuleClient.Rules.SafetyFactorWideContainerShips_OK;
            r.theShip = iCsisShipData;
            r.XPositionInmm = iXPos;
            // The standard wave factor is passed in as the starting value for the wide-ship
            // adjustment.
            r.igamma_W = alpha11;
            r.iUseGALRETO_GlobalULS_WIVLevel2Values = iUseWIVLevel2;
            r.iHogOrSag = HogOrSag;
            r.iMWV = iMWV;
            r.iMDMin = iMD;
            r.iMDMax = iMD;
            r.uMessageLog = uMessageLog;

            // These results are read only after every input on r has been assigned.
            oGamma_WH = r.ogamma_WH;
            oGamma_WH_HMON= r.ogamma_WH_HMON;
            oGamma_WH_general= r.ogamma_WH_general;
            oGamma_dU = r.ogamma_dU;

            oGamma_W = r.onew_gamma_W;

            // This uses the adjusted wave factor, not oGamma_Wstd.
            double M_SW = gss * iMSW + oGamma_W * iMWV;

            oM = M_SW;
            double MR_SW = 0;

            // For example, M_SW = 100 gives 105 in sag and 115.5 in hog.
            if (iMWV < 0)
                MR_SW = M_SW*1.05*1.0;
            else
                MR_SW = M_SW*1.05*1.1;

            oMR = MR_SW;
            return true;
        }
    }
}
