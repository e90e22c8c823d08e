/*
 * Computes the push-pull rod's buckling, section, connection and fatigue results from inputs read
 * through SolverBase, and writes them into the shared SolverOutput. Execute always runs the
 * buckling-length, minimum-area, nominal-stress and pitch-force steps. It then runs the notch,
 * weld, bolted-flange, threaded and shrink-fit blocks only when the matching relevance flag on the
 * model is set. Steps read outputs written by earlier steps, so the order inside Execute matters.
 * The ice-class pass runs last because it reuses areas, K and the shared fatigue model filled in
 * before it.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Solver step for the push-pull rod; it gets the data model and output object through
    /// SolverBase and fills in the output in Execute.
    /// </summary>
    public class PushPullRod : SolverBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PushPullRod"/> classs.
        /// </summary>
        /// <param name="datamodel">The data mode.</param>
        /// <param name="outputData">The Result of output data.</param>
        public PushPullRod(DataModel datamodel, SolverOutput outputData)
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
            // LppSupport, SigmaNppMax and most connection checks divide or scale by FsDes_SfServo,
            // so that value must already be in the output before Execute runs.
            LppSupport();
            AminPp();
            SigmaNppMax();
            FpitchPp();
            // The notch block computes AnotchPp first, because the four stress methods after the
            // stress-concentration defaults divide by it.
            if (Model.IsRelevantPpNotch)
            {
                AnotchPp();
                DefaultAlphaPp();
                DefaultBetaPp();
                SigmaMppPitch();
                SigmaMppSs();
                SigmaAppPitch();
                SigmaAppSs();
            }
            // The weld area is set before the two weld stresses, which divide by AweldPp.
            if (Model.IsRelevantPpWeld)
            {
                AweldPp();
                SigmaAppWeldPitch();
                SigmaAppWeldSs();
            }
            // AminPpFlBolt must be set before the max and min bolt stresses, which both divide by
            // it.
            if (Model.IsRelevantPpBoltedFlange)
            {
                AminPpFlBolt();
                SigmaMaxPpFlBolt();
                SigmaMinPpFlBolt();
            }
            if (Model.IsRelevantPpThreadedConnection)
            {
                SigmaPpThrAll();
                SigmaPpThrO();
                SigmaPpThrI();
                SigmaPpThr();
            }
            // K and Pmin must both be written before DeltaD multiplies them together; the
            // ice-class shrink-fit check also reuses this K.
            if (Model.IsRelevantPpShrinkFitToCrosshead)
            {
                K();
                Pmin();
                DeltaD();
            }
            // Fatigue needs the notch mean stresses computed above; the weld cases use zero mean
            // stress instead.
            if (Model.IsRelevantPpNotch || Model.IsRelevantPpWeld)
            {
                CalculateFatigueMainClass();
            }
            // Ice checks run for every ice class except NoIceClass and IceC, and only after all
            // main-class results exist.
            if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
            {
                IceClassCalculation();
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// This method calculates LppSupport.
        /// </summary>
        private void LppSupport()
        {
            // Solves the Euler load F = pi^2*E*I/L^2 for L, with I = pi*(Dpp^4 - DiPp^4)/64 for a
            // hollow round section and the force scaled by 1000. Example: Dpp 100, DiPp 0, Epp
            // 210000, force 100 gives about 10087. A zero force makes the quotient infinite.
            OutPut.LppSupport = Math.Sqrt((Math.Pow(Math.PI, 3) * Epp * (Math.Pow(Dpp, 4) - Math.Pow(DiPp, 4))) / (64000 * OutPut.FsDes_SfServo));
        }

        /// <summary>
        /// This method calculates AminPp.
        /// </summary>
        private void AminPp()
        {
            // Annulus area pi/4*(D^2 - d^2); DppMin 60 and DippMin 20 give pi/4*3200 = 2513.3.
            // This is the smallest section, so it gives the highest nominal stress.
            OutPut.AminPp = (1d / 4) * Math.PI * ((Math.Pow(DppMin, 2.0)) - Math.Pow(DippMin, 2.0));
        }

        /// <summary>
        /// This method calculates SigmaNppMax.
        /// </summary>
        private void SigmaNppMax()
        {
            // Force times 1000 over the minimum area; 500 over 2513.3 gives about 198.9.
            OutPut.SigmaNppMax = 1000 * OutPut.FsDes_SfServo / OutPut.AminPp;
        }

        /// <summary>
        /// This method calculate FpitchPp.
        /// </summary>
        private void FpitchPp()
        {
            OutPut.FpitchPp = OutPut.Ffr11 * Z;
        }

        /// <summary>
        /// This method calculates AnotchPp.
        /// </summary>
        private void AnotchPp()
        {
            OutPut.AnotchPp = (1d / 4) * Math.PI * ((Math.Pow(DnotchPp, 2.0)) - Math.Pow(DiNotchPp, 2.0));
        }

        /// <summary>
        /// This method calculate default AlphaPp.
        /// </summary>
        private void DefaultAlphaPp()
        {
            // Radial boring takes a fixed default of 3. The fillet formula needs Dpps greater than
            // DnotchPp, because sqrt(Dpps/DnotchPp - 1) is a divisor: equality divides by zero,
            // and a smaller Dpps takes the root of a negative number.
            if (Model.NotchTypePushPullRod == TypeOfNotchEnum.RadialBoring)
            {
                Model.FatigueModelPushPullRod.AlphaDefault = 3;
            }
            else
            {
                if (Dpps <= DnotchPp)
                {
                    // The error is collected rather than thrown, so Execute continues and
                    // AlphaDefault keeps whatever value it held before.
                    DataModel.CalculationErrorCollection.Add(" - If notch type of push pull rod is fillet, Dpps should be larger than Dnotch_pp");
                }
                else
                {
                    // Example: Dpps 120, DnotchPp 100, Rfpp 5 give (1.23 - 0.12/0.447) *
                    // 0.05^-0.25 = 0.962 * 2.115, about 2.03.
                    Model.FatigueModelPushPullRod.AlphaDefault = (1.23d - 0.12d / Math.Sqrt(Dpps / DnotchPp - 1)) * (Math.Pow(Rfpp / DnotchPp, -0.25));
                }
            }

            // The default overwrites Alpha and raises a change notification only when
            // UseDefaultValue is set; otherwise the user's Alpha is kept for the fatigue run.
            if (Model.FatigueModelPushPullRod.UseDefaultValue)
            {
                Model.FatigueModelPushPullRod.Alpha = Model.FatigueModelPushPullRod.AlphaDefault;
                Model.FatigueModelPushPullRod.NotifyPropertyChanged(() => Model.FatigueModelPushPullRod.Alpha);
            }
            Model.FatigueModelPushPullRod.Alpha = Model.FatigueModelPushPullRod.Alpha;
        }

        /// <summary>
        /// This method calculate default BetaPp.
        /// </summary>
        private void DefaultBetaPp()
        {
            // The default Beta for the rod is always 1, whatever the notch type.
            Model.FatigueModelPushPullRod.BetaDefault = 1;

            if (Model.FatigueModelPushPullRod.UseDefaultValue)
            {
                Model.FatigueModelPushPullRod.Beta = 1;
                Model.FatigueModelPushPullRod.NotifyPropertyChanged(() => Model.FatigueModelPushPullRod.Beta);
            }
            Model.FatigueModelPushPullRod.Beta = Model.FatigueModelPushPullRod.Beta;
        }

        /// <summary>
        /// This method calculate SigmaMppPitch.
        /// </summary>
        private void SigmaMppPitch()
        {
            // A mean stress exists only for the tension-in-ahead load type; every other load type
            // gets zero. When the pitch FEM flag is set, the FEM value replaces the analytic one.
            if (Model.PpLoadType == NormalLoadingOfPushPullRodEnum.TensionForceInAheadCondition)
            {
                OutPut.SigmaMppPitch = Model.UseStressFromFemForPitchAdjustmentsPp ? Model.NominalMeanStressPitchPpFem : 1000 * OutPut.FsNorm / OutPut.AnotchPp;
            }
            else
            {
                OutPut.SigmaMppPitch = 0;
            }
        }

        /// <summary>
        /// This method calculate SigmaMppSs.
        /// </summary>
        private void SigmaMppSs()
        {
            if (Model.PpLoadType == NormalLoadingOfPushPullRodEnum.TensionForceInAheadCondition)
            {
                // The analytic start-stop mean stress uses half of FsOper.
                OutPut.SigmaMppSs = Model.UseStressFromFemForStartStopPp ? Model.NominalMeanStressSsPpFem : (0.5 * OutPut.FsOper) / OutPut.AnotchPp * 1000;
            }
            else
            {
                OutPut.SigmaMppSs = 0;
            }
        }

        /// <summary>
        /// This method calculate SigmaAppPitch.
        /// </summary>
        private void SigmaAppPitch()
        {
            // Unlike the mean stress, the amplitude is not gated by load type. It uses the pitch
            // force with its safety factor, or the FEM amplitude.
            OutPut.SigmaAppPitch = Model.UseStressFromFemForPitchAdjustmentsPp ? Model.NominalStressAmpPitchPpFem : OutPut.FpitchPp_SfPitch / OutPut.AnotchPp * 1e3;
        }

        /// <summary>
        /// This method calculate SigmaAppSs.
        /// </summary>
        private void SigmaAppSs()
        {
            // Half of FsOper_SfSs is used as the start-stop amplitude.
            OutPut.SigmaAppSs = Model.UseStressFromFemForStartStopPp ? Model.NominalStressAmpSsPpFem : (0.5 * OutPut.FsOper_SfSs / OutPut.AnotchPp) * 1e3;
        }

        /// <summary>
        /// This method calculates AweldPp.
        /// </summary>
        private void AweldPp()
        {
            // Same annulus formula, applied at the weld diameters.
            OutPut.AweldPp = (1d / 4) * Math.PI * ((Math.Pow(DweldPp, 2.0)) - Math.Pow(DiWeldPp, 2.0));
        }

        /// <summary>
        /// This method calculate SigmaAppWeldPitch.
        /// </summary>
        private void SigmaAppWeldPitch()
        {
            // Weld stresses ignore the FEM flags and are always analytic.
            OutPut.SigmaAppWeldPitch = OutPut.FpitchPp_SfPitch / OutPut.AweldPp * 1000;
        }

        /// <summary>
        /// This method calculate SigmaAppWeldSs
        /// </summary>
        private void SigmaAppWeldSs()
        {
            OutPut.SigmaAppWeldSs = (0.5d * OutPut.FsOper_SfSs) / OutPut.AweldPp * 1000;
        }

        /// <summary>
        /// This method calculate AminPpFlBolt.
        /// </summary>
        private void AminPpFlBolt()
        {
            // Total root area of NppFlBolt bolts; 8 bolts of DminPpFlBolt 20 give 8*pi/4*400 =
            // 2513.3.
            OutPut.AminPpFlBolt = NppFlBolt * Math.PI / 4 * Math.Pow(DminPpFlBolt, 2);
        }

        /// <summary>
        /// This method SigmaMaxPpFlBolt.
        /// </summary>
        private void SigmaMaxPpFlBolt()
        {
            // The maximum bolt stress adds the fraction KppFlbolt of the load stress to
            // Sigma0PpFlbolt. Example: KppFlbolt 0.2 with a 198.9 load stress adds 39.8.
            OutPut.SigmaMaxPpFlBolt = Sigma0PpFlbolt + KppFlbolt * 1000 * OutPut.FsDes_SfServo / OutPut.AminPpFlBolt;
        }

        /// <summary>
        /// This method calculate SigmaMinPpFlBolt.
        /// </summary>
        private void SigmaMinPpFlBolt()
        {
            // The minimum takes the remaining (1 - KppFlbolt) share without Sigma0PpFlbolt; the
            // same example gives 159.2.
            OutPut.SigmaMinPpFlBolt = (1 - KppFlbolt) * 1000 * OutPut.FsDes_SfServo / OutPut.AminPpFlBolt;
        }

        /// <summary>
        /// This method calculate SigmaPpThrAll.
        /// </summary>
        private void SigmaPpThrAll()
        {
            // Example: DppThr 100 gives 100^-0.15 = 0.501, so beta is 1 - 0.185 = 0.815.
            double beta = 1 - 0.37 * Math.Pow(DppThr, -0.15);
            // Simplified, this is 4*beta*LppThr*minYield/(sqrt(3)*DppThr). The lower of the rod
            // and sleeve yield strengths governs.
            OutPut.SigmaPpThrAll = beta * DppThr * LppThr * Math.Min(SigmaYpp, SigmaYSleeve) / (Math.Sqrt(3) * Math.Pow(DppThr, 2) / 4);
        }

        /// <summary>
        /// This method calculate SigmaPpThrO.
        /// </summary>
        private void SigmaPpThrO()
        {
            // The three thread stresses divide the same force by the outer ring between DoPpThr
            // and DppThr, the inner ring between DppThr and DiPpThr, and the full circle at
            // DppThr. A ring of zero width divides by zero.
            OutPut.SigmaPpThrO = 1000 * OutPut.FsDes_SfServo / (Math.PI / 4.0 * (DoPpThr * DoPpThr - DppThr * DppThr));
        }

        /// <summary>
        /// This method calculate SigmaPpThrI.
        /// </summary>
        private void SigmaPpThrI()
        {
            OutPut.SigmaPpThrI = 1000 * OutPut.FsDes_SfServo / (Math.PI / 4.0 * (DppThr * DppThr - DiPpThr * DiPpThr));
        }

        /// <summary>
        /// This method calculate SigmaPpThr.
        /// </summary>
        private void SigmaPpThr()
        {
            OutPut.SigmaPpThr = 1000 * OutPut.FsDes_SfServo / (Math.PI / 4.0 * DppThr * DppThr);
        }

        /// <summary>
        /// This method calculate K.
        /// </summary>
        private void K()
        {
            // Sums two thick-walled cylinder compliance terms of the form ((1+q^2)/(1-q^2) +
            // nu)/E. For the rod, q is DiPpConn/DppConn; for the crosshead, q is DppConn/Dcross. A
            // ratio of 1 divides by zero.
            OutPut.K = 1 / Epp * ((1 + Math.Pow((DiPpConn / DppConn), 2)) / (1 - Math.Pow((DiPpConn / DppConn), 2)) + NuPp) + 1 / Ecross * ((1 + Math.Pow((DppConn / Dcross), 2)) / (1 - Math.Pow((DppConn / Dcross), 2)) + NuCross);
        }

        /// <summary>
        /// This method calculate Pmin.
        /// </summary>
        private void Pmin()
        {
            // The force, scaled by Ssf and 1000, is divided by Mupp times the contact surface
            // pi*Tcross*DppConn.
            OutPut.Pmin = Ssf * 1000 * OutPut.FsDes_SfServo / (Mupp * Math.PI * Tcross * DppConn);
        }

        /// <summary>
        /// This method calculate DeltaD.
        /// </summary>
        private void DeltaD()
        {
            // Requires Pmin and K from the two preceding steps; with an unset output they would be
            // read as whatever the output holds.
            OutPut.DeltaD = OutPut.Pmin * DppConn * OutPut.K;
        }

        /// <summary>
        /// This method calcualte fatigue for main class
        /// </summary>
        private void CalculateFatigueMainClass()
        {
            // One shared model is reconfigured before each CalculateFatigue call, so any field not
            // reset for a case keeps the value from the previous case.
            FatigueModel fatigueModelPushPull = Model.FatigueModelPushPullRod;
            FatigueStrength fatigueStrength = new FatigueStrength(fatigueModelPushPull, OutPut, false);
            // The ice-class pass sets IceClassType to the model's ice class, so it is reset here
            // so that an earlier run cannot leak into the main-class results.
            fatigueModelPushPull.IceClassType = IceClassEnum.NoIceClass;

            // An unmapped material throws NmcpException, which aborts Execute before any fatigue
            // result is written.
            MaterialTypeFatigueEnum? materialType = ControllablePitchMechanismUtilities.GetMaterialTypePushPullRod(Model.MaterialOfPushPullRod);
            if (materialType != null)
            {
                fatigueModelPushPull.MaterialType = (MaterialTypeFatigueEnum)materialType;
            }
            else
            {
                throw new NmcpException("The push pull rod material type is not supported in fatigue calcualtion!");
            }
            if (Model.IsRelevantPpNotch)
            {
                fatigueModelPushPull.ComponentType = ComponentTypeEnum.PushPullRodNotch;

                fatigueModelPushPull.SigmaMean = Model.UseStressFromFemForPitchAdjustmentsPp ? Model.NominalMeanStressPitchPpFem : OutPut.SigmaMppPitch;
                fatigueModelPushPull.SigmaLocAmp = Model.UseStressFromFemForPitchAdjustmentsPp ? Model.LocalStressAmpPitchPpFem : 0;
                fatigueModelPushPull.SigmaNomAmp = Model.UseStressFromFemForPitchAdjustmentsPp ? Model.NominalStressAmpPitchPpFem : 0;
                fatigueModelPushPull.IsUseStressFromFem = Model.UseStressFromFemForPitchAdjustmentsPp;
                // Pitch is evaluated over Npitch cycles and start-stop over Nss. Without FEM, the
                // local and nominal amplitudes are passed as zero.
                OutPut.SigmaNppPitchAll = fatigueStrength.CalculateFatigue(Npitch, fatigueModelPushPull.UseDefaultValue);

                fatigueModelPushPull.SigmaMean = Model.UseStressFromFemForStartStopPp ? Model.NominalMeanStressSsPpFem : OutPut.SigmaMppSs;
                fatigueModelPushPull.SigmaLocAmp = Model.UseStressFromFemForStartStopPp ? Model.LocalStressAmpSsPpFem : 0;
                fatigueModelPushPull.SigmaNomAmp = Model.UseStressFromFemForStartStopPp ? Model.NominalStressAmpSsPpFem : 0;
                fatigueModelPushPull.IsUseStressFromFem = Model.UseStressFromFemForStartStopPp;
                OutPut.SigmaBppSsAll = fatigueStrength.CalculateFatigue(Nss, fatigueModelPushPull.UseDefaultValue);
            }
            // When both the notch and weld flags are set, the notch results are computed first and
            // ComponentType is then switched to the weld.
            if (Model.IsRelevantPpWeld)
            {
                fatigueModelPushPull.ComponentType = ComponentTypeEnum.PushPullRodWeld;
                fatigueModelPushPull.WeldType = WeldType;
                fatigueModelPushPull.SigmaLocAmp = 0;
                fatigueModelPushPull.SigmaNomAmp = 0;
                fatigueModelPushPull.IsUseStressFromFem = false;

                // Welds are evaluated with a zero mean stress for both load cases and without FEM
                // stresses.
                fatigueModelPushPull.SigmaMean = 0;
                OutPut.SigmaNppWeldPitchAll = fatigueStrength.CalculateFatigue(Npitch, fatigueModelPushPull.UseDefaultValue);

                fatigueModelPushPull.SigmaMean = 0;
                OutPut.SigmaBppWeldSsAll = fatigueStrength.CalculateFatigue(Nss, fatigueModelPushPull.UseDefaultValue);
            }
        }

        /// <summary>
        /// This method calcualte if the ice class is not "No ice class" or "C".
        /// </summary>
        private void IceClassCalculation()
        {
            // Bulkling must run first because it sets FmaxPpIce, which the flange, thread and
            // shrink-fit ice checks read. StressForFatigueCalc sets the stresses used by the
            // cumulative fatigue step.
            Bulkling();
            StressForFatigueCalc();
            if (Model.IsRelevantPpBoltedFlange)
            {
                BoltedFlangeConnection();
            }
            if (Model.IsRelevantPpThreadedConnection)
            {
                ThreadedConnection();
            }
            if (Model.IsRelevantPpShrinkFitToCrosshead)
            {
                ShrinkFitConnection();
            }
            if (Model.IsRelevantPpNotch || Model.IsRelevantPpWeld)
            {
                CalculateAccumulateFatigueIceClass();
            }
        }

        /// <summary>
        /// This method calculate Bulkling for Ice Class.
        /// </summary>
        private void Bulkling()
        {
            // With the pin fixed in the crank disk, no angle correction is applied. The
            // trailing-edge position compares FcrpFb, and any other position compares FcrpFf,
            // against Fex_SfIceFex.
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk)
            {
                OutPut.FbucklPpIce = Math.Max(CrankPinPosition == CrankPinPositionEnum.NearTrailingEdge ? OutPut.FcrpFb : OutPut.FcrpFf, OutPut.Fex_SfIceFex);
            }
            else
            {
                if (CrankPinPosition == CrankPinPositionEnum.NearTrailingEdge)
                {
                    // Any crank-pin type other than FixedInCrankDisk divides by cos(PhiIceMax),
                    // with the angle in degrees; PhiIceMax 30 turns a force of 100 into 115.5.
                    OutPut.FbucklPpIce = Math.Max(OutPut.FcrpFb, OutPut.Fex_SfIceFex) / Math.Cos(PhiIceMax * Math.PI / 180);
                }
                else
                {
                    OutPut.FbucklPpIce = Math.Max(OutPut.FcrpFf, OutPut.Fex_SfIceFex) / Math.Cos(PhiIceMax * Math.PI / 180);
                }
            }

            // Same buckling-length formula as LppSupport, using the ice buckling force.
            OutPut.LppSupportIce = Math.Sqrt((Math.Pow(Math.PI, 3) * Epp * (Math.Pow(Dpp, 4) - Math.Pow(DiPp, 4))) / (64000 * OutPut.FbucklPpIce));
            // Takes the largest of FcrpFb, FcrpFf and FcrpFex; the cosine division below applies
            // only to FixedInCrossHead.
            OutPut.FmaxPpIce = Math.Max(OutPut.FcrpFb, OutPut.FcrpFf);
            OutPut.FmaxPpIce = Math.Max(OutPut.FmaxPpIce, OutPut.FcrpFex);
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.FmaxPpIce /= Math.Cos(PhiIceMax * Math.PI / 180);
            }
            // Reuses AminPp from the main pass.
            OutPut.SigmaNPpMaxIce = OutPut.FmaxPpIce / OutPut.AminPp * 1000;
        }

        /// <summary>
        /// This method calcualte StressForFatigueCalc.
        /// </summary>
        private void StressForFatigueCalc()
        {
            // The dynamic ice force is the mean of the two fatigue forces; FcrpFfFat 40 and
            // FcrpFbFat 60 give 50.
            OutPut.FdynPpIce = (OutPut.FcrpFfFat + OutPut.FcrpFbFat) / 2;
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.FdynPpIce /= Math.Cos(PhiIceDyn * Math.PI / 180);
            }
            if (Model.IsRelevantPpNotch)
            {
                // AnotchPp is only set in the notch block, which is guarded by the same flag.
                OutPut.SigmaMPpIce = Model.UseStressFromFemForIceClassLoadPp ? Model.NominalMeanStressIcePpFem : (OutPut.FsIce / OutPut.AnotchPp) * 1e3;
                OutPut.SigmaAPpIce = Model.UseStressFromFemForIceClassLoadPp ? Model.NominalStressAmpIcePpFem : (OutPut.FdynPpIce / OutPut.AnotchPp) * 1e3;
            }
            if (Model.IsRelevantPpWeld)
            {
                // AweldPp comes from the main weld block, which has the same guard.
                OutPut.SigmaAPpWeldIce = (OutPut.FdynPpIce / OutPut.AweldPp) * 1e3;
            }
        }

        /// <summary>
        /// This method calculate the bolted flange connection for ice class.
        /// </summary>
        private void BoltedFlangeConnection()
        {
            // Same formula as SigmaMaxPpFlBolt, but uses FmaxPpIce and the bolt area from the main
            // pass.
            OutPut.SigmaMaxPpFlBoltIce = Sigma0PpFlbolt + KppFlbolt * 1000 * OutPut.FmaxPpIce / OutPut.AminPpFlBolt;
        }

        /// <summary>
        /// This method calculate the threaded connection for ice class.
        /// </summary>
        private void ThreadedConnection()
        {
            // Uses the same three areas as the main-class thread stresses, loaded with FmaxPpIce.
            OutPut.SigmaPpThrOutIce = 1000 * OutPut.FmaxPpIce / (Math.PI / 4.0 * (Math.Pow(DoPpThr, 2.0) - Math.Pow(DppThr, 2.0)));
            OutPut.SigmaPpThrInnerIce = 1000 * OutPut.FmaxPpIce / (Math.PI / 4.0 * (Math.Pow(DppThr, 2.0) - Math.Pow(DiPpThr, 2.0)));
            // The divisor uses the same pi/4*D^2 area as SigmaPpThr.
            OutPut.SigmaPpThrIce = 1000 * OutPut.FmaxPpIce / (Math.PI / 4.0 * Math.Pow(DppThr, 2.0));
        }

        /// <summary>
        /// This method calculate the shrink fit connection for ice class.
        /// </summary>
        private void ShrinkFitConnection()
        {
            // Same formula as Pmin, using FmaxPpIce; DeltaDIce reuses the K from the main pass.
            OutPut.PminIce = Ssf * 1000 * OutPut.FmaxPpIce / (Mupp * Math.PI * Tcross * DppConn);
            OutPut.DeltaDIce = OutPut.PminIce * DppConn * OutPut.K;
        }

        /// <summary>
        /// This method calcualte CalculateAccumulateFatigueIceClass.
        /// </summary>
        private void CalculateAccumulateFatigueIceClass()
        {
            FatigueModel fatigueModelPushPull = Model.FatigueModelPushPullRod;
            // CalculateFatigueMainClass resets this to NoIceClass on the next run.
            fatigueModelPushPull.IceClassType = Model.IceClass;

            MaterialTypeFatigueEnum? materialType = ControllablePitchMechanismUtilities.GetMaterialTypePushPullRod(Model.MaterialOfPushPullRod);
            if (materialType != null)
            {
                fatigueModelPushPull.MaterialType = (MaterialTypeFatigueEnum)materialType;
            }
            else
            {
                throw new NmcpException("The push pull rod material type is not supported in fatigue calcualtion!");
            }
            CumulativeFatigue cumulativeFatigueIce;
            // Beta is set to 1 on the shared model for this pass; the previous Beta is restored
            // afterwards.
            var userBeta = fatigueModelPushPull.Beta;
            fatigueModelPushPull.Beta = 1;
            fatigueModelPushPull.I = Model.I;
            fatigueModelPushPull.Nice = Model.Nice;
            // Zice is set to the number of blades; K is 0.75 for an open propeller and 1 for any
            // other type.
            fatigueModelPushPull.Zice = Model.NumberOfBlades;
            fatigueModelPushPull.K = Model.PropellerType == PropellerTypeEnum.Open ? 0.75 : 1;

            if (Model.IsRelevantPpNotch)
            {
                fatigueModelPushPull.ComponentType = ComponentTypeEnum.PushPullRodNotch;

                fatigueModelPushPull.SigmaAMax = OutPut.SigmaAPpIce;
                fatigueModelPushPull.SigmaMean = Model.UseStressFromFemForIceClassLoadPp ? Model.NominalMeanStressIcePpFem : OutPut.SigmaMPpIce;
                fatigueModelPushPull.SigmaLocAmp = Model.UseStressFromFemForIceClassLoadPp ? Model.LocalStressAmpIcePpFem : 0;
                fatigueModelPushPull.SigmaNomAmp = Model.UseStressFromFemForIceClassLoadPp ? Model.NominalStressAmpIcePpFem : 0;
                fatigueModelPushPull.IsUseStressFromFem = Model.UseStressFromFemForIceClassLoadPp;
                // The out-of-limit flag is cleared before the run so that it starts false.
                fatigueModelPushPull.IsOutOfFatigueLimitPpNotch = false;

                // A new CumulativeFatigue is created after all model fields are set, once per
                // component.
                cumulativeFatigueIce = new CumulativeFatigue(fatigueModelPushPull, OutPut);
                OutPut.MDRtotPpNotch = cumulativeFatigueIce.CalculateCumulativeFatigueIce(fatigueModelPushPull.UseDefaultValue);
            }

            if (Model.IsRelevantPpWeld)
            {
                fatigueModelPushPull.ComponentType = ComponentTypeEnum.PushPullRodWeld;

                // The weld uses a zero mean stress and no FEM stresses.
                fatigueModelPushPull.SigmaAMax = OutPut.SigmaAPpWeldIce;
                fatigueModelPushPull.SigmaMean = 0;
                fatigueModelPushPull.SigmaLocAmp = 0;
                fatigueModelPushPull.SigmaNomAmp = 0;
                fatigueModelPushPull.IsUseStressFromFem = false;
                fatigueModelPushPull.IsOutOfFatigueLimitPpWeld = false;

                cumulativeFatigueIce = new CumulativeFatigue(fatigueModelPushPull, OutPut);
                OutPut.MDRtotPpWeld = cumulativeFatigueIce.CalculateCumulativeFatigueIce(fatigueModelPushPull.UseDefaultValue);
            }
            fatigueModelPushPull.Beta = userBeta;
        }

        #endregion
    }
}
