/*
 * Picks design load set labels and computes hull external pressure for the bulk carrier and oil
 * tanker rule calculator. getDesignLoadSet hands off to getDesignLoadSetRule when a compartment
 * load exists. Without one, it labels an external compartment in a ballast condition SEA-1
 * (dynamic) or SEA-2 (static). getDesignLoadSetForPSM sends the work to the tanker or bulker
 * helper by ship rule type, and isPexToBeSubtracted flags the WB and TK sets at the CL position.
 * ExternalPressureForLoadCase fills a runtime-bound rule object with position, load case and
 * draught, then reads its pressure.
 */
using System;
using System.Linq;
using System.Data;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// This is Rule Calculator to Common Structural Rules For Bulk Carriers and Oil Tankers
    /// </summary>
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region PSM
        /// <summary>
        /// Get Design Load Set from various input
        /// </summary>
        /// <param name="loadScenario">Load Scenario</param>
        /// <param name="loadingCondition">Loading Condition</param>
        /// <param name="loadCase">Load Case</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="compLoad">Compartment Load</param>
        /// <returns>Design Load Set = SEA-1 / SEA-2 / WB-1 / .. / WB-5 / TK-1 / TK-2</returns>
        private string getDesignLoadSet(CSRHLoadScenarioEnum loadScenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHCompartmentData compartment, CSRHCompartmentLoadFatigue compLoad)
        {
            // Stays "-" for an internal compartment with no compartment load, and for an external
            // compartment outside the three ballast conditions.
            string designLoadSet = "-";
            if (compLoad != null)
            {
                // A compartment load takes precedence over the external-shell check.
                // loadingCondition and compartment are dereferenced without null checks.
                designLoadSet = getDesignLoadSetRule(compLoad.LoadType, compartment.Type, loadingCondition.IsDynamicCondition(loadCase), loadingCondition.Condition, loadScenario, loadingCondition.DensityType);
            }
            else if (compartment.IsExternal)
            {
                //hull external pressure
                if (loadingCondition.Condition == LoadingTypeEnum.BALLAST_ARRIVAL || loadingCondition.Condition == LoadingTypeEnum.BALLAST_ARRIVAL_ALT || loadingCondition.Condition == LoadingTypeEnum.BALLAST_DEPARTURE)
                {
                    // Static default, replaced by SEA-1 just below when the load case is dynamic.
                    designLoadSet = "SEA-2";
                    if (loadingCondition.IsDynamicCondition(loadCase))
                    {
                        //wave
                        designLoadSet = "SEA-1";
                    }
                }
            }
            return designLoadSet;
        }

        private void getDesignLoadSetForPSM(Ship theShip, MEnumLevel1 position, CSRHLoadScenarioEnum scenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHCompartmentData compartment, CSRHCompartmentLoadFatigue compLoad,
            bool hasCLBHD, out double draught, out bool subtractPex, out string designLoadSet)
        {
            // Out parameters get defaults first. A ship that is neither tanker nor bulk carrier
            // returns draught 0, no subtraction and "-".
            subtractPex = false;
            designLoadSet = "-";
            draught = 0;
            bool dynamicCondition = loadingCondition.IsDynamicCondition(loadCase);
            // Undefined stands in when no compartment load is given, so both helpers still receive
            // a load type, for example for an external shell compartment.
            CompLoadTypeEnum loadType = CompLoadTypeEnum.Undefined;
            if (compLoad != null)
            {
                loadType = compLoad.LoadType;
            }
            // Tanker is tested first, so a ship flagged as both tanker and bulk carrier takes the
            // tanker branch.
            if (theShip.ApplicableRules.IsTanker)
            {
                // The tanker helper derives draught itself from the mean draught TlcMid, the
                // ship's T and the centreline bulkhead flag.
                getDesignLoadSetForPSMForTankerRule(theShip, scenario, loadingCondition.Condition, compartment, loadType, position,
                    dynamicCondition, loadingCondition.TlcMid, theShip.MainDimensions.T, hasCLBHD,
                    out draught, out subtractPex, out designLoadSet);
            }
            else if (theShip.ApplicableRules.IsBulkCarrier)
            {
                getDesignLoadSetForPSMForBulkerRule(theShip, scenario, compartment, loadType, dynamicCondition, loadingCondition.Condition, out subtractPex, out designLoadSet);
                // Bulk carriers always use the mean draught TlcMid; the helper does not set the
                // draught.
                draught = loadingCondition.TlcMid;
            }
        }

        private bool isPexToBeSubtracted(string designLoadSet, MEnumLevel2 girder)
        {
            // Any girder position other than CL never subtracts pEx.
            if (girder != MEnumLevel2.CL)
            {
                return false;
            }
            //in the bottom floor, pEx must be subtracted.
            if (designLoadSet == "WB-1" || designLoadSet == "WB-2" || designLoadSet == "WB-3" || designLoadSet == "WB-4" || designLoadSet == "WB-5" || designLoadSet == "TK-1" || designLoadSet == "TK-2")
            {
                // For example, "WB-3" at CL gives true, while "SEA-1" at CL falls through to
                // false.
                return true;
            }
            return false;
        }
        #endregion PSM
        #region FEM
        /// <summary>
        /// Calculate External pressure for the case
        /// </summary>
        /// <param name="crossSectInfo"></param>
        /// <param name="frameNo"></param>
        /// <param name="y">Load Application Position y</param>
        /// <param name="z">Load Application Position z</param>
        /// <param name="level1Position"></param>
        /// <param name="yDeckCorner"></param>
        /// <param name="zDeckCorner"></param>
        /// <param name="draught">Tlc: CSRH uses mean draught(HSR.TLC).</param>
        /// <param name="ySideShell_AtLCPz"></param>
        /// <param name="pressure">calculated presssure</param>
        private void ExternalPressureForLoadCase(Ship theShip, CrossSectionInfo crossSectInfo, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            string frameNo,
            double y, double z,
            MEnumLevel1 level1Position, double yDeckCorner, double zDeckCorner,
            double draught,
            double ySideShell_AtLCPz,
            out double pressure)
        {
            double y_extpressure = y;
            // On the bottom, y is raised to at least the side-shell y at the load point's z. For
            // example, y = -2.0 with ySideShell_AtLCPz = 1.5 gives 1.5. Other positions use y
            // unchanged.
            if (level1Position == MEnumLevel1.GBOTTOM)  //for LCP on bottom
            {
                //for LCB max of y_extpressure, ySideShell_AtLCPz is considered.
                //when y_extpressure is negative.
                y_extpressure = Math.Max(y_extpressure, ySideShell_AtLCPz);
            }

            // The rule object is dynamic, so property names and types are only checked at run
            // time. A misspelt property fails when this method runs, not at build.
            dynamic externalPressure = _ruleClient.Rules.pExternalPressure_OK;
            externalPressure.assessment = _ruleClient.Enums.AssessmentType.Strength;
            externalPressure.shipHM = theShip;
            externalPressure.HSRCommon = GetHSRCommon();
            // The frame position from the frame table is scaled by 1/1000, for example 45000
            // becomes 45.
            externalPressure.x_dist = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000d;
            externalPressure.yl = y_extpressure;
            externalPressure.zl = z;
            externalPressure.level1Pos = level1Position;
            // Level 2 position is fixed to CL whatever the load point's actual girder position is.
            externalPressure.level2Pos = MEnumLevel2.CL;
            // The draught given to this method reaches the rule only through the load set
            // definition built here.
            externalPressure.rlsdef = GetRLSDEF(crossSectInfo, loadingCondition, loadCase, loadScenario, draught);
            externalPressure.HSRDesignLoads = getHSRDesignLoads(false, yDeckCorner, zDeckCorner);
            // These two flags are set only when neither the GALRETO nor the OBBEBEX_Offshore rules
            // apply. Otherwise the rule object keeps whatever values it already holds.
            if (!theShip.ApplicableRules.IsGALRETO && !theShip.ApplicableRules.IsOBBEBEX_Offshore)
            {
                externalPressure.isFEA = false;
                externalPressure.superPartOfShell = false;
            }
            // p is read only after every input above is assigned, and is cast from the dynamic
            // result to double.
            pressure = (double)externalPressure.p;
        }
        #endregion FEM
    }
}
