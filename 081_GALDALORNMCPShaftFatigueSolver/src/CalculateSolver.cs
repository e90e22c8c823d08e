/*
 * Runs the shaft criteria calculations for one LoadCase and picks a path from its
 * CalculationMethod string and IsDirectCoupled flag. The detailed direct-coupled path fills
 * criteria lists with one set of entries per speed case. The detailed geared path ends in the
 * criteria object's GearedPlants step. The simplified path runs up to three selectable criteria
 * and then derives ice-class minimum diameters. Each public entry returns early when the method
 * string or coupling does not match, so a caller can invoke all of them and only the matching ones
 * act; all inputs, messages and results live on the shared LoadCase, which the criteria, factor
 * and ice objects are also built over.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftFatigue.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    /// <summary>
    /// Holds no state of its own besides the load case reference, so results of one call stay
    /// visible to later calls through that object.
    /// </summary>
    public class CalculateSolver
    {
        #region Members
        /// <summary>
        /// Read and written by every method here, and passed to each criteria, factor and ice
        /// solver object created below, so they all act on the same instance.
        /// </summary>
        private LoadCase _dm;//data model
        #endregion

        #region Constructor
        public CalculateSolver(LoadCase dm)
        {
            // No null check is made; a null load case fails at the first property access in any
            // method.
            _dm = dm;
        }
        #endregion

        #region Calculate Solver - direct coupled
        /// <summary>
        /// Calculate criteira and related information by using MELVENIX criteria
        /// </summary>
        public void CalculateDirectCoupled()
        {
            #region judgment
            // Exits for the three simplified method strings; any other string, including an
            // unknown one, goes on to the coupling check.
            if (_dm.CalculationMethod == "Simplified, MELVENIX, ordinary steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX, stainless steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                return;
            }
            // Geared plants are handled by CalculateGearedCoupled, which has the opposite check,
            // so only one of the two detailed entries acts for a given load case.
            if (!_dm.IsDirectCoupled)
            {
                return;
            }
            #endregion

            double stressRankLCF = 0;
            double stressRankHCF = 0;
            double stressRankLCF_T = 0;
            double torqueRank = 0;
            double NyuLCF_TimesRamda = 0;
            double NyuHCF_TimesRamda = 0;
            double stressRankLCF_T_zero = 0;
            double stressRankHCF_zero = 0;
            double tauf_zero = 0;
            double sigmaf_zero = 0;
            // The six result lists are emptied before validation, so a run that stops on an input
            // error leaves them empty instead of holding the previous run's values.
            _dm.ListLowCycleCriteria.Clear();
            _dm.ListHighCycleCriteria.Clear();
            _dm.ListTransientVibrationCriteria.Clear();
            _dm.ListLowCycleCriteriaOfZeroPitch.Clear();
            _dm.ListHighCycleCriteriaOfZeroPitch.Clear();
            _dm.ListTransientVibrationCriteriaOfZeroPitch.Clear();
            // This chain also sets the safety factors ending in _T that the loop reads; on error
            // it returns before those are set.
            CommomDataCheckforDetailedMethod();
            if (_dm.ShowErrorMessage)
            {
                return;
            }
            // Built only after the checks pass, over the same load case.
            CN41_4_Feb2007_Criteria CN = new CN41_4_Feb2007_Criteria(_dm);
            // torqueRank is kept for the final TorqueRank scaling; the two stresses are stored on
            // the load case because the loop rescales them for each speed case.
            CN41_4_Feb2007_Criteria.NominalTorsionStress(_dm.Dout, _dm.Din, _dm.CommonData.Torque, _dm.StochasticBendingStress, out double tauH_temp, out double tauL_temp, out torqueRank);
            _dm.NominalTorsionStressHCF = tauH_temp;
            _dm.NominalTorsionStressLCF = tauL_temp;
            #region Allowable repetitive range of nominal torsional shear stress is based on the safe simplification
            // Keyways and splines skip the allowable range call. For them a reversible plant only
            // adds a message; ShowErrorMessage is not set here, so the speed-case loop still runs.
            if (_dm.NotchType != "Keyways" && _dm.NotchType != "Splines")
            {
                CN.AllowableRepNomTorsionStressRange();
                if (_dm.ReversiblePlant)
                {
                    // Both options may be set at once; then both calls run, the simplification one
                    // first.
                    if (_dm.SafeSimplificationDeltaTau)
                    {
                        CN.DeltaTauSimplifiction();
                    }
                    if (_dm.SpecifiedReversibleTorque)
                    {
                        CN.DeltaTauSpecifiedReversibleTorque();
                    }
                }
            }
            else
            {
                if (_dm.ReversiblePlant)
                {
                    if (_dm.NotchType == "Keyways" || _dm.NotchType == "Splines")
                    {
                        _dm.ListErrorMessage.Add(string.Format("Notch type {0} is not applicable for reversible torque calculation.", _dm.NotchType));
                    }
                }
            }
            #endregion
            // Each speed case adds exactly one entry to the high- and low-cycle lists, so those
            // lists end with one entry per case in SpeedCaseData order.
            for (int i = 0; i < _dm.CommonData.SpeedCaseData.Count; i++)
            {
                var speedRatio = _dm.CommonData.SpeedCaseData[i].SpeedRatio;
                //calculate stress range using speed ratio: stress range∝ torque∝ speed ^2
                tauL_temp = _dm.NominalTorsionStressLCF * speedRatio * speedRatio;
                tauH_temp = _dm.NominalTorsionStressHCF * speedRatio * speedRatio;
                // ZeroPitchTorqueRatio is used as a percentage; zero skips all zero-pitch work,
                // and those three lists then stay empty.
                if (_dm.ZeroPitchTorqueRatio != 0)
                {
                    // Example: ratio 30, low-cycle nominal 50 and speed ratio 1.0 give tauf_zero =
                    // 0.3 × 50 = 15.
                    tauf_zero = _dm.ZeroPitchTorqueRatio / 100 * _dm.NominalTorsionStressLCF * speedRatio * speedRatio;
                    sigmaf_zero = _dm.ZeroPitchTorqueRatio / 100 * _dm.NominalTorsionStressHCF * speedRatio * speedRatio;
                    stressRankLCF_T_zero = CN.tauf_ordinary(sigmaf_zero);
                    // A longitudinal slot gets 0 for this value instead of a call.
                    stressRankHCF_zero = _dm.NotchType != "Longitudinal Slot" ? CN.sigmaf_ordinary(sigmaf_zero) : 0.0;
                }

                // Runs for each speed case with the scaled high-cycle stress, before _dm.Tauf and
                // _dm.Sigmaf are read in the next lines.
                CN.CalcHighCycleFatigueStrengths(tauH_temp, false);
                stressRankLCF = CN.tauv_LC(tauL_temp, _dm.SaftyFactorLCF);
                stressRankHCF = CN.tauv_HC(_dm.Tauf, _dm.Sigmaf, _dm.RotatingBendingStress, _dm.SaftyFactorHCF);
                // The second pair repeats the low- and high-cycle criteria with the transient
                // safety factors from SetSaftyFactor, the high-cycle one with zero rotating
                // bending stress; tauv_T then combines the pair.
                NyuLCF_TimesRamda = CN.tauv_LC(tauL_temp, _dm.SaftyFactorLCF_T);
                NyuHCF_TimesRamda = CN.tauv_HC(_dm.Tauf, _dm.Sigmaf, 0, _dm.SaftyFactorHCF_T);
                stressRankLCF_T = CN.tauv_T(NyuLCF_TimesRamda, NyuHCF_TimesRamda);

                _dm.ListHighCycleCriteria.Add(stressRankHCF);
                _dm.ListLowCycleCriteria.Add(stressRankLCF);
                // Transient entries are only added for speed ratios up to 0.8 inclusive, so this
                // list can be shorter than the other two or empty; a case at 0.85 adds nothing
                // here.
                if (speedRatio <= 0.8)
                {
                    _dm.ListTransientVibrationCriteria.Add(stressRankLCF_T);
                }

                if (_dm.ZeroPitchTorqueRatio != 0)
                {
                    stressRankLCF = CN.tauv_LC(tauf_zero, _dm.SaftyFactorLCF);
                    NyuLCF_TimesRamda = CN.tauv_LC(tauf_zero, _dm.SaftyFactorLCF_T);
                    // Ordinary steel, or material treated as such, uses the zero-pitch values
                    // computed above; other material reuses _dm.Tauf and _dm.Sigmaf from the
                    // current case.
                    if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
                    {
                        stressRankHCF = CN.tauv_HC(stressRankLCF_T_zero, stressRankHCF_zero, _dm.RotatingBendingStress, _dm.SaftyFactorHCF);
                        NyuHCF_TimesRamda = CN.tauv_HC(stressRankLCF_T_zero, stressRankHCF_zero, 0, _dm.SaftyFactorHCF_T);
                    }
                    else
                    {
                        stressRankHCF = CN.tauv_HC(_dm.Tauf, _dm.Sigmaf, _dm.RotatingBendingStress, _dm.SaftyFactorHCF);
                        NyuHCF_TimesRamda = CN.tauv_HC(_dm.Tauf, _dm.Sigmaf, 0, _dm.SaftyFactorHCF_T);
                    }

                    stressRankLCF_T = CN.tauv_T(NyuLCF_TimesRamda, NyuHCF_TimesRamda);
                
                    _dm.ListHighCycleCriteriaOfZeroPitch.Add(stressRankHCF);
                    _dm.ListLowCycleCriteriaOfZeroPitch.Add(stressRankLCF);
                    if (speedRatio <= 0.8)
                    {
                        _dm.ListTransientVibrationCriteriaOfZeroPitch.Add(stressRankLCF_T);
                    }
                }
            }
            // Needs at least one entry in each list; if no speed ratio is 0.8 or below, StressRank
            // and TorqueRank keep whatever values they had before.
            if (_dm.ListLowCycleCriteria.Count != 0 && _dm.ListHighCycleCriteria.Count != 0 && _dm.ListTransientVibrationCriteria.Count != 0)
            {
                // Takes element 0 of each list. Example: speed ratios 1.0 and 0.7 put the 1.0 case
                // at index 0 of the high- and low-cycle lists, while index 0 of the transient list
                // comes from the 0.7 case.
                _dm.StressRank = Math.Max(_dm.ListLowCycleCriteria[0], _dm.ListHighCycleCriteria[0]);
                _dm.StressRank = Math.Max(_dm.StressRank, _dm.ListTransientVibrationCriteria[0]); 
                _dm.TorqueRank = _dm.StressRank * torqueRank / 1E6; 
            }
        }
        #endregion

        #region Calculate Solver - geared coupled
        /// <summary>
        /// Calculate criteira and related information by using MELVENIX criteria
        /// </summary>
        public void CalculateGearedCoupled()
        {
            #region
            // Same method-string gate as the direct path; only the detailed strings go on.
            if (_dm.CalculationMethod == "Simplified, MELVENIX, ordinary steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX, stainless steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                return;
            }

            if (_dm.IsDirectCoupled)
            {
                return;
            }
            #endregion

            // Unlike the direct path, no result lists are cleared here before the check.
            CommomDataCheckforDetailedMethod();
            if (_dm.ShowErrorMessage)
            {
                return;
            }
            CN41_4_Feb2007_Criteria CN = new CN41_4_Feb2007_Criteria(_dm);
            #region Calc nominal torsion stress/stress ratio Ra

            // The torque rank output is discarded; this path does not set StressRank or TorqueRank
            // itself.
            CN41_4_Feb2007_Criteria.NominalTorsionStress(_dm.Dout, _dm.Din, _dm.CommonData.Torque, _dm.StochasticBendingStress, out double tauH_temp, out double tauL_temp, out _);
            _dm.NominalTorsionStressHCF = tauH_temp;
            _dm.NominalTorsionStressLCF = tauL_temp;

            #endregion

            // Called for every notch type, before the range call that keyways and splines skip.
            CN.AllowableRepNomTorsionStress();
            #region Allowable repetitive range of nominal torsional shear stress is based on the safe simplification
            if (_dm.NotchType != "Keyways" && _dm.NotchType != "Splines")
            {
                CN.AllowableRepNomTorsionStressRange();
            }
            // Uses the unscaled high-cycle nominal stress, since this path has no speed-case loop.
            CN.CalcHighCycleFatigueStrengths(_dm.NominalTorsionStressHCF, false);
            #endregion

            #region Reversing Torque
            if (_dm.ReversiblePlant)
            {
                // Keyways and splines get DeltaKa zeroed and a message, but ShowErrorMessage is
                // left as it was, so GearedPlants still runs.
                if (_dm.NotchType != "Keyways" && _dm.NotchType != "Splines")
                {
                    if (_dm.SafeSimplificationDeltaTau)
                    {
                        CN.DeltaKaSafeSimplification();
                    }
                    if (_dm.SpecifiedReversibleTorque)
                    {
                        CN.DeltaKaSpecifiedReversibleTorque();
                    }
                }
                else
                {
                    _dm.DeltaKa = 0;
                    _dm.ListErrorMessage.Add(string.Format("Notch type {0} is not applicable for reversible torque calculation.", _dm.NotchType));
                }
            }
            #endregion

            // Runs last so it sees every value the steps above left on the load case.
            CN.GearedPlants(_dm.Tauf, _dm.Sigmaf);
        }
        #endregion

        #region Calculate Solver - simplified method
        /// <summary>
        /// Calculate criteira and related information by using simplified method
        /// </summary>
        public void CalculateSimplifiedMethod(bool specifiedDesignFactor = true)
        {
            #region
            // Exits for the two detailed strings; any other string runs the simplified path.
            if (_dm.CalculationMethod == "Detailed with Ice Class" ||
                _dm.CalculationMethod == "Detailed")
            {
                return;
            }
            #endregion

            // Warnings are gathered before the input check, so they are filled even when the check
            // then stops the run.
            ShowNotificationInformation();
            CheckInputInformationOfSimplified();
            if (_dm.ShowErrorMessage)
            {
                return;
            }
            // Built only when the simplified input check found no error.
            CN41_4_Feb2007_Criteria CN = new CN41_4_Feb2007_Criteria(_dm);
            // Each criterion flag is independent; any combination runs, in the order 1, 2, 3.
            if (_dm.SimplifiedCriteria1)
            {
                CN.CalculateSimplifiedCriteria1(specifiedDesignFactor);
            }
            if (_dm.SimplifiedCriteria2)
            {
                CN.CalculateSimplifiedCriteria2(specifiedDesignFactor);
            }
            if (_dm.SimplifiedCriteria3)
            {
                CalculateSimplifiedCriteria3(CN);
            }
            // Reads the stored minimum diameters even for criteria not run in this call. Example:
            // high-cycle 200 and low-cycle 210 give 210; criterion 3, when selected, replaces this
            // with its own diameter.
            double dmin = Math.Max(_dm.DminHighCycle_Simplified, _dm.DminLowCycle_Simplified);
            if (_dm.SimplifiedCriteria3)
            {
                dmin = _dm.DminDirectCoupled_Simplified;
            }
            // Example: dmin 210 gives 1.05 × 210 = 220.5; with DiceC 215 the stored value is 215.
            if (_dm.CommonData.IceClassDataShaft.IceClassNotation == "ICE C")
            {
                _dm.CommonData.IceClassDataShaft.DminIceC = Math.Min(1.05 * dmin, _dm.CommonData.IceClassDataShaft.DiceC);
            }
            if (_dm.CommonData.IceClassDataShaft.IceClassNotation == "ICE E")
            {
                // Scales dmin by Cew with no cap; other notations change neither ice diameter.
                _dm.CommonData.IceClassDataShaft.DminIceE = _dm.CommonData.IceClassDataShaft.Cew * dmin;
            }
        }

        /// <summary>
        /// Calculate simplified criteria 3
        /// </summary>
        public void CalculateSimplifiedCriteria3(CN41_4_Feb2007_Criteria calc)
        {
            // K and CK go in by reference from the load case and are written back after the call
            // along with the other outputs; the speed ratios are passed as a new list in
            // SpeedCaseData order.
            double K = _dm.K_Simplified;
            double CK = _dm.CK_Simplified;
            calc.CalculateSimplifiedCriteria3(_dm.Dout, _dm.Din, _dm.CommonData.Torque, _dm.StochasticBendingStress, _dm.CommonData.SigmaB, _dm.ChkFfactor,
                _dm.CommonData.Power, _dm.CommonData.Speed, _dm.CommonData.SpeedCaseData.Select(t => t.SpeedRatio).ToList(), _dm.ShaftTypeSimplified3, _dm.DesignFeature3,
                _dm.MaterialTypeSimple, out double stressRank, out double torqueRank, ref K, ref CK, _dm.F_Simplified,
                out double Dmin, out double CD,
                out List<double> ListTauC, out List<double> ListTauT, true);

            _dm.StressRank = stressRank;
            _dm.TorqueRank = torqueRank;
            _dm.K_Simplified = K;
            _dm.CK_Simplified = CK;
            _dm.DminDirectCoupled_Simplified = Dmin;
            _dm.CD_Simplified = CD;
            _dm.ListTauC_Simplified = ListTauC;
            _dm.ListTauT_Simplified = ListTauT;
        }
        #endregion

        #region Ice Extension
        public void CalculateIceExtension()
        {
            // Builds the ice solver over the same load case; nothing here checks the method string
            // or the error flag first.
            IceClassSolver ice = new IceClassSolver(_dm);
            ice.CheckIceClassCretiria();
        }
        #endregion

        #region Notification Information
        /// <summary>
        /// Show notification information
        /// </summary>
        public void ShowNotificationInformation()
        {
            // Clearing first means the list only holds warnings for the current inputs; a method
            // string outside both groups leaves it empty.
            _dm.ListMaterialWarning.Clear();
            //simplified method
            if (_dm.CalculationMethod == "Simplified, MELVENIX, ordinary steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX, stainless steel" ||
                _dm.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                if (_dm.SimplifiedCriteria1 == true)
                {
                    // Example: SigmaY 500 with SigmaB 700 warns, since 0.7 × 700 = 490 is below
                    // 500.
                    if (_dm.CommonData.SigmaY > 600 || _dm.CommonData.SigmaY > 0.7 * _dm.CommonData.SigmaB)
                    {
                        _dm.ListMaterialWarning.Add("The yield strength will be adjusted to\nSigmaY <=0.7*SigmaB and SigmaY <=600MPa for calculating purpose");
                    }
                }
                if (_dm.SimplifiedCriteria2 == true)
                {
                    if (_dm.CommonData.SigmaY > 600)
                    {
                        _dm.ListMaterialWarning.Add("The yield strength will be adjusted to \nSigmaY <=600MPa for calculating purpose");
                    }
                }
                if (_dm.SimplifiedCriteria3 == true)
                {
                    // Below 400 and 400 to 500 inclusive are separate ranges, so at most one of
                    // these two warnings is added.
                    if (_dm.CommonData.SigmaB < 400)
                    {
                        _dm.ListMaterialWarning.Add("Warning:Specified ultimate tensile strength is below 400MPa.");
                    }
                    if (_dm.CommonData.SigmaB <= 500 && _dm.CommonData.SigmaB >= 400)
                    {
                        _dm.ListMaterialWarning.Add("Warning:Specified ultimate tensile strength is below 500MPa.\nthe steady state vibratory stressed must not be more than 70%\nof the permissible stressed for transient operation");
                    }
                }
            }

            //detailed method
            if (_dm.CalculationMethod == "Detailed with Ice Class" ||
                _dm.CalculationMethod == "Detailed")
            {
                // Other materials skip the yield-to-tensile ratio warning.
                if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
                {
                    if (_dm.CommonData.SigmaY > 0.7 * _dm.CommonData.SigmaB)
                    {
                        _dm.ListMaterialWarning.Add("The yield strength will be adjusted to SigmaY =0.7*SigmaB for calculating purpose");
                    }
                }

                // The limits come from load case properties; the message texts are fixed and do
                // not follow them.
                if (_dm.CommonData.SigmaB > _dm.SigmaBUpRangeDetailedNumber)
                {
                    _dm.ListMaterialWarning.Add("SigmaB is over the up range of 1200MPa");
                }
                if (_dm.CommonData.SigmaB < _dm.SigmaBLowRangeDetailedNumber)
                {
                    _dm.ListMaterialWarning.Add("Material of forged or hot rolled steels should with minimum tensile strength SigmaB of 400MPa");
                }
                if (_dm.CommonData.SigmaY > _dm.SigmaYUpRangeDetailedNumber)
                {
                    _dm.ListMaterialWarning.Add("SigmaY is over the up range of 900Mpa");
                }
                // Zero or negative roughness is an error in CheckDetailedInput instead, so this
                // only covers values strictly between 0 and 1.
                if (_dm.Ry > 0 && _dm.Ry < 1)
                {
                    _dm.ListMaterialWarning.Add("The surface roughness (R_y) should be greater or equal to 1.0 \n");
                }
            }
        }
        #endregion

        #region Common data check
        /// <summary>
        /// Check common data for detailed calculation method
        /// </summary>
        public void CommomDataCheckforDetailedMethod()
        {
            // Order matters: the input check clears and refills the error list, notch factors must
            // exist before the factor check reads them, and safety factors are only set when no
            // error was found.
            _dm.ShowErrorMessage = false;
            _dm.ShowWarningMessage = false;
            CheckDetailedInput();
            ShowNotificationInformation();
            if (_dm.ShowErrorMessage)
            {
                return;
            }
            // Reached only when the input check and warnings set no error.
            CalculateNotchInfluenceFactor();
            // This check clears the error list again; any input error would have returned above,
            // so no message from CheckDetailedInput is lost.
            CheckComponentInfluenceFactor();
            if (_dm.ShowErrorMessage)
            {
                return;
            }
            // Sets the transient safety factors that the direct-coupled loop reads.
            SetSaftyFactor();
        }

        #region inmplifed method
        /// <summary>
        /// Check input information of simplified
        /// </summary>
        private void CheckInputInformationOfSimplified()
        {
            // Resets messages so only this run's problems are reported.
            _dm.ListErrorMessage.Clear();
            _dm.ShowErrorMessage = false;

            // Torque is only needed for criteria 1 and 2; criterion 3 checks diameter, power and
            // speed instead.
            if (_dm.SimplifiedCriteria1 || _dm.SimplifiedCriteria2)
            {
                if (_dm.CommonData.Torque == 0)
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Nominal torque is zero \n");
                }
            }

            if (_dm.SimplifiedCriteria3)
            {
                if (_dm.Dout == 0)
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Shaft diameter is zero \n");
                }
                if (_dm.CommonData.Power == 0)
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Rated power is zero \n");
                }
                if (_dm.CommonData.Speed == 0)
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Shaft speed(rpm) at rated speed is zero \n");
                }
                if (string.IsNullOrEmpty(_dm.ShaftTypeSimplified3))
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Shaft type is missing \n");
                }
                if (string.IsNullOrEmpty(_dm.DesignFeature3))
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Design feature for simplified criteria 3 is missing \n");
                }
                if (string.IsNullOrEmpty(_dm.MaterialTypeSimple))
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Material type is not selected \n");
                }
            }
            if (_dm.SimplifiedCriteria1)
            {
                if (string.IsNullOrEmpty(_dm.DesignFeature1))
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Design feature for simplified criteria 1 is missing \n");
                }
            }
            if (_dm.SimplifiedCriteria2)
            {
                if (string.IsNullOrEmpty(_dm.DesignFeature2))
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Design feature for simplified criteria 2 is missing \n");
                }
                // Any value other than the three stainless grades, including null, is an error.
                if (_dm.StainlessSteelType != "Stainless steel I" &&
                    _dm.StainlessSteelType != "Stainless steel II" &&
                    _dm.StainlessSteelType != "Stainless steel III")
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Stainless steel type is not selected \n");
                }
            }
            // Checked whichever criteria are selected.
            if (_dm.CommonData.SigmaB == 0 || _dm.CommonData.SigmaY == 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("SigmaY or SigmaB is missing \n");
            }
            #region propeller shaft
            //check ice information if shaft type is propeller shaft
            if (_dm.CommonData.ShaftTypeDetailed == "Propeller shaft")
            {
                // These ice messages are added without setting ShowErrorMessage directly; the
                // count check at the end sets it.
                if (_dm.CommonData.IceClassDataShaft.IceClassNotation == "ICE C")
                {
                    if (_dm.CommonData.IceClassDataShaft.BladeTensileStrengthIceC <= 0)
                    {
                        _dm.ListErrorMessage.Add("Tensile strength of propeller blade for ICE C is not specified \n");
                    }
                    if (_dm.CommonData.IceClassDataShaft.BladeYieldStrengthIceC <= 0)
                    {
                        _dm.ListErrorMessage.Add("Yield strength of propeller blade for ICE C is not specified \n");
                    }
                    if (_dm.CommonData.IceClassDataShaft.BladeWidthIceC <= 0)
                    {
                        _dm.ListErrorMessage.Add("Blade width at 0.35R for ICE C is not specified \n");
                    }
                    if (_dm.CommonData.IceClassDataShaft.BladeThicknessIceC <= 0)
                    {
                        _dm.ListErrorMessage.Add("Blade gross thickness at 0.35R for ICE C is not specified \n");
                    }
                }
                if (_dm.CommonData.IceClassDataShaft.IceClassNotation == "ICE E")
                {
                    if (_dm.CommonData.IceClassDataShaft.ShaftPowerIceE <= 0)
                    {
                        _dm.ListErrorMessage.Add("Total propeller shaft power for ICE E is not specified \n");
                    }
                    if (_dm.CommonData.IceClassDataShaft.ShaftSpeedIceE <= 0)
                    {
                        _dm.ListErrorMessage.Add("Propeller shaft speed for ICE E is not specified \n");
                    }
                }
            }
            // Catches messages added without setting the flag, such as the ice data ones.
            if (_dm.ListErrorMessage.Count > 0)
            {
                _dm.ShowErrorMessage = true;
            }
            #endregion
        }
        #endregion

        #region detailed method, component influence factor
        /// <summary>
        /// Check component influence factor
        /// </summary>
        private void CheckComponentInfluenceFactor()
        {
            _dm.ListErrorMessage.Clear();

            _dm.ShowErrorMessage = false;

            // A factor below 1 or NaN fails. For any notch type other than User specified,
            // CalculateNotchInfluenceFactor zeroes the factors first, so a notch type or sub-type
            // that matched no branch there is reported here unless a later call set them.
            if (_dm.Alphat < 1d || double.IsNaN(_dm.Alphat))
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Geometrical stress concentration factor(s) is not calculated \n");
            }
            if (_dm.KL < 1d || _dm.KHtau < 1d || double.IsNaN(_dm.KL) || double.IsNaN(_dm.KHtau))
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Component influence factors should be greater or equal to 1.0 \n");
            }
            if (_dm.IsDirectCoupled)
            {
                // Without speed cases the direct-coupled loop would add no criteria.
                if (_dm.CommonData.SpeedCaseData.Count == 0)
                {
                    _dm.ShowErrorMessage = true;
                    _dm.ListErrorMessage.Add("Please set shaft speed ratio value \n");
                }
            }
        }
        #endregion

        #region detailed method, input check
        /// <summary>
        /// Check input of detailed method
        /// </summary>
        public void CheckDetailedInput()
        {
            // Both lists and both flags are reset, so the method can be rerun without earlier
            // messages lingering.
            _dm.ListErrorMessage.Clear();
            _dm.ListWarningMessage.Clear();
            _dm.ShowErrorMessage = false;
            _dm.ShowWarningMessage = false;
            if (_dm.Dout == 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Shaft diameter is zero \n");
            }
            if (_dm.CommonData.Torque == 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Nominal torque is zero \n");
            }
            if (string.IsNullOrEmpty(_dm.NotchType))
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Notch type is not specified \n");
            }
            if (string.IsNullOrEmpty(_dm.MaterialType))
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Material type is not selected \n");
            }
            if (_dm.CommonData.SigmaB == 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Ultimate tensile strength is zero \n");
            }
            if (_dm.CommonData.SigmaY == 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Yield strength(or 0.2% proof stress) is zero \n");
            }
            if (_dm.Ry <= 0)
            {
                _dm.ShowErrorMessage = true;
                _dm.ListErrorMessage.Add("Please set surface roughness value \n");
            }

            #region ka Warning MessageBox
            // Only a warning: ShowWarningMessage does not stop the calculation.
            if (!_dm.IsDirectCoupled && _dm.KaNorm < 1.1)
            {
                _dm.ShowWarningMessage = true;
                _dm.ListWarningMessage.Add("Application factor Ka is below 1.10, which may be not in compliance with MELVENIX Rules. Please check input value! \nHowever, it is still possible to perform the calculation with Ka < 1.10.");
            }
            #endregion

            #region NC
            if (_dm.IsDirectCoupled)
            {
                // Material treated as ordinary steel is checked here. The override below also
                // skips such material, so its entered Nc is kept.
                if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
                {
                    // Zero, negative or NaN counts fail; ordinary steel gets no default value
                    // here.
                    if (_dm.Nc <= 0 || double.IsNaN(_dm.Nc))
                    {
                        _dm.ShowErrorMessage = true;
                        _dm.ListErrorMessage.Add("Accumulated number of load cycles has not been set \n");
                    }
                }
            }
            if (_dm.IsDirectCoupled)
            {
                if (_dm.MaterialType != "Ordinary steel" && !_dm.IsTreatedAsOrdinarySteel)
                {
                    // Any other material on a direct-coupled plant gets this fixed count,
                    // overwriting the entered Nc.
                    _dm.Nc = 100000;
                }
            }

            #endregion
        }
        #endregion

        #region Set Safty Factor
        /// <summary>
        /// set safty factor
        /// </summary>
        private void SetSaftyFactor()
        {
            // Example: SaftyFactorLCF 1.3 and SaftyFactorHCF 1.6 give 1.3 and 1.5; with
            // IsNeedModifySaftyFactor set they become 1.35 and 1.55.
            _dm.SaftyFactorLCF_T = _dm.SaftyFactorLCF;
            _dm.SaftyFactorHCF_T = _dm.SaftyFactorHCF * 0.9375;
            if (_dm.IsNeedModifySaftyFactor)
            {
                _dm.SaftyFactorLCF_T += 0.05;
                _dm.SaftyFactorHCF_T += 0.05;
            }
        }
        #endregion

        #region Calculate notch influence factor
        /// <summary>
        /// calculate notch influence factor
        /// </summary>
        public void CalculateNotchInfluenceFactor()
        {
            // User-specified values are kept for the UserSpecified_LCF call; every other notch
            // type starts from zero, so values from a previous notch type cannot carry over.
            if (_dm.NotchType != "User specified")
            {
                _dm.Alphat = 0d;
                _dm.Alphab = 0d;
                _dm.Mt = 0d;
                _dm.Mb = 0d;
                _dm.KL = 0d;
                _dm.KHsigma = 0d;
                _dm.KHtau = 0d;
            }
            CN41_4_Feb2007_CIF cif = new CN41_4_Feb2007_CIF(_dm);

            #region surface conditin influence Ks, KHsigma, KHtau
            // Stainless material gets a surface condition call only when exposed to seawater and
            // its type is one of the three grades; other material gets none.
            if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
            {
                cif.SurfaceConditonInfluence_ordinary();
            }
            else
            {
                if (_dm.IsExposedSeawater)
                {
                    if (_dm.MaterialType == "Stainless steel I" ||
                        _dm.MaterialType == "Stainless steel II" ||
                        _dm.MaterialType == "Stainless steel III")
                    {
                        cif.SurfaceConditonInfluence_stainless();
                    }
                }
            }
            #endregion

            #region Calculate CIF parameters
            // Dispatch uses exact string matches on NotchType and NotchTypeInformation; a
            // combination not listed makes no call and leaves the zeroed factors.
            if (_dm.NotchType == "User specified")
            {
                cif.UserSpecified_LCF();
            }
            else if (_dm.NotchType == "Plain shaft")
            {
                cif.PlainShaft();
            }
            else if (_dm.NotchType == "Fillet")
            {
                if (_dm.NotchTypeInformation == "Shoulder Fillet")
                {
                    cif.ShoulderFillet();
                }
                else if (_dm.NotchTypeInformation == "Flange Fillet")
                {
                    cif.FlangeFillet();
                }
                else if (_dm.NotchTypeInformation == "Multiradii Transition")
                {
                    cif.MultiradiiTransitions();
                }
            }
            else if (_dm.NotchType == "Longitudinal Slot")
            {
                cif.LongitudinalSlot();
            }
            else if (_dm.NotchType == "Keyways")
            {
                if (_dm.NotchTypeInformation == "Semicircular end")
                {
                    cif.Keyway_Semicircularends();
                }
                else if (_dm.NotchTypeInformation == "Sledrunner end")
                {
                    cif.Keyway_Sledrunnerends();
                }
            }
            else if (_dm.NotchType == "U-Notch")
            {
                cif.U_Notch();
            }
            else if (_dm.NotchType == "Step With Undercut")
            {
                cif.StepWithUndercut();
            }
            else if (_dm.NotchType == "Shrink Fits")
            {
                if (_dm.NotchTypeInformation == "With one keyway")
                {
                    cif.ShrinkFit_Keyway();
                }
                else if (_dm.NotchTypeInformation == "With two keyway")
                {
                    cif.ShrinkFit_TwoKeyways();
                }
                else if (_dm.NotchTypeInformation == "Keyless")
                {
                    cif.ShrinkFit_Keyless();
                }
                else if (_dm.NotchTypeInformation == "With relief")
                {
                    cif.ShrinkFit_WithRelief();
                }
            }
            else if (_dm.NotchType == "Radial Holes")
            {
                if (_dm.NotchTypeInformation == "Radial hole")
                {
                    cif.RadialHole_Normal();
                }
                else if (_dm.NotchTypeInformation == "Eccentric axial bore")
                {
                    cif.RadialHole_EccentricAxialBore();
                }
            }
            else if (_dm.NotchType == "Splines")
            {
                if (_dm.NotchTypeInformation == "Involute spline")
                {
                    cif.Spline_Involute();
                }
                else if (_dm.NotchTypeInformation == "Non-involute spline" ||
                    _dm.NotchTypeInformation == "Non-involute trapezodial spline")
                {
                    cif.Spline_NonInvolute();
                }
            }
            else if (_dm.NotchType == "Square Groove (Circlip)")
            {
                cif.SquareGroove();
            }
            #endregion
        }

        #endregion

        #endregion
    }
}
