/*
 * Exposes five read-only values: n, f, f_lin, dx and dy.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public interface IShapeFunctionData
    {
        int n { get; }
        double f { get; }
        double f_lin { get; }
        double dx { get; }
        double dy { get; }
    }
}
