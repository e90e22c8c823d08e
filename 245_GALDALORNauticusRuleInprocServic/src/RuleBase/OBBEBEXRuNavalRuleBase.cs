/*
 * Forwards a minimum-thickness rule calculation to a shared rule client: inputs are written onto a
 * runtime-bound rule object, then its outputs are read back.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {

        public static bool OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin(int iMode, int iElementType, string iRSA, double iz, double iT, double iL, double iRy, out double oTmin, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters get zero first, so callers see defined values even when the method
            // returns false.
            oTmin = new double();
            oNumErr = new int();
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // Dynamic binding means member names are checked only at run time.
            dynamic ClientRule = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAV_Pt3_Ch6_Sec4_1_tmin;
            ClientRule.iMode = iMode;
            ClientRule.iElementType = iElementType;
            ClientRule.iRSA = iRSA;
            ClientRule.iz = iz;
            ClientRule.iT = iT;
            ClientRule.iL = iL;
            ClientRule.iRy = iRy;
            ClientRule.uMessageLog = uMessageLog;
            // Outputs are read only after every input, including the log, has been assigned.
            oTmin = ClientRule.otmin;
            oNumErr = ClientRule.oNumErr;
            return true;
        }


    }

}
