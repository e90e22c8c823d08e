using System;
using OBBEBEX.One.Common;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// The volume, centre, placement and parts of a volume integrator that the compartments read.
    /// </summary>
    public static class VolumeIntegratorExtensions
    {
        extension(IVolumeIntegrator integrator)
        {
            /// <summary>
            /// The inertia calculator behind the integrator (null for other integrators).
            /// </summary>
            public InertiaPropertiesCalculator VolumeIntegrator => integrator as InertiaPropertiesCalculator;

            /// <summary>
            /// The placement of the integrated mesh; identity for integrators that are not placed.
            /// </summary>
            public Matrix3D Transformation
            {
                get => (integrator as InertiaPropertiesCalculator)?.Transformation ?? Matrix3D.Identity;
                set
                {
                    if (integrator is InertiaPropertiesCalculator calculator)
                        calculator.Transformation = value;
                }
            }

            /// <summary>
            /// The whole enclosed volume.
            /// </summary>
            public double Volume => integrator.Integrate(null, new VolumeIntegrationOptions()).Volume;

            /// <summary>
            /// The centre of the whole enclosed volume.
            /// </summary>
            public Point3D CenterOfBuoyancy => integrator.Integrate(null, new VolumeIntegrationOptions()).CenterOfVolume;

            /// <summary>
            /// The part of the volume on one side of the plane: below it (against its normal) unless
            /// the positive side is asked for.
            /// </summary>
            public IVolumeIntegrator GetPart(Plane plane, bool positiveSide) => new PartVolumeIntegrator(integrator, plane, positiveSide);

            public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetSurfaceIntegrator(Plane plane, bool facingPositive, bool integratePositiveSide, bool pressureIsOnPositiveSide)
            {
                throw new NotSupportedException("Section surfaces are not integrated for compartments.");
            }

            /// <summary>
            /// The centre of gravity and mass of the volume at the calculator's density (1 for other integrators).
            /// </summary>
            public void CoGCalculator(object options, out Point3D cog, out double mass)
            {
                var result = integrator.Integrate(null, new VolumeIntegrationOptions());
                cog = result.CenterOfVolume;
                mass = result.Volume * ((integrator as InertiaPropertiesCalculator)?.Density ?? 1);
            }
        }

        /// <summary>
        /// The volume of an integrator on one side of a plane.
        /// </summary>
        private class PartVolumeIntegrator : IVolumeIntegrator
        {
            private readonly IVolumeIntegrator whole;
            private readonly OrientedPlane plane;

            public PartVolumeIntegrator(IVolumeIntegrator whole, Plane plane, bool positiveSide)
            {
                this.whole = whole;
                var normal = plane.Normal.Normalized();
                this.plane = new OrientedPlane(plane.Position, positiveSide ? -normal : normal);
            }

            public Rect3D GetBounds() => whole.GetBounds();

            public VolumeIntegrationResult Integrate(OrientedPlane cut, VolumeIntegrationOptions options)
            {
                if (cut != null)
                    throw new NotSupportedException("A part is integrated on its own side of its plane only.");
                return whole.Integrate(plane, options);
            }
        }
    }

    /// <summary>
    /// An integrator whose volumes (and masses) are those of another scaled by a factor.
    /// </summary>
    public class VolumeIntegratorScaler : IVolumeIntegrator
    {
        private readonly IVolumeIntegrator integrator;
        private readonly double scaleFactor;

        public VolumeIntegratorScaler(IVolumeIntegrator integrator, double scaleFactor)
        {
            this.integrator = integrator;
            this.scaleFactor = scaleFactor;
        }

        public Rect3D GetBounds() => integrator.GetBounds();

        public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            var result = integrator.Integrate(plane, options);
            result.Volume *= scaleFactor;
            result.Mass *= scaleFactor;
            return result;
        }
    }
}
