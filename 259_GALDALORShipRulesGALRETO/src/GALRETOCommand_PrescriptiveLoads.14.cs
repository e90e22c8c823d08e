/*
 * Finds by bisection the bulk cargo mass at which the rule library's filling height hc equals the
 * compartment load's own filling height above the inner bottom. The search starts with a bracket
 * from zero to the full-volume mass (volume times density). At each step the midpoint mass is
 * written onto the compartment load, and a fresh rule object is built and read for hc. The bracket
 * then narrows until the heights agree within 0.001 or 1000 steps pass. The load's stored bulk
 * cargo mass is changed as a side effect, and it keeps the last tried value.
 */
using System;

using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.CsisModel;

using CompAndLoadsDS  = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using CompAndLoadsDSF = GALDALOR.Nauticus.Hull.CsisModel.CompartmentLoadsDSF;

using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Returns true and sets mass when the search converges; returns false for a null load, a
        /// missing compartment or no convergence within 1000 steps.
        /// </summary>
        public bool CalculateHeavyBulkLoadMass(
            CompAndLoadsDS.CCompLoad compLoad,
            ref double               mass)
        {
            // Cleared first so every false return leaves mass at 0.
            mass = 0;

            if (null == compLoad)
                return false;

            CompAndLoadsDS.CCompartment csiCompartment = 
                GetCSISCompartmentLoadCompartment(
                    compLoad);

            if (null == csiCompartment)
                return false;

            double xMin = 0;
            double yMin = 0;
            double zMin = 0;
            double xMax = 0;
            double yMax = 0;
            double zMax = 0;

            GetCSISCompartmentBoundingBox(
                csiCompartment,
                ref xMin,
                ref yMin,
                ref zMin,
                ref xMax,
                ref yMax,
                ref zMax);

            // Longitudinal midpoint of the compartment's bounding box; it is the section position
            // used for the cross-section dimensions and the inner bottom height.
            double x = (xMin + xMax) / 2;

            dynamic rlScenario = RuleClient.Classes.RLOAD_SCENARIO();

            dynamic rlCSDim =
                 GetHeavyBulkLoadCrossSectionDimensions(
                    x,
                    csiCompartment);

            Ship shipHM =
                new Ship();

            shipHM.CsisShip = 
                _csisShip;

            // Target height, divided by 1000 before it is compared with hc; for example a filling
            // height of 15000 over an inner bottom at 2000 gives 13.
            double solFillingHeight = (GetCSISCompartmentLoadFillingHeight(compLoad) - GetCrossSectionInnerBottomHeight(x, 0)) / 1000;

            double massLower        = 0;
            // Upper end of the bracket is the mass of a completely filled compartment; the lower
            // end is 0.
            double massUpper        = (GetCSISCompartmentVolume(csiCompartment) * GetCSISCompartmentLoadDensity(compLoad));

            // The load must hold a mass before the rule is evaluated, since hc is read from a rule
            // object wrapping this load.
            CompAndLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(
                compLoad,
                massUpper);

            dynamic rules =
                RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK();

            rules.shipHM   = shipHM;
            rules.HSRCommon = GetHSRCommon();

            rules.compData =
                new DNVRV5CompartmentData(
                    shipHM, 
                    csiCompartment,
                    false);

            rules.compLoad =
                new DNVRV5CompartmentLoad(
                    compLoad);

            rules.csDimensions = rlCSDim;

            rules.yl = 0;
            rules.rlsdef =
                rlScenario;
            rules.HSRDesignLoads =
                GetHSRDesignLoads(0, 0);

            double midFillingHeight =
                rules.hc;

            // First midpoint; with massUpper 8000 this is 4000.
            double midMass =
                (massLower + massUpper) / 2;

            CompAndLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(
                compLoad,
                midMass);

            dynamic rulesNew =
                RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK();

            rulesNew.shipHM   = shipHM;
            rulesNew.HSRCommon = GetHSRCommon();

            rulesNew.compData =
                new DNVRV5CompartmentData(
                    shipHM,
                    csiCompartment,
                    false);

            rulesNew.compLoad =
                new DNVRV5CompartmentLoad(
                    compLoad);

            rulesNew.csDimensions = rlCSDim;

            rulesNew.yl = 0;
            rulesNew.rlsdef =
                rlScenario;
            rulesNew.HSRDesignLoads =
                GetHSRDesignLoads(0, 0);

            midFillingHeight =
                rulesNew.hc;

            int safetyCounter = 0;

            // Stops on a height difference of at most 0.001, or after 1000 steps so a
            // non-converging case cannot loop forever.
            while ((Math.Abs(solFillingHeight - midFillingHeight) > 0.001) && (safetyCounter < 1000))
            {
                safetyCounter++;

                // Treats hc as rising with mass: if the target is higher, the mass is too small
                // and the lower bound moves up.
                if (solFillingHeight > midFillingHeight)
                    massLower = midMass;
                else
                    massUpper = midMass;

                midMass = (massUpper + massLower) / 2;

                CompAndLoadsDSF.SetCSISCompartmentLoadBulkCargoMass(
                    compLoad,
                    midMass);

                // Rebuilt each step so hc is evaluated against the newly stored mass.
                rulesNew = 
                    RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK();

                rulesNew.shipHM    = shipHM;
                rulesNew.HSRCommon = GetHSRCommon();

                rulesNew.compData =
                    new DNVRV5CompartmentData(
                        shipHM, 
                        csiCompartment,
                        false);

                rulesNew.compLoad =
                    new DNVRV5CompartmentLoad(
                        compLoad);

                rulesNew.csDimensions = rlCSDim;

                rulesNew.yl = 0;
                rulesNew.rlsdef =
                    rlScenario;
                rulesNew.HSRDesignLoads =
                    GetHSRDesignLoads(0,0);

                midFillingHeight =
                    rulesNew.hc;
            }

            // On hitting the step limit, mass stays 0 even though the load keeps the last midpoint
            // mass.
            if (safetyCounter < 1000)
            {
                mass = midMass;
            }
            return (safetyCounter < 1000);
        }
    }
}
