/*
 * Maps a rule category and rule edition to a runner object that executes rule task models, and
 * defines the CSRH and HSLC runners. Each runner's Try method packs its inputs into a positional
 * object array and passes it to Calculations.TaskModelHelper.RunTaskModel on one of several rule
 * clients, together with a task model name and a message log, then returns that call's success
 * flag. The CSRH runner loads separate clients for corrosion, ultimate strength, fatigue and
 * aggregation. Before running on those clients it copies CheckRuleExecutions from
 * PrescriptiveClient, so they share that setting. The HSLC runner uses IsRUNAV to choose between
 * HSLC and RU_NAV task model names, and returns false without running anything for analyses it
 * does not offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Weldetec.TaskExecution;
using OBBEBEX.ShipRules.PanelCalcComponent;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Common;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
  public class ClientProvider : RuleCalculationsClientProvider
  {
    /// <summary>
    /// OBBEBEXUnsetTaskModelRunner is called before the switch, so it runs on every call, including
    /// for an unsupported category that then throws ArgumentOutOfRangeException. Each call
    /// constructs a new runner; nothing is cached here.
    /// </summary>
    protected override IRuleCalculationsClient GetClientFor(RuleCategories ruleCategory, int ruleEdition)
    {
      OBBEBEXTaskModelRunner.OBBEBEXUnsetTaskModelRunner();

      switch (ruleCategory)
      {
        case RuleCategories.GALRETO:
          return new OBBEBEXTaskModelRunner(ruleEdition);
        case RuleCategories.OBBEBEX_Offshore:
          return new OBBEBEXOffshoreTaskModelRunner(ruleEdition);
        case RuleCategories.OBBEBEX_HSLC:
          return new DNVGLHSLCTaskModelRunner(ruleEdition);
        case RuleCategories.OBBEBEX_RUNAV:
          return new DNVGLRUNAVTaskModelRunner(ruleEdition);
        case RuleCategories.OBBEBEX_RUYACHT:
          return new DNVGLRUYACHTTaskModelRunner(ruleEdition);
        case RuleCategories.CSR_H:
          return new CSRHTaskModelRunner(ruleEdition);
        default:
          throw new ArgumentOutOfRangeException("ruleCategory", ruleCategory, "Rule category is not supported.");
      }
    }
  }

  /// <summary>
  /// Runner for CSR_H rules. Several members are static, so constructing one instance changes state
  /// that other instances see. PrescritiveRuleClient, the rudder report runner and
  /// OBBEBEXTaskModelRunner.RudderClient all end up pointing at objects from the most recently
  /// constructed CSRH runner.
  /// </summary>
  public class CSRHTaskModelRunner : CSRHClient, ITaskModelRunner
  {
    private const string RulebasePath = @"Rulebase\CSRH";

    private readonly ShearFlowReportTaskModelRunner _shearFlowReportRunner;
    private readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;
    private readonly TransverseBulkheadReportTaskModelRunner _trvBhdReportRunner;

    public RuleInprocClient UltimateStrengthClient { get; }

    public RuleInprocClient FatigueClient { get; }

    public static RuleInprocClient PrescritiveRuleClient { get; set; }

    public RuleInprocClient AggregationClient { get; }

    public RuleInprocClient CorrosionCalculationClient { get; }

    /// <summary>
    /// Static and assigned only in the constructor, so TryRunRudderReportTaskModelRunner needs at
    /// least one CSRH runner to have been constructed first.
    /// </summary>
    static GenericDataReportTaskModelRunner _rudderReportTaskModelRunner { get; set; }

    public CSRHTaskModelRunner(int ruleEdition) : base(ruleEdition)
    {
      // Written to a static member of OBBEBEXTaskModelRunner, so each CSRH runner replaces the
      // rudder client that all runners share.
      OBBEBEXTaskModelRunner.RudderClient = GetRuleInprocClient(@"Rulebase\GALRETO", ruleEdition,
        "GALRETO_Rudder.ruleproj", @"Exported\CalculateGALRETO_Rudder_Startup.jsx",
        @"Exported\CalculateGALRETO_Rudder_TaskModel.jsx");

      _rudderReportTaskModelRunner = new GenericDataReportTaskModelRunner(ReportRunner.GenericDataReport());
      _prescriptiveReportRunner = new PrescriptiveReportTaskModelRunner(ReportRunner.CSRH_Prescriptive());
      _trvBhdReportRunner = new TransverseBulkheadReportTaskModelRunner(ReportRunner.CSRH_TrvBhd());
      _shearFlowReportRunner = new ShearFlowReportTaskModelRunner(ReportRunner.ShearFlow());
      CorrosionCalculationClient = GetRuleInprocClient(RulebasePath, ruleEdition,
        "CSRHPrescriptive.ruleproj", @"Exported\CalculateCSR-H_Prescriptive_Startup.jsx",
        @"Exported\CalculateCSR-H_Prescriptive_TaskModel.jsx");
      UltimateStrengthClient = GetRuleInprocClient(RulebasePath, ruleEdition,
        "CSRH_HGUltimateStrength.ruleproj", @"Exported\CalculateCSR-H_HGUltimateStrength_Startup.jsx",
        @"Exported\CalculateCSR-H_HGUltimateStrength_TaskModel.jsx");
      FatigueClient = GetRuleInprocClient(RulebasePath, ruleEdition,
        "CSRHFatigue.ruleproj", @"Exported\CalculateCSR-H_Fatigue_Startup.jsx",
        @"Exported\CalculateCSR-H_Fatigue_TaskModel.jsx");
      AggregationClient = GetRuleInprocClient(RulebasePath, ruleEdition,
        "CSRH_Aggregation.ruleproj", @"Exported\AggregateCSR-H_Startup.jsx",
        @"Exported\AggregateCSR-H_TaskModel.jsx");

      // Exposes this instance's inherited PrescriptiveClient through a static property; the last
      // CSRH runner constructed wins.
      PrescritiveRuleClient = PrescriptiveClient;
      // RefreshWorkspace only queues work on the UI dispatcher, so the workspace message is
      // published after the constructor returns, not during it.
      RefreshWorkspace();
    }

    /// <summary>
    /// Publishes a WorkspaceChanged message with the SaveCompleted action for the current
    /// workspace. The cast uses as, so a workspace that is not a PluginWorkspace is sent as null.
    /// </summary>
    public void DoRefreshWorkspace()
    {
      var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()
        .CurrentWorkspace as PluginWorkspace;

      ServiceContainer.Current.Resolve<IEventAggregator>()
        .Publish(new GALDALOR.Commons.Plugin.Messages.WorkspaceChanged(GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction.
          SaveCompleted, workspace));
    }

    public void RefreshWorkspace()
    {
      // When Application.Current is null (no WPF application), the null-conditional skips the call
      // and no refresh happens. Otherwise DoRefreshWorkspace runs later on the UI thread at Normal
      // priority.
      Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
      {
        DoRefreshWorkspace();
      }));
    }

    public bool TryInvokePrescriptiveTaskModel(Ship theShip, MCrossSection crossSection, string xPosition,
      string path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
    {
      // ToDictionary throws ArgumentException if properties contains the same key twice. A missing
      // key or a null value leaves stiffener grouping off.
      var allowStiffenerGrouping = properties.ToDictionary(a => a.Key, a => a.Value).TryGetValue(
        "allowStiffenerGrouping", out var allowStiffenerGroupingValue);

      bool allowStiffenerGroupingBool = false;

      if (allowStiffenerGrouping && allowStiffenerGroupingValue != null)
      {
        // Unboxing cast: a value that is not a bool throws InvalidCastException here.
        allowStiffenerGroupingBool = (Boolean) allowStiffenerGroupingValue;
      }
      
      // Positional: the order ship, x position, cross-section, path, false, grouping flag,
      // extended output, false must match the task model's entry parameters. For example, grouping
      // true with extended output false gives {ship, x, cs, path, false, true, false, false}.
      object[] args =
      {
        theShip, xPosition, crossSection,  path, false,
        allowStiffenerGroupingBool, isExtendedOutput, false
      };

      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CCSRHPrescriptive_PrescriptiveTaskModel", args,
        messageLog);
    }

    public bool TryInvokeAggregateScantlingsTaskModel(MCrossSection crossSection,
      List<double> xPositionsInmm, string path, List<double> prescritiveXPositionsInmm,
      Ship ship, MessageLog messageLog)
    {
      return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CCSRH_Aggregation_AggregateScantlingTaskModel",
        new object[] {crossSection, xPositionsInmm, prescritiveXPositionsInmm, path, true, ship}, messageLog);
    }

    public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults,
      bool anyPrescriptiveResults, bool calcKaKbFactors, MessageLog messageLog)
    {
      // Unlike the HSLC runner, this passes both anyFatigueResults and calcKaKbFactors to the
      // metadata task model.
      return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CCSRH_Aggregation_SummaryMetaData",
        new object[]
        {
          path, ship, true, anyFatigueResults, anyPrescriptiveResults, calcKaKbFactors
        }, messageLog);
    }

    public bool TryInvokeHullGirderUltimateStrength(Ship ship, MCrossSection crossSection, string xPositionInmm,
      string path, bool extendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
    {
      object[] args =
      {
        ship, crossSection, xPositionInmm, path, extendedOutput
      };

      // Copies the prescriptive client's CheckRuleExecutions setting so this run uses the same
      // execution checking. The corrosion and fatigue runs below do the same copy first.
      UltimateStrengthClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;

      return Calculations.TaskModelHelper.RunTaskModel(UltimateStrengthClient,
        "CCSRH_HGUltimateStrength_HullGirderUltimateStrength", args,
        messageLog);
    }

    public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection,
      double xPositionInmm, string path, bool extendedOutput, MessageLog messageLog)
    {
      // The message log is passed twice: once as a task argument and once as the log RunTaskModel
      // writes to.
      object[] args =
      {
        ship, crossSection, messageLog, path, xPositionInmm
      };

      CorrosionCalculationClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;

      return Calculations.TaskModelHelper.RunTaskModel(CorrosionCalculationClient,
        "CCSRHPrescriptive_CorrosionAddition", args, messageLog);
    }

    public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection,
      string xPositionString, string path, bool extendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
      MessageLog messageLog)
    {
      // Builds [xPositionString, ship, path], then the arguments CalcCSRHFatigue derives from
      // properties, then [ship ID, cross-section, extendedOutput]. With two derived values a and
      // b, the array is {x, ship, path, a, b, id, cs, extendedOutput}.
      object[] args =
        new object[] {xPositionString, ship, path}.Concat(CalcCSRHFatigue.GetEntryTaskArgumentsFromProperties(properties)).
          Concat(new object[] {ship.IdData.ShipID, crossSection, extendedOutput}).ToArray();

      FatigueClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;

      return Calculations.TaskModelHelper.RunTaskModel(FatigueClient, "CCSRHFatigue_FatigueCalculation", args, messageLog);
    }

    public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart structurePart, string framePos,
      string HDF5Path, bool isExtendedOutput,
      MessageLog messageLog)
    {
      object[] args =
      {
        structurePart, ship, framePos, HDF5Path, isExtendedOutput, 
      };

      // Transverse bulkhead checks run on the prescriptive client, not on a client of their own.
      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
        "CCSRHPrescriptive_CSRH_PanelCalc_RunPrescriptiveTaskModel", args, messageLog);
    }

    public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart,
      List<double> xPositionsInmm, string HDF5Path, MessageLog messageLog)
    {
      return Calculations.TaskModelHelper.RunTaskModel(AggregationClient,
        "CCSRH_Aggregation_CSRH_PanelCalc_RunAggregationTaskModel",
        new object[] { ship, pcStructurePart, xPositionsInmm, HDF5Path }, messageLog);
    }

    public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip, MCrossSection crossSection,
        string xPosition, string path, bool isExtendedOutput,
        IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
    {
      // xPosition is a frame number string. The frame table converts it to a position, which is
      // written as x.
      double x = theShip.FrameTable.GetPosOfFrameNo(xPosition);

      // Messages are written under the group Summary/ followed by the cross-section name, for
      // example Summary/CS1.
      string group = "Summary/" +
                     crossSection.GetCrossSectionName();

      // Takes a snapshot of the messages logged so far. Messages that this run adds to messageLog
      // are not among those it writes.
      var ruleErrorList = new RuleErrorList();

      foreach (var message in messageLog)
        ruleErrorList.Add(message);

      var args = new object[] { ruleErrorList, path, x, group};

      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
        "CCSRHPrescriptive_WriteMessagesToHDF5TaskModel",
        args, messageLog);
    }

    public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship, IPcStructurePart structurePart, 
      string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
    {
      double x = ship.FrameTable.GetPosOfFrameNo(framePos);

      // Same as the cross-section variant, except the summary group is named after the structure
      // part.
      string group = "Summary/" + structurePart.Name;

      var ruleErrorList = new RuleErrorList();

      foreach (var message in messageLog)
        ruleErrorList.Add(message);

      var args = new object[] { ruleErrorList, HDF5Path, x, group };

      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
        "CCSRHPrescriptive_WriteMessagesToHDF5TaskModel", 
        args, messageLog);
    }

    public bool TryRunPrescriptiveReportTaskModel(string fileName,
      IEnumerable<CrossSectionResult> crossSectionResults, ObservableList<PrescriptiveReportContent> contentSelection, 
      List<GenericWordReportElement> resultStatusPlotElementList,
      Dictionary<string, object> variables)
    {
      return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
    }

    public bool TryRunShearFlowReportTaskModel(string fileName,
      IEnumerable<CrossSectionResult> crossSectionResults, bool isGrossSection, bool areCutoutsSubstracted)
    {
      return _shearFlowReportRunner.MakeReport(fileName, crossSectionResults, isGrossSection, areCutoutsSubstracted);
    }

    public static bool TryRunRudderReportTaskModelRunner(string rudderName, Ship ship, string[] rudderData,
      Dictionary<string, object> iTableList)
    {
      // For a rudderName of Main, the report is named ReportRudder_Main and is built from the
      // fixed rudder template in the GALRETO rulebase.
      string reportName = "ReportRudder_" +  rudderName;
      string reportTmplPath = @"/RuleBase/GALRETO/ReportTemplates/Rudder";
      string reportTmplFile = "RepTmpl_RudderReport.docx";

      // Uses the static report runner set by the latest CSRH constructor. It is null if no CSRH
      // runner has been constructed yet.
      return _rudderReportTaskModelRunner.MakeReport(reportName, reportTmplPath, reportTmplFile, ship, rudderData, iTableList);
    }

    public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults, IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
    {
      return _trvBhdReportRunner.MakeReport(fileName, transverseBulkheadResults, contentSelection, variables);
    }
  }

  /// <summary>
  /// Runner for HSLC rules that also serves RU_NAV through IsRUNAV. IsRUNAV chooses the aggregation
  /// rulebase here and the task model name in each call.
  /// </summary>
  public class DNVGLHSLCTaskModelRunner : OBBEBEX_HSLCClient, ITaskModelRunner
  {
    private const string RulebasePath = @"Rulebase\HSLC";

    private readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;
    private readonly ShearFlowReportTaskModelRunner _shearFlowReportRunner;

    public RuleInprocClient AggregationClient { get; }

    public DNVGLHSLCTaskModelRunner(int ruleEdition) : base(ruleEdition)
    {
      _shearFlowReportRunner = new ShearFlowReportTaskModelRunner(ReportRunner.ShearFlow());

      _prescriptiveReportRunner = new PrescriptiveReportTaskModelRunner(ReportRunner.HSLC_Prescriptive());

      // The choice is made once, at construction, so AggregationClient stays bound to that
      // rulebase for the runner's lifetime.
      if (IsRUNAV())
      {
        AggregationClient = GetRuleInprocClient(@"Rulebase\RU_NAV",
             ruleEdition, "RUNAV_Aggregation.ruleproj", @"Exported\AggregateRUNAV_Startup.jsx",
             @"Exported\AggregateRUNAV_TaskModel.jsx");
      }
      else
      {
        AggregationClient = GetRuleInprocClient(RulebasePath,
             ruleEdition, "HSLC_Aggregation.ruleproj", @"Exported\AggregateHSLC_Startup.jsx",
             @"Exported\AggregateHSLC_TaskModel.jsx");
      }
    }

    public bool TryInvokePrescriptiveTaskModel(Ship Ship, MCrossSection crossSection,
      string xPosition, string path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
      MessageLog messageLog)
    {
      // Arguments are the ship, x position, cross-section and path, then the values
      // CalcHSLCPrescriptive derives from properties, then a trailing true. Both rulebases get the
      // same array.
      object[] args =
        (new object[] {Ship,  xPosition, crossSection,  path}).Concat(
          CalcHSLCPrescriptive.GetEntryTaskArgumentsFromProperties(properties)).Concat(
          new object[] {true}).ToArray();

      if (IsRUNAV())
      {
        return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CRUNAVPrescriptive_PrescriptiveTaskModel", args,
          messageLog);
      }
      
      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CHSLCPrescriptive_PrescriptiveTaskModel", args,
        messageLog);
    }

    public bool TryInvokeAggregateScantlingsTaskModel(MCrossSection crossSection,
      List<double> xPositionsInmm, string path, List<double> prescriptiveXPositionsInmm,
      Ship ship, MessageLog messageLog)
    {
      if (IsRUNAV())
      {
        return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUNAV_Aggregation_AggreagateScantlingTaskModel",
          new object[] {crossSection, xPositionsInmm, prescriptiveXPositionsInmm, path, true, ship}, messageLog);
      }
      
      return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CHSLC_Aggregation_AggreagateScantlingTaskModel",
        new object[]
        {
          crossSection, xPositionsInmm, prescriptiveXPositionsInmm, path, true, ship
        }, messageLog);
    }

    public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults,
      bool anyPrescriptiveResults, bool calcKaKbFactors, MessageLog messageLog)
    {
      if (IsRUNAV())
      {
        // Only path, ship, true and anyPrescriptiveResults are passed; anyFatigueResults and
        // calcKaKbFactors are ignored for both rulebases.
        return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUNAV_Aggregation_SummaryMetaData",
          new object[]
          {
            path, ship, true, anyPrescriptiveResults
          }, messageLog);
      }
      
      return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CHSLC_Aggregation_SummaryMetaData",
        new object[]
        {
          path, ship, true, anyPrescriptiveResults
        }, messageLog);
    }

    public bool TryInvokeHullGirderUltimateStrength(Ship Ship, MCrossSection crossSection, string xPositionInmm,
      string HDF5Path, bool ExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
      MessageLog messageLog)
    {
      // This analysis is not offered for this category, so the method returns false without
      // running anything. The other false-returning methods below behave the same way.
      return false;
    }
    
    public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection, string xPositionString, string HDF5Path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
    {
      return false;
    }

    public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection,
      double xPositionInmm, string path, bool extendedOutput, MessageLog messageLog)
    {
      return false;
    }

    public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart structurePart, string framePos,
      string HDF5Path, bool isExtendedOutput,
      MessageLog messageLog)
    {
      return false;
    }

    public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart,
      List<double> xPositionsInmm, string HDF5Path, MessageLog messageLog)
    {
      return false;
    }

    public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip, MCrossSection crossSection,
        string xPosition, string path, bool isExtendedOutput,
        IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
    {
      // For RU_NAV the method returns before the frame table is read, so no messages are written.
      if (IsRUNAV()) return false;
      double x = theShip.FrameTable.GetPosOfFrameNo(xPosition);

      string group = "Summary/" +
                     crossSection.GetCrossSectionName();

      var ruleErrorList = new RuleErrorList();

      foreach (var message in messageLog)
        ruleErrorList.Add(message);

      var args = new object[]{ ruleErrorList, path, x, group};

      return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
        "CHSLCPrescriptive_WriteMessagesToHDF5TaskModel", args, messageLog);
    }

    public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship, IPcStructurePart structurePart, 
      string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
    {
      return false;
    }

    public bool TryRunPrescriptiveReportTaskModel(string fileName,
      IEnumerable<CrossSectionResult> crossSectionResults, ObservableList<PrescriptiveReportContent> contentSelection, 
      List<GenericWordReportElement> resultStatusPlotElementList,
      Dictionary<string, object> variables)
    {
      return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
    }

    public bool TryRunShearFlowReportTaskModel(string fileName,
      IEnumerable<CrossSectionResult> crossSectionResults, bool isGrossSection, bool areCutoutsSubstracted)
    {
      return _shearFlowReportRunner.MakeReport(fileName, crossSectionResults, isGrossSection, areCutoutsSubstracted);
    }

    public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults, IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
    {
      return false;
    }
  }
}
