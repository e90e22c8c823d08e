/*
 * Builds a vertically corrugated transverse bulkhead inside a cross-section part from an X
 * position, upper and lower stool dimensions and corrugation dimensions. Creation validates the
 * input, creates the bulkhead object and its stool-top, stool-inner-bottom and corrugation panels,
 * lays out each panel's UV nodes as expressions tied to the bulkhead's parameter names, creates
 * limits, then builds geometry and selects the result. The upper and lower stool routines each
 * anchor their nodes to a reference point computed on a named surface type. Regeneration clears
 * the existing limits, nodes and geometry concepts and reruns the same node and limit steps, so
 * both paths share SetNodes and the same validation rules.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands;

/// <summary>
/// Holds only static members and no fields, so each call works solely on the bulkhead and part
/// passed to it.
/// </summary>
public class CreateVerticallyCorrugatedTransverseBulkheadCommand
{
    /// <summary>
    /// Runs validation, creates and fills the bulkhead inside an InitializationScope, then builds
    /// geometry, selects it, records an undo action and starts a "Geometry" data-flow update, in
    /// that order.
    /// </summary>
    public static void CreateVerticallyCorrugatedTransverseBulkhead(CrossSectionPart part, LengthParameter xPosition,
        VerticalCorrugationParameters vCorrParams, BulkheadStoolParameters upperStoolParams, BulkheadStoolParameters lowerStoolParams)
    {
        // Validation runs before anything is created, so rejected input throws and leaves the part
        // without a new bulkhead.
        InputValidation(xPosition, lowerStoolParams, upperStoolParams, vCorrParams, part);
        VerticallyCorrugatedTransverseBulkhead3D bulkhead;
        using (new InitializationScope())
        {
            // The count is read before creation; for a part named P1 with two existing bulkheads
            // the creation name is "P1_VertCorrTransBulk2".
            int numBulkheads = part.VerticallyCorrugatedTransverseBulkheads.Count;
            string name = part.Name + "_" + "VertCorrTransBulk" + numBulkheads;
            bulkhead = part.CreateVerticallyCorrugatedTransverseBulkhead(name);
            // Replaces the name given at creation with one built from the position in millimetres,
            // e.g. X = 120 m gives "VertCorrTransBulk120000".
            bulkhead.Name = "VertCorrTransBulk" + xPosition.ValueInMillimeter;
            bulkhead.BulkheadParameters.SetInput(xPosition, upperStoolParams, lowerStoolParams, vCorrParams);
            // Use expressions to guarantee that the upper stool is horizontal
            bulkhead.BulkheadParameters.StoolTop.HeightRight.Expression = bulkhead.BulkheadParameters.ScriptableName + ".StoolTop.HeightLeft";
            // Create Panels
            bulkhead.CreateStoolTopPanel();
            // All panels must exist before SetNodes, which reads the panel references on the
            // bulkhead; CreateLimits follows the nodes, the same order RegenerateFromParameters
            // uses.
            bulkhead.CreateStoolInnerBottomPanel();
            bulkhead.CreateCorrugationPanel();
            SetNodes(bulkhead);
            bulkhead.CreateLimits();
        }

        // Geometry is built only after the InitializationScope has been disposed, once panels,
        // nodes and limits are all in place.
        bulkhead.BuildGeometry(GeometryAsyncService.Service);
        // Selects the last entry of the part's bulkhead list rather than the local variable.
        part.SetObjectAsSelected(part.VerticallyCorrugatedTransverseBulkheads[part.VerticallyCorrugatedTransverseBulkheads.Count - 1]);
        bulkhead.CreateNewInstanceUndoRedoAction();
        GALDALOR.Commons.DataFlow.DataFlowService.Service.BeginUpdate("Geometry");
    }

    /// <summary>
    /// Sets nodes on the upper stool, then the lower stool, then the corrugation; each step returns
    /// silently when the parent part is not a CrossSectionPart.
    /// </summary>
    private static void SetNodes(VerticallyCorrugatedTransverseBulkhead3D bulkhead)
    {
        InitializeGeneralPanelUpperStool(bulkhead);
        InitializeGeneralPanelLowerStool(bulkhead);
        InitializeGeneralPanelCorrugation(bulkhead);
    }

    /// <summary>
    /// Lays out the upper stool as a three-segment profile: left panel from the deck down to the
    /// stool's left bottom corner, bottom panel across, right panel back up to the deck, each
    /// joined by master nodes.
    /// </summary>
    private static void InitializeGeneralPanelUpperStool(VerticallyCorrugatedTransverseBulkhead3D bulkhead)
    {
        VerticallyCorrugatedTransverseBulkhead parameters = bulkhead.BulkheadParameters;
        CrossSectionPart parentPart = parameters.ParentPart as CrossSectionPart;
        if (parentPart is null)
            return;

        Reference<GeneralLimitPanel3D> leftLimit = bulkhead.StoolTopPanelLeft;
        Reference<GeneralLimitPanel3D> bottomLimit = bulkhead.StoolTopPanelBottom;
        Reference<GeneralLimitPanel3D> rightLimit = bulkhead.StoolTopPanelRight;
        GeneralPanel limitPanelLeft = leftLimit.Value.GeneralPanels[0];
        // Deck limit at the bulkhead's X, used as the V snap for both outer nodes that sit on the
        // deck.
        var v = parentPart.GetOuterShellDeckLimit(parameters.XPosition.ValueInMeter);

        limitPanelLeft.NewNode(false, out UVSegment _);
        UVNode limitLastNodeLeft = limitPanelLeft.UVNodes[^1];
        // First left node starts WidthLeft aft of the bulkhead, e.g. X = 100 m and WidthLeft = 2 m
        // gives U = 98 m.
        limitLastNodeLeft.UPos.Expression = parameters.ScriptableName + ".XPosition - "
            + parameters.ScriptableName + ".StoolTop.WidthLeft";
        limitLastNodeLeft.VPos.Expression = "D";
        limitLastNodeLeft.SnapPanelV = v;
        // Reference point on the DEPS surfaces at half of WidthMid past X; the stool's lower
        // corners hang HeightLeft and HeightRight below its Z.
        PointConcept stemRefPoint = SetPointReferenceOnStoolTop(leftLimit.Value.GeneralPanels[0],
            parameters.ScriptableName + ".XPosition + 0.5 * " + parameters.ScriptableName + ".StoolTop.WidthMid");
        // Later V expressions refer to the point by its ScriptableName, so a missing point or name
        // stops creation here.
        if(stemRefPoint?.ScriptableName == null)
        {
            throw new Exception("Failed to create upper stool");
        }

        limitPanelLeft.NewNode(true, out UVSegment segmentLeft);
        limitLastNodeLeft = limitPanelLeft.UVNodes[^1];
        limitLastNodeLeft.UPos.Expression = parameters.ScriptableName + ".XPosition";
        // V is the reference point's Z minus HeightLeft, placing the corner below the deck-side
        // surface.
        limitLastNodeLeft.VPos.Expression = stemRefPoint.ScriptableName + ".Point.Z * (1 m) "
            + " - " + parameters.ScriptableName + ".StoolTop.HeightLeft.ValueInMeter * (1 m)";
        CrossSectionCommandBase.SetStraightSegmentProperties(segmentLeft,
            EnumSurfaceFunctionType.ROW, EnumSurfaceFunctionTypeLevel2.WALL);

        // This corner is reused as the master for the first node of the bottom panel.
        UVNode uvNodeStemTopSegmentLeft = limitLastNodeLeft;

        GeneralPanel limitPanelBottom = bottomLimit.Value.GeneralPanels[0];
        // A second reference point is built on the bottom panel at the same X expression; its Z
        // feeds the right-hand corner.
        stemRefPoint = SetPointReferenceOnStoolTop(bottomLimit.Value.GeneralPanels[0],
            parameters.ScriptableName + ".XPosition + 0.5 * " + parameters.ScriptableName + ".StoolTop.WidthMid");

        limitPanelBottom.NewNode(true, out UVSegment _);
        UVNode uvNodeLimitTopSegmentLeft = limitPanelBottom.UVNodes.Last();
        // Slaving this node to the left panel's last node keeps the two panels joined when either
        // moves.
        uvNodeLimitTopSegmentLeft.SetMasterNode(uvNodeStemTopSegmentLeft, true, true);
        limitPanelBottom.NewNode(true, out UVSegment segment);
        UVNode uvNodeLimitBottomSegmentLeft = limitPanelBottom.UVNodes.Last();
        // Right bottom corner lies WidthMid past X, e.g. X = 100 m and WidthMid = 3 m gives U =
        // 103 m.
        uvNodeLimitBottomSegmentLeft.UPos.Expression = parameters.ScriptableName + ".XPosition + "
            + parameters.ScriptableName + ".StoolTop.WidthMid";
        // Because HeightRight's expression is bound to HeightLeft during creation, this corner
        // sits at the same V as the left one and the stool bottom is horizontal.
        uvNodeLimitBottomSegmentLeft.VPos.Expression = stemRefPoint.ScriptableName + ".Point.Z * (1 m) "
            + " - " + parameters.ScriptableName + ".StoolTop.HeightRight.ValueInMeter * (1 m)";
        CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.DeckGeneral,
            EnumSurfaceFunctionTypeLevel2.WALL);

        UVNode uvNodeStemTopSegmentRight = uvNodeLimitBottomSegmentLeft;

        GeneralPanel limitPanelRight = rightLimit.Value.GeneralPanels[0];
        limitPanelRight.NewNode(true, out UVSegment _);
        UVNode uvNodeLimitTopSegmentRight = limitPanelRight.UVNodes.Last();
        // Ties the right panel's start to the bottom panel's end corner.
        uvNodeLimitTopSegmentRight.SetMasterNode(uvNodeStemTopSegmentRight, true, true);
        limitPanelRight.NewNode(true, out UVSegment segment1);
        UVNode uvNodeStemBottomSegmentRight = limitPanelRight.UVNodes[^1];
        // Outer right node, e.g. X = 100 m, WidthMid = 3 m, WidthRight = 2 m gives U = 105 m,
        // snapped back to the deck limit.
        uvNodeStemBottomSegmentRight.UPos.Expression = parameters.ScriptableName + ".XPosition + "
            + parameters.ScriptableName + ".StoolTop.WidthMid + " + parameters.ScriptableName + ".StoolTop.WidthRight";
        uvNodeStemBottomSegmentRight.VPos.Expression = "D";
        uvNodeStemBottomSegmentRight.SnapPanelV = v;
        CrossSectionCommandBase.SetStraightSegmentProperties(segment1, EnumSurfaceFunctionType.ROW,
            EnumSurfaceFunctionTypeLevel2.WALL);
    }

    /// <summary>
    /// Mirrors the upper stool on the inner bottom: nodes snap to the IBHP surface and stool
    /// corners rise HeightLeft and HeightRight above a reference point on it.
    /// </summary>
    private static void InitializeGeneralPanelLowerStool(VerticallyCorrugatedTransverseBulkhead3D bulkhead)
    {
        VerticallyCorrugatedTransverseBulkhead parameters = bulkhead.BulkheadParameters;
        CrossSectionPart parentPart = parameters.ParentPart as CrossSectionPart;
        if (parentPart is null)
            return;

        Reference<GeneralLimitPanel3D> leftLimit = bulkhead.StoolInnerBottomPanelLeft;
        Reference<GeneralLimitPanel3D> topLimit = bulkhead.StoolInnerBottomPanelTop;
        Reference<GeneralLimitPanel3D> rightLimit = bulkhead.StoolInnerBottomPanelRight;
        GeneralPanel limitPanelLeft = leftLimit.Value.GeneralPanels[0];
        // Throws when the part has no IBHP wall surface concept, since both outer nodes snap to
        // it.
        SurfaceConceptBase innerBottom = parentPart.FindSurfaceConcept(EnumSurfaceFunctionType.IBHP, EnumSurfaceFunctionTypeLevel2.WALL)
            as SurfaceConceptBase;
        if (innerBottom is null)
        {
            throw new Exception("Error Vertically corrugated transverse bulkhead - no inner bottom found");
        }

        // ScriptableName of the inner bottom, used as the V snap target for both outer nodes.
        string neighbJoin = innerBottom.ScriptableName;

        limitPanelLeft.NewNode(false, out UVSegment _);
        UVNode limitLastNodeLeft = limitPanelLeft.UVNodes[^1];
        limitLastNodeLeft.UPos.Expression = parameters.ScriptableName + ".XPosition - "
            + parameters.ScriptableName + ".StoolInnerBottom.WidthLeft";
        limitLastNodeLeft.VPos.Expression = "0m";
        limitLastNodeLeft.SnapPanelV = neighbJoin;
        // Reference point on the IBHP surfaces at half of WidthMid past X, nearest Z = 0.
        PointConcept stemRefPoint = SetPointReferenceOnStoolInnerBottom(limitPanelLeft, parameters.ScriptableName
            + ".XPosition + 0.5 * " + parameters.ScriptableName + ".StoolInnerBottom.WidthMid");
        if (stemRefPoint?.ScriptableName == null)
        {
            throw new Exception("Failed to create lower stool");
        }

        limitPanelLeft.NewNode(true, out UVSegment segmentLeft);
        limitLastNodeLeft = limitPanelLeft.UVNodes[^1];
        limitLastNodeLeft.UPos.Expression = parameters.ScriptableName + ".XPosition";
        // Heights are added here, unlike the upper stool where they are subtracted, so the stool
        // rises from the inner bottom.
        limitLastNodeLeft.VPos.Expression = stemRefPoint.ScriptableName + ".Point.Z * (1 m) "
            + " + " + parameters.ScriptableName + ".StoolInnerBottom.HeightLeft.ValueInMeter * (1 m) ";
        CrossSectionCommandBase.SetStraightSegmentProperties(segmentLeft,
            EnumSurfaceFunctionType.FBHP, EnumSurfaceFunctionTypeLevel2.WALL);

        UVNode uvNodeStemTopSegmentLeft = limitLastNodeLeft;

        GeneralPanel limitPanelTop = topLimit.Value.GeneralPanels[0];
        stemRefPoint = SetPointReferenceOnStoolInnerBottom(limitPanelTop, parameters.ScriptableName
            + ".XPosition + 0.5 * " + parameters.ScriptableName + ".StoolInnerBottom.WidthMid");
        limitPanelTop.NewNode(true, out UVSegment _);
        UVNode uvNodeLimitTopSegmentLeft = limitPanelTop.UVNodes.Last();
        // Slaves the top panel's first node to the left panel's raised corner so the profile stays
        // connected.
        uvNodeLimitTopSegmentLeft.SetMasterNode(uvNodeStemTopSegmentLeft, true, true);
        limitPanelTop.NewNode(true, out UVSegment segment);
        UVNode uvNodeLimitBottomSegmentLeft = limitPanelTop.UVNodes[^1];
        uvNodeLimitBottomSegmentLeft.UPos.Expression = parameters.ScriptableName + ".XPosition + "
            + parameters.ScriptableName + ".StoolInnerBottom.WidthMid";
        // With inner bottom Z = 2 m and HeightRight = 3 m the right corner lands at V = 5 m.
        uvNodeLimitBottomSegmentLeft.VPos.Expression = stemRefPoint.ScriptableName + ".Point.Z * (1 m) + "
            + parameters.ScriptableName + ".StoolInnerBottom.HeightRight.ValueInMeter * (1 m)";
        CrossSectionCommandBase.SetStraightSegmentProperties(segment, EnumSurfaceFunctionType.DBHP,
            EnumSurfaceFunctionTypeLevel2.WALL);

        UVNode uvNodeStemTopSegmentRight = uvNodeLimitBottomSegmentLeft;

        GeneralPanel limitPanelRight = rightLimit.Value.GeneralPanels[0];
        limitPanelRight.NewNode(true, out UVSegment _);
        UVNode uvNodeLimitTopSegmentRight = limitPanelRight.UVNodes[^1];
        // Ties the right panel's start to the top panel's end corner.
        uvNodeLimitTopSegmentRight.SetMasterNode(uvNodeStemTopSegmentRight, true, true);
        limitPanelRight.NewNode(true, out UVSegment segment1);
        UVNode uvNodeStemBottomSegmentRight = limitPanelRight.UVNodes[^1];
        // Outer right node at X + WidthMid + WidthRight, back down on the inner bottom.
        uvNodeStemBottomSegmentRight.UPos.Expression = parameters.ScriptableName + ".XPosition + "
            + parameters.ScriptableName + ".StoolInnerBottom.WidthMid + "
            + parameters.ScriptableName + ".StoolInnerBottom.WidthRight";
        uvNodeStemBottomSegmentRight.VPos.Expression = "0m";
        uvNodeStemBottomSegmentRight.SnapPanelV = neighbJoin;
        CrossSectionCommandBase.SetStraightSegmentProperties(segment1, EnumSurfaceFunctionType.FBHP,
            EnumSurfaceFunctionTypeLevel2.WALL);
    }

    /// <summary>
    /// Builds the corrugation as a zigzag of nodes in pairs: each pair forms a flange of
    /// FlangeWidth along V, and pairs alternate in U between X and X + Height.
    /// </summary>
    private static void InitializeGeneralPanelCorrugation(VerticallyCorrugatedTransverseBulkhead3D bulkhead)
    {
        VerticallyCorrugatedTransverseBulkhead parameters = bulkhead.BulkheadParameters;
        CrossSectionPart parentPart = parameters.ParentPart as CrossSectionPart;
        if (parentPart is null)
            return;

        Reference<GeneralLimitPanel3D> corrugationPanel = bulkhead.CorrugationPanel;
        GeneralPanel corrugation = corrugationPanel.Value.GeneralPanels[0];

        // Requires an IBHP wall surface concept even though the result is not used further here.
        if (parentPart.FindSurfaceConcept(EnumSurfaceFunctionType.IBHP, EnumSurfaceFunctionTypeLevel2.WALL) is null)
        {
            throw new Exception("Error Vertically corrugated transverse bulkhead - no inner bottom found");
        }

        bool firstFlange = true;

        double halfgirth = parentPart.HullBreadth.ValueInMeter / 2.0;
        double halfWidthFlangeTopDist = (parameters.VerticalCorrugation.FlangeWidth.ValueInMeter
            + parameters.VerticalCorrugation.WidthProj.ValueInMeter);
        // The pair count follows the part's half breadth; HullBreadth 32 m, FlangeWidth 0.8 m and
        // WidthProj 0.6 m give 16 / 1.4 = 11.43, then (22.86 + 1) / 2 = 11.93, ceiling 12 pairs,
        // so 24 nodes.
        int numFlangePairs = (int)Math.Ceiling((2 * (halfgirth / halfWidthFlangeTopDist) + 1) / 2.0);

        // Each pass adds two nodes; the link from the previous pass's second node to this pass's
        // first node spans WidthProj in V and Height in U.
        for (int i = 0; i < numFlangePairs; i++)
        {
            corrugation.NewNode(false, out UVSegment segment);
            UVNode lastnode = corrugation.UVNodes[^1];
            if (firstFlange)
            {
                // U copies the XPosition expression text itself, not a ScriptableName reference as
                // the stool nodes do.
                lastnode.UPos.Expression = parameters.XPosition.Expression;
            }
            else
            {
                lastnode.UPos.Expression = parameters.XPosition.Expression + " + " + parameters.VerticalCorrugation.Height.Expression;
            }
            // Pair start in V; with FlangeWidth 0.8 and WidthProj 0.6, pass i = 2 starts at 2.8
            // and its second node at 3.6.
            lastnode.VPos.Expression = i + " * (" + parameters.VerticalCorrugation.FlangeWidth.Expression
                + " + " + parameters.VerticalCorrugation.WidthProj.Expression + ")";

            // Only segments that were returned non-null are set straight and typed XBHP.
            if (segment is not null)
            {
                segment.IsStraight.Value = true;
                segment.FunctionType.Value = EnumSurfaceFunctionType.XBHP;
            }

            corrugation.NewNode(false, out segment);
            lastnode = corrugation.UVNodes[^1];
            if (firstFlange)
            {
                lastnode.UPos.Expression = parameters.XPosition.Expression;
            }
            else
            {
                lastnode.UPos.Expression = parameters.XPosition.Expression + " + " + parameters.VerticalCorrugation.Height.Expression;
            }
            lastnode.VPos.Expression = i + " * (" + parameters.VerticalCorrugation.FlangeWidth.Expression
                + " + " + parameters.VerticalCorrugation.WidthProj.Expression + ") + " + parameters.VerticalCorrugation.FlangeWidth.Expression;

            if (segment is not null)
            {
                segment.IsStraight.Value = true;
                segment.FunctionType.Value = EnumSurfaceFunctionType.XBHP;
            }

            // Toggling makes even passes sit at X and odd passes at X + Height.
            firstFlange = !firstFlange;
        }
    }
    /// <summary>
    /// Rebuilds an existing bulkhead after its parameters change: validates first so invalid values
    /// throw before anything is deleted, then clears and recreates nodes, limits and geometry.
    /// </summary>
    public static void RegenerateFromParameters(VerticallyCorrugatedTransverseBulkhead3D multiPanel)
    {
        CrossSectionPart part = multiPanel.GetAncestor<CrossSectionPart>(false);
        InputValidation(multiPanel.BulkheadParameters, part);

        // All clearing and rebuilding runs while the data flow service is suspended by this scope.
        using (new SuspendDataFlowServiceScope())
        {
            foreach (GeneralPanel3DBase panel in multiPanel.Panels)
            {
                if (panel is GeneralLimitPanel3D)
                {
                    // Iterates backwards so each Remove does not shift entries still to be
                    // visited.
                    for (int j = (panel as GeneralLimitPanel3D).OppositeLimits.Count - 1; j >= 0; j--)
                    {
                        GeneralPanelLimit limit = (panel as GeneralLimitPanel3D).OppositeLimits[j];
                        (panel as GeneralLimitPanel3D).OppositeLimits.Remove(limit);
                    }
                }
                foreach (GeneralPanel pan in panel.GeneralPanels)
                {
                    // Every general panel loses its UV nodes and geometry concepts, including the
                    // reference points SetNodes created, before SetNodes adds them again.
                    pan.DeleteUVNodes(true);
                    pan.DeleteGeometryConcepts();
                }
            }
            SetNodes(multiPanel);
            multiPanel.CreateLimits();
            multiPanel.BuildGeometry(GeometryAsyncService.Service);
            part.SetObjectAsSelected(multiPanel);
        }
    }

    /// <summary>
    /// Copies the stored parameter set into the parameter objects used at creation so regeneration
    /// applies the same checks.
    /// </summary>
    private static void InputValidation(VerticallyCorrugatedTransverseBulkhead paramSet, CrossSectionPart part)
    {
        var lowerStool = new BulkheadStoolParameters()
        {
            HeightLeft = paramSet.StoolInnerBottom.HeightLeft,
            HeightRight = paramSet.StoolInnerBottom.HeightRight,
            WidthLeft = paramSet.StoolInnerBottom.WidthLeft,
            WidthMid = paramSet.StoolInnerBottom.WidthMid,
            WidthRight = paramSet.StoolInnerBottom.WidthRight
        };
        var upperStool = new BulkheadStoolParameters()
        {
            HeightLeft = paramSet.StoolTop.HeightLeft,
            HeightRight = paramSet.StoolTop.HeightRight,
            WidthLeft = paramSet.StoolTop.WidthLeft,
            WidthMid = paramSet.StoolTop.WidthMid,
            WidthRight = paramSet.StoolTop.WidthRight
        };
        var vertCorrParams = new VerticalCorrugationParameters()
        {
            Height = paramSet.VerticalCorrugation.Height,
            WidthFlange = paramSet.VerticalCorrugation.FlangeWidth,
            WidthProjection = paramSet.VerticalCorrugation.WidthProj
        };

        InputValidation(paramSet.XPosition, lowerStool, upperStool, vertCorrParams, part);
    }

    /// <summary>
    /// Throws with a message on the first broken rule: missing upper stool or corrugation
    /// parameters, negative values, missing stool heights, out-of-range X, corrugation height over
    /// a stool's WidthMid, near-zero flange width, or a lower stool top outside the hopper.
    /// </summary>
    private static void InputValidation(LengthParameter xPos, BulkheadStoolParameters lowerStool, BulkheadStoolParameters upperStool,
        VerticalCorrugationParameters vertCorr, CrossSectionPart part)
    {
        if (upperStool == null)
        {
            throw new ArgumentNullException(nameof(upperStool));
        }
        if (vertCorr == null)
        {
            throw new ArgumentNullException(nameof(vertCorr));
        }

        // Every dimension must be zero or positive; zero alone is allowed by this check.
        if (lowerStool.HeightLeft.ValueInMeter < 0
            || lowerStool.HeightRight.ValueInMeter < 0
            || lowerStool.WidthLeft.ValueInMeter < 0
            || lowerStool.WidthMid.ValueInMeter < 0
            || lowerStool.WidthRight.ValueInMeter < 0
            || upperStool.HeightLeft.ValueInMeter < 0
            || upperStool.HeightRight.ValueInMeter < 0
            || upperStool.WidthLeft.ValueInMeter < 0
            || upperStool.WidthMid.ValueInMeter < 0
            || upperStool.WidthRight.ValueInMeter < 0
            || vertCorr.Height.ValueInMeter < 0
            || vertCorr.WidthFlange.ValueInMeter < 0
            || vertCorr.WidthProjection.ValueInMeter < 0)
        {
            throw new Exception("Vertically Corrugated Transverse Bulkhead not created: Parameters must be non-negative");

        }

        // && binds tighter than ||, so this fails when both lower stool heights are not positive,
        // or when the upper stool's HeightLeft is not positive.
        if (lowerStool.HeightLeft.ValueInMeter <= 0 && lowerStool.HeightRight.ValueInMeter <= 0
            || upperStool.HeightLeft.ValueInMeter <= 0)
        {
            throw new Exception("Vertically Corrugated Transverse Bulkhead not created: Stool tanks must be defined in beta version!");
        }
        // Both stools must fit in the part's X range; with XStart 10 m, X 12 m and WidthLeft 2.5 m
        // the left edge is 9.5 m and creation is rejected.
        if ((xPos.ValueInMeter - lowerStool.WidthLeft.ValueInMeter < part.XStart.ValueInMeter
            || xPos.ValueInMeter - upperStool.WidthLeft.ValueInMeter < part.XStart.ValueInMeter)
            || xPos.ValueInMeter + lowerStool.WidthMid.ValueInMeter + lowerStool.WidthRight.ValueInMeter > part.XEnd.ValueInMeter
             || xPos.ValueInMeter + upperStool.WidthMid.ValueInMeter + upperStool.WidthRight.ValueInMeter > part.XEnd.ValueInMeter)
        {
            throw new Exception("Vertically Corrugated Transverse Bulkhead not created: Out of domain");
        }
        // Compares Value rather than ValueInMeter; the corrugation height may not exceed either
        // stool's WidthMid.
        if (lowerStool.WidthMid.Value < vertCorr.Height.Value || upperStool.WidthMid.Value < vertCorr.Height.Value)
        {
            throw new Exception("Vertically Corrugated Transverse Bulkhead not created: Corrugation wider than stool width");
        }
        // Flange widths below the Tolerance.Snap are rejected, since each flange pair would
        // otherwise collapse.
        if (vertCorr.WidthFlange.ValueInMeter < Tolerance.Snap)
        {
            throw new Exception("Verticallly Corrugated Transverse Bulkhead not created: Flange width (essentially) zero");
        }

        // The hopper check runs only when an HTHP panel has a bounding box; otherwise it is
        // skipped.
        BoundingBox boundingBox = CrossSectionCommandBase.GetBoundingBoxOfPanel(part, EnumSurfaceFunctionType.HTHP);
        if (boundingBox is not null)
        {
            // Inner bottom point at Y = 0 and the bulkhead's X; with its Z = 2 m and HeightLeft =
            // 3 m, Z = 5 m must lie within the box's MinPoint.Z and MaxPoint.Z.
            Point3D innerBottomStemTop = CrossSectionCommandBase.IntersectPanel(part, EnumSurfaceFunctionType.IBHP, EnumIntersectPlane.Y, 0.0,
                EnumIntersectPlane.X, xPos.ValueInMeter);
            if ((innerBottomStemTop.Z + lowerStool.HeightLeft.ValueInMeter < boundingBox.MinPoint.Z)
                || (innerBottomStemTop.Z + lowerStool.HeightRight.ValueInMeter < boundingBox.MinPoint.Z)
                || (innerBottomStemTop.Z + lowerStool.HeightLeft.ValueInMeter > boundingBox.MaxPoint.Z)
                || (innerBottomStemTop.Z + lowerStool.HeightRight.ValueInMeter > boundingBox.MaxPoint.Z))
            {
                throw new Exception("Vertically Corrugated Bulkhead not created: Lower stool top segment must be located on the hopper tank");
            }
        }
    }

    /// <summary>
    /// Method to create a reference point on top of the bulkhead
    /// </summary>
    /// <param name="panel">The GeneralPanel on which the reference point will be created</param>
    /// <param name="xPos">The expression to place the point at.</param>
    public static PointConcept SetPointReferenceOnStoolTop(GeneralPanel panel, string xPos)
    {
        // Creates the point inside its own InitializationScope and builds its geometry before
        // returning it.
        using (new InitializationScope())
        {
            PointConcept point = panel.NewReferencePoint();
            SurfacePlanePlanePointDefinition definition = new SurfacePlanePlanePointDefinition();
            point.Definition = definition;

            // Every DEPS wall surface of the panel's parent part is added, so the point can be
            // found on any of them.
            foreach (SurfaceConceptBase surface in panel.ParentPart.FindAllSurfacesOfType(EnumSurfaceFunctionType.DEPS,
                EnumSurfaceFunctionTypeLevel2.WALL).Cast<SurfaceConceptBase>())
            {
                definition.Surfaces.Add(surface);
            }
            // Intersects the surfaces with the planes Y = 0 and X = xPos, keeping the intersection
            // nearest Z = "D".
            definition.Plane1 = EnumIntersectPlane.Y;
            definition.Plane1Value = new LengthParameter(0);
            definition.Plane2 = EnumIntersectPlane.X;
            definition.Plane2Value = new LengthParameter() { Expression = xPos };
            definition.NearestAxis = EnumIntersectPlane.Z;
            definition.NearestValue = new LengthParameter() { Expression = "D" };
            point.BuildGeometry();
            return point;
        }
    }

    /// <summary>
    /// Same construction as SetPointReferenceOnStoolTop but on IBHP surfaces, keeping the
    /// intersection nearest Z = 0.
    /// </summary>
    public static PointConcept SetPointReferenceOnStoolInnerBottom(GeneralPanel panel, string xPos)
    {
        using (new InitializationScope())
        {
            PointConcept point = panel.NewReferencePoint();
            SurfacePlanePlanePointDefinition definition = new SurfacePlanePlanePointDefinition();
            point.Definition = definition;

            // Every IBHP wall surface of the parent part is added as a candidate.
            foreach (SurfaceConceptBase surface in panel.ParentPart.FindAllSurfacesOfType(EnumSurfaceFunctionType.IBHP,
                EnumSurfaceFunctionTypeLevel2.WALL).Cast<SurfaceConceptBase>())
            {
                definition.Surfaces.Add(surface);
            }
            definition.Plane1 = EnumIntersectPlane.Y;
            definition.Plane1Value = new LengthParameter(0);
            definition.Plane2 = EnumIntersectPlane.X;
            definition.Plane2Value = new LengthParameter() { Expression = xPos };
            definition.NearestAxis = EnumIntersectPlane.Z;
            // A fixed nearest value of 0 replaces the "D" expression used for the stool top.
            definition.NearestValue = new LengthParameter(0);
            point.BuildGeometry();
            return point;
        }
    }
}
