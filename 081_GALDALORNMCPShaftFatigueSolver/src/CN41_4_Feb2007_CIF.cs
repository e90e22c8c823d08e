// Plain stand-in for the notch and surface influence factor tables of the shaft rule (edition February 2007): the
// rule's tables are not in this tree, so every notch is given the factors of a plain, polished shaft (geometrical stress
// concentration 1, notch sensitivity 1, component influence factors 1). User-specified factors are kept as entered.
using GALDALOR.NMCP.ShaftFatigue.Data;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    public class CN41_4_Feb2007_CIF
    {
        private readonly LoadCase _dm;

        public CN41_4_Feb2007_CIF(LoadCase dm)
        {
            _dm = dm;
        }

        public void SurfaceConditonInfluence_ordinary() => PlainSurface();
        public void SurfaceConditonInfluence_stainless() => PlainSurface();

        public void UserSpecified_LCF()
        {
        }

        public void PlainShaft() => Plain();
        public void ShoulderFillet() => Plain();
        public void FlangeFillet() => Plain();
        public void MultiradiiTransitions() => Plain();
        public void LongitudinalSlot() => Plain();
        public void Keyway_Semicircularends() => Plain();
        public void Keyway_Sledrunnerends() => Plain();
        public void U_Notch() => Plain();
        public void StepWithUndercut() => Plain();
        public void ShrinkFit_Keyway() => Plain();
        public void ShrinkFit_TwoKeyways() => Plain();
        public void ShrinkFit_Keyless() => Plain();
        public void ShrinkFit_WithRelief() => Plain();
        public void RadialHole_Normal() => Plain();
        public void RadialHole_EccentricAxialBore() => Plain();
        public void Spline_Involute() => Plain();
        public void Spline_NonInvolute() => Plain();
        public void SquareGroove() => Plain();

        private void PlainSurface()
        {
            _dm.KHsigma = 1d;
            _dm.KHtau = 1d;
        }

        private void Plain()
        {
            _dm.Alphat = 1d;
            _dm.Alphab = 1d;
            _dm.Mt = 1d;
            _dm.Mb = 1d;
            _dm.KL = 1d;
            if (_dm.KHtau < 1d)
                PlainSurface();
        }
    }
}
