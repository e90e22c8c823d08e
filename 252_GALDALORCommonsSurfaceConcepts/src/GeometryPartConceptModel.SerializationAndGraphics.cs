/*
 * Handles the model-level work of a geometry part: deleting panels inside an undo scope, restoring
 * relations after deserialization, reacting when a surface is split, building or refreshing the 3D
 * graphics, and checking parameter expressions against stored values. The graphics methods first
 * copy each surface concept's visibility onto its surface. The private filter methods then read
 * that visibility to pick what gets drawn. Parameter handling is two-step.
 * IsInSyncWithParameterValues fills the shared _parametersInNeedOfUpdate list and the
 * _parametersOutOfSyncFoundDuringDeserialization flag. UpdateFromParameters then consumes both and
 * clears the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GeometryPart = GALDALOR.Commons.Plugin.Interfaces.IGeometryPart;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept,
        IGeometryPartConcept
    {
        /// <summary>
        /// Deletes several combined panels as one undoable step after an optional Yes/No prompt.
        /// Returns true only if at least one panel was deleted.
        /// </summary>
        protected bool Delete(List<MultiGeneralPanel3D> combinedPanelsList, bool showMessageBox = true)
        {
            // The property pattern rejects both a null list and an empty one.
            if (combinedPanelsList is not { Count: > 0 })
            {
                return false;
            }
            if (showMessageBox)
            {
                if (V20MessageBox.Show("Delete selected surfaces?", "Delete", V20MessageBoxButton.YesNo, V20MessageBoxImage.Question) != V20MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            // If no panel is deleted, the method returns before Complete, so the scope is disposed
            // without being completed.
            using (var scope = BeginGeometryUndoScope())
            {
                // Despite its name, this flag stays true only while no call has reported a
                // deletion. A single true result is enough to complete the scope.
                bool continueDeletion = true;
                foreach (MultiGeneralPanel3D multiPanel in combinedPanelsList)
                {
                    // The inner deletes pass false so the user is not asked again for each panel
                    // after confirming the batch.
                    if (Delete(multiPanel, false))
                    {
                        continueDeletion = false;
                    }
                }
                if (continueDeletion)
                {
                    return false;
                }
                scope.Complete();
            }
            return true;
        }

        /// <summary>
        /// Routes a panel to the matching delete overload. A combined ancestor takes priority over
        /// a single-panel ancestor, so a panel inside a MultiGeneralPanel3D removes the whole
        /// combination. Returns false for a null panel or when neither ancestor exists.
        /// </summary>
        protected bool Delete(GeneralPanel panel)
        {
            if (null == panel)
            {
                return false;
            }
            MultiGeneralPanel3D multi = panel.GetAncestor<MultiGeneralPanel3D>(false);
            if (null != multi)
            {
                return Delete(multi, true);
            }
            GeneralPanel3DBase single = panel.GetAncestor<GeneralPanel3DBase>(false);
            if (null != single)
            {
                return Delete(single, true, false);
            }
            return false;
        }

        /// <summary>
        /// A null panel or a panel without a NodeSurface does nothing.
        /// </summary>
        public virtual void DeleteGeneralPanelParent(GeneralPanel panel)
        {
            GeneralPanel3DBase single = panel?.NodeSurface;
            if (single != null)
            {
                DeleteGeneralPanel(single);
            }
        }

        /// <summary>
        /// The base model reports no node as referenced. Derived models can override this to
        /// protect nodes that other objects use.
        /// </summary>
        public virtual bool IsNodeReferencedByScantlingsObject(UVNode node)
        {
            return false;
        }
        #region ISerializable Implementation

        /// <summary>
        ///     This function is called to update all of the internal relations.
        /// </summary>
        protected virtual void UpdateConceptRelationsOnDeserialized()
        {
            // Points, curves and wizard properties are notified first. Surface relations, healing
            // and removal of invalid panels run afterwards, in that order. Items that do not
            // implement IRelationalObject are skipped through the null-conditional call.
            foreach (PointConcept pointConcept in Points)
            {
                (pointConcept as IRelationalObject)?.OnDeserialized();
            }
            foreach (CurveConcept curveConcept in Curves)
            {
                (curveConcept as IRelationalObject)?.OnDeserialized();
            }

            foreach (SurfaceWizardProperties surfaceWizard in SurfaceWizardProperties)
            {
                (surfaceWizard as IRelationalObject)?.OnDeserialized();
            }
            UpdateSurfaceRelations();
            HealSurfaces();
            DeleteInvalidPanels();
        }

        /// <summary>
        /// Re-links combined panels first, then surfaces. Any exception is logged with the method
        /// name and swallowed. An exception in the first loop therefore also skips every surface.
        /// </summary>
        public void UpdateSurfaceRelations()
        {
            try
            {
                foreach (MultiGeneralPanel3D comb in CombinedPanels)
                {
                    (comb as IRelationalObject)?.OnDeserialized();
                }
                foreach (SurfaceConceptBase surfaceConcept in Surfaces)
                {
                    (surfaceConcept as IRelationalObject)?.OnDeserialized();
                }
            }
            catch (Exception ex)
            {
                LogService.Error(MethodBase.GetCurrentMethod() + " => " + ex.Message);
            }
        }
        #endregion


        //Operations
        internal void NotifyGeometryUpdated()
        {
            GeometryContainer.NotifyChanged();
        }

        public GeometryUndoTransactionScope BeginGeometryUndoScope(string command = null, string description = null)
        {
            // The description argument is not passed to the scope; only the model and the command
            // name are.
            return new GeometryUndoTransactionScope(this, command );
        }

        public GeometryUndoTransactionScope BeginGeometryUndoScope(SurfaceConceptBase surface, string command = null, string description = null)
        {
            return new GeometryUndoTransactionScope(this, surface, command );
        }

        #region Serializable Stuff

        /// <summary>
        /// The key "StoredCasheFromBinaryFile" must match the key the deserialization constructor
        /// reads, spelling included. Otherwise existing binary data cannot be read back.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("_classVersion", _classVersion);
            info.AddValue("StoredCasheFromBinaryFile", StoredCacheFromBinaryFile);
        }

        protected GeometryPartConceptModel(SerializationInfo info, StreamingContext context)
        {
            // Only the cached intersection list is restored here. SerializationInfo.GetValue
            // throws if the key is absent from the stream.
            StoredCacheFromBinaryFile = (List<GeometryConceptIntersection2D>)info.GetValue("StoredCasheFromBinaryFile", typeof(List<GeometryConceptIntersection2D>));
        }
        #endregion

        #region Character Functions

        /// <summary>
        /// The scriptable name doubles as the display text.
        /// </summary>
        public override string ToString()
        {
            return ScriptableName;
        }

        public virtual void OnSurfaceExploded(SurfaceConceptBase surface, List<SurfaceConceptBase> explodedSurfaces)
        {
        }

        /// <summary>
        /// Keeps combinations consistent after a surface is split, with three cases. If other
        /// surfaces combine this one, each of them swaps it for the pieces. If the surface is
        /// itself a combination, its member list becomes the pieces. Otherwise a new scantlings
        /// panel is built from the pieces.
        /// </summary>
        public void OnSurfaceSplit(SurfaceConceptBase surface, List<SurfaceConceptBase> splitSurfaces)
        {
            // ToList snapshots the targets before their definitions are edited inside the loop.
            var combinedTargets = surface.GetCombinedTargets().ToList();
            if (combinedTargets.Count > 0)  /*When surface exploded */
            {

                foreach (SurfaceConceptBase combinedTarget in combinedTargets)
                {
                    if (combinedTarget.IsCombined(out CombineSurfacesSurfaceDefinition combDef)) /*CombineSurface*/
                    {
                        // Finds the entry in the combination that points at the split surface.
                        // Example: a target combining A and B, with A split into A1 and A2, loses
                        // its A entry and gets A1 and A2 added.
                        SurfaceTransformedConcept surfaceTransformed = combDef.Surfaces.FirstOrDefault(s => s.Surface.Value == surface);
                        if (surfaceTransformed != null)
                        {
                            combDef.Surfaces.Remove(surfaceTransformed);
                            splitSurfaces.ForEach(s => combDef.AddSurface(s));

                            combinedTarget.ScantlingsPanel?.OnPanelSplit();
                        }
                    }
                }
            }
            else if (surface.IsCombined(out CombineSurfacesSurfaceDefinition combinedDefinition, out List<SurfaceConceptBase> combinedSurfacesList))  /* When already a combined Surface */
            {
                // The old member list is dropped entirely because the pieces replace the whole
                // combined surface.
                combinedDefinition.Surfaces.Clear();
                splitSurfaces.ForEach(s => combinedDefinition.AddSurface(s));

                surface.ScantlingsPanel?.OnPanelSplit();
            }
            else /* Creating a new combined surface */
            {
                // The new scantlings panel receives the original surface's scantlings panel so it
                // can take over from it. Nothing happens when creation yields no surface.
                CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(splitSurfaces, out SurfaceConceptBase surfaceConcept, true);
                surfaceConcept?.ScantlingsPanel?.OnPanelSplit(surface.ScantlingsPanel);
            }
        }


        protected virtual void OnSurfaceSplitTypeSpecific(SurfaceConceptBase surface, List<SurfaceConceptBase> explodedSurfaces)
        {
            //Virtual member that is to be overridden in derived class if necessary...
        }

        #endregion

        #region Graphics - private functions

        private List<IPointConcept> GetPointConceptsForGraphics()
        {
            // All points are drawn; unlike curves and surfaces, there is no visibility filter.
            List<IPointConcept> ptConcepts = Points.Cast<IPointConcept>().ToList();
            return ptConcepts;
        }

        private List<ICurveConcept> GetCurveConceptsForGraphics()
        {
            List<ICurveConcept> cvConcepts = Curves.Where(cur => cur.Curve.IncludeInGraphics == true).Cast<ICurveConcept>().ToList();
            return cvConcepts;
        }

        private List<ISurfaceConcept> GetSurfaceConceptsForGraphics()
        {
            // Reads Surface.IncludeInGraphics, so it depends on
            // UpdateSurfacesWithSurfaceConceptInfo having run first.
            List<ISurfaceConcept> srfConcepts = GetSurfaceConcepts().Where(s => s.Surface.IncludeInGraphics == true).ToList();
            return srfConcepts;
        }

        private List<ISurfaceConcept> GetAdditionalSurfaceConceptsForImportResultsGraphics()
        {
            // Picks hidden surfaces that still carry face errors, so import problems stay visible
            // even when the surface itself is hidden.
            var srfConcepts = GetSurfaceConcepts()
                .Where(s => s.Surface.IncludeInGraphics == false &&
                            s.Surface.Faces.Exists(f => f.ErrorInfoList != null && f.ErrorInfoList.Count > 0)).ToList();
            return srfConcepts;
        }

        private List<ISurfaceLimitConcept> GetAdditionalLimitConceptsForImportResultsGraphics()
        {
            // Gathers surface limits whose error limit has a surface with no parent concept name,
            // is hidden and has at least one face with errors. These limits are drawn together
            // with the import-results surfaces.
            var limConcepts = GetSurfaceConcepts().OfType<SurfaceObjectConcept>().Select(s => s.Definition).OfType<OwnerLimitsSurfaceObjectDefinition>().SelectMany(d => d.SurfaceLimits).Cast<ISurfaceLimitConcept>()
                .Where(l => l.GetErrorLimit() != null &&
                            l.GetErrorLimit().HasSurface(out Surface s) &&
                            s.ParentConceptScriptableName == null &&
                            s.IncludeInGraphics == false &&
                            s.Faces.Exists(f => f.ErrorInfoList != null && f.ErrorInfoList.Count > 0)).ToList();
            return limConcepts;
        }

        private List<ISurfaceConcept> GetSurfaceNurbsConceptsForGraphics()
        {
            // Only NURBS surfaces that are marked visible contribute curve graphics.
            List<ISurfaceConcept> srfConcepts = Surfaces.OfType<SurfaceNurbsConcept>().Where(s => s.Surface.IncludeInGraphics == true).Cast<ISurfaceConcept>().ToList();
            return srfConcepts;
        }
        #endregion

        #region Graphics

        /// <summary>
        /// Builds the full 3D graphics model. It sets the shared default colour and syncs
        /// visibility flags before any filter runs. Curves are added before NURBS surface curves,
        /// which go into model.CurvesModel. Import-result graphics are added last.
        /// </summary>
        protected void Get3DGraphicsGeometry(GGeometryPart model, IDataFlowTarget target, IGraphicsFactory factory,
            ICollection<IViewCase> viewCases)
        {
            GeometryHelper.DefaultColor = Colors.LightSteelBlue;
            UpdateSurfacesWithSurfaceConceptInfo();

            model.AddCurves(GeometryHelper.CreateCurveGraphics(GetCurveConceptsForGraphics(), target, factory, this, viewCases));
            GeometryHelper.CreateNurbsSurfaceCurveGraphics(model.CurvesModel, GetSurfaceNurbsConceptsForGraphics(), factory,
                viewCases);

            model.AddSurfaces(GeometryHelper.CreateSurfaceGraphics(
                GetSurfaceConceptsForGraphics(), target, factory, this, viewCases));
            model.AddPoints(GeometryHelper.CreatePointGraphics(
                GetPointConceptsForGraphics(), target, factory, this, viewCases));

            /*Import changes - created surfaces - additional surfaces for graphics updating */
            model.AddImportResultsSurfaces(GeometryHelper.CreateGraphicsFromLimitSurfaces(GetAdditionalSurfaceConceptsForImportResultsGraphics(), GetAdditionalLimitConceptsForImportResultsGraphics(), target, factory, this, viewCases));
        }

        /// <summary>
        /// Copies each surface concept's visibility onto its surface and the surface's curve
        /// graphics. Reference surfaces are forced hidden while ShowReferenceSurfaces is false,
        /// whatever their own flag says.
        /// </summary>
        private void UpdateSurfacesWithSurfaceConceptInfo()
        {
            foreach (SurfaceConceptBase s in GetDescendantsOfTypeSurface())
            {
                if (ShowReferenceSurfaces == false && s.IsReferenceSurface)
                {
                    s.Surface.IncludeInGraphics = false;
                    s.Surface.SetCurveGraphics(false);
                }
                else
                {
                    s.Surface.IncludeInGraphics = s.IncludeInGraphics;
                    s.Surface.SetCurveGraphics(s.IncludeInGraphics);
                }
            }
        }

        /// <summary>
        /// Refreshes an existing graphics model in place, passing newModels through to the helpers.
        /// It returns early on a null model, but the default colour has already been set by then.
        /// Import-result graphics are not refreshed here.
        /// </summary>
        protected void Update3DGraphicsGeometry(GGeometryPart model, IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases, int viewCaseValue, List<Model> newModels)
        {
            GeometryHelper.DefaultColor = Colors.LightSteelBlue;
            if (model == null)
            {
                return;
            }

            UpdateSurfacesWithSurfaceConceptInfo();

            GeometryHelper.UpdateCurveGraphics(model.CurvesModel, GetCurveConceptsForGraphics(), target, factory, this, viewCases, newModels);
            GeometryHelper.UpdateNurbsSurfaceCurveGraphics(model.CurvesModel, GetSurfaceNurbsConceptsForGraphics(), factory, viewCases);
            GeometryHelper.UpdateSurfaceGraphics(model.SurfacesModel, GetSurfaceConceptsForGraphics(), target, factory, this, viewCases, viewCaseValue, newModels);
            GeometryHelper.UpdatePointGraphics(model.PointsModel, GetPointConceptsForGraphics(), target, factory, this, viewCases, newModels);
        }

        /// <summary>
        /// Returns false when there is no model or no view cases. Otherwise any existing
        /// compartments child is removed before the new one is added, so repeated calls do not
        /// stack compartment models.
        /// </summary>
        public bool GetCompartmentGraphics(GGeometryPart model, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            if (model == null || viewCases == null || viewCases.Count == 0)
            {
                return false;
            }

            if (model.CompartmentsModel != null && model.Children.Contains(model.CompartmentsModel))
            {
                model.Remove(model.CompartmentsModel);
            }
            model.AddCompartments(GeometryHelper.CreateCompartmentGraphics(factory, this, viewCases));
            return true;
        }
        #endregion

        /// <summary>
        /// Legend step settings are copied from the current DisplayOptions when the handler is
        /// created. Later changes to the options do not affect this handler.
        /// </summary>
        public static IColorCodeHandler CreateGeometryPartConceptGraphicsColorCodeHandler(Model model)
        {
            return new ColorCodeHandlerGeometryPartConcept
            {
                GraphicsModel = model,
                UserdefinedMaxSteps = DisplayOptions.LegendNumberOFEntries,
                UserdefinedLegendPercentSteps = DisplayOptions.LegendPercentSteps
            };
        }

        /// <summary>
        /// Presumes that the cross section axis is an enabled parameter.
        /// </summary>
        /// <returns></returns>
        private List<LengthParameter> GetModellingLengthParameters()
        {
            // Combines the base parameter set with whatever a derived model adds. The list is
            // freshly built on each call.
            var modellingLengthParameters = GetModellingLengthParametersBase();
            modellingLengthParameters.AddRange(GetModellingLengthParametersTypeSpecific());
            return modellingLengthParameters;
        }
        /// <summary>
        /// Collects the length parameters that define the modelled geometry: the U and V position
        /// of every panel node, point coordinates from points, curves and non-panel surfaces, plane
        /// positions, and non-null surface limit values.
        /// </summary>
        private List<LengthParameter> GetModellingLengthParametersBase()
        {
            List<LengthParameter> modellingLengthParameters = new List<LengthParameter>();
            foreach (GeneralPanel3DBase panel in GetDescendantsOfTypeGeneralPanel3DBase())
            {
                foreach (UVNode n in panel.GetNodes())
                {
                    modellingLengthParameters.Add(n.UPos);
                    modellingLengthParameters.Add(n.VPos);
                }
            }
            foreach (var point in Points)
            {
                modellingLengthParameters.AddRange(GetModellingLengthParameters(point) );
            }
            foreach (var curve in Curves)
            {
                foreach (var point in curve.GetDescendants<PointConcept>(false))
                {
                    modellingLengthParameters.AddRange(GetModellingLengthParameters(point));
                }
            }
            // Panel surfaces are skipped here because their nodes were already covered by the
            // first loop.
            foreach (var surface in Surfaces.Where(s => s is not GeneralPanel3DBase))
            {
                foreach (var point in surface.GetDescendants<PointConcept>(false))
                {
                    modellingLengthParameters.AddRange(GetModellingLengthParameters(point));
                }
                if (surface is SurfaceGeometryConcepts.PlaneObjectConcept plane && plane.PlaneValue != null)
                {
                    // In a cross-section part an X-axis plane is not collected. This matches
                    // GetModellingLengthParameters(PointConcept), which also leaves out X.
                    if (!(this is ICrossSectionPart && plane.Axis == EnumIntersectPlane.X))
                    {
                        modellingLengthParameters.Add(plane.PlaneValue);
                    }
                }
            }
            foreach (var limit in Surfaces.OfType<SurfaceObjectConcept>()
                         .Select(so => so.Definition)
                         .OfType<OwnerLimitsSurfaceObjectDefinition>().SelectMany(d => d.SurfaceLimits))
            {
                if (limit.Value != null)
                {
                    modellingLengthParameters.Add(limit.Value);
                }
            }

            return modellingLengthParameters;
        }

        /// <summary>
        /// Returns X, Y and Z for ordinary parts and only Y and Z for cross-section parts, for
        /// example two parameters instead of three per point.
        /// </summary>
        private IEnumerable<LengthParameter> GetModellingLengthParameters(PointConcept point)
        {
            var result = new List<LengthParameter>();
            if (this is not ICrossSectionPart)
            {
                result.Add( point.X);
            }

            result.Add(point.Y);
            result.Add(point.Z);
            return result;
        }

        /// <summary>
        /// Override if the relevant type specific parameters are also to be updated based on host model
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerable<LengthParameter> GetModellingLengthParametersTypeSpecific()
        {
            return new List<LengthParameter>();
        }

        /// <summary>
        /// The first time the actual geometry is loaded from the host model we check if parameter evaluation updates are
        /// necessary. This is normally not the case (typically SectionModulus with parameterized limit reference ...)
        /// However when we're pushing results from SestraWBM this might be an under-called problem.
        /// </summary>
        public bool IsInSyncWithParameterValues()
        {
            // Models saved before the January 2021 model version are always treated as in sync,
            // and no parameter is checked.
            if (CurrentXmlVersion < ModelVersion.January2021Version)
            {
                return true;
            }

            if (_parametersOutOfSyncFoundDuringDeserialization)
            {
                // While the local cache is still pending, a mismatch already found during
                // deserialization is reported again without rechecking. The queued parameters are
                // kept for UpdateFromParameters.
                if (this is ISupportLocalCache localCache && localCache.EnumCacheState == EnumCacheState.Pending)
                {
                    return false;
                }
            }

            _parametersInNeedOfUpdate.Clear();
            _parametersOutOfSyncFoundDuringDeserialization = false;

            // Computed before any parameter changes. If any surface already has faces, the
            // deserialization flag is left false below, so the later update takes the normal
            // model-update path.
            var panelsAlreadyCombined = Surfaces.Any(s => s.Surface.Faces.Count > 0);
            using (new InitializationScope(false))
            {
                bool isNullException = false;
                foreach (LengthParameter lengthParam in GetModellingLengthParameters())
                {
                    // Parameters with a simple expression are never compared or queued.
                    if (!lengthParam.HasSimpleExpression())
                    {
                        if (!lengthParam.IsExpressionInSyncWithValueInMeter(ref isNullException))
                        {
                            // When evaluation reports a null exception, the parameter is
                            // de-parameterized to its fallback value instead of being queued.
                            if (isNullException)
                            {
                                lengthParam.DeParameterizeToFallbackValue();
                            }
                            else
                            {
                                _parametersInNeedOfUpdate.Add(lengthParam);
                            }
                        }
                    }
                }
            }

            if (!panelsAlreadyCombined)
            {
                _parametersOutOfSyncFoundDuringDeserialization = _parametersInNeedOfUpdate.Count > 0;
            }

            // True only when no parameter was queued for re-evaluation.
            return (_parametersInNeedOfUpdate.Count == 0);
        }

        /// <summary>
        /// Consumes the queue filled by IsInSyncWithParameterValues, so that method must run first.
        /// If the mismatch was found during deserialization, the model reruns deserialization
        /// handling and forces a save. Otherwise it runs the normal post-change update. The queue
        /// is cleared either way.
        /// </summary>
        public void UpdateFromParameters()
        {
            using (new InitializationScope(false))
            {
                foreach (LengthParameter lengthParam in _parametersInNeedOfUpdate)
                {
                    lengthParam.ReEvaluateExpression();
                }
            }

            if (_parametersOutOfSyncFoundDuringDeserialization)
            {
                using (new InitializationScope(false))
                {
                    OnDeserializedWhenParametersUpdated();
                    ForceSaving();
                }

                _parametersOutOfSyncFoundDuringDeserialization = false;
            }

            else
            {
                UpdateModelAfterParameterChange();
            }

            _parametersInNeedOfUpdate.Clear();
        }

        /// <summary>
        /// For derived classes where this might have implications.
        /// </summary>
        public virtual void ForceSaving()
        {
        }

        /// <summary>
        /// By default this simply repeats the normal deserialization handling now that the
        /// parameters carry their re-evaluated values.
        /// </summary>
        protected virtual void OnDeserializedWhenParametersUpdated()
        {
            OnDeserialized();
        }
    }
}
