/*
 * Generates script text that creates an IMO MODU intact stability rule, with two criteria and two
 * ratio parameters, and then a StabilityRuleCheck that uses it as its intact rule while setting
 * its damage rule to null. It takes the same path as the damage version. The rule template is
 * filled with ConceptType, the check is named by conceptName under /Workspace/Analyses, and an
 * addStabilityAnalysis translator added in the constructor emits one analysis reference per call.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StabilityCheckIMO_MODUIntact : H4ConceptBase
    {
        /// <summary>
        /// The only placeholder is {0}, so any literal brace added to the template must be doubled,
        /// or string.Format throws FormatException.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // Both parameters attach only to
            // Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion:
            // AreaMargin_IfColumnStabUnit is 0.3 and AreaMargin_AnyUnit is 0.4. Indices 0 and 1
            // must follow the order of the Add calls.
            return
@"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Intact;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""IMOMODUIntactRule"");
{0}.StabilityRuleReference = ""IMO MODU code - 2009 Edition - Section 3.3"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUIntactRule"", ""Common.CheckPositiveRightingMomentStabilityCriterion""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""IMOMODUIntactRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckPositiveRightingMomentStabilityCriterion"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IMOMODUIntactRule"", ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""IMOMODUIntactRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"";
{0}.StabilityCriterionParameters.Clear();
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[0].StabilityCriteria.Add(""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"");
{0}.StabilityCriterionParameters[0].ParameterName = ""AreaMargin_IfColumnStabUnit"";
{0}.StabilityCriterionParameters[0].ParameterValue = 0.3;
{0}.StabilityCriterionParameters[0].DefaultValue = 0.3;
{0}.StabilityCriterionParameters[0].Unit = """";
{0}.StabilityCriterionParameters[0].Description = ""The required mininum area ratio margin for column stabilized units."";
{0}.StabilityCriterionParameters[0].QuantityType = ""Ratio"";
//
{0}.StabilityCriterionParameters.Add(new StabilityCriterionParameter());
//
{0}.StabilityCriterionParameters[1].StabilityCriteria.Add(""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"");
{0}.StabilityCriterionParameters[1].ParameterName = ""AreaMargin_AnyUnit"";
{0}.StabilityCriterionParameters[1].ParameterValue = 0.4;
{0}.StabilityCriterionParameters[1].DefaultValue = 0.4;
{0}.StabilityCriterionParameters[1].Unit = """";
{0}.StabilityCriterionParameters[1].Description = ""The required area ratio margin for other (non-column stabilized) types."";
{0}.StabilityCriterionParameters[1].QuantityType = ""Ratio"";";
        }
        
        public StabilityCheckIMO_MODUIntact()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();

            // AppendLine ends the template's last parameter line, so the separator that follows
            // starts on a new line.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            
            w.AppendLine("//////");
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            // The single argument fills both {0} placeholders, so the variable and the object name
            // match. "C" gives C = new StabilityRuleCheck(Analyses, "C");.
            w.AppendLine(string.Format("{0} = new StabilityRuleCheck(Analyses, \"{0}\");", conceptName));
            w.AppendLine(conceptName + ".DamageStabilityRule = null;");
            // The rule path uses the same ConceptType that named the rule in the template, so this
            // reference points to the rule emitted above.
            w.AppendLine(conceptName + ".IntactStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");

            return w.ToString();
        }

        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // dataInfo is trimmed to form the analysis path; " A1 " becomes
            // /Workspace/Analyses/A1. A null dataInfo throws at Trim.
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
