/*
 * Keeps a global 3D structural model as a workspace item and manages its whole life cycle. It
 * saves the part as XML and rebuilds geometry and topology when the part is read back. It can also
 * save its geometry to JSON files, or load it from them chunk by chunk through a callback that
 * updates panels and starts data-flow graphics updates. It manages cross-section calculation
 * parts, which are matched to rule-check analyses by X position, with one active part and a
 * configured number of other analysed parts kept loaded. It builds imported compartments into a
 * simplified cell topology and writes matching compartment records into a Csis ship dataset, and
 * it replaces the outer shell hull from a resource part or a wizard inside one undo scope. Change
 * detection compares ModelState timestamps with _openedFromFile, and the JSON load path needs
 * BuildPanelDictionary to run before the importer starts calling back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Properties;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Graphics.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using OBBEBEX.One.Graphics;
using static OBBEBEX.One.Graphics.Model;
using static GALDALOR.Commons.DataFlow.DataFlowService;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using BoundingBox = GALDALOR.Commons.SurfaceGeometry.BoundingBox;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometryJson.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.StructuralModelConcept
{
    /// <summary>
    /// XmlInclude registers these derived types with the XmlSerializer that Save creates, so they
    /// can be written and read where a member is typed by a base class. A new derived type stored
    /// in this part needs an entry here, or XmlSerializer throws when it meets that type.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof (TransverseBulkheadAnalyses))]
    [XmlInclude((typeof (CrossSectionAnalyses)))]
    [XmlInclude((typeof (RuleCheckAnalyses)))]
    [XmlInclude((typeof (PanelAnalyses)))]
    [XmlInclude((typeof (PlateAnalyses)))]
    [XmlInclude((typeof (Epp)))]
    [XmlInclude((typeof (Lcp)))]
    [XmlInclude((typeof (AnalysisTask)))]
    [XmlInclude((typeof(SingleSkinGirderWizardProperties)))]
    public class StructuralPart : StructuralPartModel, IConceptCategory, IWorkspaceItem, IHasChanged, ISupportJsonFiles, IWorkspaceItemScriptingAndDataFlowBlockable, ICrossSectionCalculationPartContainer, IRelationalObject, IParametricWorkspaceItem, IHasUserNotes, IModel3DFacade, IClippingPlaneMemory
    {
        /// <summary>
        /// Both Category and RelativePath return this constant, so the browser category and the
        /// storage folder share one name.
        /// </summary>
        private const string REL_PATH = "Scantlings";

        /// <summary>
        /// Time of the last load or save. HasChanged and HasGeometryChanged compare ModelState
        /// modification times with it, and ForceSaving moves it back to mark the part as changed.
        /// </summary>
        private DateTime _openedFromFile;
        /// <summary>
        /// The active cross-section calculation part. It is set by ActivateCalculationPart and
        /// CreateCalculationPart, cleared by DeactivateCurrentCalculationPart and
        /// DeleteCalculation, and read by UnloadCalculationPartIfNeeded and
        /// GetCrossSectionStructuralObject. It is private, so XmlSerializer does not save it.
        /// </summary>
        private ICrossSectionCalculationPart _currentCalculationPart;
        /// <summary>
        /// Created on first read of CalculationModels. IsEqualToOrParentItemOf reads the field
        /// directly, so a check on a part whose list was never used does not create one.
        /// </summary>
        private RelationalList<ICrossSectionCalculationPart> _calculationModels;
        /// <summary>
        /// Created by the ImportedCompartmentsPart setter on first assignment, or replaced by
        /// CreateImportedCompartmentsPart. While it is null the part has no imported compartments.
        /// </summary>
        private RelationalProperty<ImportedCompartmentsPart> _importedCompartmentsPart;

        [XmlIgnore]
        public string ImageUri { get; set; }
        public string Category => REL_PATH;
        public string RelativePath => REL_PATH;
        public StorageLevel StorageLevel { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        /// <summary>
        /// This part provides no separate model facade, so callers always get null.
        /// </summary>
        public IModelFacade ModelFacade => null;


        #region Model3DFacade
        public PanelViewModeEnum DefaultMode
        {
            get
            {
                // Opens in scantlings view when scantlings objects exist and in geometry view
                // otherwise.
                return HasScantlingsObjects() ? PanelViewModeEnum.Scantlings : PanelViewModeEnum.Geometry;
            }
        }

        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            // Linear search of the fixed three-item list below, so only Geometry, Scantlings and
            // Default are accepted.
            return SupportedModes.Contains(mode);
        }

        public IEnumerable<PanelViewModeEnum> SupportedModes { get; } =
            new List<PanelViewModeEnum>
            {
                PanelViewModeEnum.Geometry, PanelViewModeEnum.Scantlings, PanelViewModeEnum.Default
            };
        #endregion

        #region IConceptCategory
        public DateTime LastTimeActivated { get; set; }
        public bool IsSupportingLateLoading { get; set; }

        public void GetBrowserView(IBrowserNode parentNode)
        {
            // Binds the node to this part both as workspace item and as object. No child nodes are
            // added here.
            parentNode.WorkspaceItem = this;
            parentNode.Object = this;
        }
        #endregion

        #region IXmlModel
        /// <summary>
        /// Reads nothing from the stream. The loading steps in this class run in OnDeserialized and
        /// OnJsonDeserialized.
        /// </summary>
        public void Open(Stream stream)
        {
        }
        #endregion

        #region ISave
        public void Save(Stream stream)
        {
            // Serializes the whole part with a serializer built for StructuralPart, so the
            // XmlInclude list above decides which derived analysis types can be written.
            var serializer = new XmlSerializer(typeof(StructuralPart));

            serializer.Serialize(stream, this);
            // Stamped after writing, so HasChanged returns false until a ModelState time moves
            // past it. Example: saved at 10:00:00, geometry modified at 10:00:05, so HasChanged
            // becomes true.
            _openedFromFile = DateTime.Now;
        }

        #endregion

        #region IHasChanged

        public bool HasChanged()
        {
            // Returns false only when both property and geometry modification times are at or
            // before the last load or save. StructureLayoutModified is not part of this test.
            if (_openedFromFile >= ModelState.StructurePropertiesModified &&
                _openedFromFile >= ModelState.GeometryModified)
                return false;
            return true;
        }

        #endregion

        public override void ForceSaving()
        {
            // Makes LastModified strictly later than _openedFromFile. If a save stamped the same
            // instant, for example both 10:00:00.000, _openedFromFile moves back to 09:59:59.999.
            this.LastModified = DateTime.Now;
            if (this.LastModified <= _openedFromFile)
            {
                _openedFromFile = DateTime.Now.Subtract(TimeSpan.FromMilliseconds(1));
            }
        }

        protected override void OnAttached()
        {
            // Scripting binding and data-flow registration come first, so the part is reachable by
            // those services before it is listed in the workspace.
            BindToScriptingService(null);
            RegisterInDataFlow();

            // The Contains check keeps a re-attached part from being listed twice in the workspace
            // items.
            if (!GetWorkspace().Items.Contains(this))
            {
                GetWorkspace().Items.Add(this);
            }

            ShouldCreateConnections3DGraphics = false;
        }


        protected override void OnDetaching()
        {
            // The part is taken out of the workspace list before the base detaching steps run.
            GetWorkspace().Items.Remove(this);
            base.OnDetaching();
        }


        protected override void OnDeserialized()
        {
            var sw = Stopwatch.StartNew();
            // The order of the steps below matters. Base loading and concept relations come first,
            // then property migration and the imported compartments, then geometry and then
            // topologies, which are built on that geometry. Outer shell panels are added last,
            // once the surfaces exist.
            base.OnDeserialized();

            UpdateConceptRelationsOnDeserialized();
            // One migrator serves two passes: properties before geometry is built, and the model
            // after all state is restored.
            MigrateStructuralPart<StructuralPartModel> migrateStructuralPart = new();
            migrateStructuralPart.MigratePropertiesToCurrentVersion(this);
            
            // The null-conditional skips this step when no imported compartments part was loaded.
            ImportedCompartmentsPart?.OnDeserializedAndUpdateConceptRelations();

            this.BuildGeometryOnDeserialized();

            this.BuildTopologiesOnDeserialized();

            // Runs after topologies are built, so an outer shell surface loaded without a panel
            // gets one before the timestamps are set.
            CreateMissingOuterShellPanels();

            ModelState.ParentModel = this;
            // These stamps are taken just before _openedFromFile, so _openedFromFile is never
            // earlier than them and the part does not count as changed on property grounds right
            // after loading.
            ModelState.StructurePropertiesModified = DateTime.Now;
            ModelState.StructureLayoutModified = DateTime.Now;

            _openedFromFile = DateTime.Now;

            //If load is called on a FullLoaded StructuralPart (not new one)
            if (Surfaces.Count > 0)
                LastModified = DateTime.Now; //This is to mark prorperties to be saved when first time save StructuralPart.Save is called. when StructuralPart is reOpened


            // Model migration runs last, on a part whose geometry, topologies and panels are
            // already complete.
            migrateStructuralPart.MigrateModelToCurrentVersion(this);
            sw.Stop();
            // Integer division truncates to whole seconds: 2500 ms prints as "2".
            Console.WriteLine("Opened global model in: " + (sw.ElapsedMilliseconds / 1000).ToString("0") + " s");
        }

        public void TrimModel(double xMin, double xMax)
        {
            // Captured before any deletion. Only owners without a scantlings panel are kept, for
            // the ownership check after the first Delete.
            var surfacesOwners = Surfaces.Where(s => s.IsOwner && s.ScantlingsPanel == null).ToList();

            // A surface counts as outside when its box lies wholly beyond the range. With xMin 10
            // and xMax 50, a box from 55 to 60 is removed, but one from 45 to 60 overlaps and
            // stays. Watertight, combined, part-of-combined and owner surfaces are never removed
            // here.
            var surfacesToRemove = Surfaces.Where(s => !s.IsWaterTight.Value && !s.IsCombined() && !s.IsPartOfCombined(out _) && !s.IsOwner && (s.BoundingBox.MaxPoint.X < xMin || s.BoundingBox.MinPoint.X > xMax)).ToList();
            // Adds combined surfaces whose children are all non-watertight and whose box is wholly
            // outside the range. A combined surface with any watertight child is kept.
            surfacesToRemove.AddRange(Surfaces.Where(s => { if (s.IsCombined(out List<SurfaceConceptBase> children)) { if (children.All(sub => !sub.IsWaterTight.Value)) { return s.BoundingBox.MaxPoint.X < xMin || s.BoundingBox.MinPoint.X > xMax; } } return false; }));
            Delete(surfacesToRemove);

            // Where is lazy, so IsOwner is read when Delete enumerates, that is after the first
            // deletion. Only surfaces that lost ownership in that deletion are removed.
            var subSurfaces = surfacesOwners.Where(s => !s.IsOwner);
            Delete(subSurfaces);

            // Panels with scantlings that lie wholly outside the range keep their surfaces, but
            // lose all plate, stiffener, cut-out and face plate groups, and their topology is
            // rebuilt empty.
            var panels = GetPanels().Where(s => s.HasScantlingsObjects && (s.BoundingBox.MaxPoint.X < xMin || s.BoundingBox.MinPoint.X > xMax)).ToList();
            foreach (var p in panels)
            {
                p.PlateGroups.Clear();
                p.StiffenerGroups.Clear();
                p.CutOuts.Clear();
                p.FacePlateGroups.Clear();
                p.BuildTopology(new BuildTopologyOptions());
            }
            // All stripped panels get their topologies updated together, after each one is
            // cleared.
            panels.UpdateTopologies(false, false, true, true, true);

            // Runs after the panels are stripped, so a panel just cleared counts as having no
            // scantlings objects. Non-watertight, non-owner surfaces on such panels are deleted
            // when wholly outside the range.
            var freeForm = Surfaces.Where(s => { if (!s.IsWaterTight.Value) { var owner = s.GetCombinedSurface()?.ScantlingsPanel as Panel; if (owner != null && !owner.HasScantlingsObjects && !s.IsOwner) { return s.BoundingBox.MaxPoint.X < xMin || s.BoundingBox.MinPoint.X > xMax; } } return false; }).ToList();
            Delete(freeForm);
        }

        private void CreateMissingOuterShellPanels()
        {
            // A panel is created only for a combined surface or for a surface that belongs to no
            // combined surface. Children of a combined surface are skipped, so the hull gets one
            // panel on the combined surface.
            foreach (var surface in Surfaces.Where(s => s.IsOuterShell()))
            {
                if (surface.GetScantlingsPanel() == null)
                {
                    if (surface.IsCombined() || !surface.IsPartOfCombined(out _))
                        surface.CreateScantlingsPanel();
                }
            }
        }

        protected override void PublishWorkspaceChanged()
        {
            // Announces the whole workspace with a Created action, whatever changed in this part.
            ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new WorkspaceChanged(WorkspaceChangeAction.Created, GetWorkspace()));
        }

        public bool AreJsonFilesSaved { get; set; }
        /// <summary>
        /// Being async void, the caller gets control back at the first await and cannot await
        /// completion. The rest of the method runs after the thread-pool load ends.
        /// </summary>
        public async void OnJsonDeserialized()
        {
            base.OnDeserialized();
            this.UpdateConceptRelationsOnDeserialized();

            var sw = Stopwatch.StartNew();
            // The load reads the same folder that ISupportJsonFiles.PathForJsonFilesLocalCache
            // exposes.
            var success = await OpenJsonFilesAsync(this.PathForJsonFilesLocalCache);
            if (!success)
            {
                // On failure the surfaces were already cleared by OpenJsonFiles, so geometry is
                // rebuilt from the concepts and relations are updated. The method then returns
                // without touching the ModelState stamps or _openedFromFile.
                LogService.InfoMessage("Json", "Not able to open geometry from Json files. Rebuilding geometry");
                sw = Stopwatch.StartNew();

                this.BuildGeometryOnDeserialized();
                this.UpdateRelations(true);

                sw.Stop();
                Console.WriteLine("3D model geometry build in " + (sw.ElapsedMilliseconds / 1000).ToString() + " s.");
                return;
            }

            ModelState.ParentModel = this;
            ModelState.StructurePropertiesModified = DateTime.Now;
            ModelState.StructureLayoutModified = DateTime.Now;
            //If load is called on a FullLoaded StructuralPart (not new one)
            if (Surfaces.Count > 0)
                LastModified = DateTime.Now; //This is to mark prorperties to be saved when first time save StructuralPart.Save is called. when StructuralPart is reOpened

            _openedFromFile = DateTime.Now;
            sw.Stop();
            Console.WriteLine("Json files opened in " + (sw.ElapsedMilliseconds / 1000).ToString() + " s.");
        }

        public bool HasGeometryChanged()
        {
            // Looks only at geometry, unlike HasChanged, which also counts property changes.
            if (_openedFromFile >= ModelState.GeometryModified)
                return false;
            return true;
        }


        public bool IsSupportingJson()
        {
            //A 3D Model containing at least 1 free form surface is not supported for json. Using .sim file format
            foreach (var surface in GetGeometryPart().Surfaces)
            {
                foreach (var face in surface.Faces)
                {
                    // Faces without geometry are skipped. The first face whose geometry is none of
                    // the three patch types returns false, and an empty geometry part returns
                    // true.
                    if (face.Geometry != null)
                    {
                        if (!(face.Geometry is SurfacePlanePatch) &&
                            !(face.Geometry is SurfaceTrimmedPatch) &&
                            !(face.Geometry is Surface4MultiEdges))
                            return false;
                    }
                }
            }
            return true;
        }

        public Task<bool> SaveJsonFilesAsync(string pathForJsonFiles)
        {
            // Runs the whole save on the thread pool. The busy flag, status bar and workspace
            // calls in SaveJsonFiles run on that thread too.
            return Task.Run(() => SaveJsonFiles(pathForJsonFiles));
        }

        public bool SaveJsonFiles(string pathForJsonFiles)
        {
            LogService.ClearMessageCategory("Json");
            // A second save that starts while one is running logs a warning and returns true
            // without writing anything.
            if (_isSavingJSonFiles)
            {
                LogService.WarningMessage("Json", "Warning, already in progress saving geometry, please wait until completed and save again if needed.");
                return true;
            }

            _isSavingJSonFiles = true;

            var service = ServiceContainer.Current?.Resolve<IStatusBarService>();
            var ws = ServiceContainer.Current?.Resolve<IWorkspaceService>() as WorkspaceService;

            try
            {

                // The target folder is deleted before anything else is checked. A model with no
                // structural objects therefore ends with no JSON files and returns false.
                if (Directory.Exists(pathForJsonFiles))
                    Directory.Delete(pathForJsonFiles, true);

                // Could not save, nothing in model.
                if (StructuralObjects.Count <= 0)
                {
                    _isSavingJSonFiles = false;
                    return false;
                }


                // WaitBeforeClose is set to true for the duration of the save and set back to
                // false on every exit path after this point.
                if (ws != null)
                    ws.WaitBeforeClose = true;
                if (service != null)
                    service?.ShowProgressBar(_progressStringJsonSave, 5);

                GeometryPart geometryPartAll = GetGeometryPart();

                // Keys are "Plates" or "Stiffeners" plus the panel's ScriptableName, the scheme
                // BuildPanelDictionary uses when reading. Dictionary.Add throws on a repeated
                // name, and the catch below turns that into false.
                Dictionary<string, GeometryPart> dictPanels = new Dictionary<string, GeometryPart>();

                foreach (var structuralObject in StructuralObjects)
                {
                    foreach (var panel in structuralObject.Panels)
                    {
                        dictPanels.Add("Plates" + panel.ScriptableName, panel.PlateTopology.GeometryPart);
                        dictPanels.Add("Stiffeners" + panel.ScriptableName, panel.StiffenerTopology.GeometryPart);
                    }
                }


                // Save the geometry part, method return false if failing.
                var jsonFactory = new JsonFactoryExporter(geometryPartAll, dictPanels);
                // The exporter writes the whole geometry part and every panel topology, and
                // reports failure by returning false. Each failure path resets the progress bar,
                // WaitBeforeClose and the busy flag.
                if (!jsonFactory.SaveJsonFiles(pathForJsonFiles, WriteFormatted))
                {
                    if (service != null)
                        service.HideProgressBar(_progressStringJsonSave);

                    if (ws != null)
                        ws.WaitBeforeClose = false;
                    _isSavingJSonFiles = false;
                    Console.WriteLine("Failed to save json files.");
                    return false;
                }
            }

            catch (Exception ex)
            {
                // The exception is not logged with its details; only a console line is written
                // before the same reset as the other failure path.
                if (service != null)
                    service.HideProgressBar(_progressStringJsonSave);
                if (ws != null)
                    ws.WaitBeforeClose = false;
                _isSavingJSonFiles = false;
                Console.WriteLine("Exception thrown wile saving json files.");
                return false;
            }

            // On success the progress bar is hidden here. In OpenJsonFiles it is hidden by the
            // chunk callback instead.
            if (service != null)
                service.HideProgressBar(_progressStringJsonSave);

            if (ws != null)
                ws.WaitBeforeClose = false;
            _isSavingJSonFiles = false;
            return true;
        }

        public Task<bool> OpenJsonFilesAsync(string pathForJsonFiles)
        {
            // Runs OpenJsonFiles on the thread pool. The importer's chunk callbacks reach
            // ChunkLoadedFunc from whatever thread the importer uses.
            return Task.Run(() => OpenJsonFiles(pathForJsonFiles));
        }

        public bool OpenJsonFiles(string pathForJsonFiles)
        {
            // Only messages in the "Json" category are cleared, so messages left by an earlier
            // open do not stay in the log.
            LogService.ClearMessageCategory("Json");

            var service = ServiceContainer.Current?.Resolve<IStatusBarService>();
            try
            {
                if (service != null)
                    service.ShowProgressBar(_progressStringJsonOpen, 5);

                List<GALDALOR.Commons.SurfaceGeometry.Surface> geometryList = new List<GALDALOR.Commons.SurfaceGeometry.Surface>();
                foreach (var surface in Surfaces)
                {
                    // Each concept's surface is emptied and passed to the importer to fill. If the
                    // import fails, the surfaces stay empty, and OnJsonDeserialized then rebuilds
                    // them.
                    surface.Surface.Clear();
                    geometryList.Add(surface.Surface);
                }

                // A new importer for each open. ChunkLoadedFunc reads GeometryPart and
                // PanelDictionary from this field, so it must be set before the import starts.
                _jsonFactory = new JsonFactoryImporter();
                _jsonFactory.ChunkLoaded = ChunkLoadedFunc;
                // Must run before the importer starts, because each panel chunk is resolved
                // through _dictPanels.
                BuildPanelDictionary();
                // True here does not mean panels are loaded: they arrive through ChunkLoadedFunc,
                // which hides the progress bar at PanelsCompleted.
                if (!_jsonFactory.OpenJsonFiles(pathForJsonFiles, geometryList))
                {
                    if (service != null)
                        service.HideProgressBar(_progressStringJsonOpen);
                    Console.WriteLine("Failed to open json files.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (service != null)
                    service.HideProgressBar(_progressStringJsonOpen);
                Console.WriteLine("Exception thrown wile opening json files.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps importer keys to panels. The "Plates" and "Stiffeners" keys of one panel both point
        /// to the same Panel.
        /// </summary>
        private Dictionary<string, Panel> _dictPanels = new Dictionary<string, Panel>();

        private void BuildPanelDictionary()
        {
            // Rebuilt from the current structural objects on each open. Add throws on a repeated
            // ScriptableName, and OpenJsonFiles catches that and returns false.
            _dictPanels.Clear();

            foreach (var structuralObject in StructuralObjects)
            {
                foreach (var panel in structuralObject.Panels)
                {
                    _dictPanels.Add("Plates" + panel.ScriptableName, panel);
                    _dictPanels.Add("Stiffeners" + panel.ScriptableName, panel);
                }
            }
        }

        private bool ChunkLoadedFunc(ChunkLoadedTypeEnum loadedType, int startIndex, int endIndex)
        {
            var service = ServiceContainer.Current?.Resolve<IStatusBarService>();
            // A range of -1 to -1 only logs that no geometry files exist. Processing continues
            // with the chunk type.
            if (startIndex == -1 && endIndex == -1)
            {
                LogService.InfoMessage("Json", "No geometry files available");
            }

            if (loadedType == ChunkLoadedTypeEnum.GeometryCompleted)
            {
                // The completed geometry is applied to the concepts before panel chunks are
                // handled.
                SetGeometryPartAndUpdateConcepts(_jsonFactory.GeometryPart);
            }

            if (loadedType == ChunkLoadedTypeEnum.ChunkOfPanelsCompleted || loadedType == ChunkLoadedTypeEnum.PanelsCompleted)
            {

                // Get list of keys.
                var keys = _jsonFactory.PanelDictionary.Keys.ToList();
                // startIndex and endIndex are taken as inclusive positions in this key list.
                var dict = _jsonFactory.PanelDictionary;

                List<IDataFlowSource> graphics = new List<IDataFlowSource>();

                List<Panel> panels = new List<Panel>();
                // Example: keys [PlatesP1, StiffenersP1, PlatesP2] with range 0 to 1 give one
                // panel, P1, with both topologies replaced, and one graphics container.
                for (int i = startIndex; i <= endIndex; i++)
                {
                    var panelName = keys[i];
                    // An unknown key returns false at once. The rest of the chunk is dropped, and
                    // the panels already changed in it get no relations or graphics update.
                    if (!_dictPanels.Keys.Contains(panelName))
                        return false;

                    var panel = _dictPanels[panelName];

                    // "Plate" matches keys that begin with "Plates", and "Stiffen" matches keys
                    // that begin with "Stiffeners". Each topology is cleared before the loaded
                    // geometry part is assigned.
                    if (panelName.StartsWith("Plate"))
                    {
                        panel.PlateTopology.Clear();
                        panel.PlateTopology.GeometryPart = dict[panelName];
                    }
                    if (panelName.StartsWith("Stiffen"))
                    {
                        panel.StiffenerTopology.Clear();
                        panel.StiffenerTopology.GeometryPart = dict[panelName];
                    }

                    // A panel whose plate and stiffener keys fall in the same chunk is listed and
                    // updated once.
                    if (!panels.Contains(panel))
                    {
                        panels.Add(panel);
                        graphics.Add(panel.GraphicsContainer);
                    }
                }

                // Relations are updated first, so the graphics update that follows sees the loaded
                // topology.
                UpdateRelationsAllPanelsFromFile(panels);
                RunDataFlowUpdate(graphics);
            }

            if (loadedType == ChunkLoadedTypeEnum.PanelsCompleted)
            {
                if (service != null)
                    service.HideProgressBar(_progressStringJsonOpen);
            }

            return true;
        }

        private void RunDataFlowUpdate(List<IDataFlowSource> graphics)
        {
            // The returned task is not awaited, so the chunk callback returns before the graphics
            // update ends.
            DataFlowService.Service.UpdateAsync("Geometry", graphics);
        }

        private void UpdateRelationsAllPanelsFromFile(List<Panel> panels)
        {
            // Panels are processed in parallel. An exception in one panel is caught and dropped,
            // so the other panels still finish.
            Parallel.ForEach(panels, new SurfaceGeometryParallelOptions(), (panel) =>
            {
                try
                {
                    panel.PlateTopology.PostProcess3DTopologySolver();
                    panel.StiffenerTopology.PostProcess3DTopologySolver();

                    panel.UpdateRelationsGeometryOpenedFromDisk();
                }
                catch (Exception ex)
                {

                }
            });
        }

        private JsonFactoryImporter _jsonFactory;

        private const string _progressStringJsonOpen = "Opening geometry from Json files";
        private const string _progressStringJsonSave = "Saving geometry to Json files";

        private bool _isSavingJSonFiles;
        /// <summary>
        /// Passed to the exporter's SaveJsonFiles on every JSON save.
        /// </summary>
        public bool WriteFormatted { get; set; }

        public bool WriteCompressed { get; set; }

        private bool IsPreviewOnly(ICrossSectionCalculationPart part)
        {
            // A part counts as preview when it exists and has no matching rule-check analysis.
            // RemovePreviewOnly drops such parts.
            return part != null && GetRuleCheckAnalyses(part) == null;
        }

        public T CreateCalculationPart<T>(string pos) where T : Concept, ICrossSectionCalculationPart
        {
            var ws = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Example: pos "120m" gives the name "GlobalModel_CSCalc_120m".
            var name = "GlobalModel_CSCalc_" + pos;
            var calculationPart = ws.CreateConcept<T>(this, name);
            calculationPart.SetName(name);
            // Older preview parts are dropped before the new part is added, so the new part, which
            // has no analysis yet, survives this call and becomes the active one.
            RemovePreviewOnly();
            CalculationModels.Add(calculationPart);
            ActivateCalculationPart(calculationPart);

            return calculationPart;
        }

        public void CommitCurrentCalculationPart()
        {
            using (new InitializationScope(false, false))
            {
                // Eviction runs before the commit, while the current part is still active.
                UnloadCalculationPartIfNeeded();
                ICrossSectionCalculationPart currentCalculationPart = GetCurrentCalculationPart();
                if (currentCalculationPart is StructuralPartModel calculationPart)
                {
                    // StructuralObjects[0] assumes at least one structural object. Index 0 on an
                    // empty list throws.
                    RuleCheckAnalyses existingAnalyses = calculationPart.StructuralObjects[0].Analyses.FirstOrDefault();
                    RuleCheckAnalyses ruleCheckAnalyses = GetRuleCheckAnalysesByPosition(currentCalculationPart);
                    // If this part already holds an analysis at the same X position, it replaces
                    // the calculation part's analyses. Otherwise, the calculation part's own first
                    // analysis is moved into this part and properties are stamped as modified.
                    if (ruleCheckAnalyses != null)
                    {
                        if (currentCalculationPart is StructuralPartModel calculationModel)
                        {
                            calculationModel.StructuralObjects[0].Analyses.Clear();
                            calculationModel.StructuralObjects[0].Analyses.Add(ruleCheckAnalyses);
                        }
                    }
                    else if (existingAnalyses != null)
                    {
                        this.StructuralObjects[0].Analyses.Add(existingAnalyses);

                        ModelState.StructurePropertiesModified = DateTime.Now;
                    }
                }
            }
        }

        public ICrossSectionCalculationPart GetCurrentCalculationPart()
        {
            return _currentCalculationPart;
        }

        public ICrossSectionCalculationPart GetCalculationPart(RuleCheckAnalyses analysis)
        {
            if (analysis == null)
                return null;
            // The part position is in meters and the analysis position in millimeters. Example: a
            // part at 120.5 m is 120500 mm and matches an analysis at 120500 mm within
            // Tolerance.Snap1D.
            return CalculationModels.FirstOrDefault(a => Math.Abs(a.XPositionInMeter * 1000 - analysis.XPositionInmm) < Tolerance.Snap1D);
        }

        public ICrossSectionCalculationPart GetCalculationPart(string pos)
        {
            // The text is parsed as a length and compared in meters with the same tolerance value.
            // UnloadCalculationPartIfNeeded passes invariant-culture text such as "120.5m".
            var positionInmm = new LengthParameter(pos).ValueInMeter;
            return CalculationModels.FirstOrDefault(cs => Math.Abs(cs.XPositionInMeter - positionInmm) < Tolerance.Snap1D);
        }

        public void ActivateCalculationPart(ICrossSectionCalculationPart part)
        {
            // Only sets the field; the part is not added to CalculationModels here.
            _currentCalculationPart = part;
        }

        public void DeactivateCurrentCalculationPart()
        {
            _currentCalculationPart = null;
        }

        private void UnloadCalculationPartIfNeeded()
        {
            using (new InitializationScope(false, false))
            {
                if (_currentCalculationPart == null)
                    return;
                // We keep calculation parts with any rule checks analyses data
                // They can be reloaded if they have one in a non-persistent way
                var maxCountCrossSectionsLoadedInMemory = WorkspaceSettings.Default.CountCrossSectionsLoadedInMemory;
                // The first part at the current position is looked up. If that is the current part
                // itself, no other part shares its position.
                var existing = GetCalculationPart(_currentCalculationPart.XPositionInMeter.ToString(CultureInfo.InvariantCulture) + "m");
                // No existing with a value for this position
                if (existing != null && existing == _currentCalculationPart)
                {
                    existing = null;
                }
                // Another part at the same position is replaced: its rule-check analysis is taken
                // out of this part's list, and the part is removed at the end.
                if (existing != null)
                {
                    using (new InitializationScope(false, false))
                    {
                        var currentRuleCheck = GetRuleCheckAnalyses(existing);
                        this.StructuralObjects[0].Analyses.Remove(currentRuleCheck);
                    }
                }
                // Eviction happens only when the number of other analysed parts equals the setting
                // exactly. Example: setting 3 and three other parts with analyses means the first
                // of them is removed, and the current part gets the analysis at its position.
                if (existing == null && CalculationModels.Count(cm => cm != _currentCalculationPart && HasRuleCheckAnalyses(cm)) == maxCountCrossSectionsLoadedInMemory)
                {
                    existing = CalculationModels.FirstOrDefault(c => c != _currentCalculationPart && GetRuleCheckAnalyses(c) != null);
                    RuleCheckAnalyses currentRuleCheck = GetRuleCheckAnalysesByPosition(_currentCalculationPart);
                    if (currentRuleCheck != null)
                    {
                        if (_currentCalculationPart is StructuralPartModel calculationModel)
                        {
                            calculationModel.StructuralObjects[0].Analyses.Clear();
                            calculationModel.StructuralObjects[0].Analyses.Add(currentRuleCheck);
                        }
                    }
                }
                // No duplicate and no eviction means nothing is removed.
                if (existing == null)
                {
                    return;
                }

                using (new InitializationScope(false, false))
                {
                    CalculationModels.Remove(existing);
                }
            }
        }

        private void RemovePreviewOnly()
        {
            // Walks backwards, so RemoveAt does not shift parts that have not been visited yet.
            for (int i = CalculationModels.Count - 1; i >= 0; i--)
            {
                var model = CalculationModels[i];
                if (IsPreviewOnly(model))
                    CalculationModels.RemoveAt(i);
            }
        }

        [XmlIgnore]
        public RelationalList<ICrossSectionCalculationPart> CalculationModels => _calculationModels ?? (_calculationModels = new RelationalList<ICrossSectionCalculationPart>(this, "CalculationModels", true));
        [XmlIgnore]
        public IReadOnlyList<RuleCheckAnalyses> Analyses
        {
            get
            {
                // Only the first structural object's analyses are exposed. The result is a copy,
                // so adding to it does not change the model, and it is null when there is no
                // structural object.
                var structuralObject = StructuralObjects.FirstOrDefault();
                if (structuralObject == null)
                    return null;

                return structuralObject.Analyses.ToList();
            }
        }

        public void DeleteCalculation(RuleCheckAnalyses analysis, out bool wasCurrent)
        {
            wasCurrent = false;
            // With no structural object nothing is removed and wasCurrent stays false.
            StructuralObject structuralObject = StructuralObjects.FirstOrDefault();
            if (structuralObject == null)
                return;

            // The calculation part is found by position before the analysis is removed, while the
            // analysis still gives the position to match.
            ICrossSectionCalculationPart calculationPart = GetCalculationPart(analysis);

            using (new InitializationScope(false, false))
            {
                structuralObject.Analyses.Remove(analysis);

                ModelState.StructurePropertiesModified = DateTime.Now;

                if (calculationPart != null)
                {
                    CalculationModels.Remove(calculationPart);
                    // When the deleted part was active it is deactivated, and the caller learns
                    // this through wasCurrent.
                    if (GetCurrentCalculationPart() == calculationPart)
                    {
                        DeactivateCurrentCalculationPart();
                        wasCurrent = true;
                    }
                }
            }
        }

        private RuleCheckAnalyses GetRuleCheckAnalyses(ICrossSectionCalculationPart calculationPart)
        {
            // The returned analysis comes from this part's list, matched by position. It is
            // returned only when the calculation part itself holds at least one analysis in its
            // first structural object.
            if (calculationPart is StructuralPartModel calculationModel && calculationModel.StructuralObjects.Count > 0 && calculationModel.StructuralObjects[0].Analyses.Count > 0)
            {
                return GetRuleCheckAnalysesByPosition(calculationPart);
            }
            return null;
        }

        private RuleCheckAnalyses GetRuleCheckAnalysesByPosition(ICrossSectionCalculationPart calculationPart)
        {
            // Compares in millimeters: the part's meters are multiplied by 1000 before being
            // tested against Tolerance.Snap1D.
            return Analyses.FirstOrDefault(a => Math.Abs(a.XPositionInmm - calculationPart.XPositionInMeter * 1000) < Tolerance.Snap1D);
        }

        private bool HasRuleCheckAnalyses(ICrossSectionCalculationPart calculationPart)
        {
            return GetRuleCheckAnalyses(calculationPart) != null;
        }

        public override bool IsEqualToOrParentItemOf(GeometryPartConceptModel otherPart)
        {
            // True for this part itself or for one of its calculation models. Reading the field
            // avoids creating the list.
            if (this == otherPart)
            {
                return true;
            }

            var otherCrossSection = otherPart as ICrossSectionCalculationPart;

            if (otherCrossSection != null)
            {
                return _calculationModels?.Contains(otherCrossSection) ?? false;
            }
            return false;
        }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the part when reading.
        /// </summary>
        public StructuralPart()
        { }

        public StructuralPart(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Update bounding box
        /// </summary>
        protected override void UpdateBoundingBox()
        {
            // The base box is widened by each imported compartment's box, so compartments outside
            // the structure still fall inside the part's bounds.
            base.UpdateBoundingBox();
            if (ImportedCompartmentsPart != null)
            {
                if (ImportedCompartmentsPart.Compartments.Count > 0)
                {
                    foreach (var comp in ImportedCompartmentsPart.Compartments)
                    {
                        boundingBox.Update(comp.Compartment.BoundingBox);
                    }
                }
            }
        }

        public ImportedCompartmentsPart ImportedCompartmentsPart
        {
            // Null until a value is assigned or CreateImportedCompartmentsPart runs.
            get => _importedCompartmentsPart?.Value;
            set
            {
                // The relational property is created on the first assignment. Assigning null
                // afterwards keeps the property but clears its value.
                if (_importedCompartmentsPart == null)
                {
                    _importedCompartmentsPart = new RelationalProperty<ImportedCompartmentsPart>(this, "_importedCompartmentsPart");
                }

                _importedCompartmentsPart.Value = value;
            }
        }

        public ImportedCompartmentsPart CreateImportedCompartmentsPart()
        {
            // Replaces any existing relational property with a new one built from a factory,
            // instead of setting a value on the old one. The new part gets a fixed name and
            // scriptable name.
            _importedCompartmentsPart = new RelationalProperty<ImportedCompartmentsPart>(this, "_importedCompartmentsPart", () => new ImportedCompartmentsPart());
            _importedCompartmentsPart.Value.Name = "ImportedCompartmentsPart";
            _importedCompartmentsPart.Value.ScriptableName = "ImportedCompartmentsPart";
            return ImportedCompartmentsPart;
        }

        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override bool IsStandardSpanApplied
        {
            // Always false. The setter drops any value, so assignments, including those made while
            // reading XML, leave it false.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override double StandardSpanInMillimeter
        {
            // Any read throws InvalidOperationException, and so do the three X position properties
            // below. Code that reads these values from a StructuralPartModel must exclude
            // StructuralPart first.
            get { throw new InvalidOperationException("Standard Span of Longitudinals does not apply to StructuralPart."); }
        }

        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override double XStartInMillimeter
        {
            get { throw new InvalidOperationException("X start position does not apply to StructuralPart."); }
        }

        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override double SecondXStartInMillimeter
        {
            get { throw new InvalidOperationException("Second X start position does not apply to StructuralPart."); }
        }


        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override double XEndInMillimeter
        {
            get { throw new InvalidOperationException("X end does not apply to StructuralPart."); }
        }

        /// <summary>
        /// Not applicable for Structure Part.
        /// </summary>
        [XmlIgnore]
        public override double SecondXEndInMillimeter
        {
            get { throw new InvalidOperationException("Second X end does not apply to StructuralPart."); }
        }

        public override GeometryPart GetCompartmentGeometryPart()
        {
            // Imported compartments take precedence when at least one exists. Otherwise the base
            // compartment geometry is used.
            if (ImportedCompartmentsPart != null)
            {
                if (ImportedCompartmentsPart.Compartments.Count > 0)
                {
                    return ImportedCompartmentsPart.GetCompartmentGeometryPart();
                }
            }

            return base.GetCompartmentGeometryPart();
        }

        public override bool HasImported3DCompartments()
        {
            // The lifted comparison is false when no imported part exists, so null and empty both
            // return false.
            if (ImportedCompartmentsPart?.Compartments.Count > 0)
            {
                return true;
            }

            return false;
        }

        public override void ClearAnyImported3DCompartments()
        {
            using (new InitializationScope(false, false))
            {
                // Assigning null keeps the relational property but clears its value, so
                // HasImported3DCompartments returns false afterwards.
                ImportedCompartmentsPart = null;
            }
        }

        public override void BuildAllGeometry(IGraphicsMeshGenerator meshGenerator, BuildGeometryOptions options = null)
        {
            base.BuildAllGeometry(meshGenerator, options);

            if (ImportedCompartmentsPart != null)
            {
                // The compartments' own geometry is built before the simplified topology, which
                // walks the faces of their room limit surfaces.
                ImportedCompartmentsPart.BuildAllGeometry(meshGenerator, options);

                BuildCompartmentsGeometrySimplified();
            }
        }

        private void BuildCompartmentsGeometrySimplified()
        {
            if (ImportedCompartmentsPart == null)
            {
                return;
            }

            // Shared by all compartments across threads, so a vertex or edge on a common boundary
            // maps to one RefVertex or RefEdge.
            var dictEdgeRefEdge = new ConcurrentDictionary<Edge, RefEdge>();
            var dictVertexRefVertex = new ConcurrentDictionary<GALDALOR.Commons.SurfaceGeometry.Vertex, RefVertex>();

            // GetCsisShip throws when ship data, a frame table or compartments and loads are
            // missing. It is called even when no compartment needs creating.
            var csisShip = GetCsisShip();

            ImportedCompartmentsPart importedCompartmentsPart = ImportedCompartmentsPart;

            GeometryPart geometryPartImportedCompartments = importedCompartmentsPart.GetCompartmentGeometryPart();

            // Compartments are added to the geometry part only when it had none, so a rebuild does
            // not add them twice.
            bool firstTime = geometryPartImportedCompartments.Compartments.Count <= 0;

            foreach (CompartmentConcept compConcept in importedCompartmentsPart.Compartments)
            {
                // CSIS reference is null when building new Compartment
                if (compConcept.Compartment == null)
                {
                    // A new compartment takes its name from the concept. Its volume and centre of
                    // gravity are read from the Csis record with the concept's mapping id.
                    compConcept.Compartment = new Compartment(geometryPartImportedCompartments)
                    {
                        ImportedName = compConcept.Name,
                    };
                    compConcept.Compartment.CsisMapping = compConcept.CsisMapping;
                    CCompartment compCSIS = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compConcept.CsisMapping);
                    compConcept.Compartment.CsisReference = compCSIS;
                    compConcept.Compartment.Simplified = false;
                    compConcept.Compartment.Volume = CompartmentsDSF.GetCSISCompartmentVolume(compCSIS);
                    compConcept.Compartment.CgX = CompartmentsDSF.GetCSISCompartmentCentreOfGravityX(compCSIS);
                    compConcept.Compartment.CgY = CompartmentsDSF.GetCSISCompartmentCentreOfGravityY(compCSIS);
                    compConcept.Compartment.CgZ = CompartmentsDSF.GetCSISCompartmentCentreOfGravityZ(compCSIS);
                }

                if (compConcept.ExternalReference != null)
                {
                    compConcept.Compartment.ImportedGuid = compConcept.ExternalReference.GuidID;
                }

                if (firstTime)
                {
                    geometryPartImportedCompartments.Compartments.Add(compConcept.Compartment);
                }
            }

            // MaxDegreeOfParallelism -1 places no limit on concurrency. Each compartment gets one
            // cell made of every face of every limit surface.
            Parallel.ForEach(importedCompartmentsPart.Compartments, new ParallelOptions() { MaxDegreeOfParallelism = -1 }, (compConcept) =>
            {
                List<RefVertex> vertices = new List<RefVertex>();

                Compartment compartment = compConcept.Compartment;
                RefCell3D refCell = new RefCell3D();
                compartment.Cells.Clear();
                compartment.Cells.Add(refCell);
                var box = new BoundingBox();
                box.Reset();

                foreach (var compLimit in compConcept.RoomLimits)
                {
                    foreach (var face in compLimit.Surface.Value.Surface.Faces)
                    {
                        RefFace refFace = new RefFace(face);

                        foreach (var edge in face.Edges)
                        {
                            RefVertex refVertexStart = GetRefVertex(dictVertexRefVertex, vertices, edge.Start);
                            RefVertex refVertexEnd = GetRefVertex(dictVertexRefVertex, vertices, edge.End);
                            // GetRefEdge reads and writes the edge's cached RefEdge, and the edge
                            // and face lists are plain lists. The lock stops two compartments
                            // sharing an edge from creating two RefEdges or corrupting those
                            // lists.
                            lock (dictEdgeRefEdge)
                            {
                                RefEdge refEdge = GetRefEdge(dictEdgeRefEdge, edge, refVertexStart, refVertexEnd);
                                refEdge.Edges.Add(edge);

                                refFace.RefEdges.Add(refEdge);
                                RefCoEdge coEdge = new RefCoEdge() { Edge = refEdge };
                                refFace.Boundary.AddCoEdge(coEdge);
                                coEdge.Edge.CoEdges.Add(coEdge);
                            }
                        }

                        // Runs once all boundary coedges of the face have been added.
                        refFace.SetCoEdgesDirection();

                        refCell.Faces.Add(new RefCoFace() { Face = refFace });
                    }
                }

                // The compartment box is reset and then updated with the single cell's box, so it
                // equals the cell's bounds.
                var boundingBox = refCell.GetBoundingBox();
                box.Update(boundingBox);

                compartment.BoundingBox = box;

                if (compartment.GeometryPoints == null)
                {
                    compartment.GeometryPoints = new List<Point3DS>();
                }

                // Replaced with this compartment's vertices in first-seen order, each listed once.
                compartment.GeometryPoints.Clear();

                foreach (var refVertex in vertices)
                {
                    compartment.GeometryPoints.Add(new Point3DS(refVertex.Point.X, refVertex.Point.Y, refVertex.Point.Z));
                }
            });

            // The room topology is created empty and then filled in one call with every cell and
            // all shared vertices and edges collected above.
            geometryPartImportedCompartments.CreateEmptyRoomTopology();
            geometryPartImportedCompartments.RoomArrangement.GeometryPart = geometryPartImportedCompartments;

            List<RefCell3D> refCells = new List<RefCell3D>();

            foreach (Compartment compartment in geometryPartImportedCompartments.Compartments)
            {
                refCells.AddRange(compartment.Cells);
            }

            geometryPartImportedCompartments.RoomArrangement.AddSimplified(refCells, dictVertexRefVertex.Values.ToList(), dictEdgeRefEdge.Values.ToList());
        }

        private RefVertex GetRefVertex(ConcurrentDictionary<GALDALOR.Commons.SurfaceGeometry.Vertex, RefVertex> dictVertexRefVertex, List<RefVertex> vertices, GALDALOR.Commons.SurfaceGeometry.Vertex vertex)
        {
            // GetOrAdd returns one stored RefVertex per geometry vertex across threads. Under
            // contention the factory may run more than once, but only one result is kept.
            RefVertex refVertex = dictVertexRefVertex.GetOrAdd(vertex, v => new RefVertex() { Vertex = v });
            // The per-compartment list is searched linearly, so each vertex appears once in that
            // compartment's points.
            if (!vertices.Contains(refVertex))
                vertices.Add(refVertex);

            return refVertex;
        }

        private RefEdge GetRefEdge(ConcurrentDictionary<Edge, RefEdge> dictEdgeRefEdge, Edge edge, RefVertex start, RefVertex end)
        {
            // An edge keeps the RefEdge created the first time it was met, together with that
            // first start and end.
            if (edge.RefEdgeCellTopology != null)
            {
                return edge.RefEdgeCellTopology;
            }

            // A new RefEdge is cached on the edge and in the shared dictionary, so later faces and
            // compartments reuse it.
            var refEdge = new RefEdge() { Vertex1 = start, Vertex2 = end };
            edge.RefEdgeCellTopology = refEdge;

            dictEdgeRefEdge.TryAdd(edge, refEdge);

            return refEdge;
        }

        public void CreateCsisCompartments()
        {
            if (ImportedCompartmentsPart == null)
            {
                return;
            }

            try
            {
                foreach (CompartmentConcept compConcept in ImportedCompartmentsPart.Compartments)
                {
                    Compartment compartment = compConcept.Compartment;
                    // A fresh ship wrapper is built for each compartment.
                    CsisShip csisShip = GetCsisShip();

                    // The record is first searched by a point-in-tank at the compartment's centre
                    // of gravity and mapping id. If none is found, TryMapCompartment is used, and
                    // if both fail a new record is created below.
                    CCompartment csisCompartment = CompartmentsDSF.GetCompartmentByPointInTank(csisShip.CompAndLoads.DataSet, compartment.CgX, compartment.CgY, compartment.CgZ, compartment.GeometryMappingId);

                    if (csisCompartment == null)
                    {
                        csisCompartment = compartment.TryMapCompartment(csisShip);
                    }

                    // The new mapping id is stored on the concept, so the next
                    // BuildCompartmentsGeometrySimplified reads the same record.
                    csisCompartment = CreateCSISCompartment(compartment, csisCompartment, compartment.ImportedName, compartment.ImportedType, compartment.ImportedHoldNo);
                    compConcept.CsisMapping = csisCompartment.CCompartment_Id;
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop. Compartments already handled keep their new mapping,
                // and the rest keep the old one.
                LogService.Error("Fail to create Csis compartment. " + ex.Message, ex);
            }

        }

        private CompAndLoadsDS.CCompartment CreateCSISCompartment(Compartment compartment, CompAndLoadsDS.CCompartment csisCompartment, string name, CSRCompartmentTypeEnum type, int holdNo)
        {
            CsisShip csisShip = GetCsisShip();

            // Box coordinates are in meters. Frame numbers and length are passed in millimeters.
            double minX = compartment.BoundingBox.MinPoint.X;
            double maxX = compartment.BoundingBox.MaxPoint.X;
            double length = maxX - minX;

            // Only when no record was found by point or by mapping is a new one created, using the
            // imported name.
            if (csisCompartment == null)
            {
                csisCompartment = CompartmentsDSF.NewCompartment(csisShip.CompAndLoads.DataSet, name);
            }

            // These values are written on every call and overwrite whatever the record held
            // before. Only type, hold number, frames and length depend on the compartment.
            CompartmentsDSF.SetCSISCompartmentCSRType(csisCompartment, type);
            CompartmentsDSF.SetCSISCompartmentHoldNo(csisCompartment, holdNo);
            CompartmentsDSF.SetCSISCompartmentPrismaticHold(csisCompartment, false);
            CompartmentsDSF.SetCSISCompartmentBallastWaterExchangeByFlowThrough(csisCompartment, false);
            CompartmentsDSF.SetCSISCompartmentOverpressureFlowThroughBWE(csisCompartment, 25);
            CompartmentsDSF.SetCSISCompartmentOverpumpingPressure(csisCompartment, 25);
            CompartmentsDSF.SetCSISCompartmentDensitySloshing(csisCompartment, 1.025);
            CompartmentsDSF.SetCSISCompartmentVesselArea(csisCompartment, VesselAreaEnum.CargoArea);
            CompartmentsDSF.SetCSISCompartmentFrameNoAftEnd(csisCompartment, csisShip.FrameTable.GetFrameNoAtPos(minX * 1000));
            CompartmentsDSF.SetCSISCompartmentFrameNoFwdEnd(csisCompartment, csisShip.FrameTable.GetFrameNoAtPos(maxX * 1000));
            // Example: a length of 12.1456000001 m becomes 12145.6000001 mm and is rounded to
            // 12145.6.
            CompartmentsDSF.SetCSISCompartmentLength(csisCompartment, RoundTomm(length * 1000));

            csisCompartment.mDataFromUser = false;

            compartment.UpdateCSISCompartmentData(csisCompartment, csisShip, null);

            // The point-in-tank at the centre of gravity is removed from the previously mapped
            // record before a new one is added to the target. When both are the same record, the
            // point is removed and added again.
            if (compartment.CsisMapping >= 0)
            {
                CCompartment prevCompartment = CompartmentsDSF.GetCompartmentByCCompartment_Id(csisShip.CompAndLoads.DataSet, compartment.CsisMapping);

                if (prevCompartment != null)
                {
                    CompartmentsDSF.DeletePointInTank(prevCompartment, compartment.CgX, compartment.CgY, compartment.CgZ, "");
                }
            }

            CompartmentsDSF.NewCPointInTank(csisCompartment, compartment.CgX, compartment.CgY, compartment.CgZ, compartment.GeometryMappingId);

            // Mapping id and reference now point at the record used here, so a later call removes
            // the point from this record.
            compartment.CsisMapping = csisCompartment.CCompartment_Id;
            compartment.CsisReference = csisCompartment;

            return csisCompartment;
        }

        /// <summary>
        /// Rounds the value to 3 decimals, to avoid dimension not able to hold more digits.
        /// </summary>
        private static double RoundTomm(double value)
        {
            // AwayFromZero decides exact midpoints at the third decimal; other values round to the
            // nearest millimeter thousandth. Example: 12145.600000000002 becomes 12145.6.
            return Math.Round(value, 3, MidpointRounding.AwayFromZero);
        }

        private CsisShip GetCsisShip()
        {
            // The current workspace must be a PluginWorkspace; otherwise the cast gives null and a
            // NullReferenceException is thrown.
            CompositeConcept workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
                throw new NullReferenceException("Workspace not found.");

            // The first ShipData child is used. The frame table and compartments and loads below
            // are found the same way, and each missing one throws with its own message.
            var shipData = workspace.Children.OfType<ShipData>().ToList().FirstOrDefault();
            if (shipData == null)
                throw new NullReferenceException("Ship Data not found in Workspace");

            var frameTable = workspace.Children.OfType<FrameTable>().ToList().FirstOrDefault();
            if (frameTable == null)
                throw new NullReferenceException("Frame Table not found in Workspace");

            var compAndLoads = workspace.Children.OfType<CompAndLoads>().ToList().FirstOrDefault();
            if (compAndLoads == null)
                throw new NullReferenceException("Compartment and Loads not found in Workspace");

            // A new CsisShip is built on every call from the vessel id and the three workspace
            // datasets.
            var csisShip = new CsisShip(shipData.CsisShipData.VesselId);
            csisShip.SetShipData(shipData.CsisShipData);
            csisShip.SetFrameTable(frameTable.CsisFrameTable);
            csisShip.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
            return csisShip;
        }

        #region Analyses

        #region Calculation Models

        public override StructuralObject GetCrossSectionStructuralObject()
        {
            var analyses = GetCurrentCalculationPart() as StructuralPartModel;
            var structuralObjects = analyses?.StructuralObjects;
            // Null when there is no active part or no cross-section object. SingleOrDefault throws
            // if the active part holds more than one.
            return structuralObjects?.SingleOrDefault(structuralObject => structuralObject.Type == StructuralType.CrossSection);
        }
        #endregion

        #endregion

        public override bool DoCreateStiffenerTopology(Panel panel)
        {
            // For now, not used with global 3D model.
            return false;
        }

        public void ReplaceOuterShellUsingResources(GeometryPartConceptModel resource, string scriptOverride = null)
        {
            // No-op without a resource or without any surfaces in this part.
            if (resource == null || !Surfaces.Any())
                return;

            var undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();

            var script = scriptOverride ?? "ReplaceOuterShellUsingResource();";
            // All changes below happen in one undo scope recorded under the script text. The
            // post-processing actions registered before and after the changes rebuild geometry and
            // topologies when the step is undone or redone.
            using (var scope = BeginUndoScope(script))
            {
                NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(true);
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => { this.BuildGeometryOnDeserialized(); this.BuildTopologiesOnDeserialized(); }));

                // Build hash sets for performance
                var currentHullSurfaces = new HashSet<SurfaceConceptBase>(Surfaces.Where(s => s.IsOuterShell()));
                // Collected before copying, so only the old hull and the curves of its
                // through-curves definitions are removed later.
                var currentHullCurves =
                    new HashSet<CurveConcept>(
                        currentHullSurfaces.OfType<SurfaceConcept>().Select(s => s.Definition).OfType<ThroughCurvesSurfaceDefinition>()
                            .SelectMany(d => d.Curves)
                            .Select(c => c.Value));

                // Returning here skips scope.Complete, before anything has been copied.
                if (!CheckPortStarboard(currentHullSurfaces, resource))
                    return;

                // Copy over new hull from resource
                var map = new CopyMapping();
                // Every point, curve and surface of the resource is copied, with the mapping
                // shared between the two calls so copied surfaces refer to the copied curves.
                CopyPointsAndCurvesFrom(resource, map, p => true, c => true);
                CopySurfacesFrom(resource, map);

                // This is one way of updating other surfaces and curves etc so they can use the new hull
                // For example, some curves might have used to be defined from the intersection of the 2 hull surfaces
                // Another way of doing this would be to update all the concepts.
                SurfaceConceptBase surfaceForOuterShell = GetPanels().FirstOrDefault(p => p.IsOuterShell)?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                // Built on the old hull surface of the first outer shell panel, before that hull
                // is removed. It is then passed to the geometry rebuild.
                Panel dummyPanel = CreateDummyPanel(surfaceForOuterShell);
                // The old hull surfaces are ignored, so the choice is made among the copied outer
                // shell surfaces.
                SurfaceConceptBase theOneHullSurface = GetTheOneHullSurface(currentHullSurfaces);
                UpdateHullReferences(currentHullSurfaces, theOneHullSurface);

                // Delete the unused prior hull
                RemoveOldHullWithItsCurvesAndPoints(currentHullSurfaces, currentHullCurves);

                // Rebuild global model, starting all with the new hull
                List<SurfaceObjectConcept> surfacesWithExpectedBoundingBox;
                // Limits are relaxed for the rebuild, and the finally block restores fresh
                // bounding points even if the rebuild throws.
                SetExpectedBoundingBoxOnSurfaceObjects(out surfacesWithExpectedBoundingBox);
                try
                {
                    var options = new BuildGeometryOptions(false, true, true, dummyPanel);
                    this.BuildGeometryOnDeserialized(options);
                }
                finally
                {
                    DeleteExpectedBoundingBoxOnSurfaceObjects(surfacesWithExpectedBoundingBox);
                }



                // Finally update all scantlings
                UpdateScantlingsAfterHullFormChange(currentHullSurfaces, theOneHullSurface);

                // Registered only after all changes, so a redo rebuilds geometry and topologies
                // from the finished state.
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => { this.BuildGeometryOnDeserialized(); this.BuildTopologiesOnDeserialized(); }));
                NauticusHullUndoRedoService.SetPostUndoRedoClearDataFlowAction(false);
                scope.Complete();
            }
        }

        private void UpdateHullReferences(HashSet<SurfaceConceptBase> currentHullSurfaces, SurfaceConceptBase newHull)
        {
            //1. Update references from surfaces
            foreach (var surfaceObjectConcept in Surfaces.OfType<SurfaceObjectConcept>())
            {
                // Only owner-limits definitions are scanned. A limit on any old hull surface is
                // pointed at the new hull.
                var ownerLimitsDefinition = surfaceObjectConcept.Definition as OwnerLimitsSurfaceObjectDefinition;
                if (ownerLimitsDefinition != null)
                {
                    foreach (var limit in ownerLimitsDefinition.SurfaceLimits)
                    {
                        if (limit.Surface.HasValue)
                            if (currentHullSurfaces.Contains(limit.Surface.Value))
                                limit.Surface = newHull;
                    }
                }

            }

            //2. Update references from all points
            foreach (var p in Points)
            {
                // Each point definition type is tested in turn, and continue skips the remaining
                // tests once one matches. Every surface slot that holds an old hull surface is
                // redirected.
                Intersect3SurfacesPointDefinition def1 = p.Definition as Intersect3SurfacesPointDefinition;
                if (def1 != null)
                {
                    if (def1.Surface1.HasValue)
                        if (currentHullSurfaces.Contains(def1.Surface1.Value))
                            def1.Surface1 = newHull;
                    if (def1.Surface2.HasValue)
                        if (currentHullSurfaces.Contains(def1.Surface2.Value))
                            def1.Surface2 = newHull;
                    if (def1.Surface3.HasValue)
                        if (currentHullSurfaces.Contains(def1.Surface3.Value))
                            def1.Surface3 = newHull;

                    continue;
                }

                Intersect2Surfaces1PlanePointDefinition def2 = p.Definition as Intersect2Surfaces1PlanePointDefinition;
                if (def2 != null)
                {
                    if (def2.Surface1.HasValue)
                        if (currentHullSurfaces.Contains(def2.Surface1.Value))
                            def2.Surface1 = newHull;
                    if (def2.Surface2.HasValue)
                        if (currentHullSurfaces.Contains(def2.Surface2.Value))
                            def2.Surface2 = newHull;
                    continue;
                }

                SurfacePlanePlanePointDefinition def3 = p.Definition as SurfacePlanePlanePointDefinition;
                if (def3 != null)
                {
                    for (int i = 0; i < def3.Surfaces.Count; i++)
                    {
                        var surface = def3.Surfaces[i];
                        if (currentHullSurfaces.Contains(surface))
                            def3.Surfaces[i] = newHull;
                    }

                    continue;
                }
            }

            //3. Update all hull references to the new Hull
            var undoRedoService = ServiceContainer.Current?.Resolve<IUndoRedoService>();

            // Each panel lying on an old hull surface is reconnected to the new hull. Undo and
            // redo actions are recorded around the change, so undo reconnects the first old
            // surface and redo reconnects the new hull.
            foreach (var panel in GetPanels().Where(p => p.GetSurfaceConceptsOnPanel().Any(currentHullSurfaces.Contains)))
            {
                var oldHull = panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
                // We need to make sure the scantlings panel is cleared from all surfaces it has been in earlier
                // If we detach a scantlings panel from one surface not in the current scantlings, it might cause problems
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () =>
                {
                    panel.ClearConnectionsToSurfaceConcepts(false, false);
                    panel.ConnectToSurfaceConcept(oldHull, false);
                }));
                panel.ClearConnectionsToSurfaceConcepts(false, false);
                panel.ConnectToSurfaceConcept(newHull, false);
                undoRedoService?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () =>
                {
                    panel.ClearConnectionsToSurfaceConcepts(false, false);
                    panel.ConnectToSurfaceConcept(newHull, false);
                }));
            }
        }

        private void RemoveOldHullWithItsCurvesAndPoints(HashSet<SurfaceConceptBase> currentHullSurfaces,
            HashSet<CurveConcept> currentHullCurves)
        {
            // Now, the surfaces and curves will not be used.

            // 3.1. Remove any surfaces
            for (int iSurface = Surfaces.Count - 1; iSurface >= 0; iSurface--)
            {
                // Both loops walk backwards so RemoveAt does not skip items. Only surfaces and
                // curves collected before the copy are removed.
                if (currentHullSurfaces.Contains(Surfaces[iSurface]))
                {
                    Surfaces.RemoveAt(iSurface);
                }
            }
            for (int iCurve = Curves.Count - 1; iCurve >= 0; iCurve--)
            {
                if (currentHullCurves.Contains(Curves[iCurve]))
                {
                    Curves.RemoveAt(iCurve);
                }
            }
        }

        private void SetExpectedBoundingBoxOnSurfaceObjects(out List<SurfaceObjectConcept> surfacesWithExpectedBoundingBox)
        {
            surfacesWithExpectedBoundingBox = new List<SurfaceObjectConcept>();
            foreach (var surfaceObjectConcept in Surfaces.OfType<SurfaceObjectConcept>())
            {
                var ownerLimitsDefinition = surfaceObjectConcept.Definition as OwnerLimitsSurfaceObjectDefinition;
                if (ownerLimitsDefinition != null)
                {
                    // Only surfaces bounded by an outer shell limit, with a closed limit loop, and
                    // with at least one limit that stores a bounding box or points are chosen.
                    if (ownerLimitsDefinition.SurfaceLimits.Any(l => l.Surface.Value?.IsOuterShell() ?? false) && surfaceObjectConcept.SurfaceObject.HasClosedLimitLoop)
                    {
                        if (ownerLimitsDefinition.SurfaceLimits.Any(l => l.BoundingBox != null || l.BoundingPoints != null))
                        {
                            surfacesWithExpectedBoundingBox.Add(surfaceObjectConcept);
                            // The current surface box is recorded as the expected box. Every
                            // limit's stored box and points are cleared, and limits with a surface
                            // are forced to Equal for the rebuild.
                            surfaceObjectConcept.ExpectedBoundingBox = surfaceObjectConcept.Surface.BoundingBox;
                            foreach (var limit in ownerLimitsDefinition.SurfaceLimits)
                            {
                                limit.BoundingBox = null;
                                limit.BoundingPoints = null;
                                if (limit.Surface.HasValue && surfaceObjectConcept.SurfaceObject.HasClosedLimitLoop)
                                {
                                    limit.Restriction = GeometryRestrictions.Equal;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DeleteExpectedBoundingBoxOnSurfaceObjects(List<SurfaceObjectConcept> surfacesWithExpectedBoundingBox)
        {
            foreach (var surfaceObjectConcept in surfacesWithExpectedBoundingBox)
            {
                surfaceObjectConcept.ExpectedBoundingBox = null;
                var ownerLimitsDefinition = surfaceObjectConcept.Definition as OwnerLimitsSurfaceObjectDefinition;
                if (ownerLimitsDefinition != null)
                {
                    foreach (var limit in ownerLimitsDefinition.SurfaceLimits)
                    {
                        // Only limits with exactly one intersection curve of two or more points
                        // get new bounding points, from its first and last points. Other limits
                        // stay without stored bounds.
                        if (limit.SurfaceLimit?.IntersectionCurves.Count == 1)
                        {
                            var c = limit.SurfaceLimit.IntersectionCurves.First();
                            if (c != null && c.CurvePoints.Count > 1)
                            {
                                limit.BoundingPoints = new GALDALOR.Commons.SurfaceGeometry.Model.BoundingPoints(c.CurvePoints.First().Point3D, c.CurvePoints.Last().Point3D);
                            }
                        }
                    }
                }
            }
        }

        private bool CheckPortStarboard(HashSet<SurfaceConceptBase> currentHullSurfaces, GeometryPartConceptModel resource)
        {
            // The old hull and the whole resource must lie on the same side. Port-only against
            // both sides, for example, is refused with a warning.
            var symmetryCurrent = GetSymmetryOfHull(currentHullSurfaces);
            var symmetryNew = GetSymmetryOfHull(resource.Surfaces);
            if (symmetryCurrent != symmetryNew)
            {
                LogService.Warning(Constants.LogServiceModellingCategory,
                    "Cannot update hull form. The following operations are supported:\n" +
                    "- Old hull port side and new hull port side\n" +
                    "- Old hull on both sides and new hull on both sides. Mirrored hull forms not allowed.");
                return false;
            }

            if (symmetryCurrent == EnumSymmetry.PandS)
            {
                // To adjust all panels at the same time, especially the plate side panels, we need a rather big code implementation.
                // It is not worth it before we need it.
                if (currentHullSurfaces.Select(s => s.GetScantlingsPanel()).Where(p => p != null).ToArray().Length > 1)
                {
                    LogService.Warning(Constants.LogServiceModellingCategory,
                        "Cannot update hull form. Separate panels on port and starboard is not supported.");
                    return false;
                }
            }

            return true;
        }

        private EnumSymmetry GetSymmetryOfHull(IEnumerable<SurfaceConceptBase> surfaces)
        {
            BoundingBox boundingBox = surfaces.GetBoundingBox();
            // The tolerance is one fiftieth of the Y span. Example: Y from -0.1 to 20 gives 0.402;
            // since -0.1 > -0.402 the result is P. Y from -20 to 20 gives 0.8 and the result is
            // PandS.
            var tolerance = Math.Abs(boundingBox.MaxPoint.Y - boundingBox.MinPoint.Y) / 50.0;
            if (boundingBox.MinPoint.Y > -tolerance)
            {
                return EnumSymmetry.P;
            }
            if (boundingBox.MaxPoint.Y < tolerance)
            {
                return EnumSymmetry.S;
            }
            return EnumSymmetry.PandS;
        }

        public void ReplaceOuterShellUsingWizard(Global3DModelSurfaceWizardInput wizardInput)
        {
            // Any other wizard input is ignored.
            if (!(wizardInput is Global3DModelOuterShellInput outerShellInput))
            {
                return;
            }

            outerShellInput.ReplaceHullForm = true;
            var part = CreateDummyPartForOuterShell(wizardInput);
            // The wizard's script string becomes the undo step text in place of the default call.
            this.ReplaceOuterShellUsingResources(part, outerShellInput.GetScriptString());
        }

        private GeometryPartConceptModel CreateDummyPartForOuterShell(Global3DModelSurfaceWizardInput wizardInput)
        {
            using (new InitializationScope(true, false))//to stop concept initialization and avoid adding part to the workspace
            {
                // Use a GeometryPartConcept instead of this, as we don't need the scantlings
                // and it is easier to handle surfaces from two different parts as the same part name is used
                var part = new GeometryPartConcept();

                // Set the part in the wizardInput and call CreateSurfaceObjectsIn3DModelCommand
                wizardInput.Part = part;
                // The wizard input keeps a reference to the dummy part after this returns.
                CreateSurfaceObjectsIn3DModelCommand.Create(wizardInput);
                return part;
            }
        }

        private SurfaceConceptBase GetTheOneHullSurface(HashSet<SurfaceConceptBase> surfacesToIgnore)
        {
            var outerShellSurfaces = Surfaces.Where(s => s.IsOuterShell() && !surfacesToIgnore.Contains(s)).ToList();
            // Choice order: one remaining outer shell surface, then one existing combined surface,
            // then a new combined surface named "HULL". Example: a copied port half and starboard
            // half, neither combined, give a new combined HULL made of both.
            if (outerShellSurfaces.Count == 1)
            {
                return outerShellSurfaces[0];
            }

            // Try to use existing combined
            var combinedSurfaces = outerShellSurfaces.Where(s => !surfacesToIgnore.Contains(s) && s.IsCombined()).ToArray();
            if (combinedSurfaces.Length == 1)
            {
                return combinedSurfaces.First();
            }

            // create new combined
            return CreateCombinedSurfaceCommand.Create(this, "HULL", outerShellSurfaces.Where(s => !s.IsCombined()).ToList(), false);
        }

        protected void UpdateScantlingsAfterHullFormChange(HashSet<SurfaceConceptBase> oldHullSurfaces, SurfaceConceptBase newHull)
        {
            // Curve paths are handled first. UV snap references are then renamed from old hull
            // names to the new hull's name, and topologies are rebuilt last so they see both
            // changes.
            UpdateCurvePathScantlingsAfterHullFormChange(newHull);

            HashSet<string> oldNames = new HashSet<string>(oldHullSurfaces.Select(s => s.ScriptableName));
            foreach (var scantlingsPanel in GetPanels())
            {
                foreach (var scantlingsObject in scantlingsPanel.GetAllValidScantlingsObjectsWithPath())
                {
                    var generalUvPath = scantlingsObject.Path as GeneralUVPath;
                    if (generalUvPath != null)
                    {
                        foreach (var node in generalUvPath.GeneralPanel.UVNodes)
                        {
                            if (oldNames.Contains(node.SnapPanelU))
                                node.SnapPanelU = newHull.ScriptableName;

                            if (oldNames.Contains(node.SnapPanelV))
                                node.SnapPanelV = newHull.ScriptableName;
                        }
                    }
                }
            }

            BuildTopologiesOnDeserialized();
        }

        private void UpdateCurvePathScantlingsAfterHullFormChange(SurfaceConceptBase newHull)
        {
            // By now UpdateHullReferences has connected the outer shell panel to the new hull, so
            // this returns that panel.
            Panel panelForNewHull = newHull.GetScantlingsPanel();
            // There should be no dependencies from scantlings
            //-> no need to update final topology as we cannot get any results back from this.
            Panel dummyPanel = CreateDummyPanel(newHull);

            foreach (var scantlingsObject in panelForNewHull.GetAllValidScantlingsObjectsWithPath())
            {
                var curvePath = scantlingsObject.Path as CurvePath;
                if (curvePath != null)
                {
                    // Each curve path is passed with a zero translation vector, using the dummy
                    // panel on the new hull as target.
                    CopyTranslateHelper.Translate(panelForNewHull, curvePath, new Vector3D(0, 0, 0), dummyPanel, true);
                }
            }
        }


        private Panel CreateDummyPanel(SurfaceConceptBase surface)
        {
            using (new InitializationScope(true, false))//to stop concept initialization and avoid adding panel to the workspace
            {
                // Longitudinal strakes are set, and its topology below is built without stiffener
                // spans.
                var panel = new Panel() { PlateStrakeDirection = EnumStrakeDirection.Longitudinal };

                // Cache and reset scantlings panel to avoid affecting the existing panel
                var oldScantlingsPanel = surface.ScantlingsPanel;
                // ConnectToSurfaceConcept is followed by restoring the surface's previous panel
                // reference, so the surface keeps its real panel.
                panel.ConnectToSurfaceConcept(surface, false);
                surface.ScantlingsPanel = oldScantlingsPanel;

                panel.BuildTopology(new BuildTopologyOptions() { CreateStiffenerSpans = false });

                return panel;
            }
        }

        #region Single Skin Girder Wizard

        public override void CreateGirderCopy(ISingleSkinGirderWizardProperties girderProperties, List<SurfaceConceptBase> girderSurfaces, CopyTranslateGeometryInput input, ICopyMappings copyMap, bool copyScantlings)
        {
            // All girder copying is left to the helper with the arguments unchanged.
            CreateSingleSkinGirderHelper.CreateSingleSkinGirder(girderProperties, girderSurfaces, input, copyMap, copyScantlings);
        }

        /// <summary>
        /// Copies a cross-section panel into this part as a 3D panel running from <paramref name="from"/> to <paramref name="to"/>:
        /// its aft and forward general panels are moved to the two extents.
        /// </summary>
        public GeneralPanel3D CreateExtrudedCopy(GeneralPanel3DBase panel, LengthParameter from, LengthParameter to)
        {
            // Only the first and last general panels get new location expressions; any general
            // panels in between keep the copied ones.
            var copy = CreateGeneralPanel(panel.Name);
            copy.Name = panel.Name;
            copy.CopyFrom(panel);
            copy.GeneralPanels.First().LocationPlaneValueExpression = from.Expression;
            copy.GeneralPanels.Last().LocationPlaneValueExpression = to.Expression;
            return copy;
        }

        protected override void RecreateGirder(WebAndFlangeToCopy webAndFlangePair, IPanel oldOuterShell)
        {
            // A fresh translation input is used, and the old outer shell is passed as Panel; a
            // non-Panel becomes null.
            var input = new CopyTranslateGeometryAlongVectorInput();
            CreateSingleSkinGirderHelper.UpdateSingleSkinGirderAfterReplacingOuterShell(webAndFlangePair, input, oldOuterShell as Panel, null, true);
        }
        #endregion

        private string _userNotes = null;

        public string UserNotes
        {
            get
            {
                return _userNotes;
            }

            set
            {
                // Assigning the same text does nothing. A real change stamps properties as
                // modified, so HasChanged becomes true after editing notes.
                if (_userNotes == value)
                {
                    return;
                }

                _userNotes = value;

                ModelState.StructurePropertiesModified = DateTime.Now;
            }
        }

        /// <summary>
        /// Set by Get3DGraphics, read by Update3DGraphics, and cleared by DestroyGraphicModel.
        /// </summary>
        [XmlIgnore]
        public Model GraphicModel { get; protected set; }

        private bool _hasBeenInitialized;
        public bool HasBeenInitialized
        {
            get { return _hasBeenInitialized; }
            set { _hasBeenInitialized = value; }
        }

        /// <summary>
        /// Get the 3D graphics model of a concept.
        /// </summary>
        /// <param name="factory">The graphics factory</param>
        /// <param name="viewCases">View cases</param>
        /// <returns>The created graphics model</returns>
        public Model Get3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases)
        {
            // Model of the concept
            var gScantlingsPart = new GScantlingsPart(factory);

            // Sets a shared default color before the geometry graphics are built, so it also
            // affects geometry graphics created later elsewhere.
            GeometryHelper.DefaultColor = Colors.LightSteelBlue;

            Get3DGraphicsGeometry(gScantlingsPart, target, factory, viewCases);

            // Scantlings graphics are added after the geometry graphics, and the color code
            // handler is created once both are in place.
            gScantlingsPart.AddScantlings(GraphicsHelper.CreateStructuralGraphics(target, factory, this, viewCases));
            gScantlingsPart.ColorCodeHandler = GraphicsHelper.CreateStructuralGraphicsColorCodeHandler(gScantlingsPart);

            // Save the instance variable for future uses.
            this.GraphicModel = gScantlingsPart;

            // Return the model.
            return GraphicModel;
        }

        /// <summary>
        /// Update the 3D graphics model of a concept.
        /// </summary>
        /// <param name="factory">The graphics factory</param>
        /// <param name="viewCases">View cases</param>
        /// <param name="viewCaseValue">Current value active in view case</param>
        /// <returns>A list of all graphics model. The first one is the main model, the rest is result models created from active view case.</returns>
        public override List<Model> Update3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases, int viewCaseValue)
        {
            // Without a model from Get3DGraphics, for example after DestroyGraphicModel, an empty
            // list is returned and nothing is updated.
            var gScantlingsPart = GraphicModel as GScantlingsPart;

            if (gScantlingsPart == null)
                return new List<Model>();

            List<Model> scantlingsModels = new List<Model>();

            // Geometry and scantlings updates both append to the same list, which is returned to
            // the caller.
            Update3DGraphicsGeometry(gScantlingsPart, target, factory, viewCases, viewCaseValue, scantlingsModels);
            GraphicsHelper.UpdateStructuralGraphics(gScantlingsPart.ScantlingsModel, target, factory, this, viewCases, scantlingsModels);

            return scantlingsModels;
        }

        public GALDALOR.Commons.Plugin.Interfaces.IBoundingBox GetBoundingBox()
        {
            return BoundingBox;
        }

        public ICollection<IGeometryPart> GetGeometryParts()
        {
            // The part serves as its own single geometry part and single structural part.
            return new List<IGeometryPart>() { this };
        }

        public ICollection<IStructuralPart> GetStructuralParts()
        {
            return new List<IStructuralPart>() { this };
        }

        public override void DestroyGraphicModel()
        {
            // Primitives are taken out of the data flow before the model is dropped.
            // Update3DGraphics then returns empty lists until Get3DGraphics runs again.
            GeometryHelper.UnRegisterPrimitivesFromDataFlow(GraphicModel);
            GraphicModel = null;
        }

        public void AddViewCases(ICollection<IViewCase> viewCases)
        {
            //Adds reference to geometry viewcases
            GeometryViewCaseHelper.AddGeometryViewCasesIfNotExisting(viewCases);
            GraphicsHelper.AddScantlingsViewCases(viewCases);
            //Also add View cases to Compartment 
            GeometryViewCaseHelper.AddCompartmentViewCasesIfNotExisting(viewCases);
            // Geometry, scantlings and compartment view cases are always added; result and
            // import-result view cases only when such results exist.
            if (AreResultsAvailable())
            {
                GraphicsHelper.AddResultViewCases(viewCases);
            }

            if (AreImportResultsAvailable())
            {
                GraphicsHelper.AddImportResultViewCases(viewCases);
            }

        }

        public void CreateContextMenu(object contextMenu)
        {
        }

        private string[] _clippingPlaneStrings = null;
        public string[] ClippingPlaneStrings
        {
            get
            {
                return _clippingPlaneStrings;
            }
            set
            {
                // Every assignment stamps LastModified, even with the same array, and no
                // ModelState stamp is made.
                _clippingPlaneStrings = value;
                LastModified = DateTime.Now;
            }
        }

        #region IParameterModel
        void IParametricWorkspaceItem.UpdateFromParameters()
        {
            // The three parametric interface members only forward to the base class.
            base.UpdateFromParameters();
        }

        void IParametricWorkspaceItem.DeParameterize()
        {
            base.DeParameterize();
        }

        void IParametricWorkspaceItem.ReParameterize()
        {
            base.ReParameterize();
        }
        #endregion

        #region Json
        string ISupportJsonFiles.PathForJsonFilesLocalCache
        {
            get
            {
                // Forwards to the part's own property, which OnJsonDeserialized reads as the load
                // folder.
                return this.PathForJsonFilesLocalCache;
            }
            set
            {
                this.PathForJsonFilesLocalCache = value;
            }
        }
        #endregion

        #region Parameterization

        bool IParametricWorkspaceItem.IsInSyncWithParameterValues()
        {
            return base.IsInSyncWithParameterValues();
        }

        #endregion

        #region IWorkspaceItem

        string IWorkspaceItem.ScriptableName
        {
            // Explicit implementation forwarding both get and set to the base ScriptableName.
            get => base.ScriptableName;
            set
            {
                base.ScriptableName = value;
            }
        }

        /// <summary>
        /// The part is set up by its constructor and by Open; the plugin interface's Initialize has nothing to add.
        /// </summary>
        void IWorkspaceItem.Initialize()
        {
        }

        #endregion
    }
}
