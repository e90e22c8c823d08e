/*
 * Computes load-condition factors and internal liquid pressures used by the HSR FEM load commands.
 * Several methods fill a rule object from RuleClient.Rules with inputs such as ShipHM, an rlsdef
 * or an assessment, then read its result property. CalculateReferencePoint picks a compartment
 * geometry point from the acceleration direction. CalculateFatigueInternalLiquidPressure uses that
 * point with the fatigue ullage factors to add a dynamic pressure to the static head.
 */
using System;
using System.Collections.Generic;
using GRAPI;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Model;
using CompartmentType = GRAPI.CompartmentType;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions 
    {
        /// <summary>
        /// Returns zero for load case 23. Otherwise it sets ShipHM, the rlsdef from Getrlsdef(0.0)
        /// and the current assessment on fBeta_OK before reading fBeta as the result.
        /// </summary>
        protected override double GetHeadingCorrectionFactor()
        {
            if (GetLoadCase() == 23)
            {   // sea state
                return 0.0;
            }
            var rlsdef = Getrlsdef(0.0);
            var assessment = Getassessment();
            var fBeta_OK = RuleClient.Rules.fBeta_OK;
            fBeta_OK.shipHM = ShipHM;
            fBeta_OK.rlsdef = rlsdef;
            fBeta_OK.assessment = assessment;
            return (double)fBeta_OK.fBeta;
        }

        /// <summary>
        /// Gives 0.62 for the non-cargo or water ballast compartment type and 1.00 for every other
        /// type.
        /// </summary>
        private static double GetUllageFactorLongitudinal(CSRCompartmentTypeEnum compType, CompLoadTypeEnum loadType)
        {
            // set default factor to max 1.00
            double FactorUllageLongRatio = 1.00;

            // set new factor fro CSR
            if (compType == CSRCompartmentTypeEnum.COMP_TYPE_CSR_NONCARGOORWATERBALLAST)
            {
                FactorUllageLongRatio = 0.62;
            }

            return FactorUllageLongRatio;
        }

        /// <summary>
        /// Works like the longitudinal factor, but the non-cargo or water ballast value is 0.67.
        /// </summary>
        private static double GetUllageFactorTransverse(CSRCompartmentTypeEnum compType, CompLoadTypeEnum loadType)
        {
            // set default factor to max 1.00  
            double FactorUllageTransRatio = 1.00;

            // set new factor fro CSR
            if (compType == CSRCompartmentTypeEnum.COMP_TYPE_CSR_NONCARGOORWATERBALLAST)
            {
                FactorUllageTransRatio = 0.67;
            }

            return FactorUllageTransRatio;
        }

        /// <summary>
        /// Only for compartment types 2 and 3 with a nonzero lfs·pitchAngle, the factor is 0.5 +
        /// |z0−z|/(lfs·pitchAngle·π/180), clamped to [0,1]. The check also keeps the division from
        /// being by zero. Example: lfs 20, pitch 5 gives 1.745; |z0−z| = 0.5 gives 0.5 + 0.287 =
        /// 0.787, while a difference of 2 gives 1.646, which is clamped to 1.0.
        /// </summary>
        private double GetUllageFactorLongitudinalFatigue(int compType, int loadType, double z0, double z, double lfs, double pitchAngle)
        {
            // set default factor to max 1.00
            double factor = 1.00;

            // set new factor fro CSR
            if ((compType == 3 || compType == 2) && (Math.Abs(lfs * pitchAngle) > 0))
            {
                factor = 0.5 + (Math.Abs(z0 - z) * (180.0 / (lfs * pitchAngle * Math.PI)));
                factor = Math.Max(factor, 0.0);
                factor = Math.Min(factor, 1.0);
            }

            return factor;
        }

        /// <summary>
        /// Same rule with breadth and roll. Example: bfs 10, roll 10 gives 1.745; |z0−z| = 0.2
        /// gives 0.5 + 0.115 = 0.615.
        /// </summary>
        private double GetUllageFactorTransverseFatigue(int compType, int loadType, double z0, double z, double bfs, double rollAngle)
        {
            // set default factor to max 1.00
            double factor = 1.00;

            // set new factor fro CSR
            if ((compType == 3 || compType == 2) && (Math.Abs(bfs * rollAngle) > 0))
            {
                factor = 0.5 + (Math.Abs(z0 - z) * (180.0 / (bfs * rollAngle * Math.PI)));
                factor = Math.Max(factor, 0.0);
                factor = Math.Min(factor, 1.0);
            }

            return factor;
        }

        /// <summary>
        /// Sets ShipHM and the rlsdef from Getrlsdef(0.0) on fT_OK, then returns its fT value.
        /// </summary>
        private double GetfT()
        {
            var rlsdef = Getrlsdef(0.0);
            var fT_OK = RuleClient.Rules.fT_OK;
            fT_OK.shipHM = ShipHM;
            fT_OK.rlsdef = rlsdef;
            return (double)fT_OK.fT;
        }

        /// <summary>
        /// Returns null when xmlComp is null, when no CSIS compartment matches it, or when neither
        /// source yields geometry points. message is only written when the XML points are empty.
        /// </summary>
        private Vector CalculateReferencePoint(CompartmentType xmlComp, double ax, double ay, double az, ref string message)
        {
            if (xmlComp == null)
            {
                return null;
            }
            CompAndLoadsDS.CCompartment csisComp = CompCmd.GetCSISCompartment(xmlComp);
            if(csisComp == null)
            {
                return null;
            }

            Vector refPoint = null;

            List<Vector> cPoints = new List<Vector>();
            CompCmd.GetXMLCompartmentGeometryPoints(xmlComp, cPoints);
            if (cPoints.Count <= 0)
            {
                message = "WARNING: No geometry points were found for compartment ";
                message += FEMCommands_Compartments.GetCSISCompartmentName(csisComp);
                message += " in the Rule Loads XML file.\n";
                message += "This may result in incorrect reference point for dynamic pressure.\nPlease try to export a new Rule Loads XML file from GeniE.";

                // Falls back to the CSIS geometry so a reference point can still be found.
                CompCmd.GetCSISCompartmentGeometryPoints(csisComp, cPoints);
            }

            if (cPoints.Count > 0)
            {
                double g_x = 0.0;
                double g_y = 0.0;
                double g_z = 0.0;
                double tol = 0.0000000001;
                FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref g_x, ref g_y, ref g_z);
                // A CSIS centre of gravity with z within 1e-10 of zero is replaced by the XML
                // centre of gravity.
                if (Math.Abs(g_z) < tol)
                {
                    CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref g_x, ref g_y, ref g_z);
                }

                refPoint = new Vector();
                // Keeps the point with the largest projection of (point − centre) on the
                // acceleration vector. Ties keep the first such point because the comparison is
                // strict.
                double p1_max_p0 = -9.999e+100;
                foreach (Vector cPoint in cPoints)
                {
                    // Gravity 9.81 is added to the vertical component. With ax = ay = az = 0 the
                    // projection is 9.81·(z − g_z), so the highest point is chosen.
                    double p1_min_p0_x_a = ax * (cPoint.x - g_x) + ay * (cPoint.y - g_y) + (az + 9.81) * (cPoint.z - g_z);
                    if (p1_min_p0_x_a > p1_max_p0)
                    {
                        refPoint.copy(cPoint);
                        p1_max_p0 = p1_min_p0_x_a;
                    }
                }
            }

            return refPoint;
        }

        /// <summary>
        /// Gives 0.88 only for the non-cargo or water ballast type when the load type is not the
        /// tank compartment condition and density − 0.0001 is below 1.025. Example: 1.025 gives
        /// 1.0249 and so 0.88, while 1.03 gives 1.0.
        /// </summary>
        public static double GetDensityFactor(int compartmentType, int loadType, double density)
        {
            // set default factor
            double factor = 1.0;

            if ((compartmentType == (int)CSRCompartmentTypeEnum.COMP_TYPE_CSR_NONCARGOORWATERBALLAST) &&
                (loadType != (int)CompLoadTypeEnum.COMPLOAD_TYPE_TANK_COMP_CONDITION) &&
                ((density - 0.0001) < 1.025))
            {
                factor = 0.88;
            }

            return factor;
        }

        private double GetDryCargoFactor(bool fatigue)
        {
            // The fatigue flag selects which assessment is set on f_dc_OK before f_dc is read.
            var assessment = Getassessment(fatigue);
            var f_dc_OK = RuleClient.Rules.f_dc_OK;
            f_dc_OK.assessment = assessment;
            return (double)f_dc_OK.f_dc;
        }

        /// <summary>
        /// The static head is density·9.81·(zTop − z). For example, density 1.025, zTop 10 and z 4
        /// give 60.33.
        /// </summary>
        private void CalculateFatigueInternalLiquidPressure(int compType, int loadType, double density,
            Vector refPoint, double zTop, double lfs, double bfs,
            double pitchAngle, double rollAngle,
            double ax, double ay, double az,
            double x, double y, double z, ref double pls, ref double pld)
        {
            // static pressure on the inside of the tank plate panel
            pls = density * 9.81 * (zTop - z);

            // pld keeps its incoming value when all three accelerations are zero or refPoint is
            // null.
            if ((Math.Abs(ax) > 0) | (Math.Abs(ay) > 0) | (Math.Abs(az) > 0))
            {
                if (refPoint != null)
                {
                    // calculate the displacement ullage factors
                    double factorUllageLongitudinalFatigue = GetUllageFactorLongitudinalFatigue(compType, loadType, refPoint.z, z, lfs, pitchAngle);
                    double factorUllageTransverseFatigue = GetUllageFactorTransverseFatigue(compType, loadType, refPoint.z, z, bfs, rollAngle);
                    // dynamic pressure on the inside of the tank plate panel
                    pld = 1.00 * density * (az * (refPoint.z - z) +
                           factorUllageLongitudinalFatigue * ax * (refPoint.x - x) +
                           factorUllageTransverseFatigue * ay * (refPoint.y - y));
                }
            }
        }
    }
}
