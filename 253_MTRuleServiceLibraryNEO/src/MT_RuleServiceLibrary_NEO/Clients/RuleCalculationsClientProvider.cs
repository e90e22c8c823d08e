/*
 * NUnit fixture checking that a client built for a rule category and edition loads the expected
 * rulebase assembly. Each case carries two expected names, and RuleService.IsPrecompileMode
 * decides which one is compared: the precompiled tasks name or the rulebase assembly name.
 */
using GALDALOR.ShipRules.Common;
using MT_RuleServiceLibrary_NEO.TestHelpers;
using NUnit.Framework;
using RuleCategories = GALDALOR.Nauticus.Hull.CsisModel.RuleCategories;

namespace MT_RuleServiceLibrary_NEO.Clients
{
    [TestFixture]
    public class RuleCalculationsClientProvider
    {
        /// <summary>
        /// Edition 201601 maps to the Baseline and 190001 names in both categories, while 201701
        /// maps to the Jan 2017 and 201701 names.
        /// </summary>
        [TestCase(
            RuleCategories.ClassNotations,
            201701,
            "GALDALOR.ShipRules.AllRulebases_GALRETO_Prescriptive_Jan 2017",
            "CTasks_GALRETO_Prescriptive_201701"
        )]
        [TestCase(
            RuleCategories.ClassNotations,
            201601,
            "GALDALOR.ShipRules.AllRulebases_GALRETO_Prescriptive_Baseline",
            "CTasks_GALRETO_Prescriptive_190001"
        )]
        [TestCase(
            RuleCategories.Strength,
            201601,
            "GALDALOR.ShipRules.AllRulebases_CSRHPrescriptive_Baseline",
            "CTasks_CSRHPrescriptive_190001"
        )]
        public void CorrectRuleBaseIsLoaded(
            RuleCategories ruleCategory,
            int ruleVersion,
            string assemblyName,
            string assemblyNamePrecompiled
        )
        {
            // NonCachingProvider's GetNewClient goes straight to GetClientFor, so each case gets a
            // client built for its own category and edition.
            var nonCachingProvider = new NonCachingProvider();
            var newClient = nonCachingProvider.GetNewClient(ruleCategory, ruleVersion);
            // In precompile mode the name comes from the prescriptive client's LoadedAssemblyName;
            // otherwise it is read from the assembly that defines the rulebase type.
            if (RuleService.IsPrecompileMode)
                Assert.AreEqual(
                    assemblyNamePrecompiled, newClient.PrescriptiveClient.LoadedAssemblyName
                );
            else
                Assert.AreEqual(
                    assemblyName,
                    newClient.PrescriptiveClient.RuleService.RulebaseType.Assembly.GetName().Name
                );
        }
    }
}
