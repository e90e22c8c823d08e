/*
 * Computes the dynamic-load factors for a gear-pair rating: the dynamic factor Kv, the transverse
 * load factors KHα and KFα, single-pair and mesh stiffness, resonance speed, reduced masses and
 * running-in amounts. K_v_factor picks an estimation method from the common class-note data. Its
 * General path gets a resonance speed from nE1_speed or UpdateResonanceSpeedIsoMethod and passes
 * the speed ratio to Get_Kv. Get_Kv combines B_p_param, B_f_param and B_k_param, which depend on
 * EffectiveDeviationRunningIn and Y_Alfa. Several methods reassign the shared _commonClassNoteData
 * field and write results such as ResonanceSpeed and the relative masses back into it. Ice-class
 * branches take IceClassData torque and the per-block KaIces[iceBlockNo] in place of the load's
 * values.
 */
using System;
using System.Linq;
using System.Xml.Schema;

namespace GALDALOR.NMCP.GearRating.Model
{
    public partial class ClassNote_41_2
    {
        #region Public memebrs
        /// <summary>
        /// Returns the ratio between Sigma_HP and Sigma_H.
        /// </summary>
        /// <returns></returns>
        public double Safety_H(DrivingMember unit, LoadData load)
        {
            // Stays 0 when Sigma_H is not positive, so the division never runs on a zero or
            // negative stress. Otherwise the result is Sigma_HP × Hinp / Sigma_H; for example 1200
            // × 1 / 1000 gives 1.2.
            double safetyH = 0;
            double sigmaH = Sigma_H(unit, load);
            if (sigmaH > 0)
            {
                safetyH = Sigma_HP(unit, load) * _data.Hinp / sigmaH;
            }
            return safetyH;
        }

        /// <summary>
        /// 5.2.3	Root stress relative factor, C_R
        /// </summary>
        /// <returns></returns>
        public double C_R_param(CommonClassNoteData commonClassNoteData)
        {
            // Stays 0 when the gear has a web but Module or CommonFacewidth is not positive, or
            // when none of the three range cases below applies.
            double dC_R_param = 0;  // THESIS Page 232 Eq 5.11

            // no high root (web)
            if (commonClassNoteData.MeshGearWithWeb == GearWeb.NoWeb)
            {
                // Without a web the factor is neutral and the web and rim thicknesses are not
                // read.
                dC_R_param = 1;
            }
            else
            {
                if ((_data.Module > 0) && (_data.CommonFacewidth > 0))
                {
                    bool isSmallDiaNarrowFace, isLargeDiaWideFace;
                    // IsC_RValid reports through its out flags which side is out of range. The two
                    // flags decide which term of the formula is replaced by a fixed value.
                    bool is_c_R_valid = IsC_RValid(commonClassNoteData, out isSmallDiaNarrowFace, out isLargeDiaWideFace);

                    double dWeb = commonClassNoteData.WMeshWebThickness;
                    double dRim = commonClassNoteData.WMeshRimThickness;
                    // 5.2.3   Root stress relative factor, CR
                    if (is_c_R_valid)
                    {
                        // C_R = 1 + ln(web / facewidth) / (5 × E_CONST^(rim / (5 × module))). A
                        // web thinner than the face gives a negative log and a factor below 1.
                        // With rim = 5 × module the exponent is 1, so the divisor becomes 5 ×
                        // E_CONST.
                        dC_R_param = 1 + Math.Log(dWeb / _data.CommonFacewidth) / (5 * Math.Pow(E_CONST, dRim / (5 * _data.Module)));
                    }
                    else if (isSmallDiaNarrowFace)
                    {
                        // The rim term is replaced by the fixed exponent 0.2, while the web ratio
                        // still comes from the data.
                        dC_R_param = 1 + Math.Log(dWeb / _data.CommonFacewidth) / (5 * Math.Pow(E_CONST, 0.2));

                    }
                    else if (isLargeDiaWideFace)
                    {
                        // The web ratio inside the log is fixed at 0.2, while the rim term still
                        // comes from the data.
                        dC_R_param = 1 + Math.Log(0.2) / (5 * Math.Pow(E_CONST, dRim / (5 * _data.Module)));
                    }
                }
            }

            return dC_R_param;
        }

        #region ISO10300 ISO6336

        /// <summary>
        /// Returns a scaling factor of at most 1 from the line load CG = Ft × Ka / (bveff ×
        /// facewidth / 100). Below 100 it returns CG / 100, otherwise it keeps 1. For example, Ft ×
        /// Ka = 4000 with bveff × b / 100 = 50 gives CG = 80 and a factor of 0.8. With no ice
        /// extension and a null load the tangential load stays 0, so CG and the factor become 0.
        /// </summary>
        private double ParameterCf(LoadData load, double bveff, double kaIce)
        {
            double dc_f = 1;
            double tangetLoad = 0;
            double tooReduction = 0;
            if (_data.IsIceClassExtension)
            {
                tangetLoad = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion);
                // A non-positive ice application factor is treated as 1 so it cannot zero the line
                // load.
                tooReduction = kaIce > 0 ? kaIce : 1;
            }
            else if (load != null)
            {
                tangetLoad = F_t_TangentLoad(load);
                tooReduction = load.ApplicationFactor;
            }

            // CG is compared against 100 directly, so values at or above 100 leave the factor at
            // 1.
            var CG = tangetLoad * tooReduction / (bveff * _data.CommonFacewidth / 100);

            if (CG < 100)
            {
                dc_f = CG / 100;
            }
            return dc_f;

        }


        /// <summary>
        /// Single-pair stiffness c'. Cylindrical gears use 0.8 × cos β × C_R × C_B / q. Other gears
        /// need a nonzero beff: ISO 10300 scales cPrim0 by ParameterCf, otherwise 13 × min(85,
        /// beff) / 85. The result is 0 when q is not positive, or when a non-cylindrical gear gets
        /// beff = 0.
        /// </summary>
        public double C_prim(LoadData load, double beff = 0, double kaIce = 1, double cPrim0 = 14)
        {
            // Picks the ice-class note data or the load's note data; outside the ice-class
            // extension the load is dereferenced here and must not be null.
            CommonClassNoteData cmd = _data.IsIceClassExtension ? (CommonClassNoteData)_data.IceClassData.CommonClassNoteData.Clone() : (CommonClassNoteData)load.CommonClassNoteData.Clone();

            double dC_primi = 0;

            if (IsCylGear())
            {
                double Qior = Q_param();
                double dC_R = C_R_param(cmd);
                double dC_B = C_B_param();
                if (Qior > 0)
                {
                    // Example: β = 0, C_R = 1, C_B = 1 and q = 0.05 give 0.8 / 0.05 = 16.
                    dC_primi = 0.8 * Math.Cos(_data.HelixAngle * DEG2RAD) * dC_R * dC_B / Qior;
                }
            }
            else if (!Utilities.IsEqual(beff, 0))
            {
                if (IsIso10300())
                {
                    var fc_f = ParameterCf(load, beff, kaIce);
                    dC_primi = cPrim0 * fc_f;
                }
                else
                {
                    // Linear in beff up to 85, then capped. For example beff = 42.5 gives 13 × 0.5
                    // = 6.5, and any beff of 85 or more gives 13.
                    dC_primi = 13 * Math.Min(85, beff) / 85;
                }

            }

            return dC_primi;
        }

        /// <summary>
        /// 5.3.10   Mesh stiffness, Cr
        /// </summary>
        public double c_gamma(LoadData load, double beff = 0, double kaIce = 1, double cr0 = 20)
        {
            // Mesh stiffness cγ, chosen by gear type in the same way as C_prim and using the same
            // note-data selection.
            CommonClassNoteData cmd = _data.IsIceClassExtension ? (CommonClassNoteData)_data.IceClassData.CommonClassNoteData.Clone() : (CommonClassNoteData)load.CommonClassNoteData.Clone();

            double cr = 0;
            if (IsCylGear())
            {
                // An entered MaxSinglePairStiffness takes priority. If it is zero or negative,
                // C_prim is used instead, and its cylindrical branch ignores the beff = 0 passed
                // here.
                double maxStiff = cmd.MaxSinglePairStiffness;
                if (maxStiff <= 0)
                {
                    maxStiff = C_prim(load, 0, 1, 14);
                }
                // cγ = c' × (0.75 × εα + 0.25). For example c' = 14 and εα = 1.6 give 14 × 1.45 =
                // 20.3.
                cr = maxStiff * (0.75 * Epsilon_Alfa() + 0.25);
            }
            else if (!Utilities.IsEqual(beff, 0))
            {
                if (IsIso10300())
                {
                    var fc_f = ParameterCf(load, beff, kaIce);
                    // For ISO 10300 the base value cr0 (default 20) is reduced by the same
                    // line-load factor used for c'.
                    cr = cr0 * fc_f;
                }
                else
                {
                    // Same shape as the c' fallback but with 16 as the ceiling; beff = 85 or more
                    // gives 16.
                    cr = 16 * Math.Min(85, beff) / 85;
                }

            }

            return cr;
        }
        #endregion


        /// <summary>
        /// Q param
        /// </summary>
        public double Q_param()
        {
            // Polynomial q' in the virtual tooth numbers and the addendum modification
            // coefficients. It stays 0 when the pinion virtual tooth number is not positive.
            double dQ_m = 0;
            double dZn1 = Spur_z_n(DrivingMember.Pinion);
            double dZn2 = Spur_z_n(DrivingMember.Wheel);
            if (dZn1 > 0)
            {
                // THESIS Page 183. Eq2.74

                dQ_m = 0.04723 + 0.15551 / dZn1
                    - 0.00635 * _data.PAddendumModificationCoefficient - 0.11654 * _data.PAddendumModificationCoefficient / dZn1 +
                      0.00529 * _data.PAddendumModificationCoefficient * _data.PAddendumModificationCoefficient;



                // Wheel terms are left out for internal gears or a zero wheel virtual tooth
                // number, which also avoids dividing by zero. Example with x1 = x2 = 0, zn1 = 20
                // and zn2 = 50: 0.04723 + 0.00778 + 0.00516 ≈ 0.06016.
                if (!((_data.GearType == GearType.CylindricalInternal) || Utilities.IsEqual(dZn2, 0)))
                {
                    dQ_m += 0.25791 / dZn2 - 0.00193 * _data.WAddendumModificationCoefficient - 0.24188 * _data.WAddendumModificationCoefficient / dZn2 + 0.00182 * _data.WAddendumModificationCoefficient * _data.WAddendumModificationCoefficient;
                }
            }
            return dQ_m;
        }

        /// <summary>
        /// 5.2.5.3   Stiffness Correction Factor CB
        /// </summary>
        /// <returns></returns>
        public double C_B_param()
        {
            /// THESIS CY
            /// page 241,
            /// Eq5.18
            /// Page186
            /// Page 195

            double
                dC_Y = (1 + 0.5 * (1.2 - (_data.PToolAddendum + _data.WToolAddendum) / 2))
                * (1 - 0.02 * (20 - Alfa_n() * RAD2DEG));

            // C_B = (1 + 0.5 × (1.2 − mean tool addendum)) × (1 − 0.02 × (20 − αn in degrees)).
            // For example tool addenda of 1.25 each and αn = 20° give (1 − 0.025) × 1 = 0.975.
            return dC_Y;
        }

        /// <summary>
        /// calculation of Eigen speed  CY
        /// </summary>
        /// <param name="load"></param>
        /// <returns></returns>
        public double nE1_speed(LoadData load)
        {
            // Returns 0 early if facewidth or either base diameter is zero, because both later
            // divide by b × db².
            double dn = 0;      // Gears_rawfile Page 1806 Eq.B7    CY
            if (Utilities.IsEqual(_data.CommonFacewidth * BaseDia_d_b(DrivingMember.Pinion) * BaseDia_d_b(DrivingMember.Wheel), 0))
            {
                return dn;
            }

            // Overwrites the shared _commonClassNoteData field; ResonanceSpeed is written back
            // into this object at the end.
            _commonClassNoteData = IsIceExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;
            MassInfo massInfo = _commonClassNoteData.InertiaMassInfo;

            // rp_vrmai1 -> moment of tineria  CY
            // 주동, 종동 기어의 관성 모멘트
            double dIp1, dIp2, dm1, dm2, dred, dAppliedMass;
            // DirectInput takes the entered moments of inertia as they are. The other modes build
            // them from the inertia geometry.
            if (massInfo == MassInfo.DirectInput)
            {
                dIp1 = _commonClassNoteData.PMassInertia;         // 베벨, 평기어로 제한된 경우, 주동기어 관성모멘트
                dIp2 = _commonClassNoteData.WMassInertia;         // 베벨, 평기어로 제한된 경우, 종동기어 관성모멘트
            }
            else
            {
                double dDo, dB;
                double dDi, dBi;
                // 기본값은 속이 꽉찬 원형으로 하여 구한다. (Default is about how solid the shape is.
                dDo = _commonClassNoteData.PInertiaGearWithWeb == 0 ? _commonClassNoteData.PInertiaInsideDiameter : _commonClassNoteData.PInertiaRimDiameter;
                // With the web flag at 0, a member is treated as an annulus out to its inside
                // diameter with zero inner thickness. Otherwise the rim diameter and web thickness
                // are used. dDo and dBi belong to the pinion, dDi and dB to the wheel.
                dBi = _commonClassNoteData.PInertiaGearWithWeb == 0 ? 0 : _commonClassNoteData.PInertiaWebThickness;
                dDi = _commonClassNoteData.WInertiaGearWithWeb == 0 ? _commonClassNoteData.WInertiaInsideDiameter : _commonClassNoteData.WInertiaRimDiameter;
                dB = _commonClassNoteData.WInertiaGearWithWeb == 0 ? 0 : _commonClassNoteData.WInertiaWebThickness;
                // Outer part is the reference diameter over the root facewidth; the inner part is
                // the hole or web computed just above.
                dIp1 = Ip(GetReferenceDia_d(DrivingMember.Pinion), _data.PRootFacewidth, dDo, dBi);
                dIp2 = Ip(GetReferenceDia_d(DrivingMember.Wheel), _data.WRootFacewidth, dDi, dB);

            }
            // Turns each moment of inertia into an equivalent mass per unit facewidth on the base
            // circle, m = 4I / (b × db²). For example I = 1000, b = 50 and db = 100 give 4000 /
            // 500000 = 0.008.
            dm1 = 4 * dIp1 / (_data.CommonFacewidth * Math.Pow(BaseDia_d_b(DrivingMember.Pinion), 2));
            dm2 = 4 * dIp2 / (_data.CommonFacewidth * Math.Pow(BaseDia_d_b(DrivingMember.Wheel), 2));

            // Only in RigidlyConnectedMasses mode, the inertia of each attached mass is converted
            // with its own width and outer diameter and added to its member. A mass is skipped
            // when the diameter × width product is not positive.
            if (massInfo == MassInfo.RigidlyConnectedMasses)
            {
                if (_commonClassNoteData.PMassOuterDiameter * _commonClassNoteData.PMassWidth > 0)
                {

                    dAppliedMass = Ip(_commonClassNoteData.PMassOuterDiameter, _commonClassNoteData.PMassWidth, _commonClassNoteData.PMassInnerDiameter);
                    dAppliedMass = dAppliedMass * 4 / (_commonClassNoteData.PMassWidth * _commonClassNoteData.PMassOuterDiameter * _commonClassNoteData.PMassOuterDiameter);
                    dm1 += dAppliedMass;
                }

                if (_commonClassNoteData.WMassOuterDiameter * _commonClassNoteData.WMassWidth > 0)
                {
                    dAppliedMass = Ip(_commonClassNoteData.WMassOuterDiameter, _commonClassNoteData.WMassWidth, _commonClassNoteData.WMassInnerDiameter);
                    dAppliedMass = dAppliedMass * 4 / (_commonClassNoteData.WMassWidth * _commonClassNoteData.WMassOuterDiameter * _commonClassNoteData.WMassOuterDiameter);
                    dm2 += dAppliedMass;
                }
            }
            // Reduced mass of two masses in series, m1 × m2 / (m1 + m2). For example 0.008 and
            // 0.024 give 0.006.
            if (dm1 + dm2 > 0)
            {
                dred = dm1 * dm2 / (dm1 + dm2);
                dn = CalResonanceSpeed(dred, _commonClassNoteData.MeanMeshStiffness);
            }

            // Written back even when it is 0. K_v_factor's ISO path treats zero as "not set" on
            // later calls.
            _commonClassNoteData.ResonanceSpeed = dn;

            return dn;
        }

        /// <summary>
        /// nE1 = 30000 / (π × z1) × √(cγ / mred), or 0 if mred, z1 or cγ is not positive. For
        /// example z1 = 20, cγ = 20 and mred = 0.005 give 477.5 × 63.25 ≈ 30200.
        /// </summary>
        public double CalResonanceSpeed(double mred, double meanMeshStiffness)
        {
            double dn = 0;
            if (mred > 0 && _data.PTeeth > 0 && meanMeshStiffness > 0)
            {
                dn = 30000 / (Math.PI * _data.PTeeth) * Math.Sqrt(meanMeshStiffness / mred);
            }
            return dn;
        }

        /// <summary>
        /// factor KHbeta
        /// </summary>
        /// <returns></returns>
        public double CalKhBetaISO10300(CommonClassNoteData cmd)
        {
            // KHβ is taken as 1.5 times the entered KHβbe.
            return 1.5 * cmd.KHbetaBe;
        }

        /// <summary>
        /// KFβ = KHβ / KF0. A NaN from CalKf0 passes its clamps unchanged, so NaN and near-zero
        /// divisors are guarded here and give 0.
        /// </summary>
        public double CalKfBetaISO10300(CommonClassNoteData cmd, double khb)
        {
            double Kf0 = CalKf0(cmd);

            if (!double.IsNaN(Kf0) && Math.Abs(Kf0) > 1e-9)
            {
                return khb / Kf0;
            }

            return 0;
        }

        /// <summary>
        /// Lengthwise-curvature factor KF0, clamped to the range 1 to 1.15.
        /// </summary>
        public double CalKf0(CommonClassNoteData cmd)
        {
            double Kf0 = 1;

            // case1
            if (cmd.LengthwiseCurvatureFactorCase == "Straight and Zerol gears or spiral bevel gear with larger cutter radii (rc0 > Rm2)")
            {
                // The case is recognised only by exact equality with this display text; any other
                // string goes on to the computed path.
                return 1;
            }

            //variables
            double rc0 = cmd.Rc0;
            // Angles are converted to radians before use. The helix angle serves as the mean
            // spiral angle βm.
            double Rm2 = cmd.Rm2;
            double Betam = _data.HelixAngle * DEG2RAD;
            // For 0 < βm < 90°, sin βm < 1, so log10 is negative and the exponent is negative. For
            // example βm = 35° gives e ≈ 0.279 / −0.241 ≈ −1.157.
            double e = 0.279 / Math.Log10(Math.Sin(Betam));
            // Face-milled gears keep the cutter radius as the curvature radius. Face-hobbed gears
            // replace it below.
            double rhoMb = rc0;
            double z2 = _data.WTeeth;
            double delta2 = _data.WPitchConeAngle * DEG2RAD;

            // face hobbed gear
            if (!cmd.IsFaceMilledGear)
            {
                // Face-hobbed geometry: ν from module × z0 / (2 × rc0), then η from Rm2, rc0 and
                // the tooth ratio z0 / z2, and finally the curvature radius rhoMb.
                int z0 = cmd.Z0;
                double nu = Math.Asin(_data.Module * z0 / 2 / rc0);
                double eta = Math.Acos(Rm2 * Math.Cos(Betam) / Math.Sqrt(Rm2 * Rm2 + rc0 * rc0 - 2 * Rm2 * rc0 * Math.Sin(Betam - nu)) * (1 + z0 / z2 * Math.Sin(delta2)));
                rhoMb = Rm2 * Math.Cos(Betam) * (Math.Tan(Betam) + Math.Tan(eta) / (1 + Math.Tan(nu) * (Math.Tan(Betam) + Math.Tan(eta))));
            }

            // KF0 = 0.211 × (rhoMb / Rm2)^e + 0.789. rhoMb = Rm2 gives exactly 1. A ratio of 0.5
            // with e = −1.157 gives 0.211 × 2.23 + 0.789 ≈ 1.26, which is clamped to 1.15.
            Kf0 = 0.211 * Math.Pow(rhoMb / Rm2, e) + 0.789;

            if (Kf0 < 1)
            {
                Kf0 = 1;
            }
            else if (Kf0 > 1.15)
            {
                Kf0 = 1.15;
            }

            return Kf0;
        }

        /// <summary>
        /// 	mass per unit length times square of midface pitch diameter
        /// </summary>
        /// <returns></returns>
        public double CalRelativeMassIso10300(double density, DrivingMember member)
        {
            // Relative mass mR = π × ρ × dm² / (8 × cos² α), rounded to 4 decimals. For example ρ
            // = 7.86e-6, dm = 100 and α = 20° give about 0.2469 / 7.064 ≈ 0.0350.
            double mR = 0;
            double dm = Bev_d_m(member);
            if (_data != null)
                mR = Math.PI * density * Math.Pow(dm, 2) / (8 * Math.Pow(Math.Cos(_data.PressureAngle * DEG2RAD), 2));

            return Math.Round(mR, 4);
        }


        /// <summary>
        /// reduced mass
        ///	per unit length times square of midface pitch diameter.
        /// </summary>
        /// <returns></returns>
        public double CalReducedMassFromRelativeMass(LoadData load)
        {
            // Reads the relative masses that UpdateResonanceSpeedIsoMethod stores just before
            // calling this method, so that order must be kept. The result is 0 when they sum to
            // zero and is rounded to 4 decimals.
            double reducedMass = 0;

            // Reassigns the shared _commonClassNoteData field as a side effect.
            _commonClassNoteData = IsIceExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;

            if (_commonClassNoteData != null)
            {
                double mR1 = _commonClassNoteData.RelativeGearMassPinion, mR2 = _commonClassNoteData.RelativeGearMassWheel;
                if (Math.Abs(mR1 + mR2) > 0)
                    reducedMass = mR1 * mR2 / (mR1 + mR2);
            }



            return Math.Round(reducedMass, 4);
        }



        /// <summary>
        ///	mass per unit length times square of midface pitch diameter.
        /// </summary>
        /// <returns></returns>
        public double CalReducedMassISO6336(Data data, MassInfoIso massInfoIso)
        {
            // Mean diameters are the average of tip and root diameters. The hole ratios c1 and c2
            // are the inside diameter over that mean.
            double mred = 0;
            // average pitch cylinder diameter
            double dm1 = (data.PTipDiameter + data.PRootDiameter) / 2;
            double dm2 = (data.WTipDiameter + data.WRootDiameter) / 2;
            // 각각의 기어의 구멍 비율 C1 C2를 의미(hole ratio)
            double c1 = data.PInsideDiameterForMred / dm1, c2 = data.WInsideDiameterForMred / dm2;

            switch (massInfoIso)
            {
                // Thesis charpter 5.4.3   Reduced mass for normal gear pairs
                case MassInfoIso.NormalGearPairWithExternalTeeth:
                    // mred = π/8 × (dm1/db1)² × dm1² / (1/((1 − c1⁴) × k) + 1/((1 − c2⁴) × k ×
                    // u²)), with the fixed factor k = 7.83e-6. Solid gears (c = 0) make both (1 −
                    // c⁴) terms 1, and the wheel term shrinks with the square of the ratio.
                    mred = Math.PI / 8 * Math.Pow(dm1 / data.PBaseDiameter, 2)
                        * dm1 * dm1 / (1 / ((1 - Math.Pow(c1, 4)) * 7.83e-6) + 1 / ((1 - Math.Pow(c2, 4)) * 7.83e-6 * data.Ratio * data.Ratio));
                    break;
                case MassInfoIso.PlanetRigidRingGear:
                    break;
                case MassInfoIso.PlanetRotatingRingGear:
                    break;

                default:
                    break;
            }
            return mred;
        }

        /// <summary>
        /// Calculation of the moment of inerta Ip
        /// </summary>
        /// <param name="diaOuter">Outer diameter</param>
        /// <param name="thickOuter">The thickness of the part with the outer diameter</param>
        /// <returns></returns>
        public double Ip(double diaOuter, double thickOuter)
        {
            // Solid disc: no hole and no inner part.
            return Ip(diaOuter, thickOuter, 0, 0);
        }

        /// <summary>
        /// Calculation of the moment of inerta Ip
        /// </summary>
        /// <param name="diaOuter"></param>
        /// <param name="thickOuter"></param>
        /// <param name="diaInner"></param>
        /// <returns></returns>
        public double Ip(double diaOuter, double thickOuter, double diaInner)
        {
            // Ring: the inner diameter is only a hole, with zero inner thickness.
            return Ip(diaOuter, thickOuter, diaInner, 0);
        }



        /// <summary>
        /// Calculation of the moment of inerta Ip
        /// </summary>
        /// <param name="diaOuter"></param>
        /// <param name="thickOuter"></param>
        /// <param name="diaInner"></param>
        /// <param name="thickInner"></param>
        /// <returns></returns>
        public double Ip(double diaOuter, double thickOuter, double diaInner, double thickInner)
        {
            // Returns 0 when the inner diameter is larger than the outer one.
            double dIp = 0;     // Gears_31000 Page 177 Eq 5.47
            if (Utilities.IsGreater(diaInner, diaOuter))
                return dIp;

            // Multiplied by the size of the middle hole
            double dIpi = Math.PI * diaInner * diaInner / 4 * thickInner * 7.8e-6;
            // Outer diameter Multiply by the size of the hole
            double dIpo = Math.PI * (diaOuter * diaOuter - diaInner * diaInner) / 4 * thickOuter * 7.8e-6;
            // Each part's mass is area × thickness × 7.8e-6. Ip = inner mass × di²/8 + ring mass ×
            // (do² + di²)/8. For example do = 100, di = 0 and thickness 10 give a mass of 0.6126
            // and Ip ≈ 765.8.
            dIp = dIpi * diaInner * diaInner / 8;
            dIp += dIpo * (diaOuter * diaOuter + diaInner * diaInner) / 8;
            return dIp;
        }

        /// <summary>
        /// Derive the profile deviation or the single pitch deviation of the gear grinding ratio type and enter it in the head. 
        /// It is important to note that to calculate the value of K_V and B_p it is the pitch deviation value 
        /// and profile deviation value for both gears. The largest value entered above. (_commonClassNoteData.EffectiveDeviationType= Type of deviation used to calculate the value of the reverse deviation.)
        /// </summary>
        /// <returns></returns>
        private double EffectiveDeviationRunningIn(EffectiveDeviationType type, LoadData load, int iceBlockNo, double dKa = 1.0, bool bulkTempratueCalWithBollardCondition = false)
        {

            // Page 138 Eq.74s
            // 1. Run-in parameter
            double dfalfa1 = type == EffectiveDeviationType.ProfielDeviation ? F_alfa(DrivingMember.Pinion) : _data.PSinglePitchDeviation;
            // ProfielDeviation uses the profile deviations; any other type uses the single pitch
            // deviations. The larger of the two members is kept next.
            double dfalfa2 = type == EffectiveDeviationType.ProfielDeviation ? F_alfa(DrivingMember.Wheel) : _data.WSinglePitchDeviation;
            double df = Math.Max(dfalfa1, dfalfa2);
            double dfpb = df;

            // get f_pb_eff for KV
            if (IsCylGear() && type == EffectiveDeviationType.TransverseLoadFactor)
            {
                // For Kα on cylindrical gears, the larger of the pitch-based and profile-based
                // deviations becomes the effective base pitch deviation.
                double df_pb1 = F_alfa(DrivingMember.Pinion);
                double df_pb2 = F_alfa(DrivingMember.Wheel);
                double dfpb_eps = Math.Max(df_pb1, df_pb2);
                // 둘 중 큰 값 선택
                dfpb = Math.Max(df, dfpb_eps);

                // The mean tip relief is compared with C_eff from the flash-temperature method
                // that matches the calculation standard.
                double tipReliefAvg = (_data.PTipRelief + _data.WTipRelief) / 2;

                IScuffingFlashTemperatureCriteria flashTemperature;

                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                    flashTemperature = new FlashTemperatureScuffingMelvenixMethod(_data);
                else
                    flashTemperature = new FlashTemperatureScuffingISO6336Method(_data);

                // C_eff gets the same Ka, ice block and bollard flag as the caller, so the relief
                // check follows the load case.
                double ceff = flashTemperature.C_eff(load, dKa, IsIceExtension, iceBlockNo, bulkTempratueCalWithBollardCondition);

                // A mean relief within 60% to 140% of C_eff halves all three deviations. For
                // example, with C_eff = 20 any mean relief from 12 to 28 qualifies.
                if (tipReliefAvg >= 0.6 * ceff && tipReliefAvg <= 1.4 * ceff)
                {
                    dfpb = 0.5 * dfpb;
                    dfalfa1 = 0.5 * dfalfa1;
                    dfalfa2 = 0.5 * dfalfa2;
                }
            }

            // Running-in amounts for both members, each computed from the shared effective
            // deviation dfpb.
            double dy_alfa1 = Y_Alfa(DrivingMember.Pinion, load, dfpb);
            double dy_alfa2 = Y_Alfa(DrivingMember.Wheel, load, dfpb);

            double dgamma;
            // Equal run-in on both members subtracts it once. Iso subtracts the mean of each
            // member's run-in computed from its own deviation. Other standards take the larger of
            // each member's deviation minus its own run-in, so dfpb is not used there.
            if (Utilities.IsEqual(dy_alfa1, dy_alfa2))
            {
                dgamma = dfpb - dy_alfa1;
            }
            else if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                double dy_alfa = (Y_Alfa(DrivingMember.Pinion, load, dfalfa1) + Y_Alfa(DrivingMember.Wheel, load, dfalfa2)) / 2;
                dgamma = dfpb - dy_alfa;
            }
            else
            {
                dgamma = Math.Max((dfalfa1 - Y_Alfa(DrivingMember.Pinion, load, dfalfa1)),
                (dfalfa2 - Y_Alfa(DrivingMember.Wheel, load, dfalfa2)));
            }

            return dgamma;
        }
        /// <summary>
        /// Factor B for approximating running-in
        /// Factor for calculating the running-in effect.
        /// Gears_31000 Page 175 Eq.5.38
        /// Page 178. Eq.5.53
        /// </summary>
        private double B_p_param(LoadData load, int iceBlockNo)   
        {
            // Returns 0 when the tangential load × Ka × load-sharing product is zero, before it is
            // used as a divisor below.
            if (IsIceExtension)
            {
                if (Utilities.IsEqual(F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }
            }
            else
            {
                if (Utilities.IsEqual(F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }
            }

            // (MN)
            double deffPlane = EffectiveDeviationRunningIn(EffectiveDeviationType.PitchDeviation, load, iceBlockNo);

            // inverse of average compliance at max load
            double dCgalfa, dBp;
            // Bp = c' × b / (Ft × Ka × Kγ) × effective pitch deviation. For example c' = 14, b =
            // 50 and a load product of 10000 give 0.07; with a deviation of 10 this gives Bp =
            // 0.7.
            if (IsIceExtension)
            {
                dCgalfa = _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness * _data.CommonFacewidth / (F_t_TangentLoad(_data.IceClassData.TorqueOnPinion)
                    * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor);
            }
            else
            {
                dCgalfa = load.CommonClassNoteData.MaxSinglePairStiffness * _data.CommonFacewidth / (F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor);
            }

            // In the ice path the load comes from the pinion torque and the ice block's Ka, not
            // from the load object.
            dBp = dCgalfa * deffPlane;
            return dBp;
        }

        /// <summary>
        /// Factor B for approximating running-in
        /// Factor for calculating the running-in effect.
        /// Gears_31000 Page 175 Eq.5.38
        /// Page 178. Eq.5.53
        /// </summary>
        private double B_f_param(LoadData load, int iceBlockNo)
        {
            // Same zero-load guard as B_p_param, with the same ice and non-ice load products.
            if (IsIceExtension)
            {
                if (Utilities.IsEqual(F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }
            }
            else
            {
                if (Utilities.IsEqual(F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }
            }

            // (MN)
            // Effective deviation during running-in.
            double deffProfile = EffectiveDeviationRunningIn(EffectiveDeviationType.ProfielDeviation, load, iceBlockNo);

            // inverse of average compliance at max load

            double dCgalfa, dBf;
            // Same form as Bp, but uses the effective profile deviation, which is multiplied into
            // the quotient directly.
            if (IsIceExtension)
            {
                dCgalfa = _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness * deffProfile * _data.CommonFacewidth / (F_t_TangentLoad(_data.IceClassData.TorqueOnPinion)
                    * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor);
            }
            else
            {
                dCgalfa = load.CommonClassNoteData.MaxSinglePairStiffness * deffProfile * _data.CommonFacewidth / (F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor);
            }
            dBf = dCgalfa;
            return dBf;

        }


        /// <summary>
        /// Factor for crowning of teeth and elasticity for critical rotational speeds.
        /// 5.3.8.1 
        /// </summary>
        /// <returns></returns>
        private double B_k_param(LoadData load, int iceBlockNo)
        {
            // THESIS 5.4.5 Proper Value of Dynamic Factor
            // klingel -> no crown input case
            if (_data.CalculationStandard == CalculationStandard.Iso && !IsCylGear())
                return 1;

            // Iso with non-cylindrical gears has already returned 1 above. Otherwise the result
            // starts at 0 and is filled by one of the relief branches.
            double dBk_Mp = 0;

            double dCgalfa;     // inverse of average compliance at max load

            // crowning should remain
            if (IsIceExtension)
            {
                // A zero load product returns 0 here, unlike the neutral 1 returned above.
                if (Utilities.IsEqual(F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }

                dCgalfa = _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness * _data.CommonFacewidth / (F_t_TangentLoad(_data.IceClassData.TorqueOnPinion)
                    * _data.IceClassData.KaIces[iceBlockNo] * _data.IceClassData.CommonClassNoteData.LoadSharingFactor);
            }
            else
            {
                if (Utilities.IsEqual(F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor, 0))
                {
                    return 0;
                }

                dCgalfa = load.CommonClassNoteData.MaxSinglePairStiffness * _data.CommonFacewidth / (F_t_TangentLoad(load) * load.ApplicationFactor * load.CommonClassNoteData.LoadSharingFactor);
            }

            // A positive relief sum uses the entered reliefs directly through Bk and keeps the
            // larger value. Otherwise any member whose relief is exactly 0 gets the optimum crown
            // Cay.
            double dAm_PL = _data.PTipRelief;
            double dAm_WL = _data.WTipRelief;

            // Page 179. Eq5.6
            // 수정된값 양, 음수 모두 지원
            if (dAm_PL + dAm_WL > 0)
            {
                // Page 179. Eq.5.57
                double dBk_1 = Bk(_data.PQualityClass, dAm_PL, dCgalfa);
                double dBk_2 = Bk(_data.WQualityClass, dAm_WL, dCgalfa);

                dBk_Mp = Math.Max(dBk_1, dBk_2);
            }
            else
            {
                // Only exactly-zero reliefs are replaced; a negative entered relief is kept as it
                // is.
                if (Utilities.IsEqual(dAm_PL, 0))   // 주동기어의 mesh stiffness
                {
                    dAm_PL = Cay(DrivingMember.Pinion);
                }

                if (Utilities.IsEqual(dAm_WL, 0))   // 종동기어의 mesh stiffness
                {
                    dAm_WL = Cay(DrivingMember.Wheel);
                }

                // Example: mean relief 20 and c' × b / load = 0.07 give |1 − 1.4| = 0.4.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    // Page 177. Eq5.43.
                    dBk_Mp = Math.Abs(1 - (dAm_PL + dAm_WL) / 2 * dCgalfa);
                    // MELVENIX uses the mean relief of both members, and the result is capped at 1.
                    dBk_Mp = Math.Min(dBk_Mp, 1);
                }
                else
                {

                    // Outside the Obbebex standard each member is rated by its own quality class
                    // and relief, and the larger value is kept.
                    double dBk_1 = Bk(_data.PQualityClass, dAm_PL, dCgalfa);
                    double dBk_2 = Bk(_data.WQualityClass, dAm_WL, dCgalfa);

                    dBk_Mp = Math.Max(dBk_1, dBk_2);

                }
            }



            return dBk_Mp;
        }


        /// <summary>
        /// Self crowning
        /// THESIS Page 187.  Self crowning 
        /// </summary>
        /// <param name="qualityClass"></param>
        /// <param name="dCa"></param>
        /// <param name="constLoad"></param>
        /// <returns></returns>
        private double Bk(int qualityClass, double dCa, double constLoad)
        {
            // Only gears with a quality number below the limit (7 for MELVENIX, 5 otherwise) get credit
            // for relief; others keep B_k = 1.
            int q = _data.CalculationStandard == CalculationStandard.Obbebex ? 7 : 5;

            // For example Ca = 10 and a constLoad of 0.07 give min(|1 − 0.7|, 1) = 0.3, so the
            // result always lies between 0 and 1.
            if (qualityClass < q)
            {
                return Math.Min(Math.Abs(1 - dCa * constLoad), 1);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Optimum crown
        /// THESIS Page 187. Eq5.75
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private double Cay(DrivingMember unit)
        {
            // Ca = (σHlim / 97 − 18.45)² / 18 + 1.5, which is never below 1.5 (reached at σHlim ≈
            // 1789.65). For example σHlim = 1500 gives 2.99² / 18 + 1.5 ≈ 2.0.
            double dCa = SigmaHlim(unit) / 97 - 18.45;

            return dCa * dCa / 18 + 1.5;
        }

        /// <summary>
        /// Dynamic factor, Kv
        /// </summary>
        private double Get_Kv(LoadData load, double N, int iceBlockNo)
        {
            // Returns 0 when the total contact ratio εγ is zero, and then skips the B factors.
            double dKv = 0;

            // Page 204 Table 5.4
            // Gears Page 181, Table 5.17
            // epsilon_Gamma from iso gear calculation
            double dEpsilGamma = Epsilon_Gamma(load, iceBlockNo, false);

            if (Utilities.IsEqual(dEpsilGamma, 0))
            {
                return dKv;
            }

            double dBp, dBf, dBk, dFaktor, dFaktora, dFaktor2, dFaktora2, dFaktor3, dN0, dN2;
            // Each B factor returns 0 when the load product is zero, which removes its term from
            // Kv.
            dBp = B_p_param(load, iceBlockNo);   // THESIS Page 195 Eq5.25
            dBf = B_f_param(load, iceBlockNo);
            dBk = B_k_param(load, iceBlockNo);

            // Page 204, Table 5.4
            if (IsCylGear())
            {
                // Cylindrical gears bound the resonance band by 0.85 and 1.15, other gears by 0.75
                // and 1.25. Under Iso, the lower bound is reduced when Ft × Ka / b is below 100.
                dN0 = 0.85;
                dN2 = 1.15;
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    double torqueOnPinion = IsIceExtension ? _data.IceClassData.TorqueOnPinion : load.MaxNominalTorque;
                    double Ft = F_t_TangentLoad(torqueOnPinion);
                    double Ka = IsIceExtension ? _data.IceClassData.KaIces[iceBlockNo] : load.ApplicationFactor;

                    var factor = Ft * Ka / _data.CommonFacewidth;
                    if (factor < 100) // When final value = 100, SetMaxValue Return dN0 and dN2
                    {
                        // For example a line load of 25 gives N0 = 0.5 + 0.35 × 0.5 = 0.675, and
                        // it rises to 0.85 as the load approaches 100.
                        dN0 = 0.5 + 0.35 * Math.Sqrt(factor / 100);
                    }
                }
            }
            else
            {
                dN0 = 0.75;
                dN2 = 1.25;
            }

            // Page 181, Table 5.17
            double dFaktor4 = 0.32;
            // These two coefficients are fixed and weight the Bp term below and above resonance.
            double dFaktora4 = 0.47;

            // Up to εγ = 2 the coefficients are constants; above it they fall hyperbolically. For
            // example εγ = 3 gives about 0.211, 0.067, 0.269 and 0.095.
            if (Utilities.IsLessOrEq(dEpsilGamma, 2)) // <= 2
            {
                dFaktor = 0.34;
                dFaktora = 0.23;

                dFaktor2 = 0.9;
                dFaktora2 = 0.47;
            }
            else
            {
                dFaktor = 0.57 / (dEpsilGamma - 0.3);
                dFaktora = 0.096 / (dEpsilGamma - 1.56);

                dFaktor2 = (0.57 - 0.05 * dEpsilGamma) / (dEpsilGamma - 1.44);
                dFaktora2 = 0.12 / (dEpsilGamma - 1.74);
            }

            // 0.75 up to εγ = 1.5, then a sine ramp up to 1 at 2.5. At 1.5 the sine is −1 (0.75)
            // and at 2.5 it is +1 (1.0), so the steps join smoothly.
            if (Utilities.IsLessOrEq(dEpsilGamma, 1.5))
            {
                dFaktor3 = 0.75;
            }
            else if (Utilities.IsLessOrEq(dEpsilGamma, 2.5))
            {
                dFaktor3 = 0.125 * Math.Sin(Math.PI * (dEpsilGamma - 2)) + 0.875;
            }
            else
            {
                dFaktor3 = 1;
            }

            // Page 204, Table 5.4
            double dKva_high = dFaktora4 * dBp + dFaktora2 * dBf + dFaktor3;
            // dKvmax holds across the resonance band. dKva_high, with no leading 1, is the
            // supercritical value used above N = 1.5.
            double dKvmax = 1 + dFaktor4 * dBp + dFaktor * dBf + dFaktor2 * dBk;


            // Calculation N = n1 / nE1
            // 무차원수 N을 이용해 B_p*Kp + B_f*Kf + B_k*Kb를 가중합한다.
            if (Utilities.IsLessOrEq(N, dN0))
            {
                // Subcritical range: Kv rises linearly from 1 at N = 0.
                dKv = 1 + N * (dFaktor4 * dBp + dFaktor * dBf + dFaktora * dBk);
            }
            else if (Utilities.IsLessOrEq(N, dN2))
            {
                // Inside the resonance band Kv is held at its maximum.
                dKv = dKvmax;   // Eq.5.11
            }
            else if (Utilities.IsLessOrEq(N, 1.5))
            {   // Eq.5.40
                // Linear blend from dKvmax at the upper band limit to dKva_high at N = 1.5. The
                // divisors 0.35 and 0.25 are 1.5 − 1.15 and 1.5 − 1.25. For example a cylindrical
                // N of 1.325 lands halfway.
                if (IsCylGear())
                {
                    dKv = dKva_high + (1.5 - N) / 0.35 * (dKvmax - dKva_high);
                }
                else
                {
                    dKv = dKva_high + (1.5 - N) / 0.25 * (dKvmax - dKva_high);
                }
            }
            else   // if (Utilities.IsGreater(N, 1.5))
            {
                // Page 181, Eq5,41
                dKv = dKva_high;
            }

            return dKv;
        }

        /// <summary>
        /// 5.3.8   Dynamic factor according to ISO 6336 
        /// (page 190)
        /// </summary>
        private double UpdateResonanceSpeedIsoMethod(LoadData load)
        {
            // Stays 0 unless the standard is Iso and the estimation method is General.
            double dn = 0; // Eigen freguency
            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                _commonClassNoteData = IsIceExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;

                if (_commonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.General)
                {
                    if (IsCylGear())
                    {
                        // reduced mass
                        double mred = CalReducedMassISO6336(_data, _commonClassNoteData.MassInforIso);
                        // Cylindrical gears take the reduced mass from the tip, root, base and
                        // inside diameters.
                        dn = CalResonanceSpeed(mred, _commonClassNoteData.MeanMeshStiffness);
                    }
                    else
                    {
                        // The relative masses are stored in the shared note data first, because
                        // CalReducedMassFromRelativeMass reads them from there.
                        _commonClassNoteData.RelativeGearMassPinion = CalRelativeMassIso10300(_commonClassNoteData.MaterialDensity, DrivingMember.Pinion);
                        _commonClassNoteData.RelativeGearMassWheel = CalRelativeMassIso10300(_commonClassNoteData.MaterialDensity, DrivingMember.Wheel);

                        var mred = CalReducedMassFromRelativeMass(load);
                        dn = CalResonanceSpeed(mred, _commonClassNoteData.MeanMeshStiffness);
                    }
                }
            }

            return dn;
        }

        /// <summary>
        /// 5.3.8   Dynamic factor, Kv 
        /// ISO - page 190
        /// </summary>
        /// <returns>Kv</returns>
        public double K_v_factor(LoadData load, int iceBlockNo)
        {
            // Reassigns the shared _commonClassNoteData field that the helper methods read later.
            _commonClassNoteData = IsIceExtension ? _data.IceClassData.CommonClassNoteData : load.CommonClassNoteData;

            // Input order : Direct - Simple - General - Input
            if (Kv <= 0)
            {
                // Kv serves as a cache. Once it is positive, later calls return it for any load or
                // ice block. A zero result is stored as well, so the next call computes again.
                double dKv = 0;
                if (_commonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Direct)
                {
                    // Direct uses the entered dynamic factor.
                    dKv = _commonClassNoteData.DynamicFactor;
                }
                else if (_commonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Simple)
                {
                    // K_v_Simple always sets 1.05; its speed check result is ignored, so Simple
                    // always yields 1.05.
                    if (!K_v_Simple(load, out dKv)) { }
                }
                else if (_commonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.General)
                {
                    // Starts from any resonance speed already stored in the note data.
                    double nE1 = _commonClassNoteData.ResonanceSpeed;
                    // THESIS Page 224 Eq.5.10, 

                    if (_data.CalculationStandard == CalculationStandard.Obbebex)
                    {
                        // The MELVENIX path always recalculates nE1 from masses. The ISO path keeps an
                        // entered ResonanceSpeed and calculates only when it is zero or less.
                        nE1 = nE1_speed(load);
                    }

                    // Iso keeps a stored positive speed and computes one only when it is zero or
                    // negative.
                    if (_data.CalculationStandard == CalculationStandard.Iso && nE1 <= 0)
                    {
                        nE1 = UpdateResonanceSpeedIsoMethod(load);
                    }

                    // N is the pinion speed over nE1. The ice path uses the bollard-condition
                    // pinion speed and passes a null load to Get_Kv.
                    if (Utilities.IsGreater(nE1, 0))
                    {
                        dKv = IsIceExtension ?
                            Get_Kv(null, _data.IceClassData.PinionSpeedBollardCondition / nE1, iceBlockNo)
                            : Get_Kv(load, load.NominalRatedSpeed / nE1, iceBlockNo);
                    }
                }
                else if (_commonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Input)
                {
                    // Input computes Kv for up to three entered critical speeds and keeps the
                    // largest. Speeds that are not positive contribute 0, so with none set the
                    // result is 0.
                    double rp_KvLow = 0, rp_KvhNum = 0, rp_kvhigh = 0;

                    double mcs = _commonClassNoteData.FirstOrderCS;
                    double hcs = _commonClassNoteData.SecondOrderCS;
                    double hcs3 = _commonClassNoteData.ThirdOrderCS;

                    double rpv = IsIceExtension ? _data.IceClassData.PinionSpeedBollardCondition : load.NominalRatedSpeed;

                    if (mcs > 0)
                    {
                        rp_KvLow = Get_Kv(load, rpv / mcs, iceBlockNo);
                    }
                    if (hcs > 0)
                    {
                        rp_KvhNum = Get_Kv(load, rpv / hcs, iceBlockNo);
                    }
                    if (hcs3 > 0)
                    {
                        rp_kvhigh = Get_Kv(load, rpv / hcs3, iceBlockNo);
                    }
                    dKv = Math.Max(Math.Max(rp_KvLow, rp_KvhNum), rp_kvhigh);
                }

                // Caches the result, including 0, for later calls.
                Kv = dKv;
            }

            return Kv;
        }

        /// <summary>
        /// Kv value as a function of linear speed from PD3
        /// </summary>
        /// <param name="dKv"></param>
        /// <returns></returns>
        public bool K_v_Simple(LoadData load, out double dKv)
        {
            // Returns true only when v × z1 is greater than 0 and below 300.
            dKv = 1.05;
            return (LinRefSpeed_v(load) * _data.PTeeth < 300) && Utilities.IsGreater(LinRefSpeed_v(load) * _data.PTeeth, 0);
        }

        /// <summary>
        /// baseline pitch error ( run-in)
        /// </summary>
        /// <returns></returns>
        public double Y_Alfa(DrivingMember unit, LoadData load, double f_pb)
        {
            // Stays 0 for standards other than Iso and Obbebex.
            double dy_alfa = 0;

            // 5.5.5   Amount of running-in for pitch of helix, Yβ
            double dv = LinRefSpeed_v(load);

            if (_data.CalculationStandard == CalculationStandard.Iso)
            {
                if (!IsCylGear())
                {
                    // Non-cylindrical gears under Iso use the pitch-line speed instead of the
                    // reference speed.
                    dv = LinPitchSpeed_v(load, IsIceExtension);
                }

                // --> 5.3.5.2 Gears_rawfile Page 190
                bool hasHeatTreatment = false;
                bool hasTreatment;

                // In the combined Iso/Obbebex class only the surface-hardening check applies.
                // Otherwise grey or ferritic nodular cast iron sets the first flag, which takes
                // precedence over surface hardening.
                if (_data.IsIsoAndObbebexClass)
                {
                    hasTreatment = IsIsoObbebexSurfaceHardened(unit);
                }
                else
                {
                    hasTreatment = IsIsoSufaceHardened(unit);

                    MaterialTypeIso materialType = unit == DrivingMember.Pinion ? _data.PMaterialTypeIso : _data.WMaterialTypeIso;
                    TreatmentIso treatment = unit == DrivingMember.Pinion ? _data.PTreatmentIso : _data.WTreatmentIso;

                    // 5.3.5.3
                    if (materialType == MaterialTypeIso.CastIronMaterials)
                    {
                        if (treatment == TreatmentIso.GreyCastIron || treatment == TreatmentIso.NodularCastIronFerritic)
                        {
                            hasHeatTreatment = true;
                        }
                    }
                }

                // Cast iron case: yα = 0.275 × fpb, capped at 11 above speed 10 and at 22 above
                // speed 5, with no cap at 5 or below. For example fpb = 50 at speed 12 gives
                // 13.75, capped to 11.
                if (hasHeatTreatment)
                {
                    dy_alfa = 0.275 * f_pb;

                    if (dv > 10)
                    {
                        dy_alfa = Math.Min(dy_alfa, 11);
                    }
                    else if (dv > 5)
                    {
                        dy_alfa = Math.Min(dy_alfa, 22);
                    }
                }
                else if (hasTreatment)
                {
                    // 5.5.4   Amount of running-in for pitch of helix, Yβ
                    dy_alfa = Math.Min(0.075 * f_pb, 3);
                }
                else
                {
                    // 5.5.5   Amount of running-in for pitch of helix, Yβ
                    dy_alfa = YaForThroughHardened(unit, f_pb, dv);
                }
            }
            else
            {

                // Under Obbebex, quenched-and-tempered and carbon steels use the through-hardened
                // rule; other materials get 0.075 × fpb, capped at 3.
                MaterialType material = unit == DrivingMember.Pinion ? _data.PMaterialType : _data.WMaterialType;

                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    if (!(material == MaterialType.QuenchedAndTempered
                        || material == MaterialType.CarbonSteel))
                    {
                        // 5.5.4   Amount of running-in for pitch of helix, Yβ
                        dy_alfa = Math.Min(0.075 * f_pb, 3);
                    }
                    else
                    {
                        // 5.5.5   Amount of running-in for pitch of helix, Yβ
                        dy_alfa = YaForThroughHardened(unit, f_pb, dv);
                    }
                }
            }

            return dy_alfa;
        }

        private double YaForThroughHardened(DrivingMember unit, double fPb, double v)
        {
            // Stays 0 when σHlim is not positive.
            double dy_alfa = 0;
            // 5.5.5   Amount of running-in for pitch of helix, Yβ
            // 안쪽 식
            // Page 203 Eq.5.85
            double sigmalimP = SigmaHlim(unit);
            if (sigmalimP > 0)
            {
                // yα = 160 × fpb / σHlim, capped at 6400/σHlim above speed 10 and at 12800/σHlim
                // above speed 5. For example fpb = 20 and σHlim = 800 give 4.0, below the cap of
                // 8.
                dy_alfa = 160 * fPb / sigmalimP;

                if (v > 10)
                {
                    // Eq.5.86 
                    dy_alfa = Math.Min(dy_alfa, 6400 / sigmalimP);
                }
                else if (v > 5)
                {
                    // Eq.5.87
                    dy_alfa = Math.Min(dy_alfa, 12800 / sigmalimP);
                }
            }
            return dy_alfa;
        }

        /// <summary>
        ///  Theorm 5.2.6
        /// </summary>
        /// <returns></returns>
        public double KF_Alfa(LoadData load)
        {
            // Uses ice block 0.
            return KF_Alfa(load, 0);
        }

        /// <summary>
        ///  Theorm 5.2.6
        /// </summary>
        /// <returns></returns>
        public double KF_Alfa(LoadData load, int iceBlockNo)
        {
            double dKF_a;
            // A positive entered KFa is used outside the ice extension. Otherwise the factor is
            // computed, raised to at least 1, and above 1 passed through KFalfaMax. The ice path
            // passes Ka = 1 because CalcKFaKHa applies the block's Ka itself.
            if (!IsIceExtension && load.KFa > 0)
            {
                dKF_a = load.KFa;
            }
            else
            {
                double dK_A = IsIceExtension ? 1 : load.ApplicationFactor;

                dKF_a = CalcKFaKHa(load, dK_A, iceBlockNo);

                if (dKF_a < 1)
                {
                    dKF_a = 1;
                }
                else
                {
                    dKF_a = KFalfaMax(dKF_a, load, iceBlockNo);      //THESIS 5.4.9.3 Provision
                }
            }
            return dKF_a;
        }
        public double KH_Alfa(LoadData load)
        {
            return KH_Alfa(load, 0);
        }

        public double KH_Alfa(LoadData load, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false)
        {
            // Same rule as KF_Alfa, but also forwards the bollard flag to the calculation.
            double dKH_a = 0;
            // theorem 5.4.8
            if (!IsIceExtension && load.KHa > 0)
            {
                dKH_a = load.KHa;
            }

            // True exactly when the entered-value branch above did not apply, so the two ifs never
            // both assign.
            if (IsIceExtension || load.KHa <= 0)
            {
                double dK_A = IsIceExtension ? 1 : load.ApplicationFactor;

                dKH_a = CalcKFaKHa(load, dK_A, iceBlockNo, bulkTempratueCalWithBollardCondition);

                if (dKH_a < 1)
                {
                    dKH_a = 1;
                }
                else
                {
                    dKH_a = KHalfaMax(dKH_a, load, iceBlockNo);      //THESIS 5.4.9.3 Provision
                }
            }
            return dKH_a;
        }

        /// <summary>
        /// Get profile deviation
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private double F_alfa(DrivingMember unit)
        {
            // Returns the member's entered profile deviation.
            return unit == DrivingMember.Pinion ? _data.PProfileDeviation : _data.WProfileDeviation;
        }

        /// <summary>
        ///  Theorm 5.3.7
        /// </summary>
        public double CalcKFaKHa(LoadData load, double dK_A, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false)
        {
            // Computed only for cylindrical or ISO 10300 gears; all other gears get 1.
            double kFa = 0;
            // THESIS page 202 5.5.1.4         
            if (IsCylGear() || IsIso10300())
            {
                // tangential load, Ft
                double dF_t, dfpbEff, dEpsilGamma, dcgamma;

                if (IsIceExtension)
                {
                    // Gears Eq. 5.100
                    // 5.5.10.1.3  Calculation of KFalfa and KHalfa for horizontal displacement 
                    double KA = bulkTempratueCalWithBollardCondition ? 1 : _data.IceClassData.KaIces[iceBlockNo];
                    double Kh = bulkTempratueCalWithBollardCondition ? _data.IceClassData.KhBetaMCR : _data.IceClassData.KhBetas[iceBlockNo];

                    // The ice load is Ft(torque) × KA × Kv × KHβ. With the bollard flag, KA is 1
                    // and the MCR KHβ replaces the per-block value.
                    dF_t = F_t_TangentLoad(_data.IceClassData.TorqueOnPinion) * KA * _data.IceClassData.CommonClassNoteData.DynamicFactor * Kh;
                }
                else
                {
                    // The non-ice load includes the load-sharing factor, Kv and the load's KHb.
                    dF_t = F_t_TangentLoad(load) * dK_A * load.CommonClassNoteData.LoadSharingFactor * load.CommonClassNoteData.DynamicFactor * load.KHb;
                }

                // TransverseLoadFactor applies the tip-relief halving described in
                // EffectiveDeviationRunningIn.
                dfpbEff = EffectiveDeviationRunningIn(EffectiveDeviationType.TransverseLoadFactor, load, iceBlockNo, dK_A, bulkTempratueCalWithBollardCondition);
                dEpsilGamma = Epsilon_Gamma(load, iceBlockNo);

                dcgamma = IsIceExtension ? _data.IceClassData.CommonClassNoteData.MeanMeshStiffness : load.CommonClassNoteData.MeanMeshStiffness;
                // A mesh stiffness that is not positive falls back to c_gamma with beff = 0, which
                // returns 0 for non-cylindrical gears.
                if (dcgamma <= 0)
                {
                    dcgamma = c_gamma(load);
                }

                // Above εγ = 2 the square-root form is used, otherwise εγ/2 × (0.9 + 0.4 × cγ ×
                // fpb × b / Ft). For example εγ = 1.6 with cγ × fpb × b / Ft = 0.5 gives 0.8 × 1.1
                // = 0.88, which the callers raise to 1.
                if (dEpsilGamma > 2)
                {
                    kFa = 0.9 + 0.4 * Math.Sqrt(2 * (dEpsilGamma - 1) / dEpsilGamma) * dcgamma * dfpbEff * _data.CommonFacewidth / dF_t;
                }
                else
                {
                    kFa = dEpsilGamma / 2 * (0.9 + 0.4 * dcgamma * dfpbEff * _data.CommonFacewidth / dF_t);
                }
            }
            else
            {
                kFa = 1;
            }

            return kFa;
        }
        #endregion
    }
}
