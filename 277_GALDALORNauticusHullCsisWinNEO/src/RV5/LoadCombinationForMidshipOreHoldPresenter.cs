
/*
 * Builds the default load-combination model for a midship ore hold from shared hold and ship data,
 * and decides its alternate-condition status from whether this hold or its neighbours may be
 * empty.
 */
namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public class LoadCombinationForMidshipOreHoldPresenter : LoadCombinationForOreHoldPresenter
    {
        public LoadCombinationForMidshipOreHoldPresenter(ILoadCombinationForOreHoldView view) : base(view)
        {
        }

        /// <summary>
        /// Arguments are positional, so their order must match the model constructor; swapping two
        /// draughts of the same type would still compile.
        /// </summary>
        protected override LoadCombinationForOreHoldModel GetDefaultModel()
        {
            return new LoadCombinationForMidshipOreHoldModel
                (HoldData.IsMidshipWithinMiddleCargoHold(),
                IsEmptyHoldInAlternateCondition(),
                IsLoadedHoldInAlternateCondition(),
                HoldData.HasVoidSpace(),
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

        /// <summary>
        /// Hold 3, for example, counts as loaded only when holds 2 and 4 may both be empty.
        /// </summary>
        protected override bool IsLoadedHoldInAlternateCondition()
        {
            return HoldMayBeEmpty(HoldNumber + 1) && HoldMayBeEmpty(HoldNumber - 1);
        }
    }
}
