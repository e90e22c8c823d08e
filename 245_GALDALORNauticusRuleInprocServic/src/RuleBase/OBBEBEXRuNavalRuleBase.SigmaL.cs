/*
 * Passes a longitudinal stress calculation to a shared rule client and copies the results back.
 * All outputs are zeroed first. If no client is registered the method returns false; otherwise it
 * sets each input on a dynamic task object, reads four stresses and an error count, and returns
 * true.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// A true result only means a client was present; the calculation's own outcome comes back
        /// through oNumErr.
        /// </summary>
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaL(int iMode, RUNAVSagHogCreHolEnum iSagHog, int iN, double iZN, double iZ,
            double iSigSWmax, double iSigSWmin, double iSigWVhogg, double iSigWVsagg, double iSigWH,
            bool iIsFlooded, bool iUseGamma, out double oSigL1max, out double oSigL1min, out double oSigL2max, out double oSigL2min, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so the early false return leaves
            // every output at zero.
            oSigL1max = 0;
            oSigL1min = 0;
            oSigL2max = 0;
            oSigL2min = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // The task is dynamic, so a misspelt member name fails at run time rather than at
            // compile time.
            dynamic taskService = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaL;
            taskService.iMode = iMode;
            taskService.iSagHog = iSagHog;
            taskService.iN = iN; ;
            taskService.iZN = iZN;
            taskService.iZ = iZ;
            // The maximum still-water and hogging wave values go to the plain-named members; the
            // minimum and sagging values go to separately named ones.
            taskService.iSigSW = iSigSWmax;
            taskService.iSigSWmin_unused = iSigSWmin;
            taskService.iSigWV = iSigWVhogg;
            taskService.iSigWVsagg_unused = iSigWVsagg;
            taskService.iSigWH = iSigWH;
            taskService.iFlooded = iIsFlooded;
            taskService.iUseGamma = iUseGamma;
            taskService.uMessageLog = uMessageLog;

            // Outputs are read only after every input, including the message log, has been
            // assigned.
            oSigL1max = taskService.oSigL;
            oSigL1min = taskService.oSigL1min_unused;
            oSigL2max = taskService.oSigL2max_unused;
            oSigL2min = taskService.oSigL2min_unused;
            oNumErr = taskService.oNumErr;

            return true;
        }
    }
}
