/*
 * Assembles the variables for a transverse bulkhead report and passes them to one of two runners,
 * chosen as in the constructors. If a current workspace is available, it reads the bulkhead girder
 * positions and every modeled TransverseBulkheadPart from it, and flags the parts that have a
 * result with the same name. It then writes ship, frame, position, panel and content-selection
 * data into the variable dictionary. The selected content tree is flattened into leaves by a
 * recursive walk.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Report.ObjectModel;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    public class TransverseBulkheadReportTaskModelRunner
    {
        private readonly ReportRunner _reportRunner;
        private readonly RootTaskModelRunner _rootTaskModelRunner;

        /// <summary>
        /// This is resolved once per instance. When there is no current container it is null, and
        /// the girder and modeled-position lists then stay empty.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current?.Resolve<IWorkspaceService>();

        public TransverseBulkheadReportTaskModelRunner(ReportRunner reportRunner)
        {
            _reportRunner = reportRunner;
        }

        public TransverseBulkheadReportTaskModelRunner(RuleService ruleService, string startupScriptRelativePath)
        {
            _rootTaskModelRunner = new RootTaskModelRunner(ruleService, startupScriptRelativePath);
        }

        public bool MakeReport(string reportFileFullPath, IEnumerable<TransverseBulkheadResult> transverseBulkheadResults,
            IEnumerable<GenericWordReportElement> contentSelection, Dictionary<string, object> variables)
        {
            // The input is materialised once. An empty input throws later, at First, after the
            // workspace scan has run.
            var results = transverseBulkheadResults as TransverseBulkheadResult[] ??
                          transverseBulkheadResults.ToArray();
            var girderPositions = new List<GirderPosition>();
            var modeledTrvBhdPositions = new List<XPosReport>();

            if (_workspaceService != null && _workspaceService.CurrentWorkspace != null)
            {
                var gbs = _workspaceService.CurrentWorkspace.Items.OfType<GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model.GirdersAndBulkheads>().FirstOrDefault();
                // Only locations that have a bulkhead are kept, sorted by Meter ascending. With no
                // GirdersAndBulkheads item, gbs is null and girderPositions becomes null rather
                // than empty, so null is what goes into GirderPositions.
                girderPositions =
                    gbs?.GirderPositions.Locations.Where(pos => pos.HasBulkhead).OrderBy(pos => pos.Meter).ToList();

                var plugWs = _workspaceService.CurrentWorkspace;
                if (plugWs != null)
                {
                    double tempx = 0;
                    string tempFrame = null;
                    string tempname = null;
                    for (var i = 0; i < plugWs.Children.Count; i++)
                    {
                        if (!(plugWs.Children[i] is TransverseBulkheadPart)) continue;
                        var plug = (TransverseBulkheadPart)plugWs.Children[i];
                        plug.GetGeneralData(out tempname, out tempFrame, out tempx);
                        var hascalc = false;
                        // A part counts as calculated when any result has the same Name, so
                        // matching is by name only.
                        for (var j = 0; j < results.Length; j++)
                            if (tempname == results[j].Name)
                                hascalc = true;
                        // One entry is added per modeled part, in the workspace's child order.
                        modeledTrvBhdPositions.Add(new XPosReport(tempname, tempFrame, tempx, hascalc));
                    }
                }
            }

            var transverseBulkheadParts = results.Select(a => a.TransverseBulkheadPart).ToList<IPcStructurePart>();
            var ship = results.First().Ship;
            // A caller-supplied dictionary is changed in place, and the keys set below overwrite
            // any of the caller's values with the same name.
            if (variables == null)
            {
                variables = new Dictionary<string, object>();
            }

            variables["ProgVerName"] = ConfigurationManager.AppSettings["StatusBarName"];
            variables["ShipId"] = ship.IdData.ShipID;
            // Duplicate frames collapse, so two results at one frame give a single entry.
            variables["FrameNos"] = results.Select(a => a.FramePos).Distinct().ToArray();
            variables["ReportFile"] = reportFileFullPath;
            // With no content selection this is an empty array, not null.
            variables["TrvBhdNames"] = contentSelection?.Select(a => a.Name).Distinct().ToArray() ?? Array.Empty<string>();
            // Calculated positions always carry a false flag, unlike the modeled ones.
            variables["CalcTrvBhdPositions"] = results.Select(a => new XPosReport(a.Name, a.FramePos, a.XPositionInmm, false)).ToArray();
            variables["ModeledTrvBhdPositions"] = modeledTrvBhdPositions.ToArray();
            // This is the union of panel script ids across all parts, without duplicates.
            variables["PanelScriptIds"] = results.SelectMany(a => a.TransverseBulkheadPart.PcPanels).Select(a => a.ScriptId).Distinct().ToArray();
            variables["PcStructureParts"] = transverseBulkheadParts;
            // Only frames with at least one successful TransverseBulkhead analysis are included.
            variables["posTrvBhd"] =
                GetCalculatedPositionsArray(results, CrossSectionAnalysisType.TransverseBulkhead);
            variables["GirderPositions"] = girderPositions;
            variables["CreationDate"] = DateTime.Now.ToString("MM/dd/yyyy hh:mm tt");
            // ContentSelection and ContentRoots are set only when a selection was given.
            if (contentSelection != null)
            {
                var leaveCNodes = new List<WordReportContentLeaf>();
                GetReportContentLeaves(contentSelection, leaveCNodes);
                variables["ContentSelection"] = leaveCNodes.ToArray();
                // Each top-level element becomes a root leaf with all three flags false, keeping
                // its path and plot file.
                var cs = new List<WordReportContentLeaf>();
                foreach (var el in contentSelection)
                    cs.Add(new WordReportContentLeaf(false, false, false, el.Path, el.PlotFile));
                variables["ContentRoots"] = cs.ToArray();
            }

            if (_reportRunner != null)
            {
                return _reportRunner.Run(reportFileFullPath, ship,
                    results.Select(a => a.Results).ToArray(), variables
                );
            }
            else
            {
                return _rootTaskModelRunner.Run(reportFileFullPath, ship, results, variables);
            }
        }

        /// <summary>
        /// For each result, FramePos is emitted once per matching successful analysis and then made
        /// distinct. A result with two such analyses adds its frame twice, and Distinct reduces
        /// that to one.
        /// </summary>
        private static string[] GetCalculatedPositionsArray(
            IEnumerable<TransverseBulkheadResult> results,
            CrossSectionAnalysisType analysisType)
        {
            return results.SelectMany(result =>
                    result.Analyses.AsEnumerable()
                        .Where(a => a.AnalysisType == analysisType)
                        .Where(a => a.AnalysisStatus == AnalysisStatusEnum.Successful)
                        .Select(_ => result.FramePos)
                )
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// The walk is depth-first and keeps document order. A node with null or empty Children is
        /// a leaf, and it is added only if IsSelected or IsSelectedPlot is true, with null counting
        /// as false. Inner nodes are never added themselves, whatever their selection, and their
        /// children are walked instead.
        /// </summary>
        private void GetReportContentLeaves(IEnumerable<GenericWordReportElement> contentSelection,
            List<WordReportContentLeaf> leaves)
        {
            foreach (var leave in contentSelection)
            {
                if (leave.Children == null || leave.Children.Count == 0)
                {
                    if (leave.IsSelected == true || leave.IsSelectedPlot == true)
                    {
                        var leafReport = new WordReportContentLeaf(leave.IsSelected == true,
                            leave.IsSelectedPlot == true, leave.IsSummary, leave.Path, leave.PlotFile);
                        leaves.Add(leafReport);
                    }
                }
                else
                {
                    GetReportContentLeaves(leave.Children, leaves);
                }
            }
        }
    }
}
