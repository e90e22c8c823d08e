/*
 * Defines a cross-section structural part that lives in a plugin workspace, where it is shown as a
 * browser node, saved to and loaded from XML, and rebuilt after loading. XmlSerializer writes the
 * whole object graph, and the XmlInclude list declares which derived parameter, analysis and
 * connection types may appear in it. After loading, OnDeserialized_CrossSection runs a fixed
 * sequence that resolves relations, migrates, and rebuilds geometry, topology and spans, then
 * stamps ModelState and _openedFromFile. CanReloadFromFile compares that stamp against the model's
 * modification times. Browser display shares state across methods: GetBrowserView caches
 * _frameTable and NodeName, and EnumCacheState decides both the node name and the node image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    // XmlSerializer can only write or read derived types that are declared up front. A new
    // parameter, analysis or connection subclass stored through a base-typed member must be added
    // to this list, or serializing or loading a part that holds one fails.
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.HorizontallyCorrugatedLongitudinalBulkhead))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.HorizontallyCorrugatedLongitudinalBulkhead3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.HorizontallyCorrugatedLongitudinalBulkhead3DTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedTransverseBulkhead3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedLongitudinalBulkhead3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedTransverseBulkhead3DTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedLongitudinalBulkhead3DTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.PlaneTransverseBulkhead3D))]
    [System.Xml.Serialization.XmlInclude(typeof(OuterShell3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.TopDeck3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.TopWingTank3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.InnerBottomHopper3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.InnerBottomSide3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.LongGirder3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.Stringer3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.Deck3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.PlaneLongitudinalBulkhead3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.LongGirder3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedTransverseBulkhead))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.VerticallyCorrugatedLongitudinalBulkhead))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.PlaneTransverseBulkhead))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.OuterShell))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.StrengthDeck))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.TopWingTank))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.InnerBottomHopper))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.InnerBottomSide))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.LongGirder))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.Stringer))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.Deck))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.PlaneLongitudinalBulkhead))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.LongGirder))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringer))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringer3D))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringerWebPanel))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringerFlangePanel))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringer3DTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringerWebPanelTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(Parameters.GirderStringerFlangePanelTransformed))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.CrossSectionAnalyses))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.RuleCheckAnalyses))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.PanelAnalyses))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.PlateAnalyses))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.Epp))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.Lcp))]
    [System.Xml.Serialization.XmlInclude(typeof(GALDALOR.Commons.StructuralModel.Analyses.AnalysisTask))]
    [System.Xml.Serialization.XmlInclude(typeof(Nauticus.Hull.ExportImportHMX.EndConnection))]
    [System.Xml.Serialization.XmlInclude(typeof(Nauticus.Hull.ExportImportHMX.Slot))]
    [System.Xml.Serialization.XmlInclude(typeof(StiffenerConnectionConcept_LongitudinalOnCrossSection))]
    public partial class CrossSectionPart : GALDALOR.Commons.StructuralModel.StructuralPartModel, IParametricWorkspaceItem, IWorkspaceItem, GALDALOR.Commons.ModelCore.IRelationalObject, GALDALOR.Commons.Plugin.Service.Model.IConceptCategory, IHasChanged, IModel3DFacade, IViewStateProvider, ICrossSectionPart, IGeometryPart, GALDALOR.Commons.ModelCore.IScriptableObject, GALDALOR.Commons.DataFlow.IDataFlowObject, ISupportLocalCacheJson, ISupportLocalCache, ICopyPasteable, IOpenable, IHasUserNotes
    {
        // Filled from the current workspace on each GetBrowserView call. It stays null when no
        // frame table exists, and then the browser name gets no frame-number prefix.
        protected FrameTable.Plugin.Model.FrameTable _frameTable = null;

        // Stamped after a successful Save and at the end of deserialization. While it is null,
        // CanReloadFromFile returns false.
        protected DateTime? _openedFromFile = null;

        private string _nodeName;

        // Longitudinal extent of the section. UpdateConceptRelationsOnDeserialized re-assigns both
        // expressions and passes their metre values to UpdatePositionsAndProjectionList.
        private RelationalProperty<LengthParameter> xStart;
        private RelationalProperty<LengthParameter> xEnd;
        private RelationalProperty<LengthParameter> secondXStart;
        private RelationalProperty<LengthParameter> secondXEnd;
        private RelationalProperty<LengthParameter> standardSpan;
        private RelationalProperty<LengthParameter> standardSpacing;
        private RelationalProperty<LengthParameter> position;
        private RelationalProperty<BoolParameter> contStrengthMembAboveDeck;
        private RelationalProperty<BoolParameter> contStrengthMembAboveDeckLetProgramDetect;
        private RelationalProperty<BoolParameter> hTSteelZoneLetProgramDetect;
        private RelationalProperty<BoolParameter> useDefaultMaterialForHGStrengthCalc;
        private RelationalProperty<LengthParameter> contStrength_DistFromCL;
        private RelationalProperty<LengthParameter> contStrength_HeightAboveBL;
        // These reference lists can be null after loading. Each is resolved with a
        // null-conditional call in UpdateConceptRelationsOnDeserialized.
        private ReferentialList<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> deckReferences;
        private ReferentialList<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> bottomSideReferences;
        private ReferentialList<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> deckReferencesMirrored;
        private ReferentialList<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> bottomSideReferencesMirrored;
        private double? _corrAddUserSpecified;
        private RelationalProperty<BoolParameter> _isStandardSpanAppliedParameter;
        private RelationalProperty<BoolParameter> _isWithinCylindricalExtentOfShipParameter;
        private RelationalProperty<BoolParameter> _icreasedPermHGStressOutsideMidshipRegionParameter;
        private List<string> _usedSlotTemplates;
        private List<string> _usedBracketTemplates;
        private List<IGeometryPart> geometryParts;

        // General maps to "GeneralCrossSections" and Transverse maps to "TransverseBulkheads".
        // Every other type falls through to "CrossSections".
        [System.Xml.Serialization.XmlIgnore]
        public string Category => _CrossSectionType == CrossSectionType.CrossSectionType_General ? "GeneralCrossSections" :
            _CrossSectionType == CrossSectionType.CrossSectionType_Transverse ? "TransverseBulkheads" : "CrossSections";

        // Uses the same three-way mapping as Category, so the two must be changed together when a
        // cross-section type is added.
        [System.Xml.Serialization.XmlIgnore]
        public string RelativePath => _CrossSectionType == CrossSectionType.CrossSectionType_General ?
                                      "GeneralCrossSectionParts" :
                                       _CrossSectionType == CrossSectionType.CrossSectionType_Transverse ?
                                      "TransverseBulkheadParts" :
                                      "CrossSectionParts";

        public StorageLevel StorageLevel { get; set; } = StorageLevel.Workspace;

        /// <summary>
        /// Unused field to satisfy the interface.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ImageUri { get; set; }

        // Not serialized, so it is never part of the saved content. GetBrowserView appends it to
        // the node tooltip.
        [System.Xml.Serialization.XmlIgnore]
        public string FileName { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public GALDALOR.Commons.Plugin.Interfaces.IModelFacade ModelFacade => null;

        // Only acts when SupportedModes really is a List. Any other collection type makes the call
        // a silent no-op, and a mode already present is not added twice.
        public virtual void AddSupportedMode(GALDALOR.Commons.Plugin.Model.PanelViewModeEnum mode)
        {
            var supportedModes = this.SupportedModes as List<GALDALOR.Commons.Plugin.Model.PanelViewModeEnum>;
            if (supportedModes != null && !supportedModes.Contains(mode))
                supportedModes.Add(mode);
        }

        // Parts with scantling objects open in Scantlings mode, and all others open in PanelMode.
        public GALDALOR.Commons.Plugin.Model.PanelViewModeEnum DefaultMode
        {
            get
            {
                if (!HasScantlingsObjects())
                    return GALDALOR.Commons.Plugin.Model.PanelViewModeEnum.PanelMode;

                return GALDALOR.Commons.Plugin.Model.PanelViewModeEnum.Scantlings;
            }
        }

        // Unlike AddSupportedMode, this works on whatever collection SupportedModes returns.
        public bool IsModeSupported(GALDALOR.Commons.Plugin.Model.PanelViewModeEnum mode)
        {
            return this.SupportedModes.Contains(mode);
        }

        /// <summary>
        /// Updated when activated in plugin browser
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime LastTimeActivated { get; set; }

        public override bool IsGlobalModel => false;

        [System.Xml.Serialization.XmlIgnore]
        public IBrowserNode BrowserNode { get; set; }

        // Name precedence is as follows. General cross sections keep Name. Otherwise a cached
        // NodeName is reused while the cache state is NoCache, InCache or OnlyInCache. Otherwise,
        // if a frame table is known, the frame number at Position is prefixed, e.g. "(42) " +
        // Name. Otherwise the plain Name is used. OriginalInCache, which deserialization sets, is
        // excluded from reuse, so a freshly loaded part recomputes its name.
        protected string GetBrowserNodeName()
        {
            string name = this.Name;

            if (IsGeneralCrossSection)
            {
                name = Name;
            }
            else if (!string.IsNullOrEmpty(NodeName) &&
                (EnumCacheState == EnumCacheState.NoCache ||
                 EnumCacheState == EnumCacheState.InCache ||
                 EnumCacheState == EnumCacheState.OnlyInCache))
            {
                name = NodeName;
            }
            else if (_frameTable != null)
            {
                name = "(" + _frameTable.GetFrameNoAtPos(Position.ValueInMillimeter) + ") " + Name;
            }
            return name;
        }

        // Runs only inside a PluginWorkspace and returns silently in any other workspace.
        public virtual void GetBrowserView(IBrowserNode parentNode)
        {
            try
            {
                IWorkspaceService workspaceService = GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>();
                if (!(workspaceService.CurrentWorkspace is GALDALOR.Commons.Plugin.Model.PluginWorkspace))
                {
                    return;
                }
                // Takes the first frame table child of the workspace. If there is none, the result
                // is null and GetBrowserNodeName falls back to the unprefixed name.
                _frameTable = ((GALDALOR.Commons.Plugin.Model.PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
                // If parentNode is not a BrowserNode, BrowserNode becomes null and
                // SetBrowserNodeImage does nothing.
                var node = parentNode as GALDALOR.Commons.Plugin.Model.BrowserNode;
                BrowserNode = node;
                SetBrowserNodeImage();
                parentNode.HelpContext = "4_1";

                CrossSectionPart crossSectionPart = parentNode.Object as CrossSectionPart;
                // Naming happens only when the node's object is a CrossSectionPart. The tooltip
                // uses that object's FileName.
                if (crossSectionPart != null)
                {
                    parentNode.Name = GetBrowserNodeName();

                    // Caches the computed name so later GetBrowserNodeName calls reuse it under
                    // the cache-state rule.
                    NodeName = parentNode.Name;
                    parentNode.ToolTip = parentNode.Name + ", " + crossSectionPart.FileName;
                    parentNode.Object = crossSectionPart;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so building the rest of the browser tree
                // continues.
                LogService.Error(System.Reflection.MethodBase.GetCurrentMethod() + " => " + ex.Message, true, false);
            }
        }

        // Takes over the browser node of another model and re-points its Object and WorkspaceItem
        // to this instance. The open user-notes view is also retargeted, so SaveToStream copies
        // the notes into this part.
        public void SetBrowserViewFrom(ISupportLocalCache otherModel)
        {
            var otherCrossSection = otherModel as ICrossSectionPart;
            if (otherCrossSection == null || otherCrossSection.BrowserNode == null)
                return;

            BrowserNode = otherCrossSection.BrowserNode;
            BrowserNode.Object = this;
            BrowserNode.WorkspaceItem = this;
            SetBrowserNodeImage();

            if (UserNotesVM.CurrentInstance != null)
            {
                UserNotesVM.CurrentInstance.Part = this;
            }
        }

        protected void SetBrowserNodeImage()
        {
            if (BrowserNode == null)
            {
                return;
            }
            // OriginalInCache parts get the dark bullet image, and every other cache state gets
            // the light one.
            if (EnumCacheState == EnumCacheState.OriginalInCache)
            {
                BrowserNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bulletDarkBlue32.png";
            }
            else
            {
                BrowserNode.ImageUri = "pack://application:,,,/GALDALOR.Nauticus.LongitudinalStrengthPlugin;component/ResourceFolder/Category/bulletLightBlue32.png";
            }
        }

        public void Open(System.IO.Stream stream)
        {
        }

        /// <summary>
        /// Save the current item content into a stream (file)
        /// </summary>
        public void Save(System.IO.Stream stream)
        {
            // The stamp is only updated when serialization actually ran. A null stream leaves it
            // unchanged.
            if (SaveToStream(stream))
            {
                _openedFromFile = DateTime.Now;
            }
        }

        /// <summary>
        /// Triggered on auto save
        /// </summary>
        public void AutoSave(System.IO.Stream stream)
        {
            // Does not stamp _openedFromFile, so autosaves have no effect on CanReloadFromFile.
            SaveToStream(stream);
        }

        private bool SaveToStream(System.IO.Stream stream)
        {
            if (stream == null) return false;

            //Take user notes from the user notes if the notes were for this part.
            try
            {
                // The notes view model is read only on the UI dispatcher thread. On any other
                // thread, or when there is no Application, the UserNotes already stored are
                // written unchanged.
                if (System.Windows.Application.Current?.Dispatcher.CheckAccess() ?? false)
                {
                    var notesPart = UserNotesVM.CurrentInstance;
                    if (notesPart != null && notesPart.Part == this)
                    {
                        var notes = notesPart.Text;
                        UserNotes = notes;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure while copying notes is logged, and the save goes on.
                LogService.ErrorMessage("UserNotes", e, true);
            }

            // The serializer is built for the runtime type, so subclass members are written as
            // well. Polymorphic members still rely on the XmlInclude list.
            var writer = new System.Xml.Serialization.XmlSerializer(this.GetType());
            writer.Serialize(stream, this);
            return true;
        }

        /// <summary>
        /// Plugins tell if the item has changed since last save
        /// </summary>
        public bool HasChanged()
        {
            // Returns true unconditionally, so callers always see this part as changed.
            return true;
        }

        // Reload is allowed only when the file stamp is older than at least one of the three
        // modification times. For example, with the stamp at 10:00 and GeometryModified at 10:05,
        // the test 10:00 >= 10:05 fails and the method returns true.
        public bool CanReloadFromFile()
        {
            if (!_openedFromFile.HasValue)
                return false;

            if ((_openedFromFile >= ModelState.StructurePropertiesModified) &&
                (_openedFromFile >= ModelState.GeometryModified) &&
                (_openedFromFile >= LastModifiedStructure))
            {
                return false;
            }

            return true;
        }

        // Both deserialization entry points share one routine. Only the parameters-updated path
        // forces corrugation nodes to be regenerated.
        protected override void OnDeserialized()
        {
            OnDeserialized_CrossSection(false);
        }

        protected override void OnDeserializedWhenParametersUpdated()
        {
            OnDeserialized_CrossSection(true);
        }

        private void OnDeserialized_CrossSection(bool parametersUpdated)
        {
            base.OnDeserialized();

            // Defaults, names and references are settled here, before migration and geometry
            // building run.
            this.UpdateConceptRelationsOnDeserialized(parametersUpdated);
            FindSeamsAndStiffenersWithEqualScriptableName_ForTemporaryUsageOnly();

            // The steps run in this sequence: migrate properties, build geometry, build
            // topologies, migrate the model, fix dummy panels, then update spans and connections.
            // Keep the order when inserting a step.
            MigratePropertiesToCurrentVersion();
            BuildGeometryOnDeserialized(null);
            BuildTopologiesOnDeserialized();
            MigrateModelToCurrentVersion();
            FixPartlyDummyPanels();
            UpdateSpansAndConnections();

            // Both modification stamps get the current time, and the state is marked as
            // deserialized. OriginalInCache then makes the browser image dark and stops
            // GetBrowserNodeName from reusing the cached NodeName.
            ModelState.ParentModel = this;
            ModelState.StructurePropertiesModified = DateTime.Now;
            ModelState.StructureLayoutModified = DateTime.Now;
            ModelState.IsOnDeserializedCalled = true;
            EnumCacheState = EnumCacheState.OriginalInCache;
            SetBrowserNodeImage();

            OnGeometryChanged(null);
            // Stamped last, so its time is not earlier than the ModelState stamps written above.
            // Right after loading, CanReloadFromFile therefore sees no newer property or geometry
            // change.
            _openedFromFile = DateTime.Now;
        }

        // Diagnostic only. Each seam and stiffener is looked up by its scriptable name. If the
        // registered object is a different instance, two objects share that name and an error
        // naming the panel is logged, but nothing is changed. Without a scripting service the
        // check is skipped.
        private void FindSeamsAndStiffenersWithEqualScriptableName_ForTemporaryUsageOnly()
        {
            var scriptingService = GetScriptingService();
            if (scriptingService == null)
                return;

            foreach (var plateSeam in this.StructuralObjects.SelectMany(so => so.Panels).SelectMany(p => p.GetAllGeneralPlateGroups()).SelectMany(pg => pg.Seams))
            {
                var metaModelSeam = scriptingService.GetValue<GALDALOR.Commons.StructuralModel.Model.PlateSeam>(plateSeam.ScriptableName);
                if (plateSeam != metaModelSeam)
                    LogService.Error(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceModellingCategory,
                        "Plate seams with equal scriptable name found. To fix the model, delete and re-create " + plateSeam.Name + " on panel " + plateSeam.GetAncestor<GALDALOR.Commons.StructuralModel.Model.Panel>().Name,
                        null, true, false);
            }

            foreach (var stiffener in this.StructuralObjects.SelectMany(so => so.Panels).SelectMany(p => p.GetAllStiffeners()))
            {
                var metaModelStiffener = scriptingService.GetValue<GALDALOR.Commons.StructuralModel.Model.Stiffener>(stiffener.ScriptableName);
                if (stiffener != metaModelStiffener)
                    LogService.Error(GALDALOR.Commons.Plugin.Service.Model.Constants.LogServiceModellingCategory,
                        "Stiffeners with equal scriptable name found. To fix the model, delete and re-create " + stiffener.Name + " on panel " + stiffener.GetAncestor<GALDALOR.Commons.StructuralModel.Model.Panel>().Name,
                        null, true, false);
            }
        }

        // Runs only the base deserialization. None of the cross-section steps run here: relations,
        // migration, geometry, stamps or cache state.
        public void OnDeserializedExternal()
        {
            base.OnDeserialized();
        }

        private MigrateCrossSectionPart _migrationObject = null;

        // The parameterless override always takes the path without parameter updates.
        protected override void UpdateConceptRelationsOnDeserialized()
        {
            UpdateConceptRelationsOnDeserialized(false);
        }
        private void UpdateConceptRelationsOnDeserialized(bool parametersUpdated)
        {
            // Default materials and name corrections are applied before any reference is resolved.
            this.SetDefaultMaterialsIfNotAlreadySet();
            CheckAndCorrectPlateNames();
            CheckAndCorrectStiffenerNames();
            CheckScriptableNames();

            // Set offset reference surface as xStart/xEnd
            var xStartExpression = XStart.Expression;
            // Assigning a different value first makes the restore a real change of value rather
            // than a repeat of the same expression.
            XStart.Expression = "0m";
            XStart.Expression = xStartExpression;
            var xEndExpression = XEnd.Expression;
            XEnd.Expression = "0m";
            XEnd.Expression = xEndExpression;

            deckReferences?.ResolveAll();
            deckReferencesMirrored?.ResolveAll();
            bottomSideReferences?.ResolveAll();
            bottomSideReferencesMirrored?.ResolveAll();

            base.UpdateConceptRelationsOnDeserialized();

            // Each surface's scantlings panel takes the surface's name. Surfaces without such a
            // panel are skipped.
            foreach (var sc in this.GetDescendantsOfTypeSurface())
            {
                var p = this.GetScantlingsPanel(sc);
                if (p != null)
                    p.Name = sc.Name;
            }

            // Corrugation nodes are rebuilt when parameters were updated or when the corrugation
            // no longer spans XStart to XEnd.
            foreach (var bulkhead in VerticallyCorrugatedLongitudinalBulkheads)
            {
                if (parametersUpdated || !IsBulkheadMatchingCrossSectionExtent(bulkhead))
                    bulkhead.RegenerateCorrugationNodes();
            }

            // Runs after the extent expressions have been re-assigned, using their current metre
            // values.
            UpdatePositionsAndProjectionList(XStart.ValueInMeter, XEnd.ValueInMeter);

            UpdateCrossSectionAnalyses();
        }

        // Compares the U positions of the first and last UV nodes of the first general panel with
        // XStart and XEnd, within Snap1D. For example, a first node at 12 m against an XStart of
        // 10 m differs by 2 m, so the method returns false and the nodes are regenerated. A
        // bulkhead with no corrugation panel, or with no general panels, counts as matching.
        private bool IsBulkheadMatchingCrossSectionExtent(Parameters.VerticallyCorrugatedLongitudinalBulkhead3D bulkhead)
        {
            if (bulkhead.CorrugationPanel.HasValue)
            {
                if (bulkhead.CorrugationPanel.Value.GeneralPanels.Count > 0)
                {
                    if (Math.Abs(bulkhead.CorrugationPanel.Value.GeneralPanels[0].UVNodes[0].UPos.ValueInMeter - XStart.ValueInMeter) > GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                        return false;
                    if (Math.Abs(bulkhead.CorrugationPanel.Value.GeneralPanels[0].UVNodes.Last().UPos.ValueInMeter - XEnd.ValueInMeter) > GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                        return false;
                }
            }
            return true;
        }
    }
}
