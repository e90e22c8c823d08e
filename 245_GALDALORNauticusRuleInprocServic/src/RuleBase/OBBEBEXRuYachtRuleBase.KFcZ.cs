/*
 * Passes one set of input values to a rule object taken from a shared client, then copies two
 * results and an error count back to the caller.
 */
using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_kF_cZ(int iMode,
                                   double iL,
                                   double iXdL,
                                   double iCB,
                                   double iT,
                                   double iV0,
                                   double iz,
                                   string iRSA,
                                   int iElementType,
                                   double iAlpha,
                                   out double okF,
                                   out double ocZ,
                                   out Int32 oNumErr,
                                   MessageLog uMessageLog)
        {

            // Outputs are zeroed first, so a false return still leaves okF, ocZ and oNumErr at 0.
            okF = 0.0;
            ocZ = 0.0;
            oNumErr = 0;

            var service = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient;
            if(service == null)
                return false;

            // The rule is dynamic, so each member name below is resolved only at runtime.
            dynamic rule = service.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_kFcZ;
            rule.iMode = iMode;
            rule.iL = iL;
            rule.iXdL = iXdL;
            rule.iCB = iCB;
            rule.iT = iT;
            rule.iV0 = iV0;
            rule.iz = iz;
            rule.iRSA = iRSA;
            rule.iElementType = iElementType;
            rule.iAlpha = iAlpha;
            rule.uMessageLog  = uMessageLog;
            // Results are read only after every input, including the message log, has been set.
            okF = rule.okF;
            ocZ = rule.ocZ;
            oNumErr = rule.oNumErr;
            // True only means a client was found; check oNumErr for errors.
            return true;


        }
    }
}
