/*
 * Turns one CSIS compartment load into a liquid compartment load in the Genie XML load condition.
 * Fatigue loads are passed to a separate routine, and some scenario and tank-type pairs are
 * skipped. For all other loads it gathers the density, the overpressures, the air-pipe height, the
 * accelerations at the compartment centre of gravity and a reference point. It then builds the
 * pressure as JavaScript source text. The script is stored base64-encoded in a CDATA section, with
 * a readable copy beside it as an XML comment, and the inputs are written to the log file.
 */
using System;
using System.Globalization;
using System.Linq;
using GALDALOR.ShipRules.HSR;
using GRAPI;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR;

public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
{

    /// <summary>
    /// Create Compartment load
    /// </summary>
    /// <param name="csisCompLoad">CSIS compLoad</param>
    private void CreateXMLLiquidLoad(CCompLoad csisCompLoad)
    {
        // These defaults are overwritten by GetCsisReferencePointSettings further down. Only the
        // option can be forced afterwards, to the flame arrestor point for liquid cargo and slop
        // tanks.
        HsrReferencePointCalcEnum referencePointOption = default;
        double referencePointX = default;
        double referencePointY = default;
        double referencePointZ = default;


        // +++++++++++++++++++++++++++++
        // +   validate input          +
        // +++++++++++++++++++++++++++++

        // check whether compLoad was created
        if (csisCompLoad == null)
            return;

        // get and check the CSIS compartment
        CCompartment csisCompartment = GetCSISCompartmentLoadCompartment(csisCompLoad);
        // A CSIS compartment that cannot be found is logged as ERROR. An XML compartment that
        // cannot be found is logged as WARNING. Both cases return before anything is appended to
        // the current XML load condition, so no partial load is left behind.
        if (csisCompartment == null)
        {
            LogFileNewLine(2);
            LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)", "", 0);
            return;
        }

        // get and check the XML compartment
        GRAPI.CompartmentType xmlCompartment = CompCmd.GetXMLCompartment(csisCompartment);
        if (xmlCompartment == null)
        {
            LogFileNewLine(2);
            LogFileText("WARNING", "Unable to create compartment load for compartment " + GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentName(csisCompartment) + " (No Genie compartment was mapped to this compartment)", "",0);
            return;
        }


        // ++++++++++++++++++++++++++++++
        // +  Exclude CSIS FD Load Cases+
        // ++++++++++++++++++++++++++++++
        HSRLoadScenarioEnum csisLoadscenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);

        // Fatigue loads are built entirely by CreateXMLFatigueLiquidLoad, and nothing below this
        // point runs for them.
        if (csisLoadscenario == HSRLoadScenarioEnum.Fatigue)
        {
            CreateXMLFatigueLiquidLoad(csisCompLoad, csisCompartment, xmlCompartment);
            return;
        }       
        
        CSRCompartmentTypeEnum csrCompartmentType = (CSRCompartmentTypeEnum)GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentCSRType(csisCompartment);
        // The overpumping pressure is floored at 25, so a value of 15 becomes 25 and a value of 30
        // stays 30. It is later written to the script as P_drop in kN/m2.
        double ppv = Math.Max(GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentOverpumpingPressure(csisCompartment), 25);
        // In the Seagoing_Wb scenario only ballast water tanks receive a load, and every other
        // tank type is skipped. The Tank_Test_Pressure_Overflow scenario is skipped for all tanks.
        if (csisLoadscenario == HSRLoadScenarioEnum.Seagoing_Wb && csrCompartmentType != CSRCompartmentTypeEnum.BallastWaterTank)
        {
            return;
        }

        if (csisLoadscenario==HSRLoadScenarioEnum.Tank_Test_Pressure_Overflow)
        {
            return;
        }

        int loadCase = GetLoadCase();
        // seaLoad decides whether the dynamic terms are added. It drives the dynamic branches of
        // the script, and it decides whether a reference point is calculated at all.
        bool seaLoad = GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition); 
        double headingCorrectionFactor = GetHeadingCorrectionFactor();

        // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        // +   Calculate reference point & COG co-ordinates and tank filling height    +
        // +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++

        // Get COG from CSIS Compartment
        double cogX = 0.0;
        double cogY = 0.0;
        double cogZ = 0.0;
        double epsilon = 1e-10;
        // The CSIS centre of gravity is kept unless its z is within 1e-10 of zero. In that case
        // all three coordinates are replaced by the XML compartment's centre of gravity.
        GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisCompartment, ref cogX, ref cogY, ref cogZ);

        // Set compartment COG to centre of bounding box if no COG defined in compartment
        if (System.Math.Abs(cogZ) < epsilon)
            CompCmd.GetXMLCompartmentCentreOfGravity(xmlCompartment, ref cogX, ref cogY, ref cogZ);

        // calculate accelerations at the compartment centre of gravity
        double ax = 0.0;
        double ay = 0.0;
        double az = 0.0;
        // The accelerations are evaluated once, at the centre of gravity. The same ax, ay and az
        // are then used for the reference point search and for the dynamic pressure terms in the
        // script.
        GetAccelerations(cogX, cogY, cogZ, ref ax, ref ay, ref az);


        // + add liquid compartment load +

        CompLoadTypeEnum loadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad);
        double fluidDensity = GetCSISCompartmentLoadDensity(csisCompLoad);
        double pvalveSetting = 0.0;

        // A valve setting is only read for oil cargo tanks that are not loaded with water ballast.
        // For every other tank pvalveSetting stays 0, and the P_pv branches are never reached.
        if (csrCompartmentType == CSRCompartmentTypeEnum.OilCargoTank && loadType != CompLoadTypeEnum.WB)
        {
            pvalveSetting = GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);

            // A setting of zero or less is replaced by 25. A positive setting below 25, for
            // example 20, is kept and only triggers a warning in the log.
            if (pvalveSetting <= 0.0)
                pvalveSetting = 25.0;
            else if (pvalveSetting < 25.0)
            {
                LogFileText("Warning: vapour pressure might be below rule value, Please see Pt.3 Ch.4, Sec.6 [1.2.3] and specific rules for ship type. Ppv specified ", pvalveSetting.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
            }
        }

        double densityFactor = GetCSISCompartmentLoadDensityFactor(csisCompLoad);
        // The density factor written to the script as fcd is forced to 1 whenever it is zero or
        // negative.
        if (densityFactor <= 0.0) //CSIS defaults to 0; MELVENIXRule defaults to 1
        {
            densityFactor = 1.0;
        }

        // From this point on the load exists in _xmlCurrentLC, so any later early exit would leave
        // a partly filled entry. No exit follows below.
        CompartmentLoadType newCompLoad = _xmlCurrentLC.CompartmentLoad.Append();

        // Set position of test point to xml test point
        Vector xmlCompartmentPointInTank = new Vector();
        // The tank's test point is converted from global to XML coordinates, one axis at a time.
        CompCmd.GetXMLCompartmentPointInTank(xmlCompartment, xmlCompartmentPointInTank);
        var pointInCompartment = newCompLoad.PointInCompartment.Append();
        pointInCompartment.X.Value = xGLOBALtoXML(xmlCompartmentPointInTank.x);
        pointInCompartment.Y.Value = yGLOBALtoXML(xmlCompartmentPointInTank.y);
        pointInCompartment.Z.Value = zGLOBALtoXML(xmlCompartmentPointInTank.z);

        newCompLoad.LoadType.Value = "Liquid";

        // Append and return a new liquid load type
        LiquidCargoLoadType liqLoad = AppendAndReturnXmlLiquidCargoLoad(newCompLoad, fluidDensity, loadType);
        
        // The fill height taken from the bounding box serves three purposes. It is z_top in the
        // script, the base for the air-pipe height, and the fallback z of the reference point.
        double xmlTankFillHeight = CompCmd.GetXMLCompartmentFillHeightFromBoundingBox(xmlCompartment);
        string referencePointWarning = "";

        // Get reference point settings
        CCompLoadAttr csisCompLoadAttributes = csisCompLoad.GetCCompLoadAttrRows().FirstOrDefault();
        // Only the first attribute row of the compartment load is read. Any further rows are
        // ignored.
        GetCsisReferencePointSettings(csisCompLoadAttributes, out referencePointOption, out referencePointX, out referencePointY, out referencePointZ);

        Vector referencePointCoordinates = new Vector(referencePointX, referencePointY, referencePointZ);

        // For liquid cargo and slop tanks with a Liquid or LiquidPressure load, the flame arrestor
        // reference point is forced, whatever option CSIS supplied.
        if (csrCompartmentType == CSRCompartmentTypeEnum.LiquidCargoTank || csrCompartmentType == CSRCompartmentTypeEnum.Tank_CargoSlops)
        {
            if (loadType == CompLoadTypeEnum.Liquid || loadType == CompLoadTypeEnum.LiquidPressure)
            {
                // flame arrestor reference point
                referencePointOption = HsrReferencePointCalcEnum.CalculateFlameArrestorReferencePoint;
            }
        }

        // Calculate accelerations and reference point for tank corner
        if (referencePointOption == HsrReferencePointCalcEnum.CalculateFlameArrestorReferencePoint ||
            referencePointOption == HsrReferencePointCalcEnum.CalculateEarthQuakeLoadReferencePoint)
        {
            if (seaLoad)
            {
                // A reference point is only calculated for dynamic loads using the flame arrestor
                // or earthquake options. In every other case the user-supplied coordinates from
                // the CSIS attributes are used.
                referencePointCoordinates = CalculateReferencePoint(xmlCompartment, ax, ay, az, ref referencePointWarning);
                // If the calculation fails, the fallback point is the bounding box centre in x and
                // y at the fill height in z. The error text is then shown in the dynamic section
                // of the log.
                if (referencePointCoordinates == null)
                {
                    Vector bBoxMax = new Vector();
                    Vector bBoxMin = new Vector();
                    CompCmd.GetXMLCompartmentBoundingBox(xmlCompartment, bBoxMax, bBoxMin);

                    referencePointCoordinates = new Vector((bBoxMax.x + bBoxMin.x) / 2, (bBoxMax.y + bBoxMin.y) / 2, xmlTankFillHeight);
                    referencePointWarning = "ERROR: Was not able to calculate reference point for compartment " + GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentName(csisCompartment) + " properly";
                }
            }
        }

        // + create liquid load function
        double distance_from_top_of_air_pipe_to_deck_at_side = 0.0; //h_air
        if (csrCompartmentType != CSRCompartmentTypeEnum.PipeTunnel)
        {
            // h_air is clamped at zero. For example, an air-pipe top at 24.5 m with a fill height
            // of 22 m gives 2.5 m, while a top at 20 m gives 0. Pipe tunnels always keep 0.
            distance_from_top_of_air_pipe_to_deck_at_side = Math.Max(GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentTopOfAirPipe(csisCompartment) - xmlTankFillHeight, 0.0);
        }

        bool isWaterBallastExchangeAccordingToUR30 = false;
        // The flow-through ballast exchange case can only be true in the Seagoing_Wb scenario.
        // When it is true, it takes precedence over every other static-pressure variant built
        // below.
        if (csisLoadscenario == HSRLoadScenarioEnum.Seagoing_Wb)
        {
            isWaterBallastExchangeAccordingToUR30 = GALDALOR.ShipRules.Common.FEMCommands_Compartments.GetCSISCompartmentBallastWaterExchangeByFlowThrough(csisCompartment);
        }

        // The js flags set below choose which static-pressure formula and which log lines are
        // produced. They are jsext for overfilling with P_drop, jspvalve for P_pv, jsstatic for
        // half h_air, and jssetpressure for logging fcd.
        double[] localPressureCoef = new double[5] { 0, 0, 0, 0, 0 }; // ax, ay, az, const, highest liquid point in the tank
        bool jsstatic = false;
        bool jsheadpressure = false;
        bool jsext = false;
        bool jssetpressure = false;
        bool jspvalve = false;
        double ullageFactorLongitudinal = GetUllageFactorLongitudinal(csrCompartmentType, loadType);
        double ullageFactorTransverse = GetUllageFactorTransverse(csrCompartmentType, loadType);

        // Only Harbour_S and Overfilling set flags. Any other scenario leaves every flag false and
        // falls through to the plain hydrostatic formula, unless it is a flow-through ballast
        // exchange.
        switch (csisLoadscenario)
        {
            // In harbour, a ballast tank gets the full h_air plus P_drop, through jsext. An oil
            // cargo tank carrying ballast water gets half of h_air. An oil cargo tank carrying any
            // other load gets the valve pressure P_pv. All other tank types get half of h_air.
            case HSRLoadScenarioEnum.Harbour_S:
                {
                    switch (csrCompartmentType)
                    {
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                            {
                                localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                localPressureCoef[4] = fluidDensity * 9.81 * distance_from_top_of_air_pipe_to_deck_at_side + ppv; //N/m^3 *m+kN/m^2
                                jsheadpressure = true;
                                jsext = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.OilCargoTank:
                            {
                                if (loadType == CompLoadTypeEnum.WB)
                                {
                                    localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                    localPressureCoef[4] = fluidDensity * 9.81 * 0.5 * distance_from_top_of_air_pipe_to_deck_at_side; //N/m^3 *m
                                    jsstatic = true;
                                }
                                else
                                {
                                    localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                    localPressureCoef[4] = pvalveSetting;
                                    jspvalve = true;
                                }
                            }
                            break;
                        default:
                            {
                                localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                localPressureCoef[4] = fluidDensity * 9.81 * 0.5 * distance_from_top_of_air_pipe_to_deck_at_side; //N/m^3 *m
                                jsstatic = true;
                            }
                            break;
                    }
                }
                break;
            // At overfilling, ballast tanks use half of h_air. Oil cargo tanks that do not carry
            // ballast use P_pv, and jssetpressure also makes fcd appear in the log.
            case HSRLoadScenarioEnum.Overfilling:
                {
                    switch (csrCompartmentType)
                    {
                        case CSRCompartmentTypeEnum.BallastWaterTank:
                            {
                                localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                localPressureCoef[4] = fluidDensity * 9.81 * 0.5 * distance_from_top_of_air_pipe_to_deck_at_side; //N/m^3 *m
                                jsstatic = true;
                            }
                            break;
                        case CSRCompartmentTypeEnum.OilCargoTank:
                            {
                                if (loadType == CompLoadTypeEnum.WB)
                                {
                                    localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                    localPressureCoef[4] = fluidDensity * 9.81 * 0.5 * distance_from_top_of_air_pipe_to_deck_at_side; //N/m^3 *m
                                    jsstatic = true;
                                }
                                else
                                {
                                    localPressureCoef[3] = densityFactor * fluidDensity * 9.81; //N/m^3
                                    localPressureCoef[4] = pvalveSetting;
                                    jspvalve = true;
                                    jssetpressure = true;
                                }
                            }
                            break;
                        default:
                            {
                                localPressureCoef[3] = fluidDensity * 9.81; //N/m^3
                                localPressureCoef[4] = fluidDensity * 9.81 * 0.5 * distance_from_top_of_air_pipe_to_deck_at_side; //N/m^3 *m
                                jsstatic = true;
                            }
                            break;
                    }
                }
                break;

        }

        // For dynamic loads, jssetpressure is always set, so fcd is logged for every sea-going
        // load.
        if (seaLoad) //dynamic
        {
            localPressureCoef[1] += densityFactor * headingCorrectionFactor * ullageFactorLongitudinal * fluidDensity * ax ;  // kN/m^2
            localPressureCoef[2] += densityFactor * headingCorrectionFactor * ullageFactorTransverse * fluidDensity * ay;  // kN/m^2
            localPressureCoef[3] += densityFactor * headingCorrectionFactor * fluidDensity * az;  //(N/m^3)
            localPressureCoef[4] += densityFactor * headingCorrectionFactor * fluidDensity * az * (referencePointCoordinates.z - xmlTankFillHeight);
            jssetpressure = true;
        }

        // The pressure is described only by the JavaScript function appended to this
        // NormalPressure entry.
        LoadFunctionType loadFunc = liqLoad.NormalPressure.Append();

        //string function
        string localPressureLoadCondition = "at harbour ";
        string localPressureRuleReference = "[1.2.2]";
        double highestPointInTank = xmlTankFillHeight; //(m)
        Vector referencePoint = referencePointCoordinates;
        string xString = "x";
        string yString = "y";
        string zString = "z";
        string JavaScriptFunctionCode = "";
        string staticLiquidPressure;

        // With the earthquake option, the accelerations go into the XML, and the script is wrapped
        // in a function that receives x0, y0, z0, aX, aY and aZ as parameters. With any other
        // option these values are written as constants, and coordinates are shifted to the global
        // origin.
        if (referencePointOption == HsrReferencePointCalcEnum.CalculateEarthQuakeLoadReferencePoint)
        {
            AppendAccelerationVectorToLiquidLoad(liqLoad, ax, ay, az);
            JavaScriptFunctionCode += "function(x,y,z,x0,y0,z0,aX,aY,aZ) \n{\n";
        }
        else
        {
            // When the global origin lies away from the XML origin, the script shifts the
            // coordinate. For example, an offset of 5.2 m turns x into "(x - 5.2 m)". Offsets
            // within 1e-6 are left as plain x, y or z.
            double xReference = XGlobalToXmlInMeter(0.0);
            if (Math.Abs(xReference) > 1e-6)
            {
                xString = "(x - " + xReference.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
            }

            double yReference = YGlobalToXmlInMeter(0.0);
            if (Math.Abs(yReference) > 1e-6)
            {
                yString = "(y - " + yReference.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
            }

            double zReference = ZGlobalToXmlInMeter(0.0);
            if (Math.Abs(zReference) > 1e-6)
            {
                zString = "(z - " + zReference.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
            }
        }

        JavaScriptFunctionCode += "// Gravity according to CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
        JavaScriptFunctionCode += "g = " + 9.81.ToString(CultureInfo.InvariantCulture) + " m/s2;\n";
        JavaScriptFunctionCode += "// Density of liquid cargo according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n"; 
        // The density is multiplied by 1000, so 1.025 t/m3 is written as rho_L = 1025 kg/m3. The
        // format "0.###############" with the invariant culture gives up to 15 decimals and always
        // a point as the separator.
        JavaScriptFunctionCode += "rho_L = " + (fluidDensity * 1000.0).ToString("0.###############", CultureInfo.InvariantCulture) + " kg/m3;\n";
        JavaScriptFunctionCode += "// Highest point in tank according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
        JavaScriptFunctionCode += "z_top = " + highestPointInTank.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";

        //Static liquid pressure
        if (seaLoad) //Dynamic
        {
            // fcd is only defined in the script for dynamic loads. Both Pld and the sea-going P_pv
            // formula refer to it.
            JavaScriptFunctionCode += "// Joint probability factor according to CSR Bc&Ot Pt.1: Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "fcd = " + densityFactor.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
            
            localPressureLoadCondition = "for normal operations at sea ";
            localPressureRuleReference = "[1.2.1]";
        }

        // The static-pressure variants are checked in a fixed order: flow-through exchange, then
        // overfilling with jsext, then valve pressure at sea, then valve pressure in harbour, then
        // half h_air, and finally the plain head.
        if (isWaterBallastExchangeAccordingToUR30)
        {
            localPressureLoadCondition = "at flow through ballast water exchange ";
            localPressureRuleReference = "[1.2.4]";
            JavaScriptFunctionCode += "// Maximum overflow height above top of the tank of flow through ballast water exchange system according to MELVENIX-RU-SHIP Pt.3 Ch.4 [1.2.2]:\n";
            JavaScriptFunctionCode += "h_drop = " + distance_from_top_of_air_pipe_to_deck_at_side.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
            JavaScriptFunctionCode += "// Overpressure during flow through ballast water exchange according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.2.2]:\n";
            JavaScriptFunctionCode += "P_drop = " + ppv.ToString("0.###############", CultureInfo.InvariantCulture)+ " kN/m2;\n";

            // For flow-through exchange, h_drop reuses the air-pipe height and P_drop reuses ppv.
            staticLiquidPressure = "rho_L * g * (z_top - " + zString + " + h_drop) + P_drop"; // Pa
        }
        else if (jsext)
        {
            localPressureLoadCondition = "at overfilling of tanks ";
            localPressureRuleReference = "[1.2.2]";
            //overfilling of air pipe
            JavaScriptFunctionCode += "// Height of air pipe or overflow pipe above the top of the tank according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "h_air = " + distance_from_top_of_air_pipe_to_deck_at_side.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
            JavaScriptFunctionCode += "// Overpressure at overfilling according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "P_drop = " + ppv.ToString("0.###############", CultureInfo.InvariantCulture) + " kN/m2;\n";
            // For example, a harbour ballast tank with h_air of 2.5 m and ppv of 25 gives Pls =
            // rho_L * g * (z_top - z + h_air) + P_drop.
            staticLiquidPressure = "rho_L * g * (z_top - " + zString + " + h_air) + P_drop"; // Pa (must be enetered in kN/m^2)
        }
        else if (jspvalve && seaLoad)
        {
            // At sea, the valve variant scales the hydrostatic head by fcd. The harbour variant
            // below leaves it unscaled.
            JavaScriptFunctionCode += "// Design overpressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "P_pv = " + pvalveSetting.ToString("0.###############", CultureInfo.InvariantCulture) + " kN/m2;\n";
            staticLiquidPressure = "fcd * rho_L * g * (z_top - " + zString + ") + P_pv"; // Pa (must be enetered in kN/m^2)
        }
        else if (jspvalve)
        {
            JavaScriptFunctionCode += "// Design overpressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "P_pv = " + pvalveSetting.ToString("0.###############", CultureInfo.InvariantCulture) + " kN/m2;\n";
            staticLiquidPressure = "rho_L * g * (z_top - " + zString + ") + P_pv"; // Pa (must be enetered in kN/m^2)
        }
        else if (jsstatic)
        {
            JavaScriptFunctionCode += "// Height of air pipe or overflow pipe above the top of the tank according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            JavaScriptFunctionCode += "h_air = " + distance_from_top_of_air_pipe_to_deck_at_side.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
            // Only half of h_air is added in this variant, and no overpressure is added.
            staticLiquidPressure = "rho_L * g * (z_top - " + zString + " + 0.5 * h_air)"; // Pa
        }
        else
        {
            // This is reached when no flag is set. It gives the pure hydrostatic head from the top
            // of the tank.
            staticLiquidPressure = "rho_L * g * (z_top - " + zString + ")"; // Pa
        }

        // The label and the rule reference start as the harbour texts. They are changed above for
        // sea loads, for flow-through exchange and for overfilling, in that order, so the last
        // match wins.
        JavaScriptFunctionCode += "// Static liquid pressure " + localPressureLoadCondition + "according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 " + localPressureRuleReference + ":\n";
        JavaScriptFunctionCode += "Pls = " + staticLiquidPressure + ";\n";

        //Dynamic liquid pressure
        if (!seaLoad) //Harbour
        {
            // In harbour the total pressure is the static pressure alone, so no accelerations or
            // reference point are written.
            JavaScriptFunctionCode += "// Harbour: Total liquid pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.2.2]:\n";
            JavaScriptFunctionCode += "P = " + "Pls;\n"; // Pa
        }
        else
        {
            JavaScriptFunctionCode += "// Heading correction factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n";
            JavaScriptFunctionCode += "fBeta = " + headingCorrectionFactor.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
            JavaScriptFunctionCode += "// Ullage factors according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
            JavaScriptFunctionCode += "f_ull_l = " + ullageFactorLongitudinal.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
            JavaScriptFunctionCode += "f_ull_t = " + ullageFactorTransverse.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";

            // For the earthquake option, the accelerations and the reference point arrive as
            // function parameters, so their constant assignments are left out here.
            if (referencePointOption != HsrReferencePointCalcEnum.CalculateEarthQuakeLoadReferencePoint)
            {
                JavaScriptFunctionCode += "// Accelerations according to CSR Bc&Ot Pt.1 Ch.4 Sec.3 [3.2]:\n";
                JavaScriptFunctionCode += "aX = " + ax.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
                JavaScriptFunctionCode += "aY = " + ay.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
                JavaScriptFunctionCode += "aZ = " + az.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";

                //reference point coordinates for calculation of dynamic pressure (m)
                JavaScriptFunctionCode += "// Reference point co-ordinates according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                JavaScriptFunctionCode += "x0 = " + referencePoint.x.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                JavaScriptFunctionCode += "y0 = " + referencePoint.y.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                JavaScriptFunctionCode += "z0 = " + referencePoint.z.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
            }
            JavaScriptFunctionCode += "// Dynamic liquid pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
            // The longitudinal and transverse terms are scaled by their ullage factors, while the
            // vertical term is not. All three terms are multiplied by fBeta, fcd and rho_L.
            JavaScriptFunctionCode += "Pld = fBeta * fcd * rho_L *( f_ull_l * aX * (x0 - " + xString + ")" +
                                      " +  f_ull_t * aY * (y0 - " + yString + ")" +
                                      " + aZ * (z0 - " + zString + ") );\n";

            JavaScriptFunctionCode += "// Total liquid pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.1.1]:\n";
            JavaScriptFunctionCode += "P = " +
                                      "Pls + Pld;\n"; // Pa
        }
        // Negative totals are clamped to zero, so a net suction never reaches the model as a
        // pressure.
        JavaScriptFunctionCode += "if( P < 0.0 MPa)\n";
        JavaScriptFunctionCode += "   return 0.0 MPa;\n";
        JavaScriptFunctionCode += "else\n";
        JavaScriptFunctionCode += "   return P;\n";
        if (referencePointOption == HsrReferencePointCalcEnum.CalculateEarthQuakeLoadReferencePoint)
        {
            JavaScriptFunctionCode += "}\n";
        }

        // Only the script as it stands at this point is encoded, as UTF-8 and then base64. The
        // banners added below appear in the readable XML comment only, not in the encoded
        // function.
        string base64EncodedJavaFunctionCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JavaScriptFunctionCode));
        var myJSPressureFunction = loadFunc.JSFunction.Append();
        var doc = loadFunc.Node.OwnerDocument; // XmlDocument is needed to create inner texts
        var cdataSection = doc.CreateCDataSection(base64EncodedJavaFunctionCode);
        myJSPressureFunction.Node.AppendChild(cdataSection);
        // The Encoding value tells readers of the XML that the CDATA content is base64 text.
        myJSPressureFunction.Encoding.Value = "base64"; // row added to keep Altova happy

        // add inline pressure JS function as comment for Genie XML files
        string loadCaseString = HSRLoadCase.ShortText((HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisCompLoad.CLoadCondition));
        // The load case text "Static" is shown as "Harbour" in the readable banners.
        if (loadCaseString == "Static")
        {
            loadCaseString = "Harbour";
        }

        JavaScriptFunctionCode = "// ++++++ Compartment " + csisCompartment.mName + ": begin of JS function for " + loadCaseString + " liquid cargo pressure for strength assessment according to CSR Bc&Ot Pt.1: Ch.4 Sec.6 [1] ++++++ \n" +
                                 JavaScriptFunctionCode;
        JavaScriptFunctionCode += "// ++++++ Compartment " + csisCompartment.mName + ": end of JS function for " + loadCaseString + " liquid cargo pressure for strength assessment according to CSR Bc&Ot Pt.1: Ch.4 Sec.6 [1] ++++++ \n";

        // The readable copy is attached to the liquid load node, so it sits next to the encoded
        // function in the Genie XML.
        var newXMLCommentChild = doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + JavaScriptFunctionCode);
        liqLoad.Node.AppendChild(newXMLCommentChild);
        // This is called after the script and its comment are attached, and runs for every liquid
        // load built here.
        SetXmlReferencePointToOriginForJavaScriptLoads(liqLoad);

        // CSR Bc&Ot Pt.1: Ch.4 Sec.6 [1.2.3] Hatch covers
        if (csrCompartmentType == CSRCompartmentTypeEnum.PipeTunnel)
        {
            // Pipe tunnels get an exclusion of pressure at hatch covers. They also always use an
            // h_air of 0 above.
            ExcludePressureLoadsAtHatchCovers(xmlCompartment, liqLoad);
        }

        // ++++++++++++++++++++++++++++
        // +     Log compLoad         +
        // ++++++++++++++++++++++++++++

        LogFileNewLine(2);
        LogFileHeader2("Compartment load", 1);
        LogFileText("Compartment", csisCompartment.mName);

        string loadTypeString;
        // Eight load types are mapped to their short text. Every other type, including Liquid and
        // LiquidPressure, is logged as "Unknown".
        switch (loadType)
        {
            case CompLoadTypeEnum.WB:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.WB);
                break;
            case CompLoadTypeEnum.Oil:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.Oil);
                break;
            case CompLoadTypeEnum.NitrogenFilledTank:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.NitrogenFilledTank);
                break;
            case CompLoadTypeEnum.IGTank_PSValve25:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.IGTank_PSValve25);
                break;
            case CompLoadTypeEnum.FuelOil:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.FuelOil);
                break;
            case CompLoadTypeEnum.BoilerDrainChain:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.BoilerDrainChain);
                break;
            case CompLoadTypeEnum.FreshWater:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.FreshWater);
                break;
            case CompLoadTypeEnum.IGHold_RefriLoadOilTightness_Max:
                loadTypeString = CompLoadType.ShortText(CompLoadTypeEnum.IGHold_RefriLoadOilTightness_Max);
                break;
            default:
                loadTypeString = "Unknown";
                break;
        }
        LogFileText("Load type", loadTypeString);
        LogFileDouble("Density", fluidDensity, "t/m^3");
        LogFileDouble("Filling height, Ztop", xmlTankFillHeight, "m");

        // The optional log lines follow the js flags, so only the inputs that the chosen formula
        // uses are printed.
        if (jsheadpressure || jsstatic)
        {
            LogFileDouble("Distance from top of air pipe to top of the compartment, hair", distance_from_top_of_air_pipe_to_deck_at_side, "m");
        }

        if (jspvalve)
        {
            LogFileDouble("Setting pressure, Ppv", pvalveSetting, "kN/m^2", 1);
        }

        if (jsext)
        {
            LogFileDouble("Overpressure, Pdrop", ppv, "kN/m^2", 1);
        }

        if (jssetpressure)
        {
            LogFileDouble("Density factor, fcd", densityFactor, "", 2);
        }

        // The dynamic block is gated on the load case from GetLoadCase, not on seaLoad. When it
        // prints, the reference point may be the user-supplied one, because no calculation ran for
        // other options.
        if (GetCSISLoadConditionIsDynamic(loadCase))
        {
            LogFileText("Compartment centre of gravity");
            LogFileText("   COG X", mToFrameNo(cogX));
            LogFileDouble("   COG Y", cogY, "m");
            LogFileDouble("   COG Z", cogZ, "m");

            LogFileText("Accelerations in COG of compartment");
            LogFileDouble("   ax", ax, "m/s^2", 4);
            LogFileDouble("   ay", ay, "m/s^2", 4);
            LogFileDouble("   az", az, "m/s^2", 4);

            LogFileDouble("Heading correction factor, fBeta", headingCorrectionFactor, "", 2);
            LogFileDouble("Longitudinal ullage factor, full-l", ullageFactorLongitudinal, "", 3);
            LogFileDouble("Transverse ullage factor, full-t", ullageFactorTransverse, "", 3);

            // The warning holds text only when the reference point calculation failed or reported
            // a problem through its ref argument.
            if (referencePointWarning != "")
            {
                LogFileNewLine(1);
                LogFileText(referencePointWarning, 1);
            }

            LogFileText("Reference point for calculation of dynamic pressure", 0);
            LogFileText("   x0", mToFrameNo(referencePoint.x));
            LogFileDouble("   y0", referencePoint.y, "m");
            LogFileDouble("   z0", referencePoint.z, "m");
        }
    }

    /// <summary>
    /// Appends a liquid cargo load under the given compartment load and returns it. The density is
    /// converted to XML units, and both angles fix and fiy are set to the XML value of zero.
    /// </summary>
    private LiquidCargoLoadType AppendAndReturnXmlLiquidFatigueCargoLoad(CompartmentLoadType compLoad, double density, CompLoadTypeEnum loadType)
    {
        LiquidCargoLoadType liqLoad = compLoad.LiquidCargoLoad.Append();
        liqLoad.Density2.Value = densityRULEtoXML(density);
        liqLoad.fix.Value = angleRULEtoXML(0.0);
        liqLoad.fiy.Value = angleRULEtoXML(0.0);

        // Only WB, Oil and FuelOil get their own liquid names. Liquid and every other load type
        // are written as "Liquid".
        switch (loadType)
        {
            case CompLoadTypeEnum.WB:
                liqLoad.TypeOfLiquid.Value = "WaterBallast";
                break;
            case CompLoadTypeEnum.Oil:
                liqLoad.TypeOfLiquid.Value = "Oil";
                break;
            case CompLoadTypeEnum.FuelOil:
                liqLoad.TypeOfLiquid.Value = "FuelOil";
                break;
            case CompLoadTypeEnum.Liquid:
                liqLoad.TypeOfLiquid.Value = "Liquid";
                break;
            default:
                liqLoad.TypeOfLiquid.Value = "Liquid";
                break;
        }
        return liqLoad;
    }

    /// <summary>
    /// Returns true only when the type is listed in CompartmentData.CargoTankTypes.
    /// </summary>
    private static bool IsLiquidCargoTank(CSRCompartmentTypeEnum compartmentType)
    {
        return CompartmentData.CargoTankTypes.Contains(compartmentType);
    }
}
