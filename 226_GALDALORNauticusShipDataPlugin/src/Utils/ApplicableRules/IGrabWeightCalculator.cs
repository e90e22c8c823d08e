/*
 * Calculate takes no arguments, so an implementation must hold its own inputs.
 */
namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
  public interface IGrabWeightCalculator
  {
    double Calculate();
  }
}
