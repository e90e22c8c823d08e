/*
 * Turns compartment loads of a loading condition into finite-element load input. For a liquid
 * compartment it builds an x/y/z grid over the compartment bounding box and adds vertical levels
 * where the pressure crosses zero. It then samples the static plus dynamic fatigue pressure,
 * clipped at zero, and writes it to a Patran session file as a 3D table field and a pressure load.
 * For dry bulk cargo it either creates a new CSIS compartment load with default attributes, or
 * exports an existing one into the current XML load condition as per-plate normal pressure and
 * shear traction coefficients, then logs the inputs and derived values. The XML export appends to
 * _xmlCurrentLC, which must already be set.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.ShipRules.Common;
using System.IO;

using GRAPI;

using CCompLoad = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoad;
using CCompartment = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment;
using CLoadCondition = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CLoadCondition;
using CCompLoadAttr = GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompLoadAttr;

namespace GALDALOR.ShipRules.HSR
{
    public partial class HSRFEMCommands_LoadConditions : GALDALOR.ShipRules.Common.FEMCommands_LoadConditions
    {
        /// <summary>
        /// Samples the fatigue internal liquid pressure of one compartment on a grid and writes it
        /// to the session file as a named 3D table field followed by a pressure load; it returns
        /// without writing anything when the load or the compartment is null.
        /// </summary>
        private void CreatePatranFatigueLiquidLoad(StreamWriter sessionFile, CCompLoad csisCompLoad, CCompartment csisComp, CLoadCondition csisLoadCondition)
        {
            if (csisCompLoad == null)
                return;
            if (csisComp == null)
                return;

            // These wrappers supply the compartment reference point routine and the condition and
            // compartment names used in the field and load names written at the end.
            CSRHCompartmentData csrhComp = new CSRHCompartmentData(this.ShipHM, csisComp, false);
            CSRHLoadingCondition csrhLoadCond = new CSRHLoadingCondition(csisLoadCondition, this.ShipHM);

            int compType = FEMCommands_Compartments.GetCSISCompartmentCSRType(csisComp);
            short loadCaseMeters = this.GetLoadCase();
            bool isDynamic = FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
            double headingCorrectionFactor = this.GetHeadingCorrectionFactor();

            Vector minCo = new Vector();
            Vector maxCo = new Vector();
            // minCo and maxCo are filled in place with the bounding box corners, and every grid
            // axis below is built from them.
            FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisComp, minCo, maxCo);

            double refCogX = 0;
            double refCogY = 0;
            double refCogZ = 0;
            // The accelerations are evaluated once at the compartment centre of gravity, and the
            // same three values are used for every grid node.
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref refCogX, ref refCogY, ref refCogZ);

            double ax = 0;
            double ay = 0;
            double az = 0;
            GetAccelerations(refCogX, refCogY, refCogZ, ref ax, ref ay, ref az);

            double pitchAmp = GetPitchAmplitude();
            double rollAmp = GetRollAmplitude();

            int loadType = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(csisCompLoad);
            double fillingDensity = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(csisCompLoad);
            double fillingHeight = FEMCommands_LoadConditions.GetCSISCompartmentLoadFillingHeight(csisCompLoad);

            double hatchLength = CompCmd.GetCompartmentTankTopBreadth(csisComp, null, 15);
            double hatchBreadth = CompCmd.GetCompartmentTankTopLength(csisComp, null, 10);

            // Static conditions keep the reference point at x = 0, y = 0 and the filling height;
            // dynamic ones replace all three coordinates with the acceleration-dependent point
            // below.
            Vector referencePoint = new Vector(0, 0, fillingHeight);

            if (isDynamic)
            {
                double refPointX, refPointY, refPointZ;
                csrhComp.ReferencePoint(ax, ay, az, out refPointX, out refPointY, out refPointZ);

                // The returned x is shifted by the difference Lbp minus L before it is passed to
                // the pressure calculation.
                referencePoint.x = refPointX + (this.ShipHM.MainDimensions.Lbp - this.ShipHM.MainDimensions.L);
                referencePoint.y = refPointY;
                referencePoint.z = refPointZ;
            }

            //************************************************************
            //create grid:

            List<double> xVals = new List<double>();
            xVals.Add(minCo.x - 0.1); //to ensure solution at hull inner sides
            xVals.Add(minCo.x);
            xVals.Add(maxCo.x);
            xVals.Add(maxCo.x + 0.1); //to ensure solution at hull inner sides
            // Each axis gets the two box faces, a point 0.1 outside each face and the three
            // quarter points. With minCo.x = 10 and maxCo.x = 18, the x list becomes 9.9, 10, 12,
            // 14, 16, 18, 18.1.
            int nPointsHorizontal = 1;
            for (int count = 1; count < 4; count++)
            {
                xVals.Add(minCo.x + count * nPointsHorizontal * (maxCo.x - minCo.x) / 4);
            }
            // Sorting ascending and dropping values closer than 0.001 keeps each axis strictly
            // increasing. The zero-crossing pass depends on this, because it divides by the gap
            // between neighbouring z levels.
            FEMCommands_Parent.DoubleListSort(true, xVals);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.001, xVals);

            List<double> yVals = new List<double>();
            yVals.Add(minCo.y - 0.1); //to ensure solution at hull inner sides
            yVals.Add(minCo.y);
            yVals.Add(maxCo.y);
            yVals.Add(maxCo.y + 0.1); //to ensure solution at hull inner sides
            int nPointsTransversal = 1;
            for (int count = 1; count < 4; count++)
            {
                yVals.Add(minCo.y + count * nPointsTransversal * (maxCo.y - minCo.y) / 4);
            }
            FEMCommands_Parent.DoubleListSort(true, yVals);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.001, yVals);

            List<double> zVals = new List<double>();
            zVals.Add(minCo.z - 0.1); //to ensure solution at hull inner sides
            zVals.Add(minCo.z);
            zVals.Add(maxCo.z);
            zVals.Add(maxCo.z + 0.1); //to ensure solution at hull inner sides
            // Extra vertical levels are added only when the matching horizontal acceleration is
            // non-zero, and only if they fall strictly inside the box. The amplitude is converted
            // from degrees to radians, so with reference z 12 m, hatchBreadth 10 m and pitchAmp 6
            // degrees the level is 12 - 0.5*10*0.1047 ≈ 11.48 m.
            if (Math.Abs(ax) > 0)
            {
                double zValAroundLongitudinalAxis = referencePoint.z - 0.5 * hatchBreadth * pitchAmp * Math.PI / 180;
                if (zValAroundLongitudinalAxis > minCo.z && zValAroundLongitudinalAxis < maxCo.z)
                {
                    zVals.Add(zValAroundLongitudinalAxis);
                }
            }
            // The same rule applies for the transverse acceleration, using hatchLength together
            // with the roll amplitude.
            if (Math.Abs(ay) > 0)
            {
                double zValAroundTransversalAxis = referencePoint.z - 0.5 * hatchLength * rollAmp * Math.PI / 180;
                if (zValAroundTransversalAxis > minCo.z && zValAroundTransversalAxis < maxCo.z)
                {
                    zVals.Add(zValAroundTransversalAxis);
                }
            }
            int nPointsVertical = 1;
            for (int count = 1; count < 4; count++)
            {
                zVals.Add(minCo.z + count * nPointsVertical * (maxCo.z - minCo.z) / 4);
            }
            FEMCommands_Parent.DoubleListSort(true, zVals);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.001, zVals);

            //************************************************************
            //add the heights where the pressure solution crosses zero:

            List<double> zValsAdd = new List<double>();
            // For every x,y column, each neighbouring pair of z levels is checked for the total
            // pressure changing sign. Crossings go into a separate list so zVals is not changed
            // while it is being iterated.
            for (int xCounter = 0; xCounter < xVals.Count; xCounter++)
            {
                double curX = xVals[xCounter];

                for (int yCounter = 0; yCounter < yVals.Count; yCounter++)
                {
                    double curY = yVals[yCounter];

                    // The loop stops one short of the end because each step also reads
                    // zVals[zCounter + 1].
                    for (int zCounter = 0; zCounter < zVals.Count - 1; zCounter++)
                    {
                        double curLowerZ = zVals[zCounter];
                        double curUpperZ = zVals[zCounter + 1];

                        double lowerStaticLoad = 0;
                        double lowerDynamicLoad = 0;
                        CalculateFatigueInternalLiquidPressure(compType, loadType, fillingDensity, referencePoint,
                        fillingHeight, hatchBreadth, hatchLength, pitchAmp, rollAmp, ax, ay, az,
                        curX, curY, curLowerZ, ref lowerStaticLoad, ref lowerDynamicLoad
                        );

                        double lowerZTotalLoad = lowerStaticLoad + lowerDynamicLoad;

                        double upperStaticLoad = 0;
                        double upperDynamicLoad = 0;
                        CalculateFatigueInternalLiquidPressure(compType, loadType, fillingDensity, referencePoint,
                        fillingHeight, hatchBreadth, hatchLength, pitchAmp, rollAmp, ax, ay, az,
                        curX, curY, curUpperZ, ref upperStaticLoad, ref upperDynamicLoad
                        );

                        double upperZTotalLoad = upperStaticLoad + upperDynamicLoad;

                        // Only a change from positive below to negative above counts. A zero value
                        // at either end, or a crossing the other way, adds no level.
                        if (lowerZTotalLoad > 0 && upperZTotalLoad < 0)
                        {
                            // The crossing is found by linear interpolation between the two
                            // levels. With lower z 2 m at 30 and upper z 4 m at -10, the slope is
                            // 40/2 = 20 per metre and the crossing is 2 + 30/20 = 3.5 m.
                            double interceptZ = curLowerZ + lowerZTotalLoad / ((lowerZTotalLoad - upperZTotalLoad) / (curUpperZ - curLowerZ));
                            zValsAdd.Add(interceptZ);
                        }
                    }
                }
            }
            // Crossings found in different columns can lie close together, so the merged list is
            // sorted and thinned again with the same tolerance.
            zVals.AddRange(zValsAdd);
            FEMCommands_Parent.DoubleListSort(true, zVals);
            FEMCommands_Parent.DoubleListDeleteIdentical(0.001, zVals);

            //************************************************************
            //create condition

            List<double> pressureVals = new List<double>();
            // The second pass stores one pressure per grid node, with x outermost and z innermost.
            // pressureVals therefore holds xVals.Count * yVals.Count * zVals.Count values, in the
            // order they are handed to the table writer together with the three axis lists.
            for (int xCounter = 0; xCounter < xVals.Count; xCounter++)
            {
                double curX = xVals[xCounter];

                for (int yCounter = 0; yCounter < yVals.Count; yCounter++)
                {
                    double curY = yVals[yCounter];

                    for (int zCounter = 0; zCounter < zVals.Count; zCounter++)
                    {
                        double curZ = zVals[zCounter];

                        double staticLoad = 0;
                        double dynamicLoad = 0;
                        CalculateFatigueInternalLiquidPressure(compType, loadType, fillingDensity, referencePoint,
                        fillingHeight, hatchBreadth, hatchLength, pitchAmp, rollAmp, ax, ay, az,
                        curX, curY, curZ, ref staticLoad, ref dynamicLoad
                        );

                        // Negative totals are clipped to zero. The crossing levels added above
                        // place a node at each height where the unclipped value reaches zero.
                        double zTotalLoad = Math.Max(staticLoad + dynamicLoad, 0);

                        pressureVals.Add(zTotalLoad);
                    }
                }
            }

            //************************************************************
            //write data to patran:

            sessionFile.WriteLine("");
            // The block written here is a commented header naming the compartment, then the table
            // field, then the pressure load. The field name is built from the same condition and
            // compartment names that are passed to the load writer.
            WritePatranRegionCommentLine(sessionFile);
            sessionFile.WriteLine("$ Internal load for compartment " + csrhComp.Name);
            WritePatranRegionCommentLine(sessionFile);
            string nameField = CreatePatranPressureFieldName(csrhLoadCond.Name, csrhComp.Name);
            Write3DTableFieldToPatran(sessionFile, nameField, xVals, yVals, zVals, pressureVals);
            WritePatranPressureLoad(sessionFile, csrhLoadCond.Name, csrhComp.Name);
        }

        /// <summary>
        /// Creates a dry cargo compartment load in the CSIS data set and returns it. It returns
        /// null when either argument is null, and also when the compartment already has a load in
        /// that condition, so an existing load is neither replaced nor duplicated.
        /// </summary>
        public CCompLoad CreateCSISDryCargoLoad(CLoadCondition csisLC, CCompartment csisComp, int cargoHoldContent, double cargoMass, double cargoDensity, double angleOfRepose)
        {
            if (csisComp == null)
                return null;
            if (csisLC == null)
                return null;

            CCompLoad csisCompLoad = null;

            List<CCompLoad> csisCompLoads = new List<CCompLoad>();
            // Existing loads for this condition and compartment are collected into the list, and
            // only an empty result leads to creation.
            GetCompartmentLoads(csisLC, csisComp, csisCompLoads);
            if (csisCompLoads.Count <= 0)
            {
                // The new load gets a fresh Guid, while the condition and compartment are
                // referenced by Guids parsed from their C_OID strings. A C_OID that is not a valid
                // Guid string makes the Guid constructor throw.
                csisCompLoad = csisCompAndLoadsDSF.CreateDryCargoCompLoad(_csisCompAndLoadsDS, System.Guid.NewGuid(), new Guid(csisLC.C_OID), new Guid(csisComp.C_OID), cargoHoldContent, cargoMass, cargoDensity, angleOfRepose);

                CCompLoadAttr[] csisCompLoadAttr = csisCompLoad.GetCCompLoadAttrRows();
                // Attributes are set only on the first attribute row, and only if the created load
                // has at least one.
                if (csisCompLoadAttr != null)
                {
                    if (csisCompLoadAttr.Length > 0)
                    {
                        int compType = CompartmentsDSF.GetCSISCompartmentCSRType(csisComp);

                        // Overpressure and valve setting are reset to zero. The density factor is
                        // derived from compartment type, content and density, and the filling
                        // height comes from the default bulk filling height of the new load.
                        csisCompLoadAttr[0].mStaticOverpressureSD = 0;
                        csisCompLoadAttr[0].mPressureValveSettingS = 0;

                        csisCompLoadAttr[0].mDensityFactor = GetDensityFactor(compType, cargoHoldContent, cargoDensity);
                        csisCompLoadAttr[0].mFillingHeightTopOfHatch = this.DefaultFemBulkCompartmentLoadFillingHeight(csisCompLoad);
                        csisCompLoadAttr[0].mPressureType = base.IsBDF ? 1 : 0;

                    }
                }
            }

            return csisCompLoad;
        }

        /// <summary>
        /// Exports one dry bulk cargo load into the current XML load condition as per-plate load
        /// functions, then writes the inputs and derived values to the log file. It returns early
        /// after logging an error if the compartment is missing, or a warning if no XML compartment
        /// is mapped to it.
        /// </summary>
        private void CreateXMLDryCargoLoad(CCompLoad csisCompLoad)
        {
            if (csisCompLoad == null)
                return;
            CCompartment csisComp = GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (csisComp == null)
            {
                LogFileNewLine(2);
                LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)", "", 0);
                return;
            }
            CompartmentType xmlComp = CompCmd.GetXMLCompartment(csisComp);
            if (xmlComp == null)
            {
                LogFileNewLine(2);
                LogFileText("WARNING", "Unable to create compartment load for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisComp) + " (No Genie compartment was mapped to this compartment)", "", 0);
                return;
            }


            HSRLoadScenarioEnum loadScenario = GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            // A Flooding_S scenario returns after a warning, before anything is appended to the
            // XML load condition.
            if (loadScenario == HSRLoadScenarioEnum.Flooding_S || loadScenario == HSRLoadScenarioEnum.Flooding_S || loadScenario == HSRLoadScenarioEnum.Flooding_S)
            {
                LogFileNewLine(1);
                LogFileText("WARNING", "Bulk dry cargo load is specified for the load scenario: " + loadScenario.ToString() + " (This is not required according to the rules)", "", 0);
                return;
            }

            short loadCase = GetLoadCase();
            bool isDynamicLoadCondition = FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition);
            double headingCorrectionFactor = GetHeadingCorrectionFactor();

            double cargoMass = FEMCommands_LoadConditions.GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);
            double cargoDensity = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(csisCompLoad);
            double angleOfRepose = FEMCommands_LoadConditions.GetCSISCompartmentLoadAngleOfRepose(csisCompLoad);
            int loadType = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(csisCompLoad);

            double refCogX = 0;
            double refCogY = 0;
            double refCogZ = 0;
            double smallValue = 0.0000000001;
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref refCogX, ref refCogY, ref refCogZ);
            if (Math.Abs(refCogZ) < smallValue) //If compartment centre of gravity z is 0 uses xml compartment centre of gravity from bounding plates instead
                CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref refCogX, ref refCogY, ref refCogZ);
            // For heavy bulk, the vertical COG is replaced by the value from
            // CalculateCogZHeavyBulkLoad, while x and y keep the compartment values; the two out
            // values are discarded.
            if (loadType == 7) //heavy bulk
            {
                double tmpBottomTank = 0;
                double tmpTmpN = 0;
                refCogZ = CalculateCogZHeavyBulkLoad(csisCompLoad, out tmpBottomTank, out tmpTmpN);
            }

            //Calculate dynamic acceleration components
            double ax = 0;
            double ay = 0;
            double az = 0;
            // Accelerations are taken at this possibly replaced COG and are used both in the
            // dynamic plate factors and in the log.
            GetAccelerations(refCogX, refCogY, refCogZ, ref ax, ref ay, ref az);

            int probLevel = GetProbLevel();
            // The dry cargo factor is requested with a flag that is true when the probability
            // level is 1. It enters the dynamic vertical normal term and is logged for dynamic
            // conditions.
            double dryCargoFactor = this.GetDryCargoFactor(probLevel == 1);

            List<PlatesType> xmlPlates = new List<PlatesType>();
            // The bounding plates are fetched once and drive both the clean-area volume and the
            // per-plate loop.
            FEMCommands_Compartments.GetXMLCompartmentBoundingPlates(xmlComp, xmlPlates);

            // create a new compartment load
            // and export the load

            CompartmentLoadType xmlCompLoad = this._xmlCurrentLC.CompartmentLoad.Append();
            // The compartment load is appended before any plate is processed, so it stays in the
            // output even if the plate list is empty. Its point inside the tank is converted from
            // global to XML coordinates.
            Vector point = new Vector();
            CompCmd.GetXMLCompartmentPointInTank(xmlComp, point);

            PointType pointtype = xmlCompLoad.PointInCompartment.Append();
            pointtype.X.Value = xGLOBALtoXML(point.x);
            pointtype.Y.Value = yGLOBALtoXML(point.y);
            pointtype.Z.Value = zGLOBALtoXML(point.z);
            xmlCompLoad.LoadType.Value = "Dry cargo";

            // The effective density starts at the given density and is changed only in the fully
            // filled case.
            double densityDry_t_per_m3 = cargoDensity;
            //Clean area case
            if (loadType == 5)
            {
                // If the volume below the top wing tank can be computed, the cargo volume is that
                // volume plus FwlSideTransvBH times the filling height above FulBottomTrans,
                // clamped at zero. Because cargoDensity cancels out, the density becomes cargo
                // mass divided by that volume: 30000 t in 20000 m^3 gives 1.5 t/m^3.
                double cargoHoldBelowTopWingTankVolume = 0;
                double FwlSideTransvBH = 0;
                double FulBottomTrans = 0;
                if (CompCmd.GetCargoHoldVolumeBelowTopWingTank(csisComp, xmlComp, xmlPlates, out cargoHoldBelowTopWingTankVolume, out FwlSideTransvBH, out FulBottomTrans))
                {
                    double hOB = 0;
                    this.CalculateBulkLoadFillingHeightFullyFilledHold(ref hOB);
                    double totalAreaOfCleanArea = cargoHoldBelowTopWingTankVolume + (FwlSideTransvBH * Math.Max(hOB - FulBottomTrans, 0));
                    double totalMassOfCleanArea = totalAreaOfCleanArea * cargoDensity;
                    densityDry_t_per_m3 = (cargoMass / totalMassOfCleanArea) * cargoDensity;
                }
                else if (cargoDensity > 0)
                {
                    // Otherwise, for a positive density, the cargo volume is the XML compartment
                    // volume minus the hatch volume, again giving mass divided by volume. With a
                    // zero or negative density, the given density is kept.
                    double compVolume =  CompCmd.GetXMLCompartmentVolume(xmlComp);                  
                    double hatchVolumeOfComp = CompCmd.GetCSISCompartmentHatchVolume(csisComp);
                    densityDry_t_per_m3 = (cargoMass / ((compVolume - hatchVolumeOfComp) * cargoDensity)) * cargoDensity;                    
                }
            }

            DryCargoLoadType xmlDryCargoLoad = xmlCompLoad.DryCargoLoad.Append();
            xmlDryCargoLoad.Density2.Value = densityRULEtoXML(densityDry_t_per_m3);
            // The angle of repose is written at half its value, and the top breadth ratio is fixed
            // at 0.5.
            xmlDryCargoLoad.AngleOfRepose.Value = angleRULEtoXML(angleOfRepose / 2.0);
            xmlDryCargoLoad.TopBreadthRatio.Value = 0.5;

            // The cargo volume is mass over effective density, for example 30000 t / 1.5 t/m^3 =
            // 20000 m^3. A zero or negative density writes a zero volume instead of dividing.
            if (densityDry_t_per_m3 > 0)
                xmlDryCargoLoad.DryBulkCargoVolume.Value = volumeRULEtoXML(cargoMass / densityDry_t_per_m3);
            else
                xmlDryCargoLoad.DryBulkCargoVolume.Value = 0;

            // Only the fully filled case is marked as not partly filled; every other load type is
            // written as partly filled.
            if (loadType == 5)
                xmlDryCargoLoad.PartlyFilledVolume.Value = "no";
            else
                xmlDryCargoLoad.PartlyFilledVolume.Value = "yes";

            int nPlates = xmlPlates.Count;
            for (int platesCounter = 0; platesCounter < nPlates; platesCounter++)
            {
                PlatesType xmlPlate = xmlPlates[platesCounter];
                if (xmlPlate != null)
                {
                    // Each array is indexed 1 to 4 to match K1 to K4 of the written load function.
                    // Index 0 is never read, and index 4 is never set here, so K4 is always
                    // written as zero. In the normal factor, index 1 holds the ax term, index 2
                    // the ay term, and index 3 the gravity and az terms; the traction factors use
                    // index 3 only.
                    double[] normLoadFactor = new double[5];
                    double[] transLongLoadFactor = new double[5]; //vertical traction
                    double[] transTransLoadFactor = new double[5]; //transversal traction
                    double[] transVertLoadFactor = new double[5]; //longitudinal traction
                    int rulesEdition = ShipHM.ApplicableRules.RuleEdition;

                    double plateAlpha = PlateCmd.GetXMLPlateAlpha(xmlPlate);
                    // Kc comes from the plate angle and the angle of repose. Rule editions at or
                    // above the compared edition number use the alternative Kc function instead.
                    double Kc = GetKc(plateAlpha, angleOfRepose);
                    if (rulesEdition >= 202301)
                    {
                        Kc = GetKc_Jan2023(plateAlpha, angleOfRepose);
                    }

                    // Static normal pressure is density times g times Kc and is added only for a
                    // positive Kc. With 1.5 t/m^3, g 9.81 and Kc 0.6, it is about 8.83.
                    if (Kc > 0)
                        normLoadFactor[3] += densityDry_t_per_m3 * _HSRCommon.g * Kc; //static load

                    // dynamic increments  
                    if (isDynamicLoadCondition)
                    {
                        // The dynamic terms are a quarter of the heading-corrected density times
                        // ax and times ay, plus a vertical term scaled by the dry cargo factor and
                        // Kc. The vertical term is added even when Kc is not positive.
                        normLoadFactor[1] += 0.25 * headingCorrectionFactor * densityDry_t_per_m3 * ax;
                        normLoadFactor[2] += 0.25 * headingCorrectionFactor * densityDry_t_per_m3 * ay;
                        normLoadFactor[3] += headingCorrectionFactor * densityDry_t_per_m3 * dryCargoFactor * Kc * az;
                    }

                    //Jan 2021
                    if (!(loadType == 7 && rulesEdition < 202101))
                    {
                        // This block is skipped for heavy bulk under rule editions below the
                        // compared one. Along-slope traction uses (1 - Kc) divided by tan(alpha),
                        // only for plates strictly between 5 and 90 degrees. At alpha 45 degrees,
                        // 1.5 t/m^3 and Kc 0.6, the static part is 1.5*9.81*0.4/1 ≈ 5.89.
                        if (plateAlpha > 5 && plateAlpha < 90) //plate is not vertical or horizontal
                        {
                            transLongLoadFactor[3] += densityDry_t_per_m3 * _HSRCommon.g * (1 - Kc) / Math.Tan(plateAlpha * Math.PI / 180.0);
                        }
                        if (isDynamicLoadCondition && plateAlpha > 5 && plateAlpha < 90) //plate is not vertical or horizontal
                        {
                            transLongLoadFactor[3] += headingCorrectionFactor * densityDry_t_per_m3 * az * (1 - Kc) / Math.Tan(plateAlpha * Math.PI / 180.0);
                        }

                        // Only plates for which IsXMLPlateOfType returns true for 110 get the
                        // horizontal dynamic tractions: minus 0.75 times the heading-corrected
                        // density times ay, and the same times ax.
                        if (isDynamicLoadCondition && PlateCmd.IsXMLPlateOfType(xmlPlate, 110))
                        {
                            transTransLoadFactor[3] += -0.75 * headingCorrectionFactor * densityDry_t_per_m3 * ay;
                            transVertLoadFactor[3] += -0.75 * headingCorrectionFactor * densityDry_t_per_m3 * ax;
                        }
                    }

                    // create a plate format load now
                    PlateLoadType xmlPlateLoad = xmlDryCargoLoad.PlateLoad.Append();
                    // Each plate gets one plate load keyed by its plate ID, and its normal
                    // pressure function is always written, even when all factors are zero.
                    xmlPlateLoad.PlateID.Value = FEMCommands_Plates.GetXMLPlateID(xmlPlate);

                    // normal load
                    LoadFunctionType xmlNormLoadFunc = xmlPlateLoad.NormalPressure.Append();
                    // K1 to K3 are written with their sign flipped through the pressure-factor
                    // conversion, while K4 uses the plain pressure conversion without a sign
                    // change.
                    xmlNormLoadFunc.K1.Value = pressureFactorRULEtoXML(-normLoadFactor[1]);
                    xmlNormLoadFunc.K2.Value = pressureFactorRULEtoXML(-normLoadFactor[2]);
                    xmlNormLoadFunc.K3.Value = pressureFactorRULEtoXML(-normLoadFactor[3]);
                    xmlNormLoadFunc.K4.Value = pressureRULEtoXML(normLoadFactor[4]);

                    //traction in vertical direction
                    if (Math.Abs(transLongLoadFactor[1]) > 0 || Math.Abs(transLongLoadFactor[2]) > 0 || Math.Abs(transLongLoadFactor[3]) > 0 || Math.Abs(transLongLoadFactor[4]) > 0)
                    {
                        // A traction function is appended only when one of its factors is
                        // non-zero, so plates without slope or dynamic terms carry normal pressure
                        // only.
                        DryTractionType xmlVertTransLoadFunc = xmlPlateLoad.ShearTraction.Append();
                        xmlVertTransLoadFunc.K1.Value = pressureFactorRULEtoXML(-transLongLoadFactor[1]);
                        xmlVertTransLoadFunc.K2.Value = pressureFactorRULEtoXML(-transLongLoadFactor[2]);
                        xmlVertTransLoadFunc.K3.Value = pressureFactorRULEtoXML(-transLongLoadFactor[3]);
                        xmlVertTransLoadFunc.K4.Value = pressureRULEtoXML(transLongLoadFactor[4]);
                        xmlVertTransLoadFunc.TractionType.Value = "vertical";
                        // The load direction is given as two points: the start of the plate normal
                        // vector in XML coordinates, and that point plus the traction direction
                        // vector for direction index 1.
                        Vector tractionLoadDirectionVector = PlateCmd.GetTractionLoadDirection(xmlPlate, 1);
                        Vector PointSP = new Vector();
                        PlateCmd.GetXMLPlateNormalVectorSP(xmlPlate, ref PointSP.x, ref PointSP.y, ref PointSP.z);
                        PointSP.x = xGLOBALtoXML(PointSP.x);
                        PointSP.y = yGLOBALtoXML(PointSP.y);
                        PointSP.z = zGLOBALtoXML(PointSP.z);
                        Vector PointSP_tractionLoadDirection = Vector.add(PointSP, tractionLoadDirectionVector);
                        LoadDirectionType xmlVertTransLoadCoord = xmlVertTransLoadFunc.LoadDirection.Append();
                        PointType startPointType = xmlVertTransLoadCoord.FirstPoint.Append();
                        startPointType.X.Value = PointSP.x;
                        startPointType.Y.Value = PointSP.y;
                        startPointType.Z.Value = PointSP.z;
                        PointType endPointType = xmlVertTransLoadCoord.SecondPoint.Append();
                        endPointType.X.Value = PointSP_tractionLoadDirection.x;
                        endPointType.Y.Value = PointSP_tractionLoadDirection.y;
                        endPointType.Z.Value = PointSP_tractionLoadDirection.z;
                    }

                    //traction in transversal direction
                    if (Math.Abs(transTransLoadFactor[1]) > 0 || Math.Abs(transTransLoadFactor[2]) > 0 || Math.Abs(transTransLoadFactor[3]) > 0 || Math.Abs(transTransLoadFactor[4]) > 0)
                    {
                        DryTractionType xmlHorTransLoadFunc = xmlPlateLoad.ShearTraction.Append();
                        xmlHorTransLoadFunc.K1.Value = pressureFactorRULEtoXML(-transTransLoadFactor[1]);
                        xmlHorTransLoadFunc.K2.Value = pressureFactorRULEtoXML(-transTransLoadFactor[2]);
                        xmlHorTransLoadFunc.K3.Value = pressureFactorRULEtoXML(-transTransLoadFactor[3]);
                        xmlHorTransLoadFunc.K4.Value = pressureRULEtoXML(transTransLoadFactor[4]);
                        xmlHorTransLoadFunc.TractionType.Value = "transversal";
                        // This has the same layout as the vertical traction, using direction index
                        // 3 with the traction type set to transversal.
                        Vector tractionLoadDirectionVector = PlateCmd.GetTractionLoadDirection(xmlPlate, 3);
                        Vector PointSP = new Vector();
                        PlateCmd.GetXMLPlateNormalVectorSP(xmlPlate, ref PointSP.x, ref PointSP.y, ref PointSP.z);
                        PointSP.x = xGLOBALtoXML(PointSP.x);
                        PointSP.y = yGLOBALtoXML(PointSP.y);
                        PointSP.z = zGLOBALtoXML(PointSP.z);
                        Vector PointSP_tractionLoadDirection = Vector.add(PointSP, tractionLoadDirectionVector);
                        LoadDirectionType xmlHorTransLoadCoord = xmlHorTransLoadFunc.LoadDirection.Append();
                        PointType startPointType = xmlHorTransLoadCoord.FirstPoint.Append();
                        startPointType.X.Value = PointSP.x;
                        startPointType.Y.Value = PointSP.y;
                        startPointType.Z.Value = PointSP.z;
                        PointType endPointType = xmlHorTransLoadCoord.SecondPoint.Append();
                        endPointType.X.Value = PointSP_tractionLoadDirection.x;
                        endPointType.Y.Value = PointSP_tractionLoadDirection.y;
                        endPointType.Z.Value = PointSP_tractionLoadDirection.z;
                    }

                    //traction in longitudinal direction
                    if (Math.Abs(transVertLoadFactor[1]) > 0 || Math.Abs(transVertLoadFactor[2]) > 0 || Math.Abs(transVertLoadFactor[3]) > 0 || Math.Abs(transVertLoadFactor[4]) > 0)
                    {
                        DryTractionType xmlHorTransLoadFunc = xmlPlateLoad.ShearTraction.Append();
                        xmlHorTransLoadFunc.K1.Value = pressureFactorRULEtoXML(-transVertLoadFactor[1]);
                        xmlHorTransLoadFunc.K2.Value = pressureFactorRULEtoXML(-transVertLoadFactor[2]);
                        xmlHorTransLoadFunc.K3.Value = pressureFactorRULEtoXML(-transVertLoadFactor[3]);
                        xmlHorTransLoadFunc.K4.Value = pressureRULEtoXML(transVertLoadFactor[4]);
                        xmlHorTransLoadFunc.TractionType.Value = "longitudinal";
                        // This uses direction index 2 with the traction type set to longitudinal.
                        // Its factors come from transVertLoadFactor, which holds the ax term.
                        Vector tractionLoadDirectionVector = PlateCmd.GetTractionLoadDirection(xmlPlate, 2);
                        Vector PointSP = new Vector();
                        PlateCmd.GetXMLPlateNormalVectorSP(xmlPlate, ref PointSP.x, ref PointSP.y, ref PointSP.z);
                        PointSP.x = xGLOBALtoXML(PointSP.x);
                        PointSP.y = yGLOBALtoXML(PointSP.y);
                        PointSP.z = zGLOBALtoXML(PointSP.z);
                        Vector PointSP_tractionLoadDirection = Vector.add(PointSP, tractionLoadDirectionVector);
                        LoadDirectionType xmlHorTransLoadCoord = xmlHorTransLoadFunc.LoadDirection.Append();
                        PointType startPointType = xmlHorTransLoadCoord.FirstPoint.Append();
                        startPointType.X.Value = PointSP.x;
                        startPointType.Y.Value = PointSP.y;
                        startPointType.Z.Value = PointSP.z;
                        PointType endPointType = xmlHorTransLoadCoord.SecondPoint.Append();
                        endPointType.X.Value = PointSP_tractionLoadDirection.x;
                        endPointType.Y.Value = PointSP_tractionLoadDirection.y;
                        endPointType.Z.Value = PointSP_tractionLoadDirection.z;
                    }
                }
            }

            // The log is written after the export and repeats the inputs together with derived
            // volumes, hatch dimensions and the effective density.
            LogFileNewLine(2);
            LogFileHeader2("Compartment load", 1);
            LogFileText("Compartment", csisComp.mName, "", 0);

            // Load types other than 5 and 7 are logged as Unknown.
            string loadTypeStr = "Unknown";
            //Clean area case
            if (loadType == 5)
                loadTypeStr = "Dry bulk cargo (cargo hold fully filled)";
            else if (loadType == 7)
                loadTypeStr = "Dry bulk cargo (cargo hold partially filled)";

            LogFileText("Load type", loadTypeStr, "", 0);
            double compVolumge = FEMCommands_Compartments.GetCSISCompartmentVolume(csisComp); //For the whole compartment including hatch coaming stuff
            LogFileDouble("Volume of cargo hold (including hatch coaming), VFull", compVolumge, "m^3", 1, 0);
            double hatchVolume = CompCmd.GetCSISCompartmentHatchVolume(csisComp);
            // VH is the full compartment volume minus the hatch volume. This matches the
            // subtraction in the fully filled density fallback, although that one starts from the
            // XML compartment volume.
            double compVolumgeExclHatchVolume = compVolumge - hatchVolume;
            LogFileDouble("Volume of cargo hold (excluding hatch coaming), VH", compVolumgeExclHatchVolume, "m^3", 1, 0);

            double hatchTop = FEMCommands_Compartments.GetCSISCompartmentTopOfHatch(csisComp);
            LogFileDouble("Top of hatch", hatchTop, "m", 3, 0);
            double hatchBreadth = FEMCommands_Compartments.GetCSISCompartmentBreadthOfHatch(csisComp);
            LogFileDouble("Breadh of hatch", hatchBreadth, "m", 3, 0);
            double hatchLength = FEMCommands_Compartments.GetCSISCompartmentLengthOfHatch(csisComp);
            LogFileDouble("Length of hatch", hatchLength, "m", 3, 0);
            LogFileDouble("Bulk cargo mass", cargoMass, "t", 1, 0);

            LogFileDouble("Effective bulk cargo density", densityDry_t_per_m3, "t/m^3", 3, 0);
            LogFileDouble("Angle of repose", angleOfRepose, "deg", 1, 0);
            // COG and accelerations are logged only for dynamic conditions. The heading label
            // tells the heavy bulk cargo COG apart from the compartment COG.
            if (isDynamicLoadCondition)
            {
                LogFileDouble("Heading correction factor", headingCorrectionFactor, "", 2, 0);
                LogFileDouble("Dry cargo factor", dryCargoFactor, "", 2, 0);
                
                if (loadType == 7)
                    LogFileText("Cargo volume centre of gravity", "", "", 0);
                else
                    LogFileText("Compartment centre of gravity", "", "", 0);
                // The x coordinate is logged as a frame number through mToFrameNo, while y and z
                // are logged in metres.
                LogFileText("   COG X", mToFrameNo(refCogX), "", 0);
                LogFileDouble("   COG Y", refCogY, "m", 3, 0);
                LogFileDouble("   COG Z", refCogZ, "m", 3, 0);

                if (loadType == 7)
                    LogFileText("Accelerations in COG of cargo volume", "", "", 0);
                else
                    LogFileText("Accelerations in COG of compartment", "", "", 0);
                LogFileDouble("   ax", ax, "m/s^2", 4, 0);
                LogFileDouble("   ay", ay, "m/s^2", 4, 0);
                LogFileDouble("   az", az, "m/s^2", 4, 0);
            }
        }
    }
}
