/*
 * Prepares the startup file for a vessel-wide aggregation run. The constructor registers VesselId
 * and ResultFile as execution parameters, and the two properties read and write them there.
 * Arguments packs them with the fixed service and rulebase paths into an XML file and returns that
 * file's path. It passes an empty position, so the run is not tied to any one position.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.Calculations
{
  public class CalcGALRETO_Aggregation : CalcBaseRuleService
  {
    #region Public Fields
    public const string NAME = "MELVENIX-RV5 Aggregation";
    #endregion

    #region Private Fields
    //session
    private string _startupXml = "";
    //const
    private const string RULEBASE_PATH = @"Rulebase\GALRETO";
    private const string RUN_SERVICE = @"Exported\AggregateGALRETO_Startup";
    #endregion

    #region Constructor

    public CalcGALRETO_Aggregation()
    {
      Name = NAME;

      ExecutionParameters.Add("VesselId", true);
      ExecutionParameters.Add("ResultFile", true);
    }
    #endregion

    #region Properties
    public string VesselId
    {
      get { return (string)ExecutionParameters["VesselId"].Value; }
      set { ExecutionParameters["VesselId"].Value = value; }
    }

    public string ResultFile
    {
      get { return (string)ExecutionParameters["ResultFile"].Value; }
      set { ExecutionParameters["ResultFile"].Value = value; }
    }
    #endregion

    #region Protected Methods
    protected override string Arguments()
    {
      StartUpXML s = NewStartUpXML(VesselId, "");

      s.AddCommand("RunService", RUN_SERVICE);
      s.AddCommand("RulebasePath", RULEBASE_PATH);

      s.AddCommand("CallingContext", CallingContext);

      s.AddCommand("ResultFile", ExecutionParameters["ResultFile"].Value.ToString());

      // The file is written in a failure state with a placeholder description, so any status it
      // holds must be set by the run itself.
      s.ResultValue = 0; // fail
      s.ResultDescription = "No status is reported.";

      // A fresh GUID in the temp folder gives each call its own file, so parallel runs do not
      // overwrite each other's startup XML.
      _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + System.Guid.NewGuid().ToString() + ".xml");
      s.WriteXML(_startupXml);

      // A path containing a space is wrapped in double quotes so it stays one token when split on
      // spaces; a path without spaces is returned bare.
      if (!_startupXml.Contains(" "))
      {
        return _startupXml;
      }

      return @"""" + _startupXml + @"""";
    }

  
    #endregion
  }
}
