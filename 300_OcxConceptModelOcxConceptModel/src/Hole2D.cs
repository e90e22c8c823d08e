using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// A hole is given either as a free 2D curve or as a parametric shape.
    /// </summary>
    public class Hole2D : EntityBase
    {
        /// <summary>
        /// Contour does not have Transformation for local coordinate system and a coordinate system defined for parent frames etc .
        /// </summary>
        public OcxCurve Curve2D { get; set; }
        /// <summary>
        /// Defines the parametric hole as 2D defined point in 3D plane
        /// </summary>
        public ParametricHole2D ParametricHole2D { get; set; }
    }
}
