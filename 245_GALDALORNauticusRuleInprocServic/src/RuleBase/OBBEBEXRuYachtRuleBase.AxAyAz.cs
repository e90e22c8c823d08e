/*
 * Sends ship and motion inputs to a rule object on a shared client, then copies its three outputs
 * and error count back out.
 */
using Dicer = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ax_ay_az(int iMode, double iXdL, double iL, double iCB, double iB, double iV0, int iN, string iRSA, int iFQType, double iz, out double oax, out double oay, out double oaz, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // The outputs are zeroed first, so callers get defined values when the method returns
            // false.
            oax = oay = oaz = 0;
            oNumErr = 0;
            if (Dicer.RuYachtRuleClient == null) return false;

            // Because this is dynamic, member names are only resolved at runtime, so a misspelled
            // name throws instead of failing the build.
            dynamic ruleBase = Dicer.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ax_ay_az;
            ruleBase.iMode = iMode; ruleBase.iXdL = iXdL; ruleBase.iL = iL; ruleBase.iCB = iCB; ruleBase.iB = iB; ruleBase.iV0 = iV0;
            ruleBase.iN = iN; ruleBase.iRSA = iRSA; ruleBase.iFQType = iFQType; ruleBase.iz = iz; ruleBase.uMessageLog = uMessageLog;

            oax = ruleBase.oax; oay = ruleBase.oay; oaz = ruleBase.oaz; oNumErr = ruleBase.oNumErr;
            // True only means the client was present; check oNumErr for the rule's own errors.
            return true;
        }

    } // public static partial class OBBEBEXRuYachtRuleBase
} // namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
