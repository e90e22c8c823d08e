using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.ElementModel;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Compartment that is a collection of other compartments - used when performing all-damage analysis
    /// </summary>
    internal class CompositeCompartment : ICompartment
    {
        public double IntactFillingFraction
        {
            get { return 0; }
            set { }
        }

        public double FillingFraction
        {
            get { return 0; }
            set { }
        }

        public double FluidDensity
        {
            get { return 0; }
            private set { }
        }

        private readonly ICompartment[] compartments;
        private readonly int compartmentId;
        private readonly CompositeVolumeIntegrator volumeIntegrator;

        private double groupVolume;
        private double groupFluidDensity;
        private Point3D groupCenterOfVolume;
        private bool damageStatus;
        private double intactPermeability;
        private double floodedPermeability;
        private bool plateThicknessCorrection;

        /// <summary>
        /// The caller's array is kept by reference, not copied, so later changes to its entries are
        /// seen through this compartment.
        /// </summary>
        internal CompositeCompartment(ICompartment[] compartments, int compartmentId)
        {
            this.compartments = compartments;
            this.compartmentId = compartmentId;
            // Null entries stay null in the integrator sequence, so position i always lines up
            // with compartments[i]. A null array makes Select throw ArgumentNullException here.
            volumeIntegrator = new CompositeVolumeIntegrator(compartments.Select(c => c == null ? null : c.GetVolumeIntegrator()));
        }

        /// <summary>
        /// Volume of the compartment
        /// </summary>
        public double Volume
        {
            get { return 0; }
            private set { }
        }

        /// <summary>
        /// Center of volume of the compartment.
        /// </summary>
        public Point3D CenterOfVolume
        {
            get { return groupCenterOfVolume; }
            private set { }
        }

        /// <summary>
        /// Fluid center of gravity of the compartment
        /// </summary>
        public Point3D FluidCenterOfGravity
        {
            get
            {
                double mass = 0, x = 0, y = 0, z = 0;
                foreach (var c in compartments.Where(c => c != null))
                {
                    var m = c.Volume * c.FillingFraction * c.FluidDensity;
                    var p = c.FluidCenterOfGravity;
                    mass += m;
                    x += m * p.X;
                    y += m * p.Y;
                    z += m * p.Z;
                }

                return mass == 0 ? Point3D.Undefined : new Point3D(x / mass, y / mass, z / mass);
            }
        }

        /// <summary>
        /// Set the compartment to be damaged and flooded
        /// </summary>
        public bool IsDamaged
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Set the compartment to be intact and have a free surface
        /// </summary>
        public bool HasFreeSurface
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Set the compartment to be flooded and have no free surface.
        /// </summary>
        /// <remarks>
        /// Set only if the top of a damaged compartment is below the waterline.
        /// </remarks>
        public bool IsFloodedByOpening
        {
            get { return true; }
            set { }
        }

        public bool IsDeckTank
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Openings of the compartment.
        /// </summary>
        public IEnumerable<IOpening> Openings
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Permeability of the space containing the fluid when the
        /// ship is damaged.
        /// </summary>
        public double FloodedPermeability
        {
            get { return 0; }
            private set { }
        }

        /// <summary>
        /// Permeability of the space containing the fluid when the
        /// ship is intact.
        /// </summary>
        public double IntactPermeability
        {
            get { return 0; }
            private set { }
        }

        /// <summary>
        /// Indicates if the compartment supports Plate Thickness Correction or not
        /// </summary>
        public bool PlateThicknessCorrection
        {
            get { return true; }
            private set { }
        }

        /// <summary>
        /// The Id of the Compartment.
        /// </summary>
        public int Id
        {
            get { return 0; }
        }

        /// <summary>
        /// Get the volume integrator for the compartment.
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return null;
        }

        /// <summary>
        /// Get the part of the volume integrator below the draughtplane for this compartment.
        /// </summary>
        public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection)
        {
            return null;
        }

        /// <summary>
        /// Get the surface integrator for the compartment at the given cross section
        /// </summary>
        /// <param name="crossSection">The cross section given in global coordinates</param>
        /// <param name="integratePositiveSide">True for the part of the plane with positive distance; false for the part with negative distance</param>
        public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
        {
            return null;
        }

        /// <summary>
        /// Clone the compartment into a new compartment object
        /// </summary>
        public ICompartment Clone()
        {
            return null;
        }

        public void Initialize(ILoadCase loadCase)
        {
        }
    }
}
