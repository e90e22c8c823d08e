/*
 * Passes a ship-rule calculation to a shared rule client. It copies each input and the message log
 * onto a dynamic rule object, then reads four results back. If there is no client, it returns
 * false and leaves all outputs at zero.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRuNavalRuleBase
  {
    public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_PS(int iMode, double iL, double iXdL, double iT, double iCB, double iV0, 
      string iRSA, int iN, double iz, int iCPType, int iElementType, int iSurfType, 
      double iAlpha, double iLength, double ibprime, double iBprime, out double oPS, out double oPSstat, out double oPSdyn, 
      out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
    {
      // Outputs are zeroed first because every out parameter needs a value, even on the early
      // false return.
      oPS = 0;
      oPSstat = 0; 
      oPSdyn = 0; 
      oNumErr = 0;
      if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
        return false;
      // The rule is bound dynamically, so a misspelled member name only fails at runtime.
      dynamic Rules = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_3_1_PS;
      Rules.iMode = iMode;
      Rules.iL = iL;
      Rules.iXdL = iXdL;
      Rules.iT = iT;
      Rules.iCB = iCB;
      Rules.iV0 = iV0;
      Rules.iRSA = iRSA;
      Rules.iN = iN;
      Rules.iz = iz;
      Rules.iCPType = iCPType;
      Rules.iElementType = iElementType;
      Rules.iSurfType = iSurfType;
      Rules.iAlpha = iAlpha;
      Rules.iLength = iLength;
      Rules.ibprime = ibprime;
      Rules.iBprime = iBprime;
      Rules.uMessageLog = uMessageLog;
      // Results are read only after all inputs and the log have been assigned.
      oPS = Rules.oPS;
      oPSstat = Rules.oPSstat;
      oPSdyn = Rules.oPSdyn;
      oNumErr = Rules.oNumErr;
      // True only means a client was present. It does not reflect oNumErr.
      return true;
    }
  }
}
