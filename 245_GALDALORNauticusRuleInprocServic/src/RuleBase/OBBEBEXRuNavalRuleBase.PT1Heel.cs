/*
 * Passes heel-pressure inputs to a rule object from a statically held client and returns the three
 * pressures and an error count it reports. A false return means no client was available; true
 * means the outputs were copied from the rule object.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;
using System;
using System.ComponentModel.Design;
#pragma warning disable CS3021
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {

        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_1_PT1heel( int iMode, Ship	iShipHM, Boolean iIsBilgeKeel, double iL,
double iXdL,	double iCB, double iV0, double iB, double iH, string	iRSA, double iz, int iFQType, double iDelta, int iN, double iH1slash, double iRhoTank, double ib,
double iy, double iDeltaP,
out double oPT1heel, out double oPT1heelstat, out double oPT1heeldyn, out int oNumErr,
MessageLog uMessageLog)
        {             

            // Out parameters must be set before any return, so a false return leaves all three
            // pressures and the error count at zero.
            oPT1heel = oPT1heelstat = oPT1heeldyn = 0;
            oNumErr = 0;
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            // The rule object comes from the static runner's client rather than from a parameter.
            var vRules = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_1_PT1heel;

            vRules.iMode =iMode;
            vRules.shipHM =iShipHM;
            vRules.iIsBilgeKeel=iIsBilgeKeel;
            vRules.iL=iL;
            vRules.iXdL=iXdL;
            vRules.iCB=iCB;
            vRules.iV0=iV0;
            vRules.iB=iB;
            vRules.iH=iH;
            vRules.iRSA=iRSA;
            vRules.iz=iz;
            vRules.iFQType=iFQType;
            vRules.iDelta= iDelta;
            vRules.iN=iN;
            vRules.iH1slash=iH1slash;
            vRules.iRhoTank=iRhoTank;
            vRules.ib=ib;
            vRules.iy=iy;
            vRules.iDeltaP=iDeltaP;
            vRules.uMessageLog= uMessageLog;

            // Outputs are read only after every input, including the message log, has been
            // assigned.
            oPT1heel = vRules.oPT1heel;
            oPT1heelstat = vRules.oPT1heelstat;
            oPT1heeldyn = vRules.oPT1heeldyn;
            oNumErr = vRules.oNumErr;
            return true;
        }

    }
}
