/*
 * Tests stability rule checks with one hand-built criterion. Check judges a minimum metacentric
 * height for one load case and packs the outcome into load-case results. Those results are stored
 * per analysis in a StabilityRuleCheck and read back by tab. A rule check whose analysis has not
 * run reports failure and stores nothing.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityRuleCheckTests
    {
        // A rule asking for a metacentric height of at least 0.15 m.
        private class MinimumGm : StabilityCriterionDefinition
        {
            /// <summary>
            /// Returns no result, because Check sets the values and the verdict on the criterion
            /// itself rather than through this method.
            /// </summary>
            protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion, IStabilityRuleContext context) => null;
        }

        /// <summary>
        /// Worked case: gm 0.1 against the required 0.15 makes the delegate return Bad, so the load
        /// case is not fulfilled, and gm 0.2 returns Good. With relevant false, the criterion is
        /// marked not relevant instead of being compared.
        /// </summary>
        private static StabilityRuleCheckLoadCaseResults Check(StabilityAnalysisLoadCaseResults loadCase, double gm, bool relevant = true)
        {
            var context = new StabilityRuleCheckContext(null, null);
            var criterion = context.CreateCriterion(new MinimumGm());
            // Computed and required values share the name "GM" and the quantity "Length", pairing
            // them as one comparison.
            criterion.SetComputedValue("GM", gm, "Length");
            criterion.SetRequiredValue("GM", 0.15, "Length");
            if (relevant)
                criterion.Result("GM >= 0.15 m", (a, b) => a >= b ? ComparisonResult.Good : ComparisonResult.Bad);
            else
                criterion.IsNotRelevant("not for this load case");
            // The same GM is also recorded on the context, and these recorded values become the
            // load case's ComputedValues, where 0.1 is read back.
            context.RecordValue("GM", gm, "Length");
            // Each context criterion is wrapped as a criterion result and passed both as the
            // criterion and as its result, with the unit type left at its default.
            var criteria = context.GetCriteria().Select(c => new StabilityRuleCheckCriterionResult(null, c, c, default(MobileOffshoreDrillingUnitTypes)));
            return new StabilityRuleCheckLoadCaseResults(null, criteria, loadCase, null, context.GetRecordedValues());
        }

        [Fact]
        public void RuleCheckJudgesEachLoadCaseOfTheAnalysisAndShowsThemPerAnalysis()
        {
            var loadCase = new StabilityAnalysisLoadCaseResults { Id = "LC1", Name = "LC1", StabilityAnalysisName = "Stab1" };
            var failed = Check(loadCase, 0.1);
            Assert.False(failed.AreStabilityCriteriaFulfilled);
            Assert.Equal("LC1", failed.Name);
            Assert.Equal("Stab1", failed.StabilityAnalysisName);
            Assert.Equal(0.1, failed.ComputedValues.Single().Value);
            Assert.True(Check(loadCase, 0.2).AreStabilityCriteriaFulfilled);
            // a criterion that does not apply does not fail the load case
            Assert.True(Check(loadCase, 0.1, false).AreStabilityCriteriaFulfilled);

            var analysis = new StabilityAnalysis { Name = "Stab1" };
            var ruleCheck = new StabilityRuleCheck();
            ruleCheck.Results[analysis] = new List<StabilityRuleCheckLoadCaseResults> { failed };
            // Results are keyed by analysis and found by the analysis's concept path. The
            // "LoadCases" tab yields a grid of the stored load-case results, and "Overview" yields
            // nothing in this state.
            var grid = ruleCheck.GetDataSourcesByTab("LoadCases", analysis.GetConceptPath(), null);
            Assert.Same(failed, grid.Items.Cast<object>().Single());
            Assert.Null(ruleCheck.GetDataSourcesByTab("Overview", analysis.GetConceptPath(), null));
            // nothing is listed for an analysis that has not run
            ruleCheck.ExportToJson = true;
            Assert.Empty(ruleCheck.GetOutputFiles());
        }

        [Fact]
        public void ARuleCheckOfAnAnalysisThatHasNotRunFailsAndJudgesNothing()
        {
            var ruleCheck = new StabilityRuleCheck();
            ruleCheck.StabilityAnalyses.Add(new StabilityAnalysis { Name = "Stab1" });
            ((GALDALOR.Commons.ModelCore.IUpdatable)ruleCheck).Update(new GALDALOR.Commons.ModelCore.IChangeable[0], System.Threading.CancellationToken.None);

            // Updating with no changes checks the listed analysis. Because that analysis has no
            // results, the check fails with status StabilityAnalysisNotExecuted and stores no
            // results.
            Assert.True(ruleCheck.RuleCheckFailure);
            Assert.Equal("StabilityAnalysisNotExecuted", ruleCheck.ResultStatus);
            Assert.Empty(ruleCheck.Results);
        }
    }
}
