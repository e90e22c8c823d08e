/*
 * Declares a warping-corrector flag and a method that returns a purged displacement array.
 */
namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public interface ISesamCoreWarpControl
    {
        double[] ComputeThePurgedDisplacementVector(double[] localDisplacements);

        bool UseTheWarpingCorrector { get; }
    }
}
