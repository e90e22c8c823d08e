/*
 * Holds string constants: the action-type names for rules, rulebase and rule-selection diagrams,
 * rulebase editing, projects, settings, code generation, search, interface enums and classes,
 * tables, tests and report generation, and the file extensions for rule projects, rulebases,
 * tables and rule interfaces.
 */
using System;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class Constants
    {
        public const string ActionTypeRule = "Rule";
        public const string ActionTypeRulebaseDiagram = "RulebaseDiagram";
        public const string ActionTypeRuleSelectionDiagram = "RuleSelectionDiagram";
        public const string ActionTypeEditRulebase = "EditRulebase";//edit rulebase for rulebase
        public const string ActionTypeProjects = "Projects";
        public const string ActionTypeSettings = "Settings";
        public const string ActionTypeCodeGen = "CodeGen";
        public const string ActionTypeSearch = "Search";

        public const string ActionTypeInterfaceEnum = "InterfaceEnum";
        public const string ActionTypeInterfaceClass = "InterfaceClass";

        public const string ActionTypeTable = "Table";

        public const string ActionTypeTest = "Test";

        public const string ActionTypeGenerateReport = "GenerateReport";
        /// <summary>
        /// The extensions include the leading dot, so they compare directly with what
        /// Path.GetExtension returns.
        /// </summary>
        public const string ExtensionRuleProject = ".ruleproj";
        public const String ExtensionRulebase = ".rulebase";
        public const String ExtensionTable = ".table";
        public const String ExtensionInterface = ".ruleinterface";
    }
}
