/*
 * Supplies a wind shape coefficient for a structural shape type and a coefficient for a height.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public interface IShapeCoefficientsProvider
    {
        double GetShapeCoefficient(ShapeType structuralType);

        double GetHeightCoefficient(double height);
    }
}
