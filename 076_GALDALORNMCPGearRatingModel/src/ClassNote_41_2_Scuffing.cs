/*
 * Computes a gear scuffing check by the flash-temperature route. Reset fixes the tip reliefs Ca1
 * and Ca2 and the positions GammaA to GammaG along the path of contact. Scu_CalcFlashTempCrit then
 * fills a 100-point grid GammaY from GammaA to GammaE and runs two load cases, index 1 for bulk
 * temperature and index 0 for flash temperature. In each case a category method from Ch4431 to
 * Ch4438, picked by GetScuffingCategory, writes the load share Xgamma, Scu_FillXcorr raises Xcorr
 * where tip relief is below ceff, and the flash temperature is evaluated at every grid point. The
 * peak of case 0 and the mean of case 1 feed the contact and bulk temperatures, which are compared
 * with the scuffing temperature to give SafetyBa; all values pass between methods through public
 * fields.
 */
using System;

namespace GALDALOR.NMCP.GearRating.Model
{
    public class ClassNote_41_2_Scuffing
    {
        /// <summary>
        /// Helper built on the same Data object; it supplies gear type, angles, diameters, contact
        /// ratios, tangential load, load factors and Sigma_H used throughout.
        /// </summary>
        private readonly ClassNote_41_2 _cn;
        private readonly Data _data;

        /// <summary>
        /// Arrays of length 100 are indexed by grid point j: GammaY[j] is the position, Xgamma[j]
        /// the load share, Xcorr[j] the tip-relief correction and Thetafl[j] the flash temperature,
        /// holding the last pass, case 0, after Scu_CalcFlashTempCrit. Arrays of length 2 are
        /// indexed by load case, 0 for flash-temperature inputs and 1 for bulk-temperature inputs.
        /// </summary>
        public double[] Thetafl = new double[100],
            Thetaflmax = new double[2],
            ThetaflAve = new double[2],
            Wbt = new double[2],
            CeffS = new double[2],
            KhBeta = new double[2],
            KhAlfa = new double[2],
            KvS = new double[2],
            Xcorr = new double[100],
            Xgamma = new double[100],
            GammaY = new double[100];

        /// <summary>
        /// NoCases is the highest case index the main loop counts down from; Max is the grid index
        /// of the highest Thetafl in the latest pass.
        /// </summary>
        public int NoCases, Max;
        /// <summary>
        /// The Gamma values are positions on the path of contact in the same units as GammaY; -101
        /// marks a position not defined for the gear type or not yet computed, and the category
        /// methods test for it with &lt; -100. The fields ending in Fl describe the grid point of
        /// peak flash temperature in case 0.
        /// </summary>
        public double
            SafetyBa,
            ThetaS,
            ThetaB,
            ThetaMb,
            TotLength,
            XcorrFl,
            RoRedFl,
            Ro2Fl,
            Ro1Fl,
            XgammaFl,
            GammaFl,
            Ca1,
            Ca2,
            GammaA,
            GammaAp,
            GammaB,
            GammaBp,
            GammaD,
            GammaDp,
            GammaE,
            GammaEp,
            GammaF,
            GammaG,
            GammaM,
            GammaH,
            GammaI;

        /// <summary>
        /// Reset runs here, so Ca1, Ca2 and GammaA to GammaG reflect the data at construction;
        /// Scu_CalcFlashTempCrit does not recompute them, so Reset has to be called again after the
        /// data changes.
        /// </summary>
        public ClassNote_41_2_Scuffing(Data data)
        {
            _data = data;
            _cn = new ClassNote_41_2(data);
            Reset();
        }

        /// <summary>
        /// Factor for the bulk-temperature formula: spray 1.2, dip and additional spray 1.0,
        /// submerged 0.2; any other lubrication type gives 0, which drops the flash term from
        /// ThetaMb.
        /// </summary>
        public double Scu_Xs()
        {
            double xs = 0;
            switch (_data.LubricationType)
            {
                case LubricationType.Spray:
                    xs = 1.2;
                    break;
                case LubricationType.Dip:
                    xs = 1.0;
                    break;
                case LubricationType.Submerged:
                    xs = 0.2;
                    break;
                case LubricationType.AdditionalSpray:
                    xs = 1.0;
                    break;
            }
            return xs;
        }

        public double Z(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PTeeth : _data.WTeeth;
        }

        public double D_a(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PTipDiameter : _data.WTipDiameter;
        }

        /// <summary>
        /// Start of contact A from the wheel tip: -z2/z1 x (sqrt((da2/db2)^2 - 1)/tan(alpha_tw) -
        /// 1). E.g. z2/z1 = 2, da2/db2 = 1.08 and alpha_tw = 20 degrees give sqrt(0.1664) = 0.408,
        /// 0.408/0.364 = 1.121, so GammaA = -2 x 0.121 = -0.241. Other gear types use the ratio,
        /// the Bev_d_va diameter and alpha_t.
        /// </summary>
        public double Scu_GammaA()
        {
            const DrivingMember pinion = DrivingMember.Pinion,
                wheel = DrivingMember.Wheel;

            double gammaA = 0;
            if (_cn.IsCylGear())
            {
                double fac1 = Math.Tan(_cn.Alfa_tw());
                // The product is zero if z1, tan(alpha_tw) or db2 is zero, each a divisor below;
                // GammaA then stays 0.
                if (Z(pinion) * fac1 * _cn.BaseDia_d_b(wheel) != 0)
                {
                    gammaA =
                        -Z(wheel)
                        / Z(pinion)
                        * (Math.Sqrt(Math.Pow(D_a(wheel) / _cn.BaseDia_d_b(wheel), 2) - 1) / fac1 - 1);
                }
            }
            else
            {
                double fac1 = Math.Tan(_cn.Alfa_t());
                if (fac1 != 0)
                {
                    gammaA =
                        -_data.Ratio
                        * (Math.Sqrt(Math.Pow(_cn.Bev_d_va(wheel) / _cn.BaseDia_d_b(wheel), 2) - 1) / fac1 - 1);
                }
            }
            return gammaA;
        }

        /// <summary>
        /// B lies a fixed offset 2*pi/(z1 x tan(alpha)) before E; z1 = 20 and alpha_tw = 20 degrees
        /// give 2*pi/7.28 = 0.863, so GammaB = GammaE - 0.863. Non-cylindrical gears use the
        /// virtual pinion tooth number from Bev_z_v and alpha_t. GammaE is recomputed from the data
        /// on each call.
        /// </summary>
        public double Scu_GammaB()
        {
            double gammaB = 0;
            if (_cn.IsCylGear())
            {
                double fac1 = Math.Tan(_cn.Alfa_tw());
                if (Z(DrivingMember.Pinion) * fac1 != 0)
                {
                    gammaB = Scu_GammaE() - 2 * Math.PI / (Z(DrivingMember.Pinion) * fac1);
                }
            }
            else
            {
                double fac1 = Math.Tan(_cn.Alfa_t());
                // pinion unit
                double fac2 = _cn.Bev_z_v(DrivingMember.Pinion);
                if (fac2 * fac1 != 0)
                {
                    gammaB = Scu_GammaE() - 2 * Math.PI / (fac2 * fac1);
                }
            }
            return gammaB;
        }

        /// <summary>
        /// D lies the same offset after A, so B to E and A to D have equal length; in the example
        /// above GammaD = GammaA + 0.863.
        /// </summary>
        public double Scu_GammaD()
        {
            double gammaD = 0;
            if (_cn.IsCylGear())
            {
                double fac1 = Math.Tan(_cn.Alfa_tw());
                if (Z(DrivingMember.Pinion) * fac1 != 0)
                {
                    gammaD = Scu_GammaA() + 2 * Math.PI / (Z(DrivingMember.Pinion) * fac1);
                }
            }
            else
            {
                double fac1 = Math.Tan(_cn.Alfa_t());
                // pinion unit
                double fac2 = _cn.Bev_z_v(DrivingMember.Pinion);
                if (fac2 * fac1 != 0)
                {
                    gammaD = Scu_GammaA() + 2 * Math.PI / (fac2 * fac1);
                }
            }
            return gammaD;
        }

        /// <summary>
        /// End of contact E from the pinion tip: sqrt((da1/db1)^2 - 1)/tan(alpha) - 1. For da1/db1
        /// = 1.1 and alpha_tw = 20 degrees, sqrt(0.21) = 0.458, 0.458/0.364 = 1.259, so GammaE =
        /// 0.259. A zero tangent leaves 0.
        /// </summary>
        public double Scu_GammaE()
        {
            double gammaE = 0;
            if (_cn.IsCylGear())
            {
                double fac1 = Math.Tan(_cn.Alfa_tw());
                if (fac1 != 0)
                {
                    gammaE = Math.Sqrt(Math.Pow(D_a(DrivingMember.Pinion) / _cn.BaseDia_d_b(DrivingMember.Pinion), 2) - 1) /
                             fac1 - 1;
                }
            }
            else
            {
                double fac1 = Math.Tan(_cn.Alfa_t());
                if (fac1 != 0)
                {
                    gammaE =
                        Math.Sqrt(Math.Pow(_cn.Bev_d_va(DrivingMember.Pinion) / _cn.BaseDia_d_b(DrivingMember.Pinion), 2) -
                                  1) / fac1 - 1;
                }
            }
            return gammaE;
        }

        /// <summary>
        /// Midpoint of A and B for cylindrical gears, -101 otherwise; Ch4432 and Ch4437 use it as
        /// breakpoint F.
        /// </summary>
        public double Scu_GammaF()
        {
            double gammaF = -101;
            if (_cn.IsCylGear())
            {
                gammaF = (Scu_GammaA() + Scu_GammaB()) / 2;
            }
            return gammaF;
        }

        /// <summary>
        /// Midpoint of D and E for cylindrical gears, -101 otherwise; used as breakpoint G.
        /// </summary>
        public double Scu_GammaG()
        {
            double gammaF = -101;
            if (_cn.IsCylGear())
            {
                gammaF = (Scu_GammaD() + Scu_GammaE()) / 2;
            }
            return gammaF;
        }

        /// <summary>
        /// Returns 0.048 x (wbt/(vsum x rhoRed))^0.2 x eta^-0.05 x Ra^0.25 x LubricantFactor. An
        /// ice-extension call forces the ice oil temperature into the viscosity through
        /// isOldIceClass. If the velocity sum or the reduced radius is zero the result is 0, which
        /// makes every Thetafl of that pass 0.
        /// </summary>
        public double Scu_My(LoadData load, double wbt, bool isOldIceClass, bool isIceExtension)
        {
            if (isIceExtension)
                isOldIceClass = true;

            double my = 0;
            double fac1 = Scu_VsumC(load, isIceExtension);
            double fac2 = Scu_RoRedC();

            if ((fac1 * fac2) != 0)
            {
                my =
                    0.048 *
                    Math.Pow(wbt / (fac1 * fac2), 0.2) *
                    Math.Pow(Scu_EtaOil(isOldIceClass), -0.05) *
                    Math.Pow(Scu_Ra(), 0.25) *
                    _data.LubricantFactor;
            }
            return my;
        }

        public double Rz_fla(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PMeanPeak : _data.WMeanPeak;
        }

        /// <summary>
        /// Mean of the two flank values, each taken as Rz/6; PMeanPeak 3 and WMeanPeak 6 give 0.5 x
        /// (0.5 + 1) = 0.75.
        /// </summary>
        public double Scu_Ra()
        {
            return
                0.5 *
                (
                    Rz_fla(DrivingMember.Pinion) / 6 +
                    Rz_fla(DrivingMember.Wheel) / 6
                );
        }

        /// <summary>
        /// Density at operating temperature falls by 0.7 per degree from the 15-degree value and is
        /// multiplied by the kinematic viscosity from Scu_NyOil over 1000, which gives mPa s for
        /// mm^2/s and kg/m^3. E.g. 890 at 60 degrees becomes 858.5, and 40 mm^2/s then gives 34.3.
        /// The flag switches both density and viscosity to Theta_oil_ice.
        /// </summary>
        public double Scu_EtaOil(bool isIceClass)
        {
            double
                rhoOily = _data.OilDensity15 - 0.7 * (_data.Theta_oil - 15);

            if (isIceClass)
            {
                rhoOily = _data.OilDensity15 - 0.7 * (_data.Theta_oil_ice - 15);
            }

            return Scu_NyOil(isIceClass) * rhoOily / 1000.0;
        }

        /// <summary>
        /// 1 + 0.3 x epsilon_beta, capped at 1.3 from epsilon_beta = 1 on and held at least 1;
        /// epsilon_beta 0.5 gives 1.15. The category methods use it as the end value at A and E of
        /// a ramp that reaches 1 at H and I.
        /// </summary>
        public double Scu_Xbutt()
        {
            double xbutt;
            if (_cn.Epsilon_Beta() >= 1)
            {
                xbutt = 1.3;
            }
            else
            {
                xbutt = 1 + 0.3 * _cn.Epsilon_Beta();
            }
            if (xbutt < 1)
                xbutt = 1;
            return xbutt;
        }

        /// <summary>
        /// Spreads 100 evenly spaced positions from GammaA at index 0 to GammaE at index 99; both
        /// ends are set directly, so index 99 is exactly GammaE with no summed rounding. A = -0.3
        /// and E = 0.26 give a step of 0.56/99 = 0.00566. The ends come from the current data, not
        /// from the GammaA and GammaE fields.
        /// </summary>
        public bool Scu_FillGamma_Y()
        {
            GammaY[0] = Scu_GammaA();
            GammaY[99] = Scu_GammaE();
            double stepSize = (GammaY[99] - GammaY[0]) / (99);

            for (int no = 1; no < 99; no++)
            {
                GammaY[no] = GammaY[no - 1] + stepSize;
            }
            return true;
        }

        /// <summary>
        /// H lies 0.2 x sin(beta_b) after A; beta_b = 15 degrees gives 0.052, and a spur gear, with
        /// sin(0), puts H at A.
        /// </summary>
        public double Scu_GammaH()
        {
            double gammaE;
            if (_cn.IsCylGear())
            {
                gammaE = Scu_GammaA() + 0.2 * Math.Sin(_cn.Beta_b());
            }
            else
            {
                gammaE = Scu_GammaA() + 0.2 * Math.Sin(_cn.Beta_b());
            }
            return gammaE;
        }

        public double Scu_GammaI()
        {
            double gammaE;
            if (_cn.IsCylGear())
            {
                gammaE = Scu_GammaE() - 0.2 * Math.Sin(_cn.Beta_b());
            }
            else
            {
                gammaE = Scu_GammaE() - 0.2 * Math.Sin(_cn.Beta_b());
            }
            return gammaE;
        }

        /// <summary>
        /// Raises Xcorr where the relief opposite the driving member is below ceff: a driving
        /// pinion uses Ca2 on points with gamma &lt; 0, a driving wheel uses Ca1 on points with
        /// gamma &gt; 0. Xcorr = 1 + fac1 x abs(gamma)^3; ceff 40, Ca2 15, epsilon_alpha 1.6 and D
        /// - A 0.863 give fac1 = 0.5 x 0.380 = 0.190, so gamma -0.3 gets 1.005. Entries not written
        /// keep their earlier value; only Reset sets them to 1.
        /// </summary>
        private void Scu_FillXcorr(LoadData load, double dKa, bool isIceExtension)
        {
            // ceff is recomputed here instead of being read from CeffS; with isIceExtension true
            // it uses ice block 0 and ignores dKa.
            double ceff = C_eff(load, dKa, isIceExtension, 0);
            double epsAlfa = _cn.Epsilon_Alfa();
            double wert;
            if (_data.DrivingMember == DrivingMember.Pinion)
            {
                if (Ca2 < ceff)
                {
                    double fac1 = (ceff - Ca2) / 50 * Math.Pow(Math.Abs(1 / (epsAlfa * (GammaD - GammaA))), 3);
                    for (int no = 0; no < 100; no++)
                    {
                        if (GammaY[no] < 0)
                        {
                            wert = 1 + fac1 * Math.Abs(Math.Pow(GammaY[no], 3));
                            if (wert > 1)
                            {
                                Xcorr[no] = wert;
                            }
                        }
                    }
                }
            }
            else
            {
                if (Ca1 < ceff)
                {
                    double fac1 = (ceff - Ca1) / 50 * Math.Pow(Math.Abs(1 / (epsAlfa * (GammaD - GammaA))), 3);
                    for (int no = 0; no < 100; no++)
                    {
                        if (GammaY[no] > 0)
                        {
                            wert = 1 + fac1 * Math.Abs(Math.Pow(GammaY[no], 3));
                            if (wert > 1)
                            {
                                Xcorr[no] = wert;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Bulk-temperature application factor: the peak factor replaces the nominal one only when
        /// the peak torque duration is Yes and it is larger. For an old ice class in a
        /// GeneralWithIceClass calculation, the ice factor applies when the ice torque duration is
        /// Yes; otherwise the nominal factor applies and any peak factor chosen above is dropped.
        /// </summary>
        public double Scu_KA_BulkTemp(LoadData load, bool isOldIceClass)
        {
            double kA = load.ApplicationFactor;

            if (load.PeakTorqueDuration == YesNo.Yes && load.PeakApplicationFactor > load.ApplicationFactor)
                kA = load.PeakApplicationFactor;

            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass &&
                load.IceTorqueDuration == YesNo.Yes)
                kA = load.ICEApplicationFactor;

            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass &&
                load.IceTorqueDuration != YesNo.Yes)
                kA = load.ApplicationFactor;

            return kA;
        }

        /// <summary>
        /// Flash-temperature application factor: the larger of the nominal and peak factors
        /// whatever the duration, replaced by the ice factor, even a smaller one, whenever an old
        /// ice class applies in a GeneralWithIceClass calculation.
        /// </summary>
        public double Scu_KA_FlashTemp(LoadData load, bool isOldIceClass)
        {
            double kA = load.ApplicationFactor;

            if (load.PeakApplicationFactor > load.ApplicationFactor)
                kA = load.PeakApplicationFactor;

            if (isOldIceClass && _data.CalculationType == CalculationType.GeneralWithIceClass)
                kA = load.ICEApplicationFactor;

            return kA;
        }

        /// <summary>
        /// |sqrt(rho1) - sqrt(rho2/u)| / rhoRed^0.25, with u negated for internal gears. rho1 and
        /// rho2/u are equal at gamma = 0, so the factor and the flash temperature are zero there: u
        /// = 2 and a x sin(alpha) = 51.3 give rho1 = 17.1, rho2 = 34.2 and sqrt(17.1) - sqrt(17.1)
        /// = 0. A zero ratio returns 0.
        /// </summary>
        public double Scu_RhoFactor(double gammaY)
        {
            double fac1 = 0;
            if (_data.Ratio != 0)
            {
                double rho1 = Scu_Rho1y(gammaY);
                double rho2 = Scu_Rho2y(gammaY);
                double rho = rho1 * rho2 / (rho1 + rho2);
                double gammaY1 = _data.Ratio;

                if (_data.GearType == GearType.CylindricalInternal)
                {
                    gammaY1 = -Math.Abs(gammaY1);
                }
                fac1 = Math.Sqrt(rho1) - Math.Sqrt((rho2) / gammaY1);
                fac1 = Math.Abs(fac1) / Math.Pow(rho, 0.25);
            }
            return fac1;
        }

        /// <summary>
        /// Pinion-side radius (1 + gamma)/(1 + u) x a x sin(alpha), zero at gamma = -1; with
        /// Scu_Rho2y it adds up to a x sin(alpha) for any gamma. a = 150, alpha_tw = 20 degrees and
        /// u = 2 give 51.3/3 = 17.1 at gamma = 0. Internal cylindrical gears use -abs(u); other
        /// gear types use the ratio as given and alpha_t.
        /// </summary>
        public double Scu_Rho1y(double gammaY)
        {
            double fac1 = 0;
            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double gammaY1 = _data.Ratio;

                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        gammaY1 = -Math.Abs(gammaY1);
                    }

                    fac1 = (1 + gammaY) / (1 + gammaY1) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    fac1 = (1 + gammaY) / (1 + _data.Ratio) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_t());
                }
            }
            return fac1;
        }

        /// <summary>
        /// Wheel-side radius (u - gamma)/(1 + u) x a x sin(alpha), zero at gamma = u; 34.2 at gamma
        /// = 0 in the Scu_Rho1y example.
        /// </summary>
        public double Scu_Rho2y(double gammaY)
        {
            double fac1 = 0;
            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double gammaY1 = _data.Ratio;

                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        gammaY1 = -Math.Abs(gammaY1);
                    }

                    fac1 = (gammaY1 - gammaY) / (1 + gammaY1) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    fac1 = (_data.Ratio - gammaY) / (1 + _data.Ratio) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_t());
                }
            }
            return fac1;
        }

        /// <summary>
        /// Entered relief for the member; when it is 0, Scu_Caeq falls back to the computed relief
        /// for non-cylindrical gears.
        /// </summary>
        public double C_aeq(DrivingMember unit)
        {
            return unit == DrivingMember.Pinion ? _data.PEqTipRelief : _data.WEqTipRelief;
        }

        /// <summary>
        /// Cylindrical gears always take the computed equivalent tip relief; other types take the
        /// entered value and fall back to the computed one only when it is 0.
        /// </summary>
        public double Scu_Caeq(DrivingMember unit)
        {
            double eqTipRelief;
            if (_cn.IsCylGear())
            {
                eqTipRelief = _cn.EquTipRelief_C_aeq(unit);
            }
            else
            {
                if (C_aeq(unit) != 0)
                {
                    eqTipRelief = C_aeq(unit);
                }
                else
                {
                    eqTipRelief = _cn.EquTipRelief_C_aeq(unit);
                }
            }
            return eqTipRelief;
        }

        /// <summary>
        /// Runs load case 1 (bulk temperature) and then case 0 (flash temperature) and sets the
        /// result fields. With isIceExtension the inputs come from IceClassData; with
        /// isBollardCondition as well, case 1 is computed with the ice application factor of block
        /// 0 set to 1 for the duration of each call. Reset is not called here, so the Gamma points
        /// and reliefs from the last Reset are used.
        /// </summary>
        public bool Scu_CalcFlashTempCrit(
            LoadData load,
            bool isOldIceClass,
            bool isIceExtension,
            bool isBollardCondition = false)
        {
            bool RetVal = true;
            // Both cases start from the nominal application factor; only the non-ice path below
            // replaces them.
            double[] kA = {
                load.ApplicationFactor,
                load.ApplicationFactor
            };

            // Either ice flag selects the ice oil temperature, used later for ThetaMb and
            // SafetyBa.
            double thetaOil = isOldIceClass | isIceExtension ? _data.Theta_oil_ice : _data.Theta_oil;
            // Both cases share these factors by default; for the non-ice path KhAlfa is then set
            // per case.
            KvS[0] = KvS[1] = load.CommonClassNoteData.DynamicFactor;
            KhAlfa[0] = KhAlfa[1] = _cn.KH_Alfa(load);
            KhBeta[0] = KhBeta[1] = load.KHb;
            // NoCases = 1 makes the main loop run case 1 and then case 0.
            NoCases = 1;

            // Flash temperature
            if (!isIceExtension)
            {
                kA[0] = Scu_KA_FlashTemp(load, isOldIceClass);
                kA[1] = Scu_KA_BulkTemp(load, isOldIceClass);

                KhAlfa[0] = _cn.KH_AlfaP_FlashTemp(load, isOldIceClass);
                KhAlfa[1] = _cn.KH_AlfaP_BulkTemp(load, isOldIceClass);
            }

            // CeffS
            if (isIceExtension)
            {
                // In the ice extension C_eff takes the ice torque and KaIces[0], so the kA
                // argument has no effect.
                CeffS[0] = C_eff(load, kA[0], true, 0);

                if (isBollardCondition)
                {
                    // KaIces[0] is set to 1 for this call only and restored, so the stored ice
                    // data is the same after the method.
                    double kA0 = _data.IceClassData.KaIces[0];
                    _data.IceClassData.KaIces[0] = 1;

                    CeffS[1] = C_eff(load, kA[0], true, 0);

                    _data.IceClassData.KaIces[0] = kA0;
                }

                else
                {
                    // Without a bollard condition, case 1 is the ordinary operating load with the
                    // nominal factor.
                    CeffS[1] = C_eff(load, load.ApplicationFactor, false, 0);
                }
            }
            else
            {
                CeffS[0] = C_eff(load, kA[0], false, 0);
                CeffS[1] = C_eff(load, kA[1], false, 0);
            }

            // Wbt
            double fac1 = _data.CommonFacewidth;
            // Tangential load per unit face width times application, dynamic, load-sharing and
            // both face factors; 50000 over 100 with all five factors 1.2 gives 500 x 2.488 =
            // 1244.
            if (isIceExtension)
            {
                Wbt[0] = _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) / fac1 *
                     _data.IceClassData.KaIces[0] *
                     _data.IceClassData.CommonClassNoteData.DynamicFactor *
                     _data.IceClassData.CommonClassNoteData.LoadSharingFactor *
                     _cn.KH_Alfa(load, 0) * _data.IceClassData.KhBetas[0];

                // Bollard case 1 leaves the application factor out and uses KhBetaMCR as the ice
                // KhBeta; both ice fields are restored after the calculation.
                if (isBollardCondition)
                {
                    double kA0 = _data.IceClassData.KaIces[0];
                    double kHBeta = _data.IceClassData.KhBetas[0];

                    _data.IceClassData.KaIces[0] = 1;
                    _data.IceClassData.KhBetas[0] = _data.IceClassData.KhBetaMCR;

                    Wbt[1] = _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) / fac1 *
                             _data.IceClassData.CommonClassNoteData.DynamicFactor *
                             _data.IceClassData.CommonClassNoteData.LoadSharingFactor *
                             _cn.KH_Alfa(load, 0) * _data.IceClassData.KhBetas[0];

                    _data.IceClassData.KaIces[0] = kA0;
                    _data.IceClassData.KhBetas[0] = kHBeta;
                }
                else
                {
                    // Non-bollard case 1 uses the operating load with the case-1 factors set
                    // above.
                    Wbt[1] = _cn.F_bt_TangBaseLoad(load) / fac1 *
                             kA[1] *
                             KvS[1] *
                             load.CommonClassNoteData.LoadSharingFactor *
                             KhAlfa[1] *
                             KhBeta[1];
                }
            }
            else
            {
                // Case 0 uses the flash-temperature application and transverse factors, case 1 the
                // bulk-temperature ones.
                Wbt[0] = _cn.F_bt_TangBaseLoad(load) / fac1 *
                         kA[0] *
                         KvS[0] *
                         load.CommonClassNoteData.LoadSharingFactor *
                         KhAlfa[0] *
                         KhBeta[0];

                Wbt[1] = _cn.F_bt_TangBaseLoad(load) / fac1 *
                         kA[1] *
                         KvS[1] *
                         load.CommonClassNoteData.LoadSharingFactor *
                         KhAlfa[1] *
                         KhBeta[1];
            }

            // Chi
            int chiier = GetScuffingCategory();

            // GammaY is the same for both cases, so it is filled once, before the category methods
            // and Scu_FillXcorr read it.
            Scu_FillGamma_Y();

            // Counting down leaves Thetafl, Xgamma, Xcorr and Max holding case 0 when the loop
            // ends.
            for (int no = NoCases; no >= 0; no--)
            {
                // The cut-off points depend on ceff, which differs between cases, so each pass
                // resets them to the not-yet-computed marker.
                GammaAp = GammaBp = GammaDp = GammaEp = -101;
                // The sign only marks bevel-type gears with epsilon_gamma below 1.8 and is
                // dropped, so those use the same method; an unmatched category leaves Xgamma with
                // its previous contents.
                int category = Math.Abs(chiier);
                switch (category)
                {
                    case 4431:
                        Ch4431();
                        break;
                    case 4432:
                        Ch4432(CeffS[no]);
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
                        Ch4436(CeffS[no]);
                        break;
                    case 4437:
                        Ch4437(CeffS[no]);
                        break;
                    case 4438:
                        Ch4438(CeffS[no]);
                        break;
                }

                // Ice case 0 passes a null load because the ice branch of C_eff reads only ice
                // data; bollard case 1 again sets KaIces[0] to 1 around the call.
                if (isIceExtension)
                {
                    if (no == 0)
                    {
                        Scu_FillXcorr(null, kA[no], true);
                    }
                    else
                    {
                        if (isBollardCondition)
                        {
                            double kA0 = _data.IceClassData.KaIces[0];
                            _data.IceClassData.KaIces[0] = 1;

                            Scu_FillXcorr(load, load.ApplicationFactor, true);

                            _data.IceClassData.KaIces[0] = kA0;
                        }
                        else
                        {
                            Scu_FillXcorr(load, load.ApplicationFactor, false);
                        }
                    }
                }
                else
                {
                    Scu_FillXcorr(load, kA[no], false);
                }

                // Load Flash - Temperature
                double wmk;
                // 0.325 x Wbt^0.75 x sqrt(speed); ice case 0 and bollard case 1 use the bollard
                // pinion speed. Wbt 1000 and speed 900 give 0.325 x 177.8 x 30 = 1734.
                if (isIceExtension)
                {
                    if (no == 0)
                    {
                        wmk = 0.325 * Math.Pow(Wbt[no], 0.75) * Math.Sqrt(_data.IceClassData.PinionSpeedBollardCondition);
                    }
                    else
                    {
                        if (isBollardCondition)
                        {
                            wmk = 0.325 * Math.Pow(Wbt[no], 0.75) *
                                          Math.Sqrt(_data.IceClassData.PinionSpeedBollardCondition);
                        }
                        else
                        {
                            wmk = 0.325 * Math.Pow(Wbt[no], 0.75) * Math.Sqrt(load.NominalRatedSpeed);
                        }
                    }
                }
                else
                {
                    wmk = 0.325 * Math.Pow(Wbt[no], 0.75) * Math.Sqrt(load.NominalRatedSpeed);
                }


                // My
                double my;
                // Ice case 0 passes a null load with both flags true, so Scu_My uses the ice oil
                // temperature; non-bollard case 1 uses the ordinary one.
                if (isIceExtension)
                {
                    if (no == 0)
                    {
                        my = Scu_My(null, Wbt[no], true, true);
                    }
                    else
                    {
                        if (isBollardCondition)
                        {
                            my = Scu_My(load, Wbt[no], true, true);
                        }
                        else
                        {
                            my = Scu_My(load, Wbt[no], false, false);
                        }
                    }
                }
                else
                {
                    my = Scu_My(load, Wbt[no], isOldIceClass, false);
                }

                // Flash Temperature
                Max = 0;
                // The peak search restarts for each case; the strict > keeps the first index of
                // equal peaks, and if no point exceeds 0, Max stays 0.
                Thetaflmax[no] = 0;
                for (int j = 0; j < 100; j++)
                {
                    double rhoF = Scu_RhoFactor(GammaY[j]);
                    double xcor = Xgamma[j];

                    // Math.Pow returns NaN for a negative base with the 0.75 exponent, so values
                    // within 1e-6 of zero, negative ones included, are set to 0.
                    if (Math.Abs(Xgamma[j]) < 1e-6)
                    {
                        xcor = 0;
                    }
                    // Load term x my x tip-relief correction x load share^0.75 x radius factor, so
                    // a point with zero load share or at gamma = 0 gets 0.
                    Thetafl[j] = wmk * my * Xcorr[j] * Math.Pow(xcor, 0.75) * rhoF;

                    if (Thetafl[j] > Thetaflmax[no])
                    {
                        Max = j;
                        Thetaflmax[no] = Thetafl[j];
                    }
                }

                // Only case 0 records the conditions at its peak point, with the reduced radius
                // rebuilt from the two radii there.
                if (no == 0)
                {
                    GammaFl = GammaY[Max];
                    XgammaFl = Xgamma[Max];
                    Ro1Fl = Scu_Rho1y(GammaFl);
                    Ro2Fl = Scu_Rho2y(GammaFl);
                    RoRedFl = Ro1Fl * Ro2Fl / (Ro1Fl + Ro2Fl);
                    XcorrFl = Xcorr[Max];
                }

                // ThetaflAve

                TotLength = (GammaE - GammaA);

                // A trapezoidal integral of Thetafl over gamma divided by GammaE - GammaA gives
                // the mean, so a constant Thetafl of 100 yields 100; a zero length makes the
                // double division NaN or infinite.
                double sumLength = 0;
                for (int i = 1; i < 100; i++)
                {
                    sumLength += (Thetafl[i] + Thetafl[i - 1]) / 2 * (GammaY[i] - GammaY[i - 1]);
                }
                ThetaflAve[no] = sumLength / TotLength;
            }

            // Bulk Temperature
            if (_data.BulkTemperature > 0)
            {
                // A positive BulkTemperature in the data replaces the computed bulk temperature.
                ThetaMb = _data.BulkTemperature;
            }
            else
            {
                // Oil temperature plus half of Xs x ContactFactor x the case-1 mean; oil 70, Xs
                // 1.2, factor 1 and mean 50 give 70 + 30 = 100.
                ThetaMb = thetaOil + 0.5 * Scu_Xs() * _data.ContactFactor * ThetaflAve[1];
            }

            // ThetaB
            ThetaB = ThetaMb + Thetaflmax[0];

            // ThetaS
            ThetaS = 80 + (0.857 + 1.12 * Math.Pow(100 / _data.Viscosity40, 0.02) * _data.RelativeWeldingFactor) *
                     Math.Pow(_data.FZGLoadStage, 2) * _data.LubricantFactor;
            // ThetaS above is 80 + (0.857 + 1.12 x (100/nu40)^0.02 x RelativeWeldingFactor) x
            // FZGLoadStage^2 x LubricantFactor; nu40 100, both factors 1 and stage 12 give 80 +
            // 1.977 x 144 = 364.7. fac6 is 340 x pinion Sigma_H x u / (speed x cos(beta_b) x (1 +
            // u)), with the bollard speed and no load in the ice case.
            double fac6;
            if (isIceExtension)
            {
                fac6 = 340.0 * _cn.Sigma_H(DrivingMember.Pinion, null, 0) * _data.Ratio /
                       (_data.IceClassData.PinionSpeedBollardCondition * Math.Cos(_cn.Beta_b()) *
                        (1.0 + _data.Ratio));
            }
            else
            {
                fac6 = 340.0 * _cn.Sigma_H(DrivingMember.Pinion, load) * _data.Ratio /
                       (load.NominalRatedSpeed * Math.Cos(_cn.Beta_b()) * (1 + _data.Ratio));
            }
            // Below 18 the scuffing temperature rises by (18 - fac6) x 18 x RelativeWeldingFactor;
            // fac6 15 with factor 1 adds 54.
            if (fac6 < 18)
            {
                ThetaS = ThetaS + (18 - fac6) * 18 * _data.RelativeWeldingFactor;
            }

            // Safety
            SafetyBa = (ThetaS - thetaOil) / (ThetaB - thetaOil);

            // ThetaB is ThetaMb plus the case-0 peak, and SafetyBa is the ratio of the two margins
            // above oil temperature; ThetaS 364.7, ThetaB 200 and oil 70 give 294.7/130 = 2.27.
            return RetVal;
        }

        /// <summary>
        /// Interpolates log10(log10(nu + 0.8)) linearly in log10 of 273 + temperature between 313
        /// and 373, the 40 and 100 degree points. Theta_oil 100 returns Viscosity100 and 40 returns
        /// Viscosity40 up to rounding; temperatures outside that range follow the same straight
        /// line.
        /// </summary>
        public double Scu_NyOil(bool isIceClass)
        {
            double kin = 0;
            double
                a = Math.Log10(Math.Log10(_data.Viscosity40 + 0.8)),
                b = Math.Log10(Math.Log10(_data.Viscosity100 + 0.8)),
                thetaOil = Math.Log10(273 + _data.Theta_oil);
            if (isIceClass)
            {
                thetaOil = Math.Log10(273 + _data.Theta_oil_ice);
            }
            const double c = 373,
                d = 313;

            double lt = Math.Log10(c);
            double lt0 = Math.Log10(d);
            if ((lt - lt0) != 0)
            {
                kin = b + (lt - thetaOil) / (lt - lt0) * (a - b);
                kin = Math.Pow(10, Math.Pow(10, kin));
                kin -= 0.8;
            }
            return kin;
        }


        /// <summary>
        /// Clears the results, sets Xcorr to 1, zeroes the other per-point arrays and recomputes
        /// Ca1, Ca2 and GammaA to GammaG from the data. GetScuffingCategory, Scu_FillXcorr and the
        /// category methods read Ca1 and Ca2, so this has to run before them; GammaH, GammaI and
        /// the cut-off points start at -101.
        /// </summary>
        public void Reset()
        {
            NoCases = 0;
            SafetyBa = 0;
            ThetaS = 0;
            ThetaB = 0;
            ThetaMb = 0;
            Thetaflmax[0] = 0;
            Thetaflmax[1] = 0;
            ThetaflAve[0] = 0;
            ThetaflAve[1] = 0;
            TotLength = 0;
            XcorrFl = 0;
            RoRedFl = 0;
            Ro2Fl = 0;
            Ro1Fl = 0;
            XgammaFl = 0;
            GammaFl = 0;

            Wbt[0] = 0;
            Wbt[1] = 0;
            CeffS[0] = 0;
            CeffS[1] = 0;
            KhBeta[0] = 0;
            KhBeta[1] = 0;
            KhAlfa[0] = 0;
            KhAlfa[1] = 0;
            KvS[0] = 0;
            KvS[1] = 0;

            Ca1 = Scu_Caeq(DrivingMember.Pinion);
            Ca2 = Scu_Caeq(DrivingMember.Wheel);

            for (int no = 0; no < 100; no++)
            {
                GammaY[no] = 0;
                Xgamma[no] = 0;
                Xcorr[no] = 1;
                Thetafl[no] = 0;
            }

            GammaA = Scu_GammaA();
            GammaB = Scu_GammaB();
            GammaD = Scu_GammaD();
            GammaE = Scu_GammaE();
            GammaF = Scu_GammaF();
            GammaG = Scu_GammaG();
            GammaM = 0;
            GammaH = -101;
            GammaI = -101;
            GammaAp = -101;
            GammaBp = -101;
            GammaDp = -101;
            GammaEp = -101;
        }

        /// <summary>
        /// Tangential load x application factor x load-sharing factor over face width x stiffness;
        /// helical cylindrical gears use the mean mesh stiffness, spur gears the maximum
        /// single-pair stiffness. The ice extension reads torque, factors and stiffness from
        /// IceClassData, uses KaIces[iceBlockNo] instead of dKa and does not read load. E.g. 50000
        /// x 1.25 / (100 x 14) = 44.6.
        /// </summary>
        public double C_eff(LoadData load, double dKa, bool isIceExtension, int iceBlockNo)
        {
            double cEff;
            if (_cn.IsCylGear())
            {
                if (_data.HelixAngle > 0)
                {
                    if (isIceExtension)
                    {
                        cEff =
                            _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) *
                            _data.IceClassData.KaIces[iceBlockNo] *
                            _data.IceClassData.CommonClassNoteData.LoadSharingFactor /
                            (_data.CommonFacewidth *
                             _data.IceClassData.CommonClassNoteData.MeanMeshStiffness);
                    }
                    else
                    {
                        cEff = _cn.F_bt_TangBaseLoad(load) * dKa * load.CommonClassNoteData.LoadSharingFactor /
                               (_data.CommonFacewidth * load.CommonClassNoteData.MeanMeshStiffness);
                    }
                }
                else //spur gear
                {
                    if (isIceExtension)
                    {
                        cEff =
                            _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) *
                            _data.IceClassData.KaIces[iceBlockNo] *
                            _data.IceClassData.CommonClassNoteData.LoadSharingFactor /
                            (_data.CommonFacewidth *
                             _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness);
                    }
                    else
                    {
                        cEff = _cn.F_bt_TangBaseLoad(load) * dKa * load.CommonClassNoteData.LoadSharingFactor /
                               (_data.CommonFacewidth * load.CommonClassNoteData.MaxSinglePairStiffness);
                    }
                }
            }
            else
            {
                // Other gear types use no load-sharing factor and a stiffness of 44 x
                // epsilon_alpha/(2 + epsilon_gamma); epsilon_alpha 1.5 and epsilon_gamma 2.5 give
                // 66/4.5 = 14.7.
                double c1 = 44 * _cn.Epsilon_Alfa() / (2 + _cn.Epsilon_Gamma());

                if (isIceExtension)
                {
                    cEff =
                    _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) *
                    _data.IceClassData.KaIces[iceBlockNo] /
                    (_data.CommonFacewidth * c1);
                }
                else
                {
                    cEff =
                    _cn.F_bt_TangBaseLoad(load) * dKa /
                    (_data.CommonFacewidth * c1);
                }
            }

            return cEff;
        }

        /// <summary>
        /// 2 x v x sin(alpha) with the pitch-line speed capped at 50; v 60 becomes 50 and with 20
        /// degrees gives 34.2.
        /// </summary>
        public double Scu_VsumC(LoadData load, bool isIceExtension)
        {
            double vsumC;
            double fac1 = _cn.LinPitchSpeed_v(load, isIceExtension);
            if (fac1 > 50)
            {
                fac1 = 50;
            }
            if (_cn.IsCylGear())
            {
                vsumC = 2 * fac1 * Math.Sin(_cn.Alfa_tw());
            }
            else
            {
                vsumC = 2 * fac1 * Math.Sin(_cn.Alfa_t());
            }
            return vsumC;
        }

        /// <summary>
        /// Rho_C from the helper scaled by cos(beta_b); Scu_My divides by its product with
        /// Scu_VsumC.
        /// </summary>
        public double Scu_RoRedC()
        {
            return _cn.Rho_C() * Math.Cos(_cn.Beta_b());
        }

        public void Dump2File(string msg)
        {
        }

        /// <summary>
        /// Spur cylindrical gears give 4431 without tip relief or 4432 with it; helical ones give
        /// 4434 or 4436 up to epsilon_gamma 2, and 4435 or 4437 above it; other gear types give
        /// 4435 or 4438. Tip relief counts as present when Ca1 or Ca2 is non-zero.
        /// </summary>
        public int GetScuffingCategory()
        {
            int retVal;
            double epsilonGamma = _cn.Epsilon_Gamma();
            bool isTipRelief = (Ca1 != 0 || Ca2 != 0);

            if (_cn.IsCylGear())
            {
                if (_data.HelixAngle == 0.0)
                {
                    if (!isTipRelief)
                    {
                        retVal = 4431;
                    }
                    else
                    {
                        retVal = 4432;
                    }
                }
                else if (epsilonGamma <= 2.0)
                {
                    if (!isTipRelief)
                    {
                        retVal = 4434;
                    }
                    else
                    {
                        retVal = 4436;
                    }
                }
                else
                {
                    if (!isTipRelief)
                    {
                        retVal = 4435;
                    }
                    else
                    {
                        retVal = 4437;
                    }
                }
            }
            else
            {
                if (!isTipRelief)
                {
                    retVal = 4435;
                }
                else
                {
                    retVal = 4438;
                }
                // Bevel-type results below epsilon_gamma 1.8 are negated; the caller takes the
                // absolute value, so the method used is the same.
                if (epsilonGamma < 1.8)
                {
                    retVal = -retVal;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Spur gear without tip relief. Halfway from A to B the share is 1/3 + 0.5/3 = 0.5; the
        /// first ramp reaches 2/3 just below B while the next zone is 1, so Xgamma steps at B and
        /// again at D.
        /// </summary>
        public void Ch4431()
        {
            for (int j = 0; j < 100; j++)
            {
                if (GammaY[j] < GammaB)
                {
                    // The load share rises from 1/3 at A to 2/3 at B, is 1 between B and D, and
                    // falls back to 1/3 at E.
                    Xgamma[j] = (1.0 / 3.0) + (GammaY[j] - GammaA) / 3 / (GammaB - GammaA);
                }
                else if (GammaY[j] < GammaD)
                {
                    Xgamma[j] = 1;
                }
                else
                {
                    Xgamma[j] = (1.0 / 3.0) + (GammaE - GammaY[j]) / 3 / (GammaE - GammaD);
                }
            }
        }

        /// <summary>
        /// Spur gear with tip relief Ca1 on the pinion and Ca2 on the wheel, measured against ceff.
        /// Zones A-F and D-G use Ca2, F-B and G-E use Ca1; for any relief the share passes 0.5 at F
        /// and G and is 1 from B to D. With both reliefs 0 the ramps match Ch4431, e.g. 1/3 at A
        /// and 2/3 just below B.
        /// </summary>
        public void Ch4432(double ceff)
        {
            double fac1 = (1 - Ca2 / ceff) / 3;
            for (int j = 0; j < 100; j++)
            {
                if (GammaY[j] < GammaF)
                {
                    if (Ca2 <= ceff)
                    {
                        Xgamma[j] = fac1 + (GammaY[j] - GammaA) / (GammaF - GammaA) * ((1.0 / 6.0) + Ca2 / (3 * ceff));
                    }
                    else
                    {
                        // A relief above ceff unloads the flank up to GammaAp, computed once per
                        // pass; Ca2/ceff 1.5 puts it halfway from A to F, and the line rises from
                        // 0 there to 0.5 at F.
                        if (GammaAp < -100)
                            GammaAp = GammaA + (GammaF - GammaA) * ((Ca2 / ceff) - 1) / ((Ca2 / ceff) - 0.5);

                        if (GammaY[j] < GammaAp)
                            Xgamma[j] = 0;
                        else
                            Xgamma[j] = 1 - Ca2 / ceff + (GammaY[j] - GammaA) / (GammaF - GammaA) * ((Ca2 / ceff) - 0.5);
                    }
                }
                else if (GammaY[j] < GammaB)
                {
                    if (Ca1 <= ceff)
                    {
                        Xgamma[j] = 0.5 + (GammaY[j] - GammaF) / (GammaB - GammaF) * ((1.0 / 6.0) + Ca1 / (3 * ceff));
                    }
                    else
                    {
                        // Above GammaBp the share is held at 1; Ca1/ceff 1.5 puts GammaBp halfway
                        // from F to B, where 0.5 + 0.5 x 1.0 reaches 1.
                        if (GammaBp < -100)
                            GammaBp = GammaF + (GammaB - GammaF) / ((2 * Ca1 / ceff) - 1);

                        if (GammaY[j] < GammaBp)
                            Xgamma[j] = 0.5 + (GammaY[j] - GammaF) / (GammaB - GammaF) * ((Ca1 / ceff) - 0.5);
                        else
                            Xgamma[j] = 1;
                    }
                }
                else if (GammaY[j] < GammaD)
                {
                    Xgamma[j] = 1;
                }
                else if (GammaY[j] < GammaG)
                {
                    if (Ca2 <= ceff)
                    {
                        Xgamma[j] = (2.0 / 3.0) + Ca2 / (3 * ceff) - (GammaY[j] - GammaD) / (GammaG - GammaD) *
                                     ((1.0 / 6.0) + Ca2 / (3 * ceff));
                    }
                    else
                    {
                        // Mirror of the A side: share 1 up to GammaDp, then a line falling to 0.5
                        // at G.
                        if (GammaDp < -100)
                            GammaDp = GammaD + (GammaG - GammaD) * (Ca2 / ceff - 1) / ((Ca2 / ceff) - 0.5);

                        if (GammaY[j] < GammaDp)
                            Xgamma[j] = 1;
                        else
                            Xgamma[j] = (Ca2 / ceff) - (GammaY[j] - GammaD) / (GammaG - GammaD) *
                                         ((Ca2 / ceff) - 0.5);
                    }
                }
                else
                {
                    if (Ca1 <= ceff)
                    {
                        Xgamma[j] = 0.5 - (GammaY[j] - GammaG) / (GammaE - GammaG) *
                                    ((1.0 / 6.0) + Ca1 / (3 * ceff));
                    }
                    else
                    {
                        // Share falls from 0.5 at G to 0 at GammaEp and stays 0 beyond; Ca1/ceff
                        // 1.5 puts GammaEp halfway from G to E.
                        if (GammaEp < -100)
                            GammaEp = GammaG + (GammaE - GammaG) / (2 * Ca1 / ceff - 1);

                        if (GammaY[j] < GammaEp)
                            Xgamma[j] = 0.5 - (GammaY[j] - GammaG) / (GammaE - GammaG) * ((Ca1 / ceff) - 0.5);
                        else
                            Xgamma[j] = 0;
                    }
                }
            }
        }

        public void Ch4433()
        {
            return;
        }

        public void Ch4434()
        {
            Ch4431();
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double xbStart = Scu_Xbutt();
            for (int j = 0; j < 100; j++)
            {
                double temp = 1;
                if (GammaY[j] < GammaH)
                {
                    temp = xbStart - (GammaY[j] - GammaA) / (GammaH - GammaA) * (xbStart - 1);
                }
                else if (GammaY[j] > GammaI)
                {
                    temp = 1 + (GammaY[j] - GammaI) / (GammaE - GammaI) * (xbStart - 1);
                }
                Xgamma[j] = Xgamma[j] * temp;
            }
        }

        /// <summary>
        /// Every point starts from epsilon_alpha and gets the same ramp as Ch4434, from Scu_Xbutt
        /// at A and E down to 1 at H and I.
        /// </summary>
        public void Ch4435()
        {
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double epsAlfa = _cn.Epsilon_Alfa();
            double xbStart = Scu_Xbutt();

            for (int j = 0; j < 100; j++)
            {
                double temp = epsAlfa;

                if (GammaY[j] < GammaH)
                {
                    temp = temp * (xbStart - (GammaY[j] - GammaA) / (GammaH - GammaA) * (xbStart - 1));
                }
                else if (GammaY[j] > GammaI)
                {
                    temp = temp * (1 + (GammaY[j] - GammaI) / (GammaE - GammaI) * (xbStart - 1));
                }
                Xgamma[j] = temp;
            }
        }

        /// <summary>
        /// The Ch4434 ramp applied to the Ch4432 tip-relief shares; the cut-off points set by
        /// Ch4432 stay as computed.
        /// </summary>
        public void Ch4436(double ceff)
        {
            Ch4432(ceff);
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double xbStart = Scu_Xbutt();
            for (int j = 0; j < 100; j++)
            {
                double temp = 1;
                if (GammaY[j] < GammaH)
                {
                    temp = xbStart - (GammaY[j] - GammaA) / (GammaH - GammaA) * (xbStart - 1);
                }
                else if (GammaY[j] > GammaI)
                {
                    temp = 1 + (GammaY[j] - GammaI) / (GammaE - GammaI) * (xbStart - 1);
                }
                Xgamma[j] = Xgamma[j] * temp;
            }
        }

        /// <summary>
        /// Helical gear above epsilon_gamma 2 with tip relief. F to G carries temp1, and with both
        /// reliefs 0 every zone gives 1/epsilon_alpha, e.g. 0.667 for 1.5. delg1 is the length
        /// after A left unloaded when Ca2 exceeds ceff; delg2 becomes the position near E beyond
        /// which points are unloaded when Ca1 is at least ceff. The Ch4434 ramp is applied
        /// afterwards.
        /// </summary>
        public void Ch4437(double ceff)
        {
            double epsAlfa = _cn.Epsilon_Alfa();
            double delg1 = (GammaF - GammaA) * (Ca2 - ceff) * 2 * (epsAlfa + 1);
            delg1 = delg1 / ((epsAlfa - 1) * Ca1 + (3 * epsAlfa + 1) * Ca2);

            double delg2 = (GammaE - GammaG) * (Ca1 - ceff) * 2 * (epsAlfa + 1);
            delg2 = delg2 / ((3 * epsAlfa + 1) * Ca1 + (epsAlfa - 1) * Ca2);

            delg2 = GammaE - delg2;
            double temp1 = (epsAlfa - 1) * (Ca1 + Ca2) / (2 * epsAlfa * (epsAlfa + 1) * ceff) + 1 / epsAlfa;
            for (int j = 0; j < 100; j++)
            {
                double temp;
                if (GammaY[j] < GammaF)
                {
                    temp = (GammaY[j] - GammaA) / (GammaF - GammaA) * ((epsAlfa - 1) * Ca1 + (3 * epsAlfa + 1) * Ca2);
                    temp = temp / (2 * epsAlfa * (epsAlfa + 1) * ceff);
                    temp += (ceff - Ca2) / (epsAlfa * ceff);
                    if (Ca2 <= ceff)
                    {
                        Xgamma[j] = temp;
                    }
                    else
                    {
                        if (GammaAp < -100)
                            GammaAp = GammaA + delg1;

                        if (GammaY[j] < GammaAp)
                            Xgamma[j] = 0;
                        else
                            Xgamma[j] = temp;
                    }
                }
                else if (GammaY[j] < GammaG)
                {
                    Xgamma[j] = temp1;
                }
                else
                {
                    // GammaEp is written on each unloaded point, always with the same delg2.
                    if (Ca1 >= ceff && GammaY[j] > delg2)
                    {
                        GammaEp = delg2;
                        Xgamma[j] = 0;
                    }
                    else
                    {
                        temp = (GammaY[j] - GammaG) / (GammaE - GammaG) * ((3 * epsAlfa + 1) * Ca1 + (epsAlfa - 1) * Ca2);
                        temp = temp / (2 * epsAlfa * (epsAlfa + 1) * ceff);
                        Xgamma[j] = temp1 - temp;
                    }
                }
            } //end for
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double xbStart = Scu_Xbutt();
            for (int j = 0; j < 100; j++)
            {
                double temp = 1;

                if (GammaY[j] < GammaH)
                {
                    temp = xbStart - (GammaY[j] - GammaA) / (GammaH - GammaA) * (xbStart - 1);
                }
                else if (GammaY[j] > GammaI)
                {
                    temp = 1 + (GammaY[j] - GammaI) / (GammaE - GammaI) * (xbStart - 1);
                }
                Xgamma[j] = Xgamma[j] * temp;
            }
        }

        /// <summary>
        /// Non-cylindrical gears with tip relief, about the midpoint GammaM. When both reliefs
        /// exactly equal ceff the share is the parabola 1.5/epsilon_alpha - 6(gamma -
        /// M)^2/(epsilon_alpha^3 (D - A)^2), peaking at 1.0 for epsilon_alpha 1.5. Otherwise a
        /// relief below ceff mixes a ramped uniform share 1/epsilon_alpha with that parabola in the
        /// proportion Ca/ceff, and one at or above ceff gives a cut parabola that is zero beyond
        /// GammaAp or GammaEp.
        /// </summary>
        public void Ch4438(double ceff)
        {
            GammaM = 0.5 * (GammaE + GammaA);
            double epsAlfa = _cn.Epsilon_Alfa();
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double xbStart = Scu_Xbutt();

            for (int j = 0; j < 100; j++)
            {
                if (Ca1 == ceff && Ca2 == ceff)
                {
                    Xgamma[j] = 1.5 / epsAlfa - 6 *
                                Math.Pow(GammaY[j] - GammaM, 2) /
                                (Math.Pow(epsAlfa, 3) * Math.Pow(GammaD - GammaA, 2));
                }
                else
                {
                    double temp2, temp3;
                    // Points below M use the wheel relief Ca2; points from M on use the pinion
                    // relief Ca1.
                    if (GammaY[j] < GammaM)
                    {
                        if (Ca2 < ceff)
                        {
                            double temp = 1;
                            if (GammaY[j] < GammaH)
                            {
                                temp = xbStart - (GammaY[j] - GammaA) / (GammaH - GammaA) * (xbStart - 1);
                            }

                            temp3 = 1 / epsAlfa * temp;

                            temp2 = 1.5 / epsAlfa - 6 * Math.Pow(GammaY[j] - GammaM, 2) /
                                    (Math.Pow(epsAlfa, 3) * Math.Pow(GammaD - GammaA, 2));

                            Xgamma[j] = (1 - Ca2 / ceff) * temp3 + Ca2 / ceff * temp2;
                        }
                        else
                        {
                            // GammaAp lies (epsilon_alpha/6) x (D - A) x (Ca2/ceff - 1) after A,
                            // so Ca2 = ceff puts it at A; the parabola peaks at M with
                            // 1.5/epsilon_alpha x 3/(4 - Ca2/ceff) and is 0 at GammaAp.
                            if (GammaAp < -100)
                                GammaAp =
                                    GammaA + (epsAlfa / 6) * (GammaD - GammaA) * ((Ca2 / ceff) - 1);

                            if (GammaY[j] < GammaAp)
                                Xgamma[j] = 0;
                            else
                            {
                                Xgamma[j] = 1.5 / epsAlfa * (3 / (4 - Ca2 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) /
                                              Math.Pow(GammaAp - GammaM, 2));
                            }
                        }
                    }
                    else
                    {
                        if (Ca1 < ceff)
                        {
                            double temp = 1;
                            if (GammaY[j] > GammaI)
                            {
                                temp = 1 + (GammaY[j] - GammaI) / (GammaE - GammaI) * (xbStart - 1);
                            }

                            temp3 = 1.0 / epsAlfa * temp;

                            temp2 = 1.5 / epsAlfa - 6 * Math.Pow(GammaY[j] - GammaM, 2) /
                                    (Math.Pow(epsAlfa, 3) * Math.Pow(GammaD - GammaA, 2));

                            Xgamma[j] = (1 - Ca1 / ceff) * temp3 + (Ca1 / ceff) * temp2;
                        }
                        else
                        {
                            // Mirror for the E side: GammaEp lies the same distance before E, and
                            // points past it carry no load.
                            if (GammaEp < -100)
                                GammaEp = GammaE - (epsAlfa / 6) * (GammaD - GammaA) *
                                                 ((Ca1 / ceff) - 1);

                            if (GammaY[j] > GammaEp)
                                Xgamma[j] = 0;
                            else
                            {
                                Xgamma[j] = 1.5 / epsAlfa * (3 / (4 - Ca1 / ceff));
                                Xgamma[j] *= (1 - Math.Pow(GammaY[j] - GammaM, 2) /
                                              Math.Pow(GammaEp - GammaM, 2));
                            }
                        }
                    }
                }
            }
        }
    }
}
