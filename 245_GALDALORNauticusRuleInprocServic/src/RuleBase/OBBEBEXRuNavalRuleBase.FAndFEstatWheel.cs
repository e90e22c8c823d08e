/*
 * Two static rule wrappers forward their inputs to a rule object taken from the shared
 * DNVGLRUNAVTaskModelRunner.RuNavalRuleClient and copy its results back. Each one zeroes its
 * outputs and returns false if that client is null. Otherwise it writes every input as a property
 * of the dynamic rule object, then reads the outputs and returns true.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using global::GALDALOR.Nauticus.RuleInprocService;
    using global::GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRuNavalRuleBase
    {
        /// <summary>
        /// Rule: OBBEBEX_RU_NAVAL-Pt.3 Ch.1 Sec.5 [5.2.2]
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_2_f(int iMode, double iFEstat, double iPtyre, out double of, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            of = 0.0;
            oNumErr = 0;
            // The outputs are zeroed first, so a caller that gets false still sees 0.0 and an
            // error count of 0.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            dynamic ruleServiceLibrary = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_2_f;

            ruleServiceLibrary.iMode = iMode;
            ruleServiceLibrary.iFEstat = iFEstat;
            ruleServiceLibrary.iPtyre = iPtyre;
            ruleServiceLibrary.uMessageLog = uMessageLog;

            // Outputs are read only after all inputs are assigned. The casts are resolved at run
            // time, so a missing or non-convertible property throws an exception instead of
            // returning false.
            of = (double)ruleServiceLibrary.of;
            oNumErr = (int)ruleServiceLibrary.oNumErr;
            return true;
        }

        /// <summary>
        /// Rule: OBBEBEX_RU_NAVAL-Pt.3 Ch.1 Sec.5 [5.2.2] - FEstat for wheel
        /// </summary>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_2_FEstat_Wheel(int iMode, double iW, int iNWheel, out double oFEstat, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            oFEstat = 0.0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            dynamic ruleServiceLibrary = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_2_FEstat_Wheel;

            ruleServiceLibrary.iMode = iMode;
            ruleServiceLibrary.iW = iW;
            // The wheel count goes to a property named i_n, not iNWheel.
            ruleServiceLibrary.i_n = iNWheel;
            ruleServiceLibrary.uMessageLog = uMessageLog;

            oFEstat = (double)ruleServiceLibrary.oFEstat;
            oNumErr = (int)ruleServiceLibrary.oNumErr;
            return true;
        }
    }
}
