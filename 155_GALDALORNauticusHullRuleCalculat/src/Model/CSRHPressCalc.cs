/*
 * Computes design pressures at one point of a CSR-H hull, stored as a row of the PressCalc table,
 * and writes the largest pressures and their load references back into that row. Execute checks
 * the row's cross-section inputs, builds compartment data for the compartments on each side of the
 * point, clears old results, and then runs either every load scenario (scenario 0) or the chosen
 * one. Each scenario goes through PressureCalculation and PressureForLoadScenario to
 * PressureCalcForCompartment, which hands the work to the shared CSRHRuleCalc and records a
 * sub-result for each loading condition and load case. Bit 1 of CalcMode enables the scenario
 * path, and bit 2 enables the LSM path. Exceptions are caught and turned into NaN results with a
 * message in the row.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

using System;
using System.Collections.Generic;
using System.Data;

using Enums = GALDALOR.Nauticus.Hull.CsisModel.Enums;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Calculation class for pressure/stress for CSR-H (operational)
    /// </summary>
    public class CSRHPressCalc : PressureFromLsm
    {
        /// <summary>
        /// Set by the client constructor, or created on the first Execute from the ship's rule
        /// edition; every per-case pressure and moment call goes through it.
        /// </summary>
        private CSRHRuleCalc ruleCalc;

        /// <summary>
        /// Leaves ruleCalc null; Execute creates it before any calculation.
        /// </summary>
        public CSRHPressCalc() { }

        public CSRHPressCalc(RuleInprocClient ruleClient)
        {
            this.ruleCalc = new CSRHRuleCalc() { RuleClient = ruleClient };
        }

        public override string TableName
        {
            get { return "PressCalc"; }
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so failInfo holds at most one
        /// message; true is returned only when no message was set. Select() with no filter returns
        /// every row, so a length of 0 means an empty table.
        /// </summary>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            failInfo = string.Empty;

            if (ship == null)
                failInfo = "Vessel is undefined.";
            else if (!ship.ShipData.IsCSR_H())
                failInfo = "Vessel is not CSR-H.";
            else if (ship.CompAndLoads.DataSet.CCompartmentTable == null || ship.CompAndLoads.DataSet.CCompartmentTable.Select().Length == 0)
                failInfo = "Vessel has no compartments.";
            else if (ship.CompAndLoads.DataSet.CCompLoadTable == null || ship.CompAndLoads.DataSet.CCompLoadTable.Select().Length == 0)
                failInfo = "Vessel has no compartment loads.";
            else if (ship.CompAndLoads.DataSet.CLoadConditionTable == null || ship.CompAndLoads.DataSet.CLoadConditionTable.Select().Length == 0)
                failInfo = "Vessel has no Load Conditions.";

            CalcBase.Log.DebugFormat("{0} failInfor = {1}", System.Reflection.MethodBase.GetCurrentMethod(), failInfo);

            return failInfo == string.Empty;
        }

        /// <summary>
        /// Execute CSRH pressure calculation for input datarow
        /// </summary>
        /// <param name="datarow">DataRow of PressCalcTable in the dataset PressCalcDS</param>
        /// <returns></returns>
        public override bool Execute(DataRow datarow)
        {
            CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());

            // A row of any other table fails the cast, and false is returned before anything in it
            // is cleared or written.
            PressCalcDS.PressCalcRow row = datarow as PressCalcDS.PressCalcRow;
            if (row == null)
                return false;

            if (this.ruleCalc == null)
            {
                // Lazy creation for instances built with the parameterless constructor, using the
                // rule edition from ShipHM.
                this.ruleCalc = new CSRHRuleCalc() { RuleClient = CSRHRuleCalc.MakeRuleClient(ShipHM.ApplicableRules.RuleEdition) };
            }

            try
            {
                // This check sits inside the try, so a missing ship is reported through the row's
                // info field by the catch block and does not reach the caller.
                if (this.Ship == null)
                    throw new ApplicationException("Can't calculate pressure before Ship is defined.");

                // A fresh Ship wrapper is built and initialised on every call, before any step
                // that reads it.
                Ship theShip = new Ship() { CsisShip = this.Ship };
                theShip.Init();

                // Runs before the pressure work; PressureCalcForCompartment later reads
                // BreadthInWaterline from the same data set. mXPos is read here through the
                // untyped indexer as a string.
                SetBreathAtWaterLine((string)row["mXPos"], theShip, row.Table.DataSet as PressCalcDS);

                // Ref 4.4.1.6 a)
                row.mZInnerBottom_CL = HullGirderProperties.ZInnerBottom_CL(this.Ship, row.mXPosMM);

                // Exposed-deck points need deck corner coordinates, and non-tankers also need the
                // inner bottom Z. Both corner values must lie between 1 and 100 m, so a
                // yDeckCorner of 0.5 throws "yDeckCorner is wrong: 0.5 meters".
                if (PcUtils.IsExposedDeck((GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1)row.mPositionLev1, 0))
                {
                    if (this.Ship.ShipData.IsTanker())
                    {
                        if (row.IsmYDeckCornerNull() || row.IsmZDeckCornerNull())
                            throw new Exception("Missing cross section data.");
                    }
                    else if (row.IsmZInnerBottom_CLNull() || row.IsmYDeckCornerNull() || row.IsmZDeckCornerNull())
                        throw new Exception("Missing cross section data.");

                    if (row.mYDeckCorner > 100 || row.mYDeckCorner < 1)
                        throw new Exception("yDeckCorner is wrong: " + row.mYDeckCorner + " meters");
                    if (row.mZDeckCorner > 100 || row.mZDeckCorner < 1)
                        throw new Exception("zDeckCorner is wrong: " + row.mZDeckCorner + " meters");
                }

                if (row.mPositionLev1 == 154)  //MEnumLevel1.transom
                {
                    // A zero or near-zero Y (below MConst.TOLERANCE) is treated the same as an
                    // unset value.
                    if (row.IsmYSideShell_AtLCPzNull() || Math.Abs(row.mYSideShell_AtLCPz) < MConst.TOLERANCE)
                        throw new Exception("Transom is selected, but Y at side shell at z level of LCP is not set");
                }

                // A null OID gives a null compartment, and the third constructor argument is true
                // exactly in that case.
                CCompartment cCompartment = row.IsmComp1OIDNull() ? null : GetCsisCompartmentByOID(row.mComp1OID);
                CCompartment cCompartment_other = row.IsmComp2OIDNull() ? null : GetCsisCompartmentByOID(row.mComp2OID);

                CSRHCompartmentData compData = new CSRHCompartmentData(theShip, cCompartment, cCompartment == null);
                CSRHCompartmentData compData2 = new CSRHCompartmentData(theShip, cCompartment_other, cCompartment_other == null);

                // Clearing first nulls the max static and max dynamic fields, so the first
                // scenario below always sets them.
                ClearResults(row);

                // The frame number is turned into a position for the containment check. Being
                // outside only sets an info note and does not stop the calculation. The second
                // compartment is checked only when the first passes, and both give the same
                // message.
                double pos = this.Ship.FrameTable.GetPosOfFrameNo(row.mXPos);
                if (Verifications.IsPosOutsideCompartment(pos, row.mY, row.mZ, cCompartment))
                    row.mInfo = "Position is outside compartment";
                else if (Verifications.IsPosOutsideCompartment(pos, row.mY, row.mZ, cCompartment_other))
                    row.mInfo = "Position is outside compartment";

                // A missing or negative scenario throws, and the catch block writes the message
                // into the row.
                if (row.IsmLoadScenarioNull() || row.mLoadScenario < 0)
                    throw new Exception("Load Scenario missing.");

                // Scenario 0 means all scenarios. The pressures start at 0 and not null, so a
                // scenario's result replaces them only when it is larger in magnitude. If every
                // result is 0, the load references stay empty.
                if (((CalcMode & 1) > 0) && row.mLoadScenario == 0)
                {
                    row.mPressure1 = 0;
                    row.mPressure2 = 0;
                    row.mLoadRef1 = "";
                    row.mLoadRef2 = "";

                    foreach (KeyValuePair<int, string> kvp in LoadScenarios)  // go through all load scenarios
                    {
                        CSRHLoadScenarioEnum scenario = (CSRHLoadScenarioEnum)kvp.Key;
                        double resultP1;
                        string loadRef1;
                        string loadRef2;
                        double resultP2;

                        PressureCalculation(theShip, scenario, row, compData, compData2, out loadRef1, out resultP1, out loadRef2, out resultP2);

                        if (row.IsmPressure1Null() || Math.Abs(row.mPressure1) < Math.Abs(resultP1))
                        {
                            row.mPressure1 = resultP1;
                            // In this path the reference is prefixed with the scenario name,
                            // because results from different scenarios compete for the same field.
                            row.mLoadRef1 = scenario.ToString() + ", " + loadRef1;
                        }
                        if (row.IsmPressure2Null() || Math.Abs(row.mPressure2) < Math.Abs(resultP2))
                        {
                            row.mPressure2 = resultP2;
                            row.mLoadRef2 = scenario.ToString() + ", " + loadRef2;
                        }

                        // Tank and SeaPressure results count as static, and all others as dynamic.
                        // The signed value of largest magnitude is kept: with resultP1 = -30 and
                        // resultP2 = 20, -30 is stored if 30 beats the current magnitude. A tie
                        // between the two goes to resultP2.
                        if (scenario == CSRHLoadScenarioEnum.Tank || scenario == CSRHLoadScenarioEnum.SeaPressure)
                        {
                            if (row.IsmMaxStaticPNull() || Math.Max(Math.Abs(resultP1), Math.Abs(resultP2)) > Math.Abs(row.mMaxStaticP))
                            {
                                if (Math.Abs(resultP1) > Math.Abs(resultP2))
                                    row.mMaxStaticP = resultP1;
                                else
                                    row.mMaxStaticP = resultP2;
                            }
                        }
                        else if (row.IsmMaxDynamicPNull() || Math.Max(Math.Abs(resultP1), Math.Abs(resultP2)) > Math.Abs(row.mMaxDynamicP))
                        {
                            if (Math.Abs(resultP1) > Math.Abs(resultP2))
                                row.mMaxDynamicP = resultP1;
                            else
                                row.mMaxDynamicP = resultP2;
                        }
                    }
                }
                else if ((CalcMode & 1) > 0)
                {
                    // A single scenario writes its results straight into the row, with no scenario
                    // prefix on the references.
                    CSRHLoadScenarioEnum scenario = (CSRHLoadScenarioEnum)row.mLoadScenario;

                    double resultP1;
                    string loadRef1;
                    string loadRef2;
                    double resultP2;

                    PressureCalculation(theShip, scenario, row, compData, compData2, out loadRef1, out resultP1, out loadRef2, out resultP2);

                    row.mPressure1 = resultP1;
                    row.mLoadRef1 = loadRef1;
                    row.mPressure2 = resultP2;
                    row.mLoadRef2 = loadRef2;

                    // Same static/dynamic rule as in the all-scenarios loop. The fields were
                    // nulled by ClearResults, so the first comparison always stores a value.
                    if (scenario == CSRHLoadScenarioEnum.Tank || scenario == CSRHLoadScenarioEnum.SeaPressure)
                    {
                        if (row.IsmMaxStaticPNull() || Math.Max(Math.Abs(resultP1), Math.Abs(resultP2)) > Math.Abs(row.mMaxStaticP))
                        {
                            if (Math.Abs(resultP1) > Math.Abs(resultP2))
                                row.mMaxStaticP = resultP1;
                            else
                                row.mMaxStaticP = resultP2;
                        }
                    }
                    else if (row.IsmMaxDynamicPNull() || Math.Max(Math.Abs(resultP1), Math.Abs(resultP2)) > Math.Abs(row.mMaxDynamicP))
                    {
                        if (Math.Abs(resultP1) > Math.Abs(resultP2))
                            row.mMaxDynamicP = resultP1;
                        else
                            row.mMaxDynamicP = resultP2;
                    }
                }

                // Bit 2 resets the pressure and load reference fields and hands over to the LSM
                // path. When both bits are set, the scenario pressures from above are overwritten.
                // The max static and max dynamic values are not reset here.
                if (((CalcMode & 2) > 0) && this.LsmReqCalc != null)
                {
                    row.mPressure1 = 0;
                    row.mPressure2 = 0;
                    row.mLoadRef1 = "";
                    row.mLoadRef2 = "";

                    RunLsmReqCalcForPressure(row, compData, compData2);
                }

                return true;
            }
            catch (Exception e)
            {
                CalcBase.Log.ErrorFormat("Exception: {0}", e);

                // For a typed-DataSet null-column exception, the quoted column name is pulled out.
                // With "The value for column 'mY' in table ...", start and end point at the two
                // quotes, and Substring keeps both, giving "'mY' undefined".
                if (e is StrongTypingException && e.Message.StartsWith("The value for column '"))
                {
                    int start = e.Message.IndexOf('\'');
                    int end = e.Message.IndexOf('\'', start + 1);
                    row.mInfo = e.Message.Substring(start, end - start + 1) + " undefined";
                }
                else
                    row.mInfo = e.Message;
                // On failure the message is repeated in mLoadRef1 and every numeric result becomes
                // NaN. This path ends at the final return false.
                row.mLoadRef1 = row.mInfo;
                row.mPressure1 = Double.NaN;
                row.mLoadRef2 = "";
                row.mPressure2 = Double.NaN;
                row.mMaxStaticP = Double.NaN;
                row.mMaxDynamicP = Double.NaN;
            }
            return false;
        }

        /// <summary>
        /// Erase results in input row
        /// </summary>
        /// <param name="row"></param>
        internal static void ClearResults(PressCalcDS.PressCalcRow row)
        {
            // Null rows and rows marked Deleted or Detached are left as they are.
            if (row == null)
                return;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                return;

            row.mInfo = String.Empty;
            row.SetmPressure1Null();
            row.mLoadRef1 = String.Empty;
            row.SetmPressure2Null();
            row.mLoadRef2 = String.Empty;
            row.SetmMaxDynamicPNull();
            row.SetmMaxStaticPNull();

            PressCalcDS.ResultsRow[] subRows = row.GetResultsRows();
            for (int i = subRows.Length - 1; i >= 0; --i)  // delete in opposite order to avoid a lot of recalculate index
                subRows[i].Delete();
        }

        /// <summary>
        /// Outputs default to empty references and zero pressures, which is what the caller gets
        /// when the scenario is skipped.
        /// </summary>
        private void PressureCalculation(Ship theShip, CSRHLoadScenarioEnum loadScenario, PressCalcDS.PressCalcRow row, CSRHCompartmentData compartment1, CSRHCompartmentData compartment2, out string loadRef1, out double pressure1, out string loadRef2, out double pressure2)
        {
            loadRef1 = "";
            pressure1 = 0;
            loadRef2 = "";
            pressure2 = 0;

            // Ref 4.3.1.2 b)
            if (loadScenario == CSRHLoadScenarioEnum.Dry || loadScenario == CSRHLoadScenarioEnum.SeaPressure)
                if (compartment1.IsExternal || compartment2.IsExternal)
                    return; // no sea pressure for external comparitment

            // Every other case, including Dry or SeaPressure between two internal compartments,
            // goes to the full per-condition evaluation.
            PressureForLoadScenario(theShip, row, loadScenario, compartment1, compartment2, out loadRef1, out pressure1, out loadRef2, out pressure2);
        }

        private void PressureForLoadScenario(Ship theShip, PressCalcDS.PressCalcRow row, CSRHLoadScenarioEnum loadScenario, CSRHCompartmentData compartment1, CSRHCompartmentData compartment2, out string loadRef1, out double pressure1, out string loadRef2, out double pressure2)
        {
            pressure1 = 0;
            loadRef1 = "";
            pressure2 = 0;
            loadRef2 = "";
            // If exactly one OID is null, the point is a boundary; if both are null, it is not; if
            // both are set, it is a boundary only when they differ. For example, OIDs 5 and 5 give
            // false, and 5 and 7 give true.
            bool isBoundary = (row.IsmComp1OIDNull() || row.IsmComp2OIDNull())
                ? (row.IsmComp1OIDNull() != row.IsmComp2OIDNull())
                : (row.mComp1OID != row.mComp2OID);

            // The load cases depend only on the scenario, so they are fetched once and reused for
            // every loading condition.
            List<CSRHLoadCaseEnum> loadCases = ruleCalc.GetLoadCaseList(loadScenario);

            foreach (CSRHLoadingCondition loadingcondition in ruleCalc.GetLoadingConditions(theShip, loadScenario))
            {
                foreach (CSRHLoadCaseEnum loadCase in loadCases)
                {
                    string loadRef;
                    double res;
                    // Each compartment is evaluated with the other side's external flag. The
                    // running maximum is kept by magnitude, and on ties the earlier case wins. The
                    // result is recorded whether the call returned true or false.
                    if (PressureCalcForCompartment(theShip, loadScenario, loadingcondition, loadCase, compartment1, compartment2.IsExternal, isBoundary, row, out res, out loadRef))
                        if (Math.Abs(pressure1) < Math.Abs(res))
                        {
                            pressure1 = res;
                            loadRef1 = loadRef;
                        }
                    // Each loading condition and load case pair adds Pressure1, Pressure2, PMax
                    // and Moment1 sub-rows. ClearResults deletes these again on the next run.
                    row.AddResult(loadingcondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure1, res);

                    // compare with pressure in other compartment
                    double res_other;
                    // loadRef is reused from the first call and overwritten by this one.
                    if (PressureCalcForCompartment(theShip, loadScenario, loadingcondition, loadCase, compartment2, compartment1.IsExternal, isBoundary, row, out res_other, out loadRef))
                        if (Math.Abs(pressure2) < Math.Abs(res_other))
                        {
                            pressure2 = res_other;
                            loadRef2 = loadRef;
                        }
                    row.AddResult(loadingcondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure2, res_other);

                    // PMax stores the signed value of larger magnitude, and a tie goes to the
                    // second compartment.
                    if (Math.Abs(res) > Math.Abs(res_other))
                        row.AddResult(loadingcondition.Name, loadCase, (int)loadScenario, ResultTypes.PMax, res);
                    else
                        row.AddResult(loadingcondition.Name, loadCase, (int)loadScenario, ResultTypes.PMax, res_other);

                    double M_wv_LC;
                    // The wave moment is computed and recorded for every loading condition and
                    // load case, whatever the pressure outcomes were.
                    MwvLC_OK(theShip, loadScenario, loadingcondition, loadCase, row, out M_wv_LC);
                    row.AddResult(loadingcondition.Name, loadCase, (int)loadScenario, ResultTypes.Moment1, M_wv_LC);
                }
            }
        }

        private bool PressureCalcForCompartment(Ship theShip, CSRHLoadScenarioEnum loadScenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHCompartmentData compartment, bool otherCompartmentIsExternal, bool isCompartmentBoundary, PressCalcDS.PressCalcRow row, out double pressureLoadCase, out string loadRef)
        {
            // Optional row columns that are unset fall back to false or 0.0 before they are passed
            // to the rule calculator.
            bool doNotCalcSloshLong = false;
            bool doNotCalcSloshTrans = false;
            double slosh_BreadthStringerGirder = 0.0;
            double slosh_GirderDistFromDeck = 0.0;
            double slosh_DistFromLongBhd = 0.0;
            double yAtSideShellAtLCPz = 0.0;

            if (!row.IsmDoNotCalcSloshLongNull())
                doNotCalcSloshLong = row.mDoNotCalcSloshLong;
            if (!row.IsmDoNotCalcSloshTransNull())
                doNotCalcSloshTrans = row.mDoNotCalcSloshTrans;
            if (!row.IsmSlosh_BreadthStringerGirderNull())
                slosh_BreadthStringerGirder = row.mSlosh_BreadthStringerGirder;
            if (!row.IsmSlosh_GirderDistFromDeckNull())
                slosh_GirderDistFromDeck = row.mSlosh_GirderDistFromDeck;
            if (!row.IsmSlosh_DistFromLongBhdNull())
                slosh_DistFromLongBhd = row.mSlosh_DistFromLongBhd;
            if (!row.IsmYSideShell_AtLCPzNull())
                yAtSideShellAtLCPz = row.mYSideShell_AtLCPz;

            // A new cross-section descriptor is built on every call, from the frame position and
            // the data set's breadth at the waterline.
            CrossSectionInfo crossSectionInfo = new CrossSectionInfo(row.mXPos, (row.Table.DataSet as PressCalcDS).BreadthInWaterline);

            // isCompartmentBoundary is passed in two argument positions.
            return ruleCalc.PressureCalcForCompartment(theShip, crossSectionInfo, loadScenario, loadingCondition, loadCase,
                compartment, otherCompartmentIsExternal, isCompartmentBoundary, row.mXPos, row.mY, row.mZ, row.mZInnerBottom_CL,
                (Enums.MEnumLevel1)row.mPositionLev1, (Enums.MEnumLevel2)row.mGirderLev2, row.mSlope,
                isCompartmentBoundary, row.mYDeckCorner, row.mZDeckCorner, yAtSideShellAtLCPz,
                doNotCalcSloshLong, doNotCalcSloshTrans, slosh_BreadthStringerGirder, slosh_GirderDistFromDeck, slosh_DistFromLongBhd,
                out pressureLoadCase, out loadRef);
        }

        // Ref 4.3.2.9 Eqn 8 a)
        private void MwvLC_OK(Ship theShip, CSRHLoadScenarioEnum loadScenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, PressCalcDS.PressCalcRow row, out double M_wv_LC)
        {
            // Forwards the row's point, level-1 position and deck corner coordinates, together
            // with the loading condition's TlcMid, to the rule calculator's method of the same
            // name.
            ruleCalc.MwvLC_OK(theShip, loadScenario,
                        loadingCondition, loadCase,
                        row.mXPos, row.mY, row.mZ, (Enums.MEnumLevel1)row.mPositionLev1,
                        row.mYDeckCorner, row.mZDeckCorner,
                        loadingCondition.TlcMid,
                        out M_wv_LC);
        }
    }
}
