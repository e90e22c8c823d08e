using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// This class wrapps RulesClient and has exclusively references to Dynamic Assemblies
    /// </summary>
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region CBRulesClient interface implementation fBeta + fT + (Tp + Tr)

        /// <summary>
        /// Method which returns
        ///     * fBeta  using CSRHRules.fBeta_OK( shipData, { rlsCondition, rlsCase, rlsScenario})
        /// </summary>
        /// <param name="theShip">Ship as well as nr_links etc</param>
        /// <param name="loadingCondition">The loading condition with e.g. loadCF</param>
        /// <param name="loadCase">The load case enumeration</param>
        /// <param name="loadScenario">The load scenario enumeration</param>
        /// <param name="fBeta">[out] The fBeta factor, NaN on failure</param>
        public void fBeta_OK(Ship theShip,
                             LoadingCondition loadingCondition,
                             CSRHLoadCaseEnum loadCase,
                             CSRHLoadScenarioEnum loadScenario,
                             out double fBeta)
        {
            // Member names on the dynamic rules object are bound only at run time, so a misspelled
            // or renamed member shows up here as a RuntimeBinderException, which is logged and
            // gives NaN.
            try
            {
                //dynamic is defined - allows us to call methods which are not define in this assembly
                dynamic rules = _ruleClient.Rules.fBeta_OK;

                //NEEDED FIRST:
                //input shipHM

                rules.shipHM = theShip;

                //NEEDED FOR SECOND:
                // RlsDefinition 
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                //fBeta_OK needs CSRHAssessementTypeEnum
                //Note we look up strength here
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                //run method
                fBeta = rules.fBeta;
            }
            catch (Exception ex)
            {
                // The log entry carries the method name, because all four methods collapse every
                // failure into the same NaN result.
                CommonRuleCalc.Log.Error(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                // NaN marks a failed calculation. Callers must check it with double.IsNaN, since
                // NaN never compares equal to anything, itself included.
                fBeta = Double.NaN;
            }
        }

        /// <summary>
        /// Method which returns
        ///     * fT     using CSRHRules.fT_OK( shipData, { rlsCondition, rlsCase, rlsScenario})  
        /// </summary>
        /// <param name="theShip">Ship as well as nr_links etc</param>
        /// <param name="loadingCondition">The loading condition with e.g. loadCF</param>
        /// <param name="loadCase">The load case enumeration</param>
        /// <param name="loadScenario">The load scenario enumeration</param>
        /// <param name="fT">[out] The fT factor, NaN on failure</param>
        public void fT_OK(Ship theShip,
                          LoadingCondition loadingCondition,
                          CSRHLoadCaseEnum loadCase,
                          CSRHLoadScenarioEnum loadScenario,
                          out double fT)
        {
            // Unlike fBeta_OK, no assessment type is set before fT is read, so fT is computed from
            // shipHM and rlsdef alone.
            try
            {
                //dynamic is defined - allows us to call methods which are not define in this assembly
                dynamic rules = _ruleClient.Rules.fT_OK;

                //NEEDED FIRST:
                //input shipHM
                rules.shipHM = theShip;

                //NEEDED FOR SECOND:
                // RlsDefinition 
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                //run method
                fT = rules.fT;
            }
            catch (Exception ex)
            {
                // The failure path matches fBeta_OK: the error is logged with the method name, and
                // the out value is set so every path assigns it.
                CommonRuleCalc.Log.Error(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                // NaN propagates through later arithmetic, so a failed fT must be tested before it
                // is used in any result.
                fT = Double.NaN;
            }
        }

        /// <summary>
        /// Method which returns
        ///     * Tr     using CSRHRules.Tr_OK( shipData, { rlsCondition, rlsCase, rlsScenario})  
        /// </summary>
        /// <param name="theShip">Ship as well as nr_links etc</param>
        /// <param name="loadingCondition">The loading condition with e.g. loadCF</param>
        /// <param name="loadCase">The load case enumeration</param>
        /// <param name="loadScenario">The load scenario enumeration</param>
        /// <param name="Tr">[out] The Tr value, NaN on failure</param>
        internal void Tr_OK(Ship theShip,
                          CSRHLoadingCondition loadingCondition,
                          CSRHLoadCaseEnum loadCase,
                          CSRHLoadScenarioEnum loadScenario,
                          out double Tr)
        {
            // Exceptions from the null-member check, the downcast to LoadingCondition and the
            // late-bound calls are all caught below, so callers never see an exception and only
            // get Tr as NaN.
            try
            {
                //dynamic is defined - allows us to call methods which are not define in this assembly
                dynamic rules = _ruleClient.Rules.Tr_OK;

                //NEEDED FIRST:
                //input shipHM
                rules.shipHM = theShip;

                //NEEDED FOR SECOND:
                //input HSRCommon
                rules.HSRCommon = GetHSRCommon();

                //NEEDED FOR THIRD:
                // RlsDefinition 
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                //NEEDED FOR FOURTH:
                //input HSRDesignLoads
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);

                //run method
                Tr = rules.Tr;
            }
            catch (Exception ex)
            {
                // Tr is the only value here that also needs HSRDesignLoads, built with fixed false
                // and zero arguments, so a failure may come from that input too.
                CommonRuleCalc.Log.Error(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                // Tr is NaN when the rule library or any of its input builders throws.
                Tr = Double.NaN;
            }
        }

        /// <summary>
        /// Method which returns
        ///     * Tp     using CSRHRules.Tp_OK( shipData, { rlsCondition, rlsCase, rlsScenario})  
        /// </summary>
        /// <param name="theShip">Ship as well as nr_links etc</param>
        /// <param name="loadingCondition">The loading condition with e.g. loadCF</param>
        /// <param name="loadCase">The load case enumeration</param>
        /// <param name="loadScenario">The load scenario enumeration</param>
        /// <param name="Tp">[out] The Tp value, NaN on failure</param>
        internal void Tp_OK(Ship theShip,
                          CSRHLoadingCondition loadingCondition,
                          CSRHLoadCaseEnum loadCase,
                          CSRHLoadScenarioEnum loadScenario,
                          out double Tp)
        {
            // The cast of loadingCondition to LoadingCondition sits inside this try, so a
            // CSRHLoadingCondition that is not a LoadingCondition gets logged and gives NaN for Tp
            // instead of throwing.
            try
            {
                //dynamic is defined - allows us to call methods which are not define in this assembly
                dynamic rules = _ruleClient.Rules.Tp_OK;

                //NEEDED FIRST:
                //input shipHM
                rules.shipHM = theShip;

                //NEEDED FOR SECOND:
                //input HSRCommon
                rules.HSRCommon = GetHSRCommon();

                //NEEDED FOR THIRD:
                // RlsDefinition 
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                //run method
                Tp = rules.Tp;
            }
            catch (Exception ex)
            {
                // Same pattern as Tr_OK but without design loads: the failure is logged and Tp
                // becomes NaN.
                CommonRuleCalc.Log.Error(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                // NaN tells the caller that Tp could not be computed.
                Tp = Double.NaN;
            }
        }
        #endregion
    }
}
