/*
 * Two wrappers pass rudder rule inputs to the shared rule client held by OBBEBEXTaskModelRunner
 * and read back a result and an error count. Each returns false, leaving its result at 1e99, when
 * no client is set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        #region OBBEBEX Pt.3, Ch.14, Sec.1

        public static bool OBBEBEX_Pt3_Ch14_Sec1_4_1_1(int iMode, double iReH,
            double iRm, double iQr, out double odt, out int oNumErr, MessageLog uMessageLog)
        {
            // Out parameters must be assigned before the early return, and 1e99 marks that no
            // value was computed.
            oNumErr = 0; odt = 1e99;
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            var r = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_4_1_1;
            r.iMode = 1; r.iReH = iReH;
            r.iRm = iRm;
            r.iQr = iQr;
            r.uMessageLog = uMessageLog;
            // Read only after every input, including the message log, is set on the same rule
            // object.
            odt = (double)r.odt;
            oNumErr = (int)r.oNumErr;
            return true;
        }
        public static bool OBBEBEX_Pt3_Ch14_Sec1_4_1_2_dc(int iMode, double idt,
            double iM, double iQr, out double odc, out int oNumErr, MessageLog uMessageLog)
        {
            oNumErr = 0; odc = 1e99;
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            var r = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_4_1_2_dc;
            r.iMode = 1; r.idt = idt;
            r.iM = iM;
            r.iQr = iQr;
            r.uMessageLog = uMessageLog;
            // As above, the result is read only once all inputs are assigned.
            odc = (double)r.odc;
            oNumErr = (int)r.oNumErr;
            return true;
        }
        #endregion
    }
}
