/*
 * Turns a stability-check concept into script text that builds a damage-category stability rule
 * and a rule-check object pointing at that rule. GetCreateScriptFormat supplies the rule as a
 * composite-format template in which every {0} becomes the rule name. TranslateConstructor fills
 * that template with ConceptType, then appends a StabilityRuleCheck named conceptName that finds
 * the rule by the path /Workspace/Rules/<ConceptType>. The constructor registers
 * TranslateMethod_addStabilityAnalysis in LineTranslators under the key addStabilityAnalysis, and
 * that method emits one line attaching a named analysis to the check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using GALDALOR.HydroD.HydroModeling;


namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Concept translator for the IGC damage rule; on top of H4ConceptBase it adds the rule
    /// template, the constructor translation and one line translator.
    /// </summary>
    public class StabilityCheckIGCDamage : H4ConceptBase
    {
        /// <summary>
        /// Returns the same fixed template on every call: six predefined criteria and seven
        /// parameters, with only the rule name left open as argument 0.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // The string is verbatim, so each doubled quote comes out as one quote, and it is
            // passed to string.Format, so any literal brace added here must be doubled or
            // formatting throws FormatException. Entries are addressed by position after Clear, so
            // StabilityCriteria[0]..[5] and StabilityCriterionParameters[0]..[6] only line up with
            // their Add calls while this order holds. AngularRange at index 3 is listed under both
            // CheckMaxGz and CheckGzArea, so its 20 deg applies to both checks.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""IGCDamagedRule"");
{0}.StabilityRuleReference = ""IGC Code 1993 Edition"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""IGCDamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""IGC.CheckInitialInclination""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""IGCDamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""IGC.CheckInitialInclination"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""Common.CheckRangeOfPositiveStability""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""IGCDamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckRangeOfPositiveStability"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""Common.CheckMaxGz""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""IGCDamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""Common.CheckMaxGz"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""Common.CheckGzArea""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""IGCDamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""Common.CheckGzArea"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IGCDamagedRule"", ""Common.CheckIntactNonWeathertightFloodingAngle""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""IGCDamagedRule"";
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
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IGC.CheckInitialInclination"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MaxInclination"";
{0}.StabilityCriterionParameters[1].ParameterValue = 30;
{0}.StabilityCriterionParameters[1].DefaultValue = 30;
{0}.StabilityCriterionParameters[1].Unit = ""deg"";
{0}.StabilityCriterionParameters[1].Description = ""The allowable maximum inclination."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""Common.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[2].ParameterName = ""MinRangeOfStability"";
{0}.StabilityCriterionParameters[2].ParameterValue = 20;
{0}.StabilityCriterionParameters[2].DefaultValue = 20;
{0}.StabilityCriterionParameters[2].Unit = ""deg"";
{0}.StabilityCriterionParameters[2].Description = ""The required minimum range of positive stability."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""Common.CheckMaxGz"");
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""Common.CheckGzArea"");
{0}.StabilityCriterionParameters[3].ParameterName = ""AngularRange"";
{0}.StabilityCriterionParameters[3].ParameterValue = 20;
{0}.StabilityCriterionParameters[3].DefaultValue = 20;
{0}.StabilityCriterionParameters[3].Unit = ""deg"";
{0}.StabilityCriterionParameters[3].Description = ""The angular range beyond equilibrium to check GZ."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""Common.CheckMaxGz"");
{0}.StabilityCriterionParameters[4].ParameterName = ""MaxGZ"";
{0}.StabilityCriterionParameters[4].ParameterValue = 0.1;
{0}.StabilityCriterionParameters[4].DefaultValue = 0.1;
{0}.StabilityCriterionParameters[4].Unit = ""m"";
{0}.StabilityCriterionParameters[4].Description = ""The required maximum GZ within the angular range."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""Common.CheckGzArea"");
{0}.StabilityCriterionParameters[5].ParameterName = ""MinGZArea"";
{0}.StabilityCriterionParameters[5].ParameterValue = 0.0175;
{0}.StabilityCriterionParameters[5].DefaultValue = 0.0175;
{0}.StabilityCriterionParameters[5].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[5].Description = ""The required minimum area."";
{0}.StabilityCriterionParameters[5].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""Common.CheckIntactNonWeathertightFloodingAngle"");
{0}.StabilityCriterionParameters[6].ParameterName = ""NoFloodingRange"";
{0}.StabilityCriterionParameters[6].ParameterValue = 20;
{0}.StabilityCriterionParameters[6].DefaultValue = 20;
{0}.StabilityCriterionParameters[6].Unit = ""deg"";
{0}.StabilityCriterionParameters[6].Description = ""The angular range within which no flooding of intact non weathertight openings should occur."";
{0}.StabilityCriterionParameters[6].QuantityType = ""Angle"";";
        }

        /// <summary>
        /// Adds the addStabilityAnalysis line translator; it is the only entry this class puts in
        /// LineTranslators.
        /// </summary>
        public StabilityCheckIGCDamage()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// For ConceptType R and conceptName C, the output is the filled template creating R under
        /// Rules, a separator, then C created under Analyses with C.DamageStabilityRule =
        /// DeferredReference("/Workspace/Rules/R"). That path matches because the template names
        /// the rule R inside the Rules folder.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();

            // ConceptType, not conceptName, becomes the rule's variable and object name, so the
            // rule path below is built from the same value.
            script.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));

            // A fixed separator line between the rule part and the check part of the output.
            script.AppendLine("//////");
            script.AppendLine(@"Analyses = Reference(""/Workspace/Analyses"");");
            script.AppendLine(conceptName + @" = new StabilityRuleCheck(Analyses, """ + conceptName + @""");");
            // This check is damage-only, so the intact slot is set to null and only the damage
            // slot is linked.
            script.AppendLine(conceptName + @".IntactStabilityRule = null;");
            script.AppendLine(conceptName + @".DamageStabilityRule = DeferredReference(""/Workspace/Rules/" + ConceptType + @""");");

            return script.ToString();
        }

        /// <summary>
        /// Translates one addStabilityAnalysis call, with dataInfo carrying the analysis name;
        /// dataInfo must be non-null, because Trim on null throws NullReferenceException.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder script = new StringBuilder();
            // Trim drops surrounding whitespace, so dataInfo " A1 " on check C gives
            // C.StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/A1")); with no
            // padding left inside the path.
            script.AppendLine(conceptName + @".StabilityAnalyses.Add(DeferredReference(""/Workspace/Analyses/" + dataInfo.Trim() + @"""));");
            return script.ToString();
        }
    }
}
