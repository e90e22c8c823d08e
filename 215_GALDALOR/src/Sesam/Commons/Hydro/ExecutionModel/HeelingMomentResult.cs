/*
 * Holds one sample of a heeling moment curve: the rotation angle plus the moment, arm, areas and
 * lateral resistance positions found for it, all as quantities with units. ThrusterForceContext
 * treats a CenterOfAreaBelow or VerticalDistanceToLateralCenterOfResistance equal to its type's
 * default as missing, so leaving these unset carries meaning. Clone is virtual so that a subclass
 * can return its own type together with its extra properties.
 */
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A heeling moment calculation result.
    /// </summary>
    public class HeelingMomentResult
    {
        /// <summary>
        /// Gets or sets the angle of rotation about the Z-axis. The X-axis will always be aligned
        /// along the wind heading.
        /// </summary>
        public Angle AngleOfRotation { get; set; }

        /// <summary>
        /// Gets or sets the center of area below the water surface in hydro coordinates.
        /// </summary>
        public Position3D CenterOfAreaBelow { get; set; }

        /// <summary>
        /// Gets or sets the final center of lateral resistance after applying any thruster force.
        /// </summary>
        public Position3D CenterOfLateralResistanceGlobal { get; set; }

        /// <summary>
        /// Gets or sets the final heeling moment.
        /// </summary>
        public Torque HeelingMoment { get; set; }

        /// <summary>
        /// Gets or sets the final heeling arm.
        /// </summary>
        public Length HeelingArm { get; set; }

        /// <summary>
        /// Gets or sets the area above-the-waterline projected perpendicularly onto the wind surface.
        /// </summary>
        public Area ProjectedAreaAbove { get; set; }

        /// <summary>
        /// Gets or sets the final vertical distance between WL and the lateral center of resistance.
        /// </summary>
        public Length VerticalDistanceToLateralCenterOfResistance { get; set; }

        /// <summary>
        /// Creates a new HeelingMomentResult that can contain additional data from the subclasses.
        /// </summary>
        /// <returns>The cloned HeelingMomentResult.</returns>
        public virtual HeelingMomentResult Clone()
        {
            // Copies each of the seven properties into a new instance. A property added to this
            // class must also be added here and in every override, or clones will come back
            // without it.
            return new HeelingMomentResult()
                   {
                           AngleOfRotation = AngleOfRotation,
                           CenterOfAreaBelow = CenterOfAreaBelow,
                           CenterOfLateralResistanceGlobal = CenterOfLateralResistanceGlobal,
                           HeelingMoment = HeelingMoment,
                           HeelingArm = HeelingArm,
                           ProjectedAreaAbove = ProjectedAreaAbove,
                           VerticalDistanceToLateralCenterOfResistance = VerticalDistanceToLateralCenterOfResistance,
                   };
        }
    }
}
