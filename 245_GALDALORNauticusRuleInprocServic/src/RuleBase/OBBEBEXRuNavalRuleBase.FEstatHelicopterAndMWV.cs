/*
 * Forwards two rule calculations, one for a helicopter case and one giving hog and sag values, to
 * a shared rule client through dynamic binding. Each method zeroes its outputs and returns false
 * when the client is absent. Otherwise it assigns every input onto the named rule object, reads
 * the outputs back and returns true.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_7_3_FEstat_Helicopter(
            int iMode, bool iIsLanding, double iMTOW, out double oFEstat, out int oNumErr,
            MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so a missing client yields zeros
            // and an error count of zero.
            oFEstat = 0;
            oNumErr = 0;

            if (Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // Members on this dynamic object are resolved at run time, so a misspelt name fails
            // only when the call runs, not at compile time.
            dynamic Rules = Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_7_3_FEstat_Helicopter;
            Rules.iMode = iMode;
            Rules.iIsLanding = iIsLanding;
            Rules.iMTOW = iMTOW;
            Rules.uMessageLog = uMessageLog;
            oFEstat = Rules.oFEstat;
            oNumErr = Rules.oNumErr;
            return true;
        }

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_1_MWV(
            int iMode, double iL, double iB, double iCB,
            double iV0, double iXdL, string iRSA, bool iIsFlooded,
            out double oMWVhog, out double oMWVsag, out int oNumErr,
            MessageLog uMessageLog)
        {
            oMWVhog = 0;
            oMWVsag = 0;
            oNumErr = 0;

            if (Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            dynamic Rules = Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_1_MWV;
            Rules.iMode = iMode;
            Rules.iL = iL;
            Rules.iB = iB;
            Rules.iCB = iCB;
            Rules.iV0 = iV0;
            Rules.iXdL = iXdL;
            Rules.iRSA = iRSA;
            Rules.iIsFlooded = iIsFlooded;
            Rules.uMessageLog = uMessageLog;
            // Outputs are read only after every input, including the message log, has been set on
            // the rule object.
            oMWVhog = Rules.oMWVhogg;
            oMWVsag = Rules.oMWVsagg;
            oNumErr = Rules.oNumErr;
            return true;
        }
    }
}
