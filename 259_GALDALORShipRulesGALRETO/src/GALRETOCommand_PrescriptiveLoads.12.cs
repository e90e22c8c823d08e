using System.Collections.Generic;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;
namespace GALDALOR.ShipRules.GALRETO
{
    // This class contains only MELVENIX RV5 methods to calculate pressure and filling heigt for PrescriptiveLoads
    // All common methods should be in class CommonCommand_PrescriptiveLoads which is under directory IacsRules_PatchtestSource/Source/Model/PrescriptiveLoads
    /// <summary>
    ///  A class containing commands that would be used by Prescriptive Loads.
    ///  For any MELVENIX RV5 piping rule commands specific to prescriptive loads feature, this is the file to have the new commands added.
    /// </summary>
    public partial class GALRETOCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        /// <summary>
        /// Returns false with fillingHeight 0 when no cargo hold is found; otherwise true.
        /// </summary>
        public bool CalculateLightBulkLoadFillingHeight(CCompLoad compLoad, ref double fillingHeight)
        {
            // set the default to 0
            fillingHeight = 0.0;

            // Get all cargo holds
            List<CCompartment> compList = new();
            compCmd.GetCSISCompartments(compList, (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold);

            // just read the data directly from the compList structure
            if (compList.Count <= 0) return false;

            // Midships position measured from the aft end in millimetres: Lbp - L + L/2. Example:
            // Lbp 200, L 196 gives 4 + 98 = 102 m, or 102000 mm.
            double csisMidLength = (compCmd.ShipHM.MainDimensions.Lbp - compCmd.ShipHM.MainDimensions.L + compCmd.ShipHM.MainDimensions.L / 2.0) * 1000;
            // Sentinel larger than any real distance, so the first hold always becomes the
            // candidate.
            double minDistanceFromMidshipAp = 9.999e+100;
            CCompartment applyCargoHoldToLoad = null;
            double applyCargoHoldXLocationMm = 0;

            foreach (var cmpt in compList)
            {
                double xMin = 0, yMin = 0, zMin = 0;
                double xMax = 0, yMax = 0, zMax = 0;
                GetCSISCompartmentBoundingBox(cmpt, ref xMin, ref yMin, ref zMin, ref xMax, ref yMax, ref zMax);

                // Need to longitudinal distance from a compartment center to ship's mid.
                if (Math.Abs(csisMidLength - (xMin + xMax) / 2.0) < minDistanceFromMidshipAp)
                {
                    minDistanceFromMidshipAp = Math.Abs(csisMidLength - (xMin + xMax) / 2.0);
                    applyCargoHoldToLoad = cmpt;
                    // The hold's longitudinal centre is kept so the cross-section dimensions are
                    // taken at that same position.
                    applyCargoHoldXLocationMm = (xMin + xMax) / 2.0;
                }
            }

            if (applyCargoHoldToLoad == null) return false;

            var vSel = RuleClient.Rules.hC_BulkLoadedToUpperDeck;
            var ship = new Ship();
            ship.CsisShip = _csisShip;
            vSel.shipHM = ship;

            // Specify compartment info as input, including the filling height.
            DNVRV5CompartmentData compData = new DNVRV5CompartmentData(ship, applyCargoHoldToLoad, false);
            vSel.compData = compData;

            DNVRV5CompartmentLoad loadData = new DNVRV5CompartmentLoad(compLoad);
            vSel.compLoad = loadData;

            object csDim = GetLightBulkLoadCrossSectionDimensions(applyCargoHoldXLocationMm, applyCargoHoldToLoad);
            vSel.csDimensions = csDim;

            var b = true;
            double hc = vSel.hc;
            // Filling height is in mm: hc from the rules engine is taken as metres and scaled by
            // 1000, then added to the centreline inner bottom height. Example: inner bottom 1800
            // mm and hc 12.3456 gives 14145.6, rounded to 14146.
            fillingHeight = Math.Round(vSel.csDimensions.InnerBottomHeightCL + hc * 1000, 0, MidpointRounding.AwayFromZero);

            return b;
        }

        /// <summary>
        /// Returns false with fillingHeight unchanged when the attribute or its load cannot be
        /// resolved.
        /// </summary>
        public bool CalculateLightBulkLoadFillingHeight(string compLoadAttrId, ref double fillingHeight)
        {
            CCompLoadAttr aCompLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (aCompLoadAttr == null) return false;

            CCompLoad compLoad = aCompLoadAttr.CCompLoad;

            if (compLoad == null) return false;

            return CalculateLightBulkLoadFillingHeight(compLoad, ref fillingHeight);
        }
    }
}
