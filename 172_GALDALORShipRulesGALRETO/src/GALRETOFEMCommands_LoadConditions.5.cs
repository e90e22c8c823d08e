/*
 * Builds internal compartment pressure loads for a finite element model in two output forms: XML
 * compartment-load entries and Patran session-file fields. On the XML side, a vapour pressure is
 * checked against a threshold that depends on ship type, then stored as a small base64-encoded
 * JavaScript function. Plates at the top of a compartment can also get zeroed pressure overrides.
 * On the Patran side, CreatePatranLiquidLoad sends fatigue scenarios to a 3D table field, static
 * flooded gas-carrier loads to a heel-based linear field, and all other cases to a linear field
 * built from scenario, valve settings and accelerations. Each Patran path writes a header, a named
 * field and then plate pressures, in that order. A dry bulk cargo load can be added to the
 * in-memory model when the compartment has no loads in the load case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Altova.Xml;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GRAPI;
using CompartmentType = GRAPI.CompartmentType;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Appends a liquid-cargo load to xmlCompartment whose normal pressure is a constant vapour
        /// pressure, the compartment's pressure valve setting. The function body is stored
        /// base64-encoded in a CDATA section, and a readable copy is added as an XML comment.
        /// isForFatigue only changes the wording of the marker lines in that comment; the pressure
        /// value is the same for both cases.
        /// </summary>
        private void CreateXmlVapourLoad(CompAndLoadsDS.CCompLoad csisCompLoad, CompAndLoadsDS.CLoadCondition csisLoadCondition, CompartmentType xmlCompartment, string compartmentName, Boolean isForFatigue)
        {
            // Starts at 0.0 and is replaced by the valve setting read from csisCompLoad before any
            // check or output uses it.
            double specPpv        = 0.0;
            string csrPvpReqirment = ""; 
            string fatigueOrStrength = "";
            if (isForFatigue)
            {
                fatigueOrStrength = "fatigue assessment";
            }
            else
            {
                fatigueOrStrength = "strength assessment";
            }
            // Whatever this returns is used unchanged as P_pv, including zero or a negative value;
            // the checks below only log a warning.
            specPpv = GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
            // The gas-carrier branch needs all three conditions: the ship's membrane gas tanker
            // flag is set, and the load condition has a collision longitudinal acceleration factor
            // that is not null and not zero. A null ship or ship data counts as false through the
            // null-conditional and ?? false.
            if ((_csisShip?.ShipData?.IsGasTanker_Membrane ?? false) && !csisLoadCondition.IsmCollisionLongitudinalAccelerationFactorNull() && (Math.Abs(csisLoadCondition.mCollisionLongitudinalAccelerationFactor)>0))
            {
                // Gas carrier ship type
                csrPvpReqirment = "MELVENIX-CG-0136, Sec.5 [3.3] Table 1";
                // The threshold here is 10 kN/m2, against 25 in the other branch. For example, a
                // setting of 15 warns only when the ship is not treated as a gas carrier.
                if (specPpv < 10)
                {
                    LogFileText("Warning: vapour pressure is below assumed value of P0_normal, Please see "+csrPvpReqirment+". Ppv specified ", specPpv.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
                }
            }
            else
            {
                // Other ship types
                csrPvpReqirment = "MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.6 [1.2.3]";
                if (specPpv < 25)
                {
                    LogFileText("Warning: vapour pressure might be below rule value, Please see " + csrPvpReqirment + " and specific rules for ship type. Ppv specified ", specPpv.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
                }
            }

            // Create xml stuff
            var compartmentLoad = new DNVRV5CompartmentLoad(csisCompLoad);
            // The XML chain is built in this order: compartment load, liquid cargo load (with
            // density and load type from the wrapper), normal pressure, JS function. Each Append
            // adds a child to the one before it.
            var compartmentLoadType = AppendAndReturnXmlCompartmentLoad(xmlCompartment);
            var compLoadLiquid = AppendAndReturnXmlLiquidCargoLoad(compartmentLoadType, compartmentLoad.Density, compartmentLoad.LoadType);
            var newNormalPressure = compLoadLiquid.NormalPressure.Append();

            string JSFunctionString = "";
            JSFunctionString += "// Design overpressure according to " + csrPvpReqirment + ":\n";
            // Uses InvariantCulture so the number is written with a dot decimal separator whatever
            // the machine locale. The log messages use CurrentCulture and may show a comma
            // instead.
            JSFunctionString += "P_pv = " + specPpv.ToString(CultureInfo.InvariantCulture) + " kN/m2;\n";
            JSFunctionString += "return P_pv;\n";
            // The script is encoded as UTF-8 and then base64. The encoded text holds only the
            // three script lines. The begin and end markers are added later, so they appear only
            // in the readable comment.
            string base64String = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(JSFunctionString));

            var newPressureFunction = newNormalPressure.JSFunction.Append();

            // The CDATA node must be created by the document that owns the pressure node, so the
            // owner document is taken from newNormalPressure rather than a new XmlDocument.
            XmlDocument Doc = newNormalPressure.Node.OwnerDocument;
            XmlCDataSection baseCdataSection = Doc.CreateCDataSection(base64String);
            newPressureFunction.Node.AppendChild(baseCdataSection);
            // Marks the CDATA content as base64 so it is not read as plain script text.
            newPressureFunction.Encoding.Value = "base64";

            // JSFunctionString is reused here. The markers wrap the same three lines that were
            // encoded, which makes the XML comment match the encoded payload.
            JSFunctionString = "// ++++++ Compartment " + compartmentName + ":begin of JS function for vapour pressure for " + fatigueOrStrength + " according to " + csrPvpReqirment + " ++++++ \n" + JSFunctionString;
            JSFunctionString += "// ++++++ Compartment " + compartmentName + ":end of JS function for vapour pressure for " + fatigueOrStrength + " according to " + csrPvpReqirment + " ++++++ \n";
            // The comment is added to the liquid-load node, not to the function node, so it sits
            // after the whole liquid load element.
            var comment = Doc.CreateComment(" This is readable text for the base64 Java script function above: \n" + JSFunctionString );
            compLoadLiquid.Node.AppendChild(comment);

            // The pressure function returns a constant, so moving its reference point to the
            // origin does not change its value.
            SetXmlReferencePointToOriginForJavaScriptLoads(compLoadLiquid);

            // Log
            LogFileNewLine(2);
            LogFileHeader2("Compartment Vapour load", 1);  
            LogFileText("Compartment", compartmentName);
            LogFileText("Load type", CompLoadType.ShortText(CompLoadTypeEnum.Vapour));
            // The same value is logged as kPa here; kN/m2 and kPa are the same unit.
            LogFileDouble("Vapour pressure", specPpv, "kPa", 3, 0);
        }

        /// <summary>
        /// Adds a zero-pressure plate load for each bounding plate that lies at the compartment's
        /// top z level and is close to horizontal. These overrides take away the cargo pressure
        /// there. If either argument is null, nothing is added.
        /// </summary>
        private void ExcludePressureLoadsAtHatchCovers(CompartmentType xmlComp, LiquidCargoLoadType lcl)
        {
            if (xmlComp == null) return;
            if (lcl == null) return;

            // find top of compartment
            Vector pMin = new Vector();
            Vector pMax = new Vector();
            // Only pMax.z is used below, as the height of the compartment top.
            CompCmd.GetXMLCompartmentBoundingBox(xmlComp, pMin, pMax);

            // list all plates of compartment
            List<GRAPI.PlatesType> plates = new List<PlatesType>();
            // The bounding plates are read from the XML compartment, not from the in-memory model.
            FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(xmlComp, plates);

            // The vertical unit vector serves as the reference for the tilt check on each plate
            // normal.
            Vector refVect = new Vector(0.0, 0.0, 1.0);

            // for each horizontal plate at top of compartment
            foreach (PlatesType p in plates)
            {
                // The tolerance is 0.1 in model length units. For example, with a top at z 24.0, a
                // plate at 23.95 passes and a plate at 23.8 does not.
                if (Math.Abs(PlateCmd.GetXMLPlateNormalVectorSP(p).z - pMax.z) < 0.1)
                {
                    // if normal points up, then exclude pressure
                    double x = PlateCmd.GetXMLPlateNormalVector(p).angle(refVect);
                    // Folding angles above 90 degrees treats an upward and a downward normal
                    // alike. A normal at 178 degrees becomes 2 degrees and passes the 5-degree
                    // test below.
                    if (x > 90)
                        x = 180 - x;

                    // Only plates within 5 degrees of horizontal get the override. Sloped plates
                    // at the same height keep their pressure.
                    if (x < 5)
                    {
                        var x2 = lcl.PlateLoad.Append();
                        x2.PlateID.Value = FEMCommands_Plates.GetXMLPlateID(p);
                        var x3 = x2.NormalPressure.Append();
                        // Setting all four coefficients K1 to K4 to zero makes the pressure zero
                        // everywhere on that plate.
                        x3.K1.Value = 0.0;
                        x3.K2.Value = 0.0;
                        x3.K3.Value = 0.0;
                        x3.K4.Value = 0.0;
                    }
                }
            }
        }

        /// <summary>
        /// Create a Patran PCL field for compartment load contents and pressure
        /// Add load data to the loaddata
        /// </summary>
        /// <param name="sessionFile">The file to write into</param>
        /// <param name="csisCompLoad">The compartment load to consider</param>
        /// <param name="csisLoadCondition">The load condition the compartment load belongs to</param>
        private void CreatePatranLiquidLoad(StreamWriter sessionFile, CompAndLoadsDS.CCompLoad csisCompLoad, CompAndLoadsDS.CLoadCondition csisLoadCondition)
        {
            // Get the GDM compartment of this load
            CompAndLoadsDS.CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
            // Returns without writing anything to the session file when the compartment is not
            // valid, so the file gets no header and no field for this load.
            if (!IsCsisCompartmentValid(csisComp))
            {
                return;
            }

            // The loading condition wrapper supplies the name used in field and load names, the
            // collision type and factor, and the heel angle.
            DNVRV5LoadingCondition LoadingCondition = new DNVRV5LoadingCondition(csisLoadCondition, ShipHM);

            // Differ between full and static loads
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            // The branches below are tried in order. A fatigue scenario wins even for a flooded
            // gas-carrier load. The flooded gas-carrier path is taken only for non-dynamic
            // conditions.
            CompLoadTypeEnum compLoadType = (CompLoadTypeEnum)GetCSISCompartmentLoadType(csisCompLoad);
            double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            if (loadScenario == HSRLoadScenarioEnum.Fatigue)
            {
                CreatePatranFatigueLiquidLoad(sessionFile, csisCompLoad, csisComp, csisLoadCondition);
            }
            else if (GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition) == false && compLoadType == CompLoadTypeEnum.GasCarrierFlooded)
            {
                CreatePatranFloodedLiquidLoadForGasCarrier(sessionFile, csisCompLoad, csisComp, csisLoadCondition);
            }
            else
            {
                Vector tempCompBBMin = new Vector();
                Vector tempCompBBMax = new Vector();
                // The bounding box is used only to place the reference point for bulk loads.
                FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, tempCompBBMin, tempCompBBMax);
                CSRCompartmentTypeEnum compCSRtype = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
                DNVRV5CompartmentData CompartmentData = new DNVRV5CompartmentData(ShipHM, csisComp, false);
                // Vapour load
                double specPvp = 0.0;
                // specPvp keeps its value of 0.0 unless the compartment has a pressure valve that
                // is both applicable and enabled. This affects the Vapour override further down.
                if (CompartmentData.IsPressureValveApplicable && CompartmentData.IsPressureValveEnabled)
                {
                    specPvp = GetCSISCompartmentLoadPressureValveSettingS(csisCompLoad);
                    // The warnings are logged only when the valve setting or the density is
                    // positive. An empty compartment with no valve setting gives no warning.
                    if (specPvp > 0 || density > 0)
                    {
                        // The same three-part gas-carrier condition as in CreateXmlVapourLoad,
                        // with thresholds of 10 and 25 kN/m2.
                        if ((_csisShip?.ShipData?.IsGasTanker_Membrane ?? false) && !csisLoadCondition.IsmCollisionLongitudinalAccelerationFactorNull() && (Math.Abs(csisLoadCondition.mCollisionLongitudinalAccelerationFactor) > 0))
                        {
                            if (specPvp < 10)
                            {
                                LogFileText("Warning: vapour pressure is below assumed value of P0_normal, Please see OBBEBEX-CG-0136, Sec.5 [3.3] Table 1. Ppv specified ", specPvp.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
                            }
                        }
                        else
                        {
                            if (specPvp < 25)
                            {
                                LogFileText("Warning: vapour pressure might be below rule value, Please see Pt.3 Ch.4, Sec.6 [1.2.3] and specific rules for ship type. Ppv specified ", specPvp.ToString(CultureInfo.CurrentCulture), "kN/m2", 1);
                            }
                        }
                    }
                }
                // p0 is the fallback constant pressure in static scenarios, for compartments with
                // no active pressure valve.
                double p0 = GetP0(CompartmentData);
                double densityFactor = GetCSISCompartmentLoadDensityFactor(csisCompLoad);
                double OPressure = CompartmentData.OverpumpingPressure;
                double fillingHeight = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
                // The ullage is the head from the filling height up to the top of the air pipe,
                // never negative. For example, an air pipe top at 25 with filling at 22 gives 3;
                // filling at 26 gives 0.
                double ullageHeight = Math.Max(CompartmentData.TopOfAirPipe - fillingHeight, 0.0);

                double zST = 0.0;
                // These are the coefficients of the linear pressure field. Index 1 is scaled by
                // aX, index 2 by aY, index 3 by gravity and aZ, and index 4 holds the constant
                // pressure term. Index 0 is left at zero in this method. A scenario not listed in
                // the switch leaves all five values at zero before the later additions.
                double[] bsaval = new double[5];
                switch (loadScenario)
                {
                    // For the static scenarios listed here, the vertical gradient is the plain
                    // hydrostatic density * Gravity. The constant term is the valve setting when
                    // the valve is active, and p0 otherwise.
                    case HSRLoadScenarioEnum.Harbour_S:
                    case HSRLoadScenarioEnum.Flooding_S:
                    case HSRLoadScenarioEnum.SpecialOperation_S:
                        if (CompartmentData.IsPressureValveApplicable && CompartmentData.IsPressureValveEnabled)
                        {
                            bsaval[3] = density * Gravity;
                            bsaval[4] = specPvp;
                        }
                        else
                        {
                            bsaval[3] = density * Gravity;
                            bsaval[4] = p0;
                        }
                        break;
                    // For these scenarios the density factor scales the gradient only when a
                    // pressure valve is active. Without one, the constant term is zero rather than
                    // p0.
                    case HSRLoadScenarioEnum.Seagoing_Ex:  
                    case HSRLoadScenarioEnum.Seagoing_Wb:
                    case HSRLoadScenarioEnum.Harbour_SD:
                    case HSRLoadScenarioEnum.Operating_SD:
                    case HSRLoadScenarioEnum.Survival_SD:
                        if (CompartmentData.IsPressureValveApplicable && CompartmentData.IsPressureValveEnabled)
                        {
                            bsaval[3] = densityFactor * density * Gravity;
                            bsaval[4] = specPvp;
                        }
                        else
                        {
                            bsaval[3] = density * Gravity;
                            bsaval[4] = 0;
                        }
                        break;
                    case HSRLoadScenarioEnum.Overfilling:
                        switch (compCSRtype)
                        {
                            case CSRCompartmentTypeEnum.DoubleBottom:
                            case CSRCompartmentTypeEnum.DoubleSide:
                                bsaval[3] = density * Gravity;
                                // Double bottom and double side tanks get the head of liquid up to
                                // the top of the air pipe, plus the overpumping pressure. For
                                // example, with density 1.0 and an ullage of 3, this is 3 *
                                // Gravity + OPressure.
                                bsaval[4] = density*Gravity*ullageHeight + OPressure;
                                break;
                            default:
                                if (CompartmentData.IsPressureValveApplicable && CompartmentData.IsPressureValveEnabled)
                                {
                                    bsaval[3] = density * Gravity;
                                    bsaval[4] = specPvp;
                                }
                                else
                                {
                                    bsaval[3] = density * Gravity;
                                    bsaval[4] = p0;
                                }
                                break;
                        }
                        break;
                    case HSRLoadScenarioEnum.Testing:
                        // The testing load uses a fixed gradient of 10 and a head from zST down to
                        // the filling height. For example, zST 20 with filling 18 gives a constant
                        // term of 20.
                        zST = GetzST(csisComp, csisCompLoad);
                        bsaval[3] = 10.0;
                        bsaval[4] = 10.0 * (zST - fillingHeight);
                        break;
                }
                // The surface reference defaults to the filling height above the origin in x and
                // y. Bulk loads get a reference point derived from the bounding box instead.
                Vector refPoint = new Vector(0.0, 0.0, fillingHeight);
                if (compLoadType == CompLoadTypeEnum.Bulk)
                {
                    refPoint = DefaultRefPoint(tempCompBBMin, tempCompBBMax, fillingHeight);
                }
                // In dynamic conditions the accelerations are taken at the compartment's centre of
                // gravity. The reference point is moved, and the acceleration terms are added on
                // top of the scenario values set above.
                if (GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition))
                {
                    // The longitudinal and transverse terms are scaled by ullage factors that
                    // depend on the compartment CSR type. The vertical term has no such factor.
                    double ullageFactorLongitudinal = GetUllageFactorLongitudinal(compCSRtype);
                    double ullageFactorTransverse = GetUllageFactorTransverse(compCSRtype);
                    double compXCoGRv = 0.0;
                    double compYCoGRv = 0.0;
                    double compZCoGRv = 0.0;
                    FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref compXCoGRv, ref compYCoGRv, ref compZCoGRv);
                    double aX = 0.0;
                    double aY = 0.0;
                    double aZ = 0.0;
                    GetAccelerationsRuleLoad(csisLoadCondition, compXCoGRv, compYCoGRv, compZCoGRv, ref aX, ref aY, ref aZ);
                    double refX, refY, refZ;
                    CompartmentData.ReferencePoint(aX, aY, aZ, out refX, out refY, out refZ);
                    // The x of the reference point is shifted by Lbp minus L, so it lands in the
                    // model's x frame. z stays at the filling height.
                    refPoint.x = refX + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);
                    refPoint.y = refY;
                    bsaval[1] += densityFactor * ullageFactorLongitudinal * density * aX;
                    bsaval[2] += densityFactor * ullageFactorTransverse * density * aY;
                    bsaval[3] += densityFactor * density * aZ;
                    // For oil cargo tanks and cargo holds, the constant term gets no extra dynamic
                    // head. All other compartment types add aZ times the height from the filling
                    // level to refZ.
                    if (compCSRtype != CSRCompartmentTypeEnum.OilCargoTank && compCSRtype != CSRCompartmentTypeEnum.CargoHold) // Dynamic head in filling height only for non-cargo compartments
                    {
                        bsaval[4] += densityFactor * density * aZ * (refZ - fillingHeight);
                    }
                }
                else if (LoadingCondition.AdditionalLoadingConditionType == AdditionalDesignLoadTypeEnum.Collision)
                {
                    // Collision applies only to non-dynamic conditions. It replaces index 1 with a
                    // longitudinal gradient of the opposite sign to the collision factor, leaving
                    // index 3 and index 4 as the scenario set them.
                    bsaval[1] = -density * LoadingCondition.CollisionLongitudinalAccelerationFactor * Gravity;
                }
                else if (Math.Abs(LoadingCondition.HeelAngle) > 0)
                {
                    // Heel is given in degrees and converted to radians. A heel of 30 degrees
                    // gives 0.5 * density * Gravity on index 2. This applies only when the
                    // condition is neither dynamic nor a collision case.
                    bsaval[2] = density * Math.Sin(LoadingCondition.HeelAngle * Math.PI / 180.0) * Gravity;
                }

                // A vapour load has no gradient. All directional terms are cleared and only the
                // valve setting remains, which is 0 when no valve is active.
                if (compLoadType == CompLoadTypeEnum.Vapour)
                {
                    // Overrule value from previous calculations
                    bsaval[1] = 0;
                    bsaval[2] = 0;
                    bsaval[3] = 0;
                    bsaval[4] = specPvp;
                }

                sessionFile.WriteLine("");
                WritePatranRegionCommentLine(sessionFile);
                sessionFile.WriteLine("$ Internal load for compartment " + CompartmentData.Name);
                WritePatranRegionCommentLine(sessionFile);

                // Create PCL function
                string PfieldName = CreatePatranPressureFieldName(LoadingCondition.Name, CompartmentData.Name);
                WriteLinearPclFieldToPatran(sessionFile, PfieldName, bsaval, refPoint);

                // Create pressure to all plates in compartment
                WritePatranPressureLoad(sessionFile, LoadingCondition.Name, CompartmentData.Name);
            }
        }

        /// <summary>
        /// Writes a fatigue pressure field as a 3D table of points over the compartment's bounding
        /// box, plus margins and added levels. The pressures at those points come from
        /// CalculateFatigueInternalLiquidPressure. The density factor is not applied. Negative
        /// values are clipped to zero before writing.
        /// </summary>
        private void CreatePatranFatigueLiquidLoad(StreamWriter sessionFile, CompAndLoadsDS.CCompLoad csisCompLoad, CompAndLoadsDS.CCompartment csisComp, CompAndLoadsDS.CLoadCondition csisLoadCondition)
        {
            if (csisCompLoad == null) return;
            if (csisComp == null) return;

            DNVRV5CompartmentData Comp = new DNVRV5CompartmentData(ShipHM, csisComp, false);
            DNVRV5LoadingCondition LoadingCondition = new DNVRV5LoadingCondition(csisLoadCondition, ShipHM);
            CSRCompartmentTypeEnum compCSRtype = (CSRCompartmentTypeEnum)FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);

            Vector compBBMin = new Vector();
            Vector compBBMax = new Vector();
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, compBBMin, compBBMax);
            double compXCoGRv = 0.0;
            double compYCoGRv = 0.0;
            double compZCoGRv = 0.0;
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref compXCoGRv, ref compYCoGRv, ref compZCoGRv);
            double aX = 0.0;
            double aY = 0.0;
            double aZ = 0.0;
            GetAccelerationsRuleLoad(csisLoadCondition, compXCoGRv, compYCoGRv, compZCoGRv,
                                     ref aX, ref aY, ref aZ);
            double pitchAmplitude = GetPitchAmplitude();
            double rollAmplitude = GetRollAmplitude();
            double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            // densityFactor is not considered for fatigue
            double fillingHeight = GetCSISCompartmentLoadFillingHeight(csisCompLoad);
            // The top breadth and length of the tank are used as lever arms for the roll and pitch
            // terms below, and are passed on to the pressure calculation.
            double tcompWidth = CompCmd.GetCompartmentTankTopBreadth(csisComp, null, 15);
            double tcompLength = CompCmd.GetCompartmentTankTopLength(csisComp, null, 10);

            Vector refPoint = new Vector(0.0, 0.0, fillingHeight);
            double refX, refY, refZ;
            Comp.ReferencePoint(aX, aY, aZ, out refX, out refY, out refZ);
            // Unlike the linear path, z is also set to refZ here, so all vertical terms measure
            // from the acceleration-dependent reference point.
            refPoint.x = refX + (ShipHM.MainDimensions.Lbp - ShipHM.MainDimensions.L);
            refPoint.y = refY;
            refPoint.z = refZ;

            // Compute combined amplitude of the peak and valley of the dynamic pressure. Patran uses complex linear 
            // combination when computing stresses. At least one point in the table must be zero for complex processing to work correctly.

            // For fatigue, table points at the tank boundaries and quarter points. Include zero crossing.

            List<double> locX = new List<double>();
            // Each axis gets points 0.1 beyond both box faces, both faces and the three quarter
            // points. A box from 0 to 8 in x gives -0.1, 0, 2, 4, 6, 8 and 8.1.
            locX.Add(compBBMin.x - 0.1);
            locX.Add(compBBMin.x);
            locX.Add(compBBMax.x);
            locX.Add(compBBMax.x + 0.1);
            for (int ii = 1; ii < 4; ii++)
            {
                locX.Add(compBBMin.x + ii * 1.0 * (compBBMax.x - compBBMin.x) / 4.0);
            }

            // The list is run through DoubleListSort and then DoubleListDeleteIdentical with a
            // 0.001 tolerance before it is used as a table axis. The same is done for locY and
            // locZ.
            DoubleListSort(true, locX);
            DoubleListDeleteIdentical(0.001, locX);

            List<double> locY = new List<double>();
            locY.Add(compBBMin.y - 0.1);
            locY.Add(compBBMin.y);
            locY.Add(compBBMax.y);
            locY.Add(compBBMax.y + 0.1);
            for (int ii = 1; ii < 4; ii++)
            {
                locY.Add(compBBMin.y + ii * 1.0 * (compBBMax.y - compBBMin.y) / 4.0);
            }

            DoubleListSort(true, locY);
            DoubleListDeleteIdentical(0.001, locY);

            List<double> locZ = new List<double>();
            locZ.Add(compBBMin.z - 0.1);
            locZ.Add(compBBMin.z);
            locZ.Add(compBBMax.z);
            locZ.Add(compBBMax.z + 0.1);

            // TSWE lies below the reference point by half the tank length times the pitch
            // amplitude in radians. With a length of 20 and a pitch of 5 degrees, that is about
            // 0.873. It is added only if strictly inside the box in z.
            if (Math.Abs(pitchAmplitude) > 0.0)
            {
                double TSWE = refPoint.z - 0.5 * tcompLength * pitchAmplitude * Math.PI / 180.0;
                if (TSWE > compBBMin.z && TSWE < compBBMax.z)
                {
                    locZ.Add(TSWE);
                }
            }

            // TVHS is the roll equivalent of TSWE: half the tank top breadth times the roll
            // amplitude in radians, added only when strictly between the box bottom and top.
            if (Math.Abs(rollAmplitude) > 0.0)
            {
                double TVHS = refPoint.z - 0.5 * tcompWidth * rollAmplitude * Math.PI / 180.0;
                if (TVHS > compBBMin.z && TVHS < compBBMax.z)
                {
                    locZ.Add(TVHS);
                }
            }

            for (int ii = 1; ii < 4; ii++)
            {
                locZ.Add(compBBMin.z + ii * 1.0 * (compBBMax.z - compBBMin.z) / 4.0);
            }

            DoubleListSort(true, locZ);
            DoubleListDeleteIdentical(0.001, locZ);

            // Fatigue zero crossing: loop through all X and Y coordinates and the list of Z coordinates,
            // find points where the pressure crosses zero and add them to the Z coordinates.
            List<double> toapPts = new List<double>();

            // Each pair of adjacent z levels is checked at every (x, y) pair. The loop stops one
            // short of the end because it reads locZ[kk + 1].
            for (int ii = 0; ii < locX.Count; ii++)
            {
                double xx = locX[ii];
                for (int jj = 0; jj < locY.Count; jj++)
                {
                    double yy = locY[jj];
                    for (int kk = 0; kk < locZ.Count - 1; kk++)
                    {
                        double zz = locZ[kk];
                        double zzn = locZ[kk + 1];
                        double load1 = 0.0;
                        double load2 = 0.0;
                        CalculateFatigueInternalLiquidPressure(compCSRtype,
                                                               density, refPoint, fillingHeight,
                                                               tcompLength, tcompWidth,
                                                               pitchAmplitude, rollAmplitude,
                                                               aX, aY, aZ,
                                                               xx, yy, zz,
                                                               ref load1, ref load2);
                        // The pressure at a point is the sum of the two values returned by the
                        // calculation. The same sum is used when building the table further down.
                        double dynload1 = load1 + load2;
                        double load3 = 0.0;
                        double load4 = 0.0;
                        CalculateFatigueInternalLiquidPressure(compCSRtype,
                                                               density, refPoint, fillingHeight,
                                                               tcompLength, tcompWidth,
                                                               pitchAmplitude, rollAmplitude,
                                                               aX, aY, aZ,
                                                               xx, yy, zzn,
                                                               ref load3, ref load4);
                        double dynload2 = load3 + load4;
                        // Only crossings from positive to negative going upward are recorded. A
                        // crossing the other way, or one that touches exactly zero, adds no point.
                        if ((dynload1 > 0.0) && (dynload2 < 0.0))
                        {
                            // This interpolates linearly for the zero crossing. For example, zz 1
                            // with a pressure of 4 and zzn 4 with -2 gives 1 + 4 / (6 / 3) = 3.
                            double newpnt = zz + dynload1 / ((dynload1 - dynload2) / (zzn - zz));
                            toapPts.Add(newpnt);
                        }
                    }
                }
            }
            // The crossing points come from every (x, y) column, so locZ can grow a lot. After the
            // merge it is put through DoubleListSort and DoubleListDeleteIdentical again with the
            // same 0.001 tolerance.
            locZ.AddRange(toapPts);
            DoubleListSort(true, locZ);
            DoubleListDeleteIdentical(0.001, locZ);

            // Calculate loads
            List<double> loadX = new List<double>();
            // The values are stored with x outermost, y in the middle and z innermost. The count
            // is locX.Count * locY.Count * locZ.Count, for example 7 * 7 * 9 = 441.
            for (int ii = 0; ii < locX.Count; ii++)
            {
                double xx = locX[ii];
                for (int jj = 0; jj < locY.Count; jj++)
                {
                    double yy = locY[jj];
                    for (int kk = 0; kk < locZ.Count; kk++)
                    {
                        double zz = locZ[kk];
                        double load1 = 0.0;
                        double load2 = 0.0;
                        CalculateFatigueInternalLiquidPressure(compCSRtype,
                                                               density, refPoint, fillingHeight,
                                                               tcompLength, tcompWidth,
                                                               pitchAmplitude, rollAmplitude,
                                                               aX, aY, aZ,
                                                               xx, yy, zz,
                                                               ref load1, ref load2);
                        // Negative pressures are clipped to zero, so points above the zero
                        // crossing get no suction.
                        double dynload = Math.Max(load1 + load2, 0.0);
                        loadX.Add(dynload);
                    }
                }
            }

            // Create Patran file
            sessionFile.WriteLine("");
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Internal load for compartment " + Comp.Name);
            WritePatranRegionCommentLine(sessionFile);

            // Create PCL function
            string PfieldName = CreatePatranPressureFieldName(LoadingCondition.Name, Comp.Name);
            Write3DTableFieldToPatran(sessionFile, PfieldName, locX, locY, locZ, loadX);

            // Create pressure to all plates in compartment
            WritePatranPressureLoad(sessionFile, LoadingCondition.Name, Comp.Name);
        }

        /// <summary>
        /// Writes a linear field for a static flooded gas-carrier compartment that uses only the
        /// heel angle. The reference point is at the loading condition's TlcMid above the origin,
        /// and there is no constant pressure term.
        /// </summary>
        private void CreatePatranFloodedLiquidLoadForGasCarrier(StreamWriter sessionFile, CompAndLoadsDS.CCompLoad csisCompLoad, CompAndLoadsDS.CCompartment csisComp, CompAndLoadsDS.CLoadCondition csisLoadCondition)
        {
            DNVRV5LoadingCondition LoadingCondition = new DNVRV5LoadingCondition(csisLoadCondition, ShipHM);
            DNVRV5CompartmentLoad CompartmentLoad = new DNVRV5CompartmentLoad(csisCompLoad);
            DNVRV5CompartmentData CompartmentData = new DNVRV5CompartmentData(ShipHM, csisComp, false);

            Vector refPoint = new Vector(0.0, 0.0, LoadingCondition.TlcMid);
            // Heel is converted from degrees to radians. At zero heel, index 2 is 0 and index 3 is
            // the full density * Gravity.
            double heelAngleRad =  LoadingCondition.HeelAngle* Math.PI / 180.0;

            // lroll = density*cos(heel)*g
            // lsway = density*sin(heel)*g
            double[] bsaval = { 0.0, 0.0, CompartmentLoad.Density * Gravity * Math.Sin(heelAngleRad), 
                                CompartmentLoad.Density * Gravity * Math.Cos(heelAngleRad), 0.0 };

            sessionFile.WriteLine("");
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Internal load for compartment " + CompartmentData.Name);
            WritePatranRegionCommentLine(sessionFile);

            // Create PCL function
            string PfieldName = CreatePatranPressureFieldName(LoadingCondition.Name, CompartmentData.Name);
            WriteLinearPclFieldToPatran(sessionFile, PfieldName, bsaval, refPoint);

            // Create pressure to all plates in compartment
            WritePatranPressureLoad(sessionFile, LoadingCondition.Name, CompartmentData.Name);
        }

        /// <summary>
        /// Create a new cargo load condition for a dry bulk carrier
        /// </summary>
        /// <param name="csisLC">The load case to apply the load to</param>
        /// <param name="csisComp">The cargo hold</param>
        /// <param name="cargoHoldContent">Type of cargo to load</param>
        /// <param name="cargoMass">The mass of the cargo</param>
        /// <param name="cargoDensity">The density of the cargo</param>
        /// <param name="angleOfRepose">The angle of repose [rad]</param>
        /// <returns>The new created bulk dry cargo load, or null if the compartment already has loads in the load case</returns>
        public CompAndLoadsDS.CCompLoad CreateCSISDryCargoLoad(CompAndLoadsDS.CLoadCondition csisLC, CompAndLoadsDS.CCompartment csisComp, CompLoadTypeEnum cargoHoldContent, double cargoMass, double cargoDensity, double angleOfRepose)
        {
            if (csisComp == null) return null;
            if (csisLC == null) return null;

            GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoad csisCompLoad = null;
            List<CompAndLoadsDS.CCompLoad> lcCompLoads = new List<CompAndLoadsDS.CCompLoad>();
            GetCompartmentLoads(csisLC, csisComp, lcCompLoads);
            if (lcCompLoads.Count <= 0)
            {
                // The angle of repose is rounded to three decimals, with midpoint values rounded
                // away from zero, so 0.6125 becomes 0.613. The new load gets a fresh Guid and is
                // linked to the load condition and compartment by their C_OID values.
                csisCompLoad = csisCompAndLoadsDSF.CreateDryCargoCompLoad(_csisCompAndLoadsDS, Guid.NewGuid(),
                                                                          new Guid(csisLC.C_OID),
                                                                          new Guid(csisComp.C_OID),
                                                                          (int)cargoHoldContent, cargoMass, cargoDensity,
                                                                          System.Math.Round(angleOfRepose, 3, MidpointRounding.AwayFromZero));

                // Only the first attribute row is filled in. If the new load has no attribute
                // rows, it is returned without these defaults.
                var attrs = csisCompLoad.GetCCompLoadAttrRows();
                if (attrs != null && attrs.Length > 0)
                {
                    CSRCompartmentTypeEnum compCSRtype = (CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);
                    // The static overpressure and the pressure valve setting are set to zero. With
                    // a zero valve setting, a later linear field for this load gets 0 wherever
                    // specPvp would be used.
                    attrs[0].mStaticOverpressureSD = 0.0;
                    attrs[0].mPressureValveSettingS = 0.0;
                    // The density factor depends on the compartment CSR type, the cargo content,
                    // the seawater density and the ship.
                    attrs[0].mDensityFactor = GetDensityFactor(compCSRtype, cargoHoldContent, _rho_seawater, ShipHM);
                    attrs[0].mFillingHeightTopOfHatch = DefaultFemBulkCompartmentLoadFillingHeight(csisCompLoad);
                    attrs[0].mPressureType = (int)GetDefaultFillCalcEnumForFem(cargoHoldContent);
                    // Container bay and arrangement references are cleared. The description is the
                    // string that GetContainerArrangementDisplayString returns for a null
                    // arrangement.
                    attrs[0].rContainerBay = "";
                    attrs[0].rContainerArr = "";
                    attrs[0].mContainersDescription = FEMCommands_Containers.GetContainerArrangementDisplayString(null);
                }
            }
            return csisCompLoad;
        }
    }
}
