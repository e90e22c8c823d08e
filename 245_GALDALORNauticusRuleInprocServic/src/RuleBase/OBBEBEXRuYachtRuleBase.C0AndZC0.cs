/*
 * Forwards rule inputs to parameter objects on the shared RuYachtRuleClient and reads results
 * back. Each method zeroes its outputs, returns false when no client is set, and otherwise assigns
 * all inputs before copying the outputs.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using GALDALOR.Common;
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_c0(int iMode, double iL, string iRSA, out double oC0, out int oNumErr, MessageLog uMessageLog)
        {
            oC0 = 0.0;
            oNumErr = 0;
            // With no client, false is returned and both outputs stay zero, so callers should
            // check the return value rather than rely on the zeros.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            var oParams = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_C0;
            oParams.iMode = iMode;
            oParams.iL = iL;
            oParams.iRSA = iRSA;
            oParams.uMessageLog = uMessageLog;
            // Outputs are read only after every input, message log included, is set on the same
            // parameter object.
            oC0 = oParams.oC0;
            oNumErr = oParams.oNumErr;
            return true;
        }
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ZC0(int iMode, double iL, double iT, string iRSA, out double oZC0, out int oNumErr, MessageLog uMessageLog)
        {
            oZC0 = 0.0;
            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            // This differs from the C0 method only by also passing iT.
            var oParams = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ZC0;
            oParams.iMode = iMode;
            oParams.iL = iL;
            oParams.iT = iT;
            oParams.iRSA = iRSA;
            oParams.uMessageLog = uMessageLog;
            oZC0 = oParams.oZC0;
            oNumErr = oParams.oNumErr;
            return true;
        }
    }
}
