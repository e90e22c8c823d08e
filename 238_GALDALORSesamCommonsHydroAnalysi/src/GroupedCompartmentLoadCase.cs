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
            // One composite compartment per group, over the load case's compartments at the group's indices (the group
            // holds the indices, as 188's compartment contents make it).
            compartments = groups.Select(g => (ICompartment)new CompositeCompartment(g.Compartments.Select(i => loadCase.Compartments[i]).ToArray(), g.Id)).ToList();
        }

        /// <summary>
        /// Gets the compartments of the load case
        /// </summary>
        public IList<ICompartment> Compartments
        {
            get { return compartments; }
        }

        /// <summary>
        /// The openings of the load case
        /// </summary>
        public IOpening[] Openings
        {
            get { return loadCase.Openings; }
        }

        /// <summary>
        /// Get the bounds of the load case
        /// </summary>
        public Rect3D GetBounds()
        {
            return loadCase.GetBounds();
        }

        /// <summary>
        /// Get the volume integrator for the load case
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return loadCase.GetVolumeIntegrator();
        }

        /// <summary>
        /// Get the part of the volume integrator below the draughtplane for the load case.
        /// </summary>
        public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection)
        {
            return loadCase.GetPartVolumeIntegrator(crossSection);
        }
        /// <summary>
        /// Get the surface integrator for the load case at the given cross section
        /// </summary>
        /// <param name="crossSection">The cross section given in global coordinates</param>
        /// <param name="integratePositiveSide">True for the part of the plane with positive distance; false for the part with negative distance</param>
        public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
        {
            return loadCase.GetPartSurfaceIntegrator(crossSection, integratePositiveSide, pressureIsOnPositiveSide);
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
        { loadCase.Update(); }

        /// <summary>
        /// Gets the center of buoyancy in global coordinates
        /// </summary>
        public Point3D CenterOfBuoyancy
        {
            get
            {
                return loadCase.CenterOfBuoyancy;
            }
        }

        /// <summary>
        /// States if the load case has damaged or flooded compartments
        /// </summary>
        public bool HasDamagedOrFloodedCompartments
        {
            get
            {
                return loadCase.HasDamagedOrFloodedCompartments;
            }
        }

        /// <summary>
        /// Gets the center of gravity in global coordinates
        /// </summary>
        public Point3D CenterOfGravity
        {
            get
            {
                return loadCase.CenterOfGravity;
            }
        }

        public double Displacement
        {
            get { return loadCase.Displacement; }
        }

        public Point3D DryCenterOfGravity
        {
            get
            {
                return loadCase.DryCenterOfGravity;
            }
        }

        public double DryMass { get { return loadCase.DryMass; } }

        public double MassBalanceTolerance
        {
            get { return loadCase.MassBalanceTolerance; }
        }

        public double AlignmentTolerance
        {
            get { return loadCase.AlignmentTolerance; }
        }

        public double RotationalStiffnessTolerance
        {
            get { return loadCase.RotationalStiffnessTolerance; }
        }

        public Vector3D ExternalTorque
        {
            get
            {
                return loadCase.ExternalTorque;
            }
        }

        public double Gravity
        {
            get { return loadCase.Gravity; }
        }

        public double Heel
        {
            get { return loadCase.Heel; }
            set { loadCase.Heel = value; }
        }

        public bool PlateThicknessCorrection
        {
            get { return loadCase.PlateThicknessCorrection; }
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
                return loadCase.InputToGlobalTransform;
            }
            set { loadCase.InputToGlobalTransform = value; }
        }

        public bool IsFloodable
        {
            get
            {
                return loadCase.IsFloodable;
            }
        }

        public double WeakRotationalStiffness { get { return loadCase.WeakRotationalStiffness; } }

        public double LongitudinalMetacentricHeight {get { return loadCase.LongitudinalMetacentricHeight; } }

        public double Mass {get { return loadCase.Mass; }}

        public double Trim
        {
            get { return loadCase.Trim; }
            set { loadCase.Trim = value; }
        }

        public FloatingPosition InitialFloatingPosition
        {
            get { return loadCase.InitialFloatingPosition; }
            set { loadCase.InitialFloatingPosition = value; }
        }

        /// <summary>
        /// Volume of the dipoles.
        /// </summary>
        public double DipoleVolume
        {
            get { return loadCase.DipoleVolume; }
        }

        /// <summary>
        /// Center of volume of the dipoles.
        /// </summary>
        public Point3D CenterOfDipoleVolume
        {
            get { return loadCase.CenterOfDipoleVolume; }
        }

        /// <summary>
        /// Forwarded unchanged from the wrapped load case, not recomputed from the groups.
        /// </summary>
        public Vector3D RightingMoment { get { return loadCase.RightingMoment; } }

        public double WaterDensity
        {
            get { return loadCase.WaterDensity; }            
        }

        public double WaterlineZ
        {
            get { return loadCase.WaterlineZ; }
            set { loadCase.WaterlineZ = value; }            
        }

        public double Yaw
        {
            get { return loadCase.Yaw; }
            set { loadCase.Yaw = value; }
        }

        public bool FloodSubmergedDeckTanks
        {
            get { return loadCase.FloodSubmergedDeckTanks; }
            set { loadCase.FloodSubmergedDeckTanks = value; }
        }

        public object Structure => loadCase.Structure;

        public string Description => loadCase.Description;

        public ICargoTankLoadCaseInfo CargoTankInformation => loadCase.CargoTankInformation;

        public bool IsDamageStatistics => loadCase.IsDamageStatistics;

        public DeckTanksOpeningsStatus OpeningsInSubmergedDeckTanksStatus => loadCase.OpeningsInSubmergedDeckTanksStatus;

        public ILoadCase WithDeckTanksNotFlooded() => new GroupedCompartmentLoadCase((ICompartmentLoadCase)loadCase.WithDeckTanksNotFlooded(), groups);

        /// <summary>
        /// Clone the instance. Also clones the underlying load case.
        /// </summary>
        public ILoadCase Clone()
        {
            return new GroupedCompartmentLoadCase((ICompartmentLoadCase)loadCase.Clone(), groups);
        }
    }
}
