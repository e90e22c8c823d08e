using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A floating state: mass, buoyancy, orientation and waterline, plus the tolerances the solvers
    /// check against.
    /// </summary>
    [PublicAPI]
    public interface ILoadCase
    {
        object Structure { get; }

        string Description { get; }

        ICargoTankLoadCaseInfo CargoTankInformation { get; }

        Point3D CenterOfBuoyancy { get; }

        bool HasDamagedOrFloodedCompartments { get; }

        Point3D CenterOfGravity { get; }

        double Displacement { get; }

        Point3D DryCenterOfGravity { get; }

        double DryMass { get; }

        /// <summary>
        /// Tolerances used by the solvers to decide when mass balance, alignment and rotational
        /// stiffness have converged.
        /// </summary>
        double MassBalanceTolerance { get; }

        double AlignmentTolerance { get; }

        double RotationalStiffnessTolerance { get; }

        double Gravity { get; }

        double Heel { get; set; }

        bool PlateThicknessCorrection { get; }

        /// <summary>
        /// Orientation and position are stored in this transform; openings and samplers take it to
        /// place the geometry.
        /// </summary>
        Matrix3D InputToGlobalTransform { get; set; }

        bool IsFloodable { get; }

        double WeakRotationalStiffness { get; }

        double LongitudinalMetacentricHeight { get; }

        double Mass { get; }

        IOpening [] Openings { get; }

        double Trim { get; set; }

        double WaterDensity { get; }

        double WaterlineZ { get; set; }

        double Yaw { get; set; }

        FloatingPosition InitialFloatingPosition { get; set; }

        double DipoleVolume { get; }

        Point3D CenterOfDipoleVolume { get; }

        Rect3D GetBounds();

        IVolumeIntegrator GetVolumeIntegrator();

        IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection);

        ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true);

        /// <summary>
        /// Recomputes derived quantities after heel, trim, yaw or the waterline change.
        /// </summary>
        void Update();

        /// <summary>
        /// Returns a copy, so trial positions can be tried without changing this load case.
        /// </summary>
        ILoadCase Clone();

        /// <summary>
        /// Set for load cases of a damage statistics run.
        /// </summary>
        bool IsDamageStatistics { get; }

        /// <summary>
        /// Whether deck tanks of the load case are flooded through submerged openings.
        /// </summary>
        DeckTanksOpeningsStatus OpeningsInSubmergedDeckTanksStatus { get; }

        /// <summary>
        /// A copy of the load case in which no deck tank is flooded through submerged openings.
        /// </summary>
        ILoadCase WithDeckTanksNotFlooded();
    }
}
