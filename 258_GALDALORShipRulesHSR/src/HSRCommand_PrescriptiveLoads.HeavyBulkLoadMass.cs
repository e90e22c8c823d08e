

/*
 * Finds, by bisection, the bulk cargo mass of a compartment load at which the rule value hc equals
 * the load's filling height above the inner bottom. Each trial mass is written onto the load
 * through CompartmentLoadsDSF. The rule inputs are then rebuilt so they read that mass. The load's
 * original mass is put back before the method returns.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.ShipDataDSF;

using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.HSR
{
    /// <summary>
    /// Command class.
    /// </summary>
    public partial class HSRCommand_PrescriptiveLoads : GALDALOR.ShipRules.Common.CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Returns true with the found mass in mass. Returns false with mass left at 0 when the
        /// load or its compartment is missing, or when the search reaches its iteration cap.
        /// </summary>
        public bool CalculateHeavyBulkLoadMass(CCompLoad compLoad, ref double mass)
        {
            mass = 0.0;

            if (compLoad == null)
                return false;

            CCompartment comp = GetCSISCompartmentLoadCompartment(compLoad);
            if (comp == null)
                return false;
            double loadmass = CompartmentLoadsDSF.GetCSISCompartmentLoadBulkCargoMass(compLoad);

            double minZ = 0, maxZ = 0, minY = 0, maxY = 0, minX = 0, maxX = 0;
            GetCSISCompartmentBoundingBox(comp, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
            // The cross-section passed to the rules is taken at the compartment's longitudinal
            // midpoint, halfway between the ends of its bounding box.
            double nodeX = (minX + maxX) / 2;

            dynamic HSRCommonType = RuleClient.Classes.HSRCommonType();

            HSRCommonType.g = 9.81;
            HSRCommonType.rho_seawater = 1.025;
            HSRCommonType.pi = 3.141592653;

            dynamic hsrDesignLoads = RuleClient.Classes.HSRDesignLoadsType();
            hsrDesignLoads.IsSectionScantlings = 1;

            dynamic RLOAD_SCENARIO = RuleClient.Classes.RLOAD_SCENARIO();

            object csDimensions = GetHeavyBulkLoadCrossSectionDimensions(nodeX, comp);

            Ship ship = new Ship();
            ship.CsisShip = _csisShip; // This is needed for the design load sets

            // The target height in metres is the filling height minus the inner bottom height at
            // nodeX, divided by 1000; for example, 12000 and 2000 give 10.0.
            double z_m = (GetCSISCompartmentLoadFillingHeight(compLoad) - GetCrossSectionInnerBottomHeight(nodeX, 0.0)) / 1000.0;

            double upplim = 0;
            // The search bracket runs between 0 and volume times density; for example, volume 100
            // and density 2 give 200, so the first midpoint trial mass is 100.
            double lowlim = GetCSISCompartmentVolume(comp) * GetCSISCompartmentLoadDensity(compLoad);

            CompartmentLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(compLoad, lowlim);

            dynamic rules = RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK;
            rules.shipHM = ship;
            rules.HSRCommon = HSRCommonType;
            rules.compData = new CSRHCompartmentData(ship, comp, false);
            rules.compLoad = new CSRHCompartmentLoadFatigue(compLoad);
            rules.csDimensions = csDimensions;
            rules.yl = 0.0;
            rules.rlsdef = RLOAD_SCENARIO;
            rules.HSRDesignLoads = hsrDesignLoads;

            double hx = rules.hc;

            double dloadmass = (upplim + lowlim) / 2.0;
            CompartmentLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(compLoad, dloadmass);

            rules = RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK;
            rules.shipHM = ship;
            rules.HSRCommon = HSRCommonType;
            rules.compData = new CSRHCompartmentData(ship, comp, false);
            rules.compLoad = new CSRHCompartmentLoadFatigue(compLoad);
            rules.csDimensions = csDimensions;
            rules.yl = 0.0;
            rules.rlsdef = RLOAD_SCENARIO;
            rules.HSRDesignLoads = hsrDesignLoads;

            hx = rules.hc;

            int m = 0;
           
            // Each pass halves the bracket. If hc is below the target, the next trial moves toward
            // the volume-times-density end; otherwise it moves toward 0. The search stops when hc
            // is within 0.001 of z_m or after 1000 passes.
            while (System.Math.Abs(z_m - hx) > 0.001 && m < 1000)
            {
                m ++;
                if (z_m > hx)
                    upplim = dloadmass;
                else
                    lowlim = dloadmass;

                dloadmass = (lowlim + upplim) / 2.0;
                CompartmentLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(compLoad, dloadmass);

                // The rule inputs are rebuilt after every mass update so that the compartment load
                // wrapper is made from the load that holds the new trial mass.
                rules = RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK;
                rules.shipHM = ship;
                rules.HSRCommon = HSRCommonType;
                rules.compData = new CSRHCompartmentData(ship, comp, false);
                rules.compLoad = new CSRHCompartmentLoadFatigue(compLoad);
                rules.csDimensions = csDimensions;
                rules.yl = 0.0;
                rules.rlsdef = RLOAD_SCENARIO;
                rules.HSRDesignLoads = hsrDesignLoads;

                hx = rules.hc;
            }

            // When the cap is reached, mass keeps its initial 0 and false is returned.
            bool converged = m < 1000;
            if(m < 1000)
                mass = dloadmass;

            // The mass read at the start is written back, so the search leaves the compartment
            // load as it found it.
            CompartmentLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(compLoad, loadmass);
            return converged;

        }
    }

}
