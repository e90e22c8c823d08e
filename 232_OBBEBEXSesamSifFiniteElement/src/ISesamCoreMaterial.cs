using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Material as the elements read it: its id and the material matrix T (Ftrs reads T[0] and T[1]).
    /// </summary>
    public interface ISesamCoreMaterial : IMatrix
    {
    }

    /// <summary>
    /// Matrix of material constants.
    /// </summary>
    public interface IMaterialMatrix : IMatrix
    {
    }
}
