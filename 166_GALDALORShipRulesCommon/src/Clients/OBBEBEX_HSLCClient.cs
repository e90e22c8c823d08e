using System;

namespace GALDALOR.ShipRules.Common.Clients
{
    #region OBBEBEX_HSLC Rule Calculation Client

    public class OBBEBEX_HSLCClient : RuleCalculationsClientBase, IRuleCalculationsClient
    {
        /// <summary>
        /// A static test switch; setting it makes every later instance load RU_NAV regardless of
        /// the command line.
        /// </summary>
        public static bool IsRUNAV_Test = false;

        public RuleInprocClient PrescriptiveClient { get; private set; }

        /// <summary>
        /// Returns true if any command-line argument contains "RU-NAV", checked without regard to
        /// case, or if the test switch is set.
        /// </summary>
        public bool IsRUNAV()
        {
            if (IsRUNAV_Test) return true;
            string[] args = Environment.GetCommandLineArgs();
            if (string.Join(", ", args).ToUpper().Contains("RU-NAV"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Instantiate a new OBBEBEX_HSLCClient and load the appropriate RuleProject from it's XML representation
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
        public OBBEBEX_HSLCClient(Int32 ruleEdition)
        {
            // The choice is made per process from the command line, but GetClient caches this
            // client under the HSLC category. The rulebase that was chosen first stays in use for
            // that category and edition.
            if (IsRUNAV())
            {
                PrescriptiveClient = GetRuleInprocClient("Rulebase\\RU_NAV", ruleEdition, "RUNAVPrescriptive.ruleproj", "Exported\\CalculateRUNAVPrescriptive_Startup.jsx", "Exported\\CalculateRUNAVPrescriptive_TaskModel.jsx");
            }
            else
            {
                PrescriptiveClient = GetRuleInprocClient("Rulebase\\HSLC", ruleEdition, "HSLCPrescriptive.ruleproj", "Exported\\CalculateHSLCPrescriptive_Startup.jsx", "Exported\\CalculateHSLCPrescriptive_TaskModel.jsx");
            }

        }
    }
    #endregion

}
