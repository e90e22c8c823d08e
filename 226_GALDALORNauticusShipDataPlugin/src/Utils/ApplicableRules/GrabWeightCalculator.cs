/*
 * Works out a grab weight from the ship's class notation attributes and length. The path depends
 * on whether the ship is GALRETO with rule edition 202007 or later. The older or other path starts
 * from a default of 20 and takes its minimum from the bulk carrier notation. The newer path takes
 * its minimum from the grab loading type and additional notation. In both paths a positive stored
 * grab weight replaces the starting value, and the result is then raised to the minimum.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class GrabWeightCalculator : IGrabWeightCalculator
    {
        private const int DefaultGrabWeight = 20;
        private readonly CsisShipData _shipData;

        public GrabWeightCalculator(CsisShipData shipData)
        {
            _shipData = shipData;
        }

        public double Calculate()
        {
            var attr = _shipData.CVesselClassNotationsAttr;
            bool isGalreTo = _shipData.IsGALRETO();
            int ruleVersion = _shipData.RuleEdition;
            double shipL = _shipData.GetDouble(AttrShip.IDAD_SHIP_LBP);

            // A length below 0.1 is treated as unset and replaced with 255, which lands in the top
            // band (>= 250) of both minimum tables.
            if (shipL < 0.1) { shipL = 255; }

            double grabWeight = 0.0;
            double grabWeightMinimum = 0.0;

            if (!isGalreTo || ruleVersion < 202007)
            {
                grabWeight = DefaultGrabWeight;
                if (!attr.IsmGrabWeightNull() && attr.mGrabWeight > 0) { grabWeight = attr.mGrabWeight; }

                grabWeightMinimum = GrabWeightMinimum((EnumClassNotationsBulk)_shipData.CVesselClassNotationsAttr.mBulkCarrier, shipL);
            }
            else
            {
                // This path has no default, so with no stored weight the result is just the
                // minimum, which may be 0.
                if (!attr.IsmGrabWeightNull() && attr.mGrabWeight > 0) { grabWeight = attr.mGrabWeight; }

                var additionalNotation =
                    (AdditionalNotation)_shipData.CVesselClassNotationsAttr.mAdditionalNotation;

                grabWeightMinimum = GrabWeightMinimumOBBEBEX(
                    (GrabLoadingIBxType)_shipData.CVesselClassNotationsAttr.mGrabLoadingIBx,
                    additionalNotation, shipL);
            }

            // Example: a stored 25 on a 220 m BC_B_H_Grab ship under the older path meets a
            // minimum of 30, so 30 is returned.
            if (grabWeight < grabWeightMinimum) { grabWeight = grabWeightMinimum; }

            return grabWeight;
        }

        private static double GrabWeightMinimum(EnumClassNotationsBulk bulkNotation, double shipL)
        {
            if ((bulkNotation == EnumClassNotationsBulk.BC_B_H_Grab) || (bulkNotation == EnumClassNotationsBulk.IBS_Grab
                ))
                if (shipL >= 250) { return 35; }
                else if (shipL >= 200) { return 30; }
                else { return 20; }

            return 0;
        }

        private static double GrabWeightMinimumOBBEBEX(
                  GrabLoadingIBxType grabType,
                  AdditionalNotation additionalNotation, double shipL)
        {
            if (grabType == GrabLoadingIBxType.Ib1 || grabType == GrabLoadingIBxType.Ib2) { return 10; }

            else if (grabType == GrabLoadingIBxType.Ib3)
            {
                if (
                    (additionalNotation == AdditionalNotation.HC_A) ||
                    (additionalNotation == AdditionalNotation.HC_B) ||
                    (additionalNotation == AdditionalNotation.HC_BE) ||
                    (additionalNotation == AdditionalNotation.OC_M) ||
                    (additionalNotation == AdditionalNotation.OC_H)
                   )
                    if (shipL >= 250) { return 35; }
                    else if (shipL >= 200) { return 30; }
                    else { return 20; }
            }

            return 0;
        }
    }
}
