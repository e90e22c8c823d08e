/*
 * Computes ship-motion accelerations at one point for a row of the acceleration table, and hands
 * the rule formulas to a CSRHRuleCalc instance held in the ruleCalc field. Execute checks the row,
 * builds a working Ship and clears earlier results. It then runs either the strength path (one
 * load scenario, or every scenario when the scenario is 0) or the fatigue path. Each path loops
 * over loading conditions and load cases, stores every result as a child row, keeps the governing
 * values picked by the Maximize selector, and CalcPostProcess merges them into the row. PostCalc
 * then parses the reference left in mInfo to rebuild the governing case and write its motion
 * parameters and load combination factors.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// This class handles translation of CSIS calculation interface based on PressCalcDS
    /// to the models calculation functions accessed through CSRHRuleCalc
    /// </summary>
    public class CSRHAccelerationCalc : PressCalcBase
    {
        /// <summary>
        /// Shared by every calculation method. It is set either by the two-client constructor or
        /// lazily on the first Execute, from the rule edition of ShipHM, and is reused on later
        /// calls.
        /// </summary>
        private CSRHRuleCalc ruleCalc;

        /// <summary>
        /// Leaves ruleCalc null, so the first Execute builds both rule clients from the ship's rule
        /// edition.
        /// </summary>
        public CSRHAccelerationCalc()
            : base()
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
        }
        /// <summary>
        /// Supplies ready-made rule clients, so Execute never replaces them with ones built from
        /// the rule edition.
        /// </summary>
        public CSRHAccelerationCalc(GALDALOR.ShipRules.Common.RuleInprocClient ruleClient, GALDALOR.ShipRules.Common.RuleInprocClient ruleClientFatigue)
            : base()
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
            ruleCalc = new CSRHRuleCalc
            {
                RuleClient = ruleClient,
                RuleClientFatigue = ruleClientFatigue,
            };
        }

        public override string TableName
        {
            // Execute only accepts rows of type PressCalcDS.AccelerationCalcRow; rows of any other
            // type make it return false.
            get { return "AccelerationCalc"; }
        }

        /// <summary>
        /// See if this CalcBase object can work with a Ship.
        /// </summary>
        /// <param name="ship">the ship to open</param>
        /// <param name="failInfo">An explanation of why Ship is not OK</param>
        /// <returns>False if this object is not appropriate for the Ship.</returns>
        public static bool CanOpen(CsisShip ship, out string failInfo)
        {
            // The checks run in order and the first one that fails sets the message. An empty
            // message means every check passed.
            failInfo = string.Empty;

            if (ship == null)
            {
                failInfo = "Vessel is undefined.";
            }
            else if (!ship.ShipData.IsCSR_H())
            {
                // IsCSR_H is only reached once ship is known to be non-null, because the else-if
                // chain stops at the first failing check.
                failInfo = "Vessel is not CSR-H.";
            }
            else if (ship.CompAndLoads.DataSet.CLoadConditionTable == null ||
                ship.CompAndLoads.DataSet.CLoadConditionTable.Select().Length == 0)
            {
                // A table that exists but has no rows fails the same way as a missing table,
                // because Select() with no filter returns every row.
                failInfo = "Vessel has no Load Conditions.";
            }
            // True exactly when no check set a message.
            return failInfo == string.Empty;
        }

        public override bool Execute(DataRow datarow)
        {
            Log.DebugFormat("{0}", MethodBase.GetCurrentMethod());
            // The 'as' cast yields null for a row of any other table, so Execute returns false
            // without touching it.
            PressCalcDS.AccelerationCalcRow row = datarow as PressCalcDS.AccelerationCalcRow;
            if (row == null)
            {
                return false;
            }
            // Lazy creation covers the parameterless constructor. The clients are built once and
            // then kept for every later row.
            if (ruleCalc == null)
            {
                ruleCalc = new CSRHRuleCalc
                {
                    RuleClient = CSRHRuleCalc.MakeRuleClient(ShipHM.ApplicableRules.RuleEdition),
                    RuleClientFatigue = CSRHRuleCalc.MakeRuleClientFatigue(ShipHM.ApplicableRules.RuleEdition)
                };
            }

            // Common calculations...
            GALDALOR.Nauticus.Hull.Model.Ship theShip = null;

            // Any exception from validation or calculation is turned into the row's error state in
            // the catch below. After this block the row holds either final results or that error.
            try
            {
                // 2. Perform the calculations.  (Probably shouldn't do much here)
                if (Ship == null)
                {
                    // We've failed even to get the right context.  No locations are calculable unless we can see the vessel.
                    throw new ApplicationException("Can't calculate pressure before Ship is defined.");
                }

                // Create the "working ship", where calculations are done.
                theShip = new GALDALOR.Nauticus.Hull.Model.Ship { CsisShip = Ship };
                // Init is called before any rule calculation uses the working ship.
                theShip.Init();

                // Runs once, before all scenarios. When scenario 0 loops over every scenario,
                // results therefore accumulate across them, and mInfo being null marks the first
                // result for CalcPostProcess.
                ClearResults(row);

                // Load Scenario
                if (row.IsmLoadScenarioNull() || row.mLoadScenario < 0)
                {
                    // A null or negative scenario is rejected. Scenario 0 is valid and means all
                    // scenarios.
                    throw new Exception("Load Scenario missing.");
                }
                // Maximize must be 1 to 4. The value 1, 2 or 3 keeps the case with the largest
                // |accX|, |accY| or |accZ|, and 4 keeps per-axis envelope maxima only.
                if (row.IsmMaximizeNull() || row.mMaximize < 1 || row.mMaximize > 4)
                {
                    throw new Exception("Maximize is missing.");
                }

                // An assessment type that is null or 0 selects the strength scenarios, and 1
                // selects fatigue. Any other value computes nothing, so the row stays cleared and
                // PostCalc returns at once because mInfo is null.
                if (row.IsmAssessmentTypeNull() || row.mAssessmentType == 0)
                {
                    if (row.mLoadScenario == 0)
                    {
                        // LoadScenarios comes from the base class. Each CalcScenario call merges
                        // into the same row, so the row ends up holding the governing scenario.
                        foreach (KeyValuePair<int, string> loadScenario in LoadScenarios)
                        {
                            // The dictionary key is cast straight to CSRHLoadScenarioEnum, so keys
                            // must match that enum's numeric values.
                            CalcScenario(row, theShip, (GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum)loadScenario.Key);
                        }
                    }
                    else
                    {
                        CalcScenario(row, theShip, (GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum)row.mLoadScenario);
                    }
                }
                else if (row.mAssessmentType == 1)
                {
                    CalcFatigue(row, theShip);
                }
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // A typed DataSet reports a DBNull column as "The value for column 'name' in table
                // ... is DBNull." Only the quoted column name is kept, for example "'mXPosMM'
                // undefined".
                if (ex is System.Data.StrongTypingException && ex.Message.StartsWith("The value for column '"))
                {
                    int openQuote = ex.Message.IndexOf('\'');
                    int closeQuote = ex.Message.IndexOf('\'', openQuote + 1);
                    // The substring runs from the first quote to the second and includes both
                    // quotes.
                    row.mInfo = ex.Message.Substring(openQuote, closeQuote - openQuote + 1) + " undefined";
                }
                else
                {
                    row.mInfo = ex.Message;
                }
                // The message is also shown as the X load reference, and the accelerations are set
                // to NaN so stale numbers are never shown next to an error.
                row.mLoadRefX = row.mInfo;
                row.mLoadRefY = string.Empty;
                row.mLoadRefZ = string.Empty;
                row.mAccX = Double.NaN;
                row.mAccY = Double.NaN;
                row.mAccZ = Double.NaN;
                return false;

            }

            // PostCalc failures only fill mInfo2. The accelerations are already written, so
            // Execute still returns true.
            try
            {
                PostCalc(row, theShip);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                row.mInfo2 = ex.Message;
            }
            return true;
        }

        /// <summary>
        /// Reads mInfo as written by CalcPostProcess: "Scenario, ConditionName, LoadCase", or
        /// "Fatigue, ConditionName, Case_k". Any other shape is ignored, including the " " left
        /// when Maximize is 4 and a condition name that contains a comma.
        /// </summary>
        private void PostCalc(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip)
        {
            if (row == null || row.IsmInfoNull())
            {
                return;
            }
            // good variables
            CSRHLoadScenarioEnum loadScenario;
            CSRHLoadCaseEnum loadcase;
            CSRHLoadingCondition selectedLoadingCondition = null;

            // Pull variables from the "Row"
            string[] split = row.mInfo.Split(',');
            // Exactly three comma-separated parts are required. For example, " " splits into one
            // part, so nothing is post-calculated.
            if (split.Length == 3)
            {
                if (split[0].Trim() != "Fatigue") // load scenario
                {
                    // The scenario text came from the enum's ToString in CalcPostProcess, so
                    // Enum.Parse recovers the same value.
                    loadScenario = (CSRHLoadScenarioEnum)Enum.Parse(typeof(CSRHLoadScenarioEnum), split[0].Trim());
                    string loadingConditionName = split[1].Trim();
                    loadcase = (CSRHLoadCaseEnum)Enum.Parse(typeof(CSRHLoadCaseEnum), split[2].Trim());
                    // The first loading condition whose name matches exactly is taken.
                    foreach (CSRHLoadingCondition lc in ruleCalc.GetLoadingConditions(theShip, loadScenario))
                    {
                        if (lc.Name == loadingConditionName)
                        {
                            selectedLoadingCondition = lc;
                            break;
                        }
                    }
                    // reconstruct just the calculations needed for post calc
                    object rlsdef = ruleCalc.GetRLSDEF(null, selectedLoadingCondition, loadcase, loadScenario, selectedLoadingCondition.TlcMid );
                    PostCalc_LoadCombinationFactors(row, theShip, loadScenario, loadcase, selectedLoadingCondition, rlsdef);
                    PostCalc_Others(row, theShip, loadScenario, loadcase, selectedLoadingCondition);
                }
                else // fatigue
                {
                    string loadingConditionName = split[1].Trim();
                    // Matches the condition by name among the fatigue conditions, not the scenario
                    // conditions.
                    foreach (CSRHLoadingCondition lc in ruleCalc.GetLoadingConditionsFatigue(theShip))
                    {
                        if (lc.Name == loadingConditionName)
                        {
                            selectedLoadingCondition = lc;
                            break;
                        }
                    }
                    // The case token is "<case>_<k>", with k being 1 or 2 as produced in
                    // AccelerationsForFatigue. A case name that itself contains '_' gives more
                    // than two parts and stops the post-calculation.
                    string[] split2  = split[2].Trim().Split('_');
                    if (split2.Length != 2)
                    {
                        return;
                    }
                    EnumCSRHFatLoadCases loadcaseForFatigue = (EnumCSRHFatLoadCases)Enum.Parse(typeof(EnumCSRHFatLoadCases), split2[0].Trim());
                    int k;
                    // If parsing fails, k stays 0 and is passed on as is.
                    int.TryParse(split2[1].Trim(), out k);
                    if (selectedLoadingCondition != null)
                    {
                        // Repeats the ship-state switch that AccelerationsForFatigue made before
                        // computing this condition, so the rebuilt rlsdef comes from the same
                        // state. CurrentLoadingCondition is assigned even when no name matched.
                        theShip.Loads.CurrentCondition = selectedLoadingCondition.Condition;
                    }
                    theShip.Loads.CurrentLoadingCondition = selectedLoadingCondition;
                    // reconstruct just the calculations needed for post calc
                    CSRHLoadCaseEnum loadcaseFatigue = CSRHLoadCaseEnum.ALL;
                    object rlsdef = ruleCalc.GetRLSDEFforFatigue(null, selectedLoadingCondition, loadcaseForFatigue, k, out loadcaseFatigue);
                    var fatigue3DLoads = ruleCalc.GetHSRDesignLoadsForFatigue();
                    
                    PostCalc_LoadCombinationFactorsFatigue(row, theShip, selectedLoadingCondition, loadcaseForFatigue, k, rlsdef);
                    PostCalc_OthersFatigue(row, theShip, loadcaseForFatigue, selectedLoadingCondition, k);
                }
            }
        }

        /// <summary>
        /// Recomputes the motion parameters of the governing strength case and writes them to the
        /// row. Each rule call returns its value through an out parameter, and the boolean results
        /// are not checked.
        /// </summary>
        private void PostCalc_Others(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario,
            CSRHLoadCaseEnum loadcase, CSRHLoadingCondition loadingCondition)
        {
            double TR = 0;
            ruleCalc.Tr_OK(theShip, loadingCondition, loadcase, loadScenario, out TR);
            double ROLL = 0;
            ruleCalc.RollAmplitude_OK(theShip, loadingCondition, loadcase, loadScenario, out ROLL);
            double TP = 0;
            ruleCalc.Tp_OK(theShip, loadingCondition, loadcase, loadScenario, out TP);
            double PITCH = 0;
            ruleCalc.PitchAmplitude_OK(theShip, loadingCondition, loadcase, loadScenario, out PITCH);
            double aSURGE = 0;
            ruleCalc.aSurge_OK(theShip, loadingCondition, loadcase, loadScenario, out aSURGE);
            double aSWAY = 0;
            ruleCalc.aSway_OK(theShip, loadingCondition, loadcase, loadScenario, out aSWAY);
            double aHEAVE = 0;
            ruleCalc.aHeave_OK(theShip, loadingCondition, loadcase, loadScenario, out aHEAVE);
            double aROLL = 0;
            ruleCalc.aRoll_OK(theShip, loadingCondition, loadcase, loadScenario, out aROLL);
            double aPITCH = 0;
            ruleCalc.aPitch_OK(theShip, loadingCondition, loadcase, loadScenario, out aPITCH);
            double A0 = 0;
            ruleCalc.a0_OK(theShip, loadingCondition, loadcase, loadScenario, out A0);
            double fBETA = 0;
            ruleCalc.fBeta_OK(theShip, loadingCondition, loadcase, loadScenario, out fBETA);
            double fT = 0;
            ruleCalc.fT_OK(theShip, loadingCondition, loadcase, loadScenario, out fT);
            double GM = 0;
            ruleCalc.GM_OK(theShip, loadingCondition, loadcase, loadScenario, out GM);
            double kWATER = 0;
            ruleCalc.kr_OK(theShip, loadingCondition, loadcase, loadScenario, out kWATER);
            double R = 0;
            ruleCalc.R_OK(theShip, loadingCondition, loadcase, loadScenario, out R);
            // Main dimensions come from the ship and do not depend on the case.
            double L = theShip.MainDimensions.L;
            double B = theShip.MainDimensions.B;
            double CB = theShip.MainDimensions.Cb;

            // post calc variables
            row.mRollPeriod = TR;
            row.mRollAngle = ROLL;
            row.mPitchPeriod = TP;
            row.mPitchAngle = PITCH;
            row.maSurge = aSURGE;
            row.maSway = aSWAY;
            row.maHeave = aHEAVE;
            row.maRoll = aROLL;
            row.maPitch = aPITCH;
            row.mAccParameter_a0 = A0;
            row.mHeadCorrFact = fBETA;
            row.mDraughtRatio = fT;
            row.mGM = GM;
            row.mKr = kWATER;
            row.mR = R;
            row.mL = L;
            row.mB = B;
            row.mCB = CB;

        }

        /// <summary>
        /// Writes the nine load combination factors of the governing strength case to mInfo2 as
        /// three lines, one per axis.
        /// </summary>
        private void PostCalc_LoadCombinationFactors(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario,
            CSRHLoadCaseEnum loadcase, CSRHLoadingCondition loadingCondition, object rlsdef)
        {
            // Cleared first, so if a rule call below throws, no partial text is left; Execute's
            // catch then sets the message.
            row.mInfo2 = string.Empty;
            int llc;
            // The load combination number and draught ratio are only used by the non-IACS branch.
            ruleCalc.LC_OK(loadingCondition, loadcase, loadScenario, out llc);
            double fT;
            ruleCalc.fT_OK(theShip, loadingCondition, loadcase, loadScenario, out fT);
            double CXS, CXP, CXG, CYS, CYR, CYG, CZS, CZR, CZP;
            // IACS rule sets take the factors from the rule load definition; otherwise they come
            // from the load combination number and draught ratio, and the global load amplitudes are not used.
            if (theShip.ApplicableRules.IsCsr_IACS)
            {
                ruleCalc.CXS_OK( theShip, rlsdef, false,out CXS);
                ruleCalc.CXP_OK( theShip, rlsdef, false, out CXP);
                ruleCalc.CXG_OK( theShip, rlsdef, false, out CXG);
                ruleCalc.CYS_OK( theShip, rlsdef, false, out CYS );
                ruleCalc.CYR_OK( theShip, rlsdef, false, out CYR);
                ruleCalc.CYG_OK( theShip, rlsdef, false, out CYG);
                // The IACS branch fills CZS from CZH_OK, and the text below labels that value CZH.
                ruleCalc.CZH_OK( theShip, rlsdef, false, out CZS);
                ruleCalc.CZR_OK( theShip, rlsdef, false, out CZR);
                ruleCalc.CZP_OK( theShip, rlsdef, false, out CZP);
            } else {
                ruleCalc.LCF_OK(
                    theShip,
                    llc,    // load combination, e.g. 1
                    fT,     // draught ratio
                    out _,   // the global load amplitudes CWV, CQW, CWH and CWT: not used here
                    out _,
                    out _,
                    out _,
                    out CXS,
                    out CXP,
                    out CXG,
                    out CYS,
                    out CYR,
                    out CYG,
                    out CZS,
                    out CZR,
                    out CZP
                    );
            }
            // Rounded to four decimals for display, for example 0.123456 becomes 0.1235. ToString
            // uses the current culture's decimal separator.
            CXS = Math.Round(CXS, 4);
            CXP = Math.Round(CXP, 4);
            CXG = Math.Round(CXG, 4);
            CYS = Math.Round(CYS, 4);
            CYR = Math.Round(CYR, 4);
            CYG = Math.Round(CYG, 4);
            CZS = Math.Round(CZS, 4);
            CZR = Math.Round(CZR, 4);
            CZP = Math.Round(CZP, 4);
            row.mInfo2 = "CXS=" + CXS.ToString() + " CXP=" + CXP.ToString() + " CXG=" + CXG.ToString() + "\n" +
                         "CYS=" + CYS.ToString() + " CYR=" + CYR.ToString() + " CYG=" + CYG.ToString() + "\n" +
                         "CZH=" + CZS.ToString() + " CZR=" + CZR.ToString() + " CZP=" + CZP.ToString();
        }

        /// <summary>
        /// Finds the governing accelerations of one scenario and then merges them into the row
        /// against what earlier scenarios left.
        /// </summary>
        private void CalcScenario(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario)
        {

            string loadRefX, loadRefY, loadRefZ;
            double maxAccX, maxAccY, maxAccZ;
            double maxAccXenv, maxAccYenv, maxAccZenv;
            AccelerationsForLoadScenario(theShip, loadScenario, row, 
                out loadRefX, out maxAccX, out loadRefY, out maxAccY, out loadRefZ, out maxAccZ, 
                out maxAccXenv, out maxAccYenv, out maxAccZenv);
            CalcPostProcess(row, loadScenario, false, loadRefX, maxAccX, loadRefY, maxAccY, loadRefZ, maxAccZ, maxAccXenv, maxAccYenv, maxAccZenv);
        }

        /// <summary>
        /// Same as CalcScenario for the fatigue cases. isFatigue makes the stored reference start
        /// with "Fatigue", which PostCalc uses to choose its fatigue branch.
        /// </summary>
        private void CalcFatigue(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip)
        {
            string loadRefX, loadRefY, loadRefZ;
            double maxAccX, maxAccY, maxAccZ;
            double maxAccXenv, maxAccYenv, maxAccZenv;

            AccelerationsForFatigue(theShip, row, 
                out loadRefX, out maxAccX, out loadRefY, out maxAccY, out loadRefZ, out maxAccZ,
                out maxAccXenv, out maxAccYenv, out maxAccZenv);
            CalcPostProcess(row, CSRHLoadScenarioEnum.Fatigue, true, loadRefX, maxAccX, loadRefY, maxAccY, loadRefZ, maxAccZ, maxAccXenv, maxAccYenv, maxAccZenv);
        }

        /// <summary>
        /// Merges one scenario's governing values into the row. maxAbsAcc measures what the row
        /// already holds, and currentMax measures the new candidate on the axis chosen by Maximize.
        /// Example: with Maximize 3, the row holds accZ −2.1 and the new maxAccZ is 2.5, so 2.1
        /// &lt; 2.5 and the row takes the new values and reference. With a tie, the earlier
        /// scenario stays.
        /// </summary>
        private void CalcPostProcess(PressCalcDS.AccelerationCalcRow row, CSRHLoadScenarioEnum loadScenario, bool isFatigue,
            string loadRefX, double maxAccX, string loadRefY, double maxAccY, string loadRefZ, double maxAccZ,
            double maxAccXenv, double maxAccYenv, double maxAccZenv)
        {
            // With pre-existing envelope acceleration values, MaxAbsAcc may be greater than max of accX... This resolves that for this terrible implementation
            // max of accX, accY, accZ AND envelope accX, accY, accZ.
            double maxAbsAcc = MaxAbsAcc(row);

            // Replaced below by the axis that Maximize selects.
            double currentMax = MaxAbs(maxAccX, maxAccY, maxAccZ);
            if (row.mMaximize == 1)
            {
                currentMax = Math.Abs(maxAccX);
            }
            else if (row.mMaximize == 2)
            {
                currentMax = Math.Abs(maxAccY);
            }
            else if (row.mMaximize == 3)
            {
                currentMax = Math.Abs(maxAccZ);
            }
            else if (row.mMaximize == 4)
            {
                // always do envelope
                currentMax = 0.0;
                // For the envelope mode, the first call sets mInfo to " " and nulls the point
                // accelerations. With currentMax 0 and mInfo no longer null, the block below is
                // then skipped, so only the envelope columns are ever filled.
                if (row.IsmInfoNull())
                {
                    row.mInfo = " ";
                    row.SetmAccXNull();
                    row.SetmAccYNull();
                    row.SetmAccZNull();
                }
            }
            string loadScenarioInfo = loadScenario.ToString();
            if (isFatigue)
            {
                loadScenarioInfo = "Fatigue";
            }
            // A null mInfo marks the first merge since ClearResults, so the first candidate is
            // always stored, even when every value is zero.
            if (maxAbsAcc < currentMax || row.IsmInfoNull())
            {
                // Max (or initial)
                row.mAccX = maxAccX;
                row.mAccY = maxAccY;
                row.mAccZ = maxAccZ;
                if (row.mMaximize == 1)
                {
                    // The stored text "Scenario, Condition, LoadCase" is the format that PostCalc
                    // splits on commas.
                    row.mInfo = loadScenarioInfo + ", " + loadRefX;
                }
                else if (row.mMaximize == 2)
                {
                    row.mInfo = loadScenarioInfo + ", " + loadRefY;
                }
                else if (row.mMaximize == 3)
                {
                    row.mInfo = loadScenarioInfo + ", " + loadRefZ;
                }
                else
                {
                    row.mInfo = " ";
                }
            }

            // Each envelope axis is merged on its own by absolute value, so the three stored
            // envelopes can come from different scenarios. A null column always takes the new
            // value.
            if (row.mMaximize == 4)
            {
                // always do envelope
                if (row.IsmAccXenvNull() || Math.Abs(row.mAccXenv) < Math.Abs(maxAccXenv))
                {
                    row.mAccXenv = maxAccXenv;
                }
                if (row.IsmAccYenvNull() || Math.Abs(row.mAccYenv) < Math.Abs(maxAccYenv))
                {
                    row.mAccYenv = maxAccYenv;
                }
                if (row.IsmAccZenvNull() || Math.Abs(row.mAccZenv) < Math.Abs(maxAccZenv))
                {
                    row.mAccZenv = maxAccZenv;
                }
            }

        }

        /// <summary>
        /// Measures the row's stored point accelerations the same way CalcPostProcess measures a
        /// new candidate. Null columns count as 0, and Maximize 4 falls through to the largest of
        /// the three magnitudes.
        /// </summary>
        private double MaxAbsAcc(PressCalcDS.AccelerationCalcRow row)
        {
            double maxAccX = row.IsmAccXNull() ? 0.0 : row.mAccX;
            double maxAccY = row.IsmAccYNull() ? 0.0 : row.mAccY;
            double maxAccZ = row.IsmAccZNull() ? 0.0 : row.mAccZ;

            if (row.mMaximize == 1)
            {
                return Math.Abs(maxAccX);
            }
            if (row.mMaximize == 2)
            {
                return Math.Abs(maxAccY);
            }
            if (row.mMaximize == 3)
            {
                return Math.Abs(maxAccZ);
            }
            return MaxAbs(maxAccX, maxAccY, maxAccZ);
        }
        /// <summary>
        /// Returns the largest magnitude of the three, and 0 when all are zero. For example, (−3,
        /// 2, NaN) gives 3, because comparisons with NaN are false and NaN is skipped.
        /// </summary>
        private double MaxAbs(double x, double y, double z)
        {
                double maxAcc = 0.0;
                if (maxAcc < Math.Abs(x))
                {
                    maxAcc = Math.Abs(x);
                }
                if (maxAcc < Math.Abs(y))
                {
                    maxAcc = Math.Abs(y);
                }
                if (maxAcc < Math.Abs(z))
                {
                    maxAcc = Math.Abs(z);
                }
                return maxAcc;
        }

        /// <summary>
        /// Nulls mInfo and every column after it in the table's column order, then deletes the
        /// row's child results. Rows that are deleted or detached are left alone.
        /// </summary>
        internal static void ClearResults(PressCalcDS.AccelerationCalcRow row)
        {
            if (row == null)
                return;
            if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                return;

            // set result info to null
            for (int c = row.Table.Columns.IndexOf("mInfo"); c >= 0 && c < row.Table.Columns.Count; c++)
            {
                row[c] = Convert.DBNull;
            }

            // delete child results
            PressCalcDS.ResultsAccelerationsRow[] results = row.GetResultsAccelerationsRows();
            // Iterates the array returned by GetResultsAccelerationsRows. By DataRow.Delete, rows
            // that were never accepted are removed outright and the others are marked deleted.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                results[i].Delete();
            }
        }

        /// <summary>
        /// Calculate the accelerations for all Load Cases for the given scenario.
        /// </summary>
        /// <param name="theShip">The ship</param>
        /// <param name="loadScenario">Load Scenario from which to collect accelerations</param>
        /// <param name="row">Where to write info.</param>
        /// <param name="loadRefX">Returned: Load Case yielding greatest x</param>
        /// <param name="maxAccX">Result for accX at point</param>
        /// <param name="loadRefY">Returned: Load Case yielding greatest y</param>
        /// <param name="maxAccY">Result for accY at point</param>
        /// <param name="loadRefZ">Returned: Loadcase yielding greatest z</param>
        /// <param name="maxAccZ">Result for accZ at point</param>
        private void AccelerationsForLoadScenario(GALDALOR.Nauticus.Hull.Model.Ship theShip, CSRHLoadScenarioEnum loadScenario, PressCalcDS.AccelerationCalcRow row,
            out string loadRefX, out double maxAccX, out string loadRefY, out double maxAccY, out string loadRefZ, out double maxAccZ,
            out double maxAccXenv, out double maxAccYenv, out double maxAccZenv)
        {
            // Every output starts at zero or empty, so if all cases are zero, no reference is set.
            loadRefX = loadRefY = loadRefZ = string.Empty;
            maxAccX = maxAccY = maxAccZ = 0.0;
            maxAccXenv = maxAccYenv = maxAccZenv = 0.0;
            List<CSRHLoadCaseEnum> loadcases = ruleCalc.GetLoadCaseList(loadScenario);
            foreach (CSRHLoadingCondition lc in ruleCalc.GetLoadingConditions(theShip, loadScenario))
            {
                foreach (CSRHLoadCaseEnum loadcase in loadcases)
                {
                    // The position is scaled by 1/1000 and x is shifted by Lbp − L. Example:
                    // 100000 with Lbp 250 and L 245 gives x = 100 − 5 = 95.
                    double x = row.mXPosMM / 1000 - (theShip.MainDimensions.Lbp - theShip.MainDimensions.L);
                    double y = row.mY / 1000;
                    double z = row.mZ / 1000;
                    double accX;
                    // The X and Y accelerations depend on z only, while Z takes x and y.
                    ruleCalc.AccelerationsX(theShip, lc, loadcase, loadScenario, z, out accX );
                    double accY;
                    ruleCalc.AccelerationsY(theShip, lc, loadcase, loadScenario, z,out accY);
                    double accZ;
                    ruleCalc.AccelerationsZ(theShip, lc, loadcase, loadScenario, x, y, out accZ);

                    // add as result
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accX, accX);
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accY, accY);
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accZ, accZ);

                    double accXenv;
                    ruleCalc.AccelerationsXEnvelope(theShip, lc, loadcase, loadScenario, z, out accXenv);
                    double accYenv;
                    ruleCalc.AccelerationsYEnvelope(theShip, lc, loadcase, loadScenario, z, out accYenv);
                    double accZenv;
                    ruleCalc.AccelerationsZEnvelope(theShip, lc, loadcase, loadScenario, x, y, out accZenv);

                    // add as result
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accXenv, accXenv);
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accYenv, accYenv);
                    row.AddResult(lc.Name, loadcase, (int)loadScenario, ResultTypes.accZenv, accZenv);

                    // Uses the format "Condition, LoadCase", which CalcPostProcess prefixes with
                    // the scenario.
                    string loadRef = lc.Name + ", " + loadcase.ToString();
                    switch (row.mMaximize)
                    {
                        // Maximize 1 to 3 copy all six values from the single case with the
                        // largest magnitude on the chosen axis, so the row shows one consistent
                        // case. The strict < keeps the first case on ties.
                        case 1:
                            if (Math.Abs(maxAccX) < Math.Abs(accX))
                            {
                                maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                maxAccXenv = accXenv; maxAccYenv = accYenv; maxAccZenv = accZenv;
                                loadRefX = loadRef;
                            }
                            break;
                        case 2:
                            if (Math.Abs(maxAccY) < Math.Abs(accY))
                            {
                                maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                maxAccXenv = accXenv; maxAccYenv = accYenv; maxAccZenv = accZenv;
                                loadRefY = loadRef;
                            }
                            break;
                        case 3:
                            if (Math.Abs(maxAccZ) < Math.Abs(accZ))
                            {
                                maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                maxAccXenv = accXenv; maxAccYenv = accYenv; maxAccZenv = accZenv;
                                loadRefZ = loadRef;
                            }
                            break;
                        case 4:
                            // The envelope mode zeroes the point values, takes each envelope axis
                            // maximum on its own and clears the references.
                            maxAccX = 0.0; maxAccY = 0.0; maxAccZ = 0.0;
                            if (Math.Abs(maxAccXenv) < Math.Abs(accXenv))
                            {
                                maxAccXenv = accXenv;
                            }
                            if (Math.Abs(maxAccYenv) < Math.Abs(accYenv))
                            {
                                maxAccYenv = accYenv;
                            }
                            if (Math.Abs(maxAccZenv) < Math.Abs(accZenv))
                            {
                                maxAccZenv = accZenv;
                            }
                            loadRefX = loadRefY = loadRefZ = "";
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the accelerations for all fatigue Load Cases.
        /// </summary>
        /// <param name="theShip">The ship</param>
        /// <param name="row">Where to write info.</param>
        /// <param name="loadRefX">Returned: Load Case yielding greatest x</param>
        /// <param name="maxAccX">Result for accX at point</param>
        /// <param name="loadRefY">Returned: Load Case yielding greatest y</param>
        /// <param name="maxAccY">Result for accY at point</param>
        /// <param name="loadRefZ">Returned: Loadcase yielding greatest z</param>
        /// <param name="maxAccZ">Result for accZ at point</param>
        private void AccelerationsForFatigue(GALDALOR.Nauticus.Hull.Model.Ship theShip, PressCalcDS.AccelerationCalcRow row,
            out string loadRefX, out double maxAccX, out string loadRefY, out double maxAccY, out string loadRefZ, out double maxAccZ,
            out double maxAccXenv, out double maxAccYenv, out double maxAccZenv)
        {
            // Same selection as AccelerationsForLoadScenario, but over the fatigue conditions and
            // cases with two k values each.
            loadRefX = loadRefY = loadRefZ = string.Empty;
            maxAccX = maxAccY = maxAccZ = 0.0;
            maxAccXenv = maxAccYenv = maxAccZenv = 0.0;
            List<EnumCSRHFatLoadCases> loadcases = ruleCalc.GetLoadCaseListForFatigue();
            foreach (CSRHLoadingCondition lc in ruleCalc.GetLoadingConditionsFatigue(theShip))
            {
                // The ship's current condition is switched before each condition's cases are
                // computed, and PostCalc repeats this when it rebuilds a fatigue case.
                theShip.Loads.CurrentCondition = lc.Condition;
                theShip.Loads.CurrentLoadingCondition = lc;
                foreach (EnumCSRHFatLoadCases loadcaseForFatigue in loadcases)
                {
                    // k runs 0 and 1, giving kay 1 and 2, which are the values that end up after
                    // '_' in the reference.
                    for (int k = 0; k < 2; k++)
                    {
                        int kay = 1 + k;
                        double x = row.mXPosMM / 1000 - (theShip.MainDimensions.Lbp - theShip.MainDimensions.L);
                        double y = row.mY / 1000;
                        double z = row.mZ / 1000;

                        CSRHLoadCaseEnum loadcaseFatigue = CSRHLoadCaseEnum.ALL;
                        // Also returns through loadcaseFatigue the CSRHLoadCaseEnum under which
                        // the child results are filed.
                        object rLSDEF = ruleCalc.GetRLSDEFforFatigue(null, lc, loadcaseForFatigue, kay, out loadcaseFatigue);
                        var hSRDesignLoadsForFatigue = ruleCalc.GetHSRDesignLoadsForFatigue();
                        double accX; double accY; double accZ;
                        ruleCalc.AccelerationsX_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, z, out accX);
                        ruleCalc.AccelerationsY_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, z, out accY );
                        ruleCalc.AccelerationsZ_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, x, y, out accZ);

                        // Fatigue results are filed with the fixed scenario code 20.
                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accX, accX);
                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accY, accY);
                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accZ, accZ);

                        // Written as "Condition, Case_kay", which PostCalc splits on ',' and then
                        // on '_'.
                        string loadRef = lc.Name + ", " + loadcaseForFatigue.ToString() + "_" + kay.ToString();
                        double accXenv = 0.0;
                        double accYenv = 0.0;
                        double accZenv = 0.0;
                        ruleCalc.AccelerationsXEnvelope_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, z, out accXenv);
                        ruleCalc.AccelerationsYEnvelope_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, z, out accYenv);
                        ruleCalc.AccelerationsZEnvelope_Fatigue(theShip, rLSDEF, hSRDesignLoadsForFatigue, x, y, out accZenv);

                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accXenv, accXenv);
                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accYenv, accYenv);
                        row.AddResult(lc.Name, loadcaseFatigue, 20, ResultTypes.accZenv, accZenv);

                        switch (row.mMaximize)
                        {
                            // Unlike the scenario path, cases 1 to 3 here do not copy the envelope
                            // values, so the envelope outputs stay 0.0 unless Maximize is 4.
                            case 1:
                                if (Math.Abs(maxAccX) < Math.Abs(accX))
                                {
                                    maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                    loadRefX = loadRef;
                                }
                                break;
                            case 2:
                                if (Math.Abs(maxAccY) < Math.Abs(accY))
                                {
                                    maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                    loadRefY = loadRef;
                                }
                                break;
                            case 3:
                                if (Math.Abs(maxAccZ) < Math.Abs(accZ))
                                {
                                    maxAccX = accX; maxAccY = accY; maxAccZ = accZ;
                                    loadRefZ = loadRef;
                                }
                                break;
                            case 4:
                                maxAccX = 0.0; maxAccY = 0.0; maxAccZ = 0.0;
                                if (Math.Abs(maxAccXenv) < Math.Abs(accXenv))
                                {
                                    maxAccXenv = accXenv;
                                }
                                if (Math.Abs(maxAccYenv) < Math.Abs(accYenv))
                                {
                                    maxAccYenv = accYenv;
                                }
                                if (Math.Abs(maxAccZenv) < Math.Abs(accZenv))
                                {
                                    maxAccZenv = accZenv;
                                }
                                loadRefX = loadRefY = loadRefZ = "";
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fatigue version of the factor text. All nine factors come from rlsdef with the fatigue
        /// flag set, and the same rounding and three-line format are used.
        /// </summary>
        private void PostCalc_LoadCombinationFactorsFatigue(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip,
            GALDALOR.Nauticus.Hull.Model.LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, object rlsdef)
        {
            row.mInfo2 = string.Empty;

            // Fatigue
            double CXS, CXP, CXG, CYS, CYR, CYG, CZH, CZR, CZP;
            ruleCalc.CXS_OK(theShip, rlsdef, true, out CXS);
            ruleCalc.CXP_OK(theShip, rlsdef, true, out CXP);
            ruleCalc.CXG_OK(theShip, rlsdef, true, out CXG);
            ruleCalc.CYS_OK(theShip, rlsdef, true, out CYS);
            ruleCalc.CYR_OK(theShip, rlsdef, true, out CYR);
            ruleCalc.CYG_OK(theShip, rlsdef, true, out CYG);
            ruleCalc.CZH_OK(theShip, rlsdef, true, out CZH);
            ruleCalc.CZR_OK(theShip, rlsdef, true, out CZR);
            ruleCalc.CZP_OK(theShip, rlsdef, true, out CZP);

            CXS = Math.Round(CXS, 4);
            CXP = Math.Round(CXP, 4);
            CXG = Math.Round(CXG, 4);
            CYS = Math.Round(CYS, 4);
            CYR = Math.Round(CYR, 4);
            CYG = Math.Round(CYG, 4);
            CZH = Math.Round(CZH, 4);
            CZR = Math.Round(CZR, 4);
            CZP = Math.Round(CZP, 4);
            row.mInfo2 = "CXS=" + CXS.ToString() + " CXP=" + CXP.ToString() + " CXG=" + CXG.ToString() + "\n" +
                         "CYS=" + CYS.ToString() + " CYR=" + CYR.ToString() + " CYG=" + CYG.ToString() + "\n" +
                         "CZH=" + CZH.ToString() + " CZR=" + CZR.ToString() + " CZP=" + CZP.ToString();
        }

        /// <summary>
        /// Fatigue version of PostCalc_Others. Each parameter is computed for the fatigue case and
        /// its k, and a0 goes through the a0_OK overload that takes k. The head correction factor
        /// mHeadCorrFact is not written here.
        /// </summary>
        private void PostCalc_OthersFatigue(PressCalcDS.AccelerationCalcRow row, GALDALOR.Nauticus.Hull.Model.Ship theShip,
             EnumCSRHFatLoadCases loadcase,
            CSRHLoadingCondition loadingCondition, int k)
        {
            double TR;
            ruleCalc.Tr_Fatigue_OK(theShip, loadingCondition, loadcase, k, out TR);
            double ROLL;
            ruleCalc.RollAmplitude_Fatigue_OK(theShip, loadingCondition, loadcase, k, out ROLL);
            double TP;
            ruleCalc.Tp_Fatigue_OK(theShip, loadingCondition, loadcase, k, out TP);
            double PITCH;
            ruleCalc.PitchAmplitude_Fatigue_OK(theShip, loadingCondition, loadcase, k, out PITCH);
            double aSURGE;
            ruleCalc.aSurge_Fatigue_OK(theShip, loadingCondition, loadcase, k, out aSURGE);
            double aSWAY;
            ruleCalc.aSway_Fatigue_OK(theShip, loadingCondition, loadcase, k, out aSWAY);
            double aHEAVE;
            ruleCalc.aHeave_Fatigue_OK(theShip, loadingCondition, loadcase, k, out aHEAVE);
            double aROLL;
            ruleCalc.aRoll_Fatigue_OK(theShip, loadingCondition, loadcase, k, out aROLL);
            double aPITCH;
            ruleCalc.aPitch_Fatigue_OK(theShip, loadingCondition, loadcase,k, out aPITCH);
            double A0;
            ruleCalc.a0_OK(theShip, loadingCondition, loadcase, k, out A0);
            double fT;
            ruleCalc.fT_Fatigue_OK(theShip, loadingCondition, loadcase, k, out fT);
            double GM;
            ruleCalc.GM_Fatigue_OK(theShip, loadingCondition, loadcase, k, out GM);
            double kWATER;
            ruleCalc.kr_Fatigue_OK(theShip, loadingCondition, loadcase, k, out kWATER);
            double R;
            ruleCalc.R_Fatigue_OK(theShip, loadingCondition, loadcase, k, out R);
            // Main dimensions come from the ship, the same as in the strength path.
            double L = theShip.MainDimensions.L;
            double B = theShip.MainDimensions.B;
            double CB = theShip.MainDimensions.Cb;

            // post calc variables

            row.mRollPeriod = TR;
            row.mRollAngle = ROLL;
            row.mPitchPeriod = TP;
            row.mPitchAngle = PITCH;
            row.maSurge = aSURGE;
            row.maSway = aSWAY;
            row.maHeave = aHEAVE;
            row.maRoll = aROLL;
            row.maPitch = aPITCH;
            row.mAccParameter_a0 = A0;
            row.mDraughtRatio = fT;
            row.mGM = GM;
            row.mKr = kWATER;
            row.mR = R;
            row.mL = L;
            row.mB = B;
            row.mCB = CB;

        }
    }
}
