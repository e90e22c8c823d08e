/*
 * Computes shaft fatigue criteria for one load case. It derives nominal torsion stresses from
 * diameters and torque, then permissible low- and high-cycle torsion stresses and stress ranges,
 * reduction factors, minimum diameters by simplified methods, and warnings when notch geometry is
 * out of range. Most instance methods read inputs from the held LoadCase and write results back to
 * it, so call order matters. For example, GearedPlants reads PermissibleTauMax, set by
 * AllowableRepNomTorsionStress, and DeltaKa, set by one of the DeltaKa methods.
 * CalculateSimplifiedCriteria3 instead works only on its parameters and returns results through
 * out and ref arguments.
 */
using GALDALOR.NMCP.ShaftFatigue.Data;
using System;
using System.Collections.Generic;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    public class CN41_4_Feb2007_Criteria : ICalculateSimplifiedCriteria3
    {
        /// <summary>
        /// Load case that every instance method except CalculateSimplifiedCriteria3 reads from and
        /// writes results into.
        /// </summary>
        private LoadCase _dm;
        public CN41_4_Feb2007_Criteria(LoadCase dm)
        {
            _dm = dm;
        }
        /// <summary>
        /// Leaves _dm null, so only the static NominalTorsionStress and
        /// CalculateSimplifiedCriteria3 can run on an instance built this way.
        /// </summary>
        public CN41_4_Feb2007_Criteria() { }

        #region 3.2 Torsion
        /// <summary>
        /// Calculation of nominal torsion stresses in hollow shaft, according to section 3.2
        /// </summary>
        /// <param name="Dout">Outside diameter in mm</param>
        /// <param name="Din">Inside diameter in mm</param>
        /// <param name="Torque">Torque in Nmm</param>
        /// <param name="StochasticBendingStress">stochastic bending stress (LCF)</param>
        /// <param name="NominalTorsionStressHCF">Nominal torsion stress used in HCF</param>
        /// <param name="NominalTorsionStressLCF">Nominal torsion stress used in LCF</param>
        /// <param name="crossSectionModulus_torsion">unit N/mm2</param>
        public static void NominalTorsionStress(double Dout, double Din, double Torque,
            double StochasticBendingStress, out double NominalTorsionStressHCF, out double NominalTorsionStressLCF, out double crossSectionModulus_torsion)
        {
            // Polar section modulus of a hollow round section, pi*(D^4 - d^4)/(16*D); e.g.
            // Dout=100, Din=0 gives pi*62500, about 196350 mm^3.
            crossSectionModulus_torsion = Math.PI /
                                                    (16.0 * Dout) *
                                                    (Math.Pow(Dout, 4.0) - Math.Pow(Din, 4.0));
            // Torque is scaled by 1e6 before dividing by the modulus; e.g. Torque=10 with the
            // modulus above gives about 50.93.
            double a = Torque * 1.0e6 / crossSectionModulus_torsion; //tau nom stress N/mm2
            NominalTorsionStressHCF = a;
            // Algebraically sqrt(a^2 + sigma^2/3), which combines torsion with the stochastic
            // bending stress; e.g. a=50.93 and sigma=30 give about 53.8.
            NominalTorsionStressLCF = a * Math.Sqrt(1.0 + StochasticBendingStress / a * (StochasticBendingStress / a) / 3.0);
        }
        #endregion 3.2 End

        #region 5.2 Permissible repetitive nominal torsion stress
        public void AllowableRepNomTorsionStress()
        {
            // The yield value is capped at 0.7*SigmaB only for ordinary steel or material treated
            // as such; e.g. SigmaY=400 with SigmaB=600 keeps 400 because the cap is 420.
            double sigmaytemp = _dm.CommonData.SigmaY;
            if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
            {
                sigmaytemp = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            }
            // Allowed peak stress is the effective yield over 2*s*KL; GearedPlants later reads
            // this value, so this method must run first.
            _dm.PermissibleTauMax = sigmaytemp / (2 * _dm.SaftyFactorLCF * _dm.KL);
        }
        #endregion 5.2 End

        #region 5.3 Permissible nominal torsion stress range
        public void AllowableRepNomTorsionStressRange()
        {
            double sigmaytemp = _dm.CommonData.SigmaY;
            if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
            {
                sigmaytemp = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            }
            // Shrink fits divide by 1 instead of Alphat, so the notch factor does not reduce the
            // range for that notch type.
            if (_dm.NotchType == "Shrink Fits")
            {
                // Range = 2*yield / (s * alpha_t * sqrt(3)), the factor sqrt(3) converting a
                // normal-stress yield value to shear.
                _dm.PermissibleDeltaTau = (2 * sigmaytemp) / _dm.SaftyFactorLCF / 1.0 / Math.Sqrt(3.0);
            }
            else
            {
                _dm.PermissibleDeltaTau = (2 * sigmaytemp) / _dm.SaftyFactorLCF / _dm.Alphat / Math.Sqrt(3.0);
            }
        }
        #endregion 5.3 End

        #region 6.1 Permissible nominal von Mises torsion stress, Low Cycle Fatigue
        /// <summary>
        /// Returns the permissible low-cycle stress, yield/(2*s*KL), minus the actual LCF stress,
        /// so the result can be zero or negative; tauv_T then treats it as no capacity.
        /// </summary>
        public double tauv_LC(double tauLCF, double s)
        {
            double sigmaytemp = _dm.CommonData.SigmaY;
            if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
            {
                sigmaytemp = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            }
            return (sigmaytemp / (2 * s * _dm.KL) - tauLCF);
        }
        #endregion 6.1 End

        #region 6.2 Definitions of fatigue strengths
        /// <summary>
        /// Nominal shear Fatigue strength
        /// </summary>
        /// <param name="tauHCF">Nominal shear stress</param>
        /// <returns></returns>
        public double tauf_ordinary(double tauHCF)
        {
            // Always uses the yield value capped at 0.7*SigmaB, whatever the material type; e.g.
            // SigmaY=400, SigmaB=600, tauHCF=50 gives (96+42-7.5)=130.5 before dividing by KHtau.
            double sigmaytemp = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            return ((0.24 * sigmaytemp + 42 - 0.15 * tauHCF) / _dm.KHtau);
        }

        /// <summary>
        /// A higher mean torsion stress lowers the bending fatigue strength; e.g. yield 400 with
        /// tauHCF=50 gives 160+70-20=210 before dividing by KHsigma.
        /// </summary>
        public double sigmaf_ordinary(double tauHCF)
        {
            double sigmaytemp = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            return (0.4 * sigmaytemp + 70 - 0.4 * tauHCF) / _dm.KHsigma;
        }

        /// <summary>
        /// The stainless strengths are fixed values, independent of yield and of the mean stress,
        /// divided only by the hardening factors.
        /// </summary>
        public double tauf_stainless1()
        {
            return (105.0 / _dm.KHtau);
        }

        public double sigmaf_stainless1()
        {
            return (165.0 / _dm.KHsigma);
        }

        public double tauf_stainless2()
        {
            return (118.0 / _dm.KHtau);
        }

        public double sigmaf_stainless2()
        {
            return (184.0 / _dm.KHsigma);
        }

        /// <summary>
        /// The "1" variants hold the lower fixed strengths, chosen when IsCycleOfOneHundredMillion
        /// is false.
        /// </summary>
        public double tauf1_stainless1()
        {
            return (90.0 / _dm.KHtau);
        }

        public double sigmaf1_stainless1()
        {
            return (140.0 / _dm.KHsigma);
        }

        public double tauf1_stainless2()
        {
            return (97.0 / _dm.KHtau);
        }

        public double sigmaf1_stainless2()
        {
            return (150.0 / _dm.KHsigma);
        }

        /// <summary>
        /// Picks shear and bending fatigue strengths by material and exposure and stores them,
        /// either as the ice-class shear strength or as the normal pair.
        /// </summary>
        public void CalcHighCycleFatigueStrengths(double tau, bool isIceClass)
        {
            double tauf = 0;
            double sigmaf = 0;

            // Ordinary steel, or material treated as such, takes this branch even when exposed to
            // seawater; other material not exposed to seawater leaves both strengths at 0.
            if (_dm.MaterialType == "Ordinary steel" || _dm.IsTreatedAsOrdinarySteel)
            {
                tauf = this.tauf_ordinary(tau);
                // A longitudinal slot sets the bending strength to 0, which tauv_HC and
                // GearedPlants read as a pure-torsion case.
                if (_dm.NotchType != "Longitudinal Slot")
                    sigmaf = this.sigmaf_ordinary(tau);
                else
                    sigmaf = 0;
            }
            else if (_dm.IsExposedSeawater)
            {
                // Seawater-exposed material with a type other than the three stainless names
                // matches no case, and both strengths stay 0.
                switch (_dm.MaterialType)
                {
                    case "Stainless steel I":
                        if (_dm.IsCycleOfOneHundredMillion)
                        {
                            tauf = this.tauf_stainless1();
                            sigmaf = _dm.NotchType != "Longitudinal Slot" ? this.sigmaf_stainless1() : 0;
                        }
                        else
                        {
                            tauf = this.tauf1_stainless1();
                            sigmaf = _dm.NotchType != "Longitudinal Slot" ? this.sigmaf1_stainless1() : 0;
                        }
                        break;
                    // Types II and III share the same strength values.
                    case "Stainless steel II":
                    case "Stainless steel III":
                        if (_dm.IsCycleOfOneHundredMillion)
                        {
                            tauf = this.tauf_stainless2();
                            sigmaf = _dm.NotchType != "Longitudinal Slot" ? this.sigmaf_stainless2() : 0;
                        }
                        else
                        {
                            tauf = this.tauf1_stainless2();
                            sigmaf = _dm.NotchType != "Longitudinal Slot" ? this.sigmaf1_stainless2() : 0;
                        }
                        break;
                }
            }

            // The ice-class path writes only Tauf_ICE and leaves the stored Sigmaf and Tauf
            // untouched.
            if (isIceClass)
            {
                _dm.Tauf_ICE = tauf;
            }
            else
            {
                _dm.Sigmaf = sigmaf;
                _dm.Tauf = tauf;
            }
        }
        #endregion 6.2 End

        #region 6.3 Permissible nominal von Mises torsion stress, High Cycle Fatigue
        /// <summary>
        /// Combined-stress criterion (tau/tauf)^2 + (sigmab/sigmaf)^2 = 1/s^2 solved for tau; e.g.
        /// s=1.5, sigmaf=200, sigmab=50 gives sqrt(0.444-0.0625) = 0.618 times tauf.
        /// </summary>
        public double tauv_HC(double tauf, double sigmaf, double sigmab, double s)
        {
            // A zero bending stress or a zero bending strength falls back to pure torsion, tauf/s,
            // and also avoids dividing by zero.
            double taumax2 = ((sigmaf == 0 || sigmab == 0) ? tauf / s : Math.Sqrt(1.0 / (s * s) - sigmab / sigmaf * (sigmab / sigmaf)) * tauf);
            // If the bending ratio exceeds 1/s, the square root of a negative number is NaN, and 0
            // is returned as no permissible stress.
            if (Double.IsNaN(taumax2))
                return 0;
            else
                return taumax2;
        }
        #endregion 6.3 End

        #region 6.4 Permissible nominal von Mises torsion stress range, Total number of cycles
        /// <summary>
        /// Interpolates between the high- and low-cycle limits on a log scale of cycle count, using
        /// Nc from the load case.
        /// </summary>
        public double tauv_T(double tauv_LC, double tauv_HC)
        {
            double tauvT = 0;
            // A non-positive limit on either side would make the logarithm undefined, so the
            // result is 0.
            if (tauv_LC <= 0 || tauv_HC <= 0)
            {
                tauvT = 0;
            }
            else
            {
                // At Nc = 3e6 the base is 1 and the result equals tauv_HC; e.g. HC=100, LC=200,
                // Nc=1e4 gives 300^(0.4*0.301), about 1.99, so about 199.
                tauvT = tauv_HC * Math.Pow(3000000.0 / _dm.Nc, 0.4 * Math.Log10(tauv_LC / tauv_HC));
            }
            return tauvT;
        }
        #endregion 6.4 End

        #region 7.2 Reduction factor for combined torque and bending moment, Simplification
        /// <summary>
        /// Sets DeltaKa to the largest of the candidate sums of application factors.
        /// </summary>
        public void DeltaKaSafeSimplification()
        {
            // Starting from 0 means that if every candidate is non-positive, DeltaKa stays 0,
            // which GearedPlants reads as no override.
            _dm.DeltaKa = 0;
            // Max of Ka
            double[] DeltaKaList = new double[4];
            DeltaKaList[0] = _dm.KaNorm * 2;
            DeltaKaList[1] = _dm.KaPeak * 2;
            // Ice factors count only for the "Detailed" method; otherwise these two entries are 0
            // and cannot win.
            DeltaKaList[2] = _dm.CalculationMethod == "Detailed" ? _dm.KaNorm + _dm.KaIce : 0;
            DeltaKaList[3] = _dm.CalculationMethod == "Detailed" ? _dm.KaPeak + _dm.KaIce : 0;
            // E.g. Detailed with KaNorm=1.2, KaPeak=1.5, KaIce=1.8 gives candidates 2.4, 3.0, 3.0
            // and 3.3, so DeltaKa = 3.3.
            for (int i = 0; i < 4; i++)
            {
                if (DeltaKaList[i] > _dm.DeltaKa)
                {
                    _dm.DeltaKa = DeltaKaList[i];
                }
            }
        }
        #endregion 7.2 End

        #region 7.3 Reduction factor for specified reversible torque
        /// <summary>
        /// Needs NominalTorsionStressLCF already stored on the load case, because it both
        /// multiplies and divides by it.
        /// </summary>
        public void DeltaKaSpecifiedReversibleTorque()
        {
            // The largest application factor is used, with ice included only under the "Detailed"
            // method.
            double Ka = Math.Max(_dm.KaNorm, _dm.KaPeak);
            if (_dm.CalculationMethod == "Detailed")
            {
                Ka = Math.Max(Ka, _dm.KaIce);
            }
            double crossSectionModulusTorsion = CrossSectionModulusTorsion();
            // The reverse torque enters by magnitude and uses the same 1e6 scaling as the nominal
            // stress.
            double tauTR = Math.Abs(_dm.MaxTorqueRev) * 1.0e6 / crossSectionModulusTorsion;
            // Reduces to Ka + tauTR/tauLCF, so the reverse torque adds its stress relative to the
            // forward LCF stress.
            _dm.DeltaKa = (Ka * _dm.NominalTorsionStressLCF + tauTR) / _dm.NominalTorsionStressLCF;
        }


        /// <summary>
        /// Same modulus formula as NominalTorsionStress, but built from the load case diameters.
        /// </summary>
        private double CrossSectionModulusTorsion()
        {
            double crossSectionModulusTorsion = 0;
            // A non-positive outer diameter returns 0; callers then divide by this value, so the
            // diameter must be set first.
            if (_dm.Dout > 0)
            {
                crossSectionModulusTorsion = Math.PI /
                                                    (16.0 * _dm.Dout) *
                                                    (Math.Pow(_dm.Dout, 4.0) - Math.Pow(_dm.Din, 4.0));
                return crossSectionModulusTorsion;
            }
            else
            {
                return crossSectionModulusTorsion;
            }
        }
        #endregion 7.3 End

        #region 8.3 Permissible nominal torsion stress range, Simplification
        public void DeltaTauSimplifiction()
        {
            double crossSectionModulusTorsion = CrossSectionModulusTorsion();
            // The range is taken as twice the forward torque, i.e. the torque is treated as fully
            // reversing between +T and -T.
            _dm.ActualDeltaTau = 2 * _dm.MaxTorqueFwd * 1.0e6 / crossSectionModulusTorsion;
        }
        #endregion 8.3 End

        #region 8.4 Permissible nominal torsion stress range, Reversible torque
        public void DeltaTauSpecifiedReversibleTorque()
        {
            double crossSectionModulusTorsion = CrossSectionModulusTorsion();
            // Range from maximum forward torque to the magnitude of the specified reverse torque,
            // e.g. 100 forward and -30 reverse give 130 before scaling.
            _dm.ActualDeltaTau = (_dm.MaxTorqueFwd + Math.Abs(_dm.MaxTorqueRev)) * 1.0e6 / crossSectionModulusTorsion;
        }
        #endregion 8.4 End

        #region 10 Geared plants
        /// <summary>
        /// Evaluates low- and high-cycle stresses and safety factors for geared plants from the
        /// given fatigue strengths, using values stored earlier on the load case.
        /// </summary>
        public void GearedPlants(double tauf, double sigmaf)
        {
            //reduced design stress LCF:
            double Ka = Math.Max(_dm.KaNorm, _dm.KaPeak);
            if (_dm.CalculationMethod == "Detailed")
            {
                Ka = Math.Max(Ka, _dm.KaIce);
            }
            // Design LCF stress is the largest application factor times the LCF nominal stress.
            _dm.GearedActualTauMax = Ka * _dm.NominalTorsionStressLCF;
            // Achieved safety factor is the design factor scaled by permissible over actual; e.g.
            // permissible 120, actual 100, s=1.25 gives 1.5.
            _dm.GearedActualSaftyFactorLCF = (_dm.PermissibleTauMax / _dm.GearedActualTauMax) * _dm.SaftyFactorLCF;


            //permissible stress HCF:
            _dm.PermissibleTauV = (_dm.RotatingBendingStress == 0 || sigmaf == 0) ? tauf / _dm.SaftyFactorHCF : Math.Sqrt(1.0 / (_dm.SaftyFactorHCF * _dm.SaftyFactorHCF) - _dm.RotatingBendingStress / sigmaf * (_dm.RotatingBendingStress / sigmaf)) * tauf;

            //actual stress HCF:
            _dm.GearedActualTauV = (_dm.KaNorm - 1) * _dm.NominalTorsionStressHCF;
            // Without bending the factor is permissible over actual times the design factor; with
            // bending it is 1/sqrt((tauV/tauf)^2 + (sigma/sigmaf)^2). E.g. KaNorm=1.3 and
            // tauHCF=50 give tauV=15.
            _dm.GearedActualSaftyFactorHCF = (_dm.RotatingBendingStress == 0 || sigmaf == 0) ? _dm.PermissibleTauV / _dm.GearedActualTauV * _dm.SaftyFactorHCF : 1.0 / Math.Sqrt(Math.Pow(_dm.GearedActualTauV / tauf, 2) + Math.Pow(_dm.RotatingBendingStress / sigmaf, 2));

            // A non-zero DeltaKa overwrites any ActualDeltaTau set earlier by the DeltaTau
            // methods.
            if (_dm.DeltaKa != 0)
            {
                _dm.ActualDeltaTau = _dm.DeltaKa * _dm.NominalTorsionStressLCF;
            }
        }
        #endregion 10 End

        #region 11.2 Torque and bending moment, simplified method 1
        /// <summary>
        /// Design criteria and in service inspection criteria, Simplified method 1
        /// </summary>
        public void CalculateSimplifiedCriteria1(bool SpecifiedDesignFactor)
        {
            // The torque and the bending moment below are both scaled by 1e3 so the formulas
            // receive them in the same unit.
            double torque = _dm.CommonData.Torque * 1.0e3;//N.m to N.mm

            double MbLF = _dm.RotatingBendingMoment * 1.0e3;//N.mm

            // With specified factors, a missing K1, K2 or K3 ends the method and leaves the
            // previous minimum diameters unchanged; the longitudinal-slot feature is handled by
            // the next check instead.
            if (SpecifiedDesignFactor && _dm.DesignFeature1 != "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6" &&
                (_dm.K1_Simplified == 0 || _dm.K2_Simplified == 0 || _dm.K3_Simplified == 0))
            {
                //nothing to do
                return;
            }
            // The longitudinal slot in an oil distribution shaft needs only K1 to be specified.
            if (SpecifiedDesignFactor && _dm.DesignFeature1 == "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6" && _dm.K1_Simplified == 0)
            {
                //nothing to do
                return;
            }

            // Without specified factors, the K values are filled in from the design feature before
            // the formulas use them.
            if (!SpecifiedDesignFactor)
                _dm.GetDesignFeatureFacotrsSimplified();

            // Yield is capped at 0.7*SigmaB and then at 600; e.g. SigmaY=700, SigmaB=900 gives
            // 630, then 600.
            double Sigma_BLF = _dm.CommonData.SigmaY <= 0.7 * _dm.CommonData.SigmaB ? _dm.CommonData.SigmaY : 0.7 * _dm.CommonData.SigmaB;
            Sigma_BLF = Sigma_BLF <= 600 ? Sigma_BLF : 600.0;//600 N/mm2

            // Low-cycle minimum diameter is 28*K1*(T/sigma)^(1/3), with no bending term.
            _dm.DminLowCycle_Simplified = 28.0 * _dm.K1_Simplified * Math.Pow(torque / Sigma_BLF, 1.0 / 3.0);
            // The bending-to-torque ratio enters squared under a sixth root, so e.g. MbLF/T = 0.5
            // with K3 = 1 raises the diameter by 1.25^(1/6), about 3.8%.
            _dm.DminHighCycle_Simplified = 17.5 * _dm.K2_Simplified * Math.Pow(torque / (0.32 * Sigma_BLF + 70), 1.0 / 3.0) * Math.Pow(1 + _dm.K3_Simplified * Math.Pow(MbLF / torque, 2), 1.0 / 6.0);
        }
        #endregion 11.2 End

        #region 11.3 Torque and bending moment, simplified method 2
        /// <summary>
        /// Design criteria and in service inspection criteria, Simplified method 2
        /// </summary>
        public void CalculateSimplifiedCriteria2(bool SpecifiedDesignFactor)
        {
            // Unlike method 1, method 2 caps yield at 600 only, without the 0.7*SigmaB limit.
            double torque = _dm.CommonData.Torque * 1.0e3;//N.m to N.mm

            double MbLF = _dm.RotatingBendingMoment * 1.0e3;//N.mm


            // Method 2 needs K1 and K3, because its high-cycle formula has no K2. A keyless
            // shrink-fit edge uses the method 1 formulas and so also needs K2.
            if (SpecifiedDesignFactor &&
                (_dm.K1_Simplified == 0 || _dm.K3_Simplified == 0 ||
                 (_dm.DesignFeature2 == "Shrink fit edge,keyless" && _dm.K2_Simplified == 0)))
            {
                //nothing to do
                return;
            }

            // The factors are loaded before both formula sets, including the keyless shrink-fit
            // override below.
            if (!SpecifiedDesignFactor)
                _dm.GetDesignFeatureFacotrsSimplified();

            //600 N/mm2
            double Sigma_BLF = _dm.CommonData.SigmaY <= 600 ? _dm.CommonData.SigmaY : 600.0;

            // The low-cycle diameter here includes a fixed bending term, with the ratio weighted
            // by 4/3, in addition to K1.
            _dm.DminLowCycle_Simplified = 28.0 * _dm.K1_Simplified * Math.Pow(torque / Sigma_BLF, 1.0 / 3.0) * Math.Pow(1 + 4.0 / 3.0 * Math.Pow(MbLF / torque, 2), 1.0 / 6.0);

            // The high-cycle diameter depends only on torque and bending, and not on material
            // strength or K2.
            _dm.DminHighCycle_Simplified = 4.0 * Math.Pow(torque, 1.0 / 3.0) * Math.Pow(1 + _dm.K3_Simplified * Math.Pow(MbLF / torque, 2), 1.0 / 6.0);


            // A keyless shrink-fit edge replaces both diameters computed above with the method 1
            // formulas, using the capped yield of this method.
            if (_dm.DesignFeature2 == "Shrink fit edge,keyless")
            {
                if (!SpecifiedDesignFactor)
                    _dm.GetDesignFeatureFacotrsSimplified();
                _dm.DminLowCycle_Simplified = 28.0 * _dm.K1_Simplified * Math.Pow(torque / Sigma_BLF, 1.0 / 3.0);

                _dm.DminHighCycle_Simplified = 17.5 * _dm.K2_Simplified * Math.Pow(torque / (0.32 * Sigma_BLF + 70), 1.0 / 3.0) * Math.Pow(1 + _dm.K3_Simplified * Math.Pow(MbLF / torque, 2), 1.0 / 6.0);
            }
        }
        #endregion 11.3 End

        #region 12.3.1 Design criterion, unknown shaftsimplified method 2
        /// <summary>
        /// Checks an unknown shaft by a simplified method. It computes a minimum diameter, a size
        /// factor, permissible torsion stress per speed ratio, and the first-case stress and torque
        /// ranks, all returned through parameters.
        /// </summary>
        public void CalculateSimplifiedCriteria3(double Dout, double Din, double Torque,
            double StochasticBendingStress, double SigmaB, bool ChkFfactor,
            double Power, double Speed, List<double> SpeedCaseRatio,
            string ShaftType, string DesignFeature, string MaterialTypeSimple,
            out double StressRank, out double TorqueRank, ref double K_Simplified, ref double CK_Simplified,
            double F_Simplified, out double DminDirectCoupled_Simplified,
            out double CD_Simplified, out List<double> ListTauC_Simplified, out List<double> ListTauT_Simplified, bool SpecifiedDesignFactor)
        {
            // Every output is reset first, so a skipped calculation returns empty lists and zeros,
            // while K and CK keep the values the caller passed.
            ListTauC_Simplified = new List<double>();
            ListTauT_Simplified = new List<double>();
            StressRank = TorqueRank = 0;
            DminDirectCoupled_Simplified = 0;
            CD_Simplified = 0;

            double NominalTorsionStressHCF, NominalTorsionStressLCF, crossSectionModulus_torsion;
            NominalTorsionStress(Dout, Din, Torque, StochasticBendingStress,
               out NominalTorsionStressHCF, out NominalTorsionStressLCF, out crossSectionModulus_torsion);

            // With specified factors, a zero K or CK skips all of the work below.
            if (SpecifiedDesignFactor && (CK_Simplified == 0 || K_Simplified == 0))
            {
                //nothing to do
                ; ;
            }
            else
            {
                if (!SpecifiedDesignFactor)
                {
                    #region Get Design factors
                    // Only listed shaft-type and feature pairs assign factors; any other pair
                    // keeps the incoming ref values.
                    switch (ShaftType)
                    {
                        case "Intermediate shafts":
                        case "Propeller shafts (fwd of inboard seal)":
                            switch (DesignFeature)
                            {
                                case "Integral coupling flange and straight sections":
                                    K_Simplified = 1;
                                    CK_Simplified = 1;
                                    break;
                                case "Shrink fit coupling":
                                    K_Simplified = 1;
                                    CK_Simplified = 1;
                                    break;
                                case "Keyway, tapered connection":
                                    K_Simplified = 1.1;
                                    CK_Simplified = 0.6;
                                    break;
                                case "Keyway, cylindrical connection":
                                    K_Simplified = 1.1;
                                    CK_Simplified = 0.45;
                                    break;
                                case "Radial hole":
                                    K_Simplified = 1.1;
                                    CK_Simplified = 0.5;
                                    break;
                                case "Longitudinal slot":
                                    K_Simplified = 1.2;
                                    CK_Simplified = 0.3;
                                    break;
                            }
                            break;
                        case "Thrust shafts external to engines":
                            switch (DesignFeature)
                            {
                                case "On both sides of thrust collar":
                                    K_Simplified = 1.1;
                                    CK_Simplified = 0.85;
                                    break;
                                case "In way of bearing when a roller bearing is used":
                                    K_Simplified = 1.1;
                                    CK_Simplified = 0.85;
                                    break;
                            }
                            break;
                        case "Propeller shafts (aft of inboard seal)":
                            switch (DesignFeature)
                            {
                                case "Flange mounted or keyless taper fitted propellers":
                                    K_Simplified = 1.22;
                                    CK_Simplified = 0.55;
                                    break;
                                case "Key fitted propellers":
                                    K_Simplified = 1.26;
                                    CK_Simplified = 0.55;
                                    break;
                                case "Between forward end of aft most bearing and forward stern tube seal":
                                    K_Simplified = 1.15;
                                    CK_Simplified = 0.8;
                                    break;
                            }
                            break;
                    }
                    #endregion
                }


                double Sigma_B = SigmaB;
                double Sigma_BC = SigmaB;
                // Non-propeller shafts cap SigmaB at 760 and 600 for C or C-Mn steels and at 800
                // for alloy steels; other materials stay uncapped.
                if (MaterialTypeSimple == "C or C-Mn steels" &&
                    ShaftType != "Propeller shafts (aft of inboard seal)" &&
                    ShaftType != "Propeller shafts (fwd of inboard seal)")
                {
                    Sigma_B = SigmaB <= 760 ? SigmaB : 760;
                    Sigma_BC = SigmaB <= 600 ? SigmaB : 600;
                }
                else if (MaterialTypeSimple == "Alloy steels" &&
                    ShaftType != "Propeller shafts (aft of inboard seal)" &&
                    ShaftType != "Propeller shafts (fwd of inboard seal)")
                {
                    Sigma_B = SigmaB <= 800 ? SigmaB : 800;
                    Sigma_BC = SigmaB <= 800 ? SigmaB : 800;
                }
                else if (ShaftType == "Propeller shafts (aft of inboard seal)" ||
                    ShaftType == "Propeller shafts (fwd of inboard seal)")
                {
                    // Propeller shafts cap both values at 600 whatever the material, since the
                    // first two branches exclude them.
                    Sigma_B = SigmaB <= 600 ? SigmaB : 600;
                    Sigma_BC = SigmaB <= 600 ? SigmaB : 600;
                }

                //Step2
                DminDirectCoupled_Simplified = F_Simplified * K_Simplified
                    * Math.Pow((Power / Speed) * (1 / (1 - Math.Pow(Din / Dout, 4))) * (560 / (Sigma_B + 160)), 1 / 3.0);


                //Step3
                double DValue = 0.35 + 0.93 * Math.Pow(Dout, -0.2);
                // Size factor 0.35 + 0.93*d^-0.2; e.g. d=100 gives 0.35 + 0.93*0.398, about 0.72.
                CD_Simplified = DValue;
                double TauC_i = 0, TauT_i = 0;
                // Each speed ratio adds one permissible stress entry, in the order of the input
                // list.
                foreach (double SpeedRatio in SpeedCaseRatio)
                {
                    // At a ratio of 0.9, 3 - 2*0.81 = 1.38, so the cap keeps the curve continuous
                    // and flat above 0.9.
                    if (SpeedRatio >= 0.9)
                    {
                        TauC_i = ((Sigma_BC + 160) / 18) * (CK_Simplified) * DValue * 1.38;
                    }
                    else
                    {
                        // E.g. SigmaBC=600, CK=1, CD=0.72 at ratio 0.5 gives (760/18)*0.72*2.5,
                        // about 76.0.
                        TauC_i = ((Sigma_BC + 160) / 18) * (CK_Simplified) * DValue * (3 - 2 * SpeedRatio * SpeedRatio);
                    }

                    ListTauC_Simplified.Add(TauC_i);
                    // Transient stress is produced only for ratios up to 0.8, so this list can be
                    // shorter than the first and its indices need not match it.
                    if (SpeedRatio <= 0.8)
                    {
                        // E.g. the 76.0 above with CK=1 gives 1.7*76.0, about 129.2.
                        TauT_i = 1.7 * TauC_i / Math.Sqrt(CK_Simplified);
                        ListTauT_Simplified.Add(TauT_i);
                    }
                }


                //Step4
                if (ListTauT_Simplified.Count != 0 && ListTauC_Simplified.Count != 0)
                {
                    // Only the first entry of each list is compared, not the whole lists.
                    StressRank = Math.Max(ListTauT_Simplified[0], ListTauC_Simplified[0]);
                    // The 1e-6 reverses the 1e6 torque scaling in NominalTorsionStress, turning
                    // the stress back into a torque.
                    TorqueRank = StressRank * crossSectionModulus_torsion * 1e-6;
                }

            }
        }
        #endregion 12.3.1 End

        /// <summary>
        /// Rebuilds the warning list for the current notch type and geometry; each notch type adds
        /// only its own messages.
        /// </summary>
        public void ShowNotchWarning()
        {
            // Clearing first keeps warnings from an earlier call from staying in the list.
            _dm.ListNotchWarning.Clear();

            //Fillet
            if (_dm.NotchType == "Fillet")
            {
                //Din
                if (_dm.Din >= 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("Fillet: The inner diameter is out of range (Di is greater than 0.5 x d)");
                }

                //Flange
                if (_dm.NotchTypeInformation == "Flange Fillet")
                {
                    if (_dm.RotatingBendingStress == 0)//Main Stress
                    {
                        // Pure torsion uses the lower thickness limit d/(4(1+2r/d)^2); e.g. d=400,
                        // r=20 gives 400/4.84, about 82.6.
                        if (_dm.T < _dm.Dout / (4 * Math.Pow(1 + 2 * _dm.R / _dm.Dout, 2)))
                        {
                            _dm.ListNotchWarning.Add("Flange: Flange thickness out of range (ref. Rules Pt.4 Ch.4 Sec.1 B302)");
                        }
                    }
                    else //Stress concentration
                    {
                        // With bending the limit is d/(3(1+2r/d)^2), stricter; the same d=400,
                        // r=20 gives about 110.2.
                        if (_dm.T < _dm.Dout / (3 * Math.Pow(1 + 2 * _dm.R / _dm.Dout, 2)))
                        {
                            _dm.ListNotchWarning.Add("Flange: Flange thickness out of range (ref. Rules Pt.4 Ch.4 Sec.1 B302)");
                        }
                    }
                    //(r+t)/d
                    if ((_dm.R + _dm.T) / _dm.Dout < 0.35)
                    {
                        _dm.ListNotchWarning.Add("Fillet: AlfaT is slightly increased as (r+t)/d < 0,35");
                    }
                }

                //Multiradii
                if (_dm.NotchTypeInformation == "Multiradii Transition")
                {
                    _dm.ListNotchWarning.Add("Multiradii transitions with flange thickness t >= 0.2 d will have AlfaT=1.05 and AlfaB=1.1 See Class Note 41.4 Multiradii transitions");
                    // The multiradii note is always added; the range warning only when t/d < 0.2.
                    if (_dm.T / _dm.Dout < 0.2)
                    {
                        _dm.ListNotchWarning.Add("Fillet: Flange thickness is out of range (t is smaller than 0.2 x d)");
                    }
                }
            }

            //For Slot
            if (_dm.NotchType == "Longitudinal Slot")
            {
                // Three notes are joined with carriage returns into a single list entry.
                _dm.ListNotchWarning.Add("Slot: The formula is valid for outlets each 180 degrees or 120 degrees (i.e. 2 or 3 outlets respectively)." + "\r" +
                "Slot: The formula is valid for slots with semicircular ends, i.e. r=e/2. A multi-radii end can reduce the local stress." + "\r" +
                "Slot: The formula is valid for no edge rounding (except chamfering), as any edge rounding increases SCF slightly.");
                //Din
                if (_dm.Din == 0)//if Din==0
                {
                    _dm.ListNotchWarning.Add("Slot: The inner diameter is zero");
                }
                //l<e
                if (_dm.L < _dm.E)
                {
                    _dm.ListNotchWarning.Add("Slot: The slot length is less than the width (l < e)");
                }
            }

            //For Keyways
            if (_dm.NotchType == "Keyways")
            {
                //Din
                if (_dm.Din > 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("Keyway:For hollow shafts with inner diameter greater than 0.5d,the increase of nominal stresses due to the keyways has to be considered");
                }
                //Semi-circular end
                if (_dm.NotchTypeInformation == "Semicircular end")
                {
                    //r/d
                    if (_dm.R < 0.006 * _dm.Dout)
                    {
                        // Any radius below 0.006*d also passes the next check, so both warnings
                        // are added.
                        _dm.ListNotchWarning.Add("Keyway: For r/d<0.006 the calculated AlfaB will be too high.");
                    }
                    if (_dm.R < 0.0075 * _dm.Dout)
                    {
                        _dm.ListNotchWarning.Add("Keyway: For r/d<0.0075 the calculated AlfaT will be too high.");
                    }
                }
                //Sledrunner end
                if (_dm.NotchTypeInformation == "Sledrunner end")
                {
                    if (_dm.R < 0.0075 * _dm.Dout)
                    {
                        _dm.ListNotchWarning.Add("Keyway: For r/d<0.0075 the calculated AlfaT will be too high.");
                    }
                }

            }
            //For U-notch
            if (_dm.NotchType == "U-Notch")
            {
                //Din
                if (_dm.Din > 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("U-notch: The inner diameter is out of range (Di is greater than 0.5 x d)");
                }
            }

            //For Step With Undercut
            if (_dm.NotchType == "Step With Undercut")
            {
                //Din
                if (_dm.Din > 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("Step: The inner diameter is out of range (Di is greater than 0.5 x d)");
                }
            }

            //For Shrink Fits
            if (_dm.NotchType == "Shrink Fits")
            {
                _dm.ListNotchWarning.Add("These notch factors also contain the influence of typical surface roughness and size influence. "
                    + "Hence the surface roughness terms and size influence term in the " + "component influence factors are to be disregarded");
                if (_dm.NotchTypeInformation == "With two keyway")
                {
                    _dm.ListNotchWarning.Add("Two keyways:The calculated influence factors has been increased by 15%");
                }
                if (_dm.NotchTypeInformation == "With relief")
                {
                    _dm.ListNotchWarning.Add("With relief:The stress concentration may be considerably reduced,even close to "
                         + "unity if d=1.1d1 and r=2(d-d1) and axial overshooot near zero but not less than zero.");
                }
            }

            //For Radial Holes
            if (_dm.NotchType == "Radial Holes")
            {
                //Din
                if (_dm.Din > 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("Radial hole: The inner diameter is out of range (Di is greater than 0.5 x d)");
                }
                if (_dm.Dh > 0.5 * _dm.Dout)
                {
                    _dm.ListNotchWarning.Add("Radial hole : Hole diameter out of range, Dh>0.2 x D");
                }
                if (_dm.NotchTypeInformation == "Eccentric axial bore")
                {
                    // Only the eccentric axial bore variant checks kec.
                    if (_dm.Kec > 0.85)
                        _dm.ListNotchWarning.Add("Radial holes: For kec > 0.85 the stress concentration will be specially considered");
                }
            }

            //for Splines
            if (_dm.NotchType == "Splines")
            {
                _dm.ListNotchWarning.Add("These notch factors also contain the influence of typical surface roughness and size influence. "
                    + "Hence the surface roughness terms and size influence term in the " + "component influence factors are to be disregarded");
                if (_dm.NotchTypeInformation != "Involute spline")
                {
                    _dm.ListNotchWarning.Add("Spline:Higher notch factors apply 10% due to non-involute splines");
                }
            }
        }

    }
}
