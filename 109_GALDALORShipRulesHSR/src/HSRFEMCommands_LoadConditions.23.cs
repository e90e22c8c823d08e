/*
 * Computes the accelerations at the centre of gravity and the pitch and roll amplitudes for the
 * current load condition by reading them from rule objects in RuleClient.Rules. For special-case
 * load conditions that have an additional load type, it then overwrites the surge, sway and heave
 * values with values built from that condition's own settings. Pitch, roll and both amplitudes
 * always keep the rule results.
 */
using System;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {
        public override void GetAccelerationsInCog(
            out double aSurge, out double aSway, out double aHeave, out double aPitch, out double aRoll, out double pitchAmplitude, out double rollAmplitude)
        {
            // These four inputs are fetched once and handed to all seven rule objects, so every
            // result is evaluated from the same inputs.
            object xHSRCommon = GetHSRCommon();
            object xRlsdef = Getrlsdef(0);
            object xHSRDesignLoads = GetHSRDesignLoads(0, 0);
            object xAssessment = Getassessment();
            // The rule object is dynamic, so its member names are resolved only at run time. A
            // misspelled input or result name fails at run time, not at compile time. The inputs
            // are assigned before the result property is read.
            dynamic xRules = RuleClient.Rules.aSurge_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            aSurge = xRules.aSurge;

            // aSway
            xRules = RuleClient.Rules.aSway_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            aSway = xRules.aSway;

            // aHeave
            xRules = RuleClient.Rules.aHeave_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            aHeave = xRules.aHeave;

            // aPitch
            xRules = RuleClient.Rules.aPitch_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            aPitch = xRules.aPitch;

            // aRoll
            xRules = RuleClient.Rules.aRoll_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            aRoll = xRules.aRoll;

            // PitchAmplitude
            xRules = RuleClient.Rules.PitchAmplitude_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            pitchAmplitude = xRules.PitchAmplitude;

            // RollAmplitude
            xRules = RuleClient.Rules.RollAmplitude_OK;
            xRules.shipHM = ShipHM;
            xRules.HSRCommon = xHSRCommon;
            xRules.rlsdef = xRlsdef;
            xRules.HSRDesignLoads = xHSRDesignLoads;
            xRules.assessment = xAssessment;
            rollAmplitude = xRules.RollAmplitude;

            // The null-conditional chain yields null if any link along the way is missing.
            CLoadCondition cLoadCondition = ShipHM?.Loads?.CurrentLoadingCondition?.CsisLoadingCondition;
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(cLoadCondition);
            // Short-circuiting means the additional-type null check runs only for special-case
            // conditions. Any other scenario, or a condition with no additional load type, keeps
            // the rule values unchanged.
            if (loadScenario != HSRLoadScenarioEnum.emSpecialCase 
                || cLoadCondition.IsmAdditionalLoadTypeNull()) return;

            // Additional load types other than Collision and HeeledDamage fall through both
            // branches and keep the rule values.
            if (cLoadCondition.mAdditionalLoadType == (int)AdditionalDesignLoadTypeEnum.Collision)
            {
                //For 'Collision Acceleration' type of loadcases:
                //Overwrite accelerations on given LC with user input from additional load panel
                double CollisionLongitudinalAccelerationFactor =
                    cLoadCondition.IsmCollisionLongitudinalAccelerationFactorNull()
                        ? 0
                        : cLoadCondition.mCollisionLongitudinalAccelerationFactor;
                // A null factor counts as 0. For example, a factor of 0.5 gives aSurge = -9.81 ×
                // 0.5 = -4.905.
                aSurge = -9.81*CollisionLongitudinalAccelerationFactor;
                aSway = 0.0;
                aHeave = 0.0;
            }
            else if (cLoadCondition.mAdditionalLoadType == (int)AdditionalDesignLoadTypeEnum.HeeledDamage)
            {
                //For 'Collision Acceleration' type of loadcases:
                //Overwrite accelerations on given LC with user input from additional load panel
                double CollisionHeelAngle = (cLoadCondition.IsmHeelAngleNull() ? 0 : cLoadCondition.mHeelAngle)*Math.PI/180;
                // The heel angle is stored in degrees and is converted to radians first; a null
                // angle counts as 0. For example, 30° gives aSway = 9.81 × sin(π/6) = 4.905.
                aSurge = 0.0;
                aSway = 9.81 * Math.Sin(CollisionHeelAngle);
                aHeave = 0.0;
            }
        }
    }
}
