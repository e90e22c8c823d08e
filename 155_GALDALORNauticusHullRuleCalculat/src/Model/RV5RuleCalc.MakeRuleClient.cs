/*
 * Creates rule-calculation clients for a given rule edition and fills the dynamic input objects
 * that rule calls take. The three static factories each build a new
 * RuleCalculationsClientProvider, fetch the GALRETO client, cast it to OBBEBEXClient and return
 * one of its sub-clients. The instance helpers create their inputs through the _ruleClient field,
 * so that field must be set before they run. Values are scaled by 1000 or divided by 1000 field by
 * field, so each caller must pass inputs in the unit its helper expects.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    using System.Windows;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.ShipRules.Common;
    using GALDALOR.ShipRules.Common.Clients;

    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public static RuleInprocClient MakeRuleClient(int ruleEdition)
        {
            // RV5 rules are the GALRETO category, whose client is an OBBEBEXClient.
            return ((OBBEBEXClient)new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ruleEdition)).PrescriptiveClient;
        }


        /// <summary>
        /// Returns the fatigue sub-client; a fresh provider is built on every call, as in the other
        /// factories.
        /// </summary>
        public static RuleInprocClient MakeRuleClientFatigue(int ruleEdition)
        {
            return ((OBBEBEXClient)new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ruleEdition)).FatigueClient;
        }

        public static RuleInprocClient MakeRuleClientPSM(int ruleEdition)
        {
            return ((OBBEBEXClient)new RuleCalculationsClientProvider().GetClient(RuleCategories.GALRETO, ruleEdition)).PrescriptivePSMClient;
        }

        private dynamic GetCrossSectionDimensions(Ship theShip, double zInnerBottom_CL)
        {
            // Only the centreline inner bottom height carries a value; every other dimension is
            // set to zero.
            dynamic thisCsDimensions = _ruleClient.Classes.CrossSectionDimensions();

        thisCsDimensions.ZBotHopper = 0;
        thisCsDimensions.ZTopHopper = 0;
        thisCsDimensions.YTopsideTop = 0;
        thisCsDimensions.ZTopsideTop = 0;
        thisCsDimensions.YTopsideBottom = 0;
        thisCsDimensions.ZTopsideBottom = 0;

        thisCsDimensions.InnerBottomHeightCL = zInnerBottom_CL;// mm
        thisCsDimensions.DeckHeightCL = 0;
        thisCsDimensions.InnerBottomBreadth = 0;

        return thisCsDimensions;

    }

    private dynamic getHSRDesignLoadsForDeckDistributedLoad(Ship theShip, string frameNo, double y, double P_dl_s)
    {
        dynamic nAForeDeckHouse_dl_in = _ruleClient.Classes.HSRDesignLoadsType();
        nAForeDeckHouse_dl_in.IsPrescriptiveRuleRequirements = 1;
        nAForeDeckHouse_dl_in.IsDistributedLoad = 1;
        // The frame position is divided by 1000, while y and the static pressure are passed
        // through unchanged.
        nAForeDeckHouse_dl_in.xCg_DistributedLoad = theShip.FrameTable.GetPosOfFrameNo(frameNo) / 1000;
        nAForeDeckHouse_dl_in.yCg_DistributedLoad = y;
        nAForeDeckHouse_dl_in.StaticPressureOfDistributedLoadCarriedOnExposedDeck = P_dl_s;
        return nAForeDeckHouse_dl_in;
    }

    private dynamic getHSRDesignLoadsForExternalPressure(Ship theShip, bool IsForemostTransverseCorrugatedBulkhead, double yDeckCorner, double zDeckCorner, int tierNo, double b1, double B1, double zw,
        double z, bool isExposedPartOfMachineryCasing, bool isSuperStructureContributingToLongitudinalStrength, bool isProtectedFrontBulkhead)
    {

        // Starts from the shared design-load object and then overrides or adds the fields set
        // below.
        dynamic dl_in1 = GetHSRDesignLoads(IsForemostTransverseCorrugatedBulkhead, yDeckCorner, zDeckCorner, tierNo, b1, B1, isExposedPartOfMachineryCasing);
        dl_in1.zFD = theShip.MainDimensions.Dll * 1000;
        // The superstructure flag is set only above Dll scaled by 1000, e.g. Dll 20 gives 20000,
        // so z 21000 sets 1 or 2; otherwise the value from GetHSRDesignLoads stays.
        if (z > theShip.MainDimensions.Dll * 1000)
        {
            if (isSuperStructureContributingToLongitudinalStrength)
                dl_in1.SuperstructureAndDeckHouse = 1;
            else
                dl_in1.SuperstructureAndDeckHouse = 2;
        }
        // zw is scaled here but z is not, so callers pass z already scaled and zw unscaled.
        dl_in1.zw = zw * 1000;
        dl_in1.IsProtectedFrontBulkhead = isProtectedFrontBulkhead;

        return dl_in1;
    }
    }
}
