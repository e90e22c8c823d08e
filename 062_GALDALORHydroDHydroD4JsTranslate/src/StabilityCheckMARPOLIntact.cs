/*
 * Builds the script text that sets up an intact-stability check in the workspace.
 * TranslateConstructor fills the template from GetCreateScriptFormat with ConceptType to create a
 * StabilityRule with six criteria and ten parameters. It then creates a StabilityRuleCheck named
 * by conceptName whose IntactStabilityRule refers back to that rule by path. The constructor
 * registers TranslateMethod_addStabilityAnalysis under "addStabilityAnalysis" in the inherited
 * LineTranslators, and that translator emits one line attaching an analysis to the check. Every
 * method returns text; nothing in the workspace is changed here.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// StabilityCheckMARPOLDamage has the same shape but fills the damage rule slot and leaves the
    /// intact slot null.
    /// </summary>
    public class StabilityCheckMARPOLIntact : H4ConceptBase
    {
        /// <summary>
        /// Returns a composite format string whose only placeholder is {0}, the rule's name. A
        /// literal brace added to the script must be doubled, or String.Format throws
        /// FormatException.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // After the two Clear calls, each Add appends, so indices [0]–[5] for criteria and
            // [0]–[9] for parameters match the order of the Adds; a new entry means renumbering
            // every later index. Parameter names must match a criterion definition name exactly,
            // including the MARPOL. or Common. prefix. Criterion 0 reads HighAngle1 and
            // MinGZArea1, and criterion 1 reads HighAngle2 and MinGZArea2. Criterion 2 takes its
            // area between LowAngle (30) and HighAngle (40) against MinGZArea. LowAngle is also
            // listed under CheckMaxRightingArmAboveAngleLimit, so changing it moves both checks.
            // The descriptions of [1] and [3] repeat "30 deg" and "40 deg" as text, so they do not
            // follow changes to HighAngle1 or HighAngle2.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Intact;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""MARPOLIntactRule"");
{0}.StabilityRuleReference = ""MARPOL Consolidated Edition 2006"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""MARPOL.CheckRightingArmAreaBelowAngleLimit""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""MARPOL.CheckRightingArmAreaBelowAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""MARPOL.CheckRightingArmAreaBelowAngleLimitOrFlooding""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""MARPOL.CheckRightingArmAreaBelowAngleLimitOrFlooding"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""Common.CheckRightingArmAreaAboveAngleLimit""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckRightingArmAreaAboveAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""MARPOL.CheckMaxRightingArmAboveAngleLimit""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""MARPOL.CheckMaxRightingArmAboveAngleLimit"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""MARPOL.CheckAngleOfMaxRightingArm""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""MARPOL.CheckAngleOfMaxRightingArm"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""MARPOLIntactRule"", ""Common.CheckInitialMetacentricHeight""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""MARPOLIntactRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""Common.CheckInitialMetacentricHeight"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""MARPOL.CheckRightingArmAreaBelowAngleLimit"");
{0}.StabilityCriterionParameters[0].ParameterName = ""HighAngle1"";
{0}.StabilityCriterionParameters[0].ParameterValue = 30;
{0}.StabilityCriterionParameters[0].DefaultValue = 30;
{0}.StabilityCriterionParameters[0].Unit = ""deg"";
{0}.StabilityCriterionParameters[0].Description = ""The inclination angle below which to calculate GZ area."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""MARPOL.CheckRightingArmAreaBelowAngleLimit"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MinGZArea1"";
{0}.StabilityCriterionParameters[1].ParameterValue = 0.055;
{0}.StabilityCriterionParameters[1].DefaultValue = 0.055;
{0}.StabilityCriterionParameters[1].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[1].Description = ""The required GZ area below HighAngle1 (30 deg)."";
{0}.StabilityCriterionParameters[1].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""MARPOL.CheckRightingArmAreaBelowAngleLimitOrFlooding"");
{0}.StabilityCriterionParameters[2].ParameterName = ""HighAngle2"";
{0}.StabilityCriterionParameters[2].ParameterValue = 40;
{0}.StabilityCriterionParameters[2].DefaultValue = 40;
{0}.StabilityCriterionParameters[2].Unit = ""deg"";
{0}.StabilityCriterionParameters[2].Description = ""The inclination angle below which to calculate GZ area."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""MARPOL.CheckRightingArmAreaBelowAngleLimitOrFlooding"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinGZArea2"";
{0}.StabilityCriterionParameters[3].ParameterValue = 0.09;
{0}.StabilityCriterionParameters[3].DefaultValue = 0.09;
{0}.StabilityCriterionParameters[3].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[3].Description = ""The required GZ area below HighAngle2 (40 deg)."";
{0}.StabilityCriterionParameters[3].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""Common.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""MARPOL.CheckMaxRightingArmAboveAngleLimit"");
{0}.StabilityCriterionParameters[4].ParameterName = ""LowAngle"";
{0}.StabilityCriterionParameters[4].ParameterValue = 30;
{0}.StabilityCriterionParameters[4].DefaultValue = 30;
{0}.StabilityCriterionParameters[4].Unit = ""deg"";
{0}.StabilityCriterionParameters[4].Description = ""Start of inclination range for calculating GZ area."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""Common.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[5].ParameterName = ""HighAngle"";
{0}.StabilityCriterionParameters[5].ParameterValue = 40;
{0}.StabilityCriterionParameters[5].DefaultValue = 40;
{0}.StabilityCriterionParameters[5].Unit = ""deg"";
{0}.StabilityCriterionParameters[5].Description = ""End of inclination angle for calculating GZ area."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""Common.CheckRightingArmAreaAboveAngleLimit"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinGZArea"";
{0}.StabilityCriterionParameters[6].ParameterValue = 0.03;
{0}.StabilityCriterionParameters[6].DefaultValue = 0.03;
{0}.StabilityCriterionParameters[6].Unit = ""m*rad"";
{0}.StabilityCriterionParameters[6].Description = ""The required mininum GZ area."";
{0}.StabilityCriterionParameters[6].QuantityType = ""LengthArea"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[7].StabilityCriteria.Add(""MARPOL.CheckMaxRightingArmAboveAngleLimit"");
{0}.StabilityCriterionParameters[7].ParameterName = ""MaxGZ"";
{0}.StabilityCriterionParameters[7].ParameterValue = 0.2;
{0}.StabilityCriterionParameters[7].DefaultValue = 0.2;
{0}.StabilityCriterionParameters[7].Unit = ""m"";
{0}.StabilityCriterionParameters[7].Description = ""The required maximum GZ."";
{0}.StabilityCriterionParameters[7].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[8].StabilityCriteria.Add(""MARPOL.CheckAngleOfMaxRightingArm"");
{0}.StabilityCriterionParameters[8].ParameterName = ""MaxGZAngle"";
{0}.StabilityCriterionParameters[8].ParameterValue = 25;
{0}.StabilityCriterionParameters[8].DefaultValue = 25;
{0}.StabilityCriterionParameters[8].Unit = ""deg"";
{0}.StabilityCriterionParameters[8].Description = ""The required minimum inclination angle of the maximum GZ."";
{0}.StabilityCriterionParameters[8].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[9].StabilityCriteria.Add(""Common.CheckInitialMetacentricHeight"");
{0}.StabilityCriterionParameters[9].ParameterName = ""MinGM"";
{0}.StabilityCriterionParameters[9].ParameterValue = 0.15;
{0}.StabilityCriterionParameters[9].DefaultValue = 0.15;
{0}.StabilityCriterionParameters[9].Unit = ""m"";
{0}.StabilityCriterionParameters[9].Description = ""The minimum metacentric height."";
{0}.StabilityCriterionParameters[9].QuantityType = ""Length"";";
        }

        /// <summary>
        /// Maps the script method name addStabilityAnalysis to its translator in the inherited
        /// LineTranslators, once per instance.
        /// </summary>
        public StabilityCheckMARPOLIntact()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// Emits the rule script, then the check that uses it. Because the rule is created under
        /// the name ConceptType, the path in the DeferredReference must use ConceptType as well.
        /// For example, ConceptType "RuleB" and conceptName "Check2" produce IntactStabilityRule =
        /// DeferredReference("/Workspace/Rules/RuleB").
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // String.Format replaces every {0} in the template, so each line of the rule script
            // refers to the same variable and object name.
            w.AppendLine(String.Format(GetCreateScriptFormat(), ConceptType));
            w.AppendLine("//////");
            // Binds Analyses to the workspace folder that the new check object is created in on
            // the next line.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // An intact check leaves the damage slot null; only the intact slot points at the rule
            // created above.
            w.AppendLine(conceptName + ".DamageStabilityRule = null;");
            w.AppendLine(conceptName + ".IntactStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        /// <summary>
        /// Treats dataInfo as an analysis name, trims surrounding whitespace, and emits one line
        /// adding a deferred reference to /Workspace/Analyses/&lt;name&gt;. For example,
        /// conceptName "Check2" and dataInfo "Ana2 " give
        /// Check2.StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/Ana2"));. A null
        /// dataInfo makes Trim throw NullReferenceException.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
