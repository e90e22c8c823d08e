/*
 * Prepares an ultimate strength check run for one position of a vessel. The constructor registers
 * the vessel, position and result file together with factor parameters that have defaults: 1 for
 * the three gamma values, 0.6 and 0.8 for the two eta values, 1 for both integer indices and false
 * for UseWSD. The typed properties cast these stored values back. Arguments copies every parameter
 * into the startup XML as a context command written in invariant culture, then writes the file to
 * the temp folder and returns its path.
 */
using System.Globalization;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
  public class CalcMELVENIXGlobalULS : CalcBaseRuleService, ICommonCalcProperties
  {
    #region Public Fields
    public const string NAME = "UltimateStrengthCheck";
    #endregion

    #region Private Fields
    //session
    private string _startupXml = "";
    //const
    private const string RULEBASE_PATH = @"Rulebase\MELVENIX";
    private const string RUN_SERVICE = @"Exported\UltimateStrengthCheck_Startup";
    #endregion

    #region Constructor

    public CalcMELVENIXGlobalULS()
    {
      Name = NAME;

      ExecutionParameters.Add("VesselId", true);
      ExecutionParameters.Add("XPos", true);
      ExecutionParameters.Add("ResultFile", true);
      // The stored objects are read back with exact-type unboxing casts, so a double parameter
      // must hold a boxed double. A boxed int such as 1 in place of 1d would make the getter throw
      // InvalidCastException.
      ExecutionParameters.Add("Gamma_Hog_M_s", false, "", 1d);
      ExecutionParameters.Add("Gamma_Hog_M_w", false, "", 1d);
      ExecutionParameters.Add("Gamma_Hog_M_m", false, "", 1d);
      ExecutionParameters.Add("EtaStat", false, "", 0.6);
      ExecutionParameters.Add("EtaCombined", false, "", 0.8);
      ExecutionParameters.Add("iLRF", false, "", 1);
      ExecutionParameters.Add("iWSD", false, "", 1);
      ExecutionParameters.Add("UseWSD", false, "", false);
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
      set
      {
        // Assigns only when the stored value is null or differs, so setting the same position
        // again leaves the parameter untouched. Setting null over an existing value still clears
        // it.
        if (ExecutionParameters["XPos"].Value == null ||
            !ExecutionParameters["XPos"].Value.Equals(value))
        {
          ExecutionParameters["XPos"].Value = value;
        }
      }
    }
    public string ResultFile
    {
      get { return (string)ExecutionParameters["ResultFile"].Value; }
      set { ExecutionParameters["ResultFile"].Value = value; }
    }
    public double Gamma_Hog_M_s
    {
      get { return (double)ExecutionParameters["Gamma_Hog_M_s"].Value; }
      set { ExecutionParameters["Gamma_Hog_M_s"].Value = value; }
    }
    public double Gamma_Hog_M_w
    {
      get { return (double)ExecutionParameters["Gamma_Hog_M_w"].Value; }
      set { ExecutionParameters["Gamma_Hog_M_w"].Value = value; }
    }
    public double Gamma_Hog_M_m
    {
      get { return (double)ExecutionParameters["Gamma_Hog_M_m"].Value; }
      set { ExecutionParameters["Gamma_Hog_M_m"].Value = value; }
    }
    public double EtaStat
    {
      get { return (double)ExecutionParameters["EtaStat"].Value; }
      set { ExecutionParameters["EtaStat"].Value = value; }
    }
    public double EtaCombined
    {
      get { return (double)ExecutionParameters["EtaCombined"].Value; }
      set { ExecutionParameters["EtaCombined"].Value = value; }
    }
    public int iLRF
    {
      get { return (int)ExecutionParameters["iLRF"].Value; }
      set { ExecutionParameters["iLRF"].Value = value; }
    }
    public int iWSD
    {
      get { return (int)ExecutionParameters["iWSD"].Value; }
      set { ExecutionParameters["iWSD"].Value = value; }
    }
    public bool UseWSD
    {
      get { return (bool)ExecutionParameters["UseWSD"].Value; }
      set { ExecutionParameters["UseWSD"].Value = value; }
    }

    #endregion

    #region Protected Methods
    protected override string Arguments()
    {
      StartUpXML s = NewStartUpXML(VesselId, XPos);

      s.AddCommand("RunService", RUN_SERVICE);
      s.AddCommand("RulebasePath", RULEBASE_PATH);

      s.AddCommand("CallingContext", CallingContext);

      // The result file path goes in twice: once as the ResultFile command and once as the
      // HDF5Path context.
      s.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());
      s.AddCommand("AddContext(HDF5Path,string)", ExecutionParameters["ResultFile"].Value.ToString());

      // Invariant culture keeps the decimal point, so 0.6 is written as "0.6" even where the
      // current culture would write "0,6".
      s.AddCommand("AddContext(gammaS,double)", ((double)ExecutionParameters["Gamma_Hog_M_s"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(gammaW,double)", ((double)ExecutionParameters["Gamma_Hog_M_w"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(gammaM,double)", ((double)ExecutionParameters["Gamma_Hog_M_m"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(etaStat,double)", ((double)ExecutionParameters["EtaStat"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(etaComb,double)", ((double)ExecutionParameters["EtaCombined"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(iLRF,int)", ((int)ExecutionParameters["iLRF"].Value).ToString(CultureInfo.InvariantCulture));
      s.AddCommand("AddContext(iWSD,int)", ((int)ExecutionParameters["iWSD"].Value).ToString(CultureInfo.InvariantCulture));
      // The bool is written as "True" or "False", whatever the culture.
      s.AddCommand("AddContext(bUseWSD, bool)", ((bool)ExecutionParameters["UseWSD"].Value).ToString(CultureInfo.InvariantCulture));

      // The file starts out in a failure state with a placeholder description.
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
    #endregion
  }
}
