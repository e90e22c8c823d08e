/*
 * Computes unit shear flows, torsion constants, shear centre and warping quantities for a hull
 * cross section built from panels, plates, stiffeners, segments, nodes and cells.
 * CalculateShearFlow runs a fixed pipeline. It cleans the model, merges and opens cells, and marks
 * slit segments that turn the closed section into an open one. It then lays shear-flow points
 * along each efficient panel and integrates open-section flows outward from the slits. Linear
 * systems per closed cell add constant corrective flows, and the results are summed into forces,
 * moments and warping. The steps share state only through the SfCrossSection object and one list
 * of start segments whose order and HasSlit flags later steps depend on. Errors are collected in a
 * RuleErrorList, and several steps catch their own exceptions and continue.
 */
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfDebugPlot;
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation
{
    /// <summary>
    /// Only VerifyModel and LayOutShearFlowPoints are virtual instance methods, so a derived class
    /// can replace model checking and point layout. Every other step is static and works only on
    /// the objects passed in.
    /// </summary>
    public class SfCalculation
    {
        /// <summary>
        /// One tolerance serves for lengths in metres, areas, efficiency fractions and coordinate
        /// checks such as |y| ≤ tolerance meaning "on the centre line". A change here shifts all of
        /// these tests together.
        /// </summary>
        protected const double IsZeroTolerance = 0.00001;
        protected const bool MFailed = false;
        protected const bool MSuccess = true;
        /// <summary>
        /// This is the upper bound for the distance between consecutive shear-flow points, starting
        /// at 0.5 m. CalculateShearFlow can lower it but never raises it, so an SfCalculation
        /// instance reused for several sections keeps the smallest step it has applied.
        /// </summary>
        protected SFObjectModel.SfLengthValue MaxShearFlowPointStepDistance = new SFObjectModel.SfLengthValue(0.5);

        /// <summary>
        /// Entry point that runs the whole pipeline on one cross section, writing results onto the
        /// section, its segments' points and its nodes. Both parameters are ref so a null errorList
        /// can be replaced and returned to the caller. A null section returns immediately with no
        /// messages.
        /// </summary>
        public void CalculateShearFlow(ref SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList, List<PlotToFileOption> plotToFileOptions = null)
        {
            // info collects text messages from the slitting steps. It is passed by ref through
            // SlitInteriorCells and SlitLargeCells.
            var info = string.Empty;
            if (errorList == null) { errorList = new RuleErrorList(); }
            if (currentCrossSection == null)
                return;
            // Result fields are cleared first. CalcStVenantTorsConst adds to TorsionI with +=, so
            // a value left from an earlier run would otherwise be carried into this one.
            currentCrossSection.AccFy = 0;
            currentCrossSection.AccFz = 0;
            currentCrossSection.AccMx = 0;
            currentCrossSection.ShearCentreY = 0;
            currentCrossSection.ShearCentreZ = 0;
            currentCrossSection.TorsionI = 0;
            currentCrossSection.Iww = 0;
            if (currentCrossSection.GravityCentreZ.ValueInMeter > IsZeroTolerance && currentCrossSection.CrossSectionArea.ValueInSquareMeter > IsZeroTolerance)
            {
                // The point step is set to 20 % of the centroid height, rounded to a precision
                // matching its size. Example: GravityCentreZ 1.2 m gives 0.24, rounded to one
                // decimal as 0.2, which replaces the 0.5 m limit. GravityCentreZ 8.4 m gives 1.68,
                // rounded to 1.7, which exceeds 0.5 and leaves the limit unchanged. Steps of 0.002
                // or less are used unrounded.
                var step = 0.2 * currentCrossSection.GravityCentreZ.ValueInMeter;
                if (step > 0.2)
                {
                    step = Math.Round(step, 1);
                }
                else if (step > 0.02)
                {
                    step = Math.Round(step, 2);
                }
                else if (step > 0.002)
                {
                    step = Math.Round(step, 3);
                }
                // Only a smaller step is accepted, so sections with a high centroid still use the
                // 0.5 m ceiling.
                if (step < MaxShearFlowPointStepDistance.ValueInMeter)
                    MaxShearFlowPointStepDistance.ValueInMeter = step;
            }
            // This list holds the segments where integration of open-section flow starts, each
            // marked with a slit at one node. Several steps below fill it. Segments slit away from
            // the centre line go in front and centre-line slits go at the tail, which sets the
            // order in which chains are walked later.
            var shearflowStartSegments = new SFObjectModel.SfSegments();
            // VerifyModel must run first. It removes zero-length dangling segments from panels,
            // nodes and cells, and moves uncovered segments to zero-efficiency panels, before any
            // cell or slit logic looks at the topology.
            VerifyModel(ref currentCrossSection, ref errorList);
            // This builds ClosedCells by merging or opening cells across segments whose walls are
            // not fully shear-efficient. It then copies the result into SlittedCells, which the
            // slitting steps consume.
            CreateSfCellList(currentCrossSection, ref errorList);
            // Slits are placed at dangling branch ends before interior cells are slit.
            // SlitInteriorCells and SlitLargeCells test NumberOfUnslittSegments and the HasSlit
            // flags that this step sets.
            PrepForSlitting(currentCrossSection, shearflowStartSegments, ref errorList);
            // Interior cells are slit and merged until one combined cell remains per connected
            // group. SlitLargeCells then slits the remaining large cells.
            SlitInteriorCells(currentCrossSection.SlittedCells, ref shearflowStartSegments, ref info);
            SlitLargeCells(currentCrossSection, shearflowStartSegments, ref info);
            // Free ends found here may repeat segments already in the start list. The open-section
            // walks skip any segment whose ShearFlowIsCalculated flag is already set.
            FindFreeEnds(currentCrossSection, shearflowStartSegments, ref errorList);
            // Points must exist before section properties can be recomputed from them. The base
            // implementation returns true on every path, so this abort is reached only through an
            // override.
            if (!LayOutShearFlowPoints(currentCrossSection, shearflowStartSegments, ref errorList))
            {
                errorList.AddError("Error in Shearflow calculation", "Could not create the shearflow points.");
                return;
            }
            SFObjectModel.SfInertiaValue newIy, newIz, Iyz;
            SFObjectModel.SfLengthValue newCGy, newCGz;
            SFObjectModel.SfAreaValue newArea;
            // Area, inertias and centroid are recomputed from the shear-flow points themselves,
            // which reflect plate efficiencies and removed dummy segments.
            SfUtilities.CalcInertiaMomentFromSfPoints(currentCrossSection, out newIy, out newIz, out Iyz, out newCGy, out newCGz, out newArea);

            // The model's properties are replaced only when the stored Iz differs from the
            // recomputed one by more than 90 % of the recomputed value. Example: newIz 10 with
            // stored 0.5 gives a difference of 9.5, above 9, so area, Iy, Iz and GravityCentreZ
            // are replaced. A stored value of 5 is kept. Iyz and GravityCentreY are not replaced
            // in either case.
            if (Math.Abs(newIz - currentCrossSection.Iz) > 0.9 * newIz)
            {
                currentCrossSection.CrossSectionArea = newArea;
                currentCrossSection.Iy = newIy;
                currentCrossSection.Iz = newIz;
                currentCrossSection.GravityCentreZ = newCGz;
                errorList.AddInformation("Shearflow calculation uses its own calculated cross section properties", "Too large differences towards properties on analysis model.");
            }
            // Open-section flows need the slit flags, the points and the final section properties.
            // Each of the following steps reads values written by the steps before it, so the
            // order matters.
            FindShearFlowInOpenSection(currentCrossSection, shearflowStartSegments, ref errorList);
            // This adds the open-wall torsion part to TorsionI. When closed cells exist,
            // CellBasedCalculations later assigns TorsionI its cell-based value instead.
            CalcStVenantTorsConst(currentCrossSection, ref errorList);
            CellBasedCalculations(currentCrossSection, ref errorList);
            // This produces the shear centre that CalcUnitWarping uses as its pole, and the Qts
            // values that depend on TorsionI.
            SumForcesAndMoments(currentCrossSection, ref errorList);
            CalcUnitWarping(currentCrossSection, ref errorList);
            // This integrates the static sectorial moment from the OpenOmega values written by
            // CalcUnitWarping. It first reads and then clears the ShearFlowIsCalculated flags set
            // by FindShearFlowInOpenSection.
            FindStaticSectorialMomentInOpenSection(currentCrossSection, ref shearflowStartSegments, ref errorList);
            CellBasedWarpingCalculation(currentCrossSection, ref errorList);
            // With no closed cells, FindStaticSectorialMomentInOpenSection has just overwritten
            // Qt1 with the warping flow. SumForcesAndMoments runs again so that AccMx and the
            // shear centre reflect those new Qt1 values.
            if (currentCrossSection.ClosedCells.Count() > 0)
            {
                FindStaticSectorialMomentInClosedSection(currentCrossSection, ref errorList);
            }
            else { SumForcesAndMoments(currentCrossSection, ref errorList); }
            // Debug plotting is switched by configuration keys that default to false, so a normal
            // run opens no windows.
            var showDebugPlot = GALDALOR.Nauticus.Hull.Basis.Misc.GetBoolValueFromConfig("ShowDebugPlotForShearFlow", false);
            var showDebugPlotFy1 = GALDALOR.Nauticus.Hull.Basis.Misc.GetBoolValueFromConfig("ShowDebugPlotForShearFlowFy1", false);
            var showDebugPlotFz1 = GALDALOR.Nauticus.Hull.Basis.Misc.GetBoolValueFromConfig("ShowDebugPlotForShearFlowFz1", false);
            var showDebugPlotQw1 = GALDALOR.Nauticus.Hull.Basis.Misc.GetBoolValueFromConfig("ShowDebugPlotForShearFlowQw1", false);
            // Each requested file plot sets PlotOption on the section before drawing. The section
            // keeps the last option afterwards.
            if (plotToFileOptions != null)
            {
                foreach (PlotToFileOption option in plotToFileOptions)
                {
                    var plotOption = option.ValueToPlot;
                    var fileName = option.FileName;
                    using (SfDebugPlotForm debugPlot = new SfDebugPlotForm())
                    {
                        currentCrossSection.PlotOption = plotOption;
                        debugPlot.PlotSfCrossSection(currentCrossSection, errorList, fileName);
                    }
                }
            }
            // Interactive dialogs appear only if at least one configuration flag is set. Inside
            // that block, the Fy and Fz plots are also shown when the summed unit force falls
            // below 0.7.
            if (showDebugPlot || showDebugPlotFy1 || showDebugPlotFz1 || showDebugPlotQw1)
            {
                using (SfDebugPlotForm debugPlot = new SfDebugPlotForm())
                {
                    if (showDebugPlot || showDebugPlotFy1 || currentCrossSection.AccFy < 0.7)
                    {
                        currentCrossSection.PlotOption = SfCrossSection.PlotOptions.PlotQFy;
                        if (debugPlot.PlotSfCrossSection(currentCrossSection)) debugPlot.ShowDialog();
                    }
                    if (showDebugPlot || showDebugPlotFz1 || currentCrossSection.AccFz < 0.7)
                    {
                        currentCrossSection.PlotOption = SfCrossSection.PlotOptions.PlotQFz;
                        if (debugPlot.PlotSfCrossSection(currentCrossSection)) debugPlot.ShowDialog();
                    }
                    if (showDebugPlot)
                    {
                        currentCrossSection.PlotOption = SfCrossSection.PlotOptions.PlotQt1;
                        if (debugPlot.PlotSfCrossSection(currentCrossSection)) debugPlot.ShowDialog();
                    }
                    if (showDebugPlot || showDebugPlotQw1)
                    {
                        currentCrossSection.PlotOption = SfCrossSection.PlotOptions.PlotQw1;
                        if (debugPlot.PlotSfCrossSection(currentCrossSection)) debugPlot.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Each panel's covered length is taken as the EndCurveDistance of its last plate, which
        /// assumes plates are ordered by curve distance. Stiffeners on zero-efficiency panels, or
        /// beyond the last plate end, are collected first and removed afterwards, so no collection
        /// is modified while it is being enumerated.
        /// </summary>
        protected virtual bool VerifyModel(ref SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            //A function that verifies the model
            //so that Shearflow calculations will run properly. The input in this function is the
            //model so far and the output is also the model so far, but in a correct form.
            //The function also sorts out some special cases that generate faults in
            //the shear flow calculation function.
            var dummiesPanels = new SFObjectModel.SfPanels();
            // dummiesPanels and dummiesCordLength0 are parallel lists, with index k pairing a
            // panel with one of its segments. A panel appears once for every segment queued from
            // it.
            var dummiesCordLength0 = new SFObjectModel.SfSegments();
            foreach (SFObjectModel.SfPanel pan in currentCrossSection.Panels)
            {
                var plateInfo = "";
                var panelStiffsToRemove = new SFObjectModel.SfStiffeners();
                var maxPlateCD = new SFObjectModel.SfLengthValue(0.0);
                if (pan.Plates.Count() > 0)
                {
                    // A panel without plates keeps maxPlateCD at 0. Every stiffener at a positive
                    // curve distance is then removed with a warning, and a panel with positive
                    // efficiency is turned into a dummy by the check below.
                    var plate = pan.Plates.Item(pan.Plates.Count() - 1);
                    maxPlateCD = plate.EndCurveDistance;
                    plateInfo = plate.ScriptId + ", ending at curve-distance: " + (string)maxPlateCD + " at panel " + pan.UserName;
                }
                var efficiency = pan.ShearEfficiency.FractionValue;
                foreach (SFObjectModel.SfStiffener stiff in pan.Stiffeners)
                {
                    if (efficiency <= IsZeroTolerance)
                    {
                        panelStiffsToRemove.AddAtTail(stiff);
                    }
                    else if (stiff.CurveDistance > maxPlateCD + IsZeroTolerance)
                    {
                        panelStiffsToRemove.AddAtTail(stiff);
                        errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a stiffener: (" + stiff + "), on a dummy panel without plate or outside end of plate: " + plateInfo);
                    }
                }
                foreach (SFObjectModel.SfStiffener stiff in panelStiffsToRemove)
                {
                    pan.Stiffeners.Remove(stiff);
                }
                if (efficiency <= IsZeroTolerance)
                {
                    //Do nothing.
                }
                else
                {
                    //Check whether the segments on this panel are covered by plates.
                    var startCd = new SFObjectModel.SfLengthValue(0.0);
                    // startCd is the end of the first segment. If even that lies beyond the last
                    // plate end, the whole panel is treated as uncovered. Example: the plates end
                    // at 0.0 and the first segment ends at 2.5, so the warning reports 2500 mm and
                    // the panel's efficiency is set to zero.
                    if (pan.Segments.Count() > 0)
                    {
                        startCd = pan.Segments.Item(0).EndCurveDistance;
                    }
                    if (startCd > maxPlateCD + IsZeroTolerance)
                    {
                        var lengthWithoutPlate = Math.Round((((double)startCd - maxPlateCD.ValueInMeter) * 1000.0), 1);
                        errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a segment without plate and with shear efficiency larger than zero.... Assume this is a dummy segment... (" + (lengthWithoutPlate) + " [mm] on " + pan.UserName + ", " + pan.ScriptId + ")");
                        pan.ShearEfficiency = 0;
                    }
                    else
                    {
                        // cd tracks the end of the previous segment, so length is the
                        // curve-distance length of the current segment.
                        var cd = new SFObjectModel.SfLengthValue(0.0);
                        //Any segments or stiffeners that referenced by the panel but have 0 lenght should be deleted ...
                        foreach (SFObjectModel.SfSegment seg in pan.Segments)
                        {
                            if (seg != null)
                            {
                                var length = seg.EndCurveDistance - cd;
                                if (seg.EndCurveDistance > maxPlateCD + IsZeroTolerance)
                                {
                                    // A segment running past the last plate end is handled by
                                    // where its midpoint falls. Example: the plate ends at 10.0. A
                                    // segment from 9.8 to 10.3 has its midpoint at 10.05, which is
                                    // uncovered, so the segment is queued as a dummy. A segment
                                    // from 9.0 to 10.3 has its midpoint at 9.65, so the plate is
                                    // stretched to 10.3 instead, with a warning because the 0.3 m
                                    // extension exceeds 0.1 m.
                                    if (cd + 0.5 * length > maxPlateCD + IsZeroTolerance)
                                    {
                                        dummiesPanels.AddAtTail(pan);
                                        dummiesCordLength0.AddAtTail(seg);
                                        errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a segment without plate, or where the plate: " + plateInfo + ", is shorter than the segment ending at: " + (string)seg.EndCurveDistance);
                                    }
                                    else
                                    {
                                        var diffc = pan.Plates.Item(pan.Plates.Count() - 1).EndCurveDistance.ValueInMeter - seg.EndCurveDistance.ValueInMeter;
                                        pan.Plates.Item(pan.Plates.Count() - 1).EndCurveDistance = seg.EndCurveDistance;
                                        if (Math.Abs(diffc) > 0.1)
                                        {
                                            errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a segment that is longer than the plate, " + plateInfo + ", is extending the plate to the curve distance: " + (string)seg.EndCurveDistance);
                                        }
                                    }
                                }
                                // Zero-length segments are queued only when one of their nodes
                                // carries no other segment. Zero-length segments joining two
                                // connected nodes stay in the model.
                                if (seg.CordLength < IsZeroTolerance)
                                {
                                    if (seg.StartNode.Segments.Count() == 1 || seg.EndNode.Segments.Count() == 1)
                                    {
                                        dummiesPanels.AddAtTail(pan);
                                        dummiesCordLength0.AddAtTail(seg);
                                    }
                                }
                                cd = seg.EndCurveDistance;
                            }
                        }
                    }
                }
            }
            // Queued zero-length segments are unlinked from their panel, both nodes and any cells.
            // A node that is left with exactly one segment is dropped from NodesInCentreLine, so
            // it cannot serve as a warping start node.
            for (var curSegmIdx = 0; curSegmIdx < dummiesPanels.Count(); curSegmIdx++)
            {
                var curSegm = dummiesCordLength0.Item(curSegmIdx);
                if (curSegm.CordLength < IsZeroTolerance)
                {
                    dummiesPanels.Item(curSegmIdx).Segments.Remove(curSegm);
                    curSegm.StartNode.Segments.Remove(curSegm);
                    curSegm.EndNode.Segments.Remove(curSegm);
                    if (curSegm.LeftCell != null)
                        curSegm.LeftCell.Segments.Remove(curSegm);
                    if (curSegm.RightCell != null)
                        curSegm.RightCell.Segments.Remove(curSegm);
                    if (curSegm.StartNode.Segments.Count() == 1 && currentCrossSection.NodesInCentreLine.NodeIsInList(curSegm.StartNode))
                        currentCrossSection.NodesInCentreLine.Remove(curSegm.StartNode);
                    if (curSegm.EndNode.Segments.Count() == 1 && currentCrossSection.NodesInCentreLine.NodeIsInList(curSegm.EndNode))
                        currentCrossSection.NodesInCentreLine.Remove(curSegm.EndNode);
                }
                else
                {
                    // A queued segment with real length is moved onto a new panel with zero
                    // ShearEfficiency and the same instance count. Steps that skip zero-efficiency
                    // panels then give it no points, while the segment stays part of the node and
                    // cell topology.
                    var pan = new SFObjectModel.SfPanel();
                    dummiesPanels.Item(curSegmIdx).Segments.Remove(curSegm);
                    pan.ShearEfficiency = 0;
                    pan.AddSegment(curSegm);
                    pan.NumberOfInstances = dummiesPanels.Item(curSegmIdx).NumberOfInstances;
                    currentCrossSection.Panels.AddAtTail(pan);
                }
            }
            return true;
        }

        /// <summary>
        /// Panels at or below the efficiency tolerance get no points. Their segments keep empty
        /// ShearFlowPoints lists, which later loops skip through their count checks.
        /// </summary>
        protected virtual bool LayOutShearFlowPoints(SFObjectModel.SfCrossSection currentCrossSection, SFObjectModel.SfSegments shearflowStartSegments, ref RuleErrorList errorList)
        {
            //First lay down a stepping of shear flowpoints along the contours of all
            //panels.
            //For each panel perform steps of a specified width along the plate
            //on the panel placing a shear flow point on each step.
            //When a stiffener is reached two shearflow points are placed at the
            //stiffener position, and when a plate end is reached the next plate
            //on the panel is taken.
            foreach (SFObjectModel.SfPanel curSfPanel in currentCrossSection.Panels)
            {
                var efficiency = curSfPanel.ShearEfficiency.FractionValue;
                var shearEfficiency = 1.0;
                if (efficiency > IsZeroTolerance)
                {
                    // lastSegmIdx is a small state passed into each SfPoint. It is 1 for the first
                    // point of the panel, 0 for ordinary steps, and 2 for a point at a plate end,
                    // where the next plate is fetched.
                    var lastSegmIdx = 1;
                    var plateIdx = 0;
                    var stiffIdx = 0;
                    // A null from Item is treated as "no more plates" or "no more stiffeners",
                    // which is how the stepping detects the end of each list.
                    var curPlate = curSfPanel.Plates.Item(plateIdx);
                    var curStiff = curSfPanel.Stiffeners.Item(stiffIdx);
                    var plateCD = new SFObjectModel.SfLengthValue(1.0E8);
                    var stiffCD = new SFObjectModel.SfLengthValue(1.0E8);
                    if (curPlate != null)
                    {
                        plateCD = curPlate.EndCurveDistance;
                        shearEfficiency = curPlate.ShearEfficiency.FractionValue;
                    }
                    else if (efficiency > IsZeroTolerance)
                    {
                        errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a segment without plate and with shear efficiency larger than zero.... Assume this is a dummy segment...");
                        curSfPanel.ShearEfficiency = 0;
                        continue;
                    }
                    if (curStiff != null)
                    {
                        stiffCD = curStiff.CurveDistance;
                    }
                    // startCD is a running curve distance along the whole panel and is not reset
                    // per segment. Each segment's first point therefore continues at the previous
                    // segment's end.
                    var startCD = new SFObjectModel.SfLengthValue(0.0); //The curve distance at the start of the plate
                    var midCD = new SFObjectModel.SfLengthValue(0.0); //The middle point between start and end of plate.
                    var step = MaxShearFlowPointStepDistance;
                    // Start at start cd for first plate
                    // Run through curve distances in steps. Include step middle curve distance and 
                    // step end curve distance.
                    // Run until step end curve distance >= end cd for plate
                    var nextReadingSign = 1;
                    // Once a missing plate is detected, firstPanelLoop is cleared. No further
                    // segment of this panel then receives points.
                    var firstPanelLoop = true;
                    foreach (SFObjectModel.SfSegment curSegmCL in curSfPanel.Segments)
                    {
                        var stillstep = true;
                        if (curSegmCL != null)
                        {

                            if (firstPanelLoop)
                            {
                                var segmEndCd = curSegmCL.EndCurveDistance;
                                curSegmCL.ShearFlowIsCalculated = false;
                                var stepSeg = step;
                                // On arced segments the step is capped at 10 % of the radius.
                                // Example: a radius of 2 m with a 0.5 m step gives 0.2 m.
                                if (curSegmCL.RotationDirection != MEnumRotationDirection.NoRotation && curSegmCL.Radius.ValueInMillimeter > IsZeroTolerance)
                                {
                                    stepSeg = (SFObjectModel.SfLengthValue)Math.Min(stepSeg, 0.1 * curSegmCL.Radius.ValueInMeter);
                                }
                                var shfCounter = 1;
                                SFObjectModel.SfPoint curPoint = null;
                                while (stillstep)
                                {
                                    // stillstep is evaluated before the point is placed. The point
                                    // exactly at the segment end is still created, so each
                                    // segment's points begin and end at its nodes.
                                    stillstep = Math.Abs(startCD - segmEndCd) >= IsZeroTolerance;
                                    var shearFlowType = 0;
                                    if (Math.Abs(startCD - plateCD) < IsZeroTolerance)
                                    {
                                        lastSegmIdx = 2;
                                    }
                                    // At a stiffener two points are placed at the same curve
                                    // distance, type 1 and then type 2. The code then advances to
                                    // the next stiffener.
                                    if (Math.Abs(startCD - stiffCD) < IsZeroTolerance)
                                    {
                                        shearFlowType = 1;
                                    }
                                    double steppedDistance;
                                    var segmPoint = SfUtilities.CurNewPoint(curSfPanel, startCD.ValueInMeter, stepSeg.ValueInMeter, false, out steppedDistance);
                                    var midPoint = SfUtilities.CurNewPoint(curSfPanel, midCD.ValueInMeter + steppedDistance / 2.0, stepSeg.ValueInMeter, true, out steppedDistance);
                                    double curEfficiency = shearEfficiency;
                                    // Each point receives the previous point on this segment (null
                                    // for the first) together with its counter, plate, stiffener
                                    // and plate efficiency.
                                    var point = new SFObjectModel.SfPoint(startCD, segmPoint, midPoint, curStiff, curPlate, curPoint, shfCounter++, nextReadingSign, shearFlowType, lastSegmIdx, curEfficiency);
                                    curSegmCL.ShearFlowPoints.AddAtTail(point);
                                    curPoint = point;
                                    if (shearFlowType == 1)
                                    {
                                        shearFlowType = 2;
                                        segmPoint = SfUtilities.CurNewPoint(curSfPanel, startCD.ValueInMeter, stepSeg.ValueInMeter, false, out steppedDistance);
                                        midPoint = SfUtilities.CurNewPoint(curSfPanel, midCD.ValueInMeter + steppedDistance / 2.0, stepSeg.ValueInMeter, true, out steppedDistance);
                                        point = new SFObjectModel.SfPoint(startCD, segmPoint, midPoint, curStiff, curPlate, curPoint, shfCounter++, nextReadingSign, shearFlowType, lastSegmIdx, curEfficiency);
                                        curSegmCL.ShearFlowPoints.AddAtTail(point);
                                        curPoint = point;
                                        stiffIdx++;
                                        curStiff = curSfPanel.Stiffeners.Item(stiffIdx);
                                        if (curStiff != null)
                                        {
                                            stiffCD = curStiff.CurveDistance;
                                        }
                                        else
                                        {
                                            stiffCD = new SFObjectModel.SfLengthValue(1.0E8);
                                        }
                                    }
                                    //If we are at a plate end: (ignore stiffeners here)
                                    if (lastSegmIdx == 1)
                                    {
                                        //First step to read segment in other direction
                                        lastSegmIdx = 0;
                                    }
                                    else if (lastSegmIdx == 2)
                                    {
                                        //Step after a plate end
                                        //Find cd-limit of next plate.
                                        plateIdx++;
                                        // After a plate end the next plate's limit is loaded and
                                        // nextReadingSign is incremented. The point counts as an
                                        // ordinary step from then on.
                                        curPlate = curSfPanel.Plates.Item(plateIdx);
                                        if (curPlate != null)
                                        {
                                            nextReadingSign++;
                                            plateCD = curPlate.EndCurveDistance;
                                        }
                                        else if (Math.Abs(startCD - segmEndCd) > IsZeroTolerance)
                                        {
                                            var maxPlateCD = string.Empty;
                                            if (curSfPanel.Plates.Count() > 0)
                                            {
                                                maxPlateCD = curSfPanel.Plates.Item(curSfPanel.Plates.Count() - 1).ScriptId + ", ending at curve-distance: " + (string)plateCD;
                                            }
                                            stillstep = false;
                                            firstPanelLoop = false;
                                            errorList.AddWarning("Warning from shearflow calculation.", "Warning: The Shear-flow calculation found a segment without plate, or where the plate: " + maxPlateCD + " is shorter than the segment ending at: " + (string)segmEndCd);
                                        }
                                        if (stillstep)
                                            lastSegmIdx = 0;
                                        else
                                        {
                                            lastSegmIdx = 1;
                                        }
                                    }
                                    // diffCd is the distance to the nearest of the plate end, the
                                    // next stiffener and the segment end. When it lies between one
                                    // and two steps it is halved, so no short tail is left.
                                    // Example: with a 0.5 step, a remainder of 0.8 gives steps of
                                    // 0.4 and 0.4, while a remainder of 1.3 gives a full 0.5 step.
                                    // At the segment end diffCd is 0 and startCD stays put.
                                    var diffCd = (SFObjectModel.SfLengthValue)(Math.Min(Math.Min(plateCD, stiffCD), segmEndCd) - startCD);
                                    if (diffCd < 2 * stepSeg && diffCd > stepSeg)
                                    {
                                        midCD = (SFObjectModel.SfLengthValue)((double)startCD + 0.25 * (double)diffCd);
                                        startCD = (SFObjectModel.SfLengthValue)((double)startCD + 0.5 * (double)diffCd);
                                    }
                                    else
                                    {
                                        diffCd = (SFObjectModel.SfLengthValue)Math.Min(stepSeg, diffCd);
                                        midCD = (double)startCD + 0.5 * diffCd;
                                        startCD = (double)startCD + (double)diffCd;
                                    }
                                    // A NaN curve distance resets startCD to 0 and ends stepping
                                    // on this segment, so the loop cannot run forever.
                                    if (Double.IsNaN(startCD))
                                    {
                                        startCD = (new SFObjectModel.SfLengthValue(0.0));
                                        stillstep = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Panels with positive efficiency whose plates all exceed 0.0001 efficiency are skipped,
        /// so their walls keep bounding cells. On any other panel, a segment with cells on both
        /// sides merges the two cells. A segment with a cell on one side opens that cell, except
        /// for a centre-line segment in a symmetric half model. There the cell only loses the
        /// segment and is flagged as a symmetric half cell. The surviving ClosedCells are enclosed
        /// by fully efficient walls.
        /// </summary>
        private static void CreateSfCellList(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            //Assumptions: 
            // No Free ends, all end-points of segment connected to some other segments.

            //Action: 
            //First go through all panels and check if 
            //each segment on the panel has a cell on the direction
            //that you are facing. If both cells are available then
            //both the plate part and the stiffener part are already
            //covered by existing preliminary cells. The cells should
            //be connected so that new cell is generated containing
            //pefectly the same segments as the two concatenated cells.

            foreach (SFObjectModel.SfPanel curPanel in currentCrossSection.Panels)
            {
                if (curPanel.ShearEfficiency.FractionValue > IsZeroTolerance)
                {
                    var allPlatesEfficient = true;
                    foreach (SFObjectModel.SfPlate pl in curPanel.Plates)
                    {
                        if (pl.ShearEfficiency.FractionValue <= 0.0001)
                            allPlatesEfficient = false;
                    }
                    if (allPlatesEfficient)
                        continue;
                }
                foreach (SFObjectModel.SfSegment curSegment in curPanel.Segments)
                {
                    if (curSegment.LeftCell != null && curSegment.RightCell != null)
                    {
                        // After merging, the segment has no cells left, so the one-sided check
                        // below does not apply to it.
                        ConcatenateClosedCells(curSegment, currentCrossSection.ClosedCells, ref errorList);
                        continue;
                    }
                    var testCell = curSegment.LeftCell ?? curSegment.RightCell;
                    if (testCell != null)
                    {
                        if (currentCrossSection.IsSymmetricHalfHullModel && curSegment.IsOnCentreLine)
                        {
                            testCell.Segments.Remove(curSegment);
                            testCell.IsSymmetricHalfHullCell = true;
                        }
                        else
                        {
                            DetachFromSfCellList(currentCrossSection.ClosedCells, testCell, ref errorList);
                        }
                    }
                }
            }
            // Merging leaves shared walls in the merged cell's segment list. This step removes
            // them before the cells are copied.
            RemoveInternalSegmentsFromCellList(ref currentCrossSection.ClosedCells, ref errorList);
            //Clone to slitted cells!
            var slittedCells = SfUtilities.CopyAllCells(currentCrossSection.ClosedCells, ref errorList);
            currentCrossSection.SlittedCells = slittedCells;
        }

        /// <summary>
        /// Any segment whose left and right cell references are equal is removed from the cell.
        /// This covers walls inside a merged cell and also segments where both references are null.
        /// </summary>
        private static void RemoveInternalSegmentsFromCellList(ref SFObjectModel.SfCells cells, ref RuleErrorList errorList)
        {
            //Check segments in cells
            //Remove segments both aided in + and - direction in a cell
            var frameCount = 0;
            foreach (SFObjectModel.SfCell elem in cells)
            {
                var segmToRemove = new SFObjectModel.SfSegments();
                foreach (SFObjectModel.SfSegment curSegm in elem.Segments)
                {
                    if (curSegm.LeftCell == curSegm.RightCell)
                    {
                        segmToRemove.AddAtTail(curSegm);
                        frameCount++;
                    }
                }
                foreach (SFObjectModel.SfSegment curSegm in segmToRemove)
                {
                    elem.Segments.Remove(curSegm);
                }

            }
        }

        /// <summary>
        /// Every segment of the cell has its matching side reference cleared before the cell leaves
        /// the list. Segments referencing the cell on neither side are counted, and only the first
        /// two produce warnings. An exception is reported as an error, and the cell may then remain
        /// in the list.
        /// </summary>
        public static void DetachFromSfCellList(SFObjectModel.SfCells closedCells, SFObjectModel.SfCell detachCell, ref RuleErrorList errorList)
        {
            //Detach the cell from the segments referencing it
            //and from the given cell-list.
            var cellDetachCounter = 0;
            try
            {
                foreach (SFObjectModel.SfSegment curSegment in detachCell.Segments)
                {
                    if (detachCell == curSegment.LeftCell)
                    {
                        curSegment.LeftCell = null;
                    }
                    else if (detachCell == curSegment.RightCell)
                    {
                        curSegment.RightCell = null;
                    }
                    else
                    {
                        cellDetachCounter++;
                        if (cellDetachCounter < 3)
                        {
                            errorList.AddWarning("Error In ShearFlow calculation. ", "Segment has wrong cell reference in detach cell from list sub.");
                        }
                    }
                }
                closedCells.Remove(detachCell);
            }
            catch (Exception)
            {
                errorList.AddError("Error In ShearFlow calculation. ", "Could not detach cell from list.");
            }

        }

        /// <summary>
        /// Each pass searches the cells in order for a segment to slit. After a successful slit,
        /// the two cells across it are merged, which changes the list, so the method restarts
        /// itself recursively. Every successful merge removes two cells and adds one, so the
        /// recursion ends when no cell has a qualifying segment or when a symmetric pair refuses
        /// the slit.
        /// </summary>
        private static void SlitInteriorCells(SFObjectModel.SfCells shearFlowCells, ref SFObjectModel.SfSegments shearflowStartSegments, ref string infoText)
        {
            //Slit all the inner cells ....
            if (shearFlowCells.Count() > 1)
            {
                //Slitt sentrale celler først ....
                var y = shearFlowCells.Count();
                for (var i = 0; i < y;)
                {
                    var curCell = shearFlowCells.Item(i);
                    var slitSeg = FindSegmentToSlit(curCell);
                    if (slitSeg != null)
                    {
                        // SlitSegment refuses only when both neighbouring cells are symmetric half
                        // cells. That case ends the whole slitting pass with an info line.
                        if (SlitSegment(slitSeg, ref shearflowStartSegments))
                        {
                            ConcatenateSlittedCells(slitSeg, shearFlowCells);
                            SlitInteriorCells(shearFlowCells, ref shearflowStartSegments, ref infoText);
                            return;
                        }
                        else
                        {
                            infoText = infoText + "Info: Have two symmetrical closed cells that are not to be joined /r/n";
                            return;
                        }
                    }
                    y = shearFlowCells.Count();
                    i++;
                }
            }
        }

        /// <summary>
        /// A node where NumberOfUnslittSegments is 1 gets a slit on the segment attached to it. The
        /// exception is a centre-line node on a two-instance panel that IsSegmentProperlyConnected
        /// accepts. The start node is checked first, and the end node only when the start node does
        /// not qualify. Exceptions stop the step and are reported as one error.
        /// </summary>
        private static void PrepForSlitting(SFObjectModel.SfCrossSection currentCrossSection, SFObjectModel.SfSegments
            shearflowStartSegments, ref RuleErrorList errorList)
        {
            //All cells are found in the former step.
            //Need to check all interior points and see if any of the interior points are free ends.
            //Chech all the interior points of the cell.
            //If any of them are free ends, then include them in the shearflowstart list, in the beginning.
            try
            {
                //First add any segments that are part of open cells ... i.e. having one node only connected to
                //on other segment.
                foreach (SFObjectModel.SfPanel curPanel in currentCrossSection.Panels)
                {
                    if (curPanel.ShearEfficiency.FractionValue <= IsZeroTolerance) continue;
                    foreach (SFObjectModel.SfSegment curSegment in curPanel.Segments)
                    {
                        if (curSegment.StartNode.NumberOfUnslittSegments == 1)
                        {
                            if (Math.Abs(curSegment.StartNode.GetY) > IsZeroTolerance || curSegment.Panel.NumberOfInstances != 2 || !IsSegmentProperlyConnected(curSegment, (double)curSegment.StartNode.GetZ, ref errorList))
                            {
                                curSegment.HasSlitAtStartNode = true;
                                // Centre-line slits go to the tail and off-centre slits to the
                                // front of the start list.
                                if (Math.Abs(curSegment.StartNode.GetY) <= IsZeroTolerance)
                                {
                                    shearflowStartSegments.AddAtTail(curSegment);
                                }
                                else
                                {
                                    shearflowStartSegments.AddInFront(curSegment);
                                }
                            }
                        }
                        else if (curSegment.EndNode.NumberOfUnslittSegments == 1)
                        {
                            if (Math.Abs(curSegment.EndNode.GetY) > IsZeroTolerance || curSegment.Panel.NumberOfInstances != 2 || !IsSegmentProperlyConnected(curSegment, (double)curSegment.EndNode.GetZ, ref errorList))
                            {
                                curSegment.HasSlitAtEndNode = true;
                                if (Math.Abs(curSegment.EndNode.GetY) <= IsZeroTolerance)
                                {
                                    shearflowStartSegments.AddAtTail(curSegment);
                                }
                                else
                                {
                                    shearflowStartSegments.AddInFront(curSegment);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                errorList.AddError("Error in ShearFlow calculation. ", "Could not prepare closed cells for slitting.");
            }
        }

        /// <summary>
        /// The method returns false when the node's z lies strictly inside the span of another
        /// centre-line segment of an adjacent cell. That means the node meets the centre-line wall
        /// mid-span without being joined to it. Example: a centre-line segment from z = 2 to z = 6
        /// with the node at z = 4 reports an error. Equal left and right cells, including both
        /// null, are accepted at once.
        /// </summary>
        private static bool IsSegmentProperlyConnected(SFObjectModel.SfSegment currSegm, double zPosAtCl, ref RuleErrorList errorList)
        {
            if (currSegm.LeftCell == currSegm.RightCell)
            {
                return true;
            }
            if (currSegm.LeftCell != null)
            {
                foreach (SFObjectModel.SfSegment segmCell in currSegm.LeftCell.Segments)
                {
                    if (!Equals(currSegm, segmCell) && Math.Abs(segmCell.StartNode.GetY) <= IsZeroTolerance && Math.Abs(segmCell.EndNode.GetY) <= IsZeroTolerance)
                    {
                        if ((zPosAtCl < segmCell.StartNode.GetZ - IsZeroTolerance && zPosAtCl > segmCell.EndNode.GetZ + IsZeroTolerance) ||
                            (zPosAtCl < segmCell.EndNode.GetZ - IsZeroTolerance && zPosAtCl > segmCell.StartNode.GetZ + IsZeroTolerance))
                        {
                            errorList.AddError("Warning from ShearFlow calculation: Disconnected Node", "Please check if segment node at " + zPosAtCl.ToString() + " are properly connected to other structure: ");
                            return false;
                        }
                    }
                }
            }
            if (currSegm.RightCell != null)
            {
                foreach (SFObjectModel.SfSegment segmCell in currSegm.RightCell.Segments)
                {
                    if (!Equals(currSegm, segmCell) && Math.Abs(segmCell.StartNode.GetY) <= IsZeroTolerance && Math.Abs(segmCell.EndNode.GetY) <= IsZeroTolerance)
                    {
                        if ((zPosAtCl < segmCell.StartNode.GetZ - IsZeroTolerance && zPosAtCl > segmCell.EndNode.GetZ + IsZeroTolerance) ||
                            (zPosAtCl < segmCell.EndNode.GetZ - IsZeroTolerance && zPosAtCl > segmCell.StartNode.GetZ + IsZeroTolerance))
                        {
                            errorList.AddError("Warning from ShearFlow calculation: Disconnected Node...", "Please check if segment node at " + zPosAtCl.ToString() + " are properly connected to other structure: ");
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every node flagged IsFreeEnd on an efficient panel gets a slit. Both ends of a segment
        /// are examined, so a segment can enter the start list twice or repeat an entry from
        /// earlier steps. Off-centre ends go in front and centre-line ends at the tail.
        /// </summary>
        private static void FindFreeEnds(SFObjectModel.SfCrossSection currentCrossSection, SFObjectModel.SfSegments
              shearflowStartSegments, ref RuleErrorList errorList)
        //Prepare for slitting in Sf0
        {
            try
            {
                //First add any segments that are part of open cells ... i.e. having one node only connected to
                //on other segment.
                foreach (SFObjectModel.SfPanel curPanel in currentCrossSection.Panels)
                {
                    if (curPanel.ShearEfficiency.FractionValue <= IsZeroTolerance)
                        continue;
                    foreach (SFObjectModel.SfSegment curSegment in curPanel.Segments)
                    {
                        if (curSegment.StartNode.IsFreeEnd)
                        {
                            curSegment.HasSlitAtStartNode = true;
                            if (Math.Abs(curSegment.StartNode.GetY) <= IsZeroTolerance)
                            {
                                shearflowStartSegments.AddAtTail(curSegment);
                            }
                            else
                            {
                                shearflowStartSegments.AddInFront(curSegment);
                            }
                        }
                        if (curSegment.EndNode.IsFreeEnd)
                        {
                            curSegment.HasSlitAtEndNode = true;
                            if (Math.Abs(curSegment.EndNode.GetY) <= IsZeroTolerance)
                            {
                                shearflowStartSegments.AddAtTail(curSegment);
                            }
                            else
                            {
                                shearflowStartSegments.AddInFront(curSegment);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                errorList.AddError("Error in ShearFlow calculation.", "Could not find the free ends.");
            }
        }
        /// <summary>
        /// The method finds the highest centre-line node among the slitted cells' segments. A node
        /// must be higher by more than the tolerance to replace the current one, so among equal
        /// heights the first found is kept. It returns null when no node lies on the centre line.
        /// </summary>
        private static SFObjectModel.SfNode FindUpperCenterLineNode(SFObjectModel.SfCells slittedCells, ref string infoText)
        {
            //Go through all segments in all cells of slittedcells and
            //examine if any node in the segment are on the centerline.
            //If that is the case examine whether node is placed further
            //along Z-axis than any other node found previously on the centerline
            SFObjectModel.SfNode cLevelNode = null;
            foreach (var t in slittedCells)
            {
                var curCell = (SFObjectModel.SfCell)t;
                foreach (SFObjectModel.SfSegment curSegm in curCell.Segments)
                {
                    var curNode = curSegm.StartNode;
                    if (Math.Abs(curNode.GetY) <= IsZeroTolerance)
                    {
                        if (cLevelNode == null)
                        {
                            cLevelNode = curNode;
                        }
                        else
                        {
                            if (curNode.GetZ > cLevelNode.GetZ + IsZeroTolerance)
                            {
                                cLevelNode = curNode;
                            }
                        }
                    }
                    curNode = curSegm.EndNode;
                    if (Math.Abs(curNode.GetY) <= IsZeroTolerance)
                    {
                        if (cLevelNode == null)
                        {
                            cLevelNode = curNode;
                        }
                        else
                        {
                            if (curNode.GetZ > cLevelNode.GetZ + IsZeroTolerance)
                            {
                                cLevelNode = curNode;
                            }
                        }
                    }
                }
            }
            if (cLevelNode != null)
                infoText += "Upper center line point found at: " + cLevelNode;
            return cLevelNode;
        }

        /// <summary>
        /// The slit goes at the end node only when the end is on the centre line and the start is
        /// not. Otherwise it goes at the start node. The segment is put in front of the start list.
        /// </summary>
        private static void SlitSegmentInLargeCell(SFObjectModel.SfSegment firstSeg, SFObjectModel.SfSegments
            shearflowStartSegments)
        {
            var segmNode = firstSeg.StartNode;
            if (Math.Abs(firstSeg.EndNode.GetY) < IsZeroTolerance && Math.Abs(firstSeg.StartNode.GetY) > IsZeroTolerance)
            {
                firstSeg.HasSlitAtEndNode = true;
                segmNode = firstSeg.EndNode;
            }
            else
            {
                firstSeg.HasSlitAtStartNode = true;
            }
            shearflowStartSegments.AddInFront(firstSeg);
            // If the slit node is left with a single unslit segment, the other efficient segments
            // there are slit at that node too. The whole loop does nothing when the node lies on
            // the centre line.
            if (segmNode.NumberOfUnslittSegments == 1)
            {
                foreach (SFObjectModel.SfSegment segm in segmNode.Segments)
                {
                    if (segm.Panel.ShearEfficiency.FractionValue <= IsZeroTolerance || Math.Abs(segmNode.GetY) <= IsZeroTolerance) continue;
                    if (segm.StartNode == segmNode)
                    {
                        segm.HasSlitAtStartNode = true;
                        if (!shearflowStartSegments.SegmentIsInList(segm))
                        {
                            shearflowStartSegments.AddInFront(segm);
                        }
                    }
                    else if (segm.EndNode == segmNode)
                    {
                        segm.HasSlitAtEndNode = true;
                        if (!shearflowStartSegments.SegmentIsInList(segm))
                        {
                            shearflowStartSegments.AddInFront(segm);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// UpperCLnode is stored on the section because the open-section walks pass "is top node"
        /// to SumShearFlow. firstCell is the cell whose LowerLeftNode has y below the tolerance and
        /// the lowest z. It is used for the bottom check after the main loop.
        /// </summary>
        private static void SlitLargeCells(SFObjectModel.SfCrossSection currentCrossSection,
                SFObjectModel.SfSegments shearflowStartSegments, ref string infoText)
        {
            //Slit the largest cell ...
            //Ideas: Find one exact outer node and one segment in that node in the largest cell
            //next
            //First fix the largest cell
            currentCrossSection.UpperCLnode = FindUpperCenterLineNode(currentCrossSection.SlittedCells, ref infoText);
            SFObjectModel.SfNode fbNode = null;
            SFObjectModel.SfSegment downSegm = null;
            SFObjectModel.SfCell firstCell = null;
            foreach (SFObjectModel.SfCell curCell in currentCrossSection.SlittedCells)
            {
                if (curCell.LowerLeftNode.GetY < IsZeroTolerance)
                {
                    if (fbNode == null)
                    {
                        fbNode = curCell.LowerLeftNode;
                        downSegm = curCell.GetFirstSegment();
                        firstCell = curCell;
                    }
                    else if (curCell.LowerLeftNode.GetZ < fbNode.GetZ)
                    {
                        fbNode = curCell.LowerLeftNode;
                        downSegm = curCell.GetFirstSegment();
                        firstCell = curCell;
                    }
                }
            }
            var numOfScell = 0;
            var count = currentCrossSection.SlittedCells.Count();
            // Despite its name, largestCell iterates over every remaining slitted cell. Each one
            // normally receives one slit at its first segment. Symmetric half cells may be left
            // unslit when their position is judged bad.
            foreach (SFObjectModel.SfCell largestCell in currentCrossSection.SlittedCells)
            {
                numOfScell++;
                long nNumslittedSegm = 0;
                var lln = largestCell.LowerLeftNode;
                var firstSeg = largestCell.GetFirstSegment();
                // A cell without a first segment or lower-left node ends the method. Later cells
                // are then not slit, and the bottom and top checks are skipped.
                if (firstSeg == null || lln == null)
                {
                    infoText += "Error in slitLargeCells: Could not slit large cell number " + numOfScell + "!";
                    return;
                }
                var symmPosBad = false;
                // After we have found the bottom segment of the largest cell
                // we have to make sure the the largest cell of an symmetric 
                // model is placed symmetrically. The following calculation 
                // checks this.
                if (largestCell.IsSymmetricHalfHullCell && currentCrossSection.ClosedCells.Count() > 1)
                {
                    // nNumslittedSegm counts the segments of this cell that touch the centre line
                    // at either node. Both branches increment the count.
                    foreach (SFObjectModel.SfSegment testSegment in largestCell.Segments)
                    {
                        if (Math.Abs(testSegment.StartNode.GetY) <= IsZeroTolerance && Math.Abs(testSegment.EndNode.GetY) <= IsZeroTolerance)
                            infoText += "Vertical cell border at Centerline found at: " + testSegment;
                        if (Math.Abs(testSegment.StartNode.GetY) > IsZeroTolerance && Math.Abs(testSegment.EndNode.GetY) <= IsZeroTolerance)
                        {
                            if (testSegment.LeftSlittedCell == null || testSegment.RightSlittedCell == null)
                            {
                                nNumslittedSegm++;
                            }
                            else
                                nNumslittedSegm++;
                        }
                        else if (Math.Abs(testSegment.StartNode.GetY) <= IsZeroTolerance)
                        {
                            if (testSegment.LeftSlittedCell == null || testSegment.RightSlittedCell == null)
                            {
                                nNumslittedSegm++;
                            }
                            else
                                nNumslittedSegm++;
                        }
                    }
                    // The position counts as bad when the first segment does not lie between two
                    // slitted cells, or when the lower-left node carries another segment that does
                    // not end in a free end.
                    if (firstSeg.LeftSlittedCell == null || firstSeg.RightSlittedCell == null)
                    {
                        symmPosBad = true;
                    }
                    else if (lln.Segments.Count() > 1)
                    {
                        foreach (SFObjectModel.SfSegment testSeg in lln.Segments)
                        {
                            if (firstSeg == testSeg || testSeg.EndNode.IsFreeEnd) continue;
                            symmPosBad = true;
                        }
                    }
                    // With more than one slitted cell and fewer than two centre-line-touching
                    // segments, the bad flag is cleared again and the cell is slit.
                    if (count > 1 && nNumslittedSegm < 1)
                    {
                        symmPosBad = false;
                    }
                    if (count > 1 && nNumslittedSegm < 2)
                    {
                        symmPosBad = false;
                    }
                }
                // The cell is slit if it is not a symmetric half cell, if its position is
                // acceptable, or if it is the last cell and nothing has yet been added to the
                // start list. The last condition guarantees at least one start segment.
                if ((numOfScell == count && shearflowStartSegments.Count() == 0) || !largestCell.IsSymmetricHalfHullCell || !symmPosBad)
                {
                    SlitSegmentInLargeCell(firstSeg, shearflowStartSegments);
                }
                else
                {
                    infoText = infoText + "Info: Large concatenated cell number: " + numOfScell + " is not slit... /r/n";
                }
            }
            //Special treatment to check whether the additional dummy segment
            //Is correctly slitted for the bottom left last free node
            var testNodes = new List<SFObjectModel.SfSegment>();
            // For a symmetric bottom cell, the bottom segment is slit when no start point can be
            // reached from the bottom node without crossing it.
            if (firstCell != null && firstCell.IsSymmetricHalfHullCell)
            {
                if (!CheckIfSegmentHasStartPoint(downSegm, fbNode, true, false, ref testNodes))
                {
                    SlitSegmentInLargeCell(downSegm, shearflowStartSegments);
                }
            }
            //Special treatment to check whether the top structure is correctly slit
            if (currentCrossSection.SlittedCells.Count() > 1 && currentCrossSection.UpperCLnode != null && currentCrossSection.UpperCLnode.NumberOfUnslittSegments == 1)
            {
                foreach (SFObjectModel.SfSegment testSegm in currentCrossSection.UpperCLnode.Segments)
                {
                    var firstCellInSeg = testSegm.LeftSlittedCell ?? testSegm.RightSlittedCell;
                    testNodes.Clear();
                    if (testSegm.GetMinimumShearEfficiencyFromPanelAndPlates().FractionValue > IsZeroTolerance && !testSegm.HasSlitAtEndNode && !testSegm.HasSlitAtStartNode && firstCellInSeg != firstCell)
                    {
                        if (!CheckIfSegmentHasStartPoint(testSegm, currentCrossSection.UpperCLnode, true, false, ref testNodes))
                        {
                            shearflowStartSegments.AddAtTail(testSegm);
                            testSegm.HasSlitAtEndNode = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is a depth-first search. It reports whether enough of the branches leaving
        /// startNode end at a slit, a free end, the centre line or an already visited segment.
        /// Revisited segments count as success, which stops endless recursion around loops.
        /// Segments are recorded as visited only on recursive calls and only if they are not
        /// themselves slit.
        /// </summary>
        private static bool CheckIfSegmentHasStartPoint(SFObjectModel.SfSegment segmToCheck, SFObjectModel.SfNode startNode,
                bool firstLoop, bool isInternalStructure, ref List<SFObjectModel.SfSegment> alreadyVisitedSegm)
        {
            //Recursive routine that returns true
            //If any start point is found at the node.
            if (alreadyVisitedSegm.Contains(segmToCheck))
                return true;
            if (!firstLoop && !segmToCheck.HasSlitAtStartNode && !segmToCheck.HasSlitAtEndNode)
                alreadyVisitedSegm.Add(segmToCheck);
            // While following internal structure, a node with a single efficient segment is a dead
            // end and counts as a reachable start.
            if (isInternalStructure && startNode.NumberOfEfficientShearflowSegments == 1)
                return true;
            //Run through all the segments at the node
            var segmCounter = 0;
            // The required count is the node's efficient segments minus the one arrived by, and at
            // least 1 on the first call. Example: a first call at a node with three efficient
            // segments needs two of them, including the checked segment itself, to lead to a
            // start. A centre-line node of a two-instance panel needs one more.
            var nodeCounter = startNode.NumberOfEfficientShearflowSegments - 1;
            if (firstLoop)
                nodeCounter = Math.Max(nodeCounter, 1);
            else if (Math.Abs(startNode.GetY) < IsZeroTolerance && segmToCheck.Panel.NumberOfInstances == 2)
            {
                //Slit at symmetric line
                nodeCounter++;
            }
            foreach (SFObjectModel.SfSegment segm in startNode.Segments)
            {
                if (!firstLoop && segm == segmToCheck) continue;
                if (segm.Panel.ShearEfficiency.FractionValue <= IsZeroTolerance) continue;
                var isOnInternalStruct = false;
                // A segment with equal cell references, or with no slitted cell on either side, is
                // treated as internal structure. A slit or free end there counts, and a
                // centre-line segment ends the search with true.
                if (segm.LeftCell == segm.RightCell || (segm.LeftSlittedCell == null && segm.RightSlittedCell == null))
                {
                    //Ingen slitening av segment.
                    isOnInternalStruct = true;
                    if (!isInternalStructure)
                    {
                        if (segm.HasSlitAtEndNode || segm.HasSlitAtStartNode)
                        {
                            segmCounter++;
                            continue;
                        }
                    }
                    if (segm.StartNode.IsFreeEnd || segm.EndNode.IsFreeEnd)
                    {
                        segmCounter++;
                        continue;
                    }
                    if (segm.IsOnCentreLine)
                        return true;
                }
                else if (isInternalStructure)
                {
                    // Once the search is inside internal structure, reaching a segment that bounds
                    // a slitted cell returns false.
                    if (segm.LeftSlittedCell != null || segm.RightSlittedCell != null)
                    {
                        //We have touched an outside structure
                        return false;
                    }
                }
                // Slit segments count directly. Other segments recurse into their far node, and
                // count only if that branch succeeds.
                if (segm.HasSlitAtStartNode || segm.HasSlitAtEndNode)
                {
                    segmCounter++;
                }
                else if (segm.EndNode == startNode)
                {
                    if (CheckIfSegmentHasStartPoint(segm, segm.StartNode, false, isOnInternalStruct, ref alreadyVisitedSegm))
                    {
                        segmCounter++;
                    }
                }
                else if (segm.StartNode == startNode)
                {
                    if (CheckIfSegmentHasStartPoint(segm, segm.EndNode, false, isOnInternalStruct, ref alreadyVisitedSegm))
                    {
                        segmCounter++;
                    }
                }
            }
            if (segmCounter >= nodeCounter)
                return true;
            return false;
        }

        /// <summary>
        /// The method returns the last qualifying segment in the cell's list. That segment must
        /// separate two slitted cells, and it must touch a node that is not a simple two-wall
        /// corner or a node on the centre line. Segments between two symmetric half cells are
        /// excluded. It returns null when none qualifies.
        /// </summary>
        private static SFObjectModel.SfSegment FindSegmentToSlit(SFObjectModel.SfCell currentCell)
        {
            SFObjectModel.SfSegment cutSeg = null;
            //LE-linje skal ikke slittes...
            foreach (SFObjectModel.SfSegment curSegm in currentCell.Segments)
            {
                var testNode0 = curSegm.StartNode;
                var testNode1 = curSegm.EndNode;
                var testCell0 = curSegm.LeftSlittedCell;
                var testCell1 = curSegm.RightSlittedCell;
                // Both slitted-cell references are required. A wall with a cell on only one side
                // is an outer boundary and cannot join two cells.
                if (testCell0 != null && testCell1 != null)
                {
                    //SymmetricHalfHullCell generates special needs ...
                    if (testNode0.NumberOfCellBoundaryShearflowSegments != 2 || testNode1.NumberOfCellBoundaryShearflowSegments != 2 ||
                        Math.Abs(testNode0.GetY) <= IsZeroTolerance || Math.Abs(testNode1.GetY) <= IsZeroTolerance)
                    {
                        if (!testCell0.IsSymmetricHalfHullCell || !testCell1.IsSymmetricHalfHullCell)
                        {
                            cutSeg = curSegm;
                        }
                    }
                }
            }
            return cutSeg;
        }

        /// <summary>
        /// The slit goes at the start node when the end node is a simple two-wall node, and
        /// otherwise at the end node. The segment goes in front of the start list unless it is
        /// already there. Neighbours at a slit node left with one unslit segment are appended to
        /// the tail and marked slit at that node.
        /// </summary>
        private static bool SlitSegment(SFObjectModel.SfSegment slitSeg, ref SFObjectModel.SfSegments shearflowStartSegments)
        {
            var leftSubCell = slitSeg.LeftSlittedCell;
            var rightSubCell = slitSeg.RightSlittedCell;
            if (!leftSubCell.IsSymmetricHalfHullCell || !rightSubCell.IsSymmetricHalfHullCell)
            {
                SFObjectModel.SfNode slitNode;
                if (slitSeg.EndNode.NumberOfCellBoundaryShearflowSegments == 2)
                {
                    slitSeg.HasSlitAtStartNode = true;
                    slitNode = slitSeg.StartNode;
                }
                else
                {
                    slitSeg.HasSlitAtEndNode = true;
                    slitNode = slitSeg.EndNode;
                }
                if (!shearflowStartSegments.SegmentIsInList(slitSeg))
                {
                    shearflowStartSegments.AddInFront(slitSeg);
                }
                if (slitNode.NumberOfUnslittSegments == 1)
                {
                    foreach (SFObjectModel.SfSegment segm in slitNode.Segments)
                    {
                        if (segm.Panel.ShearEfficiency.FractionValue <= IsZeroTolerance || shearflowStartSegments.SegmentIsInList(segm)) continue;
                        shearflowStartSegments.AddAtTail(segm);
                        if (segm.StartNode == slitNode)
                        {
                            segm.HasSlitAtStartNode = true;
                        }
                        if (segm.EndNode == slitNode)
                        {
                            segm.HasSlitAtEndNode = true;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The two cells across the segment are merged into a new cell whose area is their sum.
        /// Cell references are updated before the segment lists. The shared wall then ends with
        /// both sides pointing at the new cell, is nulled, and is excluded from the new cell's list
        /// instead of being added twice. The new cell goes to the tail, which shifts the index of
        /// every later cell.
        /// </summary>
        private static void ConcatenateClosedCells(SFObjectModel.SfSegment segBtwn, SFObjectModel.SfCells shearFlowCells, ref RuleErrorList errorList)
        {
            try
            {
                var cell0 = segBtwn.LeftCell;
                var cell1 = segBtwn.RightCell;
                if (cell0 == null || cell1 == null)
                    return;
                // The same cell on both sides means the segment is already inside one cell, so it
                // only loses its references.
                if (cell0 == cell1)
                {
                    segBtwn.LeftCell = null;
                    segBtwn.RightCell = null;
                    return;
                }
                var conCell = new SFObjectModel.SfCell();
                if (cell0.IsSymmetricHalfHullCell || cell1.IsSymmetricHalfHullCell)
                {
                    conCell.IsSymmetricHalfHullCell = true;
                }
                else
                {
                    conCell.IsSymmetricHalfHullCell = false;
                }
                UpdateLeftAndRightClosedCells(cell0, conCell, ref errorList);
                UpdateLeftAndRightClosedCells(cell1, conCell, ref errorList);
                UpdateClosedSegmentLists(cell0, conCell);
                UpdateClosedSegmentLists(cell1, conCell);
                conCell.Area = cell0.Area + cell1.Area;
                shearFlowCells.Remove(cell0);
                shearFlowCells.Remove(cell1);
                shearFlowCells.AddAtTail(conCell);
            }
            catch (Exception)
            {
                errorList.AddError("Error in shearflow calculation", "Could not concatenate closed cells.");
            }
        }
        /// <summary>
        /// This mirrors ConcatenateClosedCells for SlittedCells, using the
        /// LeftSlittedCell/RightSlittedCell references. ClosedCells are left unchanged.
        /// </summary>
        private static void ConcatenateSlittedCells(SFObjectModel.SfSegment segBtwn, SFObjectModel.SfCells shearFlowCells)
        {
            var cell0 = segBtwn.LeftSlittedCell;
            var cell1 = segBtwn.RightSlittedCell;
            if (cell0 == null || cell1 == null)
                return;
            var conCell = new SFObjectModel.SfCell();
            if (cell0.IsSymmetricHalfHullCell || cell1.IsSymmetricHalfHullCell)
            {
                conCell.IsSymmetricHalfHullCell = true;
            }
            else
            {
                conCell.IsSymmetricHalfHullCell = false;
            }
            UpdateLeftAndRightSlittedCells(cell0, conCell);
            UpdateLeftAndRightSlittedCells(cell1, conCell);
            UpdateSlittedSegmentLists(cell0, conCell);
            UpdateSlittedSegmentLists(cell1, conCell);
            conCell.Area = cell0.Area + cell1.Area;
            shearFlowCells.Remove(cell0);
            shearFlowCells.Remove(cell1);
            shearFlowCells.AddAtTail(conCell);
        }

        /// <summary>
        /// References to currCell on either side are redirected to catCell. A segment that
        /// references two other cells is counted, warned about up to four times, and removed from
        /// currCell afterwards, so the list is not modified while it is being enumerated.
        /// </summary>
        private static void UpdateLeftAndRightClosedCells(SFObjectModel.SfCell currCell, SFObjectModel.SfCell catCell, ref RuleErrorList errorList)
        {
            var nError = 0;
            SFObjectModel.SfSegments deleteList = null; //segments to remove from cell.
            foreach (SFObjectModel.SfSegment segm in currCell.Segments)
            {
                var wasFound = false;
                if (segm.LeftCell == currCell)
                {
                    segm.LeftCell = catCell;
                    wasFound = true;
                }
                if (segm.RightCell == currCell)
                {
                    segm.RightCell = catCell;
                    wasFound = true;
                }
                if (!wasFound)
                {
                    if (segm.LeftCell != null && segm.RightCell != null)
                    {
                        nError++;
                        if (nError < 5)
                            errorList.AddWarning("Error in shear flow calculation", "Something is wrong in the segment cell reference for the closed cell.");
                        if (deleteList == null)
                        {
                            deleteList = new SFObjectModel.SfSegments();
                        }
                        deleteList.AddAtTail(segm);
                    }
                }
                // A segment now pointing at the same cell on both sides has become an interior
                // wall. Clearing its references keeps it out of the merged cell's segment list.
                if (segm.LeftCell == segm.RightCell)
                {
                    segm.LeftCell = null;
                    segm.RightCell = null;
                }
            }
            if (deleteList != null)
            {
                foreach (SFObjectModel.SfSegment delSegm in deleteList)
                {
                    currCell.Segments.Remove(delSegm);
                }
            }
        }

        /// <summary>
        /// Each segment has its slitted-cell reference moved from currCell to catCell. A segment
        /// that ends with the same cell on both sides has both references cleared, so it becomes an
        /// interior wall of the merged cell.
        /// </summary>
        private static void UpdateLeftAndRightSlittedCells(SFObjectModel.SfCell currCell, SFObjectModel.SfCell catCell)
        {
            var nError = 0;
            foreach (SFObjectModel.SfSegment segm in currCell.Segments)
            {
                if (segm.LeftSlittedCell == currCell)
                {
                    segm.LeftSlittedCell = catCell;
                }
                else if (segm.RightSlittedCell == currCell)
                {
                    segm.RightSlittedCell = catCell;
                }
                else
                {
                    nError++;
                }
                if (segm.LeftSlittedCell == segm.RightSlittedCell)
                {
                    segm.LeftSlittedCell = null;
                    segm.RightSlittedCell = null;
                }
            }
        }

        /// <summary>
        /// Segments still referencing a cell are added to the merged cell. In a symmetric half
        /// cell, centre-line walls are unlinked and left out, because the cell closes through its
        /// mirror image there.
        /// </summary>
        private static void UpdateClosedSegmentLists(SFObjectModel.SfCell currCell, SFObjectModel.SfCell catCell)
        {
            foreach (SFObjectModel.SfSegment segm in currCell.Segments)
            {
                if (segm.LeftCell != null || segm.RightCell != null)
                {
                    if (catCell.IsSymmetricHalfHullCell && segm.IsOnCentreLine)
                    {
                        segm.LeftCell = null;
                        segm.RightCell = null;
                    }
                    else
                        catCell.Segments.AddInFront(segm);
                }
            }
        }

        /// <summary>
        /// Slitted-cell counterpart of UpdateClosedSegmentLists. It uses the same centre-line rule
        /// for symmetric half cells.
        /// </summary>
        private static void UpdateSlittedSegmentLists(SFObjectModel.SfCell currCell, SFObjectModel.SfCell catCell)
        {
            foreach (SFObjectModel.SfSegment segm in currCell.Segments)
            {
                if (segm.LeftSlittedCell != null || segm.RightSlittedCell != null)
                {
                    if (catCell.IsSymmetricHalfHullCell && segm.IsOnCentreLine)
                    {
                        segm.LeftSlittedCell = null;
                        segm.RightSlittedCell = null;
                    }
                    else
                        catCell.Segments.AddInFront(segm);
                }
            }
        }


        /// <summary>
        /// Each start segment begins a chain walked from its slit node with zero flow. Flow is
        /// accumulated point by point along the segment. The far node's SumShearFlow then returns
        /// the next segment to walk and the flows to start it with, and the chain ends when it
        /// returns null. Segments already computed are skipped, so duplicate start entries do no
        /// harm. Any exception stops all chains and is reported once.
        /// </summary>
        private static void FindShearFlowInOpenSection(SFObjectModel.SfCrossSection currentCrossSection, SFObjectModel.SfSegments
            shearflowStartSegments, ref RuleErrorList errorList)
        {
            try
            {
                //Fetch out all the intertia moments from the currentCrossSection at first
                //for later calculations.
                var gcy = currentCrossSection.GravityCentreY;
                var gcz = currentCrossSection.GravityCentreZ;
                var iyy = currentCrossSection.Iy;
                var izz = currentCrossSection.Iz;
                var iyz = currentCrossSection.Iyz;
                // det is the determinant of the inertia tensor. A zero determinant makes every
                // increment infinite or NaN, and the Fz increment is checked for NaN below.
                var det = (double)iyy * (double)izz - (double)iyz * (double)iyz;
                //Find the shear flow on the open model.
                foreach (var t in shearflowStartSegments)
                {
                    var seg0 = (SFObjectModel.SfSegment)t;
                    if (seg0.ShearFlowIsCalculated) continue;
                    SFObjectModel.SfNode curNode;
                    // Without a slit flag, curNode becomes a fresh node equal to neither end. The
                    // segment is then walked from its end towards its start.
                    if (seg0.HasSlitAtStartNode)
                    {
                        curNode = seg0.StartNode;
                    }
                    else if (seg0.HasSlitAtEndNode)
                    {
                        curNode = seg0.EndNode;
                    }
                    else
                    {
                        curNode = new SFObjectModel.SfNode();
                    }
                    SFObjectModel.SfShearFlowValue qoFy1 = 0;
                    SFObjectModel.SfShearFlowValue qoFz1 = 0;
                    do
                    {
                        var n = seg0.ShearFlowPoints.Count();
                        if (n > 0)
                        {
                            //Special calculation here
                            var shearXZorXY = 1d;
                            // In a symmetric half model, centre-line segments and single-instance
                            // panels lie on the symmetry plane. Their area is halved, because they
                            // serve both halves.
                            if (currentCrossSection.IsSymmetricHalfHullModel)
                            {
                                if (seg0.IsOnCentreLine || seg0.Panel.NumberOfInstances == 1)
                                {
                                    shearXZorXY = 0.5;
                                }
                            }
                            int pointNum;
                            SFObjectModel.SfPoint curPoint;
                            // pointNum is +1 when walking from the start node and -1 from the end
                            // node. Flows are stored signed relative to the segment's own
                            // direction.
                            if (seg0.StartNode == curNode)
                            {
                                pointNum = 1;
                                curPoint = seg0.ShearFlowPoints.Item(0);
                            }
                            else
                            {
                                pointNum = -1;
                                curPoint = seg0.ShearFlowPoints.Item(n - 1);
                            }
                            var handleAsSlitCLAtBottom = false;
                            // In a symmetric half model the Fy flow on centre-line segments is
                            // held at zero, which is antisymmetric about the plane.
                            if (currentCrossSection.IsSymmetricHalfHullModel && seg0.IsOnCentreLine)
                            {
                                handleAsSlitCLAtBottom = true;
                                curPoint.QoFy1 = 0;
                                curPoint.QFy1 = 0;
                            }
                            else
                            {
                                curPoint.QoFy1 = pointNum * qoFy1;
                                curPoint.QFy1 = pointNum * qoFy1;
                            }
                            curPoint.QoFz1 = pointNum * qoFz1;
                            curPoint.QFz1 = pointNum * qoFz1;
                            curPoint.CalcDir = pointNum;
                            var i = 0;
                            if (pointNum == -1)
                            {
                                i = seg0.ShearFlowPoints.Count() - 1;
                            }
                            // The StepArea and midpoint on point k belong to the step between
                            // points k-1 and k. Walking forward therefore uses the new point, and
                            // walking backward uses the one just left.
                            SFObjectModel.SfPoint nextPoint = curPoint;
                            for (var k = 1; k < n; k++)
                            {
                                if (pointNum == 1)
                                {
                                    i++;
                                }
                                else
                                {
                                    i--;
                                }
                                var readPoint = seg0.ShearFlowPoints.Item(i);
                                SFObjectModel.SfPoint sum2Point = readPoint;
                                if (pointNum != 1)
                                {
                                    sum2Point = nextPoint;
                                }
                                var stepArea = sum2Point.StepArea * shearXZorXY;
                                var ym = sum2Point.Ym;
                                var zm = sum2Point.Zm;
                                // Increments follow the open-section formula for unit shear force.
                                // When Iyz is 0 they reduce to stepArea·(ym−gcy)/Iz for Fy and
                                // stepArea·(zm−gcz)/Iy for Fz. Example: a step area of 0.01 m² at
                                // 2 m above the centroid with Iy = 100 m⁴ adds 0.0002 per unit Fz.
                                var dqoFy1 = pointNum * ((double)stepArea / det) * ((((double)ym - (double)gcy) * (double)iyy) - (((double)zm - (double)gcz) * (double)iyz));
                                var dqoFz1 = pointNum * ((double)stepArea / det) * ((((double)zm - (double)gcz) * (double)izz) - (((double)ym - (double)gcy) * (double)iyz));
                                if (!handleAsSlitCLAtBottom)
                                {
                                    readPoint.QoFy1 = nextPoint.QoFy1 + dqoFy1;
                                    readPoint.QFy1 = readPoint.QoFy1;
                                }
                                if (Double.IsNaN(dqoFz1))
                                {
                                    errorList.AddError("Error in shearflow calculation.", "dqoFz1 is NaN. At pos: " + (string)readPoint.PosY + " / " + (string)readPoint.PosZ);
                                }
                                readPoint.QoFz1 = nextPoint.QoFz1 + dqoFz1;
                                readPoint.QFz1 = readPoint.QoFz1;
                                readPoint.CalcDir = pointNum;
                                nextPoint = readPoint;
                            }
                        }
                        // The flag marks the segment so that another chain or a duplicate start
                        // entry does not integrate it again.
                        seg0.ShearFlowIsCalculated = true;
                        if (seg0.StartNode == curNode)
                        {
                            curNode = seg0.EndNode;
                        }
                        else
                        {
                            curNode = seg0.StartNode;
                        }
                        var wasTopNode = currentCrossSection.UpperCLnode == curNode;
                        SFObjectModel.SfInertiaValue dum2;
                        // The node being left becomes curNode. SumShearFlow is told whether it is
                        // the stored upper centre-line node.
                        seg0 = curNode.SumShearFlow(currentCrossSection.IsSymmetricHalfHullModel, wasTopNode, out qoFy1, out qoFz1, out dum2);
                    } while (seg0 != null);
                }
            }
            catch (Exception)
            {
                errorList.AddError("Error in shearflow calculation.", "Could not find shearflow in open(ed) section.");
            }
        }
        /// <summary>
        /// The open-wall torsion constant is computed as Σ b·t³/3 over the plates of efficient
        /// panels. Example: a 2 m plate 0.02 m thick gives 2·8e-6/3 ≈ 5.3e-6 m⁴. At 50 % efficiency
        /// the thickness becomes 0.01 m and the term falls to one eighth.
        /// </summary>
        private static void CalcStVenantTorsConst(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            var torsConstExact = 0.0;
            //The general calculation method implement here is that we sum
            // t^3 * width of plate we measure along the plate in the middle.
            //Partly efficient plates have their thickness reduced by the plate efficiency.
            //
            //Good reading for this issue is: 
            //1. Principles of naval architecture; Professor E. H. Lewis; Chapter IV; in the paper: Buckling and Ultimate strength; Professor J.K. Paik NTNU;
            //2. Comparison with other "hand-books" and general computer assisted calculations.
            // S.P.Timoshenko og J.M.Gere: Theory of Elastic Stability
            // E.H. Komendant: Aircraft Structures
            //
            //This is of course rough estimations at best and can be used relatively for open-closed structures. For closed, though not properly calculated needs to be
            //evaluated in other ways if this issue is at hand!
            try
            {
                var multFac = 0.0;
                foreach (SFObjectModel.SfPanel curPanel in currentCrossSection.Panels)
                {
                    // In a symmetric half model, panels on the centre line or with a single
                    // instance count half. The total is then multiplied by 2/3 instead of 1/3,
                    // which doubles the mirrored half.
                    var panelFac = 1.0;
                    var onCLine = false;
                    if (curPanel.Segments.Count() > 0)
                    {
                        var firstseg = curPanel.Segments.Item(0);
                        if (firstseg != null)
                        {
                            if (firstseg.IsOnCentreLine)
                                onCLine = true;
                        }
                    }
                    if (currentCrossSection.IsSymmetricHalfHullModel)
                    {
                        if (onCLine || curPanel.NumberOfInstances == 1)
                            panelFac = 0.5;
                    }
                    var efficiency = curPanel.ShearEfficiency;
                    if (efficiency.FractionValue > IsZeroTolerance)
                    {
                        foreach (SFObjectModel.SfPlate curPlate in curPanel.Plates)
                        {
                            efficiency = curPlate.ShearEfficiency;
                            var plateLength = curPlate.Breadth; // plateBreadth;
                            var plateThickness = curPlate.AverageThickness; // plateThickness;
                            // Efficiency reduces the thickness only below 99.99999 %, so full
                            // plates use their average thickness unchanged.
                            if (efficiency.ValueInPercent < 99.99999)
                            {
                                //Hole not given so that we must weigh this in our calculation through the use of the efficiency
                                // which means that we have to include the efficiency once more.
                                plateThickness *= efficiency.FractionValue;
                            }
                            multFac += (double)plateLength * (double)plateThickness * (double)plateThickness * (double)plateThickness * panelFac;
                        }
                    }
                }
                if (currentCrossSection.IsSymmetricHalfHullModel)
                {
                    multFac *= (2.0 / 3.0);
                }
                else
                {
                    multFac *= (1.0 / 3.0);
                }
                torsConstExact += multFac;
                // The result is added to the zeroed TorsionI. CellBasedCalculations assigns
                // TorsionI directly when closed cells exist.
                currentCrossSection.TorsionI += torsConstExact;
            }
            catch (Exception)
            {
                errorList.AddError("Error in Shearflow calculation", "Calculation of St. Venant torsion failed.");
            }
        }

        /// <summary>
        /// Three linear systems are solved with one unknown constant flow per closed cell. r and
        /// cyMat correct the Fy flow, r2 and czMat correct the Fz flow, and r3 and areaMat give the
        /// unit torsion flow. Diagonals sum ∮ds/t around each cell, off-diagonals subtract the
        /// ∮ds/t of shared walls, and right-hand sides are ∮q₀ds/t signed by wall direction. With
        /// no cells the method warns and returns, and TorsionI keeps its open-wall value.
        /// </summary>
        private static void CellBasedCalculations(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            var numError = 0;
            var isSymmetricHalfModel = currentCrossSection.IsSymmetricHalfHullModel;
            var numOfCells = currentCrossSection.ClosedCells.Count();
            if (numOfCells == 0)
            {
                errorList.AddWarning("Shearflow not calculated.", "No. of cells = 0. Shear flow for closed Cross-section not calculated.");
                return;
            }
            //A2.3 Cell based calculation of Shear-flow for closed cells
            //Generate the matrixes R and C
            //i.e. we use the direct way of calculating here.
            var r = MatrixCalculation.MatCreate(numOfCells, numOfCells, MatrixCalculation.MatrixType.ZeroMatrix);
            // Each matrix is numOfCells square, and the cell index i is the row. The cell order in
            // ClosedCells therefore fixes the solution order.
            var r2 = MatrixCalculation.MatCreate(numOfCells, numOfCells, MatrixCalculation.MatrixType.ZeroMatrix);
            var r3 = MatrixCalculation.MatCreate(numOfCells, numOfCells, MatrixCalculation.MatrixType.ZeroMatrix);
            var cyMat = MatrixCalculation.MatCreate(numOfCells, 1, MatrixCalculation.MatrixType.ZeroMatrix);
            var czMat = MatrixCalculation.MatCreate(numOfCells, 1, MatrixCalculation.MatrixType.ZeroMatrix);
            var areaMat = MatrixCalculation.MatCreate(numOfCells, 1, MatrixCalculation.MatrixType.ZeroMatrix);
            for (var i = 0; i < numOfCells; i++)
            {
                var currentCell = currentCrossSection.ClosedCells.Item(i);
                //Look through all the combinations
                foreach (SFObjectModel.SfSegment curSegment in currentCell.Segments)
                {
                    var n = curSegment.ShearFlowPoints.Count();
                    if (n == 0)
                        continue;
                    // Centre-line walls in a half model are left out of r and counted twice in r2.
                    // r3 omits centre-line walls in every model.
                    var handleR2 = 1;
                    var handleR3 = 1;
                    var regularEval = 1;
                    if (curSegment.IsOnCentreLine)
                    {
                        if (isSymmetricHalfModel)
                        {
                            handleR2 = 0;
                            handleR3 = 2;
                        }
                        regularEval = 0;
                    }
                    var inte0 = 0.0;
                    var intezQoFy1 = 0.0;
                    var intezQoFz1 = 0.0;
                    var point0 = curSegment.ShearFlowPoints.Item(0);
                    // The integral is taken per segment by the midpoint rule. Each step adds ds/t,
                    // and the flow terms add ds/t times the average of the two points' open flows.
                    for (var j = 1; j < n; j++)
                    {
                        var point1 = curSegment.ShearFlowPoints.Item(j);
                        var deltaS = point1.StepLength;
                        var thickness = point1.EffectivePlateThickness;
                        var qcyy = 0.5 * (point0.QoFy1 + point1.QoFy1);
                        var qczz = 0.5 * (point0.QoFz1 + point1.QoFz1);
                        inte0 += (double)deltaS / (double)thickness;
                        intezQoFy1 += ((double)deltaS / (double)thickness) * qcyy;
                        intezQoFz1 += ((double)deltaS / (double)thickness) * qczz;
                        point0 = point1;
                    }
                    // A segment lists the cell on its left as positive. Integrals of a cell on the
                    // segment's right side are negated.
                    var symmFac = 1;
                    if (curSegment.RightCell == currentCell)
                    {
                        symmFac = -1;
                    }
                    r[i, i] += inte0 * handleR2;
                    r2[i, i] += inte0 * handleR3;
                    r3[i, i] += inte0 * regularEval;
                    // Symmetric half cells get no Fz right-hand side, so their Fz circulation
                    // solves to zero.
                    cyMat[i, 0] += intezQoFy1 * symmFac;
                    if (!currentCell.IsSymmetricHalfHullCell)
                    {
                        czMat[i, 0] += intezQoFz1 * handleR3 * symmFac;
                    }
                    areaMat[i, 0] = currentCell.Area;
                    SFObjectModel.SfCell leftCell = curSegment.LeftCell;
                    SFObjectModel.SfCell rightCell = curSegment.RightCell;
                    SFObjectModel.SfCell adjacentCell;
                    if (currentCell == leftCell)
                    {
                        adjacentCell = rightCell;
                    }
                    else if (currentCell == rightCell)
                    {
                        adjacentCell = leftCell;
                    }
                    else
                    {
                        numError++;
                        if (numError < 5)
                        {
                            errorList.AddWarning("Shear flow not calculated correctly:", "Wrong cell reference for segment. Shear flow for closed Cross-section not calculated correctly.");
                        }
                        continue;
                    }
                    // Only walls between two cells couple two rows. The adjacent cell's row index
                    // is found by a linear search through ClosedCells.
                    if (leftCell != null && rightCell != null)
                    {
                        var iAdjacentCell = 0;
                        for (; iAdjacentCell < (numOfCells - 1) && currentCrossSection.ClosedCells.Item(iAdjacentCell) != adjacentCell; iAdjacentCell++)
                        {
                        }
                        r[i, iAdjacentCell] -= inte0;
                        if (!leftCell.IsSymmetricHalfHullCell && !rightCell.IsSymmetricHalfHullCell)
                        {
                            r2[i, iAdjacentCell] -= inte0;
                        }
                        if (!curSegment.IsOnCentreLine)
                        {
                            r3[i, iAdjacentCell] -= inte0;
                        }
                    }
                }
            }
            // x1, x2 and x3 hold one constant circulating flow per cell for unit Fy, unit Fz and
            // the torsion system.
            var x1 = MatrixCalculation.MatLsolve(r, cyMat);
            var x2 = MatrixCalculation.MatLsolve(r2, czMat);
            var x3 = MatrixCalculation.MatLsolve(r3, areaMat);
            // The torsion constant is J = 4·Σ Aᵢxᵢ, doubled again for a half model. Example: a 1×1
            // m box with t = 0.01 has ∮ds/t = 400, x = 1/400 and J = 4·1·1/400 = 0.01 m⁴. The unit
            // torque flow 2x/J then gives 0.5 N/m per N·m, which equals 1/(2A).
            var sum = 0.0;
            for (var i = 0; i < numOfCells; i++)
            {
                sum += areaMat[i, 0] * x3[i, 0];
            }
            if (isSymmetricHalfModel)
            {
                sum *= 8;
            }
            else
            {
                sum *= 4;
            }
            // TorsionI is replaced here, so the open-wall value from CalcStVenantTorsConst does
            // not enter the closed-section result.
            currentCrossSection.TorsionI = sum;
            //Set the correct Q-values. Remember to include right or left edge
            //if, applicable.
            for (var i = 0; i < numOfCells; i++)
            {
                var curCell = currentCrossSection.ClosedCells.Item(i);
                //Look through all the combinations
                foreach (SFObjectModel.SfSegment curSegment in curCell.Segments)
                {
                    var x1Val = x1[i, 0];
                    var x2Val = x2[i, 0];
                    var qtVal = 2.0 * x3[i, 0] / sum;
                    var ladder = 0;
                    // In a half model, single-instance panels lie on the symmetry plane. The
                    // corrected Fy and torsion flows there are zeroed and the Fz flow is doubled.
                    // Example: QFz1 0.3 minus x2 0.1 gives 0.4.
                    if (isSymmetricHalfModel && curSegment.Panel != null && curSegment.Panel.NumberOfInstances == 1)
                    {
                        ladder = 1;
                    }
                    var symmFac = 1;
                    if (curCell == curSegment.RightCell)
                    {
                        symmFac = -1;
                    }
                    foreach (SFObjectModel.SfPoint point in curSegment.ShearFlowPoints)
                    {
                        // Cell corrections are subtracted from the Fy and Fz flows and added to
                        // Qt1, with the wall-direction sign. Each wall receives corrections from
                        // both adjacent cells, because it appears in both cells' lists.
                        point.QFy1 = (SFObjectModel.SfShearFlowValue)(point.QFy1 - symmFac * x1Val) * (1 - ladder);
                        point.QFz1 = (SFObjectModel.SfShearFlowValue)(point.QFz1 - symmFac * x2Val) * (1 + ladder);
                        point.Qt1 = (SFObjectModel.SfShearFlowValue)(point.Qt1 + symmFac * qtVal) * (1 - ladder);
                    }
                }
            }
        }

        /// <summary>
        /// Flows are integrated along every efficient segment by the midpoint rule to check that
        /// they carry one unit of Fy, Fz and torsional moment. The moments of the unit Fz and Fy
        /// flows about the origin are stored as the shear-centre coordinates. Per panel,
        /// ShearForceZ1 receives that panel's part of the Fz resultant, not multiplied by the
        /// instance count.
        /// </summary>
        private static void SumForcesAndMoments(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            double accFy = 0;
            double accFz = 0;
            double accMx = 0;
            double shearCentreY = 0;
            double shearCentreZ = 0;
            var gcy = currentCrossSection.GravityCentreY;
            var gcz = currentCrossSection.GravityCentreZ;
            // 1 for a half model and 0 otherwise. It later doubles Fy, Mx and the shear-centre z,
            // and zeroes the shear-centre y, which then lies on the centre line.
            var symmetricModel = currentCrossSection.IsSymmetricHalfHullModel ? 1 : 0;
            var tors = (double)currentCrossSection.TorsionI;
            foreach (SFObjectModel.SfPanel curPan in currentCrossSection.Panels)
            {
                curPan.ShearForceZ1 = 0.0;
                var numInstances = curPan.NumberOfInstances;
                if (curPan.ShearEfficiency.FractionValue <= IsZeroTolerance)
                    continue;
                //Look through all the combinations
                for (int i = curPan.Segments.Count(), j = 0; j < i; j++)
                {
                    var curSegm = curPan.Segments.Item(j);
                    if (curSegm == null || curSegm.ShearFlowPoints.Count() < 1) continue;
                    var p1 = curSegm.ShearFlowPoints.Item(0);
                    var previousYpos = p1.PosY;
                    var previousZpos = p1.PosZ;
                    var prevThickness = p1.EffectivePlateThickness;
                    // Qts stores t²/TorsionI on every point, using the current TorsionI. It is
                    // therefore recalculated when this method runs again.
                    p1.Qts = (SFObjectModel.SfShearFlowValue)(prevThickness * prevThickness / tors);
                    var n = curSegm.ShearFlowPoints.Count();
                    // Segment is arced segment
                    var arcAllowedToModifyForces = curSegm.RotationDirection != MEnumRotationDirection.NoRotation && curSegm.Radius.ValueInMillimeter > IsZeroTolerance;
                    // Each step uses the chord dy, dz between points. On arced segments these are
                    // scaled by arc length over chord, so the resultant follows the curved wall
                    // length.
                    for (var k = 1; k < n; k++)
                    {
                        var p2 = curSegm.ShearFlowPoints.Item(k);
                        //Fetch pars
                        var posy = p2.PosY;
                        var posz = p2.PosZ;
                        var ym = p2.Ym;
                        var zm = p2.Zm;
                        var thickness = p2.EffectivePlateThickness;
                        var stepLength = p2.StepLength;
                        SFObjectModel.SfShearFlowValue midyQFy;
                        SFObjectModel.SfShearFlowValue midzQFz;
                        SFObjectModel.SfShearFlowValue midQt;
                        midyQFy = (SFObjectModel.SfShearFlowValue)(0.5 * (p1.QFy1 + p2.QFy1));
                        midzQFz = (SFObjectModel.SfShearFlowValue)(0.5 * (p1.QFz1 + p2.QFz1));
                        midQt = (SFObjectModel.SfShearFlowValue)(0.5 * (p1.Qt1 + p2.Qt1));
                        var dely = posy - previousYpos;
                        var delz = posz - previousZpos;
                        //Prepare stepping following the radius if we have an arced segment
                        if (arcAllowedToModifyForces && stepLength > IsZeroTolerance)
                        {
                            var step = Math.Sqrt(dely * dely + delz * delz);
                            accFy -= (double)midyQFy * ((double)stepLength / step) * dely;
                            accFz -= (double)midzQFz * ((double)stepLength / step) * delz * numInstances;
                            accMx += (double)midQt * ((double)stepLength / step) * (((double)ym - (double)gcy) * delz - ((double)zm - (double)gcz) * dely);
                            shearCentreY -= (double)midzQFz * ((double)stepLength / step) * ((double)ym * delz - (double)zm * dely);
                            shearCentreZ += (double)midyQFy * ((double)stepLength / step) * ((double)ym * delz - (double)zm * dely);
                            curPan.ShearForceZ1 -= (double)midzQFz * ((double)stepLength / step) * delz;
                        }
                        else
                        {
                            // Fz sums are multiplied by the panel's instance count, so mirrored
                            // panels are counted as often as they occur. Fy relies on the global
                            // doubling below.
                            accFy -= (double)midyQFy * dely;
                            accFz -= (double)midzQFz * delz * numInstances;
                            accMx += (double)midQt * ((((double)ym - (double)gcy) * delz) - ((double)zm - (double)gcz) * dely);
                            shearCentreY -= (double)midzQFz * (((double)ym * delz) - (double)zm * dely);
                            shearCentreZ += (double)midyQFy * (((double)ym * delz) - (double)zm * dely);
                            curPan.ShearForceZ1 -= (double)midzQFz * delz;
                        }

                        p2.Qts = (SFObjectModel.SfShearFlowValue)(thickness * thickness / tors);
                        p1 = p2;
                        previousYpos = posy;
                        previousZpos = posz;
                    }
                }
            }
            accFy *= (1 + symmetricModel);
            accMx *= (1 + symmetricModel);
            shearCentreY *= (1 - symmetricModel);
            shearCentreZ *= (1 + symmetricModel);
            currentCrossSection.AccFy = accFy;
            currentCrossSection.AccFz = accFz;
            currentCrossSection.AccMx = accMx;
            currentCrossSection.ShearCentreY = shearCentreY;
            currentCrossSection.ShearCentreZ = shearCentreZ;
            // A warning is raised when any unit sum is off by more than 5 %, for example an accFy
            // of 0.93. It is skipped when the moment sum is essentially zero.
            if (Math.Abs(accFy - 1) > 0.05 || Math.Abs(accFz - 1) > 0.05 || Math.Abs(accMx - 1) > 0.05)
            {
                if (Math.Abs(accMx) > IsZeroTolerance)
                {
                    errorList.AddWarning("Possible error in ShearFlow calculation",
                        "The summation of unit forces are not equal to 1 after the calculation.");
                }
            }

        }
        /// <summary>
        /// The unit warping ω is propagated from centre-line nodes, which start at zero, across
        /// segments whose start or end node already has a value. Each step adds (ym−scy)dz −
        /// (zm−scz)dy, minus the closed-cell term TorsionI·qt·ds/t. Iww accumulates ∫ω²t ds using
        /// each step's mean ω. Passes repeat until one finds every efficient segment connected, or
        /// until a pass makes no progress.
        /// </summary>
        private static void CalcUnitWarping(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            var finishedLoop = false;
            var fromStartPosition = true;
            var unitWarpingNodes = new SFObjectModel.SfNodes();
            var ctchedSegmList = new SFObjectModel.SfSegments();
            // With no centre-line nodes there is no reference for ω, and Iww stays at the zero set
            // at the start of CalculateShearFlow.
            foreach (SFObjectModel.SfNode curNode in currentCrossSection.NodesInCentreLine)
            {
                curNode.UnitWarping = 0;
                unitWarpingNodes.AddAtTail(curNode);
            }
            if (unitWarpingNodes.Count() < 1)
            {
                errorList.AddWarning("Shear-flow calculation warning:", "Cannot calculate Unit warping since there is no nodes in the center line.");
                return;
            }
            double accumulatedUnitWarping = 0;
            var ioOmega = (double)currentCrossSection.TorsionI;
            var scy = currentCrossSection.ShearCentreY;
            var scz = currentCrossSection.ShearCentreZ;
            // finishedLoop is cleared by any segment whose nodes are not yet reached.
            // fromStartPosition records whether the last pass processed a segment, so a pass with
            // no progress ends the loop.
            while (!finishedLoop && fromStartPosition)
            {
                fromStartPosition = false;
                finishedLoop = true;
                foreach (SFObjectModel.SfPanel curSfPanel in currentCrossSection.Panels)
                {
                    if (curSfPanel.ShearEfficiency.FractionValue <= IsZeroTolerance)
                        continue;
                    foreach (SFObjectModel.SfSegment curSegment in curSfPanel.Segments)
                    {
                        var freeEndNode = false;
                        SFObjectModel.SfLengthValue cornerRadius = 0;
                        // On arcs, the odd name freeEndNode only switches on a correction of
                        // radius·(arc length − chord) per step. cornerRadius carries the radius in
                        // metres.
                        if (curSegment.RotationDirection != MEnumRotationDirection.NoRotation && curSegment.Radius.ValueInMillimeter > IsZeroTolerance)
                        {
                            freeEndNode = true;
                            cornerRadius = curSegment.Radius.ValueInMeter;
                        }
                        var pCount = curSegment.ShearFlowPoints.Count();
                        if (pCount < 1 || ctchedSegmList.SegmentIsInList(curSegment)) continue;
                        SFObjectModel.SfPoint rPoint;
                        var signDir = 1;
                        SFObjectModel.SfNode curWarpNode;
                        SFObjectModel.SfNode otherNode;
                        var nextPoint = 1;
                        var forLoopCount = pCount;
                        var loopInc = 1;
                        // A segment is walked from whichever node already has ω, the start node
                        // taking precedence. Walking from the end runs indices from pCount−2 down
                        // to 0 with signDir −1.
                        if (unitWarpingNodes.NodeIsInList(curSegment.StartNode))
                        {
                            rPoint = curSegment.ShearFlowPoints.Item(0);
                            curWarpNode = curSegment.StartNode;
                            otherNode = curSegment.EndNode;
                        }
                        else if (unitWarpingNodes.NodeIsInList(curSegment.EndNode))
                        {
                            rPoint = curSegment.ShearFlowPoints.Item(pCount - 1);
                            curWarpNode = curSegment.EndNode;
                            otherNode = curSegment.StartNode;
                            nextPoint = pCount - 2;
                            forLoopCount = 1;
                            loopInc = -1;
                            signDir = -1;
                        }
                        else
                        {
                            //Disconnected element does nothing ....
                            finishedLoop = false;
                            continue;
                        }
                        var lastPosYm = rPoint.PosY.ValueInMeter;
                        var lastPosZm = rPoint.PosZ.ValueInMeter;
                        var lastPositionWarp = curWarpNode.UnitWarping;
                        var lastWarpingNodeOpenMoment = curWarpNode.OpenOmega.ValueInSquareMeter;
                        rPoint.UnitWarping.ValueInSquareMeter = lastPositionWarp;
                        rPoint.OpenOmega.ValueInSquareMeter = lastWarpingNodeOpenMoment;
                        for (var i = nextPoint; i * loopInc < forLoopCount; i += loopInc)
                        {
                            var curPoint = curSegment.ShearFlowPoints.Item(i);
                            var curPosYm = curPoint.PosY.ValueInMeter;
                            var curPosZm = curPoint.PosZ.ValueInMeter;
                            var nowYm = curPoint.Ym.ValueInMeter;
                            var nowZm = curPoint.Zm.ValueInMeter;
                            var stepLength = curPoint.StepLength.ValueInMeter;
                            var plateThickness = curPoint.EffectivePlateThickness.ValueInMeter;
                            // Walking backward, the midpoint, step length and thickness come from
                            // the point just left, because those values belong to the step ending
                            // at the higher index.
                            if (signDir < 0)
                            {
                                nowYm = rPoint.Ym.ValueInMeter;
                                nowZm = rPoint.Zm.ValueInMeter;
                                stepLength = rPoint.StepLength.ValueInMeter;
                                plateThickness = rPoint.EffectivePlateThickness.ValueInMeter;
                            }
                            var mQt1 = 0.5 * (rPoint.Qt1.ValueInNewtonOnMeter + curPoint.Qt1.ValueInNewtonOnMeter);
                            var dely = curPosYm - lastPosYm;
                            var delz = curPosZm - lastPosZm;
                            // Example: dy = 0, dz = 0.5, ym−scy = 3 and qt = 0 add ω = 1.5 m².
                            // With t = 0.01 and ds = 0.5, the mean ω of 0.75 adds 0.75²·0.01·0.5 ≈
                            // 0.0028 to Iww.
                            var wi = (SFObjectModel.SfAreaValue)(((nowYm - (double)scy) * delz) - ((nowZm - (double)scz) * dely) - ioOmega * mQt1 * (stepLength / plateThickness) * signDir);
                            if (freeEndNode)
                            {
                                wi = (SFObjectModel.SfAreaValue)((double)wi + (double)cornerRadius * signDir * (stepLength - Math.Sqrt(dely * dely + delz * delz)));
                            }
                            double dum = 0.0;
                            var wioo = (SFObjectModel.SfAreaValue)wi.ValueInSquareMeter;
                            // wav is the mean of the start and end ω of the step, which is the
                            // value squared for the Iww integral.
                            var wav = lastPositionWarp + 0.5 * (double)wi;
                            var dum0 = wav * wav * plateThickness * stepLength + dum;
                            accumulatedUnitWarping += dum0;
                            lastPositionWarp += wi.ValueInSquareMeter;
                            lastWarpingNodeOpenMoment += wioo.ValueInSquareMeter;
                            curPoint.UnitWarping = (SFObjectModel.SfAreaValue)lastPositionWarp;
                            curPoint.OpenOmega = (SFObjectModel.SfAreaValue)lastWarpingNodeOpenMoment;
                            rPoint = curPoint;
                            lastPosYm = curPosYm;
                            lastPosZm = curPosZm;
                        }
                        // The far node takes the final ω and OpenOmega, so segments connected
                        // there can continue the propagation in this or a later pass.
                        otherNode.UnitWarping = lastPositionWarp;
                        otherNode.OpenOmega = lastWarpingNodeOpenMoment;
                        if (!unitWarpingNodes.NodeIsInList(otherNode))
                        {
                            unitWarpingNodes.AddAtTail(otherNode);
                        }
                        ctchedSegmList.AddAtTail(curSegment);
                        fromStartPosition = true;
                    }
                }
            }
            // An incomplete propagation lists every efficient segment that was never reached,
            // using its start coordinates and chord length, so the disconnected structure can be
            // located.
            if (!finishedLoop)
            {
                errorList.AddWarning("Shear-flow calculation error:", "Calculation of Unit warping did not finish correctly, Iww may not be accurately calculated.\nProbably because of disconnected structure. (Example: when girder web has no shear efficiency, but flange has.)");
                if (ctchedSegmList.Count() == 0)
                {
                    errorList.AddWarning("Shear-flow calculation error:", "No start point or warping segments found in Iww calculation.");
                }
                else
                {
                    foreach (SFObjectModel.SfPanel curSfPanel in currentCrossSection.Panels)
                    {
                        if (curSfPanel.ShearEfficiency.FractionValue <= IsZeroTolerance)
                            continue;
                        foreach (SFObjectModel.SfSegment curSegm in curSfPanel.Segments)
                        {
                            if (!ctchedSegmList.SegmentIsInList(curSegm))
                            {
                                errorList.AddWarning("Shear-flow calculation warning:", "Disconnected segment found at Y = " + (string)curSegm.StartNode.GetY + ", Z = " + (string)curSegm.StartNode.GetZ + ", length = " + (string)curSegm.CordLength);
                            }
                        }
                    }
                }
            }
            // A half model supplies only half the section, so its integral is doubled.
            if (currentCrossSection.IsSymmetricHalfHullModel)
            {
                accumulatedUnitWarping *= 2.0;
            }
            currentCrossSection.Iww = accumulatedUnitWarping;
        }
        /// <summary>
        /// One warping circulation is solved per closed cell, with the same wall-coupling pattern
        /// as the torsion system. The right-hand sides are ∮Sω ds/t, built from the OpenSwi values
        /// of the open-section pass. Centre-line walls are left out of both the diagonal and the
        /// coupling. No closed cells means no change.
        /// </summary>
        private static void CellBasedWarpingCalculation(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            var numError = 0;
            var isSymmetricHalfModel = currentCrossSection.IsSymmetricHalfHullModel;
            var numOfCells = currentCrossSection.ClosedCells.Count();
            if (numOfCells == 0)
            {
                return;
            }
            // A zero Iww leaves the factor at 0, so the cell corrections added to Qw1 are zero.
            double iwwInv = 0.0;
            if (currentCrossSection.Iww > IsZeroTolerance)
            {
                iwwInv = 1.0 / currentCrossSection.Iww;
            }
            //A2.3 Cell based calculation of warping shear-flow for closed cells
            //Generate the matrixes R and C
            //i.e. we use the direct way of calculating here.
            var r = MatrixCalculation.MatCreate(numOfCells, numOfCells, MatrixCalculation.MatrixType.ZeroMatrix);
            var den = MatrixCalculation.MatCreate(numOfCells, 1, MatrixCalculation.MatrixType.ZeroMatrix);
            for (int i = 0; i < numOfCells; i++)
            {
                var currentCell = currentCrossSection.ClosedCells.Item(i);
                //Look through all the combinations
                foreach (SFObjectModel.SfSegment curSegment in currentCell.Segments)
                {
                    var n = curSegment.ShearFlowPoints.Count();
                    if (n == 0)
                        continue;
                    var handleR2 = 1;
                    if (curSegment.IsOnCentreLine)
                    {
                        handleR2 = 0;
                    }
                    double inte0 = 0.0;
                    double intezRi = 0.0;
                    var symmFac = 1;
                    if (currentCell == curSegment.RightCell)
                    {
                        symmFac = -1;
                    }
                    var point0 = curSegment.ShearFlowPoints.Item(0);
                    point0.Qw1 = 0.0;
                    for (var j = 1; j < n; j++)
                    {
                        var point1 = curSegment.ShearFlowPoints.Item(j);
                        var deltaS = point1.StepLength;
                        var thickness = point1.EffectivePlateThickness;

                        inte0 += (double)deltaS / (double)thickness;

                        //Purpose of this one is to include the warping
                        //of the polygon bounding the cell.
                        var stepWarp = symmFac * 0.5 * (point0.OpenSwi.ValueInQuadroMeter + point1.OpenSwi.ValueInQuadroMeter);
                        // Each step contributes the mean of the two points' OpenSwi times ds/t,
                        // signed by which side of the wall the cell lies on.
                        intezRi += stepWarp * (double)deltaS / (double)thickness;
                        point0 = point1;
                    }

                    r[i, i] += inte0 * handleR2;
                    den[i, 0] += intezRi * handleR2;
                    SFObjectModel.SfCell leftCell = curSegment.LeftCell;
                    SFObjectModel.SfCell rightCell = curSegment.RightCell;
                    SFObjectModel.SfCell adjacentCell;
                    if (currentCell == leftCell)
                    {
                        adjacentCell = rightCell;
                    }
                    else if (currentCell == rightCell)
                    {
                        adjacentCell = leftCell;
                    }
                    else
                    {
                        numError++;
                        if (numError < 5)
                        {
                            errorList.AddWarning("Shear flow not calculated correctly:", "Wrong cell reference for segment. Shear flow for closed Cross-section not calculated correctly.");
                        }
                        continue;
                    }
                    if (leftCell != null && rightCell != null)
                    {
                        var iAdjacentCell = 0;
                        for (; iAdjacentCell < (numOfCells - 1) && currentCrossSection.ClosedCells.Item(iAdjacentCell) != adjacentCell; iAdjacentCell++)
                        {
                        }
                        if (!curSegment.IsOnCentreLine)
                        {
                            r[i, iAdjacentCell] -= inte0;
                        }
                    }
                }
            }
            // x1 holds the per-cell solution. Multiplied by 1/Iww it gives the constant warping
            // flow added to every point of that cell's walls.
            var x1 = MatrixCalculation.MatLsolve(r, den);
            for (var i = 0; i < numOfCells; i++)
            {
                var curCell = currentCrossSection.ClosedCells.Item(i);
                var qWarpValue = x1[i, 0] * iwwInv;
                //Look through all the combinations
                foreach (SFObjectModel.SfSegment curSegment in curCell.Segments)
                {
                    // In a half model, walls on the symmetry plane, meaning single-instance panels
                    // or centre-line segments, receive no correction.
                    var ladder = 0;
                    if (isSymmetricHalfModel && curSegment.Panel != null)
                    {
                        if (curSegment.Panel.NumberOfInstances == 1 || curSegment.IsOnCentreLine)
                        {
                            ladder = 1;
                        }
                    }
                    var symmFac = 1.0;
                    if (curCell == curSegment.RightCell)
                    {
                        symmFac = -1.0;
                    }
                    foreach (SFObjectModel.SfPoint point in curSegment.ShearFlowPoints)
                    {
                        var val = qWarpValue;
                        point.Qw1 = (SFObjectModel.SfShearFlowValue)(point.Qw1 + symmFac * val * (1 - ladder));
                    }
                }
            }
        }

        /// <summary>
        /// The open-section part −OpenSwi/Iww is added to the cell-corrected Qw1, completing the
        /// warping flow. The static sectorial moment is recovered as −Qw1·Iww, which equals OpenSwi
        /// minus Iww times the cell correction. Every panel's points are visited, whatever the
        /// panel's efficiency.
        /// </summary>
        private static void FindStaticSectorialMomentInClosedSection(SFObjectModel.SfCrossSection currentCrossSection, ref RuleErrorList errorList)
        {
            //Update the Qw1 values with the warping part from the open sections
            double newIww = currentCrossSection.Iww;
            // A zero Iww leaves the open part out, so Qw1 keeps only the cell correction.
            double invIww = 0.0;
            if (currentCrossSection.Iww > IsZeroTolerance)
            {
                invIww = 1.0 / currentCrossSection.Iww;
            }
            foreach (SFObjectModel.SfPanel curPanel in currentCrossSection.Panels)
            {
                foreach (SFObjectModel.SfSegment curSegment in curPanel.Segments)
                {
                    foreach (SFObjectModel.SfPoint curPoint in curSegment.ShearFlowPoints)
                    {
                        if (curPoint.Qw1 == null)
                            curPoint.Qw1 = 0;
                        // A null Qw1 is first set to zero so the subtraction has a value to work
                        // on.
                        curPoint.Qw1.ValueInNewtonOnMeter = curPoint.Qw1.ValueInNewtonOnMeter - invIww * curPoint.OpenSwi.ValueInQuadroMeter;
                        var value = curPoint.Qw1.ValueInNewtonOnMeter * newIww;
                        curPoint.StaticSectorialMoment.ValueInQuadroMeter = -value;
                    }
                }
            }
        }

        /// <summary>
        /// Sω = ∫ω t ds is integrated along the same chains as FindShearFlowInOpenSection, starting
        /// from the same slit nodes. The direction on entering each segment is read from the
        /// CalcDir that pass stored. With no closed cells, the warping flow −Sω/Iww is also written
        /// into Qt1 as the torsion flow.
        /// </summary>
        private static void FindStaticSectorialMomentInOpenSection(SFObjectModel.SfCrossSection currentCrossSection, ref SFObjectModel.SfSegments
          shearflowStartSegments, ref RuleErrorList errorList)
        {
            try
            {
                var totalIww = currentCrossSection.Iww;
                var noCells = currentCrossSection.ClosedCells.Count() <= 0;
                var addedPlates = "";
                var numberOfNotCalcPlates = 0;
                // Efficient segments that the shear-flow walk never reached are reported together
                // in one warning. Every flag is then cleared so this walk can reuse it.
                foreach (SFObjectModel.SfPanel pan in currentCrossSection.Panels)
                {
                    foreach (SFObjectModel.SfSegment seg in pan.Segments)
                    {
                        if (seg.GetMinimumShearEfficiencyFromPanelAndPlates() > IsZeroTolerance && !seg.ShearFlowIsCalculated)
                        {
                            numberOfNotCalcPlates++;
                            addedPlates = addedPlates + pan.UserName + " (" + pan.ScriptId + "), ";
                        }
                        seg.ShearFlowIsCalculated = false;
                    }
                }
                if (numberOfNotCalcPlates > 0)
                {
                    errorList.AddWarning("Warning from shear-flow calculation.", (numberOfNotCalcPlates.ToString()) + " segments on " + addedPlates + "might not have correct shear-flow calculated.");
                }
                // Each chain again starts at zero at a slit. SumShearFlow at each reached node
                // supplies the starting Sω for the next segment through its last out value.
                foreach (var t in shearflowStartSegments)
                {
                    var seg0 = (SFObjectModel.SfSegment)t;
                    if (seg0.ShearFlowIsCalculated) continue;
                    SFObjectModel.SfInertiaValue sum = 0;
                    SFObjectModel.SfNode curNode;
                    if (seg0.HasSlitAtStartNode)
                    {
                        curNode = seg0.StartNode;
                    }
                    else if (seg0.HasSlitAtEndNode)
                    {
                        curNode = seg0.EndNode;
                    }
                    else
                    {
                        curNode = new SFObjectModel.SfNode();
                    }
                    do
                    {

                        var n = seg0.ShearFlowPoints.Count();
                        // Centre-line segments get no Sω here. Their points are still marked as
                        // done, and the walk continues past them.
                        if (n > 0 && !seg0.IsOnCentreLine)
                        {
                            var curPoint = seg0.ShearFlowPoints.Item(0);
                            // Entering from the end node flips the sign of the carried sum,
                            // matching flows stored relative to the segment's start-to-end
                            // direction.
                            if (seg0.StartNode != curNode)
                            {
                                sum = (SFObjectModel.SfInertiaValue)(-(double)sum);
                                curPoint = seg0.ShearFlowPoints.Item(n - 1);
                            }
                            // The direction comes from the open shear-flow pass, so this pass must
                            // run after it on the same point lists.
                            var pointNum = curPoint.CalcDir;
                            curPoint.StaticSectorialMoment.ValueInQuadroMeter = sum.ValueInQuadroMeter;
                            curPoint.OpenSwi.ValueInQuadroMeter = sum.ValueInQuadroMeter;
                            if (noCells)
                            {
                                //Only one open cell - assume that scm = swo
                                curPoint.Qw1 = (SFObjectModel.SfShearFlowValue)(-1.0 * sum.ValueInQuadroMeter / totalIww);
                                curPoint.Qt1 = curPoint.Qw1;
                            }
                            var i = 0;
                            if (pointNum == -1)
                            {
                                i = seg0.ShearFlowPoints.Count() - 1;
                            }
                            SFObjectModel.SfPoint nextPoint = curPoint;
                            for (var k = 1; k < n; k++)
                            {
                                if (pointNum == 1)
                                {
                                    i++;
                                }
                                else
                                {
                                    i--;
                                }
                                var readPoint = seg0.ShearFlowPoints.Item(i);
                                SFObjectModel.SfPoint sum2Point = readPoint;
                                if (pointNum != 1)
                                {
                                    sum2Point = nextPoint;
                                }
                                var stepArea = (SFObjectModel.SfAreaValue)sum2Point.StepArea.ValueInSquareMeter;
                                // Each step adds the mean OpenOmega of its two points times the
                                // step's area. Step data belongs to the higher-index point, as in
                                // the shear-flow walk.
                                var dumSum = (SFObjectModel.SfInertiaValue)(pointNum * ((nextPoint.OpenOmega.ValueInSquareMeter + readPoint.OpenOmega.ValueInSquareMeter) * (double)stepArea / 2.0));
                                sum = (SFObjectModel.SfInertiaValue)((double)sum + (double)dumSum);
                                readPoint.OpenSwi.ValueInQuadroMeter = sum.ValueInQuadroMeter;
                                readPoint.StaticSectorialMoment.ValueInQuadroMeter = sum.ValueInQuadroMeter;
                                if (noCells)
                                {
                                    readPoint.Qw1 = (SFObjectModel.SfShearFlowValue)(-1.0 * sum.ValueInQuadroMeter / totalIww);
                                    readPoint.Qt1 = readPoint.Qw1;
                                }
                                nextPoint = readPoint;
                            }
                        }
                        seg0.ShearFlowIsCalculated = true;
                        if (seg0.StartNode == curNode)
                        {
                            curNode = seg0.EndNode;
                        }
                        else
                        {
                            curNode = seg0.StartNode;
                        }
                        var wasTopNode = currentCrossSection.UpperCLnode == curNode;
                        SFObjectModel.SfShearFlowValue qFy1;
                        SFObjectModel.SfShearFlowValue qFz1;
                        // The node being left decides the next segment. The carried sum is
                        // replaced by the value SumShearFlow returns for it.
                        seg0 = curNode.SumShearFlow(currentCrossSection.IsSymmetricHalfHullModel, wasTopNode, out qFy1, out qFz1, out sum);
                    } while (seg0 != null);
                }
            }
            catch (Exception)
            {
                errorList.AddError("Error in shear-flow calculation.", "Could not find static sectorial moment for shear-flow points.");
            }
        }
    }
}
