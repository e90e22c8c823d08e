using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// The 'CutBy' element defines the contour of PanelBase or parts belonging to Panel that are cut off. Cuts are 
    ///   expressed as parametric hole shapes or single OCX curves. 
    /// </summary>
    public class CutBy
    {
        /// <summary>
        /// A panel cut may be given as parametric holes, one slot contour, or inner contours, each
        /// being a list of curves.
        /// </summary>
        public List<Hole2DContour> Hole2DContours { get; set; }
        public Hole2DContour SlotContour{ get; set; }
        public List<List<OcxCurve>> InnerContours { get; set; }
        
    }
}
