/*
 * Forwards rudder rule inputs to rule objects on a shared rudder client and copies their outputs
 * back into the caller's ref and out parameters. Both methods reset their outputs first, so they
 * stay zero or empty if the client is null and false is returned.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{ using System; using System.Collections.Generic; using System.Diagnostics; using System.Linq; using System.Text; using GALDALOR.Common;
  public static partial class OBBEBEXRudderRuleBase
  {
    public static bool OBBEBEX_Pt3_Ch14_Sec1_6_4_5(int iMode, double ido, double idu, double il, ref double oc, ref int oNumErr, MessageLog uMessageLog)
    {
      oc = 0;
      oNumErr = 0;
      if (GALDALOR.Nauticus.RuleInprocService.Clients.OBBEBEXTaskModelRunner.RudderClient == null)
      {
        return false;
      }
      // The rule object is dynamic, so its members are bound at run time and a missing member
      // throws instead of failing to compile.
      dynamic OBBEBEXRudderRude = GALDALOR.Nauticus.RuleInprocService.Clients.OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_4_5;
      OBBEBEXRudderRude.iMode = 1;
      OBBEBEXRudderRude.ido = ido;
      OBBEBEXRudderRude.idu = idu;
      OBBEBEXRudderRude.il = il;
      OBBEBEXRudderRude.uMessageLog = uMessageLog;
      // Outputs are read only after every input has been assigned on the rule object.
      oc = OBBEBEXRudderRude.oc;
      oNumErr = OBBEBEXRudderRude.oNumErr;
      return true;
    }
    public static bool OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper(int iMode, bool iIsKey, double ido, double idu, double il, double idt, out string oTaper, out string oTaperReq, out int oNumErr, MessageLog uMessageLog)
    {
      // Out parameters must be assigned before any return, including the early false return.
      oTaper = "";
      oTaperReq = "";
      oNumErr = 0;
      if (GALDALOR.Nauticus.RuleInprocService.Clients.OBBEBEXTaskModelRunner.RudderClient == null)
      {
        return false;
      }
      dynamic OBBEBEXRudderRude = GALDALOR.Nauticus.RuleInprocService.Clients.OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_4_5_Taper;
      OBBEBEXRudderRude.iMode = 1;
      OBBEBEXRudderRude.iIsKey = iIsKey;
      OBBEBEXRudderRude.ido = ido;
      OBBEBEXRudderRude.idu = idu;
      OBBEBEXRudderRude.il = il;
      OBBEBEXRudderRude.idt = idt;
      OBBEBEXRudderRude.uMessageLog = uMessageLog;
      // Both results come back as strings rather than numbers.
      oTaper = OBBEBEXRudderRude.oTaper;
      oTaperReq = OBBEBEXRudderRude.oTaperReq;
      oNumErr = OBBEBEXRudderRude.oNumErr;
      return true;
    }
  }
}
