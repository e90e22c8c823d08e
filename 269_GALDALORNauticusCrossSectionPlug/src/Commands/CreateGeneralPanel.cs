/*
 * Creates general panels for a cross-section part, either as a default panel with aft and forward
 * location panels or from a curve whose points become UV nodes and segments on the new panel's
 * first general panel. The curve path runs through several steps: input checks, a name derived
 * from bounding-box proportions, creation of the location panels inside an initialization scope,
 * and then CreateNodes. CreateNodes gives each segment its function type, level-2 position and
 * watertightness from the segment's start point, snaps nodes to existing panels, and can split
 * segments and build geometry. Outer-shell panels instead get their segment position codes
 * afterwards: a walk from the first node marks bottom, then bilge, then deck, against a bilge
 * ceiling set by ship data. BottomMaxAngle and BottomMaxStartHeight are shared static settings
 * that the bottom checks read.
 */
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    /// <summary>
    /// Command Plugin for creating new general panel.
    /// </summary>
    public static class CreateGeneralPanel
    {
        /// <summary>
        /// Angle in degrees with no initializer, so it is 0 until set. IsBottom accepts a segment
        /// whose chord from the panel's first node rises at less than this angle plus
        /// Tolerance.Default.
        /// </summary>
        public static double BottomMaxAngle { get; set; }
        /// <summary>
        /// A fixed fallback of 2 degrees that applies only to straight segments, so a nearly flat
        /// straight segment still counts as bottom when BottomMaxAngle is smaller.
        /// </summary>
        public static double TolerantAngleForStraightBottomSegments { get; } = 2.0;

        /// <summary>
        /// Initializes the "CustomGeneralPanel" with default values.
        /// </summary>
        /// <returns>The created general panel</returns>
        public static GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D InitializeCustomGeneralPanel(
            GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart part, string panelName, bool isCurvedDefault, bool isOuterShellDefault)
        {
            GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D generalPanel3D;
            // Creation, naming and the first geometry build all happen inside the initialization
            // scope; the undo action is recorded only after the scope has been disposed.
            using (new InitializationScope())
            {
                generalPanel3D = part.CreateGeneralPanel();
                generalPanel3D.Name = panelName; //This is editable afterwards
                // The location panels get expressions built from the part's scriptable name; for a
                // part named P they are "P.XStart" and "P.XEnd".
                GALDALOR.Commons.SurfaceConcepts.GeneralPanel generalPanelAft =
                    generalPanel3D.CreateGeneralPanel(EnumProjection.LocationPlane_XY, part.ScriptableName + ".XStart");
                GALDALOR.Commons.SurfaceConcepts.GeneralPanel generalPanelFwd =
                    generalPanel3D.CreateGeneralPanel(EnumProjection.LocationPlane_XY, part.ScriptableName + ".XEnd");
                // For a transverse bulkhead part, the aft location is replaced by the part's
                // Position expression and the whole panel is marked not watertight through an
                // expression.
                if (part is ITransverseBulkheadPart)
                {
                    generalPanelAft.LocationPlaneValue.Expression = $"{part.ScriptableName}.Position";
                    generalPanel3D.IsWaterTight.Expression = "false";
                }

                // Both location panels get the same curved and outer-shell defaults from the
                // caller.
                generalPanelAft.IsCurvedDefault = isCurvedDefault;
                generalPanelAft.IsOuterShellDefault = isOuterShellDefault;
                generalPanelAft.Name = "Aft";
                generalPanelFwd.IsCurvedDefault = isCurvedDefault;
                generalPanelFwd.IsOuterShellDefault = isOuterShellDefault;
                generalPanelFwd.Name = "Fwd";
                // Geometry and a scantlings panel are created before the scope closes, so the
                // returned panel is already built.
                generalPanel3D.BuildGeometry(GeometryAsyncService.Service);
                generalPanel3D.CreateScantlingsPanel(null, true);
            }
            part.CreateNewInstanceUndoRedoAction(generalPanel3D);

            // Opens a "Geometry" data-flow update after the undo action is recorded, just before
            // the panel is returned.
            DataFlowService.Service.BeginUpdate("Geometry");
            
            return generalPanel3D;
        }

        /// <summary>
        /// Creates a new general panel from a bounding box and an own curve
        /// </summary>
        public static GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D CreateCustomGeneralPanelFromCoordinates(
            GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart part, Curve curve,
            BoundingBox boundingBoxCrossSection, EnumSurfaceFunctionType position1,
            EnumSurfaceFunctionTypeLevel2 position2, bool isWaterTight,
            Dictionary<string, List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>> surfaceToPanelMapping,
            bool buildGeometryImmediately = true, string panelName = null, string xAftOverride = null, string xFwdOverride = null)
        {
            // Wraps the fixed function type, level-2 position and watertight flag in lambdas that
            // return the same value for every curve point, then uses the per-point overload.
            return CreateCustomGeneralPanelFromCoordinates(part, curve, boundingBoxCrossSection,
                s => position1, s => position2, s => isWaterTight,
                surfaceToPanelMapping, buildGeometryImmediately, panelName, xAftOverride, xFwdOverride);
        }

        /// <summary>
        /// Creates a new general panel from a bounding box and an own curve
        /// </summary>
        public static GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D CreateCustomGeneralPanelFromCoordinates(
            GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart part, Curve curve,
            BoundingBox boundingBoxCrossSection,
            Func<CurvePoint, EnumSurfaceFunctionType> position1AfterPoint,
            Func<CurvePoint, EnumSurfaceFunctionTypeLevel2> position2AfterPoint,
            Func<CurvePoint, bool> watertightAfterPoint,
            Dictionary<string, List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>> surfaceToPanelMapping,
            bool buildGeometryImmediately = true,
            string panelName = null, string xAftOverride = null, string xFwdOverride = null)
        {
            // A curve needs at least two points to form one segment; with fewer points nothing is
            // created and null is returned.
            if (curve.CurvePoints.Count < 2)
            {
                return null;
            }

            // Null is also returned when the level-2 position of every curve point is Rise.
            // Because the check above guarantees at least two points, this All test is never
            // vacuously true.
            if (curve.CurvePoints.All(s => position2AfterPoint(s) == EnumSurfaceFunctionTypeLevel2.Rise))
            {
                return null;
            }

            GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D generic3DPanel;
            using (new InitializationScope())
            {
                // The curve's own bounding box is used only to choose a default name.
                BoundingBox curveBoundingBox = curve.BoundingBox;
                // Collects existing panels that the new segments split, so that CreateNodes can
                // rebuild all of them in one call.
                HashSet<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> changedSurfaces = new HashSet<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>();


                // The panel is treated as outer shell only if every point reports OUTERSHELL; a
                // single point of another type makes it a general panel.
                bool isOuterShell = curve.CurvePoints.All(s => position1AfterPoint(s) == EnumSurfaceFunctionType.OUTERSHELL);

                // A caller-supplied, non-blank name wins; otherwise GetPanelName derives one from
                // the shape.
                if (string.IsNullOrWhiteSpace(panelName))
                {
                    GetPanelName(isOuterShell, boundingBoxCrossSection, curveBoundingBox, out panelName);
                }

                generic3DPanel = part.CreateGeneralPanel(panelName);
                generic3DPanel.Name = panelName;
                // isOuterShellDefault is already setting false for us if curve isn't at the outer hull
                // However, if for some reason it is the outer hull and a Hull type (Hull, Shell, OuterHull, OuterCasing are valid for this), but shouldn't be, this still initializes it correctly
                // otherwise we would have to initialize all curve points to Shell type and the UI would then show Shell as function type for all segments
                if (isOuterShell && (!generic3DPanel.IsOuterShell()))
                {
                    // Setting this function type also sends CreateNodes down its outer-shell
                    // branch. That branch ignores the per-point callbacks for type and position
                    // and assigns position codes after all segments exist.
                    generic3DPanel.FunctionType = EnumSurfaceFunctionType.OUTERSHELL;
                }

                // Create new GP: Aft & Fore
                var xAft = string.IsNullOrWhiteSpace(xAftOverride) ? part.GetXStartExpressionForScript() : xAftOverride;
                // As with the aft position, a null or whitespace forward override falls back to
                // the part's end expression for scripts.
                var xFwd = string.IsNullOrWhiteSpace(xFwdOverride) ? part.GetXEndExpressionForScript() : xFwdOverride;
                GeneralPanel generalPanelAft =
                    generic3DPanel.CreateGeneralPanel(EnumProjection.LocationPlane_XY, xAft);
                GeneralPanel generalPanelFwd =
                    generic3DPanel.CreateGeneralPanel(EnumProjection.LocationPlane_XY, xFwd);
                // A curve made only of straight pieces gives flat defaults on both location
                // panels; any curved piece makes both default to curved.
                generalPanelAft.IsCurvedDefault = !curve.IsPiecewiseStraight();
                generalPanelAft.IsOuterShellDefault = isOuterShell;
                generalPanelAft.Name = "Aft";
                generalPanelFwd.IsCurvedDefault = !curve.IsPiecewiseStraight();
                generalPanelFwd.IsOuterShellDefault = isOuterShell;
                generalPanelFwd.Name = "Fwd";

                // Nodes are added inside the same initialization scope. With
                // buildGeometryImmediately false, no segment is split and no geometry is built
                // here.
                CreateNodes(part, boundingBoxCrossSection, position1AfterPoint, position2AfterPoint, watertightAfterPoint, curve,
                    surfaceToPanelMapping, buildGeometryImmediately, changedSurfaces, generic3DPanel);
            }

            part.CreateNewInstanceUndoRedoAction(generic3DPanel);
            return generic3DPanel;
        }

        /// <summary>
        /// Adds one UV node per curve point to the panel's first general panel and one segment per
        /// consecutive pair, all inside one UV-node undo scope. Each segment takes its properties
        /// from its start point: points A, B, C give three nodes and two segments, AB configured
        /// from A and BC from B.
        /// </summary>
        public static void CreateNodes(
            GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart part, BoundingBox boundingBoxCrossSection,
            Func<CurvePoint, EnumSurfaceFunctionType> position1AfterPoint,
            Func<CurvePoint, EnumSurfaceFunctionTypeLevel2> position2AfterPoint,
            Func<CurvePoint, bool> watertightAfterPoint,
            Curve curve,
            Dictionary<string, List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>> surfaceToPanelMapping,
            bool buildGeometryImmediately,
            HashSet<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> changedSurfaces,
            GALDALOR.Commons.SurfaceConcepts.GeneralPanel3D panel)
        {
            CurvePoint currentCurvePoint;
            
            currentCurvePoint = curve.CurvePoints[0];
            GeneralPanel generalPanelFwd = panel.GeneralPanels.First();
            var allCurvePoints = curve.CurvePoints.ToList();
            // The transaction is completed only after every node, segment, position code and the
            // watertight flag are set; an exception earlier leaves it uncompleted.
            using (UVNodesCollectionChangedTransactionScope transactionScope = generalPanelFwd.BeginUVNodesUndoScope())
            {
                UVNode uvNode;
                UVSegment newSegment;
                // The segment returned with the first node is not configured; only the segment
                // returned for each node added in the loop is.
                uvNode = generalPanelFwd.NewNode(true, out newSegment);
                // The curve's Y and Z become the node's U and V, both stored as expressions.
                uvNode.SetUAndV(currentCurvePoint.Y, EnumCoordinateType.Expression, currentCurvePoint.Z, EnumCoordinateType.Expression, false);
                TrySetSnapPanel(uvNode, currentCurvePoint, surfaceToPanelMapping);

                for (int i = 1; i < allCurvePoints.Count; i++)
                {
                    CurvePoint nextCurvePoint = allCurvePoints[i];
                    uvNode = generalPanelFwd.NewNode(true, out newSegment);
                    uvNode.SetUAndV(nextCurvePoint.Y, EnumCoordinateType.Expression, nextCurvePoint.Z,
                        EnumCoordinateType.Expression, false);
                    TrySetSnapPanel(uvNode, nextCurvePoint, surfaceToPanelMapping);

                    // The last point has no following segment, so it is never checked as a
                    // knuckle.
                    if (i != allCurvePoints.Count - 1)
                    {
                        // Knuckle here because of compatibility, should not be used anymore for hull code determination
                        CreateGeneralPanelFromCurveHelper.SetKnuckleNodeIfNeeded(uvNode, nextCurvePoint);
                    }

                    EnumSurfaceFunctionType p1;
                    EnumSurfaceFunctionTypeLevel2 p2;
                    // On an outer-shell panel, segments first get the Curve and UNDEFINED
                    // placeholders, which SetOuterShellPositionCodes then replaces once the whole
                    // chain exists.
                    if (panel.FunctionType == EnumSurfaceFunctionType.OUTERSHELL) // old code outer shell
                    {
                        p1 = EnumSurfaceFunctionType.Curve;
                        p2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                    }
                    else
                    {
                        p1 = position1AfterPoint(currentCurvePoint);
                        p2 = position2AfterPoint(currentCurvePoint);
                    }

                    // Watertightness, like the type and position, comes from the start point of
                    // the segment.
                    var watertight = watertightAfterPoint(currentCurvePoint);

                    // The helper chooses between straight and curved settings based on the two end
                    // points.
                    if (CreateGeneralPanelFromCurveHelper.ShouldCreateStraightUVSegment(currentCurvePoint, nextCurvePoint))
                    {
                        CrossSectionCommandBase.SetStraightSegmentProperties(newSegment, p1, p2, new BoolParameter(watertight));
                    }
                    else
                    {
                        CrossSectionCommandBase.SetCurvedSegmentProperties(newSegment, p1, p2, new BoolParameter(watertight));
                    }

                    // Splitting can change other panels, so the changed ones are collected for the
                    // rebuild at the end.
                    if (buildGeometryImmediately)
                    {
                        changedSurfaces.UnionWith(generalPanelFwd.SplitNewSegmentAtIntersectingPanels(newSegment));
                    }

                    // The end point of this segment becomes the start point of the next one, which
                    // feeds the callbacks on the next pass.
                    currentCurvePoint = nextCurvePoint;
                }

                // set outer shell position codes after all segments are drawn
                if (panel.FunctionType == EnumSurfaceFunctionType.OUTERSHELL) // old code outer shell
                {
                    // Classification looks at neighbouring segments, such as the next segment
                    // being straight or the last segment, so it can only run once every segment
                    // exists.
                    SetOuterShellPositionCodes(generalPanelFwd, curve, boundingBoxCrossSection);
                }

                // Knuckle flags set during the loop are removed again where the helper decides
                // they are not needed.
                CreateGeneralPanelFromCurveHelper.RevertKnuckleNodesIfNotNeeded(generalPanelFwd);

                // The panel is watertight only if every segment of the general panel that received
                // the nodes is watertight; a single non-watertight segment makes it false.
                panel.IsWaterTight.Value = panel.GeneralPanels[0].UVSegments.ToList().TrueForAll(seg => seg.IsWaterTight.Value);
                transactionScope.Complete();
            }

            // Surfaces split during the loop are rebuilt first, then the new panel is built and a
            // scantlings panel is created for it.
            if (buildGeometryImmediately)
            {
                part.BuildAllGeometry(
                    changedSurfaces.Cast<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase>().ToList(),
                    GeometryAsyncService.Service);
                panel.BuildGeometry(GeometryAsyncService.Service);
                panel.CreateScantlingsPanel(null, true);
            }
        }

        /// <summary>
        /// Walks the segments in node order as a small state machine: bottom segments while a
        /// bottom is possible, then bilge segments, then deck segments. Once isDeckOutside is true,
        /// every remaining segment becomes STRDECK or DeckGeneral.
        /// </summary>
        private static void SetOuterShellPositionCodes(GeneralPanel generalPanel, Curve curve, BoundingBox boundingBoxCrossSection)
        {
            if (generalPanel == null || generalPanel.UVSegments.Count <= 0)
            {
                return;
            }

            // Parallel mid-ship needs more than two points and more than two segments, a |X| below
            // Snap1D for every point's in and out surface normal, and straight first and last
            // segments. When it holds, the bilge-height tests stop limiting the bilge:
            // IsAboveBilge, IsAboveMaxBilgeHeight and IsAtMaxBilgeHeight return false, and
            // IsBelowOrEqualMaxBilgeHeight returns true.
            var isParallelMidShip = curve.CurvePoints.Count > 2 && generalPanel.UVSegments.Count > 2
                                                                && curve.CurvePoints.All(cp =>
                                                                    Math.Abs(cp.SurfaceNormalIn.X) <
                                                                    Tolerance.Snap1D &&
                                                                    Math.Abs(cp.SurfaceNormalOut.X) <
                                                                    Tolerance.Snap1D)
                                                                && generalPanel.UVSegments[0].IsStraight.Value &&
                                                                generalPanel.UVSegments.Last().IsStraight.Value;

            // If the first node does not start below BottomMaxStartHeight, the walk starts
            // directly in deck mode and no segment can become bottom or bilge.
            var canHaveBottom = CanHaveBottom(generalPanel);
            bool isAboveBilge = !canHaveBottom;
            bool isBottomHandled = false;
            var isDeckOutside = isAboveBilge;

            for (int i = 0; i < generalPanel.UVSegments.Count; i++)
            {
                var segment = generalPanel.UVSegments[i];

                // In deck mode, a straight segment near the section top that ends on the centre
                // line becomes STRDECK; every other segment becomes DeckGeneral.
                if (isDeckOutside)
                {
                    if (IsStrengthDeck(segment, boundingBoxCrossSection))
                    {
                        CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.STRDECK);
                        continue;
                    }

                    CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.DeckGeneral);
                    continue;
                }

                // Bottom segments are accepted only while no non-bottom segment has been seen yet.
                if (!isAboveBilge && IsBottom(segment))
                {
                    CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.GBOTTOM);
                    isBottomHandled = true;
                    continue;
                }

                // The first segment that is not bottom closes the bottom phase for good. It
                // becomes deck if no bottom was found, if it is straight, or if it starts above
                // the bilge ceiling.
                isAboveBilge = true;
                if (!isBottomHandled || segment.IsStraight.Value || IsAboveBilge(segment, isParallelMidShip))
                {
                    isDeckOutside = true;
                    CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.DeckGeneral);
                    continue;
                }

                // A curved segment that follows the bottom is bilge; the check decides whether the
                // bilge ends with this segment.
                if (IsCurvedSegmentBilgeEnd(generalPanel, i, isParallelMidShip, out var needSplit))
                {
                    if (needSplit)
                    {
                        // The segment is split at the bilge ceiling by inserting a node at the
                        // position of its end node. The lower part becomes BILGE and the upper
                        // part DeckGeneral, and i is advanced so the inserted upper segment is not
                        // visited again.
                        var index = generalPanel.UVNodes.IndexOf(segment.EndNode.Value);
                        InsertPointAtMaxBilgeHeight(curve, generalPanel, index, out var segmentBefore, out var segmentAfter);
                        CrossSectionCommandBase.SetSegmentPositionCode(segmentBefore, EnumSurfaceFunctionType.BILGE);
                        CrossSectionCommandBase.SetSegmentPositionCode(segmentAfter, EnumSurfaceFunctionType.DeckGeneral);
                        i++;
                    }
                    else
                    {
                        CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.BILGE);
                    }

                    isDeckOutside = true;
                }
                else
                {
                    // The bilge continues, so the next segment is tested again with the same
                    // rules.
                    CrossSectionCommandBase.SetSegmentPositionCode(segment, EnumSurfaceFunctionType.BILGE);
                }
            }
        }
        
        /// <summary>
        /// Intersects the curve with the EnumIntersectPlane.YZ axis at the bilge ceiling and keeps
        /// only solutions that lie on the curve. The earliest of these along the curve becomes a
        /// new node inserted at node index i, which yields the two segments around it.
        /// </summary>
        private static void InsertPointAtMaxBilgeHeight(Curve curve, GeneralPanel panel, int i, out UVSegment segmentBefore, out UVSegment segmentAfter)
        {
            segmentBefore = null;
            segmentAfter = null;
            if (curve == null)
            {
                return;
            }

            var maxBilgeHeight = GetMaxBilgeHeight(panel);
            if (maxBilgeHeight > double.MaxValue)
            {
                return;
            }

            var points = curve.IntersectAxisAllSolutions(EnumIntersectPlane.YZ, maxBilgeHeight);
            List<Tuple<int, double, CurvePoint>> candidates = new List<Tuple<int, double, CurvePoint>>();
            double s = 0;
            int localIndex = 0;
            int curveIndex = 0;
            foreach (var point in points)
            {
                if (curve.ICurvePointOnCurve(point, out s, out localIndex, out curveIndex))
                {
                    candidates.Add(new Tuple<int, double, CurvePoint>(curveIndex, s, point));
                }
            }

            // The key orders by curve index and then by parameter, as long as the parameter stays
            // below 1000000. For example, (2, 0.3) gives 2000000.3, which is lower than 3000000.1
            // for (3, 0.1).
            var last = candidates.GetObjectWithMinValue(p => (p.Item1 * 1000000) + p.Item2);
            if (last != null)
            {
                panel.InsertNode(i, last.Item3.Point3D, out segmentBefore, out segmentAfter);
            }
        }

        /// <summary>
        /// Checks are made in this order. On the last segment, the bilge ends if the end node is
        /// below the ceiling plus tolerance. An end node within Snap1D of the ceiling ends it
        /// without a split, and an end node above the ceiling ends it with a split. A knuckle end
        /// node also ends it; otherwise it ends only when the next segment is straight.
        /// </summary>
        private static bool IsCurvedSegmentBilgeEnd(GeneralPanel panel, int segmentIndex, bool isParallelMidShip, out bool needSplit)
        {
            needSplit = false;
            UVSegment segment = panel.UVSegments[segmentIndex];
            if (segmentIndex == panel.UVSegments.Count - 1)
            {
                return IsBelowOrEqualMaxBilgeHeight(segment, isParallelMidShip);
            }

            if (IsAtMaxBilgeHeight(segment.EndNode.Value, isParallelMidShip))
            {
                return true; // just cut of curvature
            }

            if (IsAboveMaxBilgeHeight(segment, isParallelMidShip))
            {
                needSplit = true;
                return true;
            }

            if (segment.EndNode.Value.IsKnuckle.Value)
            {
                return true;
            }

            return panel.UVSegments[segmentIndex + 1].IsStraight.Value; //If we have curved after curved, we only take the uvNode if it's a knuckle, otherwise continue
        }

        /// <summary>
        /// Uses the segment's start node, so a segment that only ends above the ceiling still
        /// counts as below it here.
        /// </summary>
        private static bool IsAboveBilge(UVSegment segment, bool isParallelMidShip)
        {
            return !isParallelMidShip && segment.StartNode.Value.VPos.ValueInMeter > GetMaxBilgeHeight(segment.ParentPanel) + Tolerance.Default;
        }

        /// <summary>
        /// The end node is compared against the ceiling plus Tolerance.Default, so a node slightly
        /// above the ceiling still passes.
        /// </summary>
        private static bool IsBelowOrEqualMaxBilgeHeight(UVSegment segment, bool isParallelMidShip)
        {
            if (isParallelMidShip)
            {
                return true;
            }

            return segment.EndNode.Value.VPos.ValueInMeter < GetMaxBilgeHeight(segment.ParentPanel) + Tolerance.Default;
        }

        /// <summary>
        /// Uses the end node with the same tolerance as IsBelowOrEqualMaxBilgeHeight, so the two
        /// checks agree at the boundary.
        /// </summary>
        private static bool IsAboveMaxBilgeHeight(UVSegment segment, bool isParallelMidShip)
        {
            return !isParallelMidShip && segment.EndNode.Value.VPos.ValueInMeter > GetMaxBilgeHeight(segment.ParentPanel) + Tolerance.Default;
        }

        /// <summary>
        /// A tighter Snap1D window around the ceiling marks an end node that already sits on the
        /// bilge limit.
        /// </summary>
        private static bool IsAtMaxBilgeHeight(UVNode uvNode, bool isParallelMidShip)
        {
            return !isParallelMidShip && Math.Abs(uvNode.VPos.ValueInMeter - GetMaxBilgeHeight(uvNode.ParentPanel)) < Tolerance.Snap1D;
        }

        /// <summary>
        /// A null panel or a panel without nodes cannot have a bottom; otherwise the first node's V
        /// must be below BottomMaxStartHeight.
        /// </summary>
        private static bool CanHaveBottom(GeneralPanel panel)
        {
            var firstNode = panel?.UVNodes.FirstOrDefault();
            return firstNode != null && firstNode.VPos.ValueInMeter < BottomMaxStartHeight;
        }

        /// <summary>
        /// Measures the chord from the panel's first node, not from the segment's start, to the
        /// segment's end, so later segments are judged by overall slope. For example, first node
        /// (0, 0) and end (5, 0.1) give about 1.15 degrees, which fails when BottomMaxAngle is 0
        /// but passes the 2 degree rule if the segment is straight.
        /// </summary>
        private static bool IsBottom(UVSegment segment)
        {
            var firstNode = segment?.ParentPanel.UVNodes.FirstOrDefault();
            if (firstNode == null)
            {
                return false;
            }

            var endPointX = segment.EndNode.Value.UPos.ValueInMeter;
            var endPointY = segment.EndNode.Value.VPos.ValueInMeter;

            // A segment ending above the bilge ceiling is never bottom, whatever its angle.
            if (endPointY > GetMaxBilgeHeight(segment.ParentPanel))
            {
                return false;
            }

            var startPointX = firstNode.UPos.ValueInMeter;
            var startPointY = firstNode.VPos.ValueInMeter;

            var deltaX = Math.Abs(endPointX - startPointX);
            var deltaY = Math.Abs(endPointY - startPointY);

            // A vertical chord has no meaningful slope for a bottom, so it is rejected before the
            // angle is computed.
            if (Math.Abs(deltaX) < Tolerance.Default)
            {
                return false;
            }

            var angle = Math.Atan2(deltaY, deltaX) * 180 / Math.PI;

            if (angle < BottomMaxAngle + Tolerance.Default)
            {
                return true;
            }

            return segment.IsStraight.Value && angle < TolerantAngleForStraightBottomSegments;
        }

        /// <summary>
        /// A strength deck segment must be straight and end within 10 % of the section height of
        /// the section's top Z. Its end must also lie within Snap1D of U = 0 and it must be more
        /// horizontal than vertical. For a section from Z 0 to 20, the end V must lie within 2 of
        /// 20.
        /// </summary>
        private static bool IsStrengthDeck(UVSegment segment, BoundingBox crossSectionBoundingBox)
        {
            if (!segment.IsStraight.Value)
            {
                return false;
            }

            var height = crossSectionBoundingBox.MaxPoint.Z - crossSectionBoundingBox.MinPoint.Z;
            var startPointX = segment.StartNode.Value.UPos.ValueInMeter;
            var startPointY = segment.StartNode.Value.VPos.ValueInMeter;
            var endPointX = segment.EndNode.Value.UPos.ValueInMeter;
            var endPointY = segment.EndNode.Value.VPos.ValueInMeter;

            var deltaX = Math.Abs(endPointX - startPointX);
            var deltaY = Math.Abs(endPointY - startPointY);
            
            return Math.Abs(endPointY - crossSectionBoundingBox.MaxPoint.Z) < 0.1 * height &&
                   Math.Abs(endPointX) < Tolerance.Snap1D && deltaY < deltaX;
        }

        /// <summary>
        /// Looks for an intersection edge point that is the same object as cp or lies within snap
        /// distance of it. For such a point, the first intersecting edge is matched to the limit
        /// surface whose intersection curves contain that edge's curve, and that surface's parent
        /// concept name is returned. Null is returned when nothing matches.
        /// </summary>
        private static string GetSnapPanelAtCurvePoint(CurvePoint cp)
        {
            if (cp?.Curve?.IntersectionEntries == null)
            {
                return null;
            }

            foreach (FaceIntersectEntry x in cp.Curve.IntersectionEntries)
            {
                foreach (EdgeCurvePointEntry a in x.EdgePoints)
                {
                    if (a.Point == cp || a.Point.DistanceToSquared(cp) < Tolerance.SnapSquared)
                    {
                        if (a.HasIntersectingEdges)
                        {
                            if (a.GetIntersectingEdges.FirstOrDefault()?.CurveReference?.Surface is SurfaceObject surfaceObject)
                            {
                                // Only limits that actually have a surface are searched, since the
                                // name is read from that surface.
                                foreach (SurfaceLimit surfaceLimit in surfaceObject.LimitSurfaces.Where(l => l.HasSurface(out Surface _)))
                                {
                                    foreach (Curve c in surfaceLimit.IntersectionCurves)
                                    {
                                        if (c == a.GetIntersectingEdges.FirstOrDefault()?.CurveReference.Curve)
                                        {
                                            return surfaceLimit.Surface.ParentConceptScriptableName;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Check if we have intersection entries, and then from all intersection Surface limits (panels),
        /// take the surface limit (panel) closest to the point that intersects (or is within) our new general panel
        /// and assign this as the snapping panel for this general panel
        /// </summary>
        /// <param name="node">Ready created UV node of a newly created general panel</param>
        /// <param name="point">CurvePoint (absolute coordinates) containing SurfaceIntersectionEntries
        /// which reference their intersected panels</param>
        /// <param name="surfaceToPanelMapping">Dictionary of all already existing panels with their
        /// parent surface scriptable name as key to then assign
        /// the panels inside the list as possible snap panels</param>
        private static void TrySetSnapPanel(UVNode node, CurvePoint point,
            Dictionary<string, List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>> surfaceToPanelMapping)
        {
            // Any null input leaves the node without a snap panel.
            if (node == null || point == null || surfaceToPanelMapping == null)
            {
                return;
            }

            var snapPanelName = GetSnapPanelAtCurvePoint(point);

            // The name must be a key in the mapping; panels of unknown surfaces are not
            // considered.
            if (string.IsNullOrWhiteSpace(snapPanelName) ||
                !surfaceToPanelMapping.TryGetValue(snapPanelName, out var possibleSnapPanels))
            {
                return;
            }

            IEnumerable<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> panels = GetPossibleSnapPanels(node, possibleSnapPanels);
            var snapPanel = PanelClosestToPoint(point, panels);

            if (snapPanel == null)
            {
                return;
            }

            // Both U and V snap to the same panel, on this node and on every node in its
            // OtherNodes.
            node.SnapPanelU = snapPanel.ScriptableName;
            node.SnapPanelV = snapPanel.ScriptableName;
            foreach (UVNode otherNode in node.OtherNodes)
            {
                otherNode.SnapPanelU = snapPanel.ScriptableName;
                otherNode.SnapPanelV = snapPanel.ScriptableName;
            }
        }

        private static IEnumerable<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> GetPossibleSnapPanels(UVNode node,
            IReadOnlyCollection<GeneralPanel3DBase> allPanels)
        {
            // Returns an empty list when the node has no parent panel; otherwise the filter runs
            // lazily when the result is enumerated.
            GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase nodePanel = node?.ParentPanel3D;
            if (nodePanel == null || allPanels == null)
            {
                return new List<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase>();
            }

            // Only take those panels whose general panel locations are equal to or inside the locations of the panel we add.
            return allPanels.Where(p => nodePanel.IsGeneralPanelLocationsEqualToOrInside(p));
        }

        /// <summary>
        /// Distance is measured from each candidate's first general panel curve to a point at that
        /// panel's location plane with the curve point's Y and Z. A panel without general panels
        /// scores double.MaxValue. The nearest panel is accepted only if its squared distance is
        /// below 0.1, roughly 0.316 m, and the negated comparison also rejects NaN.
        /// </summary>
        private static GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase PanelClosestToPoint(CurvePoint point, IEnumerable<GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase> possiblePanels)
        {
            var minDist = possiblePanels.GetObjectWithMinValue(panel =>
            {
                var firstGp = panel.GeneralPanels.FirstOrDefault();
                if (firstGp == null)
                {
                    return double.MaxValue;
                }

                return firstGp.Curve.GetDistanceSquaredToPoint(new Point3D(firstGp.LocationPlaneValue.ValueInMeter, point.Y, point.Z));
            }, out var distance);

            if (!(distance < 0.1))
            {
                return null;
            }

            return minDist;
        }

        /// <summary>
        /// Names the panel from its extents compared with the section's. For a section 20 wide and
        /// 15 high, a panel 0.5 wide and 10 high has a width below 10 / 5 and a height above 7.5,
        /// so it is a longitudinal bulkhead. At height 6 it is a girder. A panel matching none of
        /// these rules keeps "General Panel".
        /// </summary>
        private static void GetPanelName(bool isOuterShell, BoundingBox bbCs, BoundingBox bbPanel, out string panelName)
        {
            panelName = "General Panel";
            if (isOuterShell)
            {
                panelName = "Outer Shell";
                return;
            }

            // usually bbPanel should be inside bbCs, but they may be adjacent if creating a GP using the bottom or deck as reference curve
            double csY = bbCs.MaxPoint.Y - bbCs.MinPoint.Y;
            double csZ = bbCs.MaxPoint.Z - bbCs.MinPoint.Z;
            double panelY = bbPanel.MaxPoint.Y - bbPanel.MinPoint.Y;
            double panelZ = bbPanel.MaxPoint.Z - bbPanel.MinPoint.Z;

            if (panelY > csY * 0.5 && panelZ > csZ * 0.5)
            {
                panelName = "Inner Bottom & Inner Side";
            }
            else if (panelY < panelZ / 5)
            {
                if (panelZ > csZ * 0.5)
                {
                    // Invariant culture keeps the decimal point in the name independent of the
                    // user's locale.
                    panelName = @"Longitudinal Bulkhead at " + bbPanel.MinPoint.Y.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    panelName = @"Longitudinal girder at " + bbPanel.MinPoint.Y.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (panelZ < panelY / 5)
            {
                if (panelY > csY * 0.5)
                {
                    panelName = @"Deck";
                }
                else
                {
                    panelName = @"Stringer at " + bbPanel.MinPoint.Z.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Collects the distinct snap panel names found at the curve's points; points without a
        /// match add nothing.
        /// </summary>
        public static HashSet<string> GetSnapPanelsOfCurve(GALDALOR.Commons.SurfaceGeometry.Curve curve)
        {
            var snapPanelsOfCurve = new HashSet<string>();
            foreach (CurvePoint t in curve.CurvePoints)
            {
                var snapPanelName = GetSnapPanelAtCurvePoint(t);
                if (!string.IsNullOrEmpty(snapPanelName))
                {
                    snapPanelsOfCurve.Add(snapPanelName);
                }
            }

            return snapPanelsOfCurve;
        }

        /// <summary>
        /// The bilge ceiling is the first node's V plus 20 % of the ship data's D value; a first
        /// node at 0.5 and D of 25 give 5.5. When there is no ship data, no panel, no nodes or a D
        /// below tolerance, double.MaxValue is returned, which makes the above-ceiling checks
        /// false.
        /// </summary>
        private static double GetMaxBilgeHeight(GeneralPanel panel)
        {
            var shipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance();
            if (shipData == null || panel == null || panel.UVNodes.Count <= 0 || shipData.MainDimensions.D.ValueInMeter < Tolerance.Default)
            {
                return double.MaxValue;
            }

            var buildingHeightStart = panel.UVNodes[0].VPos.ValueInMeter;
            return buildingHeightStart + shipData.MainDimensions.D.ValueInMeter * 0.2;
        }

        /// <summary>
        /// Height in meters, compared against the first node's V in CanHaveBottom; it defaults to
        /// 0.2 and can be changed by callers.
        /// </summary>
        public static double BottomMaxStartHeight { get; set; } = 0.2;
    }
}
