/*
 * Reconciles a cross-section's scantlings with the global 3D model and builds the curves where
 * surfaces cut a transverse plane at a given X position. DeleteScantlings drops panels, plates and
 * stiffeners whose global reference has no live workspace. UpdateScantlingsProperties copies
 * stiffener orientation and panel side from global-model intersections.
 * SetDefaultBendingAndShearEfficiency creates missing scantlings panels and copies efficiencies
 * from the matching global surface. CreateIntersectionCurves filters and intersects surfaces, then
 * passes the curves to CreatePanelIntersectionCurve, which splits them at the centre plane and
 * sorts them into port and starboard lists with their bounding boxes; calculation parts then
 * receive error flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.One.Geometry;
using Vector2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Vector2D;
using OBBEBEX.One.Graphics;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Extensions;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Commands
{
    public static partial class CreateCrossSectionFrom3DModelCommand
    {
        #region Private methods

        /// <summary>
        /// Removals change the panel, plate-group and stiffener collections, so each loop walks a
        /// ToList copy rather than the live collection.
        /// </summary>
        private static void DeleteScantlings(CrossSectionPart cs)
        {
            foreach (var panel in cs.GetPanels().ToList())
            {
                // A panel with no reference, or whose reference has no workspace, is treated as
                // orphaned. Its general panel is deleted, and its plates and stiffeners are not
                // visited.
                if (!panel.GlobalModelReference.HasValue || panel.GlobalModelReference.Value.GetWorkspace() == null)
                {
                    //Since this cross section panel is removed, also the corresponding surface panel must be removed
                    //the Workspace of the GlobalModelReference is removed, and the Panel itself may also be removed
                    var correspondingPanel = panel.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>().FirstOrDefault();
                    if (correspondingPanel != null)
                    {
                        cs.DeleteGeneralPanel(correspondingPanel);
                    }
                    continue;
                }

                // Plates are kept only when they have a reference whose workspace still exists; a
                // missing reference or a null workspace both lead to removal.
                foreach (var plate in panel.PlateGroups.SelectMany(pg => pg.Plates).ToList())
                {
                    if (plate.GlobalModelReference.HasValue)
                    {
                        if (plate.GlobalModelReference.Value.GetWorkspace() != null)
                        {
                            continue;
                        }
                    }

                    Panel.RemovePlate(plate);
                }

                // Stiffeners follow the same keep rule as plates, but are removed through their
                // own Panel rather than the static Panel.RemovePlate.
                foreach (var stiffener in panel.GetAllStiffeners().ToList())
                {
                    if (stiffener.GlobalModelReference.HasValue)
                    {
                        if (stiffener.GlobalModelReference.Value.GetWorkspace() != null)
                        {
                            continue;
                        }

                    }
                    stiffener.Panel.RemoveStiffener(stiffener);
                }
            }
        }

        /// <summary>
        /// Longitudinal (Stiffener2DIntersect) and transverse (TrvStiffener2DIntersect)
        /// intersections are handled in two separate loops because web orientation is derived by
        /// different helpers. Flange orientation is copied unchanged.
        /// </summary>
        private static void UpdateScantlingsProperties(IEnumerable<PanelIntersection> globalModelPanelIntersections)
        {
            foreach (var globalModelPanelIntersection in globalModelPanelIntersections)
            {
                foreach (var globalModelStiffenerIntersection in globalModelPanelIntersection.Stiffeners.OfType<Stiffener2DIntersect>())
                {
                    var globalModelStiffener = globalModelStiffenerIntersection.Stiffener;
                    // A global stiffener may map to several cross-section stiffeners, or to none,
                    // in which case nothing is updated.
                    foreach (var crossSectionStiffener in globalModelStiffener.GetCorrespondingCrossSectionStiffenersIfExisting())
                    {
                        crossSectionStiffener.WebOrientation.Value = GetWebOrientationOnCrossSection_LongStiff(globalModelStiffener);
                        crossSectionStiffener.FlangeOrientation.Value = globalModelStiffener.FlangeOrientation.Value;

                        crossSectionStiffener.PanelSide.Value = GetPanelSideForCrossSectionStiffener_WhenUpdating(globalModelStiffenerIntersection, crossSectionStiffener);
                    }
                }

                foreach (var globalModelStiffenerInersection in globalModelPanelIntersection.TrvStiffeners.OfType<TrvStiffener2DIntersect>())
                {
                    var globalModelStiffener = globalModelStiffenerInersection.Stiffener;
                    foreach (var crossSectionStiffener in globalModelStiffener.GetCorrespondingCrossSectionStiffenersIfExisting())
                    {
                        crossSectionStiffener.WebOrientation.Value = GetWebOrientationOnCrossSection_TrvStiff(globalModelStiffener);
                        crossSectionStiffener.FlangeOrientation.Value = globalModelStiffener.FlangeOrientation.Value;
                        crossSectionStiffener.PanelSide.Value = GetPanelSideForCrossSectionStiffener_WhenUpdating(globalModelStiffenerInersection, crossSectionStiffener);
                    }
                }
            }
        }

        private static PanelSides GetPanelSideForCrossSectionStiffener_WhenUpdating(
            Stiffener2DIntersect globalModelStiffenerIntersection, Stiffener crossSectionStiffener)
        {
            // The panel normal is taken at the stiffener path's start point. Its Y and Z
            // components are compared with the web direction in the YZ section plane. An angle
            // under 90 means the web points to the normal's side (Positive); otherwise, including
            // exactly 90, the result is Negative.
            var normal = crossSectionStiffener.Panel.GetPanelNormal(crossSectionStiffener.Path.StartPoint);
            if (Vector2D.AngleBetween(new Vector2D(normal.Y, normal.Z),
                    globalModelStiffenerIntersection.WebDirection) < 90)
            {
                return PanelSides.Positive;
            }

            return PanelSides.Negative;

        }

        private static PanelSides GetPanelSideForCrossSectionStiffener_WhenUpdating(
            TrvStiffener2DIntersect globalModelStiffenerIntersection, Stiffener crossSectionStiffener)
        {
            // Same rule as the longitudinal overload, but the web direction comes from a
            // transverse stiffener intersection.
            var normal = crossSectionStiffener.Panel.GetPanelNormal(crossSectionStiffener.Path.StartPoint);
            if (Vector2D.AngleBetween(new Vector2D(normal.Y, normal.Z),
                    globalModelStiffenerIntersection.WebDirection) < 90)
            {
                return PanelSides.Positive;
            }

            return PanelSides.Negative;
        }

        private static void SetDefaultBendingAndShearEfficiency(CrossSectionPart csPart, GeometryPartConceptModel globalPart, Dictionary<string, List<GeneralPanel3DBase>> surface3DToPanel2DMap)
        {
            // Only general panels that have no scantlings panel yet are handled, so existing
            // panels keep their efficiencies. A panel that CreateScantlingsPanel cannot build is
            // skipped.
            foreach (GeneralPanel3DBase gp3D in csPart.GeneralPanel3Ds)
            {
                if (gp3D.GetScantlingsPanel() != null)
                {
                    continue;
                }

                Panel panel = gp3D.CreateScantlingsPanel();
                if (panel == null)
                {
                    continue;
                }

                // Find corresponding panel in the original scantlings panel, to take bending efficiency
                foreach (SurfaceConceptBase s in globalPart.Surfaces)
                {
                    // The map is searched for the key whose panel list contains gp3D, and that key
                    // is compared with each global surface's ScriptableName. If nothing matches,
                    // the new panel keeps the efficiencies it was created with.
                    if (s.ScriptableName == surface3DToPanel2DMap.FirstOrDefault(s => s.Value.Contains(gp3D)).Key)
                    {
                        IPanel p = s.GetScantlingsPanelThisOrTarget();
                        if (p is null)
                        {
                            // A matched surface without a scantlings panel ends the search,
                            // because no other surface can match the same name.
                            break;
                        }

                        panel.BendingEfficiency = p.BendingEfficiency;
                        panel.ShearEfficiency = p.ShearEfficiency;
                        break;
                    }
                }
            }
        }

        internal static void CreateIntersectionCurves(
            string curveNameBase,
            LengthParameter xPos,
            IEnumerable<SurfaceConceptBase> surfaceConcepts,
            bool considerContinuity,
            out List<PanelIntersectionCurve> curvesPort,
            out List<PanelIntersectionCurve> curvesSB,
            out BoundingBox bbPort,
            out BoundingBox bbSB,
            CrossSectionPart csPart)
        {
            // The section plane is the YZ plane at xPos in metres, so every intersection curve
            // lies in Y/Z at that X.
            PlaneObject intersectionPlane = new PlaneObject(EnumIntersectPlane.YZ, xPos.ValueInMeter);

            curvesPort = new List<PanelIntersectionCurve>();
            curvesSB = new List<PanelIntersectionCurve>();
            // Reset empties the boxes so the first Update in CreatePanelIntersectionCurve sets
            // their extents.
            bbPort = new BoundingBox();
            bbPort.Reset();
            bbSB = new BoundingBox();
            bbSB.Reset();

            List<SurfaceConceptBase> surconsWaterTgtTrv = new List<SurfaceConceptBase>();
            List<PlateSeam> seams = new List<PlateSeam>();
            // These maps are filled by the intersection calls and carry per-segment surface data
            // that later becomes per-point info for coatings.
            Dictionary<CurveSegment, CurveSegmentSurfaceInfo> segmentToSurfaceInfo = null;
            Dictionary<CurveSegment, CurveSegmentSurfaceInfo> subSegmentToSurfaceInfo = null;
            ListListFaceIntersectEntry imageLine = default;
            foreach (var surfaceCon in surfaceConcepts.Where(s => s.CanAddScantlings()))
            {
                Surface surface = surfaceCon.Surface;

                // Surfaces that do not span xPos are skipped. A watertight surface lying flat in
                // the plane is collected so that calculation parts can report it once all surfaces
                // are done.
                if (!IsSurfaceCrossingOrTouchingXPosition(surfaceCon, xPos, out bool isTransverseAtPosition))
                {
                    if (isTransverseAtPosition && surfaceCon.IsWaterTight.Value)
                    {
                        surconsWaterTgtTrv.Add(surfaceCon);
                    }
                    continue;
                }

                var panel = surfaceCon.GetScantlingsPanel();
                // For calculation parts, a panel with transverse seams at the part position is not
                // intersected; its seams are collected, and an error is raised after the loop.
                if (panel != null && csPart is CrossSectionCalculationPart && HasTrvSeam(panel, csPart.Position.ValueInMeter, out var seam))
                {
                    seams.AddRange(seam);
                    continue;
                }

                // The point count is derived from the whole surface, even when sub-surfaces are
                // intersected one at a time below.
                int suggestedNumberOfPointsPerFace = GetSuggestedNumberOfPointsPerFace(surface, intersectionPlane);

                if(surfaceCon.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                {
                    // When continuity is considered and the aft and forward abutting sub-surfaces
                    // differ, each sub-surface is intersected on its own. The curves are passed
                    // without segment info, and the owning surface is not used.
                    if (considerContinuity && !AreAbuttingAftAndFwdMatching(subSurfaces, xPos))
                    {
                        foreach (SurfaceConceptBase subSurface in subSurfaces)
                        {
                            var subCurves = IntersectHelper.IntersectPlaneSurfacesSplitAtFunctionTypeChange(
                                curveNameBase,
                                intersectionPlane,
                                new Surface[] {subSurface.Surface},
                                EnumSortCriterion.MinToMax,
                                suggestedNumberOfPointsPerFace,
                                out subSegmentToSurfaceInfo,
                                out imageLine);

                            CreatePanelIntersectionCurve(
                                curvesPort,
                                curvesSB,
                                bbPort,
                                bbSB,
                                subCurves,
                                null, // Never coating on coated panels
                                subSurface);
                        }
                        continue;
                    }
                }



                // For a combined surface the owner is left out and the other sub-surfaces are
                // intersected together; otherwise the surface itself is used.
                Surface[] surfaceArray = (subSurfaces?.Count > 0) ? subSurfaces.Where(s => !s.IsOwner).Select(s => s.Surface).ToArray() : new Surface[] {surface};

                var curves = IntersectHelper.IntersectPlaneSurfacesSplitAtFunctionTypeChange(
                    curveNameBase,
                    intersectionPlane,
                    surfaceArray,
                    EnumSortCriterion.MinToMax,
                    suggestedNumberOfPointsPerFace,
                    out segmentToSurfaceInfo,
                    out imageLine);

                // Without sub-surfaces no per-segment surface info is kept, so the curves get null
                // point properties.
                if (subSurfaces == null || subSurfaces.Count <= 0)
                {
                    segmentToSurfaceInfo = null; //finish track coatings
                }
                
                CreatePanelIntersectionCurve(curvesPort,
                    curvesSB,
                    bbPort,
                    bbSB,
                    curves,
                    segmentToSurfaceInfo,
                    surfaceCon);
            }

            /* Preprocess complete. Now post-process */

            foreach (PanelIntersectionCurve curvesPo in curvesPort)
            {
                // Reversal is decided per curve by ShouldReversePanel, after every surface has
                // been processed and split.
                if (ShouldReversePanel(curvesPo))
                {
                    curvesPo.Reverse();
                }
            }

            foreach (PanelIntersectionCurve curvesS in curvesSB)
            {
                if (ShouldReversePanel(curvesS))
                {
                    curvesS.Reverse();
                }
            }

            if (csPart is CrossSectionCalculationPart cscp)
            {
             
                // The watertight-transverse error returns early, so a seam error is not added when
                // both conditions hold.
                if (surconsWaterTgtTrv.Any())
                {
                    cscp.AddWaterTightTrvSurfaceError();
                    return;
                }

                if (seams.Any())
                {
                    cscp.AddTrvSeamAtXPosError();
                }
            }
        }

        // Evaluate if the surface crossing the plane is crossing with some tolerance
        private static bool IsSurfaceCrossingOrTouchingXPosition(ISurfaceConcept surfaceConcept, LengthParameter xPos, out bool isTransverseAtPosition)
        {

            // Only the X extent of the surface's bounding box is used.
            var bb = surfaceConcept.Surface.GetBoundingBox();
            var xMin = bb.MinPoint.X;
            var xMax = bb.MaxPoint.X;

            var thickX = xMax - xMin;

            var xPosMeter = xPos.ValueInMeter;

            isTransverseAtPosition = false;

            // Example: x from 8 to 12 with xPos 10 counts as crossing. The extent check (thickX >
            // Tolerance.Snap) excludes surfaces that lie flat in the plane, even when they sit
            // exactly at xPos.
            if (xMin < xPosMeter + Tolerance.Intersect && xMax > xPosMeter - Tolerance.Intersect && thickX > Tolerance.Snap)
            {
                return true;
            }

            // Example: bounding box x from 10 to 10 with xPos 10 fails the test above because
            // thickX is 0, so it is reported here as transverse at the position.
            isTransverseAtPosition = Math.Abs(xPos.ValueInMeter - xMin) < Tolerance.Snap && Math.Abs(thickX) < Tolerance.Snap;
            return false;
        }

        //This corrects a special case where abutting continuous FDN/CIS at the boundary between ABW of the STR and ME results in a crosssection part at that X-pos gets underdefined and throws error "Cannot generate cross section when part does not intersect with water line". (In the case of abutting FDN/CIS between ABW and ME, it is the responsibility of the 3D-modeller to split both the subsurfaces whereever the aft abutting and forward abutting surfaces differ in their outer shell extent).
        private static bool AreAbuttingAftAndFwdMatching(List<SurfaceConceptBase> subSurfaces, LengthParameter xPos)
        {
            // Aft and forward abutting are judged per sub-surface by IsSurfaceAbuttingAft/Fwd at
            // xPos.
            var surconsAbuttingAft = subSurfaces.Where(s => IsSurfaceAbuttingAft(s, xPos)).ToList();
            var surconsAbuttingFwd = subSurfaces.Where(s => IsSurfaceAbuttingFwd(s, xPos)).ToList();
            // The sub-surfaces count as matching unless both sides have abutting surfaces; the
            // three early returns cover "neither", "aft only" and "forward only".
            if (surconsAbuttingAft.Count == 0 && surconsAbuttingFwd.Count == 0)
            {
                return true;
            }
            if (surconsAbuttingAft.Count > 0 && surconsAbuttingFwd.Count == 0)
            {
                return true;
            }
            if (surconsAbuttingFwd.Count > 0 && surconsAbuttingAft.Count == 0)
            {
                return true;
            }
            


            //Calculate AABB of both outer edges of both lists of surconsAbuttingAft and Fwd. If AABB's are similar, then the number of aft and fwd abutting surfaces are the same as well
            if (surconsAbuttingAft.Count > 0 
                && surconsAbuttingFwd.Count > 0
                && surconsAbuttingAft.Count == surconsAbuttingFwd.Count 
                && BoundingBoxesEqualInYAndZ(surconsAbuttingAft.GetBoundingBox(), surconsAbuttingFwd.GetBoundingBox()))
            {
                // Example: two aft and two forward abutting surfaces with equal Y/Z extents give
                // true; two aft and one forward give false without comparing the boxes.
                return true;
            }
            return false;
        }

        private static bool BoundingBoxesEqualInYAndZ(BoundingBox bb1, BoundingBox bb2)
        {
            // X is flattened to 0 in both boxes so the comparison uses only Y and Z. The argument
            // boxes themselves are reassigned.
            bb1.MinPoint = new Point3D(0, bb1.MinPoint.Y, bb1.MinPoint.Z);
            bb1.MaxPoint = new Point3D(0, bb1.MaxPoint.Y, bb1.MaxPoint.Z);
            
            bb2.MinPoint = new Point3D(0, bb2.MinPoint.Y, bb2.MinPoint.Z);
            bb2.MaxPoint = new Point3D(0, bb2.MaxPoint.Y, bb2.MaxPoint.Z);

            return bb1.IsEqualTo(bb2); //IsEqualTo(..) takes into account tolerance built into AABB comparison
        }

        private static void CreatePanelIntersectionCurve(List<PanelIntersectionCurve> curvesPort, List<PanelIntersectionCurve> curvesSB, BoundingBox bbPort, BoundingBox bbSB, List<Curve> intersectionCurves, Dictionary<CurveSegment, CurveSegmentSurfaceInfo> segmentSurfaceProperties, SurfaceConceptBase surfaceConcept)
        {
            //remove invalid curves
            intersectionCurves.RemoveAll(c => c.CurvePoints.Count < 2);
            // Point properties are built before any splitting or simplification and are shared by
            // every curve created from this call; they are null when no segment info was passed.
            Dictionary<CurvePoint, CurvePointSurfaceInfo> curvePointProperties = ConvertToCurvePointSurfaceInfo(segmentSurfaceProperties);

            foreach (Curve curve in intersectionCurves.ToList()) //iterate the copy, to be able to modify the collection
            {
                // PreProcessClosedCurve runs on every curve before the centre-plane test, so the
                // split below works on the processed curve.
                PreProcessClosedCurve(curve);
                // A negative product means the Y extremes have opposite signs. Example: Y from -2
                // to 3 gives -6, so the curve is split at Y = 0. A curve that only touches Y = 0
                // gives 0 and is not split.
                if (curve.BoundingBox.MinPoint.Y * curve.BoundingBox.MaxPoint.Y < 0) //curve crosses port/starboard
                {
                    // Points are found where the curve meets the XZ plane at Y = 0, the centre
                    // plane between the two sides.
                    var curvePoints = curve.IntersectFindAll(EnumIntersectPlane.XZ, 0);
                    if (curvePoints.Count > 0)
                    {
                        // split the curve with intersect points
                        List<Curve> splitCurves = curve.Split(curvePoints.Select(cp => cp.Point3D).ToList(), true);
                        if (splitCurves.Count > 1)
                        {
                            // The split pieces are added to the live list, not to the copy being
                            // iterated, so they are not preprocessed again. They are handled by
                            // the second loop.
                            intersectionCurves.AddRange(splitCurves);     //add the new sections
                            intersectionCurves.Remove(curve);             //and remove the original section
                        }
                    }
                }
                else
                {
                    // The end points are snapped to exactly 0 only for curves that were not split,
                    // so a near-centre-line end maps to a single value.
                    if (Math.Abs(curve.CurvePoints[0].Y) < Tolerance.Snap1D)
                    {
                        curve.CurvePoints[0].Y = 0; //avoid negative 0.0 to not create duplicate matching spaces
                    }

                    if (Math.Abs(curve.CurvePoints.Last().Y) < Tolerance.Snap1D)
                    {
                        curve.CurvePoints.Last().Y = 0; //avoid negative 0.0 to not create duplicate matching spaces
                    }
                }
            }

            foreach (Curve curve in intersectionCurves)
            {
                // Point reduction is optional. Simplification of straight regions always runs and
                // uses the shared point properties, which may be null.
                if (ApplyAutomaticPointReduction)
                {
                    curve.ReduceCurvePoints(PointReductionTolerance);
                }

                IntersectOuterShellHelper.SimplifyStraightRegions(curve, curvePointProperties);
                var bb = curve.BoundingBox;
                // Starboard requires the whole curve on the negative side. Example: Y from -4 to 0
                // goes to starboard; a curve lying on the centre line (Y from 0 to 0) fails the
                // first test and goes to port.
                if (bb.MinPoint.Y < -Tolerance.Snap1D && bb.MaxPoint.Y < Tolerance.Snap1D)
                {
                    curvesSB.Add(new PanelIntersectionCurve(curve, surfaceConcept, curvePointProperties));
                    bbSB.Update(bb);
                }
                else
                {
                    curvesPort.Add(new PanelIntersectionCurve(curve, surfaceConcept, curvePointProperties));
                    bbPort.Update(bb);
                }
            }
        }

        private static Dictionary<CurvePoint, CurvePointSurfaceInfo> ConvertToCurvePointSurfaceInfo(Dictionary<CurveSegment, CurveSegmentSurfaceInfo> segmentProperties)
        {
            if (segmentProperties == null)
            {
                return null;
            }

            // Each segment's start point gets info for the segment before it and for the segment
            // itself, and interior points get the segment's info on both sides. The last segment's
            // end point gets no entry.
            Dictionary<CurvePoint, CurvePointSurfaceInfo> curvePointSurfaceInfo = new Dictionary<CurvePoint, CurvePointSurfaceInfo>();
            foreach (KeyValuePair<CurveSegment, CurveSegmentSurfaceInfo> segmentProperty in segmentProperties)
            {
                CurveSegment segment = segmentProperty.Key;
                int index = segment.Curve.Segments.IndexOf(segment);
                // A first segment has no predecessor, so its own info is used for both sides of
                // its start point.
                if (index == 0)
                {
                    curvePointSurfaceInfo.Add(segmentProperty.Key.StartPoint, new CurvePointSurfaceInfo(segmentProperty.Key.StartPoint, segmentProperty.Value, segmentProperty.Value));
                }
                else
                {
                    CurveSegment prevSegment = segmentProperty.Key.Curve.Segments[index - 1];
                    // The previous segment must also be a key in segmentProperties. A point that
                    // appears twice would make Add throw.
                    curvePointSurfaceInfo.Add(segmentProperty.Key.StartPoint, new CurvePointSurfaceInfo(segmentProperty.Key.StartPoint, segmentProperties[prevSegment], segmentProperty.Value));
                }
                foreach (CurvePoint curvePoint in segmentProperty.Key.GetCurvePointsOnSegmentExcludingEndPoints())
                {
                    curvePointSurfaceInfo.Add(curvePoint, new CurvePointSurfaceInfo(curvePoint, segmentProperty.Value, segmentProperty.Value));
                }
            }

            return curvePointSurfaceInfo;
        }

        private static int GetSuggestedNumberOfPointsPerFace(Surface surface, PlaneObject intersectionPlane)
        {
            // The helper takes a list, so the single surface is wrapped in one.
            var numberOfPoints = IntersectOuterShellHelper.GetSuggestedNumberOfPointsPerFace(new List<Surface>() { surface }, intersectionPlane);
            return numberOfPoints;
        }


        /*In each list, inserts the snap panel last */
        private static void SortCurvesBySnapPanels(ref List<PanelIntersectionCurve> curvesPort, ref List<PanelIntersectionCurve> curvesStarboard)
        {
            // Each side is sorted independently, and each list is passed by reference so the
            // sorting helper can replace it.
            SortCurvesBySnapPanelsOneSide(ref curvesPort);
            SortCurvesBySnapPanelsOneSide(ref curvesStarboard);
        }

        #endregion
    }
}
