/*
 * Two wrappers pass their inputs to a rule object, fetched at runtime from the Rules member of the
 * shared static RuNavalRuleClient, and read its results back. When that client is null, each
 * returns false and leaves its outputs at zero.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_2_1_SigmaVm(
            int    iMode,
            double iSigL,
            double iTauL,
            out double  oSigVm1,
            out double  oSigVm2,
            out int     oNumErr,
            MessageLog  uMessageLog) 
        {
            // The outputs are zeroed first so they are set on the early false return too.
            oSigVm1  = 0.0;
            oSigVm2  = 0.0;
            oNumErr  = 0;
            
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // Because the rule is dynamic, its member names are checked only at runtime.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_2_1_SigmaVm;
            rule.iMode = iMode;
            rule.iSigL = iSigL;
            rule.iTauL = iTauL;
            rule.uMessageLog = uMessageLog;

            // The outputs are read only after every input, including the log, has been assigned.
            oSigVm1 = rule.oSigVm1;
            oSigVm2 = rule.oSigVm2;
            oNumErr = rule.oNumErr;

            // True only means the client was present; check oNumErr for the rule's own errors.
            return true;
        }

        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauSW(
            int    iMode,
            double iQSW,
            double iFshear,
            out double  oTauSW,
            out int     oNumErr,
            MessageLog  uMessageLog) 
        {
            oTauSW   = 0.0;
            oNumErr  = 0;
            
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // This follows the same set-inputs-then-read-outputs order as the method above.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauSW;
            rule.iMode = iMode;
            rule.iQSW = iQSW;
            rule.iFshear = iFshear;
            rule.uMessageLog = uMessageLog;

            oTauSW = rule.oTauSW;
            oNumErr = rule.oNumErr;

            return true;
        }
    }
}
