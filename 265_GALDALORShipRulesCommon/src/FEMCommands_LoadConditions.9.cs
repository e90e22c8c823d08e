/*
 * Reads and writes hull-girder target settings on a CSIS load condition, computes target values
 * for vertical bending moment, vertical shear force, horizontal bending moment and torsional
 * moment, and checks whether the stored targets are still current. The static getters turn a null
 * condition or null field into a neutral default, so the calculation methods can read settings
 * without their own null checks. Each calculation first calls SetLoadingConditionData with the
 * condition, then samples rule curves at bulkhead or frame positions. HasRuleTargetHullGirderLoads
 * recomputes every applicable target and compares it with the stored value to decide whether
 * recalculation is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.Common
{
    public partial class FEMCommands_LoadConditions : FEMCommands_Parent
    {
        #region Load condition

        #region Get Info from Load Condition

        /// <summary>
        /// The getters in this region share one pattern: a null condition or a null column gives a
        /// neutral default (Undefined, or 0), and otherwise the stored value is returned. Enum
        /// results are plain casts of the stored integer, so any stored number passes through
        /// unchanged.
        /// </summary>
        public static TargetCalculationPositionEnum GetCSISLoadConditionTargetCalculationPositionHBM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return TargetCalculationPositionEnum.Undefined;
            }

            if (csisLoadCondition.IsmTargetCalcPosHBMNull())
            {
                return TargetCalculationPositionEnum.Undefined;
            }

            return (TargetCalculationPositionEnum)csisLoadCondition.mTargetCalcPosHBM;
        }

        public static TargetTMPositionEnum GetCSISLoadConditionCalculationPositionTargetTM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return TargetTMPositionEnum.Undefined;
            }

            if (csisLoadCondition.IsmTargetCalcPosTMNull())
            {
                return TargetTMPositionEnum.Undefined;
            }

            return (TargetTMPositionEnum)csisLoadCondition.mTargetCalcPosTM;
        }

        public static double GetCSISLoadConditionApplicationPositionTargetTM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmTargetAppPosTMNull())
            {
                return 0;
            }

            return csisLoadCondition.mTargetAppPosTM;
        }

        public static double GetCSISLoadConditionFactorSWVBM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmFactorSWVBMNull())
            {
                return 0;
            }

            return csisLoadCondition.mFactorSWVBM;
        }

        /// <summary>
        /// Unlike the other factor getters, a null field gives 1 rather than 0, so an unset wave
        /// bending moment factor leaves the wave part at full size. A null condition still gives 0.
        /// </summary>
        public static double GetCSISLoadConditionFactorWVBM(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmFactorWVBMNull())
            {
                return 1;
            }
            else
            {
                return csisLoadCondition.mFactorWVBM;
            }
        }

        public static double GetCSISLoadConditionFactorSWVSF(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmFactorSWVSFNull())
            {
                return 0;
            }

            return csisLoadCondition.mFactorSWVSF;
        }

        public static HSRLoadScenarioEnum GetCSISLoadConditionLoadScenario(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return HSRLoadScenarioEnum.Undefined;
            }

            if (csisLoadCondition.IsmAnalysisTypeNull())
            {
                return HSRLoadScenarioEnum.Undefined;
            }

            return (HSRLoadScenarioEnum)csisLoadCondition.mAnalysisType;
        }

        public static TargetSFBulkheadEnum GetCSISLoadConditionTargetSFBulkhead(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return TargetSFBulkheadEnum.Undefined;
            }

            // Starting from Undefined and overwriting it only when the field is set gives the same
            // result as the early-return pattern of the other getters.
            TargetSFBulkheadEnum e = TargetSFBulkheadEnum.Undefined;
            if (!csisLoadCondition.IsmTargetSFBulkheadNull())
            {
                e = (TargetSFBulkheadEnum) csisLoadCondition.mTargetSFBulkhead;
            }

            return e;
        }

        public static double GetCSISLoadConditionVSFCorrectionAft(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmSFCorrectionAftNull())
            {
                return 0;
            }

            return csisLoadCondition.mSFCorrectionAft;
        }

        public static double GetCSISLoadConditionVSFCorrectionFwd(CLoadCondition csisLoadCondition)
        {
            if (csisLoadCondition == null)
            {
                return 0;
            }

            if (csisLoadCondition.IsmSFCorrectionFwdNull())
            {
                return 0;
            }

            return csisLoadCondition.mSFCorrectionFwd;
        }
        #endregion

        #region Set Info on Load Condition

        /// <summary>
        /// Writes only when the field is null or the new value differs from the stored one by more
        /// than 0.01. For example, stored 100.005 and new 100.0 differ by 0.005, so nothing is
        /// written. A null condition is ignored.
        /// </summary>
        public static void SetCSISLoadConditionVSFCorrectionAft(CLoadCondition csisLoadCondition, double dQswa)
        {
            if (csisLoadCondition == null)
            {
                return;
            }
            if (csisLoadCondition.IsmSFCorrectionAftNull() ||
                Math.Abs(GetCSISLoadConditionVSFCorrectionAft(csisLoadCondition) - dQswa) > 0.01)
            {
                csisLoadCondition.mSFCorrectionAft = dQswa;
            }
        }

        public static void SetCSISLoadConditionVSFCorrectionFwd(CLoadCondition csisLoadCondition, double dQswf)
        {
            if (csisLoadCondition == null)
            {
                return;
            }
            if (csisLoadCondition.IsmSFCorrectionFwdNull() ||
                Math.Abs(GetCSISLoadConditionVSFCorrectionFwd(csisLoadCondition) - dQswf) > 0.01)
            {
                csisLoadCondition.mSFCorrectionFwd = dQswf;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns true for a null condition. Otherwise the check runs in two phases. The first
        /// phase fails if any stored target field is null. The second phase recomputes each target
        /// whose adjustment setting calls for it and compares the result with the stored value.
        /// </summary>
        public bool HasRuleTargetHullGirderLoads(CLoadCondition loadingCondition, out string infoMessage)
        {
            infoMessage = "";

            if (loadingCondition == null)
            {
                return true;
            }

            #region Check if target loads has been calculated
            // Each null target adds its label. Because AddInfoToString prepends, the message lists
            // the missing targets in reverse order of these checks.
            if (loadingCondition.IsmTargetVBMstrNull())
            { AddInfoToString(ref infoMessage, "VBM"); }
            if (loadingCondition.IsmTargetVSFAftPosNull())
            { AddInfoToString(ref infoMessage, "VSF +ve aft"); }
            if (loadingCondition.IsmTargetVSFAftNegNull())
            { AddInfoToString(ref infoMessage, "VSF -ve aft"); }
            if (loadingCondition.IsmTargetVSFFwdPosNull())
            { AddInfoToString(ref infoMessage, "VSF +ve fwd"); }
            if (loadingCondition.IsmTargetVSFFwdNegNull())
            { AddInfoToString(ref infoMessage, "VSF -ve fwd"); }
            if (loadingCondition.IsmTargetHBMstrNull())
            { AddInfoToString(ref infoMessage, "HBM"); }
            if (loadingCondition.IsmTargetTMstrNull())
            { AddInfoToString(ref infoMessage, "TM"); }
            // Returning here means the recomputation below only runs when every target field is
            // present. It also means infoMessage is empty again when the second phase starts.
            if (!string.IsNullOrEmpty(infoMessage))
            {
                infoMessage = "Target values for " + infoMessage + " is missing. Target values might need to be recalculated";
                return false;
            }

            #endregion Check if target loads has been calculated

            #region Check if input has changed since last calculation

            // The adjustment settings decide which targets are recomputed. Moment targets are
            // checked only when their setting is exactly Yes, while shear force is checked for any
            // setting other than No.
            HSRMomentCorrectionEnum adjustmentVBM = GetCSISLoadConditionBendingMomentAdjustment(loadingCondition);
            HSRShearForceCorrectionEnum adjustmentVSF = GetCSISLoadConditionShearForceAdjustment(loadingCondition);
            HSRMomentCorrectionEnum adjustmentHBM = GetCSISLoadConditionHBendingMomentAdjustment(loadingCondition);
            HSRMomentCorrectionEnum adjustmentTM = GetCSISLoadConditionTorsionalMomentAdjustment(loadingCondition);
                        bool hasRequiredTargets = true;

            if (adjustmentVBM == HSRMomentCorrectionEnum.Yes)
            {
                string tmp = CalculateTargetVBM(loadingCondition);
                // The VBM target is stored as text, so the comparison is exact string equality. A
                // change in number formatting counts as a change.
                if (GetCSISLoadConditionTargetVBMstr(loadingCondition) != tmp)
                {
                    AddInfoToString(ref infoMessage, "VBM");
                }
            }

            if (adjustmentVSF != HSRShearForceCorrectionEnum.No)
            {
                double VSFAftPos, VSFAftNeg, VSFFwdPos, VSFFwdNeg;

                CalculateTargetVSF(loadingCondition, out VSFAftPos, out VSFAftNeg, out VSFFwdPos, out VSFFwdNeg);

                // Shear forces are compared with a tolerance of 0.1. Because the recomputed values
                // are rounded to whole numbers, a stored 1850 matches a recomputed 1850, but a
                // stored 1849 does not.
                if (Math.Abs(GetCSISLoadConditionTargetVSFAftPos(loadingCondition) - VSFAftPos) > 0.1
                    || Math.Abs(GetCSISLoadConditionTargetVSFAftNeg(loadingCondition) - VSFAftNeg) > 0.1
                    || Math.Abs(GetCSISLoadConditionTargetVSFFwdPos(loadingCondition) - VSFFwdPos) > 0.1
                    || Math.Abs(GetCSISLoadConditionTargetVSFFwdNeg(loadingCondition) - VSFFwdNeg) > 0.1)
                {
                    AddInfoToString(ref infoMessage, "VSF");
                }
            }

            if (adjustmentHBM == HSRMomentCorrectionEnum.Yes)
            {
                string tmp = CalculateTargetHBM(loadingCondition);
                if (GetCSISLoadConditionTargetHBMstr(loadingCondition) != tmp)
                {
                    AddInfoToString(ref infoMessage, "HBM");
                }
            }

            if (adjustmentTM == HSRMomentCorrectionEnum.Yes)
            {
                string tmp = CalculateTargetTM(loadingCondition);
                if (GetCSISLoadConditionTargetTMstr(loadingCondition) != tmp)
                {
                    AddInfoToString(ref infoMessage, "TM");
                }
            }

            if (!string.IsNullOrEmpty(infoMessage))
            {
                infoMessage = "Some input might have changed causing default Target values for " + infoMessage + " to change. Target values might need to be recalculated";
                hasRequiredTargets = false;
            }
            #endregion Check if input has changed since last calculation
            return hasRequiredTargets;
        }

        /// <summary>
        /// Builds a readable list by putting each new item in front. For example: "" plus "VBM"
        /// gives "VBM"; adding "HBM" gives "HBM and VBM"; adding "TM" then finds "and" and gives
        /// "TM, HBM and VBM". The test is a plain substring check on the whole string.
        /// </summary>
        protected void AddInfoToString(ref string infoString, string newInfo)
        {
                if (string.IsNullOrEmpty(infoString))
                {
                    infoString = newInfo;
                }
                else if (infoString.Contains("and"))
                {
                    infoString = newInfo + ", " + infoString;
                }
                else
                {
                    infoString = newInfo + " and " + infoString;
                }
        }

        /// <summary>
        /// An overridable hook that fills the four lists. In this class the body does nothing, so
        /// the lists stay empty unless a derived class overrides it.
        /// </summary>
        public virtual void CalculateTargetVBM(CLoadCondition loadingCondition, List<double> Mvtarg, List<double> positions, List<double> Msw, List<double> Mwvlc)
        {
            return;
        }
        /// <summary>
        /// Turns the list result into the stored text form. At all web-frame and bulkhead positions
        /// the output pairs positions with targets through CreatePositionsAndTargetsString. In
        /// other modes it is the first target value, or "0" when the hook produced none.
        /// </summary>
        public string CalculateTargetVBM(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return "";
            }
            List<double> Mvtarg = new();
            List<double> positions = new();
            List<double> Msw = new();
            List<double> Mwvlc = new();
            CalculateTargetVBM(loadingCondition, Mvtarg, positions, Msw, Mwvlc);
            string ret = "";
            if (FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionVBM(loadingCondition) == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                ret = CreatePositionsAndTargetsString(positions, Mvtarg);
            }
            else if (Mvtarg.Count > 0)
            {
                ret = Mvtarg[0].ToString();
            }
            else { ret = "0"; }
            return ret;
        }
        
        /// <summary>
        /// Fills the caller's lists and returns four shear force targets, rounded to whole numbers.
        /// It returns false, with every out value at 0, when the condition or any list is null. The
        /// formulas read index 0 as the aft bulkhead and index 1 as the forward one, so the lists
        /// must be empty on entry.
        /// </summary>
        public bool CalculateTargetVSF(CLoadCondition loadingCondition, out double QtargAftPos, out double QtargAftNeg, out double QtargFwdPos, out double QtargFwdNeg, out double fBeta, List<double> bhdPos, List<double> Qsw_pos, List<double> Qsw_neg, List<double> Qwv_pos, List<double> Qwv_neg, List<double> Cqw)
        {
            //Default values for out parameters
            QtargAftPos = 0;
            QtargAftNeg = 0;
            QtargFwdPos = 0;
            QtargFwdNeg = 0;
            fBeta = 0;

            if (loadingCondition == null)
            {
                return false;
            }

            #region Verify that the Out Collections are not null
            if (bhdPos == null)
            {
                return false;
            }
            if (Qsw_pos == null)
            {
                return false;
            }
            if (Qsw_neg == null)
            {
                return false;
            }
            if (Qwv_pos == null)
            {
                return false;
            }
            if (Qwv_neg == null)
            {
                return false;
            }
            if (Cqw == null)
            {
                return false;
            }
            #endregion

            #region Common to the different calculations.
            // Must run before the curve and rule lookups below, which are called without the
            // condition and so depend on what it sets up.
            SetLoadingConditionData(loadingCondition);
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(loadingCondition);
            GetCSISLoadConditionCondition(loadingCondition);
            double aftPos, fwdPos;
            // Exactly two positions are added, aft first and then forward. The loop below
            // therefore appends one entry per bulkhead to each list in that same order.
            GetTargetTransverseBulkheadPositionsForLoadCondition(loadingCondition, out aftPos, out fwdPos);
            bhdPos.Add(aftPos);
            bhdPos.Add(fwdPos);
            double dKvswCorr = GetCSISLoadConditionFactorSWVSF(loadingCondition);
            double Qswa = GetCSISLoadConditionVSFCorrectionAft(loadingCondition);
            double Qswf = GetCSISLoadConditionVSFCorrectionFwd(loadingCondition);
            // When the correction does not apply to this ship type, the stored aft and forward
            // corrections are ignored, even if they are set.
            if (!IsShearForceCorrectionApplicable())
            {
                Qswa = 0;
                Qswf = 0;
            }
            // A zero factor, from load case 23 or from a failed rule call, removes the wave term
            // entirely. The targets then equal the factored still-water shear plus the correction.
            fBeta = GetHeadingCorrectionFactor();
            #endregion

            foreach (var position in bhdPos)
            {
                Qsw_pos.Add(GetStillWaterShearForceFromCurve(loadScenario, true, position));
                Qsw_neg.Add(GetStillWaterShearForceFromCurve(loadScenario, false, position));
                Qwv_pos.Add(GetVerticalWaveShearForcePositive(position));
                Qwv_neg.Add(GetVerticalWaveShearForceNegative(position));
                Cqw.Add(GetLoadFactorCqw(position));
            }

            // Target = still-water factor × still-water shear ± correction + fBeta × |Cqw| × wave
            // shear. The correction is added for positive targets and subtracted for negative
            // ones. Example: factor 1, still-water shear 1000, correction 50, fBeta 0.8, Cqw −0.5
            // and wave shear 2000 give 1000 + 50 + 800 = 1850.
            QtargAftPos = dKvswCorr * Qsw_pos[0] + Qswa + fBeta * Math.Abs(Cqw[0]) * Qwv_pos[0];
            QtargAftNeg = dKvswCorr * Qsw_neg[0] - Qswa + fBeta * Math.Abs(Cqw[0]) * Qwv_neg[0];
            QtargFwdPos = dKvswCorr * Qsw_pos[1] + Qswf + fBeta * Math.Abs(Cqw[1]) * Qwv_pos[1];
            QtargFwdNeg = dKvswCorr * Qsw_neg[1] - Qswf + fBeta * Math.Abs(Cqw[1]) * Qwv_neg[1];

            // Rounding uses MidpointRounding.AwayFromZero, so 1850.5 becomes 1851 and −1850.5
            // becomes −1851.
            QtargAftPos = Math.Round(QtargAftPos, 0, MidpointRounding.AwayFromZero);
            QtargAftNeg = Math.Round(QtargAftNeg, 0, MidpointRounding.AwayFromZero);
            QtargFwdPos = Math.Round(QtargFwdPos, 0, MidpointRounding.AwayFromZero);
            QtargFwdNeg = Math.Round(QtargFwdNeg, 0, MidpointRounding.AwayFromZero);
            return true;
        }

        /// <summary>
        /// Convenience overload that discards the intermediate lists and fBeta. It passes fresh
        /// empty lists, which meets the empty-on-entry precondition of the full version.
        /// </summary>
        public bool CalculateTargetVSF(CLoadCondition loadingCondition, out double QtargAftPos, out double QtargAftNeg, out double QtargFwdPos, out double QtargFwdNeg)
        {
            double fBeta;
            List<double> positions = new();
            List<double> Qsw_pos = new();
            List<double> Qsw_neg = new();
            List<double> Qwv_pos = new();
            List<double> Qwv_neg = new();
            List<double> Cqw = new();
            return CalculateTargetVSF(loadingCondition, out QtargAftPos, out QtargAftNeg, out QtargFwdPos, out QtargFwdNeg, out fBeta, positions, Qsw_pos, Qsw_neg, Qwv_pos, Qwv_neg, Cqw);
        }

        /// <summary>
        /// Clears the three lists and refills them. Afterwards Mhtarg holds one target per position
        /// in all-positions mode; in every other mode it holds a single value, the one with the
        /// largest magnitude.
        /// </summary>
        public void CalculateTargetHBM(CLoadCondition loadingCondition, List<double> Mhtarg, List<double> positions, List<double> Mwhlc)
        {

            if (loadingCondition == null)
            {
                return;
            }

            #region Verify that the Out Collections are not null
            if (Mhtarg == null)
            {
                return;
            }
            if (positions == null)
            {
                return;
            }
            if (Mwhlc == null)
            {
                return;
            }

            #endregion

            Mhtarg.Clear();
            positions.Clear();
            Mwhlc.Clear();

            // The load case is read before SetLoadingConditionData runs. Load case 23 gives a zero
            // wave moment at every position, matching the zero heading factor used for the same
            // load case.
            int lLoadCase = GetCSISLoadConditionLoadCase(loadingCondition);
            SetLoadingConditionData(loadingCondition);
            TargetCalculationPositionEnum targchoice = GetCSISLoadConditionTargetCalculationPositionHBM(loadingCondition);
            // In all-positions mode the positions come from the stored target text. The parsed
            // targets are discarded so they can be recomputed from the curve below.
            if (targchoice == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                string position_x = GetCSISLoadConditionTargetHBMstr(loadingCondition);
                ParsePositionsAndTargetsString(position_x, positions, Mhtarg);
                Mhtarg.Clear();
            }
            else if (TargetCalculationPositionEnum.AtMiddleOfHold == targchoice)
            {
                double aftBhdXPos;
                double fwdBhdXPos;
                GetTargetTransverseBulkheadPositionsForLoadCondition(loadingCondition, out aftBhdXPos, out fwdBhdXPos);

                // The midpoint between the two bulkheads: aft 100 and forward 140 give 120. In any
                // mode other than these two, no position is added and Mhtarg ends as a single 0.
                positions.Add((aftBhdXPos + fwdBhdXPos) / 2.0);
            }
            FEMCommands_LoadConditions.DoubleListSort(true, positions);

            foreach (double position in positions)
            {
                double MwhwLCtarget = 0;
                if (lLoadCase != 23)
                {
                    MwhwLCtarget = Math.Round(GetHorizontalWaveBendingMoment(position), 0, MidpointRounding.AwayFromZero);
                }
                Mhtarg.Add(MwhwLCtarget);
                Mwhlc.Add(MwhwLCtarget);
            }
            // Picks the value with the largest magnitude but keeps its sign. For values −300 and
            // 250 the result is −300. A tie keeps the earlier value because the comparison is
            // strict.
            if (targchoice != TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                double maxWHBM = 0;
                for (int i = 0; i < Mhtarg.Count; i++)
                {
                    if (Math.Abs(Mhtarg[i]) > Math.Abs(maxWHBM))
                    {
                        maxWHBM = Mhtarg[i];
                    }
                }
                Mhtarg.Clear();
                Mhtarg.Add(maxWHBM);
            }
        }

        /// <summary>
        /// Same text conversion as the VBM wrapper: paired positions and targets in all-positions
        /// mode, otherwise the first target, or "0" when none exists.
        /// </summary>
        public string CalculateTargetHBM(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return "";
            }
            List<double> Mhtarg = new();
            List<double> positions = new();
            List<double> Mwhlc = new();
            CalculateTargetHBM(loadingCondition, Mhtarg, positions, Mwhlc);
            string ret = "";
            if (FEMCommands_LoadConditions.GetCSISLoadConditionTargetCalculationPositionHBM(loadingCondition) == TargetCalculationPositionEnum.AtAllWFandBHDPositions)
            {
                ret = CreatePositionsAndTargetsString(positions, Mhtarg);
            }
            else if (Mhtarg.Count > 0)
            {
                ret = Mhtarg[0].ToString();
            }
            else { ret = "0"; }
            return ret;
        }
        /// <summary>
        /// Returns "0.0" for a null condition and for any position setting other than AftBhd,
        /// FwdBhd or Calculate. Values are rounded away from zero to whole numbers.
        /// </summary>
        public string CalculateTargetTM(CLoadCondition loadingCondition)
        {
            if (loadingCondition == null)
            {
                return "0.0";
            }
            SetLoadingConditionData(loadingCondition);
            List<double> Mttarg_positions = new();
            // Fills the position list that the switch below reads. The bulkhead cases use the
            // first entry and Calculate uses the first two.
            GetTargetCalcPosTM(loadingCondition, Mttarg_positions);

            TargetTMPositionEnum position_Calc_b = FEMCommands_LoadConditions.GetCSISLoadConditionCalculationPositionTargetTM(loadingCondition);
            double valueAt0 = 0.0;
            string result = "0.0";
            switch (position_Calc_b)
            {
                case TargetTMPositionEnum.AftBhd:
                case TargetTMPositionEnum.FwdBhd:
                    valueAt0 = Math.Round(GetWaveTorsionalMoment(Mttarg_positions[0]), 0, MidpointRounding.AwayFromZero);
                    result = valueAt0.ToString();
                    break;
                case TargetTMPositionEnum.Calculate:
                    double first_XFrame = Math.Round(GetWaveTorsionalMoment(Mttarg_positions[0]), 0, MidpointRounding.AwayFromZero);
                    double second_XFrame = Math.Round(GetWaveTorsionalMoment(Mttarg_positions[1]), 0, MidpointRounding.AwayFromZero);
                    // Builds "a:m1;b:m2", where a and b are the results of mToFrameNo for the two
                    // positions, and m1 and m2 are the rounded moments at those positions.
                    result = mToFrameNo(Mttarg_positions[0]) + ":" + first_XFrame.ToString() + ";" + mToFrameNo(Mttarg_positions[1]) + ":" + second_XFrame.ToString();
                    break;
            }
            return result;
        }
        #region Common functions for Calculations

        /// <summary>
        /// Returns 0 for load case 23 without calling the rule. Otherwise it sets the ship model,
        /// the rlsdef value and the assessment on the dynamic rule object, then reads fBeta from
        /// it.
        /// </summary>
        protected virtual double GetHeadingCorrectionFactor()
        {
            if (GetLoadCase() == 23)
            {
                return 0.0;
            }
            object rlsdef = Getrlsdef(0.0);
            object assessment = Getassessment();
            // The rule object is dynamic, so a missing member or a failure inside the rule only
            // shows up at runtime. Any exception is logged and 0 is returned, so callers always
            // get a number.
            try
            {
                dynamic ruleClient = RuleClient.Rules.fBeta_OK;
                ruleClient.shipHM = ShipHM;
                ruleClient.rlsdef = rlsdef;
                ruleClient.assessment = assessment;
                return ruleClient.fBeta;
            }
            catch (Exception e)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetHeadingCorrectionFactor", 1);
                LogFileText("ERROR", "Error in rule fBeta_OK: " + e.Message, "", 2);
                return 0.0;
            }
        }

        /// <summary>
        /// For CSR rules the result is simply whether the ship is not a tanker, replacing the
        /// dry-cargo check. Otherwise it is true only for a dry-cargo ship carrying the TANKER
        /// notation.
        /// </summary>
        public bool IsShearForceCorrectionApplicable()
        {
            bool isDryRulesTanker = ShipHM.ApplicableRules.IsDryCargo && ShipHM.ApplicableRules.DryCargoEnum == DryCargoNotationsEnum.TANKER;
            if (ShipHM.ApplicableRules.IsCSR)
            {
                isDryRulesTanker = !ShipHM.ApplicableRules.IsTanker;
            }
            return isDryRulesTanker;
        }
        #endregion
    }
}
