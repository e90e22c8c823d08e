/*
 * Computes static and dynamic distributed internal-deck loads for one load case by filling a rule
 * object with ship, loading condition, position and design-load inputs, then reading back both
 * pressures.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        private void InternalDeckDistributedLoadForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase
            , CSRHLoadScenarioEnum loadScenario, string frameNo, double y, double z, MEnumLevel1 level1Position, double draught, bool useEnvelopeAcc
            , ref double staticDeckLoad, out double dynamicDeckLoad)
        {
            // Dynamic binding, so misspelled members fail only at runtime.
            dynamic design = _ruleClient.Rules.pInternalDeckDistributedLoad_OK;

            design.shipHM = theShip;
            design.HSRCommon = GetHSRCommon();
            design.level1Pos = level1Position;
            design.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            design.HSRDesignLoads = getHSRDesignLoadsForDeckDistributedLoad(theShip, frameNo, y, staticDeckLoad);

            design.assessment = _ruleClient.Enums.AssessmentType.Strength;
            // Only the HeadHydrostatic case counts as non-dynamic.
            design.isDynamicLoadScenario = (loadCase != CSRHLoadCaseEnum.HeadHydrostatic);
            design.useEnvelopeAcc = useEnvelopeAcc;

            // The caller's static load, already fed into the design loads, is overwritten here.
            staticDeckLoad = design.p_dl_s;
            dynamicDeckLoad = design.p_dl_d;
        }


    }
}
