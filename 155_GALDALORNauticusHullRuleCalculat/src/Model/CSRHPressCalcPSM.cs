/*
 * Computes, for one row of the PressCalcPSM table, the largest-magnitude pressure at a
 * cross-section position across load scenarios, loading conditions and load cases, and records
 * per-case detail rows. Execute checks the ship and the row, clears earlier results, then runs
 * either the row's single scenario or every listed scenario except Mixed through
 * PressureForLoadScenario. That method loops over loading conditions and load cases and calls
 * CalcPSMPressureForLoadCase, which evaluates twice (with the row's first compartment, then with
 * no compartment) and keeps the larger total. CalcPSMPressure builds the cross-section and hands
 * the numeric work to the shared ruleCalc, which must exist before any per-case call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public class CSRHPressCalcPSM : PressCalcBase
    {
        /// <summary>
        /// Rule calculator shared by every pressure step; set by the client constructor or created
        /// in Execute from the ship's rule edition when still null.
        /// </summary>
        private CSRHRuleCalc ruleCalc;

        /// <summary>
        /// Leaves ruleCalc null, so Execute builds it on first use.
        /// </summary>
        public CSRHPressCalcPSM()
        {
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
        }

        public CSRHPressCalcPSM(RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
            ruleCalc = new CSRHRuleCalc { RuleClient = ruleClient };
        }

        /// <summary>
        /// Name of the DataSet table whose rows this calculator fills.
        /// </summary>
        public override System.String TableName
        {
            get
            {
                return "PressCalcPSM";
            }
        }

        /// <summary>
        /// Checks run in order, so failInfo reports only the first failure: null ship, not CSR-H,
        /// then a missing or empty compartment, compartment-load or load-condition table. Returns
        /// true only when failInfo is still empty.
        /// </summary>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            failInfo = string.Empty;
            if (ship == null)
            {
                failInfo = "Vessel is undefined.";
            }
            else if (!ship.ShipData.IsCSR_H())
            {
                failInfo = "Vessel is not CSR-H.";
            }
            else if (ship.CompAndLoads.DataSet.CCompartmentTable == null || ship.CompAndLoads.DataSet.CCompartmentTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartments.";
            }
            else if (ship.CompAndLoads.DataSet.CCompLoadTable == null || ship.CompAndLoads.DataSet.CCompLoadTable.Select().Length == 0)
            {
                failInfo = "Vessel has no compartment loads.";
            }
            else if (ship.CompAndLoads.DataSet.CLoadConditionTable == null || ship.CompAndLoads.DataSet.CLoadConditionTable.Select().Length == 0)
            {
                failInfo = "Vessel has no Load Conditions.";
            }
            return string.Empty == failInfo;
        }

        /// <summary>
        /// Returns true only when results were written; on an exception it returns false with the
        /// message in mInfo and NaN in the pressure fields. Rows of another type return false with
        /// nothing changed.
        /// </summary>
        public override bool Execute(DataRow datarow)
        {
            Log.DebugFormat("{0}", System.Reflection.MethodBase.GetCurrentMethod());
            PressCalcDS.PressCalcPSMRow row = datarow as PressCalcDS.PressCalcPSMRow;
            if (row == null)
            {
                return false;
            }

            if (ruleCalc == null)
            {
                ruleCalc = new CSRHRuleCalc { RuleClient = CSRHRuleCalc.MakeRuleClient(this.ShipHM.ApplicableRules.RuleEdition) };
            }

            try
            {
                if (Ship == null)
                {
                    throw new System.ApplicationException("Can't calculate pressure before Ship is defined.");
                }

                // Wraps the CSIS ship in the hull model and initializes it so MainDimensions and
                // ApplicableRules can be read below and by the rule calculator.
                GALDALOR.Nauticus.Hull.Model.Ship TheShip = new GALDALOR.Nauticus.Hull.Model.Ship
                {
                    CsisShip = this.Ship
                };
                TheShip.Init();

                row.mZInnerBottom_CL = HullGirderProperties.ZInnerBottom_CL(Ship, row.mXPosMM);
                // Deck corner is taken at half breadth and at depth D; for example, B = 32 gives
                // yDeckCorner 16 and D = 20 gives zDeckCorner 20.
                row.mYDeckCorner = TheShip.MainDimensions.B * 0.5;
                row.mZDeckCorner = TheShip.MainDimensions.D;
                // Both corner coordinates must lie between 1 and 100 metres, otherwise the
                // exception text ends up in mInfo through the catch block.
                if ((row.mYDeckCorner > 100.0) || (row.mYDeckCorner < 1.0))
                {
                    throw new System.Exception("yDeckCorner is wrong: " + row.mYDeckCorner.ToString() + " meters");
                }
                if ((row.mZDeckCorner > 100.0) || (row.mZDeckCorner < 1.0))
                {
                    throw new System.Exception("zDeckCorner is wrong: " + row.mZDeckCorner.ToString() + " meters");
                }

                // Removes old pressures and result child rows so the AddResult calls below start
                // from an empty set.
                ClearResults(row);
                Verifications.VerifyXPosWithinCompartments(row, Ship);

                // A null or negative scenario is an error; zero means sweep all scenarios.
                if (row.IsmLoadScenarioNull() || row.mLoadScenario < 0)
                {
                    throw new System.Exception("Load Scenario missing.");
                }

                // Scenario 0 evaluates each entry of LoadScenarios and keeps the largest magnitude
                // in mPressure1; the second pressure and reference are reset to zero and empty.
                if (row.mLoadScenario == 0)
                {
                    row.mPressure1 = 0.0;
                    row.mPressure2 = 0.0;
                    row.mLoadRef1 = "";
                    row.mLoadRef2 = "";
                    foreach (KeyValuePair<int, string> kvp in this.LoadScenarios)
                    {
                        CSRHLoadScenarioEnum LoadScenario = (CSRHLoadScenarioEnum)kvp.Key;
                        
                        if (LoadScenario == CSRHLoadScenarioEnum.Mixed)
                        {
                            // skip Mixed combination in 'All Load Scenarios'
                            continue;
                        }
                        
                        string loadRef;
                        double pressureDelta;
                        this.PressureForLoadScenario(TheShip, row, LoadScenario, out loadRef, out pressureDelta);
                        
                        // mPressure1 is null after ClearResults, so the first scenario always sets
                        // it; later ones replace it only when strictly larger in magnitude,
                        // keeping the sign. For example, -80 followed by 60 keeps -80.
                        if (row.IsmPressure1Null() || Math.Abs(row.mPressure1) < Math.Abs(pressureDelta))
                        {
                            row.mPressure1 = pressureDelta;
                            row.mLoadRef1 = LoadScenario.ToString() + ", " + loadRef;
                        }
                        // Header and NoHeader feed the static maximum; every other scenario feeds
                        // the dynamic maximum.
                        if (LoadScenario == CSRHLoadScenarioEnum.Header || LoadScenario == CSRHLoadScenarioEnum.NoHeader)
                        {
                            if (row.IsmMaxStaticPNull() || Math.Abs(pressureDelta) > Math.Abs(row.mMaxStaticP))
                            {
                                row.mMaxStaticP = pressureDelta;
                            }
                        }
                        else
                        {
                            if (row.IsmMaxDynamicPNull() || Math.Abs(pressureDelta) > Math.Abs(row.mMaxDynamicP))
                            {
                                row.mMaxDynamicP = pressureDelta;
                            }
                        }
                    }
                }
                else
                {
                    // The row value is cast straight to the enum, and unlike the sweep the
                    // reference gets no scenario-name prefix.
                    CSRHLoadScenarioEnum loadScenario = (CSRHLoadScenarioEnum)row.mLoadScenario;
                    string loadRef;
                    double pressureDelta;
                    PressureForLoadScenario(TheShip, row, loadScenario, out loadRef, out pressureDelta);
                    row.mPressure1 = pressureDelta;
                    row.mLoadRef1 = loadRef;

                    if (loadScenario == CSRHLoadScenarioEnum.Header || loadScenario == CSRHLoadScenarioEnum.NoHeader)
                    {
                        if (row.IsmMaxStaticPNull() || Math.Abs(pressureDelta) > Math.Abs(row.mMaxStaticP))
                        {
                            row.mMaxStaticP = pressureDelta;
                        }
                    }
                    else
                    {
                        if (row.IsmMaxDynamicPNull() || Math.Abs(pressureDelta) > Math.Abs(row.mMaxDynamicP))
                        {
                            row.mMaxDynamicP = pressureDelta;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}", ex);
                // For a strong-typing error that names a column, keeps only the quoted column name
                // with its quotes, giving text such as 'mXPos' undefined.
                if (ex is System.Data.StrongTypingException && ex.Message.StartsWith("The value for column '"))
                {
                    int i0 = ex.Message.IndexOf('\'');
                    int i1 = ex.Message.IndexOf('\'', i0 + 1);
                    row.mInfo = ex.Message.Substring(i0, i1 - i0 + 1) + " undefined";
                }
                else
                {
                    row.mInfo = ex.Message;
                }
                // A failed row shows the error as its load reference and NaN in all three
                // pressures, so it cannot be mistaken for a computed zero.
                row.mLoadRef1 = row.mInfo;
                row.mPressure1 = double.NaN;
                row.mMaxDynamicP = double.NaN;
                row.mMaxStaticP = double.NaN;
            }

            return false;
        }

        /// <summary>
        /// Does nothing for null, deleted or detached rows. Child result rows are deleted from the
        /// last index back to the first.
        /// </summary>
        internal static void ClearResults(PressCalcDS.PressCalcPSMRow row)
        {
            if (row == null)
            {
                return;
            }
            if (row.RowState == System.Data.DataRowState.Deleted || row.RowState == System.Data.DataRowState.Detached)
            {
                return;
            }
            row.SetmPressure1Null();
            row.mInfo = string.Empty;
            row.mLoadRef1 = string.Empty;
            row.SetmMaxDynamicPNull();
            row.SetmMaxStaticPNull();
            PressCalcDS.ResultsPSMRow[] rows = row.GetResultsPSMRows();
            for (int i = rows.Length - 1; i >= 0; --i)
            {
                rows[i].Delete();
            }
        }

        /// <summary>
        /// pressureDelta starts at 0 and is replaced only by a strictly larger magnitude from a
        /// successful case, so it stays 0 with an empty loadRef when no case succeeds.
        /// </summary>
        private void PressureForLoadScenario(GALDALOR.Nauticus.Hull.Model.Ship theShip, PressCalcDS.PressCalcPSMRow row, CSRHLoadScenarioEnum loadScenario, out string loadRef, out double pressureDelta)
        {
            pressureDelta = 0;
            loadRef = "";
            List<CSRHLoadCaseEnum> loadCases = ruleCalc.GetLoadCaseList(loadScenario);
            foreach (CSRHLoadingCondition loadingCondition in this.ruleCalc.GetLoadingConditions(theShip, loadScenario))
            {
                foreach (CSRHLoadCaseEnum loadCase in loadCases)
                {
                    double p1, p2, pdelta;
                    string tmpLoadRef;
                    if (CalcPSMPressureForLoadCase(theShip, loadScenario, loadingCondition, loadCase, row, out p1, out p2, out pdelta, out tmpLoadRef))
                    {
                        if (Math.Abs(pressureDelta) < Math.Abs(pdelta))
                        {
                            pressureDelta = pdelta;
                            loadRef = tmpLoadRef;
                        }
                    }
                    // Three result rows are added for every condition and load case pair, even
                    // when the calculation failed, using whatever the out values hold.
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.PDelta, pdelta);
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure1, p1);
                    row.AddResult(loadingCondition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure2, p2);
                }
            }
        }

        /// <summary>
        /// Returns true when either evaluation succeeded. The second result replaces the first only
        /// when its total is strictly larger in magnitude, or larger than 0 if the first failed.
        /// </summary>
        private bool CalcPSMPressureForLoadCase(GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, PressCalcDS.PressCalcPSMRow row, out double intPressure, out double extPressure, out double totalPressure, out string loadRef)
        {
            intPressure = 0;
            extPressure = 0;
            totalPressure = 0;
            loadRef = "";
            // An unset Comp1 OID gives a null compartment, and that nullness is passed as the
            // third constructor argument.
            var comp1 = (row.IsmComp1OIDNull()) ? null :GetCsisCompartmentByOID(row.mComp1OID);
            GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData compartment =
                new GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData(theShip, comp1, comp1 == null);
            double intPS, extPS, totalPS;
            string loadInfoPS;
            bool haveComp1 = CalcPSMPressure(theShip, loadScenario, loadingCondition, loadCase, compartment, true, row,
                                       out intPS, out extPS, out totalPS, out loadInfoPS);
            if (haveComp1)
            {
                intPressure = intPS;
                extPressure = extPS;
                totalPressure = totalPS;
                loadRef = loadInfoPS;
            }

            // Second evaluation uses no compartment and passes false for
            // otherCompartmentIsExternal.
            compartment = new GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData(theShip, null, true);
            double intSB, extSB, totalSB;
            string loadInfoSB;
            bool haveNoComp = CalcPSMPressure(theShip, loadScenario, loadingCondition, loadCase, compartment, false, row,
                                   out intSB, out extSB, out totalSB, out loadInfoSB);
            if(haveNoComp && Math.Abs(totalSB) > Math.Abs(totalPressure))
            {
                intPressure = intSB;
                extPressure = extSB;
                totalPressure = totalSB;
                loadRef = loadInfoSB;
            }
            return haveComp1 || haveNoComp;
        }

        private bool CalcPSMPressure(GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario, CSRHLoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHCompartmentData compartment, bool otherCompartmentIsExternal, PressCalcDS.PressCalcPSMRow row, out double intPressure, out double extPressure, out double pressureLoadCase, out string loadRef)
        {
            // Tankers must have mTankConfiguration set, where value 2 selects port side;
            // non-tankers always pass false.
            bool tankConfigurationPortSide = false;
            if (theShip.ApplicableRules.IsTanker)
            {
                if (!row.IsmTankConfigurationNull())
                {
                    tankConfigurationPortSide = row.mTankConfiguration == 2; // port side
                }
                else
                {
                    throw new System.Exception("Tank configuration is not set.");
                }
            }
            // Cross-section is built from the row's x position and the BreadthInWaterline stored
            // on the owning PressCalcDS.
            var xs = new CrossSectionInfo(row.mXPos, (row.Table.DataSet as PressCalcDS).BreadthInWaterline);
            // Passes the panel end points (Y1, Z1) and (Y2, Z2), the inner-bottom height and deck
            // corner set in Execute, the level-1 position and slope; level 2 is always the enum
            // default.
            var returnValue = ruleCalc.PressureCalcForCompartmentForPSM(theShip, xs, loadScenario, loadingCondition, loadCase, compartment, otherCompartmentIsExternal,
                                       true, row.mXPos, row.mY1, row.mZ1, row.mY2, row.mZ2, row.mZInnerBottom_CL, (MEnumLevel1)row.mPositionLev1, default(MEnumLevel2), row.mSlope,
                                       true, row.mYDeckCorner, row.mZDeckCorner, tankConfigurationPortSide,
                                       out intPressure, out extPressure, out pressureLoadCase, out loadRef);
            return returnValue;
        }
    }
}
