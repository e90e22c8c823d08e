/*
 * Derives cargo mass or density for a compartment load from the volume of the compartment it
 * belongs to. Each string overload looks up the load attribute by ID, takes its compartment load
 * and passes it to the matching load-based overload. Results go out through the ref parameter, and
 * the bool reports success. The BCLIQ calculations write the ref value only when they succeed.
 */
using GALDALOR;
using GALDALOR.Common;

using GALDALOR.Nauticus.Hull;
using GALDALOR.Nauticus.Hull.CsisModel;

using GALDALOR.ShipRules.Common;

using CSIS = GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Returns false without touching mass when the ID doesn't resolve or the attribute has no
        /// compartment load; otherwise the result of the load-based overload is returned as is.
        /// </summary>
        public bool CalculateHeavyBulkLoadMass(string compLoadAttrId, ref double mass)
        {
            CompAndLoadsDS.CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            // get Bulk load compartment
            CompAndLoadsDS.CCompLoad bulkCargoLoad = compLoadAttr.CCompLoad;
            if (bulkCargoLoad == null)
            {
                return false;
            }

            bool result = CalculateHeavyBulkLoadMass(bulkCargoLoad, ref mass);

            return result;
        }

        public bool CalculateBCLIQMass(CompAndLoadsDS.CCompLoad compLoad, ref double mass)
        {
            // Volume of cargo hold = (# Break bulk cargo mass / # CSIS Compartment Load Density)
            double cargoHoldVol = GetCSISCompartmentVolume(GetCSISCompartmentLoadCompartment(compLoad));
            double density = GetCSISCompartmentLoadDensity(compLoad);
            // Both values must be positive, or the method returns false and mass keeps its
            // incoming value. For example, volume 1000 and density 1.2 give mass 1200.
            if (cargoHoldVol > 0 && density > 0)
            {
                mass = cargoHoldVol * density;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fails in the same two cases as the heavy bulk lookup before delegating to the load-based
        /// mass overload.
        /// </summary>
        public bool CalculateBCLIQMass(string compLoadAttrId, ref double mass)
        {
            CompAndLoadsDS.CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            // get Break bulk cargo compartment
            CompAndLoadsDS.CCompLoad bulkCargoLoad = compLoadAttr.CCompLoad;
            if (bulkCargoLoad == null)
            {
                return false;
            }

            CSIS.CompAndLoadsDS.CCompartment compartment = GetCSISCompartmentLoadCompartment(bulkCargoLoad);

            bool result = CalculateBCLIQMass(bulkCargoLoad, ref mass);

            return result;
        }

        public bool CalculateBCLIQDensity(CompAndLoadsDS.CCompLoad compLoad, ref double density)
        {
            double cargoHoldVol = GetCSISCompartmentVolume(GetCSISCompartmentLoadCompartment(compLoad));
            double cargoMass = GetCSISCompartmentLoadBulkCargoMass(compLoad);
            // Requiring a positive volume also rules out division by zero. For example, cargo mass
            // 1200 over volume 1000 gives density 1.2.
            if (cargoHoldVol > 0 && cargoMass > 0)
            {
                density = cargoMass / cargoHoldVol;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves the ID the same way, then delegates to the load-based density overload.
        /// </summary>
        public bool CalculateBCLIQDensity(string compLoadAttrId, ref double density)
        {
            CompAndLoadsDS.CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (compLoadAttr == null)
            {
                return false;
            }

            // get Break bulk cargo compartment
            CompAndLoadsDS.CCompLoad bulkCargoLoad = compLoadAttr.CCompLoad;
            if (bulkCargoLoad == null)
            {
                return false;
            }

            CSIS.CompAndLoadsDS.CCompartment compartment = GetCSISCompartmentLoadCompartment(bulkCargoLoad);

            bool result = CalculateBCLIQDensity(bulkCargoLoad, ref density);

            return result;
        }
    }
}
