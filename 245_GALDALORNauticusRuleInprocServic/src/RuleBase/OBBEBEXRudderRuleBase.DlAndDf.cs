/*
 * Passes the rudder rule inputs to the shared rudder client's rule object and reads back dl, df
 * and the error count, returning false when there is no client.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_4_2_1(int iMode, double iReH, double iRm, double iCr, double ia, double ib, double il, out double odl, out double odf, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            oNumErr = 0;
            // Callers get these 1e99 values whenever the method returns false.
            odl = 1e99;
            odf = 1e99;

            if (OBBEBEXTaskModelRunner.RudderClient == null) return false;

            // Because the rule is dynamic, the member names below are resolved only at run time.
            dynamic r = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_4_2_1;
            r.iMode = 1;
            r.iCr = iCr;
            r.iReH = iReH;
            r.iRm = iRm;
            r.ia = ia;
            r.ib = ib;
            r.il = il;
            r.uMessageLog = uMessageLog;
            // Outputs are read only after every input has been set.
            odl = r.odl;
            odf = r.odf;
            oNumErr = r.oNumErr;

            return true;
        }
    }
}
