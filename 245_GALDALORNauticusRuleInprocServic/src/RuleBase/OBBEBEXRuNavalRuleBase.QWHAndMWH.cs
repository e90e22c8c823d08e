/*
 * Wraps two rule calculations on the static client held by DNVGLRUNAVTaskModelRunner. Each method
 * returns false with zeroed outputs when that client is null. Otherwise it writes its arguments
 * onto a rule object from the client's Rules, then reads the result and error count back. The two
 * differ only in the rule chosen and in the extra iCB input.
 */
#pragma warning disable 1591

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Common;

    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuNavalRuleBase
    {
        #region RunAVAL Methods

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_3_QWH(int iMode, double iL, double iB, double iT, string iRSA, double iXdL, out double oQWH, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first so they hold defined values on the early false return.
            oQWH   = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            var cls = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_3_2_2_3_QWH;

            cls.iMode    = iMode;
            cls.iL       = iL;
            cls.iB       = iB;
            cls.iT       = iT;
            cls.iRSA     = iRSA;
            cls.iXdL     = iXdL;
            cls.uMessageLog = uMessageLog;
            // Results are read only after every input, the message log included, has been set.
            oQWH  = (double) cls.oQWH;
            oNumErr = (int) cls.oNumErr;

            // True shows only that the client was present, whatever oNumErr comes back as.
            return true;
        }
        #endregion
        public static bool OBBEBEX_RUNAV_Pt3_Ch4_Sec3_4_1_1_MWH(int iMode, double iL, double iB, double iT, double iCB, string iRSA, double iXdL, out double oMWH, out int oNumErr, MessageLog uMessageLog)
        {
            oMWH   = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            var cls = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch4_Sec3_4_1_1_MWH;

            cls.iMode    = iMode;
            cls.iL       = iL;
            cls.iB       = iB;
            cls.iT       = iT;
            cls.iCB      = iCB;
            cls.iRSA     = iRSA;
            cls.iXdL     = iXdL;
            cls.uMessageLog = uMessageLog;
            // As above, iCB and the other inputs are all set before the results are read.
            oMWH  = (double) cls.oMWH;
            oNumErr = (int) cls.oNumErr;

            return true;
        }
    }
}
