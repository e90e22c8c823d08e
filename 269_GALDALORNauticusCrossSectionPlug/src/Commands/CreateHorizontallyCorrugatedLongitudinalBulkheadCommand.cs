/*
 * Creates and regenerates a horizontally corrugated longitudinal bulkhead in a cross-section part
 * by building a zig-zag chain of nodes across a fixed Y position. Both Create overloads and
 * RegenerateFromParameters run InputValidation first. They then call SetNodes, which picks a
 * bottom and a top bounding panel, places the first node on the bottom panel and steps through the
 * corrugation list: inclined and straight parts alternate until the chain meets the top panel.
 * SetNodes fills the first general panel with positions at XStart and the second with positions at
 * XEnd, step by step. When splitting at inner structure is on, every panel it cuts is collected in
 * a shared set and rebuilt before the bulkhead's own geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Stateless command: every member is static, and the only state passed between steps is the
    /// bulkhead's parameter set and the changed-surface set handed to SetNodes.
    /// </summary>
    public class CreateHorizontallyCorrugatedLongitudinalBulkheadCommand
    {
        #region Master create function 'Create'

        /// <summary>
        /// Entry point from the dialog view model; it unpacks the view model and forwards to the
        /// full overload.
        /// </summary>
        public static void Create(CrossSectionPart part, CreateHorizontallyCorrugatedBulkheadViewModel input)
        {
            // A missing snap object, or one that is not a SurfaceConceptBase, arrives as null;
            // SetNodes then finds the bottom or top panel itself.
            Create(part,
                input.PanelName,
                input.DistFromCentreLine,
                input.Span,
                input.FirstLength,
                input.FirstProjectedHeight,
                input.FirstInclinedPartGoesLeft,
                input.Corrugations.ToList(),
                input.IntersectPanelBottom?.SnapObject as SurfaceConceptBase,
                input.IntersectPanelTop?.SnapObject as SurfaceConceptBase);
        }

        /// <summary>
        /// Main create path: validate, name the bulkhead, open an undo scope carrying a replayable
        /// script, store the input parameters, lay out the nodes and build the geometry.
        /// </summary>
        public static void Create(CrossSectionPart part, string panelName, LengthParameter yPosition, LengthParameter span, LengthParameter firstLength,
            LengthParameter firstProjectedHeight, bool firstInclinedGoesLeft, List<HorizontalCorrugationParameters> corrParams,
            SurfaceConceptBase intersectionPanelBottom = null, SurfaceConceptBase intersectionPanelTop = null)
        {
            // Data-flow updates stay suspended while nodes are added one by one; the single
            // BeginUpdate after the using block refreshes everything once.
            using (new SuspendDataFlowServiceScope(false, false))
            {
                // Validation runs before the undo scope opens, so a rejected input throws before
                // any bulkhead object is created.
                InputValidation(yPosition, corrParams, part);

                var name = part.Name;
                var index = part.HorizontallyCorrugatedLongitudinalBulkheads.Count;
                // The suffix is the current count of bulkheads of this kind in the part. For
                // example, part "CS1" with two existing bulkheads gives "CS1_HorCorrLongBulk2".
                var civilName = name + "_HorCorrLongBulk" + index;

                // The scope is given the script line from GetCommandString, so the action is
                // recorded in scriptable form along with its undo data.
                using (GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(GetCommandString(part, civilName, yPosition, span, firstLength, firstProjectedHeight, firstInclinedGoesLeft, corrParams), "Create Horizontally Corrugated Longitudinal Bulkhead"))
                {
                    HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead = part.CreateHorizontallyCorrugatedLongitudinalBulkhead(civilName, panelName);
                    // The display name adds the Y position in millimetres, e.g. panel name "LBHD"
                    // at Y = 4.5 m becomes "LBHD 4500".
                    bulkhead.Name = panelName + " " + yPosition.ValueInMillimeter;
                    // The parameters must be stored before SetNodes, which reads every value back
                    // from BulkheadParameters rather than from the arguments.
                    bulkhead.BulkheadParameters.SetInput(yPosition, span, firstLength, firstProjectedHeight, firstInclinedGoesLeft, corrParams, intersectionPanelBottom, intersectionPanelTop);

                    // Collects every existing panel that SetNodes cuts while splitting; it stays
                    // empty when split is false.
                    var changedSurfaces = new HashSet<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>();
                    bool split = bulkhead.BulkheadParameters.SplitAtInnerStructure.Value;

                    SetNodes(bulkhead, changedSurfaces, split);

                    // Cut panels are rebuilt before the bulkhead itself, so the bulkhead's
                    // geometry is built after the surfaces it now shares nodes with.
                    if (split)
                    {
                        bulkhead.ParentPart.BuildAllGeometry(changedSurfaces.Cast<SurfaceConceptBase>().ToList(), GeometryAsyncService.Service);
                    }
                    bulkhead.BuildGeometry(GeometryAsyncService.Service);

                    CrossSectionCommandBase.PostProcessNewPanels(bulkhead);

                    // Selects the last entry in the part's horizontally corrugated bulkhead list.
                    part.SetObjectAsSelected(part.HorizontallyCorrugatedLongitudinalBulkheads.Last());

                    // Complete is reached only when every earlier step returned normally.
                    scope.Complete();
                }
            }

            DataFlowService.Service.BeginUpdate("Geometry");
        }

        #endregion Master create function 'Create'

        #region Private methods

        /// <summary>
        /// Builds the script call that recreates this bulkhead. The corrugations are flattened into
        /// one bracketed list of four values each (width, projected width, depth, number of
        /// straight parts). Two corrugations give "[ w1, pw1, d1, 3, w2, pw2, d2, 2]".
        /// </summary>
        private static string GetCommandString(CrossSectionPart part, string panelName, LengthParameter y, LengthParameter span, LengthParameter firstLength,
            LengthParameter firstProjectedHeight, bool firstInclinedGoesLeft, List<HorizontalCorrugationParameters> corrParams)
        {
            // When no scriptable name comes back, the "name = " assignment prefix is left out and
            // the call stands alone.
            var civilName = GeometryScriptCommandsBase.GetScriptableName(panelName);

            var res = "";
            if (civilName != null)
            {
                res += civilName + " = ";
            }

            // bool.ToString gives "True" or "False"; lowering it gives the script literals true or
            // false.
            res += "CreateHorizontallyCorrugatedLongitudinalBulkhead(" + part.ScriptableName + ", \"" + panelName + "\", " + y.GetExpressionScript() + ", "
                + span.GetExpressionScript() + ", " + firstLength.GetExpressionScript() + ", " + firstProjectedHeight.GetExpressionScript() + ", " + firstInclinedGoesLeft.ToString().ToLower() + ", ";
                res += "[ ";
            // Puts the ", " separator between corrugation groups but not before the first one.
            bool firstCorr = true;
            foreach (var corrParam in corrParams)
            {
                if (firstCorr)
                {
                    firstCorr = false;
                }
                else
                {
                    res += ", ";
                }
                res += corrParam.Width.GetExpressionScript() + ", " + corrParam.ProjectedWidth.GetExpressionScript() + ", " + corrParam.Depth.GetExpressionScript() + ", " + corrParam.NoOfStraightParts.ToString();
            }
            res += "]);";

            return res;
        }

        /// <summary>
        /// Lays out the full node chain. It finds the bottom and top bounding panels, places a
        /// bottom node, adds one first straight part and then walks the corrugation groups. Any
        /// geometric lookup that fails makes it return early, leaving the chain unfinished without
        /// raising an error.
        /// </summary>
        private static void SetNodes(HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead, HashSet<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> changedSurfaces, bool split)
        {
            var paramSet = bulkhead.BulkheadParameters;

            // Without a CrossSectionPart parent no reference surfaces can be queried, so no nodes
            // are made.
            var part = paramSet.ParentPart as CrossSectionPart;
            if (part == null)
            {
                return;
            }

            // An explicitly chosen bottom panel takes priority over every automatic choice below.
            var intersectionPanelBottom = paramSet.IntersectionPanelBottom.Value;
            if (intersectionPanelBottom == null)
            {
                // The outer shell side limit is looked up at both ends of the part. It is used
                // only when both ends return the same surface, so the bottom boundary is one panel
                // along the whole length.
                var panelMax = part.GetOuterShellSideLimitReferenceSurface(part.XStart.ValueInMeter, paramSet.YPosition.ValueInMeter);
                var panelMin = part.GetOuterShellSideLimitReferenceSurface(part.XEnd.ValueInMeter, paramSet.YPosition.ValueInMeter);

                var isMaxMinEqual = panelMax != null && panelMin != null && panelMax == panelMin;
                if (intersectionPanelBottom == null && isMaxMinEqual)
                {
                    intersectionPanelBottom = panelMax;
                }
            }

            if (intersectionPanelBottom == null)
            {
                List<UVNode> nodesBottomSide;
                List<Tuple<Point3D, UVSegment>> intersectingSegmentsBottomSide = null;
                // Fallback: intersect every other general panel at the bulkhead's Y position,
                // sorted by smallest U parameter. Without a hit the bulkhead gets no nodes at all.
                if (!CrossSectionCommandBase.GetIntersectingPanels(part, part.GetDescendantsOfTypeGeneralPanel3DBase().Where(s => s != bulkhead).ToList(), changedSurfaces,
                      false, paramSet.YPosition, EnumCoordinate.U, EnumSortCriterion.SmallestParameterValue, out nodesBottomSide, out intersectingSegmentsBottomSide) || intersectingSegmentsBottomSide == null || !intersectingSegmentsBottomSide.Any())
                {
                    return;
                }

                // An outer-bottom panel is preferred among the hits; otherwise the first hit in
                // sort order is used.
                var segment = intersectingSegmentsBottomSide.FirstOrDefault(item => item.Item2.ParentPanel3D.Surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.OuterBottom));
                if (segment != null)
                {
                    intersectionPanelBottom = segment.Item2.ParentPanel3D;
                }
                if (intersectionPanelBottom == null)
                {
                    intersectionPanelBottom = intersectingSegmentsBottomSide.First().Item2.ParentPanel3D;
                }
            }

            if (intersectionPanelBottom == null)
            {
                return;
            }

            var intersectionPanelTop = paramSet.IntersectionPanelTop.Value;
            if (intersectionPanelTop == null)
            {
                // The deck limit surface is looked up at XStart only, unlike the two-end check
                // used for the bottom.
                intersectionPanelTop = part.GetDeckLimitReferenceSurface(part.XStart.ValueInMeter, paramSet.YPosition.ValueInMeter);
            }

            if (intersectionPanelTop == null)
            {
                List<UVNode> nodesTopSide;
                List<Tuple<Point3D, UVSegment>> intersectingSegmentsTopSide = null;
                if (!CrossSectionCommandBase.GetIntersectingPanels(part, part.GetDescendantsOfTypeGeneralPanel3DBase().Where(s => s != bulkhead).ToList(), changedSurfaces,
                      false, paramSet.YPosition, EnumCoordinate.U, EnumSortCriterion.SmallestParameterValue, out nodesTopSide, out intersectingSegmentsTopSide) || intersectingSegmentsTopSide == null || !intersectingSegmentsTopSide.Any())
                {
                    return;
                }

                // For the top, an outer-deck panel is preferred; otherwise the last hit is taken,
                // the opposite end of the sort order from the bottom fallback.
                var segment = intersectingSegmentsTopSide.FirstOrDefault(item => item.Item2.ParentPanel3D.Surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.OuterDeck));
                if (segment != null)
                {
                    intersectionPanelTop = segment.Item2.ParentPanel3D;
                }
                if (intersectionPanelTop == null)
                {
                    intersectionPanelTop = intersectingSegmentsTopSide.Last().Item2.ParentPanel3D;
                }
            }

            if (intersectionPanelTop == null)
            {
                return;
            }

            // Index 0 carries the positions at XStart and index 1 the positions at XEnd; each step
            // writes the matching node of both panels.
            var panel = bulkhead.GeneralPanels[0];
            var panel2 = bulkhead.GeneralPanels[1];

            // First node of the chain: the bottom end. It is added before the split or non-split
            // branch decides how to position it.
            panel.NewNode(true, out var gSeg);
            var nodeGen = panel.UVNodes.Last();
            var ySide = paramSet.YPosition.ValueInMeter;
            var ySide2 = paramSet.YPosition.ValueInMeter;
            double zAft;
            double zFwd2;

            //FWD
            if (split && intersectionPanelBottom is GeneralPanel3DBase)
            {
                // Split mode asks the call to create real intersection nodes on the bottom panel
                // (flag true). Only the first is kept and the rest are deleted, so the bulkhead
                // shares exactly one node with the bottom.
                if (!CrossSectionCommandBase.GetIntersectingPanels(part, new List<GeneralPanel3DBase>() { intersectionPanelBottom as GeneralPanel3DBase }, changedSurfaces,
                        true, paramSet.YPosition, EnumCoordinate.U, EnumSortCriterion.SmallestParameterValue, out var nodesFwdBottom, out var intersectingSegmentsFwdBottom) || nodesFwdBottom == null || !nodesFwdBottom.Any())
                {
                    return;
                }

                for (var i = 1; i < nodesFwdBottom.Count; i++)
                {
                    nodesFwdBottom[i].ParentPanel.DeleteUVNode(nodesFwdBottom[i], false, false, true);
                }
                // Making the bottom panel's node the master ties the bulkhead's first node to it
                // instead of fixing its coordinates here.
                nodeGen.SetMasterNode(nodesFwdBottom.First(), true, true);
                zAft = nodesFwdBottom.First().VPos.ValueInMeter;
                // The XEnd height comes from the sibling of the master node that lies on a
                // UV-plane panel placed at XEnd within snap tolerance. Without one the layout
                // stops.
                var masterNode2Fwd = nodesFwdBottom.First().OtherNodes.FirstOrDefault(n => n.ParentPanel.LocationPlane == EnumProjection.UV && Math.Abs(n.ParentPanel.LocationPlaneValue.ValueInMeter - part.XEnd.ValueInMeter) < Tolerance.Snap1D);
                if (masterNode2Fwd == null)
                {
                    return;
                }
                zFwd2 = masterNode2Fwd.VPos.ValueInMeter;
            }
            else
            {
                // Non-split mode only needs the intersection point. Both ends start at the same Z
                // because a single point is read.
                if (!CrossSectionCommandBase.GetIntersectingPanels(part, new List<GeneralPanel3DBase>() { intersectionPanelBottom as GeneralPanel3DBase }, changedSurfaces,
                         false, paramSet.YPosition, EnumCoordinate.U, EnumSortCriterion.SmallestParameterValue, out var nodesFwdBottom, out var intersectingSegmentsFwdBottom) || nodesFwdBottom == null || !nodesFwdBottom.Any())
                {
                    return;
                }
                zAft = intersectingSegmentsFwdBottom.First().Item1.Z;
                zFwd2 = zAft;

                nodeGen.UPos.ValueInMeter = ySide;
                nodeGen.VPos.ValueInMeter = zAft;
                // Snapping V to the bottom panel's scriptable name keeps the node on that panel
                // when it moves.
                nodeGen.SnapPanelV = intersectionPanelBottom.ScriptableName;

                nodeGen = panel2.UVNodes.Last();
                nodeGen.UPos.ValueInMeter = ySide2;
                nodeGen.VPos.ValueInMeter = zFwd2;
                nodeGen.SnapPanelV = intersectionPanelBottom.ScriptableName;
            }

            //Main part

            var isFirstInclinedGoingLeft = false;
            // Decides whether the top end may move to the centre line. This is true at Y ≈ 0, for
            // a positive Y when the first inclined part does not go left, and for a negative Y
            // when it does.
            if (Math.Abs(paramSet.YPosition.ValueInMeter) < Tolerance.Snap1D ||
                (paramSet.YPosition.ValueInMeter > 0 && !paramSet.FirstInclindedPartGoesLeft.Value) ||
                (paramSet.YPosition.ValueInMeter < 0 && paramSet.FirstInclindedPartGoesLeft.Value))
            {
                isFirstInclinedGoingLeft = true;
            }

            var yAft = paramSet.YPosition.ValueInMeter;
            // If the bulkhead sits within one corrugation depth of the centre line, the top end is
            // placed at Y = 0. Example: Y = 0.3 m, first depth 0.5 m and the flag false give yAft
            // = 0.
            if (paramSet.Corrugations.Count != 0 && Math.Abs(paramSet.YPosition.ValueInMeter) < paramSet.Corrugations[0].Depth.ValueInMeter + Tolerance.Snap1D &&
                isFirstInclinedGoingLeft)
            {
                yAft = 0;
            }

            // The top is searched at yAft, not at the bulkhead's Y, so a centre-line top end meets
            // the top panel at the centre line.
            if (!CrossSectionCommandBase.GetIntersectingPanels(part, new List<GeneralPanel3DBase>() { intersectionPanelTop as GeneralPanel3DBase }, changedSurfaces,
                    split && intersectionPanelTop is GeneralPanel3DBase, new LengthParameter(yAft), EnumCoordinate.U, EnumSortCriterion.SmallestParameterValue,
                    out var nodesAft, out var intersectingSegmentsAft))
            {
                return;
            }

            UVNode masterNode = null;
            double zTop;
            //AFT
            if (split && intersectionPanelTop is GeneralPanel3DBase)
            {
                if (nodesAft == null || !nodesAft.Any())
                {
                    return;
                }
                // Split mode keeps the last top intersection node and deletes the others,
                // mirroring the bottom, which keeps the first.
                for (var i = 0; i < nodesAft.Count - 1; i++)
                {
                    nodesAft[i].ParentPanel.DeleteUVNode(nodesAft[i], false, false, true);
                }

                masterNode = nodesAft.Last();
                // A top node at or below the bottom height would make the chain run backwards, so
                // nothing more is added.
                if (masterNode.VPos.ValueInMeter <= zAft)
                {
                    return;
                }

                zTop = masterNode.VPos.ValueInMeter;
            }
            else
            {
                if (intersectingSegmentsAft == null || !intersectingSegmentsAft.Any())
                {
                    return;
                }

                // Non-split mode takes the first intersection point lying above the bottom height.
                var segment = intersectingSegmentsAft.FirstOrDefault(x => x.Item1.Z >
                        zAft);

                if (segment == null)
                {
                    return;
                }

                zTop = segment.Item1.Z;
            }

            var p1Fwd = default(Point3D);
            // The first straight part follows the line from the bottom point to the top point. Its
            // end is where that line reaches V = zAft + FirstLength; with yAft equal to the start
            // Y, e.g. zAft 2 m and FirstLength 1.5 m, it ends at Z 3.5 m.
            var line = new StraightLine
            {
                Start = new Point3D(part.XStart.ValueInMeter, ySide, zAft),
                End = new Point3D(part.XStart.ValueInMeter, yAft, zTop)
            };
            if (!line.GetPoint(EnumCoordinate.V, zAft + paramSet.FirstLength.ValueInMeter, out p1Fwd))
            {
                return;
            }
            // The same construction is repeated at XEnd from its own bottom height, so both ends
            // get a first part of equal V length.
            var p2Fwd = default(Point3D);
            var line2 = new StraightLine
            {
                Start = new Point3D(part.XEnd.ValueInMeter, ySide2, zFwd2),
                End = new Point3D(part.XEnd.ValueInMeter, yAft, zTop)
            };
            if (!line2.GetPoint(EnumCoordinate.V, zFwd2 + paramSet.FirstLength.ValueInMeter, out p2Fwd))
            {
                return;
            }
            ySide = p1Fwd.Y;
            ySide2 = p2Fwd.Y;
            zAft = p1Fwd.Z;
            zFwd2 = p2Fwd.Z;

            // NewNode adds the node and returns the segment to the previous node in gSeg. That
            // segment is marked straight whenever it is not null.
            panel.NewNode(true, out gSeg);
            nodeGen = panel.UVNodes.Last();
            nodeGen.UPos.ValueInMeter = ySide;
            nodeGen.VPos.ValueInMeter = zAft;
            nodeGen = panel2.UVNodes.Last();
            nodeGen.UPos.ValueInMeter = ySide2;
            nodeGen.VPos.ValueInMeter = zFwd2;
            if (gSeg != null)
            {
                gSeg.IsStraight.Value = true;
                gSeg.FunctionType.Value = EnumSurfaceFunctionType.Straight;
            }
            if (split)
            {
                // Split mode cuts the new segment at every panel it crosses and records those
                // panels for the later rebuild.
                changedSurfaces.UnionWith(panel.SplitNewSegmentAtIntersectingPanels(gSeg));
            }

            // The running direction flag, flipped before each later inclined part; left means
            // increasing Y.
            var inclinedGoesLeft = paramSet.FirstInclindedPartGoesLeft.Value;

            // Without corrugations the chain ends with one straight part from the first-length
            // point to the top.
            if (!paramSet.Corrugations.Any())
            {
                panel.NewNode(true, out gSeg);
                nodeGen = panel.UVNodes.Last();
                if (split && intersectionPanelTop is GeneralPanel3DBase)
                {
                    nodeGen.SetMasterNode(masterNode, true, true);
                }
                else
                {
                    nodeGen = panel.UVNodes.Last();
                    nodeGen.UPos.ValueInMeter = yAft;
                    nodeGen.VPos.ValueInMeter = zTop;
                    nodeGen.SnapPanelV = intersectionPanelTop.ScriptableName;
                    nodeGen = panel2.UVNodes.Last();
                    nodeGen.UPos.ValueInMeter = yAft;
                    nodeGen.VPos.ValueInMeter = zTop;
                    nodeGen.SnapPanelV = intersectionPanelTop.ScriptableName;
                }
                if (gSeg != null)
                {
                    gSeg.IsStraight.Value = true;
                    gSeg.FunctionType.Value = EnumSurfaceFunctionType.Straight;
                }
                if (split)
                {
                    changedSurfaces.UnionWith(panel.SplitNewSegmentAtIntersectingPanels(gSeg));
                }

                return;
            }

            var corrGroups = paramSet.Corrugations.ToList();
            // Counts chain nodes, starting at 1. Each straight part adds one, so 2 is the first
            // inclined part, odd counts are parts that rise only in Z by Width, and even counts
            // above 2 are full inclined parts.
            int totalNodes = 1;
            var nGroups = corrGroups.Count;
            var masterNodeReached = false;
            var createUV = true;
            for (var i = 0; i < nGroups && !masterNodeReached; i++)
            {
                var corrGroup = corrGroups[i];
                var corrStraightParts = corrGroup.NoOfStraightParts;
                for (var j = 0; j < corrStraightParts; j++)
                {
                    totalNodes++;
                    var w = corrGroup.Width.ValueInMeter;

                    // The first inclined part moves sideways by FirstProjectedHeight at the first
                    // group's slope. For example, projected width 0.4, depth 0.5 and
                    // FirstProjectedHeight 0.25 give a Z rise of 0.2.
                    if (totalNodes == 2)
                    {
                        if (inclinedGoesLeft)
                        {
                            ySide = paramSet.YPosition.ValueInMeter + paramSet.FirstProjectedHeight.ValueInMeter;
                            ySide2 = paramSet.YPosition.ValueInMeter + paramSet.FirstProjectedHeight.ValueInMeter;
                        }
                        else
                        {
                            ySide = paramSet.YPosition.ValueInMeter - paramSet.FirstProjectedHeight.ValueInMeter;
                            ySide2 = paramSet.YPosition.ValueInMeter - paramSet.FirstProjectedHeight.ValueInMeter;
                        }
                        // A zero depth would divide by zero, so the Z rise then equals
                        // FirstProjectedHeight.
                        if (paramSet.Corrugations[0].Depth.ValueInMeter > 0)
                        {
                            zAft += paramSet.Corrugations[0].ProjectedWidth.ValueInMeter * paramSet.FirstProjectedHeight.ValueInMeter / paramSet.Corrugations[0].Depth.ValueInMeter;
                            zFwd2 += paramSet.Corrugations[0].ProjectedWidth.ValueInMeter * paramSet.FirstProjectedHeight.ValueInMeter / paramSet.Corrugations[0].Depth.ValueInMeter;
                        }
                        else
                        {
                            zAft += paramSet.FirstProjectedHeight.ValueInMeter;
                            zFwd2 += paramSet.FirstProjectedHeight.ValueInMeter;
                        }
                    }
                    else if (totalNodes % 2 != 0)
                    {
                        zAft += corrGroup.Width.ValueInMeter;
                        zFwd2 += corrGroup.Width.ValueInMeter;
                    }
                    else
                    {
                        // Each full inclined part turns the opposite way from the previous one,
                        // giving the zig-zag.
                        inclinedGoesLeft = !inclinedGoesLeft;

                        // The previous end point is kept so that a final inclined part can be
                        // shortened from it.
                        var prevYPos = ySide;
                        var prevYPos2 = ySide2;
                        var prevAftZPos = zAft;
                        var prevAftZPos2 = zFwd2;

                        if (inclinedGoesLeft)
                        {
                            ySide += corrGroup.Depth.ValueInMeter;
                            ySide2 += corrGroup.Depth.ValueInMeter;
                        }
                        else
                        {
                            ySide -= corrGroup.Depth.ValueInMeter;
                            ySide2 -= corrGroup.Depth.ValueInMeter;
                        }
                        zAft += corrGroup.ProjectedWidth.ValueInMeter;
                        zFwd2 += corrGroup.ProjectedWidth.ValueInMeter;

                        // This inclined part becomes the last one if any of three conditions
                        // holds. It may be among the last two parts of the last group, or there
                        // may be no room below zTop for one more straight part plus an inclined
                        // part. It also ends if it already lands on yAft and two more pairs would
                        // pass zTop.
                        if ((i == nGroups - 1 && j >= corrStraightParts - 2) ||
                            Math.Max(zAft, zFwd2) + w + corrGroup.ProjectedWidth.ValueInMeter > zTop ||
                            (Math.Abs(ySide - yAft) < Tolerance.Snap1D && zAft + 2 * (w + corrGroup.ProjectedWidth.ValueInMeter) > zTop + Tolerance.Snap1D))
                        {
                            // The last inclined part is shortened to end exactly at yAft at the
                            // same slope. Example: previous Y 0.25, yAft 0, depth 0.5 and
                            // projected width 0.4 give a Z rise of 0.2.
                            if (corrGroup.Depth.ValueInMeter > 0)
                            {
                                zAft = prevAftZPos + corrGroup.ProjectedWidth.ValueInMeter * Math.Abs(yAft - prevYPos) / corrGroup.Depth.ValueInMeter;
                                zFwd2 = prevAftZPos2 + corrGroup.ProjectedWidth.ValueInMeter * Math.Abs(yAft - prevYPos2) / corrGroup.Depth.ValueInMeter;
                                ySide = yAft;
                                ySide2 = yAft;
                            }

                            masterNodeReached = true;
                            // When the shortened part has no length at either end, no node is
                            // added, which avoids a zero-length segment before the top node.
                            var v = new Vector3D(0D, ySide - prevYPos, zAft - prevAftZPos);
                            if (v.LengthSquared < Tolerance.SnapSquared)
                            {
                                v = new Vector3D(0D, ySide2 - prevYPos2, zFwd2 - prevAftZPos2);
                                if (v.LengthSquared < Tolerance.SnapSquared)
                                {
                                    createUV = false;
                                }
                            }
                        }
                    }

                    if (createUV)
                    {
                        panel.NewNode(true, out gSeg);
                        nodeGen = panel.UVNodes.Last();
                        nodeGen.UPos.ValueInMeter = ySide;
                        nodeGen.VPos.ValueInMeter = zAft;
                        nodeGen = panel2.UVNodes.Last();
                        nodeGen.UPos.ValueInMeter = ySide2;
                        nodeGen.VPos.ValueInMeter = zFwd2;
                        if (gSeg != null)
                        {
                            gSeg.IsStraight.Value = true;
                            gSeg.FunctionType.Value = EnumSurfaceFunctionType.Straight;
                        }
                        if (split)
                        {
                            changedSurfaces.UnionWith(panel.SplitNewSegmentAtIntersectingPanels(gSeg));
                        }
                    }

                    // Once the end is reached, one closing straight part runs to the top node. In
                    // split mode it is tied to the master node; otherwise it snaps to the top
                    // panel.
                    if (masterNodeReached)
                    {
                        panel.NewNode(true, out gSeg);
                        if (split && intersectionPanelTop is GeneralPanel3DBase)
                        {
                            nodeGen = panel.UVNodes.Last();
                            nodeGen.SetMasterNode(masterNode, true, true);
                        }
                        else
                        {
                            nodeGen = panel.UVNodes.Last();
                            nodeGen.UPos.ValueInMeter = yAft;
                            nodeGen.VPos.ValueInMeter = zTop;
                            nodeGen.SnapPanelV = intersectionPanelTop.ScriptableName;
                            nodeGen = panel2.UVNodes.Last();
                            nodeGen.UPos.ValueInMeter = yAft;
                            nodeGen.VPos.ValueInMeter = zTop;
                            nodeGen.SnapPanelV = intersectionPanelTop.ScriptableName;
                        }
                        if (gSeg != null)
                        {
                            gSeg.IsStraight.Value = true;
                            gSeg.FunctionType.Value = EnumSurfaceFunctionType.Straight;
                        }
                        if (split)
                        {
                            changedSurfaces.UnionWith(panel.SplitNewSegmentAtIntersectingPanels(gSeg));
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds an existing bulkhead from its stored parameters. It clears all nodes and curves
        /// and reruns the same layout used by Create, without an undo scope or script line.
        /// </summary>
        public static void RegenerateFromParameters(HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            var part = bulkhead.GetAncestor<CrossSectionPart>(false);
            // The bulkhead is passed in so that its own bounding box does not count as an occupied
            // position.
            InputValidation(bulkhead.BulkheadParameters, part, bulkhead);

            using (new SuspendDataFlowServiceScope(false, false))
            {
                bulkhead.DeleteAllNodes(true);

                // Curves are cleared so that BuildGeometry starts from the newly placed nodes.
                foreach (var genPanel in bulkhead.GeneralPanels)
                {
                    genPanel.Curve = null;
                }

                var changedSurfaces = new HashSet<GeneralPanel3DBase>();
                bool split = bulkhead.BulkheadParameters.SplitAtInnerStructure.Value;

                SetNodes(bulkhead, changedSurfaces, split);

                if (split)
                {
                    bulkhead.ParentPart.BuildAllGeometry(changedSurfaces.Cast<SurfaceConceptBase>().ToList(), GeometryAsyncService.Service);
                }

                bulkhead.BuildGeometry(GeometryAsyncService.Service);
                part.SetObjectAsSelected(bulkhead);
            }
        }

        /// <summary>
        /// Converts the stored corrugations to HorizontalCorrugationParameters so both paths share
        /// one validation.
        /// </summary>
        private static void InputValidation(HorizontallyCorrugatedLongitudinalBulkhead paramSet, CrossSectionPart part, HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead = null)
        {
            var corrParams = paramSet.Corrugations.Select(corr =>
            {
                return new HorizontalCorrugationParameters(corr.Width, corr.ProjectedWidth, corr.Depth, corr.NoOfStraightParts);
            }).ToList();

            InputValidation(paramSet.YPosition, corrParams, part, bulkhead);
        }

        /// <summary>
        /// Throws on invalid input before anything is modified. It checks for a null list, the Y
        /// range, an empty list and a Y already taken by another panel.
        /// </summary>
        private static void InputValidation(LengthParameter yPos, List<HorizontalCorrugationParameters> corrParams, CrossSectionPart part, HorizontallyCorrugatedLongitudinalBulkhead3D bulkhead = null)
        {
            if (corrParams == null)
            {
                throw new ArgumentNullException(nameof(corrParams));
            }

            // An unmirrored part allows Y only from 0 to half the hull breadth, e.g. 0 to 16 m for
            // a 32 m breadth; a mirrored part allows −16 to 16 m.
            if (!part.IsMirrored)
            {
                if (yPos.ValueInMeter < 0 || yPos.ValueInMeter > part.HullBreadth.ValueInMeter / 2)
                {
                    throw new Exception("Horizontally Corrugated Longitudinal Bulkhead not created: Out of domain");
                }
            }
            else
            {
                if (yPos.ValueInMeter < -part.HullBreadth.ValueInMeter / 2 || yPos.ValueInMeter > part.HullBreadth.ValueInMeter / 2)
                {
                    throw new Exception("Horizontally Corrugated Longitudinal Bulkhead not created: Out of domain");
                }
            }

            if (!corrParams.Any())
            {
                throw new Exception("Horizontally Corrugated Longitudinal Bulkhead not created: Please specify at least one corrugation");
            }

            // Any other Straight-function surface whose bounding box spans this Y blocks creation.
            // The bounds are inclusive, so touching an edge also counts.
            var panels = part.FindAllSurfacesOfType(EnumSurfaceFunctionType.Straight).OfType<SurfaceConceptBase>();
            foreach (var panel in panels)
            {
                if (panel != bulkhead)
                {
                    var boundingBox = panel.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
                    if (boundingBox.MinPoint.Y <= yPos.ValueInMeter && boundingBox.MaxPoint.Y >= yPos.ValueInMeter)
                    {
                        throw new Exception("Horizontally corrugated longitudinal bulkhead not created. A panel already exist at the given position.");
                    }
                }
            }

            // Vertically corrugated longitudinal bulkheads are checked separately through the
            // part's combined panels with the same Y-span test.
            foreach (var panel in part.CombinedPanels)
            {
                if (panel is VerticallyCorrugatedLongitudinalBulkhead3D)
                {
                    var boundingBox = panel.GetBoundingBox(EnumSurfaceFunctionType.UNDEFINED);
                    if (boundingBox.MinPoint.Y <= yPos.ValueInMeter && boundingBox.MaxPoint.Y >= yPos.ValueInMeter)
                    {
                        throw new Exception("Horizontally corrugated longitudinal bulkhead not created. A panel already exist at the given position.");
                    }
                }
            }
        }

        #endregion Private methods
    }
}
