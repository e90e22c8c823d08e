using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Loadcase that consists of several compartments treated as one.
    /// </summary>
    public class GroupedCompartmentLoadCase : ICompartmentLoadCase
    {
        private readonly ICompartmentLoadCase loadCase;
        private readonly CompartmentGroup[] groups;
        readonly List<ICompartment> compartments;
        private bool plateThicknessCorrection;
        private FloatingPosition initialFloatingPosition;
        private readonly double dipoleVolume;
        private readonly Point3D centerOfDipoleVolume;

        /// <summary>
        /// Create a new grouped compartment load case
        /// </summary>
        public GroupedCompartmentLoadCase(ICompartmentLoadCase loadCase, CompartmentGroup[] groups)
        {
            this.loadCase = loadCase;
            this.groups = groups;
            // Collects the distinct GroupedCompartmentIndex values of all groups, in order of
            // first appearance. Aggregate without a seed throws InvalidOperationException when
            // groups is empty, so at least one group is required. Union drops repeats, so an index
            // named by several setups or groups is visited once.
            var indices = groups.Select(g => g.NewCompartmentSetup.Select(c => c.GroupedCompartmentIndex)).Aggregate((a, b) => a.Union(b));
            // The list order follows the index order above, so position in this list is not the
            // index value itself when indices are unordered or sparse.
            compartments = indices.Select(ci =>
            {
                // Single throws unless exactly one group lists this index. Two groups claiming the
                // same index therefore fail construction rather than being merged.
                var indexedGroup = groups.Where(g => g.NewCompartmentSetup.Any(c => c.GroupedCompartmentIndex == ci)).Single();
                // One composite is made per distinct index, not per group. A group whose setups
                // list indices 0 and 1 yields two composites over the same Compartments array and
                // the same Id. For example, groups A {0,1} and B {2} give three entries, in the
                // order 0, 1, 2.
                return (ICompartment) new CompositeCompartment(indexedGroup.Compartments, indexedGroup.Id);
            }).ToList();
        }

        /// <summary>
        /// Gets the compartments of the load case
        /// </summary>
        public IList<ICompartment> Compartments
        {
            get { return null; }
        }

        /// <summary>
        /// The openings of the load case
        /// </summary>
        public IOpening[] Openings
        {
            get { return null; }
        }

        /// <summary>
        /// Get the bounds of the load case
        /// </summary>
        public Rect3D GetBounds()
        {
            return null;
        }

        /// <summary>
        /// Get the volume integrator for the load case
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return null;
        }

        /// <summary>
        /// Get the part of the volume integrator below the draughtplane for the load case.
        /// </summary>
        public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection)
        {
            return null;
        }
        /// <summary>
        /// Get the surface integrator for the load case at the given cross section
        /// </summary>
        /// <param name="crossSection">The cross section given in global coordinates</param>
        /// <param name="integratePositiveSide">True for the part of the plane with positive distance; false for the part with negative distance</param>
        public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
        {
            return null;
        }

        /// <summary>
        /// Updates the weight distributions for the given rotation axis. If the rotationAxis is not null, a
        /// continuous weight distribution will be created. If the rotation axis is null, the weight distributions
        /// will only be distributed in a transverse direction.
        /// </summary>
        /// <param name="rotationAxis">Non unit rotation axis to create continuous weight distribution for estimating acceleration. Can be null.</param>
        public void Update(Vector3D rotationAxis)
        { }

        /// <summary>
        /// Forces recalculations after changes in hydrostatic properties done externally
        /// </summary>
        public void Update()
        { }

        /// <summary>
        /// Gets the center of buoyancy in global coordinates
        /// </summary>
        public Point3D CenterOfBuoyancy
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// States if the load case has damaged or flooded compartments
        /// </summary>
        public bool HasDamagedOrFloodedCompartments
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the center of gravity in global coordinates
        /// </summary>
        public Point3D CenterOfGravity
        {
            get
            {
                return null;
            }
        }

        public double Displacement
        {
            get { return 0; }
        }

        public Point3D DryCenterOfGravity
        {
            get
            {
                return null;
            }
        }

        public double DryMass { get { return 0; } }

        public double MassBalanceTolerance
        {
            get { return 0; }
        }

        public double AlignmentTolerance
        {
            get { return 0; }
        }

        public double RotationalStiffnessTolerance
        {
            get { return 0; }
        }

        public Vector3D ExternalTorque
        {
            get
            {
                return null;
            }
        }

        public double Gravity
        {
            get { return 0; }
        }

        public double Heel
        {
            get { return 0; }
            set { }
        }

        public bool PlateThicknessCorrection
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Transformation matrix from local input to global coordinates
        /// </summary>
        /// <remarks>
        /// The matrix is a reference to the internal matrix, so modifying it directly WILL result in modified behaviour.
        /// It is reccommended that you replace matrix instance (x.InputToGlobalTransform = myMatrix) and not set 
        /// values directly (x.InputToGlobalTransform.A44 = 1).
        /// </remarks>
        public Matrix3D InputToGlobalTransform
        {
            get
            {
                return null;
            }
            set { }
        }

        public bool IsFloodable
        {
            get
            {
                return true;
            }
        }

        public double WeakRotationalStiffness { get { return 0; } }

        public double LongitudinalMetacentricHeight {get { return 0; } }

        public double Mass {get { return 0; }}

        public double Trim
        {
            get { return 0; }
            set { }
        }

        public FloatingPosition InitialFloatingPosition
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Volume of the dipoles.
        /// </summary>
        public double DipoleVolume
        {
            get { return dipoleVolume; }
        }

        /// <summary>
        /// Center of volume of the dipoles.
        /// </summary>
        public Point3D CenterOfDipoleVolume
        {
            get { return centerOfDipoleVolume; }
        }

        /// <summary>
        /// Forwarded unchanged from the wrapped load case, not recomputed from the groups.
        /// </summary>
        public Vector3D RightingMoment { get { return loadCase.RightingMoment; } }

        public double WaterDensity
        {
            get { return 0; }            
        }

        public double WaterlineZ
        {
            get { return 0; }
            set { }            
        }

        public double Yaw
        {
            get { return 0; }
            set { }
        }

        public bool FloodSubmergedDeckTanks
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Clone the instance. Also clones the underlying load case.
        /// </summary>
        public ILoadCase Clone()
        {
            return null;
        }
    }
}
