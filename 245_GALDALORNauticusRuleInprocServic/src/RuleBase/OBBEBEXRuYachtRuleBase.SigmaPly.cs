/*
 * Passes a ply stress check to a dynamic rule object on a shared client by setting its inputs as
 * properties and reading the results back into the out parameters. With no client set, it returns
 * false and leaves every output at zero.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPly(int iMode, int iBoundCond, double iAr, double iPd, double iSeff, double ih,
            double iei_neutral,
            double iEI, double iEM, out double oMbmax, out double oEpsilon, out double oSigma, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are assigned first because C# requires them before the early return.
            oMbmax = 0;
            oEpsilon = 0;
            oSigma = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            // Member names bind at run time, so a misspelled property fails only when run.
            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_5_SigmaPly;
            rule.iMode = iMode;
            rule.iBoundCond = iBoundCond;
            rule.iAr = iAr;
            rule.iPd = iPd;
            rule.iSeff = iSeff;
            rule.ih = ih;
            rule.iei_neutral = iei_neutral;
            rule.iEI = iEI;
            rule.iEM = iEM;
            rule.uMessageLog = uMessageLog;

            oMbmax = rule.oMbmax;
            oEpsilon = rule.oEpsilon;
            oSigma = rule.oSigma;
            oNumErr = rule.oNumErr;

            // True only means a client was present; rule errors are reported through oNumErr.
            return true;
        }
    }

}
