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

        /// <summary>
        /// Create a new grouped compartment load case
        /// </summary>
        public GroupedCompartmentLoadCase(ICompartmentLoadCase loadCase, CompartmentGroup[] groups)
        {
            this.loadCase = loadCase;
            this.groups = groups;
            // One composite compartment per group, over the load case's compartments at the group's indices.
            compartments = groups.Select(g => (ICompartment)new CompositeCompartment(g.Compartments.Select(i => loadCase.Compartments[i]).ToArray(), g.Id)).ToList();
        }

        /// <summary>
        /// Gets the compartments of the load case: one composite compartment per group index.
        /// </summary>
        public IList<ICompartment> Compartments
        {
            get { return compartments; }
        }

        // Everything else is the underlying load case's, whose compartments the composites fill.
        public IOpening[] Openings => loadCase.Openings;

        public object Structure => loadCase.Structure;

        public string Description => loadCase.Description;

        public ICargoTankLoadCaseInfo CargoTankInformation => loadCase.CargoTankInformation;

        public Rect3D GetBounds() => loadCase.GetBounds();

        public IVolumeIntegrator GetVolumeIntegrator() => loadCase.GetVolumeIntegrator();

        public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection) => loadCase.GetPartVolumeIntegrator(crossSection);

        public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
            => loadCase.GetPartSurfaceIntegrator(crossSection, integratePositiveSide, pressureIsOnPositiveSide);

        public void Update() => loadCase.Update();

        public Point3D CenterOfBuoyancy => loadCase.CenterOfBuoyancy;

        public bool HasDamagedOrFloodedCompartments => loadCase.HasDamagedOrFloodedCompartments;

        public Point3D CenterOfGravity => loadCase.CenterOfGravity;

        public double Displacement => loadCase.Displacement;

        public Point3D DryCenterOfGravity => loadCase.DryCenterOfGravity;

        public double DryMass => loadCase.DryMass;

        public double MassBalanceTolerance => loadCase.MassBalanceTolerance;

        public double AlignmentTolerance => loadCase.AlignmentTolerance;

        public double RotationalStiffnessTolerance => loadCase.RotationalStiffnessTolerance;

        public double Gravity => loadCase.Gravity;

        public double Heel
        {
            get => loadCase.Heel;
            set => loadCase.Heel = value;
        }

        public bool PlateThicknessCorrection => loadCase.PlateThicknessCorrection;

        public Matrix3D InputToGlobalTransform
        {
            get => loadCase.InputToGlobalTransform;
            set => loadCase.InputToGlobalTransform = value;
        }

        public bool IsFloodable => loadCase.IsFloodable;

        public double WeakRotationalStiffness => loadCase.WeakRotationalStiffness;

        public double LongitudinalMetacentricHeight => loadCase.LongitudinalMetacentricHeight;

        public double Mass => loadCase.Mass;

        public double Trim
        {
            get => loadCase.Trim;
            set => loadCase.Trim = value;
        }

        public FloatingPosition InitialFloatingPosition
        {
            get => loadCase.InitialFloatingPosition;
            set => loadCase.InitialFloatingPosition = value;
        }

        public double DipoleVolume => loadCase.DipoleVolume;

        public Point3D CenterOfDipoleVolume => loadCase.CenterOfDipoleVolume;

        public double WaterDensity => loadCase.WaterDensity;

        public double WaterlineZ
        {
            get => loadCase.WaterlineZ;
            set => loadCase.WaterlineZ = value;
        }

        public double Yaw
        {
            get => loadCase.Yaw;
            set => loadCase.Yaw = value;
        }

        public bool IsDamageStatistics => loadCase.IsDamageStatistics;

        public DeckTanksOpeningsStatus OpeningsInSubmergedDeckTanksStatus => loadCase.OpeningsInSubmergedDeckTanksStatus;

        public ILoadCase WithDeckTanksNotFlooded() => new GroupedCompartmentLoadCase((ICompartmentLoadCase)loadCase.WithDeckTanksNotFlooded(), groups);

        public bool FloodSubmergedDeckTanks
        {
            get => loadCase.FloodSubmergedDeckTanks;
            set => loadCase.FloodSubmergedDeckTanks = value;
        }

        /// <summary>
        /// Clone the instance. Also clones the underlying load case.
        /// </summary>
        public ILoadCase Clone()
        {
            return new GroupedCompartmentLoadCase((ICompartmentLoadCase)loadCase.Clone(), groups);
        }
    }
}
