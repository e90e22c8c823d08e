using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase { 
    public static partial class OBBEBEXRuNavalRuleBase {
        /// <summary>
        /// Pt3_Ch1_Sec5_5_1 design pressure.
        /// Passes the inputs to the rule client's calculation and reads back its results.
        /// </summary>
        /// <param name="iMode">Calculation mode</param>
        /// <param name="iShipHM">Hull model</param>
        /// <param name="iL">Ship length</param>
        /// <param name="iXdL">Relative position measured from aft end</param>
        /// <param name="iCB">Block coefficient</param>
        /// <param name="iV0">Service speed</param>
        /// <param name="iRSA">RSA input passed to the rule calculation</param>
        /// <param name="iz">Vertical coordinate of the design pressure calculation point</param>
        /// <param name="iFQType">FrameType</param>
        /// <param name="iDelta">Hull envelope extent</param>
        /// <param name="iN">LimitStateType</param>
        /// <param name="iPDstat">Static design pressure input</param>
        /// <param name="oPD">Resulting design lateral pressure</param>
        /// <param name="oPDdyn">Dynamic component of the design lateral pressure</param>
        /// <param name="oAz">Acceleration reported by the rule calculation</param>
        /// <param name="oNumErr">Error code reported by the rule calculation</param>
        /// <param name="uMessageLog">MessageLog</param>
        /// <returns>false if no rule client is available, otherwise true</returns>
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_1_PD(int iMode, Ship iShipHM, double iL, double iXdL, double iCB, double iV0, string iRSA, double iz, int iFQType, double iDelta, int iN, double iPDstat, out double oPD, out double oPDdyn, out double oAz, out int oNumErr, MessageLog uMessageLog) {
            // Out parameters are set first so every exit path, including the early false return,
            // leaves them defined.
            oPD = 0.0;
            oPDdyn = 0.0;
            oAz = 0.0;
            oNumErr = 0;
            // Returning before the dynamic lookup keeps a missing client from throwing; callers
            // still get zero outputs and a zero error code, so they must test the return value
            // rather than oNumErr.
            if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) {
                return false;
            }
            // The rule is reached through dynamic binding, so member names below are resolved only
            // at run time; a misspelt or renamed member fails with a binder exception rather than
            // a build error.
            dynamic results = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_1_PD;

            results.iMode = iMode;
            results.shipHM = iShipHM;
            results.iL = iL;
            results.iXdL = iXdL;
            results.iCB = iCB;
            results.iV0 = iV0;
            results.iRSA = iRSA;
            results.iz = iz;
            results.iFQType = iFQType;
            results.iDelta = iDelta;
            results.iN = iN;
            results.iPDstat = iPDstat;
            results.uMessageLog = uMessageLog;

            // Results are read only after every input has been assigned, so the calculation sees
            // the full input set; reading earlier would return values computed from stale or
            // default inputs.
            oPD = results.oPD;
            oPDdyn = results.oPDdyn;
            oAz = results.oAz;
            oNumErr = results.oNumErr;

            return true;
        }
    }
}
