/*
 * Computes prescriptive rule loads for the beams of a grillage, held as rows of the GrillagePSM
 * table, and moves data between those rows and a 3D beam model. Importing beam XML builds one row
 * per load-bearing beam with load points, compartments, corrosion additions, load breadths and
 * static deck loads. Input row 0 keeps the model XML and settings, and input row 1 keeps the
 * response XML. Execute fills per-design-load-set, per-load-case results and row maxima through
 * CalculateDesignLoadSet, after FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers has
 * gathered the longitudinal sets for its hull-girder-only pass. Export turns stored results into
 * load cases of the beam model, and UpdateSelected reads stored results and imported responses
 * back into temporary display columns with yield, shear and buckling checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.R3DB;
using GALDALOR.Nauticus.Hull.RuleCalculator.Converters;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;
using Vector = GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Class RV5GrillagePSM
    /// </summary>
    public class RV5GrillagePSM : PressCalcBase
    {
        /// <summary>
        /// The rule calculator used for the prescriptive load and strength calculations.
        /// </summary>
        private RV5RuleCalc ruleCalc;

        /// <summary>
        /// List of design load sets in use for longitudinal members. Just final pressures and load cases will be stored for these.
        /// </summary>
        private ListDesignLoadSetPSM AllDesignLoadSetInUseForLongitudinalMembers = new ListDesignLoadSetPSM();

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="RV5GrillagePSM"/> class.
        /// </summary>
        public RV5GrillagePSM()
        {
            // Leaves the rule calculator null. Execute creates one on first use from the ship's
            // rule edition. FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers, the result
            // views and the corrosion step of the 3D beam import call the calculator directly, so
            // with this constructor they need an Execute to have run first.
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RV5GrillagePSM" /> class.
        /// </summary>
        /// <param name="ruleClient">The rule client used by the rule calculator.</param>
        public RV5GrillagePSM(global::GALDALOR.ShipRules.Common.RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
            // With a rule client supplied here, Execute skips its own edition lookup and reuses
            // this one calculator for every row it handles.
            this.ruleCalc = new RV5RuleCalc { RuleClient = ruleClient };
        }

        #endregion

        #region Properties
        /// <summary>
        /// The name of the corresponding table containing input data
        /// </summary>
        public override string TableName
        {
            get
            {
                // Names the input table. Its rows are the GrillagePSMRow type that Execute casts
                // to and that every other method here reads and writes through
                // dataSet.GrillagePSM.
                return "GrillagePSM";
            }
        }

        #endregion

        /// <summary>
        /// Check if the vessel has the necessary data for carrying out grillage prescriptive pressure calculation.
        /// </summary>
        /// <param name="ship">The ship.</param>
        /// <param name="failInfo">Explanation text if vessel can't be opened.</param>
        /// <returns>True if vessel has the necessary data for opening import data from rules GUI</returns>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            // The checks run in order and only the first failing one sets the message. The result
            // is true exactly when no check wrote a message. Each table test treats a missing
            // table and a table with no rows alike, so an empty compartment table fails the same
            // way as a null one.
            failInfo = String.Empty;
            if (ship == null)
            {
                // A null ship stops here, so the later checks never dereference it.
                failInfo = "Vessel is undefined.";
            }
            else if (!ship.ShipData.IsGALRETO()
                && !ship.ShipData.IsOBBEBEX_Offshore())
            {
                // Reached when the ship data passes neither of the two vessel-type checks.
                failInfo = "Vessel is not MELVENIX RV5.";
            }
            else if (ship.CompAndLoads.DataSet.CCompartmentTable == null ||
                ship.CompAndLoads.DataSet.CCompartmentTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartments.";
            }
            else if (ship.CompAndLoads.DataSet.CCompLoadTable == null ||
                ship.CompAndLoads.DataSet.CCompLoadTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartment loads.";
            }
            else if (ship.CompAndLoads.DataSet.CLoadConditionTable == null ||
                ship.CompAndLoads.DataSet.CLoadConditionTable.Select().Length == 0)
            {
                failInfo = "Vessel has no Load Conditions.";
            }
            // An empty message means every check passed and the calculation may be opened.
            return (failInfo == String.Empty);
        }

        /// <summary>
        /// Builds the shared list of design load sets that apply to longitudinal members anywhere
        /// in the model. Execute uses it to run hull-girder-only calculations for sets that a
        /// longitudinal beam's own position code would not select. Call it with every position code
        /// in use before executing rows. Nothing here removes entries, and a set is added only if
        /// no entry with the same name is already stored.
        /// </summary>
        public void FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers(List<MEnumLevel1> allStructurePositionCodesInUse)
        {
            // Standby and offshore-supply notations change which design load sets the rule
            // calculator returns; any one of the four flags counts.
            bool isStandbyOrOsv = this.ShipHM.ApplicableRules.IsOSVNone ||
                this.ShipHM.ApplicableRules.IsOSVPlus ||
                this.ShipHM.ApplicableRules.IsStandbyVesselNone ||
                this.ShipHM.ApplicableRules.IsStandbyVesselS;
            foreach (MEnumLevel1 positionCode in allStructurePositionCodesInUse)
            {
                // Transverse bulkhead members are skipped because this list only serves the
                // longitudinal orientation.
                if (positionCode == MEnumLevel1.TRANSVBHD)
                    continue;
                // Deck loads are passed as not applied here, unlike Execute, which passes true
                // when the row carries a deck load. The calculator must already exist.
                ListDesignLoadSetPSM designLoadSets = ruleCalc.GetDesignLoadSetsPSM(positionCode, OrientationPSM.Longitudinal, isStandbyOrOsv, false);
                foreach (DesignLoadSetPSM load in designLoadSets)
                {
                    // Duplicates are detected by name only, so the first set seen under a given
                    // name is the one kept.
                    if (IsLoadInDesignLoadSet(load, AllDesignLoadSetInUseForLongitudinalMembers) == false)
                    {
                        AllDesignLoadSetInUseForLongitudinalMembers.Add(load);
                    }
                }
            }
        }

        /// <summary>
        /// Execute (calculate prescriptive loads) for the given datarow (assuming that it belongs to table containing input data).
        /// </summary>
        /// <param name="dataRow">DataRow that contains pressure calculation input.</param>
        /// <returns><c>true</c> if calculation is OK, otherwise <c>false</c></returns>
        public override bool Execute(DataRow dataRow)
        {
            // A fresh log collects the errors and warnings from this row only and is dropped
            // afterwards. Callers that want those messages use the overload that takes a
            // MessageLog.
            MessageLog errorListLog = new MessageLog();
            return Execute(dataRow, errorListLog);
        }

        public bool Execute(DataRow dataRow, MessageLog errorListLog)
        {
            // Rows of any other table fail the cast and return false without logging anything or
            // touching the row.
            PressCalcDS.GrillagePSMRow row = dataRow as PressCalcDS.GrillagePSMRow;
            if (row == null)
            {
                return false;
            }
            Log.DebugFormat("{0} {1}", System.Reflection.MethodBase.GetCurrentMethod(), (row.mBeamId));
            try
            {
                // Thrown rather than returned, so the catch below records the message in mInfo and
                // marks the maxima as NaN.
                if (Ship == null)
                {
                    throw new ApplicationException("Can't calculate pressure before Ship is defined.");
                }

                // Lazily creates the rule calculator when the parameterless constructor was used.
                // An edition below 1 (unset) falls back to 201701, and the calculator created then
                // is kept for all later rows and for the other methods that use it.
                if (this.ruleCalc == null)
                {
                    int ruleEdition = this.ShipHM.ApplicableRules.RuleEdition;
                    if (ruleEdition < 1)
                    {
                        ruleEdition = 201701;
                    }
                    this.ruleCalc = new RV5RuleCalc() { RuleClient = RV5RuleCalc.MakeRuleClient(ruleEdition) };
                    Log.InfoFormat("{0} Rule edition used: {1}", System.Reflection.MethodBase.GetCurrentMethod(), ruleEdition);

                }

                // Recomputes the hull girder neutral axis and moments of inertia at both beam ends
                // and writes them into the row before the validity test below reads them. Passing
                // false also refreshes the waterline breadth stored on the data set.
                ExtractCrossSectionData(row, ShipHM, false);

                // Both end sections share the data set's waterline breadth, which the call above
                // may just have refreshed, so these lines must follow it.
                CrossSectionInfo crossSectionInfo1 = new CrossSectionInfo(row.mXPos1, ((PressCalcDS)(row.Table.DataSet)).BreadthInWaterline);
                CrossSectionInfo crossSectionInfo2 = new CrossSectionInfo(row.mXPos2, ((PressCalcDS)(row.Table.DataSet)).BreadthInWaterline);

                // Centroid Z and both inertias must be present and positive at both ends. Centroid
                // Y only needs to be non-null, since ExtractCrossSectionData sets it to 0. A
                // property lookup that yields zero sends the row to the else branch instead of
                // calculating.
                if (!row.IsmCsCentroidY1Null() && !row.IsmCsCentroidZ1Null() && !row.IsmCsIy1Null() && !row.IsmCsIz1Null()
                    && (row.mCsCentroidZ1 > 0) && (row.mCsIy1 > 0) && (row.mCsIz1 > 0) &&
                    !row.IsmCsCentroidY2Null() && !row.IsmCsCentroidZ2Null() && !row.IsmCsIy2Null() && !row.IsmCsIz2Null()
                    && (row.mCsCentroidZ2 > 0) && (row.mCsIy2 > 0) && (row.mCsIz2 > 0))
                {
                    OrientationPSM orientPSM = OrientationPSM.Longitudinal;
                    // Position code 115 is handled as a transverse member when design load sets
                    // are chosen; every other code uses the longitudinal sets.
                    if (row.mPositionLev1 == 115)
                    {
                        orientPSM = OrientationPSM.Transverse; // Not a beam in longitudinal direction
                    }
                    bool isStandbyOrOsv = this.ShipHM.ApplicableRules.IsOSVNone ||
                        this.ShipHM.ApplicableRules.IsOSVPlus ||
                        this.ShipHM.ApplicableRules.IsStandbyVesselNone ||
                        this.ShipHM.ApplicableRules.IsStandbyVesselS;
                    // Deck-load design load sets are requested only when the row has a non-zero
                    // distributed or concentrated deck load.
                    bool applyLoadOnDeck = (!row.IsmDistributedDeckLoadNull() && Math.Abs(row.mDistributedDeckLoad) > 0.0) ||
                        (!row.IsmConcentratedDeckLoadNull() && Math.Abs(row.mConcentratedDeckLoad) > 0.0);

                    // The orientation used here comes from the position code, while the second
                    // pass below tests the beam orientation stored on the row; the two can differ.
                    ListDesignLoadSetPSM designLoadSets = ruleCalc.GetDesignLoadSetsPSM((MEnumLevel1)row.mPositionLev1, orientPSM, isStandbyOrOsv, applyLoadOnDeck);
                    Log.Info("");
                    Log.InfoFormat("{0}  {1} design load sets are found for {2}", System.Reflection.MethodBase.GetCurrentMethod(), designLoadSets.Count, row.mBeamId);

                    // References start as N/A and stay so when no load case of the matching kind
                    // writes a value. The first value written by CalculateDesignLoadSet replaces
                    // them.
                    row.mLoadRefMaxDeltaP = "N/A";
                    row.mLoadRefMaxVBMhog = "N/A";
                    row.mLoadRefMaxVBMsag = "N/A";
                    row.mLoadRefMaxFu = "N/A";

                    // First pass: the row's own design load sets, with pressures, line loads, hull
                    // girder values and every kind of maximum computed.
                    bool onlyCalculateHullGirderStress = false;
                    foreach (DesignLoadSetPSM load in designLoadSets)
                    {
                        CalculateDesignLoadSet(ShipHM, crossSectionInfo1, crossSectionInfo2, load, row, onlyCalculateHullGirderStress, errorListLog);
                    }
                    // Second pass, for beams stored as longitudinal: every set gathered by
                    // FindAndStoreAllDesignLoadSetInUseForLongitudinalMembers that the first pass
                    // did not cover is run with only the hull girder quantities. The list is empty
                    // unless that method ran before this call, and then the pass does nothing.
                    if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal)
                    {
                        onlyCalculateHullGirderStress = true;
                        foreach (DesignLoadSetPSM load in AllDesignLoadSetInUseForLongitudinalMembers)
                        {
                            // Sets already run in the first pass are skipped by name, so no set is
                            // run twice for the same row.
                            if (IsLoadInDesignLoadSet(load, designLoadSets) == false)
                            {
                                CalculateDesignLoadSet(ShipHM, crossSectionInfo1, crossSectionInfo2, load, row, onlyCalculateHullGirderStress, errorListLog);
                            }
                        }
                    }
                }
                else
                {
                    // The reason goes into the max-lateral reference column so it shows in the
                    // grid, and NaN maxima mark the row as not calculated. Unlike the exception
                    // path, this still returns true.
                    row.mLoadRefMaxDeltaP = "Cross section data not specified!";
                    row.mMaxDeltaP = Double.NaN;
                    row.mMaxVBMhog = Double.NaN;
                    row.mMaxVBMsag = Double.NaN;
                    row.mMaxFu = Double.NaN;

                    Log.WarnFormat("{0}  Profile cross section data not specified for {1}", System.Reflection.MethodBase.GetCurrentMethod(), row.mBeamId);
                }

                // True means the row was handled, including the case where cross-section data was
                // missing.
                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}", ex);
                // Strongly typed rows throw StrongTypingException when a null column is read. The
                // column name between the first two single quotes is kept with its quotes, so a
                // message that begins with The value for column 'mX1' becomes 'mX1' undefined.
                if (ex is System.Data.StrongTypingException
                    && ex.Message.StartsWith("The value for column '"))
                {
                    int startpos = ex.Message.IndexOf('\'');
                    int endpos = ex.Message.IndexOf('\'', startpos + 1);
                    row.mInfo = ex.Message.Substring(startpos, endpos - startpos + 1) + " undefined";
                }
                else
                {
                    row.mInfo = ex.Message;
                }
                // The failure text is copied to the reference column and the maxima are set to
                // NaN, as in the missing cross-section case, but here the method returns false.
                row.mLoadRefMaxDeltaP = row.mInfo;
                row.mMaxDeltaP = Double.NaN;
                row.mMaxVBMhog = Double.NaN;
                row.mMaxVBMsag = Double.NaN;
                row.mMaxFu = Double.NaN;
            }
            return false;
        }

        /// <summary>
        /// Linear search that compares names only, so two sets with the same name but different
        /// contents count as the same. An empty list returns false.
        /// </summary>
        private bool IsLoadInDesignLoadSet(DesignLoadSetPSM load, ListDesignLoadSetPSM designLoadSets)
        {
            foreach (DesignLoadSetPSM compareLoad in designLoadSets)
            {
                if (load.Name == compareLoad.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs one design load set for one row. For every loading condition of the set's type and
        /// scenario, and every load case of the set, it computes P1 and P2 side pressures, their
        /// difference, line loads, vertical bending moments, hull girder stresses and the
        /// concentrated deck load at both beam ends. Each value is stored with AddResult, keyed by
        /// set name and load case, and the row maxima are updated.
        /// </summary>
        private bool CalculateDesignLoadSet(GALDALOR.Nauticus.Hull.Model.Ship shipHm, CrossSectionInfo crossSectionInfo1, CrossSectionInfo crossSectionInfo2,
            DesignLoadSetPSM designLoadSet, PressCalcDS.GrillagePSMRow row, bool onlyCalculateHullGirderStress, MessageLog errorListLog)
        {
            // The argument checks return false before any row column is written.
            if (shipHm == null)
            {
                return false;
            }

            if (crossSectionInfo1 == null)
            {
                return false;
            }

            if (crossSectionInfo2 == null)
            {
                return false;
            }

            if (designLoadSet == null)
            {
                return false;
            }

            if (row == null)
            {
                return false;
            }

            bool intPressureApplicable = true;
            // A null flag means internal pressure applies. UpdateApplicableLoads writes one shared
            // value of this flag to every row.
            if (!row.IsmInternalPresureApplicableNull())
            {
                intPressureApplicable = row.mInternalPresureApplicable;
            }

            if (intPressureApplicable == false)
            {
                // With internal pressure off, sets whose names contain TK- or WB- are skipped
                // entirely, leaving no results of any kind for them on this row.
                if (designLoadSet.Name.Contains("TK-") ||
                        designLoadSet.Name.Contains("WB-"))
                {
                    return false;
                }
            }

            bool calculationOK = true;

            // Largest P2-side pressure magnitude seen so far in this call. Only the optimized
            // sorting variants below read it, and it restarts at zero for each design load set.
            double greatestCompAreaMagnitude = 0.0;
            DNVRV5CompartmentData compData1 = null;
            // Compartment 1 is looked up whenever an OID is stored. Compartment 2 is looked up
            // only when the position-code converter says a second compartment applies.
            if (!row.IsmComp1OIDNull())
            {
                // OIDs are resolved through the ship's compartment data set. An OID with no
                // matching compartment leaves the data null, exactly as if no OID were stored.
                CCompartment compPtr = CompartmentsDSF.GetCompartmentByOID(Ship.CompAndLoads.DataSet, row.mComp1OID);
                if (compPtr != null)
                {
                    compData1 = shipHm.Compartments.GetDNVRV5CompartmentDataFromCsisComp(compPtr);
                }
            }
            DNVRV5CompartmentData compData2 = null;
            // The converter decides from the position code alone. When it says no, compartment 2
            // stays null and every P2 internal pressure below is 0.
            IsComp2ApplicableConverter cnvt = new IsComp2ApplicableConverter();
            if ((bool)cnvt.Convert(row.mPositionLev1, null, null, null) && !row.IsmComp2OIDNull())
            {
                CCompartment compPtr = CompartmentsDSF.GetCompartmentByOID(Ship.CompAndLoads.DataSet, row.mComp2OID);
                if (compPtr != null)
                {
                    compData2 = shipHm.Compartments.GetDNVRV5CompartmentDataFromCsisComp(compPtr);
                }
            }
            // The inner-bottom height is the larger of 0 and the lowest Z of each compartment
            // found; with no compartments it is 0.
            double zInnerBottom = 0.0;
            if (compData1 != null)
            {
                zInnerBottom = Math.Max(zInnerBottom, compData1.MinZ);
            }
            if (compData2 != null)
            {
                zInnerBottom = Math.Max(zInnerBottom, compData2.MinZ);
            }
            // Stored values within 1.0 of the computed height are kept, and others, or nulls, are
            // replaced. A stored 1500 with a computed 1500.6 stays 1500; a computed 2000
            // overwrites it. Both columns receive the same height.
            if (row.IsmZInnerBottom_CL1Null() || Math.Abs(row.mZInnerBottom_CL1 - zInnerBottom) > 1.0)
            {
                row.mZInnerBottom_CL1 = zInnerBottom;
            }
            if (row.IsmZInnerBottom_CL2Null() || Math.Abs(row.mZInnerBottom_CL2 - zInnerBottom) > 1.0)
            {
                row.mZInnerBottom_CL2 = zInnerBottom;
            }
            bool partialShipStructuralAnalysis = shipHm.Calculations.IsPartialShipStructuralAnalysis;
            OrientationPSM orientPSM = OrientationPSM.Longitudinal;
            // Same 115 rule as in Execute, repeated here because this method also runs for sets
            // that were not chosen from the row's own position.
            if (!row.IsmPositionLev1Null() && row.mPositionLev1 == 115)
            {
                orientPSM = OrientationPSM.Transverse; // Not a beam in longitudinal direction
            }
            // Left null unless both compartments are known. When both are known it is true if
            // either one is external, and it is passed to the deck-load calls.
            bool? isComp1_2ExternalNULLABLE = null;
            if (compData1 != null && compData2 != null)
            {
                isComp1_2ExternalNULLABLE = compData1.IsExternal || compData2.IsExternal;
            }
            // Load cases depend on the set's scenario, its sagging or hogging bending moment and
            // the orientation.
            List<CSRHLoadCaseEnum> loadCaseList =
                ruleCalc.GetLoadCaseListPSM(designLoadSet.LoadScenario, designLoadSet.StillWaterBendingMoment, orientPSM);

            ListDNVRV5LoadingCondition loadingConditions = shipHm.Loads.DNVRV5Prescriptive.GetLoadingConditions(designLoadSet.LoadingConditionType, designLoadSet.LoadScenario);
            // When no condition of the opportunity type exists, the arrival-opportunity and
            // full-load-arrival conditions are used instead. Systematic scantling sets always add
            // the longitudinal strength conditions to their own. AddRange extends the list that
            // GetLoadingConditions returned.
            if (loadingConditions.Count == 0 && designLoadSet.LoadingConditionType == LoadingTypeEnum.PMRoSOpportunity)
            {
                ListDNVRV5LoadingCondition loadingConditionsSub1 =
                    shipHm.Loads.DNVRV5Prescriptive.GetLoadingConditions(LoadingTypeEnum.ARoSOpportunity, designLoadSet.LoadScenario);
                ListDNVRV5LoadingCondition loadingConditionsSub2 =
                    shipHm.Loads.DNVRV5Prescriptive.GetLoadingConditions(LoadingTypeEnum.FullLoadArrival, designLoadSet.LoadScenario);
                loadingConditions.AddRange(loadingConditionsSub1);
                loadingConditions.AddRange(loadingConditionsSub2);
            }
            else if (designLoadSet.LoadingConditionType == LoadingTypeEnum.SystematicScantlings)
            {
                ListDNVRV5LoadingCondition loadingConditionsSub =
                    shipHm.Loads.DNVRV5Prescriptive.GetLoadingConditions(LoadingTypeEnum.LongitudinalStrength, designLoadSet.LoadScenario);
                loadingConditions.AddRange(loadingConditionsSub);
            }

            if (Log.IsInfoEnabled)
            {
                Log.Info("");
                Log.Info(""
                    + row.mBeamId + ":  " + loadCaseList.Count.ToString() + " load cases and " + loadingConditions.Count.ToString() + " loading conditions found for design load set " + designLoadSet.Name
                    + " with load scenario: " + designLoadSet.LoadScenario.ToString()
                    + " and loading condition type: " + designLoadSet.LoadingConditionType.ToString() +
                    ", SWBM: " + designLoadSet.StillWaterBendingMoment.ToString());
            }
            // Collects messages raised by every loading condition in this call. After the loops,
            // errors and warnings are logged and copied to the caller's log once per type and
            // description.
            MessageLog errorList = new MessageLog();
            // Each loading condition is made current on the ship model before its loads are
            // computed, so nothing in this loop may move ahead of the two assignments below. The
            // last condition stays current after the method returns.
            foreach (DNVRV5LoadingCondition loadingCondition in loadingConditions)
            {
                shipHm.Loads.CurrentCondition = loadingCondition.Condition; //Needed to find out if cargo tank loads for parallel comps should be included
                shipHm.Loads.CurrentLoadingCondition = loadingCondition; //Needed to fetch relevant compartment load
                loadingCondition.SetCommonMessageLog(errorList);
                // Compartment loads stay null when the compartment is unknown, which disables
                // internal pressure for that side.
                DNVRV5CompartmentLoad compLoad1 = null;
                if (compData1 != null)
                {
                    compLoad1 = loadingCondition.GetCompartmentLoad(compData1.CsisComp, true);
                }
                DNVRV5CompartmentLoad compLoad2 = null;
                if (compData2 != null)
                {
                    compLoad2 = loadingCondition.GetCompartmentLoad(compData2.CsisComp, true);
                }

                // Still-water bending moment is read at both beam ends, with x divided by 1000
                // (45000 becomes 45.0).
                double swbmAtStart = 0;
                double swbmAtEnd = 0;
                // Anything other than Sagging is read as hogging.
                if (designLoadSet.StillWaterBendingMoment == CSRHSagHogEnum.Sagging)
                {
                    swbmAtStart = loadingCondition.GetStillWaterBendingMomentSA(designLoadSet.LoadScenario, CSRHSagHogEnum.Sagging, row.mX1 / 1000.0);
                    swbmAtEnd = loadingCondition.GetStillWaterBendingMomentSA(designLoadSet.LoadScenario, CSRHSagHogEnum.Sagging, row.mX2 / 1000.0);
                }
                else
                {
                    swbmAtStart = loadingCondition.GetStillWaterBendingMomentSA(designLoadSet.LoadScenario, CSRHSagHogEnum.Hogging, row.mX1 / 1000.0);
                    swbmAtEnd = loadingCondition.GetStillWaterBendingMomentSA(designLoadSet.LoadScenario, CSRHSagHogEnum.Hogging, row.mX2 / 1000.0);
                }
                // When both sides lie in the same compartment, the internal-pressure branches
                // below are skipped for both sides.
                bool comp12Parallel = compData1 != null && compData2 != null && compData1.C_OID == compData2.C_OID;

                // Results are keyed only by set name, load case and result type, so when a set has
                // several loading conditions the same keys are written once per condition.
                foreach (CSRHLoadCaseEnum loadCase in loadCaseList)
                {
                    // Pressures default to 0, so unmatched pressure types, missing load breadth
                    // and hull-girder-only runs leave zeros in the difference and line load.
                    double pressureOutSideP1 = 0.0;
                    double pressureOutSideP2 = 0.0;

                    // P1 pressures are computed and stored only for rows with a positive load
                    // breadth and outside the hull-girder-only pass; otherwise no P1 results are
                    // added.
                    if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                    {
                        switch (designLoadSet.PressureTypeP1)
                        {
                            // Superstructure side pressure depends only on the condition, the
                            // frame position and the height, not on the load case.
                            case ApplicablePressureEnum.P_SI:
                                pressureOutSideP1 = ruleCalc.CalculateSuperstructureSidePressureForLoadingCondition(shipHm, loadingCondition, row.mXPos1, row.mZ1_1);
                                pressureOutSideP2 = ruleCalc.CalculateSuperstructureSidePressureForLoadingCondition(shipHm, loadingCondition, row.mXPos2, row.mZ2_1);
                                break;
                            // Sea and deck external pressure share one call, which also receives
                            // the deck corner point and the partial-analysis flag.
                            case ApplicablePressureEnum.P_ex:
                            case ApplicablePressureEnum.P_D:
                                pressureOutSideP1 = ruleCalc.CalculateExternalPressureForLoadCase(shipHm, crossSectionInfo1, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                    row.mXPos1, row.mY1_1, row.mZ1_1, (MEnumLevel1)row.mPositionLev1, row.mYDeckCorner1, row.mZDeckCorner1, partialShipStructuralAnalysis);
                                pressureOutSideP2 = ruleCalc.CalculateExternalPressureForLoadCase(shipHm, crossSectionInfo2, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                    row.mXPos2, row.mY2_1, row.mZ2_1, (MEnumLevel1)row.mPositionLev1, row.mYDeckCorner2, row.mZDeckCorner2, partialShipStructuralAnalysis);
                                break;
                            // Side-1 internal pressure uses compartment 1 at both ends, with each
                            // end's inner-bottom height. It stays 0 when no compartment load
                            // exists or both sides are the same compartment.
                            case ApplicablePressureEnum.P_in:
                                {
                                    if ((compLoad1 != null) && !comp12Parallel)
                                    {
                                        pressureOutSideP1 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad1, compData1, row.mXPos1, row.mY1_1, row.mZ1_1, row.mZInnerBottom_CL1, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                            true);
                                        pressureOutSideP2 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad1, compData1, row.mXPos2, row.mY2_1, row.mZ2_1, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                            true);
                                    }
                                }
                                break;
                            // A null distributed deck load is passed as 0 rather than skipping the
                            // call.
                            case ApplicablePressureEnum.P_dl:
                                {
                                    double actualDeckLoad;
                                    if (row.IsmDistributedDeckLoadNull())
                                    {
                                        actualDeckLoad = 0.0;
                                    }
                                    else
                                    {
                                        actualDeckLoad = row.mDistributedDeckLoad;
                                    }
                                    // The deck-load calls also get the option to use envelope
                                    // accelerations and the external-compartment flag.
                                    pressureOutSideP1 = ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                        row.mXPos1, row.mY1_1, row.mZ1_1, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                    pressureOutSideP2 = ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                        row.mXPos2, row.mY2_1, row.mZ2_1, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                }
                                break;
                            // Internal pressure, when available, plus the distributed deck load.
                            case ApplicablePressureEnum.P_in_P_dl:
                                {
                                    if ((compLoad1 != null) && !comp12Parallel)
                                    {
                                        pressureOutSideP1 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad1, compData1, row.mXPos1, row.mY1_1, row.mZ1_1, row.mZInnerBottom_CL1, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                           true);
                                        pressureOutSideP2 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad1, compData1, row.mXPos2, row.mY2_1, row.mZ2_1, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                            true);
                                    }
                                    //pressure shall be added
                                    {
                                        // The deck part is computed whether or not an internal
                                        // part was found, and it is added to that part.
                                        double actualDeckLoad;
                                        if (row.IsmDistributedDeckLoadNull())
                                        {
                                            actualDeckLoad = 0.0;
                                        }
                                        else
                                        {
                                            actualDeckLoad = row.mDistributedDeckLoad;
                                        }
                                        pressureOutSideP1 += ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                            row.mXPos1, row.mY1_1, row.mZ1_1, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                        pressureOutSideP2 += ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                            row.mXPos2, row.mY2_1, row.mZ2_1, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                    }
                                }
                                break;
                        }
                        // Start and end values are stored under P1_s and P1_e for this set and
                        // load case.
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.P1_s, pressureOutSideP1);
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.P1_e, pressureOutSideP2);
                    }

                    double loadPP2Sig1 = 0.0;
                    double loadPP2Sig2 = 0.0;

                    // The P2 side mirrors the P1 side, using the P2 load points and compartment 2.
                    if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                    {
                        switch (designLoadSet.PressureTypeP2)
                        {
                            // Superstructure pressure on the P2 side uses the P2 heights at both
                            // ends.
                            case ApplicablePressureEnum.P_SI:
                                loadPP2Sig1 = ruleCalc.CalculateSuperstructureSidePressureForLoadingCondition(shipHm, loadingCondition, row.mXPos1, row.mZ1_2);
                                loadPP2Sig2 = ruleCalc.CalculateSuperstructureSidePressureForLoadingCondition(shipHm, loadingCondition, row.mXPos2, row.mZ2_2);
                                break;
                            case ApplicablePressureEnum.P_ex:
                            case ApplicablePressureEnum.P_D:
                                loadPP2Sig1 = ruleCalc.CalculateExternalPressureForLoadCase(shipHm, crossSectionInfo1, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                    row.mXPos1, row.mY1_2, row.mZ1_2, (MEnumLevel1)row.mPositionLev1, row.mYDeckCorner1, row.mZDeckCorner1, partialShipStructuralAnalysis);
                                loadPP2Sig2 = ruleCalc.CalculateExternalPressureForLoadCase(shipHm, crossSectionInfo2, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                    row.mXPos2, row.mY2_2, row.mZ2_2, (MEnumLevel1)row.mPositionLev1, row.mYDeckCorner2, row.mZDeckCorner2, partialShipStructuralAnalysis);
                                break;
                            case ApplicablePressureEnum.P_in:
                                {
                                    // Compartment 2 supplies the load and the data here, and both
                                    // ends pass the CL2 inner-bottom height.
                                    if ((compLoad2 != null) && !comp12Parallel)
                                    {
                                        loadPP2Sig1 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad2, compData2, row.mXPos1, row.mY1_2, row.mZ1_2, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                           true);
                                        loadPP2Sig2 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad2, compData2, row.mXPos2, row.mY2_2, row.mZ2_2, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                            true);
                                    }
                                }
                                break;
                            case ApplicablePressureEnum.P_dl:
                                {
                                    double actualDeckLoad;
                                    if (row.IsmDistributedDeckLoadNull())
                                    {
                                        actualDeckLoad = 0.0;
                                    }
                                    else
                                    {
                                        actualDeckLoad = row.mDistributedDeckLoad;
                                    }
                                    loadPP2Sig1 = ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                        row.mXPos1, row.mY1_2, row.mZ1_2, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                    loadPP2Sig2 = ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                        row.mXPos2, row.mY2_2, row.mZ2_2, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                }
                                break;
                            case ApplicablePressureEnum.P_in_P_dl:
                                {
                                    if ((compLoad2 != null) && !comp12Parallel)
                                    {
                                        loadPP2Sig1 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad2, compData2, row.mXPos1, row.mY1_2, row.mZ1_2, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                          true);
                                        loadPP2Sig2 = ruleCalc.CalculateInternalPressureForLoadCase(shipHm, loadingCondition, loadCase,
                                            designLoadSet.LoadScenario, compLoad2, compData2, row.mXPos2, row.mY2_2, row.mZ2_2, row.mZInnerBottom_CL2, (MEnumLevel1)row.mPositionLev1, 0, row.mSlope,
                                            true);
                                    }
                                    //pressure shall be added
                                    {
                                        double actualDeckLoad;
                                        if (row.IsmDistributedDeckLoadNull())
                                        {
                                            actualDeckLoad = 0.0;
                                        }
                                        else
                                        {
                                            actualDeckLoad = row.mDistributedDeckLoad;
                                        }
                                        loadPP2Sig1 += ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                            row.mXPos1, row.mY1_2, row.mZ1_2, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                        loadPP2Sig2 += ruleCalc.CalculateDeckDistributedLoadForLoadCase(shipHm, loadingCondition, loadCase, designLoadSet.LoadScenario,
                                            row.mXPos2, row.mY2_2, row.mZ2_2, (MEnumLevel1)row.mPositionLev1, actualDeckLoad, row.mUseEnvelopeAccForDeckLoads, isComp1_2ExternalNULLABLE);
                                    }
                                }
                                break;
                        }
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.P2_s, loadPP2Sig1);
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.P2_e, loadPP2Sig2);
                    }

                    // The difference and the line load are stored under the same conditions as the
                    // pressures, so rows without a load breadth have none of them.
                    double loadPDeltaSig1 = 0.0;
                    double loadPDeltaSig2 = 0.0;
                    if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                    {
                        // P1minusP2 gives a signed difference: 30 and 45 give -15. MaxP1P2 keeps
                        // the larger side and marks the P2 side by sign: 30 and 45 give -45, while
                        // 50 and 20 give 50. Other options leave 0.
                        switch (designLoadSet.DeltaPCalculation)
                        {
                            case DeltaPCalculationEnum.P1minusP2:
                                loadPDeltaSig1 = pressureOutSideP1 - loadPP2Sig1;
                                loadPDeltaSig2 = pressureOutSideP2 - loadPP2Sig2;
                                break;
                            case DeltaPCalculationEnum.MaxP1P2:
                                if (pressureOutSideP1 > loadPP2Sig1)
                                {
                                    loadPDeltaSig1 = pressureOutSideP1;
                                }
                                else
                                {
                                    loadPDeltaSig1 = -loadPP2Sig1;
                                }
                                if (pressureOutSideP2 > loadPP2Sig2)
                                {
                                    loadPDeltaSig2 = pressureOutSideP2;
                                }
                                else
                                {
                                    loadPDeltaSig2 = -loadPP2Sig2;
                                }
                                break;
                            default:
                                break;
                        }
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.PDelta_s, loadPDeltaSig1);
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.PDelta_e, loadPDeltaSig2);
                    }
                    if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                    {
                        // Line load is pressure times load breadth over 1000, with the breadth in
                        // mm: 50 at 800 mm gives 40.
                        double LinePressureSig1 = loadPDeltaSig1 * row.mLoadBreadth / 1000.0;
                        double LinePressureSig2 = loadPDeltaSig2 * row.mLoadBreadth / 1000.0;
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.LineLoad_s, LinePressureSig1);
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.LineLoad_e, LinePressureSig2);
                    }

                    double VBMsig1 = 0.0;
                    double VBMsig2 = 0.0;

                    // Wave vertical and horizontal bending moments at both ends are computed in
                    // every pass, including the hull-girder-only one.
                    double mwvAtStart = ruleCalc.CalculateMwvForLoadCase(shipHm,
                        designLoadSet.LoadScenario, loadingCondition, loadCase, row.mXPos1);
                    double mwvAtEnd = ruleCalc.CalculateMwvForLoadCase(shipHm,
                        designLoadSet.LoadScenario, loadingCondition, loadCase, row.mXPos2);
                    // Horizontal moments feed only the hull girder stress; they are not part of
                    // the stored bending moment.
                    double mwhAtStart = ruleCalc.CalculateMwhForLoadCase(shipHm,
                        designLoadSet.LoadScenario, loadingCondition, loadCase, row.mXPos1);
                    double mwhAtEnd = ruleCalc.CalculateMwhForLoadCase(shipHm,
                        designLoadSet.LoadScenario, loadingCondition, loadCase, row.mXPos2);

                    // Total vertical bending moment is still-water plus wave vertical moment at
                    // each end.
                    VBMsig1 = swbmAtStart + mwvAtStart;
                    VBMsig2 = swbmAtEnd + mwvAtEnd;

                    // Stored in every pass, so the hull-girder-only pass also writes bending
                    // moments for the extra sets.
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.VBM_s, VBMsig1);
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.VBM_e, VBMsig2);

                    // The first hull girder stress uses the dedicated stress points (*_hgs); the
                    // second, below, uses the P2-side load points. Both use the section inertias
                    // and neutral axis that Execute computed.
                    double sigHg1_1 = ruleCalc.CalculateSigmaHg(shipHm, swbmAtStart, mwvAtStart, row.mCsIy1, row.mCsCentroidZ1, mwhAtStart, row.mCsIz1, row.mY1_1_hgs, row.mZ1_1_hgs);
                    double sigHg2_1 = ruleCalc.CalculateSigmaHg(shipHm, swbmAtEnd, mwvAtEnd, row.mCsIy2, row.mCsCentroidZ2, mwhAtEnd, row.mCsIz2, row.mY2_1_hgs, row.mZ2_1_hgs);
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.Sig_hg_s_1, sigHg1_1);
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.Sig_hg_e_1, sigHg2_1);


                    double sigHg1_2 = ruleCalc.CalculateSigmaHg(shipHm, swbmAtStart, mwvAtStart, row.mCsIy1, row.mCsCentroidZ1, mwhAtStart, row.mCsIz1, row.mY1_2, row.mZ1_2);
                    double sigHg2_2 = ruleCalc.CalculateSigmaHg(shipHm, swbmAtEnd, mwvAtEnd, row.mCsIy2, row.mCsCentroidZ2, mwhAtEnd, row.mCsIz2, row.mY2_2, row.mZ2_2);
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2, sigHg1_2);
                    row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2, sigHg2_2);

                    double fu = 0.0;
                    // The point load is computed only for sets that use a unit deck load and rows
                    // that have a concentrated load. It is taken at the start load points when the
                    // stored end is Start and at the end load points otherwise, both on the P2
                    // side.
                    if (designLoadSet.UnitDeckLoadApplicable && !row.IsmConcentratedDeckLoadNull())
                    {
                        if (row.mPosConcentratedDeckLoad == (int)BeamEnd.Start)
                        {
                            fu = ruleCalc.CalculateConcentratedLoadForLoadCase(shipHm,
                                loadingCondition, loadCase, designLoadSet.LoadScenario,
                                row.mXPos1, row.mY1_2, row.mZ1_2,
                                row.mConcentratedDeckLoad,
                                row.mUseEnvelopeAccForDeckLoads);
                        }
                        else
                        {
                            fu = ruleCalc.CalculateConcentratedLoadForLoadCase(shipHm,
                                loadingCondition, loadCase, designLoadSet.LoadScenario,
                                row.mXPos2, row.mY2_2, row.mZ2_2,
                                row.mConcentratedDeckLoad,
                                row.mUseEnvelopeAccForDeckLoads);
                        }
                        // Stored only in this branch; elsewhere no Point_load result exists, and
                        // fu stays 0 for the maxima below.
                        row.AddResult(designLoadSet.Name, loadCase, ResultTypesPSMGrillage.Point_load, fu);

                    }

                    // Maximum tracking: a null stored maximum takes the first candidate. A
                    // candidate within 0.01 of the stored value appends its reference after a
                    // semicolon, and a larger one replaces both value and reference. With a stored
                    // 100.000, 99.995 appends and 100.5 replaces.
                    if (designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralLoad ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralAndVertLoad)
                    {
                        if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                        {
                            // The larger of the two end values by magnitude, keeping its sign.
                            double lateralLoadForSorting = loadPDeltaSig1;
                            if (Math.Abs(loadPDeltaSig2) > Math.Abs(loadPDeltaSig1))
                            {
                                lateralLoadForSorting = loadPDeltaSig2;
                            }
                            // A zero lateral load never enters the maximum in this branch.
                            if (Math.Abs(lateralLoadForSorting) > 0.0)
                            {
                                if (row.IsmMaxDeltaPNull() || Math.Abs(lateralLoadForSorting) > (Math.Abs(row.mMaxDeltaP) - 0.01))   //Rounding error
                                {
                                    if (row.IsmMaxDeltaPNull())
                                    {
                                        row.mMaxDeltaP = lateralLoadForSorting;
                                        // Underscores in load case names become hyphens in
                                        // references. GetDesignLoadSetAndLoadCase reverses this
                                        // when it parses result case names.
                                        row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                    }
                                    else if (Math.Abs(Math.Abs(lateralLoadForSorting) - Math.Abs(row.mMaxDeltaP)) < 0.01)
                                    {
                                        row.mLoadRefMaxDeltaP = row.mLoadRefMaxDeltaP + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                    }
                                    else if (Math.Abs(lateralLoadForSorting) > Math.Abs(row.mMaxDeltaP))
                                    {
                                        row.mMaxDeltaP = lateralLoadForSorting;
                                        row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                    }
                                }
                            }
                        }
                    }

                    // Optimized variants only consider a load case whose P2-side pressure
                    // magnitude exceeds every earlier one in this set. A case with 40 after one
                    // with 60 is therefore ignored, even if its difference is larger.
                    if (designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralLoadShipSideOptimized ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLatLoadQuayOptimized ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralLoadMidShipOptimized)
                    {
                        if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress && Math.Max(Math.Abs(loadPP2Sig1), Math.Abs(loadPP2Sig2)) > greatestCompAreaMagnitude)
                        {
                            // Raised before the lateral load is checked, so a case with a large P2
                            // pressure but no difference still raises the bar for later cases.
                            greatestCompAreaMagnitude = Math.Max(Math.Abs(loadPP2Sig1), Math.Abs(loadPP2Sig2));
                            double lateralLoadForSorting = loadPDeltaSig1;
                            if (Math.Abs(loadPDeltaSig2) > Math.Abs(loadPDeltaSig1))
                            {
                                lateralLoadForSorting = loadPDeltaSig2;
                            }
                            if (Math.Abs(lateralLoadForSorting) > 0.0)
                            {
                                if (row.IsmMaxDeltaPNull() || Math.Abs(lateralLoadForSorting) > (Math.Abs(row.mMaxDeltaP) - 0.01))   //Rounding error
                                {
                                    if (row.IsmMaxDeltaPNull())
                                    {
                                        row.mMaxDeltaP = lateralLoadForSorting;
                                        row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                    }
                                    else if (Math.Abs(Math.Abs(lateralLoadForSorting) - Math.Abs(row.mMaxDeltaP)) < 0.01)
                                    {
                                        row.mLoadRefMaxDeltaP = row.mLoadRefMaxDeltaP + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                    }
                                    else if (Math.Abs(lateralLoadForSorting) > Math.Abs(row.mMaxDeltaP))
                                    {
                                        row.mMaxDeltaP = lateralLoadForSorting;
                                        row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');

                                    }
                                }
                            }
                        }
                    }

                    // Bending moment maxima: sagging takes the smaller end moment and keeps the
                    // most negative, and hogging takes the larger and keeps the most positive,
                    // with the same 0.01 tie rule.
                    if (designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxVBMsag ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralAndVertLoad ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxVertLoad ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralLoadMidShipOptimized)
                    {
                        // Uses the stored beam orientation, so transverse beams never get bending
                        // moment maxima, whatever the set asks for.
                        if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal)
                        {
                            if (row.IsmMaxVBMsagNull() || Math.Min(VBMsig1, VBMsig2) < (row.mMaxVBMsag + 0.01))   //Rounding error
                            {
                                if (row.IsmMaxVBMsagNull())
                                {
                                    row.mMaxVBMsag = Math.Min(VBMsig1, VBMsig2);
                                    row.mLoadRefMaxVBMsag = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Abs(row.mMaxVBMsag - Math.Min(VBMsig1, VBMsig2)) < 0.01)
                                {
                                    row.mLoadRefMaxVBMsag = row.mLoadRefMaxVBMsag + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Min(VBMsig1, VBMsig2) < row.mMaxVBMsag)
                                {
                                    row.mMaxVBMsag = Math.Min(VBMsig1, VBMsig2);
                                    row.mLoadRefMaxVBMsag = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                            }
                            // Hogging side of the same comparison: the larger end moment is
                            // compared against the stored maximum minus 0.01.
                            if (row.IsmMaxVBMhogNull() || Math.Max(VBMsig1, VBMsig2) > (row.mMaxVBMhog - 0.01))   //Rounding error
                            {
                                if (row.IsmMaxVBMhogNull())
                                {
                                    row.mMaxVBMhog = Math.Max(VBMsig1, VBMsig2);
                                    row.mLoadRefMaxVBMhog = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Abs(row.mMaxVBMhog - Math.Max(VBMsig1, VBMsig2)) < 0.01)
                                {
                                    row.mLoadRefMaxVBMhog = row.mLoadRefMaxVBMhog + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Max(VBMsig1, VBMsig2) > row.mMaxVBMhog)
                                {
                                    row.mMaxVBMhog = Math.Max(VBMsig1, VBMsig2);
                                    row.mLoadRefMaxVBMhog = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                            }
                        }
                    }

                    // These sets track the largest concentrated load, ignoring zero and comparing
                    // with sign, and also update the lateral maximum.
                    if (designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxVBMsagAndShearFu ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxVertLoad ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLatLoadQuayOptimized ||
                        designLoadSet.MaximizeLoadComponent == MaxLoadComponentEnum.MaxLateralLoadMidShipOptimized)
                    {
                        if (Math.Abs(fu) > 0.0)
                        {
                            if (row.IsmMaxFuNull() || fu > (row.mMaxFu - 0.01))   //Rounding error
                            {
                                if (row.IsmMaxFuNull())
                                {
                                    row.mMaxFu = fu;
                                    row.mLoadRefMaxFu = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Abs(row.mMaxFu - fu) < 0.01)
                                {
                                    row.mLoadRefMaxFu = row.mLoadRefMaxFu + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (fu > row.mMaxFu)
                                {
                                    row.mMaxFu = fu;
                                    row.mLoadRefMaxFu = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                            }
                        }
                        // Unlike the earlier lateral branches, a zero lateral load is not excluded
                        // here.
                        if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0f && !onlyCalculateHullGirderStress)
                        {
                            double lateralLoadForSorting = loadPDeltaSig1;
                            if (Math.Abs(loadPDeltaSig2) > Math.Abs(loadPDeltaSig1))
                            {
                                lateralLoadForSorting = loadPDeltaSig2;
                            }
                            if (row.IsmMaxDeltaPNull() || Math.Abs(lateralLoadForSorting) > (Math.Abs(row.mMaxDeltaP) - 0.01))   //Rounding error
                            {
                                if (row.IsmMaxDeltaPNull())
                                {
                                    row.mMaxDeltaP = lateralLoadForSorting;
                                    row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Abs(Math.Abs(lateralLoadForSorting) - Math.Abs(row.mMaxDeltaP)) < 0.01)
                                {
                                    row.mLoadRefMaxDeltaP = row.mLoadRefMaxDeltaP + ";" + designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                                else if (Math.Abs(lateralLoadForSorting) > Math.Abs(row.mMaxDeltaP))
                                {
                                    row.mMaxDeltaP = lateralLoadForSorting;
                                    row.mLoadRefMaxDeltaP = designLoadSet.Name + ", " + loadCase.ToString().Replace('_', '-');
                                }
                            }
                        }
                    }

                    if (Log.IsInfoEnabled)
                    {
                        string logMsg = "Loads for loading condition " + loadingCondition.Name +
                            ", type: " + loadingCondition.Condition.ToString() +
                            ", additional condition:  " + loadingCondition.AdditionalLoadingConditionType.ToString() +
                            " and loadCase: " + loadCase.ToString();
                        if (designLoadSet.UnitDeckLoadApplicable && !row.IsmConcentratedDeckLoadNull())
                        {
                            logMsg += ",  concentrated deck load, Fu = " + fu.ToString() + " at " + ((BeamEnd)row.mPosConcentratedDeckLoad).ToString();
                        }
                        Log.Info(logMsg);
                        Log.Info("Load at beam start: p1 = " + pressureOutSideP1.ToString() + ", p2 = " + loadPP2Sig1.ToString() +
                            ", pDelta = " + loadPDeltaSig1.ToString() + ", sigHg1 = " + sigHg1_1.ToString() +
                            " sigHg2 = " + sigHg1_2.ToString());
                        Log.Info("Load at beam end:   p1 = " + pressureOutSideP2.ToString() + ", p2 = " + loadPP2Sig2.ToString() +
                            ", pDelta = " + loadPDeltaSig2.ToString() + ", sigHg1 = " + sigHg2_1.ToString() +
                            " sigHg2 = " + sigHg2_2.ToString());
                    }
                }
            }
            // Information messages are only logged; errors and warnings also reach the caller's
            // log.
            if (errorList.Count > 0)
            {
                foreach (Message msg in errorList)
                {
                    if (msg.Type == MessageType.Error)
                    {
                        Log.Error(msg.Description + ": " + msg.Text);
                        AddToMainErrorListIfNotAlreadyThere(msg, errorListLog);
                    }
                    else if (msg.Type == MessageType.Warning)
                    {
                        Log.Warn(msg.Description + ": " + msg.Text);
                        AddToMainErrorListIfNotAlreadyThere(msg, errorListLog);
                    }
                    else if (msg.Type == MessageType.Information)
                    {
                        Log.Info(msg.Description + ": " + msg.Text);
                    }
                }
            }
            // True whenever the loops ran; only the early exits above return false. Execute does
            // not read the result.
            return calculationOK;
        }

        /// <summary>
        /// Adds the message unless the log already holds one with the same type and description.
        /// The text is not compared, so a second message that differs only in text is dropped.
        /// </summary>
        private static void AddToMainErrorListIfNotAlreadyThere(GALDALOR.Common.Message msg, GALDALOR.Common.MessageLog errorListLog)
        {
            foreach (Message previousMsg in errorListLog)
            {
                if (msg.Type == previousMsg.Type && msg.Description == previousMsg.Description)
                    return;
            }
            errorListLog.Add(msg);
        }


        /// <summary>
        /// Calculate hull girder cross section properties (neutral axis and moments of inertia) at position 1 and 2
        /// </summary>
        internal override MCrossSection ExtractCrossSectionData(DataRow rowbase, GALDALOR.Nauticus.Hull.Model.Ship theShip,
            bool overwriteExisting)
        {
            // Writes the centroid and inertias for both ends from the hull girder property helpers
            // at mX1 and mX2. These writes happen on every call, whatever overwriteExisting says.
            PressCalcDS.GrillagePSMRow row = rowbase as PressCalcDS.GrillagePSMRow;
            try
            {
                // Centroid Y is fixed at 0. Any failure in the lookups is only logged and leaves
                // whatever values were written before it.
                row.mCsCentroidY1 = 0.0;
                row.mCsCentroidZ1 = HullGirderProperties.Neutral_axis_Z(Ship, row.mX1);
                row.mCsIy1 = HullGirderProperties.Moment_of_inertia_Iy_n50(Ship, row.mX1);
                row.mCsIz1 = HullGirderProperties.Moment_of_inertia_Iz_n50(Ship, row.mX1);
                row.mCsCentroidY2 = 0.0;
                row.mCsCentroidZ2 = HullGirderProperties.Neutral_axis_Z(Ship, row.mX2);
                row.mCsIy2 = HullGirderProperties.Moment_of_inertia_Iy_n50(Ship, row.mX2);
                row.mCsIz2 = HullGirderProperties.Moment_of_inertia_Iz_n50(Ship, row.mX2);
                Log.Info("");
                Log.Info("");
                Log.Info("Cross Sectional Data for x = " + row.mX1.ToString() + " centroidZ = " + row.mCsCentroidZ1.ToString()
                     + ", Iy = " + row.mCsIy1.ToString() + ",  Iz = " + row.mCsIz1.ToString());
                Log.Info("Cross Sectional Data for x = " + row.mX2.ToString() + " centroidZ = " + row.mCsCentroidZ2.ToString()
                     + ", Iy = " + row.mCsIy2.ToString() + ",  Iz = " + row.mCsIz2.ToString());
            }
            catch
            {
                Log.Error("Error in RV5GrillagePSM.ExtractCrossSectionData!");
            }

            // Only when not overwriting, this updates the data set's waterline breadth at the
            // start frame position. Execute reads that breadth for both cross sections.
            if (!overwriteExisting)
            {
                SetBreathAtWaterLine(row.mXPos1, theShip, row.Table.DataSet as PressCalcDS);
            }

            // Returns null on every path; callers use the values written into the row.
            return null;
        }

        /// <summary>
        /// Clear the specified row, i.e. set the max values to null and delete all results for that GrillagePSM
        /// </summary>
        /// <param name="row">DataRow to clear results from</param>
        internal static void ClearResults(PressCalcDS.GrillagePSMRow row)
        {
            // Resets the maxima to null so the next Execute starts its comparisons afresh. Without
            // this, new results compete with the old maxima and their references.
            if (row != null)
            {
                // Deleted or detached rows cannot be written and are left alone.
                if (row.RowState == DataRowState.Deleted ||
                    row.RowState == DataRowState.Detached)
                {
                    return;
                }

                // Emptied so an earlier failure message does not remain once results are cleared.
                row.mInfo = string.Empty;
                row.SetmMaxDeltaPNull();
                row.SetmMaxVBMhogNull();
                row.SetmMaxVBMsagNull();
                row.SetmMaxFuNull();
                ClearSelectedResults(row);
                row.mLoadRefMaxDeltaP = string.Empty;
                row.mLoadRefMaxVBMhog = string.Empty;
                row.mLoadRefMaxVBMsag = string.Empty;
                row.mLoadRefMaxFu = string.Empty;
                // The child rows are taken as an array before deletion, so marking each one
                // deleted does not change the loop bounds.
                PressCalcDS.ResultsGrillagePSMRow[] resultRows = row.GetResultsGrillagePSMRows();
                for (int i = resultRows.Length - 1; i >= 0; --i)
                {
                    resultRows[i].Delete();
                }
            }
        }

        /// <summary>
        /// Clear the selected results from the provided row
        /// </summary>
        /// <param name="row">DataRow to clear selected results from</param>
        public static void ClearSelectedResults(PressCalcDS.GrillagePSMRow row)
        {
            // Each named column is a temporary display column. They must exist on the table, as
            // added by AddTemporaryPSMGrillageResultColumns; otherwise the DataRow string indexer
            // throws.
            if (row != null)
            {
                if (row.RowState == DataRowState.Deleted ||
                    row.RowState == DataRowState.Detached)
                {
                    return;
                }

                row["mTempDeltaP_s"] = DBNull.Value;
                row["mTempDeltaP_e"] = DBNull.Value;
                row["mTempLineLoad_s"] = DBNull.Value;
                row["mTempLineLoad_e"] = DBNull.Value;
                row["mTempVBM_s"] = DBNull.Value;
                row["mTempVBM_e"] = DBNull.Value;
                row["mTempSig_hg_s_1"] = DBNull.Value;
                row["mTempSig_hg_s_2"] = DBNull.Value;
                row["mTempSig_hg_e_1"] = DBNull.Value;
                row["mTempSig_hg_e_2"] = DBNull.Value;
                row["mTempFu"] = DBNull.Value;
                row["mTempCs1"] = DBNull.Value;
                row["mTempCs2"] = DBNull.Value;
                row["mTempCtau"] = DBNull.Value;
                row["mTempCs_1"] = DBNull.Value;
                row["mTempCs_2"] = DBNull.Value;
                row["mTempMaxPosYield_1"] = DBNull.Value;
                row["mTempSig_My_1"] = DBNull.Value;
                row["mTempSig_My_All_1"] = DBNull.Value;
                row["mTempSig_My_rat_1"] = DBNull.Value;
                row["mTempSig_Nx"] = DBNull.Value;
                row["mTempSig_hg_1"] = DBNull.Value;
                row["mTempSig_1"] = DBNull.Value;
                row["mTempSig_All_1"] = DBNull.Value;
                row["mTempSig_rat_1"] = DBNull.Value;
                row["mTempMaxPosYield_2"] = DBNull.Value;
                row["mTempSig_My_2"] = DBNull.Value;
                row["mTempSig_My_All_2"] = DBNull.Value;
                row["mTempSig_My_rat_2"] = DBNull.Value;
                row["mTempSig_hg_2"] = DBNull.Value;
                row["mTempSig_2"] = DBNull.Value;
                row["mTempSig_All_2"] = DBNull.Value;
                row["mTempSig_rat_2"] = DBNull.Value;
                row["mTempMaxPosShear"] = DBNull.Value;
                row["mTempTau"] = DBNull.Value;
                row["mTempTau_All"] = DBNull.Value;
                row["mTempTau_rat"] = DBNull.Value;
                row["mTempYieldOK"] = DBNull.Value;
                row["mTempShearOK"] = DBNull.Value;
                row["mTempMaxPosBuckling"] = DBNull.Value;
                row["mTempSig_xb"] = DBNull.Value;
                row["mTempSig_hg"] = DBNull.Value;
                row["mTempSig_yb"] = DBNull.Value;
                row["mTempSig_x"] = DBNull.Value;
                row["mTempSig_y"] = DBNull.Value;
                row["mTempPoissonCorSig_hg"] = DBNull.Value;
                row["mTempEta_Rel"] = DBNull.Value;
                row["mTempEta_All"] = DBNull.Value;
                row["mTempt_Act_gr"] = DBNull.Value;
                row["mTempt_Buc_gr"] = DBNull.Value;
                row["mTempBucklingOK"] = DBNull.Value;
                row["mTempSPBT"] = DBNull.Value;
            }
        }

        /// <summary>
        /// Update View data set
        /// </summary>
        internal void UpdateSelected(ViewCase selectedViewCase, string selectedDesignLoadSet, CSRHLoadCaseEnum selectedLoadCase,
            string selectedResultCase, ResultPos selectedResultPos, PressCalcDS dataSet, out int numberOfBeamsNotOK)
        {
            // Every row's display columns are cleared first, so a view shows only the newly
            // selected case. Then either the load view or the result view fills them.
            numberOfBeamsNotOK = 0;
            if (dataSet == null)
            {
                return;
            }

            if (dataSet.GrillagePSM == null)
            {
                return;
            }

            foreach (DataRow row in dataSet.GrillagePSM.Select())
            {
               ClearSelectedResults((PressCalcDS.GrillagePSMRow)row);
            }

            // The load view needs only stored results. The result view also needs the 3D beam XML
            // and the responses.
            if (selectedViewCase == ViewCase.Loads)
            {
                UpdateSelectedLoads(selectedDesignLoadSet, selectedLoadCase, dataSet);
                return;
            }

            // Null is passed as the message log for the 3D beam XML reads in the result views.
            UpdateSelectedResults(selectedResultCase, selectedResultPos, dataSet, ref numberOfBeamsNotOK, null);
        }

        /// <summary>
        /// Copies the stored results of one design load set and load case into the display columns
        /// of every row. Results that come back NaN leave the column null.
        /// </summary>
        private void UpdateSelectedLoads(string selectedDesignLoadSet, CSRHLoadCaseEnum selectedLoadCase, PressCalcDS dataSet)
        {
            if (string.IsNullOrEmpty(selectedDesignLoadSet))
            {
                return;
            }

            if (dataSet == null)
            {
                return;
            }

            foreach (PressCalcDS.GrillagePSMRow row in dataSet.GrillagePSM.Select())
            {
                // Pressure and line-load columns are filled only for rows with a positive load
                // breadth, the same rows for which CalculateDesignLoadSet stores them.
                if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0.0)
                {
                    double sP1 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.PDelta_s);
                    double sP2 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.PDelta_e);

                    if (!Double.IsNaN(sP1))
                        row["mTempDeltaP_s"] = sP1;
                    if (!Double.IsNaN(sP2))
                        row["mTempDeltaP_e"] = sP2;
                }

                if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0.0)
                {
                    double lineLoadsig1 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.LineLoad_s);
                    double lineLoadsig2 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.LineLoad_e);

                    if (!Double.IsNaN(lineLoadsig1))
                        row["mTempLineLoad_s"] = lineLoadsig1;
                    if (!Double.IsNaN(lineLoadsig2))
                        row["mTempLineLoad_e"] = lineLoadsig2;
                }

                // Bending moments, hull girder stresses and the point load are read for every row,
                // whatever its breadth.
                double vbmsig1 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.VBM_s);
                double vbmsig2 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.VBM_e);

                if (!Double.IsNaN(vbmsig1))
                    row["mTempVBM_s"] = vbmsig1;
                if (!Double.IsNaN(vbmsig2))
                    row["mTempVBM_e"] = vbmsig2;

                double sigHg_1_1 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.Sig_hg_s_1);
                double sigHg_2_1 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.Sig_hg_e_1);
                double sigHg_1_2 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                double sigHg_2_2 = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.Sig_hg_e_2);

                if (!Double.IsNaN(sigHg_1_1))
                    row["mTempSig_hg_s_1"] = sigHg_1_1;
                if (!Double.IsNaN(sigHg_2_1))
                    row["mTempSig_hg_e_1"] = sigHg_2_1;
                if (!Double.IsNaN(sigHg_1_2))
                    row["mTempSig_hg_s_2"] = sigHg_1_2;
                if (!Double.IsNaN(sigHg_2_2))
                    row["mTempSig_hg_e_2"] = sigHg_2_2;

                double fu = row.GetResult(selectedDesignLoadSet, selectedLoadCase, ResultTypesPSMGrillage.Point_load);

                if (!Double.IsNaN(fu))
                    row["mTempFu"] = fu;
            }
        }

        /// <summary>
        /// Editions below 201801 use one set-wide group of permissible stress coefficients. Later
        /// editions compute coefficients for each position from the hull girder stress there.
        /// </summary>
        private void UpdateSelectedResults(string selectedResultCase, ResultPos selectedResultPos, PressCalcDS dataSet,
            ref int numberOfBeamsNotOK, MessageLog errorListForViewingIn3DBeam)
        {
            if (this.ShipHM.ApplicableRules.RuleEdition < 201801)
            {
                UpdateSelectedResultsRuleEditionLt201801(selectedResultCase, selectedResultPos, dataSet, ref numberOfBeamsNotOK, errorListForViewingIn3DBeam);
                return;
            }

            UpdateSelectedResultsRuleRevisionGe201801(selectedResultCase, selectedResultPos, dataSet, ref numberOfBeamsNotOK, errorListForViewingIn3DBeam);
        }

        /// <summary>
        /// Reads the beam model from input row 0 and the responses from row 1. For each grillage
        /// row it computes bending, total and shear stress at start, middle and end (parameters 0,
        /// 0.5 and 1), with allowables and ratios. It then picks a position, writes the display
        /// columns, adds buckling results and counts the rows marked No.
        /// </summary>
        private void UpdateSelectedResultsRuleEditionLt201801(string selectedResultCase, ResultPos selectedResultPos, PressCalcDS dataSet,
            ref int numberOfBeamsNotOK, MessageLog errorListForViewingIn3DBeam)
        {
            numberOfBeamsNotOK = 0;

            if (selectedResultCase == null)
            {
                return;
            }

            //The primary 3D Beam model holds the beams, the secondary holds the responses
            Nauticus.Hull.R3DB.R3DBModel beamModelPrimary = new Nauticus.Hull.R3DB.R3DBModel("");
            Nauticus.Hull.R3DB.R3DBModel beamModelSecondary = new Nauticus.Hull.R3DB.R3DBModel("");
            // Both XML strings are read only when the table has exactly two rows. Otherwise the
            // models stay empty, the response case is null and no response values are shown.
            if (dataSet.InputXMLGrillagePSM.Rows.Count == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    PressCalcDS.InputXMLGrillagePSMRow rowInput = dataSet.InputXMLGrillagePSM.Rows[i] as PressCalcDS.InputXMLGrillagePSMRow;
                    if (!rowInput.IsmXMLStringNull())
                    {
                        if (i == 0)
                        {
                            // Row 0 is the beam model and row 1 the response model, as written by
                            // the import methods.
                            beamModelPrimary.ReadXML(rowInput.mXMLString, errorListForViewingIn3DBeam);
                        }
                        else
                        {
                            beamModelSecondary.ReadXML(rowInput.mXMLString, errorListForViewingIn3DBeam);
                        }
                    }
                }
            }
            // Null when the response XML lacks the selected case. Rows then get NaN responses, and
            // only the coefficients and hull girder values remain.
            R3DBResponseCase responseCase = beamModelSecondary.GetResponseCase(selectedResultCase);

            //Get design load set name and the load case from the selected Result case name
            string designLoadSet;
            CSRHLoadCaseEnum loadCase;
            // The result case name is the design load set, a comma and the load case label, the
            // format in which load cases are exported.
            if (GetDesignLoadSetAndLoadCase(selectedResultCase, out designLoadSet, out loadCase))
            {
                double sW = Double.NaN;
                double sT = Double.NaN;
                double sTau = Double.NaN;
                // Coefficients for the whole design load set are computed once, with zero hull
                // girder stress and zero yield passed in.
                ruleCalc.CalculatePermissibleStressCoeffPSMGrillage(designLoadSet, ShipHM, 0.0, 0.0, out sW, out sT, out sTau);

                foreach (PressCalcDS.GrillagePSMRow row in dataSet.GrillagePSM.Select())
                {
                    R3DBBeam beam = beamModelPrimary.GetBeam(row.mBeamId);
                    R3DBBeamResponse beamResponse = null;
                    if (responseCase != null)
                    {
                        beamResponse = responseCase.GetBeamResponse(row.mBeamId);
                    }

                    Vector p1p2Vector = GetP1P2VectorPort((MEnumLevel1)row.mPositionLev1);

                    // Coefficient columns receive the same set-wide values on every row.
                    if (!Double.IsNaN(sW))
                        row["mTempCs1"] = sW;
                    if (!Double.IsNaN(sT))
                        row["mTempCs2"] = sT;
                    if (!Double.IsNaN(sTau))
                        row["mTempCtau"] = sTau;

                    double[] sigMyValues_1 = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        // Side-1 bending uses NRelXX when the beam's local z points along the
                        // P1-to-P2 direction, or when the flag is unset, and NRelYY otherwise.
                        // Side 2 below uses the other component.
                        if (row.IsmIsLocalZInP1P2DirNull() || row.mIsLocalZInP1P2Dir)
                        {
                            sigMyValues_1[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.0);
                            sigMyValues_1[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.5);
                            sigMyValues_1[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 1.0);
                        }
                        else
                        {
                            sigMyValues_1[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.0);
                            sigMyValues_1[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.5);
                            sigMyValues_1[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 1.0);
                        }
                    }

                    // Bending allowable is sT times the side's yield stress. It is NaN when either
                    // is missing, which turns the ratios of valid stresses into NaN.
                    double allowableSigMy_1 = Double.NaN;
                    if (!Double.IsNaN(sT) && !row.IsmYield_1Null())
                    {
                        allowableSigMy_1 = sT * row.mYield_1;
                    }
                    // Ratios are absolute values of stress over allowable at each position.
                    double[] ratioSigMy_1 = CalculateRatios(sigMyValues_1, allowableSigMy_1);

                    // Axial stress uses the NRel component, whatever the local axis orientation.
                    double[] sigNxValues = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        sigNxValues[0] = beamResponse.GetResponse(ResponseComponentEnum.NRel, 0.0);
                        sigNxValues[1] = beamResponse.GetResponse(ResponseComponentEnum.NRel, 0.5);
                        sigNxValues[2] = beamResponse.GetResponse(ResponseComponentEnum.NRel, 1.0);
                    }

                    // Hull girder stress is zero unless the beam is longitudinal and hull girder
                    // stresses are included. Then the start and end values come from the stored
                    // results and the middle is their mean: 40 and 60 give 50.
                    double[] sigHg = new double[3];
                    if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal && row.mIncludeHullGirderStresses)
                    {
                        double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_1);
                        double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_1);
                        if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                        {
                            sigHg[0] = sig1;
                            sigHg[1] = (sig1 + sig2) / 2.0;
                            sigHg[2] = sig2;
                        }
                    }

                    // Total stress adds axial, hull girder and bending stress at each position,
                    // skipping NaN parts: an axial NaN, a hull girder 50 and a bending 20 give 70.
                    double[] sigTotal_1 = SummarizeComponents(sigNxValues, sigHg, sigMyValues_1);
                    double allowableSig_1 = Double.NaN;
                    if (!Double.IsNaN(sW) && !row.IsmYield_1Null())
                    {
                        allowableSig_1 = sW * row.mYield_1;
                    }
                    double[] ratioSig_1 = CalculateRatios(sigTotal_1, allowableSig_1);

                    double[] sigMyValues_2 = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        if (row.IsmIsLocalZInP1P2DirNull() || row.mIsLocalZInP1P2Dir)
                        {
                            sigMyValues_2[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.0);
                            sigMyValues_2[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.5);
                            sigMyValues_2[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 1.0);
                        }
                        else
                        {
                            sigMyValues_2[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.0);
                            sigMyValues_2[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.5);
                            sigMyValues_2[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 1.0);
                        }
                    }

                    double allowableSigMy_2 = Double.NaN;
                    if (!Double.IsNaN(sT) && !row.IsmYield_2Null())
                    {
                        allowableSigMy_2 = sT * row.mYield_2;
                    }
                    double[] ratioSigMy_2 = CalculateRatios(sigMyValues_2, allowableSigMy_2);

                    double[] sigHg2 = new double[3];
                    if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal && row.mIncludeHullGirderStresses)
                    {
                        double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                        double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                        if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                        {
                            sigHg2[0] = sig1;
                            sigHg2[1] = (sig1 + sig2) / 2.0;
                            sigHg2[2] = sig2;
                        }
                    }

                    double[] sigTotal_2 = SummarizeComponents(sigNxValues, sigHg2, sigMyValues_2);
                    double allowableSig_2 = Double.NaN;
                    if (!Double.IsNaN(sW) && !row.IsmYield_2Null())
                    {
                        allowableSig_2 = sW * row.mYield_2;
                    }
                    double[] ratioSig_2 = CalculateRatios(sigTotal_2, allowableSig_2);

                    // Shear uses the TauRelYZ component at the same three points.
                    double[] tauValues = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        tauValues[0] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 0.0);
                        tauValues[1] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 0.5);
                        tauValues[2] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 1.0);
                    }

                    double allowableTau = Double.NaN;
                    // Shear allowable is sTau times the smaller yield over the square root of 3.
                    // With sTau 1.0 and yields 355 and 315 it is about 181.9.
                    if (!Double.IsNaN(sTau) && !row.IsmYield_1Null() && !row.IsmYield_2Null())
                    {
                        allowableTau = sTau * Math.Min(row.mYield_1, row.mYield_2) / Math.Sqrt(3.0);
                    }
                    double[] ratioTau = CalculateRatios(tauValues, allowableTau);

                    // Display labels for indexes 0, 1 and 2.
                    string[] positionValues = new string[3] { "Start", "Middle", "End" };
                    int maxPos1 = 0;
                    int maxPos2 = 0;
                    int maxtau = 0;
                    // A fixed position shows that point. Max picks, for each side, the position
                    // with the largest bending or total ratio, and for shear the largest
                    // magnitude. A -1 from those helpers, when nothing is computable, skips the
                    // writes below.
                    switch (selectedResultPos)
                    {
                        case ResultPos.Start:
                            maxPos1 = 0;
                            maxPos2 = 0;
                            maxtau = 0;
                            break;
                        case ResultPos.Middle:
                            maxPos1 = 1;
                            maxPos2 = 1;
                            maxtau = 1;
                            break;
                        case ResultPos.End:
                            maxPos1 = 2;
                            maxPos2 = 2;
                            maxtau = 2;
                            break;
                        case ResultPos.Max:
                            // For each side the search covers both bending and total ratios and
                            // returns the position of whichever is largest.
                            maxPos1 = GetMaxAbsRatioIndex(sigMyValues_1, allowableSigMy_1, sigTotal_1, allowableSig_1);
                            maxPos2 = GetMaxAbsRatioIndex(sigMyValues_2, allowableSigMy_2, sigTotal_2, allowableSig_2);
                            maxtau = GetMaxAbsValueIndex(tauValues);
                            break;
                    }

                    // Side 1 also carries the axial stress column; side 2 has no axial column of
                    // its own.
                    if (maxPos1 >= 0)
                    {
                        row["mTempMaxPosYield_1"] = positionValues[maxPos1];
                        SetValueOnDataRow(sigMyValues_1[maxPos1], row, "mTempSig_My_1");
                        SetValueOnDataRow(allowableSigMy_1, row, "mTempSig_My_All_1");
                        SetValueOnDataRow(ratioSigMy_1[maxPos1], row, "mTempSig_My_rat_1");
                        SetValueOnDataRow(sigNxValues[maxPos1], row, "mTempSig_Nx");
                        SetValueOnDataRow(sigHg[maxPos1], row, "mTempSig_hg_1");
                        SetValueOnDataRow(sigTotal_1[maxPos1], row, "mTempSig_1");
                        SetValueOnDataRow(allowableSig_1, row, "mTempSig_All_1");
                        SetValueOnDataRow(ratioSig_1[maxPos1], row, "mTempSig_rat_1");
                    }

                    if (maxPos2 >= 0)
                    {
                        row["mTempMaxPosYield_2"] = positionValues[maxPos2];
                        SetValueOnDataRow(sigMyValues_2[maxPos2], row, "mTempSig_My_2");
                        SetValueOnDataRow(allowableSigMy_2, row, "mTempSig_My_All_2");
                        SetValueOnDataRow(ratioSigMy_2[maxPos2], row, "mTempSig_My_rat_2");
                        SetValueOnDataRow(sigHg2[maxPos2], row, "mTempSig_hg_2");
                        SetValueOnDataRow(sigTotal_2[maxPos2], row, "mTempSig_2");
                        SetValueOnDataRow(allowableSig_2, row, "mTempSig_All_2");
                        SetValueOnDataRow(ratioSig_2[maxPos2], row, "mTempSig_rat_2");
                    }

                    if (maxPos1 >= 0 && maxPos2 >= 0)
                    {
                        // Yield is OK when the largest of the four ratios at the chosen positions
                        // is at most 1. When no ratio can be formed, GetMaxAbsRatioValue returns
                        // -1 and the row shows Yes.
                        if (Math.Max(GetMaxAbsRatioValue(sigMyValues_1[maxPos1], allowableSigMy_1, sigTotal_1[maxPos1], allowableSig_1),
                            GetMaxAbsRatioValue(sigMyValues_2[maxPos2], allowableSigMy_2, sigTotal_2[maxPos2], allowableSig_2)) <= 1.0)
                        {
                            row["mTempYieldOK"] = "Yes";
                        }
                        else
                        {
                            row["mTempYieldOK"] = "No";
                        }
                    }

                    // Shear columns are written only when an allowable exists; the check compares
                    // the stress magnitude with that allowable.
                    if (maxtau >= 0 && !Double.IsNaN(allowableTau))
                    {
                        row["mTempMaxPosShear"] = positionValues[maxtau];
                        SetValueOnDataRow(tauValues[maxtau], row, "mTempTau");
                        SetValueOnDataRow(allowableTau, row, "mTempTau_All");
                        SetValueOnDataRow(ratioTau[maxtau], row, "mTempTau_rat");

                        if (!Double.IsNaN(tauValues[maxtau]) && !Double.IsNaN(allowableTau))
                        {
                            if (Math.Abs(tauValues[maxtau]) <= allowableTau)
                            {
                                row["mTempShearOK"] = "Yes";
                            }
                            else
                            {
                                row["mTempShearOK"] = "No";
                            }
                        }
                    }
                }
                // Buckling writes mTempBucklingOK, so it has to run before the rows marked No are
                // counted.
                UpdateBucklingResults(designLoadSet, loadCase, selectedResultPos, dataSet, beamModelPrimary, responseCase);

                // A row fails if any of the three checks is No, and it is counted once.
                DataRow[] badRows = dataSet.GrillagePSM.Select("mTempYieldOK='No' OR mTempShearOK='No' OR mTempBucklingOK='No'");
                numberOfBeamsNotOK = badRows.Length;
            }
        }


        /// <summary>
        /// Same layout as the older-edition path with four differences. Hull girder stresses below
        /// 15 % of the side-1 yield stress are dropped. Permissible coefficients are computed per
        /// position from that stress and the side's yield. Yield ratios compare each side's axial
        /// component with its own allowable. The shear allowable uses the total yield limit
        /// returned by the coefficient calls.
        /// </summary>
        private void UpdateSelectedResultsRuleRevisionGe201801(string selectedResultCase, ResultPos selectedResultPos, PressCalcDS dataSet,
            ref int numberOfBeamsNotOK, MessageLog errorListForViewingIn3DBeam)
        {
            // Reset first, so an early return reports zero failing beams.
            numberOfBeamsNotOK = 0;

            if (selectedResultCase == null)
            {
                return;
            }

            //The primary 3D Beam model holds the beams, the secondary holds the responses
            Nauticus.Hull.R3DB.R3DBModel beamModelPrimary = new Nauticus.Hull.R3DB.R3DBModel("");
            Nauticus.Hull.R3DB.R3DBModel beamModelSecondary = new Nauticus.Hull.R3DB.R3DBModel("");
            if (dataSet.InputXMLGrillagePSM.Rows.Count == 2)
            {
                for (int i = 0; i < 2; i++)
                {
                    PressCalcDS.InputXMLGrillagePSMRow rowInput = dataSet.InputXMLGrillagePSM.Rows[i] as PressCalcDS.InputXMLGrillagePSMRow;
                    if (!rowInput.IsmXMLStringNull())
                    {
                        if (i == 0)
                        {
                            beamModelPrimary.ReadXML(rowInput.mXMLString, errorListForViewingIn3DBeam);
                        }
                        else
                        {
                            beamModelSecondary.ReadXML(rowInput.mXMLString, errorListForViewingIn3DBeam);
                        }
                    }
                }
            }
            R3DBResponseCase responseCase = beamModelSecondary.GetResponseCase(selectedResultCase);

            //Get design load set name and the load case from the selected Result case name
            string designLoadSet;
            CSRHLoadCaseEnum loadCase;
            if (GetDesignLoadSetAndLoadCase(selectedResultCase, out designLoadSet, out loadCase))
            {

                foreach (PressCalcDS.GrillagePSMRow row in dataSet.GrillagePSM.Select())
                {
                    R3DBBeam beam = beamModelPrimary.GetBeam(row.mBeamId);
                    // Missing yield stresses become 0 here, which also makes the 15 % threshold 0,
                    // so no hull girder stress is dropped for such rows.
                    double pln1 = row.IsmYield_1Null() ? 0.0 : row.mYield_1;
                    double pln2 = row.IsmYield_2Null() ? 0.0 : row.mYield_2;

                    R3DBBeamResponse beamResponse = null;
                    if (responseCase != null)
                    {
                        beamResponse = responseCase.GetBeamResponse(row.mBeamId);
                    }

                    Vector p1p2Vector = GetP1P2VectorPort((MEnumLevel1)row.mPositionLev1);

                    //Hull girder stresses
                    double[] sigHg = new double[3] { 0.0, 0.0, 0.0 };
                    if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal && row.mIncludeHullGirderStresses)
                    {
                        double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_1);
                        double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_1);
                        if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                        {
                            sigHg[0] = sig1;
                            sigHg[1] = (sig1 + sig2) / 2.0;
                            sigHg[2] = sig2;
                        }
                        //if stress is too small it does not contribute
                        for (int index = 0; index < 3; index++)
                        {
                            // With a yield of 355 the threshold is 53.25: 40 becomes 0 while 60 is
                            // kept.
                            if (Math.Abs(sigHg[index]) < 0.15 * pln1)
                            {
                                sigHg[index] = 0.0;
                            }
                        }
                    }

                    double[] sigVWMHg = new double[3] { 0.0, 0.0, 0.0 };
                    if (row.mOrientationPSM == (short)OrientationPSM.Longitudinal && row.mIncludeHullGirderStresses)
                    {
                        double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                        double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                        if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                        {
                            sigVWMHg[0] = sig1;
                            sigVWMHg[1] = (sig1 + sig2) / 2.0;
                            sigVWMHg[2] = sig2;
                        }
                        //if stress is too small it does not contribute
                        for (int index = 0; index < 3; index++)
                        {
                            // The second-point stresses are cut with the same side-1 threshold.
                            if (Math.Abs(sigVWMHg[index]) < 0.15 * pln1)
                            {
                                sigVWMHg[index] = 0.0;
                            }
                        }
                    }

                    // sigTraNx takes the component that side-1 bending uses in the older path
                    // (NRelXX when local z is along P1-to-P2), and sigLonNx takes the other.
                    double[] sigTraNxValues = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        if (row.IsmIsLocalZInP1P2DirNull() || row.mIsLocalZInP1P2Dir == true)
                        {
                            sigTraNxValues[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.0);
                            sigTraNxValues[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.5);
                            sigTraNxValues[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 1.0);
                        }
                        else
                        {
                            sigTraNxValues[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.0);
                            sigTraNxValues[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.5);
                            sigTraNxValues[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 1.0);
                        }
                    }
                    double[] sigLonNxValues = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        if (row.IsmIsLocalZInP1P2DirNull() || row.mIsLocalZInP1P2Dir == true)
                        {
                            sigLonNxValues[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.0);
                            sigLonNxValues[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 0.5);
                            sigLonNxValues[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelYY, 1.0);
                        }
                        else
                        {
                            sigLonNxValues[0] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.0);
                            sigLonNxValues[1] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 0.5);
                            sigLonNxValues[2] = beamResponse.GetResponse(ResponseComponentEnum.NRelXX, 1.0);
                        }
                    }

                    double[] ShearValues = new double[3] { double.NaN, double.NaN, double.NaN };
                    if (beamResponse != null)
                    {
                        ShearValues[0] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 0.0);
                        ShearValues[1] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 0.5);
                        ShearValues[2] = beamResponse.GetResponse(ResponseComponentEnum.TauRelYZ, 1.0);
                    }

                    // Permissible stress coefficients
                    double totalYieldLimit = double.NaN;
                    double permissibleCoeff;
                    double unusedCoeff;
                    double[] permissibleStysL1 = new double[3] { double.NaN, double.NaN, double.NaN };
                    for (int index = 0; index < 3; index++)
                    {
                        // Each position gets its own coefficient. totalYieldLimit keeps the value
                        // from the last call, the end position of side 2, and that value is used
                        // for shear below.
                        ruleCalc.CalculatePermissibleStressCoeffPSMGrillage(designLoadSet, ShipHM, sigHg[index], pln1, out permissibleCoeff, out unusedCoeff, out totalYieldLimit);
                        permissibleStysL1[index] = permissibleCoeff;
                    }

                    double[] permissibleStysL2 = new double[3] { double.NaN, double.NaN, double.NaN };
                    for (int index = 0; index < 3; index++)
                    {
                        ruleCalc.CalculatePermissibleStressCoeffPSMGrillage(designLoadSet, ShipHM, sigVWMHg[index], pln2, out permissibleCoeff, out unusedCoeff, out totalYieldLimit);
                        permissibleStysL2[index] = permissibleCoeff;
                    }

                    // Permissible stresses and utilization

                    double[] permissibleSigY_L1 = new double[3] { double.NaN, double.NaN, double.NaN };
                    double[] ratioSigY_L1 = new double[3] { double.NaN, double.NaN, double.NaN };
                    for (int index = 0; index < 3; index++)
                    {
                        // Ratios here keep their sign (stress over allowable). A non-positive or
                        // missing allowable leaves NaN.
                        if (!Double.IsNaN(permissibleStysL1[index]) && !row.IsmYield_1Null())
                        {
                            permissibleSigY_L1[index] = permissibleStysL1[index] * row.mYield_1;
                            if (permissibleSigY_L1[index] > 0.0)
                            {
                                ratioSigY_L1[index] = sigTraNxValues[index] / permissibleSigY_L1[index];
                            }
                        }
                    }

                    double[] permissibleSigY_L2 = new double[3] { double.NaN, double.NaN, double.NaN };
                    double[] ratioSigY_L2 = new double[3] { double.NaN, double.NaN, double.NaN };
                    for (int index = 0; index < 3; index++)
                    {
                        if (!Double.IsNaN(permissibleStysL2[index]) && !row.IsmYield_2Null())
                        {
                            permissibleSigY_L2[index] = permissibleStysL2[index] * row.mYield_2;
                            if (permissibleSigY_L2[index] > 0.0)
                            {
                                ratioSigY_L2[index] = sigLonNxValues[index] / permissibleSigY_L2[index];
                            }
                        }
                    }

                    // Permissible shear stress
                    double fy = double.NaN;
                    if (!Double.IsNaN(totalYieldLimit) && !row.IsmYield_1Null() && !row.IsmYield_2Null())
                    {
                        // Shear allowable is the total yield limit times the smaller yield over
                        // the square root of 3.
                        fy = (totalYieldLimit * Math.Min(row.mYield_1, row.mYield_2)) / Math.Sqrt(3.0);
                    }
                    // Absolute shear over allowable; a NaN allowable gives NaN for each computed
                    // stress.
                    double[] permissibleTaus = CalculateRatios(ShearValues, fy);

                    string[] positionValues = new string[3] { "Start", "Middle", "End" };
                    int maxPos1 = 0;
                    int maxPos2 = 0;
                    int maxtau = 0;
                    switch (selectedResultPos)
                    {
                        case ResultPos.Start:
                            maxPos1 = 0;
                            maxPos2 = 0;
                            maxtau = 0;
                            break;
                        case ResultPos.Middle:
                            maxPos1 = 1;
                            maxPos2 = 1;
                            maxtau = 1;
                            break;
                        case ResultPos.End:
                            maxPos1 = 2;
                            maxPos2 = 2;
                            maxtau = 2;
                            break;
                        case ResultPos.Max:
                            // Max uses the per-position allowables, so each side's position is
                            // where its own ratio is largest in magnitude.
                            maxPos1 = GetMaxAbsRatioIndex(sigTraNxValues, permissibleSigY_L1);
                            maxPos2 = GetMaxAbsRatioIndex(sigLonNxValues, permissibleSigY_L2);
                            maxtau = GetMaxAbsValueIndex(ShearValues);
                            break;
                    }

                    //store values for different grid selection
                    if (maxPos1 >= 0)
                    {
                        // Side 1 shows the transverse axial stress with its allowable, ratio, hull
                        // girder stress and coefficient at the chosen position.
                        row["mTempMaxPosYield_1"] = positionValues[maxPos1];
                        SetValueOnDataRow(sigTraNxValues[maxPos1], row, "mTempSig_My_1");
                        SetValueOnDataRow(permissibleSigY_L1[maxPos1], row, "mTempSig_My_All_1");
                        SetValueOnDataRow(ratioSigY_L1[maxPos1], row, "mTempSig_My_rat_1");
                        SetValueOnDataRow(sigHg[maxPos1], row, "mTempSig_hg_1");
                        SetValueOnDataRow(permissibleStysL1[maxPos1], row, "mTempCs_1");
                    }

                    if (maxPos2 >= 0)
                    {
                        row["mTempMaxPosYield_2"] = positionValues[maxPos2];
                        SetValueOnDataRow(sigLonNxValues[maxPos2], row, "mTempSig_My_2");
                        SetValueOnDataRow(permissibleSigY_L2[maxPos2], row, "mTempSig_My_All_2");
                        SetValueOnDataRow(ratioSigY_L2[maxPos2], row, "mTempSig_My_rat_2");
                        SetValueOnDataRow(sigVWMHg[maxPos2], row, "mTempSig_hg_2");
                        SetValueOnDataRow(permissibleStysL2[maxPos2], row, "mTempCs_2");
                    }

                    if (maxPos1 >= 0 && maxPos2 >= 0)
                    {
                        // The yield check takes the larger magnitude of the two side ratios at
                        // their chosen positions; at most 1 is Yes.
                        if (GetMaxAbsRatioValue(sigTraNxValues[maxPos1], permissibleSigY_L1[maxPos1], sigLonNxValues[maxPos2], permissibleSigY_L2[maxPos2]) <= 1.0)
                        {
                            row["mTempYieldOK"] = "Yes";
                        }
                        else
                        {
                            row["mTempYieldOK"] = "No";
                        }
                    }

                    if (maxtau >= 0 && !Double.IsNaN(fy))
                    {
                        // In this path the shear coefficient column shows the total yield limit.
                        row["mTempCtau"] = totalYieldLimit;
                        row["mTempMaxPosShear"] = positionValues[maxtau];
                        SetValueOnDataRow(ShearValues[maxtau], row, "mTempTau");
                        SetValueOnDataRow(fy, row, "mTempTau_All");
                        SetValueOnDataRow(permissibleTaus[maxtau], row, "mTempTau_rat");

                        if (!Double.IsNaN(ShearValues[maxtau]) && !Double.IsNaN(fy))
                        {
                            if (Math.Abs(ShearValues[maxtau]) <= fy)
                            {
                                row["mTempShearOK"] = "Yes";
                            }
                            else
                            {
                                row["mTempShearOK"] = "No";
                            }
                        }
                    }
                }
                UpdateBucklingResults(designLoadSet, loadCase, selectedResultPos, dataSet, beamModelPrimary, responseCase);

                DataRow[] badRows = dataSet.GrillagePSM.Select("mTempYieldOK='No' OR mTempShearOK='No' OR mTempBucklingOK='No'");
                numberOfBeamsNotOK = badRows.Length;
            }
        }

        /// <summary>
        /// Update the cells in the view data set with buckling results
        /// </summary>
        private void UpdateBucklingResults(string designLoadSet, CSRHLoadCaseEnum loadCase, ResultPos selectedResultPos,
            PressCalcDS dataSet, R3DBModel beamModel, R3DBResponseCase responseCase)
        {
            // Needs a response case and the perform-buckling flag on input row 0. The stiffening
            // direction defaults to longitudinal when unset.
            if (responseCase == null)
            {
                return;
            }

            // Input row 0 is read without a row count check; it carries the buckling flag and the
            // stiffening setting.
            PressCalcDS.InputXMLGrillagePSMRow rowInput = (PressCalcDS.InputXMLGrillagePSMRow)dataSet.InputXMLGrillagePSM.Rows[0];
            if (!rowInput.mPerformBucklingCheck)
            {
                return;
            }

            OrientationStiffeners stiffeningDirection;
            if (rowInput.IsmStiffeningNull())
            {
                stiffeningDirection = OrientationStiffeners.Longitudinal;
            }
            else
            {
                stiffeningDirection = (OrientationStiffeners)rowInput.mStiffening;
            }

            // Panels are created only when the model has none yet, using the same stiffening
            // direction.
            if (beamModel.GetBucklingPanels().Count <= 0)
            {
                CreateBucklingPanels(beamModel, stiffeningDirection);
            }

            double allowableUtilization = double.NaN;
            // One allowable utilization for the design load set applies to all rows.
            ruleCalc.CalculateAllowableBucklingUtilizationFactorPSMGrillage(designLoadSet, ShipHM, out allowableUtilization);

            foreach (PressCalcDS.GrillagePSMRow row in dataSet.GrillagePSM.Select())
            {
                // Panel length, breadth and the flange factor default to 0 when null, which
                // excludes the row below.
                double lp = 0.0;
                if (!row.IsmBucklingPanelLengthNull())
                {
                    lp = row.mBucklingPanelLength;
                }
                double bp = 0.0;
                if (!row.IsmBucklingPanelBreadthNull())
                {
                    bp = row.mBucklingPanelBreadth;
                }
                double phiT = 0.0;
                if (!row.IsmFlongNull())
                {
                    phiT = row.mFlong;
                }

                List<BucklingPanel> panels = beamModel.GetBucklingPanels(row.mBeamNo);
                // Rows need a positive panel length, breadth and factor, and at least one panel
                // for their beam number; other rows keep their cleared buckling columns.
                if (lp > 0 && bp > 0 && phiT > 0 && panels.Count > 0)
                {
                    R3DBBeam beam = beamModel.GetBeam(row.mBeamId);
                    Vector p1p2VecPort = GetP1P2VectorPort((MEnumLevel1)row.mPositionLev1);

                    double corrAddFlange_2 = 0.0;
                    if (!row.IsmCorrAddFlange_2Null())
                    {
                        corrAddFlange_2 = row.mCorrAddFlange_2;
                    }

                    double tfGr = 0.0;
                    // Net flange thickness in mm is the P2-side flange thickness times 1000 minus
                    // the corrosion addition, or minus half of it for editions below 201701 or
                    // vessels with the ESP flag. With 12 mm and 2.0 mm that is 10.0, or 11.0 under
                    // the older rule.
                    if (ShipHM.ApplicableRules.RuleEdition < 201701 || ShipHM.ApplicableRules.IsESPVessel)
                    {
                        tfGr = beam.GetFlangeThicknessP2Side(p1p2VecPort)*1000.0 - corrAddFlange_2/2.0;
                    }
                    else
                    {
                        tfGr = beam.GetFlangeThicknessP2Side(p1p2VecPort) * 1000.0 - corrAddFlange_2;
                    }

                    // Side-2 yield is used for buckling; a null value passes 0.
                    double fyk = 0.0;
                    if (!row.IsmYield_2Null())
                    {
                        fyk = row.mYield_2;
                    }

                    // The allowable utilization is shown on every eligible row, even when no panel
                    // produces a result.
                    if (!Double.IsNaN(allowableUtilization))
                    {
                        row["mTempEta_All"] = allowableUtilization;
                    }

                    if (beam != null)
                    {
                        // The displayed actual thickness adds half the addition back under the
                        // same edition rule, and is the plain thickness otherwise.
                        double uGr = 0.0;
                        if (ShipHM.ApplicableRules.RuleEdition < 201701 || ShipHM.ApplicableRules.IsESPVessel)
                        {
                            uGr = beam.GetFlangeThicknessP2Side(p1p2VecPort) * 1000.0 + corrAddFlange_2/2.0;
                        }
                        else
                        {
                            uGr = beam.GetFlangeThicknessP2Side(p1p2VecPort) * 1000.0;
                        }
                        row["mTempt_Act_gr"] = uGr;
                    }

                    // Per-position results start at zero, so a panel is recorded only when its
                    // relative utilization is above zero. Across the beam's panels, the panel with
                    // the highest utilization at each position is kept.
                    double[] computedSig_xb = new double[3];
                    double[] computedSig_hg = new double[3];
                    double[] computedSig_yb = new double[3];
                    double[] computedSig_x = new double[3];
                    double[] computedSig_y = new double[3];
                    double[] computedEta_Rel = new double[3];
                    double[] computedT_Buc = new double[3];
                    bool[] usedPoissonCoeffcorrection = new bool[3];

                    foreach (BucklingPanel panel in panels)
                    {
                        // Responses have to be assigned first, because both stress helpers read
                        // CurrentResponse from the panel's beams.
                        foreach (R3DBBeam currentBeam in panel.AllBeams)
                        {
                            currentBeam.CurrentResponse = responseCase.GetBeamResponse(currentBeam.Name);
                        }
                        // Transverse stress is all zeros unless stiffening is longitudinal.
                        double[] sig_yb = GetTransverseBucklingStresses(panel, stiffeningDirection, p1p2VecPort);

                        double[] sig_xb;
                        double[] sig_hg;
                        bool[] convertTo2DStress;

                        // sig_xb and sig_hg are negated stresses, so positive values here come
                        // from negative responses.
                        GetLongitudinalBucklingStresses(panel, stiffeningDirection, p1p2VecPort, designLoadSet, loadCase, 
                            dataSet, out sig_xb, out sig_hg, out convertTo2DStress);

                        for (int i = 0; i <= 2; i++)
                        {
                            double sigX;
                            double sigY;
                            double etaRel;
                            double tBuckling;

                            // The longitudinal stress passed to the buckling check is beam stress
                            // plus hull girder stress at the position.
                            ruleCalc.CalculateBucklingGrillagePSM(lp, bp, tfGr, phiT, fyk, sig_xb[i] + sig_hg[i], sig_yb[i], convertTo2DStress[i], true,
                                allowableUtilization, out sigX, out sigY, out etaRel, out tBuckling);

                            if (etaRel > computedEta_Rel[i])
                            {
                                computedSig_xb[i] = sig_xb[i];
                                computedSig_hg[i] = sig_hg[i];
                                computedSig_yb[i] = sig_yb[i];
                                computedSig_x[i] = sigX;
                                computedSig_y[i] = sigY;
                                computedEta_Rel[i] = etaRel;
                                computedT_Buc[i] = tBuckling;
                                usedPoissonCoeffcorrection[i] = convertTo2DStress[i];
                            }
                        }
                    }

                    // Ratio of each position's utilization to the allowable: 0.8 against an
                    // allowable of 1.0 gives 0.8, and the check is Yes.
                    double[] computedRatio = CalculateRatios(computedEta_Rel, allowableUtilization);

                    string[] positionValues = new string[3] { "Start", "Middle", "End" };

                    int maxPos = 0;

                    // Max picks the position with the largest buckling ratio. When all ratios are
                    // 0 that is the start, since 0 beats the -1 starting value of
                    // GetMaxAbsValueIndex.
                    switch (selectedResultPos)
                    {
                        case ResultPos.Start:
                            maxPos = 0;
                            break;
                        case ResultPos.Middle:
                            maxPos = 1;
                            break;
                        case ResultPos.End:
                            maxPos = 2;
                            break;
                        case ResultPos.Max:
                            maxPos = GetMaxAbsValueIndex(computedRatio);
                            break;
                    }

                    if (maxPos >= 0)
                    {
                        row["mTempMaxPosBuckling"] = positionValues[maxPos];
                        SetValueOnDataRow(computedSig_xb[maxPos], row, "mTempSig_xb");
                        SetValueOnDataRow(computedSig_hg[maxPos], row, "mTempSig_hg");
                        SetValueOnDataRow(computedSig_yb[maxPos], row, "mTempSig_yb");
                        SetValueOnDataRow(computedSig_hg[maxPos], row, "mTempSig_x");
                        SetValueOnDataRow(computedSig_x[maxPos], row, "mTempSig_x");
                        SetValueOnDataRow(computedSig_y[maxPos], row, "mTempSig_y");
                        SetValueOnDataRow(computedRatio[maxPos], row, "mTempEta_Rel");
                        // The required thickness is shown with the corrosion addition added back.
                        SetValueOnDataRow(computedT_Buc[maxPos] + corrAddFlange_2, row, "mTempt_Buc_gr");
                        row["mTempPoissonCorSig_hg"] = usedPoissonCoeffcorrection[maxPos];

                        if (computedRatio[maxPos] <= 1.0)
                        {
                            row["mTempBucklingOK"] = "Yes";
                        }
                        else
                        {
                            row["mTempBucklingOK"] = "No";
                        }
                    }

                    // The marker is written for every row that reached the panel calculation, even
                    // when no position was selected.
                    row["mTempSPBT"] = "SPBT";
                }

            }
        }

        /// <summary>
        /// For longitudinal stiffening, averages the panel beam's axial stress with that of the
        /// parallel beam at the matching point and negates the mean, at start, middle and end; for
        /// other stiffening it returns zeros. With 40 on the panel beam and 60 on the parallel beam
        /// the result is -50.
        /// </summary>
        private double[] GetTransverseBucklingStresses(BucklingPanel bucklingPanel, OrientationStiffeners stiffening, 
            Vector p1p2VecPort)
        {
            double[] sigNxGR = new double[3];
            double[] sigNyGR = new double[3];
            double[] sig_yb = new double[3];

            if (stiffening == OrientationStiffeners.Longitudinal)
            {
                ResponseComponentEnum rCompPrimary;
                // NRelYY when the beam's local z is along P1-to-P2, NRelXX otherwise, the same
                // choice as the side-2 stress in the result views.
                if (bucklingPanel.Beam.IsLocalZInP1P2Direction(p1p2VecPort))
                {
                    rCompPrimary = ResponseComponentEnum.NRelYY;
                }
                else
                {
                    rCompPrimary = ResponseComponentEnum.NRelXX;
                }

                //Start, middle and end response of the panel beam
                sigNxGR[0] = bucklingPanel.Beam.CurrentResponse.GetResponse(rCompPrimary, 0.0);
                sigNxGR[1] = bucklingPanel.Beam.CurrentResponse.GetResponse(rCompPrimary, 0.5);
                sigNxGR[2] = bucklingPanel.Beam.CurrentResponse.GetResponse(rCompPrimary, 1.0);

                // Returns exactly three entries, for start, middle and end, with a null beam where
                // no parallel beam was found.
                List<KeyValuePair<R3DBBeam, double>> beamPointInOther
                    = GetParallelBeamBucklingStressPoints(bucklingPanel);

                for (int i = 0; i <= 2; i++)
                { 
                    R3DBBeam otherBeam = beamPointInOther[i].Key;
                    double par = beamPointInOther[i].Value;

                    if (otherBeam != null)
                    {
                        if (otherBeam.IsLocalZInP1P2Direction(p1p2VecPort))
                        {
                            rCompPrimary = ResponseComponentEnum.NRelYY;
                        }
                        else
                        {
                            rCompPrimary = ResponseComponentEnum.NRelXX;
                        }
                        sigNyGR[i] = otherBeam.CurrentResponse.GetResponse(rCompPrimary, par);
                    }
                    else
                    {
                        // Without a parallel beam the panel beam's own value is used twice, so 40
                        // gives -40.
                        sigNyGR[i] = sigNxGR[i];
                    }

                    sig_yb[i] = -(sigNxGR[i] + sigNyGR[i]) / 2.0;
                }
            }

            return sig_yb;
        }

        /// <summary>
        /// Finds, for the panel beam's start, mid-point and end, the parallel beam and the
        /// parameter along it (0 at its Node1, 1 at its Node2) where its stress should be read.
        /// Where a perpendicular beam bounds that end, the parallel beam end nearest in the panel's
        /// local x is chosen; otherwise the end node is projected onto the parallel beams. The
        /// middle always uses projection.
        /// </summary>
        private List<KeyValuePair<R3DBBeam, double>> GetParallelBeamBucklingStressPoints(BucklingPanel bucklingPanel)
        {
            List<KeyValuePair<R3DBBeam, double>> ret = new List<KeyValuePair<R3DBBeam, double>>();

            // Local coordinates put the panel beam's Node1 at the origin with x along its LocalX;
            // only local x is compared below.
            LocalSystem panelLocalSystem = new LocalSystem(
                bucklingPanel.Beam.LocalX, bucklingPanel.Beam.LocalY, bucklingPanel.Beam.LocalZ, bucklingPanel.Beam.Node1);

            if (bucklingPanel.PerpendicularBeams1.Count > 0)
            {
                // Sentinel larger than any distance, so the first endpoint always wins. With no
                // parallel beams the entry is a null beam at parameter 0.
                double minA = 9.999E+100;
                double minX = 0.0;
                R3DBBeam minBeam = null;
                foreach (var panelB in bucklingPanel.ParallelBeams)
                {
                    Vector p1 = new Vector();
                    Vector p2 = new Vector();
                    panelLocalSystem.PointGlobalToLocal(panelB.Node1, p1);
                    panelLocalSystem.PointGlobalToLocal(panelB.Node2, p2);

                    // Distances are taken along local x from the panel beam's Node1. Node2 is
                    // checked after Node1 and wins only if it is strictly closer.
                    if (Math.Abs(p1.x) < minA)
                    {
                        minA = Math.Abs(p1.x);
                        minX = 0.0;
                        minBeam = panelB;
                    }
                    if (Math.Abs(p2.x) < minA)
                    {
                        minA = Math.Abs(p2.x);
                        minX = 1.0;
                        minBeam = panelB;
                    }
                }
                ret.Add(new KeyValuePair<R3DBBeam, double>(minBeam, minX));
            }
            else
            {
                R3DBBeam fwBeam;
                double fx;
                GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node1, bucklingPanel.ParallelBeams, out fwBeam, out fx);
                ret.Add(new KeyValuePair<R3DBBeam, double>(fwBeam, fx));
            }

            // The middle point is the mean of the panel beam's two nodes.
            Vector middlePoint = new Vector(
                (bucklingPanel.Beam.Node1.x + bucklingPanel.Beam.Node2.x) / 2.0,
                (bucklingPanel.Beam.Node1.y + bucklingPanel.Beam.Node2.y) / 2.0,
                (bucklingPanel.Beam.Node1.z + bucklingPanel.Beam.Node2.z) / 2.0);
            R3DBBeam mBeam;
            double mx;
            GetParallelBeamProjectedPoint(middlePoint, bucklingPanel.ParallelBeams, out mBeam, out mx);
            ret.Add(new KeyValuePair<R3DBBeam, double>(mBeam, mx));

            if (bucklingPanel.PerpendicularBeams2.Count > 0)
            {
                double minA = 9.999E+100;
                double minX = 0.0;
                R3DBBeam minBeam = null;
                Vector lp = new Vector();
                // The panel beam's Node2 in local coordinates gives the x that parallel beam ends
                // are compared against for the end.
                panelLocalSystem.PointGlobalToLocal(bucklingPanel.Beam.Node2, lp);

                foreach (var panelB in bucklingPanel.ParallelBeams)
                {
                    Vector p1 = new Vector();
                    Vector p2 = new Vector();
                    panelLocalSystem.PointGlobalToLocal(panelB.Node1, p1);
                    panelLocalSystem.PointGlobalToLocal(panelB.Node2, p2);

                    if (Math.Abs(p1.x - lp.x) < minA)
                    {
                        minA = Math.Abs(p1.x - lp.x);
                        minX = 0.0;
                        minBeam = panelB;
                    }
                    if (Math.Abs(p2.x - lp.x) < minA)
                    {
                        minA = Math.Abs(p2.x - lp.x);
                        minX = 1.0;
                        minBeam = panelB;
                    }
                }
                ret.Add(new KeyValuePair<R3DBBeam, double>(minBeam, minX));
            }
            else
            {
                R3DBBeam aftBeam;
                double ax;
                GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node2, bucklingPanel.ParallelBeams, out aftBeam, out ax);
                ret.Add(new KeyValuePair<R3DBBeam, double>(aftBeam, ax));
            }

            return ret;
        }

        /// <summary>
        /// Returns the first beam in list order whose line accepts a projection of the point within
        /// 0.01, not the nearest one. par is the distance from that beam's Node1 over its length:
        /// 0.75 along a 3.0 long beam gives 0.25. Returns false with a null beam and 0 when none
        /// projects.
        /// </summary>
        private bool GetParallelBeamProjectedPoint(Vector point, List<R3DBBeam> beams, out R3DBBeam parallelBeam, out double par)
        {
            parallelBeam = null;
            par = 0.0;

            bool foundProjection = false;

            for (int i = 0; i < beams.Count && !foundProjection; i++)
            {
                // ProjectPointOnLine sets foundProjection through ref, and the loop condition then
                // stops at the first success.
                Vector projectedPoint = Vector.ProjectPointOnLine(beams[i].Node1, beams[i].Node2, point, 0.01, ref foundProjection);

                if (foundProjection)
                {
                    parallelBeam = beams[i];
                    par = projectedPoint.distance(parallelBeam.Node1) / parallelBeam.Node1.distance(parallelBeam.Node2);
                }
            }

            return foundProjection;
        }

        /// <summary>
        /// Gives beam axial stress sig_xb and hull girder stress sig_hg at start, middle and end
        /// for longitudinal stiffening, negated so that negative stresses become positive. It also
        /// gives a per-position flag that the caller passes on as convertTo2DStress.
        /// </summary>
        private void GetLongitudinalBucklingStresses(BucklingPanel bucklingPanel, OrientationStiffeners stiffening, Vector p1p2VecPort,
            string designLoadSet, CSRHLoadCaseEnum loadCase, PressCalcDS dataSet, out double[] sig_xb, out double[] sig_hg, out bool[] convertTo2D)
        {
            // All outputs start at zero and false, which is what the caller receives for
            // transverse stiffening.
            convertTo2D = new bool[3] { false, false, false };
            sig_xb = new double[3];
            sig_hg = new double[3];

            if (stiffening == OrientationStiffeners.Longitudinal)
            {
                // Without perpendicular beams only hull girder stress is used. Each end takes the
                // panel beam's own second-point stress, raised to the negated value interpolated
                // on the parallel beam when that end projects onto one, and the middle is the
                // mean.
                if (bucklingPanel.PerpendicularBeams1.Count <= 0 && bucklingPanel.PerpendicularBeams2.Count <= 0)
                {
                    // Rows are matched by beam number here, not by beam name, and only the first
                    // match is used.
                    DataRow[] rows = dataSet.GrillagePSM.Select("mBeamNo='" + bucklingPanel.Beam.ElementNo + "'");
                    if (rows.Length > 0)
                    {
                        PressCalcDS.GrillagePSMRow row = rows[0] as PressCalcDS.GrillagePSMRow;
                        if (row.mIncludeHullGirderStresses)
                        {
                            double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                            double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                            if (!Double.IsNaN(sig1))
                            {
                                sig_hg[0] = -sig1;
                            }
                            if (!Double.IsNaN(sig2))
                            {
                                sig_hg[2] = -sig2;
                            }
                        }
                    }

                    R3DBBeam beam;
                    double par;
                    if (GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node1, bucklingPanel.ParallelBeams, out beam, out par))
                    {
                        rows = dataSet.GrillagePSM.Select("mBeamNo='" + beam.ElementNo + "'");
                        if (rows.Length > 0)
                        {
                            PressCalcDS.GrillagePSMRow row = rows[0] as PressCalcDS.GrillagePSMRow;
                            if (row.mIncludeHullGirderStresses)
                            {
                                double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                                if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                                {
                                    // Interpolated at par between the parallel beam's start and
                                    // end values; Math.Max keeps the larger of the own and
                                    // parallel values after negation.
                                    sig_hg[0] = Math.Max(sig_hg[0], -R3DBUtils.InterpolateValue(0.0, 1.0, sig1, sig2, par));
                                }
                            }
                        }
                    }
                    if (GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node2, bucklingPanel.ParallelBeams, out beam, out par))
                    {
                        rows = dataSet.GrillagePSM.Select("mBeamNo='" + beam.ElementNo + "'");
                        if (rows.Length > 0)
                        {
                            PressCalcDS.GrillagePSMRow row = rows[0] as PressCalcDS.GrillagePSMRow;
                            if (row.mIncludeHullGirderStresses)
                            {
                                double sig1 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                double sig2 = row.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                                if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                                {
                                    sig_hg[2] = Math.Max(sig_hg[2], -R3DBUtils.InterpolateValue(0.0, 1.0, sig1, sig2, par));
                                }
                            }
                        }
                    }
                    sig_hg[1] = (sig_hg[0] + sig_hg[2]) / 2.0;
                }
                else
                {
                    // Sentinels that any real stress replaces. Over all perpendicular beams,
                    // maxBeamStress becomes the largest negated axial stress at their start,
                    // middle and end, and overalMaxBeamStress the largest negated hull girder
                    // stress.
                    double overalMaxBeamStress = -9.999E+100;
                    double maxBeamStress = -9.999E+100;

                    List<R3DBBeam> allPerpendicularBeams = new List<R3DBBeam>();
                    allPerpendicularBeams.AddRange(bucklingPanel.PerpendicularBeams1);
                    allPerpendicularBeams.AddRange(bucklingPanel.PerpendicularBeams2);

                    foreach (R3DBBeam beam in allPerpendicularBeams)
                    {
                        ResponseComponentEnum rComp;
                        if (beam.IsLocalZInP1P2Direction(p1p2VecPort))
                        {
                            rComp = ResponseComponentEnum.NRelYY;
                        }
                        else
                        {
                            rComp = ResponseComponentEnum.NRelXX;
                        }
                        maxBeamStress = Math.Max(maxBeamStress, -beam.CurrentResponse.GetResponse(rComp, 0.0));
                        maxBeamStress = Math.Max(maxBeamStress, -beam.CurrentResponse.GetResponse(rComp, 0.5));
                        maxBeamStress = Math.Max(maxBeamStress, -beam.CurrentResponse.GetResponse(rComp, 1.0));

                        DataRow[] rows2 = dataSet.GrillagePSM.Select("mBeamNo='" + beam.ElementNo + "'");
                        if (rows2.Length > 0)
                        {
                            PressCalcDS.GrillagePSMRow rowBuckling = rows2[0] as PressCalcDS.GrillagePSMRow;

                            if (rowBuckling.mIncludeHullGirderStresses)
                            {
                                double sig1 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                double sig2 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);

                                if (!Double.IsNaN(sig1))
                                {
                                    overalMaxBeamStress = Math.Max(overalMaxBeamStress, -sig1);
                                }

                                if (!Double.IsNaN(sig2))
                                {
                                    overalMaxBeamStress = Math.Max(overalMaxBeamStress, -sig2);
                                }
                            }
                            else
                            {
                                // A perpendicular beam without hull girder stresses, or without a
                                // row, sets the hull girder maximum to 0 at that point in the
                                // loop; beams processed later can raise it again.
                                overalMaxBeamStress = 0.0;
                            }
                        }
                        else
                        {
                            overalMaxBeamStress = 0.0;
                        }
                    }

                    // Perpendicular beams only at the end: the start gets the panel beam's own
                    // hull girder stress, raised by the parallel beam value, and no beam stress.
                    // Middle and end use the perpendicular maxima and are flagged.
                    if (bucklingPanel.PerpendicularBeams1.Count <= 0)
                    {
                        DataRow[] rows = dataSet.GrillagePSM.Select("mBeamNo='" + bucklingPanel.Beam.ElementNo + "'");
                        if (rows.Length > 0)
                        {
                            PressCalcDS.GrillagePSMRow rowBuckling = rows[0] as PressCalcDS.GrillagePSMRow;

                            if (rowBuckling.mIncludeHullGirderStresses)
                            {
                                double sig1 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                if (!Double.IsNaN(sig1))
                                {
                                    sig_hg[0] = -sig1;
                                }
                            }
                        }
                        R3DBBeam beam;
                        double par;
                        if (GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node1, bucklingPanel.ParallelBeams, out beam, out par))
                        {
                            rows = dataSet.GrillagePSM.Select("mBeamNo='" + beam.ElementNo + "'");
                            if (rows.Length > 0)
                            {
                                PressCalcDS.GrillagePSMRow rowBuckling = rows[0] as PressCalcDS.GrillagePSMRow;

                                if (rowBuckling.mIncludeHullGirderStresses)
                                {
                                    double sig1 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                    double sig2 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);

                                    if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                                    {
                                        sig_hg[0] = Math.Max(sig_hg[0], -R3DBUtils.InterpolateValue(0.0, 1.0, sig1, sig2, par));
                                    }
                                }
                            }
                        }

                        sig_xb[0] = 0.0;
                        sig_xb[1] = maxBeamStress;
                        sig_xb[2] = maxBeamStress;
                        sig_hg[1] = overalMaxBeamStress;
                        sig_hg[2] = overalMaxBeamStress;
                        convertTo2D[0] = false;
                        convertTo2D[1] = true;
                        convertTo2D[2] = true;
                    }
                    else if (bucklingPanel.PerpendicularBeams2.Count <= 0)
                    {
                        // Mirror case with perpendicular beams only at the start: the end takes
                        // the own and parallel hull girder stress, while start and middle use the
                        // perpendicular maxima.
                        DataRow[] rows = dataSet.GrillagePSM.Select("mBeamNo='" + bucklingPanel.Beam.ElementNo + "'");
                        if (rows.Length > 0)
                        {
                            PressCalcDS.GrillagePSMRow rowBuckling = rows[0] as PressCalcDS.GrillagePSMRow;

                            if (rowBuckling.mIncludeHullGirderStresses)
                            {
                                double sig1 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);
                                if (!Double.IsNaN(sig1))
                                {
                                    sig_hg[2] = -sig1;
                                }
                            }
                        }
                        R3DBBeam beam;
                        double par;
                        if (GetParallelBeamProjectedPoint(bucklingPanel.Beam.Node2, bucklingPanel.ParallelBeams, out beam, out par))
                        {
                            rows = dataSet.GrillagePSM.Select("mBeamNo='" + beam.ElementNo + "'");
                            if (rows.Length > 0)
                            {
                                PressCalcDS.GrillagePSMRow rowBuckling = rows[0] as PressCalcDS.GrillagePSMRow;

                                if (rowBuckling.mIncludeHullGirderStresses)
                                {
                                    double sig1 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_s_2);
                                    double sig2 = rowBuckling.GetResult(designLoadSet, loadCase, ResultTypesPSMGrillage.Sig_hg_e_2);

                                    if (!Double.IsNaN(sig1) && !Double.IsNaN(sig2))
                                    {
                                        sig_hg[2] = Math.Max(sig_hg[2], -R3DBUtils.InterpolateValue(0.0, 1.0, sig1, sig2, par));
                                    }
                                }
                            }
                        }

                        sig_xb[0] = maxBeamStress;
                        sig_xb[1] = maxBeamStress;
                        sig_xb[2] = 0.0;
                        sig_hg[0] = overalMaxBeamStress;
                        sig_hg[1] = overalMaxBeamStress;
                        convertTo2D[0] = true;
                        convertTo2D[1] = true;
                        convertTo2D[2] = false;
                    }
                    else
                    {
                        // Perpendicular beams at both ends: every position uses the perpendicular
                        // maxima and is flagged.
                        for (int i = 0; i <= 2; i++)
                        {
                            sig_xb[i] = maxBeamStress;
                            sig_hg[i] = overalMaxBeamStress;
                            convertTo2D[i] = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set value on data row, taking care of possible NaN-values.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="row">The row.</param>
        /// <param name="columnName">Name of the column.</param>
        private static void SetValueOnDataRow(double value, DataRow row, string columnName)
        {
            // NaN values are not written, so the column keeps the null set by
            // ClearSelectedResults.
            if (Double.IsNaN(value))
                return;

            if (row == null)
                return;

            row[columnName] = value;
        }

        /// <summary>
        /// Get the index of the value with maximum absolute value. If there are more than one value with maximum
        /// absolute value, the index of the first value found is returned.
        /// </summary>
        /// <param name="values">Vector with values searched through for the maximum absolute value</param>
        /// <returns>Index of the value with the maximum absolute value. If no index is found, -1 is returned.</returns>
        private static int GetMaxAbsValueIndex(double[] values)
        {
            if (values == null)
                return -1;

            if (values.Length == 0)
                return -1;

            // Starting from -1 lets any non-NaN value win the first comparison, including 0. Later
            // values replace it only when strictly larger, so [-5, 3, 5] gives 0, and an all-NaN
            // array gives -1.
            int maxIndex = -1;
            double maxValue = -1;
            for (int i = 0; i < values.Length; ++i)
            {
                if (Double.IsNaN(values[i]))
                    continue;
                if (Math.Abs(values[i]) > maxValue)
                {
                    maxValue = Math.Abs(values[i]);
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Get the index of the value with maximum absolute quote between respectively numerator and denominator. If there are more
        /// than one value with maximum absolute value, the index of the first value found is returned.
        /// </summary>
        /// <param name="numerators1">Vector with values for numerator for quote 1 - searched through for the maximum quote</param>
        /// <param name="denominator1">Denominator for quote 1</param>
        /// <param name="numerators2">Vector with values for numerator for quote 2 - searched through for the maximum quote</param>
        /// <param name="denominator2">Denominator for quote 2</param>
        /// <returns>Index to the value with the maximum absolute quote. If no index is found, -1 is returned.</returns>
        private static int GetMaxAbsRatioIndex(double[] numerators1, double denominator1, double[] numerators2, double denominator2)
        {
            if (numerators1 == null || numerators2 == null)
                return -1;

            if (numerators1.Length == 0 || numerators2.Length == 0)
                return -1;

            // Both arrays share one index range. Side 2 overrides side 1 only with a strictly
            // larger ratio, and the returned index does not say which array it came from. A NaN or
            // zero denominator skips that whole array.
            int maxIndex = -1;
            double maxValue = -1;
            for (int i = 0; i < numerators1.Length; ++i)
            {
                if (Double.IsNaN(numerators1[i]))
                    continue;

                if (Double.IsNaN(denominator1) || Math.Abs(denominator1) <= 0.0)
                    continue;

                if (Math.Abs(numerators1[i] / denominator1) > maxValue)
                {
                    maxValue = Math.Abs(numerators1[i] / denominator1);
                    maxIndex = i;
                }
            }
            for (int i = 0; i < numerators2.Length; ++i)
            {
                if (Double.IsNaN(numerators2[i]))
                    continue;

                if (Double.IsNaN(denominator2) || Math.Abs(denominator2) <= 0.0)
                    continue;

                if (Math.Abs(numerators2[i] / denominator2) > maxValue)
                {
                    maxValue = Math.Abs(numerators2[i] / denominator2);
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Get the index of the value with maximum absolute quote between respectively numerator and denominator. If there are more
        /// than one value with maximum absolute value, the index of the first value found is returned.
        /// </summary>
        /// <param name="numerators">Vector with values for numerator for quote 1 - searched through for the maximum quote</param>
        /// <param name="denominators">Vector with denominators for quote 1</param>
        /// <returns>Index to the value with the maximum absolute quote. If no index is found, -1 is returned.</returns>
        private static int GetMaxAbsRatioIndex(double[] numerators, double[] denominators)
        {
            if (numerators == null || denominators == null)
                return -1;

            if (numerators.Length == 0 || denominators.Length == 0 || (numerators.Length != denominators.Length))
                return -1;

            // Arrays of different lengths return -1. Each position uses its own denominator, and a
            // NaN or zero denominator skips only that position.
            int maxIndex = -1;
            double maxValue = -1;
            for (int i = 0; i < numerators.Length; ++i)
            {
                if (Double.IsNaN(numerators[i]))
                    continue;

                if (Double.IsNaN(denominators[i]) || Math.Abs(denominators[i]) <= 0.0)
                    continue;

                if (Math.Abs(numerators[i] / denominators[i]) > maxValue)
                {
                    maxValue = Math.Abs(numerators[i] / denominators[i]);
                    maxIndex = i;
                }
            }
            return maxIndex;
        }

        /// <summary>
        /// Get the maximum absolute quote value of following 2 quotes: numerator1/denominator1 and numerator2/denominator2
        /// </summary>
        /// <param name="numerator1">First numerator</param>
        /// <param name="denominator1">First denominator</param>
        /// <param name="numerator2">Second numerator</param>
        /// <param name="denominator2">Second denominator</param>
        /// <returns>Maximum quote</returns>
        private static double GetMaxAbsRatioValue(double numerator1, double denominator1, double numerator2, double denominator2)
        {
            // Starts at -1, so when neither ratio can be formed the result is -1, which the
            // callers compare against 1.0 as a pass.
            double returnValue = -1.0;

            if (!Double.IsNaN(numerator1)
                && !Double.IsNaN(denominator1) && Math.Abs(denominator1) > 0.0
                && Math.Abs(numerator1 / denominator1) > returnValue)
            {
                returnValue = Math.Abs(numerator1 / denominator1);
            }

            if (!Double.IsNaN(numerator2)
                && !Double.IsNaN(denominator2) && Math.Abs(denominator2) > 0.0
                && Math.Abs(numerator2 / denominator2) > returnValue)
            {
                returnValue = Math.Abs(numerator2 / denominator2);
            }

            return returnValue;
        }

        /// <summary>
        /// Get vector with quote numerator[i] and separate denominator
        /// </summary>
        /// <param name="numerators">Vector with numerators</param>
        /// <param name="denominator">Single denominator for all quotes</param>
        /// <returns>Vector of quotes</returns>
        private static double[] CalculateRatios(double[] numerators, double denominator)
        {
            // Null or empty input returns null. Each ratio is an absolute value. NaN numerators
            // and zero denominators give 0, while a NaN denominator gives NaN for every non-NaN
            // numerator, because the zero test is false for NaN.
            if (numerators == null || numerators.Length == 0)
                return null;

            double[] returnValues = new double[numerators.Length];
            for (int i = 0; i < numerators.Length; ++i)
            {
                returnValues[i] = 0.0;
                if (Double.IsNaN(numerators[i]))
                    continue;

                if (Math.Abs(denominator) <= 0.0)
                    continue;

                returnValues[i] = Math.Abs(numerators[i] / denominator);
            }
            return returnValues;
        }

        /// <summary>
        /// Summarize components
        /// </summary>
        /// <param name="comps1">Vector with component 1</param>
        /// <param name="comps2">Vector with component 2</param>
        /// <param name="comps3">Vector with component 3</param>
        /// <returns>Vector with summarized components</returns>
        private static double[] SummarizeComponents(double[] comps1, double[] comps2, double[] comps3)
        {
            // Any null or empty input returns null; the result has the shortest input length.
            if (comps1 == null || comps1.Length == 0)
            {
                return null;
            }

            if (comps2 == null || comps2.Length == 0)
            {
                return null;
            }

            if (comps3 == null || comps3.Length == 0)
            {
                return null;
            }

            int length = Math.Min(comps1.Length, Math.Min(comps2.Length, comps3.Length));

            double[] returnValues = new double[length];
            for (int i = 0; i < length; i++)
            {
                // Positions start as NaN and stay NaN only when all three parts are NaN. Otherwise
                // the non-NaN parts are added: NaN, 50 and 20 give 70.
                returnValues[i] = double.NaN;
            }
            for (int i = 0; i < length; i++)
            {
                if (!Double.IsNaN(comps1[i]))
                {
                    if (Double.IsNaN(returnValues[i]))
                    {
                        returnValues[i] = comps1[i];
                    }
                    else
                    {
                        returnValues[i] = returnValues[i] + comps1[i];
                    }
                }
                if (!Double.IsNaN(comps2[i]))
                {
                    if (Double.IsNaN(returnValues[i]))
                    {
                        returnValues[i] = comps2[i];
                    }
                    else
                    {
                        returnValues[i] = returnValues[i] + comps2[i];
                    }
                }
                if (!Double.IsNaN(comps3[i]))
                {
                    if (Double.IsNaN(returnValues[i]))
                    {
                        returnValues[i] = comps3[i];
                    }
                    else
                    {
                        returnValues[i] = returnValues[i] + comps3[i];
                    }
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Reads a 3D beam XML file and, when it parses, replaces all grillage rows and results
        /// with rows built from its beams. The stiffener direction is updated when the model text
        /// contains long or tran in any case, and it is stored on input row 0. Returns the read
        /// result, even when no beam rows could be created.
        /// </summary>
        internal bool Import3DBeamXml(string fileName, MEnumLevel1 position, PressCalcDS dataSet, Ship shipHullModel,
            ref OrientationStiffeners stiffenerDirection, MessageLog errorListForViewingIn3DBeam)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }
            if (!System.IO.File.Exists(fileName))
            {
                return false;
            }
            if (dataSet == null)
            {
                return false;
            }
            
            R3DBModel beamModel = new R3DBModel(fileName);
            bool readOK = beamModel.ReadXML(errorListForViewingIn3DBeam);
            if (readOK)
            {
                // Results are cleared before rows, child table first.
                dataSet.ResultsGrillagePSM.Clear();
                dataSet.GrillagePSM.Clear();

                string stiffeningDirString = beamModel.OrientationStiffeners.ToLowerInvariant();
                if (!String.IsNullOrEmpty(stiffeningDirString))
                {
                    if (stiffeningDirString.Contains("long"))
                    {
                        stiffenerDirection = OrientationStiffeners.Longitudinal;
                    }
                    else if (stiffeningDirString.Contains("tran"))
                    {
                        stiffenerDirection = OrientationStiffeners.Transverse;
                    }
                }
                // Input row 0 must already exist; it holds the model XML and the stiffening
                // setting.
                PressCalcDS.InputXMLGrillagePSMRow dataRow
                    = (PressCalcDS.InputXMLGrillagePSMRow)dataSet.InputXMLGrillagePSM.Rows[0];
                if (dataRow != null)
                {
                    dataRow.mStiffening = (int)stiffenerDirection;
                }
                CreateDataRowsFrom3DBeamModelPrivate(beamModel, position, ref dataSet, shipHullModel);
            }
            return readOK;
        }

        /// <summary>
        /// Public entry for a model that is already loaded. It uses the class's own ship hull model
        /// and, only on success, adds the temporary display columns that ClearSelectedResults and
        /// the view updates write to.
        /// </summary>
        public bool CreateDataRowsFrom3DBeamModel(R3DBModel beamModel, MEnumLevel1 position, ref PressCalcDS dataSet)
        {

            Ship ship = ShipHM;
            bool retValue = CreateDataRowsFrom3DBeamModelPrivate(beamModel, position, ref dataSet, ship);

            if (retValue)
            {
                CommandsViewModel.AddTemporaryPSMGrillageResultColumns(dataSet.GrillagePSM);
            }

            return retValue;
        }

        /// <summary>
        /// Creates the data rows from 3D beam model.
        /// </summary>
        /// <param name="beamModel">The 3D beam model.</param>
        /// <param name="position">The position.</param>
        /// <param name="dataSet">The data set.</param>
        /// <param name="shipHm">The ship hull model.</param>
        /// <returns>False if the model do not contain any beams with specified position code.</returns>
        private bool CreateDataRowsFrom3DBeamModelPrivate(R3DBModel beamModel, MEnumLevel1 position, ref PressCalcDS dataSet,
            Ship shipHm)
        {
            // Beams are chosen by position code or by load description. With none, a warning box
            // is shown and the data set is left unchanged.
            List<R3DBBeam> beamsForLoad = GetBeamsForLoad(beamModel);
            if (beamsForLoad.Count <= 0)
            {
                string msg = "No beam elements position code were found in the 3D-Beam model.";
                msg += "\nPlease specify position code for beam elements that are subjected to\npressure loads or hull girder stresses in 3D-Beam";
                System.Windows.MessageBox.Show(msg, "Load application", 
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                Log.ErrorFormat(msg + " in {0}", System.Reflection.MethodBase.GetCurrentMethod());
                return false;
            }
            
            Log.InfoFormat("Total number of beams within model: {0}", beamModel.GetBeams().Count);
            Log.InfoFormat("Number of beams with position codes: {0}", beamsForLoad.Count);

            // From here the tables are replaced. Every beam gets a new row, and load breadths,
            // static deck loads, the stored XML and the applicable-load flags are filled after the
            // loop.
            dataSet.ResultsGrillagePSM.Clear();
            dataSet.GrillagePSM.Clear();

            double y1 = 0.0, z1 = 0.0, y2 = 0.0, z2 = 0.0, y3 = 0.0, z3 = 0.0, y4 = 0.0, z4 = 0.0, y5 = 0.0, z5 = 0.0, y6 = 0.0, z6 = 0.0;
            string compOIDDummy = null;
            foreach (R3DBBeam beam in beamsForLoad)
            {
                // With a default of Undefined, each beam's own code or description decides its
                // position; any other default applies to all beams.
                MEnumLevel1 currentPosition = GetPositionCode(beam, position);
                Vector p1p2VecPort = GetP1P2VectorPort(currentPosition);

                // Each end yields three (y, z) load points: P1 side, P2 side and the hull girder
                // stress point. They are scaled by 1000 below.
                beam.GetLoadPointsNode1(p1p2VecPort, out y1, out z1, out y2, out z2, out y3, out z3);
                beam.GetLoadPointsNode2(p1p2VecPort, out y4, out z4, out y5, out z5, out y6, out z6);

                PressCalcDS.GrillagePSMRow newRow = dataSet.GrillagePSM.NewGrillagePSMRow();
                newRow.mBeamId = beam.Name;
                newRow.mBeamNo = beam.ElementNo;
                // Coordinates are stored times 1000 and rounded to whole numbers with midpoints
                // away from zero, so a product of 2.5 becomes 3.
                newRow.mX1 = Math.Round(beam.Node1.x * 1000, 0, MidpointRounding.AwayFromZero);
                // Frame positions are derived from the rounded x values through the ship's frame
                // table.
                newRow.mXPos1 = shipHm.FrameTable.GetFrameAtXpos(newRow.mX1);
                newRow.mY1_1 = Math.Round(y1 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ1_1 = Math.Round(z1 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mY1_2 = Math.Round(y2 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ1_2 = Math.Round(z2 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mY1_1_hgs = Math.Round(y3 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ1_1_hgs = Math.Round(z3 * 1000, 0, MidpointRounding.AwayFromZero);
                // The deck corner is half the breadth and the depth from the main dimensions, the
                // same at both ends.
                newRow.mYDeckCorner1 = shipHm.MainDimensions.B / 2.0;
                newRow.mZDeckCorner1 = shipHm.MainDimensions.D;
                newRow.mX2 = Math.Round(beam.Node2.x * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mXPos2 = shipHm.FrameTable.GetFrameAtXpos(newRow.mX2);
                newRow.mY2_1 = Math.Round(y4 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ2_1 = Math.Round(z4 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mY2_2 = Math.Round(y5 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ2_2 = Math.Round(z5 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mY2_1_hgs = Math.Round(y6 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mZ2_1_hgs = Math.Round(z6 * 1000, 0, MidpointRounding.AwayFromZero);
                newRow.mYDeckCorner2 = shipHm.MainDimensions.B / 2.0;
                newRow.mZDeckCorner2 = shipHm.MainDimensions.D;
                // Load breadth is the model's load width times 1000. A zero here lets
                // CalculateLoadBreadths fill it from the surrounding structure.
                newRow.mLoadBreadth = beam.LoadWidth * 1000.0;
                // Panel defaults of 2400 by 600 apply unless the cross section at the beam's mid x
                // has a positive standard longitudinal span or transverse spacing.
                newRow.mBucklingPanelLength = 2400.0;
                newRow.mBucklingPanelBreadth = 600.0;
                MCrossSection mcrossSection = shipHm.CrossSectionComponent.GetCSAtPos((newRow.mX1 + newRow.mX2) / 2, out compOIDDummy);
                if (mcrossSection != null)
                {
                    if (mcrossSection.StdLongSpan > 0.0)
                    {
                        newRow.mBucklingPanelLength = mcrossSection.StdLongSpan;
                    }
                    if (mcrossSection.StdTrvSpacing > 0.0)
                    {
                        newRow.mBucklingPanelBreadth = mcrossSection.StdTrvSpacing;
                    }
                }
                // Fixed default flange factor; UpdateBucklingResults requires it to be positive.
                newRow.mFlong = 1.3;
                // The stored position is the resolved one, which Execute casts back to choose
                // design load sets.
                newRow.mPositionLev1 = (int)currentPosition;
                // Orientation comes from the beam geometry. Execute's second pass and the bending
                // moment maxima test this stored value.
                if (beam.IsLongitudinal)
                {
                    newRow.mOrientationPSM = (short)OrientationPSM.Longitudinal;
                }
                else
                {
                    newRow.mOrientationPSM = (short)OrientationPSM.Transverse;
                }

                // Concentrated deck loads default to the start end; ImportStaticDeckLoads may set
                // the end from the joint.
                newRow.mPosConcentratedDeckLoad = (int)BeamEnd.Start;

                // Compartments are found from points on either side of the beam. The P2 search
                // excludes compartment 1, and if both still match, compartment 1 is searched again
                // excluding compartment 2, so the two differ where the geometry allows.
                Vector p1Sidepoint = beam.GetPointInCompartmentP1Side(p1p2VecPort);
                string comp1OID = GetCompartmentAtPosition(p1Sidepoint, shipHm, null);

                Vector p2Sidepoint = beam.GetPointInCompartmentP2Side(p1p2VecPort);
                string comp2OID = GetCompartmentAtPosition(p2Sidepoint, shipHm, comp1OID);
                if (comp1OID == comp2OID)
                {
                    comp1OID = GetCompartmentAtPosition(p1Sidepoint, shipHm, comp2OID);
                }

                if (!String.IsNullOrEmpty(comp1OID))
                {
                    newRow.mComp1OID = comp1OID;
                }

                if (!String.IsNullOrEmpty(comp2OID))
                {
                    newRow.mComp2OID = comp2OID;
                }
                // Compartment 3 is the one at the mid-point between the two side points.
                Vector structPoint = new Vector((p1Sidepoint.x + p2Sidepoint.x) / 2.0,
                    (p1Sidepoint.y + p2Sidepoint.y) / 2.0, (p1Sidepoint.z + p2Sidepoint.z) / 2.0);
                string comp3OID = GetCompartmentAtPosition(structPoint, shipHm, null);
                if (!String.IsNullOrEmpty(comp3OID))
                {
                    newRow.mComp3OID = comp3OID;
                }

                // Corrosion additions read the compartment OIDs just written, so this call must
                // stay after them.
                CalculateCorrosionAdditions(shipHm, newRow, beam);

                // Both yield columns take the material's yield stress. Without a material they
                // stay null, which blocks allowables and gives 0 to buckling.
                if (beam.Material != null)
                {
                    newRow.mYield_1 = beam.Material.YieldStress;
                    newRow.mYield_2 = beam.Material.YieldStress;
                }

                // Slope is the angle between global Y and the beam's local Y (longitudinal beams)
                // or local X (transverse beams), folded to at most 90: 120 becomes 60.
                double angleFromYAxis;
                Vector yAxis = new Vector(0.0, 1.0, 0.0);
                if (beam.IsLongitudinal)
                {
                    angleFromYAxis = yAxis.angle(beam.LocalY);
                }
                else
                {
                    angleFromYAxis = yAxis.angle(beam.LocalX);
                }
                if (angleFromYAxis > 90.0)
                {
                    angleFromYAxis = 180.0 - angleFromYAxis;
                }
                newRow.mSlope = angleFromYAxis;
                newRow.mCrossSectionArea = beam.CrossSectionArea;
                // Stored so that later views know whether local z is the P1-to-P2 direction; those
                // views treat null as true.
                newRow.mIsLocalZInP1P2Dir = beam.IsLocalZInP1P2Direction(p1p2VecPort);

                dataSet.GrillagePSM.AddGrillagePSMRow(newRow);

                if (Log.IsInfoEnabled)
                {

                    string CompName1 = "MissingComp1";
                    string CompName2 = "MissingComp2";
                    string CompName3 = "MissingComp3";
                    if (!newRow.IsmComp1OIDNull())
                    {
                        CompName1 = shipHm.Compartments.GetDNVRV5CompartmentDataFromOID(newRow.mComp1OID).Name;
                    }
                    if (!newRow.IsmComp2OIDNull())
                    {
                        CompName2 = shipHm.Compartments.GetDNVRV5CompartmentDataFromOID(newRow.mComp2OID).Name;
                    }
                    if (!newRow.IsmComp3OIDNull())
                    {
                        CompName3 = shipHm.Compartments.GetDNVRV5CompartmentDataFromOID(newRow.mComp3OID).Name;
                    }
                    string beamName = "MissingBeamName";
                    if (!newRow.IsmBeamIdNull())
                    {
                        beamName = newRow.mBeamId;
                    }
                    beamName = beamName
                        + "  compartments, angle and tcFl: ; " 
                        + CompName1 + " ; " + CompName2 + " ; " + CompName3 + " ; " + angleFromYAxis.ToString();
                    if (!newRow.IsmCorrAddFlange_2Null())
                    {
                        beamName = beamName + " ; " + newRow.mCorrAddFlange_2.ToString();
                    }
                    Log.Info(beamName);
                }
            }
            // Load breadths are written into rows found by beam name, so they must follow row
            // creation. Deck loads follow them because the distributed load is divided by the
            // breadth.
            CalculateLoadBreadths(beamModel, dataSet, beamsForLoad);
            ImportStaticDeckLoads(position, dataSet, beamModel, beamsForLoad);

            PressCalcDS.InputXMLGrillagePSMRow rowInput
                    = (PressCalcDS.InputXMLGrillagePSMRow)dataSet.InputXMLGrillagePSM.Rows[0];
            // Row 0 holds the beam model XML used by later result views and by export. Row 1's
            // response is cleared because it belonged to the previous model.
            rowInput.mXMLString = beamModel.InnerXML;

            PressCalcDS.InputXMLGrillagePSMRow rowResponse
                = (PressCalcDS.InputXMLGrillagePSMRow)dataSet.InputXMLGrillagePSM.Rows[1];
            rowResponse["mXMLString"] = DBNull.Value;

            // Sets the internal-pressure and deck-load flags from the new rows.
            UpdateApplicableLoads(dataSet, shipHm);

            return true;
        }

        /// <summary>
        /// Clears the stored response first, so a file that fails to parse leaves no response. On
        /// success, row 1 holds the file's inner XML. Input row 1 must already exist.
        /// </summary>
        public bool Import3DBeamResponseXML(string fileName, PressCalcDS dataSet)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }
            if (!System.IO.File.Exists(fileName))
            {
                return false;
            }
            if (dataSet == null)
            {
                return false;
            }

            dataSet.InputXMLGrillagePSM.Rows[1]["mXMLString"] = DBNull.Value;

            R3DBModel beamModel = new R3DBModel(fileName);
            bool readOK = beamModel.ReadXML(null);
            if (!readOK)
                return false;

            dataSet.InputXMLGrillagePSM.Rows[1]["mXMLString"] = beamModel.InnerXML;

            return readOK;
        }

        /// <summary>
        /// Reads the load case named StaticDeckLoads. Joint loads with positive equivalent mass
        /// become a concentrated deck load on the first given beam at that joint, with the end
        /// taken from which node it is. Beam loads become a distributed load per breadth. Runs only
        /// for weather deck, inner deck, bottom and undefined positions.
        /// </summary>
        internal static void ImportStaticDeckLoads(MEnumLevel1 position, PressCalcDS dataSet, R3DBModel beamModel,
            List<R3DBBeam> beams)
        {
            if ((position != MEnumLevel1.WEATHERDECK)
                && (position != MEnumLevel1.INNERDECK)
                && position != MEnumLevel1.GBOTTOM
                && position != MEnumLevel1.Undefined)
                return;

            if (dataSet == null)
                return;

            if (beamModel == null)
                return;

            R3DBLoadCase loadCaseAllDeckLoads = beamModel.GetLoadCase("StaticDeckLoads");

            if (loadCaseAllDeckLoads != null)
            {
                List<R3DBJointLoad> jointLoads = loadCaseAllDeckLoads.GetJointLoads();
                Log.DebugFormat("{0}:  {1} static deck loads included", System.Reflection.MethodBase.GetCurrentMethod(), jointLoads.Count);
                // Only joint loads with positive equivalent mass are used.
                foreach (R3DBJointLoad jload in jointLoads)
                {
                    // get the beamId for each load
                    if (jload.EquivalentMass > 0)
                    {
                        R3DBJoint joint = beamModel.GetJoint(jload.JointRef);
                        if (joint != null)
                        {
                            // The beam is looked up among the given load beams at the joint
                            // position, and the first one found receives the load.
                            List<R3DBBeam> beamList = beamModel.GetBeams(beams, joint.Position);
                            if (beamList.Count > 0)
                            {
                                R3DBBeam beam0 = beamList[0];
                                // Quotes in beam names are doubled, as the DataTable filter syntax
                                // requires.
                                String filter = "mBeamId='" + beam0.Name.Replace("'", "''") + "'";
                                PressCalcDS.GrillagePSMRow[] psmRows = dataSet.GrillagePSM.Select(filter) as PressCalcDS.GrillagePSMRow[];
                                if (psmRows != null && psmRows.Length > 0)
                                {
                                    // Rounded to two decimals, midpoints away from zero.
                                    psmRows[0].mConcentratedDeckLoad = (Math.Round(jload.EquivalentMass, 2, MidpointRounding.AwayFromZero));
                                    // The end is Start when the joint is the beam's Node1, and End
                                    // otherwise.
                                    if (beam0.IsNode1(joint.Position))
                                    {
                                        psmRows[0].mPosConcentratedDeckLoad = (int)BeamEnd.Start;
                                    }
                                    else
                                    {
                                        psmRows[0].mPosConcentratedDeckLoad = (int)BeamEnd.End;
                                    }
                                }
                            }
                        }
                    }
                }

                List<R3DBBeamLoad> beamLoads = loadCaseAllDeckLoads.GetBeamLoads();

                foreach (R3DBBeamLoad beamLoad in beamLoads)
                {
                    R3DBBeam beam = beamModel.GetBeam(beamLoad.BeamRef);
                    if (beam != null)
                    {
                        String filter = "mBeamId='" + beam.Name.Replace("'", "''") + "'";
                        PressCalcDS.GrillagePSMRow[] psmRows = dataSet.GrillagePSM.Select(filter) as PressCalcDS.GrillagePSMRow[];
                        // Rows need a positive breadth, because the intensity is divided by it.
                        if (psmRows != null && psmRows.Length > 0 && !psmRows[0].IsmLoadBreadthNull() && psmRows[0].mLoadBreadth > 0.0)
                        {
                            // The mean of the line load at the two ends is used
                            double loadInTonnePerM
                                = (Math.Abs(beamLoad.LoadIntensity1.z + beamLoad.LoadIntensity2.z) / 2.0) / 1000.0;
                            // Divided by the load breadth in metres and rounded to one decimal.
                            // Ends of -20000 and -20000 give 20, and with an 800 mm breadth the
                            // result is 25.0.
                            psmRows[0].mDistributedDeckLoad = (Math.Round(
                                (loadInTonnePerM / (psmRows[0].mLoadBreadth / 1000.0)),    // Loadbreadth is in mm
                                 1, MidpointRounding.AwayFromZero));
                        }
                    }
                }
            }
            else
            {
                Log.WarnFormat("{0}: No load case named \"StaticDeckLoads\" for static deck loads is found", System.Reflection.MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Both flags are computed over all rows and then written to every row. One row with a tank
        /// compartment and a positive load breadth turns internal pressure on for all rows, and one
        /// positive deck load turns deck loads on for all rows.
        /// </summary>
        public void UpdateApplicableLoads(PressCalcDS dataSet, Ship shipHm)
        {
            bool InternalPressureApplicable = false;
            bool DeckLoadsApplicable = false;
            foreach (PressCalcDS.GrillagePSMRow row in dataSet.GrillagePSM.Select())
            {
                DNVRV5CompartmentData compData1 = null;
                if (!row.IsmComp1OIDNull())
                {
                    CCompartment csisComp1 = CompartmentsDSF.GetCompartmentByOID(shipHm.CsisShip.CompAndLoads.DataSet, row.mComp1OID);
                    if (csisComp1 != null)
                    {
                        compData1 = shipHm.Compartments.GetDNVRV5CompartmentDataFromCsisComp(csisComp1);
                    }
                }
                DNVRV5CompartmentData compData2 = null;
                IsComp2ApplicableConverter cnvt = new IsComp2ApplicableConverter();
                if ((bool)cnvt.Convert(row.mPositionLev1, null, null, null) && !row.IsmComp2OIDNull())
                {
                    CCompartment csisComp2 = CompartmentsDSF.GetCompartmentByOID(shipHm.CsisShip.CompAndLoads.DataSet, row.mComp2OID);
                    if (csisComp2 != null)
                    {
                        compData2 = shipHm.Compartments.GetDNVRV5CompartmentDataFromCsisComp(csisComp2);
                    }
                }
                // Tank detection counts only rows with a positive load breadth; compartment 2
                // counts only where its lookup above applied.
                if (!row.IsmLoadBreadthNull() && row.mLoadBreadth > 0)
                {
                    if (compData1 != null && compData1.IsTank)
                    {
                        InternalPressureApplicable = true;
                    }
                    else if (compData2 != null && compData2.IsTank)
                    {
                        InternalPressureApplicable = true;
                    }
                }
                if ((!row.IsmDistributedDeckLoadNull() && row.mDistributedDeckLoad > 0) ||
                    (!row.IsmConcentratedDeckLoadNull() && row.mConcentratedDeckLoad > 0))
                {
                    DeckLoadsApplicable = true;
                }
            }

            foreach (DataRow row in dataSet.GrillagePSM.Select())
            {
                PressCalcDS.GrillagePSMRow psmRow = (PressCalcDS.GrillagePSMRow)row;
                psmRow.mInternalPresureApplicable = InternalPressureApplicable;
                psmRow.mDeckLoadsApplicable = DeckLoadsApplicable;
            }
        }

        /// <summary>
        /// Rebuilds the model from input row 0, replaces its load cases with those selected in
        /// lcTable, removes sections, materials and support points, and writes the model. Returns
        /// false when no model is stored or building the loads fails.
        /// </summary>
        internal bool Export3DBeamXML(string fileName, System.Data.DataTable lcTable, 
            PressCalcDS dataSet, List<KeyValuePair<CSRHLoadCaseEnum, String>> loadCaseList,
            List<String> messageText)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                return false;
            }
            if (dataSet == null)
            {
                return false;
            }

            if (dataSet.InputXMLGrillagePSM.Rows.Count <= 0)
            {
                return false;
            }
            PressCalcDS.InputXMLGrillagePSMRow rowInput = (dataSet.InputXMLGrillagePSM.Rows[0]) as PressCalcDS.InputXMLGrillagePSMRow;
            if (rowInput == null)
            {
                return false;
            }
            if (rowInput.IsmXMLStringNull())
            {
                return false;
            }

            R3DBModel beamModel = new R3DBModel(fileName);
            // The model is created with the export file name and filled from the stored XML of
            // input row 0.
            beamModel.ReadXML(rowInput.mXMLString, null);
            bool retVal = this.AddLoadsTo3DBeamModel(lcTable, dataSet, loadCaseList, ref beamModel);

            if (retVal)
            {
                beamModel.Set_ImportControlSetting(FileImportSetting.FILTERED);
                beamModel.DeleteSections();
                beamModel.DeleteMaterials();
                beamModel.DeleteSupportPoints();                
                beamModel.Set_ErrorMessages(messageText);
                retVal = beamModel.WriteXML();
            }

            return retVal;
        }

        /// <summary>
        /// Removes all existing load cases. Then, for each selected row of lcTable, it adds a load
        /// case named after the design load set and the label and fills it from every grillage
        /// row's stored results. GetDesignLoadSetAndLoadCase parses that name format back from
        /// result case names.
        /// </summary>
        public bool AddLoadsTo3DBeamModel(DataTable lcTable, PressCalcDS dataSet, 
            List<KeyValuePair<CSRHLoadCaseEnum, String>> loadCaseList, ref R3DBModel beamModel)
        {
            if (lcTable == null)
            {
                return false;
            }
            if (dataSet == null)
            {
                return false;
            }
            if (dataSet.InputXMLGrillagePSM.Rows.Count <= 0)
            {
                return false;
            }
            if (loadCaseList == null)
            {
                return false;
            }
            PressCalcDS.InputXMLGrillagePSMRow rowInput
                = dataSet.InputXMLGrillagePSM.Rows[0] as PressCalcDS.InputXMLGrillagePSMRow;
            if (rowInput == null)
            {
                return false;
            }

            // Every load case already in the stored model is removed, so the export holds only the
            // selected cases.
            beamModel.DeletLoadCases();

            // Only rows with mSelected true in the load case table are exported.
            foreach (DataRow row in lcTable.Select("mSelected = true"))
            {
                string designLoadset = row["mDesignLoadSet"].ToString();
                string loadCase = row["mLoadCase"].ToString();
                // Load case labels not found in loadCaseList fall back to the static load case, which also
                // selects the acceptance criteria below.
                CSRHLoadCaseEnum loadCaseEnum = CSRHLoadCaseEnum.Static;
                foreach (KeyValuePair<CSRHLoadCaseEnum, String> pair in loadCaseList)
                {
                    if (pair.Value == loadCase)
                    {
                        loadCaseEnum = pair.Key;
                        break;
                    }
                }
                
                // The id joins the design load set and the label with a comma and a space.
                string loadCaseId = designLoadset + ", " + loadCase;
                R3DBLoadCase lc = beamModel.AddLoadCase(loadCaseId, true);
                // Static cases of sets whose names contain FD-1, TK-2 or WB-3 get AC-III, other
                // static cases get AC-I, and every dynamic case gets AC-II.
                if (loadCaseEnum == CSRHLoadCaseEnum.Static)
                {
                    if(designLoadset.Contains("FD-1") || designLoadset.Contains("TK-2") || designLoadset.Contains("WB-3"))
                    {
                        lc.AcceptanceCriteria = "AC-III";
                    }
                    else
                    {
                        lc.AcceptanceCriteria = "AC-I";
                    }
                }
                else
                {
                    lc.AcceptanceCriteria = "AC-II";
                }
                // Each selected case collects three kinds of load from every grillage row:
                // pressure, concentrated deck load and hull girder stress.
                foreach (PressCalcDS.GrillagePSMRow row2 in dataSet.GrillagePSM.Rows)
                {
                    this.AddBeamLoadDueToPressure(beamModel, lc, row2, designLoadset, loadCaseEnum);
                    this.AddJointLoadDueToDeckUnitLoad(beamModel, lc, row2, designLoadset, loadCaseEnum);
                    this.AddBeamLoadDueToHullGirderBending(beamModel, lc, row2, designLoadset, loadCaseEnum);
                    R3DBBeam beam = beamModel.GetBeam(row2.mBeamId);
                    if (beam != null)
                    {
                        // The load width goes back to the model divided by 1000: 800 becomes 0.8.
                        beam.LoadWidth = row2.mLoadBreadth * 0.001;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the stored start and end line loads, times 1000, as a distributed load along local
        /// z. The load is reversed when the P1-to-P2 vector points against the beam's local z, and
        /// skipped when both values are 0.
        /// </summary>
        private void AddBeamLoadDueToPressure(R3DBModel beamModel, R3DBLoadCase lc, PressCalcDS.GrillagePSMRow row, 
            string designLoadSet, CSRHLoadCaseEnum lcEnum)
        {
            if (beamModel == null)
                return;
            if (lc == null)
                return;
            if (row == null)
                return;
            if (row.IsmBeamIdNull())
                return;

            R3DBBeam beam = beamModel.GetBeam(row.mBeamId);

            if (beam == null)
                return;
            // GetP1P2Vector returns null for rows missing the position or any of the four y load
            // points.
            Vector p1p2Vector = GetP1P2Vector(row);
            if (p1p2Vector == null)
                return;

            double lineLoadSig1 = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.LineLoad_s); //N/m
            double lineLoadSig2 = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.LineLoad_e);
                
            if (Math.Abs(lineLoadSig1) > 0.0 || Math.Abs(lineLoadSig2) > 0.0)
            {
                Vector intensity1 = new Vector(0.0, 0.0, 1000.0 * lineLoadSig1);
                Vector intensity2 = new Vector(0.0, 0.0, 1000.0 * lineLoadSig2);
                if (p1p2Vector.dot(beam.LocalZ) < 0)
                {
                    intensity1.scale(-1.0);
                    intensity2.scale(-1.0);
                }
                lc.AddBeamLoad(beam.Name, intensity1, intensity2);
            }
        }

        /// <summary>
        /// Adds the stored point load, negated and times 1000, as a z force at the stored end node.
        /// Missing or near-zero loads (below 1e-9) add nothing.
        /// </summary>
        private void AddJointLoadDueToDeckUnitLoad(R3DBModel beamModel, R3DBLoadCase lc, PressCalcDS.GrillagePSMRow row, 
            string designLoadSet, CSRHLoadCaseEnum lcEnum)
        {
            if (beamModel == null)
                return;
            if (lc == null)
                return;
            if (row == null)
                return;
            if (row.IsmPosConcentratedDeckLoadNull())
                return;
            if (row.IsmBeamIdNull())
                return;

            double fu = -row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.Point_load);
            if (Double.IsNaN(fu) || (Math.Abs(fu) < 1.0E-9))
                return; // No unit load

            R3DBBeam beam = beamModel.GetBeam(row.mBeamId);
            if (beam == null)
                return;

            int concDeckLoadPos = row.mPosConcentratedDeckLoad;
            Vector point1 = beam.Node1;
            // Node2 is used only when the stored end is End; any other value uses Node1.
            if (concDeckLoadPos == (int)BeamEnd.End)
            {
                point1 = beam.Node2;
            }
            Vector intensity = new Vector(0.0, 0.0, fu * 1000.0);
            Vector loadMoment = new Vector();
            lc.AddJointLoad(point1, intensity, loadMoment);
        }

        /// <summary>
        /// For longitudinal beams with all four stored hull girder stresses, adds their mean as a
        /// hull girder stress load: 40, 60, 50 and 70 give 55. Any NaN skips the beam.
        /// </summary>
        private void AddBeamLoadDueToHullGirderBending(R3DBModel beamModel, R3DBLoadCase lc, PressCalcDS.GrillagePSMRow row, 
            string designLoadSet, CSRHLoadCaseEnum lcEnum)
        {
            if (beamModel == null)
                return;
            if (lc == null)
                return;
            if (row == null)
                return;
            if (row.IsmBeamIdNull())
                return;

            R3DBBeam beam = beamModel.GetBeam(row.mBeamId);
            if (beam == null)
                return;

            if (row.mOrientationPSM != (short)OrientationPSM.Longitudinal)
                return;

            double sigHg1s = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.Sig_hg_s_1);
            if (Double.IsNaN(sigHg1s))
                return;
            double sigHg1e = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.Sig_hg_e_1);
            if (Double.IsNaN(sigHg1e))
                return;
            double sigHg2s = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.Sig_hg_s_2);
            if (Double.IsNaN(sigHg2s))
                return;
            double sigHg2e = row.GetResult(designLoadSet, lcEnum, ResultTypesPSMGrillage.Sig_hg_e_2);
            if (Double.IsNaN(sigHg2e))
                return;
            
            double stress = 0.25 * (sigHg1s + sigHg1e + sigHg2s + sigHg2e);
            lc.AddHgStressLoad(beam.Name, stress);
        }
        
        /// <summary>
        /// Finds compartments whose box, with extents divided by 1000 and widened by 0.001 on each
        /// side, contains the point. One match is returned directly. Several matches are ordered by
        /// Y-Z face area, and the smallest is returned unless it equals otherSideCompartment, in
        /// which case the next is. No match returns an empty string.
        /// </summary>
        private static string GetCompartmentAtPosition(Vector position, Ship ship, string otherSideCompartment)
        {
            if (position == null)
                return "";
            if (ship == null)
                return "";

            DNVRV5CompartmentList compList = ship.Compartments.GetDNVRV5Compartments();
            DNVRV5CompartmentList foundComps = new DNVRV5CompartmentList();

            foreach (DNVRV5CompartmentData comp in compList)
            {
                Vector corner1 = new Vector(comp.MinX / 1000.0 - 0.001, comp.MinY / 1000.0 - 0.001, comp.MinZ / 1000.0 - 0.001);
                Vector corner2 = new Vector(comp.MaxX / 1000.0 + 0.001, comp.MaxY / 1000.0 + 0.001, comp.MaxZ / 1000.0 + 0.001);
                if (position.isInsideBoundingBox(corner1, corner2, 0.0))
                {
                    foundComps.Add(comp);
                }
            }
            string strRet = "";
            if (foundComps.Count == 1)
            {
                strRet = foundComps[0].C_OID;
            }
            else if (foundComps.Count > 1)
            {
                // The pairwise swaps leave the smallest area at index 0 and the next at index 1,
                // which are the only positions read below.
                for (int i = 0; i < foundComps.Count - 1; i++)
                {
                    for (int j = i + 1; j < foundComps.Count; j++)
                    {
                        DNVRV5CompartmentData comp1 = foundComps[i];
                        DNVRV5CompartmentData comp2 = foundComps[j];
                        double areaComp1 = ((comp1.MaxY - comp1.MinY) * (comp1.MaxZ - comp1.MinZ));
                        double areaComp2 = ((comp2.MaxY - comp2.MinY) * (comp2.MaxZ - comp2.MinZ));
                        if (areaComp2 < areaComp1)
                        {
                            foundComps[i] = comp2;
                            foundComps[j] = comp1;
                        }
                    }
                }
                strRet = foundComps[0].C_OID;
                if (!String.IsNullOrEmpty(otherSideCompartment)
                    && otherSideCompartment == strRet)
                {
                    strRet = foundComps[1].C_OID;
                }
            }
            return strRet;
        }

        /// <summary>
        /// Maps a position code to a fixed direction vector, not normalized: bottom (0, 1, -1),
        /// longitudinal bulkhead and superstructure side (0, 1, 0), decks (0, 0, 1), transverse
        /// bulkhead (1, 0, 0). Any other code gives the zero vector.
        /// </summary>
        private static Vector GetP1P2VectorPort(MEnumLevel1 position)
        {
            Vector p1p2VecPort = new Vector(0.0, 0.0, 0.0);
            switch (position)
            {
                case MEnumLevel1.GBOTTOM:
                    p1p2VecPort.y = 1.0;
                    p1p2VecPort.z = -1.0;
                    break;
                case MEnumLevel1.LONGBHD:
                case MEnumLevel1.SUPER_SIDE:
                    p1p2VecPort.y = 1.0;
                    break;
                case MEnumLevel1.WEATHERDECK:
                case MEnumLevel1.INNERDECK:
                    p1p2VecPort.z = 1.0;
                    break;
                case MEnumLevel1.TRANSVBHD:
                    p1p2VecPort.x = 1.0;
                    break;
            }
            return p1p2VecPort;
        }

        /// <summary>
        /// Copies the position vector and flips its y component when the mean of the four stored y
        /// load points is negative: a mean of -3000 turns (0, 1, 0) into (0, -1, 0).
        /// </summary>
        private Vector GetP1P2Vector(PressCalcDS.GrillagePSMRow row)
        {
            if (row == null)
                return null;
            if (row.IsmPositionLev1Null())
                return null;
            if (row.IsmY1_1Null() || row.IsmY1_2Null() || row.IsmY2_1Null() || row.IsmY2_2Null())
                return null;

            Vector p1p2VecPort = GetP1P2VectorPort((MEnumLevel1)row.mPositionLev1);

            if (p1p2VecPort == null)
                return null;

            Vector p1p2Vec = new Vector(p1p2VecPort);
            if ((row.mY1_1 + row.mY1_2 + row.mY2_1 + row.mY2_2) / 4.0 < 0.0)
            {
                p1p2Vec.y = -1.0 * p1p2Vec.y;
            }

            return p1p2Vec;
        }

        /// <summary>
        /// Beams along the stiffener direction are treated only when the static deck load case has
        /// a beam load on them, while beams across it are all treated. The stiffening comes from
        /// input row 0 and defaults to longitudinal.
        /// </summary>
        private static void CalculateLoadBreadths(R3DBModel beamModel, PressCalcDS dataSet, List<R3DBBeam> allBeams)
        {
            if (beamModel == null)
                return;
            if (dataSet == null)
                return;

            List<R3DBBeam> transverseBeams = new List<R3DBBeam>();
            List<R3DBBeam> longitudinalBeams = new List<R3DBBeam>();

            foreach (R3DBBeam beam in allBeams)
            {
                if (!beam.IsLongitudinal)
                {
                    transverseBeams.Add(beam);
                }
                else
                {
                    longitudinalBeams.Add(beam);
                }
            }

            PressCalcDS.InputXMLGrillagePSMRow dataRow
                = (PressCalcDS.InputXMLGrillagePSMRow)dataSet.InputXMLGrillagePSM.Rows[0];
            OrientationStiffeners stiffeningDirection;
            if (dataRow.IsmStiffeningNull())
            {
                stiffeningDirection = OrientationStiffeners.Longitudinal;
            }
            else
            {
                stiffeningDirection = (OrientationStiffeners)dataRow.mStiffening;
            }

            if (stiffeningDirection == OrientationStiffeners.Longitudinal)
            {
                Log.InfoFormat("{0}: Calculating load breadth for {1} transverse beams", System.Reflection.MethodBase.GetCurrentMethod(), transverseBeams.Count);
                CalculateLoadBreadthsTransverseBeams(beamModel, allBeams, transverseBeams, dataSet);

                List<R3DBBeam> longitudinalBeamsWithLoad = new List<R3DBBeam>();
                R3DBLoadCase loadCaseAllDeckLoads = beamModel.GetLoadCase("StaticDeckLoads");
                if (loadCaseAllDeckLoads != null)
                {
                    List<R3DBBeamLoad> beamLoads = loadCaseAllDeckLoads.GetBeamLoads();
                    foreach (R3DBBeamLoad beamLoad in beamLoads)
                    {
                        R3DBBeam beam = beamModel.GetBeam(beamLoad.BeamRef);
                        if ((beam != null) && beam.IsLongitudinal)
                        {
                            longitudinalBeamsWithLoad.Add(beam);
                        }
                    }
                }
                if (longitudinalBeamsWithLoad.Count > 0)
                {
                    Log.InfoFormat("{0}: Calculating load breadth for {1} longitudinal beams", System.Reflection.MethodBase.GetCurrentMethod(), longitudinalBeamsWithLoad.Count);
                    CalculateLoadBreadthsLongitudinalBeams(beamModel, allBeams, longitudinalBeamsWithLoad, dataSet);
                }
                Log.DebugFormat("{0}: Not calculated {1} longitudinal beams with no loads", System.Reflection.MethodBase.GetCurrentMethod(), (longitudinalBeams.Count - longitudinalBeamsWithLoad.Count));
            }
            else
            {
                Log.InfoFormat("{0}: Calculating load breadth for {1} longitudinal beams", System.Reflection.MethodBase.GetCurrentMethod(), longitudinalBeams.Count);
                CalculateLoadBreadthsLongitudinalBeams(beamModel, allBeams, longitudinalBeams, dataSet);

                List<R3DBBeam> transverseBeamsWithLoad = new List<R3DBBeam>();
                R3DBLoadCase loadCaseAllDeckLoads = beamModel.GetLoadCase("StaticDeckLoads");
                if (loadCaseAllDeckLoads != null)
                {
                    List<R3DBBeamLoad> beamLoads = loadCaseAllDeckLoads.GetBeamLoads();
                    foreach (R3DBBeamLoad beamLoad in beamLoads)
                    {
                        R3DBBeam beam = beamModel.GetBeam(beamLoad.BeamRef);
                        if ((beam != null) && !beam.IsLongitudinal)
                        {
                            transverseBeamsWithLoad.Add(beam);
                        }
                    }
                }
                if (transverseBeamsWithLoad.Count > 0)
                {
                    Log.InfoFormat("{0}: Calculating load breadth for {1} transverse beams", System.Reflection.MethodBase.GetCurrentMethod(), transverseBeamsWithLoad.Count);
                    CalculateLoadBreadthsTransverseBeams(beamModel, allBeams, transverseBeamsWithLoad, dataSet);
                }
                Log.DebugFormat("{0}: Not calculating for {1} transverse beams with no loads", System.Reflection.MethodBase.GetCurrentMethod(), (transverseBeams.Count - transverseBeamsWithLoad.Count));
            }
        }

        /// <summary>
        /// For each transverse beam, finds the nearest support on each side in local y. Supports
        /// come from support points on longitudinal beams reached by walking from the end nodes,
        /// and from other transverse beams in the same plane. The load breadth is the mean of the
        /// two side distances, or the one found, times 1000.
        /// </summary>
        private static void CalculateLoadBreadthsTransverseBeams(R3DBModel beamModel, List<R3DBBeam> allBeams,
            List<R3DBBeam> transverseBeams, PressCalcDS dataSet)
        {
            if (beamModel == null)
                return;
            if (dataSet == null)
                return;

            foreach (R3DBBeam currentBeam in transverseBeams)
            {
                bool SpantA = false;
                bool SpantF = false;
                double minSpantA = 0.0;
                double minSpantF = 0.0;

                // Local coordinates put Node1 at the origin with x along the beam's LocalX;
                // distances to supports are measured in local y.
                double currentBeamLength = currentBeam.Node1.distance(currentBeam.Node2);
                LocalSystem panelLocalSystem = new LocalSystem(currentBeam.LocalX, currentBeam.LocalY, currentBeam.LocalZ, currentBeam.Node1);

                PressCalcDS.GrillagePSMRow row = null;
                // A beam without a row is skipped.
                DataRow[] rows = dataSet.GrillagePSM.Select("mBeamId='" + currentBeam.Name.Replace("'", "''") + "'");
                if (rows != null && rows.Length > 0)
                {
                    row = rows[0] as PressCalcDS.GrillagePSMRow;

                    // Bottom rows accept parallel beams up to 2.5 off the plane in local z, other
                    // rows 0.5.
                    double lateralMargin = 0.5;
                    if (row.mPositionLev1 == (short)MEnumLevel1.GBOTTOM)
                    {
                        lateralMargin = 2.5;
                    }

                    List<R3DBBeam> supportPointBeams = new List<R3DBBeam>();

                    //for each direction from each end node of the transverse beam 
                    //(e.g. A, F direction) a boundary beam will be searched for.
                    for (int searchDir = 1; searchDir <= 4; searchDir++)
                    {
                        // Four diagonal walks, two from each end node: along local (2, ±1, 0) from
                        // Node1 and (-2, ±1, 0) from Node2, each following up to 20 connected
                        // beams.
                        R3DBBeam aftBeam = currentBeam;
                        bool passedBhd = false;
                        Vector nextNode = null;
                        Vector direction = null;
                        switch (searchDir)
                        {
                            case 1:
                                nextNode = currentBeam.Node1;
                                direction = new Vector(2.0, 1.0, 0.0);
                                break;
                            case 2:
                                nextNode = currentBeam.Node1;
                                direction = new Vector(2.0, -1.0, 0.0);
                                break;
                            case 3:
                                nextNode = currentBeam.Node2;
                                direction = new Vector(-2.0, 1.0, 0.0);
                                break;
                            case 4:
                                nextNode = currentBeam.Node2;
                                direction = new Vector(-2.0, -1.0, 0.0);
                                break;
                        }
                        Vector globalDirection = new Vector();
                        panelLocalSystem.VectorLocalToGlobal(direction, globalDirection);
                        int maxNumberOfBeamsInDirection = 20;
                        for (int n = 0; aftBeam != null && (n < maxNumberOfBeamsInDirection); n++)
                        {

                            //get (next) beam in parallel direction
                            aftBeam = aftBeam.GetNextBeam(allBeams, nextNode, globalDirection);

                            if (aftBeam != null)
                            {
                                // Longitudinal beams met on the walk are kept as support
                                // candidates, and the first transverse beam after one of them ends
                                // the walk.
                                if (aftBeam.IsLongitudinal)
                                {
                                    passedBhd = true;
                                    supportPointBeams.Add(aftBeam);
                                }
                                else
                                {
                                    if (passedBhd)
                                    {
                                        aftBeam = null;
                                    }
                                }

                                if (aftBeam != null)
                                {
                                    // The walk continues from the far node of the beam just taken.
                                    if (aftBeam.IsNode1(nextNode))
                                    {
                                        nextNode = aftBeam.Node2;
                                    }
                                    else
                                    {
                                        nextNode = aftBeam.Node1;
                                    }
                                }
                            }
                        }
                    }

                    foreach (R3DBSupportPoint supportPoint in beamModel.GetSupportPoints(supportPointBeams))
                    {
                        Vector localSupportPoint = new Vector();
                        panelLocalSystem.PointGlobalToLocal(supportPoint.Position, localSupportPoint);
                        // Support points within 0.1 of the beam's line in local y are ignored.
                        // Negative y counts toward side A and positive toward side F, keeping the
                        // smallest distance on each.
                        if (Math.Abs(localSupportPoint.y) > 0.1)
                        {

                            if (localSupportPoint.y < 0.0)
                            {
                                if (SpantA)
                                {
                                    minSpantA = Math.Min(minSpantA, Math.Abs(localSupportPoint.y));
                                }
                                else
                                {
                                    minSpantA = Math.Abs(localSupportPoint.y);
                                    SpantA = true;
                                }
                            }
                            else
                            {
                                if (SpantF)
                                {
                                    minSpantF = Math.Min(minSpantF, localSupportPoint.y);
                                }
                                else
                                {
                                    minSpantF = localSupportPoint.y;
                                    SpantF = true;
                                }
                            }
                        }
                    } // endForeach

                    //Find plate bhd between hull as support point
                    foreach (R3DBBeam panelBeam in transverseBeams)
                    {
                        if (currentBeam != panelBeam)
                        {
                            Vector panelBeamNode1 = new Vector();
                            Vector panelBeamNode2 = new Vector();
                            panelLocalSystem.PointGlobalToLocal(panelBeam.Node1, panelBeamNode1);
                            panelLocalSystem.PointGlobalToLocal(panelBeam.Node2, panelBeamNode2);
                            // A parallel beam counts when both its nodes lie within the lateral
                            // margin in local z and it overlaps the beam by more than 0.1 along
                            // local x. Its distance is its local y interpolated at the beam's
                            // mid-length.
                            if ((Math.Abs(panelBeamNode1.z) < lateralMargin) && (Math.Abs(panelBeamNode2.z) < lateralMargin) &&
                                (UtilityMethods.GetOverlapLength(0.0, currentBeamLength, panelBeamNode1.x, panelBeamNode2.x) > 0.1))
                            {
                                double panelDist = UtilityMethods.InterpolateValue(
                                    panelBeamNode1.x, panelBeamNode2.x,
                                    panelBeamNode1.y, panelBeamNode2.y,
                                    currentBeamLength/2.0);

                                // Distances within 0.1 of zero are ignored.
                                if (panelDist < -0.1)
                                {
                                    if (SpantA)
                                    {
                                        minSpantA = Math.Min(minSpantA, Math.Abs(panelDist));
                                    }
                                    else
                                    {
                                        minSpantA = Math.Abs(panelDist);
                                        SpantA = true;
                                    }
                                }
                                else if (panelDist > 0.1)
                                {
                                    if (SpantF)
                                    {
                                        minSpantF = Math.Min(minSpantF, panelDist);
                                    }
                                    else
                                    {
                                        minSpantF = panelDist;
                                        SpantF = true;
                                    }
                                }
                            }
                        } // end if
                    } // end foreach     

                    if ((SpantF | SpantA))
                    {
                        double loadBreadth = 0.0;
                        if (SpantF & SpantA)
                        {
                            // For example, 0.8 on side F and 0.6 on side A give 0.7, stored as
                            // 700.
                            loadBreadth = (minSpantF + minSpantA) / 2.0;
                        }
                        else if (SpantF)
                        {
                            loadBreadth = minSpantF;
                        }
                        else
                        {
                            loadBreadth = minSpantA;
                        }

                        // An existing positive breadth, such as one taken from the model's load
                        // width, is kept.
                        if (row.IsmLoadBreadthNull() || (row.mLoadBreadth <= 0.0))
                        {
                            row.mLoadBreadth = Math.Round(loadBreadth * 1000, 0, MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same search as for transverse beams with the roles swapped: the walks collect transverse
        /// beams as support candidates, and other longitudinal beams act as parallel supports.
        /// </summary>
        private static void CalculateLoadBreadthsLongitudinalBeams(R3DBModel beamModel, List<R3DBBeam> allBeams,
            List<R3DBBeam> longitudinalBeams, PressCalcDS dataSet)
        {
            if (beamModel == null)
                return;
            if (dataSet == null)
                return;

            foreach (R3DBBeam currentBeam in longitudinalBeams)
            {
                bool SpantA = false;
                bool SpantF = false;
                double minSpantA = 0.0;
                double minSpantF = 0.0;

                double currentBeamLength = currentBeam.Node1.distance(currentBeam.Node2);
                LocalSystem panelLocalSystem = new LocalSystem(currentBeam.LocalX, currentBeam.LocalY, currentBeam.LocalZ, currentBeam.Node1);

                PressCalcDS.GrillagePSMRow row = null;
                DataRow[] rows = dataSet.GrillagePSM.Select("mBeamId='" + currentBeam.Name.Replace("'", "''") + "'");
                if (rows != null && rows.Length > 0)
                {
                    row = rows[0] as PressCalcDS.GrillagePSMRow;

                    double lateralMargin = 0.5;
                    if (row.mPositionLev1 == (short)MEnumLevel1.GBOTTOM)
                    {
                        lateralMargin = 2.5;
                    }

                    List<R3DBBeam> supportPointBeams = new List<R3DBBeam>();

                    //for each direction from each end node of the longitudinal beam 
                    //(e.g. A, F direction) a boundary beam will be searched for.
                    for (int searchDir = 1; searchDir <= 4; searchDir++)
                    {
                        R3DBBeam aftBeam = currentBeam;
                        bool passedBhd = false;
                        Vector nextNode = null;
                        Vector direction = null;
                        switch (searchDir)
                        {
                            case 1:
                                nextNode = currentBeam.Node1;
                                direction = new Vector(2.0, 1.0, 0.0);
                                break;
                            case 2:
                                nextNode = currentBeam.Node1;
                                direction = new Vector(2.0, -1.0, 0.0);
                                break;
                            case 3:
                                nextNode = currentBeam.Node2;
                                direction = new Vector(-2.0, 1.0, 0.0);
                                break;
                            case 4:
                                nextNode = currentBeam.Node2;
                                direction = new Vector(-2.0, -1.0, 0.0);
                                break;
                        }
                        Vector globalDirection = new Vector();
                        panelLocalSystem.VectorLocalToGlobal(direction, globalDirection);
                        int maxNumberOfBeamsInDirection = 20;
                        for (int n = 0; aftBeam != null && (n < maxNumberOfBeamsInDirection); n++)
                        {

                            //get (next) beam in parallel direction
                            aftBeam = aftBeam.GetNextBeam(allBeams, nextNode, globalDirection);

                            if (aftBeam != null)
                            {
                                if (!aftBeam.IsLongitudinal)
                                {
                                    passedBhd = true;
                                    supportPointBeams.Add(aftBeam);
                                }
                                else
                                {
                                    if (passedBhd)
                                    {
                                        aftBeam = null;
                                    }
                                }

                                if (aftBeam != null)
                                {
                                    if (aftBeam.IsNode1(nextNode))
                                    {
                                        nextNode = aftBeam.Node2;
                                    }
                                    else
                                    {
                                        nextNode = aftBeam.Node1;
                                    }
                                }
                            }
                        }
                    }

                    foreach (R3DBSupportPoint supportPoint in beamModel.GetSupportPoints(supportPointBeams))
                    {
                        Vector localSupportPoint = new Vector();
                        panelLocalSystem.PointGlobalToLocal(supportPoint.Position, localSupportPoint);
                        if (Math.Abs(localSupportPoint.y) > 0.1)
                        {

                            if (localSupportPoint.y < 0.0)
                            {
                                if (SpantA)
                                {
                                    minSpantA = Math.Min(minSpantA, Math.Abs(localSupportPoint.y));
                                }
                                else
                                {
                                    minSpantA = Math.Abs(localSupportPoint.y);
                                    SpantA = true;
                                }
                            }
                            else
                            {
                                if (SpantF)
                                {
                                    minSpantF = Math.Min(minSpantF, localSupportPoint.y);
                                }
                                else
                                {
                                    minSpantF = localSupportPoint.y;
                                    SpantF = true;
                                }
                            }
                        }
                    } // endForeach

                    //Find plate bhd between hull as support point
                    foreach (R3DBBeam panelBeam in longitudinalBeams)
                    {
                        if (currentBeam != panelBeam)
                        {
                            Vector panelBeamNode1 = new Vector();
                            Vector panelBeamNode2 = new Vector();
                            panelLocalSystem.PointGlobalToLocal(panelBeam.Node1, panelBeamNode1);
                            panelLocalSystem.PointGlobalToLocal(panelBeam.Node2, panelBeamNode2);
                            if ((Math.Abs(panelBeamNode1.z) < lateralMargin) && (Math.Abs(panelBeamNode2.z) < lateralMargin) &&
                                (UtilityMethods.GetOverlapLength(0.0, currentBeamLength, panelBeamNode1.x, panelBeamNode2.x) > 0.1))
                            {
                                double panelDist = UtilityMethods.InterpolateValue(
                                    panelBeamNode1.x, panelBeamNode2.x,
                                    panelBeamNode1.y, panelBeamNode2.y,
                                    currentBeamLength/2.0);

                                // Unlike the transverse version there is no 0.1 band here:
                                // negative distances go to side A, and zero or positive ones to
                                // side F.
                                if (panelDist < 0.0)
                                {
                                    if (SpantA)
                                    {
                                        minSpantA = Math.Min(minSpantA, Math.Abs(panelDist));
                                    }
                                    else
                                    {
                                        minSpantA = Math.Abs(panelDist);
                                        SpantA = true;
                                    }
                                }
                                else
                                {
                                    if (SpantF)
                                    {
                                        minSpantF = Math.Min(minSpantF, panelDist);
                                    }
                                    else
                                    {
                                        minSpantF = panelDist;
                                        SpantF = true;
                                    }
                                }
                            }
                        } // end if
                    } // end foreach     

                    if ((SpantF | SpantA))
                    {
                        double loadBreadth = 0.0;
                        if (SpantF & SpantA)
                        {
                            loadBreadth = (minSpantF + minSpantA) / 2.0;
                        }
                        else if (SpantF)
                        {
                            loadBreadth = minSpantF;
                        }
                        else
                        {
                            loadBreadth = minSpantA;
                        }

                        if (row.IsmLoadBreadthNull() || (row.mLoadBreadth <= 0.0))
                        {
                            row.mLoadBreadth = Math.Round(loadBreadth * 1000, 0, MidpointRounding.AwayFromZero);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the P2-side flange corrosion addition to the smaller of the thickness-based cap
        /// from tcMax and the plate additions for compartments 2 and 3 plus 0.5. With additions of
        /// 1.0 and 1.5 and a 10 mm flange that is min(2.0, 3.0) = 2.0.
        /// </summary>
        private void CalculateCorrosionAdditions(Ship shipHM, PressCalcDS.GrillagePSMRow row, R3DBBeam beam)
        {
            if (shipHM == null)
                return;

            if (row == null)
                return;

            if (beam == null)
                return;

            // Rows without a position are treated as bottom for the direction and the plate flags.
            MEnumLevel1 positionLev1 = MEnumLevel1.GBOTTOM;
            if (!row.IsmPositionLev1Null())
            {
                positionLev1 = (MEnumLevel1)row.mPositionLev1;
            }
            Vector p1p2VecPort = GetP1P2VectorPort(positionLev1);

            CSRCompartmentTypeEnum comp1Type = CSRCompartmentTypeEnum.Other;
            if (!row.IsmComp1OIDNull())
            {
                DNVRV5CompartmentData comp = shipHM.Compartments.GetDNVRV5CompartmentDataFromOID(row.mComp1OID);
                if (comp != null)
                    comp1Type = comp.Type;
            }
            // Compartment 2 is taken as a ballast water tank when the position has no second
            // compartment, as Other when it has one but the OID is unknown, and otherwise as the
            // type found.
            CSRCompartmentTypeEnum comp2Type = CSRCompartmentTypeEnum.BallastWaterTank;
            IsComp2ApplicableConverter cnvt = new IsComp2ApplicableConverter();
            if ((bool)cnvt.Convert((int)positionLev1, null, null, null))
            {
                comp2Type = CSRCompartmentTypeEnum.Other;
                if (!row.IsmComp2OIDNull())
                {
                    DNVRV5CompartmentData comp = shipHM.Compartments.GetDNVRV5CompartmentDataFromOID(row.mComp2OID);
                    if (comp != null)
                        comp2Type = comp.Type;
                }
            }
            // Compartment 3 falls back to compartment 1's type.
            CSRCompartmentTypeEnum comp3Type = comp1Type;
            if (!row.IsmComp3OIDNull())
            {
                DNVRV5CompartmentData comp = shipHM.Compartments.GetDNVRV5CompartmentDataFromOID(row.mComp3OID);
                if (comp != null)
                    comp3Type = comp.Type;
            }
            // Plate additions: compartment 2 with bottom and inner-deck flags from the position,
            // compartment 3 with both flags off.
            double corrAddPlate1 = this.ruleCalc.CalculateCorrosionAdditionPlate(shipHM, comp2Type,
                (positionLev1 == MEnumLevel1.GBOTTOM), (positionLev1 == MEnumLevel1.INNERDECK));
            double corrAddPlate3 = this.ruleCalc.CalculateCorrosionAdditionPlate(shipHM, comp3Type,
                false, false);

            row.mCorrAddFlange_2 = Math.Min(tcMax(beam.GetFlangeThicknessP2Side(p1p2VecPort) * 1000.0),
                corrAddPlate1 + corrAddPlate3 + 0.5);
        }

        /// <summary>
        /// Adds 0.5 for every step of 2.25, starting at 1, while still below the thickness. For 10
        /// the steps are 1, 3.25, 5.5 and 7.75, so the result is 2.0; a thickness of 1 or less
        /// gives 0.
        /// </summary>
        private static double tcMax(double t_n50)
        {
            double ret = 0.0;
            for (double t = 1; t < t_n50; t += 2.25)
            {
                ret += 0.5;
            }
            return ret;
        }

        /// <summary>
        /// Beams crossing the stiffener direction each get up to two panels, one on each side,
        /// built against the other crossing beams and all load beams, and the panels are added to
        /// the model.
        /// </summary>
        private void CreateBucklingPanels(R3DBModel beamModel, OrientationStiffeners stiffening)
        {
            if (beamModel == null)
                return;

            // Uses the same beam selection as the import, so panels exist only for load beams.
            List<R3DBBeam> loadBeams = GetBeamsForLoad(beamModel);

            List<R3DBBeam> transverseBeams = new List<R3DBBeam>();

            foreach (R3DBBeam beam in loadBeams)
            {
                // A crossing beam is transverse under longitudinal stiffening and longitudinal
                // under transverse stiffening.
                if ((!beam.IsLongitudinal && stiffening == OrientationStiffeners.Longitudinal)
                    ||
                    (beam.IsLongitudinal && stiffening == OrientationStiffeners.Transverse))
                {
                    transverseBeams.Add(beam);
                }
            }

            foreach (R3DBBeam currentBeam in transverseBeams)
            {
                BucklingPanel generatedPanelNegSide;
                BucklingPanel generatedPanelPosSide;

                CreateBucklingPanels(currentBeam, transverseBeams, loadBeams, stiffening,
                    out generatedPanelNegSide, out generatedPanelPosSide);

                if (generatedPanelNegSide != null)
                    beamModel.AddBucklingPanel(generatedPanelNegSide);

                if (generatedPanelPosSide != null)
                    beamModel.AddBucklingPanel(generatedPanelPosSide);

            }
        }

        /// <summary>
        /// Finds the nearest crossing beam in the same plane on each side of the current beam. For
        /// each one found, it walks from both end nodes toward it, collecting stiffeners met on the
        /// way as perpendicular beams and crossing beams met after the first stiffener as parallel
        /// beams. Each panel is built from the current beam, the parallel beams and the start and
        /// end perpendicular lists.
        /// </summary>
        private void CreateBucklingPanels(R3DBBeam currentBeam, List<R3DBBeam> sameDirectionBeams, List<R3DBBeam> allBeams, OrientationStiffeners stiffening,
            out BucklingPanel panelNegSide, out BucklingPanel panelPosSide)
        {
            panelNegSide = null;
            panelPosSide = null;

            if (currentBeam == null)
                return;

            if (allBeams == null)
                return;

            R3DBBeam M915 = null;//closest beam on negative side
            R3DBBeam P915 = null;//closest beam on positive side
            double minSpantA = 0.0;
            double minSpantF = 0.0;
            double overlapA = 0.0;
            double overlapF = 0.0;

            // A margin of 0.5 in local z decides whether a parallel beam lies in the same plane.
            double margin915 = 0.5;
            double currentBeamLength = currentBeam.Node1.distance(currentBeam.Node2);
            LocalSystem panelLocalSystem = new LocalSystem(currentBeam.LocalX, currentBeam.LocalY, currentBeam.LocalZ, currentBeam.Node1);

            foreach (R3DBBeam panelBeam in sameDirectionBeams)
            {
                // Do not take the local beam
                if (currentBeam == panelBeam)
                {
                    continue;
                }

                Vector panelBeamNode1 = new Vector();
                Vector panelBeamNode2 = new Vector();
                panelLocalSystem.PointGlobalToLocal(panelBeam.Node1, panelBeamNode1);
                panelLocalSystem.PointGlobalToLocal(panelBeam.Node2, panelBeamNode2);
                double overlap = UtilityMethods.GetOverlapLength(0.0, currentBeamLength, panelBeamNode1.x, panelBeamNode2.x);
                // The same-plane test also needs more than 0.1 of overlap; the distance is
                // interpolated at mid-length.
                if ((Math.Abs(panelBeamNode1.z) < margin915) && (Math.Abs(panelBeamNode2.z) < margin915) &&
                    (overlap > 0.1))
                {
                    //Interpolation to middle of beam
                    double panelDist = UtilityMethods.InterpolateValue(
                        panelBeamNode1.x, panelBeamNode2.x,
                        panelBeamNode1.y, panelBeamNode2.y,
                        currentBeamLength/2.0);

                    // Negative local y is the negative side; zero and above is the positive side.
                    if (panelDist < 0.0)
                    {
                        if (M915 != null)
                        {
                            // Nearer beams win, and a beam within 0.1 of the current best wins if
                            // it overlaps more.
                            if (Math.Abs(panelDist) < minSpantA
                                || (Math.Abs(Math.Abs(panelDist) - minSpantA) < 0.1 && overlap > overlapA))
                            {
                                minSpantA = Math.Abs(panelDist);
                                overlapA = overlap;
                                M915 = panelBeam;
                            }
                        }
                        else
                        {
                            minSpantA = Math.Abs(panelDist);
                            overlapA = overlap;
                            M915 = panelBeam;
                        }
                    }
                    else
                    {
                        if (P915 != null)
                        {
                            if (panelDist < minSpantF
                                || (Math.Abs(Math.Abs(panelDist) - minSpantF) < 0.1 && overlap > overlapF))
                            {
                                minSpantF = Math.Min(minSpantF, panelDist);
                                overlapF = overlap;
                                P915 = panelBeam;
                            }
                        }
                        else
                        {
                            minSpantF = panelDist;
                            overlapF = overlap;
                            P915 = panelBeam;
                        }
                    }
                }
            }

            Vector lpt2 = null;
            Vector lpt2Global = null;
            Vector scanpoint = null;

            R3DBBeam scanBeam = null;
            R3DBBeam tBeam = null;
            double panelSide = 1.0;

            // Pass 1 builds the negative-side panel, pass 2 the positive-side one.
            for (int mainDirection = 1; mainDirection <= 2; mainDirection++)
            {
                switch (mainDirection)
                {
                    case 1:
                        tBeam = M915;
                        panelSide = -1.0;
                        break;
                    case 2:
                        tBeam = P915;
                        panelSide = 1.0;
                        break;
                }
                if (tBeam != null)
                {
                    // The opposite panel beam always starts the parallel list, so the list is
                    // never empty below.
                    List<R3DBBeam> pBIG = new List<R3DBBeam>();
                    if (tBeam != null)
                    {
                        pBIG.Add(tBeam);
                    }

                    List<R3DBBeam> pBBig = new List<R3DBBeam>();
                    List<R3DBBeam> pFBig = new List<R3DBBeam>();

                    double directionSign = 1.0;
                    List<R3DBBeam> currentBeamList = null;

                    //for each end node of the current beam, beams towards the opposite panel beam are collected
                    for (int searchDir = 1; searchDir <= 2; searchDir++)
                    {
                        switch (searchDir)
                        {
                            case 1:
                                directionSign = 1.0;
                                currentBeamList = pBBig;
                                scanpoint = currentBeam.Node1;
                                break;
                            case 2:
                                directionSign = -1.0;
                                currentBeamList = pFBig;
                                scanpoint = currentBeam.Node2;
                                break;
                        }

                        // The walk direction is local (±2, side, 0): forward from Node1 and
                        // backward from Node2, toward the chosen side.
                        lpt2 = new Vector(directionSign * 2.0, panelSide * 1.0, 0.0);
                        lpt2Global = new Vector();
                        panelLocalSystem.VectorLocalToGlobal(lpt2, lpt2Global);

                        scanBeam = currentBeam;
                        int n = 0;
                        List<R3DBBeam> scannedBeams = new List<R3DBBeam>();
                        // Stops on reaching the opposite panel beam, when there is no next beam,
                        // or after 30 steps. Scanned beams are used only if the opposite beam was
                        // reached.
                        for (; scanBeam != null && (scanBeam != tBeam && n < 30); n++)
                        {
                            if (scanBeam != currentBeam)
                            {
                                if (scanBeam.IsNode1(scanpoint))
                                {
                                    scanpoint = scanBeam.Node2;
                                }
                                else
                                {
                                    scanpoint = scanBeam.Node1;
                                }
                            }

                            scanBeam = scanBeam.GetNextBeam(allBeams, scanpoint, lpt2Global);
                            if (scanBeam != null && scanBeam != tBeam)
                            {
                                scannedBeams.Add(scanBeam);
                            }
                        }

                        if (tBeam != null && scanBeam == tBeam)
                        {
                            foreach (R3DBBeam scannedBeam in scannedBeams)
                            {
                                // Stiffeners go to this end's perpendicular list; crossing beams
                                // met after at least one stiffener are added as parallel beams.
                                if (stiffening == OrientationStiffeners.Longitudinal)
                                {
                                    if (scannedBeam.IsLongitudinal)
                                    {
                                        currentBeamList.Add(scannedBeam);
                                    }
                                    else if (currentBeamList.Count > 0)
                                    {
                                        pBIG.Add(scannedBeam);
                                    }
                                }
                                else if (!scannedBeam.IsLongitudinal)
                                {
                                    currentBeamList.Add(scannedBeam);
                                }
                                else if (currentBeamList.Count > 0)
                                {
                                    pBIG.Add(scannedBeam);
                                }
                            }
                        }
                    }

                    // Extend the parallel beams backwards when no perpendicular beams were found at the start
                    if (pBBig.Count <= 0)
                    {
                        // Starts from the parallel beam end with the smallest local x and follows
                        // same-direction beams backward, up to 30 steps.
                        R3DBBeam startBeam = null;
                        Vector minLocalPoint = null;
                        foreach (R3DBBeam parallelBeam in pBIG)
                        {
                            Vector node1Local = new Vector();
                            Vector node2Local = new Vector();
                            panelLocalSystem.PointGlobalToLocal(parallelBeam.Node1, node1Local);
                            panelLocalSystem.PointGlobalToLocal(parallelBeam.Node2, node2Local);
                            if (minLocalPoint == null || node1Local.x < minLocalPoint.x)
                            {
                                minLocalPoint = node1Local;
                                startBeam = parallelBeam;
                            }
                            if (minLocalPoint == null || node2Local.x < minLocalPoint.x)
                            {
                                minLocalPoint = node2Local;
                                startBeam = parallelBeam;
                            }
                        }
                        // Backward extension runs only while the parallel beams start after the
                        // current beam's Node1.
                        if (minLocalPoint.x > 0.0)
                        {
                            Vector backwardDirection = new Vector(currentBeam.Node2, currentBeam.Node1);
                            for (int n = 0; minLocalPoint.x > 0.0 && (startBeam != null && n < 30); n++)
                            {
                                Vector globalPoint = new Vector();
                                panelLocalSystem.PointLocalToGlobal(minLocalPoint, globalPoint);
                                startBeam = startBeam.GetNextBeam(sameDirectionBeams, globalPoint, backwardDirection);
                                if (startBeam != null)
                                {
                                    pBIG.Add(startBeam);
                                    Vector node1Local = new Vector();
                                    Vector node2Local = new Vector();
                                    panelLocalSystem.PointGlobalToLocal(startBeam.Node1, node1Local);
                                    panelLocalSystem.PointGlobalToLocal(startBeam.Node2, node2Local);
                                    if (node1Local.x < minLocalPoint.x)
                                    {
                                        minLocalPoint = node1Local;
                                    }
                                    if (node2Local.x < minLocalPoint.x)
                                    {
                                        minLocalPoint = node2Local;
                                    }
                                }
                            }
                        }
                    }

                    // Extend the parallel beams forwards when no perpendicular beams were found at the end
                    if (pFBig.Count <= 0 && pBIG.Count > 0)
                    {
                        // Forward counterpart: follows same-direction beams from the largest local
                        // x until it reaches the current beam's length.
                        R3DBBeam endBeam = null;
                        Vector maxLocalPoint = null;
                        foreach (R3DBBeam parallelBeam in pBIG)
                        {
                            Vector node1Local = new Vector();
                            Vector node2Local = new Vector();
                            panelLocalSystem.PointGlobalToLocal(parallelBeam.Node1, node1Local);
                            panelLocalSystem.PointGlobalToLocal(parallelBeam.Node2, node2Local);
                            if (maxLocalPoint == null || node1Local.x > maxLocalPoint.x)
                            {
                                maxLocalPoint = node1Local;
                                endBeam = parallelBeam;
                            }
                            if (maxLocalPoint == null || node2Local.x > maxLocalPoint.x)
                            {
                                maxLocalPoint = node2Local;
                                endBeam = parallelBeam;
                            }
                        }
                        if (maxLocalPoint.x < currentBeam.Length)
                        {
                            Vector forwardDirection = new Vector(currentBeam.Node1, currentBeam.Node2);
                            for (int n = 0; maxLocalPoint.x < currentBeam.Length && (endBeam != null && n < 30); n++)
                            {
                                Vector globalPoint = new Vector();
                                panelLocalSystem.PointLocalToGlobal(maxLocalPoint, globalPoint);
                                endBeam = endBeam.GetNextBeam(sameDirectionBeams, globalPoint, forwardDirection);
                                if (endBeam != null)
                                {
                                    pBIG.Add(endBeam);
                                    Vector node1Local = new Vector();
                                    Vector node2Local = new Vector();
                                    panelLocalSystem.PointGlobalToLocal(endBeam.Node1, node1Local);
                                    panelLocalSystem.PointGlobalToLocal(endBeam.Node2, node2Local);
                                    if (node1Local.x > maxLocalPoint.x)
                                    {
                                        maxLocalPoint = node1Local;
                                    }
                                    if (node2Local.x > maxLocalPoint.x)
                                    {
                                        maxLocalPoint = node2Local;
                                    }
                                }
                            }
                        }
                    }

                    switch (mainDirection)
                    {
                        case 1:
                            panelNegSide = new BucklingPanel(currentBeam, pBIG, pBBig, pFBig);
                            break;
                        case 2:
                            panelPosSide = new BucklingPanel(currentBeam, pBIG, pBBig, pFBig);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Lists the load case references of the response cases stored in input row 1; empty unless
        /// the table has exactly two rows.
        /// </summary>
        internal List<string> GetResultCases(PressCalcDS dataSet)
        {
            List<string> retVal = new List<string>();
            if (dataSet == null)
            {
                return retVal;
            }

            Nauticus.Hull.R3DB.R3DBModel responseModel = new Nauticus.Hull.R3DB.R3DBModel("");
            if (dataSet.InputXMLGrillagePSM.Rows.Count == 2)
            {
                PressCalcDS.InputXMLGrillagePSMRow row2 = (dataSet.InputXMLGrillagePSM.Rows[1]) as PressCalcDS.InputXMLGrillagePSMRow;
                if (!row2.IsmXMLStringNull())
                {
                    responseModel.ReadXML(row2.mXMLString, null);
                }
                foreach (R3DBResponseCase response in responseModel.GetResponseCases())
                {
                    retVal.Add(response.LoadCaseDescriptionRef);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Splits a result case name at commas. The last part, with leading spaces removed and
        /// hyphens turned into underscores, is parsed as the load case, and the other parts
        /// rejoined with commas form the design load set. 'TK-1, Static' gives TK-1 and Static, and
        /// 'A,B, Static' gives A,B. Returns false when there is no comma or the load case does not
        /// parse.
        /// </summary>
        private static bool GetDesignLoadSetAndLoadCase(string resultCase, out string designLoadSet,
            out CSRHLoadCaseEnum loadCase)
        {
            bool retVal = false;
            designLoadSet = "";
            loadCase = CSRHLoadCaseEnum.Static;
            if (String.IsNullOrEmpty(resultCase))
            {
                return false;
            }
            char[] charSeparators = new char[] { ',' };
            char[] whiteChar = new char[] { ' ' };
            string[] sa = resultCase.Split(charSeparators);
            if (sa != null && sa.Length >= 2)
            {
                designLoadSet = sa[0];
                for (int i = 1; i < sa.Length - 1; i++)
                {
                    designLoadSet += ',' + sa[i];
                }
                // Enum.TryParse also accepts numeric strings.
                retVal = Enum.TryParse<CSRHLoadCaseEnum>(sa[sa.Length-1].TrimStart(whiteChar).Replace( '-', '_'), out loadCase);
            }
            return retVal;
        }

        /// <summary>
        /// Collects beams by position code, then adds beams found by load description only when
        /// they carry no positive position code, so a beam with a code is not listed twice.
        /// </summary>
        private static List<R3DBBeam> GetBeamsForLoad(R3DBModel beamModel)
        {
            List<R3DBBeam> retList = new List<R3DBBeam>();
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.GBOTTOM));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.LONGBHD));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.TRANSVBHD));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.WEATHERDECK));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.INNERDECK));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.SUPER_SIDE));
            retList.AddRange(beamModel.GetBeams((int)MEnumLevel1.Undefined));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_ExternalShell"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_LBhd"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_TBhd"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_ExtDeck"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_IntDeck"));
            AddBeamsIfNotYetAdded(ref retList, beamModel.GetBeams("ForLoad_SuperstrSide"));

            return retList;
        }

        private static void AddBeamsIfNotYetAdded(ref List<R3DBBeam> beams, List<R3DBBeam> newBeams)
        {
            foreach (R3DBBeam beam in newBeams)
            {
                if (beam.PositionCode <= 0)
                {
                    beams.Add(beam);
                }
            }
        }

        /// <summary>
        /// Only an Undefined default is refined: a positive beam code wins, otherwise the
        /// description maps to a position. Plain ForLoad and unknown descriptions keep Undefined.
        /// </summary>
        private static MEnumLevel1 GetPositionCode(R3DBBeam beam, MEnumLevel1 defaultCode)
        {
            MEnumLevel1 positionCode = defaultCode;
            if (defaultCode == MEnumLevel1.Undefined)
            {
                if (beam.PositionCode > 0)
                {
                    positionCode = (MEnumLevel1)beam.PositionCode;
                }
                else
                {
                    switch (beam.Description)
                    {
                        case "ForLoad":
                            positionCode = defaultCode;
                            break;
                        case "ForLoad_ExternalShell":
                            positionCode = MEnumLevel1.GBOTTOM;
                            break;
                        case "ForLoad_LBhd":
                            positionCode = MEnumLevel1.LONGBHD;
                            break;
                        case "ForLoad_TBhd":
                            positionCode = MEnumLevel1.TRANSVBHD;
                            break;
                        case "ForLoad_ExtDeck":
                            positionCode = MEnumLevel1.WEATHERDECK;
                            break;
                        case "ForLoad_IntDeck":
                            positionCode = MEnumLevel1.INNERDECK;
                            break;
                        case "ForLoad_SuperstrSide":
                            positionCode = MEnumLevel1.SUPER_SIDE;
                            break;
                    }
                }
            }

            return positionCode;
        }

    }
}
