/*
 * Computes the number of steel coil load points per EPP for a compartment load, and refreshes the
 * steel coil tier message. The load-based overload takes the first attribute row's C_OID, and
 * reads dunnage count, coil length and the between-floors flag from a fatigue object. It then
 * calls the ID-based overload. That overload looks the load and compartment up again, fills the
 * GetN2 rule with the compartment's floor spacing, and returns n2 as an integer.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.ShipRules.HSR;

using GALDALOR.ShipRules.Common;



/// <summary>
/// Implementation of HSR specific commands 
/// </summary>
public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
{

    public int CalculateSteelCoilNumberOfLoadPointsPerEPP(CCompLoad compLoad)
    {
        // A null load, no attribute rows, or a null C_OID on the first row gives 0. Only the first
        // attribute row is used.
        if (compLoad == null)
            return 0;

        CCompLoadAttr[] ccc = compLoad.GetCCompLoadAttrRows();
        if (ccc == null || ccc.Length == 0)
            return  0;
        if (ccc[0].IsC_OIDNull())
            return 0;

        // Supplies n3, lsc and IsCoilsBetweenFloors for the call below.
        CSRHCompartmentLoadFatigue compartmentfatigue = new (compLoad);

        return CalculateSteelCoilNumberOfLoadPointsPerEPP(ccc[0].C_OID, compartmentfatigue.n3, compartmentfatigue.lsc, compartmentfatigue.IsCoilsBetweenFloors);

    }


    public int CalculateSteelCoilNumberOfLoadPointsPerEPP(string compLoadAttrId, int numberOfDunnagesSupportingRow, double lengtSteelCoil, bool isBetweenFloors)
    {
        // A failed lookup of the attribute, its load or its compartment gives 0.
        CCompLoadAttr compLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
        if (compLoadAttr == null)
            return 0;

        CCompLoad compLoad = compLoadAttr.CCompLoad;
        if (compLoad == null)
            return 0;

        CCompartment cCompartment = GetCSISCompartmentLoadCompartment(compLoad);
        if (cCompartment == null)
            return 0;

        CSRHCompartmentData data = new (ShipHM, cCompartment, false);

        var rule = RuleClient.Rules.GetN2;
        rule.isPlate = true;
        rule.n3 = numberOfDunnagesSupportingRow;
        rule.length_steelcoil = lengtSteelCoil;
        rule.floorSpacing = data.FloorSpacing;

        // Editions 202401 and later pass floor spacing as lbdg. Earlier editions pass it as l.
        if (RuleEdition >= 202401)
            rule.lbdg = data.FloorSpacing;
        else
            rule.l = data.FloorSpacing; //This is compartment by compartment so every compartment has its own on the panels
        rule.betweenFloors = isBetweenFloors;


        // The cast truncates toward zero, so 3.7 becomes 3.
        return (int)rule.n2;
    }








    public void UpdateSteelCoilTierMessage()
    {
        // Uses the strength, fatigue and mooring load condition type.
        UpdateSteelCoilTierMessage(LoadConditionTypeEnum.StrengthFatigueMooringLoad);
    }



}
