using System;

namespace GALDALOR.ShipRules.Common.Clients
{
    #region OBBEBEX_RU-YACHT Rule Calculation Client

    public class OBBEBEX_RUYACHTClient : RuleCalculationsClientBase, IRuleCalculationsClient
    {
        public RuleInprocClient PrescriptiveClient { get; private set; }

        public bool IsRUYACHT()
        {
            string[] args = Environment.GetCommandLineArgs();
            if (string.Join(", ", args).ToUpper().Contains("RU-YACHT"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Instantiate a new OBBEBEX_RUYACHTClient and load the appropriate RuleProject from it's XML representation
        /// </summary>
        /// <param name="ruleEdition">The year to use for version control of rules</param>
        public OBBEBEX_RUYACHTClient(Int32 ruleEdition)
        {
            // Both branches pass identical arguments, so the command-line check does not change
            // which project is loaded.
            if (IsRUYACHT()) // RU-YACHT
            {
                // Clone of normal GALRETO ruleproj containing some changes 2016-01-06
                PrescriptiveClient = GetRuleInprocClient("Rulebase\\GALRETO", ruleEdition, "GALRETO_RUYACHT.ruleproj", "Exported\\CalculateGALRETO_RUYACHT_Startup.jsx", "Exported\\CalculateGALRETO_RUYACHT_TaskModel.jsx");
            }
            else
            {
                PrescriptiveClient = GetRuleInprocClient("Rulebase\\GALRETO", ruleEdition, "GALRETO_RUYACHT.ruleproj", "Exported\\CalculateGALRETO_RUYACHT_Startup.jsx", "Exported\\CalculateGALRETO_RUYACHT_TaskModel.jsx");
            }
        }
    }
    #endregion

}
