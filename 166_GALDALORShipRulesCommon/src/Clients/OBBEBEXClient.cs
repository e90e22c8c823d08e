using System;
using GALDALOR.ShipRules.Common.Compiler;

namespace GALDALOR.ShipRules.Common.Clients
{
    #region OBBEBEX Rule Calculation Client

    /// <summary>
    /// Loads three rule projects from the GALRETO rulebase for one edition. Only
    /// PrescriptiveClient is part of IRuleCalculationsClient.
    /// </summary>
    public class OBBEBEXClient : RuleCalculationsClientBase, IRuleCalculationsClient
    {
        public RuleInprocClient PrescriptiveClient { get; private set; }
        public RuleInprocClient FatigueClient { get; private set; }
        public RuleInprocClient PrescriptivePSMClient { get; private set; }

        /// <summary>
        /// Instantiate a new OBBEBEXClient and load the appropriate RuleProject from it's XML representation
        /// </summary>
        /// <param name="ruleEdition">The year to use for version control of rules</param>
        public OBBEBEXClient(Int32 ruleEdition)
        {
            PrescriptiveClient = GetRuleInprocClient("Rulebase\\GALRETO", ruleEdition, "GALRETO_Prescriptive.ruleproj", "Exported\\CalculateGALRETO_Prescriptive_Startup.jsx", "Exported\\CalculateGALRETO_Prescriptive_TaskModel.jsx");
            FatigueClient = GetRuleInprocClient("Rulebase\\GALRETO", ruleEdition, "GALRETO_Fatigue.ruleproj", "Exported\\CalculateGALRETO_Fatigue_Startup.jsx", "Exported\\CalculateGALRETO_Fatigue_TaskModel.jsx");
            PrescriptivePSMClient = GetRuleInprocClient("Rulebase\\GALRETO", ruleEdition, "MELVENIX_PrescriptivePSM.ruleproj", "Exported\\CalculateMELVENIX_Prescriptive_PSM_Startup.jsx", "Exported\\CalculateMELVENIX_Prescriptive_PSM_TaskModel.jsx");
        }
    }
    #endregion

}
