/*
 * Forwards two rule calculations to a shared rule client: each method sets inputs and the message
 * log on a dynamic rule object from that client, then copies its results into out parameters.
 * Without a client, both return false with all outputs zero.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_3_PBK(int iMode, double iL, double iXdL, out double oPBK, out double oPBKdyn,out int oNumErr, MessageLog uMessageLog)
        {
            // Zeroed first so the outputs are defined on the early false return.
            oPBK = 0;
            oPBKdyn = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            // Members bind at run time, so a wrong rule or property name fails only when this
            // runs.
            dynamic tmpRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_3_PBK;

            tmpRules.iMode = iMode;
            tmpRules.iL    = iL;
            tmpRules.iXdL  = iXdL;
            tmpRules.uMessageLog = uMessageLog;

            // Results are read only after every input is set; a value that cannot convert to
            // double or int throws here.
            oPBK    = (double)tmpRules.oPBK;
            oPBKdyn = (double)tmpRules.oPBKdyn;
            oNumErr = (int)tmpRules.oNumErr;

            return true;
        }
        
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_4_1_PWT(int iMode, double iTdam, double iz, out double oPWT, out double oPWTstat, out double oPWTdyn, out int oNumErr, MessageLog uMessageLog)
        {
            oPWT = 0;
            oPWTstat = 0;
            oPWTdyn = 0;
            oNumErr = 0;

            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }

            dynamic tmpRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_4_1_PWT;

            tmpRules.iMode = iMode;
            tmpRules.iTdam = iTdam;
            tmpRules.iz = iz;
            tmpRules.uMessageLog = uMessageLog;

            // As above, all three inputs are set before any result is read.
            oPWT    = (double)tmpRules.oPWT;
            oPWTstat = (double)tmpRules.oPWTstat;
            oPWTdyn = (double)tmpRules.oPWTdyn;
            oNumErr = (int)tmpRules.oNumErr;

            return true;
        }
    }
}
