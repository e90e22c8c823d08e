/*
 * Passes one set of naval rule inputs to a rule object taken from a shared static client and
 * copies its results back to the caller. Returns false, with all outputs left at zero, when that
 * client is null; otherwise it assigns the inputs, reads six results and returns true.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Common;
using GALDALOR.BRIX.Rules.Tasks;


using GALDALOR.Nauticus.RuleInprocService.Clients;
using Model = GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {


        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_1_PT1up(Int32 iMode, GALDALOR.Nauticus.Hull.Model.Ship iShipHM,
                  Double iL, Double iXdL, Double iCB, Double iV0, Double iB, Double iH, String iRSA,
              Double iz, Int32 iFQType, Double iDelta, Int32 iN, Double iH1slash, Double iRhoTank,
              Double iDeltaP, out Double oPT1up, out Double oPT1upstat, out Double oPT1updyn, out Double oAz, out Double oH1, out Int32 oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first because C# requires out parameters to be assigned before
            // the early return below.
            oPT1up = 0.0; oPT1upstat = 0.0; oPT1updyn = 0.0; oAz = 0.0; oH1 = 0.0; oNumErr = 0;
            if (Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) return false;

            // The rule is reached through dynamic binding, so member names and types are checked
            // only at run time.
            dynamic rslt = Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_6_1_PT1up;
            rslt.iMode = iMode;  //in 
            rslt.shipHM = iShipHM; //in 
            rslt.iL = iL; //in 
            rslt.iXdL = iXdL; //in 
            rslt.iCB = iCB; //in
            rslt.iV0 = iV0; //in
            rslt.iB = iB; //in
            rslt.iH = iH; //in
            rslt.iRSA = iRSA; //in
            rslt.iz = iz; //in
            rslt.iFQType = iFQType; //in
            rslt.iDelta = iDelta; //in
            rslt.iN = iN; //in
            rslt.iH1slash = iH1slash; //in 
            rslt.iRhoTank = iRhoTank; //in
            rslt.iDeltaP = iDeltaP; //in
            rslt.uMessageLog = uMessageLog; //in

            // Results are read only after every input is set; each cast converts a dynamically
            // typed value and fails at run time if it cannot.
            oPT1up = (double)rslt.oPT1up; //out
            oPT1upstat = (double)rslt.oPT1upstat; //out
            oPT1updyn = (double)rslt.oPT1updyn;//out
            oAz = (double)rslt.oAz; //out
            oH1 = (double)rslt.oH1; //out
            oNumErr = (int)rslt.oNumErr; //out

            return true;
        }
    }
}
