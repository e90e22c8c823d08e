/*
 * Forwards one rudder rule calculation to a shared client: inputs are assigned onto a dynamic rule
 * object, then three required values and an error count are read back from it.
 */
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Rule base class OBBEBEX
    /// Containing OBBEBEX rule calculations
    /// </summary>
    public static partial class OBBEBEXRudderRuleBase
    {
	        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_4_7(int iMode, double ido, double idu, double idg, ref double odgreq, ref double ohnreq, ref double odnreq, ref int oNumErr, MessageLog uMessageLog)
    {
        // Outputs start at 1e+99 with zero errors, so callers keep these values when the method
        // returns false.
        odgreq = ohnreq = odnreq = 1e+99;
        oNumErr = 0;
        if (OBBEBEXTaskModelRunner.RudderClient == null)
        {
            return false;
        }
        // The rule object is dynamic, so its member names are resolved only at run time.
        dynamic ret = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_4_7;
        ret.iMode = 1;
        ret.ido = ido;
        ret.idu = idu;
        ret.idg = idg;
        ret.uMessageLog = uMessageLog;
        // Results are read only after every input has been assigned on the same object.
        odgreq = ret.odgreq;
        ohnreq = ret.ohnreq;
        odnreq = ret.odnreq;
        oNumErr = ret.oNumErr;
        return true;
    }
}
}
