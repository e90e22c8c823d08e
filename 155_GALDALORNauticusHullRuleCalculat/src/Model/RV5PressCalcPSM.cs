/*
 * Computes rule pressures at one point on a profile or shell plate for a PSM row and keeps the
 * result with the largest magnitude. Execute wraps the CSIS ship in a model ship, fills the
 * deck-corner and inner-bottom geometry, clears old results, then computes either every load
 * scenario (when mLoadScenario is 0) or just one. For each scenario, PressureForLoadScenario walks
 * every loading condition and load case from the rule calculator, writes three sub-results per
 * pair to the row, and keeps the largest pressure delta. Each pair is computed twice, once with
 * the row's compartment and once with both sides treated as external, and the larger magnitude is
 * kept. Any exception is caught and written into the row as info text, with NaN results.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Class to do profile and shell pressure calculation
    /// </summary>
    public class RV5PressCalcPSM : PressCalcBase
    {
        /// <summary>
        /// Either set by the constructor that takes a rule client, or created lazily in Execute
        /// from the ship's rule edition.
        /// </summary>
        private RV5RuleCalc ruleCalc;

        /// <summary>
        /// Leaves ruleCalc null, so Execute builds it on first use.
        /// </summary>
        public RV5PressCalcPSM() 
        {
          CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodInfo.GetCurrentMethod());
        }

        public RV5PressCalcPSM(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient)
        {
            CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodInfo.GetCurrentMethod());
            // A calculator built here keeps this client, because Execute only creates one when
            // ruleCalc is null.
            ruleCalc = new RV5RuleCalc() { RuleClient = ruleClient };
        }

        public override string TableName
        {
            get { return "PressCalcPSM"; }
        }

        /// <summary>
        /// The checks run in order and only the first failure is reported. The result is true only
        /// when no message was set.
        /// </summary>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            failInfo = string.Empty;
            // ds is assigned inside the third condition, so the compartment-load and
            // load-condition checks are reached only after it is set.
            CompAndLoadsDS ds;
            if (ship == null)
            {
                failInfo = "Vessel is undefined."; 
            }
            else if (!ship.ShipData.IsGALRETO() && !ship.ShipData.IsOBBEBEX_Offshore())
            {
                failInfo = "Vessel is not MELVENIX RV5.";
            }
            else if ((ds = ship.CompAndLoads.DataSet).CCompartmentTable == null || ds.CCompartmentTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartments.";
            }
            else if (ds.CCompLoadTable == null || ds.CCompLoadTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartment loads.";
            }
            else if (ds.CLoadConditionTable == null || ds.CLoadConditionTable.Select().Length == 0)
            {
                failInfo = "Vessel has no Load Conditions.";
            }
            return (failInfo == string.Empty);          
        }

        /// <summary>
        /// Returns true only when every step completes. It returns false when the row is not a
        /// PressCalcPSMRow or when any exception is caught.
        /// </summary>
        public override bool Execute(System.Data.DataRow datarow)
        {
            CalcBase.Log.DebugFormat("{0}", System.Reflection.MethodInfo.GetCurrentMethod());
            PressCalcDS.PressCalcPSMRow row = datarow as PressCalcDS.PressCalcPSMRow;
            if (row == null) return false;
            try
            {
                if (Ship == null)
                {
                    throw new ApplicationException("Can't calculate pressure before Ship is defined.");
                }

                if (ruleCalc == null)
                {
                    ruleCalc = new RV5RuleCalc() { RuleClient = RV5RuleCalc.MakeRuleClient(ShipHM.ApplicableRules.RuleEdition) };
                }
                // Init runs before MainDimensions is read for the deck-corner values below.
                GALDALOR.Nauticus.Hull.Model.Ship theShip = new GALDALOR.Nauticus.Hull.Model.Ship() { CsisShip = Ship };
                theShip.Init();
                row.mZInnerBottom_CL = HullGirderProperties.ZInnerBottom_CL(Ship, row.mXPosMM);
                // The deck corner sits at half the moulded breadth and at full depth; for example,
                // B = 32 gives yDeckCorner = 16.
                row.mYDeckCorner = theShip.MainDimensions.B / 2;
                row.mZDeckCorner = theShip.MainDimensions.D;
                // The accepted range is 1 to 100 m, so a breadth given as 32000 (yDeckCorner
                // 16000) is rejected here.
                if (row.mYDeckCorner > 100 || row.mYDeckCorner < 1) throw new Exception("yDeckCorner is wrong: " + row.mYDeckCorner + " meters");
                if (row.mZDeckCorner > 100 || row.mZDeckCorner < 1) throw new Exception("zDeckCorner is wrong: " + row.mZDeckCorner + " meters");
                // Earlier sub-results are deleted before PressureForLoadScenario adds new ones for
                // this run.
                ClearResults(row);
                Verifications.VerifyXPosWithinCompartments(row, Ship);
                // A null or negative scenario is rejected; 0 selects the loop over all scenarios
                // below.
                if (row.IsmLoadScenarioNull() || row.mLoadScenario < 0) throw new Exception("Load Scenario missing.");
                if (row.mLoadScenario == 0)
                {
                    // mPressure2 and mLoadRef2 are reset here but are not set again anywhere in
                    // Execute.
                    row.mPressure1 = 0;
                    row.mPressure2 = 0;
                    row.mLoadRef1 = "";
                    row.mLoadRef2 = "";

                    foreach (KeyValuePair<int, String> kvp in LoadScenarios)
                    {
                        CSRHLoadScenarioEnum loadScenario = (CSRHLoadScenarioEnum)kvp.Key;      //int to CSRHLoadScenarioEnum
                        // The AllLoadScenarios entry is skipped because the loop itself covers
                        // every scenario.
                        if (loadScenario == CSRHLoadScenarioEnum.AllLoadScenarios) continue;
                        double pressureForScenario;
                        string loadRef;
                        PressureForLoadScenario(theShip, row, loadScenario, out loadRef, out pressureForScenario);
                        // The largest magnitude wins and its sign is kept. For example, after -40,
                        // a later 30 leaves -40. On a tie the earlier scenario stays.
                        if (row.IsmPressure1Null() || Math.Abs(row.mPressure1) < Math.Abs(pressureForScenario))
                        {
                            row.mPressure1 = pressureForScenario;
                            // In this branch the scenario name is put in front of the load
                            // reference.
                            row.mLoadRef1 = loadScenario.ToString() + ", " + loadRef;
                        }
                        // Static and dynamic scenarios keep separate maxima by magnitude, with the
                        // sign retained.
                        if (!UtilityMethods.IsDynamicLoadScenario(loadScenario))
                        {
                            if (row.IsmMaxStaticPNull() || Math.Abs(pressureForScenario) > Math.Abs(row.mMaxStaticP))
                            {
                                row.mMaxStaticP = pressureForScenario;
                            }
                        }
                        else
                        {
                            if (row.IsmMaxDynamicPNull() || Math.Abs(pressureForScenario) > Math.Abs(row.mMaxDynamicP))
                            {
                                row.mMaxDynamicP = pressureForScenario;
                            }
                        }
                    }
                }     
                else
                {
                    // A single chosen scenario sets mPressure1 directly, and its load reference
                    // has no scenario prefix.
                    CSRHLoadScenarioEnum loadScenario = (CSRHLoadScenarioEnum)row.mLoadScenario;
                    double pressureForScenario;
                    string loadRef;
                    PressureForLoadScenario(theShip, row, loadScenario, out loadRef, out pressureForScenario);      //if _mLoadScenario == 8 (All), and it needs recalc since legacy data file
                    row.mPressure1 = pressureForScenario;
                    row.mLoadRef1 = loadRef;
                    if (!UtilityMethods.IsDynamicLoadScenario(loadScenario))
                    {
                        if (row.IsmMaxStaticPNull() || Math.Abs(pressureForScenario) > Math.Abs(row.mMaxStaticP))
                        {
                            row.mMaxStaticP = pressureForScenario;
                        }
                    }
                    else
                    {
                        if (row.IsmMaxDynamicPNull() || Math.Abs(pressureForScenario) > Math.Abs(row.mMaxDynamicP))
                        {
                            row.mMaxDynamicP = pressureForScenario;
                        }
                    }
                }
                return true;
            }
            catch (Exception eExecute)
            {
                CalcBase.Log.ErrorFormat("Exception: {0}", eExecute);
                // Reduces a typed-column null error to the quoted column name. For a message
                // starting with "The value for column 'mZ1'", i and k locate the two quotes, which
                // gives "'mZ1' undefined".
                if (eExecute is System.Data.StrongTypingException && eExecute.Message.StartsWith("The value for column '"))
                {
                    int i = eExecute.Message.IndexOf('\'');
                    int k = eExecute.Message.IndexOf('\'', i + 1);
                    row.mInfo = eExecute.Message.Substring(i, k - i + 1) + " undefined";
                }
                else
                {
                    row.mInfo = eExecute.Message;
                }
                // The error text is copied into the load reference column, and NaN marks every
                // result as invalid.
                row.mLoadRef1 = row.mInfo;
                row.mPressure1 = double.NaN;
                row.mMaxDynamicP = double.NaN;
                row.mMaxStaticP = double.NaN;
            }
            return false;
        }

        /// <summary>
        /// Clear the results from a previous calculation
        /// </summary>
        internal static void ClearResults(PressCalcDS.PressCalcPSMRow row)
        {
            // Deleted or detached rows cannot be edited, so they are left as they are.
            if (row == null) return;
            if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached) return;

            row.SetmPressure1Null();
            row.mInfo = string.Empty;
            row.mLoadRef1 = string.Empty;
            row.SetmMaxDynamicPNull();
            row.SetmMaxStaticPNull();
            PressCalcDS.ResultsPSMRow[] subRows = row.GetResultsPSMRows();
            // The child rows are collected into an array before the loop, so deleting them does
            // not change what is visited.
            for (int i = subRows.Length - 1; i >= 0; i--)
            {
                subRows[i].Delete();
            }
        }

        /// <summary>
        /// Searches every loading condition and load case of the scenario for the largest pressure
        /// delta. All three sub-results are recorded for every pair, including failed pairs, which
        /// record zeros.
        /// </summary>
        private void PressureForLoadScenario(GALDALOR.Nauticus.Hull.Model.Ship theShip,
                                           PressCalcDS.PressCalcPSMRow row,
                                           GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario,
                                           out string loadRef, 
                                           out double pressureDelta)
        {
            // If no pair succeeds, the scenario reports 0 with an empty load reference.
            pressureDelta = 0.0;
            loadRef = "";
            // The load-case list depends only on the scenario, so it is fetched once and reused
            // for every loading condition.
            List<CSRHLoadCaseEnum> theList = ruleCalc.GetLoadCaseList(loadScenario);
            foreach (DNVRV5LoadingCondition loadingCondition in ruleCalc.GetLoadingConditions(theShip, loadScenario))
            {
                foreach (CSRHLoadCaseEnum loadCase in theList)
                {
                    double _pressure1, _pressure2, _pDelta;
                    string LoadRef;
                    if (CalcPSMPressureForLoadCase(theShip, loadScenario, loadingCondition, loadCase, row, out _pressure1, out _pressure2, out _pDelta, out LoadRef))
                    {
                        // A strict comparison, so the first pair reaching the maximum magnitude is
                        // kept.
                        if (Math.Abs(pressureDelta) < Math.Abs(_pDelta))
                        {
                            pressureDelta = _pDelta;
                            loadRef = LoadRef;
                        }
                    }
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.PDelta, _pDelta);
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure1, _pressure1);
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure2, _pressure2);
                }
            }
        }

        /// <summary>
        /// Returns true when either the compartment-based case or the all-external case succeeds.
        /// The outputs hold whichever of the two has the larger total magnitude.
        /// </summary>
        private bool CalcPSMPressureForLoadCase(GALDALOR.Nauticus.Hull.Model.Ship theShip, 
                                              CSRHLoadScenarioEnum loadScenario,
                                              DNVRV5LoadingCondition loadingCondition,
                                              CSRHLoadCaseEnum loadCase,
                                              PressCalcDS.PressCalcPSMRow row,
                                              out double intPressure, 
                                              out double extPressure,
                                              out double totalPressure, 
                                              out string loadRef)
        {
            // These zeros are what the caller records when both calculations fail.
            intPressure = extPressure = totalPressure = 0;
            loadRef = "";
            CCompartment csisComp = null;
            // First calc as if there's an csis comp on one side of the point, and on the other side either an external area or another csis comp:
            csisComp = row.IsmComp1OIDNull() ? null : GetCsisCompartmentByOID(row.mComp1OID);
            DNVRV5CompartmentData compartment = new DNVRV5CompartmentData(theShip, csisComp, csisComp == null);
            double _intPressure, _extPressure, _totalPressure;
            string _loadRef;
            bool ok1 = CalcPSMPressure(theShip, loadScenario, loadingCondition, loadCase, compartment, true,
                        row, out _intPressure, out _extPressure, out _totalPressure, out _loadRef);
            if (ok1)
            {
                intPressure = _intPressure;
                extPressure = _extPressure;
                totalPressure = _totalPressure;
                loadRef = _loadRef;
            }

            // Now we have to calculate it also assuming that both sides of the pointare external tanks:
            compartment = new DNVRV5CompartmentData(theShip, null, true);
            bool ok2 = CalcPSMPressure(theShip, loadScenario, loadingCondition, loadCase, compartment, false,
                        row, out _intPressure, out _extPressure, out _totalPressure, out _loadRef);
            // The external case replaces the first only when it is strictly larger. For example,
            // 25 from the first and -30 here gives -30. If the first failed, any nonzero
            // successful result here wins over its 0.
            if (ok2 && Math.Abs(_totalPressure) > Math.Abs(totalPressure))
            {
                intPressure = _intPressure;
                extPressure = _extPressure;
                totalPressure = _totalPressure;
                loadRef = _loadRef;
            }
            // Both calculations have already run, so this is true if either succeeded.
            return ok1 | ok2;
        }

        /// <summary>
        /// Works out the tanker flag and the cross-section, then hands the point geometry from the
        /// row to the rule calculator.
        /// </summary>
        private bool CalcPSMPressure(GALDALOR.Nauticus.Hull.Model.Ship theShip,
                                              CSRHLoadScenarioEnum loadScenario,
                                              DNVRV5LoadingCondition loadingCondition,
                                              CSRHLoadCaseEnum loadCase,
                                              DNVRV5CompartmentData compartment,
                                              bool otherCompartmentIsExternal,
                                              PressCalcDS.PressCalcPSMRow row,
                                              out double intPressure,
                                              out double extPressure,
                                              out double pressureLoadCase,
                                              out string loadRef)
        {
            bool IsTanker = false;
            // Under tanker rules the row must give a tank configuration, and only value 2 sets the
            // flag. Under other rules the flag stays false.
            if (theShip.ApplicableRules.IsTanker)
            {
                if (!row.IsmTankConfigurationNull())
                {
                    IsTanker = (row.mTankConfiguration == 2);
                }
                else
                {
                    throw new Exception("Tank configuration is not set.");
                }
            }
            // Built from the row's x position and the waterline breadth held by the owning
            // PressCalcDS dataset.
            CrossSectionInfo crossSectionInfo = new CrossSectionInfo(row.mXPos, (row.Table.DataSet as PressCalcDS).BreadthInWaterline);
            return ruleCalc.PressureCalcForCompartmentForPSM(theShip, crossSectionInfo, loadScenario, loadingCondition, loadCase, compartment,
                                        otherCompartmentIsExternal,
                                        true, row.mXPos, row.mY1, row.mZ1, row.mY2, row.mZ2, row.mZInnerBottom_CL,
                                        (GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1)row.mPositionLev1,
                                        0, row.mSlope, true,
                                        row.mYDeckCorner, row.mZDeckCorner, IsTanker,
                                        out intPressure, out extPressure, out pressureLoadCase, out loadRef);
        }

    }
}
