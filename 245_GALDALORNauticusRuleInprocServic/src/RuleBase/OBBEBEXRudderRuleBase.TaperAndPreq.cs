#pragma warning restore CS1591
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
  public static partial class OBBEBEXRudderRuleBase
  {
    /// <summary>
    /// Interface to Info These parameters will affect Pt.3 Ch.14 Sec.1, 7.2.1 - 7.3, which handle taper, area ratio and position behind sternpost of a balanced spade rudder.
    ///  - Definitions:
    ///  rudder- A ratio between horisontal distance forward of aft of rudder and chord length
    /// <para>Modes</para>
    /// <para>1: Taper of balanced rudder.</para>
    /// </summary>
    /// <param name="iMode">Mode.</param>
    /// <param name="iIsKey">Key/stock solution.</param>
    /// <param name="id0">distance from lowest point in profile to lower edge of rudder horn [cm].</param>
    /// <param name="idu">distance from lowest point in profile to intersection between top of rudder and/or sternpost and aftmost point of rudder at the center plane [cm].</param>
    /// <param name="il">Length of chord of rudder [cm].</param>
    /// <param name="oTaper">Taper of the rudder [cm/cm].</param>
    /// <param name="oNumErr">Number of errors; 0 = ok.</param>
    /// <param name="uMessageLog">Message Log in which calculation log are shown.</param>
    public static bool OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper(int iMode, bool iIsKey, double id0, double idu, 
    double il, out string oTaper, out string oTaperReq, out int oNumErr, MessageLog uMessageLog)
    {
      // Outputs are set to empty strings and zero errors first, so a false return leaves defined
      // values behind.
      oTaper = "";
      oTaperReq = "";
      oNumErr = 0;

      var taskClient = OBBEBEXTaskModelRunner.RudderClient;

      if (taskClient == null)
      {
        return false;
      }
      // The rule is bound at run time through dynamic, so a misspelled member name or a mismatched
      // type only fails when this line or a later one runs, not at compile time.
      dynamic interfaceRule = taskClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_7_2_1_Taper;
      // The mode is always sent as 1 whatever iMode the caller passes, so the iMode argument never
      // reaches the rule.
      interfaceRule.iMode = 1;
      interfaceRule.iIsKey = iIsKey;
      interfaceRule.id0 = id0;
      interfaceRule.idu = idu;
      interfaceRule.il = il;
      interfaceRule.uMessageLog = uMessageLog;
      // Outputs are read only after every input is set; reading them earlier would return results
      // for incomplete inputs.
      oTaper = (string)interfaceRule.oTaper;
      oTaperReq = (string)interfaceRule.oTaperReq;
      oNumErr = (int)interfaceRule.oNumErr;

      return true;
    }
    #pragma warning disable CS1591
    #pragma warning restore CS1591

  /// <summary>
  /// Interface to Info These parameters will affect Pt.3 Ch.14 Sec.1, 7.2.1 - 7.3, which handle taper, area ratio and position behind sternpost of a balanced spade rudder.
  ///  - Definitions:
  ///  rudder- A ratio between horisontal distance forward of aft of rudder and chord length
  ///  <para>Modes</para>
  ///  <para>1: Position forward of aft of rudder, average width, offset, area &amp; pressure position in % of chord.</para>
  /// </summary>
  /// <param name="iMode">Mode.</param>
  /// <param name="id0">distance from lowest point in profile to lower edge of rudder horn [cm].</param>
  /// <param name="idm">Distance from lowest point in profile to lower edge of the skeg [cm].</param>
  /// <param name="il">Length of chord of rudder [cm].</param>
  /// <param name="iOilInjection">False if oil injection if used, true if not.</param>
  /// <param name="ila">Area of balanced rudder.</param>
  /// <param name="oPreq">Area ratio Preq [%] (between 25% to 35%).</param>
  /// <param name="oNumErr">Number of errors; 0 = ok.</param>
  /// <param name="uMessageLog">Message Log in which calculation log are shown.</param>
  public static bool OBBEBEX_Pt3_Ch14_Sec1_7_2_2(int iMode, double iB1, double id0, double idm, double il, bool iOilInjection, double ila,
   out double oPreq, out int oNumErr, MessageLog uMessageLog)
  {
    // 1E99 stays as the area ratio when no rule engine is available, so a caller that ignores the
    // false return sees an impossibly large value rather than zero.
    oPreq = 1E99;
    oNumErr = 0;

    var taskClient = OBBEBEXTaskModelRunner.RudderClient;

    if (taskClient == null)
    {
      return false;
    }
    dynamic interfaceRule = taskClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_7_2_2;
    // As in the taper check, the mode is fixed at 1 and iMode is ignored.
    interfaceRule.iMode = 1;
    interfaceRule.iB1 = iB1;
    interfaceRule.id0 = id0;
    interfaceRule.idm = idm;
    interfaceRule.il = il;
    interfaceRule.iOilInjection = iOilInjection;
    interfaceRule.ila = ila;
    interfaceRule.uMessageLog = uMessageLog;
    // The casts throw at run time if the rule returns a value of another type.
    oPreq = (double)interfaceRule.oPreq;
    oNumErr = (int)interfaceRule.oNumErr;

    return true;
  }
  }
}
