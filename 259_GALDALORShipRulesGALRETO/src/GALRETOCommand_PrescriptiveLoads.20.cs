/*
 * Surge and sway accelerations for a loading condition come from taking a rule object from
 * RuleClient.Rules, setting its ship, common, loading and design-load inputs and assessment type,
 * then reading its result property.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        #region Implementation

        private double GetSurgeAcceleration(DNVRV5LoadingCondition lc, bool isFatigue)
        {
            var rules = RuleClient.Rules.aSurge_OK;
            rules.shipHM = ShipHM;
            rules.HSRCommon = GetHSRCommon();
            rules.rlsdef = Getrlsdef(lc, isFatigue, 0);
            rules.HSRDesignLoads = GetHSRDesignLoads(0.0, 0.0);
            // The same fatigue flag also went into Getrlsdef above, so the rule definition and
            // assessment type agree; false selects Life.
            rules.assessment = isFatigue ? AssessmentTypeEnum.Fatigue : AssessmentTypeEnum.Life;
            return rules.aSurge;
        }
        private double GetSwayAcceleration(DNVRV5LoadingCondition lc, bool isFatigue)
        {
            // Same inputs as the surge method; only the rule object taken and the property read
            // differ.
            var rules = RuleClient.Rules.aSway_OK;
            rules.shipHM = ShipHM;
            rules.HSRCommon = GetHSRCommon();
            rules.rlsdef = Getrlsdef(lc, isFatigue, 0);
            rules.HSRDesignLoads = GetHSRDesignLoads(0.0, 0.0);
            rules.assessment = isFatigue ? AssessmentTypeEnum.Fatigue : AssessmentTypeEnum.Life;
            return rules.aSway;
        }
        #endregion Implementation

    }
}
