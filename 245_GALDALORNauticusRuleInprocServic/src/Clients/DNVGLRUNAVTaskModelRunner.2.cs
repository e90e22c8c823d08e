/*
 * Runs RU_NAV rule checks by handing ordered argument arrays to named task models on in-process
 * rule clients, and produces the prescriptive Word report. The constructor builds an aggregation
 * client from the RU_NAV rulebase and an ultimate strength client from the GALRETO rulebase. It
 * also publishes the inherited prescriptive client through a static property and then queues a
 * workspace refresh on the UI dispatcher. Each invoking method builds positional arguments whose
 * order must match the task model's entry signature, passes them to TaskModelHelper.RunTaskModel
 * and returns its success flag. The fatigue, corrosion, transverse bulkhead, message-writing,
 * shear flow and bulkhead report operations return false without running anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using static GALDALOR.ShipRules.Common.RuleService;

namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    public class DNVGLRUNAVTaskModelRunner : OBBEBEX_RUNAVClient, ITaskModelRunner
    {
        private const string RulebasePath = @"Rulebase\RU_NAV";
        /// <summary>
        /// The ultimate strength project is loaded from the GALRETO folder rather than RU_NAV, so
        /// both rulebases must be present for the constructor to succeed.
        /// </summary>
        private const string RulebasePathMELVENIX = @"Rulebase\GALRETO";
        private readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;
        
        public RuleInprocClient UltimateStrengthClient { get; }
        public RuleInprocClient AggregationClient { get; }

        /// <summary>
        /// Static, so it holds the prescriptive client of the most recently constructed runner and
        /// is shared by all code that reads it.
        /// </summary>
        public static RuleInprocClient RuNavalRuleClient { get; set; }

        /// <summary>
        /// Runs on the UI thread via RefreshWorkspace. It first announces a full workspace refresh,
        /// then a tree view update that switches the transverse bulkhead node off. If the current
        /// workspace is not a PluginWorkspace, the `as` cast yields null and the refresh event
        /// carries a null workspace.
        /// </summary>
        public void DoRefreshWorkspace()
        {
            var pluginWorkspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            IEventAggregator eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.RefreshWorkspace, (IWorkspace)pluginWorkspace));
            if (eventAggregator == null)
                return;
            // The payload text is built as "TrvBhd=" plus false.ToString(), which gives
            // "TrvBhd=False".
            eventAggregator.Publish(new WorkspaceChangedUIUpdate((object)this, EventTargets.TreeView, "TrvBhd=" + false.ToString()));
        }

        /// <summary>
        /// Queues the refresh asynchronously at Normal priority, so it runs only after the caller,
        /// here the constructor, has returned and the dispatcher reaches it. When
        /// Application.Current is null, the null-conditional skips the call and no refresh happens.
        /// </summary>
        public void RefreshWorkspace()
        {
            Application.Current?.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                                        (Action)(() =>
                                                        {
                                                            DoRefreshWorkspace();
                                                        }));
        }


        public DNVGLRUNAVTaskModelRunner(int ruleEdition)
            : base(ruleEdition)
        {
            _prescriptiveReportRunner = new PrescriptiveReportTaskModelRunner(ReportRunner.RUNAV_Prescriptive());
            
            // Each client is built from a rulebase folder, the rule edition, a rule project file,
            // and exported startup and task model scripts relative to that project.
            AggregationClient = GetRuleInprocClient(RulebasePath, ruleEdition, "RUNAV_Aggregation.ruleproj", @"Exported\AggregateRUNAV_Startup.jsx", @"Exported\AggregateRUNAV_TaskModel.jsx");
            UltimateStrengthClient = GetRuleInprocClient(RulebasePathMELVENIX, ruleEdition, "GALRETO_HGUltimateStrength.ruleproj", @"Exported\CalculateGALRETO_HGUltimateStrength_Startup.jsx", @"Exported\CalculateGALRETO_HGUltimateStrength_TaskModel.jsx");

            RuNavalRuleClient = base.PrescriptiveClient;

            RefreshWorkspace();
        }

        /// <summary>
        /// The argument order is Ship, xPosition, crossSection, path, then the entry arguments
        /// derived from properties, then a literal true. With two property-derived arguments the
        /// array holds seven items.
        /// </summary>
        public bool TryInvokePrescriptiveTaskModel(Ship Ship, MCrossSection crossSection, string xPosition, string path,
            bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            var taskModelArgs = new object[] { Ship, xPosition, crossSection, path }.Concat(CalcRUNAVPrescriptive.GetEntryTaskArgumentsFromProperties(properties)).Concat(new object[] {
                true
            }).ToArray();
            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CRUNAVPrescriptive_PrescriptiveTaskModel", taskModelArgs, messageLog);
        }

        /// <summary>
        /// The extended output flag is always sent as true, placed between path and ship, as the
        /// task model expects.
        /// </summary>
        public bool TryInvokeAggregateScantlingsTaskModel(MCrossSection crossSection, List<double> xPositionsInmm, string path,
                                                          List<double> prescriptiveXPositionsInmm, Ship ship, MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUNAV_Aggregation_AggreagateScantlingTaskModel",
                                                        new object[]
                                                        {
                                                            crossSection, xPositionsInmm, prescriptiveXPositionsInmm, path, true, // TSK_ExtendedOutputIsRequired
                                                            ship
                                                        }, messageLog);
        }

        /// <summary>
        /// Only four arguments reach the summary task model: path, ship, a fixed true and
        /// anyPrescriptiveResults.
        /// </summary>
        public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults, bool anyPrescriptiveResults, bool calcKaKbFactors, MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CRUNAV_Aggregation_SummaryMetaData", new object[]
            {
                path, ship, true, // TSK_ExtendedOutputIsRequired
                anyPrescriptiveResults
            }, messageLog);
        }

        public bool TryInvokeHullGirderUltimateStrength(Ship Ship, MCrossSection crossSection, string xPositionInmm, string HDF5Path, bool ExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
                                                        MessageLog messageLog)
        {
            var taskModelArgs = new object[] { Ship, crossSection, xPositionInmm, HDF5Path, ExtendedOutput }.Concat(CalcGALRETO_GlobalULS.GetEntryTaskArgumentsFromProperties(properties)).ToArray();
            // The check-rule-executions setting is copied from the prescriptive client before the
            // run, so this call follows whatever that client is set to at the moment of the call.
            UltimateStrengthClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(UltimateStrengthClient, "CGALRETO_HGUltimateStrength_HullGirderUltimateStrength", taskModelArgs, messageLog);
        }

        /// <summary>
        /// Every input gives false; no task model is run for fatigue under RU_NAV.
        /// </summary>
        public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection, string xPositionString, string HDF5Path,
                                              bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection, double xPositionInmm, string path, bool extendedOutput,
                                                    MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart structurePart, string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart, List<double> xPositionsInmm, string HDF5Path, MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip, MCrossSection crossSection, string xPosition, string path, bool isExtendedOutput,
                                                          IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            return false;
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship, IPcStructurePart structurePart, string framePos, string HDF5Path,
                                                                bool isExtendedOutput, MessageLog messageLog)
        {
            return false;
        }

        /// <summary>
        /// Delegates to the report runner built in the constructor from the RUNAV_Prescriptive
        /// report definition and returns its success flag.
        /// </summary>
        public bool TryRunPrescriptiveReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults, ObservableList<PrescriptiveReportContent> contentSelection,
                                                      List<GenericWordReportElement> resultStatusPlotElementList, Dictionary<string, object> variables)
        {
            return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
        }

        public bool TryRunShearFlowReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
                                                   bool isGrossSection, bool areCutoutsSubstracted)
        {
            // There is no shear flow report here; the result is always false.
            return false;
        }

        public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults,
                                                            IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
        {
            return false;
        }
    }
}
