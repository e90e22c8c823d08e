/*
 * Translates a damage-stability rule check concept into script text. GetCreateScriptFormat holds a
 * template whose {0} is filled with ConceptType to build a StabilityRule under /Workspace/Rules
 * with eight fixed criteria and seven parameters. TranslateConstructor writes that rule script,
 * then a StabilityRuleCheck under /Workspace/Analyses whose damage rule points at the same
 * ConceptType path and whose intact rule is null. Each later addStabilityAnalysis line reaches
 * TranslateMethod_addStabilityAnalysis through the LineTranslators entry registered in the
 * constructor and appends one analysis reference to that check.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StabilityCheckNMDDamage : H4ConceptBase
    {
        /// <summary>
        /// Returns a composite format string whose only placeholder is {0}, and every occurrence
        /// becomes the rule name. Any literal brace added to the template must be doubled, or
        /// string.Format throws a FormatException. The script clears StabilityCriteria and
        /// StabilityCriterionParameters before adding to them, so indexed assignments such as
        /// StabilityCriteria[3] address items in the order of their Add calls. Inserting or
        /// removing an Add means renumbering every later index. Parameters link to criteria only
        /// through the criterion definition strings, and one parameter can serve several criteria:
        /// MinGZBeforeFlooding and MinDeckTankMargin each list the same four criteria.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""NMADamagedRule"");
{0}.StabilityRuleReference = ""Norwegian Maritime Authority - Regulations for Mobile Offshore Units (2003 Edition) - General Regulations V1-3-878/91-p20"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""Common.CheckHeightOfFloodableOpeningAtFirstInterceptAngle""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""Common.CheckEquilibriumInclinationAngleWithWind""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckEquilibriumInclinationAngleWithWind"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""NMA.CheckRightingHeelingMomentAreaToSecondIntercept""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""NMA.CheckRightingHeelingMomentAreaToSecondIntercept"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""Common.CheckAngleDifferenceBetweenFirstAndSecondIntercepts""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""Common.CheckAngleDifferenceBetweenFirstAndSecondIntercepts"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""NMA.CheckSecondInterceptGreaterThanThetaWA""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""NMA.CheckSecondInterceptGreaterThanThetaWA"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""NMA.CheckDownfloodingAngleGreaterThanThetaWA""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[5].StabilityCriterionDefinition = ""NMA.CheckDownfloodingAngleGreaterThanThetaWA"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""NMA.CheckNonWeathertightFloodingAngle""));
{0}.StabilityCriteria[6].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[6].StabilityCriterionDefinition = ""NMA.CheckNonWeathertightFloodingAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMADamagedRule"", ""NMA.CheckRightingOverHeelingMomentAfterFlooding""));
{0}.StabilityCriteria[7].StabilityCriteriaList = ""NMADamagedRule"";
{0}.StabilityCriteria[7].StabilityCriterionDefinition = ""NMA.CheckRightingOverHeelingMomentAfterFlooding"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""Common.CheckHeightOfFloodableOpeningAtFirstInterceptAngle"");
{0}.StabilityCriterionParameters[0].ParameterName = ""MinOpeningHeight"";
{0}.StabilityCriterionParameters[0].ParameterValue = 0;
{0}.StabilityCriterionParameters[0].DefaultValue = 0;
{0}.StabilityCriterionParameters[0].Unit = ""m"";
{0}.StabilityCriterionParameters[0].Description = ""The required lowest height of floodable opening."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""Common.CheckEquilibriumInclinationAngleWithWind"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MaxInclination"";
{0}.StabilityCriterionParameters[1].ParameterValue = 17;
{0}.StabilityCriterionParameters[1].DefaultValue = 17;
{0}.StabilityCriterionParameters[1].Unit = ""deg"";
{0}.StabilityCriterionParameters[1].Description = ""Maximum equilibrium inclination angle with wind."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""Common.CheckAngleDifferenceBetweenFirstAndSecondIntercepts"");
{0}.StabilityCriterionParameters[2].ParameterName = ""MinInterceptRange"";
{0}.StabilityCriterionParameters[2].ParameterValue = 10;
{0}.StabilityCriterionParameters[2].DefaultValue = 10;
{0}.StabilityCriterionParameters[2].Unit = ""deg"";
{0}.StabilityCriterionParameters[2].Description = ""Minimum angular range from first to second righting/heeling moment intercept."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""NMA.CheckSecondInterceptGreaterThanThetaWA"");
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""NMA.CheckDownfloodingAngleGreaterThanThetaWA"");
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""NMA.CheckNonWeathertightFloodingAngle"");
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""NMA.CheckRightingOverHeelingMomentAfterFlooding"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinGZBeforeFlooding"";
{0}.StabilityCriterionParameters[3].ParameterValue = 2.5;
{0}.StabilityCriterionParameters[3].DefaultValue = 2.5;
{0}.StabilityCriterionParameters[3].Unit = ""m"";
{0}.StabilityCriterionParameters[3].Description = ""GZ should reach this value before flooding."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""NMA.CheckSecondInterceptGreaterThanThetaWA"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""NMA.CheckDownfloodingAngleGreaterThanThetaWA"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""NMA.CheckNonWeathertightFloodingAngle"");
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""NMA.CheckRightingOverHeelingMomentAfterFlooding"");
{0}.StabilityCriterionParameters[4].ParameterName = ""MinDeckTankMargin"";
{0}.StabilityCriterionParameters[4].ParameterValue = 1;
{0}.StabilityCriterionParameters[4].DefaultValue = 1;
{0}.StabilityCriterionParameters[4].Unit = ""m"";
{0}.StabilityCriterionParameters[4].Description = ""Minimum GZ contribution from deck tanks"";
{0}.StabilityCriterionParameters[4].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""NMA.CheckNonWeathertightFloodingAngle"");
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""NMA.CheckRightingOverHeelingMomentAfterFlooding"");
{0}.StabilityCriterionParameters[5].ParameterName = ""WeathertightRange"";
{0}.StabilityCriterionParameters[5].ParameterValue = 10;
{0}.StabilityCriterionParameters[5].DefaultValue = 10;
{0}.StabilityCriterionParameters[5].Unit = ""deg"";
{0}.StabilityCriterionParameters[5].Description = ""The angular range beyond first heeling/righting moment intercept within which no flooding of unprotected openings should occur."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[6].StabilityCriteria.Add(""NMA.CheckRightingOverHeelingMomentAfterFlooding"");
{0}.StabilityCriterionParameters[6].ParameterName = ""MinRightingHeelingRatioAfterFlooding"";
{0}.StabilityCriterionParameters[6].ParameterValue = 2;
{0}.StabilityCriterionParameters[6].DefaultValue = 2;
{0}.StabilityCriterionParameters[6].Unit = """";
{0}.StabilityCriterionParameters[6].Description = ""The required righting/heeling moment ratio after flooding."";
{0}.StabilityCriterionParameters[6].QuantityType = ""Ratio"";";
        }

        /// <summary>
        /// Maps the addStabilityAnalysis line name to its handler in the LineTranslators table
        /// inherited from the base class.
        /// </summary>
        public StabilityCheckNMDDamage()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// Builds the whole constructor output as one string, with the rule script first and the
        /// check that refers to it second. The rule is named by ConceptType and the check by
        /// conceptName. Each call therefore writes the rule script again under the same ConceptType
        /// name. For conceptName DmgCheck the check lines read DmgCheck = new
        /// StabilityRuleCheck(Analyses, "DmgCheck"); and DmgCheck.DamageStabilityRule =
        /// DeferredReference("/Workspace/Rules/" followed by ConceptType. The dataInfo and path
        /// arguments are not used here.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();

            // ConceptType fills the template here and also ends the DeferredReference path below,
            // so the check's path matches the rule's name as long as both use this same value.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
           
            w.AppendLine("//////");
            // Analyses must be bound before the next line, which passes it as the parent of the
            // new check.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // This check carries only a damage rule, so the intact rule is set to null explicitly.
            w.AppendLine(conceptName + ".IntactStabilityRule = null;");
            // Refers to the rule created above by its path under /Workspace/Rules rather than
            // through the Rules variable.
            w.AppendLine(conceptName + ".DamageStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        /// <summary>
        /// Writes one line that appends a reference to the named analysis. dataInfo is trimmed and
        /// inserted as is, so " Analysis1 " gives
        /// StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/Analysis1")). A null
        /// dataInfo throws NullReferenceException from Trim. Each call yields exactly one line, so
        /// the analyses are added in call order.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath,
            string workspaceFolderPath)
        {
            var w = new StringBuilder();
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }

     
    }
}
