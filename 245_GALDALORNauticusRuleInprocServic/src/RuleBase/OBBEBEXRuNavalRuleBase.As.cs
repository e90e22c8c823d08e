/*
 * Runs one rule through the shared rule client: it copies six numeric inputs and a message log
 * onto a dynamically bound rule object, then reads four results back. When no client is set, it
 * returns false with every output at zero.
 */
using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_As
            (
                int iMode,
                double iFs,
                double iGammaM,
                double iRm,
                double iRy,
                double iSigL,
                out double oAs,
                out double oSigmaLim,
                out double oFm,
                out int oNumErr, GALDALOR.Common.MessageLog uMessageLog
            )
        {
            // Outputs must be assigned before the early return, so callers see zeros on false.
            oAs = 0;
            oSigmaLim = 0;
            oFm = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;
            // Members are bound at run time, so a misspelled member name fails when the call runs,
            // not at compile time.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_2_As;
            rule.iMode = iMode;
            rule.iFs = iFs;
            rule.iRm = iRm;
            rule.iRy = iRy;
            rule.iSigL = iSigL;
            rule.iGammaM = iGammaM;
            rule.uMessageLog = uMessageLog;
            oAs = rule.oAs;
            oSigmaLim = rule.oSigmaLim;
            oFm = rule.oFm;
            oNumErr = rule.oNumErr;
            // True only means a client existed; check oNumErr for rule errors.
            return true;
        }
    }
}
