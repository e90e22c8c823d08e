/*
 * Computes fatigue damage ratios for the pinion and wheel under contact stress (row or type 0) and
 * tooth root stress (type 1). It reads each load case's stress and cycle count against an S-N
 * curve, writes per-case ratios and ice-block totals into the shared Output, and scales stress
 * until the summed damage is about 1. DamRatio fills DratioH/DratioF per load case; FixDamageSum
 * then totals them into SumD, which Scum reads, so that order must hold. All stress values come
 * from one shared ClassNote_41_2 instance, which is Reset before each fresh set of queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    public class ClassNote_41_2_DamageRatio
    {
        private readonly Data _data;
        private readonly LoadData[] _load;
        /// <summary>
        /// Shared calculator built from the same Data; every method here calls Reset on it before
        /// starting a new member or load case.
        /// </summary>
        private readonly ClassNote_41_2 _cn;
        /// <summary>
        /// Receives every result array (SumD, DratioH/F, Sact, Imess, ice totals); it is written in
        /// place and never replaced.
        /// </summary>
        private Output _output;

        #region ClassNote_41_2_DamageRatio

        /// <summary>
        /// The load list is copied into an array, so items added to the list later are not seen;
        /// indexes into _load are load case numbers.
        /// </summary>
        public ClassNote_41_2_DamageRatio(Data data, List<LoadData> load, Output output)
        {
            _data = data;
            _load = load.ToArray();
            _output = output;
            _cn = new ClassNote_41_2(data);
        }

        #endregion ClassNote_41_2_DamageRatio

        #region FixDamageSum

        public void FixDamageSum(DrivingMember unit)
        {
            // Column 0 is the pinion and column 1 the wheel; every other value maps to the wheel.
            int ia = unit == DrivingMember.Pinion ? 0 : 1;
            // Zeroed first so repeated calls give the total rather than adding to an earlier one;
            // row 0 sums contact ratios and row 1 tooth root ratios.
            _output.SumD[0, ia] = 0;
            _output.SumD[1, ia] = 0;
            // Needs DratioH/DratioF filled by DamRatio for every load case from 0 to LoadCases -
            // 1.
            for (int jj = 0; jj < _data.LoadCases; jj++)
            {
                _output.SumD[0, ia] += _output.DratioH[jj, ia];
                _output.SumD[1, ia] += _output.DratioF[jj, ia];
            }
        }

        #endregion FixDamageSum

        #region DamRatio

        public void DamRatio(int iStressType, int iLoadCaseNumber, int iLimited)
        {
            // Normal (non-ice) path for one load case; the returned ratio is dropped because the
            // results are stored in Output.
            DamRatio(iStressType, iLoadCaseNumber, iLimited, false, 0);
        }
        /// <summary>
        /// Returns the ratio of the last member processed (the wheel), while both members' ratios
        /// go to Output.
        /// </summary>
        public double DamRatio(int iStressType, int iLoadCaseNumber, int iLimited, bool isIceExtension, int iceBlockNo)
        {
            _cn.Reset();
            double result = 0;
            for (int kk = 0; kk < 2; kk++)
            {
                // kk 0 gives value 1 (pinion) and kk 1 gives value 2 (wheel); kk is also the first
                // index into the Output arrays.
                int iStoppi = kk == 0 ? 1 : 2; // pinion ? 1 : 2
                DrivingMember driving = (DrivingMember)iStoppi;

                double numberOfLoadCycles;
                if (isIceExtension)
                {
                    numberOfLoadCycles = _cn.GetIceloadCyclesInBlock(driving, iceBlockNo);
                }
                else
                {
                    // Outside the ice extension the cycle count is the load case's own count for
                    // that member.
                    numberOfLoadCycles = driving == DrivingMember.Pinion ? _load[iLoadCaseNumber].PLoadCycles : _load[iLoadCaseNumber].WLoadCycles;
                }

                if (iStressType == 0) // contact stress
                {
                    // Endurance-level permissible stress with the life factor divided out; it
                    // becomes dSigmaHPe in DamRat2, so the ratio there is actual stress over this
                    // value.
                    double sigZZ = _cn.Sigma_HP(driving, _load[iLoadCaseNumber], iceBlockNo) / _cn.SetZ_N_factor(_load[iLoadCaseNumber], driving, iceBlockNo);
                    double hlim = _cn.Sigma_H(driving, _load[iLoadCaseNumber]);

                    if (isIceExtension)
                    {
                        // For ice blocks the actual stress is recomputed for that block, replacing
                        // the value from the load case.
                        hlim = _cn.Sigma_H(driving, _load[iLoadCaseNumber], iceBlockNo);
                        // The same value is stored at positions 2b and 2b+1, giving each ice block
                        // two equal y-values.
                        _output.YaxesPointsForContactStress[kk, 2 * iceBlockNo] = hlim;
                        _output.YaxesPointsForContactStress[kk, 2 * iceBlockNo + 1] = hlim;
                    }

                    result = DamRat2(hlim, driving,
                        iLoadCaseNumber,
                        numberOfLoadCycles, sigZZ,
                        iStressType, iLimited);

                    //when isIceExtension, the damage ratio of each ice block is summed
                    if (isIceExtension)
                    {
                        // Added rather than assigned, so calls for successive ice blocks
                        // accumulate; this method never clears the total.
                        _output.IceDamageRatioContactStress[kk] += result;
                    }
                    else
                    {
                        _output.DratioH[iLoadCaseNumber, kk] = result;
                    }
                }
                else
                {
                    double hlim = _cn.Sigma_F(driving, _load[iLoadCaseNumber]);

                    // Ice Class Extension
                    if (isIceExtension)
                    {
                        // The ice-block tooth root stress is taken with no load case, only the
                        // block number.
                        hlim = _cn.Sigma_F(driving, null, iceBlockNo);
                        _output.YaxesPointsForToothRoot[kk, 2 * iceBlockNo] = hlim;
                        _output.YaxesPointsForToothRoot[kk, 2 * iceBlockNo + 1] = hlim;
                    }

                    // Tooth root damage does not use dSigmaHPe, so 0 is passed.
                    result = DamRat2(hlim, driving,
                        iLoadCaseNumber,
                        numberOfLoadCycles, 0,
                        iStressType, iLimited);

                    if (isIceExtension)
                    {
                        _output.IceDamageRatioToothRootStress[kk] += result;
                    }
                    else
                    {
                        _output.DratioF[iLoadCaseNumber, kk] = result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns damage n/N, where N is the number of cycles the S-N curve allows at stress sigI,
        /// or -10000 when the stress is above the static limit. With iLimited 2, stresses at or
        /// below endurance give 0 and cycle counts are capped at the curve knee.
        /// </summary>
        private double DamRat2(double sigI, DrivingMember unit, int iLoadCaseNumber, double numberOfLoadCycles, double dSigmaHPe, int iStressType, int iLimited)
        {
            double dDrat;
            double e;
            double dSigmaHP103;

            MaterialTypeIso materialTypeIso = (unit == DrivingMember.Pinion) ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
            TreatmentIso treatmentIso = (unit == DrivingMember.Pinion) ? _data.PTreatmentIso : _data.WTreatmentIso;

            if (iStressType == 0) // Contact
            {
                // e1 at or below 1 means the stress is at or under the endurance level; above 1 is
                // the limited-life range.
                double e1 = sigI / dSigmaHPe;
                var materType = (unit == DrivingMember.Pinion) ? _data.PMaterialType : _data.WMaterialType;

                if (e1 <= 1)
                {
                    if (iLimited == 2)
                    {
                        // With iLimited 2 the stress is treated as fully endured and adds no
                        // damage.
                        dDrat = 0;
                    }
                    else
                    {
                        if (_data.CalculationStandard == CalculationStandard.Iso)
                        {
                            double zn10 = _cn.Z_N10(unit);

                            double f;
                            double dSigmaHP103_ = Utilities.GetRefLoadCyclesContactStressIsoEnduranceLife(materialTypeIso, treatmentIso, zn10, out f, _cn.AllowLimitedPitting(unit));

                            // Allowed cycles N = Nref / e1^(1/f); for e1 = 0.9 and 1/f = 10, N =
                            // Nref / 0.349, about 2.87 times Nref.
                            e = 1 / f;
                            dSigmaHP103 = dSigmaHP103_ / (Math.Pow(e1, e));
                        }
                        else
                        {
                            if (materType == MaterialType.GasNitridedApprovedGrade
                                || materType == MaterialType.BathOrGasNitrided)
                            {
                                // Nitrided grades use 2,000,000 reference cycles and all others
                                // 50,000,000, with the slope rounded to four decimals before use.
                                double zn = Math.Round(Utilities.CalculateTheSnCurveSlope(1, _cn.Z_N10(unit), 2000000, 10000000000.0), 4);
                                e = 1 / zn;
                                dSigmaHP103 = 2000000 / Math.Pow(e1, e);
                            }
                            else
                            {
                                double zn = Math.Round(Utilities.CalculateTheSnCurveSlope(1, _cn.Z_N10(unit), 50000000, 10000000000.0), 4);
                                e = 1.0 / zn;
                                dSigmaHP103 = 50000000 / (Math.Pow(e1, e));
                            }
                        }

                        // Miner-style ratio: applied cycles over allowed cycles, so 1e6 applied
                        // against 4e6 allowed gives 0.25.
                        dDrat = numberOfLoadCycles / dSigmaHP103;
                    }
                }
                else // permissible
                {
                    if (_data.CalculationStandard == CalculationStandard.Iso)
                    {
                        //static
                        double sHlimit = _cn.GetStaticPermissibleContactStressIso(_load[iLoadCaseNumber],unit);
                        double sHLim2 = _cn.GetRefPermissibleContactStressIso(_load[iLoadCaseNumber], unit);
                        // Static limit expressed in the same units as e1 (relative to the
                        // reference permissible stress), so the two can be compared directly.
                        double sHlimitRef = sHlimit/sHLim2;
                        if (e1 > sHlimitRef)
                        {
                            // Above the static limit no finite life exists; -10000 is returned as
                            // a marker, not as a damage value.
                            dDrat = -10000.0;
                        }
                        else
                        {
                            //DIN 3990 10-89
                            bool ns_aof_znIs_above_1Div1E7 = e1 > _cn.Zn1E7(unit);

                            double f;
                            double dSigmaHP103_ = Utilities.GetRefLoadCyclesContactStressIsoLimitedLife(materialTypeIso, treatmentIso, sHlimit, sHLim2,  out f ,_cn.AllowLimitedPitting(unit), ns_aof_znIs_above_1Div1E7, _cn.Zn1E7(unit));
                            e = 1 / f;
                            dSigmaHP103 = dSigmaHP103_ / (Math.Pow(e1, e));
                            dDrat = numberOfLoadCycles / dSigmaHP103;
                        }
                    }
                    else
                    {
                        if (materType == MaterialType.GasNitridedApprovedGrade
                            || materType == MaterialType.BathOrGasNitrided)
                        {
                            // For nitrided grades the static ceiling is the life factor at 1e5
                            // cycles.
                            if (e1 > _cn.GetZ_N_105(_load[iLoadCaseNumber], unit))
                            {
                                dDrat = -10000.0;
                            }
                            else
                            {
                                // Exponent from the life factor; with Z_N_105 = 1.3, log10 gives
                                // 0.1139, times 0.7686 is 0.0876, so e is about 11.4.
                                e = 1.0 / (0.7686 * Math.Log10(_cn.GetZ_N_105(_load[iLoadCaseNumber], unit)));
                                dSigmaHP103 = 2000000 / (Math.Pow(e1, e));

                                if ((iLimited == 2)
                                    && (numberOfLoadCycles > 2000000))
                                {
                                    // With iLimited 2, cycles beyond the 2e6 knee are not counted.
                                    numberOfLoadCycles = 2000000;
                                }

                                dDrat = numberOfLoadCycles / dSigmaHP103;
                            }
                        }
                        else
                        {
                            //for surface hardened
                            if (e1 > _cn.GetZ_N_103(_load[iLoadCaseNumber], unit))
                            {
                                dDrat = -10000.0;
                            }
                            else
                            {
                                //if not permanent dynamic
                                if ((iLimited == 2)
                                    && (numberOfLoadCycles > 50000000))
                                {
                                    numberOfLoadCycles = 50000000;
                                }

                                // First segment runs from the 5e7 knee toward 1e5 cycles using the
                                // 1e5 life factor.
                                e = 1.0 / (0.37 * Math.Log10(_cn.GetZ_N_105(_load[iLoadCaseNumber], unit)));
                                dSigmaHP103 = 50000000.0 / (Math.Pow(e1, e));

                                // If the allowed life falls under 1e5 cycles and the 1e3 and 1e5
                                // factors differ, a second, steeper segment between 1e3 and 1e5
                                // cycles is used instead.
                                if ((dSigmaHP103 < 100000)
                                    && (Math.Abs(_cn.GetZ_N_103(_load[iLoadCaseNumber], unit) - _cn.GetZ_N_105(_load[iLoadCaseNumber], unit)) > 0.000001))
                                {
                                    e = 1 / (0.5 * Math.Log10(_cn.GetZ_N_103(_load[iLoadCaseNumber], unit) / _cn.GetZ_N_105(_load[iLoadCaseNumber], unit)));
                                    // The stress ratio is measured relative to the 1e5 life
                                    // factor, so the segment starts at 1e5 cycles when e1 equals
                                    // that factor.
                                    dSigmaHP103 = 100000 / (Math.Pow(e1 / _cn.GetZ_N_105(_load[iLoadCaseNumber], unit), e));
                                }

                                dDrat = numberOfLoadCycles / dSigmaHP103;
                            }
                        }
                    }
                }
            }
            else // Bending
            {
                // Tooth root endurance at 3e6 cycles divided by Finp; SigmaLimit2 is the static
                // limit.
                double SigmaLimit = _cn.Sigma_FP3e6(unit, _load[iLoadCaseNumber]) / _data.Finp;
                double SigmaLimit2 = _cn.Sigma_FPst(unit, _load[iLoadCaseNumber]);


                double e1 = sigI / SigmaLimit;
                // The stress is compared as a ratio to the endurance limit, but the static check
                // below uses sigI itself.
                if (e1 <= 1)
                {
                    if (iLimited == 2)
                    {
                        dDrat = 0;
                    }
                    else
                    {
                        // A life factor of 1 at 1e10 means a flat curve, so a huge allowed life
                        // makes the damage practically zero.
                        if (Math.Abs(_cn.Y_N10(unit) - 1.0) < 1e-9)
                        {
                            dSigmaHP103 = 100000000000000000000.0;
                        }
                        else
                        {
                            // Slope between 3e6 and 1e10 cycles, then N = 3e6 / e1^(1/n).
                            double n = Utilities.CalculateTheSnCurveSlope(1.0, _cn.Y_N10(unit), 3000000, 10000000000.0);
                            e = 1.0 / n;
                            dSigmaHP103 = 3000000 / (Math.Pow(e1, e));
                        }
                        dDrat = numberOfLoadCycles / dSigmaHP103;
                    }
                }
                else //limited
                {
                    if (sigI > SigmaLimit2)
                    {
                        dDrat = -10000.0;
                    }
                    else
                    {
                        // Ratio of static to endurance strength; it sets how steep the
                        // limited-life segment is.
                        double f = SigmaLimit2 / SigmaLimit;
                        if (_data.CalculationStandard == CalculationStandard.Iso)
                        {
                            bool def_is_iso10300 = _cn.IsIso10300();
                            double snCurveExponent2 = Utilities.GetSnCurveSlopeToothrootStressLimitedLife(materialTypeIso, treatmentIso, f, def_is_iso10300);

                            // A zero exponent would divide by zero, so the case is given a huge
                            // allowed life instead.
                            if (Math.Abs(snCurveExponent2) < 1e-9)
                            {
                                dSigmaHP103 = 100000000000000000000.0;
                            }
                            else
                            {
                                e = 1.0 / snCurveExponent2;
                                dSigmaHP103 = 3000000 / (Math.Pow(e1, e));
                            }
                        }
                        else
                        {
                            // With f = 2, log10 is 0.301, times 0.2876 is 0.0866, so e is about
                            // 11.5.
                            e = 1.0 / (0.2876 * Math.Log10(f));
                            dSigmaHP103 = 3000000 / (Math.Pow(e1, e));

                            if (iLimited == 2 && numberOfLoadCycles > 3000000)
                            {
                                // With iLimited 2, cycles beyond the 3e6 knee are not counted.
                                numberOfLoadCycles = 3000000;
                            }
                        }
                        dDrat = numberOfLoadCycles / dSigmaHP103;
                    }
                }
            }

            return dDrat;
        }

        #endregion DamRatio

        #region Scum

        /// <summary>
        /// Finds the factor that scales every load case's stress so the summed damage comes within
        /// 0.03 of 1, and stores Sact as Hinp or Finp times that factor. It uses a secant search on
        /// log10 of the damage sum and falls back to Scum2 when that cannot work. It needs SumD
        /// filled by FixDamageSum first.
        /// </summary>
        public void Scum(DrivingMember unit, int iStressType, int iLimited)
        {
            int ia = unit == DrivingMember.Pinion ? 0 : 1;
            double strDmg = 0;
            double increment = 0;

            double smax = 0;
            double[] dd1 = new double[2];
            double[] dd2 = new double[2];
            int numberOfIterations = 0;

            double sumDam = _output.SumD[iStressType, ia];
            strDmg = 1 - sumDam;
            // Damage already within 3% of 1 keeps factor 1 and skips the search.
            if (Math.Abs(strDmg) < 0.03)
            {
                increment = 1.0;
            }
            else
            {
                if (iStressType == 0)
                {
                    _cn.Reset();
                    double hlim1 = _cn.Sigma_H(unit, _load[0]);
                    double hlim2 = _cn.Sigma_H103(unit);

                    if (_data.CalculationStandard == CalculationStandard.Iso)
                    {
                        // ISO uses a static limit per load case; otherwise the single Sigma_H103
                        // value stays in hlim2 for every case.
                        hlim2 = _cn.GetStaticPermissibleContactStressIso(_load[0], unit);
                    }

                    // smax is the smallest ratio of static limit to actual stress over all load
                    // cases. Keeping the factor below it stops any case from reaching the -10000
                    // static marker.
                    smax = hlim2 / hlim1;
                    for (int i = 1; i < _data.LoadCases; i++)
                    {
                        _cn.Reset();
                        hlim1 = _cn.Sigma_H(unit, _load[i]);

                        double sigh = hlim1;
                        if (_data.CalculationStandard == CalculationStandard.Iso)
                        {
                            hlim2 = _cn.GetStaticPermissibleContactStressIso(_load[i], unit);
                        }

                        if (hlim2 / sigh < smax)
                        {
                            smax = hlim2 / sigh;
                        }
                    }
                }
                else if (iStressType == 1)
                {
                    _cn.Reset();
                    smax = _cn.Sigma_FPst(unit, _load[0]) / _cn.Sigma_F(unit, _load[0]);
                    for (int i = 1; i < _data.LoadCases; i++) 
                    {
                        _cn.Reset();
                        double tmp1 = _cn.Sigma_FPst(unit, _load[i]);
                        double tmp2 = _cn.Sigma_F(unit, _load[i]);
                        if (tmp1 / tmp2 < smax)
                        {
                            smax = tmp1 / tmp2;
                        }
                    }
                }
                // A damage sum under 0.01 gives a log too far from 0 for the secant step, so the
                // stepping search is used.
                if (sumDam < 0.01)
                {
                    Scum2(unit, iStressType, smax, iLimited);
                    return;
                }

                // The first guess moves 3% toward the target: up when damage is below 1, down when
                // above.
                if (strDmg > 0)
                {
                    increment = 1.03;
                }
                else if (strDmg < 0)
                {
                    increment = 0.97;
                }

                // dd2 holds factors and dd1 holds log10 of their damage sums; the first point is
                // factor 1 with the measured sum.
                dd2[1] = 1;
                dd1[1] = Math.Log10(sumDam);
                while (true)
                {
                    double sumDam2 = 0;


                    if (increment > smax)
                    {
                        // Clamped just below smax so no load case reaches the static limit.
                        increment = smax * .998;
                    }

                    for (int jj = 0; jj < _data.LoadCases; jj++)
                    {
                        _cn.Reset();
                        double hlim1 = _cn.Sigma_H(unit, _load[jj]);

                        double hlim2 = 0;
                        if (iStressType == 0)
                        {
                            hlim2 = increment * hlim1;
                        }
                        else if (iStressType == 1)
                        {
                            hlim2 = increment * _cn.Sigma_F(unit, _load[jj]);
                        }

                        double tmpAccE = unit == DrivingMember.Pinion ? _load[jj].PLoadCycles : _load[jj].WLoadCycles;
                        // Same endurance-level value as in DamRatio, rebuilt for each load case;
                        // DamRat2 ignores it for tooth root.
                        double me3 = _cn.Sigma_HP(unit, _load[jj]) / _cn.SetZ_N_factor(_load[jj], unit, 0);

                        double sumDam12b = DamRat2(hlim2, unit,
                            jj,
                            tmpAccE, me3,
                            iStressType, iLimited);

                        sumDam2 = sumDam2 + sumDam12b;
                    }

                    strDmg = 1 - sumDam2;
                    if (!(Math.Abs(strDmg) > 0.03))
                    {
                        break;
                    }

                    numberOfIterations = numberOfIterations + 1;
                    // Gives up on the secant after 200 steps, or when this sum and the previous
                    // one are both zero, since the log is then flat.
                    if (numberOfIterations > 200 || sumDam2 == 0 && dd1[1] <= -38)
                    {
                        Scum2(unit, iStressType, smax, iLimited);
                        return;
                    }

                    dd2[0] = dd2[1];
                    dd1[0] = dd1[1];
                    dd2[1] = increment;
                    if (sumDam2 == 0)
                    {
                        // -38 stands in for log10 of 0.
                        dd1[1] = -38;
                    }
                    else
                    {
                        dd1[1] = Math.Log10(sumDam2);
                    }

                    if (dd1[1] - dd1[0] == 0)
                    {
                        // Equal logs would divide by zero, so the factor steps 0.03 past the older
                        // point instead.
                        increment = dd2[0] + 0.03;
                    }
                    else
                    {
                        // Secant root of log10(sum) = 0; factors 1.00 and 1.03 with logs -0.2 and
                        // -0.1 give 0.2 / 0.1 * 0.03 + 1.00 = 1.06.
                        increment = -dd1[0] / (dd1[1] - dd1[0]) * (dd2[1] - dd2[0]) + dd2[0];
                    }
                }
            }

            if (iStressType == 0)
            {
                // When the first check found damage already near 1, the factor here is 1 and Sact
                // equals Hinp.
                _output.Sact[iStressType, ia] = _data.Hinp * increment;
            }
            else if (iStressType == 1)
            {
                _output.Sact[iStressType, ia] = _data.Finp * increment;
            }
        }

        /// <summary>
        /// Fallback search: from factor 1 it steps by ±0.02, halves and reverses the step each time
        /// the damage sum crosses 1, and stops once the step is under 0.005, the sum is within 0.03
        /// of 1, or smax is hit. It sets Imess to 1 and leaves Sact untouched if 300 iterations
        /// pass.
        /// </summary>
        private void Scum2(DrivingMember unit, int iStressType, double smax, int iLimited)
        {
            int ia = unit == DrivingMember.Pinion ? 0 : 1;
            double hlim1;
            double hlim2 = 0;

            double strDmg = 0;
            double increment = 0;

            double sumDam2;

            int numberOfIterations = 0;
            double sumDam = _output.SumD[iStressType, ia];

            double sumDam1 = 1;
            strDmg = 1 - sumDam;
            if (strDmg > 0)
            {
                increment = 0.02;
            }
            else if (strDmg < 0)
            {
                increment = -0.02;
            }

            // The first trial factor is already one step from 1, at 1.02 or 0.98.
            double incrementSaved = 1 + increment;
            double sumDam1Saved = sumDam;

            // Cleared here so a flag from an earlier run does not remain when this search
            // converges.
            _output.Imess[iStressType, ia] = 0;

            while (true)
            {
                sumDam2 = 0;

                if (incrementSaved > smax)
                {
                    // Above the ceiling: back off 70% of the step and shrink it to 20%; if still
                    // above, the factor becomes smax and the search ends.
                    incrementSaved = incrementSaved - 0.700 * increment;
                    increment = 0.200 * increment;
                    if (incrementSaved > smax)
                    {
                        incrementSaved = smax;
                        break;
                    }
                }
                for (int jj = 0; jj < _data.LoadCases; jj++)
                {
                    _cn.Reset();
                    hlim1 = _cn.Sigma_H(unit, _load[jj]);

                    if (iStressType == 0)
                    {
                        hlim2 = incrementSaved * hlim1;
                    }

                    if (iStressType == 1)
                    {
                        hlim2 = incrementSaved * _cn.Sigma_F(unit, _load[jj]);
                    }

                    double accE = unit == DrivingMember.Pinion ? _load[jj].PLoadCycles : _load[jj].WLoadCycles;
                    double me3 = _cn.Sigma_HP(unit, _load[jj]) / _cn.SetZ_N_factor(_load[jj], unit, 0);

                    double tmp = DamRat2(hlim2, unit,
                        jj,
                        accE, me3,
                        iStressType, iLimited);

                    sumDam2 = sumDam2 + tmp;
                }

                sumDam1 = 1 - sumDam2;
                if (!(Math.Abs(sumDam1) > 0.03)) break;
                numberOfIterations = numberOfIterations + 1;
                if (numberOfIterations > 300)
                {
                    _output.Imess[iStressType, ia] = 1;
                    return;
                }
                // The signs of 1 - previous sum and 1 - current sum differ when the sum crosses 1;
                // this is ignored while the sum is 0.01 or less.
                if (sumDam2 > 0.010 && (1 - sumDam1Saved) * sumDam1 < 0)
                {
                    increment = -0.5 * increment;
                    if (Math.Abs(increment) < 0.005)
                    {
                        break;
                    }
                }

                incrementSaved = incrementSaved + increment;
                // Holds the previous damage sum for the crossing test, not a remainder.
                sumDam1Saved = sumDam2;
            }

            
            //Sact is the 100 % of rating;
            if (iStressType == 0) {
                // Every exit except the 300-iteration one reaches here, including the smax clamp.
                _output.Sact[iStressType, ia] = _data.Hinp * incrementSaved;
            }
            else if (iStressType == 1) {
                _output.Sact[iStressType, ia] = _data.Finp * incrementSaved;
            }
                  
        }

        #endregion Scum

        #region DamRat

        /// <param name="iStressType">0-contact, 1-tooth root</param>
        public double ClaculateAccumulatedDamageRatio(double mdr, DrivingMember unit, int iStressType)
        {
            //ICE Extension
            _data.IsIceClassExtension = true;

            // IsIceClassExtension is set just above and reset before both returns, so other
            // calculations see it only during this call.
            double maxStress = 0;
            // mdr must be in [0, 1); any other value returns 0.
            if (mdr >= 1 || mdr < 0)
            {
                _data.IsIceClassExtension = false;
                return 0;
            }

            // Cycle count at which the stress is evaluated; mdr 0.1 gives 10,000 cycles.
            double cyclesForAccStress = 1000 / mdr;

            if (iStressType == 0)
            {
                
                    _cn.Reset();
                    // The permissible stress moved to the new cycle count by the ratio of its life
                    // factor to the default one.
                    double sigZZ = _cn.SetZ_N_factor(_load[0], unit, 0, cyclesForAccStress) * _cn.Sigma_HP(unit, _load[0], 0) / _cn.SetZ_N_factor(_load[0], unit, 0);

                    double zw = _cn.ZwFactorInUse(_load[0], unit, true);
                    // Contact result is the 1e3-cycle limit, scaled by the Zw factor, over that
                    // permissible stress.
                    maxStress = _cn.Sigma_H103(unit) * 1 * zw / sigZZ;
              
            }
            else if (iStressType == 1)
            {
                
                    _cn.Reset();
                    // Same rescaling for tooth root using the Y_N life factor at the new cycle
                    // count.
                    double strY_NT = _cn.Y_N_factor(unit, _load[0], 0, cyclesForAccStress) * _cn.Sigma_FP(unit, _load[0],0) / _cn.Y_N_factor(unit, _load[0],0);
                    // Tooth root result is the static limit over the rescaled permissible stress.
                    maxStress = _cn.Sigma_FPst(unit, _load[0]) / strY_NT;
                
            }

            _data.IsIceClassExtension = false;
            return maxStress;
        }

        #endregion DamRat
    }
}
