/*
 * Tests how a stability criteria list gets its rule. A list holding only an Id takes its rule,
 * description, reference and criteria from a settings array by matching that Id. Library rules are
 * found by name through StabilityRuleUtilities and filtered by category. A StabilityCriterion
 * exposes their criteria by rule Id and criterion name.
 */
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using Xunit;
using CoreRule = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityCriteriaListTests
    {
        /// <summary>
        /// Minimal criterion definition added to the rule below. The assertions read only its name
        /// and document reference, and the name comes out as the class name without its
        /// StabilityCriterion suffix.
        /// </summary>
        private class HeelBelowStabilityCriterion : StabilityCriterionDefinition
        {
            protected override IStabilityCriterionResult Evaluate(IStabilityCriterion criterion, IStabilityRuleContext context) => (IStabilityCriterionResult)criterion;
        }

        [Fact]
        public void ChosenCriteriaListResolvesItsRuleFromTheSettingsLists()
        {
            var rule = new CoreRule { RuleId = "IMO", Description = "IMO intact", Reference = "IS Code 2008" };
            rule.AddCriterion<HeelBelowStabilityCriterion>("2.2.1");
            // The matching list comes second, after one with Id "Other", so resolving it means
            // searching by Id rather than taking the first entry.
            var settings = new[] { new StabilityCriteriaList(new CoreRule { Description = "Other" }) { Id = "Other" }, new StabilityCriteriaList(rule) { Id = "IMO" } };

            var chosen = new StabilityCriteriaList { Id = "IMO" };
            // Before resolving, the list has no rule, so its ToString, which later returns the
            // rule's description, is null.
            Assert.Null(chosen.ToString());
            chosen.ResolveCriteria(settings);

            Assert.Equal("IMO intact", chosen.ToString());
            Assert.Equal("IS Code 2008", chosen.Reference);
            var criterion = Assert.Single(chosen.GetCriteria());
            Assert.Equal("HeelBelow", criterion.CriterionName);
            Assert.Equal("2.2.1", criterion.DocumentReference);

            // An Id that no settings list holds clears the rule resolved before.
            chosen.Id = "MODU";
            chosen.ResolveCriteria(settings);
            Assert.Null(chosen.Rule);
        }

        [Fact]
        public void TheLibrarysRulesAreListedByIdAndCategoryAndTheirCriteriaCanBeChosenByName()
        {
            var imo = StabilityRuleUtilities.GetRuleSet("IMOGeneralRule");
            Assert.IsType<GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IMO.IMOGeneralRule>(imo.Rule);
            Assert.Contains(StabilityRuleUtilities.GetStabilityRules(null, null), l => l.Id == "IMOGeneralRule");
            // Here StabilityRule is the analysis-side type, not the CoreRule alias. Setting its
            // category to Intact lists the library's intact rules, including IMOGeneralRule, which
            // the Damage filter below leaves out.
            Assert.Contains(new StabilityRule { StabilityRuleCategory = StabilityRuleCategory.Intact }.StabilityCriteriaLists, l => l.Id == "IMOGeneralRule");
            Assert.DoesNotContain(StabilityRuleUtilities.GetStabilityRules(null, null, StabilityRuleCategory.Damage), l => l.Id == "IMOGeneralRule");
            Assert.Null(StabilityRuleUtilities.GetRuleSet("NoSuchRule"));

            // Built from a rule Id and a criterion name. StabilityCriteria lists the names the
            // rule offers, DocumentReference is the library criterion's own, and an unknown rule
            // Id gives an empty list.
            var criterion = new StabilityCriterion("IMOGeneralRule", "CheckInitialMetacentricHeight");
            Assert.Contains("CheckInitialMetacentricHeight", criterion.StabilityCriteria);
            Assert.Same(imo.Rule.GetCriterion("CheckInitialMetacentricHeight"), criterion.CriterionDefinition);
            Assert.Equal("2.2.4", criterion.DocumentReference);
            Assert.Empty(new StabilityCriterion("NoSuchRule", "CheckInitialMetacentricHeight").StabilityCriteria);
        }
    }
}
