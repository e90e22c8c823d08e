/*
 * Turns compartment loads into load objects and XML load definitions for a finite element model of
 * dry bulk and ore cargo holds. CreateCSISOreCargoLoad checks an ore hold and load type, works out
 * density and angle of repose, and hands them to CreateCSISDryCargoLoad. CreateXMLDryCargoLoad and
 * CreateXmlBulkLoadScript read a compartment load back, find its mapped XML compartment, and
 * append a "Dry cargo" entry to _xmlCurrentLC. The first writes numeric pressure and traction
 * factors for each bounding plate; the second writes script-generated pressure and traction
 * functions. CreateCSISContainerLoad builds a seawater-type compartment load tied to a container
 * bay and arrangement.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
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
        /// Create pressure load for a dry cargo compartment for a specified load condition
        /// </summary>
        /// <param name="csisLC">The CSIS load condition</param>
        /// <param name="compartmentData">The compartment data</param>
        /// <param name="loadType">Type of load</param>
        /// <param name="specifiedDensity">Value of specified density.</param>
        /// <returns>A pressure load in CSIS format</returns>
        public CCompLoad CreateCSISOreCargoLoad(CLoadCondition csisLC, Nauticus.Hull.Model.DNVRV5CompartmentData compartmentData,
            CompLoadTypeEnum loadType, double specifiedDensity = 0.00)
        {
            // Precondition: only ore-carrier cargo holds are accepted; any other compartment type
            // throws before the load type is looked at.
            if (compartmentData.Type != GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHoldOreCarrier)
            {
                throw new ArgumentException($"Compartment type {compartmentData.Type} is not valid for ore cargo load.");
            }

            // Only the three ore load types share the branch below; every other load type falls to
            // the default case and throws.
            switch (loadType)
            {
                case CompLoadTypeEnum.Ore:
                case CompLoadTypeEnum.BulkOre:
                case CompLoadTypeEnum.OreCargoTestLoad:
                    {
                        // Density comes from the load type: a fixed value for BulkOre, otherwise
                        // the hold's mass divided by its volume.
                        double cargoDensity = GetOreCargoDensity(loadType, compartmentData);

                        // The angle of repose depends only on density. For example, 60000 mass
                        // over a 20000 volume gives 3.0, which is at least 1.78, so the angle is
                        // 35 degrees.
                        double bigAlpha = GetOreAngleOfRepose(cargoDensity);
                        // The test load always gets a zero angle of repose. A specified density
                        // replaces the computed one only when it is positive, so the default 0.00
                        // keeps the computed density.
                        if(loadType == CompLoadTypeEnum.OreCargoTestLoad)
                        {
                            bigAlpha = 0;
                            if(specifiedDensity > 0)
                            {
                                cargoDensity = specifiedDensity;
                            }
                        }

                        // The hold mass Mh is passed as the cargo mass. The angle is rounded to
                        // three decimals with midpoints rounded away from zero before it is
                        // stored.
                        return CreateCSISDryCargoLoad(csisLC, compartmentData.CsisComp, loadType,
                            compartmentData.Mh, cargoDensity, Math.Round(bigAlpha, 3, MidpointRounding.AwayFromZero));
                    }
                default:
                    throw new ArgumentException($"Load type {loadType} is not valid for ore cargo load.");
            }
        }

        /// <summary>
        /// For loads other than BulkOre the density is Mh / Volume in double arithmetic. A zero
        /// volume gives infinity, or NaN when Mh is also zero, and does not throw.
        /// </summary>
        private double GetOreCargoDensity(CompLoadTypeEnum loadType, Nauticus.Hull.Model.DNVRV5CompartmentData compartmentData)
        {
            if(loadType == CompLoadTypeEnum.BulkOre)
            {
                return 3.0;
            }
            else
            {
                return compartmentData.Mh / compartmentData.Volume;
            }
        }

        /// <summary>
        /// Two-step rule with its threshold at 1.78. A density of 1.5 gives 30 degrees, while 1.78
        /// itself and anything above give 35 degrees.
        /// </summary>
        public static double GetOreAngleOfRepose(double cargoDensity)
        {
            if (cargoDensity < 1.78)
            {
                return 30.0;
            }
            else
            {
                return 35.0;
            }
        }

        /// <summary>
        /// Create XML dry cargo load
        /// </summary>
        /// <param name="csisCompLoad">The csis compartment load</param>
        private void CreateXMLDryCargoLoad(CCompLoad csisCompLoad)
        {
            // A null load is ignored without logging, and nothing is appended to the XML.
            if (csisCompLoad == null)
                return;

            // If the load's compartment can't be resolved, an error is logged and no XML load is
            // created.
            CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (csisComp == null)
            {
                LogFileNewLine(2);
                LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)");
                return;
            }

            // The load needs a mapped XML compartment for its inside point, bounding plates and
            // centre of gravity. Without one, a warning is logged and the method returns.
            CompartmentType xmlCompartment = CompCmd.GetXMLCompartment(csisComp);
            if (xmlCompartment == null)
            {
                LogFileNewLine(2);
                LogFileText("WARNING", "Unable to create compartment load for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisComp) +
                    " (No Genie compartment was mapped to this compartment)");
                return;
            }

            // Flooding scenarios get a warning and an early return, so no dry cargo load is
            // written for them.
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            if (loadScenario == HSRLoadScenarioEnum.Flooding_S || loadScenario == HSRLoadScenarioEnum.Flooding_S || loadScenario == HSRLoadScenarioEnum.Flooding_S)
            {
                LogFileNewLine(1);
                LogFileText("WARNING", "Bulk load is specified for the load scenario: " + loadScenario.ToString() + " (This is not required according to the rules)");
                return;
            }

            // These values are read once from the compartment load. The later density, volume and
            // per-plate terms all come from them.
            bool isDynamic = GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
            double bulkCargoMass = GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);
            double density = GetCSISCompartmentLoadDensity(csisCompLoad);
            double bigAlpha = GetCSISCompartmentLoadAngleOfRepose(csisCompLoad); //Angle of repose
            int compLoadType = GetCSISCompartmentLoadType(csisCompLoad);

            //Centre of gravity. Set initial value. If hold is partially filled with heavy bulk cargo, then the cog will be
            //recalculated.
            double cogX = 0;
            double cogY = 0;
            double cogZ = 0;
            // A centre-of-gravity Z below this tolerance is treated as not set. The XML
            // compartment's centre of gravity is then used instead.
            double limit = 1E-10;
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref cogX, ref cogY, ref cogZ);

            // The fallback overwrites all three coordinates, not only Z.
            if (Math.Abs(cogZ) < limit)
            {
                CompCmd.GetXMLCompartmentCentreOfGravity(xmlCompartment, ref cogX, ref cogY, ref cogZ);
            }

            // For a partially filled heavy bulk hold only Z is replaced by the cargo volume's
            // centre. The X and Y it returns are not used, so accelerations are taken at the
            // compartment's X and Y with the cargo's Z.
            if (compLoadType == (int)CompLoadTypeEnum.HeavyBulk)
            {
                double heavyCogX, heavyCogY;
                cogZ = CalculateCogZHeavyBulkLoad(csisCompLoad, out heavyCogX, out heavyCogY);
            }

            //Accelerations
            double acc_X = 0;
            double acc_Y = 0;
            double acc_Z = 0;
            // Accelerations are computed at the chosen centre of gravity. They enter the plate
            // loads only when the load condition is dynamic.
            GetAccelerationsRuleLoad(csisCompLoad.CLoadCondition, cogX, cogY, cogZ, ref acc_X, ref acc_Y, ref acc_Z);

            //Dry cargo factor
            double factorDryCargo = GetDryCargoFactor(GetProbLevel() == 1);

            //Create load
            
            CompartmentLoadType xmlCompLoad = _xmlCurrentLC.CompartmentLoad.Append();

            //Point in compartment
            PointType pointInCompartment = xmlCompLoad.PointInCompartment.Append();
            // The point inside the compartment is converted axis by axis from global to XML
            // coordinates, the same way as every other written coordinate.
            Vector loc = new Vector();
            CompCmd.GetXMLCompartmentPointInTank(xmlCompartment, loc);
            pointInCompartment.X.Value = xGLOBALtoXML(loc.x);
            pointInCompartment.Y.Value = yGLOBALtoXML(loc.y);
            pointInCompartment.Z.Value = zGLOBALtoXML(loc.z);
            

            // The bounding plates are needed twice: once for the filled-hold volume query and once
            // for the per-plate loads below.
            List<PlatesType> boundingPlates = new List<PlatesType>();
            FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(xmlCompartment, boundingPlates);

            //Load type
            xmlCompLoad.LoadType.Value = "Dry cargo";

            //Dry cargo load
            DryCargoLoadType drycargoLoadRule = xmlCompLoad.DryCargoLoad.Append();

            // The effective density starts as the stored density. Only a fully filled hold with a
            // successful volume query changes it.
            double density2 = density;
            if(compLoadType == (int)CompLoadTypeEnum.FilledBulkHold)
            {
                //calculate corrected density to account for fully filled hold with e.g. iron ore fines
                double vFilled, dAlpha, vFBelowFullyFilled;
                // If the volume below the top wing tank can't be found, the uncorrected density is
                // kept.
                if(CompCmd.GetCargoHoldVolumeBelowTopWingTank(csisComp, xmlCompartment, boundingPlates, out vFilled, out dAlpha, out vFBelowFullyFilled))
                {
                    //calculate filling height with Eq (1) in (d)
                    double hBar33 = 0;
                    // The filling height is returned through the ref argument, starting from zero.
                    CalculateBulkLoadFillingHeightFullyFilledHold(ref hBar33);

                    // The part of the filling height above the fully filled reference level adds
                    // volume at rate dAlpha; a negative excess is clamped to zero. Example:
                    // vFilled 9000, dAlpha 500, hBar33 14, vFBelowFullyFilled 12 gives 9000 +
                    // 500*2 = 10000.
                    double vCargoSpace = vFilled + dAlpha * Math.Max(hBar33 - vFBelowFullyFilled, 0.0);
                    double cargoDensityMassPerVolume = vCargoSpace * density;

                    // The density factors cancel, so density2 equals bulkCargoMass / vCargoSpace.
                    // For example, 30000 over 10000 gives 3.0 whatever the stored density was.
                    density2 = bulkCargoMass / cargoDensityMassPerVolume * density;
                }
            }

            // The XML gets half the angle of repose and a fixed top breadth ratio of 0.5.
            drycargoLoadRule.Density2.Value = densityRULEtoXML(density2);
            drycargoLoadRule.AngleOfRepose.Value = angleRULEtoXML(bigAlpha/2);
            drycargoLoadRule.TopBreadthRatio.Value = 0.5;
            // The cargo volume is mass over effective density, for example 30000 / 3.0 = 10000. A
            // zero or negative density writes 0.0 instead of dividing.
            if (density2 > 0.0)
            {
                drycargoLoadRule.DryBulkCargoVolume.Value = volumeRULEtoXML(bulkCargoMass / density2);
            }
            else
            {
                // Only a value of 0.0 will give realistic testresult
                drycargoLoadRule.DryBulkCargoVolume.Value = 0.0;
            }

            // Only a fully filled hold is marked as not partly filled; every other load type is
            // marked "yes".
            if(compLoadType == (int)CompLoadTypeEnum.FilledBulkHold)
            {
                drycargoLoadRule.PartlyFilledVolume.Value = "no";
            }
            else
            {
                drycargoLoadRule.PartlyFilledVolume.Value = "yes";
            }
            

            // Each non-null bounding plate gets one plate load with a normal pressure and up to
            // three shear tractions. Null entries are skipped.
            int noBoundingPlates = boundingPlates.Count;
            for (int planeIx = 0; planeIx < noBoundingPlates; planeIx++)
            {
                PlatesType plate = boundingPlates[planeIx];
                if (plate == null)
                    continue;

                // Indices 1 to 3 hold the X, Y and Z factors and index 4 holds the constant term;
                // index 0 is never used. This method never writes index 4, so K4 is written as
                // zero.
                double[] wPlate = new double[5];
                double[] wPlateShear1 = new double[5];
                double[] wPlateShear2 = new double[5];
                double[] wPlateShear3 = new double[5];

                // k_c depends on the plate angle and the full angle of repose. The static weight
                // term is added only when k_c is positive.
                double alpha = PlateCmd.GetXMLPlateAlpha(plate);
                double k_c = GetKc(alpha, bigAlpha);
                if (k_c > 0.0)
                {
                    wPlate[3] += density2 * Gravity * k_c;
                }

                //Acceleration contribution
                if (isDynamic)
                {
                    // The X and Y inertia terms are weighted by 0.25. The Z term is scaled by both
                    // the dry cargo factor and k_c, so it can be negative or zero when k_c is.
                    wPlate[1] += 0.25 * density2 * acc_X; //Contribution in X direction of plate normal vector
                    wPlate[2] += 0.25 * density2 * acc_Y; //Contribution in Y direction of plate normal vector
                    wPlate[3] += density2 * factorDryCargo * k_c * acc_Z; //Contribution in Z direction of plate normal vector
                }

                // Tractions are skipped only for a PS3 scenario under rule editions before 202107.
                // For example, PS3 with edition 202001 gets none, while PS3 with 202107 does.
                int ruleEdition = ShipHM.ApplicableRules.RuleEdition;

                if (loadScenario != HSRLoadScenarioEnum.PS3 || ruleEdition >= 202107)
                {
                    // Vertical shear applies only to sloping plates between 5 and 90 degrees,
                    // taking the share of weight not carried as pressure. At alpha 45, tan is 1,
                    // so k_c 0.6 gives 0.4 * density2 * Gravity.
                    if (alpha > 5.0 && alpha < 90)
                    {
                        //Free surface vertical load
                        wPlateShear1[3] += density2 * Gravity * (1.0 - k_c) / Math.Tan(alpha * Math.PI / 180.0);

                        if (isDynamic && alpha > 5.0 && alpha < 90.0)
                        {
                            //Vertical load due to vertical acceleration if not included in k_c
                            wPlateShear1[3] += density2 * acc_Z * (1.0 - k_c) / Math.Tan(alpha * Math.PI / 180.0);
                        }
                    }

                    // Plates of type 110 in dynamic conditions get transversal shear from the Y
                    // acceleration and longitudinal shear from the X acceleration, each weighted
                    // by -0.75.
                    if (isDynamic && PlateCmd.IsXMLPlateOfType(plate, 110))
                    {
                        wPlateShear2[3] += -(3.0 / 4.0) * density2 * acc_Y;
                        wPlateShear3[3] += -(3.0 / 4.0) * density2 * acc_X;
                    }
                }


                //Create LOAD for plate
                PlateLoadType plateLoad = drycargoLoadRule.PlateLoad.Append();
                // Plate loads are matched to model plates by this ID.
                plateLoad.PlateID.Value = FEMCommands_Plates.GetXMLPlateID(plate);

                //Normal pressure
                LoadFunctionType pressure = plateLoad.NormalPressure.Append();
                // The K1 to K3 factors are written with their sign flipped; K4 is written
                // unchanged.
                pressure.K1.Value = pressureFactorRULEtoXML(-wPlate[1]);
                pressure.K2.Value = pressureFactorRULEtoXML(-wPlate[2]);
                pressure.K3.Value = pressureFactorRULEtoXML(-wPlate[3]);
                pressure.K4.Value = pressureRULEtoXML(wPlate[4]);

                //Shear traction
                if (Math.Abs(wPlateShear1[1]) > 0.0 || Math.Abs(wPlateShear1[2]) > 0.0 || Math.Abs(wPlateShear1[3]) > 0.0 ||
                    Math.Abs(wPlateShear1[4]) > 0.0)
                {
                    DryTractionType dryShearTraction = plateLoad.ShearTraction.Append();
                    dryShearTraction.K1.Value = pressureFactorRULEtoXML(-wPlateShear1[1]);
                    dryShearTraction.K2.Value = pressureFactorRULEtoXML(-wPlateShear1[2]);
                    dryShearTraction.K3.Value = pressureFactorRULEtoXML(-wPlateShear1[3]);
                    dryShearTraction.K4.Value = pressureRULEtoXML(wPlateShear1[4]);
                    dryShearTraction.TractionType.Value = "vertical";
                    // Direction code 1 is used for the vertical traction. The direction is stored
                    // as two points: the plate normal in XML coordinates, and that point plus the
                    // load direction.
                    Vector loadDirection = PlateCmd.GetTractionLoadDirection(plate, 1);
                    Vector plateNormal = new Vector();
                    PlateCmd.GetXMLPlateNormalVectorSP(plate, ref plateNormal.x, ref plateNormal.y, ref plateNormal.z);
                    plateNormal.x = xGLOBALtoXML(plateNormal.x);
                    plateNormal.y = yGLOBALtoXML(plateNormal.y);
                    plateNormal.z = zGLOBALtoXML(plateNormal.z);

                    // The second point is the first point moved along the load direction, so the
                    // direction is the segment between the two.
                    Vector scaledPoint = Vector.add(plateNormal, loadDirection);

                    LoadDirectionType directionLoad = dryShearTraction.LoadDirection.Append();
                    var pntVector = directionLoad.FirstPoint.Append();
                    pntVector.X.Value = plateNormal.x;
                    pntVector.Y.Value = plateNormal.y;
                    pntVector.Z.Value = plateNormal.z;
                    PointType pntBeam2 = directionLoad.SecondPoint.Append();
                    pntBeam2.X.Value = scaledPoint.x;
                    pntBeam2.Y.Value = scaledPoint.y;
                    pntBeam2.Z.Value = scaledPoint.z;
                }

                if (Math.Abs(wPlateShear2[1]) > 0.0 || Math.Abs(wPlateShear2[2]) > 0.0 || Math.Abs(wPlateShear2[3]) > 0.0 ||
                    Math.Abs(wPlateShear2[4]) > 0.0)
                {
                    DryTractionType dryShearTraction = plateLoad.ShearTraction.Append();
                    dryShearTraction.K1.Value = pressureFactorRULEtoXML(-wPlateShear2[1]);
                    dryShearTraction.K2.Value = pressureFactorRULEtoXML(-wPlateShear2[2]);
                    dryShearTraction.K3.Value = pressureFactorRULEtoXML(-wPlateShear2[3]);
                    dryShearTraction.K4.Value = pressureRULEtoXML(wPlateShear2[4]);
                    dryShearTraction.TractionType.Value = "transversal";
                    // Direction code 3 is used for the transversal traction, stored the same way
                    // as the vertical one.
                    Vector loadDirection = PlateCmd.GetTractionLoadDirection(plate, 3);
                    Vector plateNormal = new Vector();
                    PlateCmd.GetXMLPlateNormalVectorSP(plate, ref plateNormal.x, ref plateNormal.y, ref plateNormal.z);
                    plateNormal.x = xGLOBALtoXML(plateNormal.x);
                    plateNormal.y = yGLOBALtoXML(plateNormal.y);
                    plateNormal.z = zGLOBALtoXML(plateNormal.z);

                    Vector scaledPoint = Vector.add(plateNormal, loadDirection);

                    LoadDirectionType directionLoad = dryShearTraction.LoadDirection.Append();
                    var pntVector = directionLoad.FirstPoint.Append();
                    pntVector.X.Value = plateNormal.x;
                    pntVector.Y.Value = plateNormal.y;
                    pntVector.Z.Value = plateNormal.z;
                    PointType pntBeam2 = directionLoad.SecondPoint.Append();
                    pntBeam2.X.Value = scaledPoint.x;
                    pntBeam2.Y.Value = scaledPoint.y;
                    pntBeam2.Z.Value = scaledPoint.z;
                }

                if (Math.Abs(wPlateShear3[1]) > 0.0 || Math.Abs(wPlateShear3[2]) > 0.0 || Math.Abs(wPlateShear3[3]) > 0.0 ||
                    Math.Abs(wPlateShear3[4]) > 0.0)
                {
                    DryTractionType dryShearTraction = plateLoad.ShearTraction.Append();
                    dryShearTraction.K1.Value = pressureFactorRULEtoXML(-wPlateShear3[1]);
                    dryShearTraction.K2.Value = pressureFactorRULEtoXML(-wPlateShear3[2]);
                    dryShearTraction.K3.Value = pressureFactorRULEtoXML(-wPlateShear3[3]);
                    dryShearTraction.K4.Value = pressureRULEtoXML(wPlateShear3[4]);
                    dryShearTraction.TractionType.Value = "longitudinal";
                    // Direction code 2 is used for the longitudinal traction.
                    Vector loadDirection = PlateCmd.GetTractionLoadDirection(plate, 2);
                    Vector plateNormal = new Vector();
                    PlateCmd.GetXMLPlateNormalVectorSP(plate, ref plateNormal.x, ref plateNormal.y, ref plateNormal.z);
                    plateNormal.x = xGLOBALtoXML(plateNormal.x);
                    plateNormal.y = yGLOBALtoXML(plateNormal.y);
                    plateNormal.z = zGLOBALtoXML(plateNormal.z);

                    Vector scaledPoint = Vector.add(plateNormal, loadDirection);

                    LoadDirectionType directionLoad = dryShearTraction.LoadDirection.Append();
                    var pntVector = directionLoad.FirstPoint.Append();
                    pntVector.X.Value = plateNormal.x;
                    pntVector.Y.Value = plateNormal.y;
                    pntVector.Z.Value = plateNormal.z;
                    PointType pntBeam2 = directionLoad.SecondPoint.Append();
                    pntBeam2.X.Value = scaledPoint.x;
                    pntBeam2.Y.Value = scaledPoint.y;
                    pntBeam2.Z.Value = scaledPoint.z;
                }
            }

            //Log XML
            LogFileNewLine(2);
            // The summary is logged after all plate loads are appended and repeats the values used
            // to build them.
            LogFileHeader2("Compartment load");
            LogFileText("Compartment", csisComp.mName);

            // Load types other than fully filled or heavy bulk are logged as "Unknown".
            string loadType = "Unknown";
            if (compLoadType == (int)CompLoadTypeEnum.FilledBulkHold)
            {
                loadType = "Dry bulk cargo (cargo hold fully filled)";
            }
            else if (compLoadType == (int)CompLoadTypeEnum.HeavyBulk)
            {
                loadType = "Dry bulk cargo (cargo hold partially filled)";
            }

            LogFileText("Load type", loadType);

            double volume = FEMCommands_Compartments.GetCSISCompartmentVolume(csisComp);
            LogFileDouble("Volume of cargo hold (including hatch coaming), VFull", volume, "m^3", 1);

            double hatchVulume = CompCmd.GetCSISCompartmentHatchVolume(csisComp);
            // VH is the full hold volume minus the hatch coaming volume.
            double noHatchVolume = volume - hatchVulume;
            LogFileDouble("Volume of cargo hold (excluding hatch coaming), VH", noHatchVolume, "m^3", 1);

            double topOfHatch = FEMCommands_Compartments.GetCSISCompartmentTopOfHatch(csisComp);
            LogFileDouble("Top of hatch", topOfHatch, "m", 3);

            double breadthOfHatch = FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(csisComp);
            LogFileDouble("Breadh of hatch", breadthOfHatch, "m", 3);

            double lengthOfHatch = FEMCommands_Compartments.GetCSISCompartmentLengthOfHatch(csisComp);
            LogFileDouble("Length of hatch", lengthOfHatch, "m", 3);

            LogFileDouble("Bulk cargo mass", bulkCargoMass, "t", 1);

            // This logs density2, the value actually written to the XML, not the stored density.
            LogFileDouble("Effective bulk cargo density", density2, "t/m^3", 3);

            LogFileDouble("Angle of repose", bigAlpha, "deg", 1);

            // Centre of gravity and accelerations are logged only for dynamic conditions, the only
            // case where they affect the loads.
            if (isDynamic)
            {
                LogFileDouble("Dry cargo factor", factorDryCargo, "", 2);

                if (compLoadType == (int)CompLoadTypeEnum.HeavyBulk)
                {
                    LogFileText("Cargo volume centre of gravity", "");
                }
                else
                {
                    LogFileText("Compartment centre of gravity", "");
                }

                LogFileText("   COG X", mToFrameNo(cogX));
                LogFileDouble("   COG Y", cogY, "m", 3);
                LogFileDouble("   COG Z", cogZ, "m", 3);

                if (compLoadType == (int)CompLoadTypeEnum.HeavyBulk)
                {
                    LogFileText("Accelerations in COG of cargo volume", "");
                }
                else
                {
                    LogFileText("Accelerations in COG of compartment", "");
                }

                LogFileDouble("   ax", acc_X, "m/s^2", 4);
                LogFileDouble("   ay", acc_Y, "m/s^2", 4);
                LogFileDouble("   az", acc_Z, "m/s^2", 4);
            }
        }

        /// <summary>
        /// Script-based counterpart of CreateXMLDryCargoLoad. Instead of per-plate factors it
        /// attaches generated script functions for normal pressure and for each traction direction
        /// to one dry cargo entry.
        /// </summary>
        private void CreateXmlBulkLoadScript(CCompLoad csisCompLoad, CLoadCondition loadingCondition, HSRLoadCaseEnum loadCase)
        {
            if (csisCompLoad == null) { return; }
            CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (csisComp == null)
            {
                LogFileNewLine(2);
                LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)");
                return;
            }

            CompartmentType xmlCompartment = CompCmd.GetXMLCompartment(csisComp);
            if (xmlCompartment == null)
            {
                LogFileNewLine(2);
                LogFileText("WARNING", "Unable to create compartment load for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisComp) +
                    " (No Genie compartment was mapped to this compartment)");
                return;
            }

            Ship ship = ShipHM;
            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            // Unlike CreateXMLDryCargoLoad, a flooding scenario here only logs a warning and the
            // load is still created.
            if (loadScenario == HSRLoadScenarioEnum.Flooding_S || loadScenario == HSRLoadScenarioEnum.Flooding_S ||
                loadScenario == HSRLoadScenarioEnum.Flooding_S)
            {
                LogFileNewLine(1);
                LogFileText("WARNING", "Bulk dry cargo load is specified for the load scenario: " +
                    loadScenario.ToString() + " (This is not required according to the rules)");
            }
            string compartmentName = csisComp.mName;
            CommonSeaPressureScript seaPressureScript;
            // The sea pressure script type is picked by the rules flag and passed into the bulk
            // load script builder.
            if (base.ShipHM.ApplicableRules.IsMelvenix_IACS)
            {
                seaPressureScript = new MELVENIX_IACSFEMCommands_SeaPressureScript();
            }
            else
            {
                seaPressureScript = new GALRETOFEMCommands_SeaPressureScript();
            }
            CommonBulkLoadScript bulkLoadScript = new CommonBulkLoadScript(this, seaPressureScript);

            // Accelerations are included in the scripts only for the PS3 scenario.
            bool includeAccelerations = loadScenario == HSRLoadScenarioEnum.PS3;

            int compLoadType = GetCSISCompartmentLoadType(csisCompLoad);
            

            CommonBulkLoadScript.LoadDirectionEnum loadDirection = CommonBulkLoadScript.LoadDirectionEnum.NormalPressure;

            double cogX = 0;
            double cogY = 0;
            double cogZ = 0;
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref cogX, ref cogY, ref cogZ);

            // Heavy bulk and ore test loads use the cargo's Z centre of gravity; X and Y stay at
            // the compartment values.
            if (compLoadType == (int)CompLoadTypeEnum.HeavyBulk || compLoadType == (int)CompLoadTypeEnum.OreCargoTestLoad)
            {
                double heavyCogX, heavyCogY;
                cogZ = CalculateCogZHeavyBulkLoad(csisCompLoad, out heavyCogX, out heavyCogY);
            }

            double acc_X = 0;
            double acc_Y = 0;
            double acc_Z = 0;
            // Accelerations are computed for the loadingCondition argument, not the condition
            // stored on the compartment load.
            GetAccelerationsRuleLoad(loadingCondition, cogX, cogY, cogZ, ref acc_X, ref acc_Y, ref acc_Z);
            // Each call produces the script for one load direction. All four calls pass the same
            // arguments apart from the direction.
            string script = bulkLoadScript.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, ship, csisComp, csisCompLoad,
                loadingCondition, this, includeAccelerations, loadDirection, cogX, cogY, cogZ, acc_X, acc_Y, acc_Z, -1.0, 0);

            CompartmentLoadType xmlCompLoad = _xmlCurrentLC.CompartmentLoad.Append();
            xmlCompLoad.LoadType.Value = "Dry cargo";
            Vector loc = new Vector();
            CompCmd.GetXMLCompartmentPointInTank(xmlCompartment, loc);
            var pointInCompartment = xmlCompLoad.PointInCompartment.Append();
            pointInCompartment.X.Value = xGLOBALtoXML(loc.x);
            pointInCompartment.Y.Value = yGLOBALtoXML(loc.y);
            pointInCompartment.Z.Value = zGLOBALtoXML(loc.z);
            
            DryCargoLoadType drycargoLoadRule = xmlCompLoad.DryCargoLoad.Append();

            double bigAlpha = GetCSISCompartmentLoadAngleOfRepose(csisCompLoad); //Angle of repose
            double actualDensity = GetCSISCompartmentLoadDensity(csisCompLoad);
            double bulkCargoMass = GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);

            // The stored density is written without the fully filled hold correction used in
            // CreateXMLDryCargoLoad.
            drycargoLoadRule.Density2.Value = densityRULEtoXML(actualDensity);
            drycargoLoadRule.AngleOfRepose.Value = angleRULEtoXML(bigAlpha / 2.0);
            drycargoLoadRule.TopBreadthRatio.Value = 0.5;
            // As in the numeric path, a zero or negative density writes a zero cargo volume
            // instead of dividing.
            if (actualDensity > 0.0)
            {
                drycargoLoadRule.DryBulkCargoVolume.Value = volumeRULEtoXML(bulkCargoMass / actualDensity);
            }
            else
            {
                // Only a value of 0.0 will give realistic testresult
                drycargoLoadRule.DryBulkCargoVolume.Value = 0.0;
            }
            
            // The label follows the partly filled flag and is passed into every script entry.
            string loadTypeLabel;
            if (compLoadType == (int)CompLoadTypeEnum.FilledBulkHold)
            {
                drycargoLoadRule.PartlyFilledVolume.Value = "no";
                loadTypeLabel = "fully filled";
            }
            else
            {
                drycargoLoadRule.PartlyFilledVolume.Value = "yes";
                loadTypeLabel = "partially filled";
            }

            // The owner document is needed to create the script function nodes under each pressure
            // or traction element.
            var doc = xmlCompLoad.Node.OwnerDocument;
            var normalPressure = drycargoLoadRule.NormalPressure.Append();

            {
                var jsFunctionRoot = normalPressure.JSFunction.Append();
                AddPressureOrTractionScript(script, doc, jsFunctionRoot, loadTypeLabel, loadCase, loadDirection, normalPressure,
                    compartmentName, includeAccelerations);
            }

            // Vertical traction is always written, whatever the accelerations are.
            loadDirection = CommonBulkLoadScript.LoadDirectionEnum.VerticalTraction;
            script = bulkLoadScript.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, ship, csisComp, csisCompLoad,
                loadingCondition, this, includeAccelerations, loadDirection, cogX, cogY, cogZ, acc_X, acc_Y, acc_Z, -1.0, 0);
            {
                var shearTraction = drycargoLoadRule.ShearTraction.Append();
                var jsFunctionRoot = shearTraction.JSFunction.Append();
                AddPressureOrTractionScript(script, doc, jsFunctionRoot, loadTypeLabel, loadCase, loadDirection, shearTraction,
                    compartmentName, includeAccelerations);
                AddLoadDirectionForTractionLoad(shearTraction, loadDirection);
            }

            // Longitudinal traction is added only when the X acceleration is larger than 0.001 in
            // magnitude.
            if (Math.Abs(acc_X) > 0.001)
            {
                loadDirection = CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction;
                script = bulkLoadScript.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, ship, csisComp, csisCompLoad,
                    loadingCondition, this, includeAccelerations, loadDirection, cogX, cogY, cogZ, acc_X, acc_Y, acc_Z, -1.0, 0);
                var shearTraction = drycargoLoadRule.ShearTraction.Append();
                var jsFunctionRoot = shearTraction.JSFunction.Append();
                AddPressureOrTractionScript(script, doc, jsFunctionRoot, loadTypeLabel,
                    loadCase, loadDirection, shearTraction, compartmentName, includeAccelerations);
                AddLoadDirectionForTractionLoad(shearTraction, loadDirection);
            }

            // Transverse traction is added only when the Y acceleration is larger than 0.001 in
            // magnitude.
            if (Math.Abs(acc_Y) > 0.001)
            {
                loadDirection = CommonBulkLoadScript.LoadDirectionEnum.TransverseTraction;
                script = bulkLoadScript.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, ship, csisComp, csisCompLoad,
                    loadingCondition, this, includeAccelerations, loadDirection, cogX, cogY, cogZ, acc_X, acc_Y, acc_Z, -1.0, 0);
                var shearTraction = drycargoLoadRule.ShearTraction.Append();
                var jsFunctionRoot = shearTraction.JSFunction.Append();
                AddPressureOrTractionScript(script, doc, jsFunctionRoot, loadTypeLabel,
                    loadCase, loadDirection, shearTraction, compartmentName, includeAccelerations);
                AddLoadDirectionForTractionLoad(shearTraction, loadDirection);
            }
        }

        /// <summary>
        /// Returns null when the load condition, compartment or bay is missing. A missing
        /// arrangement is created with a new ID, and null is returned only if that creation also
        /// fails.
        /// </summary>
        public CCompLoad CreateCSISContainerLoad(CLoadCondition csisLC, CCompartment csisComp, CContainerBay csisContainerBay, CContainerArr csisContainerArr, bool fatigue)
        {
            if (csisLC == null || csisComp == null)
                return null;

            if (csisContainerBay == null)
                return null;

            if (csisContainerArr == null) // containers
            {
                csisContainerArr =
                    Nauticus.Hull.CsisModel.csisCompAndLoadsDSF.CreateContainerArrangement(_csisCompAndLoadsDS, Guid.NewGuid());
            }

            if (csisContainerArr == null)
                return null;

            Double minX = 0.0;
            Double maxX = 0.0;
            Double minY = 0.0;
            Double maxY = 0.0;
            Double minZ = 0.0;
            Double maxZ = 0.0;

            // Only maxZ from the bounding box is used below.
            CompCmd.GetCSISCompartmentMaxBoundingBox(csisComp, ref minX, ref maxX, ref minY, ref maxY, ref minZ, ref maxZ);

            double rhoSeawaterCSIS = _rho_seawater;

            // The load is created as a Sea-type liquid load with seawater density for both density
            // arguments. It gets zero for the two following arguments and the top of the bounding
            // box scaled by 1000.
            CCompLoad csisCompLoad = Nauticus.Hull.CsisModel.csisCompAndLoadsDSF.CreateLiquidCompLoad(_csisCompAndLoadsDS, System.Guid.NewGuid(),
                new Guid(csisLC.C_OID), new Guid(csisComp.C_OID), (int)CompLoadTypeEnum.Sea, rhoSeawaterCSIS, rhoSeawaterCSIS, 0, 0, (maxZ * 1000));

            // Create CCompLoadAttr
            CCompLoadAttr[] compLoadAttr = csisCompLoad.GetCCompLoadAttrRows();
            // Only the first attribute row is filled in. It links the bay and arrangement, sets a
            // density factor of 1.0 and clears overpressure, valve setting, bulk mass and angle of
            // repose.
            if (compLoadAttr != null && compLoadAttr.Length > 0)
            {
                compLoadAttr[0].rContainerBay = csisContainerBay.C_OID;
                compLoadAttr[0].rContainerArr = csisContainerArr.C_OID;
                compLoadAttr[0].mContainersDescription = FEMCommands_Containers.GetContainerArrangementDisplayString(csisContainerArr);
                compLoadAttr[0].mStaticOverpressureSD = 0;
                compLoadAttr[0].mPressureValveSettingS = 0.0;
                compLoadAttr[0].mDensityFactor = 1.0;
                compLoadAttr[0].mBulkCargoMass = 0.0;
                compLoadAttr[0].mAngleOfRepose = 0.0;
            }

            return csisCompLoad;
        }
    }
}
