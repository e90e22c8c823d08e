/*
 * Builds a one-line text label from a dynamic design-case object by joining its load scenario,
 * loading condition name, design load set and load case, returning an empty string when all four
 * hold default values.
 */
using GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
    public partial class CorrBhdCalc : PressCalcBase
    {
        #region private member functions
        /// <summary>
        /// Gets the design case.
        /// </summary>
        /// <param name="designCase">The design case.</param>
        /// <returns></returns>
        private string GetDesignCase(dynamic designCase)
        {
            try
            {
                var newCall = designCase.LoadScenario;
                var caseNumber = GetStringFromObject(newCall);
                string caseName = null;
                // A missing loading condition leaves caseName null, which the test below counts as
                // unset.
                if (designCase.LoadingCondition != null)
                {
                    caseName = GetStringFromObject(designCase.LoadingCondition.Name);
                }
                var designLs = GetStringFromObject(designCase.DesignLoadSet);
                var loadingCase = designCase.LoadCase;
                var tankCase = GetStringFromObject(loadingCase);
                // For example, scenario "0", no condition, no load set and case "0" give ""
                // instead of "0, , , 0".
                if ((caseNumber == "0") && (caseName == null) && (designLs == null) && (tankCase == "0"))
                {
                    return "";
                }
                return string.Format("{0}, {1}, {2}, {3}", caseNumber, caseName, designLs, tankCase);
            }
            catch
            {
                // Any exception is swallowed here, including a runtime binder error when the
                // dynamic object lacks one of the members read above.
                return "Problem getting Design case";
            }
        }
        #endregion
    }
}
