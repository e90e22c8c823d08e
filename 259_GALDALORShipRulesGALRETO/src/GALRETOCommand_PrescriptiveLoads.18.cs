/*
 * Works out n2, the number of steel coil load points per EPP, for a compartment load. The
 * CCompLoad overload takes the first attribute row's id plus n3, lsc and the between-floors flag
 * from DNVRV5CompartmentLoad, then calls the id-based overload. That overload finds the
 * compartment again from the id, sets inputs on a dynamic rule object and reads back n2. A small
 * helper builds a common rule object holding physical constants.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.ShipRules.GALRETO
{
    #region Namespace GALRETO

    /// <summary>
    /// Compartment Load Command MELVENIX RV5
    /// </summary>
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Calculate nunber of load points per EPP -> n2
        /// </summary>
        /// <param name="compLoad"></param>
        /// <returns></returns>
        public int CalculateSteelCoilNumberOfLoadPointsPerEPP(CCompLoad compLoad)
        {
            // Each missing link in the chain returns 0, so callers get zero load points instead of
            // an exception.
            if (compLoad == null) // can be null
            {
                return 0;
            }

            // table in compLoad; can be 0 or more rows;  At first improvement, only 1 row is expected.
            CCompLoadAttr[] compLoadAttrRows = compLoad.GetCCompLoadAttrRows();
            if (compLoadAttrRows == null || compLoadAttrRows.Length == 0)
            {
                return 0;
            }

            // Only the first attribute row is used; without its C_OID the id-based overload has
            // nothing to look up.
            if (compLoadAttrRows[0].IsC_OIDNull())
            {
                return 0;
            }

            DNVRV5CompartmentLoad dnvrv5Load = new DNVRV5CompartmentLoad(compLoad);

            return CalculateSteelCoilNumberOfLoadPointsPerEPP(compLoadAttrRows[0].C_OID, dnvrv5Load.n3, dnvrv5Load.lsc, dnvrv5Load.IsCoilsBetweenFloors);
        }

        /// <summary>
        /// Calculate number of EPP load points for Steel Coils Load.
        /// </summary>
        /// <param name="compLoadAttrId"></param>
        /// <param name="numberOfDunnagesSupportingRow"></param>
        /// <param name="lengtSteelCoil"></param>
        /// <param name="isBetweenFloors"></param>
        /// <returns></returns>
        public int CalculateSteelCoilNumberOfLoadPointsPerEPP(string compLoadAttrId, int numberOfDunnagesSupportingRow, double lengtSteelCoil, bool isBetweenFloors)
        {
            CCompLoadAttr compLoadAttr = base.GetCompLoadAttrFromID(compLoadAttrId);

            if (compLoadAttr == null)
            {
                return 0;
            }

            CCompLoad compLoad = compLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return 0;
            }

            CCompartment compartment = base.GetCSISCompartmentLoadCompartment(compLoad);
            if (compartment == null)
            {
                return 0;
            }

            // Supplies the floor spacing that is passed to the rule below.
            DNVRV5CompartmentData dnvrv5data = new DNVRV5CompartmentData(ShipHM, compartment, false);


            // Members are bound at runtime, so a misspelled input name fails only when this runs.
            dynamic hsrClass = RuleClient.Rules.GetN2;
            hsrClass.isPlate = true;
            hsrClass.n3 = numberOfDunnagesSupportingRow;
            hsrClass.lst = lengtSteelCoil;
            hsrClass.floorSpacing = dnvrv5data.FloorSpacing;

            // From edition 202407 on, the floor spacing goes into lbdg; earlier editions take the
            // same value as l.
            if (RuleEdition >= 202407)
            {
                hsrClass.lbdg = dnvrv5data.FloorSpacing;
            }
            else
            {
                hsrClass.l = dnvrv5data.FloorSpacing;
            }

            hsrClass.betweenFloors = isBetweenFloors;

            // n2 is read only after every input is set; if it comes back fractional, the cast
            // truncates it, so 3.7 becomes 3.
            return (int)hsrClass.n2;
        }

        /// <summary>
        /// Each call returns a new object with g = 9.81, seawater density 1.025 and pi already set.
        /// </summary>
        dynamic GetHSRCommon()
        {
            dynamic hsrCommon = RuleClient.Classes.HSRCommonType();

            hsrCommon.g = 9.81;
            hsrCommon.rho_seawater = 1.025;
            hsrCommon.pi = 3.141592653;

            return hsrCommon;
        }
    }
    #endregion
}
