/*
 * Builds the template variables for a shear-flow report from a set of cross-section results and
 * passes them to a runner. Each constructor sets only one of the two runner fields, and MakeReport
 * uses the ReportRunner when it is present. That runner receives only each result's Results, while
 * the RootTaskModelRunner gets the full results. Before the variables are built, every section is
 * registered on the ship of the first result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.TaskModel
{
    public class ShearFlowReportTaskModelRunner
    {
        private readonly ReportRunner _reportRunner;
        private readonly RootTaskModelRunner _rootTaskModelRunner;
        public ShearFlowReportTaskModelRunner(ReportRunner reportRunner)
        {
            _reportRunner = reportRunner;
        }

        public ShearFlowReportTaskModelRunner(RuleService ruleService, string startupScriptRelativePath)
        {
            _rootTaskModelRunner = new RootTaskModelRunner(ruleService, startupScriptRelativePath);
        }

        public bool MakeReport(string reportFileFullPath, IEnumerable<CrossSectionResult> crossSectionResults, bool isGrossSection, bool areCutoutsSubstracted)
        {
            // The input is materialised once so it is not enumerated repeatedly. An empty input
            // makes First throw InvalidOperationException.
            var sectionResults = crossSectionResults as CrossSectionResult[] ?? crossSectionResults.ToArray();
            var ship = sectionResults.First().Ship;

            // Each section is added to the first result's ship at its own frame position, whatever
            // the ship of that result is.
            foreach (var crossSectionResult in sectionResults)
            {
                ship.CrossSections.AddCrossectionAtPos(crossSectionResult.CrossSection, crossSectionResult.FramePos);
            }

            // A gross section gets a corrosion fraction of 0 and the label "gross", and a net one
            // gets 50 and "i-n50". CreationDate uses a 12-hour clock with an AM/PM designator. The
            // two HSLC flags are always opposites.
            var variables = new Dictionary<string, object>
                {
                    {"ProgVerName", ConfigurationManager.AppSettings["StatusBarName"]},
                    {"ShipId", ship.IdData.ShipID},
                    {"FrameNos", sectionResults.Select(a => a.FramePos).ToArray()},
                    {"ReportFile", reportFileFullPath},
                    {"globalCorrosionFraction", isGrossSection? 0d : 50d},
                    {"cutOutSubtracted", areCutoutsSubstracted},
                    {"thicknessString", isGrossSection ? "gross" : "i-n50"},
                    {"CreationDate", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt")},
                    {"rev", ship.ApplicableRules.RuleEdition},
                    {"isHSLC", ship.CsisShip.ShipData.IsOBBEBEX_HSLC()},
                    {"isNotHSLC", !ship.CsisShip.ShipData.IsOBBEBEX_HSLC()},
                };
            if (_reportRunner != null)
            {
                return _reportRunner.Run(reportFileFullPath, ship,
                    sectionResults.Select(a => a.Results).ToArray(), variables);
            }
            else
            {
                return _rootTaskModelRunner.Run(reportFileFullPath, ship, sectionResults, variables);
            }
        }
    }
}
