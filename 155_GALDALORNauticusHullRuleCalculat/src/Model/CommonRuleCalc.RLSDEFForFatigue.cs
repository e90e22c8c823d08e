/*
 * Builds a dynamic rule-engine load scenario for a fatigue load case, using a fatigue conversion
 * rule to get the returned load case enum and copying draught, stability and waterplane values
 * from the loading condition into the scenario.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        public dynamic GetRLSDEFforFatigue(CrossSectionInfo crossSectInfo, LoadingCondition loadingCondition,
            EnumCSRHFatLoadCases loadCase, int k, out CSRHLoadCaseEnum loadCaseEnum)
        {
            dynamic rlsDefFat = _ruleClient.Classes.RLOAD_SCENARIO();
            try
            {
                // loadCase and k must be assigned before loadCaseEnum is read, since the converted
                // value comes from the same rule object.
                dynamic rldFat = _ruleClientFatigue.Rules.Convert_LoadCaseKGV2EJenum;
                rldFat.loadCase = loadCase;
                rldFat.k = k;
                loadCaseEnum = rldFat.loadCaseEnum;
                rlsDefFat.TlcMid = loadingCondition.TlcMid;
                // Both draughts take TlcMid; the breadth lookup scales it by 1000, so 12.5 queries
                // height 12500.
                rlsDefFat.Tlc = loadingCondition.TlcMid;
                if (crossSectInfo != null)
                    rlsDefFat.wlBreadth_Tlc = crossSectInfo.FindBreadthAtHeight(rlsDefFat.Tlc * 1000.0);
                else
                    rlsDefFat.wlBreadth_Tlc = Double.NaN;
                // The converted enum is stored as a short scenario number.
                rlsDefFat.dynLoadCaseNo = (short)loadCaseEnum;
                rlsDefFat.loadScenario = 0;
                rlsDefFat.loadApplication = 3;
                rlsDefFat.Tr = 0;
                rlsDefFat.r_rollGyr = loadingCondition.Kr;
                rlsDefFat.GM = loadingCondition.GM;
                rlsDefFat.displacement = loadingCondition.Displacement;
                rlsDefFat.waterPlaneArea = loadingCondition.WaterplaneArea;
            }
            catch (Exception exception)
            {
                // On failure, the partly filled scenario is still returned, with Unknown as the
                // out value.
                loadCaseEnum = CSRHLoadCaseEnum.Unknown;
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, exception);
            }
            return rlsDefFat;
        }
    }
}
