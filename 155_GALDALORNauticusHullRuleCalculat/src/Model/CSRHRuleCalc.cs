/*
 * Computes the design pressure on one structural point of a cross-section for a given load
 * scenario, loading condition and load case, and supplies the lists of load cases and loading
 * conditions that callers loop over. Both pressure methods follow the same path: look up the
 * compartment's load, pick a design load set label, stop with false when that label is "-", then
 * route to an external or internal calculation that is dynamic or static (or sloshing), optionally
 * subtract the external pressure, and build a reference string. The PSM variant also writes a
 * breadth at waterline for the section's draught into the cross-section's table before any
 * pressure is computed. It maps the inner position code to a substitute code for the external
 * pressure calls. Results come back through out parameters, and the bool return says whether the
 * combination was assessed at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region CSRH Pressure Calc



        #region CSRH Common


        // Function to be used by Panel Check (All load scenarios) , and by ESS check (Hogg and Sag cases and PSW checks) 
        public bool PressureCalcForCompartment(Ship theShip
            , CrossSectionInfo crossSectInfo
            , CSRHLoadScenarioEnum loadScenario
            , CSRHLoadingCondition loadingCondition
            , CSRHLoadCaseEnum loadCase
            , CSRHCompartmentData compartment
            , bool otherCompartmentIsExternal
            , bool isCompartmentBoundary
            , string frameNo
            , double y
            , double z
            , double zInnerBottom_CL
            , MEnumLevel1 position
            , MEnumLevel2 girder
            , double slope
            , bool isWatertight
            , double yDeckCorner
            , double zDeckCorner
            , double ySideShell_AtLCPz
            , bool doNotCalcSloshLong
            , bool doNotCalcSloshTrans
            , double slosh_BreadthStringerGirder
            , double slosh_GirderDistFromDeck
            , double slosh_DistFromLongBhd
            , out double pressureLoadCase
            , out string loadRef
            )
        {
            // Outputs are set first so that every early return of false leaves zero pressure and
            // an empty reference; callers should read false as "not assessed", not as a zero load.
            pressureLoadCase = 0;
            loadRef = "";
            // Stays null when the compartment has no CsisComp, and the null is still passed on to
            // getDesignLoadSet and to the internal pressure calculators.
            CSRHCompartmentLoadFatigue compartmentLoadFatigue = null;
            if (compartment.CsisComp != null)
            {
                compartmentLoadFatigue = loadingCondition.GetCompartmentLoad(compartment.CsisComp, false);
            }

            // The label returned here does three jobs: "-" means skip, it decides
            // isPexToBeSubtracted further down, and it prefixes loadRef.
            string SSPtable = getDesignLoadSet(loadScenario, loadingCondition, loadCase, compartment, compartmentLoadFatigue);

            if (SSPtable == "-")
            {
                // Normal watertight bulkheads are not to be checked for these loading conditions
                return false;
            }

            // For Flooding_S only the central, in-dock and afloat condition types go on; any other
            // condition returns false before any pressure is computed.
            if (loadScenario == CSRHLoadScenarioEnum.Flooding_S && loadingCondition.Condition != LoadingTypeEnum.Central_Loading_Condition && loadingCondition.Condition != LoadingTypeEnum.Intact_Loading_Condition_In_Dock && loadingCondition.Condition != LoadingTypeEnum.Intact_Loading_Condition_Afloat)
            {
                // Only the loading conditions above are inspected for flooded safe return to port
                return false;
            }

            if (compartment.IsExternal)
            {
                // Calculation compartment is positioned on the outside of the ship 

                // Calculate external pressure load for the current load case and loading condition

                if (loadingCondition.IsDynamicCondition(loadCase))
                {
                    // Figure 1 Flowchart of panel strength assessment
                    this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, y, z, position
                        , yDeckCorner, zDeckCorner, loadingCondition.TlcMid, ySideShell_AtLCPz, 
                        out pressureLoadCase);
                }
                else
                {
                    // Static external pressure uses the condition's TlcMid as draught here, unlike
                    // the external pressure subtracted from a static internal case below.
                    this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase,loadScenario, frameNo, y, z, position, loadingCondition.TlcMid, out pressureLoadCase);
                }
            }
            else
            {
                // Calculation compartment is positioned internally on the ship 

                // Calculate internal pressure load for the current load case and loading condition

                if (loadingCondition.IsDynamicCondition(loadCase))
                {
                    // Figure 3  Flowchart of internal hull panel strength assessment
                    this.InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartmentLoadFatigue, compartment, frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight, yDeckCorner, zDeckCorner
                        , loadingCondition.TlcMid, out pressureLoadCase);
                }
                else if (loadScenario == CSRHLoadScenarioEnum.Sloshing_SL)
                {
                    // Figure 10 Flowchart of sloshing pressure assessment 
                    this.SloshingPressure(theShip, loadingCondition, compartment, isCompartmentBoundary, frameNo, position, girder, doNotCalcSloshLong, doNotCalcSloshTrans, slosh_BreadthStringerGirder, slosh_GirderDistFromDeck, slosh_DistFromLongBhd, y, z
                        , out pressureLoadCase);
                }
                else
                {
                    // A static internal case uses a quarter of the main dimension T as draught
                    // instead of TlcMid; for example T = 12 passes 3.0.
                    this.StaticInternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartment, compartmentLoadFatigue, frameNo, y, z, zInnerBottom_CL, position, girder, slope, isWatertight, yDeckCorner, zDeckCorner
                        , 0.25 * theShip.MainDimensions.T  /*TlcMid for maximum sagging condition */, out pressureLoadCase);
                }

                // Calculate external pressure to be subtracted from internal pressure, if a compartment boundary comp for a compartment with the type as listed in bool isPexToBeSubtracted() for the calc position
                // and the other compartment being external is 
                bool isExtToBeSubtracted = isPexToBeSubtracted(SSPtable, girder);
                // Figure 3  Flowchart of internal hull panel strength asessment
                if ( otherCompartmentIsExternal && isExtToBeSubtracted
                    && loadScenario != CSRHLoadScenarioEnum.Sloshing_SL)
                {
                    // Only assigned inside the branch below, so it is declared here without a
                    // value.
                    double extPressure;

                    // Uses the same dynamic or static choice as the internal pressure, so both
                    // terms refer to the same load case.
                    if (loadingCondition.IsDynamicCondition(loadCase))
                    {
                        this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, y, z, position
                            , yDeckCorner, zDeckCorner, loadingCondition.TlcMid, ySideShell_AtLCPz
                            , out extPressure);
                    }
                    else
                    {
                        // Uses the same 0.25 * T draught as the static internal calculation above,
                        // so both terms of the difference share one draught.
                        this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, y, z, position, 0.25 * theShip.MainDimensions.T, out extPressure);
                    }

                    // The result is the net pressure; for example internal 150 and external 60
                    // give 90, and it can turn negative when the external term is larger.
                    pressureLoadCase -= extPressure;
                }
            }

            // Gives a reference of the form "<load set>, <condition name>, <load case>", such as a
            // label followed by the condition name and "LC1".
            loadRef = SSPtable + ", " + loadingCondition.Name + ", " + loadCase.ToString();
            // True means pressureLoadCase holds a computed value for this combination.
            return true;
        }


        // Function to be used by Panel Check (All load scenarios) , and by ESS check (Hogg and Sag cases and PSW checks) 
        public bool PressureCalcForCompartmentForPSM(Ship theShip
            , CrossSectionInfo crossSectInfo
            , CSRHLoadScenarioEnum loadScenario
            , CSRHLoadingCondition loadingCondition
            , CSRHLoadCaseEnum loadCase
            , CSRHCompartmentData compartment
            , bool otherCompartmentIsExternal
            , bool isCompartmentBoundary
            , string frameNo
            , double yInner
            , double zInner
            , double yOuter
            , double zOuter
            , double zInnerBottom_CL
            , MEnumLevel1 positionInner
            , MEnumLevel2 girderInner
            , double slopeInner
            , bool isWatertight
            , double yDeckCorner
            , double zDeckCorner
            , bool hasCLBHD
            , out double intPressure
            , out double extPressure
            , out double pressureLoadCase
            , out string loadRef
            )
        {
            // The internal and external parts are returned separately as well as their difference,
            // so all three are reset before any early return.
            intPressure = 0;
            extPressure = 0;
            pressureLoadCase = 0;
            loadRef = "";
            // This variant never assesses sloshing.
            if (loadScenario == CSRHLoadScenarioEnum.Sloshing_SL)
            {
                return false;
            }
            CSRHCompartmentLoadFatigue compartmentLoadFatigue = null;
            if (compartment.CsisComp != null)
            {
                compartmentLoadFatigue = loadingCondition.GetCompartmentLoad(compartment.CsisComp, false);
                // Unlike PressureCalcForCompartment, a compartment whose load cannot be found ends
                // the calculation here with false.
                if (compartmentLoadFatigue == null)
                {
                    return false;
                }
            }


            // The initial "-" is overwritten by the out parameter of the next call.
            string SSPtable = "-";


            bool isExtToBeSubtracted;
            double draughtMM;

            // One call supplies the draught, the subtract flag and the load set label, so here the
            // subtraction decision comes from the design load set rather than from
            // isPexToBeSubtracted.
            getDesignLoadSetForPSM(theShip, positionInner, loadScenario, loadingCondition, loadCase, compartment, compartmentLoadFatigue, hasCLBHD, out draughtMM, //hasCLBHD is input, i.e. the availability of CLBHD
                out isExtToBeSubtracted, // C.1.2.2 this is output which is true if external pressure need to be subtracted from internal 
                out SSPtable);

            // The same "-" sentinel as in PressureCalcForCompartment marks a combination that is
            // not checked.
            if (SSPtable == "-")
            {
                // Normal watertight bulkheads are not to be checked for these loading conditions
                return false;
            }
            // The table belongs to crossSectInfo, so the row written below remains for later calls
            // on the same cross-section.
            PressCalcDS.BreadthInWaterlineDataTable BreadthInWaterlineTable = crossSectInfo.BreadthInWaterlineTable;
            // The breadth row is keyed by the section position and draughtMM * 1000, and it is
            // written before any of the pressure calls below.
            SetBreathAtWaterLine(crossSectInfo.XPos, theShip,
            BreadthInWaterlineTable,
            draughtMM * 1000,
            loadingCondition.Name,
            loadingCondition.C_OID);

#region "Get positionInner as per PSM formula to be used in the pressure calc" 

// The mapped code is used only for the external pressure calls; the internal calls keep
// positionInner and its girder.
MEnumLevel1  position;
            // Only two inner position codes are supported, each mapped to one substitute code;
            // callers must pass one of these.
            switch (positionInner)
            {
                case MEnumLevel1.Ballast_tank__double_bottom___double_bottom_girder__SBT_UPP__upper__:
                    position = MEnumLevel1.Random_external_compartment_incl__ballast_tank___portside___starboard___Main_ballast_tank__upper___Side_tank__upper__Hold_with_water_ballast___Void_space___Peak_tank__dry_
;
                    break;
                case MEnumLevel1.Cargo_tank___single_bottom___single_bottom_girder___Wing_tank_UPP__upper__:
                    position = MEnumLevel1.Random_deep_tank_incl__upper_region__of_ballast_tanks___Bilge_hopper___Wing_tank__full_height__UPP___Side_tank___Pump_room___Electric_motor_room___Peak_tank__wet__
                        ;
                    break;
                default:
                    // Any other position code stops the whole calculation with an exception, not
                    // with a false return.
                    throw new Exception("Position code not implemented.");

            }
#endregion
            if (compartment.IsExternal)
            {
                // Calculation compartment is positioned on the outside of the ship 

                // Calculate external pressure load for the current load case and loading condition
                if (loadingCondition.IsDynamicCondition(loadCase))
                {
                    // External pressure here uses the outer coordinates, the mapped position and
                    // draughtMM, and passes 0 for the side shell z argument that the other method
                    // fills.
                    this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, position
                        , yDeckCorner, zDeckCorner, draughtMM, 0,
                        out extPressure);
                }
                else
                {
                    this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, position, draughtMM, out extPressure);
                }
                // For an external compartment the net pressure is the external pressure alone, and
                // intPressure stays 0.
                pressureLoadCase = extPressure;
            }
            else
            {
                // Calculation compartment is positioned internally on the ship 

                // Calculate internal pressure load for the current load case and loading condition

                if (loadingCondition.IsDynamicCondition(loadCase))
                {
                    // Internal pressure uses the inner coordinates with draughtMM in place of
                    // TlcMid or 0.25 * T used by the other method.
                    this.InternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartmentLoadFatigue, compartment, frameNo, yInner, zInner, zInnerBottom_CL, positionInner, girderInner, slopeInner, isWatertight, yDeckCorner, zDeckCorner
                        , draughtMM, out intPressure);

                }
                else
                {
                    this.StaticInternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, compartment, compartmentLoadFatigue, frameNo, yInner, zInner, zInnerBottom_CL, positionInner, girderInner, slopeInner, isWatertight, yDeckCorner, zDeckCorner
                        , draughtMM, out intPressure);
                }


                // Figure 3  Flowchart of internal hull panel strength asessment
                if (otherCompartmentIsExternal && isExtToBeSubtracted)
                {
                    // Uses the same dynamic or static split as the internal term so both refer to
                    // the same load case.
                    if (loadingCondition.IsDynamicCondition(loadCase))
                    {
                        this.ExternalPressureForLoadCase(theShip, crossSectInfo, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, position
                            , yDeckCorner, zDeckCorner, draughtMM, 0,
                            out extPressure);
                    }
                    else
                    {
                        this.StaticExternalPressureForLoadCase(theShip, loadingCondition, loadCase, loadScenario, frameNo, yOuter, zOuter, position, draughtMM, out extPressure);
                    }

                }
                // For example intPressure 120 and extPressure 45 give 75; with no subtraction the
                // result equals intPressure.
                pressureLoadCase = intPressure - extPressure;
            }

            // Same reference format as in PressureCalcForCompartment.
            loadRef = SSPtable + ", " + loadingCondition.Name + ", " + loadCase.ToString();
            return true;
        }




        /// <summary>
        /// Makes sure the breadth table holds one breadth for this section and draught. The breadth
        /// defaults to the moulded breadth in mm and is replaced by the ship's breadth-at-waterline
        /// curve value when that curve has more than one point. An existing row is updated,
        /// otherwise a row is added.
        /// </summary>
        public void SetBreathAtWaterLine(string xPos, Ship theShip,
                PressCalcDS.BreadthInWaterlineDataTable BreadthInWaterlineTable,
                double draughtMM,
                string loadCond_Name,
                string loadCond_COID)
        {
            // The section's longitudinal position is needed only when the curve lookup below is
            // made.
            double xW = theShip.FrameTable.GetPosOfFrameNo(xPos);
            // A matching row for the same position and draught is overwritten below rather than
            // duplicated.
            PressCalcDS.BreadthInWaterlineRow breadthRow = BreadthInWaterlineTable.GetBreadthRow(xPos, draughtMM);
            // Moulded breadth scaled by 1000, for example B = 32 gives 32000.
            double breadth = theShip.MainDimensions.B * 1000; // Keep moulded ship breadth as a default value
            ShipDataDS.CMomentAndShearForceCurves tempCurve = GALDALOR.Nauticus.Hull.CsisModel.BendingMomentSetDSF.
                                                              GetOrMakeHullGirderPropertiesCurve(
                                                                 theShip.CsisShip.ShipData.DataSet,
                                                                 CsisModel.BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
            
            // If the curve is null or has fewer than two values, the moulded default is kept.
            if (tempCurve != null)
            {
                ShipDataDS.CCurveValues[] BBMCCurve = tempCurve.GetCCurveValuesRows();
                // Fewer than two values is treated as no usable curve.
                if (BBMCCurve != null && BBMCCurve.Length > 1)
                {
                    // Get breadth in Waterline rinstead of moulded breadth

                    breadth = HullGirderProperties.Breadth_at_WL(theShip.CsisShip, xW);

                }
            }
            // An existing row only has its breadth changed; its condition name and id stay as they
            // were.
            if (breadthRow != null)
            {
                breadthRow.mBreadthMM = breadth;
            }
            else
            {
                // A new row also records the loading condition name and id alongside the draught
                // and breadth.
                BreadthInWaterlineTable.AddBreadthInWaterlineRow(xPos, loadCond_Name, loadCond_COID, draughtMM, breadth);
            }
        }

        /// <summary>
        /// Sets M_wv_LC from the rule engine's MwvLC result for dynamic load cases; for any other
        /// load case the out value stays 0.
        /// </summary>
        public void MwvLC_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip
            , CSRHLoadScenarioEnum loadScenario
            , CSRHLoadingCondition loadingCondition
            , CSRHLoadCaseEnum loadCase
            , string frameNo
            , double y
            , double z
            , MEnumLevel1 level1Position
            , double yDeckCorner
            , double zDeckCorner
            , double draught
            , out double M_wv_LC
            )
        {
            M_wv_LC = 0;

            if (loadingCondition.IsDynamicCondition(loadCase))
            {
                // The rule object is dynamic, so the property names assigned below are only
                // resolved at run time; a mismatch fails when the line runs, not at compile time.
                dynamic mwvRule = _ruleClient.Rules.MwvLC_OK;

                mwvRule.shipHM = theShip;
                mwvRule.HSRCommon = GetHSRCommon();
                // The frame position is scaled by 1/1000 before being given to the rule, for
                // example 85000 gives 85.
                mwvRule.dist_AP = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
                // The first argument is passed as null here; the condition, load case, scenario
                // and draught define the rule's load set.
                mwvRule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, draught);
                mwvRule.HSRDesignLoads = getHSRDesignLoads(false, yDeckCorner, zDeckCorner);
                mwvRule.assessment = _ruleClient.Enums.AssessmentType.Strength;

                // MwvLC is read only after every input above has been assigned to the rule object.
                M_wv_LC = mwvRule.MwvLC;
            }
        }

        /// <summary>
        /// Hull girder, Flooding_S, flooded hull girder and PSW scenarios get 22 load cases, LC1 to
        /// LC22 with the sloshing and special cases at 14 to 17; every other scenario gets the
        /// single case A.
        /// </summary>
        public List<CSRHLoadCaseEnum> GetLoadCaseList(CSRHLoadScenarioEnum loadScenario)
        {
            List<CSRHLoadCaseEnum> loadCaseList = new List<CSRHLoadCaseEnum>();
            loadCaseList.Clear();

            // Define specific load cases to be included for the current load scenario
            if (loadScenario == CSRHLoadScenarioEnum.HullGirderCheck
                || loadScenario == CSRHLoadScenarioEnum.Flooding_S
                || loadScenario == CSRHLoadScenarioEnum.FloodedHullGirderCheck
                || loadScenario == CSRHLoadScenarioEnum.PSW)
            {
                // Items are added in ascending case order, which is the order callers iterate.
                loadCaseList.Add(CSRHLoadCaseEnum.LC1);
                loadCaseList.Add(CSRHLoadCaseEnum.LC2);

                loadCaseList.Add(CSRHLoadCaseEnum.LC3);

                loadCaseList.Add(CSRHLoadCaseEnum.LC4);

                loadCaseList.Add(CSRHLoadCaseEnum.LC5);

                loadCaseList.Add(CSRHLoadCaseEnum.LC6);

                loadCaseList.Add(CSRHLoadCaseEnum.LC7);

                loadCaseList.Add(CSRHLoadCaseEnum.LC8);

                loadCaseList.Add(CSRHLoadCaseEnum.LC9);

                loadCaseList.Add(CSRHLoadCaseEnum.LC10);

                loadCaseList.Add(CSRHLoadCaseEnum.LC11);

                loadCaseList.Add(CSRHLoadCaseEnum.LC12);

                loadCaseList.Add(CSRHLoadCaseEnum.LC13);

                loadCaseList.Add(CSRHLoadCaseEnum.SLC14);
                loadCaseList.Add(CSRHLoadCaseEnum.SLC15);

                loadCaseList.Add(CSRHLoadCaseEnum.VSLC16);
                loadCaseList.Add(CSRHLoadCaseEnum.VSLC17);

                loadCaseList.Add(CSRHLoadCaseEnum.LC18);
                loadCaseList.Add(CSRHLoadCaseEnum.LC19);
                loadCaseList.Add(CSRHLoadCaseEnum.LC20);
                loadCaseList.Add(CSRHLoadCaseEnum.LC21);
                loadCaseList.Add(CSRHLoadCaseEnum.LC22);
            }
            else
            {
                // Every scenario not listed above, such as sloshing, is represented by this single
                // case.
                loadCaseList.Add(CSRHLoadCaseEnum.A);
            }

            return loadCaseList;
        }

        /// <summary>
        /// Get load case list for Fatigue Assessment
        /// </summary>
        /// <returns></returns>
        public List<EnumCSRHFatLoadCases> GetLoadCaseListForFatigue()
        {
            // Eight fatigue load cases are returned in a fixed order, with a new list built on
            // each call.
            List<EnumCSRHFatLoadCases> loadCaseList = new List<EnumCSRHFatLoadCases>();
            loadCaseList.Clear();

            loadCaseList.Add(EnumCSRHFatLoadCases.SIM2);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM5);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM6);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM3S);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM5_6);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM9_10);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM7_8);
            loadCaseList.Add(EnumCSRHFatLoadCases.SIM11);


            return loadCaseList;
        }

        /// <summary>
        /// Sloshing takes the sloshing set, and flooded hull girder and residual strength take the
        /// flooding set. Every other scenario, including Flooding_S, takes the standard set, which
        /// PressureCalcForCompartment then narrows by condition type.
        /// </summary>
        public ListCSRHLoadingCondition GetLoadingConditions(Ship theShip, CSRHLoadScenarioEnum loadScenario)
        {
            if (loadScenario == CSRHLoadScenarioEnum.Sloshing_SL)
            {
                return theShip.Loads.CSRHPrescriptive.LoadingConditionsSloshing;
            }
            else if (loadScenario == CSRHLoadScenarioEnum.FloodedHullGirderCheck || loadScenario == CSRHLoadScenarioEnum.ResidualStrength)
            {
                return theShip.Loads.CSRHPrescriptive.LoadingConditionsFlooding;
            }

            return theShip.Loads.CSRHPrescriptive.LoadingConditions;
        }

        /// <summary>
        /// Get the loading conditions for Fatigue Assessment
        /// </summary>
        /// <param name="theShip"></param>
        /// <returns></returns>
        public List<CSRHLoadingCondition> GetLoadingConditionsFatigue(Ship theShip)
        {

            // Fatigue conditions come from the CSRHFatigue loads, separate from the prescriptive
            // sets used by GetLoadingConditions.
            return theShip.Loads.CSRHFatigue.LoadingConditions;

        }
        #endregion
        #endregion
    }
}
