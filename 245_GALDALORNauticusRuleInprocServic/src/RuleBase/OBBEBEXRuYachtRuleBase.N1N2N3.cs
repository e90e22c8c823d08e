/*
 * Passes a rule calculation to a shared rule client by setting nine inputs and a message log on a
 * dynamic rule object, then reading back four doubles and an error count; returns false with
 * zeroed outputs when no client exists.
 */
#nullable disable
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRuYachtRuleBase
  {
    public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_n1_n2_n3(
      int iMode,
      double iL,
      double iXdL,
      double iT,
      double iz,
      int iSurfType,
      string iRSA,
      double ibprime,
      double iBprime,
      out double on1,
      out double on2,
      out double on3,
      out double on4,
      out int oNumErr,
      MessageLog uMessageLog)
    {
      // Outputs are zeroed first so the early false return still leaves defined values.
      on1 = 0.0;
      on2 = 0.0;
      on3 = 0.0;
      on4 = 0.0;
      oNumErr = 0;
      if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
        return false;
      // Members on this dynamic object bind at runtime, so a misspelled name fails only when run.
      dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_3_n1_n2_n3;
      rules.iMode = iMode;
      rules.iL = iL;
      rules.iXdL = iXdL;
      rules.iT = iT;
      rules.iz = iz;
      rules.iSurfType = iSurfType;
      rules.iRSA = iRSA;
      rules.ibprime = ibprime;
      rules.iBprime = iBprime;
      rules.uMessageLog = uMessageLog;
      // Results are read only after every input has been assigned.
      on1 = (double) rules.on1;
      on2 = (double) rules.on2;
      on3 = (double) rules.on3;
      on4 = (double) rules.on4;
      oNumErr = (int) rules.oNumErr;
      return true;
    }
  }
}
