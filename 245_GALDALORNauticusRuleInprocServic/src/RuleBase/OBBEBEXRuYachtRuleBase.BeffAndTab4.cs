/*
 * Passes inputs to a shared yacht rule client and reads its results back, through two static
 * wrappers. Each wrapper first zeroes its out parameters and returns false if the runner's rule
 * client is null. Otherwise it assigns every input and the message log to one rule object, then
 * reads the outputs, casting them to double or int, and returns true. Inputs are always set before
 * any output is read.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        #region OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_beff
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_beff(int iMode, double iE, double iG, double ib, double iL1, double iWf, out double oBeff, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first, so a caller that gets false still sees 0 for oBeff and
            // oNumErr.
            oBeff = 0.0;
            oNumErr = 0;
            if (Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            var Rules = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_beff;
            Rules.iMode = iMode;
            Rules.iE = iE;
            Rules.iG = iG;
            Rules.ib = ib;
            Rules.iL1 = iL1;
            Rules.iWf = iWf;
            Rules.uMessageLog = uMessageLog;
            // Results are read only after all six inputs and the log have been assigned to the
            // rule object.
            oBeff = (double) Rules.oBeff;
            oNumErr = (int) Rules.oNumErr;

            return true;
        }
        #endregion

        #region OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_Tab4
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_Tab4(int iMode, double iL, int iLc, int iBoundaryCondition, out double oL1AtBound, out double oL1Field, out double oL1InBound, out int oNumErr, MessageLog uMessageLog)
        {
            // Same pattern: the three span outputs and the error count stay 0 when false is
            // returned.
            oL1AtBound = 0.0;
            oL1Field = 0.0;
            oL1InBound = 0.0;
            oNumErr = 0;
            if (Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            var Rules = Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_4_2_4_Tab4;
            Rules.iMode = iMode;
            Rules.iL = iL;
            Rules.iLc = iLc;
            Rules.iBoundaryCondition = iBoundaryCondition;
            Rules.uMessageLog = uMessageLog;
            // All three span values come from the one rule object, after iMode, iL, iLc and
            // iBoundaryCondition are set.
            oL1AtBound = (double) Rules.oL1AtBound;
            oL1Field = (double) Rules.oL1Field;
            oL1InBound = (double) Rules.oL1InBound;
            oNumErr = (int) Rules.oNumErr;

            return true;
        }
        #endregion


    }
}
