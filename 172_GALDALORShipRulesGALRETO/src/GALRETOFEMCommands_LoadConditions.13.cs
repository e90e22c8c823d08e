/*
 * Computes the ship's rule accelerations and motion amplitudes at the centre of gravity for the
 * current loading condition. Four shared input objects are fetched once and handed to seven
 * dynamic rule objects from RuleClient.Rules, each of which yields one output. A special-case
 * loading condition that has an additional load type can then replace the surge, sway and heave
 * results with a fixed collision or heel acceleration.
 */
using System;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.GALRETO;

public partial class GALRETOFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
{
    public override void GetAccelerationsInCog(out double aSurge, out double aSway, out double aHeave, out double aPitch, out double aRoll, out double pitchAmplitude, out double rollAmplitude)
    {
        // Only the five acceleration outputs are zeroed here; the two amplitudes are assigned only
        // from their rules further down.
        aSurge = 0.0;
        aSway = 0.0;
        aHeave = 0.0;
        aRoll = 0.0;
        aPitch = 0.0;
        // These inputs are fetched a single time, so every rule below reads the same instances
        // together with base.ShipHM.
        object hSRCommon = GetHSRCommon();
        object rlsdef = Getrlsdef();
        object hSRDesignLoads = GetHSRDesignLoads();
        object assessment = Getassessment();
        // Each rule object gets the same five inputs before its result property is read, so those
        // inputs must be set before reading the value.
        dynamic aSurgeRule = RuleClient.Rules.aSurge_OK;
        aSurgeRule.shipHM = base.ShipHM;
        aSurgeRule.HSRCommon = hSRCommon;
        aSurgeRule.rlsdef = rlsdef;
        aSurgeRule.HSRDesignLoads = hSRDesignLoads;
        aSurgeRule.assessment = assessment;
        aSurge = aSurgeRule.aSurge;
        dynamic aSwayRule = RuleClient.Rules.aSway_OK;
        aSwayRule.shipHM = base.ShipHM;
        aSwayRule.HSRCommon = hSRCommon;
        aSwayRule.rlsdef = rlsdef;
        aSwayRule.HSRDesignLoads = hSRDesignLoads;
        aSwayRule.assessment = assessment;
        aSway = aSwayRule.aSway;
        dynamic aHeaveRule = RuleClient.Rules.aHeave_OK;
        aHeaveRule.shipHM = base.ShipHM;
        aHeaveRule.HSRCommon = hSRCommon;
        aHeaveRule.rlsdef = rlsdef;
        aHeaveRule.HSRDesignLoads = hSRDesignLoads;
        aHeaveRule.assessment = assessment;
        aHeave = aHeaveRule.aHeave;
        dynamic aPitchRule = RuleClient.Rules.aPitch_OK;
        aPitchRule.shipHM = base.ShipHM;
        aPitchRule.HSRCommon = hSRCommon;
        aPitchRule.rlsdef = rlsdef;
        aPitchRule.HSRDesignLoads = hSRDesignLoads;
        aPitchRule.assessment = assessment;
        aPitch = aPitchRule.aPitch;
        dynamic aRollRule = RuleClient.Rules.aRoll_OK;
        aRollRule.shipHM = base.ShipHM;
        aRollRule.HSRCommon = hSRCommon;
        aRollRule.rlsdef = rlsdef;
        aRollRule.HSRDesignLoads = hSRDesignLoads;
        aRollRule.assessment = assessment;
        aRoll = aRollRule.aRoll;
        dynamic pitchAmplitudeRule = RuleClient.Rules.PitchAmplitude_OK;
        pitchAmplitudeRule.shipHM = base.ShipHM;
        pitchAmplitudeRule.HSRCommon = hSRCommon;
        pitchAmplitudeRule.rlsdef = rlsdef;
        pitchAmplitudeRule.HSRDesignLoads = hSRDesignLoads;
        pitchAmplitudeRule.assessment = assessment;
        // This flag is set only on the pitch amplitude rule; the other rules get no extra input.
        pitchAmplitudeRule.UsefpEq1 = false;
        pitchAmplitude = pitchAmplitudeRule.PitchAmplitude;
        dynamic rollAmplitudeRule = RuleClient.Rules.RollAmplitude_OK;
        rollAmplitudeRule.shipHM = base.ShipHM;
        rollAmplitudeRule.HSRCommon = hSRCommon;
        rollAmplitudeRule.rlsdef = rlsdef;
        rollAmplitudeRule.HSRDesignLoads = hSRDesignLoads;
        rollAmplitudeRule.assessment = assessment;
        rollAmplitude = rollAmplitudeRule.RollAmplitude;
        CLoadCondition currentLoadingCondition = base.ShipHM?.Loads?.CurrentLoadingCondition?.CsisLoadingCondition;
        // The override applies only when the scenario is the special case and an additional load
        // type is present. For any other type value, the rule results stand.
        if (GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(currentLoadingCondition) == HSRLoadScenarioEnum.emSpecialCase && !currentLoadingCondition.IsmAdditionalLoadTypeNull())
        {
            if (currentLoadingCondition.mAdditionalLoadType == 1)
            {
                // A missing factor counts as zero, which gives a surge of zero. With a factor of
                // 0.5, aSurge = -9.81 × 0.5 = -4.905.
                double collisionAccelerationFactor = (currentLoadingCondition.IsmCollisionLongitudinalAccelerationFactorNull() ? 0.0 : currentLoadingCondition.mCollisionLongitudinalAccelerationFactor);
                aSurge = (0.0 - 9.81) * collisionAccelerationFactor;
                aSway = 0.0;
                aHeave = 0.0;
            }
            else if (currentLoadingCondition.mAdditionalLoadType == 2)
            {
                // The heel angle is stored in degrees and converted to radians. At 30°, sin gives
                // 0.5, so aSway is half of Gravity. Pitch, roll and both amplitudes keep their
                // rule values.
                double heelAngleRad = (currentLoadingCondition.IsmHeelAngleNull() ? 0.0 : currentLoadingCondition.mHeelAngle) * Math.PI / 180.0;
                aSurge = 0.0;
                aSway = Gravity * Math.Sin(heelAngleRad);
                aHeave = 0.0;
            }
        }
    }
}
