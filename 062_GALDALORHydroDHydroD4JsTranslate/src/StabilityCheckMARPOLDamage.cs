/*
 * Builds the script text that sets up a damage-stability check in the workspace.
 * TranslateConstructor fills the template from GetCreateScriptFormat with ConceptType to create a
 * StabilityRule with six criteria and eight parameters. It then creates a StabilityRuleCheck named
 * by conceptName whose DamageStabilityRule refers back to that rule by path. The constructor
 * registers TranslateMethod_addStabilityAnalysis under "addStabilityAnalysis" in the inherited
 * LineTranslators, and that translator emits one line attaching an analysis to the check. Every
 * method returns text; nothing in the workspace is changed here.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// StabilityCheckMARPOLIntact has the same shape but fills the intact rule slot and leaves the
    /// damage slot null.
    /// </summary>
    public class StabilityCheckMARPOLDamage : H4ConceptBase
    {
        /// <summary>
        /// Returns a composite format string whose only placeholder is {0}, the rule's name. It
        /// contains no other braces, so any brace added to the script must be written as {{ or }},
        /// or String.Format throws FormatException.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // The script clears StabilityCriteria and StabilityCriterionParameters before adding,
            // so the hard-coded indices [0]–[5] and [0]–[7] line up with each Add in turn.
            // Inserting or reordering an entry means renumbering every later index. Each
            // parameter's StabilityCriteria entry must spell a definition name added above
            // exactly, prefix included. Parameter [4] (AngularRange) is listed under both
            // CheckMaxGz and CheckGzArea, so changing it affects both checks. ParameterValue and
            // DefaultValue carry the same number in each block.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""MARPOLDamagedRule"");
{0}.StabilityRuleReference = ""MARPOL Consolidated Edition 2006"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckInitialInclination""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckInitialInclination"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckRangeOfPositiveStability""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckRangeOfPositiveStability"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckMaxGz""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""Common.CheckMaxGz"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckGzArea""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""Common.CheckGzArea"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLDamagedRule"", ""Common.CheckIntactNonWeathertightFloodingAngle""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""MARPOLDamagedRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""Common.CheckIntactNonWeathertightFloodingAngle"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle"");
{0}.StabilityCriterionParameters[0].ParameterName = ""MinOpeningHeight"";
{0}.StabilityCriterionParameters[0].ParameterValue = 0;
{0}.StabilityCriterionParameters[0].DefaultValue = 0;
{0}.StabilityCriterionParameters[0].Unit = ""m"";
{0}.StabilityCriterionParameters[0].Description = ""The required lowest height of floodable opening."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""Common.CheckInitialInclination"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MaxInclination_IfSubmergedDeck"";
{0}.StabilityCriterionParameters[1].ParameterValue = 25;
{0}.StabilityCriterionParameters[1].DefaultValue = 25;
{0}.StabilityCriterionParameters[1].Unit = ""deg"";
{0}.StabilityCriterionParameters[1].Description = ""The maximum inclination angle with deck submerged."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""Common.CheckInitialInclination"");
{0}.StabilityCriterionParameters[2].ParameterName = ""MaxInclination_IfNoDeckSubmersion"";
{0}.StabilityCriterionParameters[2].ParameterValue = 30;
{0}.StabilityCriterionParameters[2].DefaultValue = 30;
{0}.StabilityCriterionParameters[2].Unit = ""deg"";
{0}.StabilityCriterionParameters[2].Description = ""The maximum inclination angle without deck submerged."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""Common.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinRangeOfStability"";
{0}.StabilityCriterionParameters[3].ParameterValue = 20;
{0}.StabilityCriterionParameters[3].DefaultValue = 20;
{0}.StabilityCriterionParameters[3].Unit = ""deg"";
{0}.StabilityCriterionParameters[3].Description = ""The required minimum range of positive stability."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""Common.CheckMaxGz"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""Common.CheckGzArea"");
{0}.StabilityCriterionParameters[4].ParameterName = ""AngularRange"";
{0}.StabilityCriterionParameters[4].ParameterValue = 20;
{0}.StabilityCriterionParameters[4].DefaultValue = 20;
{0}.StabilityCriterionParameters[4].Unit = ""deg"";
{0}.StabilityCriterionParameters[4].Description = ""The angular range beyond equilibrium to check GZ."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""Common.CheckMaxGz"");
{0}.StabilityCriterionParameters[5].ParameterName = ""MaxGZ"";
{0}.StabilityCriterionParameters[5].ParameterValue = 0.1;
{0}.StabilityCriterionParameters[5].DefaultValue = 0.1;
{0}.StabilityCriterionParameters[5].Unit = ""m"";
{0}.StabilityCriterionParameters[5].Description = ""The required maximum GZ within the angular range."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""Common.CheckGzArea"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinGZArea"";
{0}.StabilityCriterionParameters[6].ParameterValue = 0.0175;
{0}.StabilityCriterionParameters[6].DefaultValue = 0.0175;
{0}.StabilityCriterionParameters[6].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[6].Description = ""The required minimum area."";
{0}.StabilityCriterionParameters[6].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[7].StabilityCriteria.Add(""Common.CheckIntactNonWeathertightFloodingAngle"");
{0}.StabilityCriterionParameters[7].ParameterName = ""NoFloodingRange"";
{0}.StabilityCriterionParameters[7].ParameterValue = 20;
{0}.StabilityCriterionParameters[7].DefaultValue = 20;
{0}.StabilityCriterionParameters[7].Unit = ""deg"";
{0}.StabilityCriterionParameters[7].Description = ""The angular range within which no flooding of intact non weathertight openings should occur."";
{0}.StabilityCriterionParameters[7].QuantityType = ""Angle"";";
        }
        /// <summary>
        /// Maps the script method name addStabilityAnalysis to its translator in the inherited
        /// LineTranslators, once per instance.
        /// </summary>
        public StabilityCheckMARPOLDamage()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// Emits the rule script followed by the check that uses it. The rule is named by
        /// ConceptType rather than conceptName, so the DeferredReference path is built from
        /// ConceptType too. For example, ConceptType "RuleA" and conceptName "Check1" create RuleA
        /// under /Workspace/Rules, then Check1 under /Workspace/Analyses with DamageStabilityRule =
        /// DeferredReference("/Workspace/Rules/RuleA").
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            w.AppendLine(String.Format(GetCreateScriptFormat(), ConceptType));
            w.AppendLine("//////");
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            // conceptName serves as both the script variable and the quoted object name.
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // A damage check leaves the intact slot null; only the damage slot points at the rule
            // created above.
            w.AppendLine(conceptName + ".IntactStabilityRule = null;");
            w.AppendLine(conceptName + ".DamageStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        /// <summary>
        /// Treats dataInfo as an analysis name, trims surrounding whitespace, and emits one line
        /// adding a deferred reference to it. For example, conceptName "Check1" and dataInfo " Ana1
        /// " give Check1.StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/Ana1"));. A
        /// null dataInfo makes Trim throw NullReferenceException.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
