/*
 * Passes two input values and a mode to a rule object held by a shared static client, then reads
 * back a combined value and an error count. Each method zeroes its outputs and returns false when
 * no client is set. Otherwise it assigns the inputs to the dynamically typed rule object by
 * property name, reads the outputs and returns true.
 */
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {


        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_SFComb(int iMode,
           double iSFRig, double iSFSlam,
            out double oSFComb, out int oNumErr, MessageLog uMessageLog)
        {
            
            // Out parameters must be set on every return path, so they are zeroed before the null
            // check; a false return leaves both at zero.
            oSFComb = 0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            // Members on a dynamic object are bound at run time, so a misspelled property name
            // fails only when the call runs.
            dynamic ruYachtRules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_SFComb;


            ruYachtRules.iMode = iMode;
            ruYachtRules.iSFRig = iSFRig;
            ruYachtRules.iSFSlam = iSFSlam;
           
            ruYachtRules.uMessageLog = uMessageLog;
          

            // The outputs are read only after every input and the message log are assigned on the
            // same rule object.
            oSFComb = ruYachtRules.oSFComb;
            oNumErr = ruYachtRules.oNumErr;

            // True only means a client existed; the rule's own error count comes back in oNumErr.
            return true;
        }
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_BMComb(int iMode,
           double iBMRig, double iBMSlam,
           out double oBMComb, out int oNumErr, MessageLog uMessageLog)
        {

            // Follows the same steps as the method above, using the BM inputs and output.
            oBMComb = 0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            dynamic ruYachtRules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_BMComb;


            ruYachtRules.iMode = iMode;
            ruYachtRules.iBMRig = iBMRig;
            ruYachtRules.iBMSlam = iBMSlam;

            ruYachtRules.uMessageLog = uMessageLog;


            oBMComb = ruYachtRules.oBMComb;
            oNumErr = ruYachtRules.oNumErr;

            return true;
        }
    }
}
