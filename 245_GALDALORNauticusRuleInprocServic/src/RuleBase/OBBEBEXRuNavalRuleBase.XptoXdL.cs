using System;
using System.Collections.Generic;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using System.Linq;
using GALDALOR.Nauticus.Hull.CommonModels;
using ResultsTable = System.Collections.Generic.Dictionary<string, object>;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
public static partial class OBBEBEXRuNavalRuleBase
{
// Calulate X/L 
// Input : iCsisShipData in Ship model , idist_AP(die)
// Output : ox which is actual X distance from AP
// XdL , value based on  the coeff ( x/L ), limited to [0..1]
public static bool XptoXdL(GALDALOR.Nauticus.Hull.Model.Ship iCsisShipData, double idist_AP, out double oX, out double oXdL)
{
    oX = 0;
    oXdL = 0;
    // Shifts the origin from the aft perpendicular by (Lbp - L), so oX is measured along the rule
    // length L. Example: Lbp 200, L 196, idist_AP 100 gives oX 96. When L exceeds Lbp the shift is
    // negative and oX grows.
    oX = idist_AP - (iCsisShipData.MainDimensions.Lbp - iCsisShipData.MainDimensions.L);  // di - (lbp - l )
    // With L zero or negative the division is skipped, so oXdL stays 0 while oX still holds the
    // shifted distance.
    if (iCsisShipData.MainDimensions.L > 0)
    {
        // Example: oX 96 over L 196 gives about 0.49.
        oXdL = oX / iCsisShipData.MainDimensions.L;
    }
    // Clamps to [0, 1], so a position aft of the rule length origin reads as 0 and one forward of
    // its end reads as 1; oX itself is not clamped.
    oXdL = Math.Max(oXdL, 0);
    oXdL = Math.Min(oXdL, 1);
    // Always returns true, whatever the input.
    return true;
}

}
}
