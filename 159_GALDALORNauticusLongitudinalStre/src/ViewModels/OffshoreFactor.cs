/*
 * Holds one string value, which is null until assigned.
 */
namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels
{
  public class OffshoreFactor
  {
    public string fwv { get; set; } = null;
  }
}
