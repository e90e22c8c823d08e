/*
 * Hands one rule calculation's inputs and message log to a rule object held by a shared static
 * client, then copies three results and an error count back through out parameters. Returns false
 * with zeroed outputs when no client is set, otherwise true.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_BMRig(int iMode, double iX, double iAPMast, double iFPtoForestay,
            double iFzBackstay, double iFzForestay, double iL, out double oSFRigAft, out double oSFRigFwd, out double oBMRig, out int oNumErr, MessageLog uMessageLog)
        {
            // Zeroing the outputs first means each one is assigned even on the early false return.
            oBMRig = 0.0;
            oSFRigAft = 0.0;
            oSFRigFwd = 0.0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_BMRig is var fbm)
            {
                // All inputs and the log are set on the same object before any output is read
                // back; iX is stored as iXPos.
                fbm.iMode = iMode;
                fbm.iXPos = iX;
                fbm.iAPMast = iAPMast;
                fbm.iFPtoForestay = iFPtoForestay;
                fbm.iFzBackstay = iFzBackstay;
                fbm.iFzForestay = iFzForestay;
                fbm.iL = iL;
                fbm.uMessageLog = uMessageLog;
                oSFRigAft = fbm.oSFRigAft;
                oSFRigFwd = fbm.oSFRigFwd;
                oBMRig = fbm.oBMRig;
                oNumErr = fbm.oNumErr;
            }
            return true;
        }
    }
}
