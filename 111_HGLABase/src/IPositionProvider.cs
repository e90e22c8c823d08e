/*
 * Supplies an array of positions as double values.
 */
namespace HGLA.Base
{
    public interface IPositionProvider
    {
        double[] GetPositions();
    }
}
