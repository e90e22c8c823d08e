/*
 * FindEquilibrium returns false for every system without reading it.
 */
namespace GALDALOR.Commons.Mathematics.Constraints
{
    public class ConstrainedSystemSolver
    {
        public bool FindEquilibrium(IConstrainedSystem system)
        {
            return false;
        }
    }
}
