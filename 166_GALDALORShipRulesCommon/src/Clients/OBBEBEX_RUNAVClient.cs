using System;

namespace GALDALOR.ShipRules.Common.Clients
{
    #region OBBEBEX_RUNAV Rule Calculation Client

    /// <summary>
    /// Always loads the RU_NAV rulebase. This matches the RU_NAV branch of OBBEBEX_HSLCClient
    /// exactly, so both resolve to the same cached RuleInprocClient.
    /// </summary>
    public class OBBEBEX_RUNAVClient : RuleCalculationsClientBase, IRuleCalculationsClient
    {
        public RuleInprocClient PrescriptiveClient { get; private set; }

        /// <summary>
        /// Instantiate a new OBBEBEX_RUNAVClient and load the appropriate RuleProject from it's XML representation
        /// </summary>
        /// <remarks>
        /// It is a special case in the NAUTICUS server for this, but there are 2 categories, not only one running the same code:
        /// HLSC is the special category by the meaning expected (and validated by this NAUTICUS), here the HSLC text is identical to the category,
        /// but RUNAV (here as HLSC) use the same rules in part until 2016 (including), so it repeats the same code. DO NOT refactor this since,
        /// though ugly (only the text name), this code imply the change must be done case by case, not blindly, as here, where
        /// HSLC text refers to precisely the rulebase of the same name in NAUTICUS, but the RUNAV actually loads RU_NAV rulebase to have it's own
        /// rules which are currently mostly (not entirely, just partially, as per MELVENIX's decision) the same as HSLC,
        /// but not always forever (for all the versions).
        /// What is needed at the moment is to have/keep both the RunAv left class and the corresponding HSLC loaded to work for up to 2016, 
        /// but try to load only RU_NAV if/when there is no need for this compatibility (or at least report error meaning this must be
        /// redesigned too).
        /// </remarks>
        /// <param name="ruleEdition">The year to use for version control of rules</param>
        public OBBEBEX_RUNAVClient(Int32 ruleEdition)
        {
            // Uses the same arguments as the RU_NAV branch in OBBEBEX_HSLCClient, so the two
            // classes share one cache entry per edition.
            PrescriptiveClient = GetRuleInprocClient("Rulebase\\RU_NAV", ruleEdition, "RUNAVPrescriptive.ruleproj", "Exported\\CalculateRUNAVPrescriptive_Startup.jsx", "Exported\\CalculateRUNAVPrescriptive_TaskModel.jsx");
        }
    }
    #endregion

}
