/*
 * Passes one rule query to the shared yacht rule client by setting inputs on its rule object, then
 * reading back the ma value and error count; with no client set it returns false with both outputs
 * zero.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_ma(int iMode, bool iIsStiffener, double i_s, double il,
            out double oMa, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first so the early false return still leaves them assigned.
            oMa = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            var rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_ma;
            rules.iMode = iMode;
            rules.iIsStiffener = iIsStiffener;
            rules.i_s = i_s;
            rules.il = il;
            rules.uMessageLog = uMessageLog;

            // Read only after every input above is assigned on the client's shared rule object.
            oMa = rules.oma;
            oNumErr = rules.oNumErr;

            return true;

        }

    }
}
