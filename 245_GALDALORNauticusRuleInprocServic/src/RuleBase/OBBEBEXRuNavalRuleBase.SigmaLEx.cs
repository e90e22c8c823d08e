/*
 * Passes one set of hull bending inputs to a rule object held by a shared static client and copies
 * its stress and factor results back through out parameters. The rule object is bound at run time
 * through `dynamic`. All inputs and the message log are assigned before any output is read. When
 * no client is set, the method returns false and every output stays zero.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        #region MELVENIX GL Rules for Ships and Offshore Units – Part 3 Hull Chapter 5 Hull structures
        // MELVENIX GL Ship Rules for Ships and Offshore Units – Part 3 Hull Chapter 5 Hull structures
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaLEx (int iMode,
                                                                Hull.Model.RUNAVSagHogCreHolEnum iSagHog,
                                                                int iN,
                                                                double iYin_m,
                                                                double iZin_m,
                                                                double iM_sw,
                                                                double iM_wv,
                                                                double iM_wh,
                                                                double iz_N,
                                                                double iI_y,
                                                                double iI_z,
                                                                out double ofQ,
                                                                out double oGammaS,
                                                                out double oGammaW,
                                                                out double oSig_sw,
                                                                out double oSig_wv,
                                                                out double oSig_wh,
                                                                out double oSigL,
                                                                out int    oNumErr,
                                                                MessageLog uMessageLog)
        {
            // C# requires every out parameter to be assigned before any return, so these zeros are
            // what the caller gets on the early false return.
            ofQ = 0;
            oGammaS = 0;
            oGammaW = 0;
            oSig_sw = 0;
            oSig_wv = 0;
            oSig_wh = 0;
            oSigL = 0;
            oNumErr = 0;

            // With no client there is no rule object to call, so the method reports failure
            // instead of throwing.
            if (Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
                return false;

            // Because `r` is dynamic, member names are resolved only at run time, so a misspelled
            // or missing member raises a RuntimeBinderException rather than a compile error.
            dynamic r = Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaLEx;
            r.iMode = iMode;
            r.iSagHog = iSagHog;
            r.iN = iN;
            r.iZin_m = iZin_m;
            r.iYin_m = iYin_m;
            r.iM_sw = iM_sw;
            r.iM_wv = iM_wv;
            r.iM_wh = iM_wh;
            r.iz_N = iz_N;
            r.iI_y = iI_y;
            r.iI_z = iI_z;
            r.uMessageLog = uMessageLog;

            // Results are read only after all inputs, including the message log, have been
            // assigned on the same rule object.
            ofQ = r.ofQ;
            oGammaS = r.oGammaS;
            oGammaW = r.oGammaW;
            oSig_sw = r.oSig_sw;
            oSig_wv = r.oSig_wv;
            oSig_wh = r.oSig_wh;
            oSigL = r.oSigL;
            oNumErr = r.oNumErr;

            // True is returned whatever value `oNumErr` holds, so callers must check `oNumErr`
            // themselves.
            return true;
        }
        #endregion
    }
}
