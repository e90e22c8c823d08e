/*
 * Two static wrappers send yacht rule inputs to a rule object fetched by name from a shared static
 * client and read its outputs back. Each one zeroes its out values, returns false without calling
 * the rule when the client is null, assigns every input and then reads the outputs, returning
 * true.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_f(int iMode, Double iFEstat, Double iPtyre, out Double of, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so the null-client path leaves
            // both outputs at zero.
            of = 0.0; oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) { return false; }
            // Member access is late-bound through dynamic, so a missing member or a mismatched
            // type fails only at run time.
            dynamic callRule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_f;
            callRule.iMode = iMode;
            callRule.iFEstat = iFEstat;
            callRule.iPtyre = iPtyre;
            callRule.uMessageLog = uMessageLog;
            of = callRule.of;
            oNumErr = callRule.oNumErr;
            return true;
        }
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Helicopter(int iMode, bool iIsLanding, bool iIsCrashLanding, Double iMTOW, out Double oFEstat, out int oNumErr, MessageLog uMessageLog)
        {
            oFEstat = 0.0; oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) { return false; }
            dynamic callRule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Helicopter;
            callRule.iMode = iMode;
            callRule.iIsLanding = iIsLanding;
            callRule.iIsCrashLanding = iIsCrashLanding;
            callRule.iMTOW = iMTOW;
            callRule.uMessageLog = uMessageLog;
            // Outputs are read only after every input, including the message log, has been
            // assigned.
            oFEstat = callRule.oFEstat;
            oNumErr = callRule.oNumErr;
            return true;
        }


    }
}
