/*
 * Both methods pass their inputs to rule objects taken late-bound from _ruleClient.Rules, setting
 * the input properties first and reading the result afterwards.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// 判断是否是露天甲板
        /// </summary>
        public bool IsExposedDeck(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos)
        {
            // Any nonzero second-level position counts as not exposed, so the rule is consulted
            // only for level 0.
            if (level2Pos != 0) return false;

            dynamic objIsExposedDeckRet_OK = _ruleClient.Rules.IsExposedDeckRet_OK;
            objIsExposedDeckRet_OK.level1Pos = level1Pos;
            return objIsExposedDeckRet_OK.isExposed;
        }

        /// <summary>
        /// 插值计算Y
        /// </summary>
        private void InterpolateValue_OK(
          double x1,
          double x2,
          double y1,
          double y2,
          double x,
          out double y)
        {
            dynamic interpolateValueOk = _ruleClient.Rules.InterpolateValue_OK;
            interpolateValueOk.x1 = x1;
            interpolateValueOk.x2 = x2;
            interpolateValueOk.y1 = y1;
            interpolateValueOk.y2 = y2;
            interpolateValueOk.x = x;
            // The result is read only after all five inputs are set; dynamic member names are
            // resolved at run time.
            y = interpolateValueOk.y;
        }
    }
}
