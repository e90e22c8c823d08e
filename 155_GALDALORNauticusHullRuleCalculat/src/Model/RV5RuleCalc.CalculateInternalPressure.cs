/*
 * Computes hull design pressures by setting the input properties of rule objects taken from
 * _ruleClient.Rules and then reading their result property. The public entry point sends the
 * design accident load case to the static internal pressure routine and every other load case to
 * the general one. Both routes use the mid draught TlcMid. The external and moon pool helpers set
 * every input, including a load definition built by GetRLSDEF, before they read pE or p, so that
 * read must come last.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public double CalculateInternalPressureForLoadCase(
            Ship theShip, DNVRV5LoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            DNVRV5CompartmentLoad compLoad, DNVRV5CompartmentData csrhCompartment,
            string frameNo, double y, double z, double zInnerBottom_CL, //innerBottom_CL is absolute z, not relative to bottom
            MEnumLevel1 position, MEnumLevel2 girder,
            double slope, bool isWatertight
            )
        {
            double pressure = 0;
            // Only the design accident case takes the static route. The two calls take the
            // compartment load and the compartment data in opposite argument order.
            if (loadCase == CSRHLoadCaseEnum.DesignAccidentCondition)
            {
                StaticInternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, csrhCompartment, compLoad,
                    frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight,
                    0, 0, loadingCondition.TlcMid, out pressure);
            }
            else
            {
                InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compLoad, csrhCompartment,
                    frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight,
                    0, 0, loadingCondition.TlcMid, out pressure);
            }
            return pressure;
        }

        private void StaticExternalPressureForLoadCase(
            Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            string frameNo, double y, double z, MEnumLevel1 level1Position, double draught,
            out double pressure)
        {
            // Level 2 position is fixed to Undefined, and no cross-section info is passed to
            // GetRLSDEF. The load definition uses the draught the caller passes in, not TlcMid.
            dynamic externalPressure = _ruleClient.Rules.pExternalPressureStatic_OK;
            externalPressure.shipHM = theShip;
            externalPressure.HSRCommon = GetHSRCommon();
            externalPressure.zl = z;
            externalPressure.level1Pos = level1Position;
            externalPressure.level2Pos = MEnumLevel2.Undefined;
            externalPressure.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            pressure = externalPressure.pE;
        }

        private void MoonPoolPressureForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CrossSectionInfo crossSectInfo,
          CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
          String frameNo, double z,
          out double pressure)
        {
            dynamic moonpoolPressure = _ruleClient.Rules.pMoonpoolPressure_OK;
            moonpoolPressure.shipHM = theShip;
            moonpoolPressure.HSRCommon = GetHSRCommon();

            // Frame position is divided by 1000 to give metres, so a frame at 45000 gives an
            // x_dist of 45.0.
            double x_dist = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000.0;  //m
            moonpoolPressure.x_dist = x_dist;
            moonpoolPressure.zl = z;
            // Depth D is multiplied by 1000, the opposite scaling to x_dist.
            double zmax = theShip.MainDimensions.D * 1000;
            moonpoolPressure.zmax = zmax;
            moonpoolPressure.rlsdef = GetRLSDEF(crossSectInfo, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            moonpoolPressure.HSRDesignLoads = getHSRDesignLoadsMoonpool();
            // Assessment is fixed to strength, and the result p is read only after all inputs are
            // set.
            moonpoolPressure.assessment = _ruleClient.Enums.AssessmentType.Strength;
            pressure = moonpoolPressure.p;
        }
    }
}
