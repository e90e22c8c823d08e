/*
 * Creates rule-engine input objects from the injected rule client's class factory, so RuleClient
 * must be set before either builder is called. One builder returns a common object carrying
 * gravity, seawater density and pi; the other fills a load scenario from a loading condition, a
 * draught and the chosen load case and scenario.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        protected RuleInprocClient _ruleClient = null;
        protected RuleInprocClient _ruleClientFatigue = null;

        /// <summary>
        /// Write-only; an unset or null client makes both builders throw when they reach the
        /// factory.
        /// </summary>
        public RuleInprocClient RuleClient { set { _ruleClient = value; } }
        public RuleInprocClient RuleClientFatigue { set { _ruleClientFatigue = value; } }

        protected dynamic GetHSRCommon()
        {
            dynamic commonClass = _ruleClient.Classes.HSRCommonType();
            commonClass.g = 9.81;
            commonClass.rho_seawater = 1.025;
            commonClass.pi = 3.141592653;
            return commonClass;
        }

        public dynamic GetRLSDEF(CrossSectionInfo crossSectInfo, GALDALOR.Nauticus.Hull.Model.LoadingCondition loadingCondition,
            GALDALOR.Nauticus.Hull.Model.CSRHLoadCaseEnum loadCase,
            GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario,
            double draught)
        {
            dynamic loadScenarioClass = _ruleClient.Classes.RLOAD_SCENARIO();
            // The enums are passed as their numeric values, cast to short.
            loadScenarioClass.loadScenario = (short)loadScenario;
            loadScenarioClass.Tlc = draught;
            // The same draught serves as both Tlc and TlcMid.
            loadScenarioClass.TlcMid = draught;
            loadScenarioClass.dynLoadCaseNo = (short)loadCase;
            loadScenarioClass.GM = loadingCondition.GM;
            loadScenarioClass.r_rollGyr = loadingCondition.Kr;
            loadScenarioClass.displacement = loadingCondition.Displacement;
            loadScenarioClass.waterPlaneArea = loadingCondition.WaterplaneArea;
            loadScenarioClass.probLevel = 0;
            loadScenarioClass.loadApplication = 2;
            if (crossSectInfo != null)
                loadScenarioClass.wlBreadth_Tlc = crossSectInfo.FindBreadthAtHeight(loadScenarioClass.Tlc) * 1000;
            else
                loadScenarioClass.wlBreadth_Tlc = double.NaN;
            return loadScenarioClass;
        }

    }
}
