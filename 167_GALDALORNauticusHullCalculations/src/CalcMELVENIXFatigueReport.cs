/*
 * Prepares a fatigue report run for a set of positions and works out which positions are ready for
 * it. The parameterless constructor registers the parameters and the names of the calculation and
 * aggregation the report depends on. The vessel constructor then fills in defaults and asks
 * PositionsReadyForReport for the position list, which it reads from the calculation summary table
 * in the result file. Arguments later joins the chosen positions with ';' and writes them into the
 * startup XML, both as the position argument and as the FrameNos context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.Calculations
{
  public class CalcMELVENIXFatigueReport : CalcBaseRuleService, ITaskReport
  {
    #region Public Fields
    public const string NAME = "MELVENIX Fatigue Report Generation";
    #endregion

    #region Private Fields
    //session
    private string _startupXml = "";
    //const
    private const string RULEBASE_PATH = @"Rulebase\MELVENIX";
    private const string RUN_SERVICE = @"Exported\Report1A1_Fatigue_Startup";
    #endregion

    #region Constructor
    public CalcMELVENIXFatigueReport()
    {
      Name = NAME;

      ExecutionParameters.Add("VesselId", true);
      ExecutionParameters.Add("XPosList", true, "May be several position separated by ';'");
      ExecutionParameters.Add("ResultFile", true);
  
      ExecutionParameters.Add("ReportFile", true, "Full path to Word document to be generated.");

      DependendentCalculations = new List<string>() { "MELVENIX Fatigue"};
      DependendentAggregation = "MELVENIX Aggregation";
      XPosList = new List<string>();
    }

    /// <summary>
    /// Order matters here. this() must set the dependency names first, and ResultFile must be
    /// assigned before PositionsReadyForReport runs, because that method reads both.
    /// </summary>
    public CalcMELVENIXFatigueReport(string vesselId)
      : this()
    {
      VesselId = vesselId;
      ResultFile = HullPath.DefaultH5ReportFile(vesselId);
      ReportFile = "ReportFatigue";
      XPosList = PositionsReadyForReport();
    }

    #endregion

    #region Public Properties
    public string VesselId
    {
      get { return ExecutionParameters["VesselId"].Value as string; }
      set { ExecutionParameters["VesselId"].Value = value; }
    }

    public List<string> XPosList
    {
      get { return ExecutionParameters["XPosList"].Value as List<string>; }
      set { ExecutionParameters["XPosList"].Value = value; }
    }


    public string ResultFile
    {
      get { return (string)ExecutionParameters["ResultFile"].Value; }
      set { ExecutionParameters["ResultFile"].Value = value; }
    }


    public string ReportFile
    {
      get { return (string)ExecutionParameters["ReportFile"].Value; }
      set { ExecutionParameters["ReportFile"].Value = value; }
    }

    #endregion


    #region Protected Methods

    protected override string Arguments()
    {
      StringBuilder xposString = new StringBuilder();
      foreach (var xPos in XPosList)
      {
        xposString.Append(";" + xPos);
      }
      // Drops the leading ';' so "A;B" rather than ";A;B" reaches the engine. An empty XPosList
      // leaves the builder empty, so there is nothing to drop.
      if (xposString.Length > 0)
      {
        xposString.Remove(0, 1);
      }

      // The joined string, for example "A;B", is passed as the position here and passed again
      // below as FrameNos.
      StartUpXML s = NewStartUpXML(VesselId, xposString.ToString());

      s.AddCommand("RulebasePath", RULEBASE_PATH);
      s.AddCommand("RunService", RUN_SERVICE);
      s.AddCommand("AddContext(FrameNos,string[])", xposString.ToString());
      s.AddCommand("AddContext(ResultFile)", ResultFile);
      s.AddCommand("AddContext(ReportFile)", ReportFile);

      s.ResultValue = 0; // fail
      s.ResultDescription = "No status is reported.";

      // A GUID-named file in the temp folder keeps concurrent runs apart.
      _startupXml = Path.Combine(Path.GetTempPath(), "StartUp" + Guid.NewGuid().ToString() + ".xml");
      s.WriteXML(_startupXml);

      // The path is quoted only when it contains a space, so it stays one token.
      if (!_startupXml.Contains(" "))
      {
        return _startupXml;
      }

      return @"""" + _startupXml + @"""";
    }

    #endregion

    #region ITaskReport interface

    public IEnumerable<string> DependendentCalculations { get; private set; }
    public string DependendentAggregation { get; private set; }

    /// <summary>
    /// Returns each XPos, once, that has a finished dependent calculation ending no later than the
    /// newest finished aggregation. If no summary table can be read, the list is empty.
    /// </summary>
    public List<string> PositionsReadyForReport()
    {
      List<string> res = new List<string>();
      DataTable dt = H5Utilities.ReadCalcSummaryDataTable(ResultFile);
      if (dt != null)
      {
        // Find newest aggregation
        DateTime aggregationEnded;
        // With no aggregation name, MaxValue as the cut-off lets every finished calculation
        // qualify.
        if (string.IsNullOrWhiteSpace(DependendentAggregation))
        {
          // No need for an aggregation.
          aggregationEnded = DateTime.MaxValue;
        }
        else
        {
          DataRow[] rowsForAggregation = dt.Select("Calculation = '" + DependendentAggregation + "'");
          // Starting from MinValue means that when no aggregation row has valid times, only a
          // calculation ending exactly at MinValue could pass, so in practice the result is empty.
          aggregationEnded = DateTime.MinValue;
          foreach (DataRow row in rowsForAggregation)
          {
            DateTime started;
            DateTime ended;
            // Rows whose Started or Ended fail to parse in the invariant culture, or that end
            // before they start, are ignored. Among the rest, the latest end wins.
            if (DateTime.TryParse((string)row["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out started) &&
                DateTime.TryParse((string)row["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out ended) &&
                ended >= started && ended > aggregationEnded)
            {
              aggregationEnded = ended;
            }
          }
        }

        foreach (var dependendentCalculation in DependendentCalculations)
        {
          DataRow[] rows = dt.Select("Calculation = '" + dependendentCalculation + "'");
          foreach (DataRow row in rows)
          {
            DateTime started;
            DateTime ended;
            // Example: the newest aggregation ended at 10:00. A calculation at X1 that ended at
            // 09:30 is kept, while one at X2 that ended at 10:30 is skipped. The Contains check
            // lists an XPos only once, even when several calculations or runs match it.
            if (DateTime.TryParse((string)row["Started"], CultureInfo.InvariantCulture, DateTimeStyles.None, out started) &&
                DateTime.TryParse((string)row["Ended"], CultureInfo.InvariantCulture, DateTimeStyles.None, out ended) &&
                ended >= started && aggregationEnded >= ended && !res.Contains((string)row["XPos"]))
            {
              res.Add((string)row["XPos"]);
            }
          }
        }        
      }
      return res;
    }

    #endregion
  }
}
