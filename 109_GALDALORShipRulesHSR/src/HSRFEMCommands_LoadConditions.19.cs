/*
 * Computes how high bulk cargo stands in a hold filled to the upper deck, and supplies the
 * compartment data type the base load-condition commands create. Hold geometry comes from the
 * current compartment command and is copied field by field into the rule library's cross-section
 * structure. That structure, the ship, the compartment data and a filled-bulk-hold load are handed
 * to a rule, and the rule's result goes back through the ref parameter. Failures return false, and
 * rule errors are also logged.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using GALDALOR.Nauticus.Hull.Model;
using CSRH = GALDALOR.Nauticus.Hull.Model.CSRHCompartmentLoadFatigue;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Sets hC and returns true only when both the hold dimensions and the rule succeed; on
        /// false, hC keeps whatever value the caller passed in.
        /// </summary>
        public bool CalculateBulkLoadFillingHeightFullyFilledHold(ref double hC)
        {
            Ship shipTmp = new Ship();
            shipTmp.CsisShip = this._csisShip;

            GALDALOR.Nauticus.Hull.Model.CompartmentData compData;
            var compLoad = new GALDALOR.Nauticus.Hull.Model.CSRHCompartmentLoadFatigue();
            compLoad.LoadType = CompLoadTypeEnum.FilledBulkHold;
            FEMCommands_LoadConditions.CrossSectionHoldDimensionClass cs;
            // A dimension failure returns before any rule input is built, so nothing is logged for
            // that case.
            if (!CalculateBulkHoldDimensions(CompCmd, out compData, out cs))
            {
                return false;
            }
            var csDimensions = RuleClient.Classes.CrossSectionDimensions();

            //* Calculations of actual hold I
            csDimensions.ZBotHopper = cs.ZBotHopper;
            csDimensions.ZTopHopper = cs.ZTopHopper;
            csDimensions.YTopsideTop = cs.YTopsideTop;
            csDimensions.ZTopsideTop = cs.ZTopsideTop;
            csDimensions.YTopsideBottom = cs.YTopsideBottom;
            csDimensions.ZTopsideBottom = cs.ZTopsideBottom;
            csDimensions.InnerBottomHeightCL = cs.InnerBottomHeightCL;
            csDimensions.DeckHeightCL = cs.DeckHeightCL;
            csDimensions.InnerBottomBreadth = cs.InnerBottomBreadth;
            // Fill in manual values in rule data structures
            csDimensions.hDamage = cs.hDamage;
            csDimensions.bHoldMean = cs.bHoldMean;
            csDimensions.zDeckHatch = cs.zDeckHatch;
            csDimensions.YAtSideShellAtLCPZ = cs.YAtSideShellAtLCPZ;
            try
            {
                //run the rule
                var rule = RuleClient.Rules.hC_BulkLoadedToUpperDeck;
                // All four inputs are assigned before hc is read, because the result is taken from
                // the configured rule.
                rule.shipHM = ShipHM;
                rule.compData = compData;
                rule.compLoad = compLoad;
                rule.csDimensions = csDimensions;
                hC = rule.hc;
                return true;
            }
            catch (Exception e)
            {
                // Rule exceptions are caught and logged rather than thrown on, so callers only
                // ever see false.
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: hC_BulkLoadedToUpperDeck", 1);
                LogFileText("Error", "Error in rule hC_BulkLoadedToUpperDeck: " + e.Message, "", 2);
                return false;
            }
        }

        protected override CompartmentData CreateCompartmentData(Ship ship, CompAndLoadsDS.CCompartment cargoHoldMidship, bool isExternal)
        {
            // The base class receives the CSRH compartment data type through this override.
            CompartmentData compartment = new CSRHCompartmentData(ship, cargoHoldMidship, false);
            return compartment;
        }

    }
}
