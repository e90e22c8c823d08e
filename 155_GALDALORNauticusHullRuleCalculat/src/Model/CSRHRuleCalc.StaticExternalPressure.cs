/*
 * Computes the static external pressure at one vertical position for a given loading condition,
 * load case and scenario. It fills the inputs of a rule object from the rule client, builds its
 * load definition from the same condition and draught, and reads the pressure back.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region Student_Code_Class
        private void StaticExternalPressureForLoadCase(Ship theShip, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, string frameNo, double y, double z, MEnumLevel1 level1Position, double draught, out double pressure)
        {
            // The rule is dynamic, so member names below are only checked at runtime, and a
            // mistyped one fails when the call runs.
            dynamic pressureRule = _ruleClient.Rules.pExternalPressureStatic_OK;
            pressureRule.shipHM = theShip;
            pressureRule.HSRCommon = GetHSRCommon();
            pressureRule.zl = z;
            pressureRule.level1Pos = level1Position;
            pressureRule.level2Pos = MEnumLevel2.Undefined;
            pressureRule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            // pE is read only after every input above is set, and the cast to double fails at
            // runtime if it yields another type.
            pressure = (double)pressureRule.pE;
        }
        #endregion
    }
}
