/*
 * An opening with weathertight and intact-connection flags. Its height and whether it is submerged
 * are evaluated for a given input-to-global transform.
 */
using OBBEBEX.One.Geometry;
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface IOpening
    {
        bool IsWeathertight { get; }

        bool IsConnectedToIntactCompartment { get; }

        IOpening Clone();

        double GetOpeningHeight(Matrix3D inputToGlobal);

        bool IsSubmerged(Matrix3D inputToGlobal);
    }
}
