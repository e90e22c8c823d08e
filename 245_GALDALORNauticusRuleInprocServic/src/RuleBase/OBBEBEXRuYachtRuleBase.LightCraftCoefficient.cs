/*
 * Passes the light craft coefficient inputs to a rule object on the shared RuYachtRuleClient and
 * copies its coefficient and error count back to the caller.
 */
using System.Security.Principal;
using System.Windows;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using static GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_LightCraftCoefficient(int iMode, double iL, double iB, double iDelta, out double oCoeff, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs start at zero so that a false return still leaves them defined.
            oCoeff = 0;
            oNumErr = 0;
            if (RuYachtRuleClient != null)
            {
                // The rule object is dynamic, so a misspelt member name fails only at run time.
                dynamic ruYachtRuleClient = RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_LightCraftCoefficient;

                ruYachtRuleClient.iMode = iMode;
                ruYachtRuleClient.iL = iL;
                ruYachtRuleClient.iB = iB;
                ruYachtRuleClient.iDelta = iDelta;
                ruYachtRuleClient.uMessageLog = uMessageLog;

                // Read after every input is assigned; true means only that a client existed, not
                // that oNumErr is zero.
                oCoeff = ruYachtRuleClient.oCoeff;
                oNumErr = ruYachtRuleClient.oNumErr;
              

                return true;
            }
            return false;
        }
    }
}
