/*
 * Computes the LC and fT rule values for a loading condition: each method takes a rule object from
 * _ruleClient.Rules, assigns its inputs and then reads the result property. The strength variants
 * build the load definition with GetRLSDEF, and the fatigue variants use GetRLSDEFforFatigue with
 * a fatigue load case and index k.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using log4net;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        public void LC_OK(LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out int LC)
        {
            var rules = _ruleClient.Rules.LC_OK;
            rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
            // LC is read last, after both rlsdef and assessment are assigned.
            LC = rules.LC;
        }

        public void LC_Fatigue_OK(CrossSectionInfo csInfo, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out int LC)
        {
            var rules = _ruleClient.Rules.LC_OK;
            CSRHLoadCaseEnum basicLoadCase;
            // The basic load case that GetRLSDEFforFatigue returns is not used here; only the load
            // definition is passed on.
            rules.rlsdef = GetRLSDEFforFatigue(csInfo, loadingCondition, loadCase, k, out basicLoadCase);
            // This uses the same LC_OK rule as LC_OK, but with the Fatigue assessment instead of
            // Strength.
            rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
            LC = rules.LC;
        }

        public void fT_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double fT)
        {
            var rules = _ruleClient.Rules.fT_OK;
            // The fT rule takes the ship as well as the load definition, and no assessment type is
            // set for it.
            rules.shipHM = theShip;
            rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            fT = rules.fT;
        }

        public void fT_Fatigue_OK(Ship theShip, CrossSectionInfo csInfo, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double fT)
        {
            var rules = _ruleClient.Rules.fT_OK;
            rules.shipHM = theShip;
            CSRHLoadCaseEnum basicLoadCase;
            rules.rlsdef = GetRLSDEFforFatigue(csInfo, loadingCondition, loadCase, k, out basicLoadCase);
            fT = rules.fT;
        }
    }
}
