/*
 * Intersects a panel's cutouts and plate strakes with section curves and stores the results on a
 * PanelIntersection as 2D segments, with the 3D Y and Z coordinates becoming the 2D X and Y. The
 * static IntersectMode chooses how cutouts are found. One path walks curve points tagged with
 * cutout seam names. Another picks one cutout per overlap group nearest to a section X. A third
 * serves cross sections drawn on the 3D model. Most segments come from TryGetCutoutIntersection,
 * which cuts a cutout's inner boundary with a plane of constant X and needs exactly two crossing
 * points. Plate intersection tries strakes first, then indexed-face plate groups, then general
 * plate groups, and stops at the first that applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.StructuralModel.Helpers;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public partial class ScantlingsIntersectHelper
    {
        /// <summary>
        /// Results of each curve are appended in curve order. CreateCrossSectionOn3DModel is tested
        /// first, so from here ShouldIntersectCutoutsForCrossSection never sees that mode.
        /// </summary>
        private static void IntersectCutOuts(IEnumerable<Curve> intersectionCurves, List<CutOut> cutOuts, PanelIntersection intersectionPanel)
        {
            // The panel's cutout list is cleared once before the loop, so after the loop it
            // holds the segments from every curve.
            intersectionPanel.CutOuts.Clear();
            // Set by the first curve that reaches the cross-section branch. With no curves, the
            // panel ends with an empty cutout list.
            bool crossSectionCutOutsAdded = false;
            foreach (Curve intersectCurve in intersectionCurves)
            {
                List<ICutOut2DIntersect> cutout2DIntersectsForSingleCurve = new List<ICutOut2DIntersect>();

                if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
                {
                    cutout2DIntersectsForSingleCurve.AddRange(IntersectCutOuts_CrossSectionOn3DModel(intersectCurve, cutOuts));

                }
                else if (ShouldIntersectCutoutsForCrossSection(intersectionPanel))
                {
                    // These segments do not depend on the curve, so they are added once only.
                    if (!crossSectionCutOutsAdded)
                    {
                        // The X of the projection's P1 point is the section position. Cutouts are
                        // chosen and cut relative to it, not relative to the curve.
                        cutout2DIntersectsForSingleCurve.AddRange(IntersectCutOutsCrossSection(cutOuts, intersectionPanel.Projection2D.P1.X));
                        crossSectionCutOutsAdded = true;
                    }
                }
                else
                {
                    cutout2DIntersectsForSingleCurve.AddRange(IntersectCutOutsGeneral(intersectCurve, cutOuts));
                }

                foreach (ICutOut2DIntersect cutout2DIntersect in cutout2DIntersectsForSingleCurve)
                {
                    intersectionPanel.CutOuts.Add(cutout2DIntersect);
                }
            }
        }

        /// <summary>
        /// Decides whether cutouts come from the cross-section selection instead of a walk over
        /// curve points. In CreateCrossSection mode the panel must sit under an ICrossSectionPart.
        /// In Create2DL mode the projection normal must lie within Tolerance.Snap of +X or -X.
        /// </summary>
        private static bool ShouldIntersectCutoutsForCrossSection(PanelIntersection panelIntersection)
        {
            if (panelIntersection == null)
            {
                return false;
            }

            if (IntersectMode == IntersectMode.CreateCrossSection)
            {
                return panelIntersection.Panel?.GetAncestor<ICrossSectionPart>() != null;
            }
            if (IntersectMode == IntersectMode.Create2DL)
            {
                //asume image in plane normal to X axis

                return panelIntersection.Projection2D != null &&
                       (Vector3D.AngleBetween(panelIntersection.Projection2D.Normal, Vector3D.UnitX) <
                        Tolerance.Snap ||
                        Vector3D.AngleBetween(panelIntersection.Projection2D.Normal, -Vector3D.UnitX) <
                        Tolerance.Snap);
            }

            // Reached for modes other than the two above. Called from IntersectCutOuts this is
            // always true, because CreateCrossSectionOn3DModel is handled before the call.
            return IntersectMode != IntersectMode.CreateCrossSectionOn3DModel;
        }

        private static IEnumerable<ICutOut2DIntersect> IntersectCutOutsGeneral(Curve intersectCurve, List<CutOut> cutOuts)
        {
            var cutOut2DIntersections = new List<ICutOut2DIntersect>();

            // Fewer than two points cannot form a segment, and with no cutouts nothing can match.
            if (intersectCurve.CurvePoints.Count < 2 || !cutOuts.Any())
                return cutOut2DIntersections;

            var firstCurvePoint = intersectCurve.CurvePoints.First();
            CutOut cutOut = FindCutoutForIntersectName(cutOuts, firstCurvePoint.IntersectSeamNames);

            // A first point on a cutout seam opens a segment.
            Point2D startNode = cutOut == null ? null : new Point2D {X = firstCurvePoint.Y, Y = firstCurvePoint.Z, EditableMode = EditModeEnum.EditOff};
            for (int i = 1; i < intersectCurve.CurvePoints.Count; i++)
            {
                var curvePoint = intersectCurve.CurvePoints[i];
                CutOut nextCutout = FindCutoutForIntersectName(cutOuts, curvePoint.IntersectSeamNames);
                // A point that matches a different cutout than the open one is ignored and the
                // segment stays open. With points tagged A, B, A, one segment for A runs from the
                // first to the third point, and B gets none. Points with no cutout match are
                // skipped.
                if (nextCutout != null)
                {
                    if (startNode == null)
                    {
                        startNode = new Point2D { X = curvePoint.Y, Y = curvePoint.Z, EditableMode = EditModeEnum.EditOff };
                        cutOut = nextCutout;
                    }
                    else if (FindCutoutForIntersectName(cutOuts, curvePoint.IntersectSeamNames) == cutOut)
                    {
                        ICutOut2DIntersect cutOut2DIntersect = new CutOut2DIntersect
                        {
                            StartNode = startNode,
                            EndNode = new Point2D { X = curvePoint.Y, Y = curvePoint.Z, EditableMode = EditModeEnum.EditOff },
                            CutOut = cutOut
                        };

                        cutOut2DIntersections.Add(cutOut2DIntersect);
                        // Closing resets both, so the next matching point opens a new segment. A
                        // segment still open when the curve ends is dropped.
                        startNode = null;
                        cutOut = null;
                    }
                }
            }

            // The first curve point's X is used as the section plane for all face-boundary
            // cutouts.
            double xInMeter = intersectCurve.CurvePoints[0].X;
            // These are appended after the walked segments, so a cutout found by both routes gives
            // two entries.
            var possibleCutouts = GetPossibleCutoutsWithInternalFaceBoundary(intersectCurve, cutOuts);
            foreach (var cutout in possibleCutouts)
            {
                // Passing false keeps the segment's width at xInMeter rather than at the cutout's
                // middle X.
                if (TryGetCutoutIntersection(cutout, xInMeter, out var cutOut2DIntersect, false)) cutOut2DIntersections.Add(cutOut2DIntersect);
            }

            return cutOut2DIntersections;
        }

        /// <summary>
        /// Generates a list of possible cutouts that must be shown in a Cross Section 3D Model.
        /// </summary>
        /// <param name="intersectCurve">The intersect curve.</param>
        /// <param name="cutOuts">The cut outs.</param>
        private static IEnumerable<ICutOut2DIntersect> IntersectCutOuts_CrossSectionOn3DModel(Curve intersectCurve, List<CutOut> cutOuts)
        {
            // Uses the same open/close pairing as IntersectCutOutsGeneral but keeps only the
            // cutouts, because each one is cut again at a single plane below.
            var cutOut2DIntersections = new List<ICutOut2DIntersect>();

            if (intersectCurve.CurvePoints.Count < 2 || !cutOuts.Any())
                return cutOut2DIntersections;

            var firstCurvePoint = intersectCurve.CurvePoints.First();

            var possibleCutouts = new List<CutOut>();
            var cutOut = FindCutoutForIntersectName(cutOuts, firstCurvePoint.IntersectSeamNames);
            var startNodeFound = cutOut != null;
            for (int i = 1; i < intersectCurve.CurvePoints.Count; i++)
            {
                var curvePoint = intersectCurve.CurvePoints[i];
                CutOut nextCutout = FindCutoutForIntersectName(cutOuts, curvePoint.IntersectSeamNames);
                if (nextCutout != null)
                {
                    if (!startNodeFound)
                    {
                        startNodeFound = true;
                        cutOut = nextCutout;
                    }
                    else if (FindCutoutForIntersectName(cutOuts, curvePoint.IntersectSeamNames) == cutOut)
                    {
                        // A cutout is collected only when a second point of the same cutout closes
                        // it. Points of other cutouts in between are ignored.
                        possibleCutouts.Add(cutOut);
                        startNodeFound = false;
                        cutOut = null;
                    }
                }
            }

            var possibleCutoutsWithInternalFaceEdges = GetPossibleCutoutsWithInternalFaceBoundary(intersectCurve, cutOuts);
            // Face-boundary cutouts are appended as they are, so a cutout collected by the walk
            // can appear twice.
            possibleCutouts.AddRange(possibleCutoutsWithInternalFaceEdges);

            double xInMeter = intersectCurve.CurvePoints[0].X;
            foreach (var cutout in possibleCutouts)
            {
                // Passing true resizes each segment about its centre to the cutout's breadth at
                // its own middle X.
                if (TryGetCutoutIntersection(cutout, xInMeter, out var cutOut2DIntersect, true)) cutOut2DIntersections.Add(cutOut2DIntersect);
            }

            return cutOut2DIntersections;
        }
        /// <summary>
        /// Finds cutouts whose inner boundary shares a seam with an inner boundary of any face the
        /// curve crosses. Returns an empty list when the curve or its IntersectionEntries is null.
        /// Order is first-found, without repeats.
        /// </summary>
        private static IEnumerable<CutOut> GetPossibleCutoutsWithInternalFaceBoundary(Curve intersectCurve, IEnumerable<CutOut> allCutouts)
        {
            var cutoutsWithInternalFaceBoundaries = new List<CutOut>();
            if (intersectCurve?.IntersectionEntries == null)
            {
                return cutoutsWithInternalFaceBoundaries;
            }
            // Maps every seam name of every cutout's inner boundary to a cutout. When two cutouts
            // share a name, the earlier one in allCutouts keeps it.
            var possibleCutoutsGeomSeamNameDictionary = new Dictionary<string, CutOut>();
            foreach (var cutout in allCutouts)
            {
                if (cutout.InternalBoundary?.SeamNames != null)
                {
                    foreach (var seamName in cutout.InternalBoundary.SeamNames)
                    {
                        if (!possibleCutoutsGeomSeamNameDictionary.ContainsKey(seamName))
                        {
                            possibleCutoutsGeomSeamNameDictionary.Add(seamName, cutout);
                        }
                    }
                }
            }

            // This intersects the 2D edges list in intersectCurve.IntersectionEntries with possible cutouts
            // The purpose is to make sure that all the relevant cutouts - i.e. those possibly crossed by the intersection line - are included
            // Otherwise we may end up with face cut edges that are not considered "connected" to any of the existing cutout edges.
            foreach (Face intersectedFace in intersectCurve.IntersectionEntries.Select(e => e.Face))
            {
                if (intersectedFace.InternalBoundaries?.Count > 0) 
                {
                    foreach (var edge in intersectedFace.InternalBoundaries.Where(ib=> ib.Curve.SeamNames?.Count > 0))
                    {
                        // Only the edge's first seam name is looked up.
                        if (possibleCutoutsGeomSeamNameDictionary.TryGetValue(edge.Curve.SeamNames[0], out var foundCutout))
                        {
                            // Keeps each cutout once, even when several crossed faces or edges
                            // lead to it.
                            if (!cutoutsWithInternalFaceBoundaries.Contains(foundCutout))
                            {
                                cutoutsWithInternalFaceBoundaries.Add(foundCutout);
                            }
                        }
                    }
                }
            }
            return cutoutsWithInternalFaceBoundaries;
        }

        private static IEnumerable<ICutOut2DIntersect> IntersectCutOutsCrossSection(List<CutOut> cutOuts, double x)
        {
            // One cutout per Y-Z overlap group, the one nearest to x along X.
            var cutoutsToShow = CutoutsToShowInCrossSection( cutOuts,  x);
            var cutOut2DIntersections = new List<ICutOut2DIntersect>();

            foreach (CutOut cutout in cutoutsToShow)
            {
                if (IntersectMode == IntersectMode.CreateCrossSection)
                {
                    // In CreateCrossSection mode the cut is first tried at x with the breadth
                    // taken at the cutout's middle. If that fails, the cutout is cut at its own
                    // middle X without resizing. A failed first attempt on a cutout with a
                    // boundary logs a warning even when the fallback succeeds.
                    if (TryGetCutoutIntersection(cutout, x, out var foundIntersection, true))
                    {
                        cutOut2DIntersections.Add(foundIntersection);
                    }
                    else if (TryGetCutoutIntersection(cutout, cutout.MiddlePoint.X, out foundIntersection, false))
                    {
                        cutOut2DIntersections.Add(foundIntersection);
                    }
                }
                else
                {
                    // Other modes always cut at the cutout's middle X, so the section position
                    // only affects which cutout is chosen.
                    if (TryGetCutoutIntersection(cutout, cutout.MiddlePoint.X, out var foundIntersection, false))
                    {
                        cutOut2DIntersections.Add(foundIntersection);
                    }
                }
            }
            return cutOut2DIntersections;
        }

        /// <summary>
        /// Cuts the cutout's inner boundary with the plane X = xInMeter, projected to the
        /// projection plane, and builds a 2D segment from the two crossing points.
        /// </summary>
        private static bool TryGetCutoutIntersection(CutOut cutout, double xInMeter, out ICutOut2DIntersect cutOut2DIntersect, bool useBreadthAtCutoutMidPointRegardlessOfX)
        {
            cutOut2DIntersect = null;
            if (cutout.InternalBoundary == null) return false;

            List<CurvePoint> intersectionPoints = cutout.InternalBoundary.IntersectAxisAllSolutions(EnumIntersectPlane.X, xInMeter, EnumProjectToPlane.ProjectionPlane);
            // A null result or any count other than exactly two logs a warning and returns false,
            // leaving the out value null.
            if (intersectionPoints == null || intersectionPoints.Count != 2)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, $"Not able to intersect cutout {cutout.Name} on panel {cutout.Parent?.Name}", null, doWriteConsole: ShowIntersectionErrorMessages);
                return false;
            }

            // Start and end follow the order IntersectAxisAllSolutions returns them. The segment
            // refers to the cutout GetCutOutToReference returns, not necessarily the one that was
            // cut.
            cutOut2DIntersect = new CutOut2DIntersect
            {
                StartNode = new Point2D { X = intersectionPoints[0].Point3D.Y, Y = intersectionPoints[0].Point3D.Z, EditableMode = EditModeEnum.EditOff },
                EndNode = new Point2D { X = intersectionPoints[1].Point3D.Y, Y = intersectionPoints[1].Point3D.Z, EditableMode = EditModeEnum.EditOff },
                CutOut = GetCutOutToReference(cutout)
            };

            if (useBreadthAtCutoutMidPointRegardlessOfX)
            {
                AdjustCutoutIntersectionToMidPointLength(cutout, cutOut2DIntersect);
            }

            return true;
        }

        /// <summary>
        /// Keeps the segment's centre and direction but sets its length to the boundary's breadth
        /// at the cutout's middle X. Example: start (0,0), end (4,0) and a breadth of 2 give centre
        /// (2,0) and half-vector (1,0), so the new segment runs from (1,0) to (3,0).
        /// </summary>
        private static void AdjustCutoutIntersectionToMidPointLength(CutOut cutout, ICutOut2DIntersect cutOut2DIntersect)
        {
            if (cutout?.InternalBoundary == null || cutOut2DIntersect == null) return;

            var xInMeter = cutout.MiddlePoint.X;
            var midPointIntersectionPoints = cutout.InternalBoundary.IntersectAxisAllSolutions(
                EnumIntersectPlane.X, xInMeter, EnumProjectToPlane.ProjectionPlane);

            // Without exactly two points at the middle plane, a warning is logged and the segment
            // stays as it was cut at the original X.
            if (midPointIntersectionPoints == null || midPointIntersectionPoints.Count != 2)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    $"Not able to intersect cutout {cutout.Name} on panel {cutout.Parent?.Name}",
                    null, doWriteConsole: ShowIntersectionErrorMessages);
                return;
            }

            var midPointLength = midPointIntersectionPoints[0].DistanceTo(midPointIntersectionPoints[1]);
            
            // The 2D nodes are lifted to Z = 0 so that Point3D vector arithmetic can be used.
            var start = new Point3D(cutOut2DIntersect.StartNode.X, cutOut2DIntersect.StartNode.Y, 0);
            var end = new Point3D(cutOut2DIntersect.EndNode.X, cutOut2DIntersect.EndNode.Y, 0);
            var mid = new Point3D((cutOut2DIntersect.StartNode.X + cutOut2DIntersect.EndNode.X) / 2,
                (cutOut2DIntersect.StartNode.Y + cutOut2DIntersect.EndNode.Y) / 2, 0);
            // Unit direction from start to end, scaled to half the target length. It is a
            // half-length vector, not a surface normal.
            var normal = (end - start).Normalized() * midPointLength / 2;
            var newStart = mid - normal;
            var newEnd = mid + normal;

            cutOut2DIntersect.StartNode = new Point2D(newStart.X, newStart.Y);
            cutOut2DIntersect.EndNode = new Point2D(newEnd.X, newEnd.Y);
        }

        /// <summary>
        /// Tests whether cutout1's Y-Z extent equals or encloses cutout2's, ignoring X. The test
        /// goes one way only, so swapping the arguments can change the result.
        /// </summary>
        private static bool AreCutOutsOverlappingInYAndZ(CutOut cutout1, CutOut cutout2)
        {
            if (cutout1.InternalBoundary == null || cutout2.InternalBoundary == null)
            {
                return false;
            }
            BoundingBox bb1 = new BoundingBox();
            bb1.Reset();
            bb1.Update(cutout1.InternalBoundary.BoundingBox);

            BoundingBox bb2 = new BoundingBox();
            bb2.Reset();
            bb2.Update(cutout2.InternalBoundary.BoundingBox);

            // Both boxes get the same X span, 0 to 1, so X can never make them differ and only Y
            // and Z decide.
            bb1.MinPoint = new Point3D(0, bb1.MinPoint.Y, bb1.MinPoint.Z);
            bb1.MaxPoint = new Point3D(1, bb1.MaxPoint.Y, bb1.MaxPoint.Z);

            bb2.MinPoint = new Point3D(0, bb2.MinPoint.Y, bb2.MinPoint.Z);
            bb2.MaxPoint = new Point3D(1, bb2.MaxPoint.Y, bb2.MaxPoint.Z);

            return bb1.IsEqualTo(bb2) || bb1.Includes(bb2);
        }

        /// <summary>
        /// Groups cutouts greedily in list order. Each unhandled cutout collects the unhandled
        /// others whose Y-Z box equals or encloses its own, all of them become handled, and the
        /// member whose middle X is nearest to x represents the group. Example: with x = 10, cutout
        /// A at middle X 4 and an enclosing B at 9, B is returned (distance 1 against 6). A cutout
        /// enclosed by an earlier one, but not enclosing it, forms its own group later.
        /// </summary>
        protected static IEnumerable<CutOut> CutoutsToShowInCrossSection(List<CutOut> allCutouts, double x)
        {
            var retCutouts = new List<CutOut>();
            var cutoutsHandled = new HashSet<CutOut>();
            foreach (var cutout in allCutouts)
            {
                if (cutoutsHandled.Contains(cutout))
                {
                    continue;
                }

                var cutoutsOnSameXY = allCutouts.Where(c => c != cutout && !cutoutsHandled.Contains(c) && AreCutOutsOverlappingInYAndZ(c, cutout)).ToList();
                foreach (var cutoutOnSameXY in cutoutsOnSameXY)
                {
                    cutoutsHandled.Add(cutoutOnSameXY);
                }

                cutoutsHandled.Add(cutout);

                CutOut chosenCutOut = cutout;
                double chosenCutoutDistance = Math.Abs(x - cutout.MiddlePoint.X);
                foreach (var cutout2 in cutoutsOnSameXY)
                {
                    double cutout2DistanceXAxis = Math.Abs(x - cutout2.MiddlePoint.X);
                    // The strict comparison keeps the earlier candidate on ties, starting with the
                    // current cutout itself.
                    if ( cutout2DistanceXAxis < chosenCutoutDistance)
                    {
                        chosenCutOut = cutout2;
                        chosenCutoutDistance = cutout2DistanceXAxis;
                    }
                }

                retCutouts.Add(chosenCutOut);
            }

            return retCutouts;
        }

        /// <summary>
        /// Returns the first cutout, in list order, whose inner boundary's first seam name equals
        /// any of the given names. Null names, an empty list or no match give null.
        /// </summary>
        private static CutOut FindCutoutForIntersectName(List<CutOut> cutOuts, List<string> intersectCurveNames)
        {
            if (intersectCurveNames.IsNullOrEmpty()) return null;
            return cutOuts.FirstOrDefault(cutout => intersectCurveNames.Any(name => cutout.InternalBoundary?.SeamNames.Count > 0 &&
                                                                                    cutout.InternalBoundary.SeamNames[0].Equals(name)));
        }

        /// <summary>
        /// Intersects the plate faces.
        /// </summary>
        /// <param name="projection">The projection.</param>
        /// <param name="panel">The panel.</param>
        /// <param name="intersectionPanel">The intersection panel.</param>
        /// <param name="faces">The faces.</param>
        /// <param name="intersectCurve">The intersect curve.</param>
        /// <param name="useCurvePointsIfMany">Allows use curve points if many.</param>
        protected static void IntersectPlateFaces(Projection2D projection, Panel panel, PanelIntersection intersectionPanel, List<Face> faces, Curve intersectCurve, bool useCurvePointsIfMany = false)
        {
            if (faces.IsNullOrEmpty()) return;

            if (intersectCurve.CurvePoints.Count < 2) return;

            // IntersectPlateStrakes returns true for any panel with at least one strake, so such
            // panels never reach the plate-group paths.
            if (IntersectPlateStrakes(projection, panel, intersectionPanel, faces, intersectCurve)) return;

            // Indexed-face plate groups are tried next. General plate groups run only when that
            // call reports false.
            if (IntersectIndexedFacePlateGroups(projection, panel, intersectionPanel, intersectCurve, useCurvePointsIfMany))
            {
                return;
            }

            IntersectGeneralPlateGroups(projection, panel, intersectionPanel, faces, intersectCurve, useCurvePointsIfMany);
        }

        /// <summary>
        /// The set is shared across curves, so plate groups already found through indexed faces are
        /// not added again for later curves. A curve that cannot be processed is skipped, and the
        /// remaining curves are still processed.
        /// </summary>
        private static void IntersectPlateFaces(Projection2D projection, Panel panel, PanelIntersection intersectionPanel, List<Face> faces, IEnumerable<Curve> intersectionCurves, bool useCurvePointsIfMany = false)
        {
            var plateGroupsFromIndexedFacesFound = new HashSet<Plate>();
            foreach (var intersectCurve in intersectionCurves)
            {
                // An empty or null face list returns from the whole method, not just from the
                // current curve.
                if (faces.IsNullOrEmpty()) return;

                if (intersectCurve.CurvePoints.Count < 2) continue;

                if (IntersectPlateStrakes(projection, panel, intersectionPanel, faces, intersectCurve)) continue;

                if (!IntersectIndexedFacePlateGroups(projection, panel, intersectionPanel, intersectCurve, useCurvePointsIfMany, plateGroupsFromIndexedFacesFound))
                {
                    IntersectGeneralPlateGroups(projection, panel, intersectionPanel, faces, intersectCurve, useCurvePointsIfMany, plateGroupsFromIndexedFacesFound);
                }
            }
            
        }

        /// <summary>
        /// Splits the curve at seam points and gives each span to the panel's next strake in order,
        /// adding one Plate2DIntersect per span. Returns false only when the panel has no strakes.
        /// Otherwise it returns true, even if no plate was added.
        /// </summary>
        private static bool IntersectPlateStrakes(Projection2D projection, Panel panel, PanelIntersection intersectionPanel, List<Face> faces,
            Curve intersectCurve)
        {
            // Start of the current span. It moves to each seam point that uses up a strake.
            CurvePoint startPoint = intersectCurve.CurvePoints[0];

            int curStrakeIndex = 0;
            var strakes = panel.GetAllPlateStrakes();
            if (strakes.Count <= 0)
            {
                return false;
            }

            // The loop stops when the strakes run out, so seam points beyond the last strake are
            // ignored, and strakes after the last seam point get no span. A seam on the first
            // point uses up strake 0 with a span from that point to itself.
            for (int i = 0; i < intersectCurve.CurvePoints.Count && curStrakeIndex < strakes.Count; ++i)
            {
                var curvePoint = intersectCurve.CurvePoints[i];
                if (IsCurvePointAtSeam(curvePoint, i == intersectCurve.CurvePoints.Count - 1))
                {
                    var strake = strakes[curStrakeIndex];
                    Plate plate = null;
                    // With several plates, the one on the given faces is looked up. With exactly
                    // one plate it is used directly. A strake with no plates leaves plate null, so
                    // no entry is added, but the strake is still used up.
                    if (strake.Plates.Count > 1)
                    {
                        plate = FindPlateOnProjection(strake, faces);
                    }
                    if (strake.Plates.Count == 1)
                    {
                        plate = strake.Plates[0];
                    }
                    // A plate whose global reference has no parent part is skipped without
                    // advancing startPoint or the strake index. The next seam point is then
                    // matched to the same strake, with a span starting at the same point.
                    if (plate?.GlobalModelReference != null && plate.GlobalModelReference.Value.ParentPart == null)
                    {
                        continue;
                    }

                    // Width stays 0 unless the plate's parent group is a PlateStrake, in which
                    // case its start width is used.
                    double width = 0;
                    if ((plate?.ParentGroup) is PlateStrake plateStrake)
                    {
                        width = plateStrake.WidthStart.ValueInMeter;
                    }

                    var oldPlate = plate;
                    // The entry is built for the plate GetPlateToReference returns, while its Id
                    // keeps the reference of the plate found on the strake.
                    plate = GetPlateToReference(plate);
                    if (oldPlate != null && plate != null)
                    {
                        string label = plate.T.ToString();
                        string toolTip =
                            $"Strake: {strake.Name} Count of plates: {strake.Plates.Count}";
                        Plate2DIntersect plate2DIntersect = new Plate2DIntersect(plate, projection)
                        {
                            Label = label,
                            ToolTip = toolTip,
                        };
                        plate2DIntersect.Width.ValueInMeter = width;
                        plate2DIntersect.Id = oldPlate.GetReference();

                        // The segment geometry runs from startPoint to the current seam point,
                        // converted to the projection's local coordinates.
                        CreateCurve2D(intersectCurve, intersectionPanel, startPoint, curvePoint, projection.WorldToLocal, plate2DIntersect.Segments);
                        plate2DIntersect.UpdateMaterialSide2D();

                        // MidPosition is the curve point at parameter 0.5 between the span's ends,
                        // given in local 2D coordinates.
                        var curveMidPosition = projection.WorldToLocal.Transform(intersectCurve.GetPointAtT(startPoint, curvePoint, 0.5));
                        plate2DIntersect.MidPosition = new Point2D { X = curveMidPosition.X, Y = curveMidPosition.Y };
                        intersectionPanel.Plates.Add(plate2DIntersect);
                    }

                    //prepare next
                    startPoint = curvePoint;
                    curStrakeIndex++;
                }
            }
            return true;
        }

        /// <summary>
        /// A point ends a strake span when any of its intersect names starts with "Seam". The last
        /// point always ends one, so the final strake closes at the curve's end.
        /// </summary>
        private static bool IsCurvePointAtSeam(CurvePoint curvePoint, bool isLast)
        {
            var hasSeams = curvePoint.IntersectSeamNames != null &&
                                      curvePoint.IntersectSeamNames.Any(x => x.StartsWith("Seam"));

            if (curvePoint.IntersectSeamNames == null && isLast) return true;

            // Without seam names, including when the names are null, only the last point counts.
            if (!hasSeams) return isLast;
            return true;
        }
    }
}
