/*
 * Passes a rule calculation to a shared rule client by setting the inputs on a dynamic rule object
 * and reading the outputs back, or returns false when no client exists.
 */
using GALDALOR.Common;
using System.Xml.XPath;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_2_PBK(int iMode, double iL, double iXdL, out double oPBK, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are set first so the early false return still leaves both at zero.
            oPBK = 0;
            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

            dynamic dynRule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_2_PBK;
            dynRule.iMode = iMode;
            dynRule.iL = iL;
            dynRule.iXdL = iXdL;            
            dynRule.uMessageLog = uMessageLog;
            // Outputs are read only after every input, including the message log, has been set.
            oPBK = dynRule.oPBK;
            oNumErr = dynRule.oNumErr;

            return true;
        }
    }
}
