/*
 * Translates an intact-stability rule check concept into script text. The template from
 * GetCreateScriptFormat, filled with ConceptType, builds a StabilityRule under /Workspace/Rules
 * with five fixed criteria and six parameters. TranslateConstructor writes that rule, then a
 * StabilityRuleCheck named conceptName whose intact rule points at the same ConceptType path and
 * whose damage rule is null. addStabilityAnalysis lines go through the handler registered in the
 * constructor, and each appends one analysis reference.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StabilityCheckNMDIntact : H4ConceptBase
    {
        /// <summary>
        /// Composite format string whose only placeholder is {0}, so any literal brace added must
        /// be doubled for string.Format. Criteria and parameters are cleared first, so their
        /// indices follow the Add order, and any change in that order needs the later indices
        /// renumbered. Two criteria each take a pair of parameters that differ only by
        /// ParameterName. NMA.CheckMetaCentricHeight gets MinGM_IfColumnStabUnit 1 m and
        /// MinGM_AnyUnit 0.5 m. The area criterion gets AreaMargin_IfColumnStabUnit 0.3 and
        /// AreaMargin_AnyUnit 0.4.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Intact;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""NMAIntactRule"");
{0}.StabilityRuleReference = ""Norwegian Maritime Authority - Regulations for Mobile Offshore Units (2003 Edition) - General Regulations V1-3-878/91-p20"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMAIntactRule"", ""Common.CheckEquilibriumInclinationAngleWithWind""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""NMAIntactRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckEquilibriumInclinationAngleWithWind"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMAIntactRule"", ""NMA.CheckSecondRightingHeelingIntercept""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""NMAIntactRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""NMA.CheckSecondRightingHeelingIntercept"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMAIntactRule"", ""Common.CheckPositiveRightingMomentStabilityCriterion""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""NMAIntactRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckPositiveRightingMomentStabilityCriterion"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMAIntactRule"", ""NMA.CheckMetaCentricHeight""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""NMAIntactRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""NMA.CheckMetaCentricHeight"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""NMAIntactRule"", ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""NMAIntactRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""Common.CheckEquilibriumInclinationAngleWithWind"");
{0}.StabilityCriterionParameters[0].ParameterName = ""MaxInclination"";
{0}.StabilityCriterionParameters[0].ParameterValue = 17;
{0}.StabilityCriterionParameters[0].DefaultValue = 17;
{0}.StabilityCriterionParameters[0].Unit = ""deg"";
{0}.StabilityCriterionParameters[0].Description = ""Maximum equilibrium inclination angle with wind."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""NMA.CheckSecondRightingHeelingIntercept"");
{0}.StabilityCriterionParameters[1].ParameterName = ""MinSecondIntercept"";
{0}.StabilityCriterionParameters[1].ParameterValue = 30;
{0}.StabilityCriterionParameters[1].DefaultValue = 30;
{0}.StabilityCriterionParameters[1].Unit = ""deg"";
{0}.StabilityCriterionParameters[1].Description = ""The required minimum second righting/heeling moment intercept angle."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Angle"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[2].StabilityCriteria.Add(""NMA.CheckMetaCentricHeight"");
{0}.StabilityCriterionParameters[2].ParameterName = ""MinGM_IfColumnStabUnit"";
{0}.StabilityCriterionParameters[2].ParameterValue = 1;
{0}.StabilityCriterionParameters[2].DefaultValue = 1;
{0}.StabilityCriterionParameters[2].Unit = ""m"";
{0}.StabilityCriterionParameters[2].Description = ""The required minimum GM for column stabilized units."";
{0}.StabilityCriterionParameters[2].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[3].StabilityCriteria.Add(""NMA.CheckMetaCentricHeight"");
{0}.StabilityCriterionParameters[3].ParameterName = ""MinGM_AnyUnit"";
{0}.StabilityCriterionParameters[3].ParameterValue = 0.5;
{0}.StabilityCriterionParameters[3].DefaultValue = 0.5;
{0}.StabilityCriterionParameters[3].Unit = ""m"";
{0}.StabilityCriterionParameters[3].Description = ""The required minimum GM for non column stabilized units."";
{0}.StabilityCriterionParameters[3].QuantityType = ""Length"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[4].StabilityCriteria.Add(""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"");
{0}.StabilityCriterionParameters[4].ParameterName = ""AreaMargin_IfColumnStabUnit"";
{0}.StabilityCriterionParameters[4].ParameterValue = 0.3;
{0}.StabilityCriterionParameters[4].DefaultValue = 0.3;
{0}.StabilityCriterionParameters[4].Unit = """";
{0}.StabilityCriterionParameters[4].Description = ""The required mininum area ratio margin for column stabilized units."";
{0}.StabilityCriterionParameters[4].QuantityType = ""Ratio"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[5].StabilityCriteria.Add(""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"");
{0}.StabilityCriterionParameters[5].ParameterName = ""AreaMargin_AnyUnit"";
{0}.StabilityCriterionParameters[5].ParameterValue = 0.4;
{0}.StabilityCriterionParameters[5].DefaultValue = 0.4;
{0}.StabilityCriterionParameters[5].Unit = """";
{0}.StabilityCriterionParameters[5].Description = ""The required area ratio margin for other (non-column stabilized) types."";
{0}.StabilityCriterionParameters[5].QuantityType = ""Ratio"";";
        }

        /// <summary>
        /// Registers the handler for addStabilityAnalysis lines in the LineTranslators table
        /// inherited from the base class.
        /// </summary>
        public StabilityCheckNMDIntact()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }
        /// <summary>
        /// Returns the rule script followed by the check script in one string. The check is named
        /// by conceptName and the rule by ConceptType, so each call writes the rule script again
        /// under the same name. dataInfo and the path arguments are not used.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();

            // The same ConceptType also ends the IntactStabilityRule path below, which keeps the
            // reference and the created rule in step.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            w.AppendLine("//////");
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // The damage rule is nulled and the intact rule set, the reverse of the damage
            // concept.
            w.AppendLine(conceptName + ".DamageStabilityRule = null;");
            w.AppendLine(conceptName + ".IntactStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");


            return w.ToString();
        }

        /// <summary>
        /// Emits a single line appending a reference to /Workspace/Analyses/ plus the trimmed
        /// dataInfo, inserted as is. For example, "Intact1" gives
        /// StabilityAnalyses.Add(DeferredReference("/Workspace/Analyses/Intact1")). A null dataInfo
        /// throws NullReferenceException at Trim.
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
