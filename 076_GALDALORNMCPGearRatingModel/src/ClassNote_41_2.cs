/*
 * Computes per-member gear rating quantities for the pinion or the wheel, all read from the shared
 * `_data` record: material property lookups, material-class checks, ISO hardening-depth values, a
 * bisection search for a subsurface fatigue factor, and tooth-root bending stresses. Several
 * results are cached in per-member arrays, and a negative stored value means "not yet computed".
 * `S_H_Subsurf` and the `Sigma_FP*` methods fill their caches on first use. `Sigma_FP3e6` and
 * `Sigma_FPst` also set `IceClassData.LoadCyclesForY_M_Factor` before their factor calls and reset
 * it to 0 afterwards. When `IsIceExtension` is set, the per-ice-block torque, application factor
 * and load-cycle data replace the ordinary load case.
 */
using System;

namespace GALDALOR.NMCP.GearRating.Model
{
    public partial class ClassNote_41_2
    {
        /// <summary>
        /// Input record for both gears; every lookup below picks the pinion field or the wheel
        /// field from it.
        /// </summary>
        private readonly Data _data;

        public double Kv;

        //OBBEBEX-CG-0036, Sec3, B602, Static verification coefficient
        private const double Yst = 2.0;

        private CommonClassNoteData _commonClassNoteData;

        /// <summary>
        /// Returns `dS_HR * dS_H * dRhoC / 56300`, increased by 20% when `bStatic` is false.
        /// Example: 1500 · 1.2 · 10 / 56300 ≈ 0.3197, or ≈ 0.3837 with the 1.2 multiplier.
        /// `GetSubSurf_factors` passes its `bIt108` flag as `bStatic`, so only the high-cycle pass
        /// (`bIt108` false) gets the 20% increase.
        /// </summary>
        public double FaH(double dS_HR, double dS_H, double dRhoC, bool bStatic)
        {
            var a = (dS_HR * dS_H * dRhoC / 56300);
            if (!bStatic)
            {
                a *= 1.2;
            }
            return a;
        }

        /// <summary>
        /// Returns the hardness required at depth `tz` for a given contact half-width `aH`. The
        /// cosine argument runs from 0 toward π/2 as `tz` grows relative to `aH`, so the
        /// requirement falls with depth.
        /// </summary>
        public double FHVreq(double tz, double Sig_HR, double S_H, double aH, bool bStatic)
        {
            var dHV = 0.0;
            if (!Utilities.IsEqual(aH, 0))
            {
                if (bStatic)
                {
                    dHV = (0.19 * Sig_HR * S_H * Math.Cos((tz - 0.6 * aH) / (tz + 0.7 * aH) * Math.PI / 2));
                }
                else
                {
                    dHV = (0.4 * Sig_HR * S_H * Math.Cos((tz - aH / 2) / (tz + aH / 2) * Math.PI / 2));
                }
            }

            return dHV;
        }

        /// <summary>
        /// Uses ice block 0, so the non-ice caller and the first ice block share this path.
        /// </summary>
        public double S_H_Subsurf(DrivingMember unit, LoadData load)
        {
            return S_H_Subsurf(unit, load, 0);
        }

        /// <summary>
        /// Lazily computes the subsurface factor for `unit`. The search only runs while the cached
        /// `S_H` entry is negative, and the cached value is returned afterwards.
        /// </summary>
        public double S_H_Subsurf(DrivingMember unit, LoadData load, int iceBlockNo)
        {
            // In ice-extension mode `GetSubSurf_factors` writes its result to
            // `IceClassData.SubSurfaceFatigue` instead of `S_H`, so the entry checked here keeps
            // its earlier value.
            if (S_H[(int)unit - 1] < 0)
            {
                GetSubSurf_factors(unit, load, iceBlockNo);
            }

            return S_H[(int)unit - 1];
        }

        /// <summary>
        /// Searches for the largest safety factor `dSh_opt` in [0, 100] at which every required
        /// hardness-versus-depth margin for the member's material stays positive, and stores the
        /// result. It returns true only when the transverse contact ratio times `Z_epsilon_factor`
        /// is non-zero; otherwise nothing is stored.
        /// </summary>
        private bool GetSubSurf_factors(DrivingMember unit, LoadData load, int iceBlockNo)
        {
            var lHardnessFactor = 1.0;
            // 100 is both the upper bound of the bisection and the starting guess. It is also the
            // value stored when the search is skipped for quenched-and-tempered or later material
            // types.
            var dCHDmax = 100.0;
            double dSh_opt, dSh_min;
            var dS_H1e10 = dCHDmax;
            dSh_min = dCHDmax;
            dSh_opt = dCHDmax;

            var bNeedCalcSubSurf = false;
            var dZepsa = Epsilon_Alfa();
            var dZepsb = Epsilon_Beta(null, 0, false);
            var dZepsConst = Z_epsilon_factor();

            // Cycle count that selects the low-cycle, high-cycle or interpolated case below. In
            // ice mode it comes from the given ice block.
            var dLoadCycQEff = IsIceExtension ? GetIceloadCyclesInBlock(unit, iceBlockNo) : LoadCycles(load, unit);
            if (!Utilities.IsEqual(dZepsa * dZepsConst, 0.0))
            {
                bNeedCalcSubSurf = true;
                var eMtUnit = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
                // Material types ordered at or after `QuenchedAndTempered` skip the search
                // entirely, so `dSh_opt` stays at 100.
                if (eMtUnit >= MaterialType.QuenchedAndTempered)
                {
                    lHardnessFactor = 1.0;
                }
                else
                {
                    var dS_HR = IsIceExtension ? Sigma_H(unit, null, iceBlockNo) : Sigma_H(unit, load);
                    var dRhoC = Rho_C();
                    if (IsCylGear())
                    {
                        // For spur gears, or helical gears with face overlap ratio below 1, the
                        // contact stress is scaled by sqrt(1 − εβ + εβ/εα) / Zε. Non-cylindrical
                        // gears are divided by `Z_K_factor` instead.
                        if (Utilities.IsEqual(_data.HelixAngle, 0) || dZepsb < 1)
                        {
                            dS_HR *= Math.Sqrt(1 - dZepsb + dZepsb / dZepsa) / dZepsConst;
                        }
                    }
                    else
                    {
                        dS_HR = dS_HR / Z_K_factor();
                    }

                    // At 1E3 cycles or fewer, one low-cycle search runs. At 3E6 cycles or more,
                    // one high-cycle search runs. In between, both run and the results are
                    // interpolated. `bIt108` is true for the first search in the low and mean
                    // cases.
                    var bCall10 = dLoadCycQEff <= 1E3;
                    var bCall108 = dLoadCycQEff >= 3E6;
                    var bCallMean = !bCall10 && !bCall108;
                    var bIt108 = bCall10 || bCallMean;
                    var bRoundError = false;

                    // Runs once for the low-cycle and high-cycle cases and twice for the mean
                    // case. The first mean pass stores `S_H103`, and the second pass interpolates.
                    // `dSh_opt` is not reset between passes, so the second search starts from the
                    // first result.
                    while (!bRoundError)
                    {
                        bool bLoopBreak;
                        bLoopBreak = false;
                        var bFirstLoop = true;
                        double De550;
                        double dFaH;
                        var dSHVmin = 0.0;
                        // Tolerance for both stopping rules: a margin below 0.001, or a bracket
                        // narrower than 0.001.
                        var dSHVup = 0.001;
                        // `dSHlo` is the largest factor found to pass so far and `dLoopSHlo` the
                        // smallest found to fail. They bracket the search and start at 0 and 100.
                        var dSHlo = 0.0;
                        var dLoopSHlo = 100.0;

                        while (!bLoopBreak)
                        {
                            // Material types ordered before `GasNitridedApprovedGrade`, the
                            // case-hardened group in `IsMatDataComplete`, check the 550 HV, 400 HV
                            // and 300 HV depths in turn, then the surface hardness.
                            if (eMtUnit < MaterialType.GasNitridedApprovedGrade)
                            {
                                var bD400andHvCore = false;
                                dFaH = FaH(dS_HR, dSh_opt, dRhoC, bIt108);
                                dSHVmin = T550Min(unit);
                                // The evaluation depth is never shallower than `dFaH/2` in the
                                // high-cycle pass or `0.6 · dFaH` in the low-cycle pass.
                                if (dSHVmin < dFaH / 2 && !bIt108)
                                {
                                    dSHVmin = dFaH / 2;
                                }

                                if (dSHVmin < 0.6 * dFaH && bIt108)
                                {
                                    dSHVmin = 0.6 * dFaH;
                                }

                                De550 = 550 - FHVreq(dSHVmin, dS_HR, dSh_opt, dFaH, bIt108);
                                Del550[(int)unit - 1] = De550;
                                // A positive 550 HV margin moves on to the 400 HV check. If the
                                // core is harder than 400 HV, the depth used is 1.6 times the 550
                                // HV minimum depth.
                                if (De550 > 0)
                                {
                                    if (HV_core(unit) > 400)
                                    {
                                        dSHVmin = 1.6 * T550Min(unit);
                                    }
                                    else
                                    {
                                        dSHVmin = T400Min(unit);
                                    }

                                    if (dSHVmin < dFaH / 2 && !bIt108)
                                    {
                                        dSHVmin = dFaH / 2;
                                    }

                                    if (dSHVmin < 0.6 * dFaH && bIt108)
                                    {
                                        dSHVmin = 0.6 * dFaH;
                                    }

                                    var De400 = 400 - FHVreq(dSHVmin, dS_HR, dSh_opt, dFaH, bIt108);
                                    Del400[(int)unit - 1] = De400;
                                    // The depth checks pass when the 400 HV margin is positive and
                                    // the core is at least 300 HV. Otherwise they pass when the
                                    // 300 HV margin, evaluated at `T300Min`, is positive.
                                    if (De400 > 0)
                                    {
                                        if (HV_core(unit) >= 300)
                                        {
                                            bD400andHvCore = true;
                                        }
                                        else
                                        {
                                            dSHVmin = T300Min(unit);
                                            if (dSHVmin < dFaH / 2 && !bIt108)
                                            {
                                                dSHVmin = dFaH / 2;
                                            }

                                            if (dSHVmin < 0.6 * dFaH && bIt108)
                                            {
                                                dSHVmin = 0.6 * dFaH;
                                            }

                                            var De300 = 300 - FHVreq(dSHVmin, dS_HR, dSh_opt, dFaH, bIt108);
                                            Del300[(int)unit - 1] = De300;
                                            if (De300 > 0)
                                            {
                                                bD400andHvCore = true;
                                            }
                                        }
                                    }
                                }

                                // Only after the depth checks pass is the flank surface tested:
                                // `HV_flank` is converted from Rockwell to Vickers and compared
                                // with the requirement at depth `dFaH/2`.
                                if (bD400andHvCore)
                                {
                                    var De550v5555 = ConversionUtility.Rockwell2Vickers(HV_flank(unit)) -
                                                     FHVreq(dFaH / 2, dS_HR, dSh_opt, dFaH, bIt108);
                                    DelHVsurf[(int)unit - 1] = De550v5555;
                                    if (De550v5555 > 0)
                                    {
                                        dSHlo = dSh_opt;
                                        // Stops when the margin is nearly exhausted. Outside the
                                        // mean case it also stops if the very first guess (100, or
                                        // the previous result) already passes, leaving `dSh_opt`
                                        // unchanged.
                                        if (De550v5555 < dSHVup || (bFirstLoop && !bCallMean))
                                        {
                                            bLoopBreak = true;
                                        }
                                    }
                                    else
                                    {
                                        dLoopSHlo = dSh_opt;
                                    }
                                }
                                else
                                {
                                    dLoopSHlo = dSh_opt;
                                }
                            }
                            else if (eMtUnit < MaterialType.InductionHardenedRoot)
                            {
                                dFaH = FaH(dS_HR, dSh_opt, dRhoC, bIt108);
                                dSHVmin = T400(unit);
                                if (dSHVmin < dFaH / 2 && !bIt108)
                                {
                                    dSHVmin = dFaH / 2;
                                }

                                if (dSHVmin < 0.6 * dFaH && bIt108)
                                {
                                    dSHVmin = 0.6 * dFaH;
                                }

                                var De400 = 400 - FHVreq(dSHVmin, dS_HR, dSh_opt, dFaH, bIt108);
                                Del400[(int)unit - 1] = De400;
                                if (De400 > 0)
                                {
                                    dSHlo = dSh_opt;
                                    if (De400 < dSHVup || (bFirstLoop && !bCallMean))
                                    {
                                        bLoopBreak = true;
                                    }
                                }
                                else
                                {
                                    dLoopSHlo = dSh_opt;
                                }
                            }
                            else
                            {
                                var dHVmin = HV_min(unit);
                                dFaH = FaH(dS_HR, dSh_opt, dRhoC, bIt108);
                                dSHVmin = T_HVminFlank(unit);
                                if (dSHVmin < dFaH / 2 && !bIt108)
                                {
                                    dSHVmin = dFaH / 2;
                                }

                                if (dSHVmin < 0.6 * dFaH && bIt108)
                                {
                                    dSHVmin = 0.6 * dFaH;
                                }

                                var DeHVmin = dHVmin - FHVreq(dSHVmin, dS_HR, dSh_opt, dFaH, bIt108);
                                DelHVmin[(int)unit - 1] = DeHVmin;
                                var bD400andHvCore = DeHVmin > 0;
                                var DeHVsurf = HV_surf(unit) - FHVreq(dFaH / 2, dS_HR, dSh_opt, dFaH, bIt108);
                                DelHVsurf[(int)unit - 1] = DeHVsurf;

                                // The non-short-circuit `&` is used, but both operands are plain
                                // booleans already computed, so the result is the same as with
                                // `&&`.
                                if (DeHVsurf > 0 & bD400andHvCore)
                                {
                                    dSHlo = dSh_opt;
                                    if (DeHVsurf < dSHVup || (bFirstLoop && !bCallMean))
                                    {
                                        bLoopBreak = true;
                                    }
                                }
                                else
                                {
                                    dLoopSHlo = dSh_opt;
                                }
                            }

                            bFirstLoop = false;
                            if (!bLoopBreak)
                            {
                                // Bisection step. Example: a failure at 100 sets the upper bound
                                // to 100 and gives a next guess of 50. A pass at 50 raises the
                                // lower bound to 50 and gives 75, and so on until the bracket is
                                // narrower than 0.001.
                                dSh_opt = (dSHlo + dLoopSHlo) / 2;
                                if (Math.Abs(dSHlo - dLoopSHlo) < dSHVup)
                                {
                                    bLoopBreak = true;
                                }
                            }
                        }

                        // For the pure low-cycle or high-cycle case the single search result is
                        // final.
                        if (!bCallMean)
                        {
                            bRoundError = true;
                        }
                        else if (bIt108)
                        {
                            S_H103[(int)unit - 1] = dSh_opt;
                            bIt108 = false;
                        }
                        else
                        {
                            dS_H1e10 = dSh_opt;
                            // Log-log linear interpolation between the 1E3-cycle result `S_H103`
                            // and the 3E6-cycle result `dS_H1e10`. 3.477 is log10(3E6) − 3, and
                            // the constants make log N = 3 return `S_H103` and log N ≈ 6.477
                            // return `dS_H1e10`. Example: `S_H103 = 2`, `dS_H1e10 = 1`, N = 1E5
                            // gives log S = 0.30103 − 0.30103 · 2/3.477 ≈ 0.1279, so S ≈ 1.342.
                            dSh_opt =
                                (Math.Log10(dS_H1e10) - Math.Log10(S_H103[(int)unit - 1])) *
                                Math.Log10(dLoadCycQEff) / 3.477 -
                                0.8628 * Math.Log10(dS_H1e10) +
                                1.8628 * Math.Log10(S_H103[(int)unit - 1]);
                            dSh_opt = Math.Pow(10, dSh_opt);
                            bRoundError = true;
                        }
                    }
                }

                Z_X[(int)unit - 1] = lHardnessFactor;
                if (IsIceExtension)
                {
                    _data.IceClassData.SubSurfaceFatigue[(int)unit - 1, iceBlockNo] = dSh_opt;
                }
                else
                {
                    S_H[(int)unit - 1] = dSh_opt;
                }

                S_H103[(int)unit - 1] = dSh_min;
                S_H3106[(int)unit - 1] = dS_H1e10;
            }

            return bNeedCalcSubSurf;
        }

        /// <summary>
        /// The lookups from here down to `T_HVminRoot` each return the pinion field when `unit` is
        /// `Pinion` and the wheel field for any other value.
        /// </summary>
        public double HV_surf(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PSurfaceHardness : _data.WSurfaceHardness;
        }

        public double Sigma_B(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PBaseMaterialTensileStrength : _data.WBaseMaterialTensileStrength;
        }

        public bool ShotPeened(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PShotPeened : _data.WShotPeened;
        }

        public double HV_fil(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion
                ? _data.PFilletSurfaceHardness
                : _data.WFilletSurfaceHardness;
        }

        public double Sigma_Y(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion
                ? _data.PBaseMaterialYieldStrength
                : _data.WBaseMaterialYieldStrength;
        }

        public double T400(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo400HV : _data.WDepthTo400HV;
        }

        public double T300Min(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo300HVmin : _data.WDepthTo300HVmin;
        }

        public double T400Min(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo400HVmin : _data.WDepthTo400HVmin;
        }

        public double T550Min(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo550HVmin : _data.WDepthTo550HVmin;
        }

        public double T300Max(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo300HVmax : _data.WDepthTo300HVmax;
        }

        public double T400Max(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo400HVmax : _data.WDepthTo400HVmax;
        }

        public double T550Max(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthTo550HVmax : _data.WDepthTo550HVmax;
        }

        public double HV_core(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PCoreHardness : _data.WCoreHardness;
        }

        /// <summary>
        /// For the case-hardened group this value is treated as Rockwell C: both
        /// `GetSubSurf_factors` and `SurfaceHardnessUnit` handle it that way.
        /// </summary>
        public double HV_flank(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PMinFlankSurfaceHardness : _data.WMinFlankSurfaceHardness;
        }

        public double HV_min(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PMinTZHardness : _data.WMinTZHardness;
        }

        public double T_HVminFlank(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthToHVminFlank : _data.WDepthToHVminFlank;
        }

        public double T_HVminRoot(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PDepthToHVminRoot : _data.WDepthToHVminRoot;
        }

        /// <summary>
        /// OBBEBEX-CG-0036, Sec3, B302
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public bool IsMatDataComplete(DrivingMember unit)
        {
            // Checks that every input the material's branch needs has been entered. Each case
            // multiplies its required values, so the data counts as complete only when that
            // product is positive; any zero entry marks it incomplete.
            var matType = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;
            var IsComplete = true;

            switch (matType)
            {
                case MaterialType.CaseHardenedHighGrade:
                case MaterialType.CaseHardenedApprovedProcess:
                case MaterialType.CaseHardenedCrNiGenerally:
                case MaterialType.CaseHardenedMnCrGenerally:
                    if (T550Min(unit) * T550Max(unit) * HV_core(unit) * HV_flank(unit) * HV_fil(unit) <= 0)
                        IsComplete = false;
                    // The 400 HV depth range is required only for cores below 400 HV, and the 300
                    // HV range only for cores below 300 HV, matching the depth checks in
                    // `GetSubSurf_factors`.
                    if (HV_core(unit) < 400 && T400Min(unit) * T400Max(unit) <= 0)
                        IsComplete = false;
                    if (HV_core(unit) < 300 && T300Min(unit) * T300Max(unit) <= 0)
                        IsComplete = false;
                    break;
                case MaterialType.GasNitridedApprovedGrade:
                case MaterialType.BathOrGasNitrided:
                    if (T400(unit) * HV_core(unit) <= 0)
                        IsComplete = false;
                    break;
                case MaterialType.InductionHardenedRoot:
                    if (HV_surf(unit) * HV_min(unit) * T_HVminFlank(unit) * T_HVminRoot(unit) * HV_core(unit) <= 0)
                        IsComplete = false;
                    break;
                case MaterialType.InductionHardenedFlank:
                    if (HV_surf(unit) * HV_min(unit) * T_HVminFlank(unit) * HV_core(unit) * Sigma_B(unit) * Sigma_Y(unit) <= 0)
                        IsComplete = false;
                    break;
                case MaterialType.QuenchedAndTempered:
                case MaterialType.CarbonSteel:
                    if (HV_surf(unit) * Sigma_B(unit) * Sigma_Y(unit) <= 0)
                        IsComplete = false;
                    break;
                // Material types not listed here are always reported as incomplete.
                default:
                    IsComplete = false;
                    break;
            }
            return IsComplete;
        }

        /// <summary>
        /// Returns the flank surface hardness in Brinell, converted according to
        /// `SurfaceHardnessUnit`. When that unit is `Hbw`, `HV_flank` is returned unconverted.
        /// </summary>
        private double SurfaceBrinellHardness(DrivingMember unit)
        {
            var dHbw = HV_flank(unit);
            HardnessUnit hardnessUnit = SurfaceHardnessUnit(unit, out var useSurfaceHardness);
            if (useSurfaceHardness)
            {
                dHbw = ConversionUtility.Vickers2Brinell(HV_surf(unit));
            }
            else if (hardnessUnit == HardnessUnit.Hrc)
            {
                dHbw = ConversionUtility.RockWell2Brinell(dHbw);
            }
            else if (hardnessUnit == HardnessUnit.Hv)
            {
                dHbw = ConversionUtility.Vickers2Brinell(dHbw);
            }

            return dHbw;
        }

        /// <summary>
        /// Reports how the flank hardness input is expressed. The default is `Hv`. ISO structural
        /// steel, cast steel, nodular cast iron, normalized low-carbon or cast steel and cast iron
        /// use `Hbw`. Outside ISO, the case-hardened group uses `Hrc`, and every other type sets
        /// `useSurfaceHardness` so callers use `HV_surf` instead.
        /// </summary>
        public HardnessUnit SurfaceHardnessUnit(DrivingMember unit, out bool useSurfaceHardness)
        {
            HardnessUnit hardnessUnit = HardnessUnit.Hv;
            useSurfaceHardness = false;
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                // Class-note material types under ISO use the `MaterialTypeIsoObbebex`
                // enumeration; plain ISO uses `MaterialTypeIso`.
                if (_data.IsIsoAndObbebexClass)
                {
                    var mtIsoObbebex =
                        unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;
                    if (mtIsoObbebex == MaterialTypeIsoObbebex.StructuralSteel
                        || mtIsoObbebex == MaterialTypeIsoObbebex.CastSteel
                        || mtIsoObbebex == MaterialTypeIsoObbebex.NodularCastIron)
                    {
                        hardnessUnit = HardnessUnit.Hbw;
                    }
                }
                else
                {
                    var mtIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                    if (mtIso == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel
                        || mtIso == MaterialTypeIso.CastIronMaterials)
                    {
                        hardnessUnit = HardnessUnit.Hbw;
                    }
                }
            }
            else
            {
                var eunit = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
                if (eunit <= MaterialType.CaseHardenedMnCrGenerally)
                {
                    hardnessUnit = HardnessUnit.Hrc;
                }
                else
                {
                    useSurfaceHardness = true;
                }
            }

            return hardnessUnit;
        }

        /// <summary>
        /// True for the ISO case-hardened, nitrided and nitrocarburized types.
        /// `IsIsoSufaceHardened` adds flame- or induction-hardened steels on top of this.
        /// </summary>
        public bool IsIsoSurfaceHardendMaterialNotIncludeFlameOrInductionHardened(DrivingMember unit)
        {
            bool bSufaceHardened = false;
            if (unit == DrivingMember.Wheel)
            {
                bSufaceHardened = _data.WMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel ||
                                  _data.WMaterialTypeIso == MaterialTypeIso
                                      .NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride ||
                                  _data.WMaterialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized;
            }
            else
            {
                bSufaceHardened = _data.PMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel ||
                                  _data.PMaterialTypeIso == MaterialTypeIso
                                      .NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride ||
                                  _data.PMaterialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized;
            }

            return bSufaceHardened;
        }

        public bool IsIsoSufaceHardened(DrivingMember unit)
        {
            bool bSufaceHardened = IsIsoSurfaceHardendMaterialNotIncludeFlameOrInductionHardened(unit);
            if (bSufaceHardened)
            {
                return true;
            }

            if (unit == DrivingMember.Wheel)
            {
                bSufaceHardened =
                    _data.WMaterialTypeIso == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels;
            }
            else
            {
                bSufaceHardened =
                    _data.PMaterialTypeIso == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels;
            }

            return bSufaceHardened;
        }


        /// <summary>
        /// Gate used by the `CHD_*` methods below; only ISO case-hardened wrought steel qualifies.
        /// </summary>
        public bool IsIsoCarburizedAndHardenedGears(DrivingMember unit)
        {
            bool bHardened = false;
            if (unit == DrivingMember.Wheel)
            {
                bHardened = _data.WMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel;
            }
            else
            {
                bHardened = _data.PMaterialTypeIso == MaterialTypeIso.CaseHardenedWroughtSteel;
            }

            return bHardened;
        }

        public bool IsIsoObbebexCasehardeningCaseHardened(DrivingMember unit)
        {
            bool bHardened = false;
            if (unit == DrivingMember.Wheel)
            {
                bHardened = _data.WMaterialTypeIsoObbebex == MaterialTypeIsoObbebex.CasehardeningCaseHarden;
            }
            else
            {
                bHardened = _data.PMaterialTypeIsoObbebex == MaterialTypeIsoObbebex.CasehardeningCaseHarden;
            }

            return bHardened;
        }

        /// <summary>
        /// Unlike the other checks, this one maps `Wheel` and any non-`Pinion` value to the wheel
        /// material.
        /// </summary>
        public bool IsIsoObbebexSurfaceHardened(DrivingMember unit)
        {
            var mtIsoObbebex = unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;
            return mtIsoObbebex == MaterialTypeIsoObbebex.CasehardeningCaseHarden
                   || mtIsoObbebex == MaterialTypeIsoObbebex.NitridingSteelGasNitrided
                   || mtIsoObbebex == MaterialTypeIsoObbebex.AlloyedSteelInductionHardened
                   || mtIsoObbebex == MaterialTypeIsoObbebex.AlloyedSteelNitrided;
        }

        /// <summary>
        /// Gate used by the `NHD_*` methods; covers nitrided and nitrocarburized ISO types.
        /// </summary>
        public bool IsIsoNitridedGears(DrivingMember unit)
        {
            bool bHardened = false;
            if (unit == DrivingMember.Wheel)
            {
                bHardened = _data.WMaterialTypeIso == MaterialTypeIso
                                .NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride ||
                            _data.WMaterialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized;
            }
            else
            {
                bHardened = _data.PMaterialTypeIso == MaterialTypeIso
                                .NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride ||
                            _data.PMaterialTypeIso == MaterialTypeIso.WroughtSteelsNitrocarburized;
            }

            return bHardened;
        }

        /// <summary>
        /// Relies on the enum order: every material type up to `CaseHardenedMnCrGenerally` counts
        /// as case-hardened.
        /// </summary>
        public bool IsCaseHardenedObbebex(DrivingMember unit)
        {
            var matType = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
            var bCaseHardened = false;
            if (matType <= MaterialType.CaseHardenedMnCrGenerally)
            {
                bCaseHardened = true;
            }

            return bCaseHardened;
        }


        /// <summary>
        /// This and the following hardening-depth methods return 0 unless the calculation standard
        /// is ISO and the member has the matching material. A zero therefore also means "not
        /// applicable".
        /// </summary>
        public double CHD_H_Opt(DrivingMember unit)
        {
            double dCHD_H_Opt = 0;
            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dCHD_H_Opt = Utilities.CaseHardeningDepthForPittingIso(_data.Module);
            }

            return dCHD_H_Opt;
        }

        public double CHD_F_Opt_Max(DrivingMember unit)
        {
            double dCHD_F_Opt = 0;
            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dCHD_F_Opt = Utilities.CaseHardeningDepthForToothRootBendingIso(_data.Module, MaxOrMin.Max);
            }

            return dCHD_F_Opt;
        }

        public double CHD_F_Opt_Min(DrivingMember unit)
        {
            double dCHD_F_Opt = 0;
            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dCHD_F_Opt = Utilities.CaseHardeningDepthForToothRootBendingIso(_data.Module, MaxOrMin.Min);
            }

            return dCHD_F_Opt;
        }

        /// <summary>
        /// Case-crushing depth from the member's ISO material quality and contact stress. The
        /// geometry always uses the pinion's working pitch diameter, whichever member is rated.
        /// </summary>
        public double CHD_C(DrivingMember unit, LoadData load)
        {
            double dCHD_C = 0;

            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                var materialQualityIso = unit == DrivingMember.Pinion
                    ? _data.PMaterialQualityIso
                    : _data.WMaterialQualityIso;
                var sigH = Sigma_H(unit, load);
                double d1 = WorkingPitchDia_d_w(DrivingMember.Pinion);
                double Alfa_t1 = Alfa_tw();
                double beta = Beta_b();
                double z1 = _data.PTeeth;
                double z2 = _data.WTeeth;

                dCHD_C = Utilities.CaseHardeningDepthForCaseCrushingIso(materialQualityIso, sigH, d1, Alfa_t1, beta,
                    z1,
                    z2);
            }

            return dCHD_C;
        }

        public double CHD_Max(DrivingMember unit)
        {
            double dCHD_Efec = 0;
            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dCHD_Efec = Utilities.CaseHardeningDepthEffectiveIso(_data.Module, MaxOrMin.Max);
            }

            return dCHD_Efec;
        }

        public double CHD_Min(DrivingMember unit)
        {
            double dCHD_Efec = 0;
            if (IsIsoCarburizedAndHardenedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dCHD_Efec = Utilities.CaseHardeningDepthEffectiveIso(_data.Module, MaxOrMin.Min);
            }

            return dCHD_Efec;
        }

        public double NHD_Max(DrivingMember unit)
        {
            double dNHD_Efec = 0;
            if (IsIsoNitridedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dNHD_Efec = Utilities.NitridingHardeningDepthEffectiveIso(_data.Module, MaxOrMin.Max);
            }

            return dNHD_Efec;
        }

        public double NHD_Min(DrivingMember unit)
        {
            double dNHD_Efec = 0;
            if (IsIsoNitridedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                dNHD_Efec = Utilities.NitridingHardeningDepthEffectiveIso(_data.Module, MaxOrMin.Min);
            }

            return dNHD_Efec;
        }

        /// <summary>
        /// Nitriding depth against case crushing, taken from core hardness converted to Brinell.
        /// The result is raised to at least `NHD_Min`.
        /// </summary>
        public double NHD_C(DrivingMember unit, LoadData load)
        {
            double dNHD_C = 0;

            if (IsIsoNitridedGears(unit) && _data.CalculationStandard == CalculationStandard.Iso)
            {
                var dHbwCore = ConversionUtility.Vickers2Brinell(unit == DrivingMember.Pinion
                    ? _data.PCoreHardness
                    : _data.WCoreHardness);
                var sigH = Sigma_H(unit, load);
                double d1 = WorkingPitchDia_d_w(DrivingMember.Pinion);
                double Alfa_t1 = Alfa_tw();
                double beta = Beta_b();
                double z1 = _data.PTeeth;
                double z2 = _data.WTeeth;

                dNHD_C = Utilities.NitridingHardeningDepthForCaseCrushingIso(dHbwCore, sigH, d1, Alfa_t1, beta, z1, z2);
                var DNHD_Min = NHD_Min(unit);
                dNHD_C = Math.Max(dNHD_C, DNHD_Min);
            }

            return dNHD_C;
        }

        /// <summary>
        /// Uses ice block 0; see the three-argument overload.
        /// </summary>
        public double Sigma_FP(DrivingMember unit, LoadData load)
        {
            return Sigma_FP(unit, load, 0);
        }

        /// <summary>
        /// Permissible root stress = `Sigma_FP3e6` · `Y_N_factor` / `Finp`. It is cached per
        /// member, but always recomputed in ice mode because `Y_N_factor` depends on the block. If
        /// `Module` or `Finp` is not positive, the cached value is returned unchanged, which may
        /// still be negative.
        /// </summary>
        public double Sigma_FP(DrivingMember unit, LoadData load, int iceBlockNo)
        {
            var index = unit == DrivingMember.Pinion ? 0 : 1;
            var dSigFP = SigFp[index];

            if (dSigFP < 0 || IsIceExtension)
            {
                if (_data.Module > 0 && _data.Finp > 0)
                {
                    dSigFP = Sigma_FP3e6(unit, load);
                    dSigFP = dSigFP * Y_N_factor(unit, load, iceBlockNo) / _data.Finp;
                    SigFp[index] = dSigFP;
                }
            }

            return dSigFP;
        }

        /// <summary>
        /// Root stress limit at the 3E6-cycle reference, cached per member.
        /// `LoadCyclesForY_M_Factor` is set to 3E6 only while the factors are evaluated and reset
        /// to 0 afterwards.
        /// </summary>
        public double Sigma_FP3e6(DrivingMember unit, LoadData load = null)
        {
            var index = unit == DrivingMember.Pinion ? 0 : 1;
            var dSigFP = SigFp3E6[index];

            if (dSigFP < 0 && _data.Module > 0)
            {
                _data.IceClassData.LoadCyclesForY_M_Factor = 3E6;
                dSigFP = SigmaFE(unit) * Y_M_factor(unit, load) *
                         Y_drelT(unit) * Y_RrelT(unit) * Y_X_factor(unit) * Y_C_factor(unit);

                _data.IceClassData.LoadCyclesForY_M_Factor = 0;
                SigFp3E6[index] = dSigFP;
            }

            return dSigFP;
        }

        /// <summary>
        /// Static permissible root stress, cached per member; it is recomputed whenever the cached
        /// value is 0 or negative. The cycle count for `Y_M_factor` is set to 1 during the
        /// evaluation.
        /// </summary>
        public double Sigma_FPst(DrivingMember unit, LoadData load = null)
        {
            var index = unit == DrivingMember.Pinion ? 0 : 1;
            var dSigFPst = SigFPst[index];

            if (dSigFPst <= 0 && _data.Finp > 0)
            {
                _data.IceClassData.LoadCyclesForY_M_Factor = 1;
                // Non-ISO form: the product of factors minus `Sig_fit`, divided by `Finp`. Under
                // ISO the next block replaces this value with a product that also includes
                // `Y_RrelT` and `Y_X_factor` and has no `Sig_fit` term.
                dSigFPst = (SigmaFst(unit) * Y_M_factor(unit, load, true)
                            * Y_drelT(unit, true) * Y_C_factor(unit, true)
                            - Sig_fit(unit, load)) / _data.Finp;
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    dSigFPst = SigmaFst(unit) * Y_M_factor(unit, load, true)
                                              * Y_drelT(unit, true) * Y_C_factor(unit, true) * Y_RrelT(unit, true) *
                                              Y_X_factor(unit, true) / _data.Finp;
                }

                _data.IceClassData.LoadCyclesForY_M_Factor = 0;
                SigFPst[index] = dSigFPst;
            }

            return dSigFPst;
        }

        public double Sigma_F(DrivingMember unit, LoadData load)
        {
            return Sigma_F(unit, load, 0);
        }

        /// <summary>
        /// Tooth-root bending stress for one member. The tangential force is multiplied by the
        /// factor set for the gear type, divided by module times the strength face width, and
        /// multiplied by `Y_B_factor`.
        /// </summary>
        public double Sigma_F(DrivingMember unit, LoadData load, int iceBlockNo)
        {
            double Sigma_F = 0;

            // A zero module or common face width makes the divisor below zero, so the method
            // returns 0 instead.
            if (Utilities.IsEqual(_data.Module * _data.CommonFacewidth, 0))
                return Sigma_F;

            if (IsCylGear())
            {
                // The ice variants use the ice torque on the pinion, the per-block application
                // factor `KaIces` and `FixKfBetaForIceClass`. The other variants use the load
                // case's application factor and `KFb`.
                if (IsIceExtension)
                {
                    var KF_beta = FixKfBetaForIceClass(iceBlockNo);
                    Sigma_F = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion)
                        * _data.IceClassData.KaIces[iceBlockNo] * Y_F_factor(unit, load, iceBlockNo, true) * Y_S_factor(unit)
                        * Y_Beta_factor(load, iceBlockNo) * _data.IceClassData.CommonClassNoteData.LoadSharingFactor
                        * _data.IceClassData.CommonClassNoteData.DynamicFactor * KF_beta * KF_Alfa(load, iceBlockNo);
                }
                else
                {
                    Sigma_F = F_t_TangentLoad(load) * Y_F_factor(unit, load) * Y_S_factor(unit) * Y_Beta_factor(load)
                              * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor
                              * load.CommonClassNoteData.DynamicFactor * load.KFb * KF_Alfa(load);
                }
            }
            else if (IsIso10300())
            {
                if (IsIceExtension)
                {
                    var KF_beta = FixKfBetaForIceClass(iceBlockNo);
                    Sigma_F = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * Y_F_factor(unit, load, iceBlockNo, true)
                        * Y_S_factor(unit) * Y_epsilon_factor(load, iceBlockNo) * Y_BS_factor(unit, load, iceBlockNo)
                        * Y_LS_factor(load, iceBlockNo) * _data.IceClassData.KaIces[iceBlockNo]
                        * _data.IceClassData.CommonClassNoteData.DynamicFactor * KF_beta * KF_Alfa(load, iceBlockNo);
                }
                else
                {
                    // In the non-ice form `iceBlockNo` is still passed on; the two-argument
                    // overload supplies 0.
                    Sigma_F = F_t_TangentLoad(load) * Y_F_factor(unit, load) * Y_S_factor(unit) * Y_epsilon_factor(load, iceBlockNo)
                        * Y_BS_factor(unit, load, iceBlockNo) * Y_LS_factor(load, iceBlockNo) * load.ApplicationFactor
                        * load.CommonClassNoteData.DynamicFactor * load.KFb * KF_Alfa(load);
                }
            }
            else
            {
                // Remaining gear types use `Y_epsilon` together with `Y_TetaK_factor`, plus load
                // sharing.
                if (IsIceExtension)
                {
                    var KF_beta = FixKfBetaForIceClass(iceBlockNo);
                    Sigma_F = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion)
                        * _data.IceClassData.KaIces[iceBlockNo] * Y_F_factor(unit, load, iceBlockNo, true) * Y_S_factor(unit)
                        * Y_epsilon_factor(load, iceBlockNo) * Y_TetaK_factor(unit) * _data.IceClassData.CommonClassNoteData.LoadSharingFactor
                        * _data.IceClassData.CommonClassNoteData.DynamicFactor * KF_beta * KF_Alfa(load, iceBlockNo);
                }
                else
                {
                    Sigma_F = F_t_TangentLoad(load) * Y_F_factor(unit, load) * Y_S_factor(unit) * Y_epsilon_factor(load, iceBlockNo)
                              * Y_TetaK_factor(unit) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor
                              * load.CommonClassNoteData.DynamicFactor * load.KFb * KF_Alfa(load);
                }
            }

            Sigma_F /= _data.Module * B_ForStrength(unit);
            Sigma_F *= Y_B_factor(unit);

            return Sigma_F;
        }

        /// <summary>
        /// Direct per-member lookup of the entered tooth-root fatigue endurance limit.
        /// </summary>
        public double Sigma_FE(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion
                ? _data.PToothRootFatigueEnduranceLimit
                : _data.WToothRootFatigueEnduranceLimit;
        }

    }
}
