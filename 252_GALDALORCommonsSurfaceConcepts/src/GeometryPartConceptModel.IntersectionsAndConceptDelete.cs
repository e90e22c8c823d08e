using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;


namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
#region properties
        /// <summary>
        /// Creates and places a transformed version of <paramref name="origPanel"/> in this model with the specified script and name and transformation information.
        /// </summary>
        /// <param name="origPanel">Original panel to transform</param>
        /// <param name="scriptableName">Script name of new panel.</param>
        /// <param name="name">Name of new panel.</param>
        /// <param name="forceUseScriptableName">Force the use of the scriptablename, default value False</param>
        /// <param name="transInfo">Transformation info.</param>
        /// <param name="multiPanelMap">If given, this mapping is used to look up a copy of the original panel <paramref name="origPanel"/>.
        /// Copies of (dependent) panels are looked up with origPanel.ReferencePanel.Panel.Value to determine the correct dependency relationships to faithfully recreate the geometry.</param>
        /// <returns>The created transformed panel</returns>
        public virtual MultiGeneralPanel3D CreateMultiGeneralPanelTransformed(MultiGeneralPanel3D origPanel, string scriptableName, string name, bool forceUseScriptableName = false, TransformationInfo transInfo = null, ICopyMappings multiPanelMap = null)
        {
            var convertedPanel = CreateChild<MultiGeneralPanel3DTransformed>(scriptableName, "Geometry", forceSuggestedName: forceUseScriptableName);
            convertedPanel.Name = name;

            //Check for a nested set. Only support one level in UI and therefore copy only one level
            if (!(origPanel is MultiGeneralPanel3DTransformed multiPanelOrig))
            {
                //Move transformation into the Modification Enum and the reference panel
                convertedPanel.ReferencePanel.Panel = origPanel;
                if (transInfo != null)
                {
                    convertedPanel.ReferencePanel.Modification = transInfo.Modification;
                    convertedPanel.ReferencePanel.Axis = transInfo.Axis;

                    // Only the value for the chosen plane is set; XY writes ValueX, XZ writes
                    // ValueY and YZ writes ValueZ, and any other axis leaves all three untouched.
                    if (transInfo.Axis == EnumIntersectPlane.X)
                    {
                        convertedPanel.ReferencePanel.ValueX = new LengthParameter(transInfo.TransformationValue);
                    }
                    else if (transInfo.Axis == EnumIntersectPlane.Y)
                    {
                        convertedPanel.ReferencePanel.ValueY = new LengthParameter(transInfo.TransformationValue);
                    }
                    else if (transInfo.Axis == EnumIntersectPlane.Z)
                    {
                        convertedPanel.ReferencePanel.ValueZ = new LengthParameter(transInfo.TransformationValue);
                    }

                    // A reflection about the centre line turns the pair into an explicit mirror:
                    // the source stops being symmetric on its own and the new panel takes the
                    // mirrored role, so the side is not produced twice.
                    if (SurfaceGeometry.TransformationInfoExtensions.IsReflectionAboutCentreLine(transInfo))
                    {
                        // This changes the source panel, not only the new one, so callers should
                        // expect origPanel to be modified.
                        origPanel.Symmetry.Value = EnumSymmetry.P;
                        convertedPanel.Symmetry.Value = EnumSymmetry.S;
                    }
                }

                // Runs even when transInfo is null, so a plain copy still gets its parameters from
                // the original.
                origPanel.CreateParametersCopiesTo(convertedPanel, transInfo);
            }
            // Nested Transformed Panel
            else
            {
                // The copy is looked up by the original's reference panel, so a nested transformed
                // panel points at the copy of its source rather than the source itself; without a
                // map or a match nothing is linked and the panel is returned bare.
                var newOrigPanel = multiPanelMap?.GetCopy(multiPanelOrig.ReferencePanel.Panel.Value);
                if (newOrigPanel != null)
                {

                    convertedPanel.ReferencePanel.Panel = newOrigPanel;
                    convertedPanel.ReferencePanel.Modification = multiPanelOrig.ReferencePanel.Modification;
                    convertedPanel.ReferencePanel.Axis = multiPanelOrig.ReferencePanel.Axis;

                    if (multiPanelOrig.ReferencePanel.Axis == EnumIntersectPlane.X)
                    {
                        // The scripting expression is carried over rather than the evaluated
                        // length, so the copy keeps tracking whatever the original expression
                        // refers to. The cast assumes the stored parameter is a
                        // ParameterWithScriptingExpression.
                        convertedPanel.ReferencePanel.ValueX = new LengthParameter(multiPanelOrig.ReferencePanel.ValueX.Expression);
                    }
                    else if (multiPanelOrig.ReferencePanel.Axis == EnumIntersectPlane.Y)
                    {
                        convertedPanel.ReferencePanel.ValueY = new LengthParameter(multiPanelOrig.ReferencePanel.ValueY.Expression);
                    }
                    else if (multiPanelOrig.ReferencePanel.Axis == EnumIntersectPlane.Z)
                    {
                        convertedPanel.ReferencePanel.ValueZ = new LengthParameter(multiPanelOrig.ReferencePanel.ValueZ.Expression);
                    }
                    // Symmetry is taken from origPanel here, which in this branch is the nested
                    // transformed panel itself.
                    convertedPanel.Symmetry.Value = origPanel.Symmetry.Value;


                    multiPanelOrig.CreateParametersCopiesTo(convertedPanel, transInfo);
                }
            }

            return convertedPanel;
        }

        /// <summary>
        /// Creates a custom general panel and sets its properties accordingly.
        /// </summary>
        /// <param name="startExpression">The start location for the panel.</param>
        /// <param name="endExpression"> The end location for the panel.</param>
        /// <param name="panelName">Custom Panel Name.</param>
        /// <param name="isCurvedDefault"> Custom Panel Is Curved Default value.</param>
        /// <param name="isOuterShellDefault">Custom Panel Is Outer Shell Default value.</param>
        /// <returns>The created panel.</returns>
        public GeneralPanel3D InitializeCustomGeneralPanel(string startExpression, string endExpression, string panelName, bool isCurvedDefault, bool isOuterShellDefault)
        {
            GeneralPanel3D panel;
            // Geometry is built inside the initialization scope, and the undo action is created
            // after it closes, so the panel is recorded as one finished instance.
            using (new InitializationScope())
            {
                panel = CreateGeneralPanel();
                panel.Name = panelName;
                // Both sub-panels use an X projection, so the start and end expressions are
                // stations along the ship's length named Aft and Fwd.
                var generalPanelAft = panel.CreateGeneralPanel(EnumProjection.X, startExpression);
                var generalPanelFwd = panel.CreateGeneralPanel(EnumProjection.X, endExpression);
                generalPanelAft.IsCurvedDefault = isCurvedDefault;
                generalPanelAft.IsOuterShellDefault = isOuterShellDefault;
                generalPanelAft.Name = "Aft";
                generalPanelFwd.IsCurvedDefault = isCurvedDefault;
                generalPanelFwd.IsOuterShellDefault = isOuterShellDefault;
                generalPanelFwd.Name = "Fwd";
                panel.BuildGeometry(GeometryAsyncService.Service);
            }
            panel.CreateNewInstanceUndoRedoAction();
            // Data flow updating is begun here and not ended in this method; the caller is left in
            // an update state.
            DataFlowService.Service.BeginUpdate("Geometry");
            return panel;
        }

        /// <summary>
        /// Creates an undo redo list based on new panels and deleted panels
        /// </summary>
        protected List<UndoRedoActionBase> GetCollectionChangedUndoRedoActions(Dictionary<SurfaceConceptBase, MultiGeneralPanel3D> multiPanelMap, List<SurfaceConceptBase> addedPanels, List<MultiGeneralPanel3D> addedMultiPanels, Dictionary<int, SurfaceConceptBase> removedPanels, Dictionary<int, MultiGeneralPanel3D> removedMultiPanels)
        {
            var undoRedoActions = new List<UndoRedoActionBase>();
            
            // General panels owned by added or removed combined panels are gathered so they are
            // not recorded a second time; the combined panel's own action covers them.
            var addedGeneralPanels = addedMultiPanels?.SelectMany(mp => mp.Panels).ToList();
            var removedMultiPanelGeneralPanels = removedMultiPanels?.Values.SelectMany(mp => mp.Panels).ToList();

            if (!(addedPanels is null))
            {
                foreach (var panel in addedPanels)
                {
                    //Only add panel if it is not a general panel that belongs to multiplane that has been added.
                    if (!(addedGeneralPanels?.Contains(panel as GeneralPanel3DBase) ?? false))
                    {
                        // A panel that belongs to a combined panel is re-added to that panel's
                        // list; otherwise it goes to Surfaces.
                        IUndoableList GetContainingList()
                        {
                            if (multiPanelMap is null || !multiPanelMap.TryGetValue(panel, out MultiGeneralPanel3D multiPanel))
                            {
                                return Surfaces;
                            }
                            return multiPanel.Panels;
                        }

                        IUndoableList list = GetContainingList();
                        undoRedoActions.Add(new CollectionChangeUndoRedoActionNoCommand(list,
                                                                                        NotifyCollectionChangedAction.Add,
                                                                                        new List<SurfaceConceptBase>() { panel },
                                                                                        null, index: list.IndexOf(panel)));
                    }
                }
            }

            if (addedMultiPanels != null)
            {
                foreach (var panel in addedMultiPanels)
                {
                    undoRedoActions.Add(new CollectionChangeUndoRedoActionNoCommand(CombinedPanels,
                                                                                     NotifyCollectionChangedAction.Add,
                                                                                     new List<MultiGeneralPanel3D>() { panel },
                                                                                     null, index: CombinedPanels.IndexOf(panel)));
                }
            }

            if (removedPanels != null)
            {
                foreach (var panelI in removedPanels)
                {
                    //Only remove panel if it is not a general panel that belongs to multiplane that has been removed.No need to remove it twice
                    if (!(removedMultiPanelGeneralPanels?.Contains(panelI.Value as GeneralPanel3DBase) ?? false))
                    {
                        IUndoableList GetContainingList()
                        {
                            if (multiPanelMap is null || !multiPanelMap.TryGetValue(panelI.Value, out MultiGeneralPanel3D multiPanel))
                            {
                                return Surfaces;
                            }
                            return multiPanel.Panels;
                        }

                        IUndoableList list = GetContainingList();
                        // Removals use the index captured before deletion, passed in as the
                        // dictionary key, because the item is no longer in the list.
                        undoRedoActions.Add(new CollectionChangeUndoRedoActionNoCommand(list, NotifyCollectionChangedAction.Remove, null, index: -1, oldItems: new List<SurfaceConceptBase>() { panelI.Value }, oldIndex: panelI.Key));
                    }
                }
            }

            if (removedMultiPanels != null)
            {
                foreach (var panelI in removedMultiPanels)
                {
                    undoRedoActions.Add(new CollectionChangeUndoRedoActionNoCommand(CombinedPanels, NotifyCollectionChangedAction.Remove, null, index: -1, oldItems: new List<MultiGeneralPanel3D>() { panelI.Value }, oldIndex: panelI.Key));
                }
            }

            return undoRedoActions;
        }

        private void AddMirrorUndoRedoAction(Dictionary<SurfaceConceptBase, MultiGeneralPanel3D> multiPanelMap, List<SurfaceConceptBase> newPanels, List<MultiGeneralPanel3D> newMultiPanels)
        {
            // Only additions are recorded, so undoing a mirror removes the new panels and combined
            // panels.
            var undoActions = GetCollectionChangedUndoRedoActions(multiPanelMap, newPanels, newMultiPanels, null, null);

            foreach (var action in undoActions)
            {
                GetUndoRedoService().AddUndoRedoAction(action);
            }
        }
        #endregion
        #region Intersections
        /// <summary>
        /// True if the binary cash of the intersection are to be used
        /// </summary>
        [XmlIgnore]
        public bool UseBinaryCash { get; set; }
        /// <summary>
        /// Stored cached for 2D intersections read from the binary cash file
        /// </summary>
        [XmlIgnore]
        public List<GeometryConceptIntersection2D> StoredCacheFromBinaryFile { get; set; }

        /// <summary>
        /// Gets or sets the timestamp for when the intersections cache was updated.
        /// </summary>
        /// <value>
        /// The intersections cache updated.
        /// </value>
        [XmlIgnore]
        public DateTime IntersectionsCacheUpdated { get; set; }

        /// <summary>
        /// Gets the collection of D-D intersections. If a binary cash exists it will be returned and a update task started
        /// </summary>
        /// <value>
        /// The geometry intersections2 d.
        /// </value>
        [XmlIgnore]
        public List<GeometryConceptIntersection2D> GeometryIntersections2D
        {
            get
            {
                // With a binary cache loaded, the stale cache is returned at once and a background
                // rebuild replaces it later; callers may see the old list on this read and the new
                // one on the next.
                if ((StoredCacheFromBinaryFile != null) && (UseBinaryCash))
                {
                    // Fire-and-forget: each read starts a new rebuild while the cache is in use,
                    // and the rebuilt list is assigned whenever it finishes.
                    Create2DIntersectionsAsyncAndDoCallBack();
                    return StoredCacheFromBinaryFile;
                }
                else
                    return Create2DIntersections();
            }
        }
        /// <summary>
        /// Creates a new thread that calls Create2DIntersectionsAsync and update the property with the value that comes back
        /// </summary>
        private async void Create2DIntersectionsAsyncAndDoCallBack()
        {
            // If the rebuild fails, the async task yields null, which clears the cache so later
            // reads fall back to synchronous creation.
            StoredCacheFromBinaryFile = await this.Create2DIntersectionsAsync();
        }
        /// <summary>
        /// Update the cross section intersection
        /// </summary>
        protected virtual void UpdateCrossSectionIntersection(GeometryConceptIntersection2D intersection)
        {
            // Clears earlier results so refilling the same intersection does not duplicate panel
            // entries, curves or attachments.
            intersection.GeneralPanelIntersections.Clear();
            intersection.ReferenceCurves.Clear();
            intersection.Attachments.Clear();
            IEnumerable<GeneralPanel> lstGeneralPanelsOnSameLocation = GetGeneralPanelsOn2DIntersection(intersection);

            foreach (var generalPanel in lstGeneralPanelsOnSameLocation)
            {
                // The UV nodes are copied into a new list, so later edits of the panel do not
                // change this intersection.
                var panelIntersection = new GeneralPanelIntersection { Point2Ds = generalPanel.UVNodes.ToList<IPoint2D>(), GeneralPanel = generalPanel};
                intersection.GeneralPanelIntersections.Add(panelIntersection);
            }
        }
        /// <summary>
        /// Gets the list of general panels located on the intersection.
        /// </summary>
        /// <param name="intersection">The XS intersection.</param>
        /// <returns>The list of general panels.</returns>
        protected virtual IEnumerable<GeneralPanel> GetGeneralPanelsOn2DIntersection(GeometryConceptIntersection2D intersection)
        {
            return intersection.GetGeneralPanelsOnSameLocation(this);
        }

        /// <summary>
        /// Finds existing intersection of type GeometryConceptIntersection2D
        /// </summary>
        /// <param name="existingIntersections">Existing intersections.</param>
        /// <param name="plane">Plane.</param>
        /// <param name="value">Value.</param>
        /// <returns></returns>
        public GeometryConceptIntersection2D FindExistingIntersection(List<GeometryConceptIntersection2D> existingIntersections, EnumProjection plane,double value)
        {
            return existingIntersections.FirstOrDefault(csi => csi.IsEqualTo(plane, value));
        }

        /// <summary>
        /// Creates the 2 d intersections.
        /// </summary>
        /// <param name="panel">The panel.</param>
        /// <returns></returns>
        internal GeometryConceptIntersection2D Create2DIntersection(GeneralPanel panel)
        {
            var intersection =  Create2DIntersectionMethod(panel);
            if (intersection != null)
                UpdateCrossSectionIntersection(intersection);
            return intersection;
        }

        /// <summary>
        /// Factory method for 2D intersection
        /// </summary>
        /// <param name="axis">Intersect axis.</param>
        /// <param name="value">Axis value.</param>
        /// <returns></returns>
        protected virtual GeometryConceptIntersection2D Create2DIntersectionMethod(EnumProjection axis, double value)
        {
            var projection = new Projection2D();
            // The projection origin is fixed at zero; the station along the axis is kept only in
            // ProjectionValue.
            projection.SetProjection(axis, new Point3D(0, 0, 0));
            return new GeometryConceptIntersection2D
            {
                ProjectionValue = value,
                Projection = projection,
                LocationPlane = axis,
                GeneralPanelIntersections = new List<IGeneralPanelIntersection>(),
                ReferenceCurves = new List<GraphicsTrackableCurve>(),
                Attachments = new List<object>()
            };
        }

        /// <summary>
        /// Factory method for 2D intersection
        /// </summary>
        /// <param name="panel">General panel where intersection will be placed</param>
        /// <returns></returns>
        protected virtual GeometryConceptIntersection2D Create2DIntersectionMethod(GeneralPanel panel)
        {
            return Create2DIntersectionMethod(panel.LocationPlane, panel.LocationPlaneValue.ValueInMeter);
        }

        /// <summary>
        /// Adds a new 2D-intersection to a list of existing intersections if they are not already present.
        /// </summary>
        /// <param name="existingIntersections">Existing list of intersections</param>
        /// <param name="panel">General panel that intersection will be bases on.</param>
        protected void Add2DIntersection(List<GeometryConceptIntersection2D> existingIntersections, GeneralPanel panel)
        {
            Add2DIntersection(existingIntersections, panel.LocationPlane, panel.LocationPlaneValue.ValueInMeter);
        }

        /// <summary>
        /// Adds a new intersection to a list of existing intersections if they are not already present.
        /// </summary>
        /// <param name="existingIntersections">Existing list of intersections</param>
        /// <param name="axis">Intersection axis.</param>
        /// <param name="value">Intersection axis value.</param>
        protected void Add2DIntersection(List<GeometryConceptIntersection2D> existingIntersections, EnumProjection axis, double value)
        {
            // Matching is done by IsEqualTo on plane and value, so a duplicate location adds
            // nothing.
            if (FindExistingIntersection(existingIntersections, axis, value) == null)
            {
                var intersection = Create2DIntersectionMethod(axis, value);
                if(intersection != null)
                    existingIntersections.Add(intersection);
            }
        }

        /// <summary>
        /// Creates the 2D intersections for the model.
        /// </summary>
        /// <returns></returns>
        protected virtual Task<List<GeometryConceptIntersection2D>> Create2DIntersectionsAsync()
        {
            // Runs on the thread pool; an exception is logged and turned into a null result
            // instead of faulting the task.
            return Task.Run(() =>
                            {
                                List<GeometryConceptIntersection2D> result = null;
                                try
                                {
                                    result =  Create2DIntersections();
                                }
                                catch (Exception)
                                {
                                    LogService.Error("Error Create2DIntersectionsAsync ");
                                }
                                return result;
                            });
        }
        /// <summary>
        /// Creates the 2D intersections for the model.
        /// </summary>
        /// <returns>
        /// The 2d interseections
        /// </returns>
        protected virtual List<GeometryConceptIntersection2D> Create2DIntersections()
        {
            var existingIntersections = new List<GeometryConceptIntersection2D>();
            try
            {
                // At most one intersection is kept per plane and location value, so panels on the
                // same station share one cross section.
                foreach (var gp in GetDescendantsOfTypeGeneralPanelConnectedToSurface())
                {
                    Add2DIntersection(existingIntersections, gp);
                }
            
                // Intersections are filled only after all are collected, so each one gathers every
                // panel on its location.
                foreach (var intersection in existingIntersections)
                {
                    UpdateCrossSectionIntersection(intersection);
                }
            }
            catch (Exception err)
            {
                // Errors are logged and the intersections built so far are returned, possibly
                // partly filled.
                LogService.Error(err);
            }
            return existingIntersections;
        }
#endregion
#region Geometry API
        #region Multi general panels
        /// <summary>
        /// Deletes a multi-general panel.
        /// </summary>
        /// <param name="params3D">Multipanel to delete.</param>
        public virtual void DeleteMultiGeneralPanel(MultiGeneralPanel3D params3D)
        {
            using (var undo = BeginGeometryUndoScope("DeleteCombinedPanel(" + params3D.ScriptableName + ");", "Delete combined panel"))
            {
                // Remove all child panels first to properly handle DCM dependencies.
                using (new SuspendDataFlowServiceScope())
                {
                    // Deletion notices and the symmetry change are made with data flow suspended,
                    // so no recompute runs on a half-deleted set.
                    OnDeletingGeometry(params3D.Panels);
                    if (params3D is IMultiGeneralPanel3DTransformed transPanel)
                    {
                        if (transPanel.ReferencePanel.Panel.HasValue)
                            transPanel.ReferencePanel.Panel.Value.Symmetry.Value = EnumSymmetry.PandS;
                    }
                }

                // Node references are settled before deletion, while all children still exist.
                foreach (var child in params3D.Panels)
                {
                    child?.ManageNodeReferencesBeforeDeleting(params3D.Panels);
                }

                var deleteG = new DeleteGeometryConceptHelper(this, params3D.Panels);
                // Children are removed before the combined panel itself, so dependencies on them
                // are handled first.
                deleteG.DeleteConcepts(false, true);

                CombinedPanels.Remove(params3D);

                OnGeometryDeleted(params3D.Panels);
                undo.Complete();
            }
        }

        #endregion
#region Delete
        /// <summary>
        /// Name of delete command
        /// </summary>
        /// <param name="methodName"></param>
        /// <returns></returns>
        private string GetMethodScriptName(string methodName)
        {
            // The current 3D model's commands are scripted without a prefix; any other model is
            // qualified by its scriptable name.
            if (GetWorkspace()?.Current3DModel == this) return methodName;
            return $"{ScriptableName}.{methodName}";
        }

        /// <summary>
        /// Deletes a single geometry concept with individual options for deletion.
        /// </summary>
        /// <param name="concept">Concept to delete.</param>
        /// <param name="deleteSourcesIfPossible"><c>True</c> if source concept should be deleted.</param>
        /// <param name="keepShapeOnTargets"><c>True</c> if surfaces connected to intersection should be kept unchanched.</param>
        public void Delete(IGeometryConcept concept, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
        {
            DeleteGeometryConcept(concept, deleteSourcesIfPossible, keepShapeOnTargets, true);
        }

        /// <summary>
        /// Deletes a list of concepts.
        /// </summary>
        /// <param name="concepts">List of concepts to delete.</param>
        /// <param name="deleteSourcesIfPossible"><c>True</c> if source concept should be deleted.</param>
        /// <param name="keepShapeOnTargets"><c>True</c> if surfaces connected to intersection should be kept unchanched.</param>
        public bool Delete(IEnumerable<IGeometryConcept> concepts, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
        {
            var enumerable = concepts.ToList();
            // An empty list returns false and records no undo scope or script command.
            if (enumerable.Count <= 0) return false;
            string scriptCommand = GetDeleteScriptCommand(enumerable, deleteSourcesIfPossible, keepShapeOnTargets);
            using (var undo = BeginGeometryUndoScope(scriptCommand))
            {
                if (keepShapeOnTargets)
                {
                    // Combined surfaces are handled once for the whole batch here, so the single
                    // deletes below are told not to do it again.
                    HandleCombinedSurfacesWhenDeletingSubs(enumerable.OfType<SurfaceConceptBase>().ToList());
                }
                // Just in case the list is filled with nulled items.
                bool isListFilledWithNullObjects = true;

                foreach (var g in enumerable)
                {
                    if (!(g is null)) isListFilledWithNullObjects = false;
                    // Each concept opens its own nested undo scope inside the outer one; null
                    // entries are skipped there.
                    DeleteGeometryConcept(g, deleteSourcesIfPossible, keepShapeOnTargets, false);
                }

                // A list holding only nulls returns without completing the undo scope.
                if (isListFilledWithNullObjects)
                    return false;
                undo.Complete();
            }
            return true;
        }

        private string GetDeleteScriptCommand(IReadOnlyList<IGeometryConcept> conceptList, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
        {
            if (conceptList == null || conceptList.Count <= 0)
                return "";

            // One concept is scripted as a single argument and more as a list, so a replayed
            // script reaches the matching Delete overload.
            return conceptList.Count == 1 ?
                GeometryScriptCommandsBase.GetScriptCommand(GetMethodScriptName(nameof(Delete)), null, conceptList[0], deleteSourcesIfPossible, keepShapeOnTargets) :
                GeometryScriptCommandsBase.GetScriptCommand(GetMethodScriptName(nameof(Delete)), null, conceptList, deleteSourcesIfPossible, keepShapeOnTargets);
        }
        private string GetDeleteScriptCommand(IGeometryConcept concept, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
        {
            if (concept == null) return "";
            return GetDeleteScriptCommand(new List<IGeometryConcept>() { concept }, deleteSourcesIfPossible, keepShapeOnTargets);
        }


        /// <summary>
        /// Deletes one geometry concept.
        /// </summary>
        /// <param name="patch"></param>
        public void Delete(NurbsPatchConcept patch)
        {
            // Only the first NURBS surface holding the patch is used; a patch on no surface is
            // ignored.
            var surface = Surfaces.ToList().Find(s =>
            {
                if (s is SurfaceNurbsConcept surf && surf.Patches.Contains(patch))
                    return true;
                else
                    return false;
            });

            if (surface != null)
            {
                var patches = new List<NurbsPatchConcept>();
                patches.Add(patch);
                Delete(surface as SurfaceNurbsConcept, patches, false);
            }
            
        }

        private void DeleteGeometryConcept(IGeometryConcept concept, bool deleteSourcesIfPossible, bool keepShapeOnTargets, bool handleDiscontinuousCombinedSurfaces)
        {

            if (concept == null) return;
            var scriptCommand = GetDeleteScriptCommand(concept, deleteSourcesIfPossible, keepShapeOnTargets);

            using (var undo = BeginGeometryUndoScope(scriptCommand, "Delete surface"))
            {
                if (concept is GeneralPanel3DBase panel)
                {
                    // General panels have their own delete path, so the delete helper and the
                    // surface deletion notices are skipped for them.
                    DeleteGeneralPanel(panel);
                }
                else
                {
                    var deleteG = new DeleteGeometryConceptHelper(this, concept);
                    if (concept is SurfaceConceptBase surface)
                    {
                        if(handleDiscontinuousCombinedSurfaces)
                            HandleCombinedSurfacesWhenDeletingSubs(new List<SurfaceConceptBase> { surface });
                        OnDeletingGeometry(new[] { surface });
                    }
                    deleteG.DeleteConcepts(deleteSourcesIfPossible, keepShapeOnTargets);
                }
                undo.Complete();
            }
        }

        /// <summary>
        /// Raised when a surface is deleted.
        /// </summary>
        protected virtual void OnSurfaceDeleted(SurfaceConceptBase surface)
        {
            //Intentionally empty.
        }
        /// <summary>
        /// Deletes one geometry concept.
        /// </summary>
        private void DeleteGeometryConcept(SurfaceNurbsConcept concept, NurbsPatchConcept patch)
        {
            if (concept == null) return;

            // The script names the patch by its index taken before removal, so replay only matches
            // if patches are deleted one at a time in this order.
            int index = concept.Patches.IndexOf(patch);

            //Cannot support multiple deletes of edges, when indices will be depending on delete order.
            using (var undo = BeginGeometryUndoScope(concept, GeometryScriptCommandsBase.GetScriptCommand(
                GetMethodScriptName(nameof(Delete)), null,
                new ScriptStringWithoutQuotationsMarks($"{concept.ScriptableName}.Patches[{index}]")), "Delete surface patch"))
            {
                concept.Patches.Remove(patch);
                undo.Complete();
            }
        }

        private void DeleteGeometryConcepts(IEnumerable<IGeometryConcept> concepts, bool deleteSourcesIfPossible, bool keepShapeOnTargets)
        {
            if (concepts == null) return;

            var enums = concepts.ToArray();
            var surfaces = enums.OfType<SurfaceConceptBase>();
            var deleteG = new DeleteGeometryConceptHelper(this, enums);

            // The script command is built from the original concepts sequence, so it is enumerated
            // again after ToArray.
            using (var undo = BeginUndoScope(GeometryScriptCommandsBase.GetScriptCommand(GetMethodScriptName(nameof(Delete)), null, concepts, deleteSourcesIfPossible, keepShapeOnTargets)))
            {
                OnDeletingGeometry(surfaces);
                deleteG.DeleteConcepts(deleteSourcesIfPossible, keepShapeOnTargets);
                undo.Complete();
            }
        }
#endregion

#endregion
    }
}
