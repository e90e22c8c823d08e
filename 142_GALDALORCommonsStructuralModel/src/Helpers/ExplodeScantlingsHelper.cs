/*
 * Copies the plates, seams, stiffeners and cutouts of one panel onto each panel it was split into,
 * then rebuilds the topology of each split panel. Explode drives the work in a fixed order for
 * every exploded panel: plates first, then stiffeners, then cutouts. For plates, a single
 * indexed-face plate is copied directly; a general plate group instead has its seams rebuilt, and
 * the original plates are then mapped onto the split topology. Scantlings on general UV paths are
 * copied whole and trimmed to the panel boundary by GeneralUVPathHelper. Curve-path stiffeners and
 * seams are cut where they cross the surface boundary, and only pieces whose midpoint lies in the
 * panel's bounding box are kept. New objects take the original name plus a " SplitN" suffix, where
 * N is the exploded panel's index in the list.
 */
namespace GALDALOR.Commons.StructuralModel.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Commons.RefGeometry;
    using GALDALOR.Commons.StructuralModel.Helpers;
    using GALDALOR.Commons.StructuralModel.Model;
    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
    using OBBEBEX.One.Geometry;

    /// <summary>
    /// Helper to explode scantlingsObjects of a given panel, on another panel.
    /// </summary>
    public static class ExplodeScantlingsHelper
    {
        /// <summary>
        /// Explodes the specified original panel.
        /// </summary>
        /// <param name="originalPanel">The original panel.</param>
        /// <param name="explodedPanels">The exploded panels.</param>
        public static void Explode(Panel originalPanel, List<Panel> explodedPanels)
        {
            // All creation and the final topology builds run inside this scope, which is disposed
            // only after the parallel builds have finished.
            using (new InitializationScope(false, false))
            {
                if (originalPanel.PlateTopology != null)
                {
                    // Index i produces the suffix: the first exploded panel gets " Split0", the
                    // next " Split1", and so on. The stiffener loop restarts at zero, so a panel's
                    // plates and stiffeners share the same suffix.
                    int i = 0;
                    foreach (Panel explodedPanel in explodedPanels)
                    {
                        var splitName = $" Split{i++}";
                        CreatePlatesForExplodedPanel(originalPanel, explodedPanel, splitName);
                    }
                }

                // Stiffeners are copied only when the original has a stiffener topology; each
                // exploded panel gets its own copy mapping inside
                // CreateStiffenersForExplodedSurface.
                if (originalPanel.StiffenerTopology != null)
                {
                    int i = 0;
                    foreach (Panel explodedPanel in explodedPanels)
                    {
                        var splitName = $" Split{i++}";
                        CreateStiffenersForExplodedSurface(originalPanel, explodedPanel, splitName);
                    }
                }

                // Cutouts
                foreach (CutOut co in originalPanel.CutOuts)
                {
                    foreach (Panel explodedPanel in explodedPanels)
                    {
                        // A cutout goes to each exploded panel whose bounding box holds its middle
                        // point within Tolerance.Snap1D. A middle point on a shared border can
                        // therefore copy the cutout onto two panels, while one outside every box
                        // is copied nowhere.
                        if (explodedPanel.BoundingBox.Includes(co.MiddlePoint, Tolerance.Snap1D))
                        {
                            explodedPanel.CopyCutOut(co, null);
                        }
                    }
                }

                // Topology is rebuilt last, once all scantlings are in place, and in parallel
                // across panels, with DeleteFailingObjects set to false; the null check skips null
                // entries.
                Parallel.ForEach(explodedPanels,
                                 p => p?.BuildTopology(
                                          new BuildTopologyOptions() { DeleteFailingObjects = false }));
            }
        }

        /// <summary>
        /// Chooses between two plate copies by the shape of the original's plate groups. Any other
        /// layout creates no plates on the exploded panel: several groups, an indexed-face group
        /// with more than one plate, or a general group with neither plates nor seams.
        /// </summary>
        private static void CreatePlatesForExplodedPanel(Panel panel, Panel explodedPanel, string splitName)
        {
            // See if this is a polygonized panel
            if (panel.PlateGroups.Count == 1
                && panel.PlateGroups.First() is PlateGroupIndexedFace pg
                && pg.Plates.Count == 1)
            {
                // Creates a new indexed-face group and plate under suffixed names and copies the
                // single original plate's data into it; no seams or topology split are involved.
                explodedPanel.CreatePlateGroupIndexedFace(pg.Name + splitName)
                    .CreateIndexedPlate(pg.Plates.First().Name + splitName, 0)
                    .CopyFrom(pg.Plates.First() as PlateIndexedFace, null, null);
                return;
            }

            // If it is a curved plate with seams
            if (panel.PlateGroups.Count == 1
                && panel.PlateGroups.First() is GeneralPlateGroup oldPlateGroup
                && (oldPlateGroup.Plates.Count > 0 || oldPlateGroup.Seams.Count > 0))
            {
                // Seams must exist before plates. This call also creates the exploded panel's
                // GeneralPlateGroup, which CreatePlatesForExplodedSurface later looks for as the
                // first plate group, and it returns the new seam paths with their geometry still
                // unbuilt.
                CreateSeamsForExplodedSurface(oldPlateGroup, explodedPanel, splitName, out var pathsAndNames);
                var generalUVPaths = pathsAndNames.Where(t => t.Item1 is GeneralUVPath)
                                                  .Select(t => new Tuple<GeneralUVPath, string, string>(
                                                              t.Item1 as GeneralUVPath,
                                                              t.Item2,
                                                              t.Item3))
                                                  .ToList();
                
                // Take GeneralUVPaths first. General curves might snap to UVPaths otherwise.
                foreach (var tuple in generalUVPaths)
                {
                    // Item2 and Item3 carry the original and new seam names and are not needed for
                    // building.
                    var generalUVPath = tuple.Item1;
                    if (generalUVPath != null)
                    {
                        // Every UV path gets the whole list of new UV paths, itself included, as
                        // snapping input for PlateSeam before its geometry is built.
                        generalUVPath.UpdateSnappingParameters(typeof(PlateSeam), generalUVPaths);
                        generalUVPath.BuildGeometry();
                    }
                }
                
                // Continue with the rest
                foreach (var tuple in pathsAndNames)
                {
                    // UV paths were built in the loop above, so only the remaining path kinds are
                    // built here.
                    if (tuple.Item1 is not GeneralUVPath)
                    {
                        tuple.Item1.BuildGeometry();
                    }
                }
                
                // Runs only after all seam geometry is built, because it splits the exploded
                // panel's plate topology along those seams.
                CreatePlatesForExplodedSurface(oldPlateGroup, explodedPanel);
            }
        }
        
        /// <summary>
        /// Splits the exploded panel along its new seams, then matches the original plates to the
        /// resulting faces and creates a plate for each match. Nothing happens when the first plate
        /// group is not a general one.
        /// </summary>
        private static void CreatePlatesForExplodedSurface(GeneralPlateGroup originalGroup, Panel explodedPanel)
        {
            if (explodedPanel.PlateGroups.First() is not GeneralPlateGroup newPlateGroup)
            {
                return;
            }

            explodedPanel.SplitPlateTopology(newPlateGroup.Seams);
            
            List<Tuple<Plate, Panel, Face>> validFaces = new List<Tuple<Plate, Panel, Face>>();
            Vector2D tolerances = new Vector2D();

            // Mapping uses EnumCoordinate.Undefined and a default-constructed tolerance vector;
            // each matched plate, panel and face is collected as a triple in validFaces.
            CreateGeneralPlatesHelper.TryMapPlateToPlateTopologyOfPanel(explodedPanel, originalGroup.Plates.ToList(), EnumCoordinate.Undefined, tolerances, validFaces);

            HashSet<Panel> panelsToValidate = new HashSet<Panel>();
            // Creates a plate on each face that was matched in the previous step.
            CreateGeneralPlatesHelper.CreatePlatesForMappedFaces(validFaces, panelsToValidate);
        }

        /// <summary>
        /// Creates the exploded panel's GeneralPlateGroup and recreates each original seam in it.
        /// Each returned tuple holds a new path, the original seam's scriptable name and the new
        /// seam's scriptable name; a seam split into several pieces adds one tuple per piece.
        /// </summary>
        private static void CreateSeamsForExplodedSurface(
            GeneralPlateGroup originalGroup,
            Panel explodedPanel,
            string splitName,
            out List<Tuple<PathDefinition, string, string>> pathsAndNames)
        {
            pathsAndNames = new List<Tuple<PathDefinition, string, string>>();
            // The group is created before any seam and even when no seam is copied, so every new
            // seam lands in this one group.
            var newPlateGroup = explodedPanel.CreateGeneralPlateGroup("GeneralPlateGroup");
            // Only the first surface concept on the exploded panel is used. Without one, seams
            // with curve paths are skipped, while UV-path seams are still copied.
            var surfaceConcept = explodedPanel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            List<Curve> surfaceOutline = null;
            
            foreach (var seam in originalGroup.Seams)
            {
                // UV-path seams do not depend on the surface concept. When the seam does not
                // overlap the panel, the created path list is empty, so the null seam is never
                // read.
                if (seam.Path is GeneralUVPath generalUVPath)
                {
                    //Handle the UVPath of generalPanel
                    var surfaceConceptName = seam.ScriptableName;
                    CreateGeneralUVPathSeamOnExplodedPanel(splitName,
                                                           explodedPanel,
                                                           newPlateGroup,
                                                           seam,
                                                           out var createdUVPaths, 
                                                           out var createdSeam);
                    foreach (var createdUVPath in createdUVPaths)
                    {
                        var t = new Tuple<PathDefinition, string, string>(createdUVPath, surfaceConceptName, createdSeam.ScriptableName);
                        pathsAndNames.Add(t);
                    }

                    continue;
                }

                if (surfaceConcept != null)
                {
                    // The boundary is built once per call, on the first curve-path seam that needs
                    // it. It consists of the surface's outline curves plus a curve for each
                    // boundary edge, leaving out edges that yield no curve.
                    if (surfaceOutline == null)
                    {
                        surfaceConcept.Surface.GetBoundary(out surfaceOutline, out var boundaryEdges);
                        surfaceOutline.AddRange(boundaryEdges.Select(e => e.CreateCurveFromEdge())
                                                             .Where(c => c != null));
                    }

                    var surfaceConceptName = seam.ScriptableName;
                    // 0.002 is the tolerance for the fully-enclosed bounding-box test. When no
                    // piece is kept, createdPaths is empty, so the null createdSeam is not read.
                    CreateCurvePathSeamOnExplodedPanel(splitName,
                                                       explodedPanel,
                                                       0.002,
                                                       newPlateGroup,
                                                       seam,
                                                       surfaceOutline,
                                                       out var createdPaths,
                                                       out var createdSeam);
                    foreach (var createdPath in createdPaths)
                    {
                        var t = new Tuple<PathDefinition, string, string>(createdPath, surfaceConceptName, createdSeam.ScriptableName);
                        pathsAndNames.Add(t);
                    }
                }
            }
        }

        /// <summary>
        /// Recreates the stiffeners of the original on the exploded panel, sharing one CopyMapping
        /// among all stiffeners copied to this panel. Each original group's new group is created
        /// lazily through the ref parameter, so an original group with no overlapping stiffener
        /// creates no group.
        /// </summary>
        private static void CreateStiffenersForExplodedSurface(Panel panel, Panel explodedPanel, string splitName)
        {
            var surfaceConcept = explodedPanel.GetSurfaceConceptsOnPanel().FirstOrDefault();
            var mapping = new CopyMapping();
            List<Curve> surfaceOutline = null;
            
            foreach (var stiffenerGroup in panel.StiffenerGroups)
            {
                // Reset for each original group so that each one maps to its own new group, which
                // the callees create on first use.
                StiffenerGroup newStiffenerGroup = null;

                foreach (var stiffener in stiffenerGroup.Stiffeners)
                {
                    if (stiffener.Path is GeneralUVPath)
                    {
                        CreateGeneralUVPathStiffenerOnExplodedPanel(splitName, explodedPanel, ref newStiffenerGroup, stiffener, mapping);
                        continue;
                    }
                    
                    if (surfaceConcept != null)
                    {
                        // Same lazy boundary as for seams: computed once, on the first curve-path
                        // stiffener that needs it.
                        if (surfaceOutline == null)
                        {
                            surfaceConcept.Surface.GetBoundary(out surfaceOutline, out var boundaryEdges);
                            surfaceOutline.AddRange(boundaryEdges.Select(e => e.CreateCurveFromEdge())
                                                                 .Where(c => c != null));
                        }

                        CreateCurvePathStiffenerOnExplodedPanel(
                            splitName,
                            explodedPanel,
                            0.002,
                            ref newStiffenerGroup,
                            stiffener,
                            surfaceOutline,
                            mapping);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the part of a curve-path stiffener that lies on the exploded panel. A stiffener
        /// whose box lies inside the panel's box is copied whole. Otherwise it is cut where it
        /// crosses the boundary curves, and a separate stiffener, all under the same suffixed name,
        /// is made for each piece whose midpoint falls in the panel's box.
        /// </summary>
        private static void CreateCurvePathStiffenerOnExplodedPanel(
            string splitName,
            Panel explodedPanel,
            double tolerance,
            ref StiffenerGroup newStiffenerGroup,
            Stiffener originalStiffener, IEnumerable<Curve> panelBoundaryCurves,
            ICopyMappings mapping = null)
        {
            IBoundingBox stiffenerBoundingBox = originalStiffener.GetBoundingBox();
            if (!stiffenerBoundingBox.IsOverlappingOrTouching(explodedPanel.BoundingBox, tolerance))
            {
                // Stiffener with no relation to panel
                return;
            }

            // Both corners of the stiffener's box lying inside the panel's box, within tolerance,
            // means the whole box is inside.
            if (explodedPanel.BoundingBox.Includes(stiffenerBoundingBox.MinPoint, tolerance) && explodedPanel.BoundingBox.Includes(stiffenerBoundingBox.MaxPoint, tolerance))
            {
                // Stiffener is enclosed within exploded polygon - copy the old one
                if (newStiffenerGroup == null)
                {
                    // The new group is named after the original stiffener's parent group plus the
                    // suffix and is created only on the first copy.
                    newStiffenerGroup = explodedPanel.CreateStiffenerGroup(originalStiffener.ParentGroup.Name + splitName);
                }

                var newStiffener = newStiffenerGroup.CreateStiffener(originalStiffener.Name + splitName);
                mapping?.AddNewMapping(originalStiffener, newStiffener);
                newStiffener.CopyFrom(originalStiffener, null, mapping, true);
                return;
            }

            // The stiffener's start is seeded at position 0, so the first piece runs from the
            // start to the first crossing.
            var intersectionPoints = new List<Tuple<double, CurvePoint>>
            {
                new Tuple<double, CurvePoint>(0, originalStiffener.Path.Wire.CoEdges.First().Edge.Curve.CurvePoints.First())
            };

            Curve stiffenerCurve = originalStiffener.GetCurve();
            int baseKnotStart = 0, baseKnotEnd = 0;
            double distancePercent = 0, distanceInModelSpace = 0;

            foreach (var curve in panelBoundaryCurves)
            {
                foreach (CurvePoint cp in curve.IntersectCurveCurve(stiffenerCurve, 20))
                {
                    if (cp != null)
                    {
                        // Each crossing is ranked by the value GetTParameterLength returns from
                        // the curve's first point to that crossing.
                        double length = stiffenerCurve.GetTParameterLength(
                            stiffenerCurve.CurvePoints[0],
                            cp,
                            out baseKnotStart,
                            out baseKnotEnd,
                            out distancePercent,
                            out distanceInModelSpace);
                        // A crossing within Tolerance.Default of one already kept is dropped,
                        // which also discards a crossing at the start itself.
                        if (!intersectionPoints.Any(p => Math.Abs(p.Item1 - length) < Tolerance.Default))
                        {
                            intersectionPoints.Add(new Tuple<double, CurvePoint>(length, cp));
                        }
                    }
                }
            }

            // A list holding only the start point means no crossing was found, so a stiffener that
            // overlaps the box without crossing the boundary creates nothing.
            if (intersectionPoints.Count <= 1)
            {
                // Nothing to do
                return;
            }

            intersectionPoints = intersectionPoints.OrderBy(t => t.Item1).ToList();
            var distancePoints = intersectionPoints.Select(t => t.Item2).ToList();

            var lastPoint = originalStiffener.Path.Wire.CoEdges.Last().Edge.Curve.CurvePoints.Last();
            // The end point is added unless the last crossing already lies on it within the snap
            // distance. Example: a stiffener ranked 0 to 10 that crosses at 3 and 7 yields the
            // points 0, 3, 7 and its end, so the pieces 0–3, 3–7 and 7–10 are tested.
            if (lastPoint.DistanceToSquared(distancePoints.Last()) >= Tolerance.SnapSquared)
            {
                distancePoints.Add(lastPoint);
            }

            for (var i = 0; i < distancePoints.Count - 1; i++)
            {
                var startCurvePoint = distancePoints[i];
                var endCurvePoint = distancePoints[i + 1];
                // The straight-line midpoint of the piece's two end points decides whether the
                // piece belongs to this panel.
                var midPoint = Point3D.Interpolate(startCurvePoint.Point3D, endCurvePoint.Point3D, 0.5);

                if (explodedPanel.BoundingBox.Includes(midPoint, Tolerance.SnapSquared))
                {
                    if (newStiffenerGroup == null)
                    {
                        newStiffenerGroup = explodedPanel.CreateStiffenerGroup(originalStiffener.ParentGroup.Name + splitName);
                    }

                    var newStiffener = newStiffenerGroup.CreateStiffener(originalStiffener.Name + splitName);
                    mapping?.AddNewMapping(originalStiffener, newStiffener);
                    newStiffener.CopyFrom(originalStiffener, null, mapping, true);
                    // The copy takes the original's data first; its path is then replaced by the
                    // piece between the two points, unless the original has no panel.
                    CreateCurvePathOnSplitStiffener(startCurvePoint, originalStiffener, endCurvePoint, newStiffener);
                }
            }
        }

        /// <summary>
        /// Trims a copy of the original stiffener's path curve between the two given points and
        /// gives the new stiffener a CurvePath through the trimmed curve's points. Nothing changes
        /// when the original stiffener has no panel.
        /// </summary>
        private static void CreateCurvePathOnSplitStiffener(CurvePoint startPointNew, Stiffener stiffener, CurvePoint endPointNew, Stiffener newStiffener)
        {
            if (stiffener?.Panel == null)
            {
                return;
            }

            CurvePath curvePathNew = new CurvePath();
            curvePathNew.CreateNonRelationalCurvePoint(startPointNew);

            Curve pathCurve = stiffener.Path.GetCurve().CreateCopy();
            pathCurve.Trim(startPointNew, endPointNew);

            newStiffener.Path = new CurvePath(pathCurve.CurvePoints.Select(cp => cp.Point3D).ToList());
        }

        /// <summary>
        /// Same trimming as for stiffeners, applied to the path of a plate seam.
        /// </summary>
        private static void CreateCurvePathOnSplitSeam(CurvePoint startPointNew, PlateSeam seam, CurvePoint endPointNew, PlateSeam newSeam)
        {
            if (seam?.Panel == null)
            {
                return;
            }

            CurvePath curvePathNew = new CurvePath();
            curvePathNew.CreateNonRelationalCurvePoint(startPointNew);

            Curve pathCurve = seam.Path.GetCurve().CreateCopy();
            pathCurve.Trim(startPointNew, endPointNew);

            newSeam.Path = new CurvePath(pathCurve.CurvePoints.Select(cp => cp.Point3D).ToList());
        }

        /// <summary>
        /// Copies a UV-path stiffener whole onto the exploded panel when its box overlaps the
        /// panel's box within 1.0, then has GeneralUVPathHelper trim the copy at the panel
        /// boundary. Objects the helper marks for removal are deleted, and each UV path it creates
        /// is built.
        /// </summary>
        private static void CreateGeneralUVPathStiffenerOnExplodedPanel(
            string splitName,
            Panel explodedPanel,
            ref StiffenerGroup newStiffenerGroup,
            Stiffener originalStiffener,
            ICopyMappings mapping = null)
        {
            if (!originalStiffener.GetBoundingBox().IsOverlappingOrTouching(explodedPanel.BoundingBox, 1.0))
            {
                return;
            }

            if (newStiffenerGroup == null)
            {
                newStiffenerGroup = explodedPanel.CreateStiffenerGroup(originalStiffener.ParentGroup.Name + splitName);
            }

            var newStiffener = newStiffenerGroup.CreateStiffener(originalStiffener.Name + splitName);
            mapping?.AddNewMapping(originalStiffener, newStiffener);
            newStiffener.CopyFrom(originalStiffener, null, mapping, true);
            var array = new Stiffener[1] { newStiffener };

            // Trim newStiffener by boundary
            GeneralUVPathHelper.TrimScantlingsObjectsOnPanelBoundary(
                array,
                null,
                out var objectsToRemove,
                out var createdUVPaths, true);
            DeleteScantlingsObjects(objectsToRemove);

            foreach (var uvPath in createdUVPaths)
            {
                uvPath.BuildGeometry();
            }
        }

        /// <summary>
        /// The overlap test uses the bounding box of the seam path's general panel curve, not the
        /// box of the seam itself. When there is no overlap, or the path is not a UV path, it
        /// returns an empty path list and a null seam.
        /// </summary>
        private static void CreateGeneralUVPathSeamOnExplodedPanel(
            string splitName,
            Panel explodedPanel,
            GeneralPlateGroup newPlateGroup,
            PlateSeam originalSeam,
            out ICollection<GeneralUVPath> uvPaths,
            out PlateSeam newSeam)
        {
            if (originalSeam.Path is not GeneralUVPath generalUVPath ||
                !generalUVPath.GeneralPanel.Curve.BoundingBox.IsOverlappingOrTouching(explodedPanel.BoundingBox,
                    1.0))
            {
                uvPaths = new List<GeneralUVPath>();
                newSeam = null;
                return;
            }

            newSeam = newPlateGroup.CreateGeneralUVPath(originalSeam.Name + splitName);
            newSeam.CopyFrom(originalSeam, null, null);
            var array = new PlateSeam[1] { newSeam };

            // Trim plate seam by boundary
            GeneralUVPathHelper.TrimScantlingsObjectsOnPanelBoundary(
                array,
                null,
                out var objectsToRemove,
                out uvPaths, true);

            // When trimming produced no new paths and the copy survives, the seam's own UV path is
            // returned so the caller still builds its geometry.
            if (!uvPaths.Any() && !objectsToRemove.Contains(newSeam) 
                                && newSeam.Path is GeneralUVPath uvPath)
            {
                uvPaths.Add(uvPath);
            }

            DeleteScantlingsObjects(objectsToRemove);
        }

        /// <summary>
        /// Seam counterpart of the curve-path stiffener split, handling only seams whose path is
        /// PathPositions. Unlike the stiffener version, an enclosed seam is also given a new path,
        /// and every kept path is returned for the caller to build.
        /// </summary>
        private static void CreateCurvePathSeamOnExplodedPanel(
            string splitName,
            Panel explodedPanel,
            double tolerance,
            GeneralPlateGroup newPlateGroup,
            PlateSeam originalSeam,
            IEnumerable<Curve> panelBoundaryCurves,
            out ICollection<PathDefinition> paths,
            out PlateSeam
                newSeam)
        {
            IBoundingBox plateSeamBoundingBox = originalSeam.GetBoundingBox();
            paths = new List<PathDefinition>();
            newSeam = null;

            if (!(originalSeam.Path is PathPositions) || !plateSeamBoundingBox.IsOverlappingOrTouching(explodedPanel.BoundingBox, 1.0))
            {
                return;
            }

            if (explodedPanel.BoundingBox.Includes(plateSeamBoundingBox.MinPoint, tolerance) && explodedPanel.BoundingBox.Includes(plateSeamBoundingBox.MaxPoint, tolerance))
            {
                // Seam is enclosed within exploded polygon - copy the old one
                newSeam = newPlateGroup.CreatePathPositionsWithSuggestedName(originalSeam.Name + splitName);
                newSeam.CopyFrom(originalSeam, null, null);

                Curve seamCurve = originalSeam.GetCurve();
                // Trimming from the first to the last point of the seam's curve gives the copy a
                // CurvePath that spans the whole seam.
                CreateCurvePathOnSplitSeam(seamCurve.CurvePoints[0], originalSeam, seamCurve.CurvePoints[^1], newSeam);

                paths = new List<PathDefinition> { newSeam.Path };
                return;
            }

            // The crossing search, deduplication, ordering and end-point rule match the stiffener
            // version: start at 0, drop near-duplicates, sort, then append the end unless it is
            // already reached.
            var intersectionPoints = new List<Tuple<double, CurvePoint>>
            {
                new Tuple<double, CurvePoint>(0, originalSeam.Path.Wire.CoEdges.First().Edge.Curve.CurvePoints.First())
            };

            Curve seamCurve1 = originalSeam.GetCurve();
            int baseKnotStart = 0, baseKnotEnd = 0;
            double distancePercent = 0, distanceInModelSpace = 0;

            foreach (var curve in panelBoundaryCurves)
            {
                foreach (CurvePoint cp in curve.IntersectCurveCurve(seamCurve1, 20))
                {
                    if (cp != null)
                    {
                        double length = seamCurve1.GetTParameterLength(
                            seamCurve1.CurvePoints[0],
                            cp,
                            out baseKnotStart,
                            out baseKnotEnd,
                            out distancePercent,
                            out distanceInModelSpace);
                        if (!intersectionPoints.Any(p => Math.Abs(p.Item1 - length) < Tolerance.Default))
                        {
                            intersectionPoints.Add(new Tuple<double, CurvePoint>(length, cp));
                        }
                    }
                }
            }

            if (intersectionPoints.Count <= 1)
            {
                // Nothing to do
                return;
            }

            intersectionPoints = intersectionPoints.OrderBy(t => t.Item1).ToList();
            var distancePoints = intersectionPoints.Select(t => t.Item2).ToList();

            var lastPoint = originalSeam.Path.Wire.CoEdges.Last().Edge.Curve.CurvePoints.Last();
            if (lastPoint.DistanceToSquared(distancePoints.Last()) >= Tolerance.SnapSquared)
            {
                distancePoints.Add(lastPoint);
            }

            for (var i = 0; i < distancePoints.Count - 1; i++)
            {
                var startCurvePoint = distancePoints[i];
                var endCurvePoint = distancePoints[i + 1];
                var midPoint = Point3D.Interpolate(startCurvePoint.Point3D, endCurvePoint.Point3D, 0.5);

                if (explodedPanel.BoundingBox.Includes(midPoint, Tolerance.SnapSquared))
                {
                    // Every kept piece makes a new seam and each seam's path is returned; newSeam
                    // ends as the last one.
                    newSeam = newPlateGroup.CreatePathPositionsWithSuggestedName(originalSeam.Name + splitName);
                    newSeam.CopyFrom(originalSeam, null, null);
                    CreateCurvePathOnSplitSeam(startCurvePoint, originalSeam, endCurvePoint, newSeam);
                    paths.Add(newSeam.Path);
                }
            }
        }
        
        /// <summary>
        /// Deletes stiffeners through DeleteStiffenerHelper and detaches plate seams from their
        /// parent group's seam collection. Other object types are left alone, and a seam without a
        /// parent group is skipped.
        /// </summary>
        private static void DeleteScantlingsObjects(IEnumerable<IScantlingsObjectWithPathDefinition> objectsToRemove)
        {
            foreach (var objectToRemove in objectsToRemove)
            {
                if (objectToRemove is Stiffener toRemove)
                {
                    DeleteStiffenerHelper.DeleteStiffener(toRemove);
                    continue;
                }

                if (objectToRemove is PlateSeam plateSeam)
                {
                    plateSeam.ParentGroup?.Seams.Remove(plateSeam);
                }
            }
        }
    }
}
