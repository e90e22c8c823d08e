/*
 * Two methods compute the CXP and CXG values for a ship by filling the inputs of rule objects from
 * _ruleClient and then reading a result property. Each method assigns the ship model, the rule
 * parameters, common data from GetHSRCommon and an assessment type chosen by isFatigue before
 * reading the result. CXG also passes design loads from GetHSRDesignLoads. Any exception is logged
 * and turns the out value into NaN instead of reaching the caller.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region CXP

        /// <summary>
        /// Rule OK
        /// </summary>
        /// <param name="theShip">硬件模型数据</param>
        /// <param name="rlsdef">规则参数</param>
        /// <param name="isFatigue">(True时需获取疲劳评估的值)</param>
        /// <param name="CXP">返回CXP</param>
        internal void CXP_OK(Ship theShip, object rlsdef, bool isFatigue, out double CXP)
        {
            // The try covers the rule lookup, every input assignment and the final read, so a
            // failure in any of these steps yields NaN.
            try
            {
                // 获取rule类
                var ruleBase = _ruleClient.Rules.CXP_OK;
                // 设置数据
                ruleBase.shipHM = theShip;
                ruleBase.rlsdef = rlsdef;
                // All inputs are set before CXP is read on the last line, so the value is taken
                // only after the whole setup.
                ruleBase.HSRCommon = GetHSRCommon();
                // 评估类型( 强度/疲劳)
                if (isFatigue)
                {
                    // isFatigue true selects the fatigue assessment; false selects strength. The
                    // same inputs can therefore give two different CXP values.
                    ruleBase.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    ruleBase.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                // 返回CXP
                CXP = ruleBase.CXP;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // Callers must check the result with double.IsNaN, because NaN is the only sign
                // that an error occurred.
                CXP = double.NaN;
            }
        }

        #endregion

        #region CXG

        /// <summary>
        /// Rule OK
        /// </summary>
        /// <param name="theShip">硬件模型数据</param>
        /// <param name="rlsdef">规则参数</param>
        /// <param name="isFatigue">(True时需获取疲劳评估的值)</param>
        /// <param name="CXG">返回CXG</param>
        internal void CXG_OK(Ship theShip, object rlsdef, bool isFatigue, out double CXG)
        {
            try
            {
                // 获取rule类
                var ruleBase = _ruleClient.Rules.CXG_OK;
                // 设置数据
                ruleBase.shipHM = theShip;
                ruleBase.rlsdef = rlsdef;
                ruleBase.HSRCommon = GetHSRCommon();
                // CXG takes the same inputs as CXP plus the design loads, which are assigned here
                // before the result is read.
                ruleBase.HSRDesignLoads = GetHSRDesignLoads();
                // 评估类型( 强度/疲劳)
                if (isFatigue)
                {
                    ruleBase.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    ruleBase.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                // 返回CXG
                CXG = ruleBase.CXG;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // As with CXP, NaN here means the rule setup or evaluation threw and the exception
                // was logged.
                CXG = double.NaN;
            }
        }

        #endregion

    }
}
