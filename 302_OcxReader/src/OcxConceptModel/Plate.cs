using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OcxReader.ExtensionMethods;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel
{
    /// <summary>
    /// Plate bounded by its outer contour and inner contours, lying on an unbounded surface.
    /// </summary>
    public class Plate : TopologyItem
    {
        public LimitedBy LimitedBy { get; set; }
        public List<OcxCurve> OuterContour { get; set; }
        public List<OcxCurve> InnerContour { get; set; }
        public UnboundedGeometry UnboundedGeometry { get; set; }
        /// <summary>
        /// Offset from the surface in millimetres, as the name says.
        /// </summary>
        public double OffsetInMilimeters { get; set; }
        public PlateMaterial PlateMaterial { get; set; }
        public CutBy CutBy { get; set; }
        /// <summary>
        /// This value may be used for presenting mass and center of gravity calculation results
        /// </summary>
        public double? NetAreaInM2 { get; set; }

    }
}
