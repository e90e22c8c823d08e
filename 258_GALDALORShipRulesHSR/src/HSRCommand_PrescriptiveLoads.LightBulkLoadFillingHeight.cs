/*
 * Computes a light bulk cargo filling height for the dry bulk cargo hold whose mid-length lies
 * closest to a reference position taken from the main dimensions. The chosen hold, a ship wrapper,
 * a light-bulk-density load and cross-section dimensions are set on a dynamic rule parameter
 * object. Its height is then added to the centreline inner bottom height.
 */
using System;
using System.Collections.Generic;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRCommand_PrescriptiveLoads : CommonCommand_PrescriptiveLoads
    {
        public bool CalculateLightBulkLoadFillingHeight(ref double fillingHeight)
        {
            // Reset first so both false returns leave the output at zero.
            fillingHeight = 0;

            List<CCompartment> cargoHolds = new List<CCompartment>();
            compCmd.GetCSISCompartments(cargoHolds, (int)GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.DryBulkCargoHold);
            if (cargoHolds.Count <= 0) return false;       

            // Reduces to Lbp - L/2, scaled by 1000 to match bounding-box coordinates; e.g. Lbp
            // 200, L 190 gives 105000.
            double aftPp = (compCmd.ShipHM.MainDimensions.Lbp - compCmd.ShipHM.MainDimensions.L + compCmd.ShipHM.MainDimensions.L / 2) * 1000; 

            // Large sentinel makes the first hold win; strict comparison keeps the earlier hold on
            // ties.
            double minDistToAftPP = 9.999e+100;
            CCompartment comp = null;
            double holdCenterLineX = 0;
            foreach (CCompartment cargoHold in cargoHolds)
            {
                double minX = 0;
                double minY = 0;
                double minZ = 0;
                double maxX = 0;
                double maxY = 0;
                double maxZ = 0;
                GetCSISCompartmentBoundingBox(cargoHold, ref minX, ref minY, ref minZ, ref maxX, ref maxY, ref maxZ);
                if (Math.Abs(aftPp - (minX + maxX) / 2) < minDistToAftPP)
                {
                    minDistToAftPP = Math.Abs(aftPp - (minX + maxX) / 2);
                    comp = cargoHold;
                    holdCenterLineX = (minX + maxX) / 2;
                }
            }
            if (comp == null) return false;   


            // Dynamic, so the member names set and read below resolve only at runtime.
            dynamic param              = RuleClient.Rules.hC_BulkLoadedToUpperDeck; 
          
            Ship loadedDispSM = new Ship(); 
            loadedDispSM.CsisShip     = _csisShip;    
          
            param.shipHM              = loadedDispSM;                

            var csCompData            = new CSRHCompartmentData(loadedDispSM, comp, false);            
            param.compData            = csCompData;      
          
            CSRHCompartmentLoadFatigue compLoad = new CSRHCompartmentLoadFatigue();
            compLoad.LoadType         = CompLoadTypeEnum.LIGHT_BULK_DENSITY;
            param.compLoad            = compLoad;

            object csDimensions       = GetLightBulkLoadCrossSectionDimensions(holdCenterLineX, comp);
            param.csDimensions        = csDimensions; 

            bool result               = true;
          
            double h = param.hc;
            // The rule height is scaled by 1000 before adding, then rounded half away from zero;
            // e.g. 1500 + 2.3456 gives 3846.
            fillingHeight = (double) Math.Round(param.csDimensions.InnerBottomHeightCL + h * 1000, 0, MidpointRounding.AwayFromZero);
           
            return result;   
        }     
    }
}
