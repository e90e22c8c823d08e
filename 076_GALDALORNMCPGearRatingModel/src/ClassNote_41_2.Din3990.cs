/*
 * Computes gear geometry and rating quantities for cylindrical and bevel gears from the shared
 * _data object, switching on gear family (IsCylGear, IsIso10300) and calculation standard. The
 * quantities include diameters, pressure angles, contact ratios, tolerance deviations, curvature
 * radii and load-sharing factors. Most methods build on one another: reference diameters feed base
 * diameters, centre distance and contact path, and these feed the contact ratios. The contact
 * ratios in turn bound the transverse load factors through KHalfaMax and KFalfaMax. The two
 * temperature methods return a precomputed load.KHa when one is present, and otherwise calculate
 * and cap their own value. SigHR temporarily overwrites fields of the load data and calls Reset
 * around a second stress evaluation, so the order of its steps matters.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Model
{
    public partial class ClassNote_41_2
    {
        #region Flash temperature calculation
        /// <summary>
        /// K_Halfa_P Flash temperature calculation
        /// </summary>
        /// <param name="load"></param>
        /// <returns></returns>
        public double KH_AlfaP_FlashTemp(LoadData load, bool isOldIceClass)
        {
            // Any positive load.KHa is returned unchanged. Only zero or negative values trigger a
            // calculation.
            double dKHa = 0;
            if (load.KHa > 0) dKHa = load.KHa;//already calculated
            else
            {
                // In old ice-class mode with GeneralWithIceClass, the ice application factor is
                // used. Otherwise the larger of the peak and nominal application factors is used;
                // for example, a peak of 1.5 and a nominal of 1.25 give 1.5.
                if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass)
                    dKHa = CalcKFaKHa(load, load.ICEApplicationFactor, 0, false);
                else
                {
                    double dKALfCalc = load.PeakApplicationFactor > load.ApplicationFactor ? load.PeakApplicationFactor : load.ApplicationFactor;
                    dKHa = CalcKFaKHa(load, dKALfCalc, 0, false);
                }
                // A result below 1 is raised to 1 without further checks. Values of 1 or more are
                // capped by KHalfaMax using ice block 0.
                if (dKHa < 1) dKHa = 1;
                else dKHa = KHalfaMax(dKHa, load, 0);//check max value
            }
            return dKHa;
        }

        /// <summary>
        /// K_Halfa_P Bulk temperature
        /// </summary>
        /// <returns></returns>
        public double KH_AlfaP_BulkTemp(LoadData load, bool isOldIceClass)
        {
            // The bulk-temperature variant differs from the flash one: the peak factor replaces
            // the nominal factor only when PeakTorqueDuration is Yes and the peak is larger.
            double dKHa = 0;
            if (load.KHa > 0) dKHa = load.KHa;//already calculated
            else
            {
                double dKALfCalc = load.ApplicationFactor;
                if (load.PeakTorqueDuration == YesNo.Yes)
                {
                    if (load.PeakApplicationFactor > load.ApplicationFactor)
                        dKALfCalc = load.PeakApplicationFactor;
                }
                // In old ice-class mode, one of these two assignments always runs and overrides
                // the peak choice. The result is the ice factor when IceTorqueDuration is Yes, and
                // the plain application factor otherwise.
                if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass && load.IceTorqueDuration == YesNo.Yes)
                    dKALfCalc = load.ICEApplicationFactor;
                if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass && load.IceTorqueDuration != YesNo.Yes)
                    dKALfCalc = load.ApplicationFactor;

                dKHa = CalcKFaKHa(load, dKALfCalc, 0, false);
                if (dKHa < 1) dKHa = 1;
                else dKHa = KHalfaMax(dKHa, load, 0);//check max value
            }
            return dKHa;
        }
        #endregion

        #region ImplentedCalculation

        #region load sharing covering mesh off-line for surface durability

        /// <summary>
        /// The crowning exponent is 3 only when ProfileCrowning matches this exact text. Any other
        /// text, including different casing, gives 1.5.
        /// </summary>
        private double ExponentE
        {
            get
            {
                double e = 1.5;                  // general

                if (_data.ProfileCrowning == "Low (e.g. automotive gears)")
                    e = 3;
                return e;
            }
        }

        /// <summary>
        /// Three contact lines (tip, middle, root) are placed at offsets from DistanceF, their
        /// lengths are found, and each length is weighted by RelatedArea. The result is sqrt(middle
        /// / (tip + middle + root)); for example, areas 2, 4 and 2 give sqrt(0.5) ≈ 0.707.
        /// </summary>
        public double LoadSharingFactorSurfaceDurability(LoadData load, int iceBlockNumber = 0)
        {
            double tipdim = DistanceF(ContactLineType.TipSurfaceDurability, load, iceBlockNumber),
                        middim = DistanceF(ContactLineType.MiddleSurfaceDurability, load, iceBlockNumber),
                        rootdim = DistanceF(ContactLineType.RootSurfaceDurability, load, iceBlockNumber);

            double contlengtip = LengthOfContactLineCalculation(load, iceBlockNumber, tipdim),
                        contlenmid = LengthOfContactLineCalculation(load, iceBlockNumber, middim),
                        contlenroot = LengthOfContactLineCalculation(load, iceBlockNumber, rootdim);

            double e = ExponentE;
            double Feta2M = RelatedArea(load, iceBlockNumber, tipdim, contlengtip, e),
                        Ftheta2M = RelatedArea(load, iceBlockNumber, middim, contlenmid, e),
                        Fmu2M = RelatedArea(load, iceBlockNumber, rootdim, contlenroot, e);
            return Math.Sqrt(Ftheta2M / (Feta2M + Ftheta2M + Fmu2M));
        }

        /// <summary>
        /// The weight is 1 at f = 0, falls to 0 at |f| = |fmax|, and goes negative beyond it. With
        /// e = 1.5 and |f|/|fmax| = 0.5, the factor is 1 − 0.354 = 0.646, which is then multiplied
        /// by lb·π/4.
        /// </summary>
        private double RelatedArea(LoadData load, int iceBlockNumber, double f, double lb, double e)
        {
            double fmax = this.fmax(load, iceBlockNumber);
            return (1 - Math.Pow(Math.Abs(f) / Math.Abs(fmax), e)) * lb * Math.PI / 4;
        }

        public double DistanceF(ContactLineType type, LoadData load, int iceBlockNumber = 0)
        {
            double Eb = Epsilon_Beta(load, iceBlockNumber);
            double Ea = Epsilon_Alfa();
            double p = BasePitch(); double beta_b = Beta_b();
            double dim = 0;

            // S1 = p(1 − 0.5·εα)cosβb and S2 = p·cosβb. For p = 10, εα = 1.6 and βb = 0, this
            // gives S1 = 2 and S2 = 10.
            double S1 = (p - 0.5 * p * Ea) * Math.Cos(beta_b);
            double S2 = p * Math.Cos(beta_b);
            double Qem = 1 - Eb;
            // Surface-durability lines use −S1 and tooth-root-strength lines use +S1. Tip lines
            // add S2, root lines subtract it, and middle lines use neither. For 0 < Eb < 1, S1 is
            // scaled by 1 − Eb; for Eb ≥ 1 it is dropped; for Eb ≤ 0 it stays whole. With S1 = 2,
            // S2 = 10 and Eb = 0, the tip surface line is at 8, the middle at −2 and the root at
            // −12.
            if (type == ContactLineType.TipSurfaceDurability)
            {
                dim = -S1 + S2;
                if (Eb < 1 && Eb > 0)
                    dim = -S1 * Qem + S2;
                else if (Eb >= 1) dim = S2;
            }
            else if (type == ContactLineType.TipToothRootStrength)
            {
                dim = S1 + S2;
                if (Eb < 1 && Eb > 0)
                    dim = S1 * Qem + S2;
                else if (Eb >= 1) dim = S2;
            }
            else if (type == ContactLineType.MiddleSurfaceDurability)
            {
                dim = -S1;
                if (Eb < 1 && Eb > 0)
                    dim = -S1 * Qem;
                else if (Eb >= 1) dim = 0;
            }
            else if (type == ContactLineType.MiddleToothRootStrength)
            {
                dim = S1;
                if (Eb < 1 && Eb > 0)
                    dim = S1 * Qem;
                else if (Eb >= 1) dim = 0;
            }
            else if (type == ContactLineType.RootSurfaceDurability)
            {
                dim = -S1 - S2;
                if (Eb < 1 && Eb > 0)
                    dim = -S1 * Qem - S2;
                else if (Eb >= 1) dim = -S2;
            }
            else if (type == ContactLineType.RootToothRootStrength)
            {
                dim = S1 - S2;
                if (Eb < 1 && Eb > 0)
                    dim = S1 * Qem - S2;
                else if (Eb >= 1) dim = -S2;
            }
            // A type that matches none of the six branches returns 0.
            return dim;
        }

        /// <summary>
        /// Computes two positions L and Lo along the effective facewidth for the contact line at
        /// offset f, with gamma defaulting to 0. It takes the distance between the corresponding
        /// points, then shortens it by a factor that depends on f/fmax and the ratio of effective
        /// to full facewidth.
        /// </summary>
        public double LengthOfContactLineCalculation(LoadData load, int iceBlockNumber, double f, double gamma = 0)
        {
            var beta_b = Beta_b();

            var b_pl = ContactPathLength();
            var beff = GetBveff(load, iceBlockNumber);
            var L = (f * Math.Cos(beta_b) + Math.Tan(beta_b) * (f * Math.Sin(beta_b) + beff / 2) + 0.5 * (b_pl + beff * Math.Tan(gamma))) / (Math.Tan(beta_b) + Math.Tan(gamma));
            // Both positions are clamped to the range 0..beff, so the contact line never extends
            // past the effective facewidth.
            L = Math.Max(0, L);
            L = Math.Min(L, beff);

            var Lo = (f * Math.Cos(beta_b) + Math.Tan(beta_b) * (f * Math.Sin(beta_b) + beff / 2) - 0.5 * (b_pl + beff * Math.Tan(gamma))) / (Math.Tan(beta_b) + Math.Tan(gamma));
            Lo = Math.Max(0, Lo);
            Lo = Math.Min(Lo, beff);

            // Calculate the y-distance (tooth height) from the pitch circle (D) to L.
            var d = f * Math.Cos(beta_b) + Math.Tan(beta_b) * (f * Math.Sin(beta_b) + beff / 2);
            // Both points lie on the line y = d − x·tanβb, so the length below equals |L − Lo| /
            // cosβb.
            var temp1 = -L * Math.Tan(beta_b) + d; var temp2 = -Lo * Math.Tan(beta_b) + d;
            var temp = Math.Sqrt((L - Lo) * (L - Lo) + (temp1 - temp2) * (temp1 - temp2));
            double fmax = this.fmax(load, iceBlockNumber);
            // When beff equals CommonFacewidth, (1 − sqrt(1))² is 0, so term1 is 0 and the length
            // is not reduced.
            double term1 = Math.Sqrt((1 - Math.Pow(f / fmax, 2)) * Math.Pow(1 - Math.Sqrt((beff) / _data.CommonFacewidth), 2));
            return temp * (1 - term1);
        }

        /// <summary>
        /// Returns the larger of the two half-path expressions. With gamma 0, this is tempmax when
        /// tanβb ≥ 0 and the other expression when the helix angle is negative, so the result does
        /// not change sign with the hand of the helix.
        /// </summary>
        private double fmax(LoadData load, int iceBlockNumber, double gamma = 0)
        {
            double beff = GetBveff(load, iceBlockNumber);
            double beta_b = Beta_b();
            double tempmax = 0.5 * (ContactPathLength() + beff * (Math.Tan(gamma) + Math.Tan(beta_b))) * Math.Cos(beta_b);
            return Math.Max(0.5 * (ContactPathLength() - beff * (Math.Tan(gamma) + Math.Tan(beta_b))) * Math.Cos(beta_b), tempmax);
        }

        /// <summary>
        /// Scales the magnitude of the mean-point radius by cos² of the contact-line inclination.
        /// At zero helix angle the inclination is 0, so the radius is returned unchanged.
        /// </summary>
        public double RadiusOfRelativeCurvatureCalculation()
        {
            var ru = RadiusOfRelativeCurvatureAtMeanPoint();

            var inclin = InclinationAngleOfContactLine();
            return Math.Abs(ru) * Math.Cos(inclin) * Math.Cos(inclin);
        }

        private double InclinationAngleOfContactLine()
        {
            // γ = atan(tanβ·sinα), with the helix and pressure angles in _data stored in degrees.
            return Math.Atan(Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Sin(_data.PressureAngle * DEG2RAD));
        }

        private double RadiusOfRelativeCurvatureAtMeanPoint()
        {
            double alfa_mn = Alfa_n();             //Horizontal Pressure Angle
            double alfa_lim = Alfa_lim();       //Horizontal limit pressure angle
            double gamma_m = InclinationAngleOfContactLine();
            double beta_m = Beta_m();               //radians
            double zeta_mp = Zeta_mp();
            double delta_i1 = _data.PPitchConeAngle * DEG2RAD;
            double delta_e1 = _data.WPitchConeAngle * DEG2RAD;
            double r_mi = R_m(DrivingMember.Pinion);
            double r_me = R_m(DrivingMember.Wheel);

            //1st part of expn
            double term1 = Math.Cos(alfa_mn) * (Math.Tan(alfa_mn) - Math.Tan(alfa_lim));
            // Zeta_mp always returns 0, so term2 is 0 here and term3 reduces to cos²β_m.
            double term2 = Math.Tan(zeta_mp) * Math.Tan(gamma_m);

            //2nd part of expn
            double term3 = Math.Cos(beta_m) * Math.Cos(beta_m) / Math.Cos(zeta_mp);
            // Sums 1/(r_m·tanδ) for wheel and pinion, with the cone angles converted from degrees.
            double term4 = 1 / (r_me * Math.Tan(delta_e1)) + 1 / (r_mi * Math.Tan(delta_i1));

            double term5 = (1.0 / (term1 + term2)) * term3 * term4;

            // Returns (term1 + term2) / (term3·term4), the reciprocal of term5.
            return (1 / term5);
        }

        public double R_m(DrivingMember unit)
        {
            double delta = (unit == DrivingMember.Pinion) ? _data.PPitchConeAngle : _data.WPitchConeAngle;
            // The mean cone distance is the mean diameter divided by twice the sine of the pitch
            // cone angle.
            return Bev_d_m(unit) / (2 * Math.Sin(delta * DEG2RAD));
        }

        public double KHalfaMax(double dKHa, LoadData load, int iceBlockNumber)
        {
            // For cylindrical gears, the cap is εγ / (εα·Zε²); for example, εγ = 2.6, εα = 1.6 and
            // Zε = 0.9 give 2.006. The cap can only lower dKHa. Gears that are neither cylindrical
            // nor ISO 10300 are returned unchanged.
            if (IsCylGear())
            {
                double dKHaCalc = Epsilon_Gamma(load, iceBlockNumber) / (Epsilon_Alfa() * Math.Pow(Z_epsilon_factor(), 2));

                if (dKHa > dKHaCalc)
                    dKHa = dKHaCalc;
            }
            else if (IsIso10300())
            {
                // ISO 10300 uses the surface-durability load-sharing factor in place of Zε in the
                // same cap expression.
                var dKHaCalc = LoadSharingFactorSurfaceDurability(load, iceBlockNumber);

                dKHaCalc = Epsilon_Gamma(load, iceBlockNumber) / (Epsilon_Alfa() * Math.Pow(dKHaCalc, 2));

                if (dKHa > dKHaCalc)
                    dKHa = dKHaCalc;
            }
            return dKHa;
        }

        /// <summary>
        /// KFalfa max value calculation
        /// </summary>
        /// <param name="load"></param>
        /// <param name="iceBlockNumber"></param>
        /// <returns></returns>
        public double KFalfaMax(double dKFa, LoadData load, int iceBlockNumber)
        {
            // Like KHalfaMax, this can only lower the value passed in, and it leaves other gear
            // families untouched.
            if (IsCylGear())
            {
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    double dKHaCalc = Epsilon_Gamma(load, iceBlockNumber) / (0.25 * Epsilon_Alfa() + 0.75);
                    if (dKFa > dKHaCalc)
                        dKFa = dKHaCalc;
                }
                else
                {
                    // Here part2 = 0.25 + 0.75·cos²βb/εα, so the cap simplifies to εγ / (0.25·εα +
                    // 0.75·cos²βb). At βb = 0 this equals the ISO cap above.
                    double part1 = Epsilon_Alfa() / Math.Pow(Math.Cos(Beta_b()), 2);         //Cos^2
                    double part2 = 0.25 + 0.75 / part1;
                    double dKHaCalc = Epsilon_Gamma(load, iceBlockNumber) / (Epsilon_Alfa() * part2);
                    if (dKFa > dKHaCalc)
                        dKFa = dKHaCalc;
                }
            }
            else if (IsIso10300())
            {
                var dKFaCalc = LoadSharingFactorSurfaceDurability(load, iceBlockNumber);
                dKFaCalc = Epsilon_Gamma(load, iceBlockNumber) / (Epsilon_Alfa() * Math.Pow(dKFaCalc, 2));
                if (dKFa > dKFaCalc)
                    dKFa = dKFaCalc;
            }
            return dKFa;
        }

        public bool IsIceExtension
        {
            get
            {
                // Returns false when _data is null, so callers can test it before the data is set.
                return (_data != null && _data.IsIceClassExtension);
            }
        }

        #endregion
        #endregion

        #region FROM NOTE 34
        /// <summary>
        /// Each of these public arrays has two slots, and all start at zero. The explicit
        /// initializers on DelHVsurf and DelHVmin produce the same zeros as the defaults.
        /// </summary>
        public double[] Del550 = new double[2];
        public double[] Del400 = new double[2];
        public double[] Del300 = new double[2];
        public double[] DelHVsurf = new double[2] { 0, 0 };
        public double[] DelHVmin = new double[2] { 0, 0 };
        public double[] Z_X = new double[2];
        public double[] Z_N_103 = new double[2];
        public double[] Z_N_105 = new double[2];
        // life factors
        public double[] S_H3106 = new double[2];
        public double[] S_H103 = new double[2];
        public double[] S_H = new double[2];
        public double[] Theta = new double[2];
        public double[] Q_s = new double[2];
        public double[] Rho_F = new double[2];
        public double[] Y_S = new double[2];
        public double[] Y_F = new double[2];
        // fillet root stress
        public double[] HFe = new double[2];
        public double[] SFn = new double[2];
        public double[] Hparam = new double[2];
        public double[] Gparam = new double[2];
        public double[] Eparam = new double[2];

        public double[] SigFp = new double[2];

        //Calculated Values
        public double[] SigFp3E6 = new double[2];
        public double[] SigFPst = new double[2];
        #endregion

        public ClassNote_41_2(Data data)
        {
            // _data is assigned before Reset runs, since the calculation methods read it.
            _data = data;
            Reset();
        }

        #region s.504 DIN 3990, s.559 for Bevel
        /// <summary>
        /// 1. eq 1
        /// Corresponding element: PTipDiameter, WTipDiameter 
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns>TipDiameter_d_a</returns>
        public double TipDiameter_d_a(DrivingMember unit)
        {
            return (unit == DrivingMember.Pinion) ? _data.PTipDiameter : _data.WTipDiameter;
        }
        /// <summary>
        /// Tip cone angle
        /// </summary>
        /// <param name="unit">pinion or wheel</param>
        /// <returns>data.PTipConeAngle</returns>
        public double TipConeAngle(DrivingMember unit)
        {
            return (unit == DrivingMember.Pinion) ? _data.PTipConeAngle : _data.WTipConeAngle;
        }
        /// <summary>
        /// 2 eq 1
        /// Corresponding element: PAddendum, WAddendum
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns>Addendum_h_a</returns>
        public double GetAddendum_h_a(DrivingMember unit)
        {
            // For cylindrical gears, the addendum is (da − d)/2, for example (110 − 100)/2 = 5. It
            // stays 0 when the reference diameter is 0.
            double addendum = 0.0;
            if (IsCylGear())
            {
                double refDia = GetReferenceDia_d(unit);
                if (!Utilities.IsEqual(refDia, 0.0))
                {
                    addendum = (TipDiameter_d_a(unit) - refDia) / 2.0;
                }
            }
            else
            {
                // Non-Gleason bevels use m·(addendum factor + X). Gleason gears take the outer-end
                // addendum and subtract half the facewidth times tan(outer cone angle − pitch cone
                // angle), reading the wheel values when unit is Wheel.
                if (_data.GearType != GearType.Gleason)
                {
                    addendum = _data.Module * (_data.AddendumFactor + X(unit));
                }
                else
                {
                    //Local parameter for method
                    double refValue = _data.PAddendumOuterEnd;
                    double theta_min = _data.POuterConeAngle - _data.PPitchConeAngle;
                    if (unit == DrivingMember.Wheel)
                    {
                        refValue = _data.WAddendumouterEnd;
                        theta_min = _data.WOuterConeAngle - _data.WPitchConeAngle;
                    }
                    addendum = refValue - 0.5 * _data.CommonFacewidth * Math.Tan(theta_min * DEG2RAD);
                }
            }
            return addendum;
        }

        /// <summary>
        /// 3 eq 1
        /// Corresponding element: PPitchDiameter, WPitchDiameter
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns>GetReferenceDia_d</returns>
        public double GetReferenceDia_d(DrivingMember unit)
        {
            // For cylindrical gears, d = z·m / cosβ; for example, z = 20, m = 5 and β = 0 give
            // 100. The value stays 0 unless the module is positive, the tooth count is nonzero and
            // the helix angle is below 90. Bevels use d_m / cosδ. A NaN result is returned as 0.
            double dRef = 0;

            if (IsCylGear())
            {
                if (_data.Module > 0)
                {
                    int iZ = (unit == DrivingMember.Pinion) ? _data.PTeeth : _data.WTeeth; //Pinion or wheel teeth
                    if (iZ != 0 && _data.HelixAngle < 90)
                        dRef = (iZ * _data.Module) / Math.Cos(_data.HelixAngle * DEG2RAD);
                }
            }
            else
            {
                double conA = (unit == DrivingMember.Pinion) ? _data.PPitchConeAngle : _data.WPitchConeAngle;
                dRef = Bev_d_m(unit) / Math.Cos(conA * DEG2RAD);
            }

            if (!double.IsNaN(dRef))
                return dRef;
            else
                return 0;
        }

        /// <summary>
        /// Working transverse pressure angle
        /// </summary>
        /// <returns></returns>
        public double Alfa_tw()
        {
            // Returns −1 when either tooth count is 0. Otherwise dVal is the target involute: inv
            // αt + 2·tanα·(x1 + x2)/(z1 + z2).
            double dAngtw = -1;
            if (_data.PTeeth * _data.WTeeth == 0)
                return dAngtw;

            double dAngt = Alfa_t();
            double dVal = Inv(dAngt) + 2.0 * Math.Tan(_data.PressureAngle * DEG2RAD) * (_data.PAddendumModificationCoefficient + _data.WAddendumModificationCoefficient) / (_data.PTeeth + _data.WTeeth);

            //Newton approximation to calculate the value
            dAngtw = dAngt;
            bool bFound = false;
            while (!bFound)
            {
                // Newton iteration on f(α) = tanα − α − dVal, whose derivative is tan²α, starting
                // from αt. The loop stops when |f| < 1e-7 or f is NaN. The test runs after the
                // update, so one step is taken even when the start is already the root. With x1 +
                // x2 = 0, f is 0 at αt and αt is returned.
                double fx = Math.Tan(dAngtw) - dAngtw - dVal;
                if (double.IsNaN(fx))
                    break;
                dAngtw -= fx / Math.Pow(Math.Tan(dAngtw), 2.0);
                if (Math.Abs(fx) < 1e-7)
                    bFound = true;
            }
            return dAngtw;
        }

        //base pitch
        private double BasePitch()
        {
            // Base pitch is π·m·cosαt / cosβ, the transverse base pitch used as the divisor for
            // the contact ratios.
            return Math.PI * _data.Module * Math.Cos(Alfa_t()) / Math.Cos(_data.HelixAngle * DEG2RAD);
        }

        //Contact path length, p*  - lenght of tooth which may be in contact with mating gear
        public double ContactPathLength()
        {
            //Pinion and wheel base radii
            double pinionBaseDia = BaseDia_d_b(DrivingMember.Pinion);
            double wheelBaseDia = BaseDia_d_b(DrivingMember.Wheel);

            //pinion and wheel virtual tip diameters
            double pinionTipVirtualDia = Bev_d_va(DrivingMember.Pinion);
            double wheelTipVirtualDia = Bev_d_va(DrivingMember.Wheel);

            //pinion and wheel reference diameters
            double pinionRefDia = GetReferenceDia_d(DrivingMember.Pinion);
            double wheelRefDia = GetReferenceDia_d(DrivingMember.Wheel);

            // Stays 0 unless both virtual tip diameters exceed their base diameters. Otherwise it
            // is half the sum of sqrt(dva² − db²) − d·sinαt for pinion and wheel.
            double contactPath = 0.0;

            //WORK OUT CONTACT PATH - both parts need to exceed base circle, otherwise contact does not work as shown
            if (pinionTipVirtualDia > pinionBaseDia && wheelTipVirtualDia > wheelBaseDia)
            {
                double alphaT = Alfa_t();
                contactPath = 0.5 * (Math.Sqrt(
                    pinionTipVirtualDia * pinionTipVirtualDia - pinionBaseDia * pinionBaseDia) - pinionRefDia * Math.Sin(alphaT) + Math.Sqrt(
                    wheelTipVirtualDia * wheelTipVirtualDia - wheelBaseDia * wheelBaseDia) - wheelRefDia * Math.Sin(alphaT));
            }
            return contactPath;
        }

        public double Alfa_t()
        {
            // αt = atan(tanαn / cosβ); with β = 0 it equals the normal pressure angle.
            return Math.Atan(Math.Tan(_data.PressureAngle * DEG2RAD) / Math.Cos(_data.HelixAngle * DEG2RAD));
        }

        /// <summary>
        /// 5. eq 1
        /// Corresponding element: W16
        /// </summary>
        /// <returns>CentreDistance_a</returns>
        public double CentreDistance_a()
        {
            double a, b;
            // Cylindrical gears scale each reference diameter by cosαt / cosαtw. Bevels simply
            // average the two reference diameters.
            if (IsCylGear())
            {
                double hpa = Alfa_t();
                double dpa = Alfa_tw();
                a = GetReferenceDia_d(DrivingMember.Pinion) * Math.Cos(hpa) / Math.Cos(dpa);
                b = GetReferenceDia_d(DrivingMember.Wheel) * Math.Cos(hpa) / Math.Cos(dpa);
            }
            else
            {
                //spiral/hypoid
                a = GetReferenceDia_d(DrivingMember.Pinion);
                b = GetReferenceDia_d(DrivingMember.Wheel);
            }
            return (a + b) / 2;
        }

        /// <summary>
        /// 6. eq 1
        /// Corresponding element: PAddendum, WAddendum
        /// </summary>
        /// <param name="unit">Driving unit</param>
        public double Addendum_h_a(DrivingMember unit)
        {
            // Returns the stored addendum, unlike GetAddendum_h_a, which derives it from the
            // geometry.
            return (unit == DrivingMember.Pinion) ? _data.PAddendum : _data.WAddendum;
        }

        /// <summary>
        /// 2 eq 27
        /// Corresponding element: W12 oder W13
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns>TipDia_d_a</returns>
        public double TipDia_d_a(DrivingMember unit)
        {
            double dTip = 0;

            // Cylindrical gears add twice the stored addendum to the reference diameter. Bevels
            // delegate to TipDiaOuterBevel. A NaN result becomes 0.
            if (IsCylGear())
                dTip = (GetReferenceDia_d(unit) + 2 * Addendum_h_a(unit));
            else
                dTip = TipDiaOuterBevel(unit);

            if (!double.IsNaN(dTip))
                return dTip;
            else
                return 0;
        }
        /// <summary>
        /// Tolerance diameter
        /// Corresponding element: G28 or G29
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns></returns>
        public double ToleranceDiameter(DrivingMember unit)
        {
            double a = Bev_d_m(unit);
            double dPAdd = _data.PAddendum, dWAdd = _data.WAddendum;
            double b = unit == DrivingMember.Pinion ? _data.PPitchConeAngle : _data.WPitchConeAngle;
            b *= DEG2RAD;
            // The diameter is d_m plus the difference between this member's addendum and its
            // mate's, times cosδ. For example, d_m = 80, addenda 4 and 3 and δ = 0 give 81 for the
            // pinion and 79 for the wheel.
            double c = unit == DrivingMember.Pinion ? (dPAdd - dWAdd) : (dWAdd - dPAdd);
            return (a + c * Math.Cos(b));
        }
        /// <summary>
        /// singlepitch
        /// calculate single pitch deviation value 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double GetSinglePitchDev_f_pt(DrivingMember unit)
        {
            double dSpitch = 0;
            // Quality class 0 or below yields 0 and skips rounding.
            if (QualityClass(unit) > 0)
            {
                // Example for ISO 10300: d_T = 200, m = 5 and Q = 6 give (0.6 + 1.5 + 5)·2 = 14.2,
                // which RoundOff turns into 14.
                if (IsIso10300())
                {
                    //upper limit single pitch deviation = (0.003 x d_T + 0.3 x m + 5) x 2^((Q - 4)/2)
                    dSpitch = (0.003 * ToleranceDiameter(unit) + 0.3 * _data.Module + 5) * Math.Pow(2, (0.5 * (QualityClass(unit) - 4)));
                }
                else if (IsCylGear())
                {
                    double refDiam = Math.Abs(GetReferenceDia_d(unit));
                    dSpitch = (0.3 * (ConversionUtility.GetIsoModule(_data.Module) + 0.4 * Math.Sqrt(ConversionUtility.GetIsoRefDiam(refDiam))) + 4) * Math.Pow(2, (0.5 * (QualityClass(unit) - 5)));

                    // For ISO with rule version 1 or later, this form replaces the value just
                    // computed from the converted module and diameter.
                    if (_data.CalculationStandard == CalculationStandard.Iso && (int)_data.ISO6336RuleVersion >= 1)
                        dSpitch = (0.001 * refDiam + 0.4 * Math.Abs(_data.Module) + 5) * Math.Pow(2, 0.5 * (QualityClass(unit) - 5));
                }
                else
                {
                    double refDiam = Bev_d_m(unit);
                    dSpitch = (0.315 * (ConversionUtility.GetDinModule(_data.Module) + 0.25 * Math.Sqrt(ConversionUtility.GetDinRefDiam(refDiam))) + 4) * ConversionUtility.GetDinFifactor(QualityClass(unit));
                }

                //round off
                dSpitch = RoundOff(dSpitch);
            }
            return dSpitch;
        }


        /// <summary>
        /// Values above 10 round to whole numbers. Values below 5 round to 0.1, but only for
        /// cylindrical gears. All others round to 0.5. The int cast truncates, so adding 0.5 rounds
        /// half up for positive inputs; for example, 7.3 becomes (14.6 + 0.5) = 15, then 15/2 =
        /// 7.5.
        /// </summary>
        private double RoundOff(double dVal)
        {
            //round off
            if (dVal > 10)
                dVal = (int)(dVal + 0.5);
            else if (dVal < 5 && IsCylGear())
                dVal = (int)(dVal * 10.0 + 0.5) / 10.0;
            else
                dVal = (int)(dVal * 2.0 + 0.5) / 2.0; ;
            return dVal;
        }
        /// <summary>
        /// returns quality class 
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public int QualityClass(DrivingMember unit)
        {
            return (unit == DrivingMember.Pinion) ? _data.PQualityClass : _data.WQualityClass;
        }
        /// <summary>
        ///Singlepitch
        ///Pinion: PSinglePitchDeviation or
        ///Wheel: WSinglePitchDeviation
        ///Final results
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double SinglePitchDev_f_pt(DrivingMember unit)
        {
            // Returns the stored deviation, unlike GetSinglePitchDev_f_pt, which calculates it
            // from the quality class.
            return (unit == DrivingMember.Pinion) ? _data.PSinglePitchDeviation : _data.WSinglePitchDeviation;
        }
        /// <summary>
        /// Total profile deviation
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double F_alfa_TotProfDev(DrivingMember unit)
        {
            // Cylindrical gears with quality class 0 or below return 0. Bevels return the stored
            // single pitch deviation instead of a calculated profile value.
            double falfa = 0;
            if (IsCylGear())
            {
                if (QualityClass(unit) > 0)
                {
                    double refDiam = Math.Abs(GetReferenceDia_d(unit));
                    falfa = (3.2 * Math.Sqrt(ConversionUtility.GetIsoModule(_data.Module)) + 0.22 * Math.Sqrt(ConversionUtility.GetIsoRefDiam(refDiam)) + 0.7) * Math.Pow(2, (0.5 * (QualityClass(unit) - 5)));

                    // Under ISO rule version 1 or later, the two terms are combined as a root of
                    // the sum of squares, replacing the earlier value.
                    if (_data.CalculationStandard == CalculationStandard.Iso && (int)_data.ISO6336RuleVersion >= 1)
                    {
                        double fBeta = (0.4 * Math.Abs(_data.Module) + 0.001 * refDiam + 4) * Math.Pow(2, (0.5 * (QualityClass(unit) - 5)));
                        double fHalfa = (0.55 * Math.Abs(_data.Module) + 5) * Math.Pow(2, (0.5 * (QualityClass(unit) - 5)));
                        falfa = Math.Sqrt(fBeta * fBeta + fHalfa * fHalfa);
                    }
                    //round off
                    falfa = RoundOff(falfa);
                }
            }
            else
            {
                falfa = this.SinglePitchDev_f_pt(unit);
            }
            return falfa;
        }

        /// <summary>
        /// Linear speed at reference circle
        /// </summary>
        /// <returns></returns>
        public double LinRefSpeed_v(LoadData load)
        {
            // Computes π·d1·n / 60000. With the ice extension active, the bollard pinion speed
            // replaces the load speed, and this happens even when load is null.
            double ret = load != null ? Math.PI * GetReferenceDia_d(DrivingMember.Pinion) * load.NominalRatedSpeed / 60000.0 : 0;
            if (IsIceExtension)
                ret = Math.PI * GetReferenceDia_d(DrivingMember.Pinion) * _data.IceClassData.PinionSpeedBollardCondition / 60000.0;
            return ret;
        }

        /// <summary>
        ///Zone factor rho_c, for determining the radius of curvature for modified gear teeth.
        /// </summary>
        /// <returns></returns>
        public double Rho_C()
        {
            double ret;

            // The ratio may be negative for internal gears. The ISO path ignores it, and the final
            // Math.Abs removes the sign.
            double ratio = _data.Ratio;       //Ratio, u - // if internal, This is a negative
            if (IsCylGear())
            {
                double pa;
                if (_data.CalculationStandard == CalculationStandard.Iso)
                {
                    //Pinion and wheel base radii
                    double pinionBaseDia = BaseDia_d_b(DrivingMember.Pinion);
                    double wheelBaseDia = BaseDia_d_b(DrivingMember.Wheel);

                    pa = Alfa_tw();

                    // ρi = 0.5·dbi·tanαtw, and the result is the combined radius ρ1ρ2/(ρ1 + ρ2).
                    double rho1 = 0.5 * pinionBaseDia * Math.Tan(pa);
                    double rho2 = 0.5 * wheelBaseDia * Math.Tan(pa);
                    ret = rho1 * rho2 / (rho1 + rho2);
                }
                else
                {
                    // For internal gears, the ratio is forced negative before entering a·u·sinα /
                    // (cosβb·(1 + u)²).
                    if (_data.GearType == GearType.CylindricalInternal)
                        ratio = -Math.Abs(ratio);

                    pa = Alfa_tw();
                    double be = Beta_b();

                    ret = CentreDistance_a() * ratio * Math.Sin(pa) / (Math.Cos(be) * (1 + ratio) * (1 + ratio));
                }
            }
            else
            {
                double pa = Alfa_t();
                double be = Beta_b();
                ret = CentreDistance_a() * ratio * Math.Sin(pa) / (Math.Cos(be) * (1 + ratio) * (1 + ratio));
            }

            return Math.Abs(ret);
        }

        /// <summary>
        /// load case adaptation
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="lc"></param>
        /// <returns></returns>
        public double SigHR(DrivingMember unit, int lc)
        {
            // Starts with the contact stress for the stored load. For an ice-class case where the
            // ice application factor exceeds the nominal one, it repeats the calculation at 1E6
            // cycles with the ice factor and keeps the larger stress.
            LoadData load = _data.GetLoadData(lc);
            double vTemp = Sigma_H(unit, load);

            //recalculate if KA_Ice > KA_oper
            if (_data.CalculationType == CalculationType.GeneralWithIceClass && load.ICEApplicationFactor > load.ApplicationFactor)
            {
                //temporarly update the data values
                double dMPT = unit == DrivingMember.Pinion ? load.PLoadCycles : load.WLoadCycles;
                // The original cycle count and application factor are saved so they can be written
                // back after the second evaluation.
                double dKa = load.ApplicationFactor;

                if (unit == DrivingMember.Pinion)
                    load.PLoadCycles = 1E6;
                else
                    load.WLoadCycles = 1E6;

                load.ApplicationFactor = load.ICEApplicationFactor;

                //recalculate
                Reset();
                double vFlashTempTemp = Sigma_H(unit, load);
                if (vFlashTempTemp > vTemp) vTemp = vFlashTempTemp;//Update

                //data update back again
                if (unit == DrivingMember.Pinion)
                    load.PLoadCycles = dMPT;
                else
                    load.WLoadCycles = dMPT;

                load.ApplicationFactor = dKa;

                Reset();
            }

            // For a spur gear or when εβ < 1, the stress is multiplied by sqrt(1 − εβ + εβ/εα) /
            // Zε. Bevels are divided by Z_K_factor instead.
            if (DataUtility.IsCylGear(_data.GearType))
            {
                double Ey_cr = Epsilon_Beta(load, 0);
                //spiral angle is 0 or epsilon_beta is < 1 then Sigma_HO is calculated
                if (Utilities.IsEqual(_data.HelixAngle, 0) || Ey_cr < 1)
                {
                    double Epsilon_Alpha = Epsilon_Alfa();
                    double Z_epsilon_Factor = Z_epsilon_factor();
                    vTemp = vTemp * Math.Sqrt(1 - Ey_cr + Ey_cr / Epsilon_Alpha) / Z_epsilon_Factor;
                }
            }
            else
            {
                vTemp /= Z_K_factor();
            }

            return vTemp;
        }

        public double Beta_b()
        {
            // The general form is atan(tanβ·cosαt). The ISO 10300 and ISO 6336 cases replace it
            // with asin(sinβ·cosαn).
            var result = Math.Atan(Math.Tan(_data.HelixAngle * DEG2RAD) * Math.Cos(Alfa_t()));

            //ISO BEVEL case
            if (IsIso10300() || IsIso6336())
                result = Math.Asin(Math.Sin(_data.HelixAngle * DEG2RAD) * Math.Cos(_data.PressureAngle * DEG2RAD));
            return result;
        }


        public double Beta_m()
        {
            // Returns the helix angle converted to radians.
            return _data.HelixAngle * DEG2RAD;
        }

        public double Zeta_mp()
        {
            // Always returns 0, which removes the term2 contribution in
            // RadiusOfRelativeCurvatureAtMeanPoint.
            return 0;
        }

        public double Inv(double dAng)
        {
            // This is the involute function tanα − α; for example, 20° (0.349066 rad) gives
            // 0.014904.
            return Math.Tan(dAng) - dAng;
        }

        /// <summary>
        /// 4. eq 1
        /// Corresponding element: W7 or W8
        /// </summary>
        /// <param name="unit">Driving unit</param>
        /// <returns>Z(Z1 or Z2)</returns>
        public double Z(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth;
        }

        /// <summary>
        ///Value of halb_win*
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double S_an(DrivingMember unit)
        {
            // Returns 0 for a zero tooth count. Cylindrical gears use the tip diameter and bevels
            // use the virtual tip diameter; αa = acos(db / da).
            double z = 0;
            if (!Utilities.IsEqual(Z(unit), 0))
            {
                double v1 = TipDiameter_d_a(unit);

                if (!IsCylGear())
                    v1 = Bev_d_va(unit);
                double paHoriz = _data.PressureAngle * DEG2RAD;
                double a1 = Math.Acos(BaseDia_d_b(unit) / v1);
                double v2 = 0;

                if (_data.GearType == GearType.CylindricalInternal && unit == DrivingMember.Wheel)
                    v2 = v1 * ((0.5 * Math.PI + 2 * X(unit) * Math.Tan(paHoriz)) / Z(unit) + Inv(Alfa_t()) - Inv(a1));
                else
                    v2 = v1 * ((0.5 * Math.PI + 2 * X(unit) * Math.Tan(paHoriz)) / Z(unit) + Inv(Alfa_t()) - Inv(a1));

                double hg = Math.Atan(Math.Tan(_data.HelixAngle * DEG2RAD) * v1 / GetReferenceDia_d(unit));

                z = v2 * Math.Cos(hg);
            }
            return z;
        }

        public double Epsilon_Alfa()
        {
            var z_gamma = 0.0;

            if (IsCylGear())
            {
                // Each flank contribution starts at tanαtw and is limited by two values: the
                // tangent difference to D_soi and the mate's tip term scaled by the tooth ratio.
                // The two contributions are added in pinion angular units and divided by 2π/z1.
                var alfa = Alfa_tw(); double dBaseDia1 = BaseDia_d_b(DrivingMember.Pinion), dBaseDia2 = BaseDia_d_b(DrivingMember.Wheel);

                //------------this is for the block 1----------------
                double temp1 = Math.Tan(alfa);
                double temp2 = temp1 - Math.Tan(Math.Acos(dBaseDia1 / D_soi(DrivingMember.Pinion)));
                double temp3 = (_data.WTeeth / (double)_data.PTeeth) * (Math.Tan(Math.Acos(dBaseDia2 / _data.WTipDiameter)) - temp1);
                double temp4 = Math.Min(temp1, temp2);
                temp4 = Math.Min(temp4, temp3);

                //------------this is for the block 3----------------
                temp2 = temp1 - Math.Tan(Math.Acos(dBaseDia2 / D_soi(DrivingMember.Wheel)));
                temp3 = (_data.PTeeth / (double)_data.WTeeth) * (Math.Tan(Math.Acos(dBaseDia1 / _data.PTipDiameter)) - temp1);

                double temp5 = Math.Min(temp1, temp2);
                temp5 = Math.Min(temp5, temp3);
                //--------------ContactRatioAlfa Value-------------------
                z_gamma = (temp4 + temp5 * _data.WTeeth / _data.PTeeth) / (2 * Math.PI / _data.PTeeth);
            }
            else if (_data.Module > 0)
            {
                // An ISO bevel with a positive base pitch uses ContactPathLength / BasePitch.
                // Other bevels subtract a·sinαt from the virtual-diameter terms and divide by the
                // base pitch. The result stays 0 when either tip does not exceed its base diameter
                // or the module is not positive.
                if (_data.CalculationStandard == CalculationStandard.Iso && BasePitch() > 0)
                {
                    //Contact Ratio - transverse
                    z_gamma = ContactPathLength() / BasePitch();
                }
                else
                {
                    //Pinion and wheel base radii
                    double pinionBaseDia = BaseDia_d_b(DrivingMember.Pinion);
                    double wheelBaseDia = BaseDia_d_b(DrivingMember.Wheel);

                    //pinion and wheel virtual tip diameters
                    double pinionTipVirtualDia = Bev_d_va(DrivingMember.Pinion);
                    double wheelTipVirtualDia = Bev_d_va(DrivingMember.Wheel);

                    double vTemp = pinionTipVirtualDia * pinionTipVirtualDia - pinionBaseDia * pinionBaseDia;
                    double rTemp = wheelTipVirtualDia * wheelTipVirtualDia - wheelBaseDia * wheelBaseDia;

                    if (pinionTipVirtualDia > pinionBaseDia && wheelTipVirtualDia > wheelBaseDia)
                    {
                        z_gamma = 0.5 * (Math.Sqrt(vTemp) + Math.Sqrt(rTemp));

                        z_gamma -= CentreDistance_a() * Math.Sin(Alfa_t());

                        //Contact path divided by base pitch
                        z_gamma /= (Math.PI * _data.Module * Math.Cos(Alfa_t())) / Math.Cos(_data.HelixAngle * DEG2RAD);
                    }
                }
            }

            return z_gamma;
        }

        /// <summary>
        /// Returns beff value considering tolerance facewidth
        /// </summary>
        /// <returns></returns>
        public double GetBveff(LoadData load, int iceBlockNumber)
        {
            // The effective width is a percentage of CommonFacewidth, defaulting to 85. In ice
            // mode, a per-block entry is used when the index exists, otherwise BveffOpt; otherwise
            // the load's Beff is used. Zero falls back to 85; for example, 85% of 60 gives 51.
            double vTemp = 85;
            //ICE Class considered;
            if (IsIceExtension)
            {
                if (_data.IceClassData.BveffsForIceClass != null && _data.IceClassData.BveffsForIceClass.Count > iceBlockNumber)
                    vTemp = _data.IceClassData.BveffsForIceClass[iceBlockNumber];
                else//use default
                    vTemp = _data.IceClassData.BveffOpt;
            }
            else if (load != null && load.CommonClassNoteData != null)//regular IACS
                vTemp = load.CommonClassNoteData.Beff;
            if (Utilities.IsEqual(vTemp, 0))
                vTemp = 85;
            return vTemp / 100 * _data.CommonFacewidth;
        }

        public double Epsilon_Beta(LoadData load = null, int iceBlockNumber = 0, bool useMelvenixFormula = false)
        {
            double ret = 0;
            if (_data.Module > 0)
            {
                if (IsIso10300() && !useMelvenixFormula)
                {
                    // ISO 10300 without useMelvenixFormula uses the effective width, so the result
                    // depends on the load and ice block. For example, 51·sin30° / (π·5) = 1.62.
                    ret = GetBveff(load, iceBlockNumber) * Math.Sin(_data.HelixAngle * DEG2RAD) / (Math.PI * _data.Module);
                }
                else
                {
                    // Uses the full facewidth: 60·0.5 / 15.708 = 1.91. Double helical gears halve
                    // this because each helix covers half the width. The result is 0 when the
                    // module is not positive.
                    ret = _data.CommonFacewidth * Math.Sin(_data.HelixAngle * DEG2RAD) / (Math.PI * _data.Module);
                    if (_data.GearType == GearType.CylindricalDouble)
                        ret /= 2;//Double has half part for double heli
                }
            }
            return ret;
        }

        public double Epsilon_Gamma(LoadData load = null, int iceBlockNumber = 0, bool useMelvenixFormula = false)
        {
            // Cylindrical gears and ISO 10300 add the ratios arithmetically. Other cases combine
            // them as sqrt(eps_a² + eps_b²).
            if (IsCylGear() || (IsIso10300() && !useMelvenixFormula))
            {
                return Epsilon_Alfa() + Epsilon_Beta(load, iceBlockNumber, useMelvenixFormula);
            }
            else
            {
                // For example, εα = 1.6 and εβ = 1.2 give sqrt(2.56 + 1.44) = 2.0, instead of 2.8
                // when the two are added.
                return Math.Sqrt(Math.Pow(Epsilon_Alfa(), 2) + Math.Pow(Epsilon_Beta(load, iceBlockNumber, useMelvenixFormula), 2));
            }
        }

        /// <summary>
        /// From note 35 description
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public double Spur_z_n(DrivingMember unit)
        {
            double anz;
            double vTemp = _data.HelixAngle * DEG2RAD;
            // The virtual tooth number is z / (cos²βb·cosβ), so with β = 0 a 20-tooth pinion stays
            // at 20. Bevels start from Bev_z_v instead of the tooth count.
            double cosvTemp = Math.Cos(Beta_b());
            if (IsCylGear())
            {
                anz = (unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth) / (cosvTemp * cosvTemp * Math.Cos(vTemp));
            }
            else
            {
                anz = Bev_z_v(unit) / (cosvTemp * cosvTemp * Math.Cos(vTemp));
            }
            return anz;
        }

        public double CommonToothHeight_y()
        {
            double y = 0.0;
            if (_data.Module > 0)
            {
                // y = (da1 + da2 − 2a) / (2m), using virtual tip diameters for bevels. It is 0
                // when the module is not positive.
                if (IsCylGear())
                    y = (_data.PTipDiameter + _data.WTipDiameter - 2 * CentreDistance_a()) / (2 * _data.Module);
                else
                    y = (Bev_d_va(DrivingMember.Pinion) + Bev_d_va(DrivingMember.Wheel) - 2 * CentreDistance_a()) / (2 * _data.Module);
            }
            return y;
        }

        public double WorkingPitchDia_d_w(DrivingMember unit)
        {
            // The working pitch diameter is d·cosαt / cosαtw. It equals d when there is no profile
            // shift, because αtw = αt.
            return GetReferenceDia_d(unit) * Math.Cos(Alfa_t()) / Math.Cos(Alfa_tw());
        }

        public double BaseDia_d_b(DrivingMember unit)
        {
            // The base diameter is d·cosαt, which is used by the contact path, contact ratio and
            // curvature calculations.
            return GetReferenceDia_d(unit) * Math.Cos(Alfa_t());
        }

        /// <summary>
        /// 8. eq 1
        /// Corresponding element: M11
        /// </summary>
        /// <returns>M_t_TransvMod</returns>
        public double M_t_TransvMod()
        {
            double mTrans;
            if (IsCylGear())
            {
                mTrans = _data.Module / Math.Cos(_data.HelixAngle * DEG2RAD);
            }
            else
            {
                mTrans = _data.Module / Math.Cos(_data.HelixAngle * DEG2RAD);
            }
            return mTrans;
        }

        public double TruncBottClear_k_min(DrivingMember unit)
        {
            double ret = 0;
            if (_data.Module > 0)
            {
                // Computes 0.1 − (a − da_mate/2 − d_own/2)/m − x + ha0 in module units. It stays 0
                // when the module is not positive.
                DrivingMember hgtUnit = unit;
                DrivingMember unit2 = (unit == DrivingMember.Pinion) ? DrivingMember.Wheel : DrivingMember.Pinion;//unit2 is opposite of unit

                // The minimum truncation uses the mating tip radius and the reference
                // radius of the unit itself.
                ret = 0.1 - ((CentreDistance_a() - (TipDiameter_d_a(unit2) / 2) - (GetReferenceDia_d(hgtUnit) / 2)) / _data.Module) - X(hgtUnit) + H_a0(hgtUnit);

            }
            return ret;
        }

        public double TruncBottClear_k_c()
        {
            //=ATAN(SQRT((F34+E34)^2-E37^2)/E37)
            double ret = 0;
            double vTemp = (GetReferenceDia_d(DrivingMember.Pinion) + GetReferenceDia_d(DrivingMember.Wheel)) / 2;
            // c is the mean reference radius-sum times cosαt. atan(sqrt(a² − c²)/c) then equals
            // acos(c/a), which is the working pressure angle for centre distance a. This requires
            // a > c > 0.
            double _CosAlphaT = Math.Abs(vTemp * Math.Cos(Alfa_t()));
            double _adCentDist = CentreDistance_a();
            if (_data.Module > 0 && _adCentDist > _CosAlphaT && _CosAlphaT > 0)
            {
                double vTemp6 = Math.Atan(Math.Sqrt(_adCentDist * _adCentDist - _CosAlphaT * _CosAlphaT) / _CosAlphaT);
                vTemp6 = Inv(vTemp6) - Inv(Alfa_t());

                // Recovers the sum of profile shifts from (inv αtw − inv αt)·(z1 + z2) / (2·tanα).
                double sumx = vTemp6 * (_data.PTeeth + _data.WTeeth) / (2 * Math.Tan(_data.PressureAngle * DEG2RAD));

                //check the range of limit 3 to -2
                if (sumx > 3 || sumx < -2)
                {
                    MessageBox.Show("sumx out of range", "Gear Rating");
                }
                else
                {
                    ret = sumx - (_adCentDist - vTemp) / _data.Module;
                }
            }


            return ret;
        }
        public double TruncActual_k(DrivingMember unit)
        {
            double ret = 0;
            // The truncation is 1 + x − ha/m; for example, x = 0 with ha = m gives 0. It is 0 when
            // the module is not positive.
            if (_data.Module > 0)
                ret = 1 + X(unit) - Addendum_h_a(unit) / _data.Module;
            return ret;
        }
        public double C_a(DrivingMember unit)
        {
            // Returns the stored tip relief of the chosen member; C_f below does the same for root
            // relief.
            return (unit == DrivingMember.Pinion) ? _data.PTipRelief : _data.WTipRelief;
        }

        public double C_f(DrivingMember unit)
        {
            return (unit == DrivingMember.Pinion) ? _data.PRootRelief : _data.WRootRelief;
        }
        #endregion
    }
}
