using System.Linq;

using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Calculate mass of heavy cargo loading for the component load attribute with the given ID.
        /// Returns false if the CCompLoadAttr or its CCompLoad cannot be found.
        /// </summary>
        public bool CalculateHeavyBulkLoadMass(string compLoadAttrId, ref double mass)
        {
            CCompLoadAttr compLoadAttr = base.GetCompLoadAttrFromID(compLoadAttrId);

            // An unknown ID yields false with mass left unchanged, so callers must check the
            // result before using mass.
            if (null == compLoadAttr)
            {
                return false;
            }

            // Get the CCompLoad from CCompLoadAttr
            CCompLoad compLoad = compLoadAttr.CCompLoad;
            // An attribute without a linked load also returns false and leaves mass untouched.
            if (null == compLoad)
            {
                return false;
            }
            // Delegates to the overload taking a CCompLoad, so the ID lookup stays here and the
            // calculation stays in one place. The result of that overload is returned as is.
            return CalculateHeavyBulkLoadMass(compLoad, ref mass);
        }
    }

}
