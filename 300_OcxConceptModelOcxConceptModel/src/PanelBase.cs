using System.Collections.Generic;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
   /// <summary>
   /// Base for panels and brackets: limits, unbounded geometry, the resulting outer contour,
   /// stiffeners and cuts.
   /// </summary>
   public class PanelBase : TopologyItem
   {
      /// <summary>
      /// The planes describing this panel
      /// </summary>
      public LimitedBy LimitedBy { get; set; }
      /// <summary>
      /// Canonical geometry from FRS that may be combined with limit data to define this panel
      /// </summary>
      public UnboundedGeometry UnboundedGeometry { get; set; }
      /// <summary>
      /// The contour (trace line) for this panel after limiting it
      /// </summary>
      public List<OcxCurve> OuterContour { get; set; }
      /// <summary>
      /// Keel, framed, righting ,flanged, bottom ,seam
      /// </summary>
      public StiffenedBy StiffenedBy { get; set; }
      /// <summary>
      /// The contour of the held out area of this panel, typically due to a manhole, passageway, wall, etc
      /// </summary>
      public CutBy CutBy { get; set; }
   }
}
