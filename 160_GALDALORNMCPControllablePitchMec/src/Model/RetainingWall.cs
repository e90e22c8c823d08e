/*
 * Computes the retaining wall's static and fatigue results and writes them to the shared
 * SolverOutput. Execute runs a fixed sequence: the section area and two section moduli; then the
 * maximum shear, bending, equivalent stress and surface pressure; then amplitude and mean stresses
 * for the dynamic, pitch and start-stop load cases, followed by a fatigue check of all three. The
 * order matters, because the moduli feed every bending stress and DefaultBetaCrw sets the Beta
 * that the equivalent stresses read. For every ice class except NoIceClass and IceC, it adds
 * per-load ice stresses for FcrpFf, FcrpFb and FcrpFex and a cumulative ice fatigue check.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Solver step for the retaining wall, built on SolverBase like the other model components.
    /// </summary>
    public class RetainingWall : SolverBase
    {
        #region Private Fields

        /// <summary>
        /// Divides the design force in TauRwMax and SigmaBrwMax; the ice-class stresses do not use
        /// it.
        /// </summary>
        private const double _nBl = 2;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RetainingWall"/> class.
        /// </summary>
        /// <param name="datamodel">The data mode.</param>
        /// <param name="outputData">The Result of output data.</param>
        public RetainingWall(DataModel datamodel, SolverOutput outputData)
            : base(datamodel, outputData)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method Execute this instance.
        /// </summary>
        public override void Execute()
        {
            // The area and moduli come first because every later stress divides by one of them.
            Arw();
            Wrws();
            Wrwd();
            TauRwMax();
            SigmaBrwMax();
            DefaultBetaCrw();
            DefaultAlphaBrw();
            SigmaErwMax();
            PrwMax();
            SigmaArwHcDyn();
            SigmaArwPitch();
            SigmaArwSs();
            SigmaMrwHcDyn();
            SigmaMrwPitch();
            SigmaMrwSs();
            SigmaErwAll();
            CalculateRwFatigueMainClass();
            if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
            {
                TaoRwMax();
                SigmaBRwMax();
                SigmaERwMax();
                PrwMaxIce();
                SigmaARwIce();
                SigmaMRwIce();
                CalcualteFatigueIceClass();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// This method calculate Arw.
        /// </summary>
        private void Arw()
        {
            // Rectangular section; Bgb 50 and Trw 20 give Arw 1000.
            OutPut.Arw = Bgb * Trw;
        }

        /// <summary>
        ///  This method calculate Wrws.
        /// </summary>
        private void Wrws()
        {
            // Section modulus b*t^2/6 with width Bgb; the same numbers give 3333.3.
            OutPut.Wrws = (1d / 6) * Bgb * Trw * Trw;
        }

        /// <summary>
        /// This method calculate Wrwd.
        /// </summary>
        private void Wrwd()
        {
            // Same modulus, with Dcrp as the width; it is used for all dynamic, pitch, start-stop
            // and ice stresses.
            OutPut.Wrwd = (1d / 6) * Dcrp * Trw * Trw;
        }

        /// <summary>
        /// This method calculate TauRwMax.
        /// </summary>
        private void TauRwMax()
        {
            // The force is shared by _nBl and divided by cos(PhiWorst), with the angle in degrees.
            // FsDes_SfMax 100 at 0 degrees with Arw 1000 gives 50.
            OutPut.TauRwMax = OutPut.FsDes_SfMax / (_nBl * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * OutPut.Arw) * 1000;
        }

        /// <summary>
        /// This method calculate SigmaBrwMax.
        /// </summary>
        private void SigmaBrwMax()
        {
            // The bending moment arm is Hcrp*Hrwrel.
            OutPut.SigmaBrwMax = (OutPut.FsDes_SfMax * Hcrp * Hrwrel) / (_nBl * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * OutPut.Wrws) * 1000;
        }

        /// <summary>
        /// This method calculate default BetaCrw.
        /// </summary>
        private void DefaultBetaCrw()
        {
            // This equals 0.6 + 0.6*Trw/Hcrp; Hcrp 40 and Trw 20 give 0.9.
            Model.FatigueModelRw.BetaDefault = 0.6 + 0.6 / (Hcrp / Trw);

            if (Model.FatigueModelRw.UseDefaultValue)
            {
                Model.FatigueModelRw.Beta = Model.FatigueModelRw.BetaDefault;
                Model.FatigueModelRw.NotifyPropertyChanged(() => Model.FatigueModelRw.Beta);
            }
            Model.FatigueModelRw.Beta = Model.FatigueModelRw.Beta;
        }

        /// <summary>
        /// This method calculate default AlphaBrw.
        /// </summary>
        private void DefaultAlphaBrw()
        {
            // Example: Rfrw/Trw 0.25 and Hcrp/Trw 2 give 1.46 * (1 + 0.07*0.277*3.39), about 1.56.
            Model.FatigueModelRw.AlphaDefault = (1 + 0.23 * (Math.Pow(Rfrw / Trw, -0.5))) * (1 + 0.07 * Math.Pow(Hcrp / Trw, -1.85) * Math.Pow(Rfrw / Trw, -(0.12 + 0.38 * Hcrp / Trw)));

            if (Model.FatigueModelRw.UseDefaultValue)
            {
                Model.FatigueModelRw.Alpha = Model.FatigueModelRw.AlphaDefault;
                Model.FatigueModelRw.NotifyPropertyChanged(() => Model.FatigueModelRw.Alpha);
            }
            Model.FatigueModelRw.Alpha = Model.FatigueModelRw.Alpha;
        }

        /// <summary>
        /// This method calculate SigmaErwMax.
        /// </summary>
        private void SigmaErwMax()
        {
            // Combines bending and shear as sqrt((Beta*sigma)^2 + 3*tau^2), using the Beta set
            // just before. Beta 0.9, sigma 100 and tau 50 give about 124.9.
            OutPut.SigmaErwMax = Math.Sqrt(Math.Pow(Model.FatigueModelRw.Beta * OutPut.SigmaBrwMax, 2) + 3 * Math.Pow(OutPut.TauRwMax, 2));
        }

        /// <summary>
        /// This method calculate PrwMax.
        /// </summary>
        private void PrwMax()
        {
            // The FEM pressure is stored separately; the analytic PrwMax is always computed as
            // well.
            if (Model.UseStressFromFemForStaticStrengthRw)
            {
                OutPut.PrwMax_FEM = Model.MaxSurfacePressureRwFem;
            }
            OutPut.PrwMax = BetaRw * OutPut.FsDes_SfMax / (2 * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * Hcrp * Bgb) * 1000;
        }

        /// <summary>
        /// This method calculate SigmaArwHcDyn.
        /// </summary>
        private void SigmaArwHcDyn()
        {
            OutPut.SigmaArwHcDyn = Model.UseStressFromFemForDynamicBladeLoadsRw ? Model.NominalStressAmpDynRwFem : OutPut.FcrpHcDyn * Hcrp * Hrwrel / OutPut.Wrwd * 1000;
        }

        /// <summary>
        /// This method calculate SigmaArwPitch.
        /// </summary>
        private void SigmaArwPitch()
        {
            OutPut.SigmaArwPitch = Model.UseStressFromFemForPitchAdjustmentsRw ? Model.NominalStressAmpPitchRwFem : OutPut.Ffr11_SfPitch * Hcrp * Hrwrel / OutPut.Wrwd * 1000;
        }

        /// <summary>
        /// This method calculate SigmaArwSs.
        /// </summary>
        private void SigmaArwSs()
        {
            double a = 1;
            if (Model.PropellerOperation == PropellerOperationEnum.Dynpos)
            {
                // For Dynpos operation the divisor is doubled, which halves the analytic
                // start-stop amplitude.
                a = 2; //SpecialFactorDynpos
            }
            OutPut.SigmaArwSs = Model.UseStressFromFemForStartStopRw ? Model.NominalStressAmpSsRwFem : OutPut.FcrPinAsS_SfSs * Hcrp * Hrwrel / (OutPut.Wrwd * a) * 1000;
        }

        /// <summary>
        /// This method calculate SigmaMrwHcDyn.
        /// </summary>
        private void SigmaMrwHcDyn()
        {
            OutPut.SigmaMrwHcDyn = Model.UseStressFromFemForDynamicBladeLoadsRw ? Model.NominalMeanStressDynRwFem : OutPut.FcrPinMeanMcr * Hcrp * Hrwrel / OutPut.Wrwd * 1000;
        }

        /// <summary>
        /// This method calculate SigmaMrwPitch.
        /// </summary>
        private void SigmaMrwPitch()
        {
            // Pitch uses the same analytic mean stress as the dynamic case.
            OutPut.SigmaMrwPitch = Model.UseStressFromFemForPitchAdjustmentsRw ? Model.NominalMeanStressPitchRwFem : OutPut.FcrPinMeanMcr * Hcrp * Hrwrel / OutPut.Wrwd * 1000;
        }

        /// <summary>
        /// This method calculate SigmaMrwSs.
        /// </summary>
        private void SigmaMrwSs()
        {
            // Reads SigmaArwSs, so it must follow SigmaArwSs. An amplitude of 90 with SfSs 1.5
            // gives a mean stress of 60.
            OutPut.SigmaMrwSs = Model.UseStressFromFemForStartStopRw ? Model.NominalMeanStressSsRwFem : OutPut.SigmaArwSs / SfSs;
        }

        /// <summary>
        /// This method calculate SigmaErwAll.
        /// </summary>
        private void SigmaErwAll()
        {
            // The allowable equivalent stress is the yield strength SigmaYrw itself.
            OutPut.SigmaErwAll = SigmaYrw;
        }

        /// <summary>
        /// This method calculate the fatigue Main Class.
        /// </summary>
        private void CalculateRwFatigueMainClass()
        {
            // One shared model is reconfigured for the three cases in turn, over NhcDyn, Npitch
            // and Nss cycles.
            FatigueModel fatigueModelRw = Model.FatigueModelRw;
            FatigueStrength fatigueStrength = new FatigueStrength(fatigueModelRw, OutPut, false);
            // Resets the ice class that CalcualteFatigueIceClass leaves on the shared model.
            fatigueModelRw.IceClassType = IceClassEnum.NoIceClass;
            fatigueModelRw.ComponentType = ComponentTypeEnum.RetainingWall;
            MaterialTypeFatigueEnum? materialType = ControllablePitchMechanismUtilities.GetMaterialTypeReWaCrPin(Model.MaterialOfRetainingWall);
            if (materialType != null)
            {
                fatigueModelRw.MaterialType = (MaterialTypeFatigueEnum)materialType;
            }
            else
            {
                throw new NmcpException("The retaining wall material type is not supported in fatigue calcualtion!");
            }

            fatigueModelRw.SigmaMean = Model.UseStressFromFemForDynamicBladeLoadsRw ? Model.NominalMeanStressDynRwFem : OutPut.SigmaMrwHcDyn;
            fatigueModelRw.SigmaLocAmp = Model.UseStressFromFemForDynamicBladeLoadsRw ? Model.LocalStressAmpDynRwFem : 0;
            fatigueModelRw.SigmaNomAmp = Model.UseStressFromFemForDynamicBladeLoadsRw ? Model.NominalStressAmpDynRwFem : 0;
            fatigueModelRw.IsUseStressFromFem = Model.UseStressFromFemForDynamicBladeLoadsRw;
            OutPut.SigmaBrwHcDynAll = fatigueStrength.CalculateFatigue(NhcDyn, fatigueModelRw.UseDefaultValue);

            fatigueModelRw.SigmaMean = Model.UseStressFromFemForPitchAdjustmentsRw ? Model.NominalMeanStressPitchRwFem : OutPut.SigmaMrwPitch;
            fatigueModelRw.SigmaLocAmp = Model.UseStressFromFemForPitchAdjustmentsRw ? Model.LocalStressAmpPitchRwFem : 0;
            fatigueModelRw.SigmaNomAmp = Model.UseStressFromFemForPitchAdjustmentsRw ? Model.NominalStressAmpPitchRwFem : 0;
            fatigueModelRw.IsUseStressFromFem = Model.UseStressFromFemForPitchAdjustmentsRw;
            OutPut.SigmaBrwPitchAll = fatigueStrength.CalculateFatigue(Npitch, fatigueModelRw.UseDefaultValue);

            fatigueModelRw.SigmaMean = Model.UseStressFromFemForStartStopRw ? Model.NominalMeanStressSsRwFem : OutPut.SigmaMrwSs;
            fatigueModelRw.SigmaLocAmp = Model.UseStressFromFemForStartStopRw ? Model.LocalStressAmpSsRwFem : 0;
            fatigueModelRw.SigmaNomAmp = Model.UseStressFromFemForStartStopRw ? Model.NominalStressAmpSsRwFem : 0;
            fatigueModelRw.IsUseStressFromFem = Model.UseStressFromFemForStartStopRw;
            OutPut.SigmaBrwSsAll = fatigueStrength.CalculateFatigue(Nss, fatigueModelRw.UseDefaultValue);
        }

        /// <summary>
        /// This method calculate TaoRwMax.
        /// </summary>
        private void TaoRwMax()
        {
            // The ice shear stresses use neither _nBl nor the cosine, unlike TauRwMax.
            OutPut.TaoRwMaxFf = OutPut.FcrpFf * 1000 / OutPut.Arw;
            OutPut.TaoRwMaxFb = OutPut.FcrpFb * 1000 / OutPut.Arw;
            OutPut.TaoRwMaxFex = OutPut.FcrpFex * 1000 / OutPut.Arw;
        }

        /// <summary>
        /// This method calculate SigmaBRwMax.
        /// </summary>
        private void SigmaBRwMax()
        {
            OutPut.SigmaBRwMaxFf = (OutPut.FcrpFf * Hcrp * Hrwrel) * 1000 / OutPut.Wrws;
            OutPut.SigmaBRwMaxFb = (OutPut.FcrpFb * Hcrp * Hrwrel) * 1000 / OutPut.Wrws;
            OutPut.SigmaBRwMaxFex = (OutPut.FcrpFex * Hcrp * Hrwrel) * 1000 / OutPut.Wrws;
        }

        /// <summary>
        /// This method calculate SigmaERwMax.
        /// </summary>
        private void SigmaERwMax()
        {
            // Uses the same Beta as SigmaErwMax for each of the three ice loads.
            OutPut.SigmaERwMaxFf = Math.Sqrt(Math.Pow(Model.FatigueModelRw.Beta * OutPut.SigmaBRwMaxFf, 2) + 3 * OutPut.TaoRwMaxFf * OutPut.TaoRwMaxFf);
            OutPut.SigmaERwMaxFb = Math.Sqrt(Math.Pow(Model.FatigueModelRw.Beta * OutPut.SigmaBRwMaxFb, 2) + 3 * OutPut.TaoRwMaxFb * OutPut.TaoRwMaxFb);
            OutPut.SigmaERwMaxFex = Math.Sqrt(Math.Pow(Model.FatigueModelRw.Beta * OutPut.SigmaBRwMaxFex, 2) + 3 * OutPut.TaoRwMaxFex * OutPut.TaoRwMaxFex);
        }

        /// <summary>
        ///  This method calculate PrwMaxIce.
        /// </summary>
        private void PrwMaxIce()
        {
            if (Model.UseStressFromFemForStaticStrengthRw)
            {
                OutPut.PRwMaxIceLoad_FEM = Model.MaxPressureIceLoadRwFem;
                OutPut.PRwMaxFex_FEM = Model.MaxPressureBladeFailureLoadRwFem;
            }
            // The pressures omit the factor 2 and the cosine used in PrwMax.
            OutPut.PRwMaxFf = OutPut.FcrpFf * BetaRw * 1000 / (Hcrp * Bgb);
            OutPut.PRwMaxFb = OutPut.FcrpFb * BetaRw * 1000 / (Hcrp * Bgb);
            OutPut.PRwMaxFex = OutPut.FcrpFex * BetaRw * 1000 / (Hcrp * Bgb);
        }

        /// <summary>
        /// This method calculate SigmaARwIce.
        /// </summary>
        private void SigmaARwIce()
        {
            // The analytic amplitude is half of the larger fatigue force, applied over Wrwd.
            OutPut.SigmaARwIce = Model.UseStressFromFemForIceClassLoadRw ?
                Model.NominalStressAmpIceRwFem : 0.5 * Math.Max(OutPut.FcrpFfFat, OutPut.FcrpFbFat) * Hcrp * Hrwrel * 1000 / (OutPut.Wrwd);
        }

        /// <summary>
        /// This method calculate SigmaMRwIce.
        /// </summary>
        private void SigmaMRwIce()
        {
            // Must run after SigmaARwIce: the mean stress is that amplitude plus the Fcrpice
            // bending stress.
            OutPut.SigmaMRwIce = Model.UseStressFromFemForIceClassLoadRw ?
                Model.NominalMeanStressIceRwFem : OutPut.SigmaARwIce + OutPut.Fcrpice * Hcrp * Hrwrel * 1000 / (OutPut.Wrwd);
        }

        /// <summary>
        /// This method calcualte CalcualteFatigueIceClass.
        /// </summary>
        private void CalcualteFatigueIceClass()
        {
            FatigueModel fatigueModelRw = Model.FatigueModelRw;
            fatigueModelRw.IceClassType = Model.IceClass;
            fatigueModelRw.ComponentType = ComponentTypeEnum.RetainingWall;

            MaterialTypeFatigueEnum? materialType = ControllablePitchMechanismUtilities.GetMaterialTypeReWaCrPin(Model.MaterialOfRetainingWall);
            if (materialType != null)
            {
                fatigueModelRw.MaterialType = (MaterialTypeFatigueEnum)materialType;
            }
            else
            {
                throw new NmcpException("The retaining wall material type is not supported in fatigue calcualtion!");
            }

            fatigueModelRw.I = Model.I;
            fatigueModelRw.SigmaAMax = OutPut.SigmaARwIce;
            fatigueModelRw.SigmaMean = Model.UseStressFromFemForIceClassLoadRw ? Model.NominalMeanStressIceRwFem : OutPut.SigmaMRwIce;
            fatigueModelRw.SigmaLocAmp = Model.UseStressFromFemForIceClassLoadRw ? Model.LocalStressAmpIceRwFem : 0;
            fatigueModelRw.SigmaNomAmp = Model.UseStressFromFemForIceClassLoadRw ? Model.NominalStressAmpIceRwFem : 0;
            fatigueModelRw.IsUseStressFromFem = Model.UseStressFromFemForIceClassLoadRw;
            // Unlike the push-pull rod, the retaining wall takes half of Nice and a Zice of 1.
            fatigueModelRw.Nice = Model.Nice / 2;
            fatigueModelRw.Zice = 1;
            fatigueModelRw.K = Model.PropellerType == PropellerTypeEnum.Open ? 0.75 : 1;
            // The out-of-limit flag is cleared so that each run starts false.
            fatigueModelRw.IsOutOfFatigueLimit = false;
            CumulativeFatigue cumulativeFatigueIce = new CumulativeFatigue(fatigueModelRw, OutPut);

            OutPut.MDRtotRw = cumulativeFatigueIce.CalculateCumulativeFatigueIce(fatigueModelRw.UseDefaultValue);
        }

        #endregion
    }
}
