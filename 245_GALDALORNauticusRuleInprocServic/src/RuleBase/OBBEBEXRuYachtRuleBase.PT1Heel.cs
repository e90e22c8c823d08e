/*
 * Passes heel-related inputs to a rule object taken from a shared client, then copies three
 * results and an error count back to the caller. If the client is null, it returns false and
 * leaves every output at zero.
 */
using System;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
  		public static Boolean OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_1_PT1heel(int iMode, bool iIsBilgeKeel, double iL, double iXdL, double iCB, double iV0, double iB, double iH, string iRSA, double iz, int iFQType, int iN, double iH1, double iRhoTank, double ib, double iy, double iDeltaP, out double oPT1heel, out double oPT1heelstat, out double oPT1heeldyn, out int oNumErr, MessageLog uMessageLog)
        {
            // All outputs are set first because out parameters must be assigned before the early
            // return.
            oPT1heel = 0;
            oPT1heelstat = 0;
            oPT1heeldyn = 0;

            oNumErr = 0;
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }
            // Members on this dynamic object are bound at runtime, so each name below must match
            // the rule object exactly.
            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_1_PT1heel;
            rules.iMode = iMode;
            rules.iIsBilgeKeel = iIsBilgeKeel;
            rules.iL = iL;
            rules.iXdL = iXdL;
            rules.iCB = iCB;
            rules.iV0 = iV0;
            rules.iB = iB;
            rules.iH = iH;
            rules.iRSA = iRSA;
            rules.iz = iz;
            rules.iFQType = iFQType;
            rules.iN = iN;
            // The iH1 argument is stored under the name iH1slash; every other input keeps its own
            // name.
            rules.iH1slash = iH1;
            rules.iRhoTank = iRhoTank;
            rules.ib = ib;
            rules.iy = iy;
            rules.iDeltaP = iDeltaP;
            rules.uMessageLog = uMessageLog;

            // Results are read only after all inputs, including the message log, have been
            // assigned.
            oPT1heel = rules.oPT1heel;
            oPT1heelstat = rules.oPT1heelstat;
            oPT1heeldyn = rules.oPT1heeldyn;
            oNumErr = rules.oNumErr;

            // True means only that the client existed; problems in the rule are reported through
            // oNumErr.
            return true;
        }
     }
}
