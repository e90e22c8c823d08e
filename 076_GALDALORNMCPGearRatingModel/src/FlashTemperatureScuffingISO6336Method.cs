using System;
using System.Linq;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// The flash temperature scuffing load capacity calculation class
    /// according to ISO 6336-20:2017
    /// This class implements the algorithms, relevant constants and evaluation criteria regarding flash temperature and its causes
    /// for scuffing load capacity of cylindrical, narrow and wide bevel/hypoid gears.
    /// </summary>
    public class FlashTemperatureScuffingISO6336Method : FlashTemperatureScuffingCalculation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlashTemperatureScuffingISO6336Method"/> class.
        /// </summary>
        /// <param name="data">The raw data for internal calculation</param>
        public FlashTemperatureScuffingISO6336Method(Data data)
            : base(data)
        {
            // The friction and bulk-temperature constants are fixed for this method and do not
            // depend on the input data.
            FrictionCoefficientConst = 0.06;
            BulkTemperatureConst = 0.47;
            // The flash-temperature constant scales linearly with the thermo-elastic factor. For a
            // factor of 50 it is 2.52 / √60 ≈ 0.3253, and a factor of 0 makes it 0.
            FlashTemperatureConst = data.ThermoElasticFactor / 50.0 * 2.52 / Math.Sqrt(60.0);
        }

        /// <summary>
        /// The rolling path factor calculation according to clause 8.8.1.
        /// </summary>
        /// <param name="load">The loading data from generator</param>
        /// <param name="dKa">Individual face load factor</param>
        /// <param name="isIceExtension">Whether it is ice-class or not</param>
        /// <param name="iceBlockNo">Index of the ice load block</param>
        /// <param name="bulkTempratueCalWithBollardCondition">Whether use bollard condition factors for calculation or not</param>
        /// <returns>Rolling path factor</returns>
        public override double C_eff(LoadData load, double dKa, bool isIceExtension, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false)
        {
            double result;
            // The ice-class branch ignores the load and dKa arguments. It takes its torque and
            // load sharing from the ice-class data instead.
            if (isIceExtension)
            {
                // Class guideline CG-0036 Table 26 ice class extension
                double kai = bulkTempratueCalWithBollardCondition ? 1.0 : _data.IceClassData.KaIces[iceBlockNo];
                result = _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) * kai
                         * _data.IceClassData.CommonClassNoteData.LoadSharingFactor // not in 6336-1 KAgamma has this, in the class guideline KAgamma not>=1.0 add this factor
                         / (_data.CommonFacewidth * _data.IceClassData.CommonClassNoteData.MeanMeshStiffness);
            }
            else
            {
                // ceff = Fbt · KA · load-sharing factor / (b · cγ). For example, Fbt = 10000, KA =
                // 1.25, factor 1, b = 100 and cγ = 20 give 6.25.
                result = _cn.F_bt_TangBaseLoad(load) * dKa * load.CommonClassNoteData.LoadSharingFactor // not in 6336-1
                         / (_data.CommonFacewidth * load.CommonClassNoteData.MeanMeshStiffness);
            }

            return result;
        }

        /// <summary>
        /// Defines the equivalent crowning unit for gears according to clause 8.5.2.5
        /// </summary>
        /// <param name="unit">Distinguish between pinion and wheel for equivalent crowning unit</param>
        /// <returns>Equivalent crowning (m)</returns>
        public override double Scu_Caeq(DrivingMember unit)
        {
            double result;
            // Cylindrical gears always use the effective tip relief. For bevel gears a C_aeq of
            // exactly 0 counts as unset and falls back to the common equivalent tip relief.
            if (_cn.IsCylGear())
            {
                result = EffectiveTipRelief(unit);
            }
            else if (C_aeq(unit) != 0)
            {
                result = C_aeq(unit);
            }
            else
            {
                result = _cn.EquTipRelief_C_aeq(unit);
            }

            return result;
        }

        /// <summary>
        /// The formula regarding scuffing temperature for runaway type scuffing load capacity
        /// </summary>
        /// <param name="isOldIceClass">Is the ice class the old one? (Y-2015, N-new)</param>
        /// <returns>The scuffing temperature</returns>
        protected override double ScuffingTemperature(bool isOldIceClass)
        {
            return 80 + ((0.85 + 1.4 * _data.RelativeWeldingFactor) * Math.Pow(_data.FZGLoadStage, 2)) * _data.LubricantFactor * Math.Pow(Scu_EtaOil(isOldIceClass), -0.05);
        }

        /// <summary>
        /// Fill xcorr according to ISO6336 formula -7a and -7b (clause 8.8.1).
        /// </summary>
        /// <param name="load">The loading data from generator</param>
        /// <param name="dKa">Individual face load factor</param>
        /// <param name="isIceExtension">For ice class extension calculation</param>
        /// <param name="bulkTempratueCalWithBollardCondition">Whether bulk temperature and flash temperature are calculated in bollard condition or not</param>
        protected override void Scu_FillXcorr(LoadData load, double dKa, bool isIceExtension, bool bulkTempratueCalWithBollardCondition = false)
        {
            // Load block 0 is always used here, so for ice-class runs only the first block's
            // factor feeds Xcorr.
            double ceff = C_eff(load, dKa, isIceExtension, 0, bulkTempratueCalWithBollardCondition);

            // When the pinion drives, only the approach side (negative GammaY) is corrected. When
            // the wheel drives, only the recess side (positive GammaY) is corrected.
            if (_data.DrivingMember == DrivingMember.Pinion)
            {
                // Xcorr = 1 + (ceff − Cae2)/50 · (|GammaY| / (GammaE − GammaA))³. It grows with
                // the cube of the distance from the pitch point.
                double cCon = (ceff - Cae2) / 50.0 * Math.Pow(1.0 / (GammaE - GammaA), 3);

                // GammaY and Xcorr are read and written at indices 0..99, so both must hold at
                // least 100 entries.
                for (int j = 0; j < 100; j++)
                {
                    if (GammaY[j] < 0)
                    {
                        double fClac = 1 + cCon * Math.Pow(-GammaY[j], 3);

                        // An entry is written only when the factor exceeds 1, which happens when
                        // ceff > Cae2 (or Cae1). Every other entry keeps its previous Xcorr value.
                        if (fClac > 1)
                        {
                            Xcorr[j] = fClac;
                        }
                    }
                }
            }
            else
            {
                double cCon = (ceff - Cae1) / 50.0 * Math.Pow(1.0 / (GammaE - GammaA), 3);
                for (int j = 0; j < 100; j++)
                {
                    if (GammaY[j] > 0)
                    {
                        double fClac = 1 + cCon * Math.Pow(GammaY[j], 3);

                        if (fClac > 1)
                        {
                            Xcorr[j] = fClac;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate rhorc according to formula 15 (clause 8.5.2.1).
        /// </summary>
        /// <returns>The reduced relative radius of curvature at the reference cylinder.</returns>
        public override double Scu_RoRedC()
        {
            double result = 0;
            double r1 = 0, r2 = 0;

            if (_cn.IsCylGear())
            {
                // This guard skips a ratio of −1, which would divide by zero. The radii then stay
                // 0 and the result is 0.
                if ((1 + _data.Ratio) != 0)
                {
                    double alfaTw = _cn.Alfa_tw();
                    // Pitch-point radii split a · sin αtw in the ratio 1:u. For a = 200, u = 3 and
                    // sin αtw = 0.342: r1 = 17.1, r2 = 51.3 and ρ = 12.8.
                    r1 = (1 / (1 + _data.Ratio)) * _data.CentreDistance * Math.Sin(alfaTw);
                    r2 = _data.Ratio / (1 + _data.Ratio) * _data.CentreDistance * Math.Sin(alfaTw);
                }
            }
            else
            {
                double alfaT = _cn.Alfa_t();
                // The bevel radii use the pinion mean cone distance and pitch cone angle, which is
                // converted from degrees. The wheel radius is the pinion radius times the ratio.
                r1 = _data.PMeanConeDistance * Math.Tan(_data.PPitchConeAngle * Math.PI / 180) * Math.Sin(alfaT);
                r2 = _data.PMeanConeDistance * Math.Tan(_data.PPitchConeAngle * Math.PI / 180) * Math.Sin(alfaT) * _data.Ratio;
            }

            // If both radii are zero, the reduced radius is returned as 0 rather than dividing by
            // zero.
            if (r1 + r2 != 0)
            {
                result = (r1 * r2) / (r1 + r2);
            }

            return result;
        }

        /// <summary>
        /// Calculate rho1y according to formula 14 and 15 (clause 8.5.2.2).
        /// </summary>
        /// <param name="gammaY">Decimal degree of overlap for engagement limit position.</param>
        /// <returns>Radial distance in profile plane.</returns>
        public override double Scu_Rho1y(double gammaY)
        {
            double r1 = 0;

            // A ratio of 0 returns radius 0 for both cylindrical and bevel gears.
            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double ratio = _data.Ratio;
                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        // Internal gears take a negative ratio, so (1 + u) and the wheel radius
                        // follow the internal-mesh signs whatever sign the stored ratio has.
                        ratio = -Math.Abs(ratio);
                    }

                    // At GammaY = 0 this reduces to the pitch-point radius. Positive GammaY moves
                    // toward the pinion tip and enlarges the radius.
                    r1 = (1 + gammaY) / (1 + ratio) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    double alfaT = _cn.Alfa_t();
                    r1 = _data.PMeanConeDistance * Math.Tan(_data.PPitchConeAngle * Math.PI / 180) * Math.Sin(alfaT) * (1 + gammaY);
                }
            }

            return r1;
        }

        /// <summary>
        /// Calculate rho2y according to formula 14 and 15 (clause 8.5.2.3).
        /// </summary>
        /// <param name="gammaY">Decimal degree of overlap for engagement limit position.</param>
        /// <returns>Radial distance in profile plane.</returns>
        public override double Scu_Rho2y(double gammaY)
        {
            double r2 = 0;

            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double ratio = _data.Ratio;
                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        ratio = -Math.Abs(ratio);
                    }

                    // The wheel radius shrinks as GammaY grows. The two radii always sum to u + 1
                    // times the pitch-point pinion radius.
                    r2 = (ratio - gammaY) / (1 + ratio) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    double alfaT = _cn.Alfa_t();
                    r2 = _data.PMeanConeDistance * Math.Tan(_data.PPitchConeAngle * Math.PI / 180) * Math.Sin(alfaT) * (_data.Ratio - gammaY);
                }
            }

            return r2;
        }

        /// <summary>
        /// Workaround for the D fmos calculation for which formula 23 says
        /// it should be -> Ft as a Fm.  However, this is not used in the formula.
        /// So to remove the constraint that we should pass "Fm" for
        /// calculation, a method is created with a different context
        /// in the calculation.
        ///
        /// The method will invoke the by-reference torque calculation
        /// to derive the t. Then use the WOTF calculation method
        /// from common calcules.
        /// </summary>
        /// <param name="torqueOnPinion">Any torque</param>
        /// <returns>The load, Ft by the by-reference calculation</returns>
        protected override double TangentialForceForWbt(double torqueOnPinion)
        {
            // The torque is converted directly to the tangential force without a mean-force
            // argument.
            return _cn.F_t_TangentLoad(torqueOnPinion);
        }

        /// <summary>
        /// Evaluates and returns the appropriate scuffing load capacity category according to clause 8.5.
        /// </summary>
        /// <param name="ceff">The rolling path factor calculated for the gear set.</param>
        /// <param name="load">The loading data from generator</param>
        /// <returns>The load capacity category.</returns>
        public override int GetScuffingCategory(double ceff, LoadData load)
        {
            int scuffingXgammaMethod;
            // Null data with index 0 is passed. The common face width is used, so the overlap
            // ratio does not depend on any load case.
            double epsilonBeta = _cn.Epsilon_Beta(null, 0, true); // any data can, use common from face width of pinion
            // A single adequate member, pinion or wheel, is enough to choose the "with profile
            // modification" category.
            bool isAdequateProfileMod = IsAdequateProfileModification(ceff, DrivingMember.Pinion)
                                        || IsAdequateProfileModification(ceff, DrivingMember.Wheel);

            if (_cn.IsCylGear())
            {
                // A helix angle of exactly 0 is treated as spur. Any other value goes through the
                // overlap-ratio bands.
                if (_data.HelixAngle == 0)
                {
                    if (!isAdequateProfileMod)
                    {
                        // These codes select the matching Ch4431…Ch4437 distribution routine, so
                        // they must stay in step with those method names.
                        scuffingXgammaMethod = 4431;
                    }
                    else
                    {
                        scuffingXgammaMethod = 4432;
                    }
                }
                else
                {
                    if (epsilonBeta <= 0.8)
                    {
                        if (!isAdequateProfileMod)
                        {
                            scuffingXgammaMethod = 4434;
                        }
                        else
                        {
                            scuffingXgammaMethod = 4436;
                        }
                    }
                    else if (epsilonBeta >= 1.2)
                    {
                        if (!isAdequateProfileMod)
                        {
                            scuffingXgammaMethod = 4435;
                        }
                        else
                        {
                            scuffingXgammaMethod = 4437;
                        }
                    }
                    else
                    {
                        // For 0.8 < εβ < 1.2 the code 999 selects Ch999, which interpolates
                        // between the narrow- and wide-helix distributions.
                        scuffingXgammaMethod = 999;
                    }
                }
            }
            else
            {
                // The last ice load block is used as the index, so LoadBlockNumbers must be at
                // least 1.
                double epsilonGamma = _cn.Epsilon_Gamma(load, _data.IceClassData.LoadBlockNumbers - 1, false); // any data can, use common from face width of pinion
                // Bevel sets with total contact ratio below 2 use the narrow-bevel distribution
                // (9910). All others use the wide one (9911).
                scuffingXgammaMethod = epsilonGamma < 2 ? 9910 : 9911;
            }

            return scuffingXgammaMethod;
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for Method B; Yf=2.5; (clause 8.5.2.2)
        /// </summary>
        protected override void Ch4431()
        {
            // The coarser of the two quality grades is taken, with 7 as the floor. For q = 7 the
            // ramp runs from 1/3 at GammaA to 2/3 just before GammaB, then jumps to 1.
            double q = (_data.PQualityClass > _data.WQualityClass) ? _data.PQualityClass : _data.WQualityClass;
            if (q < 7)
            {
                q = 7.0;
            }

            for (int j = 0; j < 100; j++)
            {
                if (GammaY[j] < GammaB)
                {
                    Xgamma[j] = ((q - 2) / 15.0) + ((GammaY[j] - GammaA) / 3 / (GammaB - GammaA));
                }
                else if (GammaY[j] < GammaD)
                {
                    Xgamma[j] = 1.0;
                }
                else
                {
                    Xgamma[j] = ((q - 2) / 15.0) + (((GammaE - GammaY[j]) / 3) / (GammaE - GammaD));
                }
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for Method B; Yf=2.5;  (clause 8.5.2.3)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void Ch4432(double ceff)
        {
            bool isAdequatePmod = IsAdequateProfileModification(ceff, DrivingMember.Pinion);
            bool isAdequateWmod = IsAdequateProfileModification(ceff, DrivingMember.Wheel);

            for (int j = 0; j < 100; j++)
            {
                // With both members modified, the load rises linearly from 0 at A to 1 at B and
                // falls back to 0 from D to E.
                if (isAdequatePmod && isAdequateWmod)
                {
                    // (5, 6, 7, 8, 9) -> k = 1 to Y 100
                    if (GammaY[j] < GammaB)
                    {
                        Xgamma[j] = (GammaY[j] - GammaA) / (GammaB - GammaA);
                    }
                    else if (GammaY[j] > GammaD)
                    {
                        Xgamma[j] = (GammaE - GammaY[j]) / (GammaE - GammaD);
                    }
                    else
                    {
                        Xgamma[j] = 1.0;
                    }
                }
                else if (isAdequateWmod)
                {
                    // (5, 6, 7, 8) only pinion
                    if (GammaY[j] <= GammaF)
                    {
                        Xgamma[j] = (GammaY[j] - GammaA) / (GammaB - GammaA);
                    }
                    else if (GammaY[j] > GammaF && GammaY[j] < GammaB)
                    {
                        // Between F and B the load starts at a third and adds a third of the
                        // linear ramp. It reaches 2/3 just before B.
                        Xgamma[j] = (1.0 / 3.0) + (((GammaY[j] - GammaA) / (GammaB - GammaA)) / 3);
                    }
                    else if (GammaY[j] >= GammaB && GammaY[j] < GammaD)
                    {
                        Xgamma[j] = 1.0;
                    }
                    else if (GammaY[j] >= GammaD && GammaY[j] < GammaG)
                    {
                        Xgamma[j] = (GammaE - GammaY[j]) / (GammaE - GammaD);
                    }
                    else
                    {
                        Xgamma[j] = (1.0 / 3.0) + (((GammaE - GammaY[j]) / (GammaE - GammaD)) / 3);
                    }
                }
                else if (isAdequatePmod)
                {
                    // (9, 7, 8, 6) only wheel -> k = 1 to Y 100
                    if (GammaY[j] <= GammaF)
                    {
                        Xgamma[j] = (1.0 / 3.0) + (((GammaY[j] - GammaA) / (GammaB - GammaA)) / 3.0);
                    }
                    else if (GammaY[j] > GammaF && GammaY[j] < GammaB)
                    {
                        Xgamma[j] = (GammaY[j] - GammaA) / (GammaB - GammaA);
                    }
                    else if (GammaY[j] >= GammaB && GammaY[j] < GammaD)
                    {
                        Xgamma[j] = 1.0;
                    }
                    else if (GammaY[j] >= GammaD && GammaY[j] < GammaG)
                    {
                        Xgamma[j] = (1.0 / 3.0) + (((GammaE - GammaY[j]) / (GammaE - GammaD)) / 3.0);
                    }
                    else
                    {
                        Xgamma[j] = (GammaE - GammaY[j]) / (GammaE - GammaD);
                    }
                }
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for Method B; Yf=2.5.  (clause 8.5.2.4)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void Ch4437(double ceff)
        {
            bool isAdequatePmod = IsAdequateProfileModification(ceff, DrivingMember.Pinion);
            bool isAdequateWmod = IsAdequateProfileModification(ceff, DrivingMember.Wheel);

            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();

            double epsilonAlpha = _cn.Epsilon_Alfa();

            // A non-positive transverse contact ratio leaves Xgamma unchanged.
            if (epsilonAlpha > 0)
            {
                // For εα = 1.5, xk1 = 0.6667 + 0.5/3.75 = 0.8 and xk2 = 0.6667 + 0.5/7.5 ≈ 0.7333.
                double xk1 = (1 / epsilonAlpha) + ((epsilonAlpha - 1) / (epsilonAlpha * (epsilonAlpha + 1)));
                double xk2 = (1 / epsilonAlpha) + ((epsilonAlpha - 1) / (2 * epsilonAlpha * (epsilonAlpha + 1)));
                for (int j = 0; j < 100; j++)
                {
                    // k = 1 to Y 100 ->
                    if (isAdequatePmod && isAdequateWmod)
                    {
                        // (5, 6, 7, 8, 9)
                        if (GammaY[j] < GammaF)
                        {
                            Xgamma[j] = xk1 * (GammaY[j] - GammaA) / (GammaF - GammaA);
                        }
                        else if (GammaY[j] > GammaG)
                        {
                            Xgamma[j] = xk1 * (GammaE - GammaY[j]) / (GammaE - GammaG);
                        }
                        else
                        {
                            Xgamma[j] = xk1;
                        }
                    }
                    else if (isAdequateWmod)
                    {
                        // (5, 6, 7, 8)
                        if (GammaY[j] <= GammaF)
                        {
                            Xgamma[j] = xk2 * (GammaY[j] - GammaA) / (GammaF - GammaA);
                        }
                        else if (GammaY[j] > GammaF && GammaY[j] < GammaG)
                        {
                            Xgamma[j] = xk2;
                        }
                        else
                        {
                            // The unmodified flank carries the plateau value scaled by the
                            // buttressing factor instead of ramping down to zero.
                            Xgamma[j] = xk2 * ButtressingFactorAtGivenPosition(GammaY[j]);
                        }
                    }
                    else if (isAdequatePmod)
                    {
                        // (9, 7, 8, 6)
                        if (GammaY[j] <= GammaF)
                        {
                            Xgamma[j] = xk2 * ButtressingFactorAtGivenPosition(GammaY[j]);
                        }
                        else if (GammaY[j] > GammaF && GammaY[j] < GammaG)
                        {
                            Xgamma[j] = xk2;
                        }
                        else
                        {
                            Xgamma[j] = xk2 * (GammaE - GammaY[j]) / (GammaE - GammaG);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for Method B; Yf=2.5.  (clause 8.5.2.4)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void Ch4438(double ceff)
        {
            // GammaM is the midpoint of the path of contact. It splits the approach-side and
            // recess-side formulas.
            GammaM = 0.5 * (GammaE + GammaA);
            double epsilonAlpha = _cn.Epsilon_Alfa();
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double finalK = ButtressingFactorAtEndPosition();

            for (int j = 0; j < 100; j++)
            {
                // Exact equality with ceff selects the symmetric parabolic distribution. Any
                // difference goes through the blended branches.
                if (Cae1 == ceff && Cae2 == ceff)
                {
                    Xgamma[j] = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (Math.Pow(epsilonAlpha, 3) * Math.Pow(GammaD - GammaA, 2)));
                }
                else
                {
                    if (GammaY[j] < GammaM)
                    {
                        if (Cae2 < ceff)
                        {
                            double kClac = 1.0;
                            if (GammaY[j] < GammaH)
                            {
                                // K falls linearly from finalK at GammaA to 1 at GammaH.
                                kClac = finalK - ((GammaY[j] - GammaA) / (GammaH - GammaA) * (finalK - 1));
                            }

                            double xkPa = (1.0 / epsilonAlpha) * kClac;
                            double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (Math.Pow(epsilonAlpha, 3) * Math.Pow(GammaD - GammaA, 2)));
                            // The buttressed distribution and the parabola are blended by weight
                            // Cae2/ceff. At Cae2 = 0 only the buttressed one applies, and at Cae2
                            // = ceff only the parabola.
                            Xgamma[j] = (1 - Cae2 / ceff) * xkPa + (Cae2 / ceff) * xkHalf;
                        }
                        else
                        {
                            // A value below −100 is the "not yet computed" marker. Once set,
                            // GammaAp is kept for the rest of the loop and for later calls until
                            // it is reset.
                            if (GammaAp < -100)
                            {
                                GammaAp = GammaA + (epsilonAlpha / 6 * (GammaD - GammaA) * (Cae2 / ceff - 1));
                            }

                            if (GammaY[j] < GammaAp)
                            {
                                // Before GammaAp the profile is relieved beyond ceff and carries
                                // no load.
                                Xgamma[j] = 0;
                            }
                            else
                            {
                                // The peak is scaled by 3/(4 − Cae2/ceff). At ratio 1 this gives
                                // the unscaled 1.5/εα, and at ratio 2 it gives 1.5 times that.
                                Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae2 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaAp - GammaM, 2));
                            }
                        }
                    }
                    else
                    {
                        if (Cae1 < ceff)
                        {
                            double kClac = 1.0;
                            if (GammaY[j] > GammaI)
                            {
                                kClac = 1.0 + ((GammaY[j] - GammaI) / (GammaE - GammaI) * (finalK - 1));
                            }

                            double xkPa = (1.0 / epsilonAlpha) * kClac;
                            double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (Math.Pow(epsilonAlpha, 3) * Math.Pow(GammaD - GammaA, 2)));
                            Xgamma[j] = (1 - Cae1 / ceff) * xkPa + (Cae1 / ceff) * xkHalf;
                        }
                        else
                        {
                            if (GammaEp < -100)
                            {
                                GammaEp = GammaE - (epsilonAlpha / 6 * (GammaD - GammaA) * (Cae1 / ceff - 1));
                            }

                            if (GammaY[j] > GammaEp)
                            {
                                Xgamma[j] = 0;
                            }
                            else
                            {
                                Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae1 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaEp - GammaM, 2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for
        /// Wide profile modification either pinion or wheel or both are within
        /// the permissible range Mod2<=1.2(-) (clause 8.5.2.6)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void Ch999(double ceff)
        {
            bool isAdequatePmod = IsAdequateProfileModification(ceff, DrivingMember.Pinion);
            bool isAdequateWmod = IsAdequateProfileModification(ceff, DrivingMember.Wheel);
            double epsilonBeta = _cn.Epsilon_Beta(null, 0, true);
            double[] xgAlike, xgOthers;

            // Both flags are evaluated. If either member is adequate, the modified pair
            // Ch4436/Ch4437 is used.
            if (isAdequatePmod | isAdequateWmod)
            {
                Ch4436(ceff);
                // xgAlike keeps a reference to the filled array. Xgamma is replaced before the
                // second fill so the first result is not overwritten.
                xgAlike = Xgamma;
                Xgamma = new double[100];
                Ch4437(ceff);
                xgOthers = Xgamma;
            }
            else
            {
                Ch4434();
                xgAlike = Xgamma;
                Xgamma = new double[100];
                Ch4435();
                xgOthers = Xgamma;
            }

            Xgamma = new double[100];
            for (int j = 0; j < 100; j++)
            {
                // Linear blend on εβ. At 0.8 the result is all xgAlike, at 1.2 all xgOthers, and
                // at 1.0 half of each.
                Xgamma[j] = (xgAlike[j] * (1.2 - epsilonBeta) / 0.4) + (xgOthers[j] * (epsilonBeta - 0.8) / 0.4);
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for
        /// Narrow bevel gear. (clause 8.5.2.7)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void NarrowBevelGears(double ceff)
        {
            // Ch4434 must run first because its Xgamma values are read back below as the
            // buttressed share.
            Ch4434();
            GammaM = 0.5 * (GammaE + GammaA);
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double epsilonAlpha = _cn.Epsilon_Alfa();

            for (int j = 0; j < 100; j++)
            {
                if (GammaY[j] < GammaM)
                {
                    if (Cae2 < ceff)
                    {
                        double xkPa = Xgamma[j]; // k = 1 to Y 100
                        // Unlike Ch4438, the narrow-bevel parabola divides by εα to the first
                        // power and by the span GammaE − GammaA.
                        double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (epsilonAlpha * Math.Pow(GammaE - GammaA, 2)));
                        Xgamma[j] = (1 - Cae2 / ceff) * xkPa + (Cae2 / ceff) * xkHalf;
                    }
                    else
                    {
                        if (GammaAp < -100)
                        {
                            GammaAp = GammaA + (epsilonAlpha / 6 * (GammaE - GammaA) * (Cae2 / ceff - 1));
                        }

                        if (GammaY[j] < GammaAp)
                        {
                            Xgamma[j] = 0;
                        }
                        else
                        {
                            Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae2 / ceff));
                            Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaAp - GammaM, 2));
                        }
                    }
                }
                else
                {
                    if (Cae1 < ceff)
                    {
                        double xkPa = Xgamma[j];
                        double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (epsilonAlpha * Math.Pow(GammaE - GammaA, 2)));
                        Xgamma[j] = (1 - Cae1 / ceff) * xkPa + (Cae1 / ceff) * xkHalf;
                    }
                    else
                    {
                        if (GammaEp < -100)
                        {
                            GammaEp = GammaE - (epsilonAlpha / 6 * (GammaE - GammaA) * (Cae1 / ceff - 1));
                        }

                        if (GammaY[j] > GammaEp)
                        {
                            Xgamma[j] = 0;
                        }
                        else
                        {
                            Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae1 / ceff));
                            Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaEp - GammaM, 2));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The function from ISO6336. Use properly formatted table Xgamma for
        /// Wide bevel gear. (clause 8.5.2.8)
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        protected override void WideBevelGears(double ceff)
        {
            GammaM = 0.5 * (GammaE + GammaA);
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();

            double epsilonAlpha = _cn.Epsilon_Alfa();
            for (int j = 0; j < 100; j++)
            {
                // A tolerance of 1e-6 treats near-equal relief values as fully matched and avoids
                // floating-point misses.
                if (Math.Abs(Cae1 - ceff) < 1e-6 && Math.Abs(Cae2 - ceff) < 1e-6)
                {
                    Xgamma[j] = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (epsilonAlpha * Math.Pow(GammaE - GammaA, 2)));
                }
                else
                {
                    if (GammaY[j] < GammaM)
                    {
                        if (Cae2 < ceff)
                        {
                            // The buttressing factor is evaluated per position here rather than by
                            // the linear ramp used in Ch4438.
                            double kClac = ButtressingFactorAtGivenPosition(GammaY[j]);
                            double xkPa = (1.0 / epsilonAlpha) * kClac;
                            double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (epsilonAlpha * Math.Pow(GammaE - GammaA, 2)));
                            Xgamma[j] = (1 - Cae2 / ceff) * xkPa + (Cae2 / ceff) * xkHalf;
                        }
                        else
                        {
                            if (GammaAp < -100)
                            {
                                GammaAp = GammaA + (epsilonAlpha / 6 * (GammaE - GammaA) * (Cae2 / ceff - 1));
                            }

                            if (GammaY[j] < GammaAp)
                            {
                                Xgamma[j] = 0;
                            }
                            else
                            {
                                Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae2 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaAp - GammaM, 2));
                            }
                        }
                    }
                    else
                    {
                        if (Cae1 < ceff)
                        {
                            double kClac = ButtressingFactorAtGivenPosition(GammaY[j]);
                            double xkPa = (1.0 / epsilonAlpha) * kClac;
                            double xkHalf = (1.5 / epsilonAlpha) - (6 * Math.Pow(GammaY[j] - GammaM, 2) / (epsilonAlpha * Math.Pow(GammaE - GammaA, 2)));
                            Xgamma[j] = (1 - Cae1 / ceff) * xkPa + (Cae1 / ceff) * xkHalf;
                        }
                        else
                        {
                            if (GammaEp < -100)
                            {
                                GammaEp = GammaE - (epsilonAlpha / 6 * (GammaE - GammaA) * (Cae1 / ceff - 1));
                            }

                            if (GammaY[j] > GammaEp)
                            {
                                Xgamma[j] = 0;
                            }
                            else
                            {
                                Xgamma[j] = (1.5 / epsilonAlpha) * (3 / (4 - Cae1 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) / Math.Pow(GammaEp - GammaM, 2));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the profile modification against the acceptable limits
        /// </summary>
        /// <param name="ceff">Rolling path factor</param>
        /// <param name="unit">Specific unit to calculate the Caeq</param>
        /// <returns>If the modification is adequate or not</returns>
        protected override bool IsAdequateProfileModification(double ceff, DrivingMember unit)
        {
            double caeq = Scu_Caeq(unit);
            // The profile modification is adequate only when Caeq lies between
            // MinProfileModification · ceff and MaxProfileModification · ceff, both ends included.
            return caeq >= _data.MinProfileModification * ceff && caeq <= _data.MaxProfileModification * ceff;
        }

        /// <summary>
        /// Calculates and returns the effective tip relief according to clause 8.5.2.5.
        /// </summary>
        /// <param name="unit">Distinguish between pinion and wheel for effective tip relief.</param>
        /// <returns>The effective tip relief (micrometer).</returns>
        private double EffectiveTipRelief(DrivingMember unit)
        {
            double cAeq = 0;

            // the mating member: pinion -> wheel, otherwise pinion
            DrivingMember oUnit =
                              (unit == DrivingMember.Pinion) ? DrivingMember.Wheel : DrivingMember.Pinion;

            // A zero module leaves the effective tip relief at 0 to avoid dividing by zero.
            if (Math.Abs(_data.Module) > 0)
            {
                // (H/(2m) − 1)² is 1 at H = 0, 0 at H = 2m and 1 at H = 4m. It is capped at 1, so
                // the root-relief share never exceeds C_f.
                double tempValue = (Math.Pow((ParameterH(oUnit) / (2 * _data.Module)) - 1, 2));

                if (tempValue > 1)
                {
                    tempValue = 1.0;
                }

                cAeq = _cn.C_a(unit) + (_cn.C_f(oUnit) * tempValue);
            }

            return cAeq;
        }

        /// <summary>
        /// Calculates and returns the parameter H according to clause 8.5.2.8.1.
        /// </summary>
        /// <param name="unit">Distinguish between pinion and wheel.</param>
        /// <returns>The parameter H (mm).</returns>
        private double ParameterH(DrivingMember unit)
        {
            double h = 0;

            if (_cn.IsCylGear())
            {
                if (_data.Ratio + 1 != 0)
                {
                    double alfaTw = _cn.Alfa_tw();
                    double gammaY = (unit == DrivingMember.Pinion) ? GammaA : GammaE;
                    double ratio = (unit == DrivingMember.Pinion) ? 1 : _data.Ratio;

                    // The measure runs from the tip diameter to the position GammaA or GammaE. The
                    // pinion uses ratio 1 and the wheel uses u.
                    h = _cn.TipDiameter_d_a(unit) - ((2 * _data.CentreDistance) / (_data.Ratio + 1))
                        * Math.Sqrt(Math.Pow(ratio * Math.Cos(alfaTw), 2) + Math.Pow(((unit == DrivingMember.Pinion) ? 1 + gammaY : _data.Ratio - gammaY) * Math.Sin(alfaTw), 2));
                }
            }
            else
            {
                double rm = _data.PMeanConeDistance;
                double pDelta = _data.PPitchConeAngle * Math.PI / 180;
                double wDelta = _data.WPitchConeAngle * Math.PI / 180;
                double delta = (unit == DrivingMember.Pinion) ? pDelta : wDelta;
                double deltaRatio = Math.Tan(wDelta) / Math.Tan(pDelta);
                double alfaTw = _cn.Alfa_tw();
                double hfm = (unit == DrivingMember.Pinion) ? _data.PToothDepth : _data.WToothDepth;
                // For bevel gears both members use GammaE, and the wheel takes its negative.
                double gammaY = (unit == DrivingMember.Pinion) ? GammaE : (-1.0 * GammaE);
                double ratio = (unit == DrivingMember.Pinion) ? 1 : deltaRatio;

                h = (2 * (rm * Math.Tan(delta) + hfm)) - (rm * Math.Tan(pDelta) * Math.Sqrt(Math.Pow(ratio * Math.Cos(alfaTw), 2) + Math.Pow((ratio + gammaY) * Math.Sin(alfaTw), 2)));
            }

            // A NaN from a negative square root, or a negative height, is clamped to 0. Zero is
            // the value that gives the full root-relief share.
            if (double.IsNaN(h) || h < 0)
            {
                h = 0;
            }

            return h;
        }

        /// <summary>
        /// Calculate tangential force for tooth contact temperature
        /// </summary>
        /// <param name="load">The loading data from generator</param>
        /// <param name="isOldIceClass">For ice class</param>
        /// <param name="isIceExtension">Is ice class load conditions</param>
        /// <param name="isBollardCondition">For ice conditions, which set of data are used</param>
        protected override void CalculateWbt(LoadData load, bool isOldIceClass, bool isIceExtension, bool isBollardCondition)
        {
            // Bevel gears use 85 % of the common face width as the effective loaded width.
            double bCon = _cn.IsCylGear() ? _data.CommonFacewidth : 0.85 * _data.CommonFacewidth; // cylindrical or conical
            if (isIceExtension)
            {
                // Ice-class loads are handled entirely by the ice routine, and the normal-load Wbt
                // below is skipped.
                CalculateWbtIceExtension(load, bCon, isIceExtension, isBollardCondition);
                return;
            }

            // Index 0 holds the pinion and index 1 the wheel. Each uses its own KA, Kv, KHα and
            // KHβ entries, with the same nominal torque and load sharing.
            Wbt[0] = (TangentialForceForWbt(load.MaxNominalTorque) / bCon) * KaS[0] * KvS[0] * load.CommonClassNoteData.LoadSharingFactor * KhAlfa[0] * KhBeta[0]; // pinion, N/mm
            Wbt[1] = (TangentialForceForWbt(load.MaxNominalTorque) / bCon) * KaS[1] * KvS[1] * load.CommonClassNoteData.LoadSharingFactor * KhAlfa[1] * KhBeta[1]; // wheel, N/mm
        }

        /// <summary>
        /// Calculate thermo elastic factor
        /// </summary>
        /// <param name="elasticModulus1">Elastic modulus 1</param>
        /// <param name="elasticModulus2">Elastic modulus 2</param>
        /// <param name="heatConductivity">Heat conductivity</param>
        /// <param name="density">Density</param>
        /// <param name="heatPerUnitMass">Heat per unit mass</param>
        /// <returns>Thermo elastic factor</returns>
        public double CalculateThermoElasticFactor(double elasticModulus1, double elasticModulus2, double heatConductivity, double density, double heatPerUnitMass)
        {
            double reducedModulus = ReducedModulusOfElasticity(elasticModulus1, elasticModulus2);
            double thermalContactCoefficient = ThermalContactCoefficient(heatConductivity, density, heatPerUnitMass);
            return SimplifiedThermoElasticFactor(reducedModulus, thermalContactCoefficient);
        }
        /// <summary>
        /// Calculate reduced modulus of elasticity
        /// </summary>
        /// <param name="elasticModulus1">Elastic modulus 1</param>
        /// <param name="elasticModulus2">Elastic modulus 2</param>
        /// <returns>Reduced modulus of elasticity</returns>
        private double ReducedModulusOfElasticity(double elasticModulus1, double elasticModulus2)
        {
            // A non-positive modulus returns 0, which gives a thermo-elastic factor of 0 later.
            if (elasticModulus1 <= 0 || elasticModulus2 <= 0)
            {
                return 0;
            }
            double poissonRatio = 0.3;
            // Poisson's ratio is fixed at 0.3. For E1 = E2 = 206000 the reduced modulus is 206000
            // / 0.91 ≈ 226374.
            return 2 / ((1 - Math.Pow(poissonRatio, 2)) / elasticModulus1 + ((1 - Math.Pow(poissonRatio, 2)) / elasticModulus2));
        }

        /// <summary>
        /// Calculate thermal contact coefficient
        /// </summary>
        /// <param name="heatConductivity">Heat conductivity</param>
        /// <param name="density">Density</param>
        /// <param name="heatPerUnitMass">Heat per unit mass</param>
        /// <returns>Thermal contact coefficient</returns>
        private double ThermalContactCoefficient(double heatConductivity, double density, double heatPerUnitMass)
        {
            // Zero inputs are accepted here. They give a coefficient of 0, and the next step then
            // returns 0.
            if (heatConductivity < 0 || density < 0 || heatPerUnitMass < 0)
            {
                return 0;
            }
            double integralSurfaceCoefficient = Math.Sqrt(0.001 * heatConductivity * density * heatPerUnitMass); // Multiply 0.001 to get the correct upper digits
            // The 10^−1.5 scaling here is cancelled by the 10^1.5 in
            // SimplifiedThermoElasticFactor.
            return Math.Pow(10, -1.5) * integralSurfaceCoefficient;
        }

        /// <summary>
        /// Calculate simplified thermo elastic factor
        /// </summary>
        /// <param name="reducedModulus">Reduced modulus of elasticity</param>
        /// <param name="thermalContactCoefficient">Thermal contact coefficient</param>
        /// <returns>Simplified thermo elastic factor</returns>
        private double SimplifiedThermoElasticFactor(double reducedModulus, double thermalContactCoefficient)
        {
            if (thermalContactCoefficient <= 0)
            {
                return 0;
            }
            // The factor is the fourth root of the reduced modulus divided by the thermal contact
            // coefficient. A coefficient of 0 returns 0.
            double simplifiedThermoElasticFactor = Math.Pow(reducedModulus, 0.25) / thermalContactCoefficient;
            return Math.Pow(10, 1.5) * simplifiedThermoElasticFactor;
        }
    }
}
