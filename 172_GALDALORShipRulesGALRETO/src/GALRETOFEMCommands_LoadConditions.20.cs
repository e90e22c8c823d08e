using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GRAPI;

namespace GALDALOR.ShipRules.GALRETO
{
    // ==== METHODS FOR LOAD CONDITION GENERATION ====
    /// <summary>
    /// Class contained methods for load conditions generation.
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// This method is a wrapper for the call to the rule P_HC_OK
        /// </summary>
        void GetExternalSeaPressuresHatchCover(List<double> pressuresDeck, double zHatch, double D, List<double> pressuresHatchCover)
        {
            if (pressuresDeck == null)
                return;

            if (pressuresHatchCover == null)
                return;

            try
            {
                var g = RuleClient.Rules.P_HC_OK;
                g.Z_HC = zHatch;
                g.D = D;

                // Output is appended one to one with the deck pressures. If the rule fails partway
                // through, the list holds only the values computed before the failure.
                foreach (double p_D in pressuresDeck)
                {
                    g.P_D = p_D;
                    // The rule object is dynamic, so the cast fails at runtime if P_HC does not
                    // resolve to a double.
                    var p = (double)g.P_HC;
                    pressuresHatchCover.Add(p);
                }
            }
            catch (Exception ex) 
            { 
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetExternalSeaPressureHatchCover", 1);
                LogFileText("ERROR", "Error in rule P_HC_OK: " + ex.Message, "", 2);
            }

        }


        /// <summary>
        /// This method is a wrapper for the call to the rule fBeta_OK
        /// </summary>
        protected override double GetHeadingCorrectionFactor()
        {
            // Still water carries no heading correction, so the rule is not called.
            if (GetLoadCase() == (int)GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.Static)
                return 0.0;

            Object rlsdef     = Getrlsdef(0.0);
            Object assessment = Getassessment();
            
            try
            {
                var rule = RuleClient.Rules.fBeta_OK;
                rule.shipHM  = ShipHM;
                rule.rlsdef  = rlsdef;
                rule.assessment  = assessment;

                return (double)rule.fBeta;
            }
            catch (Exception ex) 
            { 
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetHeadingCorrectionFactor", 1);
                LogFileText("ERROR", "Error in rule fBeta_OK: " + ex.Message, "", 2);
                // A failed rule call returns 0.0. Callers cannot tell a failure from a real zero
                // factor except through the log. The same applies to GetfT and GetDryCargoFactor.
                return 0.0;
            }
        }

        /// <summary>
        /// This method gets ullage factor for inertia pressure due to longitudinal acceleration in case of static loads
        /// </summary>
        private static double GetUllageFactorLongitudinal(CSRCompartmentTypeEnum compType)
        {
            double fi = 1.0;
            // Return any value greater than 0.0 for liquid tanks
            if (IsLiquidCargoTank(compType))
                fi = 0.62;

            return fi;
        }

        /// <summary>
        /// This method gets ullage factor for inertia pressure due to transverse acceleration in case of static loads
        /// </summary>
        private static double GetUllageFactorTransverse(CSRCompartmentTypeEnum compType)
        {
            double fi = 1.0;
            // Return any value greater than 0.0 for liquid tanks
            if (IsLiquidCargoTank(compType))
                fi = 0.67;

            return fi;
        }

        /// <summary>
        /// This method gets ullage factor for inertia pressure due to longitudinal acceleration in case of fatigue
        /// </summary>
        private double GetUllageFactorLongitudinalFatigue(CSRCompartmentTypeEnum compType, double z0, double z, double lfs, double pitchAngle)
        {
            double fi = 1.0;
            // The product is tested because it is the divisor below. A zero length or angle keeps
            // the factor at 1.0 instead of dividing by zero.
            if (IsLiquidCargoTank(compType) && Math.Abs(lfs * pitchAngle) > 0.0)
            {
                // Half the vertical distance from the reference height over the pitch reach, with
                // pitchAngle in degrees converted to radians. Example: z0 - z = 2, lfs = 20,
                // pitchAngle = 5 gives 0.5 + 2*180/(100*PI), about 1.65, which is then capped to
                // 1.0.
                fi = 0.5 + Math.Abs(z0 -z)*180.0/(lfs*pitchAngle*Math.PI);
                // Clamp to the range 0..1. The Abs term already keeps the value at 0.5 or above,
                // so the upper cap is the one that takes effect.
                fi = Math.Max(fi, 0.0);
                fi = Math.Min(fi, 1.0);
            }

            return fi;
        }

        /// <summary>
        /// This method gets ullage factor for inertia pressure due to transverse acceleration in case of fatigue
        /// </summary>
        private double GetUllageFactorTransverseFatigue(CSRCompartmentTypeEnum compType, double z0, double z, double bfs, double rollAngle)
        {
            double fi = 1.0;
            // A zero breadth or roll angle would divide by zero, so the factor stays at 1.0.
            if (IsLiquidCargoTank(compType) && Math.Abs(bfs * rollAngle) > 0.0)
            {
                // Same form as the longitudinal fatigue factor, using breadth and roll angle.
                // Example: z0 - z = 1, bfs = 30, rollAngle = 20 gives 0.5 + 180/(600*PI), about
                // 0.595.
                fi = 0.5 + Math.Abs(z0 -z)*180.0/(bfs*rollAngle*Math.PI);
                fi = Math.Max(fi, 0.0);
                fi = Math.Min(fi, 1.0);
            }

            return fi;
        }

        /// <summary>
        /// This method returns fT. 
        /// </summary>
        double GetfT()
        {
            var rlsdef	= Getrlsdef(0.0);

            try
            {
                var rule = RuleClient.Rules.fT_OK;
                rule.shipHM  = ShipHM;
                rule.rlsdef  = rlsdef;
                return (double)rule.fT;
            }
            catch (Exception ex) 
            { 
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetfT", 1);
                LogFileText("ERROR", "Error in rule fT_OK: " + ex.Message, "", 2);
                return 0.0;
            }
        }

        /// <summary>
        /// This method calculates the reference point for external sea pressure.
        /// </summary>
        GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector CalculateReferencePoint(GRAPI.CompartmentType xmlComp, double ax, double ay, double az, double fillingHeight, ref string message)
        {
            if (xmlComp == null)
                return null;

            var compartment = CompCmd.GetCSISCompartment(xmlComp);
            if (compartment == null)
                return null;

            // Get the CSIS compartment geometry
            GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector csisRefPoint = null;
            List<GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector> compPoints = new List<GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector>();
            CompCmd.GetXMLCompartmentGeometryPoints(xmlComp, compPoints);
            if (compPoints.Count <= 0)
            {
                message =  "WARNING: No geometry points were found for compartment ";
                message += FEMCommands_Compartments.GetCSISCompartmentName(compartment);
                message += " in the Rule Loads XML file.\n";
                message += "This may result in incorrect reference point for dynamic pressure.\nPlease try to export a new Rule Loads XML file from GeniE.";

                // The warning text is kept even when the CSIS geometry fallback supplies points.
                CompCmd.GetCSISCompartmentGeometryPoints(compartment, compPoints);
            }

            if (compPoints.Count > 0)
            {
                // Get centre of gravity
                double x = 0.0;
                double y = 0.0;
                double z = 0.0;

                double eps = 0.0000000001;
                FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(compartment, ref x, ref y, ref z);

                // Get the CoG from the XML file, in case GetCSISCompartmentCentreOfGravity failed
                if (Math.Abs(z) < eps)
                    CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref x, ref y, ref z);

                csisRefPoint = new GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector();

                // Sentinel below any realistic load, so the first point always sets the reference.
                double maxDynamicLoad = -999999999999999999999.99;
                foreach (var p in compPoints)
                {
                    double za = p.z;
                    // Points above a positive filling height are projected down to the fill level.
                    // A filling height of zero or less means no cap.
                    if (fillingHeight > 0.0 && za > fillingHeight)
                        za = fillingHeight;
                    
                    // Potential of the combined acceleration field relative to the centre of
                    // gravity, with gravity added to the vertical acceleration. The point with the
                    // largest value becomes the reference point.
                    double dynamicLoad = ax * (p.x - x) + ay * (p.y - y) + (az + Gravity) * (za - z);

                    if (dynamicLoad > maxDynamicLoad)
                    {
                        // The stored z is replaced by the capped height, so the returned point may
                        // lie below the geometry point it was copied from.
                        csisRefPoint.copy(p);
                        csisRefPoint.z = za;
                        maxDynamicLoad = dynamicLoad;
                    }
                }
            }

            // Null is returned when neither the XML nor the CSIS geometry yields any points.
            return csisRefPoint;
        }

        /// <summary>
        /// This method computes the density correction factor.
        /// </summary>
        /// <returns>Density factor.</returns>
        public static double GetDensityFactor(CSRCompartmentTypeEnum compartmentType, CompLoadTypeEnum loadType, double density, GALDALOR.Nauticus.Hull.Model.Ship shipHullModel)
        {
            // One (1) for liquefied gas
            if (shipHullModel.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                return 1.0;

            double f = 1.0;
            // The reduction applies only when all three conditions hold: a dry deep tank, dry
            // cargo, and a density not above sea water.
            if (compartmentType == CSRCompartmentTypeEnum.DEEP_TANK && loadType == CompLoadTypeEnum.Bulk && density <= _rho_seawater)
                f = 0.88;

            return f;
        }

        /// <summary>
        /// This method is a wrapper for the call to the rule f_dc_OK
        /// </summary>
        public double GetDryCargoFactor(bool fatigue)
        {
            Object assessment = Getassessment(fatigue);

            try
            {
                var rule = RuleClient.Rules.f_dc_OK;
                rule.assessment  = assessment;

                return (double)rule.f_dc;
            }
            catch (Exception ex) 
            { 
                LogFileNewLine(2);
                LogFileHeader1("Error in rule-call: GetDryCargoFactor", 1);
                LogFileText("ERROR", "Error in rule f_dc_OK: " + ex.Message, "", 2);
                return 0.0;
            }
        }
    }
}
