/*
 * Computes an external sea pressure for each given point and appends it to the caller's pressures
 * list, one value per point in input order. For dynamic load cases it feeds each point's position
 * into the pExternalPressure_OK rule call and keeps the non-negative sum of its static and dynamic
 * parts. For other load cases it reads ps from the ps_OK rule at each point's z, using the current
 * draught. A rule failure is logged and stops the loop, so the list can end up with fewer values
 * than there are points.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// RV5/RI5 implementation for FEM command class to get design load values.
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        private void GetExternalSeaPressures(List<double> xPos, List<double> yPos, List<double> zPos, List<double> wlBreadth, List<double> pressures)
        {
            // Null or mismatched input lists return silently and leave pressures unchanged.
            if (xPos == null || yPos == null || zPos == null || wlBreadth == null)
                return;
            if ((yPos.Count != xPos.Count) || (zPos.Count != xPos.Count) ||
                (wlBreadth.Count != xPos.Count))
                return;
            if (pressures == null)
                return;
            dynamic commods = this.GetHSRCommon();
            dynamic designloadsinp = this.GetHSRDesignLoads(0.0, 0.0);
            dynamic assessment = this.Getassessment();
            if (GetCSISLoadConditionIsDynamic(this.GetLoadCase()))
            {
                try
                {
                    dynamic rulecall = this.RuleClient.Rules.pExternalPressure_OK;
                    rulecall.shipHM = this.ShipHM;
                    rulecall.HSRCommon = commods;
                    rulecall.level1Pos = MEnumLevel1.SIDE;
                    rulecall.level2Pos = MEnumLevel2.Undefined;
                    rulecall.HSRDesignLoads = designloadsinp;
                    rulecall.assessment = assessment;
                    rulecall.isFEA = true;
                    double xPrev = 0.0;
                    for (int i = 0; i < xPos.Count; i++)
                    {
                        rulecall.x_dist = xPos[i];
                        // Coordinates are scaled by 1000 before being passed to the rule, so y =
                        // 2.5 becomes 2500.
                        rulecall.yl = yPos[i] * 1000;
                        rulecall.zl = zPos[i] * 1000;
                        // rlsdef is rebuilt only when x moves more than 0.01 from the x where it
                        // was last built. For x = 10.000, 10.005 and 10.02, it is rebuilt at the
                        // first and third points.
                        if (i == 0 || Math.Abs(xPrev - xPos[i]) > 0.01)
                        {
                            dynamic rlsobj = this.Getrlsdef(wlBreadth[i] * 1000);
                            rulecall.rlsdef = rlsobj;
                            xPrev = xPos[i];
                        }
                        // A negative sum is clamped to zero, so a static part of 3 and a dynamic
                        // part of -5 give 0.
                        double pExt = Math.Max(rulecall.pStatic + rulecall.pDynamic, 0.0);
                        pressures.Add((double)pExt);
                    }
                }
                catch (Exception e)
                {
                    // Values already added stay in pressures, and the remaining points get no
                    // value.
                    this.LogFileNewLine(2);
                    this.LogFileHeader1("Error in rule-call: GetExternalSeaPressure", 1);
                    this.LogFileText("ERROR", "Error in rule pExternalPressure_OK: " + e.Message, "", 2);
                }
            }
            else
            {
                try
                {
                    dynamic rulecall = this.RuleClient.Rules.ps_OK;
                    rulecall.HSRCommon = commods;
                    rulecall.Tlci = this.GetDraught();
                    for (int i = 0; i < xPos.Count; i++)
                    {
                        // Only z changes per point in this branch; x, y and the waterline breadth
                        // are not used.
                        rulecall.zl = zPos[i] * 1000;
                        double pExt = (double)rulecall.ps;
                        pressures.Add((double)pExt);
                    }
                }
                catch (Exception e)
                {
                    this.LogFileNewLine(2);
                    this.LogFileHeader1("Error in rule-call: GetExternalSeaPressure", 1);
                    this.LogFileText("ERROR", "Error in rule ps_OK: " + e.Message, "", 2);
                }
            }
        }
    }
}
