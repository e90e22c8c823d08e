/*
 * Both methods take a rule object from the rule client as a dynamic and set the ship, rule
 * definition, HSR common data and design loads as properties on it. They then read back one
 * computed double, CZP or Tr. Any exception is logged under the method's name and returned as NaN
 * through the out parameter instead of being thrown.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using System.Reflection;
using System.Windows.Media.Media3D;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Part of CSRH Class, CZP_OK, used by CSRH, returns CZP for strength or fatigue assessment.
        /// </summary>
        internal void CZP_OK(Ship theShip, object rlsdef, bool isFatigue, out double CZP)
        {
            try
            {
                dynamic csrh = _ruleClient.Rules.CZP_OK;

                csrh.shipHM = theShip;
                csrh.rlsdef = rlsdef;
                csrh.HSRCommon = GetHSRCommon();
                csrh.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);

                // The assessment type is set before CZP is read on the last line, so the result
                // reflects the strength or fatigue choice.
                if (isFatigue) //疲劳
                    csrh.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                else //强度
                    csrh.assessment = _ruleClient.Enums.AssessmentType.Strength;

                // The cast from dynamic throws if the rule returns a non-numeric value, and the
                // catch then yields NaN.
                CZP = (double)csrh.CZP; // 调用CSRH包的CZP属性方法，返回CZP值
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                CZP = double.NaN;
            }
        }
        /// <summary>
        /// Part of CSRH Class, Tr_OK, used by CSRH, returns Tr for a fatigue load case.
        /// </summary>
        internal void Tr_Fatigue_OK(Ship theShip, CSRHLoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double Tr)
        {
            try
            {
                dynamic csrh = _ruleClient.Rules.Tr_OK;

                csrh.shipHM = theShip;
                csrh.HSRCommon = GetHSRCommon();
                CSRHLoadCaseEnum loadCaseEnum;
                // Unlike CZP_OK, which takes rlsdef from the caller, this builds it from the
                // loading condition, the load case and k.
                csrh.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out loadCaseEnum);
                csrh.HSRDesignLoads = GetHSRDesignLoadsForFatigue();

                Tr = (double)csrh.Tr;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                Tr = double.NaN;
            }
        }
    }
}
