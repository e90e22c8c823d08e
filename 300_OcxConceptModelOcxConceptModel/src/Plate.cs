using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// All plate and pillar or beam shall in ocx geometric standard have a minimum of one position in 3D space.
    /// </summary>
    public class Plate : TopologyItem
    {
        /// <summary>
        /// Defines the related bounding geometry
        /// </summary>
        public LimitedBy LimitedBy { get; set; }
        /// <summary>
        /// The outer contour of the held out area for this plate , typical holes for weight reduction
        /// </summary>
        public List<OcxCurve> OuterContour { get; set; }
        /// <summary>
        /// Plate inner contour(s) line allows to have open contour to define plate for construction drawing.
        /// The Open contour will require a full view to define the line extremities
        /// </summary>
        public List<OcxCurve> InnerContour { get; set; }
        /// <summary>
        /// The canonical account of plate geometry from CADS that may be combined with LimitedByto define the true outer contour
        /// </summary>
        public UnboundedGeometry UnboundedGeometry { get; set; }
        /// <summary>
        /// Defines according to the american standard the offset of surface from the defining geometry. (PositiveI in degression from z to y, negative otherwise
        /// </summary>
        public double OffsetInMilimeters { get; set; }
        /// <summary>
        /// plate material
        /// </summary>
        public PlateMaterial PlateMaterial { get; set; }
        /// <summary>
        /// Contour extension that is held out of the plate into the free space that are cuttings as hole that can be on edge with entering and left locations
        /// </summary>
        public CutBy CutBy { get; set; }
        /// <summary>
        /// This value may be used for presenting mass and center of gravity calculation results
        /// </summary>
        public double? NetAreaInM2 { get; set; }
    }
}
