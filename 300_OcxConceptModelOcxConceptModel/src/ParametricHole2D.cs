using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{

    /// <summary>
    /// This entity is the base class for all parametric curve holes, e.g., Circle, Rectangular, etc.
    /// Curve holes  are defined by a rule description based on a point of origin in 3D
    /// All parameters must be defined first.
    /// </summary>
    public class ParametricHole2D : EntityBase
    {
    }
}
