/*
 * Mutable X, Y, Z coordinate holder implementing the same point interface as PcPoint, with
 * identical members.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  public class PlatePointClass : IPcPoint
  {
    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }
  }
}
