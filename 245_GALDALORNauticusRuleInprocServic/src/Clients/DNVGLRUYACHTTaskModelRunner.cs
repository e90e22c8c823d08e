/*
 * Runs RU_YACHT rule checks through in-process rule clients. The constructor loads three clients:
 * a yacht rule client, an RU_YACHT aggregation client and a hull girder ultimate strength client.
 * It then queues a workspace refresh on the UI dispatcher. The scantling aggregation and metadata
 * methods send fixed argument arrays to the aggregation client. The ultimate strength method sends
 * its values plus property-derived ones to the strength client, after first copying the
 * prescriptive client's execution-check setting. Most other ITaskModelRunner members return a
 * constant without calling a client, and the transverse bulkhead report throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Weldetec.TaskExecution;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.ShipRules.Common;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.Common.Clients;
using IEventAggregator = GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    public class DNVGLRUYACHTTaskModelRunner : GALDALOR.ShipRules.Common.Clients.OBBEBEX_RUYACHTClient, ITaskModelRunner
    {
        /// <summary>
        /// Only the aggregation project is read from this RU_YACHT folder; the yacht rule and
        /// ultimate strength projects come from the GALRETO folder in the next constant.
        /// </summary>
        private const string RulebasePath = @"Rulebase\RU_YACHT";
        private const string RulebasePathMELVENIX = @"Rulebase\GALRETO";

        /// <summary>
        /// To run reports
        /// </summary>
        readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;

        /// <summary>
        /// Loaded from the GALRETO ultimate strength project; TryInvokeHullGirderUltimateStrength
        /// runs on it.
        /// </summary>
        public RuleInprocClient UltimateStrengthClient { get; }

        public RuleInprocClient AggregationClient { get; }

        /// <summary>
        /// Static, so every new runner replaces the value set by the previous one, and all
        /// instances see the latest.
        /// </summary>
        public static RuleInprocClient RuYachtRuleClient { get; set; }

        /// <summary>
        /// Publishes two events in order. The first is a RuleResultsUpdated workspace change
        /// carrying the current workspace, or null when that workspace is not a PluginWorkspace.
        /// The second is a UI update aimed at the cross-section plot view. Its payload uses
        /// false.ToString(), which gives "False", so the text sent is "TrvBhd=False".
        /// </summary>
        public void DoRefreshWorkspace()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.RuleResultsUpdated, workspace));

            eventAggregator?.Publish(new WorkspaceChangedUIUpdate(this, EventTargets.CrossSectionDesign_PlotView,
                $"TrvBhd={false.ToString()}"));
        }

        /// <summary>
        /// Only queues DoRefreshWorkspace on the WPF dispatcher and returns at once, so the events
        /// are published later on the UI thread. When no Application is running, nothing is queued
        /// and no events are sent.
        /// </summary>
        public void RefreshWorkspace()
        {
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() => { DoRefreshWorkspace(); }));
        }

        /// <summary>
        /// Constructor to create the code path for code generation
        /// </summary>
        /// <param name="ruleEdition">Calender year for rule</param>
        public DNVGLRUYACHTTaskModelRunner(int ruleEdition)
            : base(ruleEdition)
        {

            // Loaded from the GALRETO rulebase with the RU_YACHT project, and the result is
            // stored in the static property.
            RuYachtRuleClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePathMELVENIX, ruleEdition, "GALRETO_RUYACHT.ruleproj",
                "Exported\\CalculateGALRETO_RUYACHT_Startup.jsx",
                "Exported\\CalculateGALRETO_RUYACHT_TaskModel.jsx");
            AggregationClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "RUYACHT_Aggregation.ruleproj",
                "Exported\\AggregateRUYACHT_Startup.jsx",
                "Exported\\AggregateRUYACHT_TaskModel.jsx");
            UltimateStrengthClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePathMELVENIX, ruleEdition, "GALRETO_HGUltimateStrength.ruleproj",
                "Exported\\CalculateGALRETO_HGUltimateStrength_Startup.jsx",
                "Exported\\CalculateGALRETO_HGUltimateStrength_TaskModel.jsx");
            // Runs after all three clients are assigned. The refresh is only queued here, so
            // listeners are not called from inside the constructor when it runs on the UI thread.
            RefreshWorkspace();
        }



        /// <summary>
        /// Returns true without calling any rule client and without touching path or messageLog.
        /// </summary>
        public bool TryInvokePrescriptiveTaskModel(Ship Ship, MCrossSection crossSection,
            string xPosition, string path, bool isExtendedOutput,
            IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            return true;
        }

        public bool TryInvokeAggregateScantlingsTaskModel(
            MCrossSection crossSection,
            List<double> xPositionsInmm,
            string path,
            List<double> prescriptiveXPositionsInmm, Ship ship,
            MessageLog messageLog)
        {
            // The task model reads the array by position: cross section, all x positions,
            // prescriptive x positions, path, a fixed true, then the ship. Reordering the array
            // changes what the task model reads.
            IsRUYACHT();
            // AggregationClient is the RU_YACHT aggregation client loaded in the constructor.
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUYACHT_Aggregation_AggreagateScantlingTaskModel",
                new object[]
                {
                    crossSection,
                    xPositionsInmm,
                    prescriptiveXPositionsInmm,
                    path,
                    true,
                    ship
                }, messageLog);
        }

        /// <summary>
        /// Uses the same aggregation client as the scantling aggregation; the task model receives
        /// path, ship, a fixed true and anyPrescriptiveResults in that order.
        /// </summary>
        public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults, bool anyPrescriptiveResults, bool calcKaKbFactors,
            MessageLog messageLog)
        {
            IsRUYACHT();
            // Passes four arguments, where the GALRETO runner passes seven; anyFatigueResults
            // and calcKaKbFactors are not forwarded.
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUYACHT_Aggregation_SummaryMetaData",
                new object[]
                {
                    path,
                    ship,
                    true,
                    anyPrescriptiveResults
                }, messageLog);
        }

        /// <summary>
        /// The argument list is the five fixed values followed by whatever CalcGALRETO_GlobalULS
        /// derives from properties. For example, if that yields two values, the task model gets
        /// seven, with ExtendedOutput at index 4.
        /// </summary>
        public bool TryInvokeHullGirderUltimateStrength(Ship Ship, MCrossSection crossSection, string xPositionInmm,
            string HDF5Path, bool ExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
            MessageLog messageLog)
        {
            var args = (new object[] { Ship, crossSection, xPositionInmm, HDF5Path, ExtendedOutput }.Concat(
                    CalcGALRETO_GlobalULS.GetEntryTaskArgumentsFromProperties(properties))).ToArray();

            // Copies the prescriptive client's CheckRuleExecutions setting onto the strength
            // client before every run, so the strength client follows the current setting rather
            // than whatever it held before.
            UltimateStrengthClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(UltimateStrengthClient,
                "CGALRETO_HGUltimateStrength_HullGirderUltimateStrength", args, messageLog);
        }
        /// <summary>
        /// Returns false without calling a rule client; the corrosion, transverse bulkhead,
        /// bulkhead aggregation, HDF5 message and shear flow members below do the same.
        /// </summary>
        public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection, string xPositionString, string HDF5Path, bool isExtendedOutput,
                IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            return false;
        }
        public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection, double xPositionInmm, string path, bool extendedOutput,
          MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart structurePart, string framePos, string HDF5Path, bool isExtendedOutput,
                   MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart, List<double> xPositionsInmm, string HDF5Path,
        MessageLog messageLog)
        {

            return false;
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip,
          MCrossSection crossSection,
          string xPosition, string path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
          MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship,
            IPcStructurePart structurePart,
        string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
        {
            return false;
        }

        /// <summary>
        /// Hands every argument unchanged to the prescriptive report runner and returns its result.
        /// </summary>
        public bool TryRunPrescriptiveReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
            GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<PrescriptiveReportContent> contentSelection, List<GenericWordReportElement> resultStatusPlotElementList,
          Dictionary<string, object> variables)
        {
            return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
        }

        public bool TryRunShearFlowReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
           bool isGrossSection, bool areCutoutsSubstracted)
        {
            return false;
        }


        /// <summary>
        /// Throws NotSupportedException on every call rather than returning a result.
        /// </summary>
        public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults,
           IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
        {
            throw new NotSupportedException();
        }




    }
}
