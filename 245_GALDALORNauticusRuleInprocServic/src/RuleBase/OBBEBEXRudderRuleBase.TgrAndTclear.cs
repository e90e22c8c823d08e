/*
 * Wraps two rudder rules held by the shared OBBEBEXTaskModelRunner.RudderClient. Each method
 * returns false if no client is set; otherwise it writes its inputs and message log onto the named
 * rule object through dynamic binding, then reads the result and error count back.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_8_3_2_tgr(int iMode, int iRudderType, double iF, double ik, out double otgr, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so 1e99 and zero errors are what
            // a caller sees after a false return.
            otgr = 1e99;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient is null)
            {
                return false;
            }

            dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules;
            dynamic rule = rules.OBBEBEX_Pt3_Ch14_Sec1_8_3_2_tgr;

            rule.iMode = 1;
            rule.iRudderType = iRudderType;

            rule.iF = iF;
            rule.ik = ik;

            rule.uMessageLog = uMessageLog;

            // Rule members are resolved by name only at run time, and the result is converted to
            // double then.
            otgr = (double)rule.otgr;

            oNumErr = (int)rule.oNumErr;

            return true;
        }

        public static bool OBBEBEX_Pt3_Ch14_Sec1_8_4_1_tclear(int iMode, double idb, out double otclear, out int oNumErr, MessageLog uMessageLog)
        {
            otclear = 1e99;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient is null)
            {
                return false;
            }

            dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules;
            dynamic rule = rules.OBBEBEX_Pt3_Ch14_Sec1_8_4_1_tclear;

            rule.iMode = 1;

            rule.idb = idb;

            rule.uMessageLog = uMessageLog;

            // As in the tgr method, every input and the log are set before the outputs are read.
            otclear = (double)rule.otclear;

            oNumErr = (int)rule.oNumErr;

            return true;
        }
    }
}
