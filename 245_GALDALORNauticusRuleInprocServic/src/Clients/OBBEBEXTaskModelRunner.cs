/*
 * Runs GALRETO rule checks by packing each request into a positional argument array and passing
 * it, with the message log, to Calculations.TaskModelHelper.RunTaskModel on the matching
 * in-process rule client. The constructor reads a build flag from app settings or plugin config.
 * The rudder client and rudder report runner are always created. The aggregation, fatigue,
 * ultimate strength and corrosion clients and the three report runners exist only when the flag is
 * off. Prescriptive, panel calculation and HDF5 message tasks run on the inherited
 * PrescriptiveClient, while the strength, fatigue and corrosion tasks first copy its
 * CheckRuleExecutions setting onto their own clients.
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
using System.Configuration;

namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    /// <summary>
    /// Runs GALRETO rule checks; when the build flag is set, only the rudder and prescriptive
    /// clients are created.
    /// </summary>
    public class OBBEBEXTaskModelRunner : GALDALOR.ShipRules.Common.Clients.OBBEBEXClient, ITaskModelRunner
    {
        /// <summary>
        /// Every project this runner loads, including the rudder, comes from this one folder.
        /// </summary>
        private const string RulebasePath = @"Rulebase\GALRETO";

        /// <summary>
        /// To run reports
        /// </summary>
        readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;

        /// <summary>
        /// To run shear flow report
        /// </summary>
        readonly ShearFlowReportTaskModelRunner _shearFlowReportRunner;

        /// <summary>
        /// Builds transverse bulkhead reports; like the other two report runners, it stays null
        /// when the build flag is set.
        /// </summary>
        readonly TransverseBulkheadReportTaskModelRunner _trvBhdReportRunner;

        public RuleInprocClient UltimateStrengthClient { get; }

        public RuleInprocClient FatigueClient { get; }

        /// <summary>
        /// Unlike the other instance clients, it has a public setter, so code outside the
        /// constructor can replace it.
        /// </summary>
        public RuleInprocClient AggregationClient { get; set; }

        /// <summary>
        /// Loaded from the GALRETO prescriptive project but kept as a separate client from the
        /// inherited PrescriptiveClient; only the corrosion task runs on it.
        /// </summary>
        public RuleInprocClient CorrosionCalculationClient { get; }

        /// <summary>
        /// These static clients are shared across instances and are replaced by every constructor
        /// call; OBBEBEXUnsetTaskModelRunner clears two of them.
        /// </summary>
        public static RuleInprocClient RudderClient { get; set; }

        /// <summary>
        /// Receives the inherited PrescriptiveClient at the end of each constructor.
        /// </summary>
        public static RuleInprocClient PrescritiveRuleClient { get; set; }

        /// <summary>
        /// Mirrors UltimateStrengthClient of the latest instance, so it is null after a constructor
        /// that had the build flag set.
        /// </summary>
        public static RuleInprocClient UltimateStrengthRuleClient { get; set; }

        /// <summary>
        /// Static so TryRunRudderReportTaskModelRunner can use it without an instance. It is only
        /// set in the constructor, so a runner must be constructed before that static method is
        /// called.
        /// </summary>
        private static GenericDataReportTaskModelRunner _rudderReportTaskModelRunner { get; set; }

        /// <summary>
        /// Publishes a RuleResultsUpdated change carrying the current workspace, which is null if
        /// that workspace is not a PluginWorkspace. Unlike the RU_YACHT runner, it sends no plot
        /// view update.
        /// </summary>
        public void DoRefreshWorkspace()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.RuleResultsUpdated, workspace));
        }

        public void RefreshWorkspace()
        {
            // Only queues the refresh on the WPF dispatcher; with no running Application, nothing
            // is published.
            Application.Current?.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() => { DoRefreshWorkspace(); }));
        }

        /// <summary>
        /// Leaves UltimateStrengthRuleClient and the rudder report runner in place; the next
        /// constructor call assigns the two cleared clients again.
        /// </summary>
        public static void OBBEBEXUnsetTaskModelRunner()
        {
            RudderClient = null;
            PrescritiveRuleClient = null;
        }
        /// <summary>
        /// Constructor to create the code path for code generation
        /// </summary>
        /// <param name="ruleEdition">Calender year for rule</param>
        public OBBEBEXTaskModelRunner(int ruleEdition)
            : base(ruleEdition)
        {

            // The flag is set when NauticusRules equals "True" exactly. A value such as "true", or
            // a missing key, leaves it false and falls through to the next check.
            var buildType = ConfigurationManager.AppSettings.Get("NauticusRules");
            var build = false;
            if (buildType != null && buildType == "True")
            {
                build = true;
            }
            if (!build)
            {
                // Any RunGenericControlTest value other than the empty string also sets the flag.
                if (PluginServiceConfig.RunGenericControlTest != "")
                    build = true;
            }


            // The rudder client is loaded in both modes, before any of the mode-dependent members.
            RudderClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Rudder.ruleproj",
                "Exported\\CalculateGALRETO_Rudder_Startup.jsx",
                "Exported\\CalculateGALRETO_Rudder_TaskModel.jsx");

            if (!build)
            {
                _prescriptiveReportRunner = new PrescriptiveReportTaskModelRunner(ReportRunner.GALRETO_Prescriptive());
                _trvBhdReportRunner = new TransverseBulkheadReportTaskModelRunner(ReportRunner.GALRETO_TrvBhd());
                _shearFlowReportRunner = new ShearFlowReportTaskModelRunner(ReportRunner.ShearFlow());
            }
            // Created in both modes and stored in a static, so each constructor call replaces the
            // runner used by the static rudder report method.
            _rudderReportTaskModelRunner = new GenericDataReportTaskModelRunner(ReportRunner.GenericDataReport());

            // The members below are assigned only when the flag is off. The aggregation, fatigue,
            // ultimate strength, corrosion, bulkhead aggregation and three report methods
            // therefore need an instance built with the flag off.
            if (!build)
            {
                AggregationClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Aggregation.ruleproj",
                    "Exported\\AggregateGALRETO_Startup.jsx",
                    "Exported\\AggregateGALRETO_TaskModel.jsx");
                FatigueClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Fatigue.ruleproj",
                    "Exported\\CalculateGALRETO_Fatigue_Startup.jsx",
                    "Exported\\CalculateGALRETO_Fatigue_TaskModel.jsx");
                UltimateStrengthClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_HGUltimateStrength.ruleproj",
                    "Exported\\CalculateGALRETO_HGUltimateStrength_Startup.jsx",
                    "Exported\\CalculateGALRETO_HGUltimateStrength_TaskModel.jsx");

                CorrosionCalculationClient = RuleCalculationsClientBase.GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Prescriptive.ruleproj",
                    "Exported\\CalculateGALRETO_Prescriptive_Startup.jsx",
                    "Exported\\CalculateGALRETO_Prescriptive_TaskModel.jsx");

            }
            else
            {
                _shearFlowReportRunner = null;
                _prescriptiveReportRunner = null;
                _trvBhdReportRunner = null;
                AggregationClient = null;
                FatigueClient = null;
                UltimateStrengthClient = null;
                CorrosionCalculationClient = null;
            }
            // Publishes this instance's clients to the statics. UltimateStrengthRuleClient becomes
            // null when the flag is set, because UltimateStrengthClient was left null above.
            PrescritiveRuleClient = PrescriptiveClient;
            UltimateStrengthRuleClient = UltimateStrengthClient;
            // Queued last, after every client and static has been assigned.
            RefreshWorkspace();
        }



        /// <summary>
        /// The task model reads arguments by position: ship, xPosition, cross section and path,
        /// then the property-derived values, then isExtendedOutput and a fixed false. For example,
        /// three property values give a nine-entry array with isExtendedOutput at index 7.
        /// </summary>
        public bool TryInvokePrescriptiveTaskModel(Ship theShip, MCrossSection crossSection,
            string xPosition, string path, bool isExtendedOutput,
            IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            var args = (new object[] { theShip, xPosition, crossSection, path }.Concat(
                    CalcGALRETO_Prescriptive.GetEntryTaskArgumentsFromProperties(properties)))
                .Concat(new object[]
                {
                    isExtendedOutput, false
                }).ToArray();

            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
                "CGALRETO_Prescriptive_PrescriptiveTaskModel", args, messageLog);

        }

        /// <summary>
        /// Runs the scantling aggregation on AggregationClient with a fixed true between path and
        /// ship; it does not copy CheckRuleExecutions first.
        /// </summary>
        public bool TryInvokeAggregateScantlingsTaskModel(
            MCrossSection crossSection,
            List<double> xPositionsInmm,
            string path,
            List<double> prescriptiveXPositionsImm, Ship ship,
            MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CGALRETO_Aggregation_AggreagateScantlingTaskModel",
                new object[]
                {
                    crossSection,
                    xPositionsInmm,
                    prescriptiveXPositionsImm,
                    path,
                    true,
                    ship
                }, messageLog);
        }

        /// <summary>
        /// Sends seven values in this order: path, ship, a fixed true, the three flags, then a
        /// fixed false.
        /// </summary>
        public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults, bool anyPrescriptiveResults, bool calcKaKbFactors,
            MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CGALRETO_Aggregation_SummaryMetaData",
                new object[]
                {
                    path,
                    ship,
                    true,
                    anyFatigueResults,
                    anyPrescriptiveResults,
                    calcKaKbFactors,
                    false
                }, messageLog);
        }

        /// <summary>
        /// Unlike the prescriptive task, crossSection comes before xPositionInmm, and nothing
        /// follows the property-derived values.
        /// </summary>
        public bool TryInvokeHullGirderUltimateStrength(Ship Ship, MCrossSection crossSection, string xPositionInmm,
            string HDF5Path, bool ExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
            MessageLog messageLog)
        {
            var args = (new object[] { Ship, crossSection, xPositionInmm, HDF5Path, ExtendedOutput }.Concat(
                    CalcGALRETO_GlobalULS.GetEntryTaskArgumentsFromProperties(properties))).ToArray();

            // Copied before each run so the strength client follows the prescriptive client's
            // current setting.
            UltimateStrengthClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(UltimateStrengthClient,
                "CGALRETO_HGUltimateStrength_HullGirderUltimateStrength", args, messageLog);
        }
        /// <summary>
        /// Starts with the x position string rather than the ship. Then come cross section, ship
        /// and path, the property-derived values, and finally isExtendedOutput.
        /// </summary>
        public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection, string xPositionString, string HDF5Path, bool isExtendedOutput,
                IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            var args = (new object[] { xPositionString, crossSection, ship, HDF5Path }.Concat(
                CalcGALRETO_Fatigue.GetEntryTaskArgumentsFromProperties(properties))
        .Concat(new object[]
        {
            isExtendedOutput
        })).ToArray();

            FatigueClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(FatigueClient,
                "CGALRETO_Fatigue_FatigueCalculation", args, messageLog);
        }
        /// <summary>
        /// The message log is passed twice, as the third task argument and as RunTaskModel's own
        /// log. The x position goes last as a double, and extendedOutput is not forwarded.
        /// </summary>
        public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection, double xPositionInmm, string path, bool extendedOutput,
          MessageLog messageLog)
        {

            var args = new object[] { ship, crossSection, messageLog, path, xPositionInmm };
            CorrosionCalculationClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(CorrosionCalculationClient,
                "CGALRETO_Prescriptive_CorrosionAddition", args, messageLog);
        }

        /// <summary>
        /// Runs the panel calculation on PrescriptiveClient itself, so there is no setting to copy;
        /// the frame position string goes last without conversion.
        /// </summary>
        public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart pcStructurePart, string framePos, string HDF5Path, bool isExtendedOutput,
                   MessageLog messageLog)
        {
            object[] args =
                new object[] { pcStructurePart, ship, HDF5Path, isExtendedOutput, framePos }.ToArray();

            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
                "CGALRETO_Prescriptive_OBBEBEX_PanelCalc_Prescriptive", args, messageLog);
        }

        /// <summary>
        /// Aggregates bulkhead results on AggregationClient from ship, part, x positions and path.
        /// </summary>
        public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart, List<double> xPositionsInmm, string HDF5Path,
        MessageLog messageLog)
        {

            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient,
                "CGALRETO_Aggregation_AggregateTrvBhdTaskModel", new object[] { ship, pcStructurePart, xPositionsInmm, HDF5Path },
                messageLog);
        }

        /// <summary>
        /// Converts the frame number string to a position with the ship's frame table and writes
        /// under a group named after the cross section. For example, if GetCrossSectionName returns
        /// CS1, the group is Summary/CS1.
        /// </summary>
        public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip,
          MCrossSection crossSection,
          string xPosition, string path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
          MessageLog messageLog)
        {
            var xPos = theShip.FrameTable.GetPosOfFrameNo(xPosition);
            var group = $"Summary/{crossSection.GetCrossSectionName()}";

            // The messages are copied into a RuleErrorList before the task runs, so messages the
            // task itself adds to messageLog are not part of what it writes.
            var messages = new RuleErrorList();
            foreach (var message in messageLog)
            {
                messages.Add(message);
            }

            var args = new object[] { messages, path, xPos, group };

            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
                "CGALRETO_Prescriptive_WriteMessagesToHDF5TaskModel", args, messageLog);
        }

        /// <summary>
        /// Same as the cross-section version, except the group name comes from the structure part's
        /// Name.
        /// </summary>
        public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship,
            IPcStructurePart structurePart,
        string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
        {
            var xPos = ship.FrameTable.GetPosOfFrameNo(framePos);
            var group = $"Summary/{structurePart.Name}";

            var messages = new RuleErrorList();
            foreach (var message in messageLog)
            {
                messages.Add(message);
            }

            var args = new object[] { messages, HDF5Path, xPos, group };

            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient,
                "CGALRETO_Prescriptive_WriteMessagesToHDF5TaskModel", args, messageLog);
        }

        public bool TryRunPrescriptiveReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
            GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<PrescriptiveReportContent> contentSelection, List<GenericWordReportElement> resultStatusPlotElementList,
          Dictionary<string, object> variables)
        {
            // Delegates to the prescriptive report runner, which exists only when the build flag
            // was off.
            return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
        }



        /// <summary>
        /// Static, so it uses the runner stored by the latest constructor. With rudderName Aft, the
        /// report name is ReportRudder_Aft, built from RepTmpl_RudderReport.docx in the rudder
        /// template folder.
        /// </summary>
        public static bool TryRunRudderReportTaskModelRunner(string rudderName, Ship ship, string[] rudderData,
          Dictionary<string, object> iTableList)
        {
            var repName = "ReportRudder_" + rudderName;
            string fileLocation = "/RuleBase/GALRETO/ReportTemplates/Rudder";
            string fileTemplate = "RepTmpl_RudderReport.docx";

            return _rudderReportTaskModelRunner.MakeReport(repName, fileLocation, fileTemplate, ship, rudderData, iTableList);

        }


        public bool TryRunShearFlowReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
           bool isGrossSection, bool areCutoutsSubstracted)
        {
            // Delegates to the shear flow report runner, which is null when the build flag was
            // set.
            return _shearFlowReportRunner.MakeReport(fileName, crossSectionResults, isGrossSection, areCutoutsSubstracted);
        }


        public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults,
           IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
        {
            // Delegates to the bulkhead report runner, which is null when the build flag was set.
            return _trvBhdReportRunner.MakeReport(fileName, transverseBulkheadResults, contentSelection, variables);
        }
    }
}
