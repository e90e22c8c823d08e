/*
 * Passes twelve inputs and a message log to a rule object reached through the task runner's static
 * client, then copies that rule's three outputs back to the caller.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Mbmax(int iMode, int iType, double iLambda, double iRy, double iRm, double iW, double iIs, double iE, double ils, double iF, double iAeff, double iks, out double oMbmax, out double oCki, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are set to zero first, so they hold defined values when the method returns
            // false for lack of a client.
            oMbmax = 0;
            oCki = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;
            var rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Mbmax;

            rule.iMode = iMode;
            rule.iType = iType;
            rule.iLambda = iLambda;
            rule.iRy = iRy;
            rule.iRm = iRm;
            rule.iW = iW;
            rule.iIs = iIs;
            rule.iE = iE;
            rule.ils = ils;
            rule.iF = iF;
            rule.iAeff = iAeff;
            rule.iks = iks;
            rule.uMessageLog = uMessageLog;

            // Outputs are read only after every input has been assigned to the same rule instance.
            oMbmax = rule.oMbmax;
            oCki = rule.oCki;
            oNumErr = rule.oNumErr;

            // True means only that a client was found.
            return true;
        }
    }
}
