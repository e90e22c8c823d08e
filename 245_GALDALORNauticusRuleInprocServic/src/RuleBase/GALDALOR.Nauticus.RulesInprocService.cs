/*
 * Forwards yacht rule calculations to a shared rule client and hands its results back through out
 * parameters. Each method first zeroes its outputs and returns false without further work when the
 * client is null. Otherwise it fetches a dynamic rule object named after the method, assigns every
 * input as a member, then reads the outputs and returns true.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase {
    public static partial class OBBEBEXRuYachtRuleBase {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Vehicle(int iMode, double iW, int iNWheel, out double oFEstat, out int oNumErr, MessageLog uMessageLog) {
            // Zeroing here means a false return still leaves defined results of 0.
            oFEstat = 0.0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) {
                return false;
            }
            // Member names on a dynamic object are resolved at run time, so the compiler does not
            // check them.
            dynamic rules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_4_3_FEstat_Vehicle;
            rules.iMode = iMode;
            rules.iW = iW;
            // The wheel count is stored under the member name i_n, not iNWheel.
            rules.i_n = iNWheel;
            rules.uMessageLog = uMessageLog;
            oFEstat = rules.oFEstat;
            oNumErr = rules.oNumErr;
            return true;
        }

        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin(int iMode, int iElementType, string iRSA, double iz, double iT, double iL, double iRy, out double oTmin, out int oNumErr, MessageLog uMessageLog) {
            oTmin = 0.0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) {
                return false;
            }
            dynamic rules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_4_tmin;
            rules.iMode = iMode;
            rules.iElementType = iElementType;
            rules.iRSA = iRSA;
            rules.iz = iz;
            rules.iT = iT;
            rules.iL = iL;
            rules.iRy = iRy;
            rules.uMessageLog = uMessageLog;
            // The result comes from the lowercase member otmin.
            oTmin = rules.otmin;
            oNumErr = rules.oNumErr;
            return true;
        }
    }
}
