/*
 * Hands out an IMainDimensions, so callers need not know where dimensions come from.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Model.Interfaces;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
  public interface IMainDimensionsProvider
  {
    IMainDimensions GetMainDimensions();
  }
}
