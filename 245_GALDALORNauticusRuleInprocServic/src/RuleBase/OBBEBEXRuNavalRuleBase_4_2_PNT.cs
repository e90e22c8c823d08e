using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// _4.2 Bhd deck intersections
        /// 4.2.2 Pillars
        /// The design pillar load is to be taken as the greater of:
        /// 	- the sum of tgvertmax and tdynvert/2 acting over the tributary area
        /// 	- the green water weight acting over the tributary area.
        /// 
        /// The design pillar load is not to be taken as less than the design pillar load used in the basic scantling checks as required in _3.5.3.1 and _3.5.3.2.
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_4_2_PNT(int iMode, out double oPNT, out double oPNTstat, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first so every out parameter is assigned even when the method
            // returns false before the rules engine is reached.
            oPNT = 0; oPNTstat = 0; oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) { return false; }

            // The rule is bound late through dynamic, so a rule name or member the engine lacks
            // fails only at run time. Inputs are set before the outputs are read.
            dynamic oRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_4_2_PNT;
            oRules.iMode = iMode;
            oRules.uMessageLog = uMessageLog;
            oPNT = oRules.oPNT;
            oPNTstat = oRules.oPNTstat;
            oNumErr = oRules.oNumErr;
            return true;
        }
    }
}
