/*
 * Copies, mirrors and un-mirrors the points, curves and surfaces of a geometry part, and reports
 * added geometry through overridable hooks. Copying runs through an ICopyMappings object that
 * records each original-to-copy pair, so later steps can look up copies: curves resolving copied
 * points, combined panels, surface list reordering and the added-geometry report. Objects are
 * processed in dependency order so that what an object refers to is already mapped. AddGeometry,
 * Mirror, UnMirror and DeleteStarboard do their edits inside a geometry undo scope that is
 * completed, then call OnGeometryChanged; the last three also start a "Geometry" data-flow update.
 * The Can... queries gate these operations on the bounding box, on panel external references and
 * on whether the part already extends to starboard.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.Sigma.ApplicationCore;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Commons.SurfaceConcepts
{
    #region GeometryPartConceptModel

    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        /// <summary>
        /// Merges the points, curves and given surfaces into one list sorted by dependency and
        /// copies each by its type. Points and curves are filtered by the predicates and named with
        /// nameExtension. Surfaces are mirrored when transInfo is a reflection about the centre
        /// line, and plainly copied otherwise. Node and centre-line bookkeeping runs only after
        /// every object is copied, since it needs the complete mapping.
        /// </summary>
        private void CopyGeometryObjectsFrom(GeometryPartConceptModel part, List<SurfaceConceptBase> surfacesToCopy, ICopyMappings mapping,
            Predicate<PointConcept> canCopyPoint, Predicate<CurveConcept> canCopyCurve, out List<PointConcept> newPoints,
            out List<CurveConcept> newCurves, out List<SurfaceConceptBase> newSurfaces, TransformationInfo transInfo = null, string nameExtension = "")
        {
            // When copying from this part itself, snapshots are taken because the copies are
            // created on this same part while the loop runs. When copying from another part, its
            // collections are read directly.
            IList<PointConcept> pointsToCopy = part != this ? part.Points : part.Points.ToList();
            IList<CurveConcept> curvesToCopy = part != this ? part.Curves : part.Curves.ToList();

            newPoints = new List<PointConcept>();
            newCurves = new List<CurveConcept>();
            newSurfaces = new List<SurfaceConceptBase>();
            var newCombinedPanels = new List<MultiGeneralPanel3D>();

            List<GALDALOR.Commons.SurfaceConcepts.Interfaces.IGeometryConcept> dependencySortedGeometry = new List<IGeometryConcept>();
            dependencySortedGeometry.AddRange(pointsToCopy);
            dependencySortedGeometry.AddRange(curvesToCopy);
            dependencySortedGeometry.AddRange(surfacesToCopy);
            // After sorting, each object is copied only once the objects it depends on have copies
            // in the mapping. CreateCopy and CopyFrom can then resolve those references.
            dependencySortedGeometry = dependencySortedGeometry.ToListSortedByDependency();

            foreach (IGeometryConcept geom in dependencySortedGeometry)
            {
                switch (geom)
                {
                    case CurveConcept curveConcept:
                        if (!canCopyCurve(curveConcept))
                        {
                            // Inside the switch, continue moves on to the next geometry object, so
                            // a rejected curve gets no copy and no mapping entry.
                            continue;
                        }
                        {
                            var newCurve = curveConcept.CreateCopy(this, transInfo, mapping, nameExtension);
                            // The mapping is registered at once, so surfaces later in the sorted
                            // list that refer to this curve find its copy.
                            mapping.AddNewMapping(curveConcept, newCurve);
                            newCurves.Add(newCurve);
                        }
                        break;
                    case PointConcept pointConcept:
                        if (!canCopyPoint(pointConcept))
                        {
                            continue;
                        }
                        {

                            // The copy is named after the original plus nameExtension. When
                            // mirroring, point "P1" becomes "P1S".
                            var newPoint = CreatePointConcept(pointConcept.Name + nameExtension);
                            using (new InitializationScope(false, false))
                            {
                                newPoint.CopyFrom(pointConcept, transInfo, mapping);
                                mapping.AddNewMapping(pointConcept, newPoint);
                                newPoints.Add(newPoint);
                            }
                        }
                        break;
                    case SurfaceConceptBase Surface:
                        // Only a reflection about the centre line takes the mirror path. Any other
                        // transInfo, or none, produces a transformed copy of the surface.
                        if (transInfo != null && transInfo.IsReflectionAboutCentreLine())
                        {
                            if (CanSurfaceBeReflected(Surface, Tolerance.Snap1D))
                            {
                                // newCombinedPanels is shared across all MirrorSurface calls in
                                // this loop, so the panels of one combined panel are collected
                                // together.
                                SurfaceConceptBase newSurface = MirrorSurface(Surface, newCombinedPanels, mapping);
                                newSurfaces.Add(newSurface);
                            }
                            else
                            {
                                // If there are some geometries that shouldn't be copied (i.e. excludeFromCopyOrPart), we still need to update the node references
                                if (Surface is GeneralPanel3DBase originalPanel)
                                {
                                    AddNodesToNodeMap(originalPanel, mapping);
                                }
                            }
                        }
                        else
                        {
                            // The plain copy keeps the original scriptable name and name;
                            // nameExtension is applied only to points and curves.
                            var newSurface = CopySurface(Surface, Surface.ScriptableName, Surface.Name, mapping, transInfo);
                            newSurfaces.Add(newSurface);
                        }
                        break;
                }
            }

            // These three steps run once, after the loop, because they relate originals to copies
            // across the whole mapping.
            UpdateMasterAndSlaveNodesAfterCopying(mapping);

            UpdateCentreLinePanelsAfterMirroring(mapping);
            // Passes the general panels of the original surfaces and of the new surfaces, so
            // centre-line nodes of originals can be connected to those of their mirrors.
            ConnectCentreLineNodesAfterMirroring(dependencySortedGeometry.OfType<GeneralPanel3DBase>().SelectMany(o => o.GeneralPanels),
                newSurfaces.OfType<GeneralPanel3DBase>().SelectMany(n => n.GeneralPanels));
        }

        /// <summary>
        /// Copy Points and Curves from the given part. Does not copy surfaces.
        /// </summary>
        protected void CopyPointsAndCurvesFrom(GeometryPartConceptModel part, ICopyMappings mapping,
            Predicate<PointConcept> canCopyPoint, Predicate<CurveConcept> canCopyCurve, TransformationInfo transInfo = null,
            string nameExtension = "")
        {
            // Same snapshot rule as in CopyGeometryObjectsFrom: when this part copies from itself,
            // new objects are created on it while the source is iterated.
            IList<PointConcept> pointsToCopy = part != this ? part.Points : part.Points.ToList();
            IList<CurveConcept> curvesToCopy = part != this ? part.Curves : part.Curves.ToList();

            var newPoints = new List<PointConcept>();
            var newCurves = new List<CurveConcept>();

            //Get the current point and curve count to add the points and curves at the correct
            //index for undo/redo when adding these geometries back.
            var currentPointCount = Points.Count;
            var currentCurveCount = Curves.Count;

            // All points are copied before any curve, so each curve copy can resolve its points
            // through the mapping.
            using (new InitializationScope(false, false))
            {
                foreach (PointConcept pointConcept in pointsToCopy.Where(p => canCopyPoint(p)))
                {
                    var newPoint = CreatePointConcept(pointConcept.Name + nameExtension);
                    newPoint.CopyFrom(pointConcept, transInfo, mapping);
                    mapping.AddNewMapping(pointConcept, newPoint);
                    newPoints.Add(newPoint);
                }

                foreach (CurveConcept curveConcept in curvesToCopy.Where(c => canCopyCurve(c)))
                {
                    var newCurve = curveConcept.CreateCopy(this, transInfo, mapping, nameExtension);
                    mapping.AddNewMapping(curveConcept, newCurve);
                    newCurves.Add(newCurve);
                }
            }

            // Records one undo action per copy at the index it was appended at. With 5 existing
            // points and 2 copies, the indices are 5 and 6. With no undo service, the copies stay
            // but nothing is recorded.
            for (int i = 0; i < newPoints.Count; i++)
                this.GetUndoRedoService()?.AddUndoRedoAction(new CollectionChangeUndoRedoActionNoCommand(Points, NotifyCollectionChangedAction.Add, new List<PointConcept>() { newPoints[i] }, null, currentPointCount + i));

            for (int i = 0; i < newCurves.Count; i++)
                this.GetUndoRedoService()?.AddUndoRedoAction(new CollectionChangeUndoRedoActionNoCommand(Curves, NotifyCollectionChangedAction.Add, new List<CurveConcept>() { newCurves[i] }, null, currentCurveCount + i));
        }

        /// <summary>
        /// Copies the source part's surfaces in dependency order. Surfaces that are not panels go
        /// through CopySurface. A panel inside a combined panel triggers copying of that whole
        /// combined panel once. Any other panel goes through CopyPanel. Each copy that is not null
        /// is added to the mapping.
        /// </summary>
        protected virtual void CopySurfacesFrom(GeometryPartConceptModel part, ICopyMappings mapping, TransformationInfo transInfo = null)
        {
            List<SurfaceConceptBase> surfacesToCopyOrderedByDependency = part.PanelsToSortedList();

            // Gathers the distinct combined panels that own any of the surfaces. The set ensures
            // each combined panel is copied only once, at its first member in dependency order.
            HashSet<MultiGeneralPanel3D> parentCombinedPanels = new HashSet<MultiGeneralPanel3D>();
            foreach (var s in surfacesToCopyOrderedByDependency)
            {
                var parentCombinedPanel = (s as GeneralPanel3DBase)?.GetAncestor<MultiGeneralPanel3D>(false);
                if (parentCombinedPanel != null)
                    parentCombinedPanels.Add(parentCombinedPanel);
            }


            // Without a mapping from the caller, a fresh one is used, so within this method copies
            // can still find earlier copies.
            if ((mapping == null))
                mapping = new CopyMapping();

            foreach (SurfaceConceptBase surfaceToCopy in surfacesToCopyOrderedByDependency)
            {
                GeneralPanel3DBase panelToCopy = surfaceToCopy as GeneralPanel3DBase;
                MultiGeneralPanel3D parentCombinedPanel = panelToCopy?.GetAncestor<MultiGeneralPanel3D>(false);
                if (panelToCopy == null)
                {
                    var newSurface = CopySurface(surfaceToCopy, surfaceToCopy.ScriptableName, surfaceToCopy.Name, mapping);
                    if (newSurface != null)
                        mapping.AddNewMapping(surfaceToCopy, newSurface);
                }
                else if (parentCombinedPanel != null)
                {
                    if (parentCombinedPanels.Contains(parentCombinedPanel))
                    {
                        CopyCombinedPanel(parentCombinedPanel, mapping);

                        // Removing the combined panel makes later member panels of it fall through
                        // without copying again.
                        parentCombinedPanels.Remove(parentCombinedPanel);
                    }
                }
                else if (panelToCopy is IGeneralPanel3DTransformed)
                {
                    var newPanel = CopyPanel(panelToCopy, panelToCopy.ScriptableName, panelToCopy.Name, mapping);
                    if (newPanel != null)
                        mapping.AddNewMapping(surfaceToCopy, newPanel);
                }
                else
                {
                    var newPanel = CopyPanel(panelToCopy, panelToCopy.ScriptableName, panelToCopy.Name, mapping);
                    if (newPanel != null)
                        mapping.AddNewMapping(surfaceToCopy, newPanel);
                }
            }
        }

        /// <summary>
        /// Only combined panels implementing IMultiGeneralPanel3DTransformed are copied here; any
        /// other combined panel produces no copy. The new name joins this part's scriptable name
        /// and the original name, e.g. "Hull" and "Deck" give "Hull_Deck".
        /// </summary>
        protected virtual void CopyCombinedPanel(MultiGeneralPanel3D originalMultiPanel, ICopyMappings mapping)
        {
            if (originalMultiPanel is IMultiGeneralPanel3DTransformed)
            {
                MultiGeneralPanel3D newMultiPanel = CreateMultiGeneralPanelTransformed(originalMultiPanel, ScriptableName + "_" + originalMultiPanel.Name, originalMultiPanel.Name, false, null, mapping);
                // The member panels are created from those of the original combined panel, using
                // the mapping so that references resolve to copies.
                newMultiPanel.TransformPanels(originalMultiPanel, null, mapping);

                mapping.AddNewMapping(originalMultiPanel, newMultiPanel);
            }
        }

        /// <summary>
        /// If Add is executed while the copied part is not the active part,
        /// Then the sequence of surfaces in the Surfaces list of the copied part will be
        /// shuffled. In this case, we need to manually arrange the surfaces again
        /// to keep the order of surfaces from the copied part.
        /// </summary>
        protected void ReArrangeSurfaceListAfterCopying(GeometryPartConceptModel part, ICopyMappings copyMap)
        {
            // Rebuilds both lists in the source part's order by looking up each original's copy.
            // Originals without a copy in the map are left out.
            Surfaces.Clear();
            foreach (var surface in part.Surfaces)
            {
                var newSurface = copyMap.GetCopy<SurfaceConceptBase>(surface);
                if (newSurface != null)
                    Surfaces.Add(newSurface);
            }

            CombinedPanels.Clear();
            foreach (var surface in part.CombinedPanels)
            {
                var newSurface = copyMap.GetCopy<MultiGeneralPanel3D>(surface);
                if (newSurface != null)
                    CombinedPanels.Add(newSurface);
            }
        }

        /// <summary>
        /// Replaces the geometry of this part with a copy of the geometry of the provided part
        /// </summary>
        public void AddGeometry(GeometryPartConceptModel part)
        {
            // Undo history is cleared before the replacement, so no earlier action can be undone
            // across it.
            IUndoRedoService undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();
            undoRedoService?.Clear();

            // prevent Cmd Union
            using (new SuspendDataFlowServiceScope(false))
            {
                using (var scope = BeginGeometryUndoScope($"{this.ScriptableName}.AddGeometry({part.ScriptableName});", "Copy geometry from part"))
                {
                    // Existing children are removed before copying, which makes this a replacement
                    // rather than a merge.
                    ClearChildren();

                    CopyMapping copyMap = new CopyMapping();
                    CopyFrom(part, copyMap);

                    // Reports the copies found through the mapping that CopyFrom just filled.
                    OnGeometryAdded(part, copyMap);

                    OnGeometryChanged(null);
                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Reports the copies of the surfaces of the given part as added geometry
        /// </summary>
        protected void OnGeometryAdded(GeometryPartConceptModel part, ICopyMappings map)
        {
            // Collects the copies of all surfaces of the source part, in the order the source
            // returns them.
            List<SurfaceConceptBase> addedSurfaceInstances = new List<SurfaceConceptBase>();
            foreach (var surface in part.GetDescendantsOfTypeSurface())
            {
                // case: When a plane object references a removed mesh object.
                // When the companion mesh object is removed (also user deleted) then the plane object mapping will not exist.
                // So we need to check if map contains the key.
                if (map.TryGetCopy(surface, out var newSurface))
                {
                    addedSurfaceInstances.Add(newSurface);
                }
            }

            // Passes no original surface, because these copies come from a whole part rather than
            // from a single surface.
            OnGeometryAdded(addedSurfaceInstances, null);
        }

        /// <summary>
        /// Empty hooks for derived parts, called when surfaces are added, before deletion and after
        /// deletion.
        /// </summary>
        public virtual void OnGeometryAdded(IEnumerable<SurfaceConceptBase> addedSurfaces, SurfaceConceptBase? originalSurface)
        {
        }

        public virtual void OnDeletingGeometry(IEnumerable<SurfaceConceptBase> deletedSurfaces)
        {
        }

        public virtual void OnGeometryDeleted(IEnumerable<SurfaceConceptBase> deletedSurfaces)
        {
        }

        /// <summary>
        /// Deletes the centre line panels in the part.
        /// </summary>
        public void UnMirror()
        {
            // The centre-line panels are taken to be the surfaces implementing
            // IGeneralPanel3DTransformed. If there are none, the method returns without opening an
            // undo scope.
            List<GeneralPanel3DBase> centreLinePanels = GetDescendantsOfTypeSurface().OfType<IGeneralPanel3DTransformed>().Cast<GeneralPanel3DBase>().ToList();
            if (!centreLinePanels.Any())
                return;
            using (var scope = BeginGeometryUndoScope($"{this.ScriptableName}.UnMirror()", "Reverse mirror"))
            {
                // Centre-line panels are updated before the transformed panels are deleted, while
                // those panels still exist.
                UpdateCentreLinePanelsAfterUnMirroring();

                Delete(centreLinePanels, false, true);

                scope.Complete();
            }

            // The change notification and data-flow update run after the undo scope has been
            // completed.
            OnGeometryChanged(null);
            DataFlow.DataFlowService.Service.BeginUpdate("Geometry");

        }

        /// <summary>
        /// Deletes all geometry on the starboard side
        /// </summary>
        public void DeleteStarboard()
        {
            List<IGeometryConcept> geomToDelete = new List<IGeometryConcept>();
            List<GeneralPanel3DBase> centreLinePanels = new List<GeneralPanel3DBase>();

            // Flagged panels are kept apart because they need the centre-line update and Delete.
            // Other flagged surfaces go to the general deletion list.
            foreach (var surface in GetDescendantsOfTypeSurface())
            {
                if (ShouldDeleteSurfaceWhenDeletingStarboard(surface))
                {
                    if (surface is GeneralPanel3DBase panel)
                        centreLinePanels.Add(panel);
                    else
                        geomToDelete.Add(surface);
                }
            }

            foreach (CurveConcept curve in Curves)
            {
                // A curve is removed when its whole bounding box lies below Y = Snap1D, unless it
                // lies at the centre line. A curve with max Y of -0.5 is removed; one lying on Y =
                // 0 passes the first test but is kept by IsAtCentreLine.
                if (curve.Curve.BoundingBox.MaxPoint.Y < Tolerance.Snap1D && !curve.Curve.IsAtCentreLine())
                {
                    geomToDelete.Add(curve);
                }
            }

            foreach (var point in Points)
            {
                // Points are removed only below -Snap1D, so a point within tolerance of the centre
                // line, such as Y = 0, is kept.
                if (point.Point.Y < -Tolerance.Snap1D)
                {
                    geomToDelete.Add(point);
                }
            }

            // With nothing to delete, no undo scope is opened and no change is signalled.
            if (!geomToDelete.Any() && !centreLinePanels.Any())
                return;

            using (var scope = BeginGeometryUndoScope($"{this.ScriptableName}.DeleteStarboard();", "Delete starboard"))
            {
                if (centreLinePanels.Count > 0)
                {
                    UpdateCentreLinePanelsAfterUnMirroring();

                    Delete(centreLinePanels, false, true);
                }

                DeleteGeometryConcepts(geomToDelete, true, true);

                scope.Complete();
            }

            OnGeometryChanged(null);
            DataFlow.DataFlowService.Service.BeginUpdate("Geometry");
        }

        /// <summary>
        /// By default this relies on the surface geometry's own starboard test; derived parts can
        /// widen or narrow the selection.
        /// </summary>
        protected virtual bool ShouldDeleteSurfaceWhenDeletingStarboard(SurfaceConceptBase surface)
        {
            return surface.Surface.IsAtStarBoardSide();
        }

        /// <summary>
        /// Returns true if there is a panel within the geometry part which has an external reference.
        /// </summary>
        private bool HasExternalReference()
        {
            // Only the first surface with a non-null ScantlingsPanel is inspected; whether that
            // panel has an external reference decides the result.
            return Surfaces.Select(s => s.ScantlingsPanel).FirstOrDefault(p => p != null)?.GetExternalReference() != null;
        }

        /// <summary>
        /// Checks if geometry part has not been mirrored.
        /// </summary>
        public bool CanMirror()
        {
            // Without a bounding box, mirroring is not offered.
            if (boundingBox == null)
            {
                return false;
            }
            //can not mirror when a panel has an external reference.
            if (HasExternalReference())
            {
                return false;
            }

            // A part whose bounding box already extends to starboard counts as mirrored and cannot
            // be mirrored again.
            return !IsMirrored;
        }

        /// <summary>
        /// Checks if the geometry part has any mirrored surfaces in it that can be deleted.
        /// </summary>
        public bool CanUnMirror()
        {
            if (boundingBox == null)
            {
                return false;
            }

            // Requires both a starboard extent and at least one transformed surface, the same set
            // that UnMirror would delete.
            return IsMirrored && GetDescendantsOfTypeSurface().OfType<IGeneralPanel3DTransformed>().Any();
        }

        /// <summary>
        /// Checks if there are any objects on the starboard of the part which can be deleted.
        /// </summary>
        public bool CanDeleteStarboard()
        {
            if (boundingBox == null)
            {
                return false;
            }

            //can not delete starboard from a part with a panel containing an external reference
            if (HasExternalReference())
            {
                return false;
            }

            // Deleting starboard is offered whenever the part extends to starboard, subject to the
            // two checks above.
            return IsMirrored;
        }

        /// <summary>
        /// Mirrored status is derived purely from geometry: whether the bounding box has any
        /// starboard extent.
        /// </summary>
        public bool IsMirrored => BoundingBox.HasStarboardExtent();

        /// <summary>
        /// Mirror geometry in the part.
        /// </summary>
        public void Mirror() => Mirror(GetDescendantsOfTypeSurface());

        /// <summary>
        /// Mirrors the given surfaces together with all points and curves that pass CanMirrorPoint
        /// and CanMirrorCurve, using the mirror-about-centre-line transformation and the "S" name
        /// suffix. Part-specific references are mirrored before copying. Part-specific content is
        /// mirrored after, using the filled mapping. Geometry is built only after the undo scope
        /// has completed.
        /// </summary>
        private void Mirror(List<SurfaceConceptBase> surfacesToMirror, string? scriptCommand = null, ICopyMappings? copyMap = null)
        {
            if (copyMap == null)
                copyMap = new CopyMapping();

            if (scriptCommand == null)
                scriptCommand = $"{this.ScriptableName}.Mirror();";

            List<PointConcept> newPoints;
            List<CurveConcept> newCurves;
            List<SurfaceConceptBase> newSurfaces;
            using (var scope = BeginGeometryUndoScope(scriptCommand, "Mirror"))
            {
                MirrorPartSpecificReferences();

                CopyGeometryObjectsFrom(this, surfacesToMirror, copyMap,
                    CanMirrorPoint, CanMirrorCurve,
                    out newPoints, out newCurves,
                    out newSurfaces,
                    transInfo: TransformationInfo.CreateMirrorAboutCentreLineInfo(), nameExtension: "S");

                MirrorPartSpecificContent(surfacesToMirror.ToListSortedByDependency(), copyMap);

                scope.Complete();
            }

            // Builds the geometry of the new objects through the asynchronous geometry service,
            // after the undo scope has been completed.
            BuildAllGeometry(newPoints, newCurves, newSurfaces, GeometryAsyncService.Service);

            PublishWarningsForInvalidSurfaces();

            OnGeometryChanged(null);
            DataFlow.DataFlowService.Service.BeginUpdate("Geometry");
        }

        private void PublishWarningsForInvalidSurfaces()
        {
            // A surface is listed when IsInvalid holds for it. A combined panel is listed when any
            // one of its panels is invalid.
            var invalidSurfaceConcepts = Surfaces.Where(IsInvalid).ToList();
            var invalidCombinedPanels = CombinedPanels.Where(combSurf => combSurf.Panels.Any(IsInvalid)).ToList();
            
            foreach (var surface in invalidSurfaceConcepts)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error during mirroring. Could not create geometry on " + surface.Name); 
            }

            foreach (var surface in invalidCombinedPanels)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, "Error during mirroring. Could not create geometry on " + surface.Name);
            }
        }

        protected virtual void MirrorPartSpecificReferences()
        {
        }

        protected virtual void MirrorPartSpecificContent(IEnumerable<SurfaceConceptBase> oldSortedPanels, ICopyMappings mapping)
        {
        }

        /// <summary>
        /// Mirror an individual surface
        /// </summary>
        public virtual SurfaceConceptBase Mirror(SurfaceConceptBase surfaceToMirror) =>
            Mirror(surfaceToMirror, Tolerance.Snap1D);

        public virtual SurfaceConceptBase Mirror(SurfaceConceptBase surfaceToMirror, double tolerance, bool skipToleranceCheck = false)
        {
            // Returns null when the surface cannot be reflected within the tolerance, unless the
            // caller skips that check.
            if (!skipToleranceCheck && !CanSurfaceBeReflected(surfaceToMirror, tolerance))
            {
                return null;
            }

            // Get all the panels that the surface that needs to be mirrored references.
            var levels = PanelsToSortedLevelsList();
            // Adds every surface from the dependency levels before the surface's own level, so
            // what it depends on is mirrored too. For a surface at level index 2, all surfaces in
            // levels 0 and 1 are included. If no level contains it, IndexOf gives -1 and only the
            // surface itself is mirrored.
            var panels = new List<SurfaceConceptBase>() { surfaceToMirror };
            var concernedLevel = levels.FirstOrDefault(l => l.Contains(surfaceToMirror));
            var levelIndex = levels.IndexOf(concernedLevel);
            for (int i = 0; i < levelIndex; i++)
                panels.AddRange(levels[i]);
            var copyMap = new CopyMapping();
            Mirror(panels, $"{surfaceToMirror.ScriptableName}.Mirror();", copyMap);

            // The result is looked up in the mapping that the batch Mirror call filled for this
            // surface.
            return copyMap.GetCopy<SurfaceConceptBase>(surfaceToMirror);
        }
    }
    #endregion
}
