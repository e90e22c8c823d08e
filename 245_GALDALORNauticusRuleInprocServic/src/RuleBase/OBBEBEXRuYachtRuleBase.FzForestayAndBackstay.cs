/*
 * Both methods pass forestay or backstay force inputs to rule objects on a shared static client
 * and read the results back. Each zeroes its outputs and returns false when the client is null;
 * otherwise it sets every input, reads the outputs and returns true. The backstay method takes a
 * forestay force as input, so a caller can run it after the forestay method.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzForestay(int  iMode, double  iLoadForestay, double  iAngle, out double  oFzForestay, out int  oNumErr, GALDALOR.Common.MessageLog  uMessageLog)
        {
            // Outputs are zeroed before the null check, so the false path still leaves them
            // defined.
            oFzForestay	 = 0;
            oNumErr = 0;
            if(Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            // With dynamic, a mismatched member name fails at runtime rather than at compile time.
            dynamic  rpv = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzForestay;
            rpv.iMode = iMode;
            rpv.iLoadForestay = iLoadForestay;
            rpv.iAngle = iAngle;
            rpv.uMessageLog = uMessageLog;
            // Outputs are read only after every input has been assigned.
            oFzForestay = rpv.oFzForestay;
            oNumErr = rpv.oNumErr;
            return true;
        }
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzBackstay(int  iMode, double  iFzForestay, double  iAPMast, double  iD1, out double  oFzBackstay, out int  oNumErr, GALDALOR.Common.MessageLog  uMessageLog)
        {
            oFzBackstay	 = 0;
            oNumErr = 0;
            if(Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;
            dynamic  rpv = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzBackstay;
            rpv.iMode = iMode;
            rpv.iFzForestay = iFzForestay;
            rpv.iAPMast = iAPMast;
            rpv.iD1 = iD1;
            rpv.uMessageLog = uMessageLog;
            oFzBackstay = rpv.oFzBackstay;
            oNumErr = rpv.oNumErr;
            return true;
        }
    }
}
