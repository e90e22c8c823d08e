/*
 * Passes five inputs and a message log to a rule object fetched at runtime from a shared rule
 * client, then reads four results back. Returns false with all outputs zeroed when no client is
 * set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Ashr(int iMode, double iFs, double iGamma,
            double iRm, double iRy, out double oAshr, out double oSigmaLim, out double oFm, out int oNumErr,
            MessageLog uMessageLog)
        {
            // Outputs are zeroed first so that the early false return still assigns every out
            // parameter, as C# requires.
            oAshr = 0.0;
            oSigmaLim = 0.0;
            oFm = 0.0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            // Because `rule` is dynamic, its member names are only resolved when this code runs,
            // so a misspelled name throws then instead of failing the build.
            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_6_2_2_Ashr;
            rule.iMode = iMode;
            rule.iFs = iFs;
            rule.iGamma = iGamma;
            rule.iRm = iRm;
            rule.iRy = iRy;

            rule.uMessageLog = uMessageLog;

            oAshr = rule.oAshr;
            oSigmaLim = rule.oSigmaLim;
            oFm = rule.oFm;
            oNumErr = rule.oNumErr;

            return true;
        }
    }
}
