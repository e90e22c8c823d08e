/*
 * Sends yacht hull and structural element inputs to a rule object taken from a shared static
 * client, and copies its four results back through out parameters. Every input is assigned to the
 * rule object before any output is read. A true return only means the client existed; the rule's
 * own error count comes back separately in oNumErr.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_PS(System.Int32 iMode, System.Double iL, System.Double iXdL, System.Double iT, System.Double iCB, System.Double iV0, System.Int32 iN, System.String iRSA, System.Double iz, System.Int32 iCPType, System.Int32 iElementType, System.Int32 iSurfType, System.Double iAlpha, System.Double iLength, System.Double ibprime, System.Double iBprime, out System.Double oPS, out System.Double oPSstat, out System.Double oPSdyn, out System.Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Rule OBBEBEX-RU-YACHT-Pt3-Ch3-Sec3-3-2_1_PS.
            oPS = 0;
            oPSstat = 0;
            oPSdyn = 0;
            oNumErr = 0;
            // Without a client nothing is computed, and callers get false with every output left
            // at zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            // The rule is reached through dynamic, so member names and casts are checked only at
            // run time.
            dynamic ruyachtRuleResults = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_2_1_PS;
            ruyachtRuleResults.iMode = iMode;
            ruyachtRuleResults.iL = iL;
            ruyachtRuleResults.iXdL = iXdL;
            ruyachtRuleResults.iT = iT;
            ruyachtRuleResults.iCB = iCB;
            ruyachtRuleResults.iV0 = iV0;
            ruyachtRuleResults.iRSA = iRSA;
            ruyachtRuleResults.iN = iN;
            ruyachtRuleResults.iz = iz;
            ruyachtRuleResults.iCPType = iCPType;
            ruyachtRuleResults.iElementType = iElementType;
            ruyachtRuleResults.iSurfType = iSurfType;
            ruyachtRuleResults.iAlpha = iAlpha;
            ruyachtRuleResults.iLength = iLength;
            ruyachtRuleResults.ibprime = ibprime;
            ruyachtRuleResults.iBprime = iBprime;
            ruyachtRuleResults.uMessageLog = uMessageLog;
            oPS = (double)ruyachtRuleResults.oPS;
            oPSstat = (double)ruyachtRuleResults.oPSstat;
            oPSdyn = (double)ruyachtRuleResults.oPSdyn;
            oNumErr = (int)ruyachtRuleResults.oNumErr;
            return true;
        }
    }
}
