/*
 * Test helper deriving from RuleCalculationsClientProvider whose GetNewClient hides the base one
 * with new and calls the inherited GetClientFor for the category and edition.
 */
using GALDALOR.ShipRules.Common.Clients;
using RuleCategories = GALDALOR.Nauticus.Hull.CsisModel.RuleCategories;

namespace MT_RuleServiceLibrary_NEO.TestHelpers
{
    public class NonCachingProvider : RuleCalculationsClientProvider
    {
        public new IRuleCalculationsClient GetNewClient(
            RuleCategories ruleCategory,
            int ruleEdition
        )
        {
            return GetClientFor(ruleCategory, ruleEdition);
        }
    }
}
