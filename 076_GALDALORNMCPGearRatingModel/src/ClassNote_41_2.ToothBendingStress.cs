/*
 * Computes the tooth-root bending inputs for a pinion or wheel: allowable stress numbers for
 * fatigue and static load, the size, rim, case-depth and form factors, and the tooth-form geometry
 * behind them. SigmaFE and SigmaFst take a stress number either from the user value or from
 * material, treatment and manufacturing tables, with separate branches for Obbebex, the combined
 * ISO/Obbebex class and ISO. Set_Y_F_factors computes the form geometry for one member and stores
 * it in the shared Y_F, HFe, SFn, Eparam, Hparam, Gparam, Theta, Rho_F, Q_s and Y_S arrays,
 * indexed by the member's enum value minus one. The public getters call it lazily while their
 * stored value is still zero. Inside it the order matters: E, H and G feed a Newton solve for
 * theta, and the root-thickness and moment-arm routines then read those arrays back. Three
 * iterative solvers each stop after 200 passes with a message box and return their last estimate.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Model
{
    public partial class ClassNote_41_2
    {
        #region Tooth bending stress calculation

        /// <summary>
        /// Returns the user-entered endurance value when it is positive and otherwise estimates one
        /// from the standard selected in _data. Y_C_factor divides by this result, and SigmaFst
        /// uses it on the ISO path.
        /// </summary>
        public double SigmaFE(DrivingMember unit)
        {
            double dSigmaFE = Sigma_FE(unit); // If input of user

            // Only a zero or negative input triggers estimation. If no material case below
            // matches, dSigmaFE keeps this non-positive input value.
            if (dSigmaFE <= 0)
            {
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    // The pinion test decides every property read below; any DrivingMember value
                    // other than Pinion reads the wheel's data.
                    MaterialType eMat = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;

                    // Estimation of allowable root stress numbers.
                    if (eMat == MaterialType.CaseHardenedHighGrade)
                        dSigmaFE = 1050.0;
                    else if (eMat == MaterialType.CaseHardenedApprovedProcess)
                        dSigmaFE = 1000.0;
                    else if (eMat == MaterialType.CaseHardenedCrNiGenerally)
                        dSigmaFE = 920.0;
                    else if (eMat == MaterialType.CaseHardenedMnCrGenerally)
                        dSigmaFE = 850.0;
                    else if (eMat == MaterialType.GasNitridedApprovedGrade)
                        dSigmaFE = 840.0;
                    else if (eMat == MaterialType.BathOrGasNitrided)
                        dSigmaFE = 720.0;
                    else if (eMat == MaterialType.InductionHardenedRoot)
                        dSigmaFE = 300.0 + 0.7 * HV_surf(unit);
                    else if (eMat == MaterialType.InductionHardenedFlank)
                        dSigmaFE = 125.0 + 0.25 * Sigma_B(unit);
                    else if (eMat == MaterialType.QuenchedAndTempered)
                        dSigmaFE = 200.0 + 0.4 * Sigma_B(unit);
                    else if (eMat == MaterialType.CarbonSteel)
                        dSigmaFE = 250.0 + 0.25 * Sigma_B(unit);

                    // Allowable root stress number versus manufacturing methods
                    ManufacturingMethod method = unit == DrivingMember.Pinion ? _data.PMaterialMethod : _data.WMaterialMethod;
                    // Example: CaseHardenedHighGrade gives 1050, and rolled stock scales it to
                    // 945. Methods not listed here keep a factor of 1.
                    if (method == ManufacturingMethod.Rolled)
                        dSigmaFE *= 0.9;
                    else if (method == ManufacturingMethod.BlanksCutFromBarsNotQualified)
                        dSigmaFE *= 0.8;
                    else if (method == ManufacturingMethod.Cast)
                        dSigmaFE *= 0.6;

                    // The shot-peening bonus and the fillet-hardness penalty apply only to the
                    // four case-hardened grades.
                    if (eMat == MaterialType.CaseHardenedHighGrade ||
                        eMat == MaterialType.CaseHardenedApprovedProcess ||
                        eMat == MaterialType.CaseHardenedCrNiGenerally ||
                        eMat == MaterialType.CaseHardenedMnCrGenerally)
                    {
                        if (ShotPeened(unit))
                        {
                            // The bonus is 100 up to module 6 and shrinks by 5 per module unit
                            // above that. Module 8 adds 100 - 10 = 90; at module 26 the bonus
                            // reaches zero, and beyond that it subtracts.
                            if (_data.Module > 6.0)
                                dSigmaFE = dSigmaFE + 100.0 - 5.0 * (_data.Module - 6.0);
                            else
                                dSigmaFE += 100.0;
                        }

                        // Each unit of HV_fil below 58 removes 20. Continuing the example, HV_fil
                        // 56 takes 945 + 90 = 1035 down to 995.
                        if (HV_fil(unit) < 58.0)
                        {
                            dSigmaFE -= 20.0 * (58.0 - HV_fil(unit));
                            // The clamp keeps a very soft fillet from producing a negative stress
                            // number.
                            dSigmaFE = Math.Max(dSigmaFE, 0.0);
                        }
                    }

                }
                else if (_data.IsIsoAndObbebexClass)
                {
                    // Allowable bending stress number and to consider shot peening process for classed ISO gears only
                    MaterialTypeIsoObbebex eMaterial = unit == DrivingMember.Pinion ? _data.PMaterialTypeIsoObbebex : _data.WMaterialTypeIsoObbebex;
                    // Stress reversal per rotation reduces the value after the material and
                    // peening steps.
                    AlternatingTooth alternatingTooth = unit == DrivingMember.Pinion ? _data.PAlternatingTooth : _data.WAlternatingTooth;

                    // Example: CasehardeningCaseHarden starts at 460, shot peening makes it 506,
                    // reversal on each rotation gives 354.2, and the final doubling returns 708.4.
                    if (eMaterial == MaterialTypeIsoObbebex.CasehardeningCaseHarden)
                        dSigmaFE = 460.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.NitridingSteelGasNitrided)
                        dSigmaFE = 425.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.AlloyedSteelNitrided)
                        dSigmaFE = 370.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.AlloyedSteelInductionHardened)
                        dSigmaFE = 350.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.AlloyedSteel)
                        dSigmaFE = 0.4 * HV_fil(unit) + 200.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.UnalloyedSteel)
                        dSigmaFE = 0.3 * HV_fil(unit) + 160.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.StructuralSteel)
                        dSigmaFE = 0.4 * HV_fil(unit) + 90.0;
                    else if (eMaterial == MaterialTypeIsoObbebex.CastSteel || eMaterial == MaterialTypeIsoObbebex.NodularCastIron)
                        dSigmaFE = 0.4 * HV_fil(unit) + 70.0;

                    // The 1.1 peening factor applies only when the case-hardening material check
                    // also passes.
                    if (IsIsoObbebexCasehardeningCaseHardened(unit) && ShotPeened(unit))
                        dSigmaFE *= 1.1; // for ISO gear 1.1

                    if (alternatingTooth == AlternatingTooth.StressRevEachRot)
                        dSigmaFE *= 0.7;
                    else if (alternatingTooth == AlternatingTooth.StressRevSomeRot)
                        dSigmaFE *= 0.85;

                    dSigmaFE *= 2; //sigma_Flimb = 2 * sigma_Flim
                }
                else //ISO
                {
                    // The fillet surface hardness is both passed into the constant lookup and used
                    // as the variable of the linear formula below.
                    double flankWidthHardness = unit == DrivingMember.Pinion ? _data.PFilletSurfaceHardness : _data.WFilletSurfaceHardness;
                    // Allowable bending stress number and to consider shot peening process by ISO gears only
                    MaterialTypeIso eMaterialTypeIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                    MaterialQualityIso eMaterialQualityIso = unit == DrivingMember.Pinion ? _data.PMaterialQualityIso : _data.WMaterialQualityIso;
                    TreatmentIso eTreatment = unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;

                    double dSigmaFlim, dP;
                    // The two outputs act as the slope (dSigmaFlim) and the intercept (dP) of a
                    // straight line in fillet hardness, as the next formula uses them.
                    Utilities.GetConstantsForNominalStressNumberIso(eMaterialTypeIso, eMaterialQualityIso, eTreatment, out dSigmaFlim, out dP, flankWidthHardness);

                    // Example: slope 0.4, hardness 300 and intercept 100 give (120 + 100) * 2 =
                    // 440.
                    dSigmaFE = (dSigmaFlim * (unit == DrivingMember.Pinion ? _data.PFilletSurfaceHardness : _data.WFilletSurfaceHardness) + dP) * 2; //sigma_Flimb = 2 * sigma_Flim

                    // Only carburized and hardened gears
                    if (IsIsoCarburizedAndHardenedGears(unit) && ShotPeened(unit))
                    {
                        // Material quality MQ earns 10 % and ME 5 %. Other qualities get no
                        // peening credit.
                        if (eMaterialQualityIso == MaterialQualityIso.MQ)
                            dSigmaFE *= 1.1;
                        else if (eMaterialQualityIso == MaterialQualityIso.ME)
                            dSigmaFE *= 1.05;
                    }
                }

            }

            return dSigmaFE;
        }

        /// <summary>
        /// Static-load counterpart of SigmaFE. On ISO it is SigmaFE times the static life factor.
        /// Otherwise it comes from a separate material table, and the user value read by SigmaFE
        /// plays no part.
        /// </summary>
        public double SigmaFst(DrivingMember unit)
        {
            if (_data.CalculationStandard == CalculationStandard.Iso)
                return SigmaFE(unit) * Y_N_StaticISO(unit);

            // Stays 0 for materials not listed. Y_C_factor then returns 0, because its product
            // guard fails.
            double dSigmaFst = 0.0;
            MaterialType eMat = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
            if (eMat == MaterialType.CaseHardenedHighGrade ||
                eMat == MaterialType.CaseHardenedApprovedProcess ||
                eMat == MaterialType.CaseHardenedCrNiGenerally ||
                eMat == MaterialType.CaseHardenedMnCrGenerally)
            {
                dSigmaFst = 2300.0;
                // Same hardness rule as SigmaFE, but with a steeper 30 per unit: HV_fil 56 gives
                // 2300 - 60 = 2240.
                if (HV_fil(unit) < 58.0) dSigmaFst -= 30.0 * (58.0 - HV_fil(unit));
            }
            else if (eMat == MaterialType.GasNitridedApprovedGrade)
            {
                dSigmaFst = 1250.0;
            }
            else if (eMat == MaterialType.BathOrGasNitrided)
            {
                dSigmaFst = 1050.0;
            }
            else if (eMat == MaterialType.InductionHardenedRoot)
            {
                // Induction-hardened roots scale with surface hardness. The flank-hardened,
                // quenched-and-tempered and carbon-steel grades below take the smaller of 1.8
                // times tensile strength and 2.25 times yield strength.
                dSigmaFst = 1.8 * HV_surf(unit) + 800.0;
            }
            else if (eMat == MaterialType.InductionHardenedFlank ||
                     eMat == MaterialType.QuenchedAndTempered ||
                     eMat == MaterialType.CarbonSteel)
                dSigmaFst = Math.Min(1.8 * Sigma_B(unit), 2.25 * Sigma_Y(unit));

            return dSigmaFst;
        }

        #region Size factor

        /// <summary>
        /// Treats the load as static when the cycle count dNL does not exceed the static threshold
        /// for tooth-root stress, then delegates to the private overload.
        /// </summary>
        public double Y_X_factor(DrivingMember unit, double dNL)
        {
            double dNdiv = GetStaticLoadCycleForToothRootStress(unit);
            bool bStatic = dNL <= dNdiv;

            return Y_X_factor(unit, bStatic);
        }

        private double Y_X_factor(DrivingMember unit, bool bStatic = false)
        {
            double dYx;

            // Modules up to 5 and static loading get no size reduction.
            if (_data.Module <= 5.0 | bStatic)
            {
                dYx = 1.0;
            }
            else if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                MaterialType eMat = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;

                if (eMat != MaterialType.InductionHardenedFlank &&
                    eMat != MaterialType.QuenchedAndTempered &&
                    eMat != MaterialType.CarbonSteel)
                {
                    // Example: module 10 gives 1.05 - 0.10 = 0.95. The line meets the 0.8 floor
                    // exactly at module 25, so the two cases join without a jump.
                    if (_data.Module < 25.0)
                        dYx = 1.05 - 0.01 * _data.Module;
                    else
                        dYx = 0.8;
                }
                else
                {
                    // Same shape for the softer grades: module 20 gives 1.03 - 0.12 = 0.91, and
                    // the line reaches the 0.85 floor exactly at module 30.
                    if (_data.Module < 30.0)
                        dYx = 1.03 - 0.006 * _data.Module;
                    else
                        dYx = 0.85;
                }

            }
            else
            {
                // Every standard other than Obbebex reaches this table lookup, with its last
                // argument fixed to false.
                MaterialTypeIso eMaterialTypeIso = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                TreatmentIso eTreatment = unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;

                double dModule = _data.Module;

                dYx = Utilities.SizeFactorYxToothBendIso(eMaterialTypeIso, eTreatment, dModule, false);
            }

            return dYx;
        }

        #endregion Size factor

        /// <summary>
        /// Rim thickness factor: 1.0 unless the member's rim flag is set and the gear type
        /// qualifies, and always 1.0 when IsIso10300() is true.
        /// </summary>
        public double Y_B_factor(DrivingMember unit)
        {
            double dYb = 1.0;

            // Provisionally does not cover the split torque arrangement and angle drives
            if (IsIso10300())
                return dYb;

            bool bRimFactor = unit == DrivingMember.Pinion ? _data.withPinionRimThicknessFacotr : _data.withWheelRimThicknessFacotr;

            if (_data.CalculationStandard == CalculationStandard.Iso & bRimFactor)
            {
                double dRimThicknessRatio = (unit == DrivingMember.Pinion) ? _data.PRimThickness : _data.WRimThickness;
                double dToothHeight = ToothHeight(unit);

                // Internal gears compare rim thickness with the module, and external cylindrical
                // gears compare it with the tooth height. The near-zero checks keep either divisor
                // from being zero, and other gear types keep 1.0.
                if (_data.GearType == GearType.CylindricalInternal &&
                    Math.Abs(_data.Module) > 0.0001)

                    dYb = Utilities.RimThicknessFactor(dRimThicknessRatio / _data.Module, _data.GearType, CalculationStandard.Iso);
                else if (Math.Abs(dToothHeight) > 0.0001)
                    if (_data.GearType == GearType.Cylindrical ||
                        _data.GearType == GearType.CylindricalDouble)
                        dYb = Utilities.RimThicknessFactor(dRimThicknessRatio / dToothHeight, _data.GearType, CalculationStandard.Iso);
            }

            // The Obbebex path divides by the module without a zero guard. The non-short-circuit
            // '&' evaluates IsCylGear() even when the standard does not match.
            if (_data.CalculationStandard == CalculationStandard.Obbebex && IsCylGear() & bRimFactor)
                dYb = Utilities.RimThicknessFactor((unit == DrivingMember.Pinion ? _data.PRimThickness : _data.WRimThickness) / _data.Module, _data.GearType, CalculationStandard.Obbebex);

            return dYb;
        }

        /// <summary>
        /// Uses the same static test as Y_X_factor, so one cycle count picks either the fatigue or
        /// the static case-depth factor.
        /// </summary>
        public double Y_C_factor(DrivingMember unit, double dNL)
        {
            double dNdiv = GetStaticLoadCycleForToothRootStress(unit);
            bool bStatic = dNL <= dNdiv;

            return Y_C_factor(unit, bStatic);
        }

        /// <summary>
        /// Case-depth factor: 1.0 on ISO. Otherwise it is the smallest depth-based ratio, capped at
        /// 1, for fatigue or static loading. It returns 0 when SigmaFE, SigmaFst, the fillet radius
        /// or the module is zero, or when the material matches none of the branches.
        /// </summary>
        public double Y_C_factor(DrivingMember unit, bool bStatic = false)
        {
            if (_data.CalculationStandard == CalculationStandard.Iso)
                return 1.0;

            double Y_C = 0.0;
            double Y_C1 = 0.0;
            double Y_C2 = 0.0;

            double dSigmaFE = SigmaFE(unit);
            double dSigmaFst = SigmaFst(unit);
            double dRho_F = GetRho_F(unit);

            // The product check rejects a zero in any of the four quantities that the ratios below
            // divide by or scale with.
            if (!Utilities.IsEqual(dSigmaFE * dSigmaFst * dRho_F * _data.Module, 0.0))
            {
                MaterialType eMat = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
                if (eMat == MaterialType.CaseHardenedHighGrade ||
                    eMat == MaterialType.CaseHardenedApprovedProcess ||
                    eMat == MaterialType.CaseHardenedCrNiGenerally ||
                    eMat == MaterialType.CaseHardenedMnCrGenerally)
                {
                    // Each hardness-depth ratio defaults to 1 when its depth is not positive, so a
                    // missing depth cannot lower the minimum.
                    double dYc1 = 1.0, dYc2 = 1.0, dYc3 = 1.0;

                    // Each ratio grows with case depth relative to the fillet radius plus 0.2 m.
                    // Example: SigmaFE 1000, T550Min 1, rho_F 2 and m 5 give 0.64 * (1 + 3/3) =
                    // 1.28, which is later capped at 1.
                    if (T550Min(unit) > 0.0) dYc1 = (640.0 / dSigmaFE) * (1.0 + 3.0 * T550Min(unit) / (dRho_F + 0.2 * _data.Module));
                    if (T400Min(unit) > 0.0) dYc2 = (500.0 / dSigmaFE) * (1.0 + 3.0 * T400Min(unit) / (dRho_F + 0.2 * _data.Module));
                    if (T300Min(unit) > 0.0) dYc3 = (380.0 / dSigmaFE) * (1.0 + 3.0 * T300Min(unit) / (dRho_F + 0.2 * _data.Module));

                    Y_C1 = Math.Min(1.0, Math.Min(dYc1, Math.Min(dYc2, dYc3)));
                    // A case deeper than a quarter module lowers the factor: m 8 and T550Max 2.4
                    // give 1 - (0.3 - 0.25) = 0.95.
                    if (T550Max(unit) > 0.25 * _data.Module) Y_C1 = Math.Min(Y_C1, 1.0 - (T550Max(unit) / _data.Module - 0.25));

                    // Static pass: the same depths are set against SigmaFst with larger
                    // numerators, giving Y_C2.
                    if (T550Min(unit) > 0.0) dYc1 = (1900.0 / dSigmaFst) * (1.0 + 3.0 * T550Min(unit) / (dRho_F + 0.2 * _data.Module));
                    if (T400Min(unit) > 0.0) dYc2 = (1200.0 / dSigmaFst) * (1.0 + 3.0 * T400Min(unit) / (dRho_F + 0.2 * _data.Module));
                    if (T300Min(unit) > 0.0) dYc3 = (800.0 / dSigmaFst) * (1.0 + 3.0 * T300Min(unit) / (dRho_F + 0.2 * _data.Module));

                    Y_C2 = Math.Min(1.0, Math.Min(dYc1, Math.Min(dYc2, dYc3)));
                }
                else if (eMat == MaterialType.GasNitridedApprovedGrade || eMat == MaterialType.BathOrGasNitrided)
                {
                    // Nitrided grades use the single depth T400 for both the fatigue ratio and the
                    // static ratio.
                    if (T400(unit) > 0.0) Y_C1 = Math.Min(1.0, (500.0 / dSigmaFE) * (1.0 + 3.0 * T400(unit) / (dRho_F + 0.2 * _data.Module)));
                    if (T400(unit) > 0.0) Y_C2 = Math.Min(1.0, (1200.0 / dSigmaFst) * (1.0 + 3.0 * T400(unit) / (dRho_F + 0.2 * _data.Module)));
                }
                else if (eMat == MaterialType.InductionHardenedRoot)
                {
                    // Induction-hardened roots scale with the minimum hardness HV_min at depth
                    // T_HVminRoot instead of fixed stress numerators.
                    if (HV_min(unit) > 0.0) Y_C1 = Math.Min(1.0, (1.1 * HV_min(unit) / dSigmaFE) * (1.0 + 3.0 * T_HVminRoot(unit) / (dRho_F + 0.2 * _data.Module)));
                    if (HV_min(unit) > 0.0) Y_C2 = Math.Min(1.0, (2.5 * HV_min(unit) / dSigmaFst) * (1.0 + 3.0 * T_HVminRoot(unit) / (dRho_F + 0.2 * _data.Module)));
                }
                else if (eMat == MaterialType.QuenchedAndTempered ||
                         eMat == MaterialType.CarbonSteel ||
                         eMat == MaterialType.InductionHardenedFlank)
                {
                    Y_C1 = 1.0;
                    Y_C2 = 1.0;
                }

                // Final cap, so no branch returns more than 1.
                Y_C1 = Math.Min(1.0, Y_C1);
                Y_C2 = Math.Min(1.0, Y_C2);

                // Fatigue loading uses Y_C1 and static loading uses Y_C2.
                if (!bStatic)
                    Y_C = Y_C1;
                else
                    Y_C = Y_C2;
            }
            return Y_C;
        }

        #region F/e/n value
        /// <summary>
        /// Shortcut for the general case: duty block 0 and no ice extension.
        /// </summary>
        public double Y_F_factor(DrivingMember unit, LoadData load)
        {
            return Y_F_factor(unit, load, 0, false);
        }

        public double Y_F_factor(DrivingMember unit, LoadData load, int iceBlockNo, bool isIceExtension)
        {
            // A stored zero means not yet computed, so a geometry that really yields 0 is
            // recomputed on every call.
            if (Utilities.IsEqual(Y_F[(int)unit - 1], 0.0))
                Set_Y_F_factors(unit);

            int iDuty;// General use

            // The geometric form factor is multiplied by Y_DT_factor for duty block 0.
            double dRet = Y_F[(int)unit - 1] * Y_DT_factor(unit, load, 0, out iDuty);// General use

            // With the ice extension, the result for iceBlockNo replaces the block-0 value.
            if (isIceExtension)// Only ICE extension
                dRet = Y_F[(int)unit - 1] * Y_DT_factor(unit, load, iceBlockNo, out iDuty);// Only ICE extension

            return dRet;
        }

        /// <summary>
        /// These getters share Set_Y_F_factors, so reading any one of them fills all the per-member
        /// geometry arrays at once.
        /// </summary>
        public double H_Fe_value(DrivingMember unit)
        {
            if (Utilities.IsEqual(HFe[(int)unit - 1], 0.0))
                Set_Y_F_factors(unit);
            return HFe[(int)unit - 1];
        }

        public double S_Fn_value(DrivingMember unit)
        {
            if (Utilities.IsEqual(SFn[(int)unit - 1], 0.0))
                Set_Y_F_factors(unit);
            return SFn[(int)unit - 1];
        }

        public double E_param(DrivingMember unit)
        {
            if (Utilities.IsEqual(Eparam[(int)unit - 1], 0.0))
                Set_Y_F_factors(unit);
            return Eparam[(int)unit - 1];
        }

        public double Theta_param(DrivingMember unit)
        {
            if (Utilities.IsEqual(Theta[(int)unit - 1], 0.0))
                Set_Y_F_factors(unit);
            return Theta[(int)unit - 1];
        }

        /// <summary>
        /// Computes and stores the tooth-form geometry for one member. It returns true only when
        /// the tip circle reaches the base circle; on false, Y_F, HFe, Rho_F, Q_s and Y_S keep
        /// their previous values.
        /// </summary>
        public bool Set_Y_F_factors(DrivingMember unit)
        {
            bool bYF = false;
            // A zero module or virtual tooth number would make Hparam divide by zero.
            if (Utilities.IsEqual(_data.Module * Spur_z_n(unit), 0.0))
            {
                return bYF;
            }

            double dSFn;
            double dHFe = 0;
            // The internal-gear formulas apply only to the wheel of an internal pair.
            bool bInteral = _data.GearType == GearType.CylindricalInternal && unit == DrivingMember.Wheel;
            bool bIso10300NonGenerated = IsIso10300() && _data.IsNonGeneratedGear && unit == DrivingMember.Wheel;

            double dH_a0 = H_a0(unit);
            double dRho_a0 = CutterTipRadius(unit, bInteral);
            double dZGear = Spur_z_n(unit);

            // Eparam must be stored first: Hparam reads it, and ToothRootChordalThickness reads it
            // back from the array.
            Eparam[(int)unit - 1] = E_param(unit, dH_a0, Alfa_n(), dRho_a0, IsIso10300());

            //Assume Gear-type - Spur Gear or Helical Gear
            double HParamGearType = Math.PI / 3;
            if (bInteral) HParamGearType = Math.PI / 6; //Internal - Spur Gear or Helical Gear

            // The H offset is pi/3 for external teeth and pi/6 for internal teeth.
            Hparam[(int)unit - 1] = 2.0 / dZGear * (Math.PI / 2.0 - Eparam[(int)unit - 1] / _data.Module) - HParamGearType;
            // G uses the profile shift X, which is replaced by XEmin under ISO 6336 edition 2019
            // or later.
            Gparam[(int)unit - 1] = dRho_a0 - dH_a0 + X(unit);

            //ISO6336 2019-05
            if (IsIso6336() && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                Gparam[(int)unit - 1] = dRho_a0 - dH_a0 + XEmin(unit);

            // Newton start point: pi/6 for external teeth and pi/3 for internal teeth. The solved
            // theta is then read from the array by the thickness and moment-arm routines.
            Theta[(int)unit - 1] = Math.PI / 6;
            if (bInteral) Theta[(int)unit - 1] = Math.PI / 3;
            Theta[(int)unit - 1] = CalculateThetaByInteration(Theta[(int)unit - 1], Gparam[(int)unit - 1], Hparam[(int)unit - 1], dZGear);

            // The last argument flags any non-cylindrical gear, which adds the thickness
            // modification on the plain (non-ISO) path.
            dSFn = ToothRootChordalThickness(unit, dRho_a0, bInteral, IsIso10300(), bIso10300NonGenerated, !IsCylGear());
            SFn[(int)unit - 1] = dSFn;

            double dDn = Spur_z_n(unit) * _data.Module;
            double dDan = dDn + 2.0 * Addendum_h_a(unit);
            double dDbn = dDn * Math.Cos(Alfa_n());

            // The tip diameter must reach the base diameter before a load angle can be derived
            // from their ratio.
            if (Utilities.IsGreatOrEq(Math.Abs(dDan), Math.Abs(dDbn)))
            {
                double dD_an = EffectiveTipDiameter(unit);

                // Pressure angle at the effective tip diameter, where the load is applied.
                double Alfa_Dan = Math.Acos(dDbn / dD_an);
                double dGamma_e = Gamma_e(unit, IsIso10300(), Alfa_Dan, IsIso6336() && !(_data.ISO6336RuleVersion < ISO6336RuleVersion.Edition2019));

                // The load angle is the tip pressure angle minus gamma_e. Non-generated ISO 10300
                // wheels instead use the normal pressure angle.
                double Alfa_FaN = bIso10300NonGenerated ? Alfa_n() : Alfa_Dan - dGamma_e;

                dHFe = BendingMomentArm(unit, dGamma_e, Alfa_FaN, dD_an, dRho_a0, dH_a0, bInteral, IsIso10300(), bIso10300NonGenerated);
                HFe[(int)unit - 1] = dHFe;

                // Example: hFe 1.2 and sFn 2.1, with alpha_FaN and alpha_n both 20 degrees, give 6
                // * 1.2 / 4.41 = 1.63.
                Y_F[(int)unit - 1] = 6.0 * dHFe * Math.Cos(Alfa_FaN) / (dSFn * dSFn * Math.Cos(Alfa_n()));

                //ISO6336 2019-05
                if (IsIso6336() && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    // Edition 2019 scales the form factor by the contact-ratio factor from
                    // F_Epsilon.
                    double fEpsilon = F_Epsilon();
                    Y_F[(int)unit - 1] = Y_F[(int)unit - 1] * fEpsilon;
                }

                bYF = true;
            }

            if (bYF)
            {
                // The fillet radius, notch parameter and stress correction factor are set only
                // when the form factor was.
                Rho_F[(int)unit - 1] = FilletRadiusAtContactPoint(unit, dRho_a0, bIso10300NonGenerated, bInteral);

                // Example for Y_S: sFn/hFe = 2 and q_s = 2 give (1.2 + 0.26) * 2^(1/2.36) = 1.46 *
                // 1.341, about 1.96.
                double SB_hF = dSFn / dHFe;
                Q_s[(int)unit - 1] = dSFn * _data.Module / (2.0 * Rho_F[(int)unit - 1]);
                Y_S[(int)unit - 1] = (1.2 + 0.13 * SB_hF) * Math.Pow(Q_s[(int)unit - 1], 1.0 / (1.21 + 2.3 / SB_hF));

                // Y_S in ISO 6336-3
                if (GrindNotch(unit))
                {
                    // Grinding-notch factor: a depth-to-radius ratio of 0.25 gives 1.3 / (1.3 -
                    // 0.3) = 1.3.
                    double q = 1.3 / (1.3 - 0.6 * Math.Sqrt(T_g(unit) / Ro_g(unit)));
                    Y_S[(int)unit - 1] *= q;
                }
            }
            return bYF;
        }

        /// <summary>
        /// Contact-ratio factor for ISO 6336 edition 2019, chosen by the overlap ratio and the
        /// virtual transverse contact ratio.
        /// </summary>
        private double F_Epsilon()
        {
            double Epsilon_Beta_1 = Epsilon_Beta(null, 0, true);
            double Epsilon_Alfa_y_div = Epsilon_Alfa() / Math.Pow(Math.Cos(Beta_b()), 2);

            double FEpsilon = 1.0;
            // Example: overlap 0.5 and virtual ratio 1.6 give sqrt(0.5 + 0.3125), about 0.90. An
            // overlap above 1 gives the inverse square root of the virtual ratio, so 2.25 gives
            // 0.667. An overlap of exactly 1.0, or a negative one, matches no case and keeps 1.0.
            if (Epsilon_Beta_1 == 0.0 && Epsilon_Alfa_y_div < 2.0)
                FEpsilon = 1.0;
            else if (Epsilon_Beta_1 == 0.0 && Epsilon_Alfa_y_div >= 2.0)
                FEpsilon = 0.7;
            else if (Epsilon_Beta_1 > 0.0 && Epsilon_Beta_1 < 1.0 && Epsilon_Alfa_y_div < 2.0)
                FEpsilon = Math.Pow(1.0 - Epsilon_Beta_1 + Epsilon_Beta_1 / Epsilon_Alfa_y_div, 0.5);
            else if (Epsilon_Beta_1 > 0.0 && Epsilon_Beta_1 < 1.0 && Epsilon_Alfa_y_div >= 2.0)
                FEpsilon = Math.Pow((1.0 - Epsilon_Beta_1) / 2 + Epsilon_Beta_1 / Epsilon_Alfa_y_div, 0.5);
            else if (Epsilon_Beta_1 > 1.0)
                FEpsilon = Math.Pow(Epsilon_Alfa_y_div, -0.5);

            return FEpsilon;
        }

        /// <summary>
        ///     Rack tip radius of reference profile, rho_a0
        /// </summary>
        private double CutterTipRadius(DrivingMember unit, bool bInternal)
        {
            double ro_a0 = Ro_a0(unit);
            double ro_a = ro_a0;

            // Internal wheels enlarge the tip radius by a term that grows with cutter addendum
            // plus ha0 minus the radius and shrinks by the factor 1.036 per cutter tooth.
            if (bInternal)
            {
                double ha0 = H_a0(unit);
                double tnCutter = _data.WCutterTeeth;
                ro_a = ro_a0 + Math.Pow(_data.WCutterAddendum + ha0 - ro_a0, 1.95) / (3.156 * Math.Pow(1.036, tnCutter));
            }
            else if (!IsCylGear())
            {
                // Non-cylindrical gears rescale the radius from tool module to gear module; for
                // example, 0.3 with tool module 6 and module 5 becomes 0.36.
                ro_a = ro_a0 * _data.ToolModule / _data.Module;
            }

            return ro_a;
        }

        /// <summary>
        /// Newton solve of 2*G*tan(theta)/z - H - theta = 0, with a derivative that uses 1 + tan^2.
        /// The loop ends once the residual measured before a step is within 1e-8.
        /// </summary>
        private double CalculateThetaByInteration(double theta0, double Gparam, double Hparam, double Zparam)
        {
            double g = 1;
            int icount = 0;

            while (Math.Abs(g) > 1e-8)
            {
                g = 2.0 * Gparam * Math.Tan(theta0) / Zparam - Hparam - theta0;
                theta0 = theta0 - g / (2.0 * Gparam * (1 + Math.Tan(theta0) * Math.Tan(theta0)) / Zparam - 1);
                icount++;
                // After 200 steps the user sees a message box, and the current, unconverged
                // estimate is returned.
                if (icount > 200) // avoid dead
                {
                    System.Windows.Forms.MessageBox.Show("Theta not found after 200 iterations!", "Gear Rating");
                    g = 0;
                }
            }

            return theta0;
        }

        /// <summary>
        /// The result is in length units (module times the bracket), which Hparam divides back by
        /// the module. ISO 10300 also subtracts the tooth-thickness modification x_e.
        /// </summary>
        private double E_param(DrivingMember unit, double h_fp, double alpha, double rho_fp, bool isISO10300)
        {
            double E_param = 0;
            double pro = Pro(unit);

            if (isISO10300)
            {
                var x_e = ToothThicknessModFactor(unit);
                E_param = _data.Module * (Math.PI / 4 - x_e - h_fp * Math.Tan(alpha) -
                          (rho_fp * (1 - Math.Sin(alpha)) - pro) / Math.Cos(alpha));
            }
            else
                E_param = _data.Module * (Math.PI / 4 - h_fp * Math.Tan(alpha) - (rho_fp * (1 - Math.Sin(alpha)) - pro) / Math.Cos(alpha));

            return E_param;
        }

        /// <summary>
        /// Root chord thickness sFn as a multiple of the module, using the formula for the selected
        /// standard and edition. Internal gears use the pi/6 variant without the sqrt(3) factor.
        /// </summary>
        private double ToothRootChordalThickness(DrivingMember unit, double rho_fp, bool isInteralGear, bool isISO10300, bool isNonGenertedWheel, bool isBevalGear)
        {
            double SFn = 0;

            double n = Spur_z_n(unit);
            double m = _data.Module;
            double theta = Theta[(int)unit - 1];
            double Gparam_value = Gparam[(int)unit - 1];
            double Eparam_value = Eparam[(int)unit - 1];

            if (isISO10300)
            {
                // Non-generated ISO 10300 wheels use a closed form that does not involve theta.
                if (isNonGenertedWheel)
                {
                    SFn = Math.PI - 2 * Eparam_value / m - 2 * rho_fp * Math.Cos(30 * DEG2RAD);
                }
                else
                {
                    SFn = n * Math.Sin(Math.PI / 3.0 - theta) + Math.Sqrt(3) * (Gparam_value / Math.Cos(theta) - rho_fp);
                }
            }
            else if (IsIso6336())
            {
                if (_data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006)
                {
                    if (!isInteralGear)
                        SFn = n * Math.Sin(Math.PI / 3.0 - theta) + Math.Sqrt(3.0) * (Gparam_value / Math.Cos(theta) - rho_fp);
                    else
                        SFn = n * Math.Sin(Math.PI / 6.0 - theta) + (Gparam_value / Math.Cos(theta) - rho_fp);
                }
                else if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    //ISO6336 2019-05
                    //For external gears cut with a hob, we keep same formula as of ISO6336 2006's; for all other gears, we changed with 2019's formula.
                    ToolGeneratedMethod cuttertype = GeneratingMethod(unit);

                    // Edition 2019 or later keeps the hob formula only for external hobbed gears.
                    // Internal or shaper-cut gears take sFn from the shaper-cutter routine.
                    if (isInteralGear || cuttertype != ToolGeneratedMethod.GeneratedWithHob)
                    {
                        double s_Fn, rho_F, y_cor;
                        CalculateNormalFactorParametersForGearWithShaperCutterISO6336(unit, isInteralGear, out rho_F, out s_Fn, out y_cor);

                        SFn = s_Fn;
                    }
                    else
                        SFn = n * Math.Sin(Math.PI / 3.0 - theta) + Math.Sqrt(3.0) * (Gparam_value / Math.Cos(theta) - rho_fp);
                }
            }
            else
            {
                if (!isInteralGear)
                    SFn = n * Math.Sin(Math.PI / 3.0 - theta) + Math.Sqrt(3.0) * (Gparam_value / Math.Cos(theta) - rho_fp);
                else
                    SFn = n * Math.Sin(Math.PI / 6.0 - theta) + (Gparam_value / Math.Cos(theta) - rho_fp);

                // Non-cylindrical gears on this path add twice the thickness modification.
                if (isBevalGear) SFn += 2 * ToothThicknessModFactor(unit);
            }
            return SFn;
        }

        /// <summary>
        /// Bending moment arm hFe as a multiple of the module, derived from the effective tip
        /// diameter, load angle and theta. Its branches mirror ToothRootChordalThickness, so both
        /// use the same geometry.
        /// </summary>
        private double BendingMomentArm(DrivingMember unit, double gamma_e, double alfa_Fan, double d_an, double rho_fp, double h_fp, bool isInteralGear, bool isISO10300, bool isNonGenertedWheel)
        {
            double HFe = 0;
            double m = _data.Module;
            double n = Spur_z_n(unit);
            double theta = Theta[(int)unit - 1];
            double Gparam_value = Gparam[(int)unit - 1];

            if (isISO10300)
            {
                if (isNonGenertedWheel)
                {
                    var alpha = Alfa_n();
                    double t_e = ToothThicknessModFactor(unit);
                    HFe = h_fp - rho_fp / 2 + 1 - (Math.PI / 4 + t_e - Math.Tan(alpha)) * Math.Tan(alpha);
                }
                else
                    HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                 n * Math.Cos(Math.PI / 3 - theta) - Gparam_value / Math.Cos(theta) + rho_fp);
            }
            else if (IsIso6336())
            {
                //ISO6336 2019-05
                //For external gears cut with a hob, we keep same formula as of ISO6336 2006's; for all other gears, we changed with 2019's formula.
                if (_data.ISO6336RuleVersion == ISO6336RuleVersion.Edition2006)
                {
                    if (!isInteralGear)
                        HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                     n * Math.Cos(Math.PI / 3 - theta) - Gparam_value / Math.Cos(theta) + rho_fp);
                    else
                        HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                     n * Math.Cos(Math.PI / 6.0 - theta) - Math.Sqrt(3.0) * (Gparam_value / Math.Cos(theta) - rho_fp));
                }
                else if (_data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                {
                    ToolGeneratedMethod cuttertype = GeneratingMethod(unit);

                    if (isInteralGear || cuttertype != ToolGeneratedMethod.GeneratedWithHob)
                    {
                        double rho_F, s_Fn, y_cor;
                        CalculateNormalFactorParametersForGearWithShaperCutterISO6336(unit, isInteralGear, out rho_F, out s_Fn, out y_cor);

                        // The shaper routine's y_cor is subtracted from the load-point radius
                        // term, and the difference is then divided by the module.
                        HFe = (0.5 * d_an * (Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) - y_cor) / m;
                    }
                    else
                        HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                     n * Math.Cos(Math.PI / 3 - theta) - Gparam_value / Math.Cos(theta) + rho_fp);
                }
            }
            else
            {
                if (!isInteralGear)
                    HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                 n * Math.Cos(Math.PI / 3 - theta) - Gparam_value / Math.Cos(theta) + rho_fp);
                else
                    HFe = 0.5 * ((Math.Cos(gamma_e) - Math.Sin(gamma_e) * Math.Tan(alfa_Fan)) * d_an / m -
                                 n * Math.Cos(Math.PI / 6.0 - theta) - Math.Sqrt(3.0) * (Gparam_value / Math.Cos(theta) - rho_fp));
            }
            return HFe;
        }

        /// <summary>
        /// This function calculates normal factor parameters for gears with shaper or gear-shaper cutters as per ISO6336. 2019-05.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="isInternalGear"></param>
        /// <param name="rho_F"></param>
        /// <param name="s_Fn"></param>
        /// <param name="y_cor"></param>
        private void CalculateNormalFactorParametersForGearWithShaperCutterISO6336(DrivingMember unit, bool isInternalGear, out double rho_F, out double s_Fn, out double y_cor)
        {
            double psi_0;
            double psi_saa;
            double alpha_wt_saa;
            double r_w0;//r_w0_dash Or r_w0
            double r_M;
            // k flips the sign of the working radius for internal gears.
            double k = isInternalGear ? -1.0 : 1.0;
            double z_c = unit == DrivingMember.Pinion ? _data.PCutterTeeth : _data.WCutterTeeth;
            // Tangent angle at the critical section: 60 degrees for internal gears and 30 degrees
            // for external gears.
            double alpha_pk = isInternalGear ? 60 * DEG2RAD : 30.0 * DEG2RAD;
            double r_ao = Ro_a0(unit); //rho_ao
            double h_ao = H_a0(unit);
            double m = _data.Module;
            double x = Pro(unit);
            double beta = _data.HelixAngle * DEG2RAD;
            double epsilon_Beta = Math.Cos(Beta_b());
            // u0 converts the cutter tooth number to the virtual normal section, using cos^2 of
            // the base helix angle and the cosine of the helix angle.
            double u0 = z_c / (epsilon_Beta * epsilon_Beta * Math.Cos(beta));
            double alpha_n = Alfa_n();
            double h_aP0 = unit == DrivingMember.Pinion ? _data.PCutterAddendum : _data.WCutterAddendum;
            //ISO 6336-3 doesn't contain reference profile shift factor, x_prf, for external gears, hence removed from calculation.
            double x_0 = unit == DrivingMember.Pinion ? _data.PSmallestGeneratingProfileShift : _data.WSmallestGeneratingProfileShift;
            double z_n = Spur_z_n(unit);
            // xi_0 combines the cutter addendum and profile shift with Inv(alpha_n). The start
            // value (3 xi)^(1/3) is then refined by the iteration.
            double xi_0 = 2 * Math.Tan(alpha_n) * (h_aP0 + x_0) / (u0 + z_n) + Inv(alpha_n);
            double alpha_wtMM = Math.Pow((3.0 * xi_0), (1.0 / 3.0));
            alpha_wtMM = CalculatePressureAngleByInteration(alpha_wtMM, xi_0);
            r_w0 = k * Math.Abs(0.5 * m * (u0 + z_n) * Math.Cos(alpha_n) / Math.Cos(alpha_wtMM));//Rn=rw0'
            psi_0 = u0 / z_n;
            // The centre distance is split into a gear radius r_M and a cutter radius r_w0 in the
            // ratio 1 : psi_0.
            r_M = r_w0 / (1 + psi_0);
            r_w0 = r_M * psi_0;
            double temp1 = 0.5 * m * u0 * Math.Cos(alpha_n);
            double r_M0 = m * (0.5 * u0 + h_ao + h_aP0 - r_ao);
            double alpha_wt10 = Math.Acos(temp1 / r_M0);
            double aM2 = (Math.PI / 2.0 + 2 * h_aP0 * Math.Tan(alpha_n)) / u0 - (r_ao * m - x * m) / temp1 + Inv(alpha_n) - Inv(alpha_wt10);
            double r_aM2 = r_M0 * Math.Cos(aM2);

            double psi_s0 = Math.PI / (z_n) + alpha_pk;
            // Newton solve for the auxiliary angle psi. The ratio psi_0 is passed into the
            // parameter named u0.
            psi_saa = CalculateAuxiliaryAngleByInteration(psi_s0, r_w0, r_M0, aM2, psi_0);

            alpha_wt_saa = Math.Acos(Math.Cos(psi_saa) * r_w0 / r_M0) - psi_saa - aM2;

            double r_ss = (r_aM2 - r_w0 * Math.Cos(alpha_wt_saa)) * Math.Sin(psi_saa) / Math.Sin(psi_saa + alpha_wt_saa) / Math.Sin(psi_saa);

            double a = r_M * Math.Sin(psi_saa - alpha_pk) - (r_ss + r_ao * m) * Math.Cos(alpha_pk);
            y_cor = r_M * Math.Cos(psi_saa - alpha_pk) - (r_ss + r_ao * m) * Math.Sin(alpha_pk);

            // sFn is returned relative to the module. rho_F adds the tool tip radius, scaled by m,
            // to the curvature term.
            s_Fn = 2 * a / m;
            rho_F = r_ss * r_ss / (Math.Sin(psi_saa) * r_w0 * r_M / (r_w0 + r_M) + r_ss) + m * r_ao;
        }

        /// <summary>
        /// Repeatedly adds (xi - Inv(alpha)) / tan^2(alpha) to alpha. g holds that step, and the
        /// loop stops once it is within 1e-8.
        /// </summary>
        private double CalculatePressureAngleByInteration(double alpha_w0, double xi)
        {
            double g = 1;
            int icount = 0;

            while (Math.Abs(g) > 1e-8)
            {
                g = alpha_w0 + (xi - Inv(alpha_w0)) / Math.Pow(Math.Tan(alpha_w0), 2) - alpha_w0;
                alpha_w0 = alpha_w0 + (xi - Inv(alpha_w0)) / Math.Pow(Math.Tan(alpha_w0), 2);
                icount++;
                if (icount > 200) // avoid dead
                {
                    System.Windows.Forms.MessageBox.Show("Operating pressure angle, α_w0 is not found after 200 iterations!", "Gear Rating");
                    g = 0;
                }
            }

            return alpha_w0;
        }

        /// <summary>
        /// Newton solve with F as the residual and G as its derivative. The tolerance of 1e-6
        /// applies to the step and is looser than in the other two solvers.
        /// </summary>
        private double CalculateAuxiliaryAngleByInteration(double psi_0, double r_w0, double r_M, double delta_alpha, double u0)
        {
            double g = 1;
            int icount = 0;
            double psi_s0 = psi_0;

            while (Math.Abs(g) > 1e-6)
            {
                double temp = Math.Cos(psi_s0) * r_w0 / r_M;
                double F = psi_s0 - Math.Acos(temp) + delta_alpha + (psi_s0 - psi_0) / u0;
                double G = 1 + 1 / u0 - r_w0 / r_M * (Math.Sin(psi_s0) / Math.Pow(1 - temp * temp, 0.5));
                psi_s0 -= F / G;
                g = F / G;
                icount++;
                if (icount > 200) // avoid dead
                {
                    System.Windows.Forms.MessageBox.Show("Auxiliary pressure angle, Ψ is not found after 200 iterations!", "Gear Rating");
                    g = 0;
                }
            }

            return psi_s0;
        }

        /// <summary>
        /// Tip angle gamma_e from the profile shift, the pressure angles and Inv. ISO 10300 adds
        /// the thickness modification t_e, and ISO 6336 edition 2019 uses XEmin in place of X.
        /// </summary>
        private double Gamma_e(DrivingMember unit, bool isISO10300, double alpha_an, bool isISO6336Edition2019)
        {
            double Gamma_e = 0;
            double n = Spur_z_n(unit);
            double alpha = Alfa_n();
            double X_for_gamma_e = isISO6336Edition2019 ? XEmin(unit) : X(unit);

            double t_e = ToothThicknessModFactor(unit);

            if (isISO10300)
            {
                Gamma_e = 1.0 / n * (Math.PI / 2.0 + 2 * (X_for_gamma_e * Math.Tan(alpha) + t_e)) + Inv(alpha) - Inv(alpha_an);
            }
            else
                Gamma_e = 1.0 / n * (Math.PI / 2.0 + 2 * (X_for_gamma_e * Math.Tan(alpha) + 0)) + Inv(alpha) - Inv(alpha_an);
            return Gamma_e;
        }


        /// <summary>
        /// Cylindrical gears move the load point from the tip along the base tangent by p_bn times
        /// (virtual contact ratio minus 1). A ratio of 1 therefore leaves the tip diameter
        /// unchanged.
        /// </summary>
        private double EffectiveTipDiameter(DrivingMember unit)
        {
            double d_n = Spur_z_n(unit) * _data.Module;
            double d_an = d_n + 2 * Addendum_h_a(unit);

            if (IsCylGear())
            {
                double d_bn = d_n * Math.Cos(Alfa_n());
                double p_bn = Math.PI * _data.Module * Math.Cos(Alfa_n());
                // Sign of Z: a negative tooth count reverses the shift and the sign of the
                // returned diameter.
                double Z_Zb = Z(unit) / Math.Abs(Z(unit));
                double Epsilon_Beta_y = Epsilon_Alfa() / Math.Pow(Math.Cos(Beta_b()), 2);
                if (Epsilon_Beta_y > 2.0 && !IsIso6336()) // new rule for ISO6336 taken off condition
                    Epsilon_Beta_y = 2.0;

                double dTmp = Math.Sqrt(d_an * d_an - d_bn * d_bn) / 2.0 - Z_Zb * p_bn * (Epsilon_Beta_y - 1.0);
                d_an = 2 * Z_Zb * Math.Sqrt(dTmp * dTmp + d_bn * d_bn / 4);
            }

            return d_an;
        }

        #endregion F/e/n value

        #endregion Tooth bending stress calculation
    }
}
