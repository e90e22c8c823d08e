using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Bar section defined by user parameters and shape
    /// </summary>
    public class UserDefinedBarSection
    {
        /// <summary>
        /// The parameter count is stored on its own and is not checked against the parameter list
        /// length.
        /// </summary>
        public int NumberOfParameters { get; set; }
        public List<Quantity> UserDefinedParameters { get; set; }
        public SectionProperties SectionProperties { get; set; }
        /// <summary>
        /// Outer and inner shapes are lists of curves that together form the section contour.
        /// </summary>
        public List<OcxCurve> SectionOuterShape { get; set; }
        public List<OcxCurve> SectionInnerShape { get; set; }
    }
}
