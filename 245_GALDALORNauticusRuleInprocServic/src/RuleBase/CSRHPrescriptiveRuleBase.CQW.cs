/*
 * Computes a CQW value by filling a load-scenario object with draught, displacement and waterplane
 * area, attaching it to the CQW_OK rule of the shared prescriptive rule client together with the
 * ship and position inputs, and reading the rule's CQW result.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Defines the <see cref="CSRHPrescriptiveRuleBase" />
    /// </summary>
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CQW_OK(
            Ship iShipHM,
            double idist_AP,
            double iTLC,
            double iDisplLC,
            double iAwLC,
            bool iIsStrengthAssessment,
            int idynLoadCaseNo,
            CSRHSagHogEnum sagHog)
        {
            // Without a client no rule can be evaluated, so the method returns 0, and callers
            // cannot tell this apart from a computed zero.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            dynamic classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            // The same draught is given for both Tlc and TlcMid.
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;
            classes.loadScenario  = 2;
            // In an unchecked context the cast keeps only the low 16 bits, so a case number above
            // 32767 wraps to a negative value.
            classes.dynLoadCaseNo = (short)idynLoadCaseNo;
            classes.waterPlaneArea = iAwLC;

            dynamic rule = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CQW_OK;
            rule.shipHM = iShipHM;
            rule.dist_AP = idist_AP;
            rule.rlsdef = classes;
            // True selects the Strength assessment and false selects Fatigue.
            rule.assessment = (iIsStrengthAssessment) ?
                CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength :
                CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            rule.sagHog = sagHog;

            // The dynamic result is converted at runtime, and a value that cannot convert to
            // double throws a binder exception.
            return (double)rule.CQW;
        }
    }
}
