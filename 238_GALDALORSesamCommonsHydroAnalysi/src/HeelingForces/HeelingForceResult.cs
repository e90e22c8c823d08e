/*
 * A mutable result record for one heeling-force sample: the rotation angle, the heeling moment and
 * arm, the lever to the centre of lateral resistance, and that centre in two frames. The class
 * does no computation. Derived result types add their own quantities, and the sampler passes
 * finished instances to its callback.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Every member is a plain get/set pair with no validation. A new instance holds zeros and
    /// default points until a producer sets them.
    /// </summary>
    public class HeelingForceResult
    {
        private double angleOfRotation;
        private double heelingMoment;
        private double heelingArm;
        private double leverToCenterOfLateralResistance;
        private Point3D centerOfLateralResistance;
        private Point3D centerOfLateralResistanceGlobal;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HeelingForceResult()
        {
        }

        /// <summary>
        /// The sampler's GetWindAzimuthAngle takes this value as the azimuth of the rotation axis
        /// in degrees and subtracts 90 from it.
        /// </summary>
        public double AngleOfRotation
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.angleOfRotation;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.angleOfRotation = value;
        }

        public double HeelingMoment
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.heelingMoment;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.heelingMoment = value;
        }

        public double HeelingArm
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.heelingArm;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.heelingArm = value;
        }

        public double LeverToCenterOfLateralResistance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.leverToCenterOfLateralResistance;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.leverToCenterOfLateralResistance = value;
        }

        /// <summary>
        /// This is kept apart from CenterOfLateralResistanceGlobal, so a producer can report the
        /// same point in two frames without overwriting either one.
        /// </summary>
        public Point3D CenterOfLateralResistance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.centerOfLateralResistance;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.centerOfLateralResistance = value;
        }

        public Point3D CenterOfLateralResistanceGlobal
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.centerOfLateralResistanceGlobal;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.centerOfLateralResistanceGlobal = value;
        }
    }
}
