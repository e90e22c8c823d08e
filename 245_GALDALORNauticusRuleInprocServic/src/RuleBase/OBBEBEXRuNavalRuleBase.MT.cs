/*
 * Forwards a rule calculation to a shared rule client: it copies its inputs onto a dynamically
 * bound rule object, then reads back hogging and sagging results and an error count.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;

    public static partial class OBBEBEXRuNavalRuleBase
    {
#pragma warning disable
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_3_MT(int iMode, bool iIsDamaged, int iN, double iMSWmax, double iMSWmin, double iMWVhogg, double iMWVsagg, out double oMThogg, out double oMTsagg, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so the early false return still leaves every out parameter
            // defined.
            oMThogg = 0.0;
            oMTsagg = 0.0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // The rule member is bound at run time, so a missing or misnamed member fails only
            // when this line runs.
            dynamic ruNavalRuleClient = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec6_4_3_MT;
            ruNavalRuleClient.iMode = iMode;
            ruNavalRuleClient.iIsDamaged = iIsDamaged;
            ruNavalRuleClient.iN = iN;
            ruNavalRuleClient.iMSWmax = iMSWmax;
            ruNavalRuleClient.iMSWmin = iMSWmin;
            ruNavalRuleClient.iMWVhogg = iMWVhogg;
            ruNavalRuleClient.iMWVsagg = iMWVsagg;
            ruNavalRuleClient.uMessageLog = uMessageLog;

            // Results are read only after every input, including the message log, has been
            // assigned.
            oMThogg = ruNavalRuleClient.oMThogg;
            oMTsagg = ruNavalRuleClient.oMTsagg;
            oNumErr = ruNavalRuleClient.oNumErr;

            return true;

        }
#pragma warning restore
    }
}
