/*
 * Computes the filling height of a bulk hold loaded full to the upper deck by passing a hull
 * model, the hold's compartment data and its cross-section dimensions to the rule
 * hC_BulkLoadedToUpperDeck. Hold dimensions are derived first, then copied into a rule-client
 * object, and the rule's result comes back through the ref parameter. Errors in the rule call are
 * logged and reported as false. Compartment data creation is overridden to build the DNVRV5
 * variant.
 */
using System;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;



namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {

        /// <summary>
        /// Returns false and leaves hC unchanged if the hold dimensions cannot be derived or the
        /// rule call throws.
        /// </summary>
        public bool CalculateBulkLoadFillingHeightFullyFilledHold(ref double hC)
        {

            Ship ship = new Ship();
            ship.CsisShip = _csisShip;
            DNVRV5CompartmentLoad compLoad = new DNVRV5CompartmentLoad();

            // Marks the load as a fully filled bulk hold.
            compLoad.LoadType = CompLoadTypeEnum.FilledBulkHold;

            //calculate CS dimension of bulk hold
            CompartmentData compData;
            FEMCommands_LoadConditions.CrossSectionHoldDimensionClass csDim;
            if (!CalculateBulkHoldDimensions(CompCmd, out compData, out csDim))
            {
                return false;
            }

            // The rule takes its own dimension type, so the computed values are copied into it
            // field by field.
            dynamic csDimensions = RuleClient.Classes.CrossSectionDimensions();

            csDimensions.ZBotHopper = csDim.ZBotHopper;
            csDimensions.ZTopHopper = csDim.ZTopHopper;
            csDimensions.YTopsideTop = csDim.YTopsideTop;
            csDimensions.ZTopsideTop = csDim.ZTopsideTop;
            csDimensions.YTopsideBottom = csDim.YTopsideBottom;
            csDimensions.ZTopsideBottom = csDim.ZTopsideBottom;
            csDimensions.InnerBottomHeightCL = csDim.InnerBottomHeightCL;
            csDimensions.DeckHeightCL = csDim.DeckHeightCL;
            csDimensions.InnerBottomBreadth = csDim.InnerBottomBreadth;
            csDimensions.bHoldMean = csDim.bHoldMean;
            csDimensions.zDeckHatch = csDim.zDeckHatch;
            csDimensions.YAtSideShellAtLCPZ = csDim.YAtSideShellAtLCPZ;



            //hC_BulkLoadedToUpperDeck
            try
            {
                dynamic dynRule = RuleClient.Rules.hC_BulkLoadedToUpperDeck;

                dynRule.shipHM = ship;
                dynRule.compData = compData;
                dynRule.compLoad = compLoad;
                dynRule.csDimensions = csDimensions;

                bool ok = true;


                // The output is read only after every input is set, and ok is always true here, so
                // a failure only surfaces as an exception.
                hC = dynRule.hc;

                return ok;
            }
            catch (Exception err)
            {
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: hC_BulkLoadedToUpperDeck", 1);
                LogFileText("Error", "Error in rule hC_BulkLoadedToUpperDeck: " + err.Message, "", 2);

                return false;
            }
        }
        protected override GALDALOR.Nauticus.Hull.Model.CompartmentData CreateCompartmentData(GALDALOR.Nauticus.Hull.Model.Ship ship, GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment cargoHoldMidship, bool isExternal)
        {
            // Always passes false as the third argument, whatever isExternal holds.
            CompartmentData compData = new DNVRV5CompartmentData(ship, cargoHoldMidship, false);

            return compData;
        }


    }
}
