/*
 * Forwards two naval rule calculations to rule objects on a shared static rule client and copies
 * each result and error count back through out parameters. Each wrapper returns false only when
 * that client is null; otherwise it returns true, so callers must check oNumErr.
 */
using System.Collections.Concurrent;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_2_1_SigmaLm(int iMode, double iSigL1, double iSigL2, double iSigL3, double iSigL4, out double oSigLm, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters are zeroed first because C# requires them to be assigned before the
            // early false return.
            oSigLm = 0;
            oNumErr = 0;

             if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
               return false;

            // Members are resolved dynamically at run time, and all inputs are assigned before any
            // output is read.
            dynamic solverInstance = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_4_2_1_SigmaLm;
            solverInstance.iMode = iMode;
            solverInstance.iSigL1 = iSigL1;
            solverInstance.iSigL2 = iSigL2;
            solverInstance.iSigL3 = iSigL3;
            solverInstance.iSigL4 = iSigL4;
            solverInstance.uMessageLog = uMessageLog;
            oSigLm = solverInstance.oSigLm;
            oNumErr = solverInstance.oNumErr;

            return true;
        }

        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TaumL(int iMode, double iTauLmin, double iTauLmax, out double oTauLm, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            oTauLm = 0;
            oNumErr = 0;

            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            dynamic solverInstance = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_TauLm;
            solverInstance.iMode = iMode;
            solverInstance.iTauLmin = iTauLmin;
            solverInstance.iTauLmax = iTauLmax;
            solverInstance.uMessageLog = uMessageLog;
            // As in the first wrapper, outputs are read only after every input, including the log,
            // has been set.
            oTauLm = solverInstance.oTauLm;
            oNumErr = solverInstance.oNumErr;

            return true;
        }

    }
}
