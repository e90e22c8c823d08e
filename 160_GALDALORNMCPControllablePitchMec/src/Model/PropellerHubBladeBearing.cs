/*
 * Computes bearing pressures, stresses and fatigue results for the blade carrier bearing of a
 * controllable pitch propeller hub, reading geometry and loads from the shared base-class inputs
 * and writing every result into OutPut. Execute runs the steps in a fixed order, because each step
 * reads OutPut fields or fatigue-model factors that an earlier step wrote. The main-class chain
 * goes from pressure to shear and bending stress, then to equivalent stress, then to high-cycle
 * amplitude and mean stress and the notch factor, and ends in a FatigueStrength run. For ice
 * classes other than NoIceClass and IceC, a second chain repeats this for the Ff, Fb and Fex load
 * cases and ends in a CumulativeFatigue run. Both fatigue runs configure and overwrite the same
 * Model.FatigueModelBlc object.
 */
#region

using System;
using GALDALOR.NMCP.Common.Core;

#endregion

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// The Blade Carrier Bearing.
    /// </summary>
    public class PropellerHubBladeBearing : SolverBase
    {
        /// <summary>
        /// Load factor used in both high-cycle pressure terms: 0.82 for a tunnel thruster and 0.7
        /// otherwise, so a tunnel thruster gets 0.82/0.7 ≈ 1.17 times the dynamic pressure for the
        /// same loads.
        /// </summary>
        private readonly double _rBlLoad;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropellerHubBladeBearing"/> class.
        /// </summary>
        public PropellerHubBladeBearing(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData)
        {
            // tunnel thruster
            _rBlLoad = Model.IsTunnelThruster ? 0.82 : 0.7;
        }

        /// <summary>
        /// Excecute
        /// </summary>
        public override void Execute()
        {
            ////
            //// Blade nominal load blade cariier bearing;
            ////

            // The average value of the maximum values of the mean pressure in the forward half of the bearing, FBL max. [N/mm2].
            Prblcmax();

            // Blade carrier bearing stress, SigmaBLC max
            Pbblcmaxmax();
            // Taublcmax and Sigmabblcmax both read Pbblcmaxmax and Pbblcmaxmax_FEM, so they must
            // follow Pbblcmaxmax.
            Taublcmax();
            Sigmabblcmax();
            // Beta has to be settled before Sigmaeblcmax and Ktblc read it, and before the
            // ice-class equivalent stresses that also use it.
            DefaultBetaBlc();
            Sigmaeblcmax();

            // High-cycle chain: each mean or amplitude pressure feeds the stress after it, and
            // Ktblc sets Alpha before the fatigue run uses the fatigue model.
            PbblcmaxaHC();
            SigmapblcaHC();
            PbblcmaxmHC();
            SigmabblcmHC();
            Ktblc();
            // fatigue calculation
            CalculateFatigueMainClass();

            // Ice-class checks are skipped for NoIceClass and IceC. Every other ice class runs the
            // full chain below.
            if (Model.IceClass != IceClassEnum.NoIceClass &&
                Model.IceClass != IceClassEnum.IceC)
            {
                PrbblcFf();
                PrbblcFb();
                PrblcFex();

                // PbblcmaxFf must run before TaublcFb and SigmabblcFb, because those read
                // PbblcmaxIceLoad_FEM, which only PbblcmaxFf writes.
                PbblcmaxFf();
                PbblcmaxFb();
                PbblcmaxFex();

                TaublcFf();
                TaublcFb();
                TaublcFex();

                SigmabblcFf();
                SigmabblcFb();
                SigmabblcFex();

                SigmaeblcFf();
                SigmaeblcFb();
                SigmaeblcFex();

                // The amplitude uses the *_SfIceDyn pressures from the Ff and Fb steps above, and
                // the mean uses Pbblchydrice, so these three must follow the pressure steps.
                SigmabblcaIce();
                Pbblchydrice();
                SigmabblcmIce();

                // Runs last because it loads SigmabblcaIce and SigmabblcmIce into the shared
                // fatigue model.
                CalcualteFatigueIceClass();
            }
        }

        #region methods

        #region prblcmax

        /// <summary>
        /// Computes OutPut.Prbblcmax as the largest radial force on the bearing spread over Dblci
        /// and Tblc. It calls FrbCrankPinDriving four times, once for each combination of mean
        /// crank-pin force sign and blade-load direction, and keeps the output lFrL from each call.
        /// </summary>
        private void Prblcmax()
        {
            // Converts PhiMcr from radians to degrees and flips it by 180 when the pin is not near
            // the leading edge, e.g. PhiMcr 0.5236 gives 30 or 210.
            var phiAng = CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? PhiMcr*180d/Math.PI : 180d + PhiMcr*180d/Math.PI;

            // Effective lever arm: Rcrp·cos(phi)/1000 for a pin fixed in the crank disk, otherwise
            // Rcrp/(1000·cos(phi)). For Rcrp 100 and phi 30 these give 0.0866 and 0.1155. Abs
            // keeps both positive.
            var rCrankPin = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? Math.Abs(Rcrp*Math.Cos(phiAng*Math.PI/180d)/1000d)
                : Math.Abs(Rcrp/(1000d*Math.Cos(phiAng*Math.PI/180d)));

            // xB, mu and alpFrlPathMeas are shared by all four solver calls. Only the forces, the
            // blade-load angle and the blade-load sign change between calls.
            var xB = Dblci;
            var mu = Mublc;
            // For a fixed pin the measuring angle is 0 or 180 depending on pin position, while
            // other pin types measure along phiAng itself.
            var alpFrlPathMeas = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk
                ? CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge ? 0d : 180d
                : phiAng;

            // positive Fbmcr
            var frcmCrankPinAheadH = OutPut.QcrPinMeanMcr;
            // Crank-pin moment divided by lever arm gives the force passed to the solver. It
            // carries the sign of QcrPinMeanMcr.
            var phiMax = frcmCrankPinAheadH/rCrankPin;
            var fBclPHi = OutPut.QfrbMax;
            var frlAlpFblPHi = OutPut.AlphaFblMax;
            // First case: positive mean crank-pin force with negated FblMax at angle AlphaFblMax.
            var frlFbmcrPHi = -OutPut.FblMax;

            // Only lFrL is used after each call. The other outputs are required by the signature
            // and are overwritten each time.
            double mldkCrank, tetaPHip, fKP, fPK, lFrL, lFrH,lFrL1,lFrH1;
            ControllablePitchMechanismUtilities.FrbCrankPinDriving(
                frcmCrankPinAheadH, // input
                phiMax, // input
                frlFbmcrPHi, // input - frlFbmcrP
                phiAng, // input - phiAng
                xB, // input - xB
                mu, // input - mu
                fBclPHi, // input - fBclP
                frlAlpFblPHi, // input - frlAlpFblP
                alpFrlPathMeas, // input - FrlAlpPathMeas
                out mldkCrank, // frlmldk
                out tetaPHip, // out - tetaPHip
                out lFrL, // out-frllL
                out lFrH, // out - frllH
                out fKP, // out - fKP
                out fPK, // out - fPK
                out lFrL1,
                out lFrH1,
                1e-8);

            // Maximum value of frl pos Fbmcr
            var fRlPosFbmcrPv = lFrL;

            // positive Fbmcr
            var frcmCrankPinAheadP = OutPut.QcrPinMeanMcr;
            // Second case: the same forces as the first, but with the blade-load angle rotated by
            // 180.
            phiMax = frcmCrankPinAheadP/rCrankPin;
            fBclPHi = OutPut.QfrbMax;
            frlAlpFblPHi = 180d + OutPut.AlphaFblMax;
            frlFbmcrPHi = -OutPut.FblMax;

            ControllablePitchMechanismUtilities.FrbCrankPinDriving(
                frcmCrankPinAheadP, // input
                phiMax, // input
                frlFbmcrPHi, // input - frlFbmcrP
                phiAng, // input - phiAng
                xB, // input - xB
                mu, // input - mu
                fBclPHi, // input - fBclP
                frlAlpFblPHi, // input - frlAlpFblP
                alpFrlPathMeas, // input - FrlAlpPathMeas
                out mldkCrank, // frlmldk
                out tetaPHip, // out - tetaPHip
                out lFrL, // out-frllL
                out lFrH, // out - frllH
                out fKP, // out - fKP
                out fPK, // out - fPK
                out lFrL1,
                out lFrH1,
                1e-10);

            // Maximum value of frl pos Fbmcr
            var fRlPosFbmcrNgPHi = lFrL;

            // negative Fbmcr
            var frcmCrankPinAheadN = -OutPut.QcrPinMeanMcr;
            // Third case: the crank-pin force is negated and FblMax enters with its own sign, at
            // angle AlphaFblMax.
            phiMax = frcmCrankPinAheadN/rCrankPin;
            fBclPHi = OutPut.QfrbMax;
            frlAlpFblPHi = OutPut.AlphaFblMax ;
            frlFbmcrPHi = OutPut.FblMax;

            ControllablePitchMechanismUtilities.FrbCrankPinDriving(
                frcmCrankPinAheadN, // input
                phiMax, // input
                frlFbmcrPHi, // input - frlFbmcrP
                phiAng, // input - phiAng
                xB, // input - xB
                mu, // input - mu
                fBclPHi, // input - fBclP
                frlAlpFblPHi, // input - frlAlpFblP
                alpFrlPathMeas, // input - FrlAlpPathMeas
                out mldkCrank, // frlmldk
                out tetaPHip, // out - tetaPHip
                out lFrL, // out-frllL
                out lFrH, // out - frllH
                out fKP, // out - fKP
                out fPK, // out - fPK
                out lFrL1,
                out lFrH1,
                1e-10);

            // Maximum value of frl neg Fbmcr
            var fRlNgFbmcrPv = lFrL;

            // negative Fbmcr
            var frcmCrankPinAheadnN = -OutPut.QcrPinMeanMcr;
            // Fourth case: negated crank-pin force and positive FblMax, with the angle rotated by
            // 180.
            phiMax = frcmCrankPinAheadnN/rCrankPin;
            fBclPHi = OutPut.QfrbMax;
            frlAlpFblPHi = OutPut.AlphaFblMax+ 180d;
            frlFbmcrPHi = OutPut.FblMax;

            ControllablePitchMechanismUtilities.FrbCrankPinDriving(
                frcmCrankPinAheadnN, // input
                phiMax, // input
                frlFbmcrPHi, // input - frlFbmcrP
                phiAng, // input - phiAng
                xB, // input - xB
                mu, // input - mu
                fBclPHi, // input - fBclP
                frlAlpFblPHi, // input - frlAlpFblP
                alpFrlPathMeas, // input - FrlAlpPathMeas
                out mldkCrank, // frlmldk
                out tetaPHip, // out - tetaPHip
                out lFrL, // out-frllL
                out lFrH, // out - frllH
                out fKP, // out - fKP
                out fPK, // out - fPK
                out lFrL1,
                out lFrH1,
                1e-10);

            // Maximum value of frl neg Fbmcr
            var fRlNgFbmcrNgPHi = lFrL;

            // Takes the largest signed lFrL of the four cases.
            var maxFlrTem = Math.Max(fRlPosFbmcrPv, fRlPosFbmcrNgPHi);
            maxFlrTem = Math.Max(fRlNgFbmcrPv, maxFlrTem);
            // FblMax joins the comparison in the next step, so the result is never below the blade
            // load itself.
            maxFlrTem = Math.Max(maxFlrTem, fRlNgFbmcrNgPHi);

            // FBclP F(W)max Force due to hydrodynamc blade loads.FBL max
            maxFlrTem = Math.Max(maxFlrTem, OutPut.FblMax);

            // Prbblc MAX
            OutPut.Prbblcmax = 4d*Math.Abs(maxFlrTem)*1000d/(Math.PI*Dblci*Tblc);
        }

        #endregion

        #region pbblcmaxmax

        /// <summary>
        /// Bearing pressure as a Cfrratio-scaled sum of a direct term (FblCentr over π·Bblc·Dblc)
        /// and a moment term (MbBlFlangeMax over π·Bblc·Dblc²/4), with scale factors 1000 and 1e6
        /// on the two terms.
        /// </summary>
        private void Pbblcmaxmax()
        {
            var cFrrt = OutPut.CfrratioMax;
            var fint = OutPut.FblCentr;
            var mblf = OutPut.MbBlFlangeMax;
            // When FEM static stress is enabled, the FEM pressure is stored separately. The
            // analytic pressure below is still always computed, so both results are available.
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.Pbblcmaxmax_FEM =Model.MaxPressureMaxHydBblcFem;
            }

            OutPut.Pbblcmaxmax = cFrrt*
                                 (fint*1000d/(Math.PI*Bblc*Dblc) + mblf*1e6/(Math.PI*Bblc*Dblc*Dblc/4d));
        }

        #endregion

        #region taublcmax

        /// <summary>
        /// Shear stress equals pressure times Bblc/Tblc, e.g. p 10, Bblc 30, Tblc 50 gives 6.
        /// </summary>
        private void Taublcmax()
        {
            // The FEM shear stress is derived only when the FEM flag is set. Otherwise
            // Taublcmax_FEM is left as it was.
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.Taublcmax_FEM = OutPut.Pbblcmaxmax_FEM*Bblc/Tblc;
            }

            OutPut.Taublcmax = OutPut.Pbblcmaxmax*Bblc/Tblc;
        }

        #endregion

        #region sigmabblcmax

        /// <summary>
        /// Bending stress equals 3·p·Bblc²/Tblc², e.g. p 10, Bblc 30, Tblc 50 gives 10·900·3/2500 =
        /// 10.8.
        /// </summary>
        private void Sigmabblcmax()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.Sigmabblcmax_FEM = OutPut.Pbblcmaxmax_FEM*Bblc*Bblc*3d/(Tblc*Tblc);
            }
            OutPut.Sigmabblcmax = OutPut.Pbblcmaxmax*Bblc*Bblc*3d/(Tblc*Tblc);
        }

        #endregion

        #region sigmaeblcmax

        /// <summary>
        /// Publishes 1.20 as the default Beta and copies it into Beta only when the fatigue model
        /// uses default values. A user-set Beta is kept otherwise.
        /// </summary>
        private void DefaultBetaBlc()
        {
            // Stress intensity factor on hub side
            double beta = 1.20;

            Model.FatigueModelBlc.BetaDefault = beta;
            if (Model.FatigueModelBlc.UseDefaultValue)
            {
                Model.FatigueModelBlc.Beta = beta;
                Model.FatigueModelBlc.NotifyPropertyChanged(() => Model.FatigueModelBlc.Beta);
            }

            Model.FatigueModelBlc.Beta = Model.FatigueModelBlc.Beta; // reeval notchfactor
        }

        /// <summary>
        /// Equivalent stress is sqrt((Beta·sigma)² + 3·tau²). With Beta 1.2, sigma 10.8 and tau 6
        /// this gives sqrt(167.96 + 108) ≈ 16.6.
        /// </summary>
        private void Sigmaeblcmax()
        {
            var term1 = Math.Pow(Model.FatigueModelBlc.Beta*OutPut.Sigmabblcmax, 2d);
            var term2 = 3d*Math.Pow(OutPut.Taublcmax, 2d);
            OutPut.Sigmaeblcmax = Math.Sqrt(term1 + term2);

            // The FEM equivalent stress is computed only when either FEM component is positive.
            // Otherwise SigmaeblcmaxFem keeps its previous value.
            if (OutPut.Sigmabblcmax_FEM > 0d ||
                OutPut.Taublcmax_FEM > 0d)
            {
                term1 = Math.Pow(Model.FatigueModelBlc.Beta*OutPut.Sigmabblcmax_FEM, 2d);
                term2 = 3d*Math.Pow(OutPut.Taublcmax_FEM, 2d);
                OutPut.SigmaeblcmaxFem = Math.Sqrt(term1 + term2);
            }
        }

        #endregion

        #region High Cycle Fatigue Dynamic

        /// <summary>
        /// Amplitude pressure from the mean blade load: Mt·_rBlLoad·Dp/2·FblMean·SfHCdyn over
        /// π/4·Bblc·Dblc², scaled by 1e6. Unlike the static pressure, no Cfrratio factor is
        /// applied.
        /// </summary>
        private void PbblcmaxaHC()
        {
            OutPut.PbblcmaxaHC = (Mt*_rBlLoad*Dp/2d*OutPut.FblMean*SfHCdyn*1e6)/(Math.PI/4d*Bblc*(Dblc*Dblc));
        }

        /// <summary>
        /// B²/(T²/3) equals the 3·B²/T² bending factor used for the static stresses. The FEM
        /// nominal amplitude replaces the analytic value when dynamic FEM stress is enabled.
        /// </summary>
        private void SigmapblcaHC()
        {
            OutPut.SigmapblcaHC = Model.UseStressFromFemForDynamicBladeLoadsBblc
                                      ? Model.NominalStressAmpDynBblcFem
                                      : OutPut.PbblcmaxaHC*Bblc*Bblc/(Tblc*Tblc/3d);
        }

        /// <summary>
        /// Mean pressure from a direct term and a moment term like Pbblcmaxmax, but using FblCentr,
        /// the mean blade load with _rBlLoad and Dp/2, and Cfrratio instead of CfrratioMax. Mt and
        /// SfHCdyn are not applied here.
        /// </summary>
        private void PbblcmaxmHC()
        {
            // 1
            var ht1 = OutPut.FblCentr*1000d/(Math.PI*Bblc*Dblc);
            // 2
            var ht2 = _rBlLoad*Dp/2d*OutPut.FblMean*1e6/(Math.PI/4d*Bblc*(Dblc*Dblc));
            OutPut.PbblcmaxmHC = OutPut.Cfrratio*(ht1 + ht2);
        }

        /// <summary>
        /// The mean stress uses the same bending factor as the amplitude. The FEM mean stress
        /// replaces it when dynamic FEM stress is enabled.
        /// </summary>
        private void SigmabblcmHC()
        {
            OutPut.SigmabblcmHC = Model.UseStressFromFemForDynamicBladeLoadsBblc
                                      ? Model.NominalMeanStressDynBblcFem
                                      : OutPut.PbblcmaxmHC*Bblc*Bblc/(Tblc*Tblc/3d);
        }

        /// <summary>
        /// Sets the notch factor Alpha according to the notch type and derives Ktblc. Beta must
        /// already be set, so this runs after DefaultBetaBlc.
        /// </summary>
        private void Ktblc()
        {
            double alfaBlDefault;
            if (Model.NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.UshapedNotch)
            {
                // 5.2.3.2, blade carrier blade bearing, deep toroidal notch
                // alpha_ft_b = 1.0 + 0.22*{(R_f_b)/T_b }^{-0.7}
                var ht1 = 1d + 0.22*Math.Pow(Rfblc/Tblc, -0.7);
                // b
                // Figure 5-8
                var ht2 = 0.07*Math.Pow(Bblc/Tblc, -1.85);
                // With Rfblc/Tblc = 0.1 and Bblc/Tblc = 1: ht1 ≈ 2.103, ht2 = 0.07, and ht3 =
                // -0.5, giving a factor (0.1)^-0.5 ≈ 3.162.
                var ht3 = -(0.12 + 0.38*Bblc/Tblc);

                // Continuing the example: 2.103·(1 + 0.07·3.162) ≈ 2.103·1.221 ≈ 2.568.
                alfaBlDefault = ht1*(1d + ht2*Math.Pow(Rfblc/Tblc, ht3));
                Model.FatigueModelBlc.AlphaDefault = alfaBlDefault;

                if (Model.FatigueModelBlc.UseDefaultValue)
                {
                    Model.FatigueModelBlc.Alpha = Model.FatigueModelBlc.AlphaDefault;
                    Model.FatigueModelBlc.NotifyPropertyChanged(() => Model.FatigueModelBlc.Alpha);
                }
            }
            else if (Model.NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.ShoulderFillet)
            {
                // 5.2.3.2, blade carrier blade bearing, conical shoulder with fillet
                // alpha_ft_b = 1.0 + 0.23*(R_f_b/Tcb_c)^-0.5
                var ht4 = 1d + 0.23*Math.Pow(Rfblc/Tblc, -0.5);

                // b
                // Figure 5-8
                var ht5 = 0.07*Math.Pow(Bblc/Tblc, -1.85);
                // This correction is the same as for the U-shaped notch. Only the leading term
                // differs, e.g. 1 + 0.23·0.1^-0.5 ≈ 1.727, giving Alpha ≈ 2.11.
                var ht6 = -(0.12 + 0.38*Bblc/Tblc);

                alfaBlDefault = ht4*(1d + ht5*Math.Pow(Rfblc/Tblc, ht6));

                Model.FatigueModelBlc.AlphaDefault = alfaBlDefault;

                if (Model.FatigueModelBlc.UseDefaultValue)
                {
                    Model.FatigueModelBlc.Alpha = Model.FatigueModelBlc.AlphaDefault;
                    Model.FatigueModelBlc.NotifyPropertyChanged(() => Model.FatigueModelBlc.Alpha);
                }
            }
            else if (Model.NotchTypeBladeCarrier == NotchTypeForGeometricalStressEnum.Other)
            {
                // For Other, the user-supplied AlphaBlc is copied into both AlphaDefault and Alpha
                // even when UseDefaultValue is false. A notch type outside these three branches
                // leaves both unchanged.
                alfaBlDefault = AlphaBlc;
                // custom value
                Model.FatigueModelBlc.AlphaDefault = alfaBlDefault;
                Model.FatigueModelBlc.Alpha = alfaBlDefault;
                Model.FatigueModelBlc.NotifyPropertyChanged(() => Model.FatigueModelBlc.Alpha);
            }

            Model.FatigueModelBlc.Alpha = Model.FatigueModelBlc.Alpha; // update notchfactor

            // Fatigue
            OutPut.Ktblc = Model.UseStressFromFemForDynamicBladeLoadsBblc ? Model.LocalStressAmpDynBblcFem/Model.NominalStressAmpDynBblcFem : Model.FatigueModelBlc.Beta*Model.FatigueModelBlc.Alpha;
        }

        /// <summary>
        /// Configures the shared fatigue model for the main-class high-cycle check and stores the
        /// result in SigmaBblcHcDynAll.
        /// </summary>
        private void CalculateFatigueMainClass()
        {
            // Fatigue parameter constants.
            var frmodel = Model.FatigueModelBlc;
            // FatigueStrength receives whether the notch is outside the sealing. The same notch
            // location also selects the material type below.
            var isOutside = NotchLocationBladeCarrier == NotchLocationBladeCarrierEnum.OutsideSealing;
            var rs = new FatigueStrength(frmodel, OutPut, isOutside);

            // The shared model object is marked as main class here. The ice-class routine later
            // overwrites this.
            frmodel.IceClassType = IceClassEnum.NoIceClass; // Main Class
            frmodel.ComponentType = ComponentTypeEnum.BladeCarrierBearing;
            frmodel.NotchLocationBladeCarrier = NotchLocationBladeCarrier;

            var mattype = ControllablePitchMechanismUtilities.GetMaterialTypeHub(Model.HubMaterial,
                frmodel.NotchLocationBladeCarrier);

            // A hub material with no fatigue material type throws NmcpException. This ends Execute
            // before any ice-class step runs.
            if (mattype != null)
                frmodel.MaterialType = (MaterialTypeFatigueEnum) mattype;
            else throw new NmcpException("The propeller hub material material type is not supported in fatigue calcualtion!");

            frmodel.IsUseStressFromFem = Model.UseStressFromFemForDynamicBladeLoadsBblc;
            frmodel.SigmaMean = Model.UseStressFromFemForDynamicBladeLoadsBblc
                                    ? Model.NominalMeanStressDynBblcFem
                                    : OutPut.SigmabblcmHC;
            // Local and nominal FEM amplitudes are passed only on the FEM path. The analytic path
            // passes 0 for both.
            frmodel.SigmaLocAmp = Model.UseStressFromFemForDynamicBladeLoadsBblc ? Model.LocalStressAmpDynBblcFem : 0d;
            frmodel.SigmaNomAmp = Model.UseStressFromFemForDynamicBladeLoadsBblc
                                      ? Model.NominalStressAmpDynBblcFem
                                      : 0d;

            OutPut.SigmaBblcHcDynAll = rs.CalculateFatigue(NhcDyn, frmodel.UseDefaultValue);
        }
        #endregion
        #region PrbblcFf

        /// <summary>
        /// Radial pressure for the forward ice case uses the larger of the worst forward force and
        /// its ice-safety-factor force, over π·Dblci·Tblc, like Prbblcmax. Unlike Prbblcmax, it
        /// takes no Abs.
        /// </summary>
        private void PrbblcFf()
        {
            var fBclpFbW = Math.Max(OutPut.FrbFfWorst, OutPut.Ff_SfIceMax);
            OutPut.PrbblcFf = 4d*fBclpFbW*1000d/(Math.PI*Dblci*Tblc);
        }
        #endregion
        #region PrbblcFb

        /// <summary>
        /// Backward ice case: the same formula as PrbblcFf, using the Fb forces.
        /// </summary>
        private void PrbblcFb()
        {
            var fBclpFbW = Math.Max(OutPut.FrbFbWorst, OutPut.Fb_SfIceMax);
            OutPut.PrbblcFb = 4d*fBclpFbW*1000d/(Math.PI*Dblci*Tblc);
        }
        #endregion
        #region PrbblcFex

        /// <summary>
        /// Extreme case: the same formula, using the larger of FrbFex and Fex_SfIceFex.
        /// </summary>
        public void PrblcFex()
        {
            var fBclpFbW = Math.Max(OutPut.FrbFex, OutPut.Fex_SfIceFex);
            OutPut.PrbblcFex = 4d*fBclpFbW*1000d/(Math.PI*Dblci*Tblc);
        }
        #endregion
        #region paramPbblcmaxFf

        /// <summary>
        /// Uses FintPress in the direct term instead of FblCentr. It also writes
        /// PbblcmaxIceLoad_FEM, which the Fb shear and bending steps read.
        /// </summary>
        public void PbblcmaxFf()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.PbblcmaxIceLoad_FEM = Model.MaxPressureIceLoadBblcFem;
            }

            // Static forward ice pressure with the MbBlFlangeFf moment.
            OutPut.PbblcmaxFf = OutPut.CfrratioFf*(FintPress*1000d/(Math.PI*Bblc*Dblc) +
                                                   OutPut.MbBlFlangeFf*1e6/
                                                   (Math.PI*Bblc*Dblc*Dblc/4d));

            // A second pressure with the same CfrratioFf and direct term but the SfIceDyn moment.
            // It feeds the ice fatigue amplitude in SigmabblcaIce.
            OutPut.PbblcmaxFf_SfIceDyn = OutPut.CfrratioFf*
                                         (FintPress*1000d/(Math.PI*Bblc*Dblc) +
                                          OutPut.MbBlFlangeFf_SfIceDyn*1e6/
                                          (Math.PI*Bblc*Dblc*Dblc/4d));
        }
        #endregion
        #region PbblcmaxFb

        /// <summary>
        /// Backward case built like PbblcmaxFf, including the SfIceDyn variant, but it writes no
        /// FEM pressure.
        /// </summary>
        public void PbblcmaxFb()
        {
            OutPut.PbblcmaxFb = OutPut.CfrratioFb*(FintPress*1000d/(Math.PI*Bblc*Dblc) +
                                                   OutPut.MbBlFlangeFb*1e6/
                                                   (Math.PI*Bblc*Dblc*Dblc/4d));

            OutPut.PbblcmaxFb_SfIceDyn = OutPut.CfrratioFb*
                                         (FintPress*1000d/(Math.PI*Bblc*Dblc) +
                                          OutPut.MbBlFlangeFb_SfIceDyn*1e6/
                                          (Math.PI*Bblc*Dblc*Dblc/4d));
        }
        #endregion
        #region PbblcmaxFex

        /// <summary>
        /// Extreme case with the same structure. It has no SfIceDyn variant, and the FEM pressure
        /// comes from the blade failure load input.
        /// </summary>
        public void PbblcmaxFex()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.PbblcmaxFex_FEM = Model.MaxPressureBladeFailureLoadBblcFem;
            }

            OutPut.PbblcmaxFex = OutPut.CfrratioFex*(FintPress*1000d/(Math.PI*Bblc*Dblc) +
                                                     OutPut.MbBlFlangeFex*1e6/
                                                     (Math.PI*Bblc*Dblc*Dblc/4d));
        }
        #endregion

        #region TaublcFf

        /// <summary>
        /// Shear for the forward case. There is no FEM variant here, because the ice-load FEM shear
        /// is produced in TaublcFb.
        /// </summary>
        public void TaublcFf()
        {
            OutPut.TaublcFf = OutPut.PbblcmaxFf*Bblc/Tblc;
        }
        #endregion
        #region TaublcFb

        /// <summary>
        /// The FEM shear for ice load reuses PbblcmaxIceLoad_FEM from PbblcmaxFf.
        /// </summary>
        public void TaublcFb()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.TaublcIceLoad_FEM = OutPut.PbblcmaxIceLoad_FEM*Bblc/Tblc;
            }
            OutPut.TaublcFb = OutPut.PbblcmaxFb*Bblc/Tblc;
        }
        #endregion
        #region TaublcFex

        /// <summary>
        /// Extreme-case shear; the FEM value is taken from PbblcmaxFex_FEM.
        /// </summary>
        public void TaublcFex()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.TaublcFex_FEM = OutPut.PbblcmaxFex_FEM*Bblc/Tblc;
            }
            OutPut.TaublcFex = OutPut.PbblcmaxFex*Bblc/Tblc;
        }
        #endregion
        #region SigmabblcFf

        /// <summary>
        /// Forward-case bending with the 3·B²/T² factor and no FEM variant.
        /// </summary>
        public void SigmabblcFf()
        {
            OutPut.SigmabblcFf = OutPut.PbblcmaxFf*Bblc*Bblc*3d/(Tblc*Tblc);
        }
        #endregion
        #region SigmabblcFb

        /// <summary>
        /// The ice-load FEM bending stress is produced here from the FEM pressure that PbblcmaxFf
        /// stored.
        /// </summary>
        public void SigmabblcFb()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.SigmabblcIceLoad_FEM = OutPut.PbblcmaxIceLoad_FEM*Bblc*Bblc*3d/(Tblc*Tblc);
            }
            OutPut.SigmabblcFb = OutPut.PbblcmaxFb*Bblc*Bblc*3d/(Tblc*Tblc);
        }
        #endregion
        #region SigmabblcFex

        /// <summary>
        /// Extreme-case bending; its FEM variant uses the blade failure FEM pressure.
        /// </summary>
        public void SigmabblcFex()
        {
            if (Model.UseStressFromFemForStaticStrengthBblc)
            {
                OutPut.SigmabblcFex_FEM = OutPut.PbblcmaxFex_FEM*Bblc*Bblc*3d/(Tblc*Tblc);
            }
            OutPut.SigmabblcFex = OutPut.PbblcmaxFex*Bblc*Bblc*3d/(Tblc*Tblc);
        }
        #endregion
        #region SigmaeblcFf

        /// <summary>
        /// Equivalent stress for the forward case, sqrt((Beta·sigma)² + 3·tau²), with the Beta set
        /// earlier.
        /// </summary>
        public void SigmaeblcFf()
        {
            OutPut.SigmaeblcFf = Math.Sqrt(Math.Pow(Model.FatigueModelBlc.Beta*OutPut.SigmabblcFf, 2d) +
                                           3d*Math.Pow(OutPut.TaublcFf, 2d));
        }
        #endregion
        #region SigmaeblcFb

        /// <summary>
        /// Backward-case equivalent stress. It also carries the single ice-load FEM equivalent
        /// stress, computed only when an ice-load FEM component is positive.
        /// </summary>
        public void SigmaeblcFb()
        {
            OutPut.SigmaeblcFb = Math.Sqrt(Math.Pow(Model.FatigueModelBlc.Beta*OutPut.SigmabblcFb, 2d) +
                                               3d*Math.Pow(OutPut.TaublcFb, 2d));

            if (OutPut.SigmabblcIceLoad_FEM > 0d ||
                OutPut.TaublcIceLoad_FEM > 0d)
            {
                OutPut.SigmaeblcIceloadFem = Math.Sqrt(Math.Pow(Model.FatigueModelBlc.Beta*OutPut.SigmabblcIceLoad_FEM, 2d) +
                                               3d*Math.Pow(OutPut.TaublcIceLoad_FEM, 2d));
            }
        }
        #endregion
        #region SigmaeblcFex

        /// <summary>
        /// Extreme-case equivalent stress, with the FEM variant guarded by positive FEM components.
        /// </summary>
        public void SigmaeblcFex()
        {
            OutPut.SigmaeblcFex = Math.Sqrt(Math.Pow(Model.FatigueModelBlc.Beta*OutPut.SigmabblcFex, 2d) +
                                               3d*Math.Pow(OutPut.TaublcFex, 2d));

            if (OutPut.SigmabblcFex_FEM > 0d ||
                OutPut.TaublcFex_FEM > 0d)
            {
                OutPut.SigmaeblcFexFem = Math.Sqrt(Math.Pow(Model.FatigueModelBlc.Beta*OutPut.SigmabblcFex_FEM, 2d) +
                                               3d*Math.Pow(OutPut.TaublcFex_FEM, 2d));
            }
        }
        #endregion
        #region paramSigmabblcaIce

        /// <summary>
        /// Amplitude is half the sum of the dynamic Ff and Fb pressures times 3·B²/T². Pressures 20
        /// and 10 with Bblc 30 and Tblc 50 give 15·2700/2500 = 16.2.
        /// </summary>
        public void SigmabblcaIce()
        {
            OutPut.SigmabblcaIce = Model.UseStressFromFemForIceClassLoadBblc
                                       ? Model.NominalStressAmpIceBblcFem
                                       : 0.5d*(OutPut.PbblcmaxFf_SfIceDyn + OutPut.PbblcmaxFb_SfIceDyn)*Bblc*Bblc/(Tblc*Tblc/3d);
        }
        #endregion
        #region Pbblchydrice

        /// <summary>
        /// Mean ice pressure from the mean ice blade moment over π/4·Bblc·Dblc², with the same 1e6
        /// factor as the moment terms above.
        /// </summary>
        public void Pbblchydrice()
        {
            OutPut.Pbblchydrice = OutPut.MblMeanIce*1e6/(Math.PI/4d*Bblc*(Dblc*Dblc));
        }
        #endregion
        #region paramSigmabblcmIce

        /// <summary>
        /// Mean ice stress uses the same bending factor. The FEM nominal mean replaces it when FEM
        /// ice-class stress is enabled.
        /// </summary>
        public void SigmabblcmIce()
        {
            OutPut.SigmabblcmIce = Model.UseStressFromFemForIceClassLoadBblc
                                       ? Model.NominalMeanStressIceBblcFem
                                       : OutPut.Pbblchydrice*Bblc*Bblc/(Tblc*Tblc/3d);
        }
        #endregion
        #region FatigueCalculationIceClass

        /// <summary>
        /// Reconfigures the same fatigue model that the main-class run used and stores the
        /// cumulative damage in MDRtotHub.
        /// </summary>
        private void CalcualteFatigueIceClass()
        {
            // fatigue model blade carrier bearing
            var frmod = Model.FatigueModelBlc;

            // Overwrites the NoIceClass marker set by the main-class run.
            frmod.IceClassType = Model.IceClass;

            frmod.ComponentType = ComponentTypeEnum.BladeCarrierBearing;
            // The material lookup here uses Model.LocBlcNotch. An unsupported material throws
            // NmcpException.
            var mattype = ControllablePitchMechanismUtilities.GetMaterialTypeHub(Model.HubMaterial,
                Model.LocBlcNotch);
            if (mattype != null)
                frmod.MaterialType = (MaterialTypeFatigueEnum) mattype;
            else throw new NmcpException("The propeller hub material type is not supported in fatigue calcualtion!");


            // These assignments copy the ice stresses and the FEM amplitudes into the shared
            // model, with zero amplitudes on the analytic path.
            frmod.I = Model.I;
            frmod.SigmaAMax = OutPut.SigmabblcaIce;
            frmod.SigmaMean = Model.UseStressFromFemForIceClassLoadBblc
                                  ? Model.NominalMeanStressIceBblcFem
                                  : OutPut.SigmabblcmIce;
            frmod.SigmaLocAmp = Model.UseStressFromFemForIceClassLoadBblc ? Model.LocalStressAmpIceBblcFem : 0d;
            frmod.SigmaNomAmp = Model.UseStressFromFemForIceClassLoadBblc ? Model.NominalStressAmpIceBblcFem : 0d;
            frmod.IsUseStressFromFem = Model.UseStressFromFemForIceClassLoadBblc;
            frmod.Nice = Model.Nice;
            // Zice is fixed at 1 for every call.
            frmod.Zice = 1d;

            // K is 0.75 for an open propeller and 1 for every other propeller type.
            frmod.K = Model.PropellerType == PropellerTypeEnum.Open ? 0.75d : 1d;
            // Resets the flag before the cumulative calculation, so a value left from an earlier
            // run is not carried over.
            frmod.IsOutOfFatigueLimit = false;

            // The cumulative fatigue reads the model configured above together with OutPut.
            var rs = new CumulativeFatigue(frmod, OutPut);
            OutPut.MDRtotHub = rs.CalculateCumulativeFatigueIce(frmod.UseDefaultValue);
        }
        #endregion
        #endregion
    }
}
