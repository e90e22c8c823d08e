/*
 * Static helpers that cut a CSR-H longitudinal panel into buckling panels and capacity-model
 * elements, working throughout in curve distance along the panel. GetNextBucklingPanel steps from
 * one stiff node to the next and classifies each end as hard, soft by angle, soft on the
 * centreline of a symmetric section, or free edge. GetNextBucklingPanelDamage runs the same step
 * but shortens the extent where the panel meets a rectangular Y–Z damage box and flags the ends
 * that bound damage. GetAdditionalInfoForBucklingPanel then fills a FromToCorners record with
 * abutment plates, segment indexes, curved sheer or bilge extents and stiffener counts, which the
 * hard corner and extent helpers read. The element builders create MultiStepElement objects in a
 * fixed order: end points, averaged net thickness and yield, PrepareElement, averaged bending
 * efficiency, area-weighted height z_i, then total area.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.GlobalULSComponent.CSRH
{
    /// <summary>
    /// The class holds no fields, so each method works only on its arguments and the panel model
    /// reached through them; callers pass one RuleErrorList along to collect warnings and errors.
    /// </summary>
    public static class CapacityModelHelper
    {
        /// <summary>
        /// Calculate the extents of the next buckling panel for the CSR-H (longitudinal) panels
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="angleHardCornerLimit">The buckling panel operates with hard and soft nodes depending on the angle between to segments.
        /// A buckling panel will be divided into 1 or more capacity models depending on the number of hard nodes in between.
        /// The angle between the buckling panel segments is used to determine whether the node is a hard node or a soft node.
        /// angleHardCornerLimit represents the limit. It should be specified in degrees, and let 0 <= angleHardCornerLimit <= 180.
        /// </param>
        /// <param name="startBucklingPanel">The start point id of the panel being searched.</param>
        /// <param name="endBucklingPanel">Set equal to the start point id of the failing panel being searched.</param>
        /// <param name="startNode">returns start node of buckling panel </param>
        /// <param name="endNode">returns end node of buckling panel</param>
        /// <param name="startNodeIsSoft"> specifies the type of node at the start of the buckling panel</param>
        /// <param name="endNodeIsSoft">specifies that node at the end of the buckling panel is a soft node</param>
        /// <param name="errorList">errorList to record messages to</param>
        public static void GetNextBucklingPanel(MPanel panel, double angleHardCornerLimit, double startBucklingPanel,
            out double endBucklingPanel, out MNode startNode, out MNode endNode, out CSRHNodeType startNodeIsSoft, out CSRHNodeType endNodeIsSoft, RuleErrorList errorList)
        {
            // Both ends start as hard and are only changed by the checks below; later checks can
            // overwrite earlier ones, so their order decides the final node types.
            startNodeIsSoft = CSRHNodeType.HardNode;
            endNodeIsSoft = CSRHNodeType.HardNode;
            // The end is found by a forward search from 0.1 past the start. Its curve distance
            // then seeds a backward search from 0.1 before it for the start node, so startNode
            // need not be the node at startBucklingPanel.
            endNode = panel.NextStiffNode(startBucklingPanel + 0.1, angleHardCornerLimit, false);
            endBucklingPanel = panel.CurveDistanceForNode(endNode);
            startNode = panel.PrevStiffNode(endBucklingPanel - 0.1, angleHardCornerLimit, false);
            // An end before the start cannot form a buckling panel; the error is logged as fatal,
            // but the method does not return, so the classification below still runs on these
            // values.
            if (endBucklingPanel < startBucklingPanel)
            {
                // The special message covers a closed panel whose start and end node are the same
                // object.
                if (endNode == panel.EndNode && panel.StartNode == panel.EndNode)
                {
                    errorList.FatalError($"{panel.Name}: Failed generating capacity models because start and end node of the panel is the same.", "Please change the model.");
                }
                else
                {
                    errorList.FatalError($"{panel.Name}: Failed generating capacity models.", "Please investigate this panel.");
                }
            }

            // Only nodes at the panel's own ends get the angle test; interior stiff nodes are left
            // hard by it.
            if (startNode == panel.StartNode || startNode == panel.EndNode)
            {
                if (startNode.Segments.Count == 2)
                {
                    // The angle between the two segments is turned from radians into degrees and
                    // offset by 180. Collinear segments (π radians) give 0 and a right angle (π/2)
                    // gives −90; with a limit of 30 the first becomes SoftNodeDamage and the
                    // second stays hard.
                    double angleStart = startNode.Segments[0].GetAngleToSegment(startNode.Segments[1], false) * 180.0 / Math.PI - 180.0;
                    if (Math.Abs(angleStart) < angleHardCornerLimit)
                    {
                        startNodeIsSoft = CSRHNodeType.SoftNodeDamage;
                    }
                }
            }
            // Same test for the end node; a smooth joint is marked SoftNodeDamage, as at the
            // start.
            if (endNode == panel.StartNode || endNode == panel.EndNode)
            {
                if (endNode.Segments.Count == 2)
                {
                    double angleEnd = endNode.Segments[0].GetAngleToSegment(endNode.Segments[1], false) * 180.0 / Math.PI - 180.0;
                    if (Math.Abs(angleEnd) < angleHardCornerLimit)
                    {
                        endNodeIsSoft = CSRHNodeType.SoftNodeDamage;
                    }
                }
            }
            // Check for the special case with symmetry about CL
            if (panel.CrossSection.IsSymmetric)
            {
                // On a symmetric section the helper recomputes both node types and replaces
                // whatever the angle checks set, for the first buckling panel (start at curve
                // distance zero) or for one ending at the panel end node. It returns hard for both
                // unless one end lies on the centreline and the other does not, and even then only
                // if its angle test passes.
                if (startBucklingPanel < MConst.TOLERANCE)
                {
                    // The panel's own start node is passed rather than startNode, so the
                    // centreline test is made at curve distance zero.
                    AreEndNodesSoftDueToSymmetricCrossSection(
                        panel,
                        angleHardCornerLimit,
                        panel.StartNode,
                        endNode,
                        out startNodeIsSoft,
                        out endNodeIsSoft);
                }
                else if (endNode == panel.EndNode)
                {
                    // Here the searched startNode is used, so an interior node with Y within
                    // tolerance can also become SoftNodeOnCLonSymmetricCS.
                    AreEndNodesSoftDueToSymmetricCrossSection(
                        panel,
                        angleHardCornerLimit,
                        startNode,
                        endNode,
                        out startNodeIsSoft,
                        out endNodeIsSoft);
                }
            }
            // Check for edge of cross section
            if (startNodeIsSoft == CSRHNodeType.HardNode && startNode == panel.StartNode && startNode.Segments.Count == 1)
            {
                // A still-hard start node with only one segment is an open end. It becomes a free
                // edge unless the section is symmetric and the node has |Y| within tolerance.
                if (!panel.CrossSection.IsSymmetric || (panel.CrossSection.IsSymmetric && Math.Abs(panel.StartNode.Y) > MConst.TOLERANCE))
                {
                    startNodeIsSoft = CSRHNodeType.FreeEdgeNode;
                }
                else if (panel.CrossSection.IsSymmetric && Math.Abs(panel.StartNode.Y) <= MConst.TOLERANCE && Math.Abs(panel.EndNode.Y) <= MConst.TOLERANCE)
                {
                    // The fallback still gives a free edge on a symmetric section when both panel
                    // end nodes have |Y| within tolerance.
                    startNodeIsSoft = CSRHNodeType.FreeEdgeNode;
                }
            }
            // Mirror of the start-edge rules for the end node; the fallback again tests both panel
            // end nodes, not only the end node.
            if (endNodeIsSoft == CSRHNodeType.HardNode && endNode == panel.EndNode && endNode.Segments.Count == 1)
            {
                if (!panel.CrossSection.IsSymmetric || (panel.CrossSection.IsSymmetric && Math.Abs(panel.EndNode.Y) > MConst.TOLERANCE))
                {
                    endNodeIsSoft = CSRHNodeType.FreeEdgeNode;
                }
                else if (panel.CrossSection.IsSymmetric && Math.Abs(panel.StartNode.Y) <= MConst.TOLERANCE && Math.Abs(panel.EndNode.Y) <= MConst.TOLERANCE)
                {
                    endNodeIsSoft = CSRHNodeType.FreeEdgeNode;
                }
            }
        }

        /// <summary>
        /// Calculate the extents of the next buckling panel for the CSR-H (longitudinal) panels
        /// given: hspart in (noBucklingPanels, noBucklingPanels + 1) is damaged if the point is inside a geometrical box
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="angleHardCornerLimit">The buckling panel operates with hard and soft nodes depending on the angle between to segments.
        /// A buckling panel will be divided into 1 or more capacity models depending on the number of hard nodes in between.
        /// The angle between the buckling panel segments is used to determine whether the node is a hard node or a soft node.
        /// angleHardCornerLimit represents the limit. It should be specified in degrees, and let 0 <= angleHardCornerLimit <= 180.
        /// </param>
        /// <param name="startBucklingPanel">The start point id of the panel being searched.</param>
        /// <param name="endBucklingPanelIntact">Extents the intact end buckling panel, without damage.</param>
        /// <param name="endRestriction">The endRestriction is set equal to the curvedistance where the damage ends (the restriction on the buckling panel is about to end)</param>
        /// <param name="startNode">returns start node of buckling panel </param>
        /// <param name="endNode">returns end node of buckling panel</param>
        /// <param name="startNodeIsSoft"> specifies the type of node at the start of the buckling panel</param>
        /// <param name="endNodeIsSoft">specifies that node at the end of the buckling panel is a soft node</param>
        /// <param name="minY">defines box with damage</param>
        /// <param name="maxY">defines box with damage</param>
        /// <param name="minZ">defines box with damage</param>
        /// <param name="maxZ">defines box with damage</param>
        /// <param name="isRestrictionDamage">set to true if part of buckling panel is inside box with damage, if true, part of buckling panel is damaged</param>
        /// <param name="isStartOfRestrictionDamage">set to true if the solution point is damaged</param>
        /// <param name="isEndOfRestrictionDamage">set to true if the next solution point ends up being damaged</param>
        /// <param name="errorList">errorlist</param>
        /// <param name="includeBorderY">set to true if border in Y-direction is to be included</param>
        /// <param name="includeBorderZ">set to true if border in Z-direction is to be included</param>
        public static void GetNextBucklingPanelDamage(MPanel panel, double angleHardCornerLimit, bool isPreviousRestrictionDamage, double startBucklingPanel,
            out double endBucklingPanelIntact, out double endRestriction, out MNode startNode, out MNode endNode, out CSRHNodeType startNodeIsSoft, out CSRHNodeType endNodeIsSoft, double minY, double maxY, double minZ, double maxZ, out bool isRestrictionDamage, out bool isStartOfRestrictionDamage, out bool isEndOfRestrictionDamage, RuleErrorList errorList, bool includeBorderY, bool includeBorderZ)
        {
            // isStartOfRestrictionDamage starts from the caller's value for the previous panel and
            // can only be raised to true below; the end flag starts false.
            isStartOfRestrictionDamage = isPreviousRestrictionDamage;
            isEndOfRestrictionDamage = false;
            // The intact extent comes first; endRestriction and the damaged end both start at the
            // intact end and can only move towards the start.
            GetNextBucklingPanel(panel, angleHardCornerLimit, startBucklingPanel, out endBucklingPanelIntact, out startNode, out endNode, out startNodeIsSoft, out endNodeIsSoft, errorList);
            endRestriction = endBucklingPanelIntact;
            double endBucklingPanelDamaged = endBucklingPanelIntact;
            // DamageOnBucklingPanel moves the damaged end back to the first box crossing after the
            // start when that crossing lies before the intact end, and also marks the end node
            // SoftNodeDamage.
            DamageOnBucklingPanel(panel, minY, maxY, minZ, maxZ, startBucklingPanel, ref endBucklingPanelDamaged, errorList, ref endNodeIsSoft);
            MPoint pDam = new MPoint();

            // Damage of the restriction is judged at one point, the midpoint between start and
            // damaged end. Example: start 1000 and damaged end 1600 give a test point at curve
            // distance 1300.
            panel.curNewPoint((endBucklingPanelDamaged + startBucklingPanel) / 2.0, ref pDam);
            isRestrictionDamage = PointIsInsideBox(pDam, minY, maxY, minZ, maxZ, includeBorderY, includeBorderZ);
            // endRestriction becomes the damaged end only when the box cut the extent short;
            // otherwise it stays the intact end.
            if (endBucklingPanelDamaged < endBucklingPanelIntact)
            {
                endRestriction = endBucklingPanelDamaged;
            }
            if (isRestrictionDamage)
            {
                // The overall method is that damage is defined by a geometric box inside a cross section.
                // therefore if an entire buckling panel is within this box, the two end points of the buckling panel cannot be marked damaged.
                // To avoid this problem, 
                // 1) mark the points as coming from damage, and make sure points are loaded based on the damage settings of the points.
                // 2) have a special flag to say the point starts a damage extent
                isStartOfRestrictionDamage = true;
                isEndOfRestrictionDamage = true;
            }
            // Recomputes the stiff node at or before the start. If that node's curve distance
            // differs from startBucklingPanel by more than 0.1, the panel starts between stiff
            // nodes and its start becomes SoftNodeDamage. Example: a start of 1300 with the
            // previous stiff node at 1000 differs by 300, so the start is marked soft.
            MNode startNodeUndamaged = panel.PrevStiffNode(startBucklingPanel + 0.1, angleHardCornerLimit, false);
            double startBucklingPanelUndamaged = panel.CurveDistanceForNode(startNodeUndamaged);
            if (Math.Abs(startBucklingPanel - startBucklingPanelUndamaged) > 0.1)
            {
                // special case where end of damage is start of hard corner of buckling panel
                startNodeIsSoft = CSRHNodeType.SoftNodeDamage;
            }
            // Looks one buckling panel ahead, only when this one is not damaged and was not
            // shortened by the box. The next extent is built the same way from the current end; if
            // its midpoint lies in the box, this panel's end becomes SoftNodeDamage and is flagged
            // as the end of a restriction.
            if (!isRestrictionDamage && Math.Abs(endBucklingPanelDamaged - endBucklingPanelIntact) < MConst.TOLERANCE)
            {
                // Of the look-ahead results only the next end and its end type are used; the call
                // may still log errors to errorList.
                GetNextBucklingPanel(panel, angleHardCornerLimit, endBucklingPanelDamaged, out double endBucklingPanelIntactNext, out MNode startNodeIntactNext, out MNode endNodeIntactNext, out CSRHNodeType startNodeIsSoftNext, out CSRHNodeType endNodeIsSoftNext, errorList);
                double endBucklingPanelDamagedNext = endBucklingPanelIntactNext;
                // The look-ahead's damaged end is used, so its test point lies before the next box
                // crossing.
                DamageOnBucklingPanel(panel, minY, maxY, minZ, maxZ, endBucklingPanelDamaged, ref endBucklingPanelDamagedNext, errorList, ref endNodeIsSoftNext);
                pDam = new MPoint();
                panel.curNewPoint((endBucklingPanelDamaged + endBucklingPanelDamagedNext) / 2.0, ref pDam);
                if (PointIsInsideBox(pDam, minY, maxY, minZ, maxZ, includeBorderY, includeBorderZ))
                {
                    // special case where start of buckling panel damage is start of hard corner of undamaged buckling panel
                    endNodeIsSoft = CSRHNodeType.SoftNodeDamage;
                    // At this point isRestrictionDamage == false, which means that the a point in the center of the buckling panel is NOT in the box
                    // Therefore either 
                    // (1) start of buckling panel starts in box and limits damage (and buckling panel is not damaged, but a second buckling panel is damaged and starts at the end of damage)
                    // (2) end of buckling panel starts in box and limits the damage (and buckling panel is not damaged, but a second buckling panel is damagedand starts at the end of damage).
                    // In this case (2), the next (second) buckling panel must have start node is hard node and begin of damage (same as special case 1 above)
                    // otherwise (2a) end is damaged but not in corner, and then there should be a soft node damage created

                    isEndOfRestrictionDamage = true;
                }
            }
        }

        /// <summary>
        /// Makes a stiffener element on the panel based on the stiffener in parameters
        /// </summary>
        /// <param name="stiffener"></param>
        /// <param name="curveDistStart"></param>
        /// <param name="curveDistEnd"></param>
        /// <param name="corrosionFraction"></param>
        /// <param name="isVirtualMirroredElement"></param>
        /// <param name="isDamageAnalysisOnSymmetricCS"></param>
        /// <param name="isMirroredAboutCL"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        public static MultiStepElement MakeStiffenerElement(MStiffener stiffener, double curveDistStart, double curveDistEnd, double corrosionFraction, bool isVirtualMirroredElement, bool isDamageAnalysisOnSymmetricCS, bool isMirroredAboutCL, RuleErrorList errorList)
        {
            // Width is the element's length along the curve; zero or negative widths log an error
            // and return null, so callers must check the result.
            double width = curveDistEnd - curveDistStart;
            if (width <= MConst.TOLERANCE)
            {
                errorList.AddError(stiffener.Panel.Name, ": Created stiffener element with width <= 0.0.");
                return null;
            }
            // Span is the stiffener's web distance scaled by 1/1000, falling back to the section's
            // standard longitudinal span when the web distance is below tolerance.
            double hw = stiffener.WebDist / 1000.0;
            if (hw < MConst.TOLERANCE)
            {
                hw = stiffener.Panel.CrossSection.StdLongSpan / 1000.0;
            }
            // Spacing is the element width scaled by 1/1000, doubled when mirrored about the
            // centreline. Example: width 400 gives 0.4, or 0.8 when mirrored.
            double sp = (isMirroredAboutCL ? (2.0 * width / 1000.0) : (width / 1000.0));
            bool isGirder = false;
            double squatted_hw = 0.0;
            double squatted_bf = 0.0;
            double squatted_tf = 0.0;

            // notBuckling is set only when the element touches an open panel end (a node with one
            // segment): the start when curveDistStart is at zero, otherwise the end when
            // curveDistEnd matches the end node's curve distance.
            MNode notBuckling = null;
            if (curveDistStart <= MConst.TOLERANCE && stiffener.Panel.StartNode.Segments.Count == 1)
            {
                notBuckling = stiffener.Panel.StartNode;
            }
            else if (Math.Abs(stiffener.Panel.CurveDistanceForNode(stiffener.Panel.EndNode) - curveDistEnd) <= MConst.TOLERANCE && stiffener.Panel.EndNode.Segments.Count == 1)
            {
                notBuckling = stiffener.Panel.EndNode;
            }
            if (notBuckling != null)
            {
                // Collects every stiffener on the panel at that open end; exactly two, one of them
                // this stiffener, lead to the paired-flatbar test.
                List<MStiffener> tempArray = new List<MStiffener>();
                foreach (MStiffener mStiffener in stiffener.Panel.Stiffeners)
                {
                    if (Math.Abs(mStiffener.CurveDistance - stiffener.Panel.CurveDistanceForNode(notBuckling)) <= MConst.TOLERANCE)
                    {
                        tempArray.Add(mStiffener);
                    }
                }
                if (tempArray.Count == 2 && tempArray.Contains(stiffener))
                {
                    tempArray.Remove(stiffener);
                    MStiffener otherStiffener = tempArray[0];
                    // Both must be flatbars set at 90 degrees to the plate, with a further
                    // condition on the difference of their web angles.
                    if (stiffener.Properties.StiffenerGroup == MEnumStiffenerGroup.Flatbar &&
                        otherStiffener.Properties.StiffenerGroup == MEnumStiffenerGroup.Flatbar &&
                        Math.Abs((stiffener.webPlateAngle() - 90.0)) <= MConst.TOLERANCE &&
                        Math.Abs((otherStiffener.webPlateAngle() - 90.0)) <= MConst.TOLERANCE &&
                        Math.Abs(stiffener.Ang_web - otherStiffener.Ang_web) - 180 <= MConst.TOLERANCE)
                    {
                        HgStiffener stiff = stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
                        HgStiffener otherstiff = otherStiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;

                        // Both also need hull-girder analysis objects and matching web thickness,
                        // height, yield stress and web corrosion addition within tolerance; the
                        // pair is then modelled as a girder with zero spacing.
                        if (stiff != null && otherstiff != null &&
                                Math.Abs(stiffener.Properties.tw - otherStiffener.Properties.tw) < MConst.TOLERANCE &&
                                Math.Abs(stiffener.Properties.h - otherStiffener.Properties.h) < MConst.TOLERANCE &&
                                Math.Abs(stiffener.Material.SigmaF - otherStiffener.Material.SigmaF) < MConst.TOLERANCE &&
                                Math.Abs(stiff.CorrosionAdditionWeb - otherstiff.CorrosionAdditionWeb) < MConst.TOLERANCE)
                        {
                            // Consider as a Girder
                            isGirder = true;
                            sp = 0.0;
                            // Squatted values: flange thickness is the applied web corrosion
                            // addition (corrosionFraction in percent), web height is the sum of
                            // both heights and flange breadth is the web thickness. Example:
                            // heights 150 and 150 with tw 12 give squatted_hw 300 and squatted_bf
                            // 12.
                            squatted_tf = (corrosionFraction / 100.0) * stiff.CorrosionAdditionWeb;
                            squatted_hw = stiffener.Properties.h + otherStiffener.Properties.h;
                            squatted_bf = stiffener.Properties.tw;
                        }
                    }
                }
            }

            MultiStepElement t_stiffenerElement = new MultiStepElement(stiffener.Panel, corrosionFraction)
            {
                ElementType = CSRHMultiStepElementType.StiffenerElement,
                ElementWidth = width,
                IsVirtualMirroredElement = isVirtualMirroredElement,
                Span = hw,
                Spacing = sp,
                MirroredAboutCL = isMirroredAboutCL,
                IsDamageAnalysisOnSymmetricCS = isDamageAnalysisOnSymmetricCS
            };
            t_stiffenerElement.SetStiffener(stiffener);
            // Build order: points first so the range is fixed, then averaged plate properties, net
            // stiffener dimensions, PrepareElement, bending efficiency and z_i; the girder
            // override comes after all of these.
            SetStartAndEndPointOfElement(stiffener.Panel, t_stiffenerElement, curveDistStart, width);
            CalculateAveragePlateProperties(stiffener.Panel, corrosionFraction, curveDistStart, curveDistStart + t_stiffenerElement.ElementWidth, t_stiffenerElement);
            SetStiffenerDimensions(stiffener, corrosionFraction, t_stiffenerElement);
            t_stiffenerElement.PrepareElement();

            // Averaging covers the same curve range as the plate properties, the element width
            // from curveDistStart.
            t_stiffenerElement.BendingEfficiency = CalculateAverageBendingEfficiency(
                stiffener.Panel, corrosionFraction, curveDistStart, curveDistStart + t_stiffenerElement.ElementWidth, t_stiffenerElement.StiffenersOnElement);
            SetZi(t_stiffenerElement, corrosionFraction);
            // For a girder pair a replacement stiffener is built from the squatted values: web
            // height is the width plus half the squatted flange breadth, flange breadth is the
            // combined height and web thickness is taken from the plate. It runs after
            // SetStiffenerDimensions, so the net50 values set there are replaced.
            if (isGirder)
            {
                t_stiffenerElement.ModifiedStiffenerForPSM = new MStiffener();
                t_stiffenerElement.ModifiedStiffenerForPSM.Properties.StType = 40;
                t_stiffenerElement.ModifiedStiffenerForPSM.Properties.h = width + (0.5 * squatted_bf);
                t_stiffenerElement.ModifiedStiffenerForPSM.Properties.bf = squatted_hw;
                t_stiffenerElement.ModifiedStiffenerForPSM.Properties.tw =
                    stiffener.GetPlate().Thickness;

                t_stiffenerElement.ModifiedStiffenerForPSM.Properties.tf = squatted_bf;

                // tw_net50 reads NetPlateThickness before it is overwritten below, so this order
                // must be kept.
                t_stiffenerElement.hw_net50 = width - 0.5 * squatted_bf + 0.5 * squatted_tf;
                t_stiffenerElement.tw_net50 = t_stiffenerElement.NetPlateThickness;
                t_stiffenerElement.bf_net50 = squatted_hw - squatted_tf;
                t_stiffenerElement.tf_net50 = squatted_bf - squatted_tf;

                // From here NetPlateThickness is the fixed value 0.5 rather than the averaged one.
                t_stiffenerElement.NetPlateThickness = 0.5;

            }
            double tempArea, tempArea_sheerArea;

            // AreaTotalMu is the sum of the two areas returned by GetSpecialArea, taken after all
            // dimensions are final.
            t_stiffenerElement.GetSpecialArea(true, -1.0, out tempArea, out tempArea_sheerArea);
            t_stiffenerElement.AreaTotalMu = tempArea + tempArea_sheerArea;

            return t_stiffenerElement;
        }

        /// <summary>
        /// Calculates the width of a hard corner element
        /// </summary>
        /// <param name="fromToCorners">container with capacity model info</param>
        /// <param name="isFirstHardCorner">true if this is the first of two hardcorner elements in the capacity model</param>
        /// <param name="extentFactor">factor applied to the net thickness of the abutment plate</param>
        /// <param name="corrosionFraction">corrosion fraction of the global model</param>
        /// <returns>The width of the hardcorner element</returns>
        public static double GetHardCornerElementWidth(FromToCorners fromToCorners, bool isFirstHardCorner, double extentFactor, double corrosionFraction)
        {
            double width = 0.0;
            // The first hard corner uses the plate at the start node and its start point; the
            // second uses the end node plate and its end point. Example: extentFactor 5 and net
            // thickness 12 give a width of 60.
            MPlate abutmentPlate = isFirstHardCorner ? fromToCorners.StartNodePlate : fromToCorners.EndNodePlate;
            HgPlate hgPlate = abutmentPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
            // Without a hull-girder plate object the width stays 0.0, which MakeHardCornerElement
            // rejects as fatal.
            if (hgPlate != null)
            {
                // The plate pertaining to the item of an buckling panel is considered the 
                // the abutment plate of our scheme.
                // The width of the element is the extent factor times the net thickness of this plate.
                if (isFirstHardCorner)
                {
                    width = extentFactor * hgPlate.Get_t_net(corrosionFraction, abutmentPlate.StartPoint);
                }
                else
                {
                    width = extentFactor * hgPlate.Get_t_net(corrosionFraction, abutmentPlate.EndPoint);
                }
            }
            return width;
        }

        /// <summary>
        /// Makes an hard corner element on the panel
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="startHardCornerElement"></param>
        /// <param name="elementWidth"></param>
        /// <param name="corrosionFraction"></param>
        /// <param name="isVirtualMirroredElement"></param>
        /// <param name="isDamageAnalysisOnSymmetricCS"></param>
        /// <param name="stiffenersOnHardCorner"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        public static MultiStepElement MakeHardCornerElement(MPanel panel, double startHardCornerElement, double elementWidth, double corrosionFraction, bool isVirtualMirroredElement, bool isDamageAnalysisOnSymmetricCS, List<MStiffener> stiffenersOnHardCorner, RuleErrorList errorList)
        {
            // A width at or below tolerance is fatal and returns null.
            if (elementWidth <= MConst.TOLERANCE)
            {
                errorList.FatalError(panel.Name, ": Created hard corner element with width <= 0.0.");
                return null;
            }

            MultiStepElement t_element = new MultiStepElement(panel, corrosionFraction)
            {
                ElementType = CSRHMultiStepElementType.HardCornerElement,
                ElementWidth = elementWidth,
                IsVirtualMirroredElement = isVirtualMirroredElement,
                IsDamageAnalysisOnSymmetricCS = isDamageAnalysisOnSymmetricCS
            };
            SetStartAndEndPointOfElement(panel, t_element, startHardCornerElement, elementWidth);
            CalculateAveragePlateProperties(panel, corrosionFraction, startHardCornerElement, startHardCornerElement + t_element.ElementWidth, t_element);
            t_element.PrepareElement();
            // Only the first stiffener listed for the hard corner is attached, and the list may be
            // empty; here SetStiffener comes after PrepareElement, unlike in the stiffener
            // element.
            if (stiffenersOnHardCorner.Count > 0)
            {
                t_element.SetStiffener(stiffenersOnHardCorner[0]);
            }
            // Bending efficiency and z_i read StiffenersOnElement, so they follow SetStiffener.
            t_element.BendingEfficiency = CalculateAverageBendingEfficiency(panel, corrosionFraction, startHardCornerElement, startHardCornerElement + t_element.ElementWidth, t_element.StiffenersOnElement);
            SetZi(t_element, corrosionFraction);
            double tmpArea = 0.0;
            double shearArea = 0.0;

            t_element.GetSpecialArea(true, -1.0, out tmpArea, out shearArea);
            t_element.AreaTotalMu = tmpArea + shearArea;

            return t_element;
        }

        /// <summary>
        /// Makes an stiffened plate element on the panel with the width specified hereunder
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="startCurveDist"></param>
        /// <param name="endCurveDist"></param>
        /// <param name="fullPlateBreadth"></param>
        /// <param name="corrosionFraction"></param>
        /// <param name="isAdjacentLongitudinalStiffener"></param>
        /// <param name="adjacentStiffenerWebDistance"></param>
        /// <param name="isTransverseStiffener"></param>
        /// <param name="trvSpacing"></param>
        /// <param name="isVirtualMirroredElement"></param>
        /// <param name="isDamageAnalysisOnSymmetricCS"></param>
        /// <param name="angleCriteria"></param>
        /// <param name="isSoftNodeOnCS"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        public static MultiStepElement MakeStiffenedPlateElement(MPanel panel, double startCurveDist, double endCurveDist, double fullPlateBreadth, double corrosionFraction, bool isAdjacentLongitudinalStiffener, double adjacentStiffenerWebDistance, bool isTransverseStiffener, double trvSpacing, bool isVirtualMirroredElement, bool isDamageAnalysisOnSymmetricCS, double angleCriteria, bool isSoftNodeOnCS, RuleErrorList errorList)
        {
            // Any width below tolerance, not only a negative one, logs an error and returns null.
            double width = endCurveDist - startCurveDist;
            if (width < MConst.TOLERANCE)
            {
                errorList.AddError("Error: Trying to make stiffened plate element with negative width.", "");
                return null;
            }
            MultiStepElement t_element = new MultiStepElement(panel, corrosionFraction)
            {
                ElementType = CSRHMultiStepElementType.StiffenedPlateElement,
                ElementWidth = width,
                IsVirtualMirroredElement = isVirtualMirroredElement,
                IsDamageAnalysisOnSymmetricCS = isDamageAnalysisOnSymmetricCS
            };
            SetStartAndEndPointOfElement(panel, t_element, startCurveDist, t_element.ElementWidth);

            // A soft node on the centreline of a symmetric section doubles the breadth used for
            // span and spacing.
            double usedStandardPlateBreadth = (isSoftNodeOnCS ? (2.0 * fullPlateBreadth) : fullPlateBreadth);

            // With a transverse stiffener the two lengths are the transverse spacing and the
            // breadth, the longer taken as span and the shorter as spacing. Example: spacing 800
            // and breadth 700 give span 0.8 and spacing 0.7; with the breadth doubled to 1400 they
            // give span 1.4 and spacing 0.8.
            if (isTransverseStiffener)
            {
                double tempSp = trvSpacing / 1000.0;
                double tempWD = usedStandardPlateBreadth / 1000.0;

                t_element.Span = Math.Max(tempSp, tempWD);
                t_element.Spacing = Math.Min(tempSp, tempWD);
            }
            else
            {
                // Without one, the length is the adjacent longitudinal stiffener's web distance
                // when flagged and positive, otherwise the standard longitudinal span, again
                // ordered into span and spacing.
                double tempWd = (isAdjacentLongitudinalStiffener && adjacentStiffenerWebDistance > 0.0) ? (adjacentStiffenerWebDistance / 1000.0) : (panel.CrossSection.StdLongSpan / 1000.0);
                double tempSp = usedStandardPlateBreadth / 1000.0;

                t_element.Span = Math.Max(tempWd, tempSp);
                t_element.Spacing = Math.Min(tempWd, tempSp);
            }

            // These checks only warn: an element touching a panel end whose node joins two
            // segments within angleCriteria of a straight line is reported with the node
            // coordinates and a merge hint, and the element is still built.
            double nodePos1 = panel.CurveDistanceForNode(panel.StartNode);
            double nodePos2 = panel.CurveDistanceForNode(panel.EndNode);
            string resolveIssue = "Consider to merge segments to make the stiffened plate element extend between hard nodes.";
            if (Math.Abs(startCurveDist - nodePos1) <= MConst.TOLERANCE)
            {
                MNode tempNode = panel.StartNode;
                if (tempNode.Segments.GetItemsInContainer() == 2 && Math.Abs(tempNode.Segments[0].GetAngleToSegment(tempNode.Segments[1], false) * 180.0 / Math.PI - 180.0) < angleCriteria)
                {
                    errorList.AddWarning(panel.Name + ", (" + tempNode.Y.ToString() + ", " + tempNode.Z.ToString() + ") : There is a stiffened plate element at the start of the panel, and the start node is soft.", resolveIssue);
                }
            }

            if (Math.Abs(endCurveDist - nodePos2) < MConst.TOLERANCE)
            {
                MNode tempNode = panel.EndNode;

                if (tempNode.Segments.GetItemsInContainer() == 2 && Math.Abs(tempNode.Segments[0].GetAngleToSegment(tempNode.Segments[1], false) * 180.0 / Math.PI - 180.0) < angleCriteria)
                {
                    errorList.AddWarning(panel.Name + ", (" + tempNode.Y.ToString() + ", " + tempNode.Z.ToString() + "): There is a stiffened plate element at the end of the panel, and the end node is soft.", resolveIssue);
                }
            }

            // A span or spacing below tolerance, as from an unset standard span, is fatal and
            // returns null after any warnings.
            if (t_element.Span < MConst.TOLERANCE || t_element.Spacing < MConst.TOLERANCE)
            {
                errorList.FatalError(panel.Name + ": Created stiffened plate element with span or spacing equal to 0.0. Is standard span set?", "");
                return null;
            }

            // Same averaging, preparation, z_i and area steps as the other element types.
            CalculateAveragePlateProperties(panel, corrosionFraction, startCurveDist, startCurveDist + t_element.ElementWidth, t_element);
            t_element.PrepareElement();
            t_element.BendingEfficiency = CalculateAverageBendingEfficiency(panel, corrosionFraction, startCurveDist, startCurveDist + t_element.ElementWidth, t_element.StiffenersOnElement);
            SetZi(t_element, corrosionFraction);

            double tmpArea = 0.0;
            double shearArea = 0.0;

            t_element.GetSpecialArea(true, -1.0, out tmpArea, out shearArea);
            t_element.AreaTotalMu = tmpArea + shearArea;

            return t_element;
        }

        /// <summary>
        /// Makes a damaged element on the panel - has no plating.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="startCurveDist"></param>
        /// <param name="corrosionFraction"></param>
        /// <param name="isVirtualMirroredElement"></param>
        /// <param name="endCurveDistance"></param>
        /// <param name="errorList"></param>
        /// <returns></returns>
        public static MultiStepElement MakeDamageElement(MPanel panel, double startCurveDist, double corrosionFraction, bool isVirtualMirroredElement, double endCurveDistance, RuleErrorList errorList)
        {
            // Damage elements get only geometry and type; no plate averaging, bending efficiency,
            // z_i or area is set.
            MultiStepElement t_damageElement = new MultiStepElement(panel, corrosionFraction)
            {
                ElementType = CSRHMultiStepElementType.DamageElement,
                ElementWidth = (endCurveDistance - startCurveDist),
                IsVirtualMirroredElement = isVirtualMirroredElement
            };
            // Points are set before the width check so the fatal message can report the start
            // coordinates.
            SetStartAndEndPointOfElement(panel, t_damageElement, startCurveDist, t_damageElement.ElementWidth);
            if (t_damageElement.ElementWidth <= MConst.TOLERANCE)
            {
                errorList.FatalError(panel.Name + ": Created damaged element with width equal to 0.0.", "Point: y = " + t_damageElement.yStartPoint.ToString() + ", z = " + t_damageElement.zStartPoint.ToString());
                return null;
            }
            return t_damageElement;
        }

        /// <summary>
        /// Calculate net plate area for a panel given a start and end curve distance. 
        /// ONLY for plates.
        /// </summary>
        /// <param name="panel">A panel containing plate pieces and maybe cutouts.</param>
        /// <param name="startCurveDistance">start curvedist of the area that is to be covered.</param>
        /// <param name="endCurveDistance">The end curvedist of the area that is to be covered.</param>
        /// <param name="corrosionFraction">Corrosion fraction, set to 0 for fully corroded plates.</param>
        /// <param name="totalArea">Out area*</param>
        /// <returns>True if calculations were ok, false if not.</returns>
        public static bool CalculateNetPlateArea(MPanel panel, double startCurveDistance,
            double endCurveDistance, double corrosionFraction, out double totalArea)
        {
            // Starts from the full net plating area over the range, then removes the plating under
            // each overlapping cutout.
            CalcAreaOfPlating(panel, startCurveDistance, endCurveDistance, corrosionFraction, out totalArea);

            // Subtract any cutouts

            for (MPanelIterator<MCutOut> t_iter = panel.Cutouts.InitIterator();
                 t_iter.Current() != null; t_iter++)
            {
                MCutOut cut = t_iter.Current();
                double t_curveDist = cut.CurveDistance;
                double t_endCurveDist = cut.getEndCurveDistance();

                // Cutouts starting after the range or ending before it, with a 0.001 margin, are
                // skipped.
                if (t_curveDist > endCurveDistance - 0.001 ||
                    t_endCurveDist < (startCurveDistance + 0.001))
                {
                    continue;
                }

                // Limit cutout contributions to the span of the range covered
                t_curveDist = Math.Min(Math.Max(t_curveDist, startCurveDistance), endCurveDistance);
                // Clips the cutout to the range; slivers no longer than 0.01 are ignored. Example:
                // range 100–300 and a cutout at 50–150 clip to 100–150, so plating over 50 units
                // is subtracted.
                t_endCurveDist = Math.Min(Math.Max(t_endCurveDist, startCurveDistance), endCurveDistance);

                if (t_endCurveDist > t_curveDist + 0.01)
                {
                    double tempArea;

                    CalcAreaOfPlating(panel, t_curveDist, t_endCurveDist, corrosionFraction, out tempArea);
                    totalArea -= tempArea;
                }
            }
            // Always returns true; failed plate lookups surface as exceptions from
            // GetNetPlateThickness.
            return true;
        }

        /// <summary>
        /// The governing length is the stiffener's web distance, or the standard longitudinal span,
        /// reduced to the spacing of a transverse stiffener covering the whole range; the range
        /// counts as longitudinally stiffened when that length is at least its width. Example:
        /// unset web distance, standard span 3000, covering transverse spacing 800 and a range 700
        /// wide give 800 ≥ 700, so true.
        /// </summary>
        public static bool IsLongitudinalStiffening(MStiffener stiffener, double startCurveDistance, double endCurveDistance)
        {
            MPanel panel = stiffener.Panel;
            MTransverseStiffener transverseBetween = null;
            // If several transverse stiffeners cover the range, the last one in the list is used.
            foreach (MTransverseStiffener trvStiffener in panel.TransverseStiffeners)
            {
                if (trvStiffener.CurveDistance - MConst.TOLERANCE <= startCurveDistance &&
                    trvStiffener.getEndCurveDistance() + MConst.TOLERANCE >= endCurveDistance)
                {
                    transverseBetween = trvStiffener;
                }
            }
            double width = stiffener.WebDist;
            if (width < MConst.TOLERANCE)
            {
                width = panel.CrossSection.StdLongSpan;
            }
            if (width < MConst.TOLERANCE)
            {
                throw new Exception("The web distance for stiffener and standard longitudinal span for cross section is not set.");
            }
            // Unset spacings throw here instead of logging to an error list.
            if (transverseBetween != null)
            {
                if (transverseBetween.Spacing > MConst.TOLERANCE)
                {
                    width = Math.Min(width, transverseBetween.Spacing);
                }
                else if (panel.CrossSection.StdTrvSpacing > MConst.TOLERANCE)
                {
                    width = Math.Min(width, panel.CrossSection.StdTrvSpacing);
                }
                else
                {
                    throw new Exception("The spacing for transverse stiffener and standard transverse spacing for cross section is not set.");
                }
            }
            double panelWidth = endCurveDistance - startCurveDistance;
            if (width >= panelWidth)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calculate the area of panel (plate and stiffeners not on cl) that is within a geometric box, given extents of the box in Y and Z.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="ignoreStiffenersOnCL"></param>
        /// <param name="minY"></param>
        /// <param name="maxY"></param>
        /// <param name="minZ"></param>
        /// <param name="maxZ"></param>
        /// <param name="corrosionFraction"></param>
        /// <param name="totalArea"></param>
        /// <param name="errorList"></param>
        /// <param name="includeBorderY"></param>
        /// <param name="includeBorderZ"></param>
        /// <returns></returns>
        public static bool AreaInBox(MPanel panel, bool ignoreStiffenersOnCL, double minY, double maxY, double minZ, double maxZ, double corrosionFraction, out double totalArea, RuleErrorList errorList, bool includeBorderY, bool includeBorderZ)
        {
            // Walks the panel from curve distance 0 in pieces cut at each box crossing; a piece
            // counts as inside when its midpoint is. Example: crossings at 2000 and 5000 on a 6000
            // long panel give pieces 0–2000, 2000–5000 and 5000–6000.
            totalArea = 0.0;
            double startBucklingPanel = 0.0;
            bool calculate = true;
            while (calculate)
            {
                double endBucklingPanelIntact;
                // Each search starts just past the previous crossing; when none remains, the last
                // piece runs to the panel end node and the loop stops after it.
                if (!GetNextIntersectionWithBox(panel, minY, maxY, minZ, maxZ, startBucklingPanel + MConst.TOLERANCE, out endBucklingPanelIntact, errorList))
                {
                    endBucklingPanelIntact = panel.CurveDistanceForNode(panel.EndNode);
                    calculate = false;
                }

                MPoint p = new MPoint();
                panel.curNewPoint((endBucklingPanelIntact + startBucklingPanel) / 2.0, ref p);
                if (PointIsInsideBox(p, minY, maxY, minZ, maxZ, includeBorderY, includeBorderZ))
                {
                    double t_temparea;
                    CalculateNetPlateArea(panel, startBucklingPanel, endBucklingPanelIntact, corrosionFraction, out t_temparea);
                    totalArea = totalArea + t_temparea;

                    // Inside pieces also add the hull-girder area of each non-buckling stiffener
                    // positioned in [start, end), so a stiffener on a crossing is counted in the
                    // piece it starts. With ignoreStiffenersOnCL, stiffeners whose Y is at or
                    // below tolerance are left out.
                    foreach (MStiffener stiffener in panel.Stiffeners)
                    {
                        if (!stiffener.IsBucklingStiffener)
                        {
                            if (stiffener.CurveDistance >= startBucklingPanel && stiffener.CurveDistance < endBucklingPanelIntact)
                            {
                                if (!(ignoreStiffenersOnCL && stiffener.Position.Y <= MConst.TOLERANCE))
                                {
                                    HgStiffener stiff = stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
                                    if (stiff != null)
                                    {
                                        totalArea += stiff.Area;
                                    }
                                }
                            }
                        }
                    }
                }
                if (calculate)
                {
                    startBucklingPanel = endBucklingPanelIntact;
                }
            }
            return true;
        }

        /// <summary>
        /// True for a top-side segment with undefined second level whose higher node by Z also
        /// joins a deck segment with undefined second level; with equal Z the end node is used.
        /// </summary>
        public static bool IsTopSideBottomConnectedToDeck(MSegment segment)
        {
            if (segment.Level1Position == MEnumLevel1.TOPSIDE && segment.Level2Position == MEnumLevel2.Undefined)
            {
                MNode otherNode = null;
                if (segment.StartNode.Z > segment.EndNode.Z)
                {
                    otherNode = segment.StartNode;
                }
                else
                {
                    otherNode = segment.EndNode;
                }
                foreach (MSegment conSeg in otherNode.Segments)
                {
                    if (conSeg.Level1Position == MEnumLevel1.deck && conSeg.Level2Position == MEnumLevel2.Undefined)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first transverse stiffener whose start and end, by curve length, lie either
        /// side of the range midpoint, and returns its spacing, or the standard transverse spacing
        /// when unset. Example: range 1000–1600 has midpoint 1300, so one spanning 900–2000
        /// qualifies. With no match or a null panel, spacing stays double.MaxValue and the result
        /// is false.
        /// </summary>
        public static bool HasTransverseStiffenerBetween(MPanel panel, double startCurveDist, double endCurveDist, out double spacing)
        {
            spacing = double.MaxValue;
            if (panel == null)
            {
                return false;
            }
            double middleCurveDist = (startCurveDist + endCurveDist) / 2.0;
            foreach (MTransverseStiffener trv in panel.TransverseStiffeners.Where((MTransverseStiffener trvStiffener) => panel.curLen(trvStiffener.StartPoint) < middleCurveDist && panel.curLen(trvStiffener.EndPoint) > middleCurveDist))
            {
                spacing = trv.Spacing;
                if (spacing <= MConst.TOLERANCE)
                {
                    spacing = trv.Panel.CrossSection.StdTrvSpacing;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only ever shortens: the end moves to the next box crossing when it lies after start plus
        /// tolerance and before the current end. A crossing at or before the start is logged as an
        /// error, and no crossing leaves both ref values unchanged.
        /// </summary>
        private static void DamageOnBucklingPanel(MPanel panel, double minY, double maxY, double minZ, double maxZ, double startBucklingPanel, ref double endBucklingPanel, RuleErrorList errorList, ref CSRHNodeType endNodeIsSoft)
        {
            if (GetNextIntersectionWithBox(panel, minY, maxY, minZ, maxZ, startBucklingPanel + MConst.TOLERANCE, out double intersectionCurveDist, errorList))
            {
                if (intersectionCurveDist > startBucklingPanel + MConst.TOLERANCE)
                {
                    if (intersectionCurveDist < endBucklingPanel)
                    {
                        endBucklingPanel = intersectionCurveDist;
                        endNodeIsSoft = CSRHNodeType.SoftNodeDamage;
                    }
                }
                else
                {
                    errorList.AddError("Found intersection with damage box that is less than startBucklingPanel.", "");
                }
            }
        }

        /// <summary>
        /// Builds the damage box as a closed four-segment panel with corners (maxY,maxZ),
        /// (maxY,minZ), (minY,minZ), (minY,maxZ), then asks the panel for its intersection with it
        /// from startCurveDistance. Result 1 yields the crossing's curve distance, −1 logs an
        /// error, and any other result means no crossing; both non-1 cases return false with 0.0.
        /// </summary>
        private static bool GetNextIntersectionWithBox(MPanel panel, double minY, double maxY, double minZ, double maxZ, double startCurveDistance, out double intersectionCurveDistance, RuleErrorList errorList)
        {

            MNode mN1 = new MNode(maxY, maxZ);
            MNode mN2 = new MNode(maxY, minZ);
            MNode mN3 = new MNode(minY, minZ);
            MNode mN4 = new MNode(minY, maxZ);

            MPanel index = new MPanel("Box");
            _ = new MSegment(index, mN1, mN2, MEnumForm.Straight, 0.0, MEnumRotationDirection.NoRotation);
            _ = new MSegment(index, mN2, mN3, MEnumForm.Straight, 0.0, MEnumRotationDirection.NoRotation);
            _ = new MSegment(index, mN3, mN4, MEnumForm.Straight, 0.0, MEnumRotationDirection.NoRotation);
            _ = new MSegment(index, mN4, mN1, MEnumForm.Straight, 0.0, MEnumRotationDirection.NoRotation);
            int index1 = 0;
            int iBest = -1;
            int pos = 0;
            // iBest becomes the position of the first segment in list order whose curve distance
            // does not exceed the start, and stays −1 if none does.
            foreach (MSegment t_segment in panel.Segments)
            {
                if (startCurveDistance >= t_segment.CurveDistance)
                {
                    iBest = pos;
                    break;
                }
                pos++;
            }

            // The point at the search start and the index values are handed to Intersection by
            // ref.
            MPoint t_pstart = new MPoint();
            panel.curNewPoint(startCurveDistance, ref t_pstart);

            int ipos = -1;
            double inectionPointInBetween = startCurveDistance;
            double curveDist = 0;
            int outResult = panel.Intersection(index1, index, ref t_pstart, ref iBest, ref ipos, ref inectionPointInBetween, ref curveDist);
            if (outResult == 1)
            {
                intersectionCurveDistance = inectionPointInBetween;
                return true;
            }
            if (outResult == -1)
            {
                errorList.AddError("Failed finding intersection between damage area and cross section structure.", "");
                intersectionCurveDistance = 0.0;
                return false;
            }
            intersectionCurveDistance = 0.0;
            return false;
        }

        /// <summary>
        /// Each axis is tested either inclusively, widened by tolerance, or strictly, narrowed by
        /// tolerance. Example with minY 0 and maxY 10: a point at Y 0 passes when includeBorderY is
        /// set and fails otherwise.
        /// </summary>
        private static bool PointIsInsideBox(MPoint point, double minY, double maxY, double minZ, double maxZ, bool includeBorderY, bool includeBorderZ)
        {
            if (includeBorderY && includeBorderZ)
            {
                return (point.Y >= minY - MConst.TOLERANCE && point.Y <= maxY + MConst.TOLERANCE) && (point.Z >= minZ - MConst.TOLERANCE && point.Z <= maxZ + MConst.TOLERANCE);
            }
            else if (includeBorderY && !includeBorderZ)
            {
                return (point.Y >= minY - MConst.TOLERANCE && point.Y <= maxY + MConst.TOLERANCE) && (point.Z > minZ + MConst.TOLERANCE && point.Z < maxZ - MConst.TOLERANCE);
            }
            else if (!includeBorderY && includeBorderZ)
            {
                return (point.Y > minY + MConst.TOLERANCE && point.Y < maxY - MConst.TOLERANCE) && (point.Z >= minZ - MConst.TOLERANCE && point.Z <= maxZ + MConst.TOLERANCE);
            }
            return (point.Y > minY + MConst.TOLERANCE && point.Y < maxY - MConst.TOLERANCE) && (point.Z > minZ + MConst.TOLERANCE && point.Z < maxZ - MConst.TOLERANCE);
        }

        /// <summary>
        /// Both results are hard unless the section is symmetric and one node has Y below tolerance
        /// while the other is above it. That node is marked SoftNodeOnCLonSymmetricCS, but the mark
        /// is kept only when it has a single segment and the panel's angle there lies within half
        /// the limit of 0 or 180 degrees; every other path reaches the reset at the end. Example:
        /// with limit 30, angles under 15 from either direction keep the mark and 90 resets it.
        /// </summary>
        private static void AreEndNodesSoftDueToSymmetricCrossSection(MPanel panel, double angleHardCornerLimit, MNode startNode, MNode endNode, out CSRHNodeType startNodeIsSoft, out CSRHNodeType endNodeIsSoft)
        {
            startNodeIsSoft = CSRHNodeType.HardNode;
            endNodeIsSoft = CSRHNodeType.HardNode;
            if (panel.CrossSection.IsSymmetric && (startNode.Y < MConst.TOLERANCE && endNode.Y > MConst.TOLERANCE ||
                 endNode.Y < MConst.TOLERANCE && startNode.Y > MConst.TOLERANCE))
            {
                MNode node = null;
                if (startNode.Y < MConst.TOLERANCE)
                {
                    node = startNode;
                    startNodeIsSoft = CSRHNodeType.SoftNodeOnCLonSymmetricCS;
                }
                else if (endNode.Y < MConst.TOLERANCE)
                {
                    node = endNode;
                    endNodeIsSoft = CSRHNodeType.SoftNodeOnCLonSymmetricCS;
                }
                // node is never null here, since the guard above makes one of the two branches
                // match.
                if (node.Segments.GetItemsInContainer() == 1)
                {
                    // The panel angle at the node is converted from radians to degrees and
                    // normalised by MUtil.uniqueAngle before the comparison.
                    double uniqueAngle = MUtil.uniqueAngle(MEnumAngMode.DEGREES, Convert.ToDouble(panel.curAngle(node) / Math.PI * 180.0));
                    if (Math.Abs(uniqueAngle) < angleHardCornerLimit / 2.0 || Math.Abs(uniqueAngle - 180.0) < angleHardCornerLimit / 2.0)
                    {
                        return;
                    }
                }
            }
            startNodeIsSoft = CSRHNodeType.HardNode;
            endNodeIsSoft = CSRHNodeType.HardNode;
        }

        /// <summary>
        /// True when the node joins a deck segment with undefined second level, or a top-side
        /// segment with undefined second level whose end points differ in Y by less than 10.0.
        /// </summary>
        private static bool IsHardNodeInVicinityOfUpperDeck(MNode node)
        {
            bool isHardNodeInVicinityOfUpperDeck = false;
            foreach (MSegment t_sp in node.Segments)
            {
                if (t_sp.Level1Position == MEnumLevel1.deck && t_sp.Level2Position == MEnumLevel2.Undefined)
                {
                    isHardNodeInVicinityOfUpperDeck = true;
                    break;
                }
                else if (t_sp.Level1Position == MEnumLevel1.TOPSIDE && t_sp.Level2Position == MEnumLevel2.Undefined && Math.Abs(t_sp.StartPoint.Y - t_sp.EndPoint.Y) < 10.0)
                {
                    isHardNodeInVicinityOfUpperDeck = true;
                    break;
                }
            }
            return isHardNodeInVicinityOfUpperDeck;
        }

        /// <summary>
        /// Sums net thickness times overlap length for each plate overlapping the range; the loop
        /// stops at the first plate starting at or past the range end, so it depends on the plates
        /// being in curve-distance order.
        /// </summary>
        private static void CalcAreaOfPlating(MPanel panel, double startCurveDistance, double endCurveDistance, double corrosionFraction, out double area)
        {
            area = 0.0;
            bool done = false;
            for (MPanelIterator<MPlate> iter = panel.Plates.InitIterator();
                 iter.Current() != null && !done; iter++)
            {
                MPlate temppanel = iter.Current();
                dynamic hgPlate = temppanel.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
                dynamic plateStart = hgPlate.MPlate.CurveDistance;
                dynamic plateEnd = hgPlate.MPlate.getEndCurveDistance();
                // A plate starting within tolerance of the range end ends the loop; one ending
                // within tolerance of the range start adds nothing.
                if (plateStart > endCurveDistance - MConst.TOLERANCE)
                {
                    done = true;
                }
                else if (plateEnd > startCurveDistance + MConst.TOLERANCE)
                {
                    dynamic sCurveDist = Math.Max(plateStart, startCurveDistance);
                    dynamic eCurveDist = Math.Min(plateEnd, endCurveDistance);
                    // The thickness is the smaller of the net thicknesses sampled 0.1 inside each
                    // end of the overlap. Example: overlap 100–400 samples at 100.1 and 399.9; net
                    // thicknesses 12 and 11 give 11 × 300 = 3300.
                    dynamic t_net = Math.Min(GetNetPlateThickness(temppanel, corrosionFraction, sCurveDist + 0.1), GetNetPlateThickness(temppanel, corrosionFraction, eCurveDist - 0.1));
                    area += t_net * (eCurveDist - sCurveDist);
                }
            }
        }

        /// <summary>
        /// StartCurveDistance and EndCurveDistance come from the same start and width as the
        /// points, so range-based steps such as SetZi agree with the element geometry.
        /// </summary>
        private static void SetStartAndEndPointOfElement(MPanel panel, MultiStepElement element, double curveDistStart, double elementWidth)
        {
            MPoint startPoint = new MPoint();
            MPoint endPoint = new MPoint();
            panel.curNewPoint(curveDistStart, ref startPoint);
            panel.curNewPoint(curveDistStart + elementWidth, ref endPoint);
            element.StartCurveDistance = curveDistStart;
            element.EndCurveDistance = curveDistStart + elementWidth;
            element.SetStartPoint(startPoint);
            element.SetEndPoint(endPoint);
        }

        /// <summary>
        /// z_i is the area-weighted vertical centroid of the element divided by 1000; non-buckling
        /// stiffeners add area times centroid Z, and height sums their area. Example: plating area
        /// 1000 at z 2000 and stiffener area 500 at z 5000 give (2,000,000 + 2,500,000) / 1500 =
        /// 3000, so z_i is 3.0.
        /// </summary>
        private static void SetZi(MultiStepElement element, double corrosionFraction)
        {

            double area_heightArea = 0.0;
            double area = 0.0;
            double height = 0.0;
            double area_heightStiff = 0.0;
            foreach (MPlate temppanel in element.Panel.Plates)
            {
                if (temppanel.CurveDistance + MConst.TOLERANCE < element.EndCurveDistance &&
                    temppanel.getEndCurveDistance() - MConst.TOLERANCE > element.StartCurveDistance)
                {
                    double startCurveDist = Math.Max(temppanel.CurveDistance, element.StartCurveDistance);
                    double endCurveDist = Math.Min(element.EndCurveDistance, temppanel.getEndCurveDistance());
                    // Each plate overlap is split again at segment boundaries, so every piece has
                    // one thickness and one segment shape for its centroid.
                    foreach (MSegment tempSegment in element.Panel.Segments)
                    {
                        if (tempSegment.CurveDistance + MConst.TOLERANCE < endCurveDist &&
                            tempSegment.getEndCurveDistance() - MConst.TOLERANCE > startCurveDist)
                        {
                            double segmentStart = Math.Max(startCurveDist, tempSegment.CurveDistance);
                            double segmentEnd = Math.Min(endCurveDist, tempSegment.getEndCurveDistance());
                            double centreOfGravity = CalculateCentreOfGravityPlatePiece(element, segmentStart, segmentEnd, tempSegment);
                            // Piece thickness is sampled at the piece midpoint, unlike
                            // CalcAreaOfPlating and the averaging methods, which take the smaller
                            // end value.
                            double segmentArea = (segmentEnd - segmentStart) * GetNetPlateThickness(temppanel, corrosionFraction, (segmentStart + segmentEnd) / 2.0);
                            area += segmentArea;
                            area_heightArea += segmentArea * centreOfGravity;
                        }
                    }
                }
            }
            foreach (HgStiffener stiffener in element.StiffenersOnElement)
            {
                if (!stiffener.MStiffener.IsBucklingStiffener)
                {
                    area_heightStiff += stiffener.Centroid.Z * stiffener.Area;
                    height += stiffener.Area;
                }
            }
            element.z_i = (area_heightArea + area_heightStiff) / (area + height);
            element.z_i = element.z_i / 1000.0;
        }

        /// <summary>
        /// Segments with |Radius| below 100/1000 are treated as straight and use the mean Z of the
        /// piece ends; others use the arc centroid.
        /// </summary>
        private static double CalculateCentreOfGravityPlatePiece(MultiStepElement element, double startCurveDistance,
            double endCurveDistance, MSegment segment)
        {
            double heightCoG = 0.0;
            double midPoint = (startCurveDistance + endCurveDistance) / 2.0;
            MPoint midPointOnCurve = new MPoint();
            element.Panel.curNewPoint(midPoint, ref midPointOnCurve);
            MPoint startPoint = new MPoint();
            MPoint endPoint = new MPoint();
            element.Panel.curNewPoint(startCurveDistance, ref startPoint);
            element.Panel.curNewPoint(endCurveDistance, ref endPoint);
            if (Math.Abs(segment.Radius) < 100.0 / 1000.0)
            {
                heightCoG = (startPoint.Z + endPoint.Z) / 2.0;
            }
            else
            {
                heightCoG = CalculateCentreOfGravityForCurvedElement(element, midPointOnCurve, segment, startCurveDistance, endCurveDistance, startPoint, endPoint);
            }
            return heightCoG;
        }

        /// <summary>
        /// Uses the centroid of a circular arc, which lies on the line from the arc midpoint to the
        /// chord midpoint at R(1 − sin α/α) from the arc midpoint, with α half the arc angle. k is
        /// that line's slope and k1 the Y step for that distance; the candidate nearer the chord
        /// midpoint lies between arc and chord and is returned. Example: R 1000 and length 1000
        /// give α 0.5 and a distance of about 1000 × (1 − 0.9589) ≈ 41.
        /// </summary>
        private static double CalculateCentreOfGravityForCurvedElement(MultiStepElement element, MPoint midPointOnCurve, MSegment segment, double startCurveDistance,
            double endCurveDistance, MPoint startPoint, MPoint endPoint)
        {

            double width = endCurveDistance - startCurveDistance;
            double radius = segment.Radius;
            double semiAngle = 0.5 * width / radius;
            double midPosY = midPointOnCurve.Y;
            double midPosZ = midPointOnCurve.Z;
            double averagePosY = (endPoint.Y + startPoint.Y) / 2.0;
            double averagePosZ = (endPoint.Z + startPoint.Z) / 2.0;
            double k = (averagePosZ - midPosZ) / (averagePosY - midPosY);
            double k1 = radius * (1.0 - Math.Sin(semiAngle) / semiAngle) / Math.Sqrt(1.0 + k * k);
            double posY1 = midPosY + k1;
            double posY2 = midPosY - k1;
            double posZ1 = midPosZ + k * k1;
            double posZ2 = midPosZ - k * k1;
            double dist1 = Math.Sqrt((posY1 - averagePosY) * (posY1 - averagePosY) + (posZ1 - averagePosZ) * (posZ1 - averagePosZ));
            double dist2 = Math.Sqrt((posY2 - averagePosY) * (posY2 - averagePosY) + (posZ2 - averagePosZ) * (posZ2 - averagePosZ));
            if (dist1 <= dist2)
            {
                return posZ1;
            }
            else
            {
                return posZ2;
            }
        }

        /// <summary>
        /// Area-weighted averages over the range: net thickness is total net area over range
        /// length, and R_eHp is the area-weighted yield stress. Example: 300 long at 10 thick with
        /// yield 315 and 200 long at 15 thick with yield 355 give areas 3000 each, thickness
        /// 6000/500 = 12 and R_eHp 335.
        /// </summary>
        private static void CalculateAveragePlateProperties(MPanel panel, double corrosionFraction, double startCurveDistance, double endCurveDistance, MultiStepElement element)
        {
            MPanelIterator<MPlate> t_iter = panel.Plates.InitIterator();
            bool done = false;
            double elementArea = 0.0;
            double netPlateTimesYield = 0.0;
            while (t_iter.Current() != null && !done)
            {
                MPlate temppanel = t_iter.Current();
                // The scan stops at the first plate starting beyond the range end, relying on
                // curve-distance order of the plates.
                if (temppanel.CurveDistance > endCurveDistance)
                {
                    done = true;
                    t_iter++;
                    continue;
                }
                if (temppanel.getEndCurveDistance() > startCurveDistance)
                {
                    double startCurveDist = Math.Max(temppanel.CurveDistance, startCurveDistance);
                    double endCurveDist = Math.Min(temppanel.getEndCurveDistance(), endCurveDistance);
                    // As in CalcAreaOfPlating, each overlap uses the smaller of the net
                    // thicknesses sampled 0.1 inside its ends.
                    double t_net = Math.Min(GetNetPlateThickness(temppanel, corrosionFraction, startCurveDist + 0.1), GetNetPlateThickness(temppanel, corrosionFraction, endCurveDist - 0.1));
                    double area = (endCurveDist - startCurveDist) * t_net;
                    elementArea += area;
                    netPlateTimesYield += (area * temppanel.Material.SigmaF);
                }
                t_iter++;
            }
            element.NetPlateThickness = elementArea / (endCurveDistance - startCurveDistance);
            element.R_eHp = netPlateTimesYield / elementArea;
        }

        /// <summary>
        /// Same plate walk as CalculateAveragePlateProperties, but each net area is weighted by
        /// that plate's bending efficiency, and non-buckling stiffeners add their own efficiency
        /// weighted by their area.
        /// </summary>
        private static double CalculateAverageBendingEfficiency(MPanel panel, double corrosionFraction, double startCurveDistance, double endCurveDistance, List<HgStiffener> stiffenersOnElement)
        {
            MPanelIterator<MPlate> t_iter = panel.Plates.InitIterator();
            bool done = false;
            double elementArea = 0.0;
            double netPlateTimesBendEff = 0.0;
            while (t_iter.Current() != null && !done)
            {
                MPlate temppanel = t_iter.Current();
                if (temppanel.CurveDistance > endCurveDistance)
                {
                    done = true;
                    t_iter++;
                    continue;
                }
                if (temppanel.getEndCurveDistance() > startCurveDistance)
                {
                    double startCurveDist = Math.Max(temppanel.CurveDistance, startCurveDistance);
                    double endCurveDist = Math.Min(temppanel.getEndCurveDistance(), endCurveDistance);
                    double t_net = Math.Min(GetNetPlateThickness(temppanel, corrosionFraction, startCurveDist + 0.1), GetNetPlateThickness(temppanel, corrosionFraction, endCurveDist - 0.1));
                    double area = (endCurveDist - startCurveDist) * t_net;
                    elementArea += area;
                    netPlateTimesBendEff += (area * temppanel.BendingEfficiency);
                }
                t_iter++;
            }
            foreach (HgStiffener stiffener in stiffenersOnElement)
            {
                if (!stiffener.MStiffener.IsBucklingStiffener)
                {
                    netPlateTimesBendEff += stiffener.GetBendingEfficiency() * stiffener.Area;
                    elementArea += stiffener.Area;
                }
            }
            return netPlateTimesBendEff / elementArea;
        }

        /// <summary>
        /// Returns net thickness at a curve distance from the plate's hull-girder object; a missing
        /// object or point throws rather than returning a default, so every plate in the ranges
        /// above needs one.
        /// </summary>
        private static double GetNetPlateThickness(MPlate mPlate, double corrosionFraction, double curveDistance)
        {
            dynamic hgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc);
            if (hgPlate != null)
            {
                MPoint p = new MPoint();
                mPlate.Panel.curNewPoint(curveDistance, ref p);
                if (p != null)
                {
                    return hgPlate.Get_t_net(corrosionFraction, p);
                }
                throw new Exception("Did not find point on plate");
            }
            throw new Exception("Did not find hgPlate");
        }

        /// <summary>
        /// Net dimensions take corrosionFraction as a percentage of each corrosion addition.
        /// Flatbars and angles lose half the applied flange addition from the height; other
        /// profiles take height minus flange thickness plus half of it. Example: flange addition 2
        /// at fraction 50 applies 1, so a flatbar 200 high gives hw_net50 199.5. Without an
        /// analysis object nothing is set.
        /// </summary>
        private static void SetStiffenerDimensions(MStiffener stiffener, double corrosionFraction, MultiStepElement element)
        {
            HgStiffener stiff = stiffener.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgStiffener;
            if (stiff != null)
            {

                double appliedCaForFlange = (stiff.CorrosionAdditionFlange * corrosionFraction) / 100.0;
                if (stiffener.Properties.StiffenerGroup == MEnumStiffenerGroup.Flatbar || stiffener.Properties.StiffenerGroup == MEnumStiffenerGroup.Angle)
                {
                    element.hw_net50 = stiffener.Properties.h - 0.5 * appliedCaForFlange;
                }
                else
                {
                    element.hw_net50 = stiffener.Properties.h - stiffener.Properties.tf + 0.5 * appliedCaForFlange;
                }
                double appliedCaForWeb = (stiff.CorrosionAdditionWeb * corrosionFraction) / 100.0;
                element.tw_net50 = stiffener.Properties.tw - appliedCaForWeb;
                // Flange breadth and thickness are kept only for profiles other than flatbars and
                // angles, which get zero; the breadth is reduced by the applied web addition.
                if (stiffener.Properties.StiffenerGroup != MEnumStiffenerGroup.Angle && stiffener.Properties.StiffenerGroup != MEnumStiffenerGroup.Flatbar)
                {
                    element.bf_net50 = stiffener.Properties.bf - appliedCaForWeb;
                    element.tf_net50 = stiffener.Properties.tf - appliedCaForFlange;
                }
                else
                {
                    element.bf_net50 = 0.0;
                    element.tf_net50 = 0.0;
                }

            }
        }

        /// <summary>
        /// Decides where a stiffened plate element ends before a stiffener element when a curved
        /// special segment may be open. Without one it ends where the stiffener's element begins,
        /// the stiffener curve distance minus the width before. If the special segment starts after
        /// that point less minimumElementWidth, the end stays there and the special start moves
        /// past the stiffener; otherwise the plate element ends at the special start and a special
        /// hard corner element runs up to the special end or the stiffener element start, whichever
        /// comes first.
        /// </summary>
        public static void CalculateCurveDistanceToEndOfStiffenedPlateElement(double endPreviousElement, double stiffenerCurveDistance,
            double stiffenerWidthBefore, double stiffenerWidthAfter, double minimumElementWidth, bool isSpecialSegmentStarted,
            double startSpecialSegment, double endSpecialSegment, out double updatedStartSpecialSegment, out double endStiffenedPlateElement, out double endSpecialHardCornerElement)
        {
            // Defaults: the special hard corner element ends at the previous end, giving zero
            // length, and the special start is unchanged.
            endSpecialHardCornerElement = endPreviousElement;
            updatedStartSpecialSegment = startSpecialSegment;
            if (!isSpecialSegmentStarted)
            {
                endStiffenedPlateElement = stiffenerCurveDistance - stiffenerWidthBefore;
            }
            else if (startSpecialSegment > stiffenerCurveDistance - stiffenerWidthBefore - minimumElementWidth)
            {
                // Example: stiffener at 1000 with 300 before and after, minimum 100, special start
                // 650: 650 > 600, so the plate element ends at 700 and the special start moves to
                // 1300. With special start 400 the plate element ends at 400 instead.
                updatedStartSpecialSegment = stiffenerCurveDistance + stiffenerWidthAfter;
                endStiffenedPlateElement = stiffenerCurveDistance - stiffenerWidthBefore;
            }
            else
            {
                endStiffenedPlateElement = startSpecialSegment;
                endSpecialHardCornerElement = Math.Min(endSpecialSegment, stiffenerCurveDistance - stiffenerWidthBefore);
            }
        }

        /// <summary>
        /// A stiffener element is mirrored only when it sits on the start or end node of the
        /// capacity model and that node is SoftNodeOnCLonSymmetricCS; a match on the start position
        /// decides alone, without checking the end.
        /// </summary>
        public static bool IsStiffenerElementMirroredAboutCL(FromToCorners fromToCorners, double stiffenerCurveDistance)
        {
            if (Math.Abs(stiffenerCurveDistance - fromToCorners.CurveDistanceStartNode) <= MConst.TOLERANCE)
            {
                return fromToCorners.StartNodeType == CSRHNodeType.SoftNodeOnCLonSymmetricCS;
            }
            return Math.Abs(stiffenerCurveDistance - fromToCorners.CurveDistanceEndNode) <= MConst.TOLERANCE && fromToCorners.EndNodeType == CSRHNodeType.SoftNodeOnCLonSymmetricCS;
        }

        /// <summary>
        /// The element around a stiffener takes half of each neighbouring breadth that is
        /// longitudinally stiffened; if only one side is, its half breadth is used both ways, and
        /// if neither is, both widths are zero. Example: both stiffened with breadths 600 and 800
        /// give 300 before and 400 after.
        /// </summary>
        public static void CalculateStiffenerElementExtents(MStiffener theStiffener, double currentBreadth, double nextBreadth, bool isCurrentLongStiffened, bool isNextLongStiffened, double startRestriction, double endRestriction, out double widthBefore, out double widthAfter)
        {
            double curveDistStiffener = theStiffener.CurveDistance;
            if (isCurrentLongStiffened)
            {
                if (isNextLongStiffened)
                {
                    widthBefore = currentBreadth / 2.0;
                    widthAfter = nextBreadth / 2.0;
                }
                else
                {
                    widthBefore = currentBreadth / 2.0;
                    widthAfter = currentBreadth / 2.0;
                }
            }
            else if (isNextLongStiffened)
            {
                widthBefore = nextBreadth / 2.0;
                widthAfter = nextBreadth / 2.0;
            }
            else
            {
                widthBefore = 0.0;
                widthAfter = 0.0;
            }

            // When a curved sheer or bilge segment overlaps the element and both sides are
            // stiffened, a breadth more than twice the other is replaced by half the smaller one
            // on both sides. Example: 2000 and 800 give 400 each, while 600 and 800 stay at 300
            // and 400.
            bool hasCurvedSegmentNearby = false;
            foreach (MSegment segment in theStiffener.Panel.Segments)
            {
                if (segment.Level1Position == MEnumLevel1.SHEER || segment.Level1Position == MEnumLevel1.BILGE)
                {
                    if (Math.Abs(segment.Radius) > MConst.TOLERANCE && segment.CurveDistance < curveDistStiffener + widthAfter - MConst.TOLERANCE && segment.getEndCurveDistance() > curveDistStiffener - widthBefore + MConst.TOLERANCE)
                    {
                        hasCurvedSegmentNearby = true;
                    }
                }
            }
            if (hasCurvedSegmentNearby && isCurrentLongStiffened && isNextLongStiffened)
            {
                if (currentBreadth > 2.0 * nextBreadth)
                {
                    widthBefore = nextBreadth / 2.0;
                    widthAfter = nextBreadth / 2.0;
                }
                else if (2.0 * currentBreadth < nextBreadth)
                {
                    widthBefore = currentBreadth / 2.0;
                    widthAfter = currentBreadth / 2.0;
                }
            }
            // Finally each width is cut back so the element stops at the restriction ends.
            // Example: a stiffener at 1000 with 300 before and a start restriction at 800 gives a
            // width before of 200.
            if (curveDistStiffener >= startRestriction && curveDistStiffener - widthBefore < startRestriction)
            {
                widthBefore = curveDistStiffener - startRestriction;
            }
            if (curveDistStiffener <= endRestriction && curveDistStiffener + widthAfter > endRestriction)
            {
                widthAfter = endRestriction - curveDistStiffener;
            }
        }

        /// <summary>
        /// Fills FromToCorners for one buckling panel between CurveDistanceStartNode and
        /// CurveDistanceEndNode: the abutment plates at both ends, the segment index range and any
        /// curved sheer or bilge stretch, stiffener counts over the block and over the restriction,
        /// the stiffeners on each hard corner, and the upper-deck vicinity flags.
        /// </summary>
        public static void GetAdditionalInfoForBucklingPanel(MPanel panel, FromToCorners fromToCorners, double angleHardCornerLimit, double hardCornerExtentFactor, double corrosionFraction)
        {
            int i = 0;
            MPlate temppanel = null;
            double blockCurveDistStart = fromToCorners.CurveDistanceStartNode;
            double blockCurveDistEnd = fromToCorners.CurveDistanceEndNode;
            // The start plate is the one covering the block start plus half its thickness; the end
            // search resumes from the same index, so the end plate never comes earlier in the list
            // than the start plate.
            for (; i < panel.Plates.Count; i++)
            {
                temppanel = panel.Plates[i];
                double curveDistStart2 = temppanel.GetCurveDistanceAt(temppanel.StartPoint);
                double curveDistEnd2 = temppanel.GetCurveDistanceAt(temppanel.EndPoint);
                double tempH2 = temppanel.Thickness / 2.0;
                if (curveDistStart2 - MConst.TOLERANCE <= blockCurveDistStart + tempH2 && curveDistEnd2 + MConst.TOLERANCE > blockCurveDistStart + tempH2)
                {
                    fromToCorners.StartNodePlate = temppanel;
                    break;
                }
            }
            for (; i < panel.Plates.Count; i++)
            {
                temppanel = panel.Plates[i];
                double curveDistStart3 = temppanel.GetCurveDistanceAt(temppanel.StartPoint);
                double curveDistEnd3 = temppanel.GetCurveDistanceAt(temppanel.EndPoint);
                double tempH3 = temppanel.Thickness / 2.0;
                if (curveDistStart3 - MConst.TOLERANCE <= blockCurveDistEnd - tempH3 && curveDistEnd3 + MConst.TOLERANCE > blockCurveDistEnd - tempH3)
                {
                    fromToCorners.EndNodePlate = temppanel;
                    break;
                }
            }
            // If no plate covers the end test point, the last plate visited is used; with no
            // plates this stays null.
            if (fromToCorners.EndNodePlate == null)
            {
                fromToCorners.EndNodePlate = temppanel;
            }

            bool hasYHardPar = false;
            bool hasYBPSPart = false;
            int totalSegmentsNumber = panel.Segments.Count;
            // IndexSegmentStartNode becomes the first segment index whose start lies inside the
            // block, and stays int.MaxValue if none does.
            fromToCorners.IndexSegmentStartNode = int.MaxValue;
            // The loop stops at the first segment starting at or past the block end, so
            // IndexSegmentEndNode is the last segment starting before it. Curved sheer or bilge
            // segments with undefined second level widen one special stretch from the first one's
            // start to the last one's end.
            for (i = 0; (i < totalSegmentsNumber) && (panel.Segments[i].CurveDistance < blockCurveDistEnd - MConst.TOLERANCE); i++)
            {
                if (panel.Segments[i].CurveDistance > blockCurveDistStart - MConst.TOLERANCE)
                {
                    fromToCorners.IndexSegmentStartNode = Math.Min(i, fromToCorners.IndexSegmentStartNode);
                    MSegment segment = panel.Segments[i];
                    if (!hasYHardPar)
                    {
                        if (segment.Level1Position == MEnumLevel1.SHEER || segment.Level1Position == MEnumLevel1.BILGE)
                        {
                            if (segment.Level2Position == MEnumLevel2.Undefined && segment.Radius > MConst.TOLERANCE)
                            {
                                if (!hasYBPSPart)
                                {
                                    fromToCorners.SpecialSegmentStartCurveDistance = segment.CurveDistance;
                                    fromToCorners.SpecialSegmentEndCurveDistance = segment.getEndCurveDistance();
                                    fromToCorners.IsSpecialSegmentBetween = true;
                                    fromToCorners.SpecialSegmentType = segment.Level1Position;
                                    hasYBPSPart = true;
                                }
                                else
                                {
                                    fromToCorners.SpecialSegmentEndCurveDistance = segment.getEndCurveDistance();
                                }
                            }
                        }
                    }
                }
            }
            fromToCorners.IndexSegmentEndNode = i - 1;
            int nStiffeners = 0;
            int firstStiffener = -1;
            int iCount = -1;
            double restrictionStart = fromToCorners.StartRestriction;
            double restrictionEnd = fromToCorners.EndRestriction;
            // Only hard end nodes get hard corner widths; other node types use zero, so no
            // stiffener is held back there. A hard start without a start plate throws.
            bool startNode = fromToCorners.StartNodeType == CSRHNodeType.HardNode;
            bool endNode = fromToCorners.EndNodeType == CSRHNodeType.HardNode;
            if (startNode && fromToCorners.StartNodePlate == null)
            {
                throw new Exception("Panel: " + panel.Name + ", Failed generating capacity models. Please check the panel.");
            }
            double width = (startNode ? GetHardCornerElementWidth(fromToCorners, isFirstHardCorner: true, hardCornerExtentFactor, corrosionFraction) : 0.0);
            double width2 = (endNode ? GetHardCornerElementWidth(fromToCorners, isFirstHardCorner: false, hardCornerExtentFactor, corrosionFraction) : 0.0);
            // First count over the whole block: stiffeners closer than half a hard corner width to
            // a hard end are left out. Example: width 60 at a start of 1000 excludes a stiffener
            // at 1020 but counts one at 1040; the stored index is the position in panel stiffener
            // order.
            foreach (MStiffener stiffener in panel.Stiffeners)
            {
                if (stiffener.CurveDistance > blockCurveDistEnd)
                {
                    break;
                }
                iCount++;
                if (stiffener.CurveDistance >= blockCurveDistStart && stiffener.CurveDistance <= blockCurveDistEnd)
                {
                    if (startNode && stiffener.CurveDistance - blockCurveDistStart < width / 2.0)
                    {
                        continue;
                    }
                    if (endNode && blockCurveDistEnd - stiffener.CurveDistance < width2 / 2.0)
                    {
                        continue;
                    }
                    if (firstStiffener < 0)
                    {
                        firstStiffener = iCount;
                    }
                    nStiffeners++;
                }
            }
            // These record the values counted over the block extents.
            fromToCorners.IndexFirstStiffener = firstStiffener;
            fromToCorners.NStiffeners = nStiffeners;
            // Second count over the restriction: stiffeners at a damaged start or end are skipped,
            // and those within half a hard corner width of a hard end go to the corner lists
            // instead of being counted.
            List<MStiffener> tempArray1 = new List<MStiffener>();
            List<MStiffener> tempArray2 = new List<MStiffener>();
            iCount = -1;
            firstStiffener = -1;
            nStiffeners = 0;
            foreach (MStiffener stiffener in panel.Stiffeners)
            {
                if (stiffener.CurveDistance > restrictionEnd)
                {
                    break;
                }
                iCount++;
                if (fromToCorners.IsStartOfRestrictionDamage && stiffener.CurveDistance <= restrictionStart + MConst.TOLERANCE)
                {
                    continue; // stiffener is damaged
                }
                if (fromToCorners.IsEndOfRestrictionDamage && stiffener.CurveDistance >= restrictionEnd - MConst.TOLERANCE)
                { 
                    continue; // stiffener is damaged
                }
                if (stiffener.CurveDistance >= restrictionStart && stiffener.CurveDistance <= restrictionEnd)
                {
                    // The start hard corner list fills only until the first stiffener is counted;
                    // after that only the end corner test applies. Distances here are measured
                    // from the restriction ends, not the block ends.
                    if (firstStiffener < 0)
                    {
                        if (startNode && stiffener.CurveDistance - restrictionStart < width / 2.0)
                        {
                            tempArray1.Add(stiffener);
                        }
                        else if (endNode && restrictionEnd - stiffener.CurveDistance < width2 / 2.0)
                        {
                            tempArray2.Add(stiffener);
                        }
                        else
                        {
                            firstStiffener = iCount;
                            nStiffeners++;
                        }
                    }
                    else if (endNode && restrictionEnd - stiffener.CurveDistance < width2 / 2.0)
                    {
                        tempArray2.Add(stiffener);
                    }
                    else
                    {
                        nStiffeners++;
                    }
                }
            }
            // The corner lists and restriction counts are stored for element building; the
            // restriction index is −1 when nothing was counted.
            fromToCorners.StiffenersOnStartHardCorner = tempArray1;
            fromToCorners.StiffenersOnEndHardCorner = tempArray2;
            fromToCorners.IndexFirstStiffenerRestriction = firstStiffener;
            fromToCorners.NStiffenersRestriction = nStiffeners;
            // Upper-deck vicinity is evaluated only for hard nodes; every other node type gets
            // false.
            if (fromToCorners.StartNodeType == CSRHNodeType.HardNode)
            {
                fromToCorners.IsStartNodeInVicinity = IsHardNodeInVicinityOfUpperDeck(fromToCorners.StartNode);
            }
            else
            {
                fromToCorners.IsStartNodeInVicinity = false;
            }
            if (fromToCorners.EndNodeType == CSRHNodeType.HardNode)
            {
                fromToCorners.IsEndNodeInVicinity = IsHardNodeInVicinityOfUpperDeck(fromToCorners.EndNode);
            }
            else
            {
                fromToCorners.IsEndNodeInVicinity = false;
            }
        }
    }
}
