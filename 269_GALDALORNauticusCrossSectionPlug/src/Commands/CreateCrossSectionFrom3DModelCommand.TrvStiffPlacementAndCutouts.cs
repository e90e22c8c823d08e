/*
 * Decides whether a transverse stiffener from the global 3D model belongs on a cross-section
 * panel, and turns global-model cut-outs and stiffener path ends into cross-section objects. Both
 * IsTrvStiffNearEnough overloads apply the same test. Parts that are not calculation parts accept
 * every stiffener, and a stiffener at the section's X is accepted. Otherwise the longitudinal
 * stiffeners that the temporary path ends on decide, with a standard span from
 * WebSpacingCalculator as the fallback. CreateCutouts clips cut-outs that cross the centre line
 * before placing them on the nearest segment. IdealizeTrvStiffPathPosition swaps a path end's 3D
 * point for a reference to the nearest node or stiffener, using the two node filters at the end.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using Point2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static partial class CreateCrossSectionFrom3DModelCommand
    {
        /// <summary>
        /// Uses a temporary stiffener the caller has already built. Example: section at X = 50.0
        /// and stiffener box min X = 51.2; if the start longitudinal stiffener's span at X = 50
        /// runs from 48 to 52, then 51.2 lies inside and the result is true.
        /// </summary>
        private static bool IsTrvStiffNearEnough(Stiffener tempStiffener, Panel panel,
            TrvStiffener2DIntersect globalModelStiffener)
        {
            // Panels without a CrossSectionPart are rejected; cross-section parts that are not
            // calculation parts accept the stiffener without any distance check.
            var csPart = panel.StructuralPart as CrossSectionPart;
            if (csPart == null)
                return false;
            if (!(panel.StructuralPart is CrossSectionCalculationPart))
            {
                return true;
            }

            // The stiffener's longitudinal position is the smallest X of its bounding box, not its
            // middle.
            var globalModelStiffenerPathStartX = globalModelStiffener.Stiffener.GetBoundingBox().MinPoint.X;

            var longitudinalDistance = Math.Abs(globalModelStiffenerPathStartX - csPart.Position.ValueInMeter);
            //stiffener is at the same longitudnal position as cs panel
            if (Math.Abs(longitudinalDistance) < Tolerance.SnapTolerant)
                return true;

            //find the two longitudnal stiffeners above and below
            Stiffener startStiff;
            Stiffener endStiff;
            // Only PathPositions paths can point at longitudinal stiffeners; any other path type
            // goes straight to the standard-span fallback.
            if (tempStiffener.Path is PathPositions tempExtruStiffPath)
            {
                // An end that references a stiffener is resolved by name to that panel stiffener's
                // global-model counterpart; no name match or another reference type gives null.
                startStiff = tempExtruStiffPath.StartPosition.StructureReference.ReferenceType ==
                             StructureReferenceType.Stiffener
                    ? panel.LongitudinalStiffeners.FirstOrDefault(s =>
                            s.Name == tempExtruStiffPath.StartPosition.StructureReference.PanelObjectName)
                        ?.GlobalModelReference.Value
                    : null;
                endStiff = tempExtruStiffPath.EndPosition.StructureReference.ReferenceType ==
                           StructureReferenceType.Stiffener
                    ? panel.LongitudinalStiffeners.FirstOrDefault(s =>
                            s.Name == tempExtruStiffPath.EndPosition.StructureReference.PanelObjectName)
                        ?.GlobalModelReference.Value
                    : null;

                //found start lineal stiffener - check stuff
                if (startStiff != null)
                {
                    // Min/Max sort the span bounds because a span may run either way; the test is
                    // strict, so a stiffener exactly on a span end is not accepted here.
                    var pathPositions = startStiff.GetSpanAtX(csPart.Position.ValueInMeter);
                    if (pathPositions != null)
                    {
                        var globalModelPipeX1 = Math.Min(pathPositions.StartPoint.X, pathPositions.EndPoint.X);
                        var globalModelPipeX2 = Math.Max(pathPositions.StartPoint.X, pathPositions.EndPoint.X);

                        if (globalModelStiffenerPathStartX > globalModelPipeX1 &&
                            globalModelStiffenerPathStartX < globalModelPipeX2)
                        {
                            return true;
                        }
                    }
                }

                //found end lineal stiffener - check stuff
                if (endStiff != null)
                {
                    var pathPositions = endStiff.GetSpanAtX(csPart.Position.ValueInMeter);
                    if (pathPositions != null)
                    {
                        var globalModelPipeX1 = Math.Min(pathPositions.StartPoint.X, pathPositions.EndPoint.X);
                        var globalModelPipeX2 = Math.Max(pathPositions.StartPoint.X, pathPositions.EndPoint.X);

                        if (globalModelStiffenerPathStartX > globalModelPipeX1 &&
                            globalModelStiffenerPathStartX < globalModelPipeX2)
                        {
                            return true;
                        }
                    }
                }

                // Once an end stiffener was found but neither span held the transverse stiffener,
                // the candidate is rejected instead of reaching the standard-span fallback.
                if (startStiff != null || endStiff != null)
                    return false;
            }

            // No standard span at this X means rejection. Example: span 3.2, distance 1.5, spacing
            // 800 gives 1.5 < 3.2 and 800 < 3200, so true.
            if (!WebSpacingCalculator.TryGetStandardSpan(csPart.Position.ValueInMeter, out var spanForStandardDist))
                return false;

            return longitudinalDistance < spanForStandardDist &&
                   (globalModelStiffener.Spacing < (spanForStandardDist * 1000));
        }

        /// <summary>
        /// Same decision as the overload above, but it builds the temporary stiffener itself from
        /// the intersection and projection, and returns false when that construction fails.
        /// </summary>
        private static bool IsTrvStiffNearEnough(Panel crossSectionPanel,
            PanelIntersection panelIntersection,
            Projection2D projection,
            TrvStiffener2DIntersect globalModelStiffener)
        {
            var csPart = crossSectionPanel.StructuralPart as CrossSectionPart;
            if (csPart == null)
                return false;
            if (!(crossSectionPanel.StructuralPart is CrossSectionCalculationPart))
            {
                return true;
            }

            var globalModelStiffenerPathStartX = globalModelStiffener.Stiffener.GetBoundingBox().MinPoint.X;

            var longitudinalDistance = Math.Abs(globalModelStiffenerPathStartX - csPart.Position.ValueInMeter);
            //stiffener is at the same longitudnal position as cs panel
            if (Math.Abs(longitudinalDistance) < Tolerance.SnapTolerant)
                return true;

            var panelBoundingBox = crossSectionPanel.BoundingBox;

            // Only the first surface concept on the panel is used; one that is not a
            // GeneralPanel3DBase is passed on as null.
            var panelSurfaceConcept = crossSectionPanel.GetSurfaceConceptsOnPanel().FirstOrDefault() as GeneralPanel3DBase;

            // The section's longitudinal position is what is handed over as the lateral position.
            var lateralPosition = csPart.Position.ValueInMeter;

            // Building the input data comes after the same-position test, so stiffeners at the
            // section's X are accepted without building anything.
            if (!TryCreateTrvStiffenerInputData(panelIntersection, crossSectionPanel, panelSurfaceConcept, projection, lateralPosition, globalModelStiffener, panelBoundingBox, 
                    out var tempStiffener, out var allBoundaryNodes))
            {
                return false;
            }

            //find the two longitudnal stiffeners above and below
            Stiffener startStiff;
            Stiffener endStiff;
            if (tempStiffener.Path is PathPositions tempExtruStiffPath)
            {
                startStiff = tempExtruStiffPath.StartPosition.StructureReference.ReferenceType ==
                             StructureReferenceType.Stiffener
                    ? crossSectionPanel.LongitudinalStiffeners.FirstOrDefault(s =>
                            s.Name == tempExtruStiffPath.StartPosition.StructureReference.PanelObjectName)
                        ?.GlobalModelReference.Value
                    : null;
                endStiff = tempExtruStiffPath.EndPosition.StructureReference.ReferenceType ==
                           StructureReferenceType.Stiffener
                    ? crossSectionPanel.LongitudinalStiffeners.FirstOrDefault(s =>
                            s.Name == tempExtruStiffPath.EndPosition.StructureReference.PanelObjectName)
                        ?.GlobalModelReference.Value
                    : null;

                //found start lineal stiffener - check stuff
                if (startStiff != null)
                {
                    var pathPositions = startStiff.GetSpanAtX(csPart.Position.ValueInMeter);
                    if (pathPositions != null)
                    {
                        var globalModelPipeX1 = Math.Min(pathPositions.StartPoint.X, pathPositions.EndPoint.X);
                        var globalModelPipeX2 = Math.Max(pathPositions.StartPoint.X, pathPositions.EndPoint.X);

                        if (globalModelStiffenerPathStartX > globalModelPipeX1 &&
                            globalModelStiffenerPathStartX < globalModelPipeX2)
                        {
                            return true;
                        }
                    }
                }

                //found end lineal stiffener - check stuff
                if (endStiff != null)
                {
                    var pathPositions = endStiff.GetSpanAtX(csPart.Position.ValueInMeter);
                    if (pathPositions != null)
                    {
                        var globalModelPipeX1 = Math.Min(pathPositions.StartPoint.X, pathPositions.EndPoint.X);
                        var globalModelPipeX2 = Math.Max(pathPositions.StartPoint.X, pathPositions.EndPoint.X);

                        if (globalModelStiffenerPathStartX > globalModelPipeX1 &&
                            globalModelStiffenerPathStartX < globalModelPipeX2)
                        {
                            return true;
                        }
                    }
                }

                //no hits with plate cs and lineals so return false just to be safe
                if (startStiff != null || endStiff != null)
                    return false;
            }

            if (!WebSpacingCalculator.TryGetStandardSpan(csPart.Position.ValueInMeter, out var spanForStandardDist))
                return false;

            return longitudinalDistance < spanForStandardDist &&
                   (globalModelStiffener.Spacing < (spanForStandardDist * 1000));
        }

        /// <summary>
        /// A spacing at or below Tolerance.Snap1D counts as unset and is replaced by the first
        /// span's spacing; a stiffener with no spans keeps its value.
        /// </summary>
        private static void SetSpacingFrom3DModel(TrvStiffener2DIntersect stiffener2D)
        {
            if (stiffener2D.Spacing > Tolerance.Snap1D)
                return;

            var firstStiffenerSpan = stiffener2D.Stiffener.Spans.FirstOrDefault();
            if (firstStiffenerSpan != null)
            {
                stiffener2D.Spacing = firstStiffenerSpan.Spacing;
            }
        }

        /// <summary>
        /// For each 2D cut-out, the nearest panel segment to its midpoint is found with no distance
        /// limit. Cut-outs inside the section's X range become rectangular cut-outs on that
        /// segment. Non-watertight ones outside it only mark the segment as not watertight.
        /// </summary>
        private static void CreateCutouts(PanelIntersection panelIntersection, Panel panel, GeneralPanel3DBase surfacePanel2D, CrossSectionPart csPart)
        {
            foreach (var cutout in panelIntersection.CutOuts.OfType<CutOut2DIntersect>())
            {
                var startNode = cutout.StartNode as IPoint2D;
                var endNode = cutout.EndNode as IPoint2D;

                // Ends that are not IPoint2D cannot be measured, so the cut-out is skipped.
                if (startNode == null || endNode == null)
                    continue;

                // Only cut-outs spanning both sides are clipped; on a panel that is neither port
                // nor starboard both ends stay as they are.
                if (IsCutoutCrossingCentreLine(cutout))
                {
                    if (surfacePanel2D.Surface.IsAtPortSide())
                    {
                        AdjustCutoutToPortSide(ref startNode, ref endNode);
                    }
                    else if (surfacePanel2D.Surface.IsAtStarBoardSide())
                    {
                        AdjustCutoutToStarboardSide(ref startNode, ref endNode);
                    }
                }

                // The probe point takes the first general panel's location plane value as X and
                // the 2D midpoint as Y and Z. Example: ends (-0.4, 10) and (0, 10) give Y = -0.2,
                // Z = 10.
                var pointToCheck = new Point3D(surfacePanel2D.GeneralPanels[0].LocationPlaneValue.ValueInMeter, ((startNode.X + endNode.X) / 2), ((startNode.Y + endNode.Y) / 2));
                var segment = surfacePanel2D.GeneralPanels[0].GetNearestSegment(pointToCheck, double.MaxValue);

                if (segment != null && IsCutoutWithinCrossSectionRange(cutout.CutOut, csPart))
                {
                    // length1 is the cut-out width and length2 the offset from the segment start
                    // to the nearer end. Example: start node (0, 10) and ends (0.5, 10) and (1.3,
                    // 10) give length1 = 0.8 and length2 = 0.5.
                    var length1 = startNode.DistanceTo(endNode);
                    var length2 = Math.Min(segment.StartNode.Value.DistanceTo(startNode), segment.StartNode.Value.DistanceTo(endNode));

                    var cutoutCreated = CreateCutOutHelper.AddSimplifiedCutout(panel, segment, new LengthParameter(length1), new LengthParameter(length2), OpeningMode.Rectangle,
                        segment.StartNode.Value, null, cutout.CutOut.IsWaterTight).ObjectCreated as CutOut;

                    if (cutoutCreated != null)
                    {
                        // The new cut-out keeps the source's external reference; only calculation
                        // parts also link back to the global-model cut-out.
                        cutoutCreated.ExternalReference = cutout.CutOut.ExternalReference;
                        if (csPart is CrossSectionCalculationPart)
                        {
                            cutoutCreated.GlobalModelReference = cutout.CutOut;
                        }
                    }
                }
                else if (segment != null && cutout.CutOut.IsWaterTight == false)
                {
                    // A non-watertight cut-out lying outside the section range still makes its
                    // nearest segment non-watertight.
                    segment.IsWaterTightGUIExpression = false;
                }
            }
        }

        /// <summary>
        /// Builds a line through both ends' X values at cutoutEnd's Y and intersects it with the
        /// plane at 0 to get the centre-line crossing. Only the first end found with negative X is
        /// moved onto X = 0 at that height. If there is no intersection, nothing changes.
        /// </summary>
        private static void AdjustCutoutToPortSide(ref IPoint2D cutoutStart, ref IPoint2D cutoutEnd)
        {
            var curvePointList = new List<Point3D> { new Point3D(0, cutoutStart.X, cutoutEnd.Y), new Point3D(0, cutoutEnd.X, cutoutEnd.Y) };
            var curve = Curve.CreateCurveStraightSegments(curvePointList);
            var axisPt = curve.IntersectAxis(EnumIntersectPlane.YZ, 0);
            if (axisPt != null)
            {
                if (cutoutStart.X < 0)
                {
                    cutoutStart = new Point2D(0, axisPt.Z);
                }
                else if (cutoutEnd.X < 0)
                {
                    cutoutEnd = new Point2D(0, axisPt.Z);
                }
            }
        }

        /// <summary>
        /// Mirror of the port version: the first end found with positive X is moved onto the centre
        /// line.
        /// </summary>
        private static void AdjustCutoutToStarboardSide(ref IPoint2D cutoutStart, ref IPoint2D cutoutEnd)
        {
            var curvePointList = new List<Point3D> { new Point3D(0, cutoutStart.X, cutoutEnd.Y), new Point3D(0, cutoutEnd.X, cutoutEnd.Y) };
            var curve = Curve.CreateCurveStraightSegments(curvePointList);
            var axisPt = curve.IntersectAxis(EnumIntersectPlane.YZ, 0);
            if (axisPt != null)
            {
                if (cutoutStart.X > 0)
                {
                    cutoutStart = new Point2D(0, axisPt.Z);
                }
                else if (cutoutEnd.X > 0)
                {
                    cutoutEnd = new Point2D(0, axisPt.Z);
                }
            }
        }

        /// <summary>
        /// Each end must lie more than Tolerance.Snap from zero on opposite sides. Example: -0.5
        /// and 0.5 cross, while 0 and 0.5 do not.
        /// </summary>
        private static bool IsCutoutCrossingCentreLine(CutOut2DIntersect cutout)
        {
            return (cutout.StartNode.X < -Tolerance.Snap && cutout.EndNode.X > Tolerance.Snap) || (cutout.EndNode.X < -Tolerance.Snap && cutout.StartNode.X > Tolerance.Snap);
        }

        /// <summary>
        /// Overlap test in X with strict bounds, so a box that only touches XStart or XEnd is out
        /// of range. Example: section 40–44 and cut-out 43.5–45 overlap.
        /// </summary>
        private static bool IsCutoutWithinCrossSectionRange(CutOut cutout, CrossSectionPart csPart)
        {
            if (cutout == null || csPart == null)
                return false;

            var csXMin = csPart.XStart.ValueInMeter;
            var csXMax = csPart.XEnd.ValueInMeter;
            var boundingBox = cutout.InternalBoundary.BoundingBox;
            return (boundingBox.MaxPoint.X > csXMin) && (boundingBox.MinPoint.X < csXMax);
        }

        /// <summary>
        /// Copies the end-connection and slots/lugs distribution strings, computed for this section
        /// part, onto the new values; Connections.Value must already be set.
        /// </summary>
        private static void UpdateConnections(CrossSectionPart csPart, Stiffener stiffener3D, Stiffener newStiffenerValues)
        {
            stiffener3D.GetConnectionDistributionStrings(out string endConn,
                out string slotsConn, csPart);
            newStiffenerValues.Connections.Value.EndConnectionDistributionString = endConn;
            newStiffenerValues.Connections.Value.SlotsAndLugsDistributionString = slotsConn;
        }

        /// <summary>
        /// The search runs only for XZ, MZ and XR projections. It checks nodes shared with other
        /// panels (strict &lt;), then stiffeners that have a StiffenerNew, where &lt;= lets a
        /// stiffener win ties. If the best squared distance still exceeds 0.01, free boundary nodes
        /// are tried. Example: node 0.04 and stiffener 0.02 pick the stiffener, but a free node at
        /// 0.005 then wins.
        /// </summary>
        private static void IdealizeTrvStiffPathPosition(PanelIntersection panelIntersection, Position position,
            GeneralPanel3DBase geometryPanel,
            Projection2D proj, LengthParameter spacing)
        {
            position.StructureReference.ReferenceType =
                StructureReferenceType.GirderWeb;

            var minDistIndex = -1;
            bool isPanelBoundaryNode = true;

            switch (proj.Projection)
            {
                case EnumProjection.XZ:
                case EnumProjection.MZ:
                case EnumProjection.XR:
                    {
                        var refY = position.Point3D.Point.Y;
                        var refZ = position.Point3D.Point.Z;
                        double minDistance = double.MaxValue;

                        foreach (var node in GetNodesWithIntersectingPanels(geometryPanel))
                        {
                            // Squared distances are compared, so the 0.01 threshold below equals a
                            // plain distance of 0.1.
                            var dist = node.DistanceToSquared(refY, refZ);
                            if (dist < minDistance)
                            {
                                minDistance = dist;
                                // Node indices refer to the first general panel's UVNodes, the
                                // same list the filter helpers read.
                                minDistIndex = geometryPanel.GeneralPanels[0].UVNodes.IndexOf(node);
                            }
                        }

                        foreach (var stiffener2DIntersect in panelIntersection.Stiffeners)
                        {
                            var stiffIntersect = stiffener2DIntersect as Stiffener2DIntersect;
                            if (stiffIntersect?.StiffenerNew != null)
                            {
                                var dist = stiffIntersect.Position.DistanceToSquared(refY, refZ);
                                if (dist <= minDistance)
                                {
                                    isPanelBoundaryNode = false;
                                    minDistance = dist;
                                    // This index refers to panelIntersection.Stiffeners instead,
                                    // which is why isPanelBoundaryNode records which list
                                    // minDistIndex belongs to.
                                    minDistIndex = panelIntersection.Stiffeners.IndexOf(stiffener2DIntersect);
                                }
                            }
                        }

                        if (minDistance > 0.01)
                        {
                            foreach (var node in GetNodesWithNoIntersectingPanels(geometryPanel))
                            {
                                var dist = node.DistanceToSquared(refY, refZ);
                                if (dist < minDistance)
                                {
                                    isPanelBoundaryNode = true;
                                    minDistance = dist;
                                    minDistIndex = geometryPanel.GeneralPanels[0].UVNodes.IndexOf(node);
                                }
                            }
                        }

                        break;
                    }
            }

            // The position becomes a lateral offset of the given spacing from the chosen
            // reference.
            position.DistanceReference.Value = EnumDistRef.Lateral;
            position.DistanceValue.ValueInMeter = spacing.ValueInMeter;
            if (isPanelBoundaryNode)
            {
                position.StructureReference.ReferenceNode =
                    geometryPanel.GeneralPanels[0].UVNodes[minDistIndex];
                position.StructureReference.ReferenceType =
                    StructureReferenceType.Node;
            }
            else
            {
                position.StructureReference.PanelObjectName =
                    ((Stiffener2DIntersect)panelIntersection.Stiffeners[minDistIndex]).StiffenerNew.Name;
                position.StructureReference.ReferenceType =
                    StructureReferenceType.Stiffener;
            }
            // The explicit 3D point is dropped once the reference is set.
            position.Point3D = null;
        }

        /// <summary>
        /// Keeps nodes of the first general panel where at least one intersecting entry is another
        /// panel; a null panel or no general panels gives an empty list.
        /// </summary>
        private static IEnumerable<UVNode> GetNodesWithIntersectingPanels(GeneralPanel3DBase gp3D) =>
            (gp3D?.GeneralPanels.FirstOrDefault())?.UVNodes.Where(n => n
                .GetIntersectingPanelsAndSegments().Any(ip => ip.Item1 != gp3D)) ?? new List<UVNode>();
        
        /// <summary>
        /// Complement of the helper above: All is true on an empty sequence, so nodes with no
        /// intersections at all are also returned.
        /// </summary>
        private static IEnumerable<UVNode> GetNodesWithNoIntersectingPanels(GeneralPanel3DBase gp3D) =>
            (gp3D?.GeneralPanels.FirstOrDefault())?.UVNodes.Where(n => n
                .GetIntersectingPanelsAndSegments().All(ip => ip.Item1 == gp3D)) ?? new List<UVNode>();
    }
}
