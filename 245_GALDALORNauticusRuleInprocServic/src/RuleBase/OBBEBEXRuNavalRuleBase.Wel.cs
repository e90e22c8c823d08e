/*
 * Passes one rule calculation to a shared rule client: inputs are set on a dynamic rule object
 * from it and outputs are read back. With no client it returns false, leaving every output zero.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Implements calls to the Rubase Dll.
    /// </summary>
    public static partial class OBBEBEXRuNavalRuleBase
    {
        # region  public 

        /// <summary>
        /// Calculates the RuNaval Rule requirement Wel.
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_Wel(int iMode, double iM, double iGammaM, double iSigL, double iRm, double iRy, double iKsp, out double oWel, out double oSigmaLim, out double oFm, out double oFL, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so zeroing them here covers the
            // early false exit.
            oWel = 0.0;
            oSigmaLim = 0.0;
            oFm = 0.0;
            oFL = 0.0;
            oNumErr = 0;

            // Get RuNaval Rule client.
            var oRUNAVRuleClient = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient;
            if (oRUNAVRuleClient == null)
            {
                return false;
            }
                
            // Members on this dynamic object resolve at run time, so a wrong name fails only when
            // executed.
            dynamic rules = oRUNAVRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_Wel;
            rules.iMode = iMode;
            rules.iM = iM;
            rules.iGammaM = iGammaM;
            rules.iSigL = iSigL;
            rules.iRm = iRm;
            rules.iRy = iRy;
            rules.iKsp = iKsp;
            rules.uMessageLog = uMessageLog;

            oWel = rules.oWel;
            oSigmaLim = rules.oSigmaLim;
            oFm = rules.oFm;
            oFL = rules.oFL;
            oNumErr = rules.oNumErr;

            // True reports only that a client was found, not anything about the output values.
            return true;
        }
        #endregion
    }
}
