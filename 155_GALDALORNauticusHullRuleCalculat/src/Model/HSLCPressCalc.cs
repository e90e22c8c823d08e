using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.RuleCalculator.Converters;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Calculation of PressCalc for HSLC (High Speed and Light Craft).
    /// </summary>
    public class HSLCPressCalc : PressCalcBase
    {
        /// <summary>
        /// HSLC rule calculator.
        /// </summary>
        private HSLCRuleCalc ruleCalc;

        /// <summary>
        /// Constructor for housekeeping purpose
        /// </summary>
        public HSLCPressCalc()
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
        }

        /// <summary>
        /// Constructor for HSLC pressure calculations, needs a rulecalc client
        /// </summary>
        /// <param name="ruleClient">Rule cal client</param>
        public HSLCPressCalc(RuleInprocClient ruleClient)
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
            ruleCalc = new HSLCRuleCalc { RuleClient = ruleClient };
        }

        /// <summary>
        /// Name of the Table used in CalcBase to store the HSLCPressCalc
        /// </summary>
        public override string TableName
        {
            get { return "PressCalc"; }
        }

        /// <summary>
        /// Check if a HSLC Pressure Calc can be performed.
        /// </summary>
        /// <param name="ship">Ship model</param>
        /// <param name="failInfo">Why pressure calc can't be performed</param>
        /// <returns>True if Pressure calc can be performed.</returns>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            // An empty failInfo means success. The checks are ordered so that only the first
            // missing item is reported.
            failInfo = string.Empty;
            if (ship == null)
            {
                failInfo = "Vessel is undefined.";
            }
            else if (!ship.ShipData.IsOBBEBEX_HSLC())
            {
                failInfo = "Vessel is not HSLC.";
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
            // True only when none of the checks above set a message.
            return failInfo == string.Empty;
        }

        /// <summary>
        /// HSLC Pressure Calc
        /// </summary>
        /// <param name="datarow">DataRow in PressCalc table</param>
        /// <returns> True if successful </returns>
        public override bool Execute(DataRow datarow)
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
            PressCalcDS.PressCalcRow row = datarow as PressCalcDS.PressCalcRow;
            if (row == null)
            {
                return false;
            }

            try
            {
                if (Ship == null)
                {
                    throw new ApplicationException("Can't calculate pressure before Ship is defined.");
                }

                // The lazily created client takes the rule edition from ShipHM.
                if (ruleCalc == null)
                {
                    ruleCalc = new HSLCRuleCalc { RuleClient = HSLCRuleCalc.MakeRuleClient(ShipHM.ApplicableRules.RuleEdition) };
                }
                // The X position, Y and Z must all be set. Every pressure call uses them.
                if (row.IsmXPosMMNull() || row.IsmYNull() || row.IsmZNull())
                {
                    throw new Exception("Please define position");
                }

                // A new data model is built on each Execute call and initialised before the
                // waterline breadth and main dimensions are read.
                Hull.Model.Ship DataShip = new Hull.Model.Ship { CsisShip = Ship };
                DataShip.Init();

                // The breadth at the waterline is stored on the dataset, and
                // PressureCalcForCompartment reads it later through CrossSectionInfo. This call
                // must therefore come before any pressure calculation.
                SetBreathAtWaterLine((string)row["mXPos"], DataShip, row.Table.DataSet as PressCalcDS);

                //  Update depndent variables if position is changed.
                row.mYDeckCorner = DataShip.MainDimensions.B / 2;
                // The deck corner is B/2 and D, both taken from the main dimensions and written
                // back on each run. For example, B = 12 gives mYDeckCorner = 6.
                row.mZDeckCorner = DataShip.MainDimensions.D;

                // A missing tier is an error only when the position is in a house. In all other
                // cases it defaults to 0.
                if (row.IsmTierNumberNull())
                {
                    if (IsPosHouseConverter.Convert(row.mPositionLev1) && row.IsmTierNumberNull())
                    {
                        throw new Exception("Please define Tier.");
                    }
                    row.mTierNumber = 0;
                }

                // A missing OID gives a null compartment, and that side is then treated as
                // external.
                CCompartment CsisCompartment1 = row.IsmComp1OIDNull() ? null : GetCsisCompartmentByOID(row.mComp1OID);
                CCompartment csisCompartment2 = row.IsmComp2OIDNull() ? null : GetCsisCompartmentByOID(row.mComp2OID);

                var comp1 = new HSLCCompartmentData(DataShip, CsisCompartment1, CsisCompartment1 == null);
                var comp2 = new HSLCCompartmentData(DataShip, csisCompartment2, csisCompartment2 == null);

                // Clearing has to happen before any result is written. It nulls the maxima and
                // deletes the previous Results child rows, so values and detail rows from an
                // earlier run cannot mix with this run.
                ClearResults(row);
                double xPos = Ship.FrameTable.GetPosOfFrameNo(row.mXPos);
                // A position outside a compartment only records a message and the calculation
                // still goes on. A null compartment is passed straight to the check, and the
                // second message can overwrite nothing because the checks are exclusive.
                if (Verifications.IsPosOutsideCompartment(xPos, row.mY, row.mZ, CsisCompartment1))
                {
                    row.mInfo = "Position is outside compartment";
                }
                else if (Verifications.IsPosOutsideCompartment(xPos, row.mY, row.mZ, csisCompartment2))
                {
                    row.mInfo = "Position is outside compartment";
                }

                // Scenario 0 means "all scenarios" and negative values are rejected. Any positive
                // value is cast directly to HSLCLoadScenarioEnum.
                if (row.IsmLoadScenarioNull() || row.mLoadScenario < 0)
                {
                    throw new Exception("Load Scenario missing.");
                }

                if (row.mLoadScenario == 0)
                {
                    //  All load scenarios

                    row.mPressure1 = 0;
                    row.mPressure2 = 0;
                    row.mLoadRef1 = "";
                    row.mLoadRef2 = "";
                    foreach (var scenario in LoadScenarios)
                    {
                        HSLCLoadScenarioEnum loadScenario = (HSLCLoadScenarioEnum)scenario.Key;
                        double pressure1;
                        double pressure2;
                        string loadRef1;
                        string loadRef2;

                        //  compare one load scenario at a time
                        PressureCalculation(DataShip, loadScenario, row, comp1, comp2, out loadRef1, out pressure1, out loadRef2, out pressure2);

                        // In the all-scenarios branch the governing value is the one with the
                        // largest magnitude, and its sign is kept. With scenario results of -12
                        // and 8, mPressure1 ends as -12. The null test never fires here, because
                        // mPressure1 was set to 0 just before the loop.
                        if (row.IsmPressure1Null() || Math.Abs(row.mPressure1) < Math.Abs(pressure1))
                        {
                            row.mPressure1 = pressure1;
                            // P_A and P_SI references are stored without the scenario name. Every
                            // other reference is prefixed with the scenario, so the governing
                            // scenario can be seen.
                            if (loadRef1 == "P_A" || loadRef1 == "P_SI")
                            {
                                row.mLoadRef1 = loadRef1;
                            }
                            else
                            {
                                row.mLoadRef1 = loadScenario + ", " + loadRef1;
                            }
                        }

                        if (row.IsmPressure2Null() || Math.Abs(row.mPressure2) < Math.Abs(pressure2))
                        {
                            row.mPressure2 = pressure2;
                            if (loadRef2 == "P_A" || loadRef2 == "P_SI")
                            {
                                row.mLoadRef2 = loadRef2;
                            }
                            else
                            {
                                row.mLoadRef2 = loadScenario + ", " + loadRef2;
                            }
                        }

                        // mMaxStaticP is the larger-magnitude side of the two pressures and keeps
                        // its sign. When the magnitudes are equal, pressure2 wins. ClearResults
                        // has set it to null, so the first scenario always sets it.
                        if (row.IsmMaxStaticPNull() || Math.Max(Math.Abs(pressure1), Math.Abs(pressure2)) > Math.Abs(row.mMaxStaticP))
                        {
                            if (Math.Abs(pressure1) > Math.Abs(pressure2))
                            {
                                row.mMaxStaticP = pressure1;
                            }
                            else
                            {
                                row.mMaxStaticP = pressure2;
                            }
                        }
                    }
                }
                else
                {
                    //  Selected load scenario

                    double pressure1;
                    double pressure2;
                    string loadRef1;
                    string loadRef2;
                    HSLCLoadScenarioEnum loadScenario = (HSLCLoadScenarioEnum)row.mLoadScenario;

                    PressureCalculation(DataShip, loadScenario, row, comp1, comp2, out loadRef1, out pressure1, out loadRef2, out pressure2);

                    // With a single scenario the references are stored as returned, with no
                    // scenario prefix.
                    row.mPressure1 = pressure1;
                    row.mLoadRef1 = loadRef1;

                    row.mPressure2 = pressure2;
                    row.mLoadRef2 = loadRef2;

                    if (row.IsmMaxStaticPNull() || Math.Max(Math.Abs(pressure1), Math.Abs(pressure2)) > Math.Abs(row.mMaxStaticP))
                    {
                        if (Math.Abs(pressure1) > Math.Abs(pressure2))
                        {
                            row.mMaxStaticP = pressure1;
                        }
                        else
                        {
                            row.mMaxStaticP = pressure2;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Exception: {0}", ex);
                if (ex is StrongTypingException && ex.Message.StartsWith("The value for column '"))
                {
                    //  "The value for column 'mComp1OID' in table 'PressCalc' is DBNull."
                    int firstQuote = ex.Message.IndexOf('\'');
                    int secondQuote = ex.Message.IndexOf('\'', firstQuote + 1);
                    // Keeps the quoted column name with its quotes and appends " undefined". For
                    // example, "The value for column 'mComp1OID' in table 'PressCalc' is DBNull."
                    // becomes "'mComp1OID' undefined". It relies on the message holding at least
                    // two single quotes after the checked prefix.
                    row.mInfo = ex.Message.Substring(firstQuote, secondQuote - firstQuote + 1) + " undefined";
                }
                else
                {
                    row.mInfo = ex.Message;
                }
                // On any failure the results are set to NaN rather than zero, so a failed row
                // cannot be read as a real zero pressure. The reason is kept in mInfo.
                row.mLoadRef1 = "";
                row.mPressure1 = double.NaN;
                row.mLoadRef2 = "";
                row.mPressure2 = double.NaN;
                row.mMaxStaticP = double.NaN;
            }
            return false;
        }

        /// <summary>
        /// Remove results from pressure calculation
        /// called before new pressure calc is performed
        /// </summary>
        /// <param name="row">PressCalc row to remove results from</param>
        internal static void ClearResults(PressCalcDS.PressCalcRow row)
        {
            if (row == null)
            {
                return;
            }
            // A deleted or detached row cannot have its fields written, so clearing does nothing
            // in that state.
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            {
                return;
            }

            row.mInfo = string.Empty;
            row.SetmPressure1Null();
            row.mLoadRef1 = string.Empty;
            row.SetmPressure2Null();
            row.mLoadRef2 = string.Empty;
            row.SetmMaxStaticPNull();

            //  Remove all old results
            PressCalcDS.ResultsRow[] resultRows = row.GetResultsRows();
            // Rows are deleted from the end of the snapshot array. Delete on an Added row detaches
            // it, and the array is independent of the table.
            for (int i = resultRows.Length - 1; i >= 0; i--)
            {
                resultRows[i].Delete();
            }
        }

        /// <summary>
        /// Do pressure calculation for compartment at a given position with a given load scenario
        /// </summary>
        /// <param name="theShip">Ship model</param>
        /// <param name="loadScenario">Load scenario</param>
        /// <param name="compartment1">compartment to calculate press for</param>
        /// <param name="compartment2">Compartment at negative side beyond the compartment border</param>
        /// <param name="row">PressCalc row</param>
        /// <param name="loadRef1">Where was max press for compartment1 found</param>
        /// <param name="pressure1">Max press currently found for compartment1</param>
        /// <param name="loadRef2">Where was max press for compartment2 found</param>
        /// <param name="pressure2">Max press currently found for compartment2</param>
        private void PressureCalculation(Hull.Model.Ship theShip,
            HSLCLoadScenarioEnum loadScenario,
            PressCalcDS.PressCalcRow row,
            HSLCCompartmentData compartment1,
            HSLCCompartmentData compartment2,
            out string loadRef1,
            out double pressure1,
            out string loadRef2,
            out double pressure2)
        {
            loadRef1 = "";
            pressure1 = 0;
            loadRef2 = "";
            pressure2 = 0;

            /* (POT) External pressure combined with internal pressure should
             *       not be considered. ***/
            if (loadScenario == HSLCLoadScenarioEnum.POT)
            {
                if (compartment1.IsExternal || compartment2.IsExternal)
                {
                    return;
                }
            }

            if (loadScenario == HSLCLoadScenarioEnum.MCFO)
            {
                if (compartment1.IsExternal || compartment2.IsExternal)
                {
                    return;
                }
            }

            PressureForLoadScenario(theShip, row, loadScenario, compartment1, compartment2, false, out loadRef1, out pressure1, out loadRef2, out pressure2);
        }

        /// <summary>
        /// pressure calculation for all load cases, during one load scenario
        /// </summary>
        /// <param name="theShip">Ship DataModel</param>
        /// <param name="row">Row in PressCalc()</param>
        /// <param name="loadScenario">Load scenario </param>
        /// <param name="compartment1">First Compartment</param>
        /// <param name="compartment2">Next Compartment</param>
        /// <param name="isFEA">Is calculation used during a FEA run</param>
        /// <param name="loadRef1">reference used to monitor the loads</param>
        /// <param name="pressure1">calculated pressure1 </param>
        /// <param name="loadRef2">reference used to monitor the loads</param>
        /// <param name="pressure2">calculated pressure2 </param>
        private void PressureForLoadScenario(Hull.Model.Ship theShip,
            PressCalcDS.PressCalcRow row,
            HSLCLoadScenarioEnum loadScenario,
            HSLCCompartmentData compartment1,
            HSLCCompartmentData compartment2,
            bool isFEA,
            out string loadRef1,
            out double pressure1,
            out string loadRef2,
            out double pressure2)
        {
            pressure1 = 0;
            loadRef1 = "";
            pressure2 = 0;
            loadRef2 = "";

            // The position counts as a compartment boundary only when the two compartment OIDs
            // differ; a null OID (an external side) counts as its own value.
            bool IsCompartmentBoundary = (row.IsmComp1OIDNull() || row.IsmComp2OIDNull())
                ? (row.IsmComp1OIDNull() != row.IsmComp2OIDNull())
                : (row.mComp1OID != row.mComp2OID);

            List<HSLCLoadCaseEnum> loadCases = ruleCalc.GetLoadCaseList(loadScenario);
            foreach (HSLCLoadingCondition condition in ruleCalc.GetLoadingConditions(theShip, loadScenario))
            {
                // The ship's current condition is changed as a side effect for each loading
                // condition, before any load case is evaluated. The ship model therefore keeps the
                // last condition after this method returns.
                theShip.Loads.CurrentCondition = condition.Condition;
                theShip.Loads.CurrentLoadingCondition = condition;

                foreach (var loadCase in loadCases)
                {
                    string pressLoadRef;
                    double pressure;

                    // Each side is evaluated with the other side's IsExternal flag. The per-case
                    // pressure is stored even when the rule call returns false, and in that case
                    // the governing maximum is left unchanged.
                    if (PressureCalcForCompartment(theShip, loadScenario, condition, loadCase, compartment1, compartment2.IsExternal, IsCompartmentBoundary, row, out pressure, out pressLoadRef))
                    {
                        if (Math.Abs(pressure1) < Math.Abs(pressure))
                        {
                            pressure1 = pressure;
                            loadRef1 = pressLoadRef;
                        }
                    }
                    row.AddHSLCResult(condition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure1, pressure);

                    double pressureNext;
                    if (PressureCalcForCompartment(theShip, loadScenario, condition, loadCase, compartment2, compartment1.IsExternal, IsCompartmentBoundary, row, out pressureNext, out pressLoadRef))
                    {
                        if (Math.Abs(pressure2) < Math.Abs(pressureNext))
                        {
                            pressure2 = pressureNext;
                            loadRef2 = pressLoadRef;
                        }
                    }
                    row.AddHSLCResult(condition.Name, loadCase, (int)loadScenario, ResultTypes.Pressure2, pressureNext);

                    // PMax is the larger-magnitude pressure of the two sides, with its sign. On a
                    // tie it takes pressureNext.
                    if (Math.Abs(pressure) > Math.Abs(pressureNext))
                    {
                        row.AddHSLCResult(condition.Name, loadCase, (int)loadScenario, ResultTypes.PMax, pressure);
                    }
                    else
                    {
                        row.AddHSLCResult(condition.Name, loadCase, (int)loadScenario, ResultTypes.PMax, pressureNext);
                    }

                    double M_wv_LC;
                    // The wave bending moment is stored for every load case whether or not the
                    // call reports success.
                    MwvLC_OK(theShip, loadScenario, condition, loadCase, row, out M_wv_LC);
                    row.AddHSLCResult(condition.Name, loadCase, (int)loadScenario, ResultTypes.Moment1, M_wv_LC);
                }
            }
        }

        /// <summary>
        /// calculates pressure for compartment and load case during a given load scenario
        /// </summary>
        /// <param name="theShip">Ship DataModel</param>
        /// <param name="loadScenario">Load scenario </param>
        /// <param name="loadingCondition">Loading condition</param>
        /// <param name="loadCase">Load case</param>
        /// <param name="compartment">Compartment</param>
        /// <param name="otherCompartmentIsExternal">Flag to tell if the neighbouring compartment is external</param>
        /// <param name="isCompartmentBoundary">Flag to tell if the neighbouring compartment is a boundary</param>
        /// <param name="row">Row in PressCalc()</param>
        /// <param name="pressureLoadCase">Calculated pressure </param>
        /// <param name="loadRef">reference to the load used to monitor the load calculations</param>
        /// <returns>Returns if it is ok</returns>
        private bool PressureCalcForCompartment(Hull.Model.Ship theShip,
            HSLCLoadScenarioEnum loadScenario,
            HSLCLoadingCondition loadingCondition,
            HSLCLoadCaseEnum loadCase,
            HSLCCompartmentData compartment,
            bool otherCompartmentIsExternal,
            bool isCompartmentBoundary,
            PressCalcDS.PressCalcRow row,
            out double pressureLoadCase,
            out string loadRef)
        {
            //  There are rule defaults for unset variables

            bool mDoNotCalcSloshTrans = false;
            double mAlfa_Tier = 0;
            // When a row value is null the rule default applies: slosh transverse is calculated,
            // the boundary is not watertight, and alpha tier is 0.
            bool mIsWatertight = false;

            if (!row.IsmDoNotCalcSloshTransNull())
            {
                mDoNotCalcSloshTrans = row.mDoNotCalcSloshTrans;
            }
            if (!row.IsmIsWatertightNull())
            {
                mIsWatertight = row.mIsWatertight;
            }
            if (!row.IsmAlphaTierNull())
            {
                mAlfa_Tier = row.mAlphaTier;
            }

            // Local forward pressure is never requested from this calculator.
            bool isLocalPresFwd = false;

            CrossSectionInfo crossSectionInfo = new CrossSectionInfo(row.mXPos, (row.Table.DataSet as PressCalcDS).BreadthInWaterline);

            return ruleCalc.PressureCalcForCompartment(theShip, crossSectionInfo, loadScenario, loadingCondition, loadCase, compartment, otherCompartmentIsExternal, isCompartmentBoundary, row.mXPos, row.mY, row.mZ, (MEnumLevel1)row.mPositionLev1, (MEnumLevel2)row.mGirderLev2, row.mTierNumber, mAlfa_Tier, mIsWatertight, mDoNotCalcSloshTrans, isLocalPresFwd, out pressureLoadCase, out loadRef);
        }

        /// <summary>
        /// Callculate M_wv_LC
        /// </summary>
        /// <param name="theShip">Data Model</param>
        /// <param name="loadScenario">Load scenario</param>
        /// <param name="loadingCondition">Load condition</param>
        /// <param name="loadCase">Load Case</param>
        /// <param name="row">PressCalc row</param>
        /// <param name="M_wv_LC">Calculated Mwvlc</param>
        private void MwvLC_OK(Hull.Model.Ship theShip, HSLCLoadScenarioEnum loadScenario,
            HSLCLoadingCondition loadingCondition, HSLCLoadCaseEnum loadCase, PressCalcDS.PressCalcRow row, out double M_wv_LC)
        {
            ruleCalc.MwvLC_OK(theShip, loadScenario, loadingCondition, loadCase, row.mXPos, row.mY, row.mZ, (MEnumLevel1)row.mPositionLev1, row.mYDeckCorner, row.mZDeckCorner, theShip.MainDimensions.T, out M_wv_LC);
        }
    }
}
