/*
 * Forwards the caller's inputs to a rule object fetched from the shared rudder client and copies
 * that object's outputs back through the ref parameters. The rule is reached through dynamic
 * dispatch, so property names are matched only at run time.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Common;
    using GALDALOR.Nauticus.RuleInprocService.Clients;

    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_5_5(int iMode, bool iIsCone, double iPreq1, double iPreq2, double iPperm, double il, double idm, double iAlpha, double ic, double imuepu, ref double oDeltal1, ref double oDeltal2, ref double ope, ref int oNumErr, MessageLog uMessageLog)
        {
            double iEMod_DefaultValue = 206000;
            // Outputs are cleared first, so a false return leaves them at zero rather than at the
            // caller's earlier values.
            oDeltal1 = oDeltal2 = ope = 0;
            oNumErr = 0;

            // With no client, no rule can be reached; false reports that case.
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // Because this is dynamic, a misspelled or missing member fails at run time rather
            // than at compile time.
            dynamic pOBBEBEXSigmaRulesAppProgram = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_5_5;
            pOBBEBEXSigmaRulesAppProgram.iMode = 1;
            pOBBEBEXSigmaRulesAppProgram.iIsCone = iIsCone;
            pOBBEBEXSigmaRulesAppProgram.iPreq1 = iPreq1;
            pOBBEBEXSigmaRulesAppProgram.iPreq2 = iPreq2;
            pOBBEBEXSigmaRulesAppProgram.iPperm = iPperm;
            pOBBEBEXSigmaRulesAppProgram.il = il;
            pOBBEBEXSigmaRulesAppProgram.idm = idm;
            pOBBEBEXSigmaRulesAppProgram.iAlpha = iAlpha;
            pOBBEBEXSigmaRulesAppProgram.ic = ic;
            // iEMod does not come from the caller; the fixed local value is always sent.
            pOBBEBEXSigmaRulesAppProgram.iEMod = iEMod_DefaultValue;
            pOBBEBEXSigmaRulesAppProgram.imuepu = imuepu;
            pOBBEBEXSigmaRulesAppProgram.uMessageLog = uMessageLog;

            oDeltal1 = pOBBEBEXSigmaRulesAppProgram.oDeltal1;
            oDeltal2 = pOBBEBEXSigmaRulesAppProgram.oDeltal2;
            ope = pOBBEBEXSigmaRulesAppProgram.ope;
            oNumErr = pOBBEBEXSigmaRulesAppProgram.oNumErr;

            // True only means the rule was reached; results, including oNumErr, come from the
            // outputs.
            return true;
        }
    }
}
