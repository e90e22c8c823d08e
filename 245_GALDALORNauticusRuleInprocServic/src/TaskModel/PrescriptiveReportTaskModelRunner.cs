/*
 * Builds the variable dictionary that a Word report task reads, then passes it with the ship and
 * results to one of two runners. MakeReport reads bulkhead girder positions from the current
 * workspace and adds every cross section to the first result's ship. It then fills the variables
 * with identifiers, per-analysis frame positions, content option flags and the selected plot
 * leaves. Each constructor sets only one of the two runner fields, and MakeReport calls
 * ReportRunner when that field is set, else RootTaskModelRunner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.RuleInprocService.Calculations;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    public class PrescriptiveReportTaskModelRunner
    {
        /// <summary>
        /// Null when ServiceContainer.Current is null. MakeReport then leaves the girder position
        /// list empty instead of failing.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current?.Resolve<IWorkspaceService>(); private readonly RootTaskModelRunner _rootTaskModelRunner;
        private readonly ReportRunner _reportRunner;

        /// <summary>
        /// The RootTaskModelRunner constructor throws ApplicationException if the startup script is
        /// missing. _reportRunner stays null, so MakeReport takes the root runner branch.
        /// </summary>
        public PrescriptiveReportTaskModelRunner(RuleService ruleService, string startupScriptRelativePath)
        {
            _rootTaskModelRunner = new RootTaskModelRunner(ruleService, startupScriptRelativePath);
        }

        /// <summary>
        /// _rootTaskModelRunner stays null, so MakeReport relies on this runner being non-null.
        /// </summary>
        public PrescriptiveReportTaskModelRunner(ReportRunner cSRH_Prescriptive)
        {
            _reportRunner = cSRH_Prescriptive;
        }

        /// <summary>
        /// Writes into the caller's variables dictionary and into the first result's
        /// Ship.CrossSections. An empty crossSectionResults makes First() throw
        /// InvalidOperationException. Returns whatever the chosen runner returns.
        /// </summary>
        public bool MakeReport(string reportFileFullPath, IEnumerable<CrossSectionResult> crossSectionResults, GALDALOR.Sesam.Commons.ApplicationCore.ObservableList<PrescriptiveReportContent> contentSelection, List<GenericWordReportElement> resultStatusPlotElementList, Dictionary<string, object> variables)
        {
            // Find the object carrying the girder positions and take just the list with positions.
            //Get girder positions with bulkheads
            var GP = new List<GirderPosition>();
            {
                if (_workspaceService != null && _workspaceService.CurrentWorkspace != null)
                {
                    // Only the first GirdersAndBulkheads item counts. Its locations are filtered
                    // to those with a bulkhead and sorted by Meter, e.g. bulkheads at 12.0 and 3.0
                    // plus a plain girder at 5.0 give [3.0, 12.0].
                    var GBPLatest = _workspaceService.CurrentWorkspace.Items.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                    if (GBPLatest != null)
                        GP = GBPLatest.GirderPositions.Locations.Where(pos => pos.HasBulkhead).OrderBy(pos => pos.Meter).ToList();
                }
            }

            // Re-create the Cross Sections
            // The merged Ship.CrossSections contains all CS from all results
            var resultsArray = crossSectionResults as CrossSectionResult[] ?? crossSectionResults.ToArray();
            // All results share the first result's ship, so the cross sections of every result end
            // up merged into that one object.
            var ship = (resultsArray).First().Ship;
            foreach (var _var in resultsArray)
                 ship.CrossSections.AddCrossectionAtPos(_var.CrossSection, _var.FramePos);

            // A supplied dictionary is reused, so the fixed keys below overwrite any caller values
            // with the same names.
            if (variables == null)
                variables = new Dictionary<string, object>();

            variables["ProgVerName"] = System.Configuration.ConfigurationManager.AppSettings["StatusBarName"];
            variables["ShipId"] = ship.IdData.ShipID;
            variables["FrameNos"] = resultsArray.Select(a => a.FramePos).ToArray();
            variables["ReportFile"] = reportFileFullPath;
            // Each array lists the frame positions that have a successful analysis of that type,
            // built by GetCalculatedPositionsArray.
            variables["posPresc"] = GetCalculatedPositionsArray(resultsArray, CrossSectionAnalysisType.Prescriptive);
            variables["posHULS"] = GetCalculatedPositionsArray(resultsArray, CrossSectionAnalysisType.UltimateStrength);
            variables["posFat"] = GetCalculatedPositionsArray(resultsArray, CrossSectionAnalysisType.Fatigue);
            variables["GirderPositions"] = GP;
            variables["CreationDate"] = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");

            if (contentSelection != null)
            {
                // Each item with a non-empty Id becomes a bool flag under that Id. A later item
                // with the same Id overwrites an earlier one.
                foreach (var x in contentSelection)
                {
                    if (!string.IsNullOrEmpty(x.Id))
                        variables[x.Id] = x.IsChecked;
                }
                // These casts need optStrucRuleReq, optRuleReqRes and optResultStatusPlots to be
                // present as bools, else they throw. With StrucRuleReq=true, RuleReqRes=false and
                // Plots=true, "below" is true and "all" is false. The two flags can never both be
                // true.
                variables["optResultStatusPlotsAtBelowRequirements"] =
                    (bool)variables["optStrucRuleReq"] && !(bool)variables["optRuleReqRes"] && (bool)variables["optResultStatusPlots"];
                variables["optResultStatusPlotsAtAll"] =
                    (bool)variables["optRuleReqRes"] && (bool)variables["optResultStatusPlots"];

            }

            if (resultStatusPlotElementList != null)
            {
                var leaves = new List<WordReportContentLeaf>();
                // Flattens the element tree into the selected leaves, in depth-first order.
                GetReportContentLeaves(resultStatusPlotElementList, leaves);

                variables["ResultStatusPlotElementList"] = leaves.ToArray();
            }



            if (_reportRunner != null)
            {
                // ReportRunner gets only each result's storage, while the root runner below gets
                // the full results.
                return _reportRunner.Run(reportFileFullPath, ship, resultsArray.Select(a => a.Results).ToArray(), variables);
            }
            else
            {
                return _rootTaskModelRunner.Run(reportFileFullPath, ship, resultsArray, variables);
            }
        }

        /// <summary>
        /// Walks the tree depth-first and adds only childless elements that have IsSelected or
        /// IsSelectedPlot true, where null counts as false. The selection flags of parent elements
        /// are ignored.
        /// </summary>
        private void GetReportContentLeaves(IEnumerable<GenericWordReportElement> ResultStatusPlotLeaves, List<WordReportContentLeaf> leaves)
        {
            foreach (var iterLeaf in ResultStatusPlotLeaves)
            {
                if (iterLeaf.Children == null || iterLeaf.Children.Count == 0)
                {
                    if(!iterLeaf.IsSelected.GetValueOrDefault() && !iterLeaf.IsSelectedPlot.GetValueOrDefault())
                        continue;
                    var newLeaf = new WordReportContentLeaf(iterLeaf.IsSelected.GetValueOrDefault(), iterLeaf.IsSelectedPlot.GetValueOrDefault(), iterLeaf.IsSummary, iterLeaf.Path, iterLeaf.PlotFile);
                    leaves.Add(newLeaf);
                }
                else
                    GetReportContentLeaves(iterLeaf.Children, leaves);
            }
        }

        /// <summary>
        /// Each successful analysis of the given type yields its result's FramePos, and Distinct
        /// removes repeats. For example, two successful Prescriptive analyses at one frame and a
        /// failed one at another give a single entry.
        /// </summary>
        private static string[] GetCalculatedPositionsArray(IEnumerable<CrossSectionResult> results, CrossSectionAnalysisType analysisType)
        {//for selection inside GALDALOR word report

            return (results.SelectMany(result => (result.Analyses).AsEnumerable()
                .Where(a => a.AnalysisType == analysisType)
                .Where(a => a.AnalysisStatus == AnalysisStatusEnum.Successful)
                .Select(_ => result.FramePos)))
                .Distinct()
                .ToArray();
        }
    }
}
