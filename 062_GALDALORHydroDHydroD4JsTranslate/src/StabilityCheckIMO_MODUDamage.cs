/*
 * Generates script text that creates an IMO MODU damage stability rule and then a stability rule
 * check that uses it. TranslateConstructor fills the rule template with ConceptType, which becomes
 * both the script variable and the rule's object name under /Workspace/Rules. It then appends
 * lines that create a StabilityRuleCheck named after conceptName under /Workspace/Analyses and
 * point its damage rule at that rule by path, setting the intact rule to null. The constructor
 * adds TranslateMethod_addStabilityAnalysis to the inherited LineTranslators under the key
 * "addStabilityAnalysis"; that method emits one line adding an analysis reference to the check.
 * The rule block is written before the check block, so the rule already exists when the check
 * refers to it.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// ConceptType and LineTranslators are inherited from H4ConceptBase; this class reads the first
    /// and adds to the second.
    /// </summary>
    public class StabilityCheckIMO_MODUDamage : H4ConceptBase
    {
        /// <summary>
        /// The returned string is a composite format whose only placeholder is {0}, the rule name.
        /// string.Format throws FormatException on any other single brace, so literal braces added
        /// to the script must be written as {{ and }}. The method is static, so the template can be
        /// read without an instance.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // The script clears and rebuilds eight criteria at indices 0 to 7 and ten parameters
            // at indices 0 to 9. Each block writes to the index of the entry it has just added, so
            // inserting or reordering an Add without renumbering the following [n] lines would
            // change the wrong entry. Parameters are tied to criteria by definition strings. For
            // example, WaterlineLow (-3 m) and WaterlineHigh (5 m) list the same five criteria.
            // Each ParameterValue starts equal to its DefaultValue.
            return
@"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""IMOMODUDamagedRule"");
{0}.StabilityRuleReference = ""IMO MODU code - 2009 Edition - Section 3.4"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckInitialInclination""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""IMO.MODU.CheckInitialInclination"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckInitialInclinationWithWaterlineDamage""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""IMO.MODU.CheckInitialInclinationWithWaterlineDamage"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckDistanceToUnprotectedOpening""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""IMO.MODU.CheckDistanceToUnprotectedOpening"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckMaxRelativeRightingHeelingMoment""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""IMO.MODU.CheckMaxRelativeRightingHeelingMoment"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckRangeOfPositiveStability""));
{0}.StabilityCriteria[6].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[6].StabilityCriterionDefinition = ""IMO.MODU.CheckRangeOfPositiveStability"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUDamagedRule"", ""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage""));
{0}.StabilityCriteria[7].StabilityCriteriaList = ""IMOMODUDamagedRule"";
{0}.StabilityCriteria[7].StabilityCriterionDefinition = ""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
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
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckInitialInclinationWithWaterlineDamage"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""IMO.MODU.CheckMaxRelativeRightingHeelingMoment"");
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
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckInitialInclinationWithWaterlineDamage"");
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""IMO.MODU.CheckMaxRelativeRightingHeelingMoment"");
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
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""IMO.MODU.CheckInitialInclination"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MaxInclination"";
{0}.StabilityCriterionParameters[3].ParameterValue = 25;
{0}.StabilityCriterionParameters[3].DefaultValue = 25;
{0}.StabilityCriterionParameters[3].Unit = ""deg"";
{0}.StabilityCriterionParameters[3].Description = ""The allowable maximum initial inclination angle."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""IMO.MODU.CheckInitialInclinationWithWaterlineDamage"");
{0}.StabilityCriterionParameters[4].ParameterName = ""MaxInclination_IfWaterlineDamage"";
{0}.StabilityCriterionParameters[4].ParameterValue = 17;
{0}.StabilityCriterionParameters[4].DefaultValue = 17;
{0}.StabilityCriterionParameters[4].Unit = ""deg"";
{0}.StabilityCriterionParameters[4].Description = ""The allowable maximum initial inclination angle with wind if there is damage between waterline limits."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.MODU.CheckDistanceToUnprotectedOpening"");
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[5].ParameterName = ""MinNonWeathertightOpeningHeight"";
{0}.StabilityCriterionParameters[5].ParameterValue = 4;
{0}.StabilityCriterionParameters[5].DefaultValue = 4;
{0}.StabilityCriterionParameters[5].Unit = ""m"";
{0}.StabilityCriterionParameters[5].Description = ""The required minimum height of non weathertight openings."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""IMO.MODU.CheckMaxRelativeRightingHeelingMoment"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinRightingHeelingRatio"";
{0}.StabilityCriterionParameters[6].ParameterValue = 2;
{0}.StabilityCriterionParameters[6].DefaultValue = 2;
{0}.StabilityCriterionParameters[6].Unit = """";
{0}.StabilityCriterionParameters[6].Description = ""The required righting/heeling moment ratio."";
{0}.StabilityCriterionParameters[6].QuantityType = ""Ratio"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[7].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[7].ParameterName = ""MinRoS_IfSelfElevatingUnit"";
{0}.StabilityCriterionParameters[7].ParameterValue = 10;
{0}.StabilityCriterionParameters[7].DefaultValue = 10;
{0}.StabilityCriterionParameters[7].Unit = ""deg"";
{0}.StabilityCriterionParameters[7].Description = ""The required minimum positive stability range for self elevating units."";
{0}.StabilityCriterionParameters[7].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[8].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[8].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfStabilityWithWaterlineDamage"");
{0}.StabilityCriterionParameters[8].ParameterName = ""MinRoS_AnyUnit"";
{0}.StabilityCriterionParameters[8].ParameterValue = 7;
{0}.StabilityCriterionParameters[8].DefaultValue = 7;
{0}.StabilityCriterionParameters[8].Unit = ""deg"";
{0}.StabilityCriterionParameters[8].Description = ""The minimum positive stability range for any unit type."";
{0}.StabilityCriterionParameters[8].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[9].StabilityCriteria.Add(""IMO.MODU.CheckRangeOfPositiveStability"");
{0}.StabilityCriterionParameters[9].ParameterName = ""InclinationFactor"";
{0}.StabilityCriterionParameters[9].ParameterValue = 1.5;
{0}.StabilityCriterionParameters[9].DefaultValue = 1.5;
{0}.StabilityCriterionParameters[9].Unit = """";
{0}.StabilityCriterionParameters[9].Description = ""The factor of the static inclination angle used to check self elevating units."";
{0}.StabilityCriterionParameters[9].QuantityType = ""Ratio"";";
        }
        
        /// <summary>
        /// The base-class field initializers and constructor run before this body, so the inherited
        /// LineTranslators has been set up by the base class before this entry is added to it.
        /// </summary>
        public StabilityCheckIMO_MODUDamage()
        {
            // The delegate is bound to this instance, and its signature is the same four strings
            // as TranslateConstructor.
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// Emits the whole creation script: the formatted rule template, then the check lines. With
        /// ConceptType "R" and conceptName "C", the last line is C.DamageStabilityRule =
        /// DeferredReference("/Workspace/Rules/R");. The order matters because the check's
        /// reference names the rule created above it.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            
            // The template has no trailing newline after its last parameter line. AppendLine adds
            // one, so the separator below starts on its own line.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            
            // Writes a separator line between the rule block and the check block of the generated
            // script.
            w.AppendLine("//////");
            // Rebinds Analyses to the analyses folder so that the next line can use it as the
            // parent of the new check.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            // conceptName is both the script variable and the object's name in the folder. "C"
            // gives C = new StabilityRuleCheck(Analyses, "C");, which places the check at
            // /Workspace/Analyses/C.
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // Only the damage slot is filled here. The intact slot is set to null explicitly
            // rather than left as it was.
            w.AppendLine(conceptName + ".IntactStabilityRule = null;");
            // The path is built from the same ConceptType that named the rule in new
            // StabilityRule(Rules, "{0}"), so the reference resolves to the rule created in the
            // template. Changing one name without the other breaks the link.
            w.AppendLine(conceptName + ".DamageStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");

            return w.ToString();
        }

        /// <summary>
        /// Translates one addStabilityAnalysis call into a single script line that adds a deferred
        /// reference to the named analysis to the check's StabilityAnalyses.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // dataInfo is trimmed before it becomes the last path segment. A dataInfo of " A1 " on
            // check "C" gives
            // C.StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/A1"));. A null
            // dataInfo throws NullReferenceException at Trim.
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            // The result ends with a line break from AppendLine, so lines from successive calls do
            // not run together.
            return w.ToString();
        }
    }
}
