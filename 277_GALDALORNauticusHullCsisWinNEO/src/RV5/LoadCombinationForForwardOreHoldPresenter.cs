using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    internal class LoadCombinationForForwardOreHoldPresenter : LoadCombinationForOreHoldPresenter
    {
        public LoadCombinationForForwardOreHoldPresenter(ILoadCombinationForOreHoldView view) : base(view)
        {
        }

        protected override LoadCombinationForOreHoldModel GetDefaultModel()
        {
            // The ship's scantling draught and moulded breadth come from the main dimensions,
            // while the ballast and damaged draughts come from the general ship data and the
            // harbour and sea draughts from the hold data.
            return new LoadCombinationForForwardOreHoldModel(
                IsEmptyHoldInAlternateCondition(), IsLoadedHoldInAlternateCondition(),
                ShipData.Ship.MainDimensions.T, 
                ShipData.Ship.GeneralShipData.Tma, ShipData.Ship.GeneralShipData.Thb, ShipData.Ship.GeneralShipData.deepestEquilibriumWLDamaged,
                HoldData.MaximumEmptySeaDraught(), HoldData.MaximumEmptyHarbourDraught(),
                HoldData.MinimumFullHarbourDraught(), ShipData.Ship.MainDimensions.B);
        }

        /// <summary>
        /// Return whether this forward ore hold can be empty in alternate condition.
        /// </summary>
        protected override bool IsEmptyHoldInAlternateCondition()
        {
            // Asks about this hold's own number.
            return HoldMayBeEmpty(HoldNumber);
        }
        /// <summary>
        /// Return whether the aft ore hold can be empty in alternate condition.
        /// </summary>
        protected override bool IsLoadedHoldInAlternateCondition()
        {
            // Asks about the hold with the next higher number, which the model treats as the aft
            // neighbour, so the answer is whether that hold may be empty.
            return HoldMayBeEmpty(HoldNumber + 1);
        }
    }
}
