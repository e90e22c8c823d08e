/*
 * Passes two rule lookups through the rule client held by DNVGLRUYACHTTaskModelRunner. Each method
 * zeroes its outputs, returns false if no client is set, writes its inputs and message log onto
 * the client's rule object, then copies that object's outputs back and returns true.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleMatrices(int iMode, int iMatrix,
            out double oRhom, out double oEm, out double oG12m, out double oNuem, out int oNumErr,
            MessageLog uMessageLog)
        {
            // Outputs are zeroed first because out parameters must be assigned before the early
            // false return.
            oRhom = 0;
            oEm = 0;
            oG12m = 0;
            oNuem = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            var ret = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_3_4_RuleMatrices;
            // Inputs are written before any output is read, so the values copied below come after
            // these inputs are set.
            ret.iMode = iMode;
            ret.iMatrix = iMatrix;
            ret.uMessageLog = uMessageLog;
            oRhom = ret.oRhom;
            oEm = ret.oEm;
            oG12m = ret.oG12m;
            oNuem = ret.oNuem;
            oNumErr = ret.oNumErr;
            return true;
        }

        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sect6_Tab3_Ok(int supportType, double ar,
            out double beta, out double alpha, out double gamma, out double gammaT, out int oNumErr,
            MessageLog uMessageLog)
        {
            beta = 0;
            alpha = 0;
            gamma = 0;
            gammaT = 0;
            oNumErr = 0;

            // On false, every output, including oNumErr, is still zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            var ret = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sect6_Tab3_Ok;
            ret.supportType = supportType;
            ret.ar = ar;
            ret.uMessageLog = uMessageLog;
            // The outputs come from the same rule object that received supportType, ar and the
            // log.
            beta = ret.beta;
            alpha = ret.alpha;
            gamma = ret.gamma;
            gammaT = ret.gammaT;
            oNumErr = ret.oNumErr;
            return true;
        }
    }
}
