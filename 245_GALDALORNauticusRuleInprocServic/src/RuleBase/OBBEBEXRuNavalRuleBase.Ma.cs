/*
 * Copies four inputs and a message log onto a rule object fetched dynamically from a shared
 * client, then reads two outputs back; returns false with zeroed outputs when no client is set.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Common;
    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_2_ma(int iMode, bool iIsStiffener, double i_s, double il, out double oMa, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are set first so the early false return still assigns every out parameter.
            oMa = 0.0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // Member access on this dynamic object is bound at run time, so a misspelled member
            // fails only when called.
            dynamic rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_2_ma;
            rules.iMode = iMode;
            rules.iIsStiffener = iIsStiffener;
            rules.i_s = i_s;
            rules.il = il;
            rules.uMessageLog = uMessageLog;
            oMa = rules.oma;
            oNumErr = rules.oNumErr;
            return true;
        }
    }
}
