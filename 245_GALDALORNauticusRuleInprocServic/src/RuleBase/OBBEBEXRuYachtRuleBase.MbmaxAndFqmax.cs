/*
 * Passes beam-rule inputs to rule objects held by a shared static client and reads their results
 * back through out parameters. Each method assigns every input and the message log to the rule
 * object first, and only then reads the outputs. Both methods return false when no client is set.
 */
using GALDALOR.Common;
using System.Linq;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        /// <summary>
        /// Illustration to call the methods from OBBEBEX Shiprules library.
        /// </summary> 
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_3_4_Mbmax(int iMode, int iBoundCond, double iAr, double iPd, double iSeff, double ih,
            out double oMbmax, out int oNumErr, MessageLog uMessageLog)
        {
            oMbmax = 0;
            // Outputs are zeroed first so they are assigned on the early false return.
            oNumErr = 0;

            // On false, callers should ignore the zeroed outputs.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            var oRuleLibrary = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_3_4_Mbmax;

            oRuleLibrary.iMode = iMode;
            oRuleLibrary.iBoundCond = iBoundCond;
            oRuleLibrary.iAr = iAr;
            oRuleLibrary.iPd = iPd;
            oRuleLibrary.iSeff = iSeff;
            oRuleLibrary.ih = ih;
            oRuleLibrary.uMessageLog = uMessageLog;

            // Results are read only after every input, including the message log, has been
            // written.
            oMbmax = oRuleLibrary.oMbmax;
            oNumErr = oRuleLibrary.oNumErr;
   

            // True only means a client was present; rule errors are reported through oNumErr.
            return true;
        }

        /// <summary>
        /// Uses the same pattern as Mbmax, but takes no ih input and returns a second force value.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_3_5_Fqmax(int iMode, int iBoundCond, double iAr, double iPd, double iSeff,
            out double oFqmax, out double oFqmax2nd, out int oNumErr, MessageLog uMessageLog)
        {

            oFqmax = 0;
            oFqmax2nd = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            var oRuleLibrary = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_3_5_Fqmax;

            oRuleLibrary.iMode = iMode;
            oRuleLibrary.iBoundCond = iBoundCond;
            oRuleLibrary.iAr = iAr;
            oRuleLibrary.iPd = iPd;
            oRuleLibrary.iSeff = iSeff;
            oRuleLibrary.uMessageLog = uMessageLog;

            oFqmax = oRuleLibrary.oFqmax;
            oFqmax2nd = oRuleLibrary.oFqmax2nd;
            oNumErr = oRuleLibrary.oNumErr;

           
            // As above, check oNumErr to detect rule errors.
            return true;
        }



    }
}
