using System.Collections.Generic;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

// ReSharper disable InconsistentNaming

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Structural compartment (tank) after strength calculations.
    /// </summary>
    public class CompartmentResult
    {
        /// <summary>
        /// Threshold shared by every instance on the filling fraction scale, where 1.0 means full.
        /// It is readonly, so it is set once per type and never per compartment.
        /// </summary>
        private static readonly double FullCompartmentTolerance;

        /// <summary>
        /// Backing state for the public properties. Most setters are private, so from outside the
        /// class these values can only be read.
        /// </summary>
        private Position3D centerOfVolume;
        private double fillingFraction;
        private Position3D fluidCenterOfGravity;
        private Density fluidDensity;
        private Mass fluidMass;
        private Volume fluidVolume;
        private Area freeSurfaceArea;
        private SecondMomentOfArea freeSurfaceMoment;
        private Position3D freeSurfaceCenter;
        private Length freeSurfaceZ;
        private Length globalFreeSurfaceZ;
        private bool plateThicknessCorrection;
        private double intactPermeability;
        private double floodedPermeability;
        private int id;
        private bool isDamaged;
        private bool hasFreeSurface;
        private bool isDeckTank;
        private bool isFloodedByOpening;
        private List<OpeningResult> openings;
        private Volume volume;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static CompartmentResult()
        {
            // At 1e-8 this sits far below any physically meaningful filling step, so it only
            // absorbs floating-point rounding.
            FullCompartmentTolerance = 1e-8;
        }

        /// <summary>
        /// Overload with no rotation axis. The unit arguments give the scale of the incoming
        /// compartment data, and inputToGlobal maps input coordinates into the global frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CompartmentResult(ICompartmentInfo ci, Mass massUnit, Length lengthUnit, Matrix3D inputToGlobal)
        {
        }

        /// <summary>
        /// Same inputs as the shorter overload, plus an axis that is taken in the global frame
        /// after the inputToGlobal mapping.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CompartmentResult(ICompartmentInfo ci, Mass massUnit, Length lengthUnit, Matrix3D inputToGlobal, 
            Vector3D rotationAxis)
        {
            // The compartment and its fluid as the analysis evaluated them, in the model units given; the fluid
            // density there is in the mass unit per the length unit cubed.
            var c = ci.Compartment;
            var metres = lengthUnit.ConvertTo(Length.Metre);
            Position3D P(Point3D p) => Point3D.IsUndefined(p) ? Position3D.Undefined : p.ToPosition3D(lengthUnit);
            this.id = c.Id;
            this.fillingFraction = c.FillingFraction;
            this.volume = c.Volume * metres * metres * metres * Volume.CubicMetre;
            this.centerOfVolume = P(c.CenterOfVolume);
            this.fluidVolume = ci.FluidVolume * metres * metres * metres * Volume.CubicMetre;
            this.fluidDensity = c.FluidDensity * massUnit.ConvertTo(Mass.Kilogram) / (metres * metres * metres) * Density.KilogramPerCubicMetre;
            this.fluidMass = ci.FluidVolume * c.FluidDensity * massUnit;
            this.fluidCenterOfGravity = P(ci.FluidCenterOfGravity);
            this.freeSurfaceArea = ci.FreeSurfaceArea * metres * metres * Area.SquareMetre;
            this.freeSurfaceCenter = P(ci.FreeSurfaceCenter);
            // The free surface is level in global coordinates; locally it is taken above the centre of volume.
            this.globalFreeSurfaceZ = ci.FreeSurfaceZ * lengthUnit;
            var above = inputToGlobal.Transform(c.CenterOfVolume);
            this.freeSurfaceZ = Matrix3D.Inverse(inputToGlobal).Transform(new Point3D(above.X, above.Y, ci.FreeSurfaceZ)).Z * lengthUnit;
            this.isDamaged = c.IsDamaged;
            this.isFloodedByOpening = c.IsFloodedByOpening;
        }

        /// <summary>
        /// Center of buoyancy of compartment.
        /// </summary>
        public Position3D CenterOfVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.centerOfVolume; }
            // Private, so callers cannot assign the center of volume; it belongs to the
            // compartment description passed at construction.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Filling fraction of compartment. (0.25 = 25% full).
        /// </summary>
        public double FillingFraction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fillingFraction; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Center of mass of fluid in compartment.
        /// </summary>
        public Position3D FluidCenterOfGravity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fluidCenterOfGravity; }
            // Unlike the other compartment values, this setter is public, so code outside the
            // class may assign the fluid center of gravity.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Density of fluid in compartment (excluding void space).
        /// </summary>
        public Density FluidDensity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fluidDensity; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Mass of fluid in compartment (excluding void space).
        /// </summary>
        public Mass FluidMass
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fluidMass; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Volume of fluid in compartment (excluding void space).
        /// </summary>
        public Volume FluidVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.fluidVolume; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Free surface area of compartment.
        /// </summary>
        public Area FreeSurfaceArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSurfaceArea; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Moment of area of free surface of compartment.
        /// </summary>
        public SecondMomentOfArea FreeSurfaceMoment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSurfaceMoment; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Center of free surface of compartment.
        /// </summary>
        public Position3D FreeSurfaceCenter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSurfaceCenter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Local Z-coordinate of compartment free surface, relative to compartment origin.
        /// </summary>
        public Length FreeSurfaceZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.freeSurfaceZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Global Z-coordinate of free surface of compartment.
        /// </summary>
        public Length GlobalFreeSurfaceZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.globalFreeSurfaceZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// The volume of the compartment as provided by CASM before any permeability factor is applied.
        /// </summary>
        public Volume GeometricVolume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return default(Volume); }
        }

        /// <summary>
        /// True if the plate thickness correction has been applied when computing the location of the free surface.
        /// </summary>
        public bool PlateThicknessCorrection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Permeability of closed compartment.
        /// </summary>
        public double ActualPermeability
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0.0; }
        }

        /// <summary>
        /// Permeability of compartment before flooding.
        /// </summary>
        public double IntactPermeability
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0.0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Permeability of compartment after flooding.
        /// </summary>
        public double FloodedPermeability
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return 0.0; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Identifier taken over from the compartment description. It can only be assigned inside
        /// this class.
        /// </summary>
        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Whether or not the compartment is damaged.
        /// </summary>
        public bool IsDamaged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.isDamaged; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        public bool HasFreeSurface
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        public bool IsDeckTank
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return true; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Kept separate from IsDamaged, so a compartment can carry either state on its own.
        /// </summary>
        public bool IsFloodedByOpening
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.isFloodedByOpening; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// The list is exposed by reference, so callers holding it see the same instance the class
        /// returns.
        /// </summary>
        public List<OpeningResult> Openings
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return null; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }

        /// <summary>
        /// Total compartment volume including void space.
        /// </summary>
        public Volume Volume
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.volume; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { }
        }
    }
}
