/*
 * Computes heave and pitch accelerations for a loading condition. Each method fills a dynamically
 * typed rule object with the ship model, common data, loading definition and design loads, then
 * reads one result property from it.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        private double GetHeaveAcceleration(DNVRV5LoadingCondition lc, bool isFatigue)
        {
            // Members are set on a dynamic object, so a misspelled or missing member fails only at
            // run time.
            dynamic getOK = RuleClient.Rules.aHeave_OK;
            getOK.shipHM = ShipHM;
            getOK.HSRCommon = GetHSRCommon();
            getOK.rlsdef = Getrlsdef(lc, isFatigue, 0);
            getOK.HSRDesignLoads = GetHSRDesignLoads(0, 0);
            // isFatigue is passed to Getrlsdef above and also picks the assessment type: fatigue
            // when set, otherwise life.
            if (isFatigue)
                getOK.assessment = AssessmentTypeEnum.Fatigue;
            else
                getOK.assessment = AssessmentTypeEnum.Life;
            return getOK.aHeave;
        }
        private double GetPitchAcceleration(DNVRV5LoadingCondition lc, bool isFatigue)
        {            
            // Same sequence as the heave method, with the same inputs, but it reads aPitch from
            // the pitch rule object.
            dynamic getOK = RuleClient.Rules.aPitch_OK;
            getOK.shipHM = ShipHM;
            getOK.HSRCommon = GetHSRCommon();
            getOK.rlsdef = Getrlsdef(lc, isFatigue, 0);
            getOK.HSRDesignLoads = GetHSRDesignLoads(0, 0);
            if (isFatigue)
                getOK.assessment = AssessmentTypeEnum.Fatigue;
            else
                getOK.assessment = AssessmentTypeEnum.Life;
            return getOK.aPitch;
        }
    }
}
