/*
 * Stores one pressure entry for connection strength checks, tagged with compartment side, design
 * load set, load type and draught. The constructor copies each argument into a settable property.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  public class TrvBhdPcConnectionStrengthData : IPcConnectionStrengthData
  {
    /// <summary>
    /// AcceptanceCriteria is zero when the caller omits it.
    /// </summary>
    public TrvBhdPcConnectionStrengthData(double pressure, bool isCurrentCompartment, string designLoadSet, string loadType, double draught, int acceptanceCriteria = 0)
    {
      Pressure = pressure;
      IsCurrentCompartment = isCurrentCompartment;
      DesignLoadSet = designLoadSet;
      LoadType = loadType;
      Draught = draught;
      AcceptanceCriteria = acceptanceCriteria;
    }

    public double Pressure
    {
      get;
      set;
    }
    public bool IsCurrentCompartment { get; set; }
    public string DesignLoadSet { get; set; }
    public string LoadType { get; set; }
    public double Draught { get; set; }
    public int AcceptanceCriteria { get; set; }
  }
}
