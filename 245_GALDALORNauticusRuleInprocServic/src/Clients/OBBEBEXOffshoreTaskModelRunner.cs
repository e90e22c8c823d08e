/*
 * Runs GALRETO offshore rule calculations and reports through in-process rule clients that are all
 * built from the GALRETO rulebase for the given rule edition. The constructor creates rudder,
 * corrosion, aggregation, fatigue and ultimate strength clients. It also creates report runners
 * for prescriptive, transverse bulkhead, shear flow and rudder reports. The rudder client is
 * stored on OBBEBEXTaskModelRunner and the rudder report runner in a static property, so both are
 * shared beyond a single instance. Each invoking method assembles positional arguments in the
 * order its task model expects and passes them to TaskModelHelper.RunTaskModel. The fatigue,
 * ultimate strength and corrosion calls first copy CheckRuleExecutions from the prescriptive
 * client. The two message-writing methods copy the message log into a RuleErrorList and send it to
 * a "Summary/" target path.
 */
using System.Collections.Generic;
using System.Linq;
using Weldetec.TaskExecution;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Sesam.Commons.ApplicationCore;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.RuleInprocService.Clients
{
    public class OBBEBEXOffshoreTaskModelRunner : OBBEBEXClient, ITaskModelRunner
    {
        private const string RulebasePath = @"Rulebase\GALRETO";
        private readonly PrescriptiveReportTaskModelRunner _prescriptiveReportRunner;
        private readonly ShearFlowReportTaskModelRunner _shearFlowReportRunner;
        private readonly TransverseBulkheadReportTaskModelRunner _trvBhdReportRunner;

        public RuleInprocClient UltimateStrengthClient { get; }
        public RuleInprocClient FatigueClient { get; }
        public RuleInprocClient AggregationClient { get; }
        public RuleInprocClient CorrosionCalculationClient { get; }

        private static GenericDataReportTaskModelRunner _rudderReportTaskModelRunner
        {
            get;
            set;
        }

        public OBBEBEXOffshoreTaskModelRunner(int ruleEdition)
            : base(ruleEdition)
        {

            // Assigns a static property on another class, so constructing this runner also
            // replaces the rudder client seen through OBBEBEXTaskModelRunner.
            OBBEBEXTaskModelRunner.RudderClient = GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Rudder.ruleproj", @"Exported\CalculateGALRETO_Rudder_Startup.jsx", @"Exported\CalculateGALRETO_Rudder_TaskModel.jsx");
            // Corrosion additions come from the GALRETO_Prescriptive project, which matches the
            // CGALRETO_Prescriptive_CorrosionAddition task model name used in
            // TryInvokeCorrosionCalcTaskModel.
            CorrosionCalculationClient = GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Prescriptive.ruleproj", @"Exported\CalculateGALRETO_Prescriptive_Startup.jsx", @"Exported\CalculateGALRETO_Prescriptive_TaskModel.jsx");
            _rudderReportTaskModelRunner = new GenericDataReportTaskModelRunner(ReportRunner.GenericDataReport());

            _prescriptiveReportRunner = new PrescriptiveReportTaskModelRunner(ReportRunner.GALRETO_Prescriptive());
            _trvBhdReportRunner = new TransverseBulkheadReportTaskModelRunner(ReportRunner.GALRETO_TrvBhd());
            _shearFlowReportRunner = new ShearFlowReportTaskModelRunner(ReportRunner.ShearFlow());

            AggregationClient = GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Aggregation.ruleproj", @"Exported\AggregateGALRETO_Startup.jsx", @"Exported\AggregateGALRETO_TaskModel.jsx");
            FatigueClient = GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_Fatigue.ruleproj", @"Exported\CalculateGALRETO_Fatigue_Startup.jsx", @"Exported\CalculateGALRETO_Fatigue_TaskModel.jsx");
            UltimateStrengthClient = GetRuleInprocClient(RulebasePath, ruleEdition, "GALRETO_HGUltimateStrength.ruleproj", @"Exported\CalculateGALRETO_HGUltimateStrength_Startup.jsx", @"Exported\CalculateGALRETO_HGUltimateStrength_TaskModel.jsx");
        }

        /// <summary>
        /// Unlike the RU_NAV runner, this passes the caller's isExtendedOutput flag and then a
        /// trailing false. With two property-derived arguments the array holds eight items: four
        /// fixed, two derived, then the two flags.
        /// </summary>
        public bool TryInvokePrescriptiveTaskModel(Ship theShip, MCrossSection crossSection, string xPosition, string path, bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
                                                   MessageLog messageLog)
        {
            object[] taskModelArgs = new object[] { theShip, xPosition, crossSection, path }.Concat(CalcGALRETO_Prescriptive.GetEntryTaskArgumentsFromProperties(properties)).Concat(new object[]
            {
                isExtendedOutput, // TSK_IsExtendedOutput
                false
            }).ToArray();
            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CGALRETO_Prescriptive_PrescriptiveTaskModel", taskModelArgs, messageLog);
        }

        public bool TryInvokeAggregateScantlingsTaskModel(MCrossSection crossSection, List<double> xPositionsInmm, string path,
                                                          List<double> prescriptiveXPositionsInmm, Ship ship, MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CGALRETO_Aggregation_AggreagateScantlingTaskModel",
                                                        new object[]
                                                        {
                                                            crossSection, xPositionsInmm, prescriptiveXPositionsInmm, path, true, // TSK_ExtendedOutputIsRequired
                                                            ship
                                                        }, messageLog);
        }

        /// <summary>
        /// All three result flags are forwarded after path, ship and a fixed true, followed by a
        /// trailing false, which makes seven arguments.
        /// </summary>
        public bool TryInvokeWriteMetaDataTaskModel(Ship ship, string path, bool anyFatigueResults, bool anyPrescriptiveResults, bool calcKaKbFactors, MessageLog messageLog)
        {
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CGALRETO_Aggregation_SummaryMetaData", new object[]
            {
                path, ship, true, // TSK_ExtendedOutputIsRequired
                anyFatigueResults, anyPrescriptiveResults, calcKaKbFactors, false
            }, messageLog);
        }

        public bool TryInvokeHullGirderUltimateStrength(Ship Ship, MCrossSection crossSection, string xPositionInmm, string HDF5Path, bool ExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties,
                                                        MessageLog messageLog)
        {
            var taskModelArgs = new object[] { Ship, crossSection, xPositionInmm, HDF5Path, ExtendedOutput }.Concat(CalcGALRETO_GlobalULS.GetEntryTaskArgumentsFromProperties(properties)).ToArray();
            UltimateStrengthClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(UltimateStrengthClient, "CGALRETO_HGUltimateStrength_HullGirderUltimateStrength", taskModelArgs, messageLog);
        }

        public bool TryInvokeFatigueTaskModel(Ship ship, MCrossSection crossSection, string xPositionString, string HDF5Path,
                                              bool isExtendedOutput, IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            // The position string comes first here, followed by crossSection, ship and HDF5Path.
            // This order differs from the prescriptive call and must match the fatigue task
            // model's signature.
            var taskModelArgs = new object[] { xPositionString, crossSection, ship, HDF5Path }.Concat(CalcGALRETO_Fatigue.GetEntryTaskArgumentsFromProperties(properties)).Concat(new object[]
            {
                isExtendedOutput
            }).ToArray();
            // Copied on every call so that a change to the prescriptive client's setting takes
            // effect before this run starts.
            FatigueClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(FatigueClient, "CGALRETO_Fatigue_FatigueCalculation", taskModelArgs, messageLog);
        }

        public bool TryInvokeCorrosionCalcTaskModel(Ship ship, MCrossSection crossSection, double xPositionInmm, string path, bool extendedOutput,
                                                    MessageLog messageLog)
        {
            // The message log goes both into the argument list and into RunTaskModel as the log.
            // The position is a number here rather than a frame string.
            var taskModelArgs = new object[]
            {
                ship, crossSection, messageLog, path, xPositionInmm
            };
            CorrosionCalculationClient.RuleService.CheckRuleExecutions = PrescriptiveClient.RuleService.CheckRuleExecutions;
            return Calculations.TaskModelHelper.RunTaskModel(CorrosionCalculationClient, "CGALRETO_Prescriptive_CorrosionAddition", taskModelArgs, messageLog);
        }

        public bool TryInvokeTransverseBulkheadTaskModel(Ship ship, IPcStructurePart pcStructurePart, string framePos, string HDF5Path, bool isExtendedOutput, MessageLog messageLog)
        {
            // Runs on the prescriptive client rather than a dedicated bulkhead client. The
            // argument order is structure part, ship, HDF5 path, output flag, frame position.
            var taskModelArgs = new object[] { pcStructurePart, ship, HDF5Path, isExtendedOutput, framePos }.ToArray();
            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CGALRETO_Prescriptive_OBBEBEX_PanelCalc_Prescriptive", taskModelArgs, messageLog);
        }

        public bool TryInvokeAggregateTrvBhdTaskModel(Ship ship, IPcStructurePart pcStructurePart, List<double> xPositionsInmm, string HDF5Path, MessageLog messageLog)
        {
            // Aggregates the bulkhead results at the given positions into the same HDF5 file on
            // the aggregation client.
            return Calculations.TaskModelHelper.RunTaskModel(AggregationClient, "CGALRETO_Aggregation_AggregateTrvBhdTaskModel", new object[] { ship, pcStructurePart, xPositionsInmm, HDF5Path }, messageLog);
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModel(Ship theShip, MCrossSection crossSection, string xPosition, string path, bool isExtendedOutput,
                                                          IEnumerable<KeyValuePair<string, object>> properties, MessageLog messageLog)
        {
            // Converts the frame number text into a longitudinal position through the ship's frame
            // table before it goes to the task model.
            var xPositionMm = theShip.FrameTable.GetPosOfFrameNo(xPosition);
            // For a cross section named "CS1", the messages are written under "Summary/CS1".
            var targetPath = @"Summary/" + crossSection.GetCrossSectionName();
            var allMessages = new RuleErrorList();
            // The snapshot is taken before the run, so any messages this task model adds to
            // messageLog are not part of what it writes.
            foreach (Message message in messageLog)
                allMessages.Add(message);
            var taskModelArgs = new object[] { allMessages, path, xPositionMm, targetPath}.ToArray();
            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CGALRETO_Prescriptive_WriteMessagesToHDF5TaskModel", taskModelArgs, messageLog);
        }

        public bool TryInvokeWriteMessagesToHDF5TaskModelTrvBhd(Ship ship, IPcStructurePart structurePart, string framePos, string HDF5Path,
                                                                bool isExtendedOutput, MessageLog messageLog)
        {
            // Same as the cross-section variant, but the target path comes from the structure
            // part's Name and the position from framePos.
            var xPositionMm = ship.FrameTable.GetPosOfFrameNo(framePos);
            var targetPath = @"Summary/" + structurePart.Name;
            var allMessages = new RuleErrorList();
            foreach (Message message in messageLog)
                allMessages.Add(message);
            var taskModelArgs = new object[] { allMessages, HDF5Path, xPositionMm, targetPath }.ToArray();
            return Calculations.TaskModelHelper.RunTaskModel(PrescriptiveClient, "CGALRETO_Prescriptive_WriteMessagesToHDF5TaskModel", taskModelArgs, messageLog);
        }

        public bool TryRunPrescriptiveReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults, ObservableList<PrescriptiveReportContent> contentSelection,
                                                      List<GenericWordReportElement> resultStatusPlotElementList, Dictionary<string, object> variables)
        {
            return _prescriptiveReportRunner.MakeReport(fileName, crossSectionResults, contentSelection, resultStatusPlotElementList, variables);
        }

        public bool TryRunShearFlowReportTaskModel(string fileName, IEnumerable<CrossSectionResult> crossSectionResults,
                                                   bool isGrossSection, bool areCutoutsSubstracted)
        {
            return _shearFlowReportRunner.MakeReport(fileName, crossSectionResults, isGrossSection, areCutoutsSubstracted);
        }

        /// <summary>
        /// Static, so it needs an instance to have been constructed first to set the report runner.
        /// A rudder named "Aft" gives the report name "ReportRudder_Aft". The template folder and
        /// file name are fixed.
        /// </summary>
        public static bool TryRunRudderReportTaskModelRunner(string rudderName, Ship ship, string[] rudderData, Dictionary<string, object> iTableList)
        {
            var reportName = "ReportRudder_" + rudderName;
            var reportTemplatePath = @"/RuleBase/GALRETO/ReportTemplates/Rudder";
            var templateFileName = "RepTmpl_RudderReport.docx";
            return _rudderReportTaskModelRunner.MakeReport(reportName, reportTemplatePath, templateFileName, ship, rudderData, iTableList);
        }

        /// <summary>
        /// Delegates to the GALRETO_TrvBhd report runner created in the constructor and returns its
        /// success flag.
        /// </summary>
        public bool TryRunTransverseBulkheadReportTaskModel(string fileName, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults,
                                                            IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
        {
            return _trvBhdReportRunner.MakeReport(fileName, transverseBulkheadResults, contentSelection, variables);
        }
    }
}
