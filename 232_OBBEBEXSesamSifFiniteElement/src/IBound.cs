/*
 * Declares an axis-aligned-style bound with a centre and three half-dimensions, plus intersection,
 * containment and pairwise width/height queries.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    using OBBEBEX.Sesam.SifApi.Core;

    public interface IBound
    {
        bool Intersects(IBound other);

        bool Contains(IBound other);

        double XDimHalf { get; }

        double YDimHalf { get; }

        double ZDimHalf { get; }

        IPoint Centre { get; }

        void ComputeWandH(IBound other, out double w, out double h, out double z);
    }
}
