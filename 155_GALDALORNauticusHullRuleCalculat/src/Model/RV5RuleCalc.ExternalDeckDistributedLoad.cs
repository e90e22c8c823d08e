/*
 * Computes the static and dynamic distributed design loads on an exposed deck for one loading
 * condition and load case by filling a late-bound rule object with the ship, position, loading and
 * assessment inputs, then reading its two load results back.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        ///     Get design load for deckLongitudinal with distributed load on Exposed deck .
        /// </summary>
        private void ExternalDeckDistributedLoadForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
                                                           CSRHLoadScenarioEnum loadScenario, string frameNo, double y, double z,
                                                           global::GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1 level1Position, double draught, bool useEnvelopeAcc,
                                                           ref double staticDeckLoad, out double dynamicDeckLoad)
        {
            // The rule object is dynamic, so the member names below are resolved only at run time,
            // and a misspelled name fails when executed rather than when compiled.
            dynamic a = this._ruleClient.Rules.pExposedDeckDistributedLoad_OK;
            a.shipHM = theShip;
            a.HSRCommon = GetHSRCommon();
            a.level1Pos = level1Position;
            a.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            // The caller's staticDeckLoad feeds the design-load inputs here, before the rule's
            // static result overwrites it at the end.
            a.HSRDesignLoads = getHSRDesignLoadsForDeckDistributedLoad(theShip, frameNo, y, staticDeckLoad);
            a.assessment = _ruleClient.Enums.AssessmentType.Strength;

            // Any load case other than still water counts as dynamic, so STILLWATER_COND sets
            // false and every other case sets true.
            a.isDynamicLoadScenario = loadCase != CSRHLoadCaseEnum.STILLWATER_COND;
            a.useEnvelopeAcc = useEnvelopeAcc;

            // Both results are read only after every input above is assigned.
            staticDeckLoad = a.p_dl_s;
            dynamicDeckLoad = a.p_dl_d;
        }
    }
}
