/*
 * Computes a safety factor against scuffing for a gear pair by the flash-temperature method. The
 * path of contact is sampled at 100 points, and a flash temperature is found at each point from
 * load, friction, curvature and load-sharing factors. Scu_CalcFlashTempCrit drives the run in a
 * fixed order: basic factors, effective tip relief, line load Wbt and the sample grid first, then
 * two passes (index 1, then index 0) that each pick a load-sharing category, fill Xcorr and
 * compute the temperature profile. The arrays and Gamma fields are shared mutable state read by
 * later steps. Many virtual members here return NaN or zero or do nothing, so results depend on
 * overrides.
 */
using System;

namespace GALDALOR.NMCP.GearRating.Model
{
    public class FlashTemperatureScuffingCalculation : IScuffingFlashTemperatureCriteria
    {
        #region Protected Fields
        /// <summary>
        /// Multiplier in Scu_My. This class never assigns it or the two constants below, so they
        /// stay 0 unless a derived class sets them.
        /// </summary>
        protected double FrictionCoefficientConst;
        /// <summary>
        /// Multiplier on the average flash temperature of case 1 in CalculateBulkTemperature.
        /// </summary>
        protected double BulkTemperatureConst;
        /// <summary>
        /// Multiplier in front of Wbt^0.75·sqrt(speed) in CalculateMaxFlashTemperature.
        /// </summary>
        protected double FlashTemperatureConst;

        /// <summary>
        /// Built in the constructor from the same Data and used for geometry, pressure angles,
        /// contact ratios, speed and load factors.
        /// </summary>
        protected readonly ClassNote_41_2 _cn;
        protected readonly Data _data;
        #endregion

        #region Public Variables
        /// <summary>
        /// Index of the sampled point with the highest flash temperature in the most recent
        /// CalculateMaxFlashTemperature pass. Because case 0 runs last, it ends up describing case
        /// 0.
        /// </summary>
        public int Max { get; set; }
        /// <summary>
        /// Flash temperature at each of the 100 points of GammaY. It is replaced by a new zero
        /// array before case 0, so after a run it holds the case 0 profile.
        /// </summary>
        public double[] Thetafl { get; set; }
        public double SafetyBa { get; set; }
        public double ThetaS { get; set; }
        public double ThetaB { get; set; }
        public double ThetaMb { get; set; }
        /// <summary>
        /// Two-element arrays indexed by case. Case 0 feeds the contact temperature ThetaB through
        /// Thetaflmax[0], and case 1 feeds the bulk temperature through ThetaflAve[1].
        /// </summary>
        public double[] Thetaflmax { get; set; }
        public double[] ThetaflAve { get; set; }
        public double TotLength { get; set; }
        public double XcorrFl { get; set; }
        public double RoRedFl { get; set; }
        public double Ro2Fl { get; set; }
        public double Ro1Fl { get; set; }
        public double XgammaFl { get; set; }
        public double GammaFl { get; set; }

        /// <summary>
        /// Per-case values, index 0 for the flash case and index 1 for the bulk case, filled before
        /// the pass loop runs.
        /// </summary>
        public double[] Wbt { get; set; }
        public double[] CeffS { get; set; }
        public bool[] AdequateProfileModificationPinion { get; set; }
        public bool[] AdequateProfileModificationWheel { get; set; }
        public double[] KhBeta { get; set; }
        public double[] KhAlfa { get; set; }
        public double[] KvS { get; set; }
        public double[] KaS { get; set; }
        /// <summary>
        /// 100 entries aligned with GammaY. Reset sets Xcorr to 1.0 so it acts as a neutral
        /// multiplier, and sets Xgamma to 0.
        /// </summary>
        public double[] Xcorr { get; set; }
        public double[] Xgamma { get; set; }
        public double[] GammaY { get; set; }

        /// <summary>
        /// Equivalent tip relief for pinion and wheel, taken from Scu_Caeq during Reset.
        /// </summary>
        public double Cae1 { get; set; }
        public double Cae2 { get; set; }
        /// <summary>
        /// Positions along the path of contact. The primed values, GammaH and GammaI are set to
        /// -101.0 in Reset and stay there until a category method computes them.
        /// </summary>
        public double GammaA { get; set; }
        public double GammaAp { get; set; }
        public double GammaB { get; set; }
        public double GammaBp { get; set; }
        public double GammaD { get; set; }
        public double GammaDp { get; set; }
        public double GammaE { get; set; }
        public double GammaEp { get; set; }
        public double GammaF { get; set; }
        public double GammaG { get; set; }
        public double GammaM { get; set; }
        public double GammaH { get; set; }
        public double GammaI { get; set; }
        #endregion

        #region Constructor
        public FlashTemperatureScuffingCalculation(Data data)
        {
            // _data and _cn must be assigned before Reset, because Reset computes the gammas
            // through _cn and calls the virtual Scu_Caeq. In C# that virtual call runs the
            // override before a derived constructor body has executed.
            _data = data;
            _cn = new ClassNote_41_2(data);

            // The arrays are allocated before Reset because Reset writes into them by index. The
            // 2-element arrays hold one value per case, and the 100-element arrays hold one value
            // per sample point.
            Thetaflmax = new double[2];
            ThetaflAve = new double[2];
            Wbt = new double[2];
            CeffS = new double[2];
            AdequateProfileModificationPinion = new bool[2];
            AdequateProfileModificationWheel = new bool[2];
            KhBeta = new double[2];
            KhAlfa = new double[2];
            KvS = new double[2];
            KaS = new double[2];
            Xcorr = new double[100];
            Xgamma = new double[100];
            GammaY = new double[100];
            Thetafl = new double[100];
            Reset();
        }
        #endregion

        #region Formula 24.5
        public double Scu_My(LoadData load, double wbt, bool isOldIceClass, bool isIceExtension)
        {
            // The ice extension always uses the ice oil temperature for viscosity, whatever the
            // caller passed.
            if (isIceExtension)
                isOldIceClass = true;

            var retval = 0.0;
            var vsumC = Scu_VsumC(load, isIceExtension);
            var roRedC = Scu_RoRedC();
            // If the velocity sum or the curvature radius is zero, the coefficient stays 0 and so
            // does every flash temperature. A NaN from the base Scu_RoRedC passes this test and
            // makes the result NaN.
            if (vsumC * roRedC != 0)
            {
                // The friction coefficient grows with (wbt/(vsum·rho))^0.2. For example, a
                // quotient of 32 contributes 32^0.2 = 2. It falls weakly with oil viscosity
                // through the -0.05 power and rises with roughness through the 0.25 power.
                retval = FrictionCoefficientConst * Math.Pow(wbt / (vsumC * roRedC), 0.2) * Math.Pow(Scu_EtaOil(isOldIceClass), -0.05) * Math.Pow(Scu_Ra(), 0.25) * _data.LubricantFactor;
            }

            return retval;
        }
        #endregion

        #region Formula 24.7
        public double Rz_fla(DrivingMember unit)
        {
            // Peak-to-valley roughness of the chosen member, used only as the fallback in Scu_Ra.
            return unit == DrivingMember.Pinion ? _data.PMeanPeak : _data.WMeanPeak;
        }
        #endregion

        #region Formula 24.8
        public double Scu_Ra()
        {
            // Mean arithmetic roughness of pinion and wheel.
            var retval = 0.5 * (_data.Ra1 + _data.Ra2);
            // A run-in surface counts with 60 percent of the mean roughness, except under the
            // MELVENIX (Obbebex) standard. For example, Ra1 0.8 and Ra2 0.4 give a mean of 0.6, which
            // becomes 0.36.
            if (_data.CalculationStandard != CalculationStandard.Obbebex && _data.AdequatelyRunIn)
            {
                retval = 0.6 * retval;
            }

            // When no positive Ra is given, the mean of Rz/6 is used instead. For example, Rz
            // values of 3.0 and 6.0 give 0.5·(0.5+1.0) = 0.75. The run-in reduction is not applied
            // to this fallback.
            if (retval <= 0)
            {
                retval = 0.5 * (Rz_fla(DrivingMember.Pinion) / 6 + Rz_fla(DrivingMember.Wheel) / 6);
            }

            return retval;
        }
        #endregion

        #region Formula 24.9
        public double Scu_EtaOil(bool isIceClass)
        {
            // Density at the oil temperature falls by 0.7 per degree above 15. For example, 880 at
            // 15 and an oil temperature of 70 give 880 − 38.5 = 841.5.
            var rho = _data.OilDensity15 - 0.7 * (_data.Theta_oil - 15);
            if (isIceClass)
                rho = _data.OilDensity15 - 0.7 * (_data.Theta_oil_ice - 15);

            // Kinematic viscosity times density, scaled by 1/1000. The ice flag switches the
            // temperature used for both density and viscosity.
            return ((Scu_NyOil(isIceClass) * rho) / 1000.0);
        }
        #endregion

        // Annex B description

        public double ButtressingFactorAtEndPosition()
        {
            // The factor is 1 + 0.3·epsilon_beta, capped at 1.3 once epsilon_beta reaches 1 and
            // floored at 1. For example, epsilon_beta 0.5 gives 1.15.
            double retVal;
            if (_cn.Epsilon_Beta(null, 0, true) >= 1.0)
            {
                retVal = 1.3;
            }
            else
            {
                retVal = 1 + 0.3 * _cn.Epsilon_Beta(null, 0, true);
            }

            if (retVal < 1.0)
            {
                retVal = 1.0;
            }

            return retVal;
        }

        protected double ButtressingFactorAtGivenPosition(double gamma)
        {
            // Between GammaH and GammaI the factor stays 1. From GammaA to GammaH it falls
            // linearly from the end value to 1, and from GammaI to GammaE it rises back. GammaH
            // and GammaI must be computed before this is called.
            double retVal = 1.0;
            var epsilonalfa = ButtressingFactorAtEndPosition();

            if (gamma < GammaH)
            {
                // Example: end value 1.3, GammaA -1.0, GammaH -0.8 and gamma -0.9 give 1.3 −
                // 0.5·0.3 = 1.15.
                retVal = epsilonalfa - (gamma - GammaA) / (GammaH - GammaA) * (epsilonalfa - 1.0);
            }
            else if (gamma > GammaI)
            {
                retVal = 1 + (gamma - GammaI) / (GammaE - GammaI) * (epsilonalfa - 1.0);
            }

            return retVal;
        }

        //Formula B.2/B.3
        public bool Scu_FillGamma_Y()
        {
            // GammaY is an evenly spaced grid of 100 points, with 99 intervals from the start to
            // the end of the path of contact. For example, GammaA -1.0 and GammaE 0.98 give a step
            // of 0.02. The method always returns true.
            GammaY[0] = Scu_GammaA();
            GammaY[99] = Scu_GammaE();
            var gamma = (GammaY[99] - GammaY[0]) / 99;
            for (var i = 1; i < 99; i++)
            {
                GammaY[i] = GammaY[i - 1] + gamma;
            }

            return true;
        }

        //Formula B.4.
        public double Scu_GammaH()
        {
            // GammaH lies 0.2·sin(beta_b) past GammaA. For a 30° base helix angle that is 0.1.
            double retVal;
            if (_cn.IsCylGear() == true)
            {
                retVal = Scu_GammaA() + 0.2 * Math.Sin(_cn.Beta_b());
            }
            else
            {
                retVal = Scu_GammaA() + 0.2 * Math.Sin(_cn.Beta_b());
            }

            return retVal;
        }

        //Formula B.5
        public double Scu_GammaI()
        {
            // GammaI lies 0.2·sin(beta_b) before GammaE, mirroring GammaH at the other end of the
            // path.
            double retVal;
            if (_cn.IsCylGear() == true)
            {
                retVal = Scu_GammaE() - 0.2 * Math.Sin(_cn.Beta_b());
            }
            else
            {
                retVal = Scu_GammaE() - 0.2 * Math.Sin(_cn.Beta_b());
            }

            return retVal;
        }

        protected virtual bool IsAdequateProfileModification(double ceff, DrivingMember unit)
        {
            // In this class both pinion and wheel are always reported as not adequately modified.
            return false;
        }

        /// <summary>
        /// The base version leaves Xcorr unchanged, which after Reset means 1.0 at every point.
        /// </summary>
        protected virtual void Scu_FillXcorr(LoadData load, double dKa, bool isIceExtension, bool bulkTempratueCalWithBollardCondition = false)
        {
        }

        public double Scu_KA_BulkTemp(LoadData load, bool isOldIceClass)
        {
            // Factor for the bulk-temperature case. The peak factor replaces the application
            // factor only when a peak torque duration is set and the peak factor is larger.
            var value = load.ApplicationFactor;

            if (load.PeakTorqueDuration == YesNo.Yes && load.PeakApplicationFactor > load.ApplicationFactor)
                value = load.PeakApplicationFactor;

            // For the older ice class in a general-with-ice calculation, the result is the ice
            // factor when the ice torque duration is set, and otherwise the plain application
            // factor. Either choice overrides the peak factor.
            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass)
            {
                if (load.IceTorqueDuration == YesNo.Yes)
                    value = load.ICEApplicationFactor;
                else
                    value = load.ApplicationFactor; //Use application factor instead of peak application factor
            }

            return value;
        }

        public double Scu_KA_FlashTemp(LoadData load, bool isOldIceClass)
        {
            // Factor for the flash-temperature case. Unlike the bulk case, the larger peak factor
            // is used with no duration check, and the old ice class always takes the ice factor.
            var value = load.ApplicationFactor;

            if (load.PeakApplicationFactor > load.ApplicationFactor)
                value = load.PeakApplicationFactor;

            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass)
                value = load.ICEApplicationFactor;

            return value;
        }

        public double Scu_RhoFactor(double gammaY)
        {
            var result = 0.0;
            // A zero ratio returns 0. For internal gears the ratio is made negative before it
            // divides rho2.
            if (_data.Ratio != 0)
            {
                var rho1Y = Scu_Rho1y(gammaY);
                var rho2Y = Scu_Rho2y(gammaY);
                var sum = rho1Y * rho2Y / (rho1Y + rho2Y);
                var ratio = _data.Ratio;
                if (_data.GearType == GearType.CylindricalInternal)
                    ratio = -Math.Abs(ratio);
                result = Math.Sqrt(rho1Y) - Math.Sqrt(rho2Y / ratio);
                // The result is |sqrt(rho1) − sqrt(rho2/u)| divided by the fourth root of the
                // reduced radius. For example, rho1 9, rho2 16 and u 4 give 3 − 2 = 1, and the
                // reduced radius 144/25 = 5.76 has a fourth root of about 1.549, so the result is
                // about 0.645.
                result = Math.Abs(result) / Math.Pow(sum, 0.25);
            }

            return result;
        }

        /// <summary>
        /// Should never call this function in base class. Should always call the inherited ones.
        /// </summary>
        public virtual double Scu_Rho1y(double gammaY)
        {
            // The base class returns NaN, so every use of it (RhoFactor, Ro1Fl, RoRedFl) is NaN
            // unless overridden.
            return double.NaN;
        }

        /// <summary>
        /// Should never call this function in base class. Should always call the inherited ones.
        /// </summary>
        public virtual double Scu_Rho2y(double gammaY)
        {
            return double.NaN;
        }

        private double ContactExposureTime(LoadData load, bool isIceExtension)
        {
            double value;

            // The ice extension uses the bollard-condition pinion speed and an extra 0 argument to
            // Sigma_H. Otherwise the nominal rated speed is used. The time grows with u/(1+u) and
            // falls with speed and cos(beta_b).
            if (isIceExtension)
                value = 340 * _cn.Sigma_H(DrivingMember.Pinion, load, 0) * _data.Ratio / (_data.IceClassData.PinionSpeedBollardCondition * Math.Cos(_cn.Beta_b()) * (1 + _data.Ratio));
            else
                value = 340 * _cn.Sigma_H(DrivingMember.Pinion, load) * _data.Ratio / (load.NominalRatedSpeed * Math.Cos(_cn.Beta_b()) * (1 + _data.Ratio));

            return value;
        }

        /// <summary>
        /// Oil supply temperature at distance av before the zone of action.
        /// </summary>
        /// <param name="isIceExtension"></param>
        /// <param name="isOldIceClass"></param>
        /// <returns></returns>
        private double Scu_ThetaOil(bool isIceExtension, bool isOldIceClass)
        {
            // Either ice flag selects the ice oil temperature. The same choice is used for the
            // safety factor and for the bulk temperature.
            if (isOldIceClass || isIceExtension)
                return _data.Theta_oil_ice;
            return _data.Theta_oil;
        }

        /// <summary>
        /// Calculation of the safety factor against scuffing customised for
        /// continuous calculation by the GUI.
        /// </summary>
        /// <param name="isIceExtension"></param>
        /// <param name="isOldIceClass"></param>
        /// <returns></returns>
        private double Scu_SafetyFactor(bool isIceExtension, bool isOldIceClass)
        {
            // The factor compares the scuffing temperature and the contact temperature, each above
            // the oil temperature. For example, ThetaS 300, ThetaB 200 and oil at 60 give 240/140
            // ≈ 1.71. ThetaS and ThetaB must be set first.
            var Theta_o = Scu_ThetaOil(isIceExtension, isOldIceClass);
            return ((ThetaS - Theta_o) / (ThetaB - Theta_o));
        }

        /// <summary>
        /// Formula_26.42, Tip Relief.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double C_aeq(DrivingMember unit)
        {
            // Returns the stored equivalent tip relief of the chosen member.
            return unit == DrivingMember.Pinion ? _data.PEqTipRelief : _data.WEqTipRelief;
        }

        /// <summary>
        /// Formula_26.41.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public virtual double Scu_Caeq(DrivingMember unit)
        {
            // The base class returns 0, so Cae1 and Cae2 are zero unless overridden.
            return 0;
        }

        protected virtual double TangentialForceForWbt(double torqueOnPinion)
        {
            // The base class returns NaN, which would make Wbt NaN in CalculateWbtIceExtension.
            return double.NaN;
        }

        #region Formula 24.18
        public bool Scu_CalcFlashTempCrit(LoadData load, bool isOldIceClass, bool isIceExtension, bool isBollardCondition = false)
        {
            var retVal = true;
            bool GearProblem = false;
            const int numOfCases = 1;

            // Basic factors come first because C_eff reads KaS. Tip relief comes before the
            // profile-modification checks, which read CeffS.
            CalculateScuffingBasicFactors(load, isOldIceClass, isIceExtension);

            CalculateEffectiveTipRelief(load, isIceExtension, isBollardCondition);
            AdequateProfileModificationPinion[0] = IsAdequateProfileModification(CeffS[0], DrivingMember.Pinion);
            AdequateProfileModificationPinion[1] = IsAdequateProfileModification(CeffS[1], DrivingMember.Pinion);
            AdequateProfileModificationWheel[0] = IsAdequateProfileModification(CeffS[0], DrivingMember.Wheel);
            AdequateProfileModificationWheel[1] = IsAdequateProfileModification(CeffS[1], DrivingMember.Wheel);

            // Wbt must be filled before the pass loop, because both the flash-temperature constant
            // and the friction coefficient read it.
            CalculateWbt(load, isOldIceClass, isIceExtension, isBollardCondition);

            //Reset lengthwise stuff:
            Scu_FillGamma_Y();

            // The loop runs case 1 first and then case 0. Thetafl, Max and the per-point *Fl
            // values therefore end up describing case 0, while ThetaflAve[1] keeps the bulk-case
            // average.
            for (var i = numOfCases; i >= 0; i--)
            {
                // Xgamma and Thetafl are replaced with zero arrays so case 0 starts from zeros
                // instead of the case 1 values. This matters for categories that multiply Xgamma
                // in place. Xcorr is not cleared.
                if (i == 0) //Reset on 2nd round of iteration:
                {
                    Xgamma = new double[100];
                    Thetafl = new double[100];

                    GammaAp = -101.0; //GammaA'; These gammas are not calculated in MELVENIX 1.5. Recalc when needed.
                    GammaBp = -101.0; //GammaB'
                    GammaDp = -101.0; //GammaD'
                    GammaEp = -101.0; //GammaE'
                }

                CalculateLoadSharingFactor(load, i);

                CalculateApproachFactor(load, i, isIceExtension, isBollardCondition);

                CalculateMaxFlashTemperature(load, i, isIceExtension, isBollardCondition, isOldIceClass, GearProblem);
            }

            // The bulk temperature comes after the loop because it uses ThetaflAve[1] from case 1.
            CalculateBulkTemperature(isIceExtension, isOldIceClass);

            // The contact temperature is the bulk temperature plus the peak flash temperature of
            // case 0.
            ThetaB = ThetaMb + Thetaflmax[0];
            ThetaS = ScuffingTemperature(isOldIceClass);

            //Design extension only:
            var Texposure = ContactExposureTime(load, isIceExtension);
            // A contact exposure time below 18 raises the scuffing temperature by (18 −
            // t)·18·welding factor. For example, t = 8 and a factor of 0.5 add 10·18·0.5 = 90.
            if (Texposure < 18)
            {
                ThetaS += ((18 - Texposure) * 18 * _data.RelativeWeldingFactor);
            }

            SafetyBa = Scu_SafetyFactor(isIceExtension, isOldIceClass);

            return retVal; //boolean is not used though.
        }

        protected virtual double ScuffingTemperature(bool isOldIceClass)
        {
            // The base class returns NaN, which then makes ThetaS and SafetyBa NaN.
            return double.NaN;
        }
        #endregion

        //Formula_24.6
        public double Scu_NyOil(bool isIceClass)
        {
            // log10(log10(nu+0.8)) is interpolated linearly against log10 of the absolute
            // temperature between 313 K and 373 K, using the 40 and 100 degree viscosities. At an
            // oil temperature of 40, log3 equals log5, the interpolation weight is 1, and the
            // result is exactly Viscosity40.
            var retval = 0.0;
            var log1 = Math.Log10(Math.Log10(_data.Viscosity40 + 0.8));
            var log2 = Math.Log10(Math.Log10(_data.Viscosity100 + 0.8));
            var log3 = Math.Log10(273 + _data.Theta_oil);
            if (isIceClass)
                log3 = Math.Log10(273 + _data.Theta_oil_ice);

            var log4 = Math.Log10(373);
            var log5 = Math.Log10(313);
            if ((log4 - log5) != 0)
            {
                retval = log2 + (log4 - log3) / (log4 - log5) * (log1 - log2);
                retval = Math.Pow(10, Math.Pow(10, retval));
                retval -= 0.8;
            }

            return retval;
        }

        public void Reset()
        {
            // Outputs and per-case values return to 0. The grid arrays are cleared below, and the
            // gammas are recomputed from the current geometry.
            SafetyBa = 0.0;
            ThetaS = 0.0;
            ThetaB = 0.0;
            ThetaMb = 0.0;
            Thetaflmax[0] = 0.0;
            Thetaflmax[1] = 0.0;
            ThetaflAve[0] = 0.0;
            ThetaflAve[1] = 0.0;
            TotLength = 0.0;
            XcorrFl = 0.0;
            RoRedFl = 0.0;
            Ro2Fl = 0.0;
            Ro1Fl = 0.0;
            XgammaFl = 0.0;
            GammaFl = 0.0;
            Wbt[0] = 0.0;
            Wbt[1] = 0.0;
            CeffS[0] = 0.0;
            CeffS[1] = 0.0;
            KhBeta[0] = 0.0;
            KhBeta[1] = 0.0;
            KhAlfa[0] = 0.0;
            KhAlfa[1] = 0.0;
            KvS[0] = 0.0;
            KvS[1] = 0.0;
            KaS[0] = 0.0;
            KaS[1] = 0.0;
            for (var i = 0; i < 100; i++)
            {
                GammaY[i] = 0.0;
                Xgamma[i] = 0.0;
                // Xcorr returns to 1.0 rather than 0, because it is a multiplier in the
                // flash-temperature product.
                Xcorr[i] = 1.0;
                Thetafl[i] = 0.0;
            }

            // The fixed gamma positions are computed here and not in Scu_CalcFlashTempCrit. After
            // a geometry change in _data they stay stale until Reset is called again.
            GammaA = Scu_GammaA();
            GammaB = Scu_GammaB();
            GammaD = Scu_GammaD();
            GammaE = Scu_GammaE();
            GammaF = Scu_GammaF();
            GammaG = Scu_GammaG();
            // GammaH and GammaI get -101.0 until Ch4434, Ch4435 or Ch4436 computes them.
            GammaM = 0.0;
            GammaH = -101.0;
            GammaI = -101.0;
            GammaAp = -101.0; // GammaA'; These gammas are not calculated in MELVENIX 1.5. Recalc when needed.
            GammaBp = -101.0; // GammaB'
            GammaDp = -101.0; // GammaD'
            GammaEp = -101.0;// GammaE'
            Cae1 = Scu_Caeq(DrivingMember.Pinion);
            Cae2 = Scu_Caeq(DrivingMember.Wheel);
        }

        /// <summary>
        /// Formula_26.2
        /// </summary>
        /// <param name="load"></param>
        /// <param name="dKa"></param>
        /// <param name="isIceExtension"></param>
        /// <param name="iceBlockNo"></param>
        /// <param name="bulkTempratueCalWithBollardCondition"></param>
        /// <returns></returns>
        public virtual double C_eff(LoadData load, double dKa, bool isIceExtension, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false)
        {
            // The base class returns NaN, so CeffS holds NaN unless overridden.
            return double.NaN;
        }

        #region Formula 24.10
        public double Scu_VsumC(LoadData load, bool isIceExtension)
        {
            double retval;
            var vt = _cn.LinPitchSpeed_v(load, isIceExtension);

            // Pitch-line speed is capped at 50. For example, 60 is used as 50, and with a 20°
            // pressure angle (sin ≈ 0.342) the sum is 2·50·0.342 ≈ 34.2.
            if (vt > 50)
                vt = 50;

            // Cylindrical gears use the working transverse pressure angle. Other gears use the
            // transverse pressure angle.
            if (_cn.IsCylGear() == true)
            {
                retval = 2.0 * vt * Math.Sin(_cn.Alfa_tw());
            }
            else
            {
                retval = 2.0 * vt * Math.Sin(_cn.Alfa_t());
            }

            return retval;
        }
        #endregion

        public virtual double Scu_RoRedC()
        {
            // The base class returns NaN, which flows into Scu_My as described there.
            return double.NaN;
        }

        public void Dump2File(string msg)
        {
        }

        public virtual int GetScuffingCategory(double ceff, LoadData load)
        {
            // The base category 0 matches no case in CalculateLoadSharingFactor. Xgamma then stays
            // zero and every flash temperature is zero.
            return 0;
        }

        protected virtual void Ch4431() { }

        protected virtual void Ch4432(double ceff) { }

        /// <summary>
        /// Only used by Specific (Cylindrical)
        /// </summary>
        protected void Ch4433()
        {
        }


        /// <summary>
        /// Category 4.4.3.4 
        /// Annex B is used
        /// </summary>
        protected void Ch4434()
        {
            // Ch4431 must fill Xgamma first, because the loop below scales the existing values.
            // GammaH and GammaI must be set before the buttressing factor is evaluated.
            Ch4431();
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();

            for (var i = 0; i < 100; i++)
            {
                var epdiff = ButtressingFactorAtGivenPosition(GammaY[i]);
                Xgamma[i] *= epdiff;
            }
        }

        /// <summary>
        /// Category 4.4.3.5 
        /// Xgammabeta simplified and Annex B is used.
        /// </summary>
        protected void Ch4435()
        {
            // Unlike Ch4434, this builds Xgamma from scratch as 1/epsilon_alpha times the same end
            // ramp as ButtressingFactorAtGivenPosition. For example, epsilon_alpha 1.6 gives 0.625
            // between GammaH and GammaI.
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();

            //Xgammabeta simplified and Annex B is used.
            var Epsilon_alfa = _cn.Epsilon_Alfa();
            var epsilonalfa = ButtressingFactorAtEndPosition();
            for (var i = 0; i < 100; i++)
            {
                // With a non-positive epsilon_alpha every entry keeps its previous value. After
                // the reset before case 0, that value is zero.
                if (Epsilon_alfa > 0)
                {
                    double Xalfabeta = 1.0 / Epsilon_alfa;

                    if (GammaY[i] < GammaH)
                    {
                        Xalfabeta *= epsilonalfa - (GammaY[i] - GammaA) / (GammaH - GammaA) * (epsilonalfa - 1.0);
                    }
                    else if (GammaY[i] > GammaI)
                    {
                        Xalfabeta *= 1 + (GammaY[i] - GammaI) / (GammaE - GammaI) * (epsilonalfa - 1.0);
                    }

                    Xgamma[i] = Xalfabeta;
                }
            }
        }

        /// <summary>
        /// Category 4.4.3.6 
        /// Xgammabeta based on 4.4.3.1, Annex B is used.
        /// </summary>
        /// <param name="ceff"></param>
        protected void Ch4436(double ceff)
        {
            // Same scaling as Ch4434, but the base Xgamma comes from Ch4432 with this case's
            // effective tip relief.
            Ch4432(ceff);
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();

            for (var i = 0; i < 100; i++)
            {
                var epdiff = ButtressingFactorAtGivenPosition(GammaY[i]);
                Xgamma[i] *= epdiff;
            }
        }

        /// <summary>
        /// Category 4.4.3.7 
        /// Xgammabeta based on 4.4.5.1, alternative approach by using 4.4.3.4 Annex B, + 10% Fl temp reduction.
        /// </summary>
        /// <param name="ceff"></param>
        protected virtual void Ch4437(double ceff) { }

        /// <summary>
        /// Category 4.4.3.8 (such found in other gear standards like ISO)
        /// Xgammabeta based on 4.4.5.1, alternative approach by using 4.4.3.4 Annex B, + 10% Fl temp reduction.
        /// </summary>
        /// <param name="ceff"></param>
        protected virtual void Ch4438(double ceff) { }

        /// <summary>
        /// Any category that are not in [4.4.3.1-4.4.3.8], e.g. Beveled Gear, 9.9.1
        /// </summary>
        protected virtual void Ch999(double ceff) { }

        protected virtual void NarrowBevelGears(double ceff) { }
        protected virtual void WideBevelGears(double ceff) { }

        public double Scu_Xs()
        {
            var retval = 0.0;
            switch (_data.LubricationType)
            {
                case LubricationType.Spray:
                    // Lubrication factor used only in the bulk temperature. An unlisted
                    // lubrication type gives 0, which makes the bulk temperature equal to the oil
                    // temperature unless a bulk temperature is given.
                    retval = 1.2;
                    break;
                case LubricationType.Dip:
                    retval = 1.0;
                    break;
                case LubricationType.Submerged:
                    retval = 0.2;
                    break;
                case LubricationType.AdditionalSpray:
                    retval = 1.0;
                    break;
            }

            return retval;
        }

        public double Z(DrivingMember unit)
        {
            // Tooth count of the chosen member, returned as double so that the tooth ratio in
            // Scu_GammaA divides without integer truncation.
            return unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth;
        }

        public double D_a(DrivingMember unit)
        {
            // Tip diameter of the chosen member, used in the cylindrical branches of Scu_GammaA
            // and Scu_GammaE.
            return unit == DrivingMember.Pinion ? _data.PTipDiameter : _data.WTipDiameter;
        }

        //Formula B.6
        private double Scu_GammaA()
        {
            // The start of the path is taken from the wheel tip and comes out negative.
            // Cylindrical gears use z2/z1 and the working pressure angle. Other gears use
            // _data.Ratio and the virtual tip diameter. If a guard fails, the result is 0.
            var retval = 0.0;
            if (_cn.IsCylGear() == true)
            {
                var alfatw = Math.Tan(_cn.Alfa_tw());
                if (Z(DrivingMember.Pinion) * alfatw * _cn.BaseDia_d_b(DrivingMember.Wheel) != 0)
                {
                    retval =
                        -1 * ((Z(DrivingMember.Wheel)
                               / Z(DrivingMember.Pinion))
                              * ((Math.Sqrt(
                                      Math.Pow(D_a(DrivingMember.Wheel)
                                               / _cn.BaseDia_d_b(DrivingMember.Wheel), 2) - 1)
                                  / alfatw) - 1));
                }
            }
            else
            {
                var alfat2 = Math.Tan(_cn.Alfa_t());
                if (alfat2 != 0)
                {
                    retval = -1 * _data.Ratio
                             * ((Math.Sqrt(
                                    Math.Pow(_cn.Bev_d_va(DrivingMember.Wheel) / _cn.BaseDia_d_b(DrivingMember.Wheel), 2)
                                    - 1) / alfat2) - 1);
                }
            }

            return retval;
        }

        //Formula B.7
        private double Scu_GammaB()
        {
            // GammaB lies one base pitch before GammaE, where the base pitch in gamma units is
            // 2π/(z1·tan alpha). For example, z1 = 20 and tan alpha = 0.4 give 2π/8 ≈ 0.785.
            var retval = 0.0;
            if (_cn.IsCylGear() == true)
            {
                var alfatw = Math.Tan(_cn.Alfa_tw());
                if (Z(DrivingMember.Pinion) * alfatw != 0)
                {
                    retval = Scu_GammaE() - 2 * Math.PI / (Z(DrivingMember.Pinion) * alfatw);
                }
            }
            else
            {
                var alfat2 = Math.Tan(_cn.Alfa_t());
                var zv1 = _cn.Bev_z_v(DrivingMember.Pinion);
                if (zv1 * alfat2 != 0)
                {
                    retval = Scu_GammaE() - 2 * Math.PI / (zv1 * alfat2);
                }
            }

            return retval;
        }

        //Formula B.8
        private double Scu_GammaD()
        {
            // GammaD lies the same base pitch after GammaA.
            var retval = 0.0;
            if (_cn.IsCylGear() == true)
            {
                var alfatw = Math.Tan(_cn.Alfa_tw());
                if (Z(DrivingMember.Pinion) * alfatw != 0)
                {
                    retval = Scu_GammaA() + 2 * Math.PI / (Z(DrivingMember.Pinion) * alfatw);
                }
            }
            else
            {
                var alfat2 = Math.Tan(_cn.Alfa_t());
                var zv1 = _cn.Bev_z_v(DrivingMember.Pinion);
                if (zv1 * alfat2 != 0)
                {
                    retval = Scu_GammaA() + 2 * Math.PI / (zv1 * alfat2);
                }
            }

            return retval;
        }

        //Formula B.9
        private double Scu_GammaE()
        {
            // The end of the path is taken from the pinion tip. For example, da/db = 1.1 gives
            // sqrt(0.21) ≈ 0.458, and with tan alpha = 0.4 that is 1.146 − 1 = 0.146.
            var retval = 0.0;
            if (_cn.IsCylGear() == true)
            {
                var alfatw = Math.Tan(_cn.Alfa_tw());
                if (alfatw != 0)
                {
                    retval =
                        Math.Sqrt(
                            Math.Pow(D_a(DrivingMember.Pinion) / _cn.BaseDia_d_b(DrivingMember.Pinion), 2) - 1) / alfatw - 1;
                }
            }
            else
            {
                var alfat2 = Math.Tan(_cn.Alfa_t());
                if (alfat2 != 0)
                {
                    retval =
                        Math.Sqrt(
                            Math.Pow(
                                _cn.Bev_d_va(DrivingMember.Pinion) / _cn.BaseDia_d_b(DrivingMember.Pinion), 2) - 1) / alfat2 -
                        1;
                }
            }

            return retval;
        }

        //Formula B.10
        private double Scu_GammaF()
        {
            // Midpoint of GammaA and GammaB. For non-cylindrical gears it keeps -101.
            double retval = -101;
            if (_cn.IsCylGear() == true)
            {
                retval = (Scu_GammaA() + Scu_GammaB()) / 2.0;
            }

            return retval;
        }

        //Formula B.11
        private double Scu_GammaG()
        {
            // Midpoint of GammaD and GammaE. For non-cylindrical gears it keeps -101.
            double retval = -101;
            if (_cn.IsCylGear() == true)
            {
                retval = (Scu_GammaD() + Scu_GammaE()) / 2.0;
            }

            return retval;
        }

        protected virtual void CalculateWbt(LoadData load, bool isOldIceClass, bool isIceExtension, bool isBollardCondition)
        {
        }

        protected void CalculateScuffingBasicFactors(LoadData load, bool isOldIceClass, bool isIceExtension)
        {
            // Both cases start from the same common factors. Outside the ice extension, KA and
            // KH-alpha are then split into a flash-case value (index 0) and a bulk-case value
            // (index 1).
            KaS[0] = KaS[1] = load.ApplicationFactor;
            KvS[0] = KvS[1] = load.CommonClassNoteData.DynamicFactor;
            KhAlfa[0] = KhAlfa[1] = _cn.KH_Alfa(load);
            KhBeta[0] = KhBeta[1] = load.KHb;

            if (!isIceExtension)
            {
                KaS[0] = Scu_KA_FlashTemp(load, isOldIceClass);
                KaS[1] = Scu_KA_BulkTemp(load, isOldIceClass);
                KhAlfa[0] = _cn.KH_AlfaP_FlashTemp(load, isOldIceClass);
                KhAlfa[1] = _cn.KH_AlfaP_BulkTemp(load, isOldIceClass);
            }
        }

        protected void CalculateEffectiveTipRelief(LoadData load, bool isIceExtension, bool isBollardCondition)
        {
            if (isIceExtension)
            {
                //Here multiple constant loading shall be used per block number and MCR parameter
                CeffS[0] = C_eff(load, KaS[0], true, 0);
                if (isBollardCondition)
                    CeffS[1] = C_eff(load, KaS[0], true, 0, true);
                else
                    CeffS[1] = C_eff(load, load.ApplicationFactor, false, 0);
            }
            else
            {
                CeffS[0] = C_eff(load, KaS[0], false, 0);
                CeffS[1] = C_eff(load, KaS[1], false, 0);
            }
        }

        public void CalculateWbtIceExtension(LoadData load, double bCalc, bool isIceExtension, bool isBollardCondition)
        {
            // Nothing is written for a null load or outside the ice extension, so Wbt keeps its
            // earlier values.
            if (load == null)
                return;

            if (isIceExtension)
            {
                // The case 0 line load comes from the ice pinion torque over bCalc, times the
                // first ice application factor, the ice dynamic and load-sharing factors, KH-alpha
                // at block 0 and the first ice KH-beta.
                Wbt[0] = TangentialForceForWbt(_data.IceClassData.TorqueOnPinion) / bCalc * _data.IceClassData.KaIces[0] * _data.IceClassData.CommonClassNoteData.DynamicFactor * _data.IceClassData.CommonClassNoteData.LoadSharingFactor * _cn.KH_Alfa(load, 0, false) * _data.IceClassData.KhBetas[0];

                if (isBollardCondition)
                {
                    // The bollard case uses the last load block index and the MCR KH-beta, with no
                    // application factor.
                    Wbt[1] = TangentialForceForWbt(_data.IceClassData.TorqueOnPinion) / bCalc * _data.IceClassData.CommonClassNoteData.DynamicFactor * _data.IceClassData.CommonClassNoteData.LoadSharingFactor * _cn.KH_Alfa(load, _data.IceClassData.LoadBlockNumbers - 1, true) * _data.IceClassData.KhBetaMCR;
                }
                else
                {
                    // Outside bollard conditions, case 1 uses the maximum nominal torque and the
                    // bulk-case factors set by CalculateScuffingBasicFactors.
                    Wbt[1] = TangentialForceForWbt(load.MaxNominalTorque) / bCalc * KaS[1] * KvS[1] * load.CommonClassNoteData.LoadSharingFactor * KhAlfa[1] * KhBeta[1];
                }
            }
        }

        protected void CalculateLoadSharingFactor(LoadData load, int iCase)
        {
            // The category sign is ignored. Values not listed leave Xgamma as it is.
            switch (Math.Abs(GetScuffingCategory(CeffS[iCase], load)))
            {
                case 4431:
                    Ch4431();
                    break;
                case 4432:
                    Ch4432(CeffS[iCase]);
                    break;
                case 4433:
                    Ch4433();
                    break;
                case 4434:
                    Ch4434();
                    break;
                case 4435:
                    Ch4435();
                    break;
                case 4436:
                    Ch4436(CeffS[iCase]);
                    break;
                case 4437:
                    Ch4437(CeffS[iCase]);
                    break;
                case 4438:
                    Ch4438(CeffS[iCase]);
                    break;
                case 999:
                    Ch999(CeffS[iCase]);
                    break;
                case 9910:
                    NarrowBevelGears(CeffS[iCase]);
                    break;
                case 9911:
                    WideBevelGears(CeffS[iCase]);
                    break;
            }
        }

        protected void CalculateApproachFactor(LoadData load, int iCase, bool isIceExtension, bool isBollardCondition)
        {
            // Unified method to calculate "Xcorr" for flash temperature method including Ice extension calculation
            if (isIceExtension)
            {
                // Case 0 in the ice extension passes a null load, so an override must not
                // dereference the load on that path.
                if (iCase == 0)
                {
                    Scu_FillXcorr(null, KaS[iCase], true);
                }
                else
                {
                    if (isBollardCondition)
                        Scu_FillXcorr(load, load.ApplicationFactor, true, isBollardCondition);
                    else
                        Scu_FillXcorr(load, load.ApplicationFactor, false, isBollardCondition);
                }
            }
            else
                Scu_FillXcorr(load, KaS[iCase], false);
        }

        protected void CalculateBulkTemperature(bool isIceExtension, bool isOldIceClass)
        {
            var theta_o = Scu_ThetaOil(isIceExtension, isOldIceClass);
            // A positive bulk temperature in the data overrides the computed one. Otherwise the
            // result is the oil temperature plus the constant·Xs·contact factor·the case 1 average
            // flash temperature.
            if (_data.BulkTemperature > 0)
                ThetaMb = _data.BulkTemperature;
            else
                ThetaMb = theta_o + BulkTemperatureConst * Scu_Xs() * _data.ContactFactor * ThetaflAve[1];
        }

        protected void CalculateMaxFlashTemperature(LoadData load, int iCase, bool isIceExtension, bool isBollardCondition, bool isOldIceClass, bool bProblemLog = false)
        {
            double constFlash;
            if (isIceExtension)
            {
                // In the ice extension, case 0 and the bollard case use the bollard pinion speed.
                // Every other case uses the nominal rated speed.
                if (iCase == 0)
                    constFlash = FlashTemperatureConst * Math.Pow(Wbt[iCase], 0.75) * Math.Sqrt(_data.IceClassData.PinionSpeedBollardCondition); // Bollard condition speed is used in the 1st round
                else if (isBollardCondition)
                    constFlash = FlashTemperatureConst * Math.Pow(Wbt[iCase], 0.75) * Math.Sqrt(_data.IceClassData.PinionSpeedBollardCondition);
                else
                    constFlash = FlashTemperatureConst * Math.Pow(Wbt[iCase], 0.75) * Math.Sqrt(load.NominalRatedSpeed);
            }
            else
                constFlash = FlashTemperatureConst * Math.Pow(Wbt[iCase], 0.75) * Math.Sqrt(load.NominalRatedSpeed);

            double my;
            if (isIceExtension)
            {
                // The friction flags follow the same split. Case 0 in ice passes a null load and
                // forces ice viscosity.
                if (iCase == 0)
                    my = Scu_My(null, Wbt[iCase], true, true);
                else if (isBollardCondition)
                    my = Scu_My(load, Wbt[iCase], true, true);
                else
                    my = Scu_My(load, Wbt[iCase], false, false);
            }
            else
                my = Scu_My(load, Wbt[iCase], isOldIceClass, false);

            Max = 0;
            Thetaflmax[iCase] = 0.0;

            for (var i = 0; i < 100; i++)
            {
                var RhoFactor = Scu_RhoFactor(GammaY[i]);
                var xgamma = Xgamma[i];
                // Near-zero values are snapped to 0 because Math.Pow of a small negative base with
                // exponent 0.75 returns NaN, which would poison the maximum and the average.
                if (Math.Abs(Xgamma[i]) < 0.000001)
                {
                    xgamma = 0.0;
                }
                Thetafl[i] = constFlash * my * Xcorr[i] * Math.Pow(xgamma, 0.75) * RhoFactor;
                // The strict comparison keeps the first of equal maxima. If no value is positive,
                // Max stays 0 and the maximum stays 0.
                if (Thetafl[i] > Thetaflmax[iCase])
                {
                    Max = i;
                    Thetaflmax[iCase] = Thetafl[i];
                }
            }

            if (iCase == 0)
            {
                // Only case 0 records the point of maximum flash temperature with its gamma, load
                // sharing, radii and Xcorr.
                GammaFl = GammaY[Max];
                XgammaFl = Xgamma[Max];
                Ro1Fl = Scu_Rho1y(GammaFl);
                Ro2Fl = Scu_Rho2y(GammaFl);
                RoRedFl = Ro1Fl * Ro2Fl / (Ro1Fl + Ro2Fl);
                XcorrFl = Xcorr[Max];
            }

            TotLength = GammaE - GammaA;
            var totArea = 0.0;
            for (var i = 1; i < 100; i++)
            {
                // The trapezoid rule over the grid. Dividing by GammaE − GammaA gives the mean, so
                // a uniform profile of 100 averages to 100.
                totArea += ((Thetafl[i] + Thetafl[i - 1]) / 2) * (GammaY[i] - GammaY[i - 1]);
            }

            ThetaflAve[iCase] = totArea / TotLength;
        }
    }
}
