/*
 * Delegate type for a callback that receives uPosition and vPosition as doubles.
 */
namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void AddNodeHandler(double uPosition, double vPosition);
}
