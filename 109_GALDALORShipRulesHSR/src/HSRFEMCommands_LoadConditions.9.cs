/*
 * Builds the HSR finite-element load data for one loading condition. It writes dry bulk cargo
 * pressure and traction scripts into the current XML load case, and line loads along hatch
 * coamings from the sea pressure on exposed deck. It also writes surface loads from distributed
 * deck loads and adds seawater fill to ballast tanks lying under a cargo hold. The methods share
 * inherited state: the XML load case _xmlCurrentLC, and line and surface load collections that are
 * cleared, filled and then serialized in that order. SetLoadingConditionData stores rule values
 * such as draught, GM, load case and scenario through setters, and the hatch cover calculation
 * reads draught back through GetDraught.
 */
namespace GALDALOR.ShipRules.HSR
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.ShipRules.Common;
    using GALDALOR.ShipRules.HSR;
    using GRAPI;
    using Altova.Xml;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
    using System.Linq;

    // Handles all the compartments, blocks and load cases for HSR
    public partial class HSRFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /*
         *
         * Local support methods
         * 
         */

        /// <summary>
        /// Creates script for bulk load for compartment,
        /// Based on bulk load script in Parent class. -
        /// Changes base on lodaing condition and compartment CSIS object
        /// </summary>
        /// <param name="csisCompLoad"></param>
        /// <param name="loadingCondition"></param>
        private void CreateXmlBulkLoadScript(CCompLoad csisCompLoad, CLoadCondition loadingCondition, HSRLoadCaseEnum loadCase)
        {
            // A null compartment load is skipped without logging, unlike the missing-compartment
            // cases below.
            if (csisCompLoad == null)
                return;

            // Without a model compartment there is nothing to place the load in, so the problem is
            // logged as an error and no XML is written.
            CCompartment csisCargoHold = this.GetCSISCompartmentLoadCompartment(csisCompLoad);
            if (csisCargoHold == null)
            {
                LogFileNewLine(2);
                LogFileText("ERROR", "Unable to create compartment load (Compartment was not found in model)");
                return;
            }

            // The Genie compartment is needed for the point-in-compartment written below; an
            // unmapped hold is logged as a warning and skipped.
            CompartmentType xmlCompartment = this.CompCmd.GetXMLCompartment(csisCargoHold);
            if (xmlCompartment == null)
            {
                LogFileNewLine(2);
                LogFileText("WARNING", "Unable to create compartment load for compartment " + FEMCommands_Compartments.GetCSISCompartmentName(csisCargoHold) + " (No Genie compartment was mapped to this compartment)");
                return;
            }

            // Get load scenario and check for unnecessary dry cargo specifications
            Ship shipParent = ShipHM;
            // The scenario comes from the load condition owning the compartment load, not from the
            // loadingCondition argument. For steel loading, steel unloading and slack tanks the
            // code only warns and still generates the full bulk load.
            HSRLoadScenarioEnum loadScenario = FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(csisCompLoad.CLoadCondition);
            if (loadScenario == HSRLoadScenarioEnum.Steel_Loading || loadScenario == HSRLoadScenarioEnum.Steel_Unloading || loadScenario == HSRLoadScenarioEnum.Slack_Tanks)
            {
                LogFileNewLine(1);
                LogFileText("WARNING", "Bulk dry cargo load is specified for the load scenario: " + loadScenario.ToString() + " (This is not required according to the rules)");
            }

            // Get compartment type and check for unnecessary dry cargo specifications
            string compartmentName = csisCargoHold.mName;
            CommonSeaPressureScript seaPressureScript;
            // IACS CSR rules pick a different sea pressure script implementation, which
            // CommonBulkLoadScript then uses when it builds every script below.
            if (this.ShipHM.ApplicableRules.IsCsr_IACS)
            {
                seaPressureScript = new HSR_IACSFEMCommands_SeaPressureScript();
            }
            else
            {
                seaPressureScript = new HSRFEMCommands_SeaPressureScript();
            }
            CommonBulkLoadScript hullUtilCS = new CommonBulkLoadScript(this, seaPressureScript);
            // Only the P0/port loading scenario uses the simple bulk load form; the flag is passed
            // to every script generation and to every AddPressureOrTractionScript call.
            bool useSimpleBulkLoad = (loadScenario == HSRLoadScenarioEnum.Loading_Condition_P0_Or_Port_Loading_Condition);

            // Get fill type
            int csisCompFill = FEMCommands_LoadConditions.GetCSISCompartmentLoadType(csisCompLoad);

            // Calculate nodal loads for each node and load direction on the compartment
            CommonBulkLoadScript.LoadDirectionEnum loadDirection = CommonBulkLoadScript.LoadDirectionEnum.NormalPressure;

            // Get the compartment location
            double XG = 0;
            double YG = 0;
            double ZG = 0;
            // The centre of gravity starts as the compartment's own; for heavy bulk only ZG is
            // replaced by the computed cargo height, so XG and YG stay at the compartment
            // centroid.
            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisCargoHold, ref XG, ref YG, ref ZG);
            if (csisCompFill == (int)CompLoadTypeEnum.HeavyBulk)
            {
                ZG = this.CalculateCogZHeavyBulkLoad(csisCompLoad, out _, out _);
            }
            // Gets the accelerations for the rule load
            double accx = 0;
            double accy = 0;
            double accz = 0;
            // The accelerations are taken at (XG, YG, ZG) and are used by every script. accx and
            // accy also decide further down whether longitudinal and transverse traction blocks
            // are written at all.
            GetAccelerationsRuleLoad(loadingCondition, XG, YG, ZG, ref accx, ref accy, ref accz);

            // Get heading correction factor for CSR
            double headingCorrectionFactor = -1;
            if (this.ShipHM.ApplicableRules.IsCsr_IACS)
            {
                headingCorrectionFactor = GetHeadingCorrectionFactor();
            }
            
            // Get edition
            int edition = this.ShipHM.ApplicableRules.RuleEdition;

            // Create normal pressure
            string bulkScript = hullUtilCS.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, shipParent, csisCargoHold, csisCompLoad, loadingCondition, this, useSimpleBulkLoad, loadDirection, XG, YG, ZG,
                                                accx, accy, accz, headingCorrectionFactor, edition);

            // Write LC and bulk cargo block

            CompartmentLoadType dryCargo = _xmlCurrentLC.CompartmentLoad.Append();
            dryCargo.LoadType.Value = "Dry cargo";
            Vector globalPoint = new Vector();
            // Fills globalPoint with a point inside the Genie compartment; each coordinate is then
            // converted from global to XML units.
            CompCmd.GetXMLCompartmentPointInTank(xmlCompartment, globalPoint);
            PointType cargoSpace = dryCargo.PointInCompartment.Append();
            cargoSpace.X.Value = xGLOBALtoXML(globalPoint.x);
            cargoSpace.Y.Value = yGLOBALtoXML(globalPoint.y);
            cargoSpace.Z.Value = zGLOBALtoXML(globalPoint.z);
            DryCargoLoadType dryCargoLoad = dryCargo.DryCargoLoad.Append();

            // Compartment properties
            double angleOfRepose = FEMCommands_LoadConditions.GetCSISCompartmentLoadAngleOfRepose(csisCompLoad);
            double cargoDensty = FEMCommands_LoadConditions.GetCSISCompartmentLoadDensity(csisCompLoad);
            double cargoMass = FEMCommands_LoadConditions.GetCSISCompartmentLoadBulkCargoMass(csisCompLoad);

            dryCargoLoad.Density2.Value = densityRULEtoXML(cargoDensty);
            dryCargoLoad.AngleOfRepose.Value = angleRULEtoXML(angleOfRepose / 2);
            dryCargoLoad.TopBreadthRatio.Value = 0.5;
            // Volume is mass over density, for example mass 10000 and density 2.5 give 4000 before
            // unit conversion. A zero or negative density writes 0 instead of dividing.
            dryCargoLoad.DryBulkCargoVolume.Value = cargoDensty > 0 ? volumeRULEtoXML(cargoMass / cargoDensty) : 0;
            string cargoType;
            // Only FilledBulkHold counts as fully filled; heavy bulk and every other fill type are
            // written as partially filled. cargoType is also passed into each script block.
            if (csisCompFill == (int)CompLoadTypeEnum.FilledBulkHold)
            {
                dryCargoLoad.PartlyFilledVolume.Value = "no";
                cargoType = "fully filled";
            }
            else
            {
                dryCargoLoad.PartlyFilledVolume.Value = "yes";
                cargoType = "partially filled";
            }

            // Begin of Normal pressure script
            XmlDocument loadDoc = cargoSpace.Node.OwnerDocument;
            
            // Normal pressure and block
            LoadFunctionType normalPressure = dryCargoLoad.NormalPressure.Append();
            JSPressureFunctionType bulkLoadNormals = normalPressure.JSFunction.Append();
            AddPressureOrTractionScript(bulkScript, loadDoc, bulkLoadNormals, cargoType, loadCase, loadDirection, normalPressure,
                                                compartmentName, useSimpleBulkLoad);

            // Shear traction and block
            loadDirection = CommonBulkLoadScript.LoadDirectionEnum.VerticalTraction;
            bulkScript = hullUtilCS.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, shipParent, csisCargoHold, csisCompLoad, loadingCondition, this,
                                  useSimpleBulkLoad, loadDirection, XG, YG, ZG, accx, accy, accz, headingCorrectionFactor, edition);

            DryTractionType shearTraction = dryCargoLoad.ShearTraction.Append();
            JSPressureFunctionType bulkLoadShears = shearTraction.JSFunction.Append();
            AddPressureOrTractionScript(bulkScript, loadDoc, bulkLoadShears, cargoType, loadCase, loadDirection, shearTraction,
                                                compartmentName, useSimpleBulkLoad);


            // The traction direction is attached to the block after its script has been added.
            AddLoadDirectionForTractionLoad(shearTraction, loadDirection);

            // Shear traction and block
            if (Math.Abs(accx) > 0.001)
            {
                loadDirection = CommonBulkLoadScript.LoadDirectionEnum.LongitudinalTraction;
                bulkScript = hullUtilCS.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, shipParent, csisCargoHold, csisCompLoad, loadingCondition, this,
                                      useSimpleBulkLoad, loadDirection, XG, YG, ZG, accx, accy, accz, headingCorrectionFactor, edition);

                DryTractionType shearTractionX = dryCargoLoad.ShearTraction.Append();
                JSPressureFunctionType bulkLoadShearsX = shearTractionX.JSFunction.Append();
                AddPressureOrTractionScript(bulkScript, loadDoc, bulkLoadShearsX, cargoType, loadCase, loadDirection, shearTractionX,
                                                    compartmentName, useSimpleBulkLoad);
                AddLoadDirectionForTractionLoad(shearTractionX, loadDirection);
            }
            // Same rule for transverse traction with accy, giving at most three traction blocks
            // per cargo hold.
            if (Math.Abs(accy) > 0.001)
            {
                loadDirection = CommonBulkLoadScript.LoadDirectionEnum.TransverseTraction;
                bulkScript = hullUtilCS.GetScriptForBulkCompartmentLoad(loadCase, loadScenario, shipParent, csisCargoHold, csisCompLoad, loadingCondition, this,
                          useSimpleBulkLoad, loadDirection, XG, YG, ZG, accx, accy, accz, headingCorrectionFactor, edition);

                DryTractionType shearTractionY = dryCargoLoad.ShearTraction.Append();
                JSPressureFunctionType bulkLoadShearsY = shearTractionY.JSFunction.Append();
                AddPressureOrTractionScript(bulkScript, loadDoc, bulkLoadShearsY, cargoType, loadCase, loadDirection, shearTractionY,
                                                    compartmentName, useSimpleBulkLoad);
                AddLoadDirectionForTractionLoad(shearTractionY, loadDirection);
            }
        }

        //HSR replacement:
        private void CreateXmlHatchCoverLineLoads(List<double> xPos, List<double> yPos, List<double> zPos,
            List<double> pressuresDeckAll)
        {
            // When any input list is null the method returns before clearing or writing line
            // loads, so nothing is written for this call.
            if (xPos == null || yPos == null || zPos == null || pressuresDeckAll == null)
            {
                return;
            }

            // The pressures must form a full grid, for example 3 x 4 x 2 positions need 24 values.
            // Empty position lists with empty pressures pass this check and lead to the rule
            // pressure curve further down.
            if ((xPos.Count * yPos.Count * zPos.Count) != pressuresDeckAll.Count)
            {
                return;
            }

            // Hatch cover loads are only required in GSA LCs created for bulk carriers and not OBO
            if (!IsBulkCarrier)
            {
                return;
            }

            // Cleared once before the loop, so the loads of every hatch accumulate and are
            // serialized together at the end.
            ClearLineLoads();
            List<CCompartment> hatchCoamings = new List<CCompartment>();
            // Only hatch-type compartments are processed; any without a Genie mapping or without
            // usable dimensions are skipped.
            CompCmd.GetCSISCompartments(hatchCoamings, (int)Nauticus.Hull.Basis.CSRCompartmentTypeEnum.Hatch);
            foreach (CCompartment csisHatchCoaming in hatchCoamings)
            {
                CompartmentType xmlHatchCoaming = CompCmd.GetXMLCompartment(csisHatchCoaming);
                if (xmlHatchCoaming == null)
                    continue;

                double XminC = 0;
                double X1 = 0;
                double XmaxC = 0;
                double Y1 = 0;
                double Y2 = 0;
                double Y3 = 0;
                double zInner = 0;
                bool useAcross = false;

                // Get hatch coaming bounding box
                if (!CompCmd.GetCompartmentHatcDimensions(csisHatchCoaming, xmlHatchCoaming, out XminC, out X1, out XmaxC, out Y1, out Y2, out Y3, out zInner, out useAcross))
                {
                    continue;
                }

                // Get x pos on deck between the longitudinal bounds of the hatch coaming
                List<double> localPosDeck = new List<double>();
                // Eleven stations at tenths of the length, for example XminC 100 and XmaxC 120
                // give 100, 102, … 120. The ends are added again, along with any grid x strictly
                // inside the coaming.
                double interval = ((XmaxC - XminC) / 10.0);
                double x0 = XminC;
                for (int n = 0; n <= 10; n++)
                {
                    localPosDeck.Add(x0);
                    x0 += interval;
                }
                localPosDeck.Add(XminC);
                localPosDeck.Add(XmaxC);
                foreach (double xDeckPos in xPos)
                {
                    if ((xDeckPos > XminC && xDeckPos < XmaxC))
                    {
                        localPosDeck.Add(xDeckPos);
                    }
                }

                // Sort by x coordinate
                FEMCommands_Parent.DoubleListSort(true, localPosDeck);
                FEMCommands_Parent.DoubleListDeleteIdentical(0.01, localPosDeck);

                // Get draught
                double draught = GetDraught();

                // Get waterline and deck corner point
                List<double> listXWaterPlaneLine1 = new List<double>();
                List<double> listXWaterPlaneLine2 = new List<double>();
                List<double> zDeckValue = new List<double>();
                // The three lists get one value per deck station, index-aligned with localPosDeck,
                // which the cell loop below depends on.
                GetWaterlineAndDeckCornerData(localPosDeck, draught, listXWaterPlaneLine1, listXWaterPlaneLine2, zDeckValue);

                // Transverse strips span ±max(Y1, Y3) in ten steps, for example Y1 8 and Y3 6 give
                // -8 to 8 in steps of 1.6.
                double Yl = Math.Max(Y1, Y3);
                double y0 = -Yl;
                interval = ((Yl - y0) / 10.0);
                List<double> localPosSea = new List<double>();
                double y1 = y0;
                for (int n = 0; n <= 10; n++)
                {
                    localPosSea.Add(y1);
                    y1 = y1 + interval;
                }
                List<double> sumAreaSea = new List<double>();
                List<double> pressureSea = new List<double>();
                // Each cell takes the midpoint of adjacent stations, with waterline and deck
                // heights averaged over the two ends.
                for (int i = 0; i < (localPosDeck.Count - 1); i++)
                {
                    double xMidPos = (localPosDeck[i + 1] + localPosDeck[i]) / 2;
                    double Z2 = (listXWaterPlaneLine1[i] + listXWaterPlaneLine1[i + 1]) / 2;
                    double Z1 = (listXWaterPlaneLine2[i] + listXWaterPlaneLine2[i + 1]) / 2;
                    double Z7 = (zDeckValue[i] + zDeckValue[i + 1]) / 2;
                    for (int j = 0; j < (localPosSea.Count - 1); j++)
                    {
                        double yMidLocal = (localPosSea[j + 1] + localPosSea[j]) / 2;
                        double z = Z7;
                        double zCalc;
                        // zCalc is interpolated between Y1 at XminC and Y2 at X1 in front of X1,
                        // and between Y2 and Y3 aft of it. Cells whose mid y lies outside that
                        // half-breadth are not counted.
                        if (xMidPos < X1)
                        {
                            zCalc = InterpolateValue(XminC, X1, Y1, Y2, xMidPos);
                        }
                        else
                        {
                            zCalc = InterpolateValue(X1, XmaxC, Y2, Y3, xMidPos);
                        }
                        if (Math.Abs(yMidLocal) < Math.Abs(zCalc))
                        {
                            // Area and pressure are appended together, keeping sumAreaSea and
                            // pressureSea index-aligned.
                            double sumArea = (localPosDeck[i + 1] - localPosDeck[i]) * (localPosSea[j + 1] - localPosSea[j]);
                            sumAreaSea.Add(sumArea);
                            double externalPress;

                            // If there is an explicit triangulation use that, otherwise use the rule pressure curve
                            Vector location = new Vector(xMidPos, yMidLocal, z);
                            if (pressuresDeckAll.Count > 0)
                            {
                                // A non-empty pressure grid is interpolated at the cell centre;
                                // otherwise the rule exposed-deck pressure is used with the
                                // averaged waterline and deck heights.
                                externalPress = InterpolatePressureFromGrid(xPos, yPos, zPos, pressuresDeckAll, location);
                            }
                            else
                            {
                                externalPress = GetExternalSeaPressureOnExposedDeck(xMidPos, yMidLocal, z, Z2, Z1, Z7);
                            }
                            pressureSea.Add(externalPress);
                        }
                    }
                }
                List<double> pressuresSeaCoverDeciSqrMeter = new List<double>();
                // Converts the deck pressures to hatch cover pressures using zInner and the
                // moulded depth D. The summing loop runs over this output list and indexes
                // sumAreaSea with the same index.
                GetExternalSeaPressuresHatchCover(pressureSea, zInner, ShipHM.MainDimensions.D, pressuresSeaCoverDeciSqrMeter);

                // Total force is the sum of cell area times cover pressure.
                double totalAreaPress = 0;
                for (int i = 0; i < pressuresSeaCoverDeciSqrMeter.Count; i++)
                {
                    totalAreaPress = totalAreaPress + (sumAreaSea[i] * pressuresSeaCoverDeciSqrMeter[i]);
                }
                if (Math.Abs(totalAreaPress) > 0)
                {
                    Vector cornerPoint1 = new Vector(X1 - XminC, Y2 - Y1, 0);
                    Vector cornerPoint2 = new Vector(XmaxC - X1, Y3 - Y2, 0);
                    // Spreads the total force evenly over the coaming perimeter: two sloped side
                    // lengths per side plus end widths 2·Y1 and 2·Y3. For example, a coaming from
                    // x 0 to 20 with X1 10 and all Y at 5 has a perimeter of 2·(10+10+5+5) = 60,
                    // so a total of 600 gives -10 per unit length. The sign makes the load point
                    // down.
                    Vector forceDeckLine = new Vector(0, 0, -totalAreaPress / (2 * (cornerPoint1.length() + cornerPoint2.length() + Y1 + Y3)));
                    forceDeckLine.z = Math.Round(forceDeckLine.z, 6, MidpointRounding.AwayFromZero);
                    Vector minXminY = new Vector(XminC, -Y1, zInner);
                    Vector minXmaxY = new Vector(XminC, Y1, zInner);

                    Vector midXminY = new Vector(X1, -Y2, zInner);
                    Vector midXmaxY = new Vector(X1, Y2, zInner);

                    Vector maxXminY = new Vector(XmaxC, -Y3, zInner);
                    Vector maxXmaxY = new Vector(XmaxC, Y3, zInner);

                    // The four-edge layout runs straight sides from XminC to XmaxC, ignoring X1.
                    // Otherwise each side is split at X1 into two edges, plus the two ends, all at
                    // height zInner.
                    if (useAcross)
                    {
                        AddLineLoad(new LineLoad(minXminY, maxXminY, forceDeckLine));
                        AddLineLoad(new LineLoad(minXmaxY, maxXmaxY, forceDeckLine));
                        AddLineLoad(new LineLoad(minXminY, minXmaxY, forceDeckLine));
                        AddLineLoad(new LineLoad(maxXminY, maxXmaxY, forceDeckLine));
                    }
                    else
                    {
                        AddLineLoad(new LineLoad(minXminY, midXminY, forceDeckLine));
                        AddLineLoad(new LineLoad(minXmaxY, midXmaxY, forceDeckLine));

                        AddLineLoad(new LineLoad(midXminY, maxXminY, forceDeckLine));
                        AddLineLoad(new LineLoad(midXmaxY, maxXmaxY, forceDeckLine));

                        AddLineLoad(new LineLoad(minXminY, minXmaxY, forceDeckLine));
                        AddLineLoad(new LineLoad(maxXminY, maxXmaxY, forceDeckLine));
                    }
                }
            }

            // Serialized once after all hatches, including when no hatch added a load.
            CreateXMLLineLoads();
        }

        /// <summary>
        /// SURFACE LOAD
        /// Create surface load for LC if there is a reference to a deck load
        /// </summary>
        /// <param name="csisLC"></param>
        private void CreateXmlDeckLoads(CLoadCondition csisLC)
        {
            if (csisLC == null)
            {
                return; 
            }

            // Each distributed load row of the condition is handled independently below.
            CDistributedLoadRow[] csisDeckLoads = csisLC.GetCDistributedLoadRows();
            if (csisDeckLoads == null || csisDeckLoads.Length == 0)
            {
                return;
            }

            foreach (CDistributedLoadRow csisDecLoad in csisDeckLoads)
            {
                // Cleared for each row, so every row's surface loads are written and logged on
                // their own. CreateDeckLoad fills the collection that the loop then reads.
                ClearSurfaceLoads();

                CreateDeckLoad(csisDecLoad);

                // Set pressure for decl loads
                foreach (SurfaceLoad surfaceLoad in _surfaceLoads)
                {
                    double csisLoad = csisCompAndLoadsDSF.GetDeckLoadIntensity(surfaceLoad.DeckLoad);
                    foreach (PressurePoint point in surfaceLoad.ApplicationAreaPolygon)
                    {
                        GetDistributedDeckLoad(point.Position.x, point.Position.y, csisLoad, out double dssWeight, out double cargoLoad);
                        // The pressure is the negated sum of both parts, for example dssWeight 2
                        // and cargoLoad 10 give -12.
                        point.Pressure = -(dssWeight + cargoLoad);
                    }
                }
                // Writing and logging happen once per row, inside the loop.
                this.CreateXMLSurfaceLoads();
                LogSurfaceLoads();
            }
        }


        /// <summary>
        /// Create ballast water load cases for bulk carrier from user spec
        /// </summary>
        /// <param name="csisLoadCondition"></param>
        /// <param name="csisCargoHold"></param>
        /// <param name="csisMasterHold"></param>
        /// <param name="ballastTanks"></param>
        /// <param name="tankContent"></param>
       public void CreateBallastCompartmentLoadsBulkCarrier(CLoadCondition csisLoadCondition, CCompartment csisCargoHold,
            CCompartment csisMasterHold, List<CCompartment> ballastTanks, int tankContent)
        {
            if (csisLoadCondition == null)
            {
                return;
            }

            if (csisCargoHold == null)
            {
                return;
            }

            // tankContent is a bit mask of contents; zero matches no tank, so the method returns
            // early.
            if (tankContent == 0)
            {
                return;
            }

            // A positive hold length is required because the overlap test divides by it.
            double cargoLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(csisCargoHold);
            if (cargoLength <= 0)
            {
                return;
            }

            // Go through all ballast tanks and create cases 
            for (int i = 0; i < ballastTanks.Count; i++)
            {
                // Check compartment content
                CCompartment csisBallastTank = ballastTanks[i];
                bool useLFL = ShipHM.ApplicableRules.IsLFL;
                int csisCompContent = FEMCommands_Compartments.GetCSISCompartmentContent(csisBallastTank, useLFL);

                // A tank is used only when its content shares a bit with tankContent. For example,
                // mask 6 and content 4 give 4 and the tank is kept, while content 1 gives 0 and it
                // is skipped.
                if ((tankContent & csisCompContent) <= 0)
                    continue;

                double ballastTankLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(csisBallastTank);
                double overlapBallast = 0;
                double overlapLengthY = 0;
                double overlapleNgthZ = 0;
                FEMCommands_Compartments.GetCSISCompartmentsBoundingBoxOverlap(csisCargoHold, csisBallastTank, ref overlapBallast, ref overlapLengthY, ref overlapleNgthZ);

                // Filter out based on overlap
                // Filter out if coverage is smaller then 80%
                if (((overlapBallast / cargoLength) > 0.8) || (overlapBallast / ballastTankLength) > 0.8)
                {
                    // Check if overlap is higher relative to master hold 
                    bool withMasterHold = false;

                    // A tank that also overlaps the master hold by more than 80% is marked as
                    // belonging to it and is not filled for this hold.
                    if (csisMasterHold != null)
                    {
                        double masterHoldLength = FEMCommands_Compartments.GetCSISCompartmentBoundingBoxLength(csisMasterHold);

                        if (masterHoldLength > 0)
                        {
                            overlapBallast = 0;
                            overlapLengthY = 0;
                            overlapleNgthZ = 0;
                            FEMCommands_Compartments.GetCSISCompartmentsBoundingBoxOverlap(csisMasterHold, csisBallastTank, ref overlapBallast, ref overlapLengthY, ref overlapleNgthZ);

                            if (((overlapBallast / masterHoldLength) > 0.8) || (overlapBallast / ballastTankLength) > 0.8)
                            {
                                withMasterHold = true;
                            }
                        }
                    }

                    if (!withMasterHold)
                    {
                        // Fill compartment
                        double densityHD = 1.025; // Standard rule value    
                        double zus = 0;
                        double xMin = 0, xMax = 0, yMin = 0, yMax = 0, zMin = 0, zMax = 0;
                        FEMCommands_Compartments.GetCSISCompartmentBoundingBox(csisBallastTank, ref xMin, ref xMax, ref yMin, ref yMax, ref zMin, ref zMax);
                        CreateCSISLiquidLoad(csisLoadCondition, csisBallastTank, csisCompContent, densityHD, zus, zMax);
                    }
                }
            }                 
        }


        /// <summary>
        /// Set local rule values based on given loading condition 
        /// </summary> 
        /// <param name="csisLC"></param>
        public override void SetLoadingConditionData(CLoadCondition csisLC)
        {
            if (csisLC == null)
            {
                return;
            }

            // Draught - get parameter from LC
            double draft = FEMCommands_LoadConditions.GetCSISLoadConditionDraught(csisLC);
            SetDraught(draft);

            // Radius og gyration - get parameter from LC
            double kr = FEMCommands_LoadConditions.GetCSISLoadConditionRollRadiusOfGyration(csisLC);
            Setkr(kr);

            // Metacenter - get parameter from LC
            double GM = FEMCommands_LoadConditions.GetCSISLoadConditionMetacentricHeight(csisLC);
            SetGM(GM);

          


            // Displacement - get parameter from LC
            double dis = FEMCommands_LoadConditions.GetCSISLoadConditionDisplacement(csisLC);

            SetDisplacement(dis);

            // Waterline area  - get parameter from LC, so that it corresponds to draught
            double wpA = FEMCommands_LoadConditions.GetCSISLoadConditionWaterPlaneArea(csisLC);
            SetWaterPlaneArea(wpA);

            // The harbour flag is true only when the load case equals Static.
            int csisLoadCase = FEMCommands_LoadConditions.GetCSISLoadConditionLoadCase(csisLC);
            // 23 = Harbor
            SetLoadCase((short)csisLoadCase);
            SetIsHarbourCondition(csisLoadCase == (int)HSRLoadCaseEnum.Static);

            // A flooding condition type sets the damage probability level; every other type uses
            // ANY.
            if (FEMCommands_LoadConditions.GetCSISLoadConditionType(csisLC) == (int)LoadConditionTypeEnum.HSRFlooding)
                // 21=Damage condition
                SetProbLevel((int)SupplLoadCaseProbLevelEnum.DAMAGE);
            else
                SetProbLevel((int)SupplLoadCaseProbLevelEnum.ANY);

            // Bending Moment
            bool sagging = FEMCommands_LoadConditions.GetCSISLoadConditionSaggingCondition(csisLC);
            // Hogging is stored as the opposite of the sagging flag.
            SetIsHoggingCondition(!sagging);

            //Select scenario
            switch (FEMCommands_LoadConditions.GetCSISLoadConditionLoadScenario(csisLC))
            {
                case HSRLoadScenarioEnum.Ballast_Voyage:
                    _rlsdef.loadScenario = (int)HSRLoadScenarioEnum.Ballast_Voyage;
                    break;
                case HSRLoadScenarioEnum.Loading_Condition_P0_Or_Port_Loading_Condition:
                    _rlsdef.loadScenario = (int)HSRLoadScenarioEnum.Loading_Condition_P0_Or_Port_Loading_Condition;
                    break;
                case HSRLoadScenarioEnum.Steel_Loading:
                    _rlsdef.loadScenario = (int)HSRLoadScenarioEnum.Steel_Loading;
                    break;
                case HSRLoadScenarioEnum.Slack_Tanks:
                    _rlsdef.loadScenario = (int)HSRLoadScenarioEnum.Slack_Tanks;
                    break;
                case HSRLoadScenarioEnum.Steel_Unloading:
                    _rlsdef.loadScenario = (int)HSRLoadScenarioEnum.Ballast_Voyage;
                    break;
                case HSRLoadScenarioEnum.Port_Loading_For_Non_Bulkcarriers:
                    break;
                default:
                    break;
            }
        }
    }
}
