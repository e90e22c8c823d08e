/*
 * Forwards two rudder rule calculations to the shared client held in
 * OBBEBEXTaskModelRunner.RudderClient. Each wrapper copies its inputs onto a dynamically bound
 * rule object and reads the results back as typed out values. Both wrappers return false when no
 * client is set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase;

public static partial class OBBEBEXRudderRuleBase
{
    public static bool OBBEBEX_Pt3_Ch14_Sec1_6_2_1_db(int iMode, double id, double ikb, double iks, int inn, double iem, out int onmin, out double odb, out double odb8, out int oNumErr, MessageLog uMessageLog)
    {
        // Outputs are zeroed first because out parameters must be assigned on every path, so the
        // early false return leaves them all at zero.
        onmin = 0;
        odb = 0.0;
        odb8 = 0.0;
        oNumErr = 0;
        if (OBBEBEXTaskModelRunner.RudderClient == null)
        {
            return false;
        }
        // Because the rule is dynamic, a misnamed member or an uncastable result fails only at run
        // time.
        dynamic rule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_2_1_db;
        rule.iMode = 1;
        rule.id = id;
        rule.ikb = ikb;
        rule.iks = iks;
        rule.inn = inn;
        rule.iem = iem;
        rule.uMessageLog = uMessageLog;
        onmin = (int)rule.onmin;
        odb = (double)rule.odb;
        odb8 = (double)rule.odb8;
        oNumErr = (int)rule.oNumErr;
        return true;
    }

    public static bool OBBEBEX_Pt3_Ch14_Sec1_6_2_2_tf(int iMode, double idb8, double ikf, double ikb, out double otf, out int oNumErr, MessageLog uMessageLog)
    {
        otf = 0.0;
        oNumErr = 0;
        if (OBBEBEXTaskModelRunner.RudderClient == null)
        {
            return false;
        }
        // This rule object is fetched on its own, with its own inputs and outputs, separate from
        // the db rule above.
        dynamic rule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_2_2_tf;
        rule.iMode = 1;
        rule.idb8 = idb8;
        rule.ikf = ikf;
        rule.ikb = ikb;
        rule.uMessageLog = uMessageLog;
        otf = (double)rule.otf;
        oNumErr = (int)rule.oNumErr;
        return true;
    }
}
