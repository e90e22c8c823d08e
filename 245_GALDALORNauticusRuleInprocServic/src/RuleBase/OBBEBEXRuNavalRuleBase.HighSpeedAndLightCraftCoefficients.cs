/*
 * Forwards hull inputs to two rule objects on a shared static client, bound at run time through
 * dynamic, and reads each one's coefficient and error count back as out values. Both wrappers
 * return false with zeroed outputs when no client is set, and true otherwise.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_HighSpeedCoefficient(int iMode, double iV0, double iDelta, out double oCoeff, out int oNumErr, MessageLog uMessageLog)
        {
            // Out values must be assigned before the early return, so a false result leaves both
            // at zero.
            oCoeff = default;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // Member names are resolved at run time, so this property name and the ones below must
            // match the rule object exactly.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_HighSpeedCoefficient;
            rule.iMode = iMode;
            rule.iV0 = iV0;
            rule.iDelta = iDelta;
            rule.uMessageLog = uMessageLog;

            // Read back from the same rule object only after every input and the message log are
            // assigned above.
            oCoeff = (double)rule.oCoeff;
            oNumErr = (int)rule.oNumErr;
            return true;
        }

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_LightCraftCoefficient(int iMode, double iL, double iB, double iDelta, out double oCoeff, out int oNumErr, MessageLog uMessageLog)
        {
            oCoeff = default;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // Same pattern as the high-speed wrapper, with length and breadth added as inputs.
            dynamic rule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_LightCraftCoefficient;
            rule.iMode = iMode;
            rule.iL = iL;
            rule.iB = iB;
            rule.iDelta = iDelta;
            rule.uMessageLog = uMessageLog;

            oCoeff = (double)rule.oCoeff;
            oNumErr = (int)rule.oNumErr;
            return true;
        }
    }
}
