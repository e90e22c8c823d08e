/*
 * Builds the CSR-H rule calculation client, which loads a prescriptive and a fatigue rule project
 * for one rule edition through the shared GetRuleInprocClient cache. It also declares the
 * compiler-kind and local-variable enums that the code generators use.
 */
using System;

namespace GALDALOR.ShipRules.Common.Clients
{
    #region CSRHClient

    public class CSRHClient : RuleCalculationsClientBase, IRuleCalculationsClient
    {
        #region Properties

        public RuleInprocClient PrescriptiveClient { get; private set; }
        public RuleInprocClient FatigueClient { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Instantiate a new CSRHClient and load the appropriate RuleProject from it's XML representation
        /// </summary>
        /// <param name="ruleEdition">The year to use for version control of rules</param>
        public CSRHClient(Int32 ruleEdition)
        {
            // Each argument set forms its own cache key, so a second CSRHClient for the same
            // edition gets both already loaded clients.
            PrescriptiveClient = GetRuleInprocClient("Rulebase\\CSRH", ruleEdition, "CSRHPrescriptive.ruleproj", "Exported\\CalculateCSR-H_Prescriptive_Startup.jsx", "Exported\\CalculateCSR-H_Prescriptive_TaskModel.jsx");
            FatigueClient = GetRuleInprocClient("Rulebase\\CSRH", ruleEdition, "CSRHFatigue.ruleproj", "Exported\\CalculateCSR-H_Fatigue_Startup.jsx", "Exported\\CalculateCSR-H_Fatigue_TaskModel.jsx");
        }
        #endregion
    }

    #endregion
}

namespace GALDALOR.ShipRules.Common.Compiler
{
    public enum EnumCodeDomCompiler
    {
        CSharp = 0,
        VB = 1,
        JScript = 2
    };

    public enum EnumParameters
    {
        SkipLocalVars,
        UseLocalVars
    };
}
