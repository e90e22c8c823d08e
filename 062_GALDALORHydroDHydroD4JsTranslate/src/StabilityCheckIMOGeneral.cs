/*
 * Turns a stability-check concept into script text that builds an intact-category stability rule
 * and a rule-check object pointing at that rule. GetCreateScriptFormat supplies the rule as a
 * composite-format template in which every {0} becomes the rule name. TranslateConstructor fills
 * that template with ConceptType, then appends a StabilityRuleCheck named conceptName whose intact
 * slot refers to /Workspace/Rules/<ConceptType> and whose damage slot is null. The constructor
 * registers TranslateMethod_addStabilityAnalysis under the key addStabilityAnalysis, and that
 * method emits one line adding a named analysis to the check.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using GALDALOR.HydroD.HydroModeling;


namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Concept translator for the IMO general intact rule; it adds the rule template, the
    /// constructor translation and one line translator to H4ConceptBase.
    /// </summary>
    public class StabilityCheckIMOGeneral : H4ConceptBase
    {
        /// <summary>
        /// Returns the same fixed template on every call: seven predefined criteria and twelve
        /// parameters, with only the rule name left open as argument 0. Criteria and parameters are
        /// addressed by position after their Clear, so StabilityCriteria[0]..[6] and
        /// StabilityCriterionParameters[0]..[11] only line up with their Add calls while this order
        /// holds; inserting an entry shifts every later index.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // The string is verbatim, so a doubled quote comes out as one quote and the four
            // quotes after GustFactor's Unit produce an empty string literal in the output.
            // Because it goes through string.Format, any literal brace added here must be doubled
            // or formatting throws FormatException. LowAngle (index 4) is listed under both the
            // above-limit area check and the above-limit max-GZ check; with HighAngle 40 the area
            // window is 30 to 40 deg, needing at least 0.03 m*rad. HighAngle, HighAngle1 and
            // HighAngle2 are separate parameters for separate criteria.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Intact;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""IMOGeneralRule"");
{0}.StabilityRuleReference = ""IMO resolution A.749(18) chapters 3.1 and 3.2"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckRightingArmAreaBelowAngleLimit""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""IMO.General.CheckRightingArmAreaBelowAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckRightingArmAreaBelowAngleLimitOrFlooding""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""IMO.General.CheckRightingArmAreaBelowAngleLimitOrFlooding"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckRightingArmAreaAboveAngleLimit""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""IMO.General.CheckRightingArmAreaAboveAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckMaxRightingArmAboveAngleLimit""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""IMO.General.CheckMaxRightingArmAboveAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckAngleOfMaxRightingArm""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""IMO.General.CheckAngleOfMaxRightingArm"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckInitialMetacentricHeight""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""IMO.General.CheckInitialMetacentricHeight"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOGeneralRule"", ""IMO.General.CheckSevereWindAndRolling""));
{0}.StabilityCriteria[6].StabilityCriteriaList = ""IMOGeneralRule"";
{0}.StabilityCriteria[6].StabilityCriterionDefinition = ""IMO.General.CheckSevereWindAndRolling"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaBelowAngleLimit"");
{0}.StabilityCriterionParameters[0].ParameterName = ""HighAngle1"";
{0}.StabilityCriterionParameters[0].ParameterValue = 30;
{0}.StabilityCriterionParameters[0].DefaultValue = 30;
{0}.StabilityCriterionParameters[0].Unit = ""deg"";
{0}.StabilityCriterionParameters[0].Description = ""The inclination up to which to calcualte GZ area."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaBelowAngleLimit"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MinGZArea1"";
{0}.StabilityCriterionParameters[1].ParameterValue = 0.055;
{0}.StabilityCriterionParameters[1].DefaultValue = 0.055;
{0}.StabilityCriterionParameters[1].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[1].Description = ""The required minimum GZ area."";
{0}.StabilityCriterionParameters[1].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaBelowAngleLimitOrFlooding"");
{0}.StabilityCriterionParameters[2].ParameterName = ""HighAngle2"";
{0}.StabilityCriterionParameters[2].ParameterValue = 40;
{0}.StabilityCriterionParameters[2].DefaultValue = 40;
{0}.StabilityCriterionParameters[2].Unit = ""deg"";
{0}.StabilityCriterionParameters[2].Description = ""The inclination angle up to which to calculate GZ area."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaBelowAngleLimitOrFlooding"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinGZArea2"";
{0}.StabilityCriterionParameters[3].ParameterValue = 0.09;
{0}.StabilityCriterionParameters[3].DefaultValue = 0.09;
{0}.StabilityCriterionParameters[3].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[3].Description = ""The required minimum GZ area."";
{0}.StabilityCriterionParameters[3].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.General.CheckMaxRightingArmAboveAngleLimit"");
{0}.StabilityCriterionParameters[4].ParameterName = ""LowAngle"";
{0}.StabilityCriterionParameters[4].ParameterValue = 30;
{0}.StabilityCriterionParameters[4].DefaultValue = 30;
{0}.StabilityCriterionParameters[4].Unit = ""deg"";
{0}.StabilityCriterionParameters[4].Description = ""Start of inclination range for calculating GZ area."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[5].ParameterName = ""HighAngle"";
{0}.StabilityCriterionParameters[5].ParameterValue = 40;
{0}.StabilityCriterionParameters[5].DefaultValue = 40;
{0}.StabilityCriterionParameters[5].Unit = ""deg"";
{0}.StabilityCriterionParameters[5].Description = ""End of inclination angle for calculating GZ area."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""IMO.General.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinGZArea"";
{0}.StabilityCriterionParameters[6].ParameterValue = 0.03;
{0}.StabilityCriterionParameters[6].DefaultValue = 0.03;
{0}.StabilityCriterionParameters[6].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[6].Description = ""The required mininum GZ area."";
{0}.StabilityCriterionParameters[6].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[7].StabilityCriteria.Add(""IMO.General.CheckMaxRightingArmAboveAngleLimit"");
{0}.StabilityCriterionParameters[7].ParameterName = ""MaxGZ"";
{0}.StabilityCriterionParameters[7].ParameterValue = 0.2;
{0}.StabilityCriterionParameters[7].DefaultValue = 0.2;
{0}.StabilityCriterionParameters[7].Unit = ""m"";
{0}.StabilityCriterionParameters[7].Description = ""The required maximum GZ."";
{0}.StabilityCriterionParameters[7].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[8].StabilityCriteria.Add(""IMO.General.CheckAngleOfMaxRightingArm"");
{0}.StabilityCriterionParameters[8].ParameterName = ""MaxGZAngle"";
{0}.StabilityCriterionParameters[8].ParameterValue = 25;
{0}.StabilityCriterionParameters[8].DefaultValue = 25;
{0}.StabilityCriterionParameters[8].Unit = ""deg"";
{0}.StabilityCriterionParameters[8].Description = ""The required minimun inclination angle of maximum GZ."";
{0}.StabilityCriterionParameters[8].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[9].StabilityCriteria.Add(""IMO.General.CheckInitialMetacentricHeight"");
{0}.StabilityCriterionParameters[9].ParameterName = ""MinGM"";
{0}.StabilityCriterionParameters[9].ParameterValue = 0.15;
{0}.StabilityCriterionParameters[9].DefaultValue = 0.15;
{0}.StabilityCriterionParameters[9].Unit = ""m"";
{0}.StabilityCriterionParameters[9].Description = ""The minimum metacentric height."";
{0}.StabilityCriterionParameters[9].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[10].StabilityCriteria.Add(""IMO.General.CheckSevereWindAndRolling"");
{0}.StabilityCriterionParameters[10].ParameterName = ""GustFactor"";
{0}.StabilityCriterionParameters[10].ParameterValue = 1.5;
{0}.StabilityCriterionParameters[10].DefaultValue = 1.5;
{0}.StabilityCriterionParameters[10].Unit = """";
{0}.StabilityCriterionParameters[10].Description = ""The ratio between gust and steady wind heeling lever."";
{0}.StabilityCriterionParameters[10].QuantityType = ""Ratio"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[11].StabilityCriteria.Add(""IMO.General.CheckSevereWindAndRolling"");
{0}.StabilityCriterionParameters[11].ParameterName = ""AreaB.HighAngle"";
{0}.StabilityCriterionParameters[11].ParameterValue = 50;
{0}.StabilityCriterionParameters[11].DefaultValue = 50;
{0}.StabilityCriterionParameters[11].Unit = ""deg"";
{0}.StabilityCriterionParameters[11].Description = ""The limiting angle for calculation of the restoring righting arm area - area b (50 deg)."";
{0}.StabilityCriterionParameters[11].QuantityType = ""Angle"";";
        }

        /// <summary>
        /// Adds the addStabilityAnalysis line translator; it is the only entry this class puts in
        /// LineTranslators.
        /// </summary>
        public StabilityCheckIMOGeneral()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// For ConceptType R and conceptName C, the output is the filled template creating R under
        /// Rules, a separator, then C created under Analyses with C.IntactStabilityRule =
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
            // conceptName is a format argument rather than part of the format, so braces inside it
            // are copied as they are and do not break formatting; the result is C = new
            // StabilityRuleCheck(Analyses, "C"); for C.
            script.AppendLine(string.Format(@"{0} = new StabilityRuleCheck(Analyses, ""{0}"");", conceptName));
            // This check is intact-only, so the damage slot is set to null and only the intact
            // slot is linked.
            script.AppendLine(string.Format(@"{0}.DamageStabilityRule = null;", conceptName));
            script.AppendLine(conceptName + @".IntactStabilityRule = DeferredReference(""/Workspace/Rules/" + ConceptType + @""");");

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
