/*
 * Presents an array of compartments, where some entries may be null, as a single compartment.
 * Every property read or write skips the null entries. Setters pass the value to each member.
 * Getters combine the members: volume is a sum, fractions and permeabilities are volume-weighted
 * through Weighted, the fluid centre of gravity is mass-weighted, and flags are true if any
 * member's is. Volume integrators are built over the whole array, nulls included, so each entry
 * keeps its position.
 */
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
        /// <summary>
        /// May hold nulls; the array keeps its positions so that clones and integrators line up
        /// with it entry for entry.
        /// </summary>
        private readonly ICompartment[] compartments;
        private readonly int compartmentId;
        /// <summary>
        /// Built once here and returned on every call, unlike part integrators, which are rebuilt
        /// per cross section.
        /// </summary>
        private readonly CompositeVolumeIntegrator volumeIntegrator;

        internal CompositeCompartment(ICompartment[] compartments, int compartmentId)
        {
            this.compartments = compartments;
            this.compartmentId = compartmentId;
            // Null entries are passed on as null rather than filtered out, so the integrator sees
            // the same number of entries as the array.
            volumeIntegrator = new CompositeVolumeIntegrator(compartments.Select(c => c == null ? null : c.GetVolumeIntegrator()));
        }

        /// <summary>
        /// Lazily re-filtered, so every property read walks the array anew and sees the members'
        /// current state.
        /// </summary>
        private IEnumerable<ICompartment> Members => compartments.Where(c => c != null);

        /// <summary>
        /// The group is filled evenly: setting a filling fraction sets it on every member, and reading one gives the
        /// volume-weighted mean of the members.
        /// </summary>
        public double IntactFillingFraction
        {
            get { return Weighted(c => c.IntactFillingFraction); }
            set { foreach (var c in Members) c.IntactFillingFraction = value; }
        }

        public double FillingFraction
        {
            get { return Weighted(c => c.FillingFraction); }
            set { foreach (var c in Members) c.FillingFraction = value; }
        }

        /// <summary>
        /// The mean density of the fluid the members hold (by filled volume; by volume when empty).
        /// </summary>
        public double FluidDensity
        {
            get
            {
                var filled = Members.Sum(c => c.Volume * c.FillingFraction);
                // For example, members of volume 10 (filling 0.5, density 1000) and 30 (filling 0,
                // density 800) give filled volume 5 and a density of 5000/5 = 1000; the empty
                // member has no say.
                return filled > 0 ? Members.Sum(c => c.Volume * c.FillingFraction * c.FluidDensity) / filled : Weighted(c => c.FluidDensity);
            }
        }

        public double Volume
        {
            get { return Members.Sum(c => c.Volume); }
        }

        public Point3D CenterOfVolume
        {
            get
            {
                var volume = Volume;
                // A zero total volume, including the case with no members, yields
                // Point3D.Undefined instead of a division by zero.
                return volume == 0 ? Point3D.Undefined : new Point3D(Members.Sum(c => c.Volume * c.CenterOfVolume.X) / volume,
                    Members.Sum(c => c.Volume * c.CenterOfVolume.Y) / volume, Members.Sum(c => c.Volume * c.CenterOfVolume.Z) / volume);
            }
        }

        public Point3D FluidCenterOfGravity
        {
            get
            {
                double mass = 0, x = 0, y = 0, z = 0;
                foreach (var c in compartments.Where(c => c != null))
                {
                    // Fluid mass is volume times filling fraction times density, so empty members
                    // add nothing; if no member holds fluid the result is Undefined.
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

        public bool IsDamaged
        {
            // One damaged member makes the group damaged; the setter writes to all members, so
            // after setting false every member reads false.
            get { return Members.Any(c => c.IsDamaged); }
            set { foreach (var c in Members) c.IsDamaged = value; }
        }

        public bool HasFreeSurface
        {
            get { return Members.Any(c => c.HasFreeSurface); }
            set { foreach (var c in Members) c.HasFreeSurface = value; }
        }

        public bool IsFloodedByOpening
        {
            get { return Members.Any(c => c.IsFloodedByOpening); }
            set { foreach (var c in Members) c.IsFloodedByOpening = value; }
        }

        public bool IsDeckTank
        {
            get { return Members.Any(c => c.IsDeckTank); }
        }

        public IEnumerable<IOpening> Openings
        {
            // A member whose Openings is null adds nothing instead of failing the whole sequence.
            get { return Members.SelectMany(c => c.Openings ?? Enumerable.Empty<IOpening>()); }
        }

        public double FloodedPermeability
        {
            get { return Weighted(c => c.FloodedPermeability); }
        }

        public double IntactPermeability
        {
            get { return Weighted(c => c.IntactPermeability); }
        }

        public bool PlateThicknessCorrection
        {
            get { return Members.Any(c => c.PlateThicknessCorrection); }
        }

        public int Id
        {
            get { return compartmentId; }
        }

        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return volumeIntegrator;
        }

        public IVolumeIntegrator GetPartVolumeIntegrator(Plane crossSection)
        {
            // A new integrator on each call, with nulls kept in their slots as in the constructor.
            return new CompositeVolumeIntegrator(compartments.Select(c => c?.GetPartVolumeIntegrator(crossSection)));
        }

        /// <summary>
        /// The members' surfaces are not joined into one: the first member's is given.
        /// </summary>
        public ISurfaceIntegrator<SectionSurfaceIntegrationInput, SectionSurfaceIntegrationResults> GetPartSurfaceIntegrator(Plane crossSection, bool integratePositiveSide, bool pressureIsOnPositiveSide = true)
        {
            return Members.FirstOrDefault()?.GetPartSurfaceIntegrator(crossSection, integratePositiveSide, pressureIsOnPositiveSide);
        }

        public ICompartment Clone()
        {
            // Null entries stay null at the same index, and the clone keeps this group's id.
            return new CompositeCompartment(compartments.Select(c => c?.Clone()).ToArray(), compartmentId);
        }

        public void Initialize(ILoadCase loadCase)
        {
            // Only non-null members are initialized.
            foreach (var c in Members)
            {
                c.Initialize(loadCase);
            }
        }

        private double Weighted(System.Func<ICompartment, double> value)
        {
            var volume = Volume;
            // With volumes 10 and 30 and values 0.5 and 1.0 this gives (5 + 30) / 40 = 0.875; at
            // zero total volume it falls back to a plain mean, and to 0 when there are no members.
            return volume == 0 ? Members.Select(value).DefaultIfEmpty(0).Average() : Members.Sum(c => c.Volume * value(c)) / volume;
        }
    }
}
