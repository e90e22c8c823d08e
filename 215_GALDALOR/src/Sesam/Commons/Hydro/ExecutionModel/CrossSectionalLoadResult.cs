/*
 * Holds the loads on a cross section as twelve components: buoyancy and mass each have a force and
 * a torque about X, Y and Z. Each component sits in its own private field, and a property returns
 * that field.
 */
using System.Runtime.CompilerServices;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// Matching suffixes in the buoyancy and mass groups refer to the same axis, so BuoyancyForceX
    /// and MassForceX describe the same X plane.
    /// </summary>
    public class CrossSectionalLoadResult
    {
        /// <summary>
        /// Buoyancy force components, one field per axis, each read back through the property with
        /// the same name.
        /// </summary>
        private Force buoyancyForceX;
        private Force buoyancyForceY;
        private Force buoyancyForceZ;
        /// <summary>
        /// Buoyancy moments use Torque rather than Force because a moment is a force times a lever
        /// arm, which is a different quantity.
        /// </summary>
        private Torque buoyancyMomentX;
        private Torque buoyancyMomentY;
        private Torque buoyancyMomentZ;
        /// <summary>
        /// Mass force components follow the buoyancy forces axis for axis.
        /// </summary>
        private Force massForceX;
        private Force massForceY;
        private Force massForceZ;
        /// <summary>
        /// Mass moment components, also held as Torque, about the same three axes as the buoyancy
        /// moments.
        /// </summary>
        private Torque massMomentX;
        private Torque massMomentY;
        private Torque massMomentZ;

        /// <summary>
        /// Takes no arguments and sets nothing, so every component starts as the default value of
        /// its quantity type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CrossSectionalLoadResult()
        {
        }

        /// <summary>
        /// Buoyant force in X transversal plane.
        /// </summary>
        public Force BuoyancyForceX
        {
            // Returns the stored field as it is, with no conversion or computation when it is
            // read.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyForceX; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Buoyant force in Y longitudinal plane.
        /// </summary>
        public Force BuoyancyForceY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyForceY; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Buoyant force in Z-transversal plane.
        /// </summary>
        public Force BuoyancyForceZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyForceZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Buoyant moment about X-axis.
        /// </summary>
        public Torque BuoyancyMomentX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyMomentX; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Buoyant moment about Y-axis.
        /// </summary>
        public Torque BuoyancyMomentY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyMomentY; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Buoyant moment about Z-axis.
        /// </summary>
        public Torque BuoyancyMomentZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.buoyancyMomentZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Weight in-built in X transversal plane.
        /// </summary>
        public Force MassForceX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massForceX; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Weight built in Y longitudinal plane.
        /// </summary>
        public Force MassForceY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massForceY; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Weight built in Z-transversal plane.
        /// </summary>
        public Force MassForceZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massForceZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Moment built about X-axis.
        /// </summary>
        public Torque MassMomentX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massMomentX; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Moment built about Y-axis.
        /// </summary>
        public Torque MassMomentY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massMomentY; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Moment built about Z-axis.
        /// </summary>
        public Torque MassMomentZ
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this.massMomentZ; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }
    }
}
