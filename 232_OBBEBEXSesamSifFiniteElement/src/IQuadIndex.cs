/*
 * Pairs an integer node number with an IBound rectangle.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public interface IQuadIndex
    {
        int NodeNumber { get; }
        IBound Rectangle { get; }

    }
}
