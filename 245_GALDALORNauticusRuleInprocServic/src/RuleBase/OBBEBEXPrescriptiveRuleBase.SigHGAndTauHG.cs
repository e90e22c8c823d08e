/*
 * Two wrappers pass their inputs to named rules on the shared prescriptive rule client and copy
 * back a result and an error count. Each fetches its rule object through dynamic, assigns every
 * input property, then reads the outputs. Without a client they return false and leave default
 * outputs.
 */
using GALDALOR.Common;
using System.Runtime.CompilerServices;

#nullable disable
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase;

public static partial class OBBEBEXPrescriptiveRuleBase
{
    public static bool OBBEBEX_Pt5_Ch2_Sec2_2_3_SigHG(
        int iMode,
        double iMSW,
        double iMWV,
        double iIy,
        double iZn,
        double iz,
        out double oSigHG,
        out int oNumErr,
        MessageLog uMessageLog)
    {
        // Callers get 1E+99 and zero errors whenever the method returns false because no client is
        // set.
        oSigHG = 1E+99;
        oNumErr = 0;
        if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            return false;
        // Members bind at run time through dynamic, so a misnamed rule or property throws at run
        // time instead of failing to compile.
        dynamic rules = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules;
        dynamic rule = rules.OBBEBEX_Pt5_Ch2_Sec2_2_3_SigHG;
        rule.iMode = iMode;
        rule.iMSW = iMSW;
        rule.iMWV = iMWV;
        rule.iIy = iIy;
        rule.iZn = iZn;
        rule.iz = iz;
        rule.uMessageLog = uMessageLog;
        // The outputs are read only after every input, including the message log, has been set on
        // the rule object.
        oSigHG = (double) rule.oSigHG;
        oNumErr = (int) rule.oNumErr;
        return true;
    }

    public static bool OBBEBEX_Pt5_Ch2_Sec2_2_3_TauHG(
        int iMode,
        double iQSW,
        double iQWV,
        double itoff,
        double iqv,
        out double oTauHG,
        out int oNumErr,
        MessageLog uMessageLog)
    {
        // This is the same fallback as the SigHG wrapper: 1E+99 and no errors when the client is
        // absent.
        oTauHG = 1E+99;
        oNumErr = 0;
        if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            return false;
        dynamic rules = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules;
        dynamic rule = rules.OBBEBEX_Pt5_Ch2_Sec2_2_3_TauHG;
        rule.iMode = iMode;
        rule.iQSW = iQSW;
        rule.iQWV = iQWV;
        rule.itoff = itoff;
        rule.iqv = iqv;
        rule.uMessageLog = uMessageLog;
        oTauHG = (double) rule.oTauHG;
        oNumErr = (int) rule.oNumErr;
        return true;
    }
}
