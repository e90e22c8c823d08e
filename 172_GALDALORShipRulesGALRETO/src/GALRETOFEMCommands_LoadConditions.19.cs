/*
 * Computes an external sea pressure for each point in a list of deck points under the current load
 * case and appends one value per point to a list the caller supplies. When the load case is
 * flagged dynamic, one rule object from RuleClient is set up once and then given each point's
 * coordinates. Its waterline-breadth and design-load inputs are rebuilt only when the x position
 * moves. Otherwise a zero is appended for each point.
 */
using System;
using System.Windows.Forms;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Collections.Generic;

namespace GALDALOR.ShipRules.GALRETO
{
    #region GALRETOFEMCommands_LoadConditions
    public partial class GALRETOFEMCommands_LoadConditions: FEMCommands_LoadConditions
    {
        private void GetExternalSeaPressuresOnExposedDeck(List<double> xPos, List<double> yPos, List<double> zPos, List<double> wlBreadth, List<double> yDC, List<double> zDC, List<double> pressures)
        {
            // Null or mismatched inputs return silently and leave pressures unchanged, so the
            // caller gets no entries rather than an error.
            if (xPos == null || yPos == null || zPos == null || wlBreadth == null || yDC == null || zDC == null || pressures == null)
                return;
            if (yPos.Count != xPos.Count || zPos.Count != xPos.Count || wlBreadth.Count != xPos.Count || yDC.Count != xPos.Count || zDC.Count != xPos.Count)
                return;

            if (GetCSISLoadConditionIsDynamic(GetLoadCase()))
            {
                try
                {
                    dynamic hsr = GetHSRCommon();
                    dynamic assessment = Getassessment();
                    bool isFEA = true;

                    dynamic pExternalPressure_OK;
                    pExternalPressure_OK = RuleClient.Rules.pExternalPressure_OK;

                    pExternalPressure_OK.shipHM = ShipHM;
                    pExternalPressure_OK.HSRCommon = hsr;
                    pExternalPressure_OK.level1Pos = MEnumLevel1.SIDE;
                    pExternalPressure_OK.level2Pos = MEnumLevel2.Undefined;
                    pExternalPressure_OK.assessment = assessment;
                    pExternalPressure_OK.isFEA = isFEA;

                    //Caluculate for each element
                    double xPosOld = 0;
                    for (int i = 0; i < xPos.Count; i++)
                    {
                        pExternalPressure_OK.x_dist = xPos[i];
                        // y and z, like the breadth and design-load inputs below, are scaled by
                        // 1000 before reaching the rule, while x_dist is passed unscaled.
                        pExternalPressure_OK.yl = yPos[i] * 1000;
                        pExternalPressure_OK.zl = zPos[i] * 1000;

                        // For example, x = 10.000, 10.005, 10.020 refreshes at the first and third
                        // points only: 0.005 is within the 0.01 tolerance, and 0.020 is measured
                        // from 10.000, the last refreshed x.
                        if (i == 0 || System.Math.Abs(xPosOld - xPos[i]) > 0.01)
                        {
                            dynamic rlsdef = Getrlsdef(wlBreadth[i] * 1000);
                            dynamic designLoads = GetHSRDesignLoads(yDC[i] * 1000, zDC[i] * 1000);

                            pExternalPressure_OK.rlsdef = rlsdef;
                            pExternalPressure_OK.HSRDesignLoads = designLoads;

                            xPosOld = xPos[i];
                        }

                        //Add result
                        double pressure = System.Math.Max(pExternalPressure_OK.pStatic + pExternalPressure_OK.pDynamic, 0.0);
                        // The sum is clamped at zero and appended rather than indexed, so entries
                        // line up with the inputs only if pressures started empty.
                        pressures.Add(pressure);
                    }
                }
                catch (Exception ex)
                {
                    // A failure ends the loop, leaving pressures with only the entries added
                    // before it, and the error is logged rather than rethrown.
                    LogFileNewLine(2);
                    LogFileHeader1("Error in rule-call: GetExternalSeaPressureOnExposedDeck", 1);
                    LogFileText("ERROR", "Error in rule pExternalPressure_OK: " + ex.Message, "", 2);
                }
            }
            else
            {
                //Dynamic is not included, add zero-pressure(s)
                for (int i = 0; i < xPos.Count; i++)
                    pressures.Add(0);
            }
        }
    }
    #endregion
}
