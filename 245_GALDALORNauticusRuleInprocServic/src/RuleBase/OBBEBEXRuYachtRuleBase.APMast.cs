/*
 * Passes a yacht-rule mast calculation through a shared rule client: inputs and the message log
 * are written onto a dynamically resolved rule object, then the result and error count are read
 * back from it.
 */
using System;
using System.Security;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    //Servers as a injection point between Nauticus and Ruleservice
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_APMast(int iMode, double iL, double iD1, double iD2,
            out double oAPMast, out int oNumErr, MessageLog uMessageLog)
        {
            // Out values are set first because C# requires them on the early return below.
            oAPMast = 0;
            oNumErr = 0;
            // With no client, it returns false and both outputs stay zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            // Member names are bound at runtime, so a missing member throws only when that line
            // runs.
            dynamic  ruleServices = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_APMast;

            ruleServices.iMode = iMode;
            ruleServices.iL = iL;
            ruleServices.iD1 = iD1;
            ruleServices.iD2 = iD2;
            ruleServices.uMessageLog = uMessageLog;

            oAPMast = ruleServices.oAPMast;
            oNumErr = ruleServices.oNumErr;
           
            return true;
        }
    }

}
