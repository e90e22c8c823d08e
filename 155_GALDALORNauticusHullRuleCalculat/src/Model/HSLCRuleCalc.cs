/*
 * Computes structural loads on the hull for a rule check. Each calculation fills a named rule
 * quantity from the rule client with ship, frame and position inputs and reads back its result:
 * sea, tank, deck, concentrated and flooded-bulkhead pressures, wave bending moments, hull girder
 * stress and accelerations. PressureCalcForCompartment is the main entry point: it picks a design
 * load set for the compartment, then routes to the external, internal or deck-load helpers and
 * combines their results into one pressure and a reference text. Frame numbers are turned into a
 * longitudinal position through the ship's frame table and divided by 1000 before the rule calls.
 * The public Calculate wrappers hide the out and ref parameters of private helpers, and the
 * acceleration methods log failures and return NaN instead of throwing.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Builds on CommonRuleCalc and reads every rule quantity through the inherited _ruleClient
    /// using dynamic member access, so a misspelled input or output name fails only at run time.
    /// </summary>
    public class HSLCRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Returns false, with pressureLoadCase 0 and loadRef empty, when no design load set
        /// applies. Otherwise it returns true with the combined pressure. An external compartment
        /// gets the sea pressure in dynamic cases. An internal one gets the tank pressure, less the
        /// sea pressure when the other side is external and the set is WB-1 or TK-1 on plating with
        /// no girder. A UDL-1 set replaces either result with the deck distributed load.
        /// Non-dynamic cases still return true but keep 0 unless UDL-1 applies.
        /// </summary>
        public bool PressureCalcForCompartment(Ship theShip, CrossSectionInfo crossSectInfo,
            HSLCLoadScenarioEnum loadScenario, HSLCLoadingCondition loadingCondition, HSLCLoadCaseEnum loadCase,
            HSLCCompartmentData compartment, bool otherCompartmentIsExternal, bool isCompartmentBoundary,
            string frameNo, double y, double z, MEnumLevel1 position, MEnumLevel2 girder, int TierFront,
            double alpha_tier, bool isWatertight, bool doNotCalcSloshTrans, bool isSuperStructureContributingToLongitudinalStrength,
            out double pressureLoadCase, out string loadRef)
        {
            pressureLoadCase = 0.0;
            loadRef = "";
            HSLCCompartmentLoad compLoad = null;
            // compLoad stays null when the compartment has no CsisComp, and getDesignLoadSet then
            // falls back to its external or deck rules.
            if (compartment.CsisComp != null)
            {
                compLoad = loadingCondition.GetCompartmentLoad(compartment.CsisComp, true);
            }

            string designLoadSet = getDesignLoadSet(loadScenario, loadingCondition, loadCase, compartment,
                compLoad,theShip, position, girder);
            // "-" is the value getDesignLoadSet keeps when no set matched, so the caller can skip
            // this compartment.
            if (designLoadSet == "-")
            {
                return false;
            }

            {
                if (compartment.IsExternal)
                {
                    // The sea pressure helper also sets loadRef to "Sea pressure", which stops the
                    // generic reference text from being written at the end.
                    if (loadingCondition.IsHSLCDynamicCondition(loadCase))
                    {
                        ExternalPressureForLoadCase(theShip, position, girder, crossSectInfo, loadingCondition,
                            loadCase, loadScenario, frameNo, TierFront, alpha_tier, z, out pressureLoadCase, ref loadRef);
                    }

                    // UDL-1 overwrites, rather than adds to, any sea pressure computed just above.
                    if (designLoadSet == "UDL-1")
                    {
                        pressureLoadCase = CalculateDeckDistributedLoadForLoadCase(theShip, loadingCondition,
                        loadCase, loadScenario, crossSectInfo, frameNo, z, position, girder);
                    }
                }
                else
                {
                    if (loadingCondition.IsHSLCDynamicCondition(loadCase))
                    {
                        // InternalPressureForLoadCase gives a nonzero value only for tanks; other
                        // compartments keep 0 here.
                        InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compLoad,
                            compartment, frameNo, y, z, position, girder, isWatertight, out pressureLoadCase);
                    }

                    var pexSubtraction = isPexToBeSubtracted(designLoadSet, girder);
                    // Example: a tank pressure of 40 with a sea pressure of 15 on the far side
                    // leaves 25. In a non-dynamic case the sea pressure stays 0, so nothing is
                    // taken off.
                    if (otherCompartmentIsExternal && pexSubtraction)
                    {
                        var pressure = 0.0;
                        if (loadingCondition.IsHSLCDynamicCondition(loadCase))
                        {
                            ExternalPressureForLoadCase(theShip, position, girder, crossSectInfo, loadingCondition,
                            loadCase, loadScenario, frameNo, TierFront, alpha_tier, z, out pressure, ref loadRef);
                        }
                        pressureLoadCase -= pressure;
                    }

                    // As for external compartments, UDL-1 replaces the whole value, including any
                    // sea pressure subtracted above.
                    if (designLoadSet == "UDL-1")
                    {
                        pressureLoadCase = CalculateDeckDistributedLoadForLoadCase(theShip, loadingCondition,
                        loadCase, loadScenario, crossSectInfo, frameNo, z, position, girder);
                    }
                }
            }
            // Filled only when no helper wrote a reference. Any path that called the sea pressure
            // helper keeps "Sea pressure", even if UDL-1 later replaced the value; the other paths
            // get the set, the condition name and the load case joined by commas.
            if (string.IsNullOrWhiteSpace(loadRef))
            {
                loadRef = designLoadSet + ", " + loadingCondition.Name + ", " + loadCase;
            }

            return true;
        }

        /// <summary>
        /// Subtraction applies only to plain plating, where the girder is Undefined, loaded by the
        /// WB-1 or TK-1 sets. Any girder position or any other set returns false.
        /// </summary>
        private bool isPexToBeSubtracted(string designLoadSet, MEnumLevel2 girder)
        {
            if (girder != MEnumLevel2.Undefined)
            {
                return false;
            }

            if (designLoadSet == "WB-1" || designLoadSet == "TK-1")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method calculates Wave Bending for a load case
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadScenario"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="frameNo"></param>
        /// <returns></returns>
        public double CalculateMwvForLoadCase(Ship theShip, HSLCLoadScenarioEnum loadScenario,
            HSLCLoadingCondition loadingCondition, HSLCLoadCaseEnum loadCase, string frameNo)
        {
            // Zeros and the ship's draught T fill the position arguments. MwvLC_OK reads only the
            // ship, frame, condition and load case, so these values do not change the result.
            double M_wv=0;
            MwvLC_OK(theShip, loadScenario, loadingCondition, loadCase, frameNo, 0, 0, MEnumLevel1.Undefined, 0, 0,
                theShip.MainDimensions.T, out M_wv);
            return M_wv;
        }
        /// <summary>
        /// This method to calculate Wave Bending Moment for a load case
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadScenario"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="frameNo"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="level1Position"></param>
        /// <param name="yDeckCorner"></param>
        /// <param name="zDeckCorner"></param>
        /// <param name="draught"></param>
        /// <param name="M_wv_LC"></param>
        public void MwvLC_OK(Ship theShip, HSLCLoadScenarioEnum loadScenario, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, string frameNo, double y, double z, MEnumLevel1 level1Position, double yDeckCorner,
            double zDeckCorner, double draught, out double M_wv_LC)
        {
            M_wv_LC = 0;
            // Outside dynamic cases M_wv_LC stays 0.
            if (loadingCondition.IsHSLCDynamicCondition(loadCase))
            {
                // Four rule quantities give the sagging, hogging, hollow and crest moments. Each
                // is given the same ship and xR before its output is read.
                dynamic MB_sag_24 = _ruleClient.Rules.MB_sag_Pt3_Ch1_Sc4_151_OK;
                dynamic MB_hog_24 = _ruleClient.Rules.MB_hog_Pt3_Ch1_Sc4_151_OK;
                dynamic MB_hollow_24 = _ruleClient.Rules.MB_hollow_Pt3_Ch1_Sc4_133_OK;
                dynamic MB_crest_24 = _ruleClient.Rules.MB_crest_Pt3_Ch1_Sc4_123_OK;

                MB_sag_24.shipHM = theShip;
                // The frame position is divided by 1000; for example, 42000 gives an xR of 42.
                MB_sag_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                double Psag = MB_sag_24.Mws;

                MB_hog_24.shipHM = theShip;
                MB_hog_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                double Phog = MB_hog_24.Mwh;

                MB_hollow_24.shipHM = theShip;
                MB_hollow_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                double Phollow = MB_hollow_24.Mbh;

                MB_crest_24.shipHM = theShip;
                MB_crest_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                double Pcrest = MB_crest_24.Mbc;

                // The largest of the four is kept. For example, 310, 280, 150 and 120 give 310,
                // and a negative moment never wins over a positive one.
                M_wv_LC = Math.Max(Math.Max(Psag, Phog), Math.Max(Phollow, Pcrest));
            }
        }

        /// <summary>
        /// Does the calculation of Sigma_Hg.
        /// </summary>
        /// <param name="M_sw">Still water bending moment</param>
        /// <param name="M_wv_LC">Wave bending moment</param>
        /// <param name="z_NAmm">Vertical position of the neutral axis of the hull girder cross section in mm</param>
        /// <returns></returns>
        public double CalculateSigmaHg(double M_sw, double M_wv_LC, double z_NAmm)
        {
            double sigma_hg=0;
            // Converts the neutral axis height from mm to m before the rule call; for example,
            // 8500 becomes 8.5.
            sigma_hg_OK(M_sw, M_wv_LC, z_NAmm/1000d, out sigma_hg);
            return sigma_hg;
        }
        /// <summary>
        /// Does the calculation of Sigma_Hg.
        /// </summary>
        /// <param name="M_sw">Still water bending moment</param>
        /// <param name="M_wv_LC">Wave bending moment</param>
        /// <param name="z_NA">Vertical position of the neutral axis of the hull girder cross section in m</param>
        /// <param name="sigma_hg"></param>
        public void sigma_hg_OK(double M_sw, double M_wv_LC, double z_NA, out double sigma_hg)
        {
            sigma_hg = 0;
            // The two moments pass through unchanged; only the neutral axis height is in metres at
            // this point.
            dynamic ruleQuantity = _ruleClient.Rules.sigma_L_OK;
            ruleQuantity.M_sw = M_sw;
            ruleQuantity.M_wv_LC = M_wv_LC;
            ruleQuantity.z_NA = z_NA;
            sigma_hg= ruleQuantity.sigma_L;
        }
        #region LoadingCondition
        /// <summary>
        /// This method returns the available HSLC Load Case List for the Load Scenario 
        /// </summary>
        /// <param name="loadScenario"> HSLCLoadScenario </param>
        /// <returns></returns>
        public List<HSLCLoadCaseEnum> GetLoadCaseList(HSLCLoadScenarioEnum loadScenario)
        {
            List<HSLCLoadCaseEnum> loadCaseList = new List<HSLCLoadCaseEnum>();
            loadCaseList.Clear();

            if (loadScenario == HSLCLoadScenarioEnum.II
                || loadScenario == HSLCLoadScenarioEnum.V
                || loadScenario == HSLCLoadScenarioEnum.Flooding_SD)
            {
                loadCaseList.Add(HSLCLoadCaseEnum.I);
            }
            else
            {
                loadCaseList.Add(HSLCLoadCaseEnum.III_IV);
            }

            return loadCaseList;
        }

         /// <summary>
        /// return Flooding Loading Condition for case 6 else Normal Loading Condition.
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadScenario"></param>
        /// <returns></returns>
        public ListHSLCLoadingCondition GetLoadingConditions(Ship theShip, HSLCLoadScenarioEnum loadScenario)
        {
            // Flooding_SD uses the separate flooding condition list, while every other scenario
            // shares the normal list.
            if (loadScenario == HSLCLoadScenarioEnum.Flooding_SD)
            {
                return theShip.Loads.HSLCPrescriptive.LoadingConditionsFlooding;
            }
            else
            {
                return theShip.Loads.HSLCPrescriptive.LoadingConditions;
            }
        }
        #endregion

        #region DesignLoadSets
        /// <summary>
        /// This method gets the design load set
        /// </summary>
        /// <param name="loadScenario">HSLCLoadScenario</param>
        /// <param name="loadingCondition">HSLCLoadingCondition</param>
        /// <param name="loadCase">HSLCLoadCase</param>
        /// <param name="compartment">HSLCCompartmentData</param>
        /// <param name="compLoad">HSLCCompartmentLoad</param>
        /// <param name="theShip">HullModelShip</param>
        /// <returns>design load set</returns>
        private string getDesignLoadSet(HSLCLoadScenarioEnum loadScenario, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCCompartmentData compartment, HSLCCompartmentLoad compLoad, Ship theShip,
            MEnumLevel1 position, MEnumLevel2 girder)
        {
            // The default "-" means that no set applies, and PressureCalcForCompartment treats it
            // as a reason to skip.
            string designLoadSet = "-";

            // A compartment load takes precedence. The rule picks the set from the load type,
            // compartment type, condition and scenario, even for external compartments.
            if (compLoad != null)
            {
                designLoadSet = getDesignLoadSetRule(compLoad.LoadType, compartment.Type, loadingCondition.IsHSLCDynamicCondition(loadCase), loadingCondition.Condition,
                    loadScenario, theShip);
            }
            else if (compartment.IsExternal)
            {
                // An external compartment without a load gets SEA-1 only in a Sea condition;
                // otherwise it stays "-".
                if (loadingCondition.Condition == LoadingTypeEnum.Sea)
                {
                    designLoadSet = "SEA-1";
                }
            }
            else if (IsExternalOrInternalDeck(position, girder) && loadScenario == HSLCLoadScenarioEnum.II)
            {
                designLoadSet = "UDL-1";
            }
            

            return designLoadSet;
        }

        private string getDesignLoadSetRule(CompLoadTypeEnum compLoadType, CSRCompartmentTypeEnum compartmentType, 
            bool isDynamic, LoadingTypeEnum condition, HSLCLoadScenarioEnum scenario, Ship theShip)
        {
            // The other-side external-pressure flag is always passed as false here, so the rule
            // picks the set from this compartment's own data.
            dynamic DesignLoadSet_OK = _ruleClient.Rules.DesignLoadSet_OK;
            DesignLoadSet_OK.loadType = compLoadType;
            DesignLoadSet_OK.compType = compartmentType;
            DesignLoadSet_OK.condition = condition;
            DesignLoadSet_OK.scenario = scenario;
            DesignLoadSet_OK.externalPressureOtherSide = false;
            DesignLoadSet_OK.shipHM = theShip;
            return (string)DesignLoadSet_OK.designLoadSet;
        }

        #region External
        /// <summary>
        /// Checks if the position is an internal or an external deck
        /// </summary>
        /// <param name="position">Top level sub-location enum</param>
        /// <param name="girder">Second level sub-location enum</param>
        /// <returns>True if the position is an internal or external deck</returns>
        private bool IsExternalOrInternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            // Both checks match only when no second-level location is set, so any girder position
            // returns false.
            return IsInternalDeck(position, girder) || IsExternalDeck(position, girder);
        }

        private bool IsInternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            // Case guards make each listed position match only when the girder is Undefined;
            // unlisted positions fall through to false.
            switch (position)
            {
                case MEnumLevel1.INNER_BOTTOM when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.SEC_DECK_1 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.INNER_BOTTOM_LOWER when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_LOWER when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_4_UPPER when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.SEC_DECK_3 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.FLAT_INNER_BOTTOM when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.TRANS_BHD when girder == MEnumLevel2.Undefined:
                    return true;
            }
            return false;
        }
        private bool IsExternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            switch (position)
            {
                // Unlike the internal list, this list holds SEC_BULKHEAD and the main decks, while
                // TRANS_BHD is counted as internal.
                case MEnumLevel1.DECK_1 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_2 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_3 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_4 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.DECK_5 when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.FLAT_OF_KEEL when girder == MEnumLevel2.Undefined:
                case MEnumLevel1.SEC_BULKHEAD when girder == MEnumLevel2.Undefined:
                    return true;
            }
            return false;
        }
        public double CalculateExternalPressureForLoadCase(Ship theShip, MEnumLevel1 level1Position,
            MEnumLevel2 level2Position, CrossSectionInfo crossSectInfo, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, string frameNo, int TierFront,
            double alpha_tier, double z)
        {
            double pressure_sea = 0;
            // The reference text from the helper is discarded; only the pressure is returned.
            string loadRef = "";
            ExternalPressureForLoadCase(theShip, level1Position, level2Position, crossSectInfo, loadingCondition, loadCase, loadScenario,
                frameNo, TierFront,
                alpha_tier, z, out pressure_sea, ref loadRef);
            return pressure_sea;
        }
        private void ExternalPressureForLoadCase(Ship theShip, MEnumLevel1 level1Position, MEnumLevel2 level2Position,
            CrossSectionInfo crossSectInfo, HSLCLoadingCondition loadingCondition, HSLCLoadCaseEnum loadCase,
            HSLCLoadScenarioEnum loadScenario, string frameNo, int TierFront, double alpha_tier, double z,
            out double pressure_sea, ref string loadRef)
        {
            // The tier front, alpha_tier, xR, z and first-level position feed the sea pressure
            // rule, and loadRef is always overwritten with "Sea pressure".
            dynamic RC_Psea_24 = _ruleClient.Rules.RC_Psea_Pt3_Ch1_Sc3_351_OK;
            RC_Psea_24.shipHM = theShip;
            RC_Psea_24.TierFront = TierFront;
            RC_Psea_24.alpha_tier = alpha_tier;
            RC_Psea_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            RC_Psea_24.z = z;
            RC_Psea_24.level1Pos = level1Position;
            pressure_sea = RC_Psea_24.Psea;
            loadRef = "Sea pressure";
        }
        #endregion

        #region Internal
        public double CalculateInternalPressureForLoadCase(Ship theShip, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, HSLCCompartmentLoad compLoad,
            HSLCCompartmentData compData, string frameNo, double y, double z, double zInnerBottom_CL,
            MEnumLevel1 position, MEnumLevel2 girder, double slope, bool isWatertight)
        {
            double pressure_ptank = 0;
            InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compLoad, compData, frameNo,
                y, z, position, girder, isWatertight, out pressure_ptank);
            return pressure_ptank;
        }
        private void InternalPressureForLoadCase(Ship theShip, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, HSLCCompartmentLoad compLoad,
            HSLCCompartmentData compData, string frameNo, double y, double z, MEnumLevel1 position,
            MEnumLevel2 girder, bool isWatertight, out double pressure)
        {
            dynamic Ptank_24 = _ruleClient.Rules.Ptank_Pt3_Ch1_Sec3_362_OK;

            pressure = 0;
            // Non-tank compartments get 0 without touching the rule quantity.
            if (compData.IsTank)
            {
                Ptank_24.shipHM = theShip;
                Ptank_24.compartmentData = compData;
                Ptank_24.compartmentLoad = compLoad;
                Ptank_24.z = z;
                Ptank_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                pressure = Ptank_24.Ptank;
            }
        }
        #endregion

        #region Deck
        public double CalculateDeckDistributedLoadForLoadCase(Ship theShip, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, CrossSectionInfo crossSectInfo,
            string frameNo, double z, MEnumLevel1 level1Position,
            MEnumLevel2 level2Position)
        {
            double deckLoad = 0;
            string loadRef = "-";

            // Only these positions get a deck load, and any other position returns 0. This list is
            // wider than the deck checks that select UDL-1, since it adds DECK_2_LOWER and
            // DECK_5_UPPER.
            switch (level1Position)
            {
                case MEnumLevel1.SEC_BULKHEAD:
                case MEnumLevel1.SEC_DECK_3:
                case MEnumLevel1.SEC_DECK_1:
                case MEnumLevel1.DECK_1:
                case MEnumLevel1.DECK_2:
                case MEnumLevel1.DECK_3:
                case MEnumLevel1.DECK_4:
                case MEnumLevel1.DECK_5:
                case MEnumLevel1.INNER_BOTTOM_LOWER:
                case MEnumLevel1.DECK_LOWER:
                case MEnumLevel1.DECK_2_LOWER:
                case MEnumLevel1.DECK_4_UPPER:
                case MEnumLevel1.DECK_5_UPPER:
                case MEnumLevel1.FLAT_INNER_BOTTOM:
                case MEnumLevel1.FLAT_OF_KEEL:
                case MEnumLevel1.TRANS_BHD:

                    double pressure_sea_deck;
                    // The sea deck pressure and the reference text from the helper are discarded;
                    // only deckLoad is returned.
                    DeckDistributedLoadForLoadCase(theShip, loadingCondition, loadCase, loadScenario, crossSectInfo, frameNo, level1Position,
                        level2Position, 0, out pressure_sea_deck, out deckLoad, ref loadRef);

                    break;
            }

            return deckLoad;
        }
        private void DeckDistributedLoadForLoadCase(Ship theShip, HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, CrossSectionInfo crossSectInfo,
            string frameNo, MEnumLevel1 level1Position, MEnumLevel2 level2Position, double z,
            out double pressure_sea_deck, out double deckLoad, ref string loadRef)
        {
            // The base deck load comes from the rule at the frame's xR and the first-level
            // position.
            dynamic RC_Pdeck_24 = _ruleClient.Rules.RC_Pdeck_Pt3_Ch1_Sc3_371_OK;
            RC_Pdeck_24.shipHM = theShip;
            RC_Pdeck_24.level1Position = level1Position;
            RC_Pdeck_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            deckLoad = RC_Pdeck_24.Pdeck;

            pressure_sea_deck = 0;
            
            // Sea pressure is added only for crew-rule ships; otherwise pressure_sea_deck stays 0
            // and deckLoad is unchanged. For example, a Pdeck of 5 and a sea pressure of 10 give 5
            // + 0.8 × 10 = 13.
            if (theShip.ApplicableRules.IsCrew)
            {
                ExternalPressureForLoadCase(theShip, level1Position, level2Position, crossSectInfo, loadingCondition,
                    loadCase, loadScenario, frameNo, 0, 0, z, out pressure_sea_deck, ref loadRef);
            }
            deckLoad += 0.8 * pressure_sea_deck;
        }

        /// <summary>
        /// This method is use to calculate the Concetrated Load For Load Case
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="frameNo"></param>
        /// <param name="mass"></param>
        /// <returns></returns>
        public double CalculateConcentratedLoadForLoadCase(Ship theShip,
            HSLCLoadingCondition loadingCondition, HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario,
            string frameNo, double mass)
        {
            // The heavy-unit load comes from the unit's mass and the frame position, with xR
            // scaled by 1000 as elsewhere.
            dynamic Pheavy_unit_24 = _ruleClient.Rules.Pheavy_unit_Pt3_Ch1_Sc3_381_OK;
            Pheavy_unit_24.shipHM = theShip;
            Pheavy_unit_24.xR = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
            Pheavy_unit_24.M = mass;
            return Pheavy_unit_24.Pheavy;
        }
        public bool IsExposedDeck(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos)
        {
            // Any second-level position counts as not exposed, and the rule is not consulted.
            if (level2Pos != MEnumLevel2.Undefined)
            {
                return false;                
            }

            dynamic IsExposedDeckRet_24 = _ruleClient.Rules.IsExposedDeckRet_OK;
            IsExposedDeckRet_24.level1Pos = level1Pos;
            bool isExposed = IsExposedDeckRet_24.isExposed;

            return isExposed;
        }
        #endregion
        private void InterpolateValue_OK(double x1, double x2, double y1, double y2, double x, out double y)
        {
            // The output y is whatever the rule returns for x given the points (x1, y1) and (x2,
            // y2).
            dynamic InterpolateValue_OK = _ruleClient.Rules.InterpolateValue_OK;
            InterpolateValue_OK.x1 = x1;
            InterpolateValue_OK.x2 = x2;
            InterpolateValue_OK.y1 = y1;
            InterpolateValue_OK.y2 = y2;
            InterpolateValue_OK.x = x;
            y = InterpolateValue_OK.y;
        }
        #endregion
        /// <summary>
        /// Creates a new provider on each call and casts the client for the given edition to the
        /// HSLC client type, so a provider returning another type throws InvalidCastException.
        /// </summary>
        public static RuleInprocClient MakeRuleClient(int ruleEdition)
        {
            var rcp = new RuleCalculationsClientProvider();
            var hslcClient = (OBBEBEX_HSLCClient)rcp.GetClient(RuleCategories.OBBEBEX_HSLC, ruleEdition);
            return hslcClient.PrescriptiveClient;
        }
        private dynamic GetCrossSectionDimensions(Ship theShip, double zInnerBottom_CL)
        {
            // Only the inner-bottom height at the centreline comes from the input; every other
            // dimension is set to zero.
            dynamic CrossSectionDimensions = _ruleClient.Classes.CrossSectionDimensions();
            CrossSectionDimensions.YTopsideTop = 0d;
            CrossSectionDimensions.ZTopsideTop = 0d;
            CrossSectionDimensions.YTopsideBottom = 0d;
            CrossSectionDimensions.ZTopsideBottom = 0d;
            CrossSectionDimensions.InnerBottomHeightCL = zInnerBottom_CL;
            CrossSectionDimensions.DeckHeightCL = 0d;
            CrossSectionDimensions.InnerBottomBreadth = 0d;
            return CrossSectionDimensions;
        }
        public void FloodedTBHDPressure(Ship theShip, HSLCLoadingCondition loadingCondition, HSLCCompartmentData compartmentFlooded,
            HSLCCompartmentLoad compLoadFlooded, HSLCLoadCaseEnum loadCase, HSLCLoadScenarioEnum loadScenario, string frameNo,
            double y, double z, bool isWatertight, out double pressure)
        {
            dynamic Pbhd_24 = _ruleClient.Rules.Pbhd_Pt3_Ch1_Sec3_353_OK;
            
            Pbhd_24.shipHM = theShip;
            Pbhd_24.loadingCondition = loadingCondition;
            Pbhd_24.compDataFlooded = compartmentFlooded;
            Pbhd_24.isWatertight = isWatertight;
            Pbhd_24.yl = y;
            Pbhd_24.zl = z;

            pressure = Pbhd_24.Pbhd;

            // A missing flooded-compartment load is replaced by a new Hold_Tank load, so the rule
            // quantity is always given a load object.
            if (compLoadFlooded == null)
            {
                var compLoad = new HSLCCompartmentLoad()
                {
                    LoadType = CompLoadTypeEnum.Hold_Tank,
                };

                Pbhd_24.compLoadFlooded = compLoad;
            }
            else
            {
                Pbhd_24.compLoadFlooded = compLoadFlooded;
            }
        }

        public void AccelerationsX(Ship theShip, out double aX)
        {
            // A failure in the rule is logged under the method name and aX becomes NaN, so callers
            // must check for NaN rather than catch exceptions.
            try
            {
                dynamic ali_42 = _ruleClient.Rules.ali_Pt3_Ch1_Sc3_231_OK;
                ali_42.shipHM = theShip;
                aX = ali_42.ali;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                aX = double.NaN;
            }
        }

        public void AccelerationsY(Ship theShip, double z, out double Thetar, out double R_r, out double Tr, out double aY,
            out double aTStatic)
        {
            try
            {
                dynamic at_42 = _ruleClient.Rules.at_Pt3_Ch1_Sc3_232_OK;
                at_42.shipHM = theShip;
                at_42.z = z;

                // All five outputs are read from one rule quantity after the ship and z are set.
                Tr = at_42.T_R;
                Thetar = at_42.theta_r;
                aY = at_42.at;
                R_r = at_42.r_r;
                aTStatic = at_42.atStatic;
            }
            catch (Exception e)
            {
                // All five outputs are reset to NaN, including any that were assigned before the
                // failure.
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                Tr = double.NaN;
                Thetar = double.NaN;
                aY = double.NaN;
                aTStatic = double.NaN;
                R_r = double.NaN;
            }
        }

        public void AccelerationsZ(Ship theShip, double XPos, out double aZ)
        {
            try
            {
                dynamic av_42 = _ruleClient.Rules.av_Pt3_Ch1_Sc3_222_OK;
                av_42.shipHM = theShip;
                // XPos goes straight to xR without the division by 1000 that the frame-number
                // helpers apply.
                av_42.xR = XPos;
                aZ = av_42.av;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                aZ = double.NaN;
            }
        }
        /// <summary>
        /// Mirrors AccelerationsY but reads the _at_Pt3_Ch1_Sc3_232_OK rule quantity and returns
        /// its static part as aTStaticComp. It has the same NaN fallback on failure.
        /// </summary>
        internal void at_Pt3_Ch1_Sc3_232_OK(Ship theShip, double z, out double Thetar, out double R_r, out double Tr, out double aY,
            out double aTStaticComp)
        {
            try
            {
                dynamic _at_42 = _ruleClient.Rules._at_Pt3_Ch1_Sc3_232_OK;
                _at_42.shipHM = theShip;
                _at_42.z = z;

                Tr = _at_42.T_R;
                Thetar = _at_42.theta_r;
                aY = _at_42.at;
                aTStaticComp = _at_42.atStatic;
                R_r = _at_42.r_r;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                Tr = double.NaN;
                Thetar = double.NaN;
                aY = double.NaN;
                aTStaticComp = double.NaN;
                R_r = double.NaN;
            }
        }
    }
}
