/*
 * Supplies the formulas that the base flash-temperature scuffing calculation overrides for this
 * method: effective load per unit face width, equivalent tip relief, scuffing temperature, radii
 * of curvature along the path of contact, tangential load and the nominal load intensity Wbt.
 * GetScuffingCategory picks a numeric category from gear kind, helix angle, reliefs and
 * epsilon_gamma. The matching Ch44xx method then fills Xgamma, the load share at each of the 100
 * positions in GammaY, using the Gamma points A to G, Cae1, Cae2 and ceff. The markers GammaAp,
 * GammaBp, GammaDp and GammaEp count as unset while below -100 and are filled the first time a
 * position needs them. GammaY and the Gamma points must already be set before any Ch44xx or
 * Scu_FillXcorr call.
 */
using System;

namespace GALDALOR.NMCP.GearRating.Model
{
    public class FlashTemperatureScuffingMelvenixMethod : FlashTemperatureScuffingCalculation
    {
        public FlashTemperatureScuffingMelvenixMethod(Data data)
            : base(data)
        {
            // Fixed coefficients for this method, assigned before any calculation can run on the
            // instance.
            FrictionCoefficientConst = 0.048;
            BulkTemperatureConst = 0.5;
            FlashTemperatureConst = 0.325;
        }

        #region FlashTemperatureScuffing utility functions

        /// <summary>
        /// 6.1.4 The load per unit effective face width is determined
        /// </summary>
        public override double C_eff(LoadData load, double dKa, bool isIceExtension, int iceBlockNo, bool bulkTempratueCalWithBollardCondition = false)
        {
            double C_eff;
            // All branches give tangential base load times application factor divided by face
            // width times a mesh stiffness. For example, 100000 N with ka 1.25, load sharing 1,
            // face width 100 and stiffness 20 gives 62.5.
            if (_cn.IsCylGear())
            {
                if (_data.HelixAngle > 0)
                {
                    // Helical gear
                    if (isIceExtension)
                    {
                        // Ice case: torque comes from the ice class data and the caller's load and
                        // dKa are ignored. Under the bollard flag ka is 1; otherwise it is the Ka
                        // of the given ice block.
                        double ka =
                            bulkTempratueCalWithBollardCondition ? 1 : _data.IceClassData.KaIces[iceBlockNo];
                        C_eff =
                            _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) * ka *
                            _data.IceClassData.CommonClassNoteData.LoadSharingFactor /
                            (_data.CommonFacewidth * _data.IceClassData.CommonClassNoteData.MeanMeshStiffness);
                    }
                    else
                    {
                        // Normal case: uses the load's own torque, load sharing and mean mesh
                        // stiffness, with the caller's dKa.
                        C_eff = _cn.F_bt_TangBaseLoad(load) * dKa * load.CommonClassNoteData.LoadSharingFactor /
                                (_data.CommonFacewidth * load.CommonClassNoteData.MeanMeshStiffness);
                    }
                }
                else
                {
                    // IsSpurGear
                    if (isIceExtension)
                    {
                        double ka =
                            bulkTempratueCalWithBollardCondition ? 1 : _data.IceClassData.KaIces[iceBlockNo];
                        // Spur gears divide by the maximum single-pair stiffness instead of the
                        // mean mesh stiffness used for helical gears.
                        C_eff =
                            _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) * ka *
                            _data.IceClassData.CommonClassNoteData.LoadSharingFactor /
                            (_data.CommonFacewidth * _data.IceClassData.CommonClassNoteData.MaxSinglePairStiffness);
                    }
                    else
                    {
                        // Same formula as the ice case, but using the load's torque, the caller's
                        // dKa and the load's stiffness data.
                        C_eff = _cn.F_bt_TangBaseLoad(load) * dKa * load.CommonClassNoteData.LoadSharingFactor /
                                (_data.CommonFacewidth * load.CommonClassNoteData.MaxSinglePairStiffness);
                    }
                }
            }
            else
            {
                // Bevel
                double c_gamma = 44 * _cn.Epsilon_Alfa() / (2 + _cn.Epsilon_Gamma(load, iceBlockNo, true));
                // Bevel gears have no load sharing factor, and their stiffness is derived as 44 *
                // epsilon_alpha / (2 + epsilon_gamma); for example, 1.6 and 2.4 give 70.4 / 4.4 =
                // 16.
                if (isIceExtension)
                {
                    double ka = bulkTempratueCalWithBollardCondition ? 1 : _data.IceClassData.KaIces[iceBlockNo];
                    C_eff = _cn.F_bt_TangBaseLoad(_data.IceClassData.TorqueOnPinion) * ka / (_data.CommonFacewidth * c_gamma);
                }
                else
                {
                    C_eff = _cn.F_bt_TangBaseLoad(load) * dKa / (_data.CommonFacewidth * c_gamma);
                }
            }

            return C_eff;
        }

        /// <summary>
        /// 6.1.3
        /// </summary>
        public override double Scu_Caeq(DrivingMember unit)
        {
            double result;
            // Cylindrical gears always take the equivalent tip relief from _cn. Other gears use
            // C_aeq when it is non-zero and fall back to the same _cn value when it is zero.
            if (_cn.IsCylGear())
            {
                result = _cn.EquTipRelief_C_aeq(unit);
            }
            else
            {
                if (C_aeq(unit) != 0)
                    result = C_aeq(unit);
                else
                    result = _cn.EquTipRelief_C_aeq(unit);
            }
            return result;
        }

        protected override double ScuffingTemperature(bool isOldIceClass)
        {
            // isOldIceClass has no effect here. Example: Viscosity40 100 makes the power term 1,
            // so welding factor 1, FZG load stage 10 and lubricant factor 1 give 80 + 1.977 * 100
            // = 277.7.
            return 80 + (0.857 + 1.12 * Math.Pow(100 / _data.Viscosity40, 0.02) * _data.RelativeWeldingFactor) * Math.Pow(_data.FZGLoadStage, 2) * _data.LubricantFactor;
        }

        /// <summary>
        /// 6.5.4
        /// </summary>
        protected override void Scu_FillXcorr(LoadData load, double dKa, bool isIceExtension, bool bulkTempratueCalWithBollardCondition = false)
        {
            // Ice block 0 is always passed, so for an ice extension outside bollard conditions
            // only the first ice block's Ka is used.
            double ceff =
               C_eff(load,
                        dKa,
                        isIceExtension,
                        0,
                        bulkTempratueCalWithBollardCondition);
            double epsilon_alfa = _cn.Epsilon_Alfa();

            // A driving pinion corrects only positions with GammaY below zero, against Cae2; a
            // driving wheel corrects only positions above zero, against Cae1. No correction is
            // made when the relief is at least ceff.
            if (_data.DrivingMember == DrivingMember.Pinion)
            {
                if (Cae2 < ceff)
                {
                    // eta = |1 / (epsilon_alpha * (GammaD - GammaA))|^3 * (ceff - Cae2) / 50. For
                    // example, epsilon_alpha 1.5, span 1 and a gap of 10 give 0.296 * 10 / 50 ≈
                    // 0.0593.
                    double eta = Math.Pow(Math.Abs((1 / (epsilon_alfa * (GammaD - GammaA)))), 3) * (ceff - Cae2) / 50;
                    for (int i = 0; i < 100; i++)
                    {
                        if (GammaY[i] < 0)
                        {
                            // y grows with the cube of the distance from zero; with eta 0.0593,
                            // GammaY -0.5 gives 1.0074. Xcorr is written only when y exceeds 1, so
                            // other entries keep their earlier values.
                            double y = 1 + eta * Math.Abs(Math.Pow(GammaY[i], 3));
                            if (y > 1)
                                Xcorr[i] = y;
                        }
                    }
                }
            }
            else
            {
                if (Cae1 < ceff)
                {
                    double eta = Math.Pow(Math.Abs((1 / (epsilon_alfa * (GammaD - GammaA)))), 3) * (ceff - Cae1) / 50;
                    for (int i = 0; i < 100; i++)
                    {
                        if (GammaY[i] > 0)
                        {
                            double y = 1 + eta * Math.Abs(Math.Pow(GammaY[i], 3));
                            if (y > 1)
                                Xcorr[i] = y;
                        }
                    }
                }
            }
        }

        public override double Scu_RoRedC()
        {
            // Curvature radius at point C multiplied by the cosine of the base helix angle.
            return _cn.Rho_C() * Math.Cos(_cn.Beta_b());
        }

        public override double Scu_Rho1y(double gammaY)
        {
            double result = 0;
            // A zero ratio returns 0 instead of a radius.
            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double ratio = _data.Ratio;
                    // For internal cylindrical gears the ratio is forced negative. With ratio 3
                    // and GammaY 0 the factor is 1/4 externally, but 1/(1 - 3) = -0.5 internally.
                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        ratio = -Math.Abs(ratio);
                    }
                    // Cylindrical gears use the working transverse pressure angle Alfa_tw; bevel
                    // gears below use Alfa_t and get no internal-gear sign change.
                    result = ((1 + gammaY) / (1 + ratio)) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    result = ((1 + gammaY) / (1 + _data.Ratio)) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_t());
                }
            }

            return result;
        }

        public override double Scu_Rho2y(double gammaY)
        {
            double result = 0;
            if (_data.Ratio != 0)
            {
                if (_cn.IsCylGear())
                {
                    double ratio = _data.Ratio;
                    if (_data.GearType == GearType.CylindricalInternal)
                    {
                        ratio = -Math.Abs(ratio);
                    }
                    // For cylindrical gears rho1 + rho2 = ((1 + gammaY) + (ratio - gammaY)) / (1 +
                    // ratio) * a * sin(Alfa_tw) = a * sin(Alfa_tw) at every gammaY, so the two
                    // radii always split the same length.
                    result = ((ratio - gammaY) / (1 + ratio)) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_tw());
                }
                else
                {
                    result = ((_data.Ratio - gammaY) / (1 + _data.Ratio)) * _cn.CentreDistance_a() * Math.Sin(_cn.Alfa_t());
                }
            }
            return result;
        }

        /// <summary>
        /// for all gear type
        /// </summary>
        protected override double TangentialForceForWbt(double torqueOnPinion)
        {
            // Converts pinion torque to tangential base load through _cn, with the same call for
            // every gear type.
            return _cn.F_bt_TangBaseLoad(torqueOnPinion);
        }

        public override int GetScuffingCategory(double ceff, LoadData load)
        {
            // Defaults to 4431, which is also the spur result without reliefs.
            int category = 4431;
            // Evaluated without a load object, using ice block 0.
            double epsilon_gamma = _cn.Epsilon_Gamma(null, 0, true);
            // Reliefs start from Cae1 and Cae2. For cylindrical gears they are replaced by the
            // sums of one member's C_a and the other member's C_f, taken both ways.
            bool hasReliefs = Cae1 != 0 || Cae2 != 0;
            if (_cn.IsCylGear())
            {
                double cab = _cn.C_a(DrivingMember.Pinion) + _cn.C_f(DrivingMember.Wheel);
                double cae = _cn.C_a(DrivingMember.Wheel) + _cn.C_f(DrivingMember.Pinion);
                hasReliefs = cab != 0 || cae != 0;
            }

            // Spur gears map to 4431 or 4432. Helical gears with epsilon_gamma up to and including
            // 2 map to 4434 or 4436, and above 2 to 4435 or 4437. The second value of each pair
            // applies when reliefs exist.
            if (_cn.IsCylGear())
            {
                if (_data.HelixAngle == 0)
                {
                    if (!hasReliefs)
                    {
                        category = 4431;
                    }
                    else
                    {
                        category = 4432;
                    }
                }
                else
                {
                    if (epsilon_gamma <= 2)
                    {
                        if (!hasReliefs)
                        {
                            category = 4434;
                        }
                        else
                        {
                            category = 4436;
                        }
                    }
                    else
                    {
                        if (!hasReliefs)
                        {
                            category = 4435;
                        }
                        else
                        {
                            category = 4437;
                        }
                    }
                }
            }
            else
            {
                // Bevel gears give 4435 without reliefs and 4438 with them; the sign is negated
                // when epsilon_gamma is below 1.8, so callers must handle negative categories.
                if (!hasReliefs)
                {
                    category = 4435;
                }
                else
                {
                    category = 4438;
                }

                if (epsilon_gamma < 1.8)
                {
                    category = -category;
                }
            }
            return category;
        }

        protected override void Ch4431()
        {
            // Trapezoidal share: 1/3 at GammaA rising linearly to 1 at GammaB, flat to GammaD,
            // then falling to 1/3 at GammaE. Halfway between A and B gives 1/3 + 0.5/3 = 0.5.
            for (int i = 0; i < 100; i++)
            {
                if (GammaY[i] < GammaB)
                {
                    Xgamma[i] = 1.0 / 3 + (GammaY[i] - GammaA) / 3.0 / (GammaB - GammaA);
                }
                else if (GammaY[i] < GammaD)
                {
                    Xgamma[i] = 1;
                }
                else
                {
                    Xgamma[i] = 1.0 / 3 + (GammaE - GammaY[i]) / 3.0 / (GammaE - GammaD);
                }
            }
        }

        /// <summary>
        /// Unilateral reliefs with gear category textbook 4
        /// </summary>
        protected override void Ch4432(double ceff)
        {
            // Share at GammaA when Cae2 <= ceff; with Cae2 = ceff/2 it is 1/6, and the first
            // segment then rises to 1/6 + 1/6 + 1/6 = 1/2 at GammaF, where the next segment
            // starts.
            double tmp = (1.0 - (Cae2 / ceff)) / 3;
            for (int i = 0; i < 100; i++)
            {
                //For y constant the distribution of load Xgamma on
                //the line of contact between points A and D has been given
                //in figure 34:2, note 4. This figure is reproduced here for
                //convenience as figure I which shows that this distribution
                //is composed of four linear segments.

                if (GammaY[i] < GammaF)
                {
                    if (Cae2 <= ceff)
                    {
                        Xgamma[i] = tmp + (GammaY[i] - GammaA) / (GammaF - GammaA) * (1.0 / 6 + Cae2 / (3 * ceff));
                    }
                    else
                    {
                        // GammaAp is where 1 - r + t * (r - 0.5) reaches zero, with r = Cae2/ceff
                        // and t the fraction from A to F, giving t = (r - 1)/(r - 0.5). The share
                        // is 0 before it.
                        if (GammaAp < -100)
                        {
                            GammaAp = GammaA + (GammaF - GammaA) * ((Cae2 / ceff) - 1) / ((Cae2 / ceff) - 0.5);
                        }
                        if (GammaY[i] < GammaAp)
                        {
                            Xgamma[i] = 0;
                        }
                        else
                        {
                            Xgamma[i] = 1.0 - (Cae2 / ceff) + (GammaY[i] - GammaA) / (GammaF - GammaA) * ((Cae2 / ceff) - 0.5);
                        }
                    }
                }
                else if (GammaY[i] < GammaB)
                {
                    if (Cae1 <= ceff)
                    {
                        Xgamma[i] = 1.0 / 2 + (GammaY[i] - GammaF) / (GammaB - GammaF) * (1.0 / 6 + Cae1 / (3 * ceff));
                    }
                    else
                    {
                        // GammaBp is where 1/2 + t * (r - 0.5) reaches 1, with r = Cae1/ceff,
                        // giving t = 1/(2r - 1); beyond it the share is held at 1.
                        if (GammaBp < -100)
                        {
                            GammaBp = GammaF + ((GammaB - GammaF) / ((2 * Cae1 / ceff) - 1));
                        }
                        if (GammaY[i] < GammaBp)
                        {
                            Xgamma[i] = 1.0 / 2 + (GammaY[i] - GammaF) / (GammaB - GammaF) * ((Cae1 / ceff) - 0.5);
                        }
                        else
                        {
                            Xgamma[i] = 1;
                        }
                    }
                }
                else if (GammaY[i] < GammaD)
                {
                    Xgamma[i] = 1.0;
                }
                else if (GammaY[i] < GammaG)
                {
                    if (Cae2 <= ceff)
                    {
                        // Starts at 2/3 + r/3 at GammaD, which is 1 when r = 1, and ends at
                        // exactly 1/2 at GammaG to meet the last segment.
                        Xgamma[i] = 2.0 / 3.0 + Cae2 / (3.0 * ceff) - (GammaY[i] - GammaD) / (GammaG - GammaD) * (1.0 / 6 + Cae2 / (3.0 * ceff));
                    }
                    else
                    {
                        if (GammaDp < -100)
                        {
                            // GammaDp is where r - t * (r - 0.5) drops to 1, at t = (r - 1)/(r -
                            // 0.5); before it the share stays at 1.
                            GammaDp = GammaD + (GammaG - GammaD) * ((Cae2 / ceff) - 1) / ((Cae2 / ceff) - 0.5);
                        }
                        if (GammaY[i] < GammaDp)
                        {
                            Xgamma[i] = 1;
                        }
                        else
                        {
                            Xgamma[i] = Cae2 / ceff - (GammaY[i] - GammaD) / (GammaG - GammaD) * (Cae2 / ceff - 0.5);
                        }
                    }
                }
                else if (Cae1 <= ceff)
                {
                    // Falls from 1/2 at GammaG to (1 - r)/3 at GammaE, with r = Cae1/ceff.
                    Xgamma[i] = 1.0 / 2 - (GammaY[i] - GammaG) / (GammaE - GammaG) * (1.0 / 6 + Cae1 / (3.0 * ceff));
                }
                else
                {
                    if (GammaEp < -100)
                    {
                        // GammaEp is where 1/2 - t * (r - 0.5) reaches zero, at t = 1/(2r - 1);
                        // beyond it the share is 0.
                        GammaEp = GammaG + (GammaE - GammaG) / ((2.0 * Cae1 / ceff) - 1);
                    }
                    if (GammaY[i] < GammaEp)
                    {
                        Xgamma[i] = 1.0 / 2 - (GammaY[i] - GammaG) / (GammaE - GammaG) * ((Cae1 / ceff) - 0.5);
                    }
                    else
                    {
                        Xgamma[i] = 0;
                    }
                }
            }
        }

        protected override void Ch4437(double ceff)
        {
            double epsilon_alfa = _cn.Epsilon_Alfa();
            // burge1 is the distance from GammaA at which the first-segment share xi reaches zero
            // when Cae2 exceeds ceff. burge2 is the matching distance back from GammaE for Cae1,
            // and is then turned into an absolute position.
            double burge1 = (GammaF - GammaA) * (Cae2 - ceff) * 2 * (epsilon_alfa + 1) / ((epsilon_alfa - 1) * Cae1 + (3.0 * epsilon_alfa + 1) * Cae2);
            double burge2 = (GammaE - GammaG) * (Cae1 - ceff) * 2 * (epsilon_alfa + 1) / ((3.0 * epsilon_alfa + 1) * Cae1 + (epsilon_alfa - 1) * Cae2);
            burge2 = GammaE - burge2;
            // Plateau value between GammaF and GammaG. Adding the full first-segment slope to its
            // starting offset simplifies to exactly this value, so the share is continuous at
            // GammaF.
            double constval = (epsilon_alfa - 1) * (Cae1 + Cae2) / (2 * epsilon_alfa * (epsilon_alfa + 1) * ceff) + (1.0 / epsilon_alfa);
            for (int i = 0; i < 100; i++)
            {
                double xi;
                if (GammaY[i] < GammaF)
                {
                    xi = (GammaY[i] - GammaA) / (GammaF - GammaA) * ((epsilon_alfa - 1) * Cae1 + (3.0 * epsilon_alfa + 1) * Cae2) / (2.0 * epsilon_alfa * (epsilon_alfa + 1) * ceff);
                    xi += (ceff - Cae2) / (epsilon_alfa * ceff);
                    if (Cae2 <= ceff)
                    {
                        Xgamma[i] = xi;
                    }
                    else
                    {
                        if (GammaAp < -100)
                        {
                            GammaAp = GammaA + burge1;
                        }
                        if (GammaY[i] < GammaAp)
                        {
                            Xgamma[i] = 0;
                        }
                        else
                        {
                            Xgamma[i] = xi;
                        }
                    }
                }
                else if (GammaY[i] < GammaG)
                {
                    Xgamma[i] = constval;
                }
                else if ((Cae1 >= ceff) && (GammaY[i] > burge2))
                {
                    GammaEp = burge2;
                    Xgamma[i] = 0;
                }
                else
                {
                    // Last segment: descends from the plateau value at GammaG with the slope that
                    // uses Cae1's larger weighting.
                    xi = (GammaY[i] - GammaG) / (GammaE - GammaG) * ((3.0 * epsilon_alfa + 1) * Cae1 + (epsilon_alfa - 1) * Cae2);
                    xi /= (2.0 * epsilon_alfa * (epsilon_alfa + 1) * ceff);
                    Xgamma[i] = constval - xi;
                }
            }
            // GammaH and GammaI are refreshed after the shares are built and before every share is
            // scaled by the buttressing factor at its own position.
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            for (int i = 0; i < 100; i++)
            {
                double buttressing = ButtressingFactorAtGivenPosition(GammaY[i]);
                Xgamma[i] *= buttressing;
            }
        }

        protected override void Ch4438(double ceff)
        {
            // GammaM is the midpoint between GammaA and GammaE and is the centre of each parabola
            // below; GammaH, GammaI and the end buttressing factor are fixed before the loop.
            GammaM = 0.5 * (GammaE + GammaA);
            double epsilon_alfa = _cn.Epsilon_Alfa();
            GammaH = Scu_GammaH();
            GammaI = Scu_GammaI();
            double buttressing = ButtressingFactorAtEndPosition();
            for (int i = 0; i < 100; i++)
            {
                if (Cae1 == ceff && Cae2 == ceff)
                {
                    // The parabola is used alone only when both reliefs equal ceff exactly. With
                    // epsilon_alpha 1.5 and GammaD - GammaA = 1 it peaks at 1.0 at GammaM.
                    Xgamma[i] = 1.5 / epsilon_alfa - 6 * Math.Pow((GammaY[i] - GammaM), 2) / (Math.Pow(epsilon_alfa, 3) * Math.Pow((GammaD - GammaA), 2));
                }
                else
                {
                    double p1;
                    double p2;
                    double m;
                    if (GammaY[i] < GammaM)
                    {
                        if (Cae2 < ceff)
                        {
                            m = 1;
                            if (GammaY[i] < GammaH)
                            {
                                // Multiplier m goes linearly from the buttressing factor at GammaA
                                // to 1 at GammaH, and is 1 elsewhere in this half.
                                m = buttressing - (GammaY[i] - GammaA) / (GammaH - GammaA) * (buttressing - 1);
                            }
                            p1 = 1.0 / epsilon_alfa * m;
                            p2 = 1.5 / epsilon_alfa - 6 * Math.Pow((GammaY[i] - GammaM), 2) / (Math.Pow(epsilon_alfa, 3) * Math.Pow((GammaD - GammaA), 2));
                            // Blend weighted by r = Cae2/ceff between the flat share p1 and the
                            // parabola p2; r = 0.5 gives equal weights.
                            Xgamma[i] = (1 - (Cae2 / ceff)) * p1 + (Cae2 / ceff) * p2;
                        }
                        else
                        {
                            if (GammaAp < -100)
                            {
                                // GammaAp lies epsilon_alpha/6 * (GammaD - GammaA) * (r - 1)
                                // beyond GammaA, with r = Cae2/ceff.
                                GammaAp = GammaA + (epsilon_alfa / 6) * (GammaD - GammaA) * ((Cae2 / ceff) - 1);
                            }
                            if (GammaY[i] < GammaAp)
                            {
                                Xgamma[i] = 0;
                            }
                            else
                            {
                                // Parabola that is zero at GammaAp and peaks at GammaM with
                                // 1.5/epsilon_alpha * 3/(4 - r); r = 2 gives a peak of
                                // 2.25/epsilon_alpha.
                                Xgamma[i] = 1.5 / epsilon_alfa * (3.0 / (4.0 - (Cae2 / ceff)));
                                Xgamma[i] *= 1.0 - Math.Pow((GammaY[i] - GammaM), 2) / Math.Pow((GammaAp - GammaM), 2);
                            }
                        }
                    }
                    else
                    {
                        // Mirror of the lower half, using Cae1, GammaI and GammaEp; m rises from 1
                        // at GammaI to the buttressing factor at GammaE.
                        if (Cae1 < ceff)
                        {
                            m = 1;
                            if (GammaY[i] > GammaI)
                            {
                                m = 1 + (GammaY[i] - GammaI) / (GammaE - GammaI) * (buttressing - 1);
                            }
                            p1 = 1.0 / epsilon_alfa * m;
                            p2 = 1.5 / epsilon_alfa - 6 * Math.Pow((GammaY[i] - GammaM), 2) / (Math.Pow(epsilon_alfa, 3) * Math.Pow((GammaD - GammaA), 2));
                            Xgamma[i] = (1 - (Cae1 / ceff)) * p1 + (Cae1 / ceff) * p2;
                        }
                        else
                        {
                            if (GammaEp < -100)
                            {
                                // GammaEp lies the same relief-driven distance before GammaE, and
                                // positions past it carry no load.
                                GammaEp = GammaE - (epsilon_alfa / 6) * (GammaD - GammaA) * ((Cae1 / ceff) - 1);
                            }
                            if (GammaY[i] > GammaEp)
                            {
                                Xgamma[i] = 0;
                            }
                            else
                            {
                                Xgamma[i] = 1.5 / epsilon_alfa * (3.0 / (4 - (Cae1 / ceff)));
                                Xgamma[i] *= 1.0 - Math.Pow((GammaY[i] - GammaM), 2) / Math.Pow((GammaEp - GammaM), 2);
                            }
                        }
                    }
                }
            }
        }

        protected override void CalculateWbt(LoadData load, bool isOldIceClass, bool isIceExtension, bool isBollardCondition)
        {
            double facewidth = _data.CommonFacewidth;
            // Ice extension cases are handled entirely by CalculateWbtIceExtension, and the normal
            // formulas below are skipped.
            if (isIceExtension)
            {
                CalculateWbtIceExtension(load, facewidth, isIceExtension, isBollardCondition);
                return;
            }
            // Both Wbt entries come from the load's maximum nominal torque per unit face width.
            // Each entry multiplies that by its own factor set: KaS, KvS, KhAlfa and KhBeta at the
            // same index, plus the shared load sharing factor.
            Wbt[0] = TangentialForceForWbt(load.MaxNominalTorque) / facewidth * KaS[0] * KvS[0] * load.CommonClassNoteData.LoadSharingFactor
                                                        * KhAlfa[0] * KhBeta[0];
            Wbt[1] = TangentialForceForWbt(load.MaxNominalTorque) / facewidth * KaS[1] * KvS[1] * load.CommonClassNoteData.LoadSharingFactor
                                                        * KhAlfa[1] * KhBeta[1];
        }

        #endregion
    }
}
