/*
 * Two static wrappers pass their arguments to rule objects taken from a shared rule client and
 * return the rule's results. Each checks that the client exists, assigns every input to the rule
 * through dynamic binding, then reads the outputs back, so all inputs are set before any output is
 * read.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_4_QWH(Int32 iMode, Double iL, Double iB, Double iT, String iRSA, Double iXdL, out Double oQWH, out Int32 oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first because out parameters must be assigned before the early
            // false return taken when no client is set.
            oQWH = 0d;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

            // With dynamic binding, a wrong rule or property name fails only at run time, not at
            // compile time.
            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_4_QWH;
            rule.iMode = iMode;
            rule.iL = iL;
            rule.iB = iB;
            rule.iT = iT;
            rule.iRSA = iRSA;
            rule.iXdL = iXdL;
            rule.uMessageLog = uMessageLog;
            oQWH = rule.oQWH;
            oNumErr = rule.oNumErr;
            return true;
        }

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_3_MWH(int iMode, double iL, double iB, double iT, double iCB, string iRSA, double iXdL, out double oMWH, out int oNumErr, MessageLog uMessageLog)
        {
            oMWH = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_3_MWH;
            rule.iMode = iMode;
            rule.iL = iL;
            rule.iB = iB;
            rule.iT = iT;
            rule.iCB = iCB;
            rule.iRSA = iRSA;
            rule.iXdL = iXdL;
            rule.uMessageLog = uMessageLog;
            // As in the method above, outputs are read only after every input, including the
            // message log, has been assigned.
            oMWH = rule.oMWH;
            oNumErr = rule.oNumErr;
            return true;
        }
    }
}
