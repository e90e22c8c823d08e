/*
 * Computes rule loads at a hull point by filling in inputs on a dynamically typed prescriptive
 * rule object from the rule client and reading back its result. StaticInternalPressureForLoadCase
 * sets the ship, compartment, compartment load, cross-section, location, level data, load scenario
 * and deck corner on the static internal pressure rule, then returns its pI value.
 * CalculateDeckDistributedLoadForLoadCase picks an internal or external deck calculation from the
 * level-1 position and adds the overpressure that calculation returns to the static deck load.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc: CommonRuleCalc
    {
        private void StaticInternalPressureForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, DNVRV5CompartmentData csrhCompartment,
            DNVRV5CompartmentLoad compLoad, string frameNo, double y, double z, double zInnerBottom_CL,  MEnumLevel1 position, MEnumLevel2 girder, double slope, bool isWatertight,double yDeckCorner, double zDeckCorner,
            double draught, out double pressure)
        {

            // The rule object is dynamic, so every property set below is bound at run time, and a
            // misspelt name only fails when this line runs.
            dynamic prescriptiveRuleClient = _ruleClient.Rules.pInternalPressureStatic_OK;

            prescriptiveRuleClient.assessment = _ruleClient.Enums.AssessmentType.Strength;
            
            // Set ship
            prescriptiveRuleClient.shipHM = theShip;

            // Set DNVRV5CompartmentData
            prescriptiveRuleClient.compData = csrhCompartment;

            // Set DNVRV5CompartmentLoad
            if (compLoad != null)
            {
                prescriptiveRuleClient.compLoad = compLoad;
            }
            else
            {
                // With no compartment load given, a pressure-type load is set instead, so the rule
                // always has a load object.
                prescriptiveRuleClient.compLoad = new DNVRV5CompartmentLoad() { LoadType = CompLoadTypeEnum.pressure };
            }

            // Set general parameters
            prescriptiveRuleClient.HSRCommon = GetHSRCommon();

            // Set CrossSectionDimensions
            prescriptiveRuleClient.prCSDimensions = GetCrossSectionDimensions(theShip, zInnerBottom_CL);

            // Set location 
            prescriptiveRuleClient.x = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            // Only x is converted, by dividing the frame position by 1000 (12500 becomes 12.5); yl
            // and zl are passed as given.
            prescriptiveRuleClient.yl = y;
            prescriptiveRuleClient.zl = z;
            // Set loading condition data
            prescriptiveRuleClient.isWaterTight = isWatertight;

            prescriptiveRuleClient.level1Pos = position;
            prescriptiveRuleClient.slope = slope;
            prescriptiveRuleClient.level2Pos = girder;

            // The load scenario definition is built from the loading condition, load case,
            // scenario and draught, with null as its first argument.
            prescriptiveRuleClient.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
            // Set deck for overpressure
            prescriptiveRuleClient.HSRDesignLoads = GetHSRDesignLoads(false, yDeckCorner, zDeckCorner);

            // The result is read only after every input has been set, because pI is computed from
            // those inputs when it is read.
            pressure = prescriptiveRuleClient.pI;
        }

        /// <summary>
        /// Returns the static deck load plus any overpressure found for the level. The static load
        /// may also be changed by the internal or external calculation through its ref parameter.
        /// </summary>
        public double CalculateDeckDistributedLoadForLoadCase(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            string frameNo, double y, double z, MEnumLevel1 level1Position, double staticDeckLoad,
            bool useEnvelopeAcc = false, bool? isExternal = null)
        {
            // Levels not listed below keep overpressure at 0, so the static load is returned
            // unchanged.
            double overpressure = 0;
            switch (level1Position)
            {
                case MEnumLevel1.LevelUpper: // decks
                case MEnumLevel1.LevelUpper2Deck: // decks
                case MEnumLevel1.LevelFirstTier: // decks
                case MEnumLevel1.LevelSecondTier: // decks
                case MEnumLevel1.LevelThirdTier: // decks
                case MEnumLevel1.FCLE_DECK:
                case MEnumLevel1.POOP_DECK:
                    // Only an explicit false takes the internal path here; null or true use the
                    // external calculation.
                    if (isExternal == false)
                    {
                        // Both paths use the loading condition's TlcMid as draught.
                        InternalDeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, level1Position, loadingCondition.TlcMid,
                            useEnvelopeAcc, ref staticDeckLoad, out overpressure);   
                    }
                    else
                    {
                        ExternalDeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, level1Position, loadingCondition.TlcMid,
                            useEnvelopeAcc, ref staticDeckLoad, out overpressure); 
                    }
 
                    break;
                case MEnumLevel1.LevelMiddle: // main deck
                case MEnumLevel1.LevelLower: // Inner bottom - tk top
                case MEnumLevel1.LevelLower2TankTop: // Inner bottom orLower Deck - tk top
                case MEnumLevel1.IceBorneBarrierLower:
                case MEnumLevel1.IceBorneBarrierMiddle:
                case MEnumLevel1.IceBorneBarrierUpper:
                case MEnumLevel1.CargoHoldUpper:
                case MEnumLevel1.CargoHoldLower:
                case MEnumLevel1.LevelFirstTierSideTank:
                case MEnumLevel1.LevelSecondTierSideTank:
                    InternalDeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, level1Position, loadingCondition.TlcMid,
                        useEnvelopeAcc, ref staticDeckLoad, out overpressure);
                    break;
            }
            // With a static load of 10 and an overpressure of 2 the result is 12, but the
            // emergency condition DLC23 returns 10.
            if (loadCase != CSRHLoadCaseEnum.DLC23_EmergencyCondition)
            {
                staticDeckLoad += overpressure;
            }
            return staticDeckLoad;
        }
    }
}
