/*
 * Supplies the lists of load cases and loading conditions that the RV5 rule calculation works
 * through, and picks a design load set label for a compartment. The fatigue load-case lists are
 * fixed. The PSM list depends on the scenario, the hog/sag choice and the orientation. Loading
 * conditions are read from the ship's prescriptive or fatigue load data, with the scenario
 * choosing which collection. getDesignLoadSet hands the choice to the rule client when a
 * compartment load exists; otherwise it falls back to SEA or UDL labels based on whether the
 * compartment is external and on the deck position.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region Calculation functions

        #region GetLoadCaseList
        /// <summary>
        /// Builds a new list on every call, so callers may change it without affecting later calls.
        /// It holds 16 cases in fixed order: the eight A_ cases, the four P_VBM cases, the two
        /// P_LSW cases, then P_RULE_BENDING and P_RULE_EXTERNAL_PRESSURE.
        /// </summary>
        public List<EnumCSRHFatLoadCases2> GetLoadCase2ListForFatigue()
        {
            List<EnumCSRHFatLoadCases2> list = new List<EnumCSRHFatLoadCases2>();
            list.Clear();
            list.Add(EnumCSRHFatLoadCases2.A_VBM_HOG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_SAG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_MAX_HOG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_MAX_SAG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_MIN_HOG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_MIN_SAG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_ALLOWABLE_HOG);
            list.Add(EnumCSRHFatLoadCases2.A_VBM_ALLOWABLE_SAG);
            list.Add(EnumCSRHFatLoadCases2.P_VBM_MAX_HOG);
            list.Add(EnumCSRHFatLoadCases2.P_VBM_MAX_SAG);
            list.Add(EnumCSRHFatLoadCases2.P_VBM_MIN_HOG);
            list.Add(EnumCSRHFatLoadCases2.P_VBM_MIN_SAG);
            list.Add(EnumCSRHFatLoadCases2.P_LSW_LLS);
            list.Add(EnumCSRHFatLoadCases2.P_LSW_OWS);
            list.Add(EnumCSRHFatLoadCases2.P_RULE_BENDING);
            list.Add(EnumCSRHFatLoadCases2.P_RULE_EXTERNAL_PRESSURE);
            return list;
        }

        /// <summary>
        /// Returns a new list of the eight VBM cases, without the A_/P_ prefixes of the
        /// EnumCSRHFatLoadCases2 variant. They come in the same order as that variant's A_ entries.
        /// </summary>
        public List<EnumCSRHFatLoadCases> GetLoadCaseListForFatigue()
        {
            List<EnumCSRHFatLoadCases> list = new List<EnumCSRHFatLoadCases>();
            list.Clear();

            list.Add(EnumCSRHFatLoadCases.VBM_HOG);
            list.Add(EnumCSRHFatLoadCases.VBM_SAG);
            list.Add(EnumCSRHFatLoadCases.VBM_MAX_HOG);
            list.Add(EnumCSRHFatLoadCases.VBM_MAX_SAG);
            list.Add(EnumCSRHFatLoadCases.VBM_MIN_HOG);
            list.Add(EnumCSRHFatLoadCases.VBM_MIN_SAG);
            list.Add(EnumCSRHFatLoadCases.VBM_ALLOWABLE_HOG);
            list.Add(EnumCSRHFatLoadCases.VBM_ALLOWABLE_SAG);

            return list;
        }

        /// <summary>
        /// Only these five PSM scenarios use orientation and hogOrSag. Any other scenario yields
        /// the single case PV_RULE_EXTERNAL_PRESSURE, whatever the other arguments are.
        /// </summary>
        public List<CSRHLoadCaseEnum> GetLoadCaseListPSM(CSRHLoadScenarioEnum loadScenario, CSRHSagHogEnum hogOrSag, OrientationPSM orientation)
        {
            List<CSRHLoadCaseEnum> loadCases = new List<CSRHLoadCaseEnum>();
            loadCases.Clear();
            if (loadScenario == CSRHLoadScenarioEnum.PSM_OVERALL_GLOBAL ||
                loadScenario == CSRHLoadScenarioEnum.PSM_LOCAL_HOG ||
                loadScenario == CSRHLoadScenarioEnum.PSM_MID_HOG ||
                loadScenario == CSRHLoadScenarioEnum.PSM_MID_SAG ||
                loadScenario == CSRHLoadScenarioEnum.PSM_NET_SAG)
            {
                // The Transverse orientation ignores hogOrSag and returns all 22 cases: 16 A_
                // bow/stern pairs, 4 PV and 2 PN.
                if (orientation == OrientationPSM.Transverse)
                {
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_HOG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_HOG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_SAG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_SAG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_HOG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_HOG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_SAG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_SAG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_HOG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_HOG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_SAG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_SAG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_HOG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_HOG_STERN);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_SAG_BOW);
                    loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_SAG_STERN);

                    loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MAX_HOG);
                    loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MAX_SAG);
                    loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MIN_HOG);
                    loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MIN_SAG);

                    loadCases.Add(CSRHLoadCaseEnum.PN_VBM_LLS);
                    loadCases.Add(CSRHLoadCaseEnum.PN_VBM_OWS);
                }
                else
                {
                    // For any non-transverse orientation, the hog/sag value picks one end of the
                    // hull for all eight A_ cases, both HOG and SAG. If hogOrSag is neither
                    // Hogging nor Sagging, the list is returned empty.
                    if (hogOrSag == CSRHSagHogEnum.Hogging)
                    {
                        // Hogging gives 11 cases: the eight BOW variants, the two PV HOG cases and
                        // PN_VBM_LLS.
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_HOG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_SAG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_HOG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_SAG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_HOG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_SAG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_HOG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_SAG_BOW);
                        loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MAX_HOG);
                        loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MIN_HOG);
                        loadCases.Add(CSRHLoadCaseEnum.PN_VBM_LLS);
                    }
                    else if (hogOrSag == CSRHSagHogEnum.Sagging)
                    {
                        // Sagging is the mirror image: eight STERN variants, the two PV SAG cases
                        // and PN_VBM_OWS. For example, PSM_MID_SAG with a non-transverse
                        // orientation and Sagging yields these 11 cases.
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_HOG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_SAG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_HOG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MAX_SAG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_HOG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_MIN_SAG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_HOG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.A_VBM_ALLOWABLE_SAG_STERN);
                        loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MAX_SAG);
                        loadCases.Add(CSRHLoadCaseEnum.PV_VBM_MIN_SAG);
                        loadCases.Add(CSRHLoadCaseEnum.PN_VBM_OWS);
                    }
                }
            }
            else
            {
                // Reached for every scenario outside the five PSM ones above.
                loadCases.Add(CSRHLoadCaseEnum.PV_RULE_EXTERNAL_PRESSURE);
            }
            return loadCases;
        }

        #endregion

        #region GetLoadingCondition
        /// <summary>
        /// 获取Condition的集合,根据不通的ScenarioType
        /// </summary>
        public ListDNVRV5LoadingCondition GetLoadingConditions(Ship theShip, CSRHLoadScenarioEnum loadScenario)
        {
            // Sloshing Condition
            if (loadScenario == CSRHLoadScenarioEnum.PV_LNN)
            {
                // Each branch reads from theShip.Loads.DNVRV5Prescriptive, so theShip and its
                // Loads must be non-null or a NullReferenceException is thrown.
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsSloshing;
            }
            // Flooding Condition
            else if (loadScenario == CSRHLoadScenarioEnum.PSM_MID_SAG ||
                loadScenario == CSRHLoadScenarioEnum.PV_PMS)
            {
                // PSM_MID_SAG is a PSM scenario, yet it shares the flooding conditions with
                // PV_PMS.
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsFlooding;
            }
            else if (loadScenario == CSRHLoadScenarioEnum.PSF_PMS)
            {
                // PSF_PMS returns the same flooding collection as the branch above.
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsFlooding;
            }
            // ballast water exchange
            else if (loadScenario == CSRHLoadScenarioEnum.PSM_LOCAL_HOG)
            {
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsBWExhange;
            }
            // Special Operations S
            else if (loadScenario == CSRHLoadScenarioEnum.PV_SPPSS)
            {
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsSpecialOperationsS;
            }
            // Special Operations D
            else if (loadScenario == CSRHLoadScenarioEnum.PV_SPPSD)
            {
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsSpecialOperationsD;
            }
            // at sea survival will all local pressure and sloshing
            else if (loadScenario == CSRHLoadScenarioEnum.PV_SS3
                || loadScenario == CSRHLoadScenarioEnum.PV_SW3
                || loadScenario == CSRHLoadScenarioEnum.PV_SW4)
            {
                // The three PV survival scenarios share one collection. PSM_MID_HOG, below, uses a
                // separate survival collection for ballast water exchange.
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsSurvival;
            }
            else if (loadScenario == CSRHLoadScenarioEnum.PSM_MID_HOG)
            {
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditionsSurvival_BWExchange;
            }
            else
            {
                // Any scenario not matched above, including PSM_OVERALL_GLOBAL and PSM_NET_SAG,
                // gets the general loading conditions.
                return theShip.Loads.DNVRV5Prescriptive.LoadingConditions;
            }
        }


        #endregion

        #region Fatigue
        /// <summary>
        /// Fatigue conditions do not depend on the scenario; they always come from the ship's
        /// DNVRV5Fatigue data.
        /// </summary>
        public List<DNVRV5LoadingCondition> GetLoadingConditionsFatigue(Ship theShip)
        {
            return theShip.Loads.DNVRV5Fatigue.LoadingConditions;
        }
        #endregion
        #endregion

        #region 内部方法

        /// <summary>
        /// Returns "-" when no rule applies. A non-null compLoad defers entirely to the rule
        /// client. Without one, the compartment type comes first: an external compartment never
        /// reaches the deck check, even when its condition leaves the result at "-". compartment
        /// and loadingCondition are dereferenced on every path through compLoad's branches, so they
        /// must be non-null.
        /// </summary>
        private string getDesignLoadSet(CSRHLoadScenarioEnum loadScenario, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, DNVRV5CompartmentData compartment, DNVRV5CompartmentLoad compLoad, Ship theShip, MEnumLevel1 position, MEnumLevel2 girder)
        {
            string designLoadSet = "-";

            if (compLoad != null)
            {
                designLoadSet = getDesignLoadSetRule(compLoad.LoadType, compartment.Type, loadingCondition.IsDynamicCondition(loadCase), loadingCondition.Condition,
                    loadScenario, loadingCondition.DensityType, theShip);
            }
            else
            {
                if (compartment.IsExternal || compartment.Type == CSRCompartmentTypeEnum.SideExternal)
                {
                    // Only these five loading types give an external compartment a SEA set.
                    // Others, such as PartLoad, leave it at "-".
                    if (loadingCondition.Condition == LoadingTypeEnum.Corroded || loadingCondition.Condition == LoadingTypeEnum.CorrodedXBWL || loadingCondition.Condition == LoadingTypeEnum.FullLoad || loadingCondition.Condition == LoadingTypeEnum.FullLoadXBWL || loadingCondition.Condition == LoadingTypeEnum.Ballast)
                    {
                        // The static set is assigned first and then replaced when the condition is
                        // dynamic for this load case, so SEA-1 wins for dynamic cases.
                        designLoadSet = "SEA-2";
                        if (loadingCondition.IsDynamicCondition(loadCase))
                        {
                            designLoadSet = "SEA-1";
                        }
                    }
                }
                else if (IsExternalOrInternalDeck(position, girder))
                {
                    // Because && binds tighter than ||, this reads as (PSM_OVERALL_GLOBAL or
                    // PV_SS3, with PartLoad) or (PV_SPPSD with Ballast). For example, PV_SS3 with
                    // FullLoad fails both parts and does not reach UDL-2 either, so the result
                    // stays "-".
                    if ((loadScenario == CSRHLoadScenarioEnum.PSM_OVERALL_GLOBAL || loadScenario == CSRHLoadScenarioEnum.PV_SS3) && loadingCondition.Condition == LoadingTypeEnum.PartLoad ||
                        (loadScenario == CSRHLoadScenarioEnum.PV_SPPSD) && loadingCondition.Condition == LoadingTypeEnum.Ballast)
                    {
                        designLoadSet = "UDL-1";
                    }
                    else if (loadScenario == CSRHLoadScenarioEnum.PV_PHL || loadScenario == CSRHLoadScenarioEnum.PV_SW3 || loadScenario == CSRHLoadScenarioEnum.PV_SPPSS)
                    {
                        // Checked only after UDL-1 fails. For example, a deck position under
                        // PV_SW3 with PartLoad gets UDL-2, since PV_SW3 is not in the UDL-1 test.
                        designLoadSet = "UDL-2";
                    }
                }
            }

            return designLoadSet;
        }

        private string getDesignLoadSetRule(CompLoadTypeEnum compLoadType, CSRCompartmentTypeEnum compartmentType, bool isDynamic, LoadingTypeEnum condition, CSRHLoadScenarioEnum scenario, HSRDensityTypeEnum densityType, Ship theShip)
        {
            // The rule object is dynamic, so the member names set and read below are resolved only
            // at run time; the compiler does not check them. All inputs are assigned before
            // designLoadSet is read.
            dynamic rule = _ruleClient.Rules.DesignLoadSet_OK;
            rule.loadType = compLoadType;
            rule.compType = compartmentType;
            rule.dynamic = isDynamic;
            rule.condition = condition;
            rule.scenario = scenario;
            rule.densityType = densityType;
            // This caller always asks for the case without external pressure on the other side.
            rule.externalPressureOtherSide = false;
            rule.theShip = theShip;

            return rule.designLoadSet;
        }

        /// <summary>
        /// Checks internal decks first; the external check runs only when the internal check fails.
        /// </summary>
        private bool IsExternalOrInternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            return IsInternalDeck(position, girder) || IsExternalDeck(position, girder);
        }

        /// <summary>
        /// True only when girder is Girder_Deck_Longitudinal and position is one of the eight
        /// internal-deck values listed. Any other girder gives false, whatever the position.
        /// </summary>
        private bool IsInternalDeck(MEnumLevel1 position, MEnumLevel2 girder)
        {
            if (position == MEnumLevel1.Internal_Deck_Longitudinal && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.Internal_Deck_Transverse && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.InternalDeckTransverseSpan && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.InternalDeckPlating && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.InternalDeckPlatingSpan && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.InternalDeck && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.Internal_Deck && girder == MEnumLevel2.Girder_Deck_Longitudinal ||
                position == MEnumLevel1.InternalDeckLongitudinalSpan && girder == MEnumLevel2.Girder_Deck_Longitudinal)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
