/*
 * Turns a compartment's liquid load into finite element loads in two output forms. One is an XML
 * fatigue liquid-cargo load whose normal pressure is a JavaScript function, stored as base64 with
 * a readable copy beside it. The other is a Patran session-file block that writes a linear
 * pressure field and a pressure load. The XML path needs _xmlCurrentLC to hold the current load
 * condition, because the compartment load is appended to it. It also calls
 * ExcludePressureLoadsAtHatchCovers to zero the top plates of bulkhead compartments. The Patran
 * path sends fatigue scenarios on to CreatePatranFatigueLiquidLoad and handles the other scenarios
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.Security.Cryptography;

using System.Xml;
using System.Xml.Linq;
using GRAPI;

using GALDALOR.ShipRules.Common;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using CompartmentType = GRAPI.CompartmentType;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;

using Altova.Xml;

namespace GALDALOR.ShipRules.HSR
{
	public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
	{
		#region XML commands

		/// <summary>
		/// Builds one XML fatigue liquid load for a compartment. It gathers rule inputs
		/// (accelerations at the centre of gravity, pitch and roll amplitudes, density, fill
		/// height, tank-top size), chooses a reference point and writes a JavaScript pressure
		/// function P = Pls + Pld into the current load condition. It then writes a readable copy
		/// and logs the inputs. Any null argument makes it return before anything is appended to
		/// the XML.
		/// </summary>
		private void CreateXMLFatigueLiquidLoad(CCompLoad csisCompLoad, CCompartment csisComp, CompartmentType xmlComp)
		{
            if (csisCompLoad == null) return;
            if (csisComp == null) return;
            if (xmlComp == null) return;

            // The CSR compartment type chosen here decides three things later: whether the
            // reference point is forced to the tank average, whether ullage factors are computed
            // or set to 1, and whether the hatch-cover plates are zeroed.
            CSRCompartmentTypeEnum csrcomptype = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            int loadCase = GetLoadCase();
            bool isDynamic = GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
            double headingCorrectionFactor = GetHeadingCorrectionFactor();
            //
            // Find minimum and maximun values of the bounding box
            //
            Vector bb11 = new Vector();
            Vector bb12 = new Vector();
            // bb11 and bb12 are filled as the lower and upper corners of the box. Their x and y
            // midpoints are the fallback reference point used below.
            CompCmd.GetXMLCompartmentBoundingBox(xmlComp, bb11, bb12);

            //
            // Calculate accelerations
            //
            double rule_xCog = 0.0;
            double rule_yCog = 0.0;
            double rule_zCog = 0.0;
            // A z of the centre of gravity within 1e-10 of zero is read as "not set in CSIS".
            double tolerance = 0.0000000001;
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref rule_xCog, ref rule_yCog, ref rule_zCog);
            if (Math.Abs(rule_zCog) < tolerance)
            {
                // This overwrites all three coordinates, not just z, so x, y and z all come from
                // the XML geometry.
                CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref rule_xCog, ref rule_yCog, ref rule_zCog);
            }
            double rule_aX = 0.0;
            double rule_aY = 0.0;
            double rule_aZ = 0.0;
            // All three accelerations are taken at the centre of gravity. They are used both as
            // function parameters and as constants written into the script.
            GetAccelerations(rule_xCog, rule_yCog, rule_zCog, ref rule_aX, ref rule_aY, ref rule_aZ);

            double rule_amplitudePitchDeg = GetPitchAmplitude();
            double rule_amplitudeRolldeg = GetRollAmplitude();

            //
            // Other Rule Variables
            //
            CompLoadTypeEnum csisLoadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad);
            double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            // Ztop is the z_top of the static pressure term. It is also the z of the fallback
            // reference point.
            double Ztop = CompCmd.GetXMLCompartmentFillHeightFromBoundingBox(xmlComp);
            // The 15.0 and 10.0 passed here and on the next line go to the tank-top breadth and
            // length helpers. Those sizes only matter when the ullage factors are computed for
            // liquid cargo tanks.
            double breadthTankTop = CompCmd.GetCompartmentTankTopBreadth(csisComp, xmlComp, 15.0);
            double lengthTankTop = CompCmd.GetCompartmentTankTopLength(csisComp, xmlComp, 10.0);

            //
            // Create compartement load in XML
            //
            CompartmentLoadType compCompartmentLoad = _xmlCurrentLC.CompartmentLoad.Append();
            //
            Vector insidePoint = new Vector();
            CompCmd.GetXMLCompartmentPointInTank(xmlComp, insidePoint);
            PointType pointInCompartment = compCompartmentLoad.PointInCompartment.Append();
            // The point inside the tank is converted from global to XML coordinates, as the other
            // positions written to the XML are.
            pointInCompartment.X.Value = xGLOBALtoXML(insidePoint.x);
            pointInCompartment.Y.Value = yGLOBALtoXML(insidePoint.y);
            pointInCompartment.Z.Value = zGLOBALtoXML(insidePoint.z);
            compCompartmentLoad.LoadType.Value = "Liquid";
            string errorMessage = "";
            //
            // Load source
            //
            // Find the load attributes which are connected to the compartement load. Normally only one, so we just pick the first one.
            //
            CompAndLoadsDS.CCompLoadAttr csisCCompLoadAttr = csisCompLoad.GetCCompLoadAttrRows().FirstOrDefault();
            // Set referencePoint value
            HsrReferencePointCalcEnum referencePoint = HsrReferencePointCalcEnum.AccInOrigo;
            // The defaults here are replaced by GetCsisReferencePointSettings, which sets the mode
            // and the point through out parameters.
            double referencePointX = 0.0;
            double referencePointY = 0.0;
            double referencePointZ = 0.0;
            GetCsisReferencePointSettings(csisCCompLoadAttr, out referencePoint, out referencePointX, out referencePointY, out referencePointZ);
            Vector origo = new Vector(referencePointX, referencePointY, referencePointZ);

            // For cargo holds and ballast hold spaces with load type LqdLdADNV or LqdLdBDNV, the
            // reference mode read from the attributes is overridden by AverageInTank.
            if ((csrcomptype == CSRCompartmentTypeEnum.CargoHold) || (csrcomptype == CSRCompartmentTypeEnum.BALLAST_HOLD_SPACE))
            {
                if ((csisLoadType == CompLoadTypeEnum.LqdLdADNV) || (csisLoadType == CompLoadTypeEnum.LqdLdBDNV))
                {
                    referencePoint = HsrReferencePointCalcEnum.AverageInTank;
                }
            }
            //
            // Create space variables etc
            //
            if (referencePoint == HsrReferencePointCalcEnum.AverageInTank)
            {
                // CalculateReferencePoint can return null. In that case the bounding-box centre at
                // Ztop is used and an error text is kept, which the log shows later for dynamic
                // cases.
                if (isDynamic)
                {
                    origo = CalculateReferencePoint(xmlComp, rule_aX, rule_aY, rule_aZ, ref errorMessage);
                    if (origo == null)
                    {
                        // As a default use the mean value
                        origo = new Vector((bb11.x + bb12.x) / 2.0, (bb11.y + bb12.y) / 2.0, Ztop);
                        errorMessage = "ERROR: Was not able to calculate reference point for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisComp) + " properly";
                    }
                }
                else
                {
                    // As a default use the mean value
                    origo = new Vector((bb11.x + bb12.x) / 2.0, (bb11.y + bb12.y) / 2.0, Ztop);
                }
            }

            double f_cd = 1.0;
            // Regarding Piping Systems CSR states: "For piping systems, whether liquid loads should be combined with internal dry bulk cargo loads is to be specially considered by the Society."
            // However, it has been decided not to combine these two loads, therefore f_cd is left as 1.0 in the formula below.
            //
            // Liquid load on fatigue format
            //
            LiquidCargoLoadType compCargoLiquid = AppendAndReturnXmlLiquidFatigueCargoLoad( compCompartmentLoad, density, csisLoadType );
            //
            // BEGIN: Method used for Fatigue Assessment
            //
            LoadFunctionType normalLoad = compCargoLiquid.NormalPressure.Append();
            // These are the position expressions pasted into the script. They stay as plain "x",
            // "y", "z" unless an XML origin offset is found below.
            String positions_x = "x";
            String positions_y = "y";
            String positions_z = "z";

            //
            // Create load function 
            //
            String function = "";
            String csrXtraRule = "";
            // In AccInOrigo mode the script is wrapped as a function. It takes positions, the
            // reference point and accelerations as parameters, and the acceleration vector is
            // attached to the XML load. In the other modes those values are written into the
            // script body as constants.
            if( referencePoint == HsrReferencePointCalcEnum.AccInOrigo )
            {
                AppendAccelerationVectorToLiquidLoad( compCargoLiquid, rule_aX, rule_aY, rule_aZ );
                csrXtraRule += "function(x,y,z,x0,y0,z0,aX,aY,aZ) \n{\n";
            }
            else
            {
                // The global origin converted to XML metres gives the offset between the two
                // systems. Subtracting it lets the script use global coordinates. For example, an
                // XML origin at x=2.5 gives "(x - 2.5 m)". Offsets of 1e-6 or less are ignored.
                double xOrigoInXml = XGlobalToXmlInMeter(0.0);
                if(Math.Abs(xOrigoInXml) > 0.000001)
                    positions_x = "(x - " + xOrigoInXml.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
                double yOrigoInXml = YGlobalToXmlInMeter(0.0);
                if (Math.Abs(yOrigoInXml) > 0.000001)
                    positions_y = "(y - " + yOrigoInXml.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
                double zOrigoInXml = ZGlobalToXmlInMeter(0.0);
                if (Math.Abs(zOrigoInXml) > 0.000001)
                    positions_z = "(z - " + zOrigoInXml.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
            }

            //
            // Add some nice commenting
            //
            csrXtraRule += "// Gravity according to CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
            // InvariantCulture keeps a dot as the decimal separator, whatever the machine's
            // locale, so the script parses the same everywhere.
            csrXtraRule += "g = " + 9.81.ToString(CultureInfo.InvariantCulture) + " m/s2;\n";
            csrXtraRule += "// Density of liquid cargo according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 Symbols:\n";
            // Density is held in t/m3, as the log's unit shows, and the script needs kg/m3. So
            // 1.025 becomes rho = 1025.
            csrXtraRule += "rho = " + (density*1000).ToString(CultureInfo.InvariantCulture) + " kg/m3;\n";
            csrXtraRule += "// Highest point in tank according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
            csrXtraRule += "z_top = " + Ztop.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
            csrXtraRule += "// Joint probability factor according to CSR Bc&Ot Pt.1: Ch.4 Sec.6 Symbols:\n";
            csrXtraRule += "fcd = " + f_cd.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
            csrXtraRule += "// Heading correction factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n";
            csrXtraRule += "fBeta = " + headingCorrectionFactor.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";

            //
            // Check if the values actually was calculated, if ref == 0, then no need to write them in the function.
            // If the calculations in the calculation report is different from the Javascript functionj function, then this might help...
            //
            if (referencePoint != HsrReferencePointCalcEnum.AccInOrigo)
            {
                csrXtraRule += "// Accelerations according to CSR Bc&Ot Pt.1 Ch.4 Sec.3 [3.2]:\n";
                csrXtraRule += "aX = " + rule_aX.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
                csrXtraRule += "aY = " + rule_aY.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
                csrXtraRule += "aZ = " + rule_aZ.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
                //
                csrXtraRule += "// Reference point co-ordinates according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                csrXtraRule += "x0 = " + origo.x.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                csrXtraRule += "y0 = " + origo.y.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                csrXtraRule += "z0 = " + origo.z.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";

            }
            // Compartments that are not liquid cargo tanks get fixed ullage factors of 1, so their
            // dynamic term is not reduced.
            if (!IsLiquidCargoTank(csrcomptype))
            {
                csrXtraRule += "// Ullage factors:\n";
                csrXtraRule += "f_ull_l = " + 1.0.ToString() + ";\n";
                csrXtraRule += "f_ull_t = " + 1.0.ToString() + ";\n";
            }
            else
            {
                csrXtraRule += "// | z0 - z |:\n";
                // The value |z0 - z| is found per evaluated point, so the ullage factors vary over
                // the tank height.
                csrXtraRule += "AbsZ0MinusZ = Math.abs( z0 - " + positions_z + " );\n";
                //
                // Check also if rule angles are zero
                //
                if (Math.Abs(rule_amplitudePitchDeg * lengthTankTop) <= 0.0001)
                {
                    csrXtraRule += "// Longitudinal Ullage factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                    csrXtraRule += "f_ull_l = 1.0;\n";
                }
                else
                {
                    csrXtraRule += "// Cargo tank length at top:\n";
                    csrXtraRule += "lfs = " + lengthTankTop.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                    csrXtraRule += "// pitchAngle:\n";
                    csrXtraRule += "pitchAngle = " + rule_amplitudePitchDeg.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
                    csrXtraRule += "// Longitudinal Ullage factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                    // For example, with lfs=20 m, a pitch of 4 deg and |z0 - z|=0.5: 90 /
                    // (20*4*3.14159 = 251.33) = 0.358, so f_ull_l = 0.858. The next script line
                    // then clamps it to the range 0 to 1.
                    csrXtraRule += "f_ull_l = 0.5 + AbsZ0MinusZ * 180.0 / (lfs * pitchAngle * 3.14159);\n";
                    csrXtraRule += "f_ull_l = Math.min(Math.max(f_ull_l, 0), 1);\n";
                }
                // The transverse factor follows the same rule as the longitudinal one, using
                // tank-top breadth and roll amplitude.
                if (Math.Abs(breadthTankTop * rule_amplitudeRolldeg) <= 0.0001)
                {
                    csrXtraRule += "// Transverse Ullage factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                    csrXtraRule += "f_ull_t = 1.0;\n";
                }
                else
                {
                    csrXtraRule += "// Cargo tank breadth at top:\n";
                    csrXtraRule += "bfs = " + breadthTankTop.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
                    csrXtraRule += "// rollAngle:\n";
                    csrXtraRule += "rollAngle = " + rule_amplitudeRolldeg.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
                    csrXtraRule += "// Transverse Ullage factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
                    csrXtraRule += "f_ull_t = 0.5 + AbsZ0MinusZ * 180.0 / (bfs * rollAngle * 3.14159);\n";
                    csrXtraRule += "f_ull_t = Math.min(Math.max(f_ull_t, 0), 1);\n";
                }
            }
            csrXtraRule += "// Static liquid pressure for fatigue assessment according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.2.6]:\n";
            // Pls is rho*g*(z_top - z). It is positive below the fill level and negative above it.
            csrXtraRule += "Pls = rho * g * (z_top - " + positions_z + ");\n";
            csrXtraRule += "//Dynamic liquid pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.3.1]:\n";
            // Pld uses the ullage factors only on the x and y terms; the vertical term aZ*(z0 - z)
            // is not scaled. The whole sum is scaled by fBeta and fcd.
            csrXtraRule += "Pld = fBeta * fcd * rho *( f_ull_l * aX * (x0 - " + positions_x + ") +  f_ull_t * aY * (y0 - " + positions_y + ") + aZ * (z0 - " + positions_z + ") );\n";
            csrXtraRule += "// Total liquid pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1.1.1]:\n";
            csrXtraRule += "P = Pls + Pld;\n";
            // The script clamps negative totals to zero, so points above the free surface with a
            // small dynamic part get no suction.
            csrXtraRule += "if( P < 0.0 MPa)\n";
            csrXtraRule += "   return 0.0 MPa;\n";
            csrXtraRule += "else\n";
            csrXtraRule += "   return P;\n";
            //
            if (referencePoint == HsrReferencePointCalcEnum.AccInOrigo)
            {
                // This closes the function wrapper opened only in AccInOrigo mode.
                csrXtraRule += "}\n";
			}
			//
			String strBase64 = System.Convert.ToBase64String( UTF8Encoding.UTF8.GetBytes( csrXtraRule ) );
            //
            JSPressureFunctionType jsPressureFunction = normalLoad.JSFunction.Append();
            XmlDocument xmlJSDoc = normalLoad.Node.OwnerDocument;
            // The base64 text goes into a CDATA section owned by the load's XML document. The
            // encoding attribute set next tells readers how to decode it.
            XmlCDataSection xmlJSCData = xmlJSDoc.CreateCDataSection( strBase64 );
            jsPressureFunction.Node.AppendChild(xmlJSCData);
            jsPressureFunction.Encoding.Value = "base64";
            // Add nice human readable commenting
            string loadCaseString = HSRLoadCase.ShortText((HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisCompLoad.CLoadCondition));
            // "Static" is renamed "Harbour" only in the readable header and footer text.
            if (loadCaseString == "Static")
                loadCaseString = "Harbour";
            csrXtraRule = "// ++++++ Compartment " + csisComp.mName + ": begin of JS Function for " + loadCaseString + " liquid cargo pressure for fatigue assessment according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1] ++++++ \n" + csrXtraRule;
            csrXtraRule =  csrXtraRule + "// ++++++ Compartment " + csisComp.mName + ": end of JS function for " + loadCaseString + " liquid cargo pressure for fatigue assessment according to CSR Bc&Ot Pt.1 Ch.4 Sec.6 [1] ++++++ \n";
            XmlComment xmlComment = xmlJSDoc.CreateComment(" This is readable text for the base64 Java script function above: \n" + csrXtraRule);
            compCargoLiquid.Node.AppendChild(xmlComment);
			//
            SetXmlReferencePointToOriginForJavaScriptLoads( compCargoLiquid );
            //
            //
            // Lastly, for bulkheads we should set the pressure to zero at the top of the compartement
            //
            if (csrcomptype == CSRCompartmentTypeEnum.Bulkhead)
            {
                // Only bulkhead-type compartments get zero-pressure overrides on their
                // near-horizontal top plates.
                ExcludePressureLoadsAtHatchCovers(xmlComp, compCargoLiquid);
            }
            //
            // END: Method used for Fatigue Assessment
            //
            LogFileNewLine(2);
            LogFileHeader2("Compartment load", 1);
            LogFileText("Compartment", csisComp.mName, "", 0);
            //
            string loadType = "Unknown";
            // Load types not listed in this switch keep the label "Unknown" in the log.
            switch (csisLoadType)
            {
                case CompLoadTypeEnum.Tank100per:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.Tank100per);
                    break;
                case CompLoadTypeEnum.Tank98per:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.Tank98per);
                    break;
                case CompLoadTypeEnum.Tank50per:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.Tank50per);
                    break;
                case CompLoadTypeEnum.Tank10_20per:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.Tank10_20per);
                    break;
                case CompLoadTypeEnum.LqdLdADNV:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.LqdLdADNV);
                    break;
                case CompLoadTypeEnum.LqdLdBDNV:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.LqdLdBDNV);
                    break;
                case CompLoadTypeEnum.WB:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.WB);
                    break;
                case CompLoadTypeEnum.FuelOil:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.FuelOil);
                    break;
                case CompLoadTypeEnum.FreshWater:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.FreshWater);
                    break;
                case CompLoadTypeEnum.Other:
                    loadType = CompLoadType.ShortText(CompLoadTypeEnum.Other);
                    break;
            }
            LogFileText("Load type", loadType, "");
            LogFileDouble("Density", density, "t/m^3", 3);
            LogFileDouble("Filling height, Ztop", Ztop, "m", 3);
            // The centre of gravity, accelerations, reference point and heading factor are logged
            // only when this check reports a dynamic case. The error text from the reference-point
            // fallback is logged only here too.
            if (GetCSISLoadConditionIsDynamic(loadCase))
            {
                LogFileText("Compartment centre of gravity", "", "");
                LogFileText("   COG X", mToFrameNo( rule_xCog ), "");
                LogFileDouble("   COG Y", rule_yCog, "m", 3);
                LogFileDouble("   COG Z", rule_zCog, "m", 3);
                LogFileText("Accelerations in COG of compartment", "", "");
                LogFileDouble("   ax", rule_aX, "m/s^2", 4);
                LogFileDouble("   ay", rule_aY, "m/s^2", 4);
                LogFileDouble("   az", rule_aZ, "m/s^2", 4);
                //
                if (errorMessage != "")
                {
                    LogFileNewLine(1);
                    LogFileText(errorMessage, 1);
                }
                LogFileText("Reference point for calculation of dynamic pressure", 0);
                LogFileText("   x0", mToFrameNo( origo.x ), "");
                LogFileDouble("   y0", origo.y, "m", 3);
                LogFileDouble("   z0", origo.z, "m", 3);
                LogFileDouble("Heading correction factor, fBeta", headingCorrectionFactor, "", 1);
                // The tank-top sizes and the angles are logged only for void spaces and bulkheads.
                if ((csrcomptype == CSRCompartmentTypeEnum.VoidSpace) || (csrcomptype == CSRCompartmentTypeEnum.Bulkhead))
                {
                    LogFileDouble("Tank lenght at top of tank, lfs", lengthTankTop, "m", 3);
                    LogFileDouble("Tank breadth at top of tank, bfs", breadthTankTop, "m", 3);
                    LogFileDouble("Pitch angle", rule_amplitudePitchDeg, "deg", 1);
                    LogFileDouble("Roll angle", rule_amplitudeRolldeg, "deg", 1);
                }
            }
        }

        /// <summary>
        /// Appends a zero-pressure plate load to the liquid load for each boundary plate at the top
        /// of the compartment that is close to horizontal. For the top test, the z value returned
        /// by GetXMLPlateNormalVectorSP must lie within 0.1 of the bounding-box top. For the
        /// horizontal test, the plate normal must be within 5 degrees of the global z axis, in
        /// either direction. Null arguments return without changes.
        /// </summary>
        private void ExcludePressureLoadsAtHatchCovers(CompartmentType xmlComp, LiquidCargoLoadType lcl)
        {
            if (xmlComp == null) return;
            if (lcl == null) return;

            Vector minBB = new Vector();
            Vector maxBB = new Vector();
            CompCmd.GetXMLCompartmentBoundingBox(xmlComp, minBB, maxBB);

            List<PlatesType> compBoundingPlates = new List<PlatesType>();
            FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(xmlComp, compBoundingPlates);
            //
            Vector normalVectorZerro = new Vector(0.0, 0.0, 1.0);
            //
            foreach (PlatesType compBoundingPlate in compBoundingPlates)
            {
                //
                // Check if this plate is at the top and horisontal within tolerance of 5 deg
                //
                if (Math.Abs(base.PlateCmd.GetXMLPlateNormalVectorSP(compBoundingPlate).z - maxBB.z) < 0.1)
                {
                    // The angle between the plate normal and +z is compared, as returned by
                    // angle(), against the 90 and 5 degree limits below.
                    double normalVectorAngle = base.PlateCmd.GetXMLPlateNormalVector(compBoundingPlate).angle(normalVectorZerro);
                    if (normalVectorAngle > 90.0)
                    {
                        // Angles above 90 are folded, so a normal pointing down counts like one
                        // pointing up. For example, 177 degrees becomes 3, which passes the
                        // 5-degree test.
                        normalVectorAngle = 180.0 - normalVectorAngle;
                    }
                    if (normalVectorAngle < 5.0)
                    {
                        PlateLoadType plateLoadComp = lcl.PlateLoad.Append();
                        // The plate is matched to its override by its XML plate ID.
                        plateLoadComp.PlateID.Value = FEMCommands_Plates.GetXMLPlateID(compBoundingPlate);
                        LoadFunctionType normalLoad = plateLoadComp.NormalPressure.Append();
                        // Pressure = 0 kN/m^2
                        normalLoad.K1.Value = 0.0;
                        normalLoad.K2.Value = 0.0;
                        normalLoad.K3.Value = 0.0;
                        normalLoad.K4.Value = 0.0;
                    }
                }
            }
        }
        #endregion XML commands

        #region PATRAN commands

        /// <summary>
        /// Writes a Patran block for one compartment load outside fatigue scenarios. It finds the
        /// accelerations at the centre of gravity and builds a five-value array. Index 3 holds
        /// density*9.81 plus the vertical dynamic term, and index 4 holds a constant part. Indices
        /// 1 and 2 receive only the x and y dynamic terms, and index 0 stays zero. The array and
        /// pos000 are handed to WriteLinearPclFieldToPatran, and a pressure load is then written
        /// under a name built from the loading condition and the compartment.
        /// </summary>
        private void CreatePatranLiquidLoad(StreamWriter sessionFile, CCompLoad csisCompLoad, CLoadCondition csisLoadCondition)
		{
			if( csisCompLoad == null )
				return;
			// Get the strucrual compartement which had the attached load
			CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
			// Loads whose compartment cannot be resolved write nothing.
			if (csisComp == null)
				return;
			//
			// Create hull object model compartment for easy access to all attributes.
			//
			CSRHCompartmentData comp						= new CSRHCompartmentData(base.ShipHM, csisComp, false);

            // Find loading condition number
			CSRHLoadingCondition stkLoadingCondition = new CSRHLoadingCondition(csisLoadCondition, ShipHM);
			//
            HSRLoadScenarioEnum csisLoadScenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            // The fatigue check comes before the scenario filters that follow, so fatigue loads
            // are never dropped by them.
            if (csisLoadScenario == HSRLoadScenarioEnum.Fatigue)
            {
                CreatePatranFatigueLiquidLoad(sessionFile, csisCompLoad, csisComp, csisLoadCondition);
                return;
            }

			// The compartment type picks the pressure formulas in the scenario switch. Bulkheads
			// also get deltaz = 0.
			CSRCompartmentTypeEnum csisCompType			= (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            //
            // Only to be used for hatch cover assessment
            //
			double overpumpingPressure = Math.Max( FEMCommands_Compartments.GetCSISCompartmentOverpumpingPressure(csisComp), 25.0 );
			// Dry bulk cargo
			if (csisLoadScenario == HSRLoadScenarioEnum.sumArrivalDepHC && csisCompType != CSRCompartmentTypeEnum.CruciformArea )
				return;
			// No load at partially loaded for El.net (El.net is never partially loaded)
			if (csisLoadScenario == HSRLoadScenarioEnum.partiallyLoaded)
				return;
			//
			int loadCase								= GetLoadCase();
			// Only this flag decides whether the dynamic terms and the reference-point shift are
			// applied.
			bool isDynamic								= GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
			double headingCorrectionFactor				= GetHeadingCorrectionFactor();
			//
			// Calculate accelerations
			// 
			double cogx								= 0.0;
			double cogy								= 0.0;
			double cogz								= 0.0;
			FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref cogx, ref cogy, ref cogz);
            //
            double aX = 0.0;
            double aY = 0.0;
			double aZ = 0.0;
            //
            GetAccelerations(cogx, cogy, cogz, ref aX, ref aY, ref aZ);
            //
            // Other Rule Variables
            //
            CompLoadTypeEnum csisLoadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad);
			double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            // Special rule for Compartment tpe 'vapour pressure'
            double valvePressure = 0.0;
            // Void spaces with any load type other than Tank100per use a valve pressure as their
            // constant term instead of the air-pipe head.
            if (csisCompType == CSRCompartmentTypeEnum.VoidSpace && csisLoadType != CompLoadTypeEnum.Tank100per)
            {
                //
                // All other tanks: use design vapour pressure. If cargo tank according to CSR is not identified, then use value in FEM lc variable.
                //
                valvePressure = GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
                // A valve setting of zero or below is replaced by 25.0. A positive value under
                // 25.0 is kept but logged as a warning.
                if (valvePressure <= 0.0)
                {
                    valvePressure = 25.0;
                }
                else if (valvePressure < 25.0)
                {
                    LogFileText("Warning: vapour pressure might be below rule value, Please see Pt.3 Ch.4, Sec.6 [1.2.3] and specific rules for ship type. Ppv specified ", valvePressure.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
                }
            }
            // Joint probability factor
            double jointProbability = GetCSISCompartmentLoadDensityFactor(csisCompLoad);
            // A density factor of zero or less is taken as 1.0, so the dynamic terms are never
            // wiped out by a missing value.
            if (jointProbability <= 0.0)
            {
                jointProbability = 1.0;
            }

            //
            // Calculate static and dynamic pressure at some points
            //
            double fillingHeight = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
            // In static cases pos000 is (0, 0, filling height).
            Vector pos000 = new Vector(0.0, 0.0, fillingHeight);  // Static load component only
            //
            double ref02x = 0.0;
            double ref02y = 0.0;
            double ref02z = 0.0;
            if (isDynamic)
            {
                // In dynamic cases pos000 moves to the compartment reference point. Its x is
                // shifted by Lbp minus L, while z stays at the filling height.
                comp.ReferencePoint(aX, aY, aZ, out ref02x, out ref02y, out ref02z);
                pos000.x = ref02x + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);
                pos000.y = ref02y;
            }
            //
            // Create a flat box (in z) from draft to Ztop
            //
            double deltaz = 0.0;
            //
            if (csisCompType != CSRCompartmentTypeEnum.Bulkhead)
            {
                // deltaz is the height from the filling height up to the top of the air pipe,
                // floored at 0. For example, an air pipe top at 14 m and a fill at 12 m give
                // deltaz = 2.
                deltaz = Math.Max(FEMCommands_Compartments.GetCSISCompartmentTopOfAirPipe(csisComp) - fillingHeight, 0.0);
            }

            bool tankWBE_bf_flowThr = FEMCommands_Compartments.GetCSISCompartmentBallastWaterExchangeByFlowThrough(csisComp);
            

            //
			double[] pointValue	= new double[5];
            // Scenarios other than full and half leave indices 3 and 4 at zero, so only dynamic
            // terms, if any, reach the field.
            switch (csisLoadScenario)
            {
                case HSRLoadScenarioEnum.full:
                    switch (csisCompType)
                    {
                        case CSRCompartmentTypeEnum.CruciformArea:
                            //
                            // Static pressure
                            //
                            pointValue[3] = density * 9.81;
                            // Cruciform areas in the full scenario get the whole air-pipe head
                            // plus the overpumping pressure. Elsewhere the constant is half the
                            // head; for example, 1.025*9.81*0.5*2 = 10.06.
                            pointValue[4] = density * (9.81 * deltaz) + overpumpingPressure;
                            break;
                        case CSRCompartmentTypeEnum.VoidSpace:
                            if (csisLoadType != CompLoadTypeEnum.Tank100per)
                            {
                                pointValue[3] = density * 9.81;
                                pointValue[4] = valvePressure;
                            }
                            else
                            {
                                pointValue[3] = density * 9.81;
                                pointValue[4] = density * 9.81 * 0.5 * deltaz;
                            }
                            break;
                        default:
                            //
                            // Static pressure
                            //
                            pointValue[3] = density * 9.81;
                            pointValue[4] = density * 9.81 * 0.5 * deltaz;
                            break;
                    }
                    break;
                case HSRLoadScenarioEnum.half:
                    switch (csisCompType)
                    {
                        case CSRCompartmentTypeEnum.CruciformArea:  
                            //
                            // Static pressure
                            //
                            pointValue[3] = density * 9.81;
                            // At center line (0,0,0)
                            pointValue[4] = density * 9.81 * 0.5 * deltaz;
                            break;
                        case CSRCompartmentTypeEnum.VoidSpace:
                            // The half scenario repeats the full-scenario rules, except that
                            // cruciform areas get half the air-pipe head with no overpumping
                            // pressure.
                            if (csisLoadType == CompLoadTypeEnum.Tank100per)
                            {
                                pointValue[3] = density * 9.81;
                                pointValue[4] = density * 9.81 * 0.5 * deltaz;
                            }
                            else
                            {
                                pointValue[3] = density * 9.81;
                                pointValue[4] = valvePressure;
                            }
                            break;
                        default:
                            //
                            // Static pressure
                            //
                            pointValue[3] = density * 9.81;
                            pointValue[4] = density * 9.81 * 0.5 * deltaz;
                            break;
                    }
                    break;
            }
			//
			// Two scaling factors
			//
			double factor01			= GetUllageFactorLongitudinal(csisCompType, csisLoadType);
            //
			double factor02			= GetUllageFactorTransverse(csisCompType, csisLoadType);
			//
			if (isDynamic)
			{
				// The ullage factors scale only the x and y acceleration terms. All four dynamic
				// terms are scaled by the joint probability and the heading correction factor.
				pointValue[1] += jointProbability * headingCorrectionFactor * factor01 * density * aX;
				pointValue[2] += jointProbability * headingCorrectionFactor * factor02 * density * aY;
				pointValue[3] += jointProbability * headingCorrectionFactor * density * aZ;
                // This shifts the vertical term to the reference point. For example, a density of
                // 1.0, aZ=2, a reference z of 13 and a fill of 12, with both factors at 1, add 2
                // to index 4.
                pointValue[4] += jointProbability * headingCorrectionFactor * density * aZ * (ref02z - fillingHeight);
			}
			//
			// Create linear pressure field
			//
			sessionFile.WriteLine( "" );
			// The region comment lines bracket the header, so each compartment's block can be told
			// apart in the session file.
			WritePatranRegionCommentLine( sessionFile );
			sessionFile.WriteLine( "$ Internal load for compartment " + comp.Name );
			WritePatranRegionCommentLine( sessionFile );
			//
			string pressureFieldName = CreatePatranPressureFieldName(stkLoadingCondition.Name, comp.Name);
			// The pressure field has to be written before the load that uses it. Both calls rely
			// on the same loading condition and compartment names.
			WriteLinearPclFieldToPatran(sessionFile, pressureFieldName, pointValue, pos000);
			WritePatranPressureLoad( sessionFile, stkLoadingCondition.Name, comp.Name );
		}
        #endregion Patran commands
	}
}
