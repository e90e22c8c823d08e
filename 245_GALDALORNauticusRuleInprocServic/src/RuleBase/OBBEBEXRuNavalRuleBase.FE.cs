/*
 * Passes one rule's inputs to a callback object on a shared rule client, copies its results back
 * into out parameters, and returns false when no client is set.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRuNavalRuleBase
  {
    #region RULE_FUNCTIONS

    public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_1_FE(int iMode, Ship iShipHM, double iL, double iXdL, double iCB, double iV0, string iRSA, double iz, int iFQType, double iDelta,
                                                            int iN, double iFEstat, out double oFE, out double oFEdyn, out double oaz, out double ofQ, out double oGammaS, out double oGammaW, out double oGammaM,
                                                            out int oNumErr, MessageLog uMessageLog)
    {
      // Every out value is zeroed first so the early false return still leaves each one defined,
      // as C# requires.
      oFE = 0;
      oFEdyn = 0;
      oNumErr = 0;
      oaz = 0;
      ofQ = 0;
      oGammaS = 0;
      oGammaW = 0;
      oGammaM = 0;

      // With no client nothing is evaluated, so callers get false, zeroed outputs and oNumErr of
      // 0.
      if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
        return false;

      var rulesCallback = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_2_1_FE;

      // All inputs are assigned to the callback object before any of its outputs are read.
      rulesCallback.iMode = iMode;
      rulesCallback.shipHM = iShipHM; // Nauticus ship hydro model
      rulesCallback.iL = iL;
      rulesCallback.iXdL = iXdL;
      rulesCallback.iCB = iCB;
      rulesCallback.iV0 = iV0;
      rulesCallback.iRSA = iRSA;
      rulesCallback.iz = iz;
      rulesCallback.iFQType = iFQType;
      rulesCallback.iDelta = iDelta;
      rulesCallback.iN = iN;
      rulesCallback.iFEstat = iFEstat;
      rulesCallback.uMessageLog = uMessageLog;

      // Outputs are read straight after the inputs are set, with no separate evaluate call in
      // between.
      oFE = rulesCallback.oFE;
      oFEdyn = rulesCallback.oFEdyn;
      oaz = rulesCallback.oaz;
      ofQ = rulesCallback.ofQ;
      oGammaS = rulesCallback.oGammaS;
      oGammaW = rulesCallback.oGammaW;
      oGammaM = rulesCallback.oGammaM;
      oNumErr = rulesCallback.oNumErr;

      // True only means a client was present; oNumErr still has to be checked for errors.
      return true;
    }

    #endregion

  }
}
