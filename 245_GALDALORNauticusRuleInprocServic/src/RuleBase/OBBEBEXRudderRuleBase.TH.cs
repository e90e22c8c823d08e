/*
 * Passes the rudder rule inputs to a dynamic rule object on the shared rudder client, then reads
 * back three results and an error count.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using OBBEBEX.Sigma.ModelCore;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRudderRuleBase
  {
    public static bool OBBEBEX_Pt3_Ch14_Sec1_5_3_4_t(int iMode, double it, double ids, double iSH, 
       out double otH1, out double otH2, out double otH, out int oNumErr,
       GALDALOR.Common.MessageLog uMessageLog)
    {
      // Outputs are set first, so a missing client still leaves them as NaN and zero.
      otH1 = otH2 = otH = double.NaN;
      oNumErr = 0;

      if (OBBEBEXTaskModelRunner.RudderClient == null)
        return false;

      dynamic tmp_RudderClient = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_5_3_4_t;

      //Update to dynamic called method inputs
      tmp_RudderClient.iMode = iMode;
      tmp_RudderClient.it = it;
      tmp_RudderClient.ids = ids;
      tmp_RudderClient.iSH = iSH;
      tmp_RudderClient.uMessageLog = uMessageLog;

      // Transfer dynamic parameters
      otH1 = tmp_RudderClient.otH1 < 1.0e+99 ? tmp_RudderClient.otH1 : double.NaN;
      // As with otH1, a result at or above 1.0e+99 is returned as NaN.
      otH2 = tmp_RudderClient.otH2 < 1.0e+99 ? tmp_RudderClient.otH2 : double.NaN;
      otH = tmp_RudderClient.otH < 1.0e+99 ? tmp_RudderClient.otH : double.NaN;
      oNumErr = tmp_RudderClient.oNumErr;
      // True means only that a client was present, not that oNumErr is zero.
      return true;
    }
  }
}
