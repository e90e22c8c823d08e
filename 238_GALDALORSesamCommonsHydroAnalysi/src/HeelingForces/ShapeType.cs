/*
 * Structural shape categories, used as keys when looking up wind shape coefficients from an
 * IShapeCoefficientsProvider.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    [PublicAPI]
    public enum ShapeType
    {
        Spherical,
        Cylindrical,
        LargeFlatSurface,
        DrillingDerrick,
        Wires,
        ExposedBeamAndGirderUnderDeck,
        SmallParts,
        IsolatedShapes,
        ClusteredDeckhouses
    }
}
