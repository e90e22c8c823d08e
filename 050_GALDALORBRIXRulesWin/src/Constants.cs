/*
 * Defines compile-time string constants: action names for kinds of explorer items and operations,
 * and file extensions, dot included, for rule project, rulebase, table and interface files.
 */
namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// This class stores constants that are required across the solution 
    /// </summary>
    public class Constants
    {
        // Rule Explorer Node Types
        public const string ActionTypeRule = "Rule";
        public const string ActionTypeRulebaseDiagram = "RulebaseDiagram";
        public const string ActionTypeRuleSelectionDiagram = "RuleSelectionDiagram";
        public const string ActionTypeEditRulebase = "EditRulebase";

        /// <summary>
        /// Being const, these values are copied into calling code at compile time, so changing one
        /// requires rebuilding every assembly that uses it.
        /// </summary>
        public const string ActionTypeProjects = "Projects";
        public const string ActionTypeSettings = "Settings";
        public const string ActionTypeCodeGen = "CodeGen";
        public const string ActionTypeSearch = "Search";

        public const string ActionTypeInterfaceEnum = "InterfaceEnum";
        public const string ActionTypeInterfaceClass = "InterfaceClass";

        public const string ActionTypeTable = "Table";

        public const string ActionTypeTest = "Test";
        public const string ActionTypeGenerateReport = "GenerateReport";      

        public const string ActionTypeInteractiveTesting = "InteractiveTesting";

        /// <summary>
        /// Extensions keep their leading dot, the same form Path.GetExtension returns, so they can
        /// be compared or appended directly.
        /// </summary>
        public const string ExtensionRuleProject = ".ruleproj";
        public const string ExtensionRulebase = ".rulebase";
        public const string ExtensionTable = ".table";
        public const string ExtensionInterface = ".ruleinterface";
    }
}
