/*
 * Passes tank and pressure inputs to a rule object on a shared client and copies its pressure,
 * height and error-count outputs back to the caller. When no client is set, it returns false
 * without calling the rule.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_2_PT2(int iMode, double iz, double iTopOfTank, double iTopOfAirPipe, 
            double iRhoTank, double iDeltaP, out double oPT2, out double oPT2stat, out double oPT2dyn, out double oH2, out int oNumErr, 
            MessageLog uMessageLog)
        {
            // Outputs are zeroed first, so callers still get defined values on the early false
            // return.
            oPT2 = 0.0;
            oPT2stat = 0.0;
            oPT2dyn = 0.0;
            oH2 = 0.0;
            oNumErr = 0;

             if(DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // Members are bound at run time through dynamic, so a misspelled property name fails
            // only when this line runs.
            dynamic results = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_2_PT2;
            results.iMode = iMode;
            results.iz = iz;
            results.iTopOfTank = iTopOfTank;
            results.iTopOfAirPipe = iTopOfAirPipe;
            results.iRhoTank = iRhoTank;
            results.iDeltaP = iDeltaP;
            results.uMessageLog = uMessageLog;
            oPT2 = results.oPT2;
            oPT2stat = results.oPT2stat;
            oPT2dyn = results.oPT2dyn;
            oH2 = results.oH2;
            oNumErr = results.oNumErr;
            // True means only that a client existed; the rule's own outcome is reported through
            // oNumErr.
            return true;
        }
    }
}
