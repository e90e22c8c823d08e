/*
 * Computes compartment pressure inputs for fatigue load conditions: internal liquid static and
 * dynamic pressure at a point, and two values read from named rules through the dynamic
 * RuleClient. The pressure method returns its results through ref parameters, and leaves pld
 * unchanged when all accelerations are zero or refPoint is null. The rule-backed getters set
 * inputs on a dynamic rule object, then read its result property. On any exception they log the
 * error and return 0.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

/// <summary>
/// MELVENIX-RV5 CSR-FEM LoadConditions.cs
/// </summary>
namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        private void CalculateFatigueInternalLiquidPressure(CSRCompartmentTypeEnum compType, double density, Vector refPoint,
            double zTop, double lfs, double bfs, double pitchAngle, double rollAngle,
            double ax, double ay, double az, double x, double y, double z, ref double pls, ref double pld)
        {
            // Static head term, for example density 1.025 with zTop 10 and z 4 gives 1.025 *
            // Gravity * 6; it turns negative for points above zTop.
            pls = density * Gravity * (zTop - z);
            if (Math.Abs(ax) > 0 || Math.Abs(ay) > 0 || Math.Abs(az) > 0)
            {
                if (refPoint is not null)
                {
                    double UF_LongFa = GetUllageFactorLongitudinalFatigue(compType, refPoint.z, z, lfs, pitchAngle);
                    double UF_TranFa = GetUllageFactorTransverseFatigue(compType, refPoint.z, z, bfs, rollAngle);
                    if (compType == CSRCompartmentTypeEnum.Tank_TankBoundary ||
                        compType == CSRCompartmentTypeEnum.Tank_BallastTankBoundary)
                    {
                        // For the two tank-boundary types filled below 80% of the reference
                        // height, both ullage factors become 1. For example, with refPoint.z 10, a
                        // zTop of 7.5 is under 8, so both factors are 1.
                        if (zTop < 0.8 * refPoint.z)
                            UF_LongFa = UF_TranFa = 1.0;
                    }
                    // Sums vertical, longitudinal and transverse acceleration terms, each times
                    // the point's distance from refPoint; only the horizontal terms are scaled by
                    // ullage factors.
                    pld = 1.0 * density * (az * (refPoint.z - z) + UF_LongFa * ax * (refPoint.x - x) + UF_TranFa * ay * (refPoint.y - y));
                }
            }
        }

        /// <summary>
        /// Shaft void zST (m)
        /// </summary>
        private double GetzST(CCompartment csisComp, CCompLoad csisCompLoad)
        {
            // Z_ST calculated from PressureValveSetting_S
            try
            {
                // A null compartment gives 0 without calling the rule.
                if (csisComp == null)
                {
                    return 0;
                }

                double pressValveSetting_S = 0;

                // Only the first attribute row is read; a missing load, a missing row or a null
                // setting passes 0 to the rule.
                CCompLoadAttr csisCompAttr = csisCompLoad?.GetCCompLoadAttrRows().FirstOrDefault();
                if (csisCompAttr != null && !csisCompAttr.IsmPressureValveSettingSNull())
                {
                    pressValveSetting_S = csisCompAttr.mPressureValveSettingS;
                }

                // Inputs must all be assigned before z_ST is read, since the rule computes it from
                // them.
                dynamic CooPlateRul = RuleClient.Rules.zST_FromTable_OK;
                CooPlateRul.ship = this.ShipHM;
                CooPlateRul.compData = new DNVRV5CompartmentData(this.ShipHM, csisComp, false);
                CooPlateRul.pressureValveSettingS = pressValveSetting_S;
                return CooPlateRul.z_ST;
            }
            catch (Exception ex)
            {
                this.LogFileNewLine(2);
                this.LogFileHeader1("Error in rule-call: GetzST", 1);
                this.LogFileText("Error", "Error in rule zST_FromTable_OK: " + ex.Message, "", 2);
                // A failed rule call returns 0, the same value as a valid zero result.
                return 0;
            }
        }

        private double GetP0(DNVRV5CompartmentData compData)
        {
            try
            {
                // Same pattern as GetzST: assign shipHM and compData, then read P_0.
                dynamic CooPlateRul = RuleClient.Rules.P_0_OK;
                CooPlateRul.shipHM = this.ShipHM;
                CooPlateRul.compData = compData;
                return CooPlateRul.P_0; // In bar
            }
            catch (Exception ex)
            {
                this.LogFileNewLine(2);
                this.LogFileHeader1("Error in rule-call: GetP0", 1);
                this.LogFileText("Error", "Error in rule P_0_OK: " + ex.Message, "", 2);
                return 0;
            }
        }

    }
}
