using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public partial class ScantlingsIntersectHelper
    {
        /// <summary>
        /// Returns true whenever the panel has an indexed face group, even if it has no plate or
        /// its plate is already mapped. Only the first group and its first plate are used. Unlike
        /// the general plate path, no Value (length) is set here.
        /// </summary>
        private static bool IntersectIndexedFacePlateGroups(Projection2D projection, Panel panel,
            PanelIntersection intersectionPanel, Curve intersectCurve, bool useCurvePointsIfMany = false,
            HashSet<Plate> mappedPlates = null)
        {
            var start = intersectCurve.CurvePoints[0];
            var end = intersectCurve.CurvePoints.Last();

            // Get a unique plate from metadata model, the metadata model is the same even
            // though faceplate group is a IndexedFace
            var indexedFaceGroup = panel.GetAllIndexedFaceGroups().FirstOrDefault();
            if (indexedFaceGroup != null)
            {
                var plate = indexedFaceGroup.Plates.FirstOrDefault();
                if (plate != null)
                {
                    // A null map means no deduplication, so the plate is always added.
                    if (mappedPlates == null || !mappedPlates.Contains(plate))
                    {
                        var label = plate.T.ToString();
                        var tooltip = "Plate: " + plate.Name + "\n" + "Panel: " + panel.Name;
                        Plate2DIntersect plate2dIntersect = new Plate2DIntersect(plate, projection) { Label = label, ToolTip = tooltip };
                        CreateCurve2D(intersectCurve, intersectionPanel, start, end, projection.WorldToLocal, plate2dIntersect.Segments,
                            true, useCurvePointsIfMany);
                        plate2dIntersect.UpdateMaterialSide2D();

                        var middle = projection.WorldToLocal.Transform(intersectCurve.GetPointAtT(start, end, 0.5));
                        plate2dIntersect.MidPosition = new Point2D() { X = middle.X, Y = middle.Y };
                        intersectionPanel.Plates.Add(plate2dIntersect);
                        // Whether the plate is recorded depends on the intersect mode. In
                        // cross-section modes the same plate can be added again from another
                        // curve.
                        AddPlateToMap(mappedPlates, plate);
                    }
                }
                return true;
            }

            return false;
        }

        private static void AddPlateToMap(HashSet<Plate> mappedPlates, Plate plate)
        {
            // In the three cross-section modes plates are never recorded, so each intersection
            // curve yields its own plate segment.
            if (mappedPlates != null &&
                IntersectMode != IntersectMode.CreateCrossSection &&
                IntersectMode != IntersectMode.CreateCrossSectionOn3DModel &&
                IntersectMode != IntersectMode.CreateCrossSectionForTransverseBulkhead)
            {
                mappedPlates.Add(plate);
            }
        }

        /// <summary>
        /// Gets the active seam and limit names by collecting all unique seam and limit names
        /// for each plate of each general plate group in the panel.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <returns>Hash set of seam name strings</returns>
        private static HashSet<string> GetActiveSeamAndLimitNames(Panel panel)
        {
            var activeSeamAndLimits = new HashSet<string>();
            foreach (Plate plate in panel.GetAllGeneralPlateGroups().SelectMany(gp => gp.Plates))
            {
                // Collects names from both the first and the last curve of each plate's face
                // group, so every seam or limit that bounds a plate counts as active.
                plate.Faces.GetSeamAndLimitsInFaceGroup(null, out var startSeamNames, out var endSeamNames, false,false);
                activeSeamAndLimits.UnionWith(startSeamNames); // add seam and limit names from first curve
                activeSeamAndLimits.UnionWith(endSeamNames); // add seam and limit names from last curve
            }

            return activeSeamAndLimits;
        }

        /// <summary>
        /// This method does two things.
        /// 1) Correctly map projected curves to stiffener plate (envelope/enveloped)
        /// 2) Determine if curve is shared by typestructure and plate by controlling seam connections.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="panel"></param>
        /// <param name="intersectionPanel"></param>
        /// <param name="faces"></param>
        /// <param name="intersectCurve"></param>
        /// <param name="useCurvePointsIfMany"></param>
        /// <param name="mappedPlates"></param>
        private static void IntersectGeneralPlateGroups(Projection2D projection, Panel panel,
            PanelIntersection intersectionPanel, List<Face> faces, Curve intersectCurve, bool useCurvePointsIfMany = false,
            HashSet<Plate> mappedPlates = null)
        {
            // A local set is used when none is given, so one plate still maps to one segment
            // within this call.
            if (mappedPlates == null)
            {
                mappedPlates = new HashSet<Plate>();
            }

            // At least two points are needed to form any segment.
            if (intersectCurve.CurvePoints.Count < 2)
            {
                return;
            }

            var generalPlateGroups = panel.GetAllGeneralPlateGroups();
            if (!generalPlateGroups.Any())
            {
                return;
            }
            var seamNames = GetActiveSeamAndLimitNames(panel);

            // Only the first general plate group is searched for plates.
            var gpg = generalPlateGroups[0];
            var startPoint = intersectCurve.CurvePoints[0];
            var intersectingSeamAndLimitNames = GetIntersectingSeamsAndLimitsAtPoint(startPoint, seamNames);

            // Walks the curve points. A segment is closed only at a point where an active seam or
            // limit crosses, or at the last point. Points in between are skipped by continue,
            // which also skips advancing startPoint. A segment can therefore span many curve
            // points.
            for (int i = 1; i < intersectCurve.CurvePoints.Count; i++)
            {
                var endPoint = intersectCurve.CurvePoints[i];

                var currentIntersectingSeamAndLimitNames = GetIntersectingSeamsAndLimitsAtPoint(endPoint, seamNames);

                Plate currentPlate = null;
                if (currentIntersectingSeamAndLimitNames == null || currentIntersectingSeamAndLimitNames.Count <= 0)
                {
                    // The last point has no seam crossing, so the plate is found from the
                    // intersection entry that ends at this point.
                    if (i == (intersectCurve.CurvePoints.Count - 1))
                    {
                        currentPlate = GetPlateFromEndPoint(endPoint, intersectCurve, gpg, mappedPlates);
                    }
                    else
                    {
                        continue; //No stroke found, move to next point
                    }
                }
                else if (gpg.Plates.Count == 1) //When only one plate in general plate group just pick it
                {
                    currentPlate = gpg.Plates[0];
                    // The only plate is already mapped, so no segment is made here. startPoint
                    // still advances past this stretch.
                    if (mappedPlates.Contains(currentPlate))
                    {
                        currentPlate = null;
                    }
                }
                else
                {
                    // The start has no seam crossing, which happens for the first segment. The
                    // plate is found from the intersection face at the start point instead.
                    if (intersectingSeamAndLimitNames == null || intersectingSeamAndLimitNames.Count <= 0)
                    {
                        currentPlate = GetPlateFromStartPoint(startPoint, intersectCurve, gpg, mappedPlates);
                    }
                    else if (gpg.Plates.Count > 1)
                    {
                        // The plate must touch both the seams at the start and the seams at the
                        // end of the stretch.
                        currentPlate = FindPlateOnProjection(gpg, faces, intersectingSeamAndLimitNames, currentIntersectingSeamAndLimitNames, mappedPlates);
                    }
                }

                if (currentPlate != null)
                {
                    // Recorded here in every mode, unlike AddPlateToMap, so within one curve a
                    // plate is drawn at most once.
                    mappedPlates.Add(currentPlate);
                    var label = currentPlate.T.ToString();
                    var tooltip = "Plate: " + currentPlate.Name + "\n" + "Panel: " + panel.Name;
                    Plate2DIntersect plate2dIntersect = new Plate2DIntersect(currentPlate, projection) { Label = label, ToolTip = tooltip };
                    CreateCurve2D(intersectCurve, intersectionPanel, startPoint, endPoint, projection.WorldToLocal, plate2dIntersect.Segments,
                        true, useCurvePointsIfMany);
                    plate2dIntersect.UpdateMaterialSide2D();

                    var middle = projection.WorldToLocal.Transform(intersectCurve.GetPointAtT(startPoint, endPoint, 0.5));
                    plate2dIntersect.MidPosition = new Point2D() { X = middle.X, Y = middle.Y };
                    // Plate length along the curve, as a difference of arc lengths. For example,
                    // with a start at 2.0 and an end at 5.5 the length is 3.5.
                    plate2dIntersect.Value = intersectCurve.GetArcLengthAtPoint(endPoint.Point3D) - intersectCurve.GetArcLengthAtPoint(startPoint.Point3D);
                    intersectionPanel.Plates.Add(plate2dIntersect);
                }

                // Advances only after the stretch is handled, so the next stretch starts at this
                // seam crossing.
                startPoint = endPoint;
                intersectingSeamAndLimitNames = currentIntersectingSeamAndLimitNames;
            }
        }

        /// <summary>
        /// Return first plate in plate registration where faces are related to projection.
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="intersectCurve"></param>
        /// <param name="generalPlateGroup"></param>
        /// <param name="mappedPlates"></param>
        /// <returns></returns>
        private static Plate GetPlateFromStartPoint(CurvePoint startPoint, Curve intersectCurve, GeneralPlateGroup generalPlateGroup, HashSet<Plate> mappedPlates)
        {
            // Matching uses squared distance against the squared snap tolerance, which avoids a
            // square root. Null entries or no match return null.
            var face = intersectCurve.IntersectionEntries?.FirstOrDefault(e => e.StartPoint.Point.DistanceToSquared(startPoint) < Tolerance.SnapSquared)?.Face;
            if (face == null)
            {
                return null;
            }

            // Only the first face of each face reference is compared. Plates already mapped are
            // excluded.
            return generalPlateGroup.Plates.FirstOrDefault(p => !mappedPlates.Contains(p) && p.Faces.Any(f => f.Faces[0] == face));
        }

        /// <summary>
        /// Return first plate in plate registration where faces are related to projection.
        /// </summary>
        /// <param name="endPoint"></param>
        /// <param name="intersectCurve"></param>
        /// <param name="generalPlateGroup"></param>
        /// <param name="mappedPlates"></param>
        /// <returns></returns>
        private static Plate GetPlateFromEndPoint(CurvePoint endPoint, Curve intersectCurve, GeneralPlateGroup generalPlateGroup, HashSet<Plate> mappedPlates)
        {
            var face = intersectCurve.IntersectionEntries?.FirstOrDefault(e => e.EndPoint.Point.DistanceToSquared(endPoint) < Tolerance.SnapSquared)?.Face;
            if (face == null)
            {
                return null;
            }

            return generalPlateGroup.Plates.FirstOrDefault(p => !mappedPlates.Contains(p) && p.Faces.Any(f => f.Faces[0] == face));
        }

        /// <summary>
        /// Return a subset of given seam names in set from panel only including seam name that intersect given seam at point.
        /// </summary>
        /// <param name="cp"></param>
        /// <param name="applicablePlateLimits"></param>
        /// <returns></returns>
        private static HashSet<string> GetIntersectingSeamsAndLimitsAtPoint(CurvePoint cp, HashSet<string> applicablePlateLimits)
        {
            // Missing input gives an empty set rather than null. Callers treat empty and null
            // alike as "no crossing".
            if (cp == null || applicablePlateLimits == null || cp.IntersectSeamNames == null)
            {
                return new HashSet<string>();
            }
            
            // Limits lying along the intersection curve itself are not crossings, so their names
            // are removed from the result.
            var limitNamesAlongIntersection = new HashSet<string>(cp.Curve.IntersectionEntries
                .Where(b => b.EdgesOnIntersection != null)
                .SelectMany(e => e.EdgesOnIntersection)
                .SelectMany(e => e.Curve.LimitNames));

            return new HashSet<string>(cp.IntersectSeamNames.Where(n => applicablePlateLimits.Contains(n) && !limitNamesAlongIntersection.Contains(n)));
        }

        /// <summary>
        /// Creates 2D curves from given 3D curve from start to end on projection plane.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="intersectionPanel"></param>
        /// <param name="intersectCurve"></param>
        private static void Create2DCurve(Projection2D projection, PanelIntersection intersectionPanel, Curve intersectCurve)
        {
            // With no points there is nothing to project. With one point, start and end are the
            // same point.
            if (intersectCurve.CurvePoints.Count == 0)
            {
                return;
            }
            var start = intersectCurve.CurvePoints[0];
            var end = intersectCurve.CurvePoints[intersectCurve.CurvePoints.Count - 1];
            List<ISegment2D> segmentList = new List<ISegment2D>();
            // Segments are added to the panel by CreateCurve2D. The local list is not used
            // afterwards.
            CreateCurve2D(intersectCurve, intersectionPanel, start, end, projection.WorldToLocal, segmentList, true, true);
        }

        /// <summary>
        /// Create 2D curve projections on given intersection panel.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="intersectionPanel"></param>
        /// <param name="intersectionCurves"></param>
        private static void Create2DCurves(Projection2D projection, PanelIntersection intersectionPanel, IEnumerable<Curve> intersectionCurves)
        {
            foreach (var c in intersectionCurves)
            {
                Create2DCurve(projection, intersectionPanel, c);
            }
        }

        /// <summary>
        /// Creates 2DCurves for each free edge and add them to given intersection panel
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="intersectionPanel"></param>
        private static void CreateFreeEdgeLimits(Projection2D projection, PanelIntersection intersectionPanel)
        {
            // Free edges are only built for a Panel. Other panel types get none.
            if (!(intersectionPanel.Panel is Panel panel))
            {
                return;
            }

            var curves = GetPanelFreeEdgeLimitCurves(panel);
            List<ISegment2D> segments = new List<ISegment2D>();
            foreach (var c in curves)
            {
                // Assumes every free edge curve has at least one point.
                var start = c.CurvePoints[0];
                var end = c.CurvePoints[c.CurvePoints.Count - 1];
                // Passes false so free edges are not added as ordinary segments. They go only to
                // FreeEdgeBoundaries below.
                CreateCurve2D(c, intersectionPanel, start, end, projection.WorldToLocal, segments, false, true);
            }

            segments.ForEach(s => intersectionPanel.FreeEdgeBoundaries.Add(s));
        }

        /// <summary>
        /// Gets finite curves bounding surface with one free edge.
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static List<Curve> GetPanelFreeEdgeLimitCurves(Panel panel)
        {
            if (panel == null)
            {
                return new List<Curve>();
            }

            var limits = Utilities.GetPanelLimits(panel);
            // Names of limits given by a surface. Edges on these are bounded by a surface and are
            // not free.
            var limitNamesFromSurfaceLimits = new HashSet<string>(limits
                .Where(l => l.Surface.HasValue)
                .Select(l => l.GetLimitName()));
            var freeEdges = new List<Curve>();
            foreach (var cr in panel.PlateTopology.CurveReferences)
            {
                // An edge with a single face lies on the boundary of the plate topology.
                if (cr.Edges.Any(e => e.NumberOfFaces == 1))
                {
                    if (cr.Curve.HasLimitName())
                    {
                        // The curve is dropped if any of its limit names is a surface limit.
                        if (cr.Curve.LimitNames.Any(l => limitNamesFromSurfaceLimits.Contains(l)))
                        {
                            continue;
                        }
                    }
                    
                    freeEdges.Add(cr.Curve);
                }
            }

            return freeEdges;
        }


        /// <summary>
        /// Find plate on projection by looking at the face parent and all children.
        /// Target is to find any faces with parent child connection to intersection faces and return that plate.
        /// </summary>
        /// <param name="strake"></param>
        /// <param name="intersectionFaces"></param>
        /// <returns></returns>
        private static Plate FindPlateOnProjection(PlateStrake strake, List<Face> intersectionFaces)
        {
            foreach (var p in strake.Plates)
            {
                foreach (var rf in p.Faces)
                {
                    foreach (var f in rf.Faces)
                    {
                        if (intersectionFaces.Contains(f))
                        {
                            return p;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find plate on projection by matching seamName in given seam name array to seam names ineach plate
        /// </summary>
        /// <param name="plateGroup"></param>
        /// <param name="intersectionFaces"></param>
        /// <param name="seamNamesStart"></param>
        /// <param name="seamNamesEnd"></param>
        /// <returns></returns>
        private static Plate FindPlateOnProjection(PlateGroup plateGroup, List<Face> intersectionFaces, HashSet<string> seamNamesStart, HashSet<string> seamNamesEnd, HashSet<Plate> mappedPlates)
        {
            try
            {
                // Both ends must carry seam or limit names, otherwise no plate can be matched by
                // seams.
                if (seamNamesStart == null || seamNamesStart.Count <= 0 || seamNamesEnd == null || seamNamesEnd.Count <= 0)
                {
                    return null;
                }
                return GetPlatesMatchingIntersectedSeams(plateGroup, seamNamesStart, seamNamesEnd, intersectionFaces, mappedPlates).FirstOrDefault();
            }
            catch (Exception e)
            {
                // A failed lookup is logged and yields no plate, so one stretch stays unplated
                // instead of aborting the whole view.
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to find plates on 2D view intersection", e);
            }
            return null;
        }

        /// <summary>
        /// Returns a colleciton of plates from given plate group where the given seam names are present.
        /// </summary>
        /// <param name="plateGroup"></param>
        /// <param name="seamNamesStart"></param>
        /// <param name="seamNamesEnd"></param>
        /// <param name="intersectionFaces"></param>
        /// <returns></returns>
        private static List<Plate> GetPlatesMatchingIntersectedSeams(PlateGroup plateGroup, HashSet<string> seamNamesStart,
            HashSet<string> seamNamesEnd, List<Face> intersectionFaces, HashSet<Plate> mappedPlates)
        {
            var matchingPlates = new List<Plate>();
            foreach (var p in plateGroup.Plates)
            {
                if (mappedPlates.Contains(p))
                    continue;

                bool startSeamNameFound = false;
                bool endSeamNameFound = false;
                foreach (var rf in p.Faces)
                {
                    foreach (var f in rf.Faces)
                    {
                        if (intersectionFaces.Contains(f))
                        {
                            // The flags carry over between the plate's intersecting faces. The
                            // start seam may be found on one face and the end seam on another.
                            foreach (var e in f.Edges)
                            {
                                if ((e.Curve.SeamNames != null && e.Curve.SeamNames.Any(seamNamesStart.Contains)) ||
                                    (e.Curve.LimitNames != null && e.Curve.LimitNames.Any(seamNamesStart.Contains)))
                                {
                                    startSeamNameFound = true;
                                }
                                if ((e.Curve.SeamNames != null && e.Curve.SeamNames.Any(seamNamesEnd.Contains)) ||
                                    (e.Curve.LimitNames != null && e.Curve.LimitNames.Any(seamNamesEnd.Contains)))
                                {
                                    endSeamNameFound = true;
                                }
                            }

                            if (startSeamNameFound && endSeamNameFound)
                            {
                                matchingPlates.Add(p);
                            }
                        }
                    }
                }
            }
            return matchingPlates;
        }

        /// <summary>
        /// Create 2D curve projections from a 3D curve on the given intersection panel within
        /// supplied indexes.
        /// </summary>
        /// <param name="curve">Model 3D curve</param>
        /// <param name="intersectionPanel">Panel on projection plane</param>
        /// <param name="start">Start intersection point</param>
        /// <param name="end">End intersection point</param>
        /// <param name="pm">Projection matrix</param>
        /// <param name="segmentList">List of created segments</param>
        /// <param name="addToPanelIntersection">Add segment to intersection panel</param>
        private static void CreateCurve2D(Curve curve, IPanelIntersection intersectionPanel, CurvePoint start,
            CurvePoint end, Matrix3DS pm, List<ISegment2D> segmentList, bool addToPanelIntersection = true, bool useCurvePointsIfMany = false)
        {
            // The span index and u parameter of each end are found by snapping to the curve within
            // the snap tolerance. The 2D curve is built between these parameters.
            curve.ICurvePointOnCurve(start, out var startUParameter, out _, out var startSpanIndex, Tolerance.Snap);
            curve.ICurvePointOnCurve(end, out var endUParameter, out _, out var endSpanIndex, Tolerance.Snap);

            curve.CreateCurve2DFromTo(intersectionPanel, start, end, startSpanIndex, startUParameter, endSpanIndex, endUParameter,
                pm, segmentList, addToPanelIntersection, useCurvePointsIfMany);
        }

       
        /// <summary>
        /// Get any longitudinal and vertical stiffeners on panel
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static List<Stiffener> GetIntersectingStiffeners(Panel panel)
        {
            var stiffeners = new List<Stiffener>();
            // A global model takes the full set of valid stiffeners instead of the longitudinal
            // and vertical lists.
            if (panel.StructuralPart.IsGlobalModel)
            {
                return panel.GetAllValidStiffeners();
            }

            stiffeners.AddRange(panel.LongitudinalStiffeners);
            stiffeners.AddRange(panel.VerticalStiffeners);
            return stiffeners;
        }


        /// <summary>
        /// Get valid transverse stiffeners on panel
        /// </summary>
        /// <param name="panel"></param>
        /// <returns></returns>
        private static List<Stiffener> GetTransverseStiffeners(Panel panel)
        {
            var stiffeners = new List<Stiffener>();
            foreach (var stiff in panel.GetAllValidStiffeners())
            {
                if (stiff.IsTransverse())
                {
                    stiffeners.Add(stiff);
                }
            }
            return stiffeners;
        }
        
        /// <summary>
        /// Intersect stiffeners on panel, making 2D segments from plates related to stiffener profile web and flange.
        /// </summary>
        /// <param name="projection"></param>
        /// <param name="intersectionPlane"></param>
        /// <param name="panel"></param>
        /// <param name="panelIntersection"></param>
        /// <param name="intersectionCurves"></param>
        private static void IntersectStiffeners(Projection2D projection, PlaneObject intersectionPlane,
            Panel panel, PanelIntersection panelIntersection, List<Curve> intersectionCurves)
        {
            // Cleared first so repeated intersections of the same panel do not pile up stiffeners.
            panelIntersection.Stiffeners.Clear();
            foreach (var stiff in GetIntersectingStiffeners(panel))
            {
                var intersection = LongitudinalStiffenerIntersection(projection, stiff, intersectionPlane, panelIntersection);

                if (intersection != null)
                {
                    panelIntersection.Stiffeners.Add(intersection);
                }
            }

            panelIntersection.TrvStiffeners.Clear();
            // TrvStiffeners stays empty when transverse stiffeners should not be intersected.
            if (!ShouldIntersectTrvStiffeners(panelIntersection))
            {
                return;
            }

            // In cross-section modes transverse stiffeners are idealized. They are collected in a
            // temporary list, and IdealizeTrvStiffeners fills the panel list from it.
            var idealizeStiffeners = IntersectMode == IntersectMode.CreateCrossSection || IntersectMode == IntersectMode.CreateCrossSectionForTransverseBulkhead || IntersectMode == IntersectMode.CreateCrossSectionOn3DModel;
            var tempTransverseStiffeners = new List<TrvStiffener2DIntersect>();
            foreach (var stiff in GetTransverseStiffeners(panel))
            {
                var intersection = TransverseStiffenerIntersection(projection, stiff, intersectionPlane, idealizeStiffeners);

                if (intersection != null)
                {
                    if (idealizeStiffeners)
                    {
                        tempTransverseStiffeners.Add(intersection);
                    }
                    else
                    {
                        panelIntersection.TrvStiffeners.Add(intersection);
                    }
                }
            }

            if (idealizeStiffeners)
            {
                IdealizeTrvStiffeners(intersectionPlane, panelIntersection, tempTransverseStiffeners, intersectionCurves);
                if (IntersectMode == IntersectMode.CreateCrossSectionOn3DModel)
                {
                    // Cross-sections on the 3D model show idealized stiffeners without spacing, so
                    // all three spacings are zeroed.
                    panelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>().ToList().ForEach(s =>
                    {
                        s.Spacing = s.SpacingUpper = s.SpacingLower = 0;
                    });
                }
            }

            // This fallback runs only outside idealizing and 3D cross-section modes, when the
            // panel has transverse stiffeners but none intersected. It uses the X of projection
            // point P1 as the location.
            if (!idealizeStiffeners && !(IntersectMode == IntersectMode.CreateCrossSectionOn3DModel) && 
                panelIntersection.TrvStiffeners.Count == 0 && panel.TransverseStiffeners.Count > 0)
            {
                // Intersection of transverse stiffeners failed, optimized intersection is likely to miss the panel, use some alternative method to get intersection result.
                double location = projection.P1.X;
                GetTrvStiffenersOnUniquePositions(projection, panel, panelIntersection, location);
            }
        }
    }
}
