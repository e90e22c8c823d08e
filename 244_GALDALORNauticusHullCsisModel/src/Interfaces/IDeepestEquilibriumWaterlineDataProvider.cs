/*
 * Returns deepest equilibrium waterline data at an x position, plain or worst case. It also checks
 * such a position first and reports a warning through an out string.
 */
namespace GALDALOR.Nauticus.Hull.CsisModel.Interfaces
{
    public interface IDeepestEquilibriumWaterlineDataProvider
    {
        IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline(double xPosMM);
        IDeepestEquilibriumWaterlineData GetDeepestEquilibriumWaterline_WorstCase(double xPosMM);
        bool IsDeepestEquilibriumWaterlineInputOk_xPos(double xPosInmm, out string warning);
    }
}
