/*
 * Contract for computing a single grab weight value, taking no arguments.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    public interface IGrabWeightCalculator
    {
        double Calculate();
    }
}
