/*
 * Hands a SigmaWH rule evaluation to the shared naval rule client: the inputs are set on its rule
 * object, then the min, max and error count are read back from it.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWH(int iMode, double iMWH, double iEy, double iIz, out double oSigmaWHmin, out double oSigmaWHmax, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // The out values are zeroed first because C# needs them assigned even on the early
            // false return.
            oSigmaWHmin = 0;
            oSigmaWHmax = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            var Rules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch5_Sec3_2_SigmaWH;
            Rules.iMode = iMode;
            Rules.iMWH = iMWH;
            Rules.iey = iEy;
            Rules.iIz = iIz;
            Rules.uMessageLog = uMessageLog;

            // These are read only after every input, including the log, has been set on the same
            // rule object.
            oSigmaWHmin = Rules.oSigmaWHmin;
            oSigmaWHmax = Rules.oSigmaWHmax;
            oNumErr = Rules.oNumErr;
            return true;
        }
    }
}
