/*
 * Keeps the names of a cross-section part's structural concepts consistent and runs the part's
 * local cache loading and model checks. The name checks walk structural objects, then panels, then
 * their stiffener groups, stiffeners, plates and cut-outs. They rename duplicates, or they replace
 * scriptable names that contain spaces with names suggested by the current plugin workspace. Other
 * methods rebuild or reset longitudinal stiffener connections when second-generation connections
 * are enabled, warn about panels that mix dummy and non-dummy segments, and pass the part position
 * into the design object's cross-section analysis. Opening a cache creates a "Structure" design
 * object before marking the cache loaded, and the JSON path also deserializes the geometry part.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using CrossSectionAnalyses = GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalyses;
using GeneralPanel3DBase = GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase;
using UVSegment = GALDALOR.Commons.SurfaceConcepts.UVSegment;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using Stiffener = GALDALOR.Commons.StructuralModel.Model.Stiffener;
using StiffenerGroup = GALDALOR.Commons.StructuralModel.Model.StiffenerGroup;
using StructuralObject = GALDALOR.Commons.StructuralModel.StructuralObject;
using Utilities = GALDALOR.Commons.StructuralModel.Helpers.Utilities;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    public partial class CrossSectionPart : StructuralPartModel, IParametricWorkspaceItem, IWorkspaceItem, IRelationalObject, IConceptCategory, IHasChanged, IModel3DFacade, IViewStateProvider, ICrossSectionPart, IGeometryPart, IScriptableObject, IDataFlowObject, ISupportLocalCacheJson, ISupportLocalCache, ICopyPasteable, IOpenable, IHasUserNotes
    {
        /// <summary>
        /// Names are made unique per panel, because the seen-name set is recreated for each panel,
        /// so two panels may share a stiffener name. Stiffeners are visited group by group, and the
        /// first one with a name keeps it. For example, names A, A, B on one panel rename only the
        /// second A, via Utilities.GetUniqueName.
        /// </summary>
        private void CheckAndCorrectStiffenerNames()
        {
            foreach (StructuralObject structuralObject in (Collection<StructuralObject>) StructuralObjects)
            {
                foreach (Panel panel in (Collection<Panel>) structuralObject.Panels)
                {
                    HashSet<string> usedNames = new HashSet<string>();
                    foreach (StiffenerGroup stiffenerGroup in (Collection<StiffenerGroup>) panel.StiffenerGroups)
                        foreach (Stiffener stiffener in (Collection<Stiffener>) stiffenerGroup.Stiffeners)
                        {
                            if (usedNames.Contains(stiffener.Name))
                                stiffener.Name = Utilities.GetUniqueName(stiffener, panel);
                            // The name is added after any rename, so a replacement name is tracked
                            // too, and a later stiffener that reuses it is also renamed.
                            usedNames.Add(stiffener.Name);
                        }
                }
            }
        }

        private void CheckAndCorrectPlateNames()
        {
            // Plate renaming applies only to parts implementing ITransverseBulkheadPart, and any
            // other part returns unchanged.
            if (!(this is ITransverseBulkheadPart))
                return;
            foreach (Panel panel in GetPanels())
            foreach (GeneralPlateGroup generalPlateGroup in panel.GetAllGeneralPlateGroups())
            foreach (Plate plate in generalPlateGroup.Plates)
            {
                // A plate whose Name equals its ScriptableName gets a new Name from
                // Utilities.GetUniqueName, with the panel as scope.
                if (plate.ScriptableName == plate.Name)
                    plate.Name = Utilities.GetUniqueName(plate, panel);
            }
        }

        /// <summary>
        /// Each scriptable name containing a space is replaced with
        /// workspace.SuggestConceptName(oldName). Nothing is checked when the resolved service or
        /// its workspace is not the concrete PluginService or PluginWorkspace type.
        /// </summary>
        internal void CheckScriptableNames()
        {
            if (!(ServiceContainer.Current.Resolve<IPluginService>() is PluginService pluginService))
                return;

            if (!(pluginService.Workspace is PluginWorkspace workspace))
                return;

            foreach (StructuralObject structuralObject in (Collection<StructuralObject>) StructuralObjects)
            foreach (Panel panel in (Collection<Panel>) structuralObject.Panels)
            {
                if (panel.ScriptableName.Contains(" ")) 
                    panel.ScriptableName = workspace.SuggestConceptName(panel.ScriptableName);

                foreach (StiffenerGroup sg in (Collection<StiffenerGroup>) panel.StiffenerGroups)
                {
                    if (sg.ScriptableName.Contains(" "))
                        sg.ScriptableName = workspace.SuggestConceptName(sg.ScriptableName);

                    foreach (Stiffener s in (Collection<Stiffener>) sg.Stiffeners)
                    {
                        if (s.ScriptableName.Contains(" "))
                            s.ScriptableName = workspace.SuggestConceptName(s.ScriptableName);
                    }
                }

                foreach (PlateGroup pg in (Collection<PlateGroup>) panel.PlateGroups)
                {
                    // Only PlateStrake groups are examined here, and other PlateGroup kinds are
                    // skipped entirely.
                    if (pg is PlateStrake strake && strake.ScriptableName.Contains(" "))
                        strake.ScriptableName = workspace.SuggestConceptName(strake.ScriptableName);

                    if (pg is PlateStrake p)
                    {
                        foreach (Plate pl in (Collection<Plate>) p.Plates)
                        {
                            if (pl.ScriptableName.Contains(" "))
                                pl.ScriptableName = workspace.SuggestConceptName(pl.ScriptableName);
                        }

                        // SeamEnd may be null, so it is tested before its name is read.
                        if (p.SeamEnd != null && p.SeamEnd.ScriptableName.Contains(" "))
                            p.SeamEnd.ScriptableName = workspace.SuggestConceptName(p.SeamEnd.ScriptableName);
                    }
                }

                foreach (CutOut cutOut in panel.CutOuts)
                {
                    if (cutOut.ScriptableName.Contains(" "))
                        cutOut.ScriptableName = workspace.SuggestConceptName(cutOut.ScriptableName);
                }
            }
        }

        /// <summary>
        /// Groups consecutive DUMMY_PANEL segments of each panel's first general panel into runs,
        /// and it only logs a warning. The panels themselves are not modified.
        /// </summary>
        private void FixPartlyDummyPanels()
        {
            foreach (GeneralPanel3DBase generalPanel in GeneralPanel3Ds)
            {
                List<List<UVSegment>> uvSegmentsLists = new List<List<UVSegment>>();
                // Only GeneralPanels[0] is inspected; any further general panels are not checked.
                for (int i = 0; i < generalPanel.GeneralPanels[0].UVSegments.Count; i++)
                {
                    UVSegment uvSegment = generalPanel.GeneralPanels[0].UVSegments[i];

                    if (uvSegment.FunctionType.Value != GALDALOR.Commons.SurfaceGeometry.EnumSurfaceFunctionType.DUMMY_PANEL)
                        continue;

                    UVSegment previousSegment = uvSegmentsLists.LastOrDefault()?.LastOrDefault();

                    // A dummy segment extends the current run only when the segment directly
                    // before it closed that run. Index i - 1 is valid here, because a non-null
                    // previousSegment means an earlier dummy segment was seen, so i > 0.
                    if (previousSegment != null && previousSegment == generalPanel.GeneralPanels[0].UVSegments[i - 1])
                        uvSegmentsLists.Last().Add(uvSegment);
                    else
                        uvSegmentsLists.Add(new List<UVSegment> {uvSegment});
                }

                // Traced examples: D,N,D gives two runs and a warning; N,D,D gives one run of 2
                // out of 3 segments and a warning; D,D,D gives one run covering all segments and
                // no warning; N,N gives no runs and no warning.
                if (uvSegmentsLists.Count > 1 ||
                    (uvSegmentsLists.Count == 1 && uvSegmentsLists[0].Count != generalPanel.GeneralPanels[0].UVSegments.Count))
                    LogService.Warning(Constants.LogServiceModellingCategory,
                        generalPanel.Name + ": Panel contains both dummy and non-dummy segments. Please create separate panels for the dummy segments.");
            }
        }

        internal void UpdateCrossSectionAnalyses()
        {
            // SingleOrDefault throws if more than one structural object has type Design, and the
            // method returns when there is none.
            var so = StructuralObjects.SingleOrDefault(x => x.Type == StructuralType.Design);
            if (so == null)
                return;
            var analysis = so.Analyses.OfType<CrossSectionAnalyses>().FirstOrDefault();
            if (analysis == null)
                return;
            // Only the first CrossSectionAnalyses of the design object receives the current
            // Position.
            analysis.WithUpdatedPosition(Position);
        }

        private void UpdateSpansAndConnections()
        {
            // Default connections and spans are set per panel, and only when
            // UseGen2ConnectionsOnLongitudinalStiffeners is enabled.
            if (!UseGen2ConnectionsOnLongitudinalStiffeners)
                return;

            //Update spans and connections
            foreach (Panel panel in GetPanels())
                SetDefaultLongitudinalStiffenerConnectionsAndSpans(panel);
        }

        private void ResetConnectionPositions(bool extentHasChanged)
        {
            if (!UseGen2ConnectionsOnLongitudinalStiffeners)
                return;
            foreach (Stiffener stiffener in GetPanels().SelectMany(p => p.LongitudinalStiffeners))
            {
                // AreSpansValid is not called when the extent changed, because of short-circuit
                // evaluation. When the extent is unchanged, stiffeners with valid spans keep their
                // positions.
                if (extentHasChanged || !AreSpansValid(stiffener))
                {
                    // Every connection and span of an affected stiffener is moved to
                    // Point3D.Origin, not just some of them.
                    foreach (StiffenerConnectionConcept conn in stiffener.StiffenerConnectionConcepts)
                    {
                        //set the connections' positions to the origin
                        conn.LogicalPosition = Point3D.Origin;
                    }

                    foreach (StiffenerSpan span in stiffener.Spans)
                    {
                        //set the span starts and ends to the origin
                        span.StartPoint = Point3D.Origin;
                        span.EndPoint = Point3D.Origin;
                    }
                }
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // The Contains check keeps repeated attachment from adding the part to Items twice; no
            // registration happens unless the parent is a PluginWorkspace.
            if (this.GetParent() is PluginWorkspace workspace && !workspace.Items.Contains(this))
                workspace.Items.Add(this);
        }

        protected override void OnDetaching()
        {
            // The part is removed from the workspace items before base.OnDetaching runs.
            this.GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }



        public string NodeName
        {
            get
            {
                // The label is built once and cached. For example, PositionExpression "1200 mm"
                // with Name "Frame" gives "(1200) Frame". Later changes to Name or position are
                // not reflected until the setter assigns a new value, and assigning null makes the
                // next read rebuild it.
                if (_nodeName == null)
                    _nodeName = $"({PositionExpression.Replace(" mm", "")}) {Name}";
                return _nodeName;
            }
            set => _nodeName = value;
        }

        // Load/Save

        [XmlIgnore]
        public EnumCacheState EnumCacheState { get; set; }

        public void SaveLocalCache(Stream stream)
        {

        }

        public void OpenLocalCache(Stream stream)
        {
            // A null stream marks the cache NotLoaded and leaves the model unchanged.
            if (stream == null)
            {
                EnumCacheState = EnumCacheState.NotLoaded;

                return;
            }

            // A non-null stream is not read here: a design object named "Structure" is created and
            // the state becomes CacheLoaded.
            CreateStructuralObject("Structure").Type = StructuralType.Design;

            EnumCacheState = EnumCacheState.CacheLoaded;
        }

        [XmlIgnore]
        public IWorkspaceItem WorkspaceItem { get; set; }

        [XmlIgnore]
        public Type Type => GetType();

        #region ISupportLocalCacheJson

        /// <summary>
        /// Serializes this class instance into the specified stream.
        /// For corresponding functionality, please refer to the interface: GALDALOR.Commons.Plugin.Interfaces.ISupportLocalCache
        /// </summary>
        /// <param name="stream">The stream to save to</param>
        public void SaveLocalCacheJson(Stream stream)
        {
            
        }

        /// <summary>
        /// Deserializes this class instance from the specified stream.
        /// For corresponding functionality, please refer to the interface: GALDALOR.Commons.Plugin.Interfaces.ISupportLocalCache
        /// </summary>
        /// <param name="stream">The memory stream that containts the data to deserialize.</param>
        public void OpenLocalCacheJson(Stream stream)
        {
            if (stream == null)
            {
                EnumCacheState = EnumCacheState.NotLoaded;
                return;
            }
            // The design object is created before deserialization. If DeserializeJson throws, that
            // object remains, and EnumCacheState is not set to CacheLoaded.
            CreateStructuralObject("Structure").Type = StructuralType.Design;
            DeserializeJson(stream);
            EnumCacheState = EnumCacheState.CacheLoaded;
        }

        protected void DeserializeJson(Stream stream)
        {
            if (stream == null)
                return;
            try
            {
                // A null result is not an error: the geometry part and UseBinaryCash are then left
                // unchanged.
                var jsonObject = GALDALOR.Commons.SurfaceConcepts.CompartmentCacheSerializer.DeserializeJson(stream);
                if (jsonObject is not null)
                {
                    SetGeometryPart(jsonObject.GeometryPart);
                    UseBinaryCash = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to deserialize JSON. Reason: " + ex.Message);
                // The failure reason goes to the console first, and then the exception is rethrown
                // with its original stack trace.
                throw;
            }
        }

        #endregion
        #region Migration

        protected virtual void MigratePropertiesToCurrentVersion()
        {
            // Creates the migration object that MigrateModelToCurrentVersion reuses, so property
            // migration has to run before model migration.
            _migrationObject = new MigrateCrossSectionPart();
            _migrationObject.MigratePropertiesToCurrentVersion(this);
        }

        protected virtual void MigrateModelToCurrentVersion()
        {
            _migrationObject.MigrateModelToCurrentVersion(this);
        }
        #endregion

        public static CrossSectionPart GetCrossSection_LoadedIntoMemoryIfNeeded(ICrossSectionPart crossSectionPart)
        {
            // A part that is already GeometryBuilt is returned as is. The final cast yields null
            // if that ICrossSectionPart is not a CrossSectionPart.
            if (crossSectionPart.EnumCacheState != EnumCacheState.GeometryBuilt)
            {
                var workspace = PluginWorkspace.CurrentInstance();
                workspace.LoadConceptSync(crossSectionPart, ModelLoadedAndDeserializedCallback);

                // After the synchronous load, the result is the last CrossSectionPart among the
                // workspace children, not the argument object. An exception follows if there is
                // none.
                crossSectionPart = workspace.Children.OfType<CrossSectionPart>().LastOrDefault();

                if (crossSectionPart == null)
                    throw new Exception("No cross section found.");
            }

            return crossSectionPart as CrossSectionPart;
        }

        private static void ModelLoadedAndDeserializedCallback(ICrossSectionPart part, ICrossSectionPart partToRemove)
        {
            //The workspace may have changed! Cannot reuse a workspace captured when loading the model.
            var workspace = PluginWorkspace.CurrentInstance();
            bool load = workspace != null;
            // The loaded part is forwarded to OnModelLoaded only when a current workspace exists
            // at callback time; otherwise the callback does nothing.
            if (load)
                workspace.OnModelLoaded(part, partToRemove);
        }

        public void SetCrossSectionType(CrossSectionType eCrossSectionType)
        {
            // The three Is* properties below compare against this one stored value, so at most one
            // of them is true at a time.
            _CrossSectionType = eCrossSectionType;
        }

        public bool IsGeneralCrossSection
        {
            get { return _CrossSectionType == CrossSectionType.CrossSectionType_General; }
        }

        public bool IsTransverseBulkhead
        {
            get { return _CrossSectionType == CrossSectionType.CrossSectionType_Transverse; }
        }

        /// <summary>
        /// This property is virtual, so derived types can redefine it, unlike the other two checks.
        /// </summary>
        public virtual bool IsNormalCrossSection
        {
            get { return _CrossSectionType == CrossSectionType.CrossSectionType_Normal; }
        }

        [XmlIgnore]
        public OuterShell3D OuterShell
        {
            // Each of these surface accessors queries Surfaces anew on every read and returns the
            // first match, or null when there is none.
            get { return Surfaces.OfType<OuterShell3D>().FirstOrDefault(); }
        }

        [XmlIgnore]
        public TopDeck3D TopDeck
        {
            get { return Surfaces.OfType<TopDeck3D>().FirstOrDefault(); }
        }

        [XmlIgnore]
        public InnerBottomHopper3D InnerBottomHopper
        {
            get { return Surfaces.OfType<InnerBottomHopper3D>().FirstOrDefault(); }
        }

        [XmlIgnore]
        public InnerBottomSide3D InnerBottomSide
        {
            get { return Surfaces.OfType<InnerBottomSide3D>().FirstOrDefault(); }
        }

        [XmlIgnore]
        public TopWingTank3D TopWingTank
        {
            get { return Surfaces.OfType<TopWingTank3D>().FirstOrDefault(); }
        }

        [XmlIgnore]
        public List<LongGirder3D> DoubleBottomGirders
        {
            // A new list is built on every read, and it is empty when no surfaces match.
            get { return Surfaces.OfType<LongGirder3D>().ToList(); }
        }

        [XmlIgnore]
        public List<Stringer3D> SideStringers
        {
            get { return Surfaces.OfType<Stringer3D>().ToList(); }
        }
    }
}
