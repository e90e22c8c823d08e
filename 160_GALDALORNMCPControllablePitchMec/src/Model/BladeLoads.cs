/*
 * Derives per-blade propeller loads from shared model inputs and writes them into OutPut. Execute
 * runs the steps in a fixed order because later steps read values that earlier ones stored; for
 * example, FtBlMean reads QblMean and ThBlMax reads ThblMean. Some steps also read OutPut values
 * this class does not write, such as FblMean, FblMax, FsNorm, FsOper and the factored ice forces,
 * so those must be set before Execute runs. For ice classes other than NoIceClass and IceC, it
 * adds ice moments and spindle torques.
 */
using System;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class BladeLoads : SolverBase
    {
        /// <summary>
        /// Fraction of the propeller radius Dp/2 at which the blade load acts: 0.82 for tunnel
        /// thrusters, 0.7 otherwise.
        /// </summary>
        private readonly double _rBlLoad;
        public BladeLoads(DataModel datamodel, SolverOutput outputData) : base(datamodel, outputData)
        {
            _rBlLoad = Model.IsTunnelThruster ? 0.82 : 0.7;
        }

        public override void Execute()
        {
            ThblMean();
            QblMean();
            FtBlMean();
            AlphaFblMean();
            MbBlFlangeMean();

            ThBlMax();
            FtBlMax();
            MbBlFlangeMax();
            QspHCdyn();

            FblCentr();

            QcrPinMeanMcr();
            QcrPinMeanSS();
            QcrPinASS();

            if (Model.IceClass!= IceClassEnum.NoIceClass && Model.IceClass!= IceClassEnum.IceC)
            {
                CalMbBlFlange_ice();
                CalQsp_ice();
                CalOtherBladeLoads();
            }
        }

        private void ThblMean()
        {
            OutPut.ThblMean = Z > 0 ? Tho / Z : 0;
        }

        private void QblMean()
        {
            // Torque per blade is power over blade count times angular speed 2πN/60, with N in
            // revolutions per minute. For example, P = 1000, Z = 4 and N = 60 give 1000 / (4 ×
            // 6.283) ≈ 39.8. Zero blades yields 0.
            OutPut.QblMean = Z > 0 ? P / (Z * 2 * Math.PI * N / 60) : 0;
        }

        private void FtBlMean()
        {
            var qblMean = OutPut.QblMean;
            // Turns blade torque into a tangential force at the load radius. With Dp = 4 and the
            // 0.7 fraction the arm is 1.4, so 39.8 becomes about 28.4.
            OutPut.FtBlMean = qblMean / (_rBlLoad * Dp / 2);
        }

        private void AlphaFblMean()
        {
            // Fills PhiMcr only when it is not positive, converting AlphaFblMean from degrees to
            // radians. The crank pin steps pass it straight to Math.Cos.
            if (PhiMcr <= 0)
            {
                PhiMcr = OutPut.AlphaFblMean * Math.PI / 180;
            }
        }

        private void MbBlFlangeMean()
        {
            var fbLmean = OutPut.FblMean;
            // The lever arm is the load radius minus the flange height. HFlange is divided by
            // 1000, so it is in thousandths of the unit of Dp.
            OutPut.MbBlFlangeMean = fbLmean * (_rBlLoad * Dp / 2 - HFlange / 1000);
        }

        private void ThBlMax()
        {
            var thBlMean = OutPut.ThblMean;
            OutPut.ThblMax = CthMax * thBlMean;
        }

        private void FtBlMax()
        {
            var ftBlMean = OutPut.FtBlMean;
            OutPut.FtBlMax = CftMax * ftBlMean;
        }

        private void MbBlFlangeMax()
        {
            var fbLmax = OutPut.FblMax;
            OutPut.MbBlFlangeMax = fbLmax * (_rBlLoad * Dp / 2 - HFlange / 1000);
        }

        private void QspHCdyn()
        {
            var fblMean = OutPut.FblMean;
            OutPut.QspHCdyn = Model.DeltaRatt * C60 * Model.Mt * fblMean;
        }

        private void FblCentr()
        {
            // Blade weight times angular speed squared times the radius Rgrav × Dp/2, scaled by
            // 0.001, plus FintPress.
            OutPut.FblCentr = Wblade * Math.Pow(2 * Math.PI * N / 60, 2) * Model.Rgrav * Dp / 2 * 0.001 + FintPress;
        }

        private void QcrPinMeanMcr()
        {
            var fsNorm = OutPut.FsNorm;
            // For a pin fixed in the cross head, the force grows by 1/cos(PhiMcr) and the torque
            // by 1/cos². Otherwise the force is the plain share fsNorm/Z and the torque is reduced
            // by cos(PhiMcr).
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.FcrPinMeanMcr = Z > 0 ? fsNorm / Z / Math.Cos(PhiMcr) : 0;
                OutPut.QcrPinMeanMcr = Z > 0 ? fsNorm * Rcrp / Z / Math.Pow(Math.Cos(PhiMcr), 2) / 1000 : 0;
            }
            else
            {
                OutPut.FcrPinMeanMcr = Z > 0 ? fsNorm / Z : 0;
                OutPut.QcrPinMeanMcr = Z > 0 ? fsNorm * Rcrp * Math.Cos(PhiMcr) / Z / 1000 : 0;
            }
        }

        private void QcrPinMeanSS()
        {
            var fsOper = OutPut.FsOper;
            var fcrPinMeanSS = 0.0;
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                // With dynamic positioning the mean is 0 and the amplitude is the full fsOper/Z.
                // Otherwise mean and amplitude are both half of it. For example, fsOper = 800 and
                // Z = 4 give mean 100 and amplitude 100, or mean 0 and amplitude 200 under Dynpos.
                OutPut.FcrPinMeanSS = (Model.PropellerOperation == PropellerOperationEnum.Dynpos
                    ? 0
                    : (Z > 0 ? fsOper / 2 / Z / Math.Cos(PhiSs) : 0));
                fcrPinMeanSS = OutPut.FcrPinMeanSS;
                OutPut.QcrPinMeanSS = fcrPinMeanSS * Rcrp / Math.Cos(PhiSs) / 1000;

                OutPut.FcrPinAsS = Model.PropellerOperation == PropellerOperationEnum.Dynpos
                    ? (Z > 0 ? fsOper / Z / Math.Cos(PhiSs) : 0)
                    : OutPut.FcrPinMeanSS;
            }
            else
            {
                OutPut.FcrPinMeanSS =
                    Model.PropellerOperation == PropellerOperationEnum.Dynpos ? 0 : (Z > 0 ? fsOper / 2 / Z : 0);
                fcrPinMeanSS = OutPut.FcrPinMeanSS;
                OutPut.QcrPinMeanSS = fcrPinMeanSS * Rcrp * Math.Cos(PhiSs) / 1000;
                OutPut.FcrPinAsS = Model.PropellerOperation == PropellerOperationEnum.Dynpos
                    ? (Z > 0 ? fsOper / Z : 0)
                    : OutPut.FcrPinMeanSS;
            }
        }

        private void QcrPinASS()
        {
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
            {
                OutPut.QcrPinASS = OutPut.FcrPinAsS_SfSs * Rcrp / 1000 / Math.Cos(PhiSs);
            }
            else
            {
                OutPut.QcrPinASS = OutPut.FcrPinAsS_SfSs * Rcrp * Math.Cos(PhiSs) / 1000;
            }
        }

        private void CalMbBlFlange_ice()
        {
            // Each ice moment is its force times 0.5 × Dp × its own radius fraction, less the
            // flange height. The blade-failure moment keeps the larger of its forward and backward
            // values.
            OutPut.MbBlFlangeFf = OutPut.Ff_SfIceMax * (0.5 * Dp * RFf - HFlange / 1000);
            OutPut.MbBlFlangeFb = OutPut.Fb_SfIceMax * (0.5 * Dp * RFb - HFlange / 1000);
            OutPut.MbBlFlangeFf_SfIceDyn = OutPut.Ff_SfIceDyn * (0.5 * Dp * RFf - HFlange / 1000);
            OutPut.MbBlFlangeFb_SfIceDyn = OutPut.Fb_SfIceDyn * (0.5 * Dp * RFb - HFlange / 1000);
            OutPut.MbBlFlangeFexf = OutPut.Fexf_SfIceFex * (0.5 * Dp * RFex - HFlange / 1000);
            OutPut.MbBlFlangeFexb = OutPut.Fexb_SfIceFex * (0.5 * Dp * RFex - HFlange / 1000);
            OutPut.MbBlFlangeFex = Math.Max(OutPut.MbBlFlangeFexf, OutPut.MbBlFlangeFexb);
        }

        private void CalQsp_ice()
        {
            
            // Each ice force is multiplied by its RS factor; QspFex likewise keeps the larger of
            // forward and backward.
            OutPut.QspFf = OutPut.Ff_SfIceMax*RSFf;
            OutPut.QspFb = OutPut.Fb_SfIceMax*RSFb;
            OutPut.QspFf_SfIceDyn = OutPut.Ff_SfIceDyn*RSFf;
            OutPut.QspFb_SfIceDyn = OutPut.Fb_SfIceDyn*RSFb;
            OutPut.QspFexf = OutPut.Fexf_SfIceFex*RSFex;
            OutPut.QspFexb = OutPut.Fexb_SfIceFex*RSFex;
            OutPut.QspFex = Math.Max(OutPut.QspFexf, OutPut.QspFexb);
        }
        private void CalOtherBladeLoads()
        {
            OutPut.FblCentreIce = FintPress;
            // Combines the mean tangential force and the per-blade ice thrust ThIce/Z as
            // perpendicular components. The moment uses a fixed 0.7 of the radius.
            OutPut.FblMeanIce = Math.Sqrt(Math.Pow(OutPut.FtBlMean,2)+Math.Pow(ThIce/Z,2));
            OutPut.MblMeanIce = 0.7*OutPut.FblMeanIce*0.5*Dp;
        }
     

    }
}
