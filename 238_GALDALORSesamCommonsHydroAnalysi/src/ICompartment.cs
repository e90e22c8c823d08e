/*
 * Describes a compartment's fluid and damage state. It covers intact and current filling
 * fractions, fluid density, volume and centres, intact and flooded permeabilities, openings, and
 * flags for damage, free surface, flooding and deck tanks. It also provides integrators over the
 * whole volume or over the part cut off by a plane. Clone returns another compartment, and
 * Initialize takes the load case it belongs to.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface ICompartment
    {
        double IntactFillingFraction { get; set; }

        double FillingFraction { get; set; }

        double FluidDensity { get; }

        double Volume { get; }

        Point3D CenterOfVolume { get; }

        bool IsDamaged { get; set; }

        bool HasFreeSurface { get; set; }

        bool IsFloodedByOpening { get; set; }

        bool IsDeckTank { get; }

        IEnumerable<IOpening> Openings { get; }

        double FloodedPermeability { get; }

        double IntactPermeability { get; }

        bool PlateThicknessCorrection { get; }

        Point3D FluidCenterOfGravity { get; }

        int Id { get; }

        IVolumeIntegrator GetVolumeIntegrator();

        IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection);

        ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true);

        ICompartment Clone();

        void Initialize(ILoadCase loadCase);
    }
}
