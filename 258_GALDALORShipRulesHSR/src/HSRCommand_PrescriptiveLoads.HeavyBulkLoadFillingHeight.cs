/*
 * Computes the filling height of a heavy bulk cargo load from its compartment. The compartment's
 * bounding box gives a mid-length position, and a cross-section is taken there. A rule object is
 * filled with the ship, constants, compartment data, load and cross-section, and its hc result is
 * read. That result, scaled by 1000, is added to the inner-bottom height at the centreline and
 * rounded. The string overload resolves a load attribute ID to its load and delegates to the main
 * method.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Filling height of heavy bulk cargo load based on the compartment bounding box.
        /// This method will ignore any existing filling height attribute.
        /// </summary>
        /// <param name="compLoad">The compLoad to calculate.</param>
        /// <param name="fillingHeight">The post-calculated filling height.</param>
        /// <returns>Indicate if the calculation was successful.</returns>
        public override bool CalculateHeavyBulkLoadFillingHeight(CCompLoad compLoad, ref double fillingHeight)
        {
            // Reset first so every false return leaves the output at zero.
            fillingHeight = 0;

            if (compLoad == null)
            {
                return false;
            }

            CCompartment compartment = GetCSISCompartmentLoadCompartment(compLoad);
            if (compartment == null)
            {
                return false;
            }

            double xmin = 0;
            double xmax = 0;
            double ymin = 0;
            double ymax = 0;
            double zmin = 0;
            double zmax = 0;

            // Only xmin and xmax are used below; the other extents are fetched but ignored.
            GetCSISCompartmentBoundingBox(compartment, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);

            // Midpoint of the compartment's length, e.g. xmin 100 and xmax 140 give x = 120, where
            // the cross-section dimensions are taken.
            double x = (xmin + xmax) / 2;

            Ship ship = new Ship();
            ship.CsisShip = _csisShip;

            var HSRCommonType = RuleClient.Classes.HSRCommonType();
            HSRCommonType.g = 9.81;
            HSRCommonType.rho_seawater = 1.025;
            HSRCommonType.pi = 3.141592653;

            var HSRDesignLoadsType = RuleClient.Classes.HSRDesignLoadsType();
            HSRDesignLoadsType.IsSectionScantlings = 1;

            dynamic loadScenario = RuleClient.Classes.RLOAD_SCENARIO();

            // Nothing sets this to false later, so the method returns true whenever a compartment
            // is found.
            bool result = true;

            // Prepare the input for the rule
            dynamic heavyBulkRule = RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK;

            heavyBulkRule.shipHM = ship;
            heavyBulkRule.HSRCommon = HSRCommonType;

            GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData compData = new GALDALOR.Nauticus.Hull.Model.CSRHCompartmentData(ship, compartment, false);
            heavyBulkRule.compData = compData;

            var loadFatigue = new GALDALOR.Nauticus.Hull.Model.CSRHCompartmentLoadFatigue(compLoad);
            heavyBulkRule.compLoad = loadFatigue;

            object csDimensions = GetHeavyBulkLoadCrossSectionDimensions(x, compartment);
            heavyBulkRule.csDimensions = csDimensions;

            heavyBulkRule.yl = 0.0;

            heavyBulkRule.rlsdef = loadScenario;
            heavyBulkRule.HSRDesignLoads = HSRDesignLoadsType;

            // hc is read only after every rule input has been assigned above.
            double hc = heavyBulkRule.hc;

            double fillinghc = hc * 1000;

            // Example: hc 2.5 gives 2500; with InnerBottomHeightCL 1800 the height is 4300.
            fillingHeight = heavyBulkRule.csDimensions.InnerBottomHeightCL + fillinghc;

            // Rounds to a whole number with halves going up, so 4300.5 becomes 4301.
            fillingHeight = Math.Round(fillingHeight, 0, MidpointRounding.AwayFromZero);

            return result;
        }

        /// <summary>
        /// Returns false with the output unchanged if the ID resolves to no attribute or no load.
        /// </summary>
        public bool CalculateHeavyBulkLoadFillingHeight(string compLoadAttrId, ref double fillingHeight)
        {
            CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }

            return CalculateHeavyBulkLoadFillingHeight(compLoad, ref fillingHeight);
        }
    }
}
