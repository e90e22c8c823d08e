/*
 * Computes target hull-girder loads for an HSR load condition and stores them on the condition
 * row. GetTargetHullGirderLoads calls the target calculators, including the string form of
 * CalculateTargetVBM defined here, and writes each result back only when the stored value is null
 * or differs. The list form of CalculateTargetVBM collects longitudinal positions for the
 * condition's chosen calculation position and evaluates still-water and wave bending moments at
 * each. It then either keeps per-position targets or reduces them to the single largest-magnitude
 * value. GetShearForceCorrection passes its inputs to a dynamic rule object and reads back a
 * correction.
 */
using Csis = GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GRAPI;
using System;
using System.Collections.Generic;
using WinForms = System.Windows.Forms;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        #region Protected Properties
        #endregion

        #region Public Methods

        public void GetTargetHullGirderLoads(
            Csis.CompAndLoadsDS.CLoadCondition loadingCondition)
        {
            // A null condition leaves nothing to compute or store, so the method returns without
            // writing.
            if (loadingCondition == null)
            {
                return;
            }

            // All seven targets are computed before any field is written, so every calculator
            // reads the condition's stored values as they were on entry.
            string targetVBMstr = this.CalculateTargetVBM(loadingCondition);
            double targetVSFAftPos;
            double targetVSFAftNeg;
            double targetVSFFwdPos;
            double targetVSFFwdNeg;
            this.CalculateTargetVSF(loadingCondition,
                out targetVSFAftPos,
                out targetVSFAftNeg,
                out targetVSFFwdPos,
                out targetVSFFwdNeg);
            string targetHBMstr = this.CalculateTargetHBM(loadingCondition);
            string targetTorsionMomentsstr = this.CalculateTargetTM(loadingCondition);

            // String targets are compared by exact inequality, and a null field is always filled.
            if (loadingCondition.IsmTargetVBMstrNull()
                || FEMCommands_LoadConditions.GetCSISLoadConditionTargetVBMstr(loadingCondition) != targetVBMstr)
            {
                loadingCondition.mTargetVBMstr = targetVBMstr;
            }

            // Doubles count as changed only beyond 1e-06; for example, a stored 1500.0000004
            // against a new 1500 differs by 4e-07 and is left as is.
            if (loadingCondition.IsmTargetVSFAftPosNull()
                || Math.Abs(FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFAftPos(loadingCondition) -
                     targetVSFAftPos) > 1e-06)
            {
                loadingCondition.mTargetVSFAftPos = targetVSFAftPos;
            }

            if (loadingCondition.IsmTargetVSFAftNegNull()
                || Math.Abs(FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFAftNeg(loadingCondition) -
                     targetVSFAftNeg) > 1e-06)
            {
                loadingCondition.mTargetVSFAftNeg = targetVSFAftNeg;
            }

            if (loadingCondition.IsmTargetVSFFwdPosNull()
                || Math.Abs(FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFFwdPos(loadingCondition) -
                     targetVSFFwdPos) > 1e-06)
            {
                loadingCondition.mTargetVSFFwdPos = targetVSFFwdPos;
            }

            if (loadingCondition.IsmTargetVSFFwdNegNull()
                || Math.Abs(FEMCommands_LoadConditions.GetCSISLoadConditionTargetVSFFwdNeg(loadingCondition) -
                     targetVSFFwdNeg) > 1e-06)
            {
                loadingCondition.mTargetVSFFwdNeg = targetVSFFwdNeg;
            }

            if (loadingCondition.IsmTargetHBMstrNull()
                || FEMCommands_LoadConditions.GetCSISLoadConditionTargetHBMstr(loadingCondition) != targetHBMstr)
            {
                loadingCondition.mTargetHBMstr = targetHBMstr;
            }

            if (loadingCondition.IsmTargetTMstrNull()
                || FEMCommands_LoadConditions.GetCSISLoadConditionTargetTMstr(loadingCondition) != targetTorsionMomentsstr)
            {
                loadingCondition.mTargetTMstr = targetTorsionMomentsstr;
            }

        }
        #endregion Methods

        #region Public Overrides Methods

        /// <summary>
        /// Fills the four caller-owned lists so that positions, Msw and Mwvlc line up index by
        /// index, and Mvtarg holds either one target per position or a single maximum. Any null
        /// argument returns with the lists untouched.
        /// </summary>
        public override void CalculateTargetVBM(
            Csis.CompAndLoadsDS.CLoadCondition loadingCondition,
            List<double> Mvtarg, List<double> positions,
            List<double> Msw, List<double> Mwvlc)
        {
            if (loadingCondition == null)
            {
                return;
            }
            if (Mvtarg == null)
            {
                return;
            }
            if (positions == null)
            {
                return;
            }
            if (Msw == null)
            {
                return;
            }
            if (Mwvlc == null)
            {
                return;
            }

            // Clearing first means results from a previous call never mix with this one.
            Mvtarg.Clear();
            positions.Clear();
            Msw.Clear();
            Mwvlc.Clear();

            // Loads the condition's data into this instance before the moment lookups below.
            this.SetLoadingConditionData(loadingCondition);

            Csis.Enums.HSRLoadScenarioEnum loadScenario =
                FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(loadingCondition);
            Csis.Enums.LoadingTypeEnum loadingCond = FEMCommands_LoadConditions.GetCSISLoadConditionCondition(
                loadingCondition);
            int loadCase = FEMCommands_LoadConditions.GetCSISLoadConditionLoadCase(loadingCondition);
            bool sagging = FEMCommands_LoadConditions.GetCSISLoadConditionSaggingCondition(loadingCondition);

            double mSW2 = FEMCommands_LoadConditions.GetCSISLoadConditionFactorSWVBM(loadingCondition);

            // Each station is Lbp - L + f*L; for example, Lbp = 200 and L = 195 give an offset of
            // 5, so 0.4L is 83, 0.3L is 63.5, 0.65L is 131.75 and 0.7L is 141.5.
            double xaftbhd = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.4 *
                this.ShipHM.MainDimensions.L;
            double xfwdbhd = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.3 *
                this.ShipHM.MainDimensions.L;
            double xpeak1 = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.65 *
                this.ShipHM.MainDimensions.L;
            double xpeak2 = this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L + 0.7 *
                this.ShipHM.MainDimensions.L;
            double xpeak = 0.0;


            GALDALOR.Nauticus.Hull.CsisModel.Enums.TargetCalculationPositionEnum pos =
                FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionVBM(loadingCondition);

            // for HSR Rules
            double x;
            List<double> posCurve;

            switch (pos)
            {
                // Uses the condition's own bulkhead positions as the range ends, then adds
                // candidate stations strictly inside them.
                case Csis.Enums.TargetCalculationPositionEnum.MaxWithinMidHold:
                    {
                        //Read tank bounderies
                        x = 0.0;
                        double x2 = 0.0;
                        this.GetTargetTransverseBulkheadPositionsForLoadCondition(loadingCondition, out x, out x2);
                        
                        positions.Add(x);
                        positions.Add(x2);

                        posCurve = new List<double>();
                        // Adds points taken from the still-water curve between the two ends to
                        // positions; posCurve is not read afterwards.
                        this.GetStillWaterBendingMomentPointsFromCurve(
                            loadScenario, loadingCond, sagging, x, x2, positions, posCurve);

                        if (this.ShipHM.ApplicableRules.IsCsr_IACS)
                        {
                            // Steps of 0.0125L for i = 0..80 give 81 stations from Lbp - L up to
                            // Lbp, since 80 * 0.0125 = 1.0; only those strictly between the ends
                            // are kept.
                            for (int i = 0; i <= 80; i++)
                            {
                                xpeak = this.ShipHM.MainDimensions.Lbp -
                                        this.ShipHM.MainDimensions.L +
                                        i * 0.0125 * this.ShipHM.MainDimensions.L;
                                if (xpeak > x && xpeak < x2)
                                {
                                    positions.Add(xpeak);
                                }
                            }
                        }
                        else
                        {
                            // Outside IACS CSR only the 0.4L and 0.65L stations are tried, and
                            // each is added only if strictly inside the range.
                            if (xaftbhd > x && xaftbhd < x2)
                            {
                                positions.Add(xaftbhd);
                            }
                            if (xpeak1 > x && xpeak1 < x2)
                            {
                                positions.Add(xpeak1);
                            }
                        }
                        break;
                    }
                // Fixes the range from the 0.3L station to the 0.7L station instead of reading
                // bulkheads.
                case Csis.Enums.TargetCalculationPositionEnum.MaxBetween03Land065L:
                    {
                        positions.Add(xfwdbhd);
                        positions.Add(xpeak2);
                        posCurve = new List<double>();
                        this.GetStillWaterBendingMomentPointsFromCurve(
                            loadScenario, loadingCond, sagging, xfwdbhd, xpeak2, positions, posCurve);

                        if (this.ShipHM.ApplicableRules.IsCsr_IACS)
                        {
                            for (int i = 0; i <= 80; i++)
                            {
                                xpeak = this.ShipHM.MainDimensions.Lbp -
                                        this.ShipHM.MainDimensions.L +
                                        i * 0.0125 * this.ShipHM.MainDimensions.L;
                                if (xpeak > xfwdbhd && xpeak < xpeak2)
                                {
                                    positions.Add(xpeak);
                                }
                            }
                        }
                        else
                        {
                            // Added without a range test; with L positive, 0.4L and 0.65L always
                            // lie between 0.3L and 0.7L.
                            positions.Add(xaftbhd);
                            positions.Add(xpeak1);
                        }
                        break;
                    }
                case Csis.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions:
                    {
                        // Reads the positions back from the stored target string.
                        string Mvtargstr = FEMCommands_LoadConditions.GetCSISLoadConditionTargetVBMstr(loadingCondition);
                        this.ParsePositionsAndTargetsString(Mvtargstr, positions, Mvtarg);
                        // The parsed targets are discarded so Mvtarg is rebuilt from fresh moments
                        // at those positions.
                        Mvtarg.Clear();
                        break;
                    }
                // Any other value leaves positions empty, so the lists stay empty and the
                // reduction below yields a single 0.
                default:
                    break;
            }

            // Sorting and removing entries closer than the 0.01 tolerance keeps duplicates from
            // the curve points and the stations out of the results.
            GALDALOR.ShipRules.Common.FEMCommands_Parent.DoubleListSort(true, positions);
            GALDALOR.ShipRules.Common.FEMCommands_Parent.DoubleListDeleteIdentical(0.01, positions);

            foreach (double position in positions)
            {
                // Rounded to a whole number away from zero, so 1234.5 becomes 1235 and -1234.5
                // becomes -1235.
                double sw = Math.Round(
                    this.GetStillWaterBendingMomentFromCurve(
                    loadScenario, sagging,
                        position),
                    0,
                    System.MidpointRounding.AwayFromZero);
                Msw.Add(sw);

                // A static case has no wave part: the target is the factored still-water moment,
                // left unrounded, and 0 is stored as the wave moment.
                if (loadCase == (int)Csis.Enums.HSRLoadCaseEnum.Static)
                {
                    Mvtarg.Add(mSW2 * sw);
                    Mwvlc.Add(0);
                }
                else
                {
                    // Example: sw = 1000, factor 1.0 and a wave moment of -500.4 give swvb = -500
                    // and Mv = 500.
                    double swvb = Math.Round(this.GetVerticalWaveBendingMoment(position), 0,
                        System.MidpointRounding.AwayFromZero);
                    double Mv = Math.Round(mSW2 * sw + swvb, 0, System.MidpointRounding.AwayFromZero);
                    Mwvlc.Add(swvb);
                    Mvtarg.Add(Mv);
                }
            }

            // Except for the per-position mode, the targets collapse to the one with the largest
            // absolute value, keeping its sign; [-300, 250] gives -300, and an empty list gives 0.
            if (pos != Csis.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                double MvtargMax = 0.0;
                for (int cnt = 0; cnt < Mvtarg.Count; cnt++)
                {
                    // Strict comparison keeps the earlier entry when two magnitudes are equal.
                    if (Math.Abs(Mvtarg[cnt]) > Math.Abs(MvtargMax))
                    {
                        MvtargMax = Mvtarg[cnt];
                    }
                }
                Mvtarg.Clear();
                Mvtarg.Add(MvtargMax);
            }
        }

        /// <summary>
        /// Returns the vertical bending-moment target as text: a positions-and-targets string in
        /// per-position mode, otherwise the single maximum, or an empty string for a null
        /// condition.
        /// </summary>
        public string CalculateTargetVBM(
            Csis.CompAndLoadsDS.CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return "";
            }

            List<double> Mvtarg = new List<double>();
            List<double> positions = new List<double>();
            List<double> Msw = new List<double>();
            List<double> Mwvlc = new List<double>();

            // Calculate Vertical Hull Girder Bending Moment components
            this.CalculateTargetVBM(loadingCondition, Mvtarg, positions, Msw, Mwvlc);

            string ret = "";

            if (FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionVBM(loadingCondition) ==
                Csis.Enums.TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                ret = this.CreatePositionsAndTargetsString(positions, Mvtarg);
            }
            else if (Mvtarg.Count > 0)
            {
                // Outside per-position mode the list form leaves exactly one target, which is used
                // here.
                ret = Mvtarg[0].ToString();
            }
            else
            {
                ret = "0";
            }
            return ret;

        }

        #endregion

        #region HSR Specific Methods

        /// <summary>
        /// Passes the geometry, mass, density, draught and compartment flags to the rule object and
        /// returns its deltaQ_mdf value.
        /// </summary>
        private double GetShearForceCorrection(double b_0,
           double l_0,
           double B_H,
           double l_H,
           double M,
           double rho,
           double T_LC_mh,
           double xAftBhd,
           double xFwdBhd,
           double x,
           bool aftmostCH,
           bool foremostCH)
        {
            // The rule is bound through dynamic, so every member name below is checked only at run
            // time, and a missing member throws there rather than at compile time.
            dynamic rules = RuleClient.Rules.deltaQ_mdf_OK;
            rules.b_0 = b_0;
            rules.l_0 = l_0;
            rules.B_H = B_H;
            rules.l_H = l_H;
            rules.M = M;
            rules.rho = rho;
            rules.T_LC_mh = T_LC_mh;
            rules.xAftBhd = xAftBhd;
            rules.xFwdBhd = xFwdBhd;
            rules.x = x;
            rules.aftmostCH = aftmostCH;
            rules.foremostCH = foremostCH;

            // The result is unboxed with an explicit cast, which fails at run time if the rule
            // returns something other than a double.
            return (double)rules.deltaQ_mdf;
        }
        #endregion HSR Specific Methods
    }
}
