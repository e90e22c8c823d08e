/*
 * Copies the inputs onto a dynamically typed rule object from a shared client, then reads five
 * force and moment values and an error count back from it. Returns false with all outputs zeroed
 * when no client exists.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase;

public static partial class OBBEBEXRuYachtRuleBase
{
    public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_1_1_Tab_3_FAB_MAB(int iMode, bool iIsStiffener, double i_s, double il, double ipA, double ipB,
        double ink, bool iIsRestrainedAtA, bool iIsRestrainedAtB, out double oFA, out double oFB, out double oMA, out double oMB, out double oM, out int oNumErr, MessageLog uMessageLog)
    {
        // Out parameters must be assigned before the early false return, so all are zeroed first.
        oFA = 0;
        oFB = 0;
        oMA = 0;
        oMB = 0;
        oM = 0;
        oNumErr = 0;
        if(DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            return false;
        // Through dynamic, member names and casts are checked only at run time; a wrong name or
        // type throws.
        dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_1_1_Tab_3_FAB_MAB;
        {
            rule.iMode = iMode;
            rule.iIsStiffener = iIsStiffener;
            rule.i_s = i_s;
            rule.il = il;
            rule.ipA = ipA;
            rule.ipB = ipB;
            rule.ink = ink;
            rule.iIsRestrainedAtA = iIsRestrainedAtA;
            rule.iIsRestrainedAtB = iIsRestrainedAtB;
            rule.uMessageLog = uMessageLog;
        }
        // Results are read only after every input is set.
        oFA = (double)rule.oFA;
        oFB = (double)rule.oFB;
        oMA = (double)rule.oMA;
        oMB = (double)rule.oMB;
        oM = (double)rule.oM;
        oNumErr = (int)rule.oNumErr;
        return true;
    }
}
