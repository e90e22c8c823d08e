/*
 * Computes roll acceleration and pitch amplitude for a loading condition. Each method fills a rule
 * object from RuleClient.Rules with the base ship model, common settings, a loading-condition
 * definition and design loads, then reads its result. All inputs are set before the read, and the
 * fatigue flag picks the Fatigue or Life assessment.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// Prescriptive loads commands for the MELVENIX RV5 class rules.
    /// </summary>
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        private double GetRollAcceleration(GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition lc, bool isFatigue) {
            // The rule is dynamic, so member names are bound at runtime and a misspelled input or
            // result name fails only when the method runs.
            dynamic rule = RuleClient.Rules.aRoll_OK;

            rule.shipHM = base.ShipHM;
            rule.HSRCommon = GetHSRCommon();
            rule.rlsdef = Getrlsdef(lc, isFatigue, 0);
            rule.HSRDesignLoads = GetHSRDesignLoads(0, 0);

            if (isFatigue)
            {
                rule.assessment = AssessmentTypeEnum.Fatigue;
            }
            else
            {
                rule.assessment = AssessmentTypeEnum.Life;
            }

            return rule.aRoll;
        }

        private double GetPitchAngle(GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition lc, bool isFatigue)
        {
            dynamic rule = RuleClient.Rules.PitchAmplitude_OK;

            rule.shipHM = base.ShipHM;
            rule.HSRCommon = GetHSRCommon();
            rule.rlsdef = Getrlsdef(lc, isFatigue, 0);
            rule.HSRDesignLoads = GetHSRDesignLoads(0, 0);

            if (isFatigue)
            {
                rule.assessment = AssessmentTypeEnum.Fatigue;
            }
            else
            {
                rule.assessment = AssessmentTypeEnum.Life;
            }

            // Unlike the roll method, pitch also sets UsefpEq1 to false before its result is read.
            rule.UsefpEq1 = false;
            return rule.PitchAmplitude;
        }
    }
}
