/*
 * Passes yacht rule inputs to a shared rule client and reads its results back into out parameters.
 * Each input is written to the client's dynamic Rules object; the outputs are read only after
 * every input has been set. If no client exists, the method returns false and all outputs stay
 * zero.
 */
using System;

using System.Windows;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_3_1_PT1up(int iMode, double iL, double iXdL, double iCB, double iV0, double iB, double iH, String  iRSA, double iz, int iFQType, int iN, double iH1,
                                                    double iRhoTank, double iDeltaP, out double oPT1up, out double oPT1upstat, out double oPT1updyn, out double oAz, out double oH1, out int oNumErr, MessageLog uMessageLog)
        {

            // set default values
            oPT1up = 0;
            // Out parameters must be assigned on every path, so zeros are what callers receive
            // when the client is absent.
            oPT1upstat = 0;
            oPT1updyn = 0;
            oAz = 0;
            oH1 = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient != null)
            {
                // Member names are resolved at run time, so a misspelled or missing member throws
                // instead of failing at compile time.
                dynamic ruleInterface = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules;

                ruleInterface.iMode = iMode;
                ruleInterface.iL = iL;
                ruleInterface.iXdL = iXdL;
                ruleInterface.iCB = iCB;
                ruleInterface.iV0 = iV0;
                ruleInterface.iB = iB;
                ruleInterface.iH = iH;
                ruleInterface.iRSA = iRSA;
                ruleInterface.iz = iz;
                ruleInterface.iFQType = iFQType;
                ruleInterface.iN = iN;
                // The iH1 argument is written to a member named iH1slash, not iH1.
                ruleInterface.iH1slash = iH1;
                ruleInterface.iRhoTank = iRhoTank;
                ruleInterface.iDeltaP = iDeltaP;
                ruleInterface.uMessageLog = uMessageLog;

                // The casts throw if a returned value cannot convert to the target type.
                oPT1up = (double)ruleInterface.oPT1up;
                oPT1upstat = (double)ruleInterface.oPT1upstat;
                oPT1updyn = (double)ruleInterface.oPT1updyn;
                oAz = (double)ruleInterface.oAz;
                oH1 = (double)ruleInterface.oH1;
                oNumErr = (int)ruleInterface.oNumErr;
                // True only means a client was present; callers check oNumErr for rule errors.
                return true;
            }

            return false;
        }
    }
}
