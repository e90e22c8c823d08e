/*
 * Prepares the prescriptive rule calculation for one vessel position and defines the range of rule
 * editions it accepts. The constructor registers the vessel, position and result file, plus four
 * stress factors defaulting to 0 and a reanalysis flag defaulting to false. Arguments sends these
 * to the startup XML together with the ExtendedOutput user setting and the rule edition loaded
 * from the vessel's ship data, then writes the file to the temp folder. IsValidRuleEdition is
 * static, so an edition can be checked without creating the calculation.
 */
using System;
using System.IO;
using System.Globalization;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.Calculations
{
  public class CalcMELVENIXPrescriptive : CalcBaseRuleService, ICommonCalcProperties
  {
    #region Public Fields
    public const string NAME = "MELVENIX Prescriptive";
    public const int VALID_RULE_EDITION_MIN = 201301;
    public const int VALID_RULE_EDITION_MAX = 999912;

    public const RuleCategories VALID_RULE_SET = RuleCategories.DNVmax;
    #endregion

    #region Private Fields
    //session
    private string _startupXml = "";
    //const
    private const string RULEBASE_PATH = @"Rulebase\MELVENIX";
    private const string RUN_SERVICE = @"Exported\CalculateMELVENIX_Prescriptive_Startup";
    #endregion

    #region Constructor

    public CalcMELVENIXPrescriptive()
    {
      Name = NAME;

      ExecutionParameters.Add("VesselId", true);
      ExecutionParameters.Add("XPos", true);
      ExecutionParameters.Add("ResultFile", true);
      // Both factor pairs, f2b/f2d and ZbZr/ZdZr, are sent on every run. The 0d defaults keep the
      // double casts in the properties valid until a value is set.
      ExecutionParameters.Add("f2b", false, "Stress factor below neutral axis. For ship >=100m.", 0d);
      ExecutionParameters.Add("f2d", false, "Stress factor above neutral axis. For ship >=100m.", 0d);
      ExecutionParameters.Add("ZbZr", false, "Stress factor for ship <100m.", 0d);
      ExecutionParameters.Add("ZdZr", false, "Stress factor for ship <100m.", 0d);
      ExecutionParameters.Add("IsReanalysisWithMeasuredThicknesses", false, "", false);
    }
    #endregion

    #region Properties
    public string VesselId
    {
      get { return (string)ExecutionParameters["VesselId"].Value; }
      set { ExecutionParameters["VesselId"].Value = value; }
    }

    public string XPos
    {
      get { return (string)ExecutionParameters["XPos"].Value; }
      set { ExecutionParameters["XPos"].Value = value; }
    }

    public string ResultFile
    {
      get { return (string)ExecutionParameters["ResultFile"].Value; }
      set { ExecutionParameters["ResultFile"].Value = value; }
    }

    public double f2b
    {
      get { return (double)ExecutionParameters["f2b"].Value; }
      set { ExecutionParameters["f2b"].Value = value; }
    }

    public double f2d
    {
      get { return (double)ExecutionParameters["f2d"].Value; }
      set { ExecutionParameters["f2d"].Value = value; }
    }

    public double ZbZr
    {
      get { return (double)ExecutionParameters["ZbZr"].Value; }
      set { ExecutionParameters["ZbZr"].Value = value; }
    }

    public double ZdZr
    {
      get { return (double)ExecutionParameters["ZdZr"].Value; }
      set { ExecutionParameters["ZdZr"].Value = value; }
    }
    #endregion

    #region Protected Methods
    protected override string Arguments()
    {
      StartUpXML s = NewStartUpXML(VesselId, XPos);

      s.AddCommand("RunService", RUN_SERVICE);
      s.AddCommand("RulebasePath", RULEBASE_PATH);

      s.AddCommand("CallingContext", CallingContext);

      s.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
      s.AddCommand("AddContext(f2b, double)", f2b.ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(f2d, double)", f2d.ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(ZbZr, double)", ZbZr.ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(ZdZr, double)", ZdZr.ToString(CultureInfo.InvariantCulture));
      // The flag has no typed property and is sent through ToString, so the default false is
      // written as "False".
      s.AddCommand("AddContext(IsReanalysisWithMeasuredThicknesses,bool)", ExecutionParameters["IsReanalysisWithMeasuredThicknesses"].Value.ToString());

      // Without a stored setting, bool.FalseString ("False") is sent.
      string extendedOutput = UserSettings.GetSetting(USERSETTINGS_KEY, "ExtendedOutput", bool.FalseString);
      s.AddCommand("AddContext(ExtendedOutput)", extendedOutput);

      // Ship data is loaded from the vessel on every call, so the edition sent is the one stored
      // at run time. If loading throws, no startup file is written, because the file is written
      // afterwards.
      CsisShipData csis43 = new CsisShipData();
      csis43.LoadData(VesselId);
      s.AddCommand("AddContext(rev, int)", csis43.RuleEdition.ToString(CultureInfo.InvariantCulture));

      s.ResultValue = 0; // fail
      s.ResultDescription = "No status is reported.";

      // Each call gets its own GUID-named file in the temp folder.
      _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
      s.WriteXML(_startupXml);

      // The path is quoted when it contains a space, so it stays a single token.
      if (!_startupXml.Contains(" "))
      {
        return _startupXml;
      }

      return @"""" + _startupXml + @"""";
    }

    /// <summary>
    /// Both bounds are inclusive: 201301 and 999912 pass, while 201212 and 999913 fail.
    /// </summary>
    public static bool IsValidRuleEdition(int ruleEdition)
    {
      return ruleEdition >= VALID_RULE_EDITION_MIN &&
             ruleEdition <= VALID_RULE_EDITION_MAX;
    }
    #endregion
  }
}
