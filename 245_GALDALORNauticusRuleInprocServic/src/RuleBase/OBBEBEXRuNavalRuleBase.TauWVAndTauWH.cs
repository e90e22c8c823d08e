/*
 * Exposes two naval shear rule calculations as static methods that forward their arguments to
 * named rule objects on a shared static rule client. Each method assigns its inputs and message
 * log to the dynamic rule object, then reads the result and error count into out parameters.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {

        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauWV(int iMode, double iQWV, double iFshear, out double oTauWV, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are set first so callers get 0.0 and zero errors when the client is missing
            // and false is returned.
            oTauWV = 0.0;
            oNumErr = 0;

            if (null == DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
                return false;

            // Member lookup is dynamic, so a wrong rule or property name is not caught at compile
            // time.
            dynamic ruleClient = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauWV;

            ruleClient.iMode = iMode;
            ruleClient.iQWV = iQWV;
            ruleClient.iFshear = iFshear;
            ruleClient.uMessageLog = uMessageLog;

            // Results are read only after every input, including the log, has been assigned.
            oTauWV = ruleClient.oTauWV;
            oNumErr = ruleClient.oNumErr;

            return true;
        }

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_4_3_TauWH(int iMode, bool iIsDamaged, double iQWH, double iSz_y, double iIz, double it, out double oTauWH, out int oNumErr, MessageLog uMessageLog)
        {
            // Same defaults and null-client behavior as the method above.
            oTauWH = 0.0;
            oNumErr = 0;

            if (null == DNVGLRUNAVTaskModelRunner.RuNavalRuleClient)
                return false;

            dynamic ruleClient = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_4_3_TauWH;

            ruleClient.iMode = iMode;
            ruleClient.iIsDamaged = iIsDamaged;
            ruleClient.iQWH = iQWH;
            ruleClient.iSz_y = iSz_y;
            ruleClient.iIz = iIz;
            ruleClient.it = it;
            ruleClient.uMessageLog = uMessageLog;

            oTauWH = ruleClient.oTauWH;
            oNumErr = ruleClient.oNumErr;

            return true;
        }
    }
}
