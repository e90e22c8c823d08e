/*
 * Works out the filling height of a heavy bulk cargo compartment load from the compartment rules.
 * The string overload looks up a load attribute by ID, takes its load and hands it to the
 * override. The override finds the load's compartment and its bounding box. It then sets ship,
 * compartment, load, cross-section and design-load inputs on a dynamic rule object and reads back
 * its hc value.
 */
using System;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.ShipRules.Common;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using GALDALOR.Nauticus.Hull.Model;





namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOCommand_PrescriptiveLoads: CommonCommand_PrescriptiveLoads
    {
        public override bool CalculateHeavyBulkLoadFillingHeight(CCompLoad compLoad, ref double fillingHeight)
        {
            // Reset first, so every false return from this overload leaves the height at zero.
            fillingHeight = 0;
            if (compLoad == null)
            {
                return false;
            }

            CCompartment csisCompartmentLoad = GetCSISCompartmentLoadCompartment(compLoad);
            if (csisCompartmentLoad == null)
            {
                return false;
            }
            double x1 = 0, y1 = 0, z1 = 0;
            double x2 = 0, y2 = 0, z2 = 0;
            GetCSISCompartmentBoundingBox(csisCompartmentLoad, ref x1, ref y1, ref z1, ref x2, ref y2, ref z2);
            // Longitudinal midpoint of the box; for example x1 = 10 and x2 = 30 give 20, where the
            // cross-section dimensions are taken.
            double x = (x1 + x2) / 2;

            //네이밍 바꾸지 말기 - json 에 정의된 이름인데 못알아볼수있음......
            dynamic classes = RuleClient.Classes.RLOAD_SCENARIO();
            // All inputs are set on this dynamic rule object before its hc member is read.
            dynamic rules = RuleClient.Rules.hC_HeavyBulkCargoNotLoadedToUpperDeck_OK;
            Ship shipHM = new Ship();
            shipHM.CsisShip = this._csisShip;
            rules.shipHM = shipHM;
            rules.HSRCommon = GetHSRCommon();
            DNVRV5CompartmentData compData = new DNVRV5CompartmentData(shipHM, csisCompartmentLoad, false);
            rules.compData = compData;
            DNVRV5CompartmentLoad compLoadData = new DNVRV5CompartmentLoad(compLoad); ;
            rules.compLoad = compLoadData;

            object csDimensions = GetHeavyBulkLoadCrossSectionDimensions(x, csisCompartmentLoad);
            rules.csDimensions = csDimensions;

            rules.yl = 0.0;
            rules.rlsdef = classes;
            rules.HSRDesignLoads = GetHSRDesignLoads(0, 0);
            double hc = rules.hc;

            // For example, an inner bottom height of 1500 and hc of 2.3 give 1500 + 2300 = 3800.
            fillingHeight = rules.csDimensions.InnerBottomHeightCL + hc * 1000;

            // Rounds to a whole number with halves away from zero, so 3800.5 becomes 3801.
            fillingHeight = Math.Round(fillingHeight, 0, MidpointRounding.AwayFromZero);
            return true;

        }

        public bool CalculateHeavyBulkLoadFillingHeight(string compLoadAttrId, ref double fillingHeight)
        {  
            // Unlike the override, this overload returns false without resetting fillingHeight
            // when the attribute or its load is missing.
            CCompLoadAttr csisLoadAttr = GetCompLoadAttrFromID(compLoadAttrId);
            if (csisLoadAttr == null)
            {
                return false;
            }
            CCompLoad compLoad = csisLoadAttr.CCompLoad;
            if (compLoad == null)
            {
                return false;
            }
            return this.CalculateHeavyBulkLoadFillingHeight(compLoad, ref fillingHeight);

        }
    }
}
