/*
 * Mutable point holding X, Y and Z coordinates for the panel calculation interface.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  public class PcPoint : IPcPoint
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
  }
}
