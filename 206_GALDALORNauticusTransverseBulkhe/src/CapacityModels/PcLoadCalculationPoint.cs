/*
 * Holds static, dynamic and total pressures for the current and adjacent sides of one load point.
 * GetPressure returns either one side alone or the adjacent side minus the current side.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  public class PcLoadCalculationPoint : IPcLoadCalculationPoint
  {
    public IPcPoint pcPosition { get; set; }
    public double LengthAlongMember { get; set; }

    public double PCurrentS { get; set; }
    public double PCurrentD { get; set; }
    public double PCurrentTot { get; set; }
    public double PAdjacentS { get; set; }
    public double PAdjacentD { get; set; }
    public double PAdjacentTot { get; set; }

    public double PCurrentSred { get; set; }
    public double PAdjacentSred { get; set; }

    public void GetPressure(PressureSideEnum pressureSide, out double pS, out double pD, out double PTot)
    {
      pS    = 0.0;
      pD    = 0.0;
      PTot  = 0.0;
      // An enum value without a case leaves all three outputs at zero.
      switch (pressureSide)
      {
        case PressureSideEnum.Current:
          pS    = PCurrentS;
          pD    = PCurrentD;
          PTot  = PCurrentTot;
          break;
        case PressureSideEnum.Adjacent:
          pS    = PAdjacentS;
          pD    = PAdjacentD;
          PTot  = PAdjacentTot;
          break;
        // Net pressure is adjacent minus current. For example, an adjacent total of 80 and a
        // current total of 30 give PTot 50.
        case PressureSideEnum.Combined:
          pS    = PAdjacentS - PCurrentS;
          pD    = PAdjacentD - PCurrentD;
          PTot  = PAdjacentTot - PCurrentTot;
          break;
        // The reduced current static pressure stands in for both the current static and the
        // current total pressure. The dynamic value is the adjacent one alone.
        case PressureSideEnum.CombinedCurRed:
          pS    = PAdjacentS - PCurrentSred;
          pD    = PAdjacentD;
          PTot  = PAdjacentTot - PCurrentSred;
          break;
        // The reduced adjacent static pressure replaces the adjacent static and total pressures.
        // The dynamic value is the current one negated.
        case PressureSideEnum.CombinedAdjRed:
          pS    = PAdjacentSred - PCurrentS;
          pD    = -PCurrentD;
          PTot  = PAdjacentSred - PCurrentTot;
          break;
      }
    }
  }
}
