/*
 * Extends the heeling moment result with the extra data the projected area method yields. This
 * covers the centre and size of the area above the waterline, the area below it, and a bitmap of
 * the projected area. It also holds the matrix that maps bitmap coordinates back to input
 * coordinates. ProjectedAreaWindHeelingMomentsContext fills all of these from the sampler's raw
 * numeric results.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// The heeling moment result of the projected area calculation method.
    /// </summary>
    public class ProjectedAreaWindHeelingMomentResult : HeelingMomentResult
    {
        /// <summary>
        /// Gets or sets the center of area above-the-waterline projected perpendicularly onto the wind surface.
        /// </summary>
        public Position3D CenterOfAreaAbove { get; set; }

        /// <summary>
        /// Gets or sets the area below-the-waterline projected perpendicularly onto the wind surface.
        /// </summary>
        public Area ProjectedAreaBelow { get; set; }

        /// <summary>
        /// Gets or sets the bitmap of projected area above water line of the vessel.
        /// </summary>
        public Bitmap Bitmap { get; set; }

        /// <summary>
        /// Gets or sets the transformation matrix that transform from the bitmap coordinate system to the input coordinate system.
        /// </summary>
        public Matrix3D BitmapToInputTransform { get; set; }

        /// <inheritdoc />
        public override HeelingMomentResult Clone()
        {
            // Overrides Clone so that a copy keeps the four extra properties as well as the seven
            // inherited ones. As in the base Clone, every property is listed by hand; one left out
            // comes back at its default in the copy.
            return new ProjectedAreaWindHeelingMomentResult()
                   {
                           AngleOfRotation = AngleOfRotation,
                           CenterOfAreaAbove = CenterOfAreaAbove,
                           CenterOfAreaBelow = CenterOfAreaBelow,
                           CenterOfLateralResistanceGlobal = CenterOfLateralResistanceGlobal,
                           HeelingMoment = HeelingMoment,
                           HeelingArm = HeelingArm,
                           ProjectedAreaAbove = ProjectedAreaAbove,
                           VerticalDistanceToLateralCenterOfResistance = VerticalDistanceToLateralCenterOfResistance,
                           Bitmap = Bitmap,
                           BitmapToInputTransform = BitmapToInputTransform,
                           ProjectedAreaBelow = ProjectedAreaBelow,
                   };
        }
    }
}
