/*
 * Passes the seven inputs and the message log to the Sigmax rule object held by a shared static
 * rule client, then copies its oSigmax and oNumErr back to the caller. Returns false with both
 * outputs zero when no client exists.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static Boolean OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Sigmax(Int32 iMode, Double iF, Double iAeff, Int32 iType, Double iLambda, Double iRy, 
            Double iRm, out Double oSigmax, out Int32 oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters must be assigned before the early return, so both start at zero.
            oSigmax = 0;
            oNumErr = 0;
            
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;

            var ruNavalRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec4_3_5_3_3_Sigmax;
            ruNavalRules.iMode = iMode;
            ruNavalRules.iF = iF;
            ruNavalRules.iAeff = iAeff;
            ruNavalRules.iType = iType;
            ruNavalRules.iLambda = iLambda;
            ruNavalRules.iRy = iRy;
            ruNavalRules.iRm = iRm;
            ruNavalRules.uMessageLog = uMessageLog;

            // Outputs are read straight after the inputs are set, with no separate call in
            // between.
            oSigmax = ruNavalRules.oSigmax;
            oNumErr = ruNavalRules.oNumErr;

            return true;
        }
    }
}
