/*
 * Passes its inputs to named rule objects, reached dynamically through the static yacht rule
 * client, then copies each rule's output members back to out parameters. Each method returns false
 * with zeroed outputs when no client is set, and true after the copy. The return value says
 * nothing about oNumErr.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_4_ar_corr_CLT(
            Int32 iMode, 
            double iAr, 
            double iEix, 
            double iEiy, 
            out double oAr_corr,
            out bool oIsTransverse,
            out Int32 oNumErr, 
            MessageLog uMessageLog)
        {
            // Out parameters must be assigned on every path, including the early false return
            // below.
            oAr_corr = 0;
            oIsTransverse = false;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            // Member access is bound at run time, so the compiler does not catch a wrong rule or
            // member name.
            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules;
            dynamic rule = rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_4_ar_corr_CLT;
            rule.iMode = iMode;
            rule.iAr = iAr;
            rule.iEix = iEix;
            rule.iEiy = iEiy;
            rule.uMessageLog = uMessageLog;

            // Outputs are read only after every input and the message log are set on the rule. The
            // source member is spelled oar_corr in lowercase.
            oAr_corr = rule.oar_corr;
            oIsTransverse = rule.oIsTransverse;
            oNumErr = rule.oNumErr;

            return true;
        }

        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_8_rc(Int32 iMode, 
            double ih,
            double is_eff,
            out double oRc,
            out Int32 oNumErr, 
            MessageLog uMessageLog)
        {
            oRc = 0;
            oNumErr = 0;

            // Same null guard as above: returns false with oRc and oNumErr left at zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules;
            dynamic rule = rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_3_2_8_rc;
            rule.iMode = iMode;
            rule.ih = ih;
            rule.is_eff = is_eff;
            rule.uMessageLog = uMessageLog;

            // Read after ih, is_eff and the log are assigned.
            oRc = rule.oRc;
            oNumErr = rule.oNumErr;

            return true;
        }
    }
}
