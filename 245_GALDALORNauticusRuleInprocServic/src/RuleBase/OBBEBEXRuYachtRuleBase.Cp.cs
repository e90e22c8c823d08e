/*
 * Forwards one rule's inputs to a shared rule client through dynamic members and reads back its
 * coefficient and error count.
 */
#pragma warning disable CS1591

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Rule base for (RUYACHT) Rules for Yachts.
    /// </summary>
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_Cp(int iMode, int iCPType, double iL, out double ocP, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // C# requires out values to be set before the early return, so both start at zero.
            ocP = 0.0;
            oNumErr = 0;
            // Without a client, the method returns false and both outputs stay zero.
            if (Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            dynamic ruyachtRules = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_Cp;
            ruyachtRules.iMode = iMode;
            ruyachtRules.iCPType = iCPType;
            ruyachtRules.iL = iL;
            ruyachtRules.uMessageLog = uMessageLog;
            // Outputs are read only after every input is set.
            ocP = ruyachtRules.ocP;
            oNumErr = ruyachtRules.oNumErr;
            return true;
        }
    }
}
#pragma warning restore CS1591
