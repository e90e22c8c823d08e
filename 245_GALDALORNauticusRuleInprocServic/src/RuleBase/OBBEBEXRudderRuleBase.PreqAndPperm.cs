/*
 * Passes a rudder rule calculation to the client held in OBBEBEXTaskModelRunner.RudderClient. It
 * assigns the inputs onto a dynamic rule object, then copies that object's result members back
 * into out parameters.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {

        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_5_4(int iMode, double iQF, double idm, double il, double imue0, double iMb, double iReHg, double ida, out double oPreq1, out double oPreq2, out double opb, out double oPperm, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters are zeroed first so callers still get defined values when the method
            // returns false because no client exists.
            oPreq1 = oPreq2 = opb = oPperm = 0;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // Member names are bound at run time through dynamic, so a misspelled or absent member
            // fails only when this line executes.
            dynamic result = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_5_4;
            result.iMode = 1;
            result.iQF = iQF;
            result.idm = idm;
            result.il = il;
            result.imue0 = imue0;
            result.iMb = iMb;
            result.iReHg = iReHg;
            result.ida = ida;
            result.uMessageLog = uMessageLog;
            // Outputs are read only after every input has been assigned to the same object.
            oPreq1 = result.oPreq1;
            oPreq2 = result.oPreq2;
            opb = result.opb;
            oPperm = result.oPperm;
            oNumErr = result.oNumErr;

            // True only means a client was present; rule errors are reported through oNumErr.
            return true;
        }
    }
}
