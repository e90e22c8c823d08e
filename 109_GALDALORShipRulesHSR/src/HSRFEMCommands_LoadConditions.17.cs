/*
 * Computes external sea pressures at exposed-deck points through a rules object from RuleClient,
 * and turns a list of deck pressures into hatch-cover pressures with a second rules object. Both
 * methods append to a caller-supplied output list rather than returning values. Each returns
 * without adding anything when an input list is null. The deck method's output, one value per
 * point, is the kind of list the hatch-cover method reads.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {

        private void GetExternalSeaPressuresOnExposedDeck(List<double> xPos, List<double> yPos, List<double> zPos, List<double> wlBreadth, List<double> yDC, List<double> zDC, List<double> pressures) 
        {
            if (xPos == null || yPos == null || zPos == null || wlBreadth == null || yDC == null || zDC == null || pressures == null) 
            {
                return;
            }
            // Each input list must match xPos in length. The pressures list itself is not checked,
            // and on a mismatch nothing is appended.
            if (yPos.Count != xPos.Count || zPos.Count != xPos.Count || wlBreadth.Count != xPos.Count || yDC.Count != xPos.Count || zDC.Count != xPos.Count) 
            {
                return;
            }

            // For a non-dynamic load case every point gets zero, so the output still holds one
            // entry per point.
            if (GetCSISLoadConditionIsDynamic(GetLoadCase()))
            {
                dynamic HSRCommon = GetHSRCommon();
                dynamic assessment = Getassessment();
                bool isFEA = true;

                // Settings shared by all points are assigned once before the loop. Only per-point
                // inputs change inside it.
                dynamic rules = RuleClient.Rules.pExternalPressure_OK; // New HSR Rules interface class
                // Calc Pressures
                rules.shipHM = ShipHM;
                rules.HSRCommon = HSRCommon;
                rules.level1Pos = GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel1.SIDE;
                rules.level2Pos = GALDALOR.Nauticus.Hull.CsisModel.Enums.MEnumLevel2.Undefined;
                rules.assessment = assessment;

                rules.superPartOfShell = false;
                rules.isFEA = isFEA;

                for (int i = 0; i < xPos.Count; i++)
                {
                    // x_dist takes xPos unscaled, while the other coordinates and breadths are
                    // multiplied by 1000, so a yPos of 2.5 becomes 2500.
                    rules.x_dist = xPos[i];
                    rules.yl = yPos[i] * 1000;
                    rules.zl = zPos[i] * 1000;

                    dynamic rlsdef = Getrlsdef(wlBreadth[i] * 1000);
                    dynamic HSRDesignLoads = GetHSRDesignLoads(yDC[i]*1000, zDC[i]*1000);

                    rules.rlsdef = rlsdef;
                    rules.HSRDesignLoads = HSRDesignLoads;

                    double p = rules.p;
                    pressures.Add(p);

                }
            }
            else 
            {
                for (int i = 0; i < xPos.Count; i++)
                {
                    pressures.Add(0);
                }
            }
        }

        private void GetExternalSeaPressuresHatchCover(List<double> pressuresDeck, double zHatch, double D, List<double> pressuresHatchCover) 
        {
            if (pressuresDeck == null)
            {
                return;
            }
            if (pressuresHatchCover == null)
            {
                return;
            }

            // Z_HC and D stay fixed for all entries. One hatch-cover pressure is appended per deck
            // pressure, in the same order.
            dynamic rules = RuleClient.Rules.P_HC_OK; // New HSR Rules interface class
            rules.Z_HC = zHatch;
            rules.D = D;

            foreach(double pressure in pressuresDeck)
            {
                rules.P_D = pressure;
                double HC_pressure = rules.P_HC;
                pressuresHatchCover.Add(HC_pressure);
            }
        }
    }
}
