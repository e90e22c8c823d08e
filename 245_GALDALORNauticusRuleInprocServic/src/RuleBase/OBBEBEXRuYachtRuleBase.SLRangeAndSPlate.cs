/*
 * Two wrappers hand their inputs to rule objects held by a shared static client and copy the
 * results back through out parameters. Each returns false with zeroed outputs when that client is
 * null; otherwise it assigns every input before reading any output.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase;

using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

public static partial class OBBEBEXRuYachtRuleBase
{
    public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_GetSLRange(int iMode, double iSLStart, double iSLFullStart, out double oSLStart, out double oSLFullStart, out int oNumErr, MessageLog uMessageLog)
    {
        // Outputs are zeroed first so they hold defined values on the early false return.
        oSLStart = 0.0;
        oSLFullStart = 0.0;
        oNumErr = 0;
        if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
        {
            return false;
        }
        dynamic val = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_GetSLRange;
        val.iMode = iMode;
        val.iStart = iSLStart;
        // The full-start value is sent as iEnd and comes back as oEnd.
        val.iEnd = iSLFullStart;
        val.uMessageLog = uMessageLog;
        oSLStart = (double)val.oStart;
        oSLFullStart = (double)val.oEnd;
        // Returning true only means the client was present; the rule's own status is whatever
        // oNumErr holds.
        oNumErr = (int)val.oNumErr;
        return true;
    }

    public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_S_Plate(int iMode, double ispan, double ispacing, out double oS_plate, out int oNumErr, MessageLog uMessageLog)
    {
        oS_plate = 0.0;
        oNumErr = 0;
        if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
        {
            return false;
        }
        dynamic val = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_S_Plate;
        val.iMode = iMode;
        val.ispan = ispan;
        val.ispacing = ispacing;
        val.uMessageLog = uMessageLog;
        oS_plate = (double)val.oS_plate;
        oNumErr = (int)val.oNumErr;
        return true;
    }
}
