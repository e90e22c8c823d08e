/*
 * Holds an empty space-beam type that has only a parameterless constructor.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class EulerBernoulliBeam3D
    {
        public EulerBernoulliBeam3D()
        {

        }

    }
}
