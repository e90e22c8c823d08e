/*
 * Appends one external sea pressure per point to the caller's list, with the points given as
 * parallel lists of positions and waterline breadths. A dynamic load case drives the
 * pExternalPressure_OK rule object for side shell points. There, the waterline-breadth term is
 * recomputed only when x moves. A static load case drives ps_OK, where only the point's z varies.
 * Positions and breadths are multiplied by 1000 before they reach either rule object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {

        private void GetExternalSeaPressures(List<double> xPos, List<double> yPos, List<double> zPos, List<double> wlBreadth, List<double> pressures)
        {
            if (xPos == null || yPos == null || zPos == null || wlBreadth == null) { return; }
            // The four input lists must match in length; any null or mismatch returns with nothing
            // appended.
            if (yPos.Count != xPos.Count || zPos.Count != xPos.Count || wlBreadth.Count != xPos.Count) { return; }

            // Results are appended, not cleared, so earlier entries stay ahead of these.
            if (pressures == null) { return; }

            //initialize the input
            var HSRCommon = GetHSRCommon();
            var HSRDesignLoads = GetHSRDesignLoads(0.0, 0.0);
            var assessment = Getassessment();
            var isDynamic = true;

            if (Common.FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(GetLoadCase()))
            {
                dynamic hullPstrBoundary = RuleClient.Rules.pExternalPressure_OK;
                hullPstrBoundary.shipHM = ShipHM;
                hullPstrBoundary.HSRCommon = HSRCommon;
                hullPstrBoundary.level1Pos = MEnumLevel1.SIDE;
                hullPstrBoundary.level2Pos = MEnumLevel2.Undefined;
                hullPstrBoundary.HSRDesignLoads = HSRDesignLoads;
                hullPstrBoundary.assessment = assessment;
                hullPstrBoundary.superPartOfShell = false;
                hullPstrBoundary.isFEA = isDynamic;
                var xrl = 0.0;
                for (var i = 0; i < xPos.Count; i++)
                {
                    hullPstrBoundary.x_dist = xPos[i];
                    hullPstrBoundary.yl = yPos[i] * 1000.0;
                    hullPstrBoundary.zl = zPos[i] * 1000.0;

                    // xrl holds the x where rlsdef was last computed. For x = 10.0, 10.005, 10.5,
                    // the first and third points recompute and the second reuses the value.
                    if (i == 0 || Math.Abs(xrl - xPos[i]) > 0.01)
                    {
                        var rlsdef = Getrlsdef(wlBreadth[i] * 1000);
                        hullPstrBoundary.rlsdef = rlsdef;
                        xrl = xPos[i];
                    }
                    var regulardp = (double)hullPstrBoundary.p;
                    pressures.Add(regulardp);
                }
            }
            else
            {
                dynamic hullPstrBoundary = RuleClient.Rules.ps_OK;
                hullPstrBoundary.HSRCommon = HSRCommon;
                hullPstrBoundary.Tlci = GetDraught();
                // Tlci is set once before the loop because the draught is the same for every
                // point.
                for (var i = 0; i < xPos.Count; i++)
                {
                    hullPstrBoundary.zl = zPos[i] * 1000.0;
                    var tPointPstrBoundary = (double)hullPstrBoundary.ps;
                    pressures.Add(tPointPstrBoundary);
                }
            }
        }
    }
}
