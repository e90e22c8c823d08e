/*
 * Computes three rule values through dynamic rule objects taken from RuleClient.Rules: roll
 * amplitude, pitch amplitude and, at a given distance from AP, MwvLC. Each helper gets the same
 * four inputs from the base class: the common object, rlsdef at 0.0, design loads at (0.0, 0.0)
 * and the assessment. It assigns these and the ship model to the rule object, then reads one
 * result property. The vertical bending moment helper also checks the current load case first and
 * returns zero when that case is not dynamic.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {

        private Double GetRollAmplitude()
        {
            dynamic HSRCommon = base.GetHSRCommon();
            dynamic rlsdef = base.Getrlsdef(0.0);
            dynamic HSRDesignLoads = base.GetHSRDesignLoads(0.0, 0.0);
            dynamic assessment = base.Getassessment();


            /// HL.8.1.2(General) RollAmplitude	: Calculation roll amplitude[rad].
            dynamic HSR = RuleClient.Rules.RollAmplitude_OK;

            HSR.shipHM = base.ShipHM;
            HSR.HSRCommon = HSRCommon;
            HSR.rlsdef = rlsdef;
            HSR.HSRDesignLoads = HSRDesignLoads;
            HSR.assessment = assessment;


            // The result is read only after every input has been assigned above.
            return HSR.RollAmplitude;
        }

        private Double GetPitchAmplitude()
        {
      dynamic HSRCommon = base.GetHSRCommon();
            dynamic rlsdef = base.Getrlsdef(0.0);
            dynamic HSRDesignLoads = base.GetHSRDesignLoads(0.0, 0.0);
            dynamic assessment = base.Getassessment();
            
            /// HL.8.1.2(General) PitchAmplitude	: Calculation pitch amplitude[rad].
            dynamic HSR = RuleClient.Rules.PitchAmplitude_OK;

            HSR.shipHM = base.ShipHM;
            HSR.HSRCommon = HSRCommon;
            HSR.rlsdef = rlsdef;
            HSR.HSRDesignLoads = HSRDesignLoads;
            HSR.assessment = assessment;

            return HSR.PitchAmplitude;
        }

         private Double GetVerticalWaveBendingMoment(Double x)
        {
            // A non-dynamic load case returns 0.0 before any inputs are fetched or rule objects
            // created.
            if (!GetCSISLoadConditionIsDynamic(GetLoadCase()))
            {
                return 0.0;
            }
            dynamic HSRCommon = base.GetHSRCommon();
            dynamic rlsdef = base.Getrlsdef(0.0);
            dynamic HSRDesignLoads = base.GetHSRDesignLoads(0.0, 0.0);
            dynamic assessment = base.Getassessment();      

            /// <summary>
            /// MwvLC with OK Condition
            /// </summary>
            dynamic HSR = RuleClient.Rules.MwvLC_OK;
            HSR.shipHM = ShipHM;
            HSR.HSRCommon = HSRCommon;
            // x is the only input that changes from call to call; the others are fetched the same
            // way on every call.
            HSR.dist_AP = x;
            HSR.rlsdef = rlsdef;
            HSR.HSRDesignLoads = HSRDesignLoads;
            HSR.assessment = assessment;
            
            return HSR.MwvLC;
        }
    }
}
