/*
 * Three static wrappers pass yacht rule inputs to a dynamic rule object taken from the shared
 * static client RuYachtRuleClient, then copy its outputs back. Each wrapper follows the same
 * steps: zero the outputs, return false if the client is null, set the inputs, read the outputs,
 * return true. Inputs are always set before any output is read.
 */
using System;
using GALDALOR.Common;
using DNVGLRU_YACHTTaskModelRunner = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_8_PBH(
            int iMode,
            double izBH,
            out double oPBH,
            out int oNumErr,
            MessageLog uMessageLog)
        {
            // The out parameters must be set before the early return, so a false result leaves
            // both outputs at zero.
            oPBH = 0;
            oNumErr = 0;

            // A false result means the rule was never called, so a zero oNumErr here does not mean
            // the rule found no errors.
            if (DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            dynamic RuleCall = DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_8_PBH;

            RuleCall.iMode = iMode;
            RuleCall.izBH = izBH;
            RuleCall.uMessageLog = uMessageLog;

            oPBH = RuleCall.oPBH;
            oNumErr = RuleCall.oNumErr;

            return true;
        }

        /// <summary>
        /// Same steps as the 2.8 wrapper, but it calls the 2.9 rule member.
        /// </summary>
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_9_PBH(
            int iMode,
            double izBH,
            out double oPBH,
            out int oNumErr,
            MessageLog uMessageLog)
        {
            oPBH = 0;
            oNumErr = 0;

            if (DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            dynamic RuleCall = DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_9_PBH;

            RuleCall.iMode = iMode;
            RuleCall.izBH = izBH;
            RuleCall.uMessageLog = uMessageLog;

            oPBH = RuleCall.oPBH;
            oNumErr = RuleCall.oNumErr;

            return true;
        }

        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_10_PT(
            int iMode,
            double izTopOfTankOverflow,
            double iz,
            out double oPT,
            out int oNumErr,
            MessageLog uMessageLog)
        {

            oPT = 0;
            oNumErr = 0;

            if (DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            dynamic RuleCall = DNVGLRU_YACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_10_PT;

            RuleCall.iMode = iMode;
            // The value is set on the rule member named izToT, not on a member named after the
            // parameter.
            RuleCall.izToT = izTopOfTankOverflow;
            RuleCall.iz = iz;
            RuleCall.uMessageLog = uMessageLog;

            oPT = RuleCall.oPT;
            oNumErr = RuleCall.oNumErr;

            return true;
        }

    }
}
