/*
 * Maps a rule category and edition to an in-process prescriptive client. A provider builds the
 * calculations client for the category. That client is cast to its concrete type so its
 * PrescriptiveClient can be returned. Categories without a case yield null.
 */
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public static class RuleClientFactory
    {
        public static RuleInprocClient GetRuleInprocClient(RuleCategories ruleCategory, int ruleEdition)
        {
            IRuleCalculationsClient ruleClient = new RuleCalculationsClientProvider().GetClient(ruleCategory, ruleEdition);

            switch (ruleCategory)
            {
                case RuleCategories.GALRETO:
                // Both categories share the OBBEBEXClient cast. If the provider returns another
                // type for either one, the cast throws InvalidCastException.
                case RuleCategories.DNVGLCSR_INERT:
                {
                    var client = (OBBEBEXClient)ruleClient;
                    return client.PrescriptiveClient;
                }              
                case RuleCategories.OBBEBEX_HSLC:
                {
                    var client = (OBBEBEX_HSLCClient)ruleClient;
                    return client.PrescriptiveClient;
                }
                case RuleCategories.OBBEBEX_RUNAV:
                {
                    var client = (OBBEBEX_RUNAVClient)ruleClient;
                    return client.PrescriptiveClient;
                }
                case RuleCategories.OBBEBEX_RUYACHT:
                {
                    var client = (OBBEBEX_RUYACHTClient)ruleClient;
                    return client.PrescriptiveClient;
                }
                case RuleCategories.CSR_H:
                {
                    var client = (CSRHClient) ruleClient;
                    return client.PrescriptiveClient;
                }
                // Any other category returns null, even though the provider has already created a
                // client. Callers must check the result before using it.
                default:
                    return null;
            }
        }
    }
}
