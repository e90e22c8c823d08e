/*
 * Generates script text for an intact stability rule with three predefined criteria and two
 * area-margin parameters, plus a StabilityRuleCheck that uses it. TranslateConstructor substitutes
 * the inherited ConceptType for {0} in the template, then creates the check named conceptName with
 * its damage rule null and its intact rule referring to the new rule by path. The
 * addStabilityAnalysis translator registered in the constructor appends analyses to that check, so
 * its lines depend on the constructor script having run first.
 */
using System;
using System.Text;
using GALDALOR.HydroD.Analysis;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StabilityCheckABS_MODU_Intact : H4ConceptBase
    {
        public static string GetCreateScriptFormat()
        {
            // Criteria 0 to 2 and parameters 0 and 1 are addressed by index right after each Add,
            // following the Clear calls, so they stay valid only in this order. Both parameters
            // feed only the area-excess criterion: AreaMargin_IfColumnStabUnit is 0.3 and
            // AreaMargin_AnyUnit is 0.4. Literal braces in this template would need doubling for
            // string.Format.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Intact;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""ABSMODUIntactRule"");
{0}.StabilityRuleReference = ""ABS Rules for Building and Classing Mobile Offshore Drilling Units 2015, Part 3, Chapter 3, Section 2"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUIntactRule"", ""ABS.MODU.CheckPositiveMetacentricHeight""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""ABSMODUIntactRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""ABS.MODU.CheckPositiveMetacentricHeight"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUIntactRule"", ""Common.CheckPositiveRightingMomentStabilityCriterion""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""ABSMODUIntactRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckPositiveRightingMomentStabilityCriterion"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""ABSMODUIntactRule"", ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""ABSMODUIntactRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckRightingAreaExcessOfHeelingAreaStabilityCriterion"";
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

        public StabilityCheckABS_MODU_Intact()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // ConceptType names both the rule variable and its entry under /Workspace/Rules,
            // matching the IntactStabilityRule path emitted below.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            w.AppendLine("//////");
            // Declares Analyses before the check constructor that consumes it.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // The roles are reversed from the damage translators: here the damage slot is nulled
            // and the intact slot takes the rule.
            w.AppendLine(conceptName + ".DamageStabilityRule = null;");
            w.AppendLine(conceptName + ".IntactStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // The trimmed dataInfo becomes the analysis path segment, so "A1 " gives
            // /Workspace/Analyses/A1. A null dataInfo throws NullReferenceException.
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
