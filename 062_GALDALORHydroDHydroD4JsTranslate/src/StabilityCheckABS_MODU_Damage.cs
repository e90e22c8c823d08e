/*
 * Generates script text that defines a damage stability rule and a rule check that uses it.
 * TranslateConstructor fills the GetCreateScriptFormat template with the inherited ConceptType. It
 * then appends a StabilityRuleCheck named by conceptName, whose damage rule points back to that
 * rule by workspace path and whose intact rule is null. The constructor registers
 * TranslateMethod_addStabilityAnalysis under "addStabilityAnalysis", and each call emits one line
 * that adds an analysis to the check. Those lines use conceptName as a script variable, so they
 * only work after the constructor script has declared it.
 */
using System;
using System.Text;
using GALDALOR.HydroD.Analysis;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Declares no fields of its own; its only state is the entry it puts into the inherited
    /// LineTranslators during construction.
    /// </summary>
    public class StabilityCheckABS_MODU_Damage : H4ConceptBase
    {
        /// <summary>
        /// Returns a composite format string in which every {0} becomes both the rule's script
        /// variable and its name under /Workspace/Rules. Any literal brace added to this template
        /// must be written as {{ or }}, or the string.Format call in TranslateConstructor throws
        /// FormatException.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // In this verbatim string each doubled quote comes out as a single quote in the
            // script. Criteria and parameters are cleared first and then addressed by index right
            // after each Add. The indices 0 to 5 for the six criteria and 0 to 7 for the eight
            // parameters therefore hold only while items are added in this order, and inserting
            // one means renumbering every later index. Parameters name their criteria by the same
            // strings used in the definitions; for example, WaterlineLow (-3 m) is attached to
            // four criteria, while MinOpeningHeight (0 m) serves one.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""ABSMODUDamagedRule"");
{0}.StabilityRuleReference = ""ABS Rules for Building and Classing Mobile Offshore Drilling Units 2015, Part 3, Chapter 3, Section 2"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""ABS.MODU.CheckPositiveMetacentricHeight""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""ABS.MODU.CheckPositiveMetacentricHeight"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""ABS.MODU.CheckMaxRelativeRightingHeelingMoment""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""ABS.MODU.CheckMaxRelativeRightingHeelingMoment"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""IMO.MODU.CheckDistanceToUnprotectedOpening""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""IMO.MODU.CheckDistanceToUnprotectedOpening"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""IMO.MODU.CheckRangeOfPositiveStability""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""IMO.MODU.CheckRangeOfPositiveStability"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUDamagedRule"", ""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""ABSMODUDamagedRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
{0}.StabilityCriterionParameters[0].ParameterName = ""MinOpeningHeight"";
{0}.StabilityCriterionParameters[0].ParameterValue = 0;
{0}.StabilityCriterionParameters[0].DefaultValue = 0;
{0}.StabilityCriterionParameters[0].Unit = ""m"";
{0}.StabilityCriterionParameters[0].Description = ""The required lowest height of floodable opening."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""ABS.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[1].ParameterName = ""WaterlineLow"";
{0}.StabilityCriterionParameters[1].ParameterValue = -3;
{0}.StabilityCriterionParameters[1].DefaultValue = -3;
{0}.StabilityCriterionParameters[1].Unit = ""m"";
{0}.StabilityCriterionParameters[1].Description = ""The lower height limit for determining waterline damage."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""ABS.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[2].ParameterName = ""WaterlineHigh"";
{0}.StabilityCriterionParameters[2].ParameterValue = 5;
{0}.StabilityCriterionParameters[2].DefaultValue = 5;
{0}.StabilityCriterionParameters[2].Unit = ""m"";
{0}.StabilityCriterionParameters[2].Description = ""The upper height limit for determining waterline damage."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""ABS.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinRightingHeelingRatio"";
{0}.StabilityCriterionParameters[3].ParameterValue = 2;
{0}.StabilityCriterionParameters[3].DefaultValue = 2;
{0}.StabilityCriterionParameters[3].Unit = """";
{0}.StabilityCriterionParameters[3].Description = ""The required righting/heeling moment ratio."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Ratio"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""ABS.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[4].ParameterName = ""MinNonWeathertightOpeningHeight"";
{0}.StabilityCriterionParameters[4].ParameterValue = 4;
{0}.StabilityCriterionParameters[4].DefaultValue = 4;
{0}.StabilityCriterionParameters[4].Unit = ""m"";
{0}.StabilityCriterionParameters[4].Description = ""Any openings positioned below this height above the waterline should be made weathertight"";
{0}.StabilityCriterionParameters[4].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[5].ParameterName = ""MinRoS_IfSelfElevatingUnit"";
{0}.StabilityCriterionParameters[5].ParameterValue = 10;
{0}.StabilityCriterionParameters[5].DefaultValue = 10;
{0}.StabilityCriterionParameters[5].Unit = ""deg"";
{0}.StabilityCriterionParameters[5].Description = ""The required minimum positive stability range for self elevating units."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinRoS_AnyUnit"";
{0}.StabilityCriterionParameters[6].ParameterValue = 7;
{0}.StabilityCriterionParameters[6].DefaultValue = 7;
{0}.StabilityCriterionParameters[6].Unit = ""deg"";
{0}.StabilityCriterionParameters[6].Description = ""The minimum positive stability range for any unit type."";
{0}.StabilityCriterionParameters[6].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[7].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[7].ParameterName = ""InclinationFactor"";
{0}.StabilityCriterionParameters[7].ParameterValue = 1.5;
{0}.StabilityCriterionParameters[7].DefaultValue = 1.5;
{0}.StabilityCriterionParameters[7].Unit = """";
{0}.StabilityCriterionParameters[7].Description = ""The factor of the static inclination angle used to check self elevating units."";
{0}.StabilityCriterionParameters[7].QuantityType = ""Ratio"";";

        }

        /// <summary>
        /// Registers the analysis-adding translator under the key "addStabilityAnalysis" in the
        /// inherited LineTranslators, so that entry exists from construction on.
        /// </summary>
        public StabilityCheckABS_MODU_Damage()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// Builds the setup script in two blocks, the rule definition first and then the check that
        /// refers to it. conceptName is used both as the check's script variable and as its quoted
        /// name, so it must be a valid script identifier with no quote characters.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // Fills every {0} with ConceptType. With a ConceptType of X, the rule becomes variable
            // X named "X" under /Workspace/Rules, which is the same path the DamageStabilityRule
            // line below builds.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            // Marker line that separates the rule block from the check block in the emitted
            // script.
            w.AppendLine("//////");
            // Must precede the StabilityRuleCheck line, because that constructor call takes the
            // Analyses variable declared here.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // This check carries only a damage rule, so the intact slot is set to null explicitly.
            w.AppendLine(conceptName + ".IntactStabilityRule = null;");
            // Links the rule by a path built from ConceptType rather than by the script variable.
            // If the name used in the template and this path ever differ, the path no longer names
            // the rule created above.
            w.AppendLine(conceptName + ".DamageStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        /// <summary>
        /// Emits one line per call, using the trimmed dataInfo as the analysis name. For example, "
        /// Stab1 " yields
        /// conceptName.StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/Stab1")). A
        /// null dataInfo throws NullReferenceException from Trim.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // No quote escaping is applied, so dataInfo must hold an analysis name without quote
            // characters.
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
