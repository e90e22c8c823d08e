using Weldetec.TaskExecution;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFFacade;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Obrezo.Hull.CrossSection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfFacade
{
    public static class SfDataTransfer
    {
        private const double IsZeroTolerance = 0.000001;
        private const int FlatBarStiffenerTypeNo = 10;
        private const double StiffHeightToBePlate = 0.000001;
        private const bool AllStiffsToBePlate = true;

        public static bool CheckIfCanExecute(Ship shipData, MCrossSection crossSection)
        {
            return !crossSection.IsTransverseBulkhead;
        }

        public static bool CheckIfCanExecute(Ship shipData, MCrossSection crossSection, ref RuleErrorList errorList)
        {
            bool bCanCalculate = !crossSection.IsTransverseBulkhead;

            if (!bCanCalculate)
            {
                errorList.AddMessage("Not able to calculate shearflow.",
                    "This section is a transverse bulkhead and shearflow cannot be calculated.");
            }
            return bCanCalculate;
        }

        [Obsolete("Please call the method with the error list instead.")]
        public static void RunShearFlowAnalysisForSection(Ship shipData, ref MCrossSection crossSection)
        {
            var errorList = new RuleErrorList();
            RunShearFlowAnalysisForSection(shipData, ref crossSection, ref errorList);
        }

        public static void RunShearFlowAnalysisForSection(Ship shipData, ref MCrossSection crossSection, ref RuleErrorList errorList)
        {
            Dictionary<MSegment, SfSegment> segmentMappingArray;
            Dictionary<SfSegment, SfSegment> segmentSplitMapping;

            // Setup can return null when the analysis object is missing. The calculation is then
            // skipped.
            var shearFlowSection = SetUpShearFlowCalc(shipData, crossSection, out segmentMappingArray,
                out segmentSplitMapping, ref errorList);
            if (shearFlowSection == null)
            {
                return;
            }

            var shearflowCalc = new SfCalculation.SfCalculation();
            shearflowCalc.CalculateShearFlow(ref shearFlowSection, ref errorList);

            StoreShearFlowAnalysisOnSection(shearFlowSection, segmentMappingArray, segmentSplitMapping, ref crossSection);
        }



        /// <summary>
        /// Adding on the results of shear flow from the segments which 
        /// had to be dependent on the order of the calculation.
        /// Recursive function, will add on shear flow results for the next segment down aswell.
        /// </summary>
        /// <param name="shearFlowSegm">Shear flow segment we need to check if got split.</param>
        /// <param name="hullModelSfPoints">Shearflow points of hull model segment</param>
        /// <param name="segmentSplitMapping">Dictionary of segments that had to be split.</param>
        private static void AddSplittedPartOfSegment(SfSegment shearFlowSegm,
            MShearFlowPoints hullModelSfPoints,
            Dictionary<SfSegment, SfSegment> segmentSplitMapping)
        {

            if (segmentSplitMapping.ContainsKey(shearFlowSegm))
            {
                SfSegment otherPart;
                segmentSplitMapping.TryGetValue(shearFlowSegm, out otherPart);
                if (otherPart == null)
                {
                    return;
                }
                foreach (SfPoint segmPt in otherPart.ShearFlowPoints)
                {

                    MShearFlowPoint newShFPoint = new MShearFlowPoint(segmPt);
                    hullModelSfPoints.Add(newShFPoint);
                }

                AddSplittedPartOfSegment(otherPart, hullModelSfPoints, segmentSplitMapping);
            }
        }

        /// <summary>
        /// Take care of the calculations performed on the shear flow cross section by putting the calculated 
        /// values back onto the FORAN cross section.
        /// </summary>
        public static void StoreShearFlowAnalysisOnSection(SfCrossSection shearFlowSection,
            Dictionary<MSegment, SfSegment> segmentMappingArray,
            Dictionary<SfSegment, SfSegment> segmentSplitMapping,
            ref MCrossSection crossSection)
        {
            MShearFlowSection shearFlowResultSection = new MShearFlowSection(crossSection);

            foreach (var item in segmentMappingArray)
            {
                MSegment hullModelSegm = item.Key;
                SfSegment shearFlowSegm = item.Value;

                MShearFlowPoints hullModelSfPoints = new MShearFlowPoints(hullModelSegm);

                foreach (SfPoint segmPt in shearFlowSegm.ShearFlowPoints)
                {

                    MShearFlowPoint newShFPoint = new MShearFlowPoint(segmPt);
                    hullModelSfPoints.Add(newShFPoint);
                }

                AddSplittedPartOfSegment(shearFlowSegm, hullModelSfPoints, segmentSplitMapping);
            }

            // Transfer global values from section
            shearFlowResultSection.AccumulatedFy = shearFlowSection.AccFy * Force.Newton;
            shearFlowResultSection.AccumulatedFz = shearFlowSection.AccFz * Force.Newton;
            shearFlowResultSection.AccumulatedMx = shearFlowSection.AccMx * Force.Newton;
            shearFlowResultSection.ShearCentreY = shearFlowSection.ShearCentreY.ValueInMeter * Length.Meter;
            shearFlowResultSection.ShearCentreZ = shearFlowSection.ShearCentreZ.ValueInMeter * Length.Meter;
            shearFlowResultSection.TorsionI = shearFlowSection.TorsionI.ValueInQuadroMeter * SecondMomentOfArea.MeterTotheFourth;
            shearFlowResultSection.Iww = shearFlowSection.Iww * Length.Meter * Length.Meter * Length.Meter * Length.Meter * Length.Meter * Length.Meter;
        }

        public static SfCrossSection SetUpShearFlowCalc(Ship shipData, MCrossSection crossSection, ref RuleErrorList errorList)
        {
            Dictionary<MSegment, SfSegment> segmentMappingArray;
            Dictionary<SfSegment, SfSegment> segmentSplitMapping;
            return SetUpShearFlowCalc(shipData, crossSection, out segmentMappingArray, out segmentSplitMapping, ref errorList);
        }

        /// <summary>
        /// Prepare all of the input for the Shear Flow calculation.
        /// </summary>
        public static SfCrossSection SetUpShearFlowCalc(Ship shipData, MCrossSection crossSection,
            out Dictionary<MSegment, SfSegment> segmentMappingArray, out Dictionary<SfSegment, SfSegment> segmentSplitMapping, ref RuleErrorList errorList)
        {
            // A null list is replaced, so later calls never need to check errorList for null.
            if (errorList == null)
            {
                errorList = new RuleErrorList();
            }

            segmentMappingArray = new Dictionary<MSegment, SfSegment>();
            segmentSplitMapping = new Dictionary<SfSegment, SfSegment>();
            var nodeMappingArray = new Dictionary<MNode, SfNode>();
            var cellMappingArray = new Dictionary<MCell, SfCell>();
            var unMatchedSegments = new List<MSegment>();

            double corrosionFraction;
            bool subtractedCutOuts;
            bool isMirrored = crossSection.IsMirrored;

            var shearFlowCS = PrepareCrossSectionData(shipData, crossSection, out corrosionFraction,
                out subtractedCutOuts, ref errorList);
            if (shearFlowCS == null)
                return null;

            bool bCompartmentCellExist = true;

            // Some transformation for some section doen't have compartment with cells (such as shell bending)
            if (crossSection.Compartments.Count == 0)
            {
                bCompartmentCellExist = false;
            }
            else
            {
                foreach (var currentCompartment in crossSection.Compartments)
                {
                    foreach (var currentCell in currentCompartment.Cells)
                    {
                        // Cells with zero or negative area are skipped, so they are never added to
                        // the closed-cell list here.
                        if (currentCell.Area > 0)
                        {
                            var shearFlowCell = FindOrCreateCell(ref cellMappingArray, currentCell);
                            // Create the cell now while at the same time accumulating area
                            shearFlowCS.ClosedCells.AddAtTail(shearFlowCell);
                        }
                    }
                }
            }

            // loop over panels on ship model and setup shear flow panels. Also loop over segments
            // and setup shear flow segments
            long buckStiff = 0;
            long badLiner = 0;

            HgCrossSection hgCrossSection = crossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;

            foreach (var currentPanel in crossSection.Panels)
            {
                var panelScriptId = currentPanel.ScriptId;
                var panelName = currentPanel.Name;
                if (string.IsNullOrEmpty(panelName))
                {
                    panelName = panelScriptId;
                }
                //Some panels will not be taken into account at all in the shear flow, just ignore them
                if (currentPanel.StartSegment.Level1Position == MEnumLevel1.SideShellPort ||
                    currentPanel.StartSegment.Level1Position == MEnumLevel1.SideShellStarboard)
                {
                    continue;
                }

                double shearEff = 100;
                // Panels without plates start at 0 % efficiency. The default is 100 %, which the
                // uniform-zero check below may lower.
                if (currentPanel.Plates.Count <= 0)//always has shear effeciency from plates
                {
                    shearEff = 0;
                }

                int noOfInstances = currentPanel.NoOfInstances(isMirrored);


                SfPanel shearFlowPanel = new SfPanel
                {
                    NumberOfInstances = noOfInstances,
                    ShearEfficiency = { ValueInPercent = shearEff },
                    ScriptId = panelScriptId,
                    UserName = panelName
                };

                shearFlowCS.Panels.AddAtTail(shearFlowPanel);
                foreach (var currentSegment in currentPanel.Segments)
                {
                    //To fix updated to not have so high shear stress on delatted horizontal strakes.(May 2014)
                    if (currentSegment.Level1Position == MEnumLevel1.DelettedFlats
                        && shearFlowPanel.ShearEfficiency > IsZeroTolerance)
                    {
                        shearFlowPanel.ShearEfficiency = 0;
                    }

                    var currStartNode = currentSegment.StartNode;
                    var currEndtNode = currentSegment.EndNode;

                    var startNode = FindOrCreateNode(ref nodeMappingArray, currStartNode);
                    var endNode = FindOrCreateNode(ref nodeMappingArray, currEndtNode);

                    var segCurveDistance = (SfLengthValue)0.0;
                    var segStartCurveDistance = (SfLengthValue)0.0;
                    var segEndCurveDistance = (SfLengthValue)0.0;

                    segCurveDistance.ValueInMillimeter = currentSegment.Radius;
                    segStartCurveDistance.ValueInMillimeter = currentSegment.CurveDistance;
                    segEndCurveDistance.ValueInMillimeter = currentSegment.getEndCurveDistance();

                    if (double.IsNaN(segEndCurveDistance.ValueInMillimeter))
                    {
                        errorList.AddError("Error, No end curve distance found for segment " + currentSegment.ScriptId);
                    }

                    MCell leftCell, rightCell;
                    if (bCompartmentCellExist)
                    {
                        leftCell = currentSegment.LeftCell;
                        rightCell = currentSegment.RightCell;
                    }
                    else
                    {
                        // If one of the cells collected from segment is null, look for the old method to find it from panel (2D simple structure)
                        // ex: shell bending cross section from TIP/RIP
                        leftCell = currentPanel.GetLeftCell2D(currentSegment);
                        rightCell = currentPanel.GetRightCell2D(currentSegment);

                        // Add cells to container
                        if (leftCell != null && cellMappingArray.ContainsKey(leftCell) == false)
                        {
                            SfCell newLeftCell = FindOrCreateCell(ref cellMappingArray, leftCell);
                            shearFlowCS.ClosedCells.AddAtTail(newLeftCell);
                        }
                        if (rightCell != null && cellMappingArray.ContainsKey(rightCell) == false)
                        {
                            SfCell newRightCell = FindOrCreateCell(ref cellMappingArray, rightCell);
                            shearFlowCS.ClosedCells.AddAtTail(newRightCell);
                        }

                        // Update segment to point on it
                        currentSegment.LeftCell = leftCell;
                        currentSegment.RightCell = rightCell;
                    }

                    SfSegment shearFlowSegment = new SfSegment
                    {
                        StartCurveDistance = segStartCurveDistance,
                        EndCurveDistance = segEndCurveDistance,
                        Radius = segCurveDistance,
                        RotationDirection = currentSegment.RotationDirection,
                        StartNode = startNode,
                        EndNode = endNode,
                        LeftCell = FindOrCreateCell(ref cellMappingArray, leftCell),
                        RightCell = FindOrCreateCell(ref cellMappingArray, rightCell)
                    };

                    // Radii above 100000 mm are treated as straight, to avoid near-flat arc
                    // calculations.
                    if (segCurveDistance.ValueInMillimeter > 100000)
                    {
                        //we dont need to consider the curvature anymore and will use pythagorean if the segment is very very big.
                        shearFlowSegment.Radius = 0;
                        shearFlowSegment.RotationDirection = MEnumRotationDirection.NoRotation;
                    }

                    shearFlowPanel.AddSegment(shearFlowSegment);

                    segmentMappingArray.Add(currentSegment, shearFlowSegment);
                    if (bCompartmentCellExist == false)
                    {
                        if (leftCell != null)
                        {
                            shearFlowSegment.LeftCell.AddSegment(shearFlowSegment);
                        }
                        if (rightCell != null)
                        {
                            shearFlowSegment.RightCell.AddSegment(shearFlowSegment);
                        }
                    }
                }
                // AddPlate
                int iPlateCounter = 0;
                var minLengthOfASPlate = new SfLengthValue(0.000001);
                double firstPlateShEff = -1;
                bool plateSheff100 = true;
                var plateBreadthOffset = (SfLengthValue)0.0;
                SfPlate lastSfPlate = null;

                foreach (var currentPlate in currentPanel.Plates)
                {


                    iPlateCounter++;
                    double plateShearEff = currentPlate.ShearEfficiency;
                    // Tracks whether all plates share the first plate's efficiency. Only a uniform
                    // 0 % efficiency is pushed to the panel afterwards.
                    if (firstPlateShEff < 0)
                    {
                        firstPlateShEff = plateShearEff;
                    }

                    if (Math.Abs(plateShearEff - firstPlateShEff) >= 0.0001)
                    {
                        plateSheff100 = false;
                    }

                    //zero cannot be the smallest shear effeciency since we divde by it.
                    if (plateShearEff < 0.0001)
                    {
                        plateShearEff = 0.0001;
                    }

                    HgPlate hgPlate = currentPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;

                    if (hgPlate != null)
                    {
                        var platePartLengthSum = new SfLengthValue(0.0);
                        var areaSum = new SfAreaValue(0.0);


                        foreach (HgPlatePart calcHgPlatePart in hgPlate.HgPlateParts)
                        {


                            var thickness = GetThicknessForPlatePart(shipData, currentPlate, calcHgPlatePart,
                                corrosionFraction, subtractedCutOuts, shearFlowCS.IsSymmetricHalfHullModel, ref errorList);

                            var platePartBreadth = (SfLengthValue)0.0;
                            platePartBreadth.ValueInMillimeter = calcHgPlatePart.Breadth;
                            var platePartLength = (SfLengthValue)0.0;

                            if (calcHgPlatePart.ActualMoldedSegment != null)
                            {
                                platePartLength.ValueInMillimeter = GetMouldedPlatePartLength(calcHgPlatePart);
                            }
                            else
                            {
                                platePartLength.ValueInMillimeter = platePartBreadth.ValueInMillimeter;
                            }

                            // The equivalent thickness is total area divided by summed breadths,
                            // while the area uses the moulded length. Curved parts therefore come
                            // out slightly thicker. It is floored at 1e-6.
                            platePartLengthSum.ValueInMillimeter += platePartBreadth.ValueInMillimeter;
                            areaSum.ValueInSquareMilliMeter += platePartLength.ValueInMillimeter * thickness.ValueInMillimeter;

                        }

                        var equavalentThickness = (SfLengthValue)0.0;
                        if (platePartLengthSum > 0)
                        {
                            equavalentThickness = areaSum / platePartLengthSum;
                        }
                        equavalentThickness = Math.Max(equavalentThickness, minLengthOfASPlate);

                        foreach (HgPlatePart calcHgPlatePart in hgPlate.HgPlateParts)
                        {

                            // Thickness is read again per part here for reporting only. The plate
                            // itself uses the panel-wide equivalent thickness.
                            var thickness = GetThicknessForPlatePart(shipData, currentPlate, calcHgPlatePart,
                                corrosionFraction, subtractedCutOuts, shearFlowCS.IsSymmetricHalfHullModel, ref errorList);

                            var platePartBreadth = (SfLengthValue)0.0;
                            var plateEndCurveDistance = (SfLengthValue)0.0;

                            platePartBreadth.ValueInMillimeter = calcHgPlatePart.Breadth;
                            plateEndCurveDistance.ValueInMillimeter = calcHgPlatePart.GetEndCurveDistance();

                            if (double.IsNaN(platePartBreadth.ValueInMillimeter))
                            {
                                platePartBreadth = (SfLengthValue)0.0;
                            }

                            if (double.IsNaN(plateEndCurveDistance.ValueInMillimeter))
                            {
                                plateEndCurveDistance = (SfLengthValue)0.0;
                            }

                            var platePartLength = (SfLengthValue)0.0;
                            if (calcHgPlatePart.ActualMoldedSegment != null)
                            {
                                platePartLength.ValueInMillimeter = GetMouldedPlatePartLength(calcHgPlatePart);
                            }
                            else
                            {
                                platePartLength.ValueInMillimeter = platePartBreadth.ValueInMillimeter;
                            }

                            var shearFlowPlate = new SfPlate(platePartBreadth, equavalentThickness, plateEndCurveDistance, currentPlate.ScriptId)
                            {
                                IsCutOutPart = calcHgPlatePart.Type == HgPlatePartType.CutOut && subtractedCutOuts,
                                PlateThicknessForReport = new SfLengthValue { ValueInMillimeter = calcHgPlatePart.GetThickness(corrosionFraction) },
                                PlatePartThickness = thickness,
                                ParentPlateNumber = iPlateCounter,
                                MouldedBreadth = platePartLength,
                            };
                            shearFlowPlate.ShearEfficiency.ValueInPercent = plateShearEff;
                            shearFlowPanel.AddPlate(shearFlowPlate);
                            lastSfPlate = shearFlowPlate;

                        }

                        // Start and end offsets of all plates are collected and added to the last
                        // plate's breadth and end distance after the loop, so the plate run still
                        // covers the full panel length.
                        var plateBreadtOffset = (SfLengthValue)0.0;
                        plateBreadtOffset.ValueInMillimeter = currentPlate.ActualEndPointCurveDistanceOffset + currentPlate.ActualStartPntCurveDistanceOffset;
                        if (plateBreadtOffset > IsZeroTolerance)
                        {
                            plateBreadthOffset.ValueInMillimeter += plateBreadtOffset.ValueInMillimeter;
                        }


                    }
                    else
                    {
                        if (errorList != null)
                        {
                            errorList.AddWarning("Calculate shear-flow warning", "Analysis object not found for plate: " + currentPlate.Name + ", is using alternative for getting thickness instead");
                        }

                        var thicknessMm = GetRuleNettoThicknessForPlate(shipData, currentPlate);

                        var plateBreadth = (SfLengthValue)0.0;
                        var plateEndCurveDistance = (SfLengthValue)0.0;
                        plateBreadth.ValueInMillimeter = currentPlate.Breadth;
                        plateEndCurveDistance.ValueInMillimeter = currentPlate.getEndCurveDistance();

                        if (double.IsNaN(plateBreadth.ValueInMillimeter))
                        {
                            plateBreadth = (SfLengthValue)0.0;
                        }

                        if (double.IsNaN(plateEndCurveDistance.ValueInMillimeter))
                        {
                            plateEndCurveDistance = (SfLengthValue)0.0;
                        }


                        SfPlate shearFlowPlate = new SfPlate(plateBreadth, thicknessMm, plateEndCurveDistance, currentPlate.ScriptId)
                        {

                            PlateThicknessForReport = new SfLengthValue() { ValueInMillimeter = thicknessMm }
                        };
                        shearFlowPlate.ShearEfficiency.ValueInPercent = plateShearEff;
                        shearFlowPanel.AddPlate(shearFlowPlate);
                        lastSfPlate = shearFlowPlate;


                    }
                }

                if (plateSheff100 && Math.Abs(firstPlateShEff) < 0.0001) // zero check
                {
                    shearFlowPanel.ShearEfficiency.ValueInPercent = firstPlateShEff;
                }

                if (plateBreadthOffset > IsZeroTolerance && lastSfPlate != null)
                {

                    lastSfPlate.Breadth.ValueInMillimeter += plateBreadthOffset.ValueInMillimeter;
                    lastSfPlate.EndCurveDistance.ValueInMillimeter += plateBreadthOffset.ValueInMillimeter;
                }


                // Add stiffeners
                foreach (MStiffener currentStiffener in currentPanel.Stiffeners)
                {
                    if (currentStiffener.Properties.h <= IsZeroTolerance)
                    {
                        errorList.AddWarningIfUnique("Stiffener excluded from shear flow calculation", "Stiffener '" + currentStiffener.Name + "' on panel '" + currentPanel.Name + "' has no height.");
                        continue;
                    }

                    if (currentStiffener.Properties.tw <= IsZeroTolerance)
                    {
                        errorList.AddWarningIfUnique("Stiffener excluded from shear flow calculation", "Stiffener '" + currentStiffener.Name + "' on panel '" + currentPanel.Name + "' has no web thickness.");
                        continue;
                    }

                    var platesOnStiffenerManager = currentStiffener.GetPlate();

                    if (currentStiffener.IsBucklingStiffener)
                    {
                        ++buckStiff;
                        continue;
                    }

                    if (platesOnStiffenerManager != null && platesOnStiffenerManager.ShearEfficiency > 0.0001)
                    {
                        var shearFlowStiffener = CreateStiffener(currentStiffener, corrosionFraction, panelScriptId, hgCrossSection, ref errorList);

                        // Flat bars are converted entirely to a web plate. Other stiffeners with
                        // area are split into a web plate plus a flange stiffener. Stiffeners on
                        // plates at or below 0.0001 efficiency, or with no plate, are only
                        // counted.
                        if (currentStiffener.Properties.StType == FlatBarStiffenerTypeNo && currentStiffener.Properties.h >= IsZeroTolerance)
                        {
                            ReplaceLargeStiffenerWithPlate(currentStiffener, shearFlowStiffener, ref shearFlowPanel,
                                ref shearFlowCS, ref segmentSplitMapping, ref errorList);
                        }
                        else if (currentStiffener.Properties.h >= IsZeroTolerance && shearFlowStiffener.StiffArea > 0)
                        {
                            ReplaceStiffenerWithPlateAndFlangeStiff(currentStiffener, shearFlowStiffener, ref shearFlowPanel,
                                ref shearFlowCS, ref segmentSplitMapping, ref errorList);
                        }
                        else if (shearFlowStiffener.StiffArea > 0)
                        {
                            shearFlowPanel.AddStiffener(shearFlowStiffener);

                        }
                    }
                    else
                    {
                        ++badLiner;
                        continue;
                    }


                }
            }

            if (buckStiff > 0 && errorList != null)
            {
                errorList.AddInformation("Calculating shear-flow", "Shear Flow calculation info: " + buckStiff + " longitudinal buckling stiffeners are not included in the shear flow calculation");
            }
            if (badLiner > 0 && errorList != null)
            {
                errorList.AddInformation("Calculating shear-flow", "Shear Flow calculation info: " + badLiner + " longitudinal stiffeners, on panels with no shear efficiency, are not included in the shear flow calculation");
            }

            // loop over compartments and setup shear flow cells
            foreach (MCompartment currentCompartment in crossSection.Compartments)
            {
                foreach (MCell currCell in currentCompartment.Cells)
                {
                    SfCell shearFlowCell = FindOrCreateCell(ref cellMappingArray, currCell);

                    // Assign segments
                    foreach (MSegment currSegment in currCell.Segments)
                    {
                        if (segmentMappingArray.ContainsKey(currSegment))
                        {
                            var shearFlowSegment = segmentMappingArray[currSegment];
                            shearFlowCell.AddSegment(shearFlowSegment);
                        }
                        else
                        {
                            // Remember which segment not is matched, just for debug
                            unMatchedSegments.Add(currSegment);
                        }
                    }
                }
            }

            // Splitting must happen after cells are linked, because new segments are registered on
            // the same cells.
            SplitPanelsIfRequired(shearFlowCS);

            // Check for free end on nodes on centre line
            foreach (var currentNode in nodeMappingArray)
            {
                var hullModelNode = currentNode.Key;
                var shearFlowNode = currentNode.Value;

                // A centre-line node is listed if it has no segments, or if at least one segment
                // belongs to a panel that has plates and efficiency above the cut-offs.
                if (Math.Abs(shearFlowNode.GetY) <= IsZeroTolerance)
                {
                    var addNode = true;
                    if (shearFlowNode.Segments.Count() > 0)
                    {
                        addNode = false;
                        foreach (SfSegment sfSegment in shearFlowNode.Segments)
                        {
                            var panelOnSeg = sfSegment.Panel;
                            if (panelOnSeg != null &&
                                panelOnSeg.ShearEfficiency.ValueInPercent > IsZeroTolerance &&
                                panelOnSeg.Plates.Count() > 0 &&
                                (sfSegment.GetMinimumShearEfficiencyFromPanelAndPlates() > 0.0001))
                            {
                                addNode = true;
                            }
                        }
                    }

                    if (addNode)
                    {
                        shearFlowCS.NodesInCentreLine.AddAtTail(shearFlowNode);
                    }
                }
                //free end
                shearFlowNode.IsFreeEnd = IsFreeEndNode(crossSection, hullModelNode, shearFlowNode);
            }

            // With no centre-line node left, virtual links are added so the calculation has a
            // reference on the centre line.
            if (shearFlowCS.NodesInCentreLine.Count() <= 0)
            {
                AddTurretDeck(ref shearFlowCS, isMirrored, nodeMappingArray);
            }

            return shearFlowCS;
        }

        /// <summary>
        /// Gets the moleded length of the plate part, this is used to return SfPlate.MouldedBreadth and then SfPlateCurvature.Arclength, which is used for plate buckling calculation.
        /// </summary>
        /// <param name="calcHgPlatePart"></param>
        private static double GetMouldedPlatePartLength(HgPlatePart calcHgPlatePart)
        {
            double platePartLength = calcHgPlatePart.MoldedEccentricStartPoint.Distance(calcHgPlatePart.MoldedEccentricEndPoint);
            double curveDistPart = calcHgPlatePart.ActualMoldedSegment.Radius;
            if (curveDistPart >= (platePartLength / 2) && platePartLength > 0) // Looks like segment curve distance is splitted by insertion of new point to segment
            {
                double a = Math.Asin(((platePartLength / 2) / curveDistPart));
                platePartLength = 2 * curveDistPart * a;
            }
            return platePartLength;
        }

        /// <summary>
        /// Net thickness with corrosion. Zero or negative values fall back to the rule net
        /// thickness. Damage and cut-outs then scale the thickness rather than remove the part, so
        /// the assembler never sees a missing plate.
        /// </summary>
        private static SfLengthValue GetThicknessForPlatePart(Ship shipData, MPlate plate, HgPlatePart calcHgPlatePart, double corrosionFraction,
            bool subtractedCutOuts, bool isSymmetricHalfHullModel, ref RuleErrorList errorList)
        {

            var thicknessValue = calcHgPlatePart.GetThickness(corrosionFraction);
            var thickness = new SfLengthValue { ValueInMillimeter = thicknessValue };

            // To not have i.e. negative value or zero an use alternative way
            if (thicknessValue < IsZeroTolerance)
            {
                thickness = GetRuleNettoThicknessForPlate(shipData, plate);
            }

            // In a half-hull model a non-symmetric damage affects only one side. Halving the
            // thickness spreads that over the two mirrored instances.
            if (isSymmetricHalfHullModel && calcHgPlatePart.Type == HgPlatePartType.NonSymmetricDamage)
            {
                //If the plate remains is not symmetrical around the global y-axis with half ship modelling
                //We have to adjust the thickness of the plate part by two.
                thickness = thickness * 0.5;
            }
            else if (calcHgPlatePart.Type == HgPlatePartType.SymmetricDamage)
            {
                //For symmetric damages, set the thickness of the plate part very small so that
                //the 'effective' parallell sides adjacent to the damage are considered alone.
                //The plate/stiffener/web is not removed because we do not want to violate the zero thick check in the assembler,
                //and the whole plate may be damaged, leaving no plate behind at all.
                //The thickness is not zero because we don't want a division by zero in the plate panel stuff.
                thickness = thickness * 0.001;
            }
            else if (!isSymmetricHalfHullModel && calcHgPlatePart.Type == HgPlatePartType.NonSymmetricDamage
                && calcHgPlatePart.StartPoint.Y < -IsZeroTolerance)
            {
                //For a Non-Symmetric damage on the opposite side of the ship (negative y), we have to be able to remove the plate part somehow.
                //We do this with the same method as for the symmetric case.
                thickness = thickness * 0.001;
            }
            else if (calcHgPlatePart.Type == HgPlatePartType.CutOut && subtractedCutOuts)
            {
                // Cut-outs go to exactly zero, unlike damage. The plate is flagged IsCutOutPart in
                // the caller.
                thickness = (SfLengthValue)0.0;
            }
            return thickness;
        }

        /// <summary>
        /// Prepares shear flow cross section by inserting compartment areas, and removal of potens.
        /// </summary>
        private static SfCrossSection PrepareCrossSectionData(Ship shipData, MCrossSection currentCrossSection,
            out double corrosionFraction, out bool subtractedCutOuts,
            ref RuleErrorList errorList)
        {
            corrosionFraction = 0;
            subtractedCutOuts = false;


            HgCrossSection hgCrossSection = currentCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;

            SfAreaValue csAreaForFacadeAndNA = (SfAreaValue)0.0;
            SfLengthValue gravityCentreYForMidLineShearTest = (SfLengthValue)0.0;
            SfLengthValue gravityCentreZForMidLineShearTest = (SfLengthValue)0.0;

            SfInertiaValue iy = (SfInertiaValue)0.0;
            SfInertiaValue iz = (SfInertiaValue)0.0;
            SfInertiaValue iyz = (SfInertiaValue)0.0;

            if (hgCrossSection == null)
            {
                errorList.AddError("Cannot calculate shearflow", "Analysis object for cross sectional properties not found.");

                return null;
            }

            // Some local variables used only for readability / understanding
            csAreaForFacadeAndNA.ValueInSquareCentimeter = hgCrossSection.Area;
            gravityCentreYForMidLineShearTest.ValueInMillimeter = hgCrossSection.Centroid.Y;
            gravityCentreZForMidLineShearTest.ValueInMillimeter = hgCrossSection.Centroid.Z;
            iy.ValueInQuadroMeter = hgCrossSection.Iy;
            iz.ValueInQuadroMeter = hgCrossSection.Iz;
            iyz.ValueInQuadroMeter = hgCrossSection.Iyz;

            corrosionFraction = hgCrossSection.CorrosionFraction;
            subtractedCutOuts = hgCrossSection.IsCutOutsSubtracted;

            var shearFlowCs = new SfCrossSection
            {
                CrossSectionArea = csAreaForFacadeAndNA,
                GravityCentreY = gravityCentreYForMidLineShearTest,
                GravityCentreZ = gravityCentreZForMidLineShearTest,
                Iy = iy,
                Iz = iz,
                Iyz = iyz,
                VesselId = shipData.CsisShip.VesselID
            };

            // Only a non-mirrored, symmetric section is treated as a half-hull model. This halves
            // non-symmetric damage thickness.
            if (currentCrossSection.IsMirrored == false && currentCrossSection.IsSymmetric)
            {
                shearFlowCs.IsSymmetricHalfHullModel = true;
            }
            else
            {
                shearFlowCs.IsSymmetricHalfHullModel = false;
            }

            return shearFlowCs;
        }

        /// <summary>
        /// Take care of the insertion of the cells, all cells are stored in a dictionary for reference from segments.
        /// Cells are stored by reference, and should be assigned to a cell mapping variable.
        /// </summary>
        /// <returns>the inserted cell.</returns>
        /// <param name="cellMappingArray">The dictionary of all cells in this section.</param>
        /// <param name="hullModelCell">The hull model cell to insert to the model.</param>
        private static SfCell FindOrCreateCell(ref Dictionary<MCell, SfCell> cellMappingArray, MCell hullModelCell)
        {
            if (hullModelCell == null)
            {
                return null;
            }

            if (cellMappingArray.ContainsKey(hullModelCell))
            {
                return cellMappingArray[hullModelCell];
            }

            var shearFlowCell = new SfCell();
            var area = (SfAreaValue)0.0;
            area.ValueInSquareMilliMeter = hullModelCell.Area;
            shearFlowCell.Area = area;
            shearFlowCell.IsSymmetricHalfHullCell = hullModelCell.IsSymmetric;
            cellMappingArray.Add(hullModelCell, shearFlowCell);
            return shearFlowCell;
        }

        /// <summary>
        /// Take care of the insertion of the nodes, all nodes are stored in a dictionary for reference from segments.
        /// Nodes are stored by reference, and should be assigned to a node mapping variable.
        /// </summary>
        /// <returns>the inserted node.</returns>
        /// <param name="nodeMappingArray">The dictionary of all nodes in this section.</param>
        /// <param name="hullModelNode">The hull model node to insert to the model.</param>
        private static SfNode FindOrCreateNode(ref Dictionary<MNode, SfNode> nodeMappingArray, MNode hullModelNode)
        {
            if (hullModelNode == null)
            {
                return null;
            }

            if (nodeMappingArray.ContainsKey(hullModelNode))
            {
                return nodeMappingArray[hullModelNode];
            }

            var yInsert = (SfLengthValue)0.0;
            var zInsert = (SfLengthValue)0.0;
            yInsert.ValueInMillimeter = hullModelNode.Y;
            zInsert.ValueInMillimeter = hullModelNode.Z;

            var shearFlowNode = new SfNode(yInsert, zInsert, null);
            nodeMappingArray.Add(hullModelNode, shearFlowNode);
            return shearFlowNode;
        }

        /// <summary>
        /// Tank and bulk CSR ships take the net area (cm²) divided by breadth (mm) as the
        /// equivalent thickness. Zero breadth, or any other ship type, uses the plain thickness.
        /// </summary>
        private static SfLengthValue GetRuleNettoThicknessForPlate(Ship shipData, MPlate hullModelPlate)
        {
            //Get the rule netto thickness, the corrosion 'fraction' is already included in the CSIS netto properties
            var thicknessMm = (SfLengthValue)0.0;


            if (shipData.CsisShip.ShipData.IsCSRTank())
            {
                var area = new SfAreaValue { ValueInSquareCentimeter = hullModelPlate.NetArea };
                var breadth = new SfLengthValue { ValueInMillimeter = hullModelPlate.Breadth };
                if (hullModelPlate.Breadth > IsZeroTolerance)
                {
                    //Converting the cross-sectional area to equivalent thickness for shearflow, mass and the global cross sectional properties.
                    thicknessMm.ValueInMeter = area.ValueInSquareMeter / breadth.ValueInMeter;
                }
                else
                {
                    //Addressing division by zero
                    thicknessMm.ValueInMillimeter = hullModelPlate.Thickness;
                }
            }
            else if (shipData.CsisShip.ShipData.IsCSRBulk())
            {
                var area = new SfAreaValue { ValueInSquareCentimeter = hullModelPlate.NetArea };
                var breadth = new SfLengthValue { ValueInMillimeter = hullModelPlate.Breadth };
                if (hullModelPlate.Breadth > IsZeroTolerance)
                {
                    //Converting the cross-sectional area to equivalent thickness for shearflow, mass and the global cross sectional properties.
                    thicknessMm.ValueInMeter = area.ValueInSquareMeter / breadth;
                }
                else
                {
                    //Addressing division by zero
                    thicknessMm.ValueInMillimeter = hullModelPlate.Thickness;
                }
            }
            else
            {
                thicknessMm.ValueInMillimeter = hullModelPlate.Thickness;
            }
            return thicknessMm;
        }

        /// <summary>
        ///  Insert turret deck if there is no longitudinal structural elements, like CSR tanks, box shapes without bottom etc.
        /// </summary>
        private static void AddTurretDeck(ref SfCrossSection shearFlowCrossSection, bool isFullModel, Dictionary<MNode, SfNode> nodeMappingArray)
        {
            // 999999 acts as an infinite starting distance. A node farther than that is never
            // picked.
            var rootSegmStartDistFromNAShortest = (SfLengthValue)999999.0;
            var rootSegmStartDistFromNALongest = (SfLengthValue)999999.0;
            SfNode rootSegmEndTurretDeck = null;
            SfNode rootSegmBtmTurretDeck = null;
            foreach (var currentNode in nodeMappingArray)
            {
                var diffToY = currentNode.Value.GetY - shearFlowCrossSection.GravityCentreY;
                var diffToZ = currentNode.Value.GetZ - shearFlowCrossSection.GravityCentreZ;
                var distFromNA = Math.Sqrt(diffToY * diffToY + diffToZ * diffToZ);
                if (currentNode.Value.GetY >= 0) //port, get closest node to Y axis
                {
                    if (distFromNA < rootSegmStartDistFromNAShortest)
                    {
                        rootSegmStartDistFromNAShortest = distFromNA;
                        rootSegmEndTurretDeck = currentNode.Value;
                    }
                }
                else
                {
                    if (distFromNA < rootSegmStartDistFromNALongest)
                    {
                        rootSegmStartDistFromNALongest = distFromNA;
                        rootSegmBtmTurretDeck = currentNode.Value;
                    }
                }
            }

            var rootSegmStartTurretDeck = new SfNode((SfLengthValue)0.0, shearFlowCrossSection.GravityCentreZ, null);

            shearFlowCrossSection.NodesInCentreLine.AddAtTail(rootSegmStartTurretDeck);

            // Add segments
            if (rootSegmEndTurretDeck != null)
            {
                AddWarpingPanelBetweenNodes(shearFlowCrossSection, rootSegmEndTurretDeck, rootSegmStartTurretDeck, rootSegmStartDistFromNAShortest, isFullModel);
            }
            if (rootSegmBtmTurretDeck != null)
            {
                AddWarpingPanelBetweenNodes(shearFlowCrossSection, rootSegmBtmTurretDeck, rootSegmStartTurretDeck, rootSegmStartDistFromNALongest, isFullModel);
            }
        }

        private static void AddWarpingPanelBetweenNodes(SfCrossSection shearFlowCrossSection, SfNode startNode, SfNode endNode, SfLengthValue segmLength, bool isFullModel)
        {
            // The plate is 0.0001 thick with efficiency just above the 0.0001 cut-off used
            // elsewhere. It links the nodes while carrying almost no shear.
            SfPlate plateForNode = new SfPlate(segmLength, (SfLengthValue)0.0001, segmLength, "");

            SfSegment sfSegment = new SfSegment(segmLength, 0);
            SfPanel sfPanel = new SfPanel(sfSegment, null, plateForNode);

            if (isFullModel)
            {
                // The caller passes isMirrored, so a mirrored model counts the link once and a
                // half model counts it twice.
                sfPanel.NumberOfInstances = 1;
            }
            else
            {
                sfPanel.NumberOfInstances = 2;
            }

            sfPanel.VisibleInPlot = false;
            plateForNode.ShearEfficiency.FractionValue = 0.00010001;

            sfSegment.Panel = sfPanel;

            startNode.Segments.AddAtTail(sfSegment);
            endNode.Segments.AddAtTail(sfSegment);

            sfSegment.StartNode = startNode;
            sfSegment.EndNode = endNode;

            shearFlowCrossSection.Panels.AddAtTail(sfPanel);
        }

        /// <summary>
        /// Where the shear-flow has not picked up a panel-node we want to run Ay-i Mm check
        /// </summary>
        /// <returns></returns>
        private static bool IsFreeEndNode(MCrossSection crossSection, MNode hullModelNode, SfNode shearFlowNode)
        {
            MSegment lastSegmentWithShearEfficiency = null;
            bool bIsFreeEndNode = false;
            if (hullModelNode.Segments.Count == 0)
            {
                return false;
            }

            bool bIsHalfModel = !crossSection.IsSymmetric;
            // Test for telescope pipe segment which is from shear flow perspective not numbered like other panels, and have potentional of having 0 shear efficiency for the two segments connecting at the node.
            // JIRA 6081: Many samples on Server fails in regression run

            int iSegmWithPotensialFreeEnd = 0;

            foreach (MSegment hullModelSegment in hullModelNode.Segments)
            {
                MEnumLevel1 level1Position = hullModelSegment.Level1Position;
                // These segment types are excluded here just as their panels are excluded, or
                // skipped for efficiency, in the setup.
                if (level1Position == MEnumLevel1.DelettedFlats ||
                    level1Position == MEnumLevel1.SideShellPort ||
                    level1Position == MEnumLevel1.SideShellStarboard)
                {
                    continue;
                }

                if (hullModelSegment.GetMinimumShearEfficiency() > 0.000001)
                {
                    iSegmWithPotensialFreeEnd++;
                    lastSegmentWithShearEfficiency = hullModelSegment;

                }
            }

            if (iSegmWithPotensialFreeEnd == 1 && lastSegmentWithShearEfficiency != null)
            {
                // JIRA 6000: More samples on Server failing
                if (lastSegmentWithShearEfficiency.Panel.NoOfInstances(bIsHalfModel) == 1)
                {
                    bIsFreeEndNode = true;
                    if (shearFlowNode.NumberOfEfficientShearflowSegments > 1)
                    {
                        bIsFreeEndNode = false;
                    }
                }
                else
                {
                    if (Math.Abs(hullModelNode.Y) > 0.000001)
                    {
                        bIsFreeEndNode = true;
                    }
                    if (shearFlowNode.NumberOfEfficientShearflowSegments > 1)
                    {
                        bIsFreeEndNode = false;
                    }
                }
            }
            return bIsFreeEndNode;
        }


        /// <summary>
        /// Takes care of the insertion of the stiffeners.
        /// Strange stiffeners that have a very small web thickness will be inserted with a slightly larger web thickness.
        /// </summary>
        /// <returns>The inserted stiffener.</returns>
        /// <param name="stiff">The stiffener to insert to the model.</param>
        private static SfStiffener CreateStiffener(
            MStiffener stiff,
            double corrosionFraction,
            string panelScriptId,
            HgCrossSection hgCrossSection,
            ref RuleErrorList errorList)
        {



            var yPos = (SfLengthValue)0.0;
            var zPos = (SfLengthValue)0.0;
            var yCg = (SfLengthValue)0.0;
            var zCg = (SfLengthValue)0.0;
            var curveDistanceLocal = (SfLengthValue)0.0;
            var eAstroride2014 = (SfAreaValue)0.0;

            //Use updated section data - 0012884: Update shear flow to use updated section properties
            SfInertiaValue inertiaStiffenerY = (SfInertiaValue)0.0;
            SfInertiaValue inertiaStiffenerZ = (SfInertiaValue)0.0;
            SfInertiaValue inertiaStiffenerYZ = (SfInertiaValue)0.0;

            inertiaStiffenerY.ValueInQuadroCentimeters = stiff.MomentY;
            inertiaStiffenerZ.ValueInQuadroCentimeters = stiff.MomentZ;
            inertiaStiffenerYZ.ValueInQuadroCentimeters = stiff.MomentYZ;


            yPos.ValueInMillimeter = stiff.Position.Y;
            zPos.ValueInMillimeter = stiff.Position.Z;
            if (stiff.Centroid != null)
            {
                yCg.ValueInMillimeter = stiff.Centroid.Y;
                zCg.ValueInMillimeter = stiff.Centroid.Z;
            }
            else
            {
                // Without a centroid, it is estimated as mid-web: root position plus h/2 along the
                // web angle. Example: h = 400 and angle π/2 give zCg = Z + 200.
                yCg = new SfLengthValue { ValueInMillimeter = stiff.Position.Y + stiff.Properties.h * Math.Cos(stiff.Properties.AngleWeb) / 2 };
                zCg = new SfLengthValue { ValueInMillimeter = stiff.Position.Z + stiff.Properties.h * Math.Sin(stiff.Properties.AngleWeb) / 2 };
            }


            var heightValue = new SfLengthValue { ValueInMillimeter = stiff.Properties.h };
            var thicknessValue = new SfLengthValue { ValueInMillimeter = stiff.Properties.tw };
            var stiffYPositionTopOfWeb = new SfLengthValue(yPos.ValueInMeter + heightValue.ValueInMeter * Math.Cos(stiff.Properties.AngleWeb));
            var stiffZPositionTopOfWeb = new SfLengthValue(zPos.ValueInMeter + heightValue.ValueInMeter * Math.Sin(stiff.Properties.AngleWeb));

            curveDistanceLocal.ValueInMillimeter = stiff.getEndCurveDistance();

            HgStiffener hgStiffener = stiff.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;

            if (hgStiffener != null)
            {
                eAstroride2014.ValueInSquareMilliMeter = hgStiffener.Area;
                thicknessValue.ValueInMillimeter = hgStiffener.Get_t_web_net(corrosionFraction);
                if (Math.Abs(eAstroride2014) <= 0.0000001)
                {
                    errorList.AddMessage("Creating shear-flow stiffener, Area found from HgStiffener object is zero", "SfDataTransfer - CreateStiffener: Stiffener area for stiffener " + stiff.Name + " on panel " + stiff.Panel.Name + " is recalculated based on other properties");
                    var stiffenerHeight = stiff.Properties.h;
                    // Fallback area is web plus flange, h·tw + b·tf, with breadth reduced by the
                    // scaled web corrosion addition and the net flange thickness.
                    var stiffenerWidth = stiff.Properties.Breadth - hgStiffener.CorrosionAdditionWeb * corrosionFraction / 100;
                    var stiffenerThickness = thicknessValue.ValueInMillimeter;
                    var stiffenerFlangeThickness = hgStiffener.Get_t_flange_net(corrosionFraction);
                    eAstroride2014.ValueInSquareMilliMeter = stiffenerHeight * stiffenerThickness + stiffenerWidth * stiffenerFlangeThickness;
                }
                if (hgStiffener.Centroid != null)
                {
                    yCg.ValueInMillimeter = hgStiffener.Centroid.Y;
                    zCg.ValueInMillimeter = hgStiffener.Centroid.Z;
                }

                inertiaStiffenerY.ValueInQuadroMeter = hgStiffener.IyGlobalAxis;
                inertiaStiffenerZ.ValueInQuadroMeter = hgStiffener.IzGlobalAxis;
                inertiaStiffenerYZ.ValueInQuadroMeter = hgStiffener.IyzGlobalAxis;

            }
            else
            {
                // The hull-model area is in cm², while the analysis-object area above is in mm².
                // The fallback formula is in mm².
                eAstroride2014.ValueInSquareCentimeter = stiff.Area;
                if (Math.Abs(eAstroride2014) <= 0.0000001)
                {
                    var stiffenerHeight = stiff.Properties.h;
                    var stiffenerWidth = stiff.Properties.Breadth;
                    var stiffenerThickness = stiff.Properties.tw;
                    var stiffenerFlangeThickness = stiff.Properties.tf;
                    eAstroride2014.ValueInSquareMilliMeter = stiffenerHeight * stiffenerThickness + stiffenerWidth * stiffenerFlangeThickness;
                }
            }

            if (hgCrossSection != null && hgCrossSection.HgDamageList != null)
            {
                foreach (HgDamage hgDamage in hgCrossSection.HgDamageList)
                {
                    //0012547: Guessed 50% stiffener area left when damaged - Changed to average result with 0 and original area
                    if (panelScriptId == hgDamage.PanelScriptID && stiff.CurveDistance >= hgDamage.CurveDistanceStart && stiff.CurveDistance <= hgDamage.CurveDistanceEnd)
                    {
                        eAstroride2014 = eAstroride2014 * hgDamage.DamageFactor * 0.5;
                        thicknessValue = thicknessValue * hgDamage.DamageFactor * 0.5;
                        break;
                    }
                }
            }

            return new SfStiffener(yPos, zPos, yCg, zCg, curveDistanceLocal, eAstroride2014)
            {
                //Use updated section data - 0012884: Update shear flow to use updated section properties
                InertiaMomentIy = inertiaStiffenerY,
                InertiaMomentIz = inertiaStiffenerZ,
                InertiaMomentIyz = inertiaStiffenerYZ,
                PositionYtop = stiffYPositionTopOfWeb,
                PositionZtop = stiffZPositionTopOfWeb,
                EffWebThick = thicknessValue,
                StiffHeight = heightValue,
            };
        }



        /// <summary>
        /// This will take care of modelling large stiffeners like girders as plates instead of as stiffeners.
        /// We take and replace the stiffener with a plate now, all the items connected to the new plate in the shearflow object model
        /// is taken and updated so we don't have to create a duplicate of this child objects.
        /// </summary>
        /// <param name="mStiff">Hull model stiffener, so we can mirror some data we need.</param>
        /// <param name="sfStiff">The stiffener to convert to a plate, but still stored here so we can copy some data to the plate.</param>
        /// <param name="platePanel">The Panel the stiffener is stored in.</param>
        /// <param name="shearFlowCrossSection">The whole cross section that is used as a calculation criteria when generating the shear flow.</param>
        /// <param name="segmentSplitMapping">Segments that have had to be split while splitting the segment that the node needs to be on, stored so we can fix that link later.</param>
        private static void ReplaceLargeStiffenerWithPlate(MStiffener mStiff, SfStiffener sfStiff, ref SfPanel platePanel, ref SfCrossSection shearFlowCrossSection,
            ref Dictionary<SfSegment, SfSegment> segmentSplitMapping, ref RuleErrorList errorList)
        {
            // The whole stiffener becomes a web plate hung from a node on the parent panel. That
            // node is created by splitting a segment if needed, and the split is recorded in
            // segmentSplitMapping.
            var stiffNodeId = mStiff.Properties.IdNo.ToString("0");
            var stiffRootNode = GetOrCreateNode(ref platePanel, sfStiff.RootPositionY, sfStiff.RootPositionZ,
                sfStiff.CurveDistance, stiffNodeId, ref segmentSplitMapping, ref errorList);
            if (stiffRootNode == null)
            {
                return;
            }
            var hullModelPlate = mStiff.GetPlate();

            // Efficiency defaults to the parent panel's value and is replaced by the attached
            // plate's efficiency when there is one.
            SfFractionValue stiffShearEfficiency = new SfFractionValue(platePanel.ShearEfficiency);

            if (hullModelPlate != null)
            {
                stiffShearEfficiency.ValueInPercent = hullModelPlate.ShearEfficiency;
            }
            AddStiffenerPlateWebNodeAndSegment(ref shearFlowCrossSection, ref stiffRootNode, mStiff, sfStiff, stiffShearEfficiency.FractionValue, ref errorList).NumberOfInstances = platePanel.NumberOfInstances;
        }

        /// <summary>
        /// Stiffeners that will be modelled as flange-stiffeners in shear flow.
        /// Abita stiffeners require a seperate panel in itself, in order to take care of the
        /// XZ area and not read both of the areas from the stiffener web.
        /// (Area and thickness from stiffener abita stiffener when not normal orientation
        /// is not calculated properly)
        /// </summary>
        /// <param name="mStiff">Hull model stiffener, so we can mirror some data we need.</param>
        /// <param name="sfStiff">The stiffener to convert to a plate, but still stored here so we can copy some data to the plate.</param>
        /// <param name="platePanel">The Panel the stiffener is stored in.</param>
        /// <param name="shearFlowCrossSection">The whole cross section that is used as a calculation criteria when generating the shear flow.</param>
        /// <param name="segmentSplitMapping">Segments that have had to be split while splitting the segment that the node needs to be on, stored so we can fix that link later.</param>
        private static void ReplaceStiffenerWithPlateAndFlangeStiff(MStiffener mStiff, SfStiffener sfStiff, ref SfPanel platePanel, ref SfCrossSection shearFlowCrossSection,
            ref Dictionary<SfSegment, SfSegment> segmentSplitMapping, ref RuleErrorList errorList)
        {
            var stiffNodeId = mStiff.Properties.IdNo.ToString("0");
            var stiffRootNode = GetOrCreateNode(ref platePanel, sfStiff.RootPositionY, sfStiff.RootPositionZ,
                sfStiff.CurveDistance, stiffNodeId, ref segmentSplitMapping, ref errorList);
            if (stiffRootNode == null)
            {
                return;
            }
            var hullModelPlate = mStiff.GetPlate();

            SfFractionValue stiffShearEfficiency = new SfFractionValue(platePanel.ShearEfficiency);

            if (hullModelPlate != null)
            {
                stiffShearEfficiency.ValueInPercent = hullModelPlate.ShearEfficiency;
            }

            var platePanelWeb = AddStiffenerPlateWebNodeAndSegment(ref shearFlowCrossSection, ref stiffRootNode, mStiff, sfStiff, stiffShearEfficiency.FractionValue, ref errorList);
            platePanelWeb.NumberOfInstances = platePanel.NumberOfInstances;

            //Locate the area of the web, and extract the web part from the stiffener;
            SfAreaValue eFlange = new SfAreaValue(sfStiff.StiffArea.ValueInSquareMeter - sfStiff.EffWebThick.ValueInMeter * sfStiff.StiffHeight.ValueInMeter);

            if (eFlange > IsZeroTolerance)
            {
                sfStiff.StiffArea = eFlange;
                sfStiff.RootPositionY = sfStiff.PositionYtop;
                sfStiff.RootPositionZ = sfStiff.PositionZtop;
                sfStiff.CurveDistance = sfStiff.StiffHeight;

                //This will be very ugly if using stiffeners as plates
                sfStiff.InertiaMomentIy = (SfInertiaValue)0.0;
                sfStiff.InertiaMomentIz = (SfInertiaValue)0.0;
                sfStiff.InertiaMomentIyz = (SfInertiaValue)0.0;

                platePanelWeb.AddStiffener(sfStiff);
            }
        }

        /// <summary>
        /// Get or create a new node in the panel if we do not have a node at the distance required.
        /// This is used to create a new node for large stiffeners for example to have it in the master list and be used by shear flow calculation later on.
        /// </summary>
        /// <param name="platePanel">Panel the plate is stored on.</param>
        /// <param name="yNode">Node el Y pos (vertical).</param>
        /// <param name="zNode">Node el Z pos (port/stb).</param>
        /// <param name="curveDist">Node curve distance.</param>
        /// <param name="nodeId"></param>
        /// <param name="segmentSplitMapping"></param>
        /// <param name="errorList"></param>
        private static SfNode GetOrCreateNode(ref SfPanel platePanel, SfLengthValue yNode, SfLengthValue zNode,
            SfLengthValue curveDist, string nodeId, ref Dictionary<SfSegment, SfSegment> segmentSplitMapping,
            ref RuleErrorList errorList)
        {
            // Finds the node at curveDist on the panel or creates one by splitting the segment
            // with the nearest end beyond it. Positions within 0.001 count as equal, and a
            // position below 0.001 is the panel start node.
            var minDist = (SfLengthValue)1.0E+99;
            SfSegment smallestSegment = null;
            SfNode rootSfNode = null;

            // Check if node is at the start of panel
            if (curveDist < 0.001)
            {
                // Assumes the panel has at least one segment. Item(0) is taken without a check.
                return platePanel.Segments.Item(0).StartNode;
            }

            foreach (SfSegment seg in platePanel.Segments)
            {
                if (seg.EndCurveDistance < (curveDist - 0.001))
                {
                    continue;
                }

                if (Math.Abs(seg.EndCurveDistance - curveDist) <= 0.001)
                {
                    // An existing node keeps its ScriptId. Only an unnamed node takes the
                    // stiffener id.
                    if (string.IsNullOrEmpty(seg.EndNode.ScriptId))
                    {
                        seg.EndNode.ScriptId = nodeId;
                    }

                    return seg.EndNode;
                }

                // Match against segment with closest end
                if (seg.EndCurveDistance < minDist)
                {
                    minDist = seg.EndCurveDistance;
                    smallestSegment = seg;
                }
            }
            if (smallestSegment != null)
            {
                //We have found the correct segment for insertion of the node,
                //so we do that by splitting the segment into two new parts here
                //The split is made by copying the old value and splitting it at first 
                //and setting new segment endpoint and startpoint later.

                var splitSeg = new SfSegment();
                //put in here so it is copied - to avoid (unexpected) event in operator=
                splitSeg.CopyFrom(smallestSegment);

                rootSfNode = new SfNode(yNode, zNode, smallestSegment);
                rootSfNode.AddSegment(splitSeg);
                rootSfNode.ScriptId = nodeId;

                smallestSegment.EndCurveDistance = curveDist;
                smallestSegment.EndNode = rootSfNode;
                splitSeg.StartNode = rootSfNode;
                platePanel.AddSegment(splitSeg);

                // Add Segment to Cells
                if (splitSeg.LeftCell != null)
                {
                    splitSeg.LeftCell.AddSegment(splitSeg);
                }

                if (splitSeg.RightCell != null)
                {
                    splitSeg.RightCell.AddSegment(splitSeg);
                }
                // Update segment mapping
                segmentSplitMapping.Add(smallestSegment, splitSeg);
                // Add new segment to new node and update segments at node
                smallestSegment.StartNode.Segments.Remove(splitSeg);
                splitSeg.EndNode.Segments.Remove(smallestSegment);
                splitSeg.EndNode.Segments.AddAtTail(splitSeg); //Fix for the first segment split in order to obtain an absolutely correct shear centre
            }
            else
            {
                errorList.AddError("Error when replacing large stiffener with plate", "Could not inserting node for large stiffener");
            }

            // Null when no segment could be split. The error is reported, and callers then skip
            // the stiffener web.
            return rootSfNode;
        }

        /// <summary>
        /// Add web plate when converting stiffener into plate.
        /// Used by both converting it entierly or partly (i.e. web, when flange keeps the stiffener status).
        /// </summary>
        private static SfPanel AddStiffenerPlateWebNodeAndSegment(ref SfCrossSection shearFlowCrossSection,
            ref SfNode stiffRootNode, MStiffener mStiff, SfStiffener sfStiff, double shearEfficiency,
            ref RuleErrorList errorList)
        {
            // Adds the stiffener web as its own single-segment panel, from the root node to a new
            // free-end node at the top of the web. The web plate uses the effective web thickness.
            var stiffenerHeight = sfStiff.StiffHeight;

            var stiffEndNodeY = sfStiff.PositionYtop;
            var stiffEndNodeZ = sfStiff.PositionZtop;

            var stiffEndSegment = new SfSegment(stiffenerHeight, 0);
            var stiffEndNode = new SfNode(stiffEndNodeY, stiffEndNodeZ, stiffEndSegment)
            {
                IsFreeEnd = true
            };

            stiffEndSegment.StartNode = stiffRootNode;
            stiffRootNode.Segments.AddAtTail(stiffEndSegment);
            stiffEndSegment.EndNode = stiffEndNode;

            //suspect web thickness for bulb on GenOri panels
            var eqvWebThickness = sfStiff.EffWebThick;
            var plateWeb = new SfPlate(stiffenerHeight, eqvWebThickness, stiffenerHeight, mStiff.ScriptId);
            plateWeb.ShearEfficiency = shearEfficiency;

            // Always assume that the panel with a plate is not on the other side of the ship:


            var stiffPanelWeb = new SfPanel();
            stiffPanelWeb.AddSegment(stiffEndSegment);
            stiffPanelWeb.AddPlate(plateWeb);
            stiffPanelWeb.ShearEfficiency = shearEfficiency;
            shearFlowCrossSection.Panels.AddAtTail(stiffPanelWeb);


            // Node on centre line
            if (Math.Abs(stiffEndNodeY) < IsZeroTolerance)
            {
                shearFlowCrossSection.NodesInCentreLine.AddAtTail(stiffEndNode);
            }
            //I don't think this mirrored clause currently is required since we never create such panels connected to the center line, however 
            //adding it as a safeguard
            if (Math.Abs(stiffRootNode.GetY) <= IsZeroTolerance || stiffEndSegment.IsOnCentreLine || !shearFlowCrossSection.IsSymmetricHalfHullModel)
            {
                stiffPanelWeb.NumberOfInstances = 1;
            }

            return stiffPanelWeb;
        }

        /// <summary>
        /// Splits panels if non-efficient (or zero) begins in the middle of the panel.
        /// </summary>
        /// <param name="section"></param>
        private static void SplitPanelsIfRequired(SfCrossSection section)
        {
            var i = 0;
            // Count() is read on every pass so that panels appended during the loop are also
            // examined.
            while (i < section.Panels.Count())
            {
                var currPanel = section.Panels.Item(i);
                i++;

                if (currPanel.ShearEfficiency <= 0 && currPanel.Plates.Count() == 0)
                {
                    continue;//skip empty panel!
                }
                var j = 0;
                var foundPlateToSplit = false;

                var searchForShEffPlateToStopAt = currPanel.Plates.Count();
                var currentPlate = currPanel.Plates.Item(j);
                var prevPlateEfficiency = currentPlate.ShearEfficiency;
                j++;
                // The last plate is never chosen as a split start (j < count - 1), so every split
                // leaves at least one plate after the splitting plate.
                while (j < searchForShEffPlateToStopAt - 1 && !foundPlateToSplit)
                {
                    currentPlate = currPanel.Plates.Item(j);
                    var currPlateEfficiency = currentPlate.ShearEfficiency;

                    if ((currPlateEfficiency > 0.0001 && prevPlateEfficiency > 0.0001)
                        ||
                        (currPlateEfficiency <= 0.0001 && prevPlateEfficiency <= 0.0001))
                    {
                        // Keep on looking
                        j++;
                        continue;
                    }

                    // We have found panels that should be splitted
                    foundPlateToSplit = true;
                }

                if (!foundPlateToSplit)
                {
                    continue;
                }

                //Split points are only at plate level
                SfPanel newPanel = SpiltPanelAtPlateStart(currPanel, currentPlate, j);

                //fix what else was made out of that
                section.Panels.AddAtTail(newPanel);

            }
        }

        /// <summary>
        /// Splits oldPanel at the start of splittingPlate: everything from that point on moves to a
        /// new panel whose curve distances are re-based to zero, and oldPanel keeps the part before
        /// it. Returns null when no segment reaches the split position.
        /// </summary>
        private static SfPanel SpiltPanelAtPlateStart(SfPanel oldPanel, SfPlate splittingPlate, int plateIterator)
        {
            var currPositionToSplitAt = splittingPlate.StartCurveDistance;

            //Zero out the position on the splitted panel, the stiffeners and plates does only know of position from startnode.
            splittingPlate.EndCurveDistance -= currPositionToSplitAt;

            // Use seperate iterator since segment will go past plates/stiffs to split them corrrect - 20.11.2013
            int segmentIterator = 0;

            SfSegment startPlateSegment = null;
            for (; startPlateSegment == null && segmentIterator < oldPanel.Segments.Count(); segmentIterator++)
            {
                SfSegment agreggatedSegment = oldPanel.Segments.Item(segmentIterator);
                if (agreggatedSegment.EndCurveDistance < currPositionToSplitAt - 0.01)
                {
                    continue;//skip short segment
                }
                startPlateSegment = agreggatedSegment;
            }


            if (startPlateSegment == null)
            {
                return null;
            }

            //Within 10mm will create a new segment.
            SfLengthValue lengthOfSegment = startPlateSegment.EndCurveDistance - currPositionToSplitAt;
            SfSegment truncSegment;

            // A remainder of 0.01 or less is not given its own segment. The next segment is
            // shifted instead, so a small overlap is accepted rather than creating a
            // near-zero-length segment.
            if (Math.Abs(lengthOfSegment) > 0.01)
            {
                //fix new segment
                truncSegment = new SfSegment(lengthOfSegment, startPlateSegment.Radius);
                truncSegment.StartCurveDistance = (SfLengthValue)0.0;
                truncSegment.LeftCell = startPlateSegment.LeftCell;
                truncSegment.RightCell = startPlateSegment.RightCell;
                if (truncSegment.LeftCell != null)
                {
                    truncSegment.LeftCell.Segments.AddAtTail(truncSegment);
                }
                if (truncSegment.RightCell != null && truncSegment.RightCell != truncSegment.LeftCell)
                {
                    truncSegment.RightCell.Segments.AddAtTail(truncSegment);
                }
                truncSegment.EndNode = startPlateSegment.EndNode;


                //Create start node of the new segment.
                var yNode = (double)startPlateSegment.StartNode.GetY + (startPlateSegment.CordLength - lengthOfSegment) /
                            startPlateSegment.CordLength * (startPlateSegment.EndNode.GetY - startPlateSegment.StartNode.GetY);
                var zNode = (double)startPlateSegment.StartNode.GetZ + (startPlateSegment.CordLength - lengthOfSegment) /
                            startPlateSegment.CordLength * (startPlateSegment.EndNode.GetZ - startPlateSegment.StartNode.GetZ);
                var newNodeOnOldSegment = new SfNode((SfLengthValue)yNode, (SfLengthValue)zNode, startPlateSegment);

                newNodeOnOldSegment.Segments.AddAtTail(truncSegment);



                //fix endpoint from old segment
                startPlateSegment.EndNode = newNodeOnOldSegment;
                truncSegment.StartNode = newNodeOnOldSegment;
                // Unlinks the old segment from its former end node, because that node now belongs
                // to the truncated segment.
                truncSegment.EndNode.Segments.Remove(startPlateSegment);



                //relocate so that we have correct values for the segment length
                startPlateSegment.EndCurveDistance = currPositionToSplitAt;
            }
            else
            {
                //If the new segment would have been very small, just moving the EndCurveDistanceTo fit the split, ignoring overlap to next segment.
                truncSegment = oldPanel.Segments.Item(segmentIterator);
                truncSegment.EndCurveDistance -= currPositionToSplitAt; // need to do position on these two because they are moved in the loop
                truncSegment.StartCurveDistance = (SfLengthValue)0.0;//between 0 and 20 mm is ok..
                segmentIterator++;
            }

            //Start both still on center line for split segment
            //create new panel and segment,

            SfStiffener startPlateStiffener = null;
            var key = 0;
            // The first stiffener beyond the split position becomes the new panel's initial
            // stiffener. Stiffeners exactly at the split position stay on the old panel.
            for (; key < oldPanel.Stiffeners.Count() && startPlateStiffener == null; key++)
            {
                SfStiffener sfStiff = oldPanel.Stiffeners.Item(key);
                if (sfStiff.CurveDistance <= currPositionToSplitAt)
                {
                    continue;
                }
                startPlateStiffener = sfStiff;
                startPlateStiffener.CurveDistance -= currPositionToSplitAt;
            }

            //fix new panel and segment
            var newPanel = new SfPanel(truncSegment, startPlateStiffener, splittingPlate);
            newPanel.ScriptId = oldPanel.ScriptId + "_from_segment_" + (segmentIterator).ToString();
            newPanel.UserName = oldPanel.UserName;
            truncSegment.Panel = newPanel;//let it be owner of segment


            //fix stiffener
            for (int iCnt = key; iCnt < oldPanel.Stiffeners.Count(); iCnt++)
            {
                SfStiffener aggregatedStiffener = oldPanel.Stiffeners.Item(iCnt);
                aggregatedStiffener.CurveDistance -= currPositionToSplitAt;
                newPanel.Stiffeners.AddAtTail(aggregatedStiffener);
            }

            //fix plates
            for (int iCnt = plateIterator + 1; iCnt < oldPanel.Plates.Count(); iCnt++)
            {
                SfPlate agreggatedPlate = oldPanel.Plates.Item(iCnt);
                agreggatedPlate.EndCurveDistance -= currPositionToSplitAt;
                newPanel.Plates.AddAtTail(agreggatedPlate);
            }

            //fix segments
            for (int iCnt = segmentIterator; iCnt < oldPanel.Segments.Count(); iCnt++)
            {
                SfSegment segment = oldPanel.Segments.Item(iCnt);
                segment.EndCurveDistance -= currPositionToSplitAt;
                segment.StartCurveDistance -= currPositionToSplitAt;
                segment.Panel = newPanel;

                newPanel.Segments.AddAtTail(segment);
            }

            //fix old panel
            //remove stiffener from back
            for (var iCnt = oldPanel.Stiffeners.Count() - 1; startPlateStiffener != null && iCnt >= key - 1; iCnt--)
            {
                SfStiffener stiffener = oldPanel.Stiffeners.Item(iCnt);
                oldPanel.Stiffeners.Remove(stiffener);
            }
            //remove plates from back
            for (var jCnt = oldPanel.Plates.Count() - 1; jCnt > plateIterator - 1; jCnt--)
            {
                SfPlate plate = oldPanel.Plates.Item(jCnt);
                oldPanel.Plates.Remove(plate);
            }
            //remove segments from back
            for (var iCnt = oldPanel.Segments.Count() - 1; iCnt > segmentIterator - 2 && iCnt > 0; iCnt--)
            {
                SfSegment segment = oldPanel.Segments.Item(iCnt);
                oldPanel.Segments.Remove(segment);
            }



            //fix efficiency
            if (oldPanel.Plates.Item(0).ShearEfficiency <= 0.0001)
            {

                oldPanel.ShearEfficiency = 0;//ignore
            }
            else
            {
                oldPanel.ShearEfficiency = oldPanel.Plates.Item(0).ShearEfficiency;
            }


            // Only a single-plate new panel gets its efficiency set here. Otherwise it keeps what
            // the constructor gave it.
            if (newPanel.Plates.Count() == 1)
            {
                //The new panel has only a barb-wire plate,
                //we need to update the panel shear-efficiency.
                if (newPanel.Plates.Item(0).ShearEfficiency <= 0.0001)
                {
                    newPanel.ShearEfficiency = 0;//Completely ignore
                }
                else
                {
                    newPanel.ShearEfficiency = newPanel.Plates.Item(0).ShearEfficiency;
                }
            }

            return newPanel;
        }
    }
}
