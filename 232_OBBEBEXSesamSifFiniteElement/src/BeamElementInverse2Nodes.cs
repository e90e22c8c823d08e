using MathNet.Numerics.LinearAlgebra;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;

//Elements have element based coordinates. Beam are placed by cordinates. Normal to local axes is not good enough.
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Two-node element with no members yet; constructing it has no effect.
    /// </summary>
    public class BeamElementInverse2Nodes
    {

        public BeamElementInverse2Nodes()
        {
        }
    }
}
