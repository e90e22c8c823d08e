using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        /// <summary>
        /// Passes the buckling inputs to the connected rule engine and reads back the allowed
        /// maximum force; returns false, with zero outputs, when no rule engine is connected.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Fmax(int iMode, int iType, double iLambda, double iRy, double iRm, double iAeff, out double oFmax, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters are set before the client check so the early false return still
            // leaves them defined as zero.
            oFmax = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) { return false; }
            // Member access is late-bound through dynamic, so a misspelt rule or property name
            // fails only at run time.
            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_Fmax;
            rule.iMode = iMode;
            rule.iType = iType;
            rule.iLambda = iLambda; // Panel slenderness ratio λ = (B/t) =  (1000W/(8.37k ΦT)) (ReH/235)^.5 (Rule Pt3 Ch4 Sec3 [7.2.1-1])
            rule.iRy = iRy;
            rule.iRm = iRm;
            rule.iAeff = iAeff; // Area of longitudinal bulkhead or side shell above deformed deck (Rule Pt3 Ch4 Sec3 [5.3.3])

            // Call Rule
            rule.uMessageLog = uMessageLog;

            // Output parameters of the rule
            oFmax = rule.oFmax; // (Rule Pt3 Ch4 Sec3 [7.2.1-2])
            // A true return means only that the rule was reached; callers must check oNumErr for
            // rule errors.
            oNumErr = rule.oNumErr;

            return true;
        }

        /// <summary>
        /// Same pattern as the Fmax wrapper, returning the allowed stress with the kappa and phi
        /// factors instead of a force.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_SigmaxMax(int iMode, int iType, double iLambda, double iRy, double iRm, out double oSigmaxMax, out double oKappa, out double oPhi, out int oNumErr, MessageLog uMessageLog)
        {
            oSigmaxMax = 0;
            oKappa = 0;
            oPhi = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) { return false; }
            dynamic rule = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_1_SigmaxMax;
            rule.iMode = iMode;
            rule.iType = iType;
            rule.iLambda = iLambda; // Panel slenderness ratio λ = (B/t) =  (1000W/(8.37k ΦT)) (ReH/235)^.5 (Rule Pt3 Ch4 Sec3 [7.2.1-1])
            rule.iRy = iRy;
            rule.iRm = iRm;

            // Call Rule
            rule.uMessageLog = uMessageLog;

            // Output parameters of the rule
            oSigmaxMax = rule.oSigmaxMax;
            oKappa = rule.oKappa;
            oPhi = rule.oPhi; // (Rule Pt3 Ch4 Sec3 [7.2.1-2])
            oNumErr = rule.oNumErr;
            return true;
        }
    }
}
