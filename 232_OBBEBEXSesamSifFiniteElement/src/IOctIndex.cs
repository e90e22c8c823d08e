/*
 * Pairs an integer node number with an IBound box.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public interface IOctIndex
    {
        int NodeNumber { get; }
        IBound Box { get; }

    }
}
