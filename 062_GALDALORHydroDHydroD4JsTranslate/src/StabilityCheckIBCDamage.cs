/*
 * Generates script text for a damage stability rule with six predefined criteria and eight
 * parameters, together with a StabilityRuleCheck that applies it. TranslateConstructor formats the
 * template with the inherited ConceptType, then declares the check named conceptName with a null
 * intact rule and a damage rule referenced by the path /Workspace/Rules/ plus ConceptType. The
 * constructor registers TranslateMethod_addStabilityAnalysis under "addStabilityAnalysis"; each of
 * its lines adds one analysis by path and relies on the check variable declared by the constructor
 * script.
 */
using System;
using System.Text;
using GALDALOR.HydroD.Analysis;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Holds no fields; all behaviour comes from the template text and the translator entry it
    /// registers.
    /// </summary>
    public class StabilityCheckIBCDamage : H4ConceptBase
    {
        /// <summary>
        /// Every {0} in the returned template is replaced by the same value, so the rule's variable
        /// name and its workspace name always match. Adding a literal brace requires {{ or }}, or
        /// string.Format throws.
        /// </summary>
        public static string GetCreateScriptFormat()
        {
            // Each criterion and parameter is set through its index immediately after its Add,
            // which relies on the preceding Clear and on this exact order. Criteria run 0 to 5 and
            // parameters 0 to 7; inserting one shifts every later index. AngularRange (20 deg) is
            // shared by CheckMaxGz and CheckGzArea. MaxGZ (0.1 m) and MinGZArea (0.0175 m*rad)
            // each serve just one of them. Both MaxInclination parameters (25 and 30 deg) attach
            // to CheckInitialInclination.
            return @"Rules = Reference(""/Workspace/Rules"");
{0} = new StabilityRule(Rules, ""{0}"");
{0}.StabilityRuleCategory = StabilityRuleCategory.Damage;
{0}.CriteriaSource = CriteriaSource.PredefinedCriteria;
{0}.CriteriaList =  StabilityRuleUtilities.GetRuleSet(""IBCDamagedRule"");
{0}.StabilityRuleReference = ""IBC Code 2007 Edition"";
{0}.StabilityCriteria.Clear();
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle""));
{0}.StabilityCriteria[0].StabilityCriteriaList = ""IBCDamagedRule"";
{0}.StabilityCriteria[0].StabilityCriterionDefinition = ""Common.CheckHeightOfFloodableOpeningAtEquilibriumAngle"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckInitialInclination""));
{0}.StabilityCriteria[1].StabilityCriteriaList = ""IBCDamagedRule"";
{0}.StabilityCriteria[1].StabilityCriterionDefinition = ""Common.CheckInitialInclination"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckRangeOfPositiveStability""));
{0}.StabilityCriteria[2].StabilityCriteriaList = ""IBCDamagedRule"";
{0}.StabilityCriteria[2].StabilityCriterionDefinition = ""Common.CheckRangeOfPositiveStability"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckMaxGz""));
{0}.StabilityCriteria[3].StabilityCriteriaList = ""IBCDamagedRule"";
{0}.StabilityCriteria[3].StabilityCriterionDefinition = ""Common.CheckMaxGz"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckGzArea""));
{0}.StabilityCriteria[4].StabilityCriteriaList = ""IBCDamagedRule"";
{0}.StabilityCriteria[4].StabilityCriterionDefinition = ""Common.CheckGzArea"";
//
{0}.StabilityCriteria.Add(new StabilityCriterion(""IBCDamagedRule"", ""Common.CheckIntactNonWeathertightFloodingAngle""));
{0}.StabilityCriteria[5].StabilityCriteriaList = ""IBCDamagedRule"";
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
        /// Adds the "addStabilityAnalysis" entry to the inherited LineTranslators when the
        /// translator is created.
        /// </summary>
        public StabilityCheckIBCDamage()
        {
            LineTranslators.Add("addStabilityAnalysis", TranslateMethod_addStabilityAnalysis);
        }

        /// <summary>
        /// conceptName appears unquoted as a script variable and quoted as the check's name, so it
        /// must be a valid identifier containing no quotes.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // Substituting ConceptType here yields the rule name that the DamageStabilityRule path
            // below must repeat exactly.
            w.AppendLine(string.Format(GetCreateScriptFormat(), ConceptType));
            w.AppendLine("//////");
            // Declared before the check so that the StabilityRuleCheck constructor has the
            // Analyses folder to receive.
            w.AppendLine("Analyses = Reference(\"/Workspace/Analyses\");");
            w.AppendLine(conceptName + " = new StabilityRuleCheck(Analyses, \"" + conceptName + "\");");
            // Only the damage slot is filled; the intact slot is set to null explicitly.
            w.AppendLine(conceptName + ".IntactStabilityRule = null;");
            // References the rule by workspace path built from ConceptType, the same value that
            // named it in the template.
            w.AppendLine(conceptName + ".DamageStabilityRule = DeferredReference(\"/Workspace/Rules/" + ConceptType + "\");");
            return w.ToString();
        }

        /// <summary>
        /// Returns one script line per call, so several calls add several analyses to the same
        /// check in call order.
        /// </summary>
        public string TranslateMethod_addStabilityAnalysis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder w = new StringBuilder();
            // Trims dataInfo and uses it as the analysis name, so "  Run2" gives
            // DeferredReference("/Workspace/Analyses/Run2"). A null dataInfo throws
            // NullReferenceException.
            w.AppendLine(conceptName + ".StabilityAnalyses.Add(DeferredReference(\"/Workspace/Analyses/" + dataInfo.Trim() + "\"));");
            return w.ToString();
        }
    }
}
