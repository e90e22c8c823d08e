/*
 * Builds liquid pressure loads for single compartments in the XML load-condition model. One method
 * handles liquid cargo loads for fatigue and the other handles flooded compartments. Each method
 * appends a compartment load entry and assembles a JavaScript pressure function as text from
 * compartment geometry, filling height, density and accelerations. It stores that function
 * base64-encoded in a CDATA section, adds a readable copy as an XML comment, and writes a summary
 * to the log file. The fatigue method appends to the compartment-load list of _xmlCurrentLC, so
 * that load condition must be set before it is called.
 */
namespace GALDALOR.ShipRules.GALRETO
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.Linq;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml;
	using System.Globalization;
	using GRAPI;
	using CompartmentType = GRAPI.CompartmentType;
	using GALDALOR.ShipRules.Common;

//Nauticus HULL reference
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

	public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
	{
		// Xml commands for all internal hulls of tanks

		private void CreateXMLFatigueLiquidLoad(CCompLoad csisCompLoad, 
		                                        CCompartment csisComp, 
		                                        CompartmentType xmlComp,
		                                        GALDALOR.Nauticus.Hull.CsisModel.CompLoadTypeEnum loadType,
		                                        GALDALOR.Nauticus.Hull.Model.DNVRV5CompartmentData compData,
		                                        CLoadCondition csisLoadCondition
				)

		{
			//only calculate load for the csis compartments included in this load condition
			if (csisCompLoad == null)
			{
				return;
			}
			//skip creation of xml line, if element was not created in IEdit
			if (csisComp == null)
			{
				return;
			}
			//skip creation of xml line, if element was not created in IEdit
			if (xmlComp == null)
			{
				return;
			}

			//get the type of the compartments
			CSRCompartmentTypeEnum CSRType = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
			// loadcase only decides whether the dynamic part of the log is written; dynamicInCSIS,
			// taken from the load's own condition, decides how the reference point is found.
			int loadcase = GetLoadCase();
			//get dynamic condition
			bool dynamicInCSIS = GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
			//Get the heading correction factor for in the global model
			double headingCorrectionFactor = GetHeadingCorrectionFactor();
			//get the accelerations for this compartment
			Vector compBBMin = new Vector();
			// Both corners are filled in by reference. Their x and y give the fallback reference
			// point, and max z gives the partial-filling limit.
			Vector compBBMax = new Vector();
			CompCmd.GetXMLCompartmentBoundingBox(xmlComp, compBBMin, compBBMax);
			double ax = 0.0;
			double ay = 0.0;
			double az = 0.0;
			double TOLERANCE_ZERO = 1.0E-010;
			// The centre of gravity comes from the compartment model first.
			FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref ax, ref ay, ref az);
			// A vertical coordinate within 1e-10 of zero is treated as unset, and all three
			// coordinates are then replaced by the XML compartment's centre.
			if (Math.Abs(az) < TOLERANCE_ZERO)
			{
				CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref ax, ref ay, ref az);
			}
			//get the accelerations for this loadcase		
			double axLoad = 0.0;
			double ayLoad = 0.0;
			double azLoad = 0.0;
			// The accelerations are evaluated at that centre for this load condition. They are
			// used in the script text, in the reference point search and in the log.
			GetAccelerationsRuleLoad(csisLoadCondition, ax, ay, az, ref axLoad, ref ayLoad, ref azLoad);
			

			double pitchAmplitude = GetPitchAmplitude();
			double rollAmplitude = GetRollAmplitude();
			double density = GetCSISCompartmentLoadDensity(csisCompLoad);
			// The default liquid top comes from the XML compartment's bounding box; the two blocks
			// below may replace it.
			double tlcTop = CompCmd.GetXMLCompartmentFillHeightFromBoundingBox(xmlComp);
			#region IGC overriden fill height
			//More strict adherence could be done, but let's for now simply trust that the
			// fill heights are the same as where it's specified for the hull structural case.
			if (ShipHM.ApplicableRules.IsIgcLoadsToBeIncluded)
			{
				// This applies only when the rules include IGC loads and for these load types. A
				// positive filling height from the load replaces tlcTop, while zero or a negative
				// value keeps the bounding-box value.
				if (
					loadType == CompLoadTypeEnum.CHEMICAL_CARGO || 
					loadType == CompLoadTypeEnum.Oil ||
					loadType == CompLoadTypeEnum.SWASH_BULKHEAD_BETWEEN_HOLDS ||
					loadType == CompLoadTypeEnum.TRANSVERSE_WATERTIGHT_BULKHEAD_BETWEEN_HOLDS ||
					loadType == CompLoadTypeEnum.PERIODIC_GENERAL_CARGO
					)
				{
					double df = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
					if (df > 0.0)
					{
						tlcTop = df;
					}
				}
			}
			double topOfHatchCSIS = 0.0;
			#endregion IGC overriden fill height

			if(loadType == CompLoadTypeEnum.BALLAST_WATER_IN_HOLDS || loadType == CompLoadTypeEnum.Ore)
			{
				CCompLoadAttr[] attrRows = csisCompLoad.GetCCompLoadAttrRows();
				if (attrRows != null && attrRows.Length > 0)
				{
					// For ballast in holds or ore, the filling height is read only when the first
					// attribute row has its top-of-hatch value set. Otherwise topOfHatchCSIS stays
					// 0 and tlcTop is unchanged.
					if (!attrRows[0].IsmFillingHeightTopOfHatchNull())
					{
						topOfHatchCSIS = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
					}
					if (topOfHatchCSIS > 0.0)
					{
						tlcTop = topOfHatchCSIS;
					}
				}
			}

			bool isPartlyFilledTank = false;
			if (
				CSRType == CSRCompartmentTypeEnum.OilCargoTank || 
				CSRType == CSRCompartmentTypeEnum.OilCargoTank
			   )
			{
				//Size of limits 
				const double AVPD = 0.8;
				// Example: a bounding-box top at z = 20 m gives a limit of 16 m, so a liquid top
				// at 15 m marks the tank as partly filled. Both ullage factors are then written as
				// 1.
				if ( tlcTop < AVPD*compBBMax.z ) 
				{
					isPartlyFilledTank = true;
				}				
			}

			// The breadth and length at the tank top become bfs and lfs in the ullage factor
			// formulas. The third argument is passed through unchanged to the helper.
			double bfs = CompCmd.GetCompartmentTankTopBreadth(csisComp, xmlComp, 15.0);		
			double lfs = CompCmd.GetCompartmentTankTopLength(csisComp, xmlComp, 10.0);
						

			//Create the xml entry
			CompartmentLoadType xmlCL = _xmlCurrentLC.CompartmentLoad.Append();
			
			//get location of load
			Vector xmlVec = new Vector();
			// A point inside the tank is converted from global to XML coordinates and stored as
			// the point in compartment of the new entry.
			CompCmd.GetXMLCompartmentPointInTank(xmlComp, xmlVec);
			PointType xmlpoint = xmlCL.PointInCompartment.Append();
			xmlpoint.X.Value = xGLOBALtoXML(xmlVec.x);
			xmlpoint.Y.Value = yGLOBALtoXML(xmlVec.y);
			xmlpoint.Z.Value = zGLOBALtoXML(xmlVec.z);

			//set data
			xmlCL.LoadType.Value = "Liquid";
			String errorDescription = "";
			//get the reference point from csis - calculated or user defined
			CCompLoadAttr csisLoadAttr0 = csisCompLoad.GetCCompLoadAttrRows().FirstOrDefault<GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoadAttr>();
			GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum hsrPointOption = default(GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum);
			double oRefX=default(double), oRefY=default(double), oRefZ=default(double);
			GetCsisReferencePointSettings(csisLoadAttr0, out hsrPointOption, out oRefX, out oRefY, out oRefZ);
			Vector referencePoint =  new Vector(oRefX, oRefY, oRefZ);//XML Coordinates ready to set for liquid external pressure:  assuming that all compartments in the loadcase are defined in the same coordinate system,, choose the first one

			if (CSRType == CSRCompartmentTypeEnum.OilCargoTank || CSRType == CSRCompartmentTypeEnum.OilCargoTank)
			{
				// Oil in an oil cargo tank always uses the flame-arrestor calculation, whatever
				// option is stored.
				if (loadType == CompLoadTypeEnum.Oil)
				{
					hsrPointOption = GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum.CalculateFlameArrestorReferencePoint;
				}
			}

			if (hsrPointOption == GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum.CalculateFlameArrestorReferencePoint)
			{
				// In a dynamic condition the point is calculated from the accelerations and the
				// liquid top. A null result falls back to the box centre and records an error that
				// is logged later.
				if (dynamicInCSIS)
				{			
					referencePoint = CalculateReferencePoint(xmlComp, axLoad, ayLoad, azLoad, tlcTop, ref errorDescription);
					if (referencePoint == null)
					{
						//did not find point inside compartment polyline. Then use middle of compt
						referencePoint = new Vector((compBBMin.x + compBBMax.x) / 2, (compBBMin.y + compBBMax.y) / 2, tlcTop);
						errorDescription = "ERROR: Was not able to calculate reference point for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisComp) + " properly";
					}
				}
				else
				{
					// Example: a box with x from 10 to 30 and y from -5 to 5, with tlcTop 18,
					// gives the point (20, 0, 18).
					referencePoint = new Vector((compBBMin.x + compBBMax.x) / 2, (compBBMin.y + compBBMax.y) / 2, tlcTop);
				}
			}

			//Set the load values for the new xml entry
			LiquidCargoLoadType lcl = AppendAndReturnXmlLiquidCargoLoad(xmlCL, density, loadType);

			//vapur pressure
			double pv = 0;
			if (loadType == GALDALOR.Nauticus.Hull.CsisModel.CompLoadTypeEnum.Oil)
			{
				// Vapour pressure is read only for oil when the valve is applicable and enabled.
				// Otherwise pv stays 0, which selects the harbour form of the total pressure
				// below.
				if (compData.IsPressureValveApplicable && compData.IsPressureValveEnabled)
				{
					pv = GALDALOR.ShipRules.Common.FEMCommands_LoadConditions.GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
					if ((pv > 0) || (density > 0))
					{
						// The warning is written only when pv is below 25 and either pv or density
						// is positive.
						if (pv < 25)
						{
							LogFileText("Warning: vapour pressure might be below rule value, Please see Pt.3 Ch.4, Sec.6 [1.2.3] and specific rules for ship type. Ppv specified ", pv.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
						}
					}
				}
			}
			// gamma is fixed at 1 and written into the script as fcd.
			double gamma = 1.0;//joint probabilit factors for external pressure
			//Set the pressure function for new Xml entry
			LoadFunctionType zeroPress = lcl.NormalPressure.Append(); //only normal pressure on rules load?
			// These are the coordinate expressions used inside the script formulas.
			string xPos = "x", yPos= "y", zPos = "z";
			string JS = "";
			// With GenieCalc, the accelerations are attached to the XML load, and the script is
			// wrapped in a function that receives x0..z0 and aX..aZ as parameters, so they are not
			// written inline.
			if (hsrPointOption == GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum.GenieCalc)
			{
				AppendAccelerationVectorToLiquidLoad(lcl, axLoad, ayLoad, azLoad);
				JS += "function(x,y,z,x0,y0,z0,aX,aY,aZ) \n{\n";
			} else {
				double refX = XGlobalToXmlInMeter(0.0);
				// Otherwise each coordinate is shifted by where the global origin lies in XML, if
				// that offset exceeds 1e-6. Example: refZ 2.5 gives "(z - 2.5 m)".
				if (Math.Abs(refX) > 1.0E-06)
				{
					xPos = "(x - " + refX.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
				}
				double refY = YGlobalToXmlInMeter(0.0);
				if (Math.Abs(refY) > 1.0E-06)
				{
					yPos = "(y - " + refY.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
				}
				double refZ = ZGlobalToXmlInMeter(0.0);
				if (Math.Abs(refZ) > 1.0E-06)
				{
					zPos = "(z - " + refZ.ToString("0.###############", CultureInfo.InvariantCulture) + " m)";
				}
			}
			// Numbers use the invariant culture so the script always has '.' as the decimal mark.
			// The format "0.###############" keeps up to 15 decimals without trailing zeros.
			JS += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1:\n";
			JS += "g = " + Gravity.ToString(CultureInfo.InvariantCulture) + " m/s2;\n";
			JS += "// Density of liquid cargo according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
			// Density is held in t/m3 (as logged) and written in kg/m3, so 1.025 becomes 1025.
			JS += "density = " + (density*1000).ToString(CultureInfo.InvariantCulture) + " kg/m3;\n";
			JS += "// Joint probability factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
			JS += "fcd = " + gamma.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
			if (loadType == CompLoadTypeEnum.BALLAST_WATER_IN_HOLDS || loadType == CompLoadTypeEnum.Ore)
			{
				JS += "// Partly filled hold according to MELVENIX-RU-SHIP Pt.5 Ch.1 Sec.2 [3.3.2]:\n";
			} else {
				JS += "// Highest point in tank according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 Symbols:\n";
			}
			JS += "z_top = " + tlcTop.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
			if (hsrPointOption != GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum.GenieCalc)
			{
				JS += "// Longitudinal, transverse and vertical acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.2]:\n";
				JS += "aX = " + axLoad.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
				JS += "aY = " + ayLoad.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
				JS += "aZ = " + azLoad.ToString("0.###############", CultureInfo.InvariantCulture) + " m/s2;\n";
				JS += "// Reference point co-ordinates according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
				JS += "x0 = " + referencePoint.x.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
				JS += "y0 = " + referencePoint.y.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
				JS += "z0 = " + referencePoint.z.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
			}

			if (pv > 0)
			{
				JS += "// Design vapour pressure:\n";
				JS += "Ppv = " + pv.ToString(CultureInfo.InvariantCulture) + " kPa;\n";
			}

			// Partly filled tanks and compartments that are not liquid cargo tanks get both ullage
			// factors set to 1. Otherwise the script computes each factor from |z0 - z| and clamps
			// it to [0, 1].
			if (isPartlyFilledTank || (!IsLiquidCargoTank(CSRType)))
			{
				JS += "// Ullage factors:\n";
				JS += "f_ull_l = " + 1.0.ToString() + ";\n";
				JS += "f_ull_t = " + 1.0.ToString() + ";\n";
			} else {
				JS += "// | z0 - z |:\n";
				JS += "AbsZ0MinusZ = Math.abs( z0 - " + zPos + " );\n";
				// When pitch times length is at most 1e-4 in magnitude, the factor is fixed at 1,
				// which keeps a zero divisor out of the script. Example: lfs 20, pitch 5 and |z0 -
				// z| = 1 give 0.5 + 180/314.16 ≈ 1.07, clamped to 1.
				if (Math.Abs(pitchAmplitude*lfs) <= 0.0001)
				{
					JS += "// Longitudinal Ullage factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
					JS += "f_ull_l = 1.0;\n";
				}
				else
				{
					JS += "// Cargo tank length at top:\n";
					JS += "lfs = " + lfs.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
					JS += "// pitchAngle:\n";
					JS += "pitchAngle = " + pitchAmplitude.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
					JS += "// Longitudinal Ullage factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
					JS += "f_ull_l = 0.5 + AbsZ0MinusZ * 180.0 / (" + "lfs * pitchAngle" + " * 3.14159);\n";
					JS += "f_ull_l = Math.min(Math.max(f_ull_l, 0), 1);\n";
				}
				// The transverse factor follows the same rule, with roll and breadth in place of
				// pitch and length.
				if (Math.Abs(rollAmplitude*bfs) <= 0.0001)
				{
					JS += "// Transverse Ullage factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
					JS += "f_ull_t = 1.0;\n";
				}
				else
				{
					JS += "// Cargo tank breadth at top:\n";
					JS += "bfs = " + bfs.ToString("0.###############", CultureInfo.InvariantCulture) + " m;\n";
					JS += "// rollAngle:\n";
					JS += "rollAngle = " + rollAmplitude.ToString("0.###############", CultureInfo.InvariantCulture) + ";\n";
					JS += "// Transverse Ullage factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
					JS += "f_ull_t = 0.5 + AbsZ0MinusZ * 180.0 / (" + "bfs * rollAngle" + " * 3.14159);\n";
					JS += "f_ull_t = Math.min(Math.max(f_ull_t, 0), 1);\n";
				}
			}
			
			JS += "// Static liquid pressure for fatigue assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.6]:\n";
			// The static head is zero at z_top and becomes negative above it; the total pressure
			// is floored below.
			JS += "Pls = density * g * (z_top - " + zPos + ");\n";
			
			JS += "//Dynamic liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.3.1]:\n";
			// Each acceleration component acts on the distance from the reference point. The
			// horizontal terms are scaled by the ullage factors and the sum by fcd.
			JS += "Pld = fcd * density *( f_ull_l * aX * (x0 - " + xPos + ") +  f_ull_t * aY * (y0 - " + yPos + ") + aZ * (z0 - " + zPos + ") );\n";
			
			// With vapour pressure, the total includes Ppv and never drops below Ppv; without it,
			// the total is floored at zero. The shared "else return P" below completes both
			// branches, so these appended lines must stay in this order.
			if (pv > 0) //seagoing
			{
				JS += "// Seagoing: Function for static + dynamic pressure for partly filled tanks with vapour overpressure:\n";
				JS += "// Total liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.1.1]:\n";
				JS += "P = Pls + Pld + Ppv;\n";
				JS += "if( P < Ppv )\n";
				JS += "   return Ppv;\n";
			} else { //harbour
				JS += "// Total liquid pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.1.1]:\n";
				JS += "P = Pls + Pld;\n";
				JS += "if( P < 0.0 MPa)\n";
				JS += "   return 0.0 MPa;\n";
			}
			JS += "else\n";
			JS += "   return P;\n";
			// This closes the function wrapper that was opened only in the GenieCalc case.
			if (hsrPointOption == GALDALOR.Nauticus.Hull.CsisModel.Enums.HsrReferencePointCalcEnum.GenieCalc)
			{
				JS += "}\n";
			}
			// The script is stored base64-encoded inside a CDATA section of a new JS function
			// element under the normal pressure, and its encoding attribute is set to base64.
			string base64Encoded = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JS));
			JSPressureFunctionType jSF = zeroPress.JSFunction.Append();
			XmlDocument doc = ((Altova.Xml.TypeBase)zeroPress).Node.OwnerDocument;
			XmlCDataSection cdata = doc.CreateCDataSection(base64Encoded);
			((Altova.Xml.TypeBase)jSF).Node.AppendChild(cdata);
			jSF.Encoding.Value = "base64";

			//testing - clear text insert
			string loadname = GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCase.ShortText(((GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum)GetCSISLoadConditionLoadCase(csisLoadCondition)));
			// The load case short text labels the readable copy, with "Static" shown as "Harbour".
			if (loadname == "Static")
			{
				loadname = "Harbour";
			}
			// The begin and end markers are added only after encoding, so they appear only in the
			// readable XML comment and not in the stored function.
			JS = "// ++++++ Compartment " + csisComp.mName + ":begin of JS function for " + loadname + " liquid cargo pressure for fatigue assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1] ++++++ \n" + JS;
			JS += "// ++++++ Compartment " + csisComp.mName + ":end of JS function for " + loadname + " liquid cargo pressure for fatigue assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1] ++++++ \n";
			XmlComment opComment = doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + JS);
			((Altova.Xml.TypeBase)lcl).Node.AppendChild(opComment);

			SetXmlReferencePointToOriginForJavaScriptLoads(lcl);

			
			//abnormal load if cargo in tank under hatch cover
			if (CSRType == CSRCompartmentTypeEnum.CargoHold)
			{
				//exclude load on hatch cover
				ExcludePressureLoadsAtHatchCovers(xmlComp, lcl);
			}
		    // Create log file data

			LogFileNewLine(2);
			LogFileHeader2("Compartment load", 1);
			LogFileText("Compartment", csisComp.mName, "", 0);
			string sLoadType = "Unknown";
			// Load types not listed here, such as ore or ballast water in holds, are logged as
			// "Unknown".
			switch (loadType)
			{
			case CompLoadTypeEnum.BALLAST_WATER: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.BALLAST_WATER); break;
			case CompLoadTypeEnum.SWASH_BULKHEAD_BETWEEN_HOLDS: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.SWASH_BULKHEAD_BETWEEN_HOLDS); break;
			case CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID); break;
			case CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.DOUBLE_BOTTOM_LIQUID_MUD_RVB_SHIPS); break;
			case CompLoadTypeEnum.Oil: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.Oil); break;
			case CompLoadTypeEnum.CHEMICAL_CARGO: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.CHEMICAL_CARGO); break;
			case CompLoadTypeEnum.FuelOil: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.FuelOil); break;
			case CompLoadTypeEnum.FreshWater: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.FreshWater); break;
			case CompLoadTypeEnum.LubeOil: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.LubeOil); break;
			case CompLoadTypeEnum.DIESEL_OIL: sLoadType = CompLoadType.ShortText(CompLoadTypeEnum.DIESEL_OIL); break;
			}
			LogFileText("Load type", sLoadType, "", 0);
			LogFileDouble("Density", density, "t/m^3", 3, 0);
			LogFileDouble("Filling height, Ztop", tlcTop, "m", 3, 0);
			// The dynamic block is gated by loadcase, not by the condition of the load itself.
			if (GetCSISLoadConditionIsDynamic(loadcase))
			{
				LogFileText("Compartment centre of gravity", "", "", 0);
				LogFileText("   COG X", mToFrameNo(ax), "", 0);
				LogFileDouble("   COG Y", ay, "m", 3, 0);
				LogFileDouble("   COG Z", az, "m", 3, 0);
				LogFileText("Accelerations in COG of compartment", "", "", 0);
				LogFileDouble("   ax", axLoad, "m/s^2", 4, 0);
				LogFileDouble("   ay", ayLoad, "m/s^2", 4, 0);
				LogFileDouble("   az", azLoad, "m/s^2", 4, 0);
				if (errorDescription != "")
				{
					LogFileNewLine(1);
					LogFileText(errorDescription, 1);
				}
				LogFileText("Reference point for calculation of dynamic pressure", 0);
				LogFileText("   x0", mToFrameNo(referencePoint.x), "", 0);
				LogFileDouble("   y0", referencePoint.y, "m", 3, 0);
				LogFileDouble("   z0", referencePoint.z, "m", 3, 0);
				LogFileDouble("Heading correction factor, fBeta", headingCorrectionFactor, "", 1, 0);
				// Tank dimensions and angles are logged only for double bottom tanks and cargo
				// holds, even though the ullage factors may use them for other tank types.
				if (CSRType == CSRCompartmentTypeEnum.DoubleBottomTank || CSRType == CSRCompartmentTypeEnum.CargoHold)
				{
					LogFileDouble("Tank lenght at top of tank, lfs", lfs, "m", 3, 0);
					LogFileDouble("Tank breadth at top of tank, bfs", bfs, "m", 3, 0);
					LogFileDouble("Pitch angle", pitchAmplitude, "deg", 1, 0);
					LogFileDouble("Roll angle", rollAmplitude, "deg", 1, 0);
				}
			}
		}

		// Xml commands for all flooded compartments

		private void CreateXmlFloodedLiquidLoad(CCompLoad csisCompLoad, 
		                                        CLoadCondition csisLoadCondition,
		                                        CompartmentType xmlCompartment,
		                                        string compartmentName
			)
		{
			// These wrappers supply the density, load type, mid waterline (TlcMid) and heel angle
			// used in the flooded pressure function.
			GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition l = new GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition(csisLoadCondition, ShipHM);
			GALDALOR.Nauticus.Hull.Model.DNVRV5CompartmentLoad cl = new GALDALOR.Nauticus.Hull.Model.DNVRV5CompartmentLoad(csisCompLoad);
			CompartmentLoadType xmlCL = AppendAndReturnXmlCompartmentLoad(xmlCompartment);
			LiquidCargoLoadType lcl = AppendAndReturnXmlLiquidCargoLoad(xmlCL, ((GALDALOR.Nauticus.Hull.Model.CompartmentLoad)cl).Density, ((GALDALOR.Nauticus.Hull.Model.CompartmentLoad)cl).LoadType);
			LoadFunctionType zeroPress = lcl.NormalPressure.Append(); //only normal pressure on rules load?
	
			// zfd is used only in the log. It falls back to TlcMid when Dll is zero or negative.
			double zfd = ShipHM.MainDimensions.Dll;
			if(ShipHM.MainDimensions.Dll <= 0)
			{
				//not loaded yet
				zfd = ((GALDALOR.Nauticus.Hull.Model.LoadingCondition)l).TlcMid;
			}

			// As in the fatigue method, y and z are shifted by the XML position of the global
			// origin when it is above 1e-6. Here the default invariant number format is used.
			double yRefPointInXML = YGlobalToXmlInMeter(0.0);
			string yPos = "y";
			if (Math.Abs(yRefPointInXML) > 1.0E-06)
			{
				yPos = "(y - " + yRefPointInXML.ToString(CultureInfo.InvariantCulture) + " m)";
			}
			double zRefPointInXML = ZGlobalToXmlInMeter(0.0);
			string zPos = "z";
			if (Math.Abs(zRefPointInXML) > 1.0E-06)
			{
				zPos = "(z - " + zRefPointInXML.ToString(CultureInfo.InvariantCulture) + " m)";
			}
		
			string JS = "";
			JS += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1:\n";
			JS += "g = " + Gravity.ToString(CultureInfo.InvariantCulture) + " m/s2;\n";
			JS += "// Density of seawater according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1:\n";
			JS += "rho = " + (((GALDALOR.Nauticus.Hull.Model.CompartmentLoad)cl).Density*1000).ToString(CultureInfo.InvariantCulture) + " kg/m3;\n";
			JS += "// Z coordinate of the deepest equilibrium waterline at center-line in the damaged condition, as defined for the applicable LC in Nauticus Hull FE manager , according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.7]:\n";
			// Z_dam is the waterline level in the damaged condition, and the pressure head is
			// measured from it.
			JS += "Z_dam = " + ((GALDALOR.Nauticus.Hull.Model.LoadingCondition)l).TlcMid.ToString(CultureInfo.InvariantCulture) + " m;\n";
			// A non-zero heel rotates the head. Example: heel 10°, y = 5, Z_dam = 12, z = 2 gives
			// -5·sin10° + 10·cos10° ≈ 8.98 m; with no heel the head is simply Z_dam - z.
			if (Math.Abs(l.HeelAngle) > 0)
			{
				JS += "// Heel angle, in degrees, between the deepest equilibrium waterline at center-line in the damaged condition and the base line, as defined for the applicable LC in Nauticus Hull FE manager, according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.7]:\n";
				JS += "A_dam = " + l.HeelAngle.ToString(CultureInfo.InvariantCulture) + ";\n";
				JS += "// Heel angle in radians:\n";
				JS += "A_rad = A_dam * Math.PI / 180.0;\n";
				JS += "//Pressure height height in flooded condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.7]:\n";
				JS += "h_fs = -(" + yPos + ")*Math.sin(A_rad) + (Z_dam - " + zPos + ")*Math.cos(A_rad);\n";
			} else {
				JS += "//Pressure height height in flooded condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.7]:\n";
				JS += "h_fs = Z_dam - " + zPos + ";\n";
			}
			JS += "// Internal pressure in flooded condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.7]:\n";
			// The pressure is clamped to zero above the damaged waterline, where h_fs is negative.
			JS += "Pls = rho * g * h_fs;\n";
			JS += "if( Pls < 0.0 MPa)\n";
			JS += "   return 0.0 MPa;\n";
			JS += "else\n";
			JS += "   return Pls;\n";
			// Storage follows the same pattern as the fatigue method: base64 in CDATA, then a
			// readable copy as an XML comment on the liquid cargo load.
			string base64Encoded = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JS));
			JSPressureFunctionType jSF = zeroPress.JSFunction.Append();
			XmlDocument doc = ((Altova.Xml.TypeBase)zeroPress).Node.OwnerDocument;
			XmlCDataSection cdata = doc.CreateCDataSection(base64Encoded);
			((Altova.Xml.TypeBase)jSF).Node.AppendChild(cdata);
			jSF.Encoding.Value = "base64";

			//testing - clear text insert
			JS = "// ++++++ Compartment " + compartmentName + ":begin of JS function for flooded liquid pressure for strength assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1] ++++++ \n" + JS;
			JS += "// ++++++ Compartment " + compartmentName + ":end of JS function for flooded liquid pressure for strength assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1] ++++++ \n";
			XmlComment opComment = doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + JS);
			((Altova.Xml.TypeBase)lcl).Node.AppendChild(opComment);

			SetXmlReferencePointToOriginForJavaScriptLoads(lcl);

			// Create log file data

			LogFileNewLine(2);
			LogFileHeader2("Compartment flooding load", 1);
			LogFileText("Compartment", compartmentName, "", 0);
			LogFileText("Load type", GALDALOR.Nauticus.Hull.CsisModel.CompLoadType.ShortText(GALDALOR.Nauticus.Hull.CsisModel.CompLoadTypeEnum.Flooded), "", 0);
			LogFileDouble("Density", ((GALDALOR.Nauticus.Hull.Model.CompartmentLoad)cl).Density, "t/m^3", 3, 0);
			LogFileDouble("Filling height, Z_dam", ((GALDALOR.Nauticus.Hull.Model.LoadingCondition)l).TlcMid, "m", 3, 0);
			LogFileDouble("Freeboard height, Z_fd", zfd, "m", 3, 0);
			LogFileDouble("Heel angle, in degrees", l.HeelAngle, "deg", 3, 0);
		}
	}
}
