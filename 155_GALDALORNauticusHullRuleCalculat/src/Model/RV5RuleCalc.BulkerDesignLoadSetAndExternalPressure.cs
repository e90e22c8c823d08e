/*
 * Computes two things for a hull rule calculator: which design load set applies to a compartment,
 * and the external pressure at a point for one load case. The first method sets a compartment's
 * type, scenario, load type, dynamic flag and condition on a dynamic rule object, then reads back
 * the chosen load set and whether external pressure is subtracted. The second method sends the Sb
 * load case to a static routine and every other case to a general routine, both at the loading
 * condition's TlcMid.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using System.Windows;
using MELVENIX.Nauticus.Hull.Entitlement;
using GALDALOR.ShipRules;
using GALDALOR.Nauticus.Hull.ProfileLibrary;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        private void getDesignLoadSetForPSMForBulkerRule(Ship theShip, CSRHLoadScenarioEnum scenario, DNVRV5CompartmentData compartment,
            CompLoadTypeEnum compLoadType, bool isDynamic, LoadingTypeEnum condition, 
                  out bool subtractPex, out String designLoadSet)
        {
            // Each call fetches the rule object, sets all its inputs, then reads subtractPex and
            // designLoadSet from it.
            dynamic rule = this._ruleClient.Rules.DesignLoadSetForPSM_Bulker_OK;
            // condition1 is passed to the rule as isCompartmentNotCarryingLiquids and stays false
            // for any compartment type not listed below.
            bool condition1 = false;
            if ((compartment.Type == CSRCompartmentTypeEnum.DoubleBottom) ||
                        (compartment.Type == CSRCompartmentTypeEnum.DoubleSide) ||
                        (compartment.Type == CSRCompartmentTypeEnum.HATCOV) ||
                        (compartment.Type == CSRCompartmentTypeEnum.CBKEY) ||
                        (compartment.Type == CSRCompartmentTypeEnum.CHBSKEY))
            {
                condition1 = true;
            }
            else if ((compartment.Type == CSRCompartmentTypeEnum.CargoHold) && (!compartment.IsCargoHoldWithWaterBallastLoad("prescriptive")))
            {
                condition1 = true;
            }
            rule.compType = compartment.Type;
            rule.scenario = scenario;
            rule.isBulker = theShip.ApplicableRules.IsDryCargo;
            rule.isExternal = compartment.IsExternal;
            rule.loadType = compLoadType;
            rule.dynamic = isDynamic;
            rule.condition = condition;
            rule.isCompartmentNotCarryingLiquids = condition1;
            subtractPex = rule.subtractPex;
            designLoadSet = rule.designLoadSet;
        }

        #region External Pressure
        /// <summary>
        /// Calculate external pressure based on PSM by load case, for FEA
        /// </summary>
        public double CalculateExternalPressureForLoadCase(Ship theShip, CrossSectionInfo crossSectInfo, DNVRV5LoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, String frameNo, 
            double y, double z, MEnumLevel1 level1Position, double yDeckCorner, double zDeckCorner, bool isFEA)
        {
            // The value of 0 is replaced by the out parameter of whichever routine runs.
            double result = 0;
            //SB external
            if (loadCase == CSRHLoadCaseEnum.Sb)
            {
                this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, 
                    y, z, level1Position, loadingCondition.TlcMid, out result);
            }
            //ETC
            else
            {
                // This string is passed by reference, and whatever the routine leaves in it is not
                // used afterwards.
                String externalPressureRuleAppend = "";
                // The zeros and false flags switch off the routine's other options, while isFEA is
                // passed through unchanged.
                this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase,
                    loadScenario, frameNo, y, z, level1Position, 0, yDeckCorner,
                    zDeckCorner, (loadingCondition.TlcMid), 0, 0, 0, 0, false, false, isFEA, false, out result, ref externalPressureRuleAppend);
            }
            return result;
        }

        #endregion External Pressure
    }
}
