/*
 * Derives gear-pair geometry, nominal forces, speed and several rating checks from the shared
 * _data record, and switches between cylindrical and bevel formulas through IsCylGear. Most
 * methods take a DrivingMember and pick the pinion or the wheel field. Many results feed one
 * another: the tangential load feeds the base, radial and axial loads and the bevel force set, and
 * tooth height feeds the KFb derivation. Some methods write back into shared state:
 * CheckInternalGear rewrites signs and the ratio in _data, and the depth check sets flags on the
 * LoadData. The KFb routines store results in load cases and ice class data, and Reset returns the
 * per-member cache arrays to start values, where -1 marks factors the lazy Z_N getters must still
 * compute.
 */
using System;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    ///  Data common to Calculations in GearRating Class
    /// </summary>
    public partial class ClassNote_41_2
    {
        /// <summary>
        /// Returns the equivalent tip relief for one member. For cylindrical gears it uses C_a of
        /// this member plus C_f of the mating member when that sum is positive. Otherwise it
        /// averages one SigmaHlim-based value per member: with both at 1500, (1500/97 - 18.45)^2/18
        /// + 1.5 ≈ 1.995, so the result is 1.995. Bevel gears use an edge-relief formula built from
        /// tool crowning and tool module.
        /// </summary>
        public double EquTipRelief_C_aeq(DrivingMember unit)
        {
            double retVal;
            // The mating member is needed because the relief of the pair mixes this member's C_a
            // with the other member's C_f.
            DrivingMember otherUnit = unit == DrivingMember.Pinion ? DrivingMember.Wheel : DrivingMember.Pinion;
            if (IsCylGear())
            {
                if ((this.C_a(unit) + this.C_f(otherUnit)) <= 0)
                {
                    // eq 1 in Section 3.4.2
                    double sigmaHlim = SigmaHlim(unit);
                    double sigmaHlimOther = SigmaHlim(otherUnit);
                    double unitEquTipRelief = Math.Pow((sigmaHlim / 97.0 - 18.45), 2.0) / 18.0 + 1.5;
                    double otherUnitEquTipRelief = Math.Pow((sigmaHlimOther / 97.0 - 18.45), 2.0) / 18.0 + 1.5;
                    retVal = (unitEquTipRelief + otherUnitEquTipRelief) * 0.5;
                }
                else
                {
                    // eq 2 in Section 3.4.2 
                    retVal = this.C_a(unit) + this.C_f(otherUnit);
                }
            }
            else  // Not Cylindrical gear
            {
                double Bev_d_b1 = BaseDia_d_b(DrivingMember.Pinion);
                double Bev_d_b2 = BaseDia_d_b(DrivingMember.Wheel);
                double Bev_d_va1 = Bev_d_va(DrivingMember.Pinion);
                double Bev_d_va2 = Bev_d_va(DrivingMember.Wheel);
                // This guard also protects the divisions by ToolModule below. A tip diameter below
                // the base diameter would also make the square roots negative.
                if ((Bev_d_va1 < Bev_d_b1) || (Bev_d_va2 < Bev_d_b2) || Utilities.IsEqual(_data.ToolModule, 0.0))
                    retVal = 0.0;   // ContactRatio = 0 (beta=0 or zr=1)
                else // IsIso10300 && ((Bev_d_va1 >= Bev_d_b1) && (Bev_d_va2 >= Bev_d_b2) && (ToolModule > 0))
                    {
                        double alfa_t = Alfa_t();
                        double Bev_eta_alfa1 = Math.Sqrt(Bev_d_va1 * Bev_d_va1 - Bev_d_b1 * Bev_d_b1) - Bev_d_b1 * Math.Tan(alfa_t);
                        double rho_alfa1 = _data.Module * (1.0 + _data.PAddendumModificationCoefficient) - 0.5 * Math.Sin(alfa_t) * Bev_eta_alfa1;
                        // Bev_eta_alfa1 is reused here to hold the wheel's value before rho_alfa2
                        // is built from it.
                        Bev_eta_alfa1 = Math.Sqrt(Bev_d_va2 * Bev_d_va2 - Bev_d_b2 * Bev_d_b2) - Bev_d_b2 * Math.Tan(alfa_t);
                        double rho_alfa2 = _data.Module * (1.0 + _data.WAddendumModificationCoefficient) - 0.5 * Math.Sin(alfa_t) * Bev_eta_alfa1;

                        double edgeRelief1AtEndRef = _data.PToolCrowning * _data.ToolModule * Math.Pow(1.0 - (rho_alfa1 + 2.0 * (_data.ToolModule - _data.Module)) / _data.ToolModule, 2.0);
                        double edgeRelief2AtEndRef = _data.WToolCrowning * _data.ToolModule * Math.Pow(1.0 - (rho_alfa2 + 2.0 * (_data.ToolModule - _data.Module)) / _data.ToolModule, 2.0);

                        // The pinion result adds the pinion edge relief to a wheel-crowning term
                        // taken at the pinion rho, and the wheel result mirrors this.
                        if ((unit == DrivingMember.Pinion))
                            retVal = edgeRelief1AtEndRef + _data.WToolCrowning * Math.Pow(1.0 - rho_alfa1 / _data.ToolModule, 2.0) * _data.ToolModule;
                        else // (unit == DrivingMember.Wheel)
                            retVal = edgeRelief2AtEndRef + _data.PToolCrowning * Math.Pow(1.0 - rho_alfa2 / _data.ToolModule, 2.0) * _data.ToolModule;
                    }
            }
            return retVal;
        }



        /// <summary>
        /// Note: LoadCycles of pinion, wheel and Misc units are derived from the common properties of classnote.
        /// </summary>
        /// <param name="load">load</param>
        /// <param name="unit">pinion,wheel</param>
        /// <returns>Number of load cycles</returns>
        public double LoadCycles(LoadData load, DrivingMember unit)
        {
            if (IsIceExtension)
            {
                return 0.0;
            }

            if (load != null)
            {
                return (unit == DrivingMember.Pinion ? load.PLoadCycles : load.WLoadCycles);
            }

            return 0.0;
        }

        /// <summary>
        /// iceBlockNo is used directly as the list index, so it must lie within the chosen list.
        /// </summary>
        public double GetIceloadCyclesInBlock(DrivingMember unit, int iceBlockNo)
        {
            return (unit == DrivingMember.Pinion ? _data.IceClassData.LoadCyclesInEachBlocksPinion : _data.IceClassData.LoadCyclesInBlocksWheel)[iceBlockNo];
        }

        /// <summary>
        /// Computes π·d·n/60000, using the pinion working pitch diameter for cylindrical gears and
        /// the bevel mean diameter otherwise. For example, d = 200 and n = 1500 give about 15.71.
        /// With isIceExtension the speed comes from the ice bollard condition and load is not read.
        /// </summary>
        public double LinPitchSpeed_v(LoadData load, bool isIceExtension = false)
        {
            double bollardSpeed = isIceExtension ? _data.IceClassData.PinionSpeedBollardCondition : load.NominalRatedSpeed;
            double retVal;
            if (IsCylGear())
            {
                retVal = Math.PI * this.WorkingPitchDia_d_w(DrivingMember.Pinion) * bollardSpeed / 60000.0;
            }
            else
            {
                retVal = Math.PI * this.Bev_d_m(DrivingMember.Pinion) * bollardSpeed / 60000.0;
            }

            return retVal;
        }

        private double Rz_fla(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PMeanPeak : _data.WMeanPeak;
        }



        #region Bevel factors and forces

        /// <summary>
        /// The internal and double-helical variants count as cylindrical, so every other GearType
        /// takes the bevel branches throughout this class.
        /// </summary>
        public bool IsCylGear()
        {
            return _data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalInternal
                || _data.GearType == GearType.CylindricalDouble;
        }

        public bool IsIso10300()
        {
            return !IsCylGear() && _data.CalculationStandard == CalculationStandard.Iso;
        }

        public bool IsIso6336()
        {
            return IsCylGear() && _data.CalculationStandard == CalculationStandard.Iso;
        }

        /// <summary>
        /// Computes F = 2000·T/d, with d the pinion reference diameter (cylindrical) or the bevel
        /// mean diameter. For example, T = 1000 and d = 100 give 20000. A zero diameter returns 0
        /// instead of dividing.
        /// </summary>
        public double F_t_TangentLoad(double torqueOnPinion)
        {
            double retVal = 0;
            if (IsCylGear())
            {
                if (!Utilities.IsEqual(this.GetReferenceDia_d(DrivingMember.Pinion), 0.0))
                    retVal = torqueOnPinion * 2000.0 / this.GetReferenceDia_d(DrivingMember.Pinion);    // in Newtons
            }
            else
            {
                double Bev_d_m1 = this.Bev_d_m(DrivingMember.Pinion);
                if (!Utilities.IsEqual(Bev_d_m1, 0.0))
                    retVal = torqueOnPinion * 2000.0 / Bev_d_m1;    // in Newtons
            }
            return retVal;
        }

        /// <summary>
        /// Divides the tangential load by cos(alfa_t). Both gear kinds use the same expression, and
        /// the result stays 0 when the cosine is zero.
        /// </summary>
        public double F_bt_TangBaseLoad(double torqueOnPinion)
        {
            double retVal = 0;
            double alfa_t = this.Alfa_t();
            if (IsCylGear())
            {
                if (!Utilities.IsEqual(Math.Cos(alfa_t), 0.0))
                    retVal = F_t_TangentLoad(torqueOnPinion) / Math.Cos(alfa_t);
            }
            else
            {
                if (!Utilities.IsEqual(Math.Cos(alfa_t), 0.0))
                    retVal = F_t_TangentLoad(torqueOnPinion) / Math.Cos(alfa_t);
            }
            return retVal;
        }

        public double F_t_TangentLoad(LoadData load)
        {
            return F_t_TangentLoad(load.MaxNominalTorque);
        }

        public double F_bt_TangBaseLoad(LoadData load)
        {
            return F_bt_TangBaseLoad(load.MaxNominalTorque);
        }

        /// <summary>
        /// _data.PressureAngle is in degrees, and the result is in radians.
        /// </summary>
        public double Alfa_n()
        {
            return _data.PressureAngle * DEG2RAD;
        }

        public double Alfa_lim()
        {
            return 0;// not in use in ISOA.BAS (GEARSMO)
        }

        /// <summary>
        /// CR may change during the calculation p.125, C_R < Sr/m > 1.0 AND C_R < Bs // t > 0.2 or user input.
        /// Check may apply for bevellSpiral or ISO computed bevel gears. 
        /// for these cases this routine shall control that C_Z17 must be adjusted .
        /// </summary>
        /// <param name="commonClassNoteData">commonClassNoteData</param>
        /// <param name="bBs">Bs out value</param>
        /// <param name="bSr">Sr value</param>
        /// <returns>CR value is Valid or not</returns>
        public bool IsC_RValid(CommonClassNoteData commonClassNoteData, out bool bBs, out bool bSr)
        {
            bBs = Utilities.IsLess(commonClassNoteData.WMeshWebThickness / _data.CommonFacewidth, 0.2) ? false : true;
            bSr = Utilities.IsLess(commonClassNoteData.WMeshRimThickness / _data.Module, 1.0) ? false : true;

            return (bBs && bSr);
        }

        /// <summary>
        /// Computes the radial force as tangential load times tan(alfa_t), using the same
        /// MaxNominalTorque path as F_t_TangentLoad(load).
        /// </summary>
        public double F_r_RadialForce(LoadData load)
        {
            return this.F_t_TangentLoad(load) * Math.Tan(this.Alfa_t());
        }

        /// <summary>
        /// Besides returning the flag, this sets load.IsAdequateTipRelief and the per-member depth
        /// flags on the load.
        /// </summary>
        public bool IsOutTheLimitDepthTo550Hv(LoadData load)
        {
            //Iso10300 Does not have Hardness conditions. so returns false
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                return false;
            }

            // similar to above change done for load.IsAdequateTipRelief
            double KA = load.ApplicationFactor;
            // Relief counts as adequate when the mean tip relief lies within 60% to 140% of the
            // static C_eff. For example, reliefs 20 and 30 average 25, and a C_eff of 30 allows 18
            // to 42, so 25 passes.
            double EquTipRelief1 = (_data.PTipRelief + _data.WTipRelief) / 2;
            var con = new FlashTemperatureScuffingMelvenixMethod(_data);
            double C_eAvgReq = con.C_eff(load, KA, false, 0, false);  // static mode
            if (EquTipRelief1 >= 0.6 * C_eAvgReq && EquTipRelief1 <= 1.4 * C_eAvgReq)   // case 1
                load.IsAdequateTipRelief = true;
            else  // case 2
                load.IsAdequateTipRelief = false;

            // These calls must follow the tip-relief decision, because CheckLimitDepthTo550Hv
            // reads load.IsAdequateTipRelief.
            CheckLimitDepthTo550Hv(load, DrivingMember.Pinion);
            CheckLimitDepthTo550Hv(load, DrivingMember.Wheel);
            
            return !load.IsInLimitOfDepthTo550HvPinion || !load.IsInLimitOfDepthTo550HvWheel; //Limit of Depth to 550 HV

        }

        /// <summary>
        /// Only cylindrical gears with inadequate tip relief and one of the four case-hardened
        /// material types get a real check. Every other case is marked within the limit, and the
        /// AllowDepth value is left unchanged. The allowed depth is S_an/3: S_an = 3.0 allows 1.0,
        /// so a maximum depth of 0.9 passes, while 1.0 fails because the comparison is strict.
        /// </summary>
        private void CheckLimitDepthTo550Hv(LoadData load, DrivingMember member)
        {
            MaterialType materialType = member == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;
            if (IsCylGear() && !load.IsAdequateTipRelief)
            {
                if (materialType == MaterialType.CaseHardenedHighGrade || materialType == MaterialType.CaseHardenedApprovedProcess ||
                        materialType == MaterialType.CaseHardenedCrNiGenerally || materialType == MaterialType.CaseHardenedMnCrGenerally)
                {
                    if (member == DrivingMember.Pinion)
                    {
                        load.AllowDepthTo550HvPinion = this.S_an(DrivingMember.Pinion) / 3.0;
                        load.IsInLimitOfDepthTo550HvPinion = _data.PDepthTo550HVmax < load.AllowDepthTo550HvPinion;
                    }
                    else
                    {
                        load.AllowDepthTo550HvWheel = this.S_an(DrivingMember.Wheel) / 3.0;
                        load.IsInLimitOfDepthTo550HvWheel = _data.WDepthTo550HVmax < load.AllowDepthTo550HvWheel;
                    }
                    return;
                }
            }

            if (member == DrivingMember.Pinion)
                load.IsInLimitOfDepthTo550HvPinion = true;
            else
                load.IsInLimitOfDepthTo550HvWheel = true;
        }

        #endregion

        /// <summary>
        /// Clears the two per-member slots (index 0 and 1) of each cached array. Factors reset to
        /// -1 are treated as not yet computed by getters such as GetZ_N_103, and Kv is handled the
        /// same way.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 2; i++)
            {
                Q_s[i] = 0.0;
                Rho_F[i] = 0.0;
                Y_S[i] = 0.0;
                Y_F[i] = 0.0;
                HFe[i] = 0.0;
                SFn[i] = 0.0;

                Eparam[i] = 0.0;
                Gparam[i] = 0.0;
                Hparam[i] = 0.0;
                Theta[i] = 0.0;

                S_H[i] = -1.0;
                S_H103[i] = -1.0;
                S_H3106[i] = -1.0;
                Z_X[i] = -1.0;

                Del550[i] = 0.0;
                Del400[i] = 0.0;
                Del300[i] = 0.0;
                DelHVsurf[i] = 0.0;
                DelHVmin[i] = 0.0;

                Z_N_103[i] = -1.0;
                Z_N_105[i] = -1.0;

                SigFp[i] = -1.0;
                SigFp3E6[i] = -1.0;
                SigFPst[i] = -1.0;
            }
            Kv = -1.0;
        }

        /// <summary>
        /// Applies the sign convention for internal gears. The wheel tooth count, centre distance
        /// and wheel tip diameter are first made positive, then negated only for
        /// CylindricalInternal, so repeated calls give the same result. Pinion 20 with wheel 60
        /// internal gives WTeeth -60 and Ratio -3.0.
        /// </summary>
        public void CheckInternalGear()
        {
            int x = 1;
            if (_data.GearType == GearType.CylindricalInternal)
            {
                x = -1;
            }

            _data.WTeeth = Math.Abs(_data.WTeeth);
            _data.WTeeth = _data.WTeeth * x;
            if (IsCylGear())
            {
                if (_data.PTeeth != 0)
                {
                    // The cast prevents integer division. Without it, 61/20 would give 3 instead
                    // of 3.05.
                    _data.Ratio = _data.WTeeth / (double)_data.PTeeth;
                }
                else
                {
                    _data.Ratio = 0.0;
                }
            }
            else
            {
                // Bevel ratios use virtual tooth numbers rather than real teeth, with 0 when the
                // pinion value is zero.
                if (!Utilities.IsEqual(this.Bev_z_v(DrivingMember.Pinion), 0.0))
                {
                    _data.Ratio = Bev_z_v(DrivingMember.Wheel) / Bev_z_v(DrivingMember.Pinion);
                }
                else
                {
                    _data.Ratio = 0.0;
                }
            }

            _data.CentreDistance = Math.Abs(_data.CentreDistance) * x;

            _data.PTipDiameter = Math.Abs(_data.PTipDiameter);
            _data.WTipDiameter = Math.Abs(_data.WTipDiameter) * x;
        }

        /// <summary>
        /// For cylindrical gears the height is half the gap between the tip diameter and d - 2(h_a0
        /// - x)m. For example, d = 100, h_a0 = 1.25, x = 0.2 and m = 4 give 91.6, and a tip of
        /// 108.8 then gives 8.6. Bevel gears use (1 + h_a0)m.
        /// </summary>
        public double ToothHeight(DrivingMember unit)
        {
            double retVal;
            double bottomLine = this.GetReferenceDia_d(unit) - 2.0 * (H_a0(unit) - X(unit)) * _data.Module;
            if (IsCylGear())
            {
                retVal = (this.TipDiameter_d_a(unit) - bottomLine) / 2.0;
            }
            else
            {
                retVal = (1.0 + H_a0(unit)) * _data.Module;
            }
            return retVal;
        }

        /// <summary>
        /// Double-helical gears return 0. Every other type gets Ft·tan(helix angle), with the angle
        /// converted from degrees.
        /// </summary>
        public double F_a_AxialForce(LoadData load)
        {
            if (_data.GearType == GearType.CylindricalDouble)
            {
                return 0.0;
            }
            else
            {
                return F_t_TangentLoad(load) * Math.Tan(_data.HelixAngle * DEG2RAD);
            }
        }

        #region Bevel spiral and ISO calculations

        /// <summary>
        /// in P514 pp.12.126
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double Bev_z_v(DrivingMember unit)
        {
            double retVal = 0.0;
            double pitchAngle = unit == DrivingMember.Pinion ? _data.PPitchConeAngle : _data.WPitchConeAngle;
            if (!Utilities.IsEqual(pitchAngle, 90.0))  // Non-Coincidental Axis
            {
                retVal = (unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth) / Math.Cos((pitchAngle) * DEG2RAD);
                if (IsIso10300())
                {
                    double bev_d_m = GetReferenceDia_d(unit);
                    double mn = _data.Module / Math.Cos(_data.HelixAngle * DEG2RAD);
                    retVal = bev_d_m / mn; // Bevel pinion vertical normal tooth number (ISO)
                }
            }
            return retVal;
        }

        /// <summary>
        /// Mean diameter as z·m/cos(helix angle). For example, 20 teeth, module 5 and a 0° helix
        /// give 100.
        /// </summary>
        public double Bev_d_m(DrivingMember unit)
        {
            return (unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth) * _data.Module / Math.Cos(_data.HelixAngle * DEG2RAD);
        }

        /// <summary>
        /// Returns radians, unlike PitchConeAngle, which returns the stored degrees. The wheel
        /// angle is atan(sin Σ / (z1/z2 + cos Σ)), and the pinion gets the rest of Σ. For Σ = 90°,
        /// z1 = 20 and z2 = 40 this gives atan(2) ≈ 63.43° for the wheel and 26.57° for the pinion.
        /// Both angles are 0 when WTeeth is 0.
        /// </summary>
        public double Bev_DeltaPitch(DrivingMember unit)
        {
            double del1 = 0.0;
            double del2 = 0.0;
            if (_data.WTeeth != 0)
            {
                del2 = _data.PTeeth / (double)_data.WTeeth + Math.Cos(_data.IntersectAngle * DEG2RAD);
                del2 = Math.Sin(_data.IntersectAngle * DEG2RAD) / del2;
                del2 = Math.Atan(del2);
                del1 = _data.IntersectAngle * DEG2RAD - del2;
            }
            return unit == DrivingMember.Pinion ? del1 : del2;
        }


        /// <summary>
        /// SOMEW ADDENDA AND DEDENDA.c
        /// </summary>
        /// <param name="unit"></param>
        public double PitchConeAngle(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PPitchConeAngle : _data.WPitchConeAngle;
        }

        /// <summary>
        /// EDGEMO.BAS , GEARSMO.BAS
        /// </summary>
        public bool Bev_Forces(out double dFaxial11, out double dFaxial12, out double dFaxial21, out double dFaxial22,
                               out double dFradial11, out double dFradial12, out double dFradial21, out double dFradial22,
                               out double dTiltm11, out double dTiltm12, out double dTiltm21, out double dTiltm22,
                               LoadData load)
        {
            // retVal is never changed, so the method returns true every time, and all results come
            // through the out parameters.
            bool retVal = true;

            // The tangential load is divided by 1000 before use, so the forces below are in units
            // 1000 times larger than F_t_TangentLoad's.
            double Fr = this.F_t_TangentLoad(load) / 1000.0;
            double alfa_n = this.Alfa_n();

            double delta1 = this.PitchConeAngle(DrivingMember.Pinion);
            double delta2 = this.PitchConeAngle(DrivingMember.Wheel);
            // Each pinion/wheel pair differs only in the sign of the helix term, giving both
            // helix-hand or rotation cases. The second digit of the name marks the sign pattern,
            // and it is swapped between pinion and wheel.
            dFaxial11 = Fr * (Math.Tan(alfa_n) * Math.Sin(delta1 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) + Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Cos(delta1 * DEG2RAD));
            dFaxial12 = Fr * (Math.Tan(alfa_n) * Math.Sin(delta1 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) - Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Cos(delta1 * DEG2RAD));
            dFaxial21 = Fr * (Math.Tan(alfa_n) * Math.Sin(delta2 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) - Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Cos(delta2 * DEG2RAD));
            dFaxial22 = Fr * (Math.Tan(alfa_n) * Math.Sin(delta2 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) + Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Cos(delta2 * DEG2RAD));
            dFradial11 = Fr * (Math.Tan(alfa_n) * Math.Cos(delta1 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) - Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Sin(delta1 * DEG2RAD));
            dFradial12 = Fr * (Math.Tan(alfa_n) * Math.Cos(delta1 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) + Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Sin(delta1 * DEG2RAD));
            dFradial21 = Fr * (Math.Tan(alfa_n) * Math.Cos(delta2 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) + Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Sin(delta2 * DEG2RAD));
            dFradial22 = Fr * (Math.Tan(alfa_n) * Math.Cos(delta2 * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD) - Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Sin(delta2 * DEG2RAD));
            // Each tilting moment is the axial force times half the member's mean diameter,
            // divided by a further 1000.
            dTiltm11 = dFaxial11 * this.Bev_d_m(DrivingMember.Pinion) / 2000.0;
            dTiltm12 = dFaxial12 * this.Bev_d_m(DrivingMember.Pinion) / 2000.0;
            dTiltm21 = dFaxial21 * this.Bev_d_m(DrivingMember.Wheel) / 2000.0;
            dTiltm22 = dFaxial22 * this.Bev_d_m(DrivingMember.Wheel) / 2000.0;
            return retVal;
        }

        /// <summary>
        /// Created to centralize the hard coded factor
        /// </summary>
        /// <param name="unit"></param>
        /// <remarks>
        /// STANARD : MOD_S3.BAS 
        /// Old Symbol  orcaXVI   : z_Ca * R(15.3c - 01) => $pYzg3
        /// New Symbol  STANDARD  : Y_Ca
        /// </remarks>
        public double Y_Ca_factor(DrivingMember unit)
        {
            double retVal = 1.0;
            // k = 0.01·log10(ratio)·(b/m - 4). With ratio 3 and b/m = 24, k ≈ 0.0954, giving
            // 1.0954 for the pinion and 0.9046 for the wheel. A ratio of 1 or b/m = 4 gives 1.0
            // for both.
            double k = 0.01 * Math.Log10(_data.Ratio) * (_data.CommonFacewidth / _data.Module - 4.0);
            // The pinion gets +k and every other member gets -k.
            if (unit == DrivingMember.Pinion)
                retVal += k;
            else
                retVal -= k;

            return retVal;
        }

        public double H_a0(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PToolAddendum : _data.WToolAddendum;
        }

        public double X(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PAddendumModificationCoefficient : _data.WAddendumModificationCoefficient;
        }

        public double XEmin(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PSmallestGeneratingProfileShift : _data.WSmallestGeneratingProfileShift;
        }

        public double Ro_a0(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PToolTipRadius : _data.WToolTipRadius;
        }
        public double D_soi(DrivingMember unit)
        {

            // d is the tool-tip offset from the reference circle, and the result is twice the
            // distance from the centre using that offset and its projection through tan(alfa_t).
            // ActiveFlankOk compares this diameter against the active flank.
            double d = (H_a0(unit) - X(unit) - Ro_a0(unit)) * _data.Module + Ro_a0(unit) * _data.Module * Math.Sin(Alfa_n());
            double aa = Math.Pow((GetReferenceDia_d(unit) / 2.0) - d, 2.0);
            double bb = Math.Pow(d / Math.Tan(Alfa_t()), 2.0);
            return 2.0 * Math.Sqrt(aa + bb);
        }
        public bool UndercutExist(DrivingMember unit)
        {
            bool retVal = false;
            // Only external cylindrical types are tested, so internal and bevel gears always
            // report no undercut. Undercut exists when (d/2)sin²(alfa_tw) is below (h_a0 - x - ρ +
            // ρ·sin alfa_n)m.
            if ((_data.GearType == GearType.Cylindrical || _data.GearType == GearType.CylindricalDouble))
            {
                double aa = (GetReferenceDia_d(unit) / 2.0) * Math.Pow(Math.Sin(Alfa_tw()), 2.0);
                double bb = (H_a0(unit) - X(unit) - Ro_a0(unit) + Ro_a0(unit) * Math.Sin(Alfa_n())) * _data.Module;
                if ((aa - bb) < 0)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        public double PitchDiaOuter(DrivingMember unit)
        {
            // A NaN from the trigonometry or the inputs is returned as 0, so callers never receive
            // NaN from here.
            double r = Bev_d_m(unit) + _data.CommonFacewidth * Math.Sin(PitchConeAngle(unit) * DEG2RAD);
            if (!double.IsNaN(r))
            {
                return r;
            }
            else
            {
                return 0.0;
            }
        }

        public double TipDiaOuterBevel(DrivingMember unit)
        {
            double r = Bev_d_m(unit) + 2.0 * Addendum_h_a(unit) * Math.Cos(TipConeAngle(unit) * DEG2RAD)
                                 + _data.CommonFacewidth * Math.Cos(_data.AngleMod * DEG2RAD) * Math.Sin(TipConeAngle(unit) * DEG2RAD);
            // for Gleason gears, diameters are independent from the pressure angle
            if (_data.GearType == GearType.Gleason)
            {
                var ha0 = _data.PAddendumOuterEnd;
                if (unit == DrivingMember.Wheel)
                {
                    ha0 = _data.WAddendumouterEnd;
                }

                // AngleMod is a shared _data field. It is zeroed only around this recomputation
                // and then restored, so any method reading it during the call sees 0 while the
                // caller keeps its own value.
                var hold = _data.AngleMod;
                _data.AngleMod = 0.0;
                r = PitchDiaOuter(unit) + 2.0 * ha0 * Math.Cos(TipConeAngle(unit) * DEG2RAD);
                _data.AngleMod = hold;
            }

            return r;
        }


        public double TipDiaMid(DrivingMember unit)
        {
            return Bev_d_m(unit) + 2.0 * Addendum_h_a(unit) * Math.Cos(TipConeAngle(unit) * DEG2RAD);
        }

        /// <summary>
        /// Reference diameter plus twice the member's stored addendum. EquTipRelief_C_aeq compares
        /// this against the base diameter.
        /// </summary>
        public double Bev_d_va(DrivingMember unit)    // for spiral bevel gears (ISO only), 1.0*MT contact allowance
        {
            return (GetReferenceDia_d(unit)) + 2.0 * (unit == DrivingMember.Pinion ? _data.PAddendum : _data.WAddendum);
        }

        public double Bev_h_am(DrivingMember unit)
        {
            return (TipDiameter_d_a(unit) - _data.CommonFacewidth * Math.Sin(TipConeAngle(unit) * DEG2RAD) - Bev_d_m(unit))
                    / (2.0 * Math.Cos(TipConeAngle(unit) * DEG2RAD));
        }

        public double B_width(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PRootFacewidth : _data.WRootFacewidth;
        }

        /// <summary>
        /// Clamps the root facewidth to between the common facewidth b and b + 2m. With b = 50 and
        /// m = 5, a width of 65 becomes 60, 45 becomes 50, and 55 stays 55.
        /// </summary>
        public double B_ForStrength(DrivingMember unit)
        {
            double retVal = B_width(unit);
            if (retVal > _data.CommonFacewidth + 2.0 * _data.Module)
            {
                retVal = _data.CommonFacewidth + 2.0 * _data.Module;
            }
            else if (retVal < _data.CommonFacewidth)
            {
                retVal = _data.CommonFacewidth;
            }
            return retVal;
        }

        public double M_t_OuterEnd()
        {
            if (_data.PTeeth == 0)
                return 0.0;
            return this.PitchDiaOuter(DrivingMember.Pinion) / _data.PTeeth;
        }

        /// <summary>
        /// Returns the larger of the application and peak factors. For GeneralWithIceClass the ICE
        /// factor replaces it only when it is strictly above both. With 1.3, 1.5 and 1.8 this gives
        /// 1.8, or 1.5 without ice class.
        /// </summary>
        public double KA_Max(LoadData load)
        {
            double KA = load.ApplicationFactor;
            if (load.PeakApplicationFactor > load.ApplicationFactor)
            {
                KA = load.PeakApplicationFactor;
            }

            if (_data.CalculationType == CalculationType.GeneralWithIceClass &&
                load.ICEApplicationFactor > load.ApplicationFactor &&
                load.ICEApplicationFactor > load.PeakApplicationFactor)
            {
                KA = load.ICEApplicationFactor;
            }

            return KA;
        }

        /// <summary>
        /// Unlike KA_Max, this ignores the peak factor: the choice is only between the ICE factor
        /// (ice class only) and the application factor.
        /// </summary>
        public double KA_Max2(LoadData load)
        {
            return _data.CalculationType == CalculationType.GeneralWithIceClass && load.ICEApplicationFactor > load.ApplicationFactor ?
                load.ICEApplicationFactor : load.ApplicationFactor;
        }

        /// <summary>
        /// from ORCAO16
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public bool ActiveFlankOk(DrivingMember unit)
        {
            // When the mating tip diameter is below its base diameter the test is skipped and true
            // is returned. Otherwise the flank fails when half the difference between the computed
            // diameter and D_soi is below 0.05·module, which is 0.2 for module 4.
            bool retVal = true;
            DrivingMember otherUnit = (unit == DrivingMember.Wheel) ? DrivingMember.Pinion : DrivingMember.Wheel;
            double tempAA = Math.Pow(TipDiameter_d_a(otherUnit), 2.0) - Math.Pow(BaseDia_d_b(otherUnit), 2.0);
            if (tempAA >= 0.0)
            {
                double alfa_t = Alfa_tw();
                double tempBB = 2.0 * _data.CentreDistance * Math.Sin(alfa_t) - Math.Sqrt(tempAA);
                double Bev_eta_alfa = Math.Sqrt(Math.Pow(tempBB, 2.0) + Math.Pow(BaseDia_d_b(unit), 2.0));
                double r1 = D_soi(unit);
                double rho_aiap1 = (Bev_eta_alfa - r1) * 0.5;
                if (rho_aiap1 < 0.05 * _data.Module)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The cache index is (int)unit - 1, so the unit values must map onto the two Reset slots.
        /// A negative entry triggers SetZ_N_factor for block 0 before the read.
        /// </summary>
        public double GetZ_N_103(LoadData load, DrivingMember unit)
        {
            if (Z_N_103[(int)unit - 1] < 0)
            {
                SetZ_N_factor(load, unit, 0);
            }

            return Z_N_103[(int)unit - 1];
        }

        public double GetZ_N_105(LoadData load, DrivingMember unit)
        {
            if (Z_N_105[(int)unit - 1] < 0)
            {
                // This passes block 0 as well, so it relies on SetZ_N_factor filling both the
                // 10^3 and 10^5 caches.
                SetZ_N_factor(load, unit, 0);
            }

            return Z_N_105[(int)unit - 1];
        }

        #endregion

        /// <summary>
        /// Degree/radian factors used by every angle conversion in this class.
        /// </summary>
        public static double DEG2RAD = (Math.PI / 180.0);
        public static double RAD2DEG = (180.0 / Math.PI);
        public static double E_CONST = Math.Exp(1.0);

        /// <summary>
        /// ZALRELIO-64 10.6.1.1 (Relationship to manual approximation) => Figure 10-3 , KHa has to be FIXED using KHb. ( NOTE: not using Y, Z , X notations )
        /// </summary>
        /// <param name="dKHb"></param>
        /// <returns></returns>
        public double FixKFb(double dKHb)
        {
            double retVal = 0.0;
            if (_data.PRootFacewidth * _data.WRootFacewidth > 0.0)
            {
                double pFacewidth = _data.PRootFacewidth;
                double wFacewidth = _data.WRootFacewidth;
                if (_data.GearType == GearType.CylindricalDouble)
                {
                    pFacewidth /= 2.0;
                    wFacewidth /= 2.0;
                }
                double temp1 = ToothHeight(DrivingMember.Pinion) / pFacewidth;
                double temp2 = ToothHeight(DrivingMember.Wheel) / wFacewidth;
                double temp = Math.Max(temp1, temp2);
                temp = Math.Min(temp, 1.0 / 3.0);
                retVal = Math.Pow(dKHb, 1.0 / (1.0 + temp + temp * temp));
            }
            return retVal;
        }

        /// <summary>
        /// all other load cases should be calculated the same
        /// </summary>
        public void FixKFbInAllLoadcases()
        {
            if (!IsIso10300())
            {
                for (int lc = 1; lc <= 10; lc++)
                {
                    var kfb = FixKFb(_data.GetLoadData(lc).KHb);
                    if (!_data.GetLoadData(lc).ManualInputKFb && !Utilities.IsEqual(kfb, 0.0))
                        _data.GetLoadData(lc).KFb = kfb;
                }
            }
        }

        /// <summary>
        /// Prefers the user-entered interpolated KfBeta, then falls back to a value derived from
        /// KhBetas. It gives 1.0 when there is no ice data or either list is too short for
        /// iceBlockNo.
        /// </summary>
        public double FixKfBetaForIceClass(int iceBlockNo)
        {
            double retVal = 1.0;
            if (_data.IceClassData != null)
            {
                if ((_data.IceClassData.InputKfBeta) &&
                    _data.IceClassData.KfBetasInterpolated != null &&
                    _data.IceClassData.KfBetasInterpolated.Count > iceBlockNo) // enough rows to avoid exception.
                {
                    retVal = _data.IceClassData.KfBetasInterpolated[iceBlockNo];
                }
                else if (_data.IceClassData.KhBetas != null &&
                    _data.IceClassData.KhBetas.Count > iceBlockNo)  // enough rows to avoid exception.
                {
                    retVal = FixKFb(_data.IceClassData.KhBetas[iceBlockNo]);
                }
            }

            return retVal;
        }

        /// <summary>
        /// The three ice KfBeta values are rebuilt from their KhBeta values when they are not user
        /// input, or when their product is zero or negative, for example when any one of them is 0.
        /// </summary>
        public void InitialKfBetaIceClassInput()
        {
            if (_data.IceClassData != null)
            {
                if (!_data.IceClassData.InputKfBeta || (_data.IceClassData.KfBetaMaxIce * _data.IceClassData.KfBetaMcr * _data.IceClassData.KfBetaOpt <= 0.0))
                {
                    _data.IceClassData.KfBetaMaxIce = FixKFb(_data.IceClassData.KhBetaIce);
                    _data.IceClassData.KfBetaMcr = FixKFb(_data.IceClassData.KhBetaMCR);
                    _data.IceClassData.KfBetaOpt = FixKFb(_data.IceClassData.KhBetaOpt);
                }
            }
        }
    }
}
