/*
 * Computes crank pin stresses, surface pressures and fatigue results from loads already in OutPut
 * and from geometry on the shared model, and writes the results back to OutPut. Execute fixes the
 * order: section properties come before stresses, Beta before the equivalent stress, and converted
 * forces before the stresses that read them. The same FatigueModelCrPin instance is reconfigured
 * for three main-class load cases. For ice classes other than NoIceClass and IceC it is
 * reconfigured again for a cumulative ice run, so it ends holding the last case's settings. FEM
 * flags on the model swap analytical nominal stresses for supplied FEM values case by case.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class CrankPin : SolverBase
    {
        private const double _nBL = 2;
        public CrankPin(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData)
        {
            // Same fallback as BladeLoads: a non-positive PhiMcr is taken from AlphaFblMean,
            // converted from degrees to radians.
            if (PhiMcr <= 0)
            {
                PhiMcr = OutPut.AlphaFblMean * Math.PI / 180;
            }
        }
        public override void Execute()
        {
            PhiWorst();
            Acrp();
            Wcrp();
            TauCrpMax();
            SigmaBcrpMax();
            
            DefaultBetaCcr();
            DefaultAlphaBcr();
            
            SigmaeEcrpMax();
            PcrpMax();

            FcrpHcDyn();
            SigmaAcrpHcDyn();
            SigmaAcrpSs();

            Ffr11();
            SigmaAcrpPitch();

            SigmaMcrpHcDyn();
            SigmaMcrpPitch();
            SigmaMcrpSs();

            SigmaEcrpAll();

            CalcualteFatigueMainClass();

            if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass  != IceClassEnum.IceC)
            {
                CalcualteIceClassStrength();
            }
        }

        private void PhiWorst()
        {
            // Stored in degrees. It is 0 for a pin fixed in the cross head, so later cosines equal
            // 1. Otherwise it is PhiMech when a relief valve for external load is present and
            // PhiMcr if not, both converted from radians.
            OutPut.PhiWorst = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead ? 0 : (Model.IsReliefValveForExternalLoad ? PhiMech*180/Math.PI : PhiMcr*180/Math.PI);
        }

        private void Acrp()
        {
            // Area and section modulus of a solid round pin; Dcrp = 50 gives about 1963.5 and
            // 12271.8.
            OutPut.Acrp = Math.PI / 4 * Math.Pow(Dcrp,2);
        }

        private void Wcrp()
        {
            OutPut.Wcrp = Math.PI / 32 * Math.Pow(Dcrp, 3);
        }

        private void TauCrpMax()
        {
            // Takes half the factored design force, divides by cos(PhiWorst) and the pin area, and
            // scales by 1000. For example, a force of 100 with PhiWorst 0 and Dcrp 50 gives 100 /
            // (2 × 1963.5) × 1000 ≈ 25.5.
            OutPut.TauCrpMax = OutPut.FsDes_SfMax / (2 * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * OutPut.Acrp) * 1000;
        }

        private void SigmaBcrpMax()
        {
            // Uses the same half force times the arm Hcrp × HcrpRel, divided by the section
            // modulus.
            OutPut.SigmaBcrpMax = OutPut.FsDes_SfMax * Hcrp * HcrpRel / (2 * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * OutPut.Wcrp) * 1000;
        }

        private void DefaultBetaCcr()
        {
            // 0.7 + 0.4 × Dcrp / Hcrp, so Hcrp = Dcrp gives 1.1. It replaces Beta and raises a
            // change notification only under UseDefaultValue; otherwise the user's Beta stays.
            Model.FatigueModelCrPin.BetaDefault = 0.7 + 0.4 / (Hcrp / Dcrp );
            if (Model.FatigueModelCrPin.UseDefaultValue)
            {
                Model.FatigueModelCrPin.Beta =Model.FatigueModelCrPin.BetaDefault;
                Model.FatigueModelCrPin.NotifyPropertyChanged(() => Model.FatigueModelCrPin.Beta);
            }
            Model.FatigueModelCrPin.Beta = Model.FatigueModelCrPin.Beta;
        }

        private void DefaultAlphaBcr()
        {
            // Built from the ratios Rfcrp/Dcrp and Hcrp/Dcrp. With 0.1 and 1 the two factors are
            // about 1.852 and 1.221, giving about 2.26. It is copied into Alpha only under
            // UseDefaultValue.
            Model.FatigueModelCrPin.AlphaDefault =(1 + 0.17 * Math.Pow(Rfcrp / Dcrp, -0.7 ))*(1 + 0.07 * Math.Pow(Hcrp / Dcrp, -1.85) * Math.Pow(Rfcrp / Dcrp, -(0.12 + 0.38 * Hcrp / Dcrp)));
            if (Model.FatigueModelCrPin.UseDefaultValue)
            {
                Model.FatigueModelCrPin.Alpha = Model.FatigueModelCrPin.AlphaDefault;
                Model.FatigueModelCrPin.NotifyPropertyChanged(() => Model.FatigueModelCrPin.Alpha);
            }
           Model.FatigueModelCrPin.Alpha =
           Model.FatigueModelCrPin.Alpha;
        }

        private void SigmaeEcrpMax()
        {
            // Computes sqrt((Beta·σb)² + 3τ²). Beta must be set already, which is why
            // DefaultBetaCcr runs first.
            OutPut.SigmaEcrpMax = Math.Sqrt(Math.Pow( Model.FatigueModelCrPin.Beta * OutPut.SigmaBcrpMax, 2) + 3 * Math.Pow(OutPut.TauCrpMax, 2));
        }

        private void PcrpMax()
        {
            // A positive FEM pressure goes into its own output only under the FEM flag; the
            // analytical pressure below is always computed.
            if (Model.UseStressFromFemForStaticStrengthCrp && (Model.MaxSurfacePressureCrpFem>0))
            {
                OutPut.PcrpMax_FEM = Model.MaxSurfacePressureCrpFem;
            }
            // Half the force, divided by cos(PhiWorst) and the projected area Hcrp × Dcrp, then
            // scaled by BetaCr and 1000.
            OutPut.PcrpMax = OutPut.FsDes_SfMax / (2 * Math.Cos(OutPut.PhiWorst * Math.PI / 180) * Hcrp * Dcrp) * BetaCr*1000;
        }

        private void FcrpHcDyn()
        {
            // Converts the factored dynamic spindle torque into a pin force at radius Rcrp. It
            // divides by cos(PhiMcr) for a pin fixed in the cross head and multiplies by it
            // otherwise.
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.FcrpHcDyn = OutPut.QspHCdyn_SfHcDyn / (Rcrp*Math.Cos(PhiMcr))*1000;
            }
            else
            {
                OutPut.FcrpHcDyn = OutPut.QspHCdyn_SfHcDyn / Rcrp * Math.Cos(PhiMcr)*1000;
            }
        }

        private void SigmaAcrpHcDyn()
        {
            // Under the FEM flag the FEM nominal amplitude is used unchanged. Otherwise the stress
            // is force × Hcrp × HcrpRel / Wcrp × 1000. The other amplitude and mean methods follow
            // this pattern.
            OutPut.SigmaAcrpHcDyn = Model.UseStressFromFemForDynamicBladeLoadsCrp?Model.NominalStressAmpDynCrpFem : OutPut.FcrpHcDyn * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }

        private void Ffr11()
        {
            // Same torque-to-force conversion as FcrpHcDyn, applied to Qfr11.
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.Ffr11 = OutPut.Qfr11 / (Rcrp * Math.Cos(PhiMcr))*1000;
            }
            else
            {
                OutPut.Ffr11 = OutPut.Qfr11 / Rcrp * Math.Cos(PhiMcr)*1000;
            }
        }

        private void SigmaAcrpPitch()
        {
            OutPut.SigmaAcrpPitch = Model.UseStressFromFemForPitchAdjustmentsCrp ? Model.NominalStressAmpPitchCrpFem : OutPut.Ffr11_SfPitch * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }

        private void SigmaAcrpSs()
        {
            OutPut.SigmaAcrpSs = Model.UseStressFromFemForStartStopCrp ? Model.NominalStressAmpSsCrpFem : OutPut.FcrPinAsS_SfSs * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }

        private void SigmaMcrpHcDyn()
        {
            OutPut.SigmaMcrpHcDyn = Model.UseStressFromFemForDynamicBladeLoadsCrp ? Model.NominalMeanStressDynCrpFem : OutPut.FcrPinMeanMcr * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }

        private void SigmaMcrpPitch()
        {
            // Uses the same mean force FcrPinMeanMcr as the dynamic case; only the FEM inputs
            // differ.
            OutPut.SigmaMcrpPitch = Model.UseStressFromFemForPitchAdjustmentsCrp ? Model.NominalMeanStressPitchCrpFem : OutPut.FcrPinMeanMcr * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }

        private void SigmaMcrpSs()
        {
            OutPut.SigmaMcrpSs = Model.UseStressFromFemForStartStopCrp ? Model.NominalMeanStressSsCrpFem : OutPut.FcrPinMeanSS * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
        }
    
        private void SigmaEcrpAll()
        {
            OutPut.SigmaEcrpAll = SigmaYCrp;
        }

        private void CalcualteFatigueMainClass()
        {
            var fatigueModel = Model.FatigueModelCrPin;
            // One FatigueStrength is built over the shared fatigueModel and reused for all three
            // cases.
            var strength = new FatigueStrength(fatigueModel,OutPut, false);
            // Marks the non-ice crank pin case; the ice path later overwrites IceClassType.
            fatigueModel.IceClassType = IceClassEnum.NoIceClass;
            fatigueModel.ComponentType = ComponentTypeEnum.CrankPin;
            var mater = ControllablePitchMechanismUtilities.GetMaterialTypeReWaCrPin(Model.MaterialOfCrankPin);
            // An unmapped crank pin material ends the run with NmcpException before any fatigue
            // result is written.
            if (mater != null)
            {
                fatigueModel.MaterialType = mater.Value;
            }
            else
            {
                throw new NmcpException("The crank pin material type is not supported in fatigue calcualtion!");
            }
            //calculate SigmaBcrpHcDynAll
            fatigueModel.IsUseStressFromFem = Model.UseStressFromFemForDynamicBladeLoadsCrp;
            // Without FEM data, the mean is the analytical mean stress and both amplitudes are 0.
            // Each case resets these fields just before its CalculateFatigue call, so moving a
            // call ahead of its assignments would feed it another case's values.
            fatigueModel.SigmaMean = Model.UseStressFromFemForDynamicBladeLoadsCrp ? Model.NominalMeanStressDynCrpFem : OutPut.SigmaMcrpHcDyn;
            fatigueModel.SigmaLocAmp = Model.UseStressFromFemForDynamicBladeLoadsCrp ? Model.LocalStressAmpDynCrpFem : 0;
            fatigueModel.SigmaNomAmp = Model.UseStressFromFemForDynamicBladeLoadsCrp ? Model.NominalStressAmpDynCrpFem : 0;
            // Cycle counts differ per case: NhcDyn here, then Npitch and Nss.
            OutPut.SigmaBcrpHcDynAll = strength.CalculateFatigue(NhcDyn, fatigueModel.UseDefaultValue);
       
            //calculate SigmaBcrpPitchAll
            fatigueModel.IsUseStressFromFem = Model.UseStressFromFemForPitchAdjustmentsCrp;
            fatigueModel.SigmaMean = Model.UseStressFromFemForPitchAdjustmentsCrp ? Model.NominalMeanStressPitchCrpFem : OutPut.SigmaMcrpPitch;
            fatigueModel.SigmaLocAmp = Model.UseStressFromFemForPitchAdjustmentsCrp ? Model.LocalStressAmpPitchCrpFem : 0;
            fatigueModel.SigmaNomAmp = Model.UseStressFromFemForPitchAdjustmentsCrp ? Model.NominalStressAmpPitchCrpFem : 0;
             OutPut.SigmaBcrpPitchAll = strength.CalculateFatigue(Npitch, fatigueModel.UseDefaultValue);
           
            // calculate SigmaBcrpSsAll
            fatigueModel.IsUseStressFromFem = Model.UseStressFromFemForStartStopCrp;
            fatigueModel.SigmaMean = Model.UseStressFromFemForStartStopCrp ? Model.NominalMeanStressSsCrpFem : OutPut.SigmaMcrpSs;
            fatigueModel.SigmaLocAmp = Model.UseStressFromFemForStartStopCrp ? Model.LocalStressAmpSsCrpFem : 0;
            fatigueModel.SigmaNomAmp = Model.UseStressFromFemForStartStopCrp ? Model.NominalStressAmpSsCrpFem : 0;
            OutPut.SigmaBcrpSsAll = strength.CalculateFatigue(Nss, fatigueModel.UseDefaultValue);
        }

        private void CalcualteIceClassStrength()
        {
            CrankPinForce();
            CrankPinStress();
            CrankPinSurfacePressure();

            CalcualteFatigueIceClass();

        }

        private void CrankPinForce()
        {
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                // Takes the spindle torque less its Qfr11 term and divides by Rcrp. It then
                // applies the cosine of an ice pitch angle given in degrees: PhiIceDyn for the Fat
                // forces, which use dynamic torques, and PhiIceMax for the rest. As in FcrpHcDyn,
                // the cosine divides for a cross-head-fixed pin and multiplies otherwise.
                OutPut.FcrpFf = (OutPut.QspFf - OutPut.Qfr11FfWorst) / (Rcrp * Math.Cos(PhiIceMax * Math.PI / 180))*1000;
                OutPut.FcrpFfFat = (OutPut.QspFf_SfIceDyn - OutPut.Qfr11FfFat) / (Rcrp * Math.Cos(PhiIceDyn * Math.PI / 180)) * 1000;

                OutPut.FcrpFb = (OutPut.QspFb - OutPut.Qfr11FbWorst) / (Rcrp * Math.Cos(PhiIceMax * Math.PI / 180)) * 1000;
                OutPut.FcrpFbFat = (OutPut.QspFb_SfIceDyn - OutPut.Qfr11FbFat) / (Rcrp * Math.Cos(PhiIceDyn * Math.PI / 180)) * 1000;


                OutPut.FcrpFexf = (OutPut.QspFexf - OutPut.Qfr11Fexf) / (Rcrp * Math.Cos(PhiIceMax * Math.PI / 180)) * 1000;
                OutPut.FcrpFexb = (OutPut.QspFexb - OutPut.Qfr11Fexb) / (Rcrp * Math.Cos(PhiIceMax * Math.PI / 180)) * 1000;
                OutPut.FcrpFex = (OutPut.QspFex - OutPut.Qfr11Fex) / (Rcrp * Math.Cos(PhiIceMax * Math.PI / 180)) * 1000;
            }
            else
            {
                OutPut.FcrpFf = (OutPut.QspFf - OutPut.Qfr11FfWorst) / Rcrp * Math.Cos(PhiIceMax * Math.PI / 180)*1000;
                OutPut.FcrpFfFat = (OutPut.QspFf_SfIceDyn - OutPut.Qfr11FfFat) / Rcrp * Math.Cos(PhiIceDyn * Math.PI / 180) * 1000;

                OutPut.FcrpFb = (OutPut.QspFb - OutPut.Qfr11FbWorst) / Rcrp * Math.Cos(PhiIceMax * Math.PI / 180) * 1000;
                OutPut.FcrpFbFat = (OutPut.QspFb_SfIceDyn - OutPut.Qfr11FbFat) / Rcrp * Math.Cos(PhiIceDyn * Math.PI / 180) * 1000;

                OutPut.FcrpFexf = (OutPut.QspFexf - OutPut.Qfr11Fexf) / Rcrp * Math.Cos(PhiIceMax * Math.PI / 180) * 1000;
                OutPut.FcrpFexb = (OutPut.QspFexb - OutPut.Qfr11Fexb) / Rcrp * Math.Cos(PhiIceMax * Math.PI / 180) * 1000;
                OutPut.FcrpFex = (OutPut.QspFex - OutPut.Qfr11Fex) / Rcrp * Math.Cos(PhiIceMax * Math.PI / 180) * 1000;


            }

        }

        private void CrankPinStress()
        {
            // Builds shear, bending and equivalent stresses for the forward, backward and
            // blade-failure forces.
            OutPut.TauCrPinMaxFf = OutPut.FcrpFf /OutPut.Acrp*1000;
            OutPut.SigmabCrPinMaxFf = OutPut.FcrpFf * Hcrp * HcrpRel / OutPut.Wcrp * 1000;

            OutPut.TauCrPinMaxFb = OutPut.FcrpFb / OutPut.Acrp * 1000;
            OutPut.SigmabCrPinMaxFb = OutPut.FcrpFb * Hcrp * HcrpRel / OutPut.Wcrp * 1000;


            OutPut.TauCrPinMaxFex = OutPut.FcrpFex / OutPut.Acrp * 1000;
            OutPut.SigmabCrPinMaxFex = OutPut.FcrpFex * Hcrp * HcrpRel / OutPut.Wcrp * 1000;

            OutPut.SigmaECrPinMaxFf = Math.Sqrt(Math.Pow(Model.FatigueModelCrPin.Beta * OutPut.SigmabCrPinMaxFf, 2) +
                                          3 * OutPut.TauCrPinMaxFf * OutPut.TauCrPinMaxFf);

            OutPut.SigmaECrPinMaxFb = Math.Sqrt(Math.Pow(Model.FatigueModelCrPin.Beta * OutPut.SigmabCrPinMaxFb, 2) +
                                                3 * OutPut.TauCrPinMaxFb * OutPut.TauCrPinMaxFb); 


            OutPut.SigmaECrPinMaxFex = Math.Sqrt(Math.Pow(Model.FatigueModelCrPin.Beta * OutPut.SigmabCrPinMaxFex, 2) +
                                                3 * OutPut.TauCrPinMaxFex * OutPut.TauCrPinMaxFex);

            // Uses the average of the forward and backward fatigue forces: 100 and 60 give 80
            // before the arm and section modulus are applied.
            OutPut.SigmaACrPinIce = 0.5 * (OutPut.FcrpFfFat + OutPut.FcrpFbFat) * Hcrp * HcrpRel / OutPut.Wcrp * 1000;
            // FsIce over the blade count, further divided by cos(PhiIceDyn) when the pin is not
            // fixed in the cross head.
            OutPut.Fcrpice = Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead
                ? OutPut.FsIce / (Model.NumberOfBlades)
                : 
                  OutPut.FsIce / (Math.Cos(PhiIceDyn* Math.PI / 180) * Model.NumberOfBlades);

            OutPut.SigmaMCrPinIce = OutPut.Fcrpice * Hcrp * HcrpRel / OutPut.Wcrp * 1000;

        }

        private void CrankPinSurfacePressure()
        {

            // FEM pressures are stored separately under the flag. The analytical pressures are
            // always computed, here without the halving and cosine used in PcrpMax.
            if (Model.UseStressFromFemForStaticStrengthCrp)
            {
                OutPut.PcrPinMaxIceLoad_FEM = Model.MaxPressureIceLoadCrpFem;
                OutPut.PcrPinMaxFex_FEM = Model.MaxPressureBladeFailureLoadCrpFem;
            }
            OutPut.PcrPinMaxFf = OutPut.FcrpFf / (Hcrp * Dcrp) * BetaCr*1000;
            OutPut.PcrPinMaxFb = OutPut.FcrpFb / (Hcrp * Dcrp) * BetaCr * 1000;
            OutPut.PcrPinMaxFex = OutPut.FcrpFex / (Hcrp * Dcrp) * BetaCr * 1000;

        }

        private void CalcualteFatigueIceClass()
        {
            var fatigueModel = Model.FatigueModelCrPin;
            fatigueModel.IceClassType = Model.IceClass;
            fatigueModel.ComponentType = ComponentTypeEnum.CrankPin;
            var material = ControllablePitchMechanismUtilities.GetMaterialTypeReWaCrPin(Model.MaterialOfCrankPin);
            if (material != null)
            {
                fatigueModel.MaterialType = material.Value;
            }
            else
            {
                throw new NmcpException("The crank pin material type is not supported in fatigue calcualtion!");
            }
            // Sets up the ice case: the chosen ice class, FEM or analytical stresses, Nice cycles,
            // Zice fixed at 1, and K of 0.75 for an open propeller and 1 otherwise.
            fatigueModel.I = Model.I;
            fatigueModel.SigmaAMax = OutPut.SigmaACrPinIce;
            fatigueModel.SigmaMean = Model.UseStressFromFemForIceClassLoadCrp ? Model.NominalMeanStressIceCrpFem : OutPut.SigmaMCrPinIce;
            fatigueModel.SigmaLocAmp = Model.UseStressFromFemForIceClassLoadCrp ? Model.LocalStressAmpIceCrpFem : 0;
            fatigueModel.SigmaNomAmp = Model.UseStressFromFemForIceClassLoadCrp ? Model.NominalStressAmpIceCrpFem : 0;
            fatigueModel.IsUseStressFromFem = Model.UseStressFromFemForIceClassLoadCrp;
            fatigueModel.Nice = Model.Nice;
            fatigueModel.Zice = 1;
            fatigueModel.K = (Model.PropellerType == PropellerTypeEnum.Open) ? 0.75 : 1;
            // Cleared on the shared model before the cumulative run.
            fatigueModel.IsOutOfFatigueLimit = false;
            var fatigue = new CumulativeFatigue(fatigueModel, OutPut);
            OutPut.MDRtotCrp = fatigue.CalculateCumulativeFatigueIce(fatigueModel.UseDefaultValue);


        }


    }
}
