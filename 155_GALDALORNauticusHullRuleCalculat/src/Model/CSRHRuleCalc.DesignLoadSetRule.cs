/*
 * Fills the inputs of a dynamic design-load-set rule object taken from _ruleClient with the given
 * parameters and reads back the rule's designLoadSet result as a string.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Dynamic;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        private string getDesignLoadSetRule(CompLoadTypeEnum compLoadType, CSRCompartmentTypeEnum compartmentType, bool isDynamic, LoadingTypeEnum condition, CSRHLoadScenarioEnum scenario, HSRDensityTypeEnum densityType)
        {
            // Member names on this dynamic object are resolved at run time, not checked by the
            // compiler.
            dynamic rules = _ruleClient.Rules.DesignLoadSet_OK;
            rules.loadType = compLoadType;
            rules.compType = compartmentType;
            rules.dynamic = isDynamic;
            rules.condition = condition;
            rules.scenario = scenario;
            rules.densityType = densityType;
            // This input is fixed to false, so callers cannot choose it.
            rules.externalPressureOtherSide = false;
            // The cast throws at run time if the result is not a string.
            return (string)rules.designLoadSet;
        }
    }
}
