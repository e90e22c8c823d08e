/*
 * Works out the allowable buckling utilization factor for a stiffened-panel grillage: it reads the
 * acceptance criteria set for the given design load set and ship, maps that set to a load
 * scenario, then reads the allowable factor.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void CalculateAllowableBucklingUtilizationFactorPSMGrillage(string designLoadSet, Ship shipHM, out double eta_all)
        {            
            eta_all = double.NaN;
            var acceptanceCriteria = _ruleClient.Rules.AcceptanceCriteriaPSM_OK;
            // Both inputs are assigned before AC is read on the next step, since they share the
            // same object.
            acceptanceCriteria.desingLoadSet = designLoadSet;
            acceptanceCriteria.shipHM = shipHM;

            var auxAC = acceptanceCriteria.AC;
            var etaAllowable = _ruleClient.Rules.eta_allowable_OK;
            etaAllowable.structuralComp = _ruleClient.Enums.EnumStructuralComponent.StiffenedPanel;
            // Any set other than AC_I or AC_II falls through to FLS.
            if (auxAC == _ruleClient.Enums.EnumAcceptanceCriteriaSet.AC_I)
            {
                etaAllowable.loadScenario = CSRHLoadScenarioEnum.ALS_II;
            }
            else if (auxAC == _ruleClient.Enums.EnumAcceptanceCriteriaSet.AC_II)
            {
                etaAllowable.loadScenario = CSRHLoadScenarioEnum.ALS_I;
            }
            else
            {
                etaAllowable.loadScenario = CSRHLoadScenarioEnum.FLS;
            }
            
            etaAllowable.corrugationAngle = 0.0;
            // This is read only after the component, load scenario and corrugation angle are all
            // set.
            eta_all = (double)etaAllowable.eta_allowable;
        }
    }
}
