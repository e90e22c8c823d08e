/*
 * Supplies the aft ore hold model for the view, reading draughts and breadth from ship and hold
 * data. It sets the two alternate-condition flags from whether this hold, or the hold numbered one
 * lower, may be empty.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  public class LoadCombinationForAftOreHoldPresenter : LoadCombinationForOreHoldPresenter
    {

    public LoadCombinationForAftOreHoldPresenter(ILoadCombinationForOreHoldView view) :
      base(view)
      {
      }

    protected override LoadCombinationForOreHoldModel GetDefaultModel()
      {
      // Argument order matters: T is passed as scantling draught, Tma as normal ballast, Thb as
      // heavy ballast, and B as moulded breadth.
      return new LoadCombinationForAftOreHoldModel(
        IsEmptyHoldInAlternateCondition(),
        IsLoadedHoldInAlternateCondition(),
        ShipData.Ship.MainDimensions.T,
        ShipData.Ship.GeneralShipData.Tma,
        ShipData.Ship.GeneralShipData.Thb,
        ShipData.Ship.GeneralShipData.deepestEquilibriumWLDamaged,
        HoldData.MaximumEmptySeaDraught(),
        HoldData.MaximumEmptyHarbourDraught(),
        HoldData.MinimumFullHarbourDraught(),
        ShipData.Ship.MainDimensions.B);
      }

    protected override bool IsEmptyHoldInAlternateCondition()
      {
      return HoldMayBeEmpty(HoldNumber);
      }
    protected override bool IsLoadedHoldInAlternateCondition()
      {
      // For hold 5 this checks whether hold 4 may be empty.
      return HoldMayBeEmpty(HoldNumber - 1);
      }
    }

}
