/*
 * Passes the caller's inputs to the rule client's matching MWV rule object, then copies its
 * hogging, sagging and error-count outputs back, returning false when no client exists.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_1_MWV(int iMode, double iL, double iB, double iCB, double iV0, double iXdL, string iRSA, bool iIsFlooded, out double oMWVhog, out double oMWVsag, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first so they are always assigned, even on the early false
            // return.
            oMWVhog = 0;
            oMWVsag = 0;
            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            // makes function call and gets all the results
            dynamic result = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_1_MWV;
            // Members are bound at runtime through dynamic, so a name the rule object lacks fails
            // only when this runs.
            result.iMode = iMode;
            result.iL = iL;
            result.iB = iB;
            result.iCB = iCB;
            result.iV0 = iV0;
            result.iXdL = iXdL;
            result.iRSA = iRSA;
            result.iIsFlooded = iIsFlooded;
            result.uMessageLog = uMessageLog;


            // Outputs are read only after every input above has been set.
            oMWVhog = result.oMWVhogg;
            oMWVsag = result.oMWVsagg;
            oNumErr = result.oNumErr;

            // True only means a client was available; errors are reported through oNumErr.
            return true;
        }

    }
}
