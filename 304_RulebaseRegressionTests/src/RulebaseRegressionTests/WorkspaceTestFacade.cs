/*
 * Wraps a workspace file so regression tests can run rule calculations on its structural parts.
 * The static RunAndLoadComponents sets an en-US culture, runs the in-process rule calculation
 * bootstrapper, installs static services and loads components. The constructor then points plugin
 * storage at the workspace's folder and resolves the calculation, event and room services from
 * ServiceContainer.Current, asserting each one exists. It opens the workspace and builds a
 * CsisShip from its ship data, frame table and compartments-and-loads data. Tests fetch parts by
 * name, which loads each one and creates its compartments once per name, and they end with Close,
 * which clears the current selection and CategoryChanged subscriptions and closes the workspace
 * service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using NUnit.Framework;
using TestUtilities;

namespace RulebaseRegressionTests
{
    /// <summary>
    /// The facade for testing the rule calculations using a workspace file with a structural part and load calculation setting.
    /// </summary>
    public class WorkspaceTestFacade
    {
        /// <summary>
        /// ScriptableNames of parts already loaded and given compartments. A repeated request for
        /// such a name skips loading and returns the argument unchanged.
        /// </summary>
        private readonly List<string> _initializedStructuralPartNames;
        /// <summary>
        /// Opened once in the constructor; every part lookup and load goes through this instance.
        /// </summary>
        private readonly PluginWorkspace _workspace;

        /// <summary>
        /// A deferred OfType query over the workspace children, so it is re-evaluated on each
        /// enumeration. It is null only if the workspace failed to open, and in that case the
        /// constructor's ShipData assertion fails first.
        /// </summary>
        public IEnumerable<StructuralPartModel> StructuralParts { get; }
        public RuleCalculationsInprocService RuleCalculationsInprocService { get; }
        public IEventAggregator EventAggregator { get; }
        public GlobalGeometryAndRoomsService RoomService { get; }
        public CsisShip CsisShip { get; }

        /// <summary>
        /// The constructor initializes the workspace registry and resolves different services.
        /// </summary>
        /// <param name="workspaceFileFullPath">the path of the workspace file</param>
        public WorkspaceTestFacade(string workspaceFileFullPath)
        {
            // Starts empty, so the first request for any part name always loads it.
            _initializedStructuralPartNames = new List<string>();

            //RuleService should use Database from the Context instead of the Nauticus registry.
            RuleService.LoadFromContext = true;

            // The workspace file must exist; its directory becomes the root for every storage path
            // set below.
            var file = new FileInfo(workspaceFileFullPath);
            Assert.IsTrue(file.Exists, "Workspace files not found.");
            var clientRoot = file.DirectoryName;
            var storage = ServiceContainer.Current.Resolve<IPluginStorageService>() as PluginStorageService;
            Assert.IsNotNull(storage);
            // Chained assignment: the server adapter root and the client adapter root both get the
            // workspace directory. That value is then copied to the storage service's own server
            // and client roots, so all four point at the same folder.
            var serverRoot = storage.ServerAdapter.ServerRoot = storage.ClientAdapter.ClientRoot = clientRoot;
            storage.ServerRoot = storage.ClientRoot = serverRoot;
            // Sets a default only when no vessels directory name is set, so an earlier setting is
            // kept.
            if (string.IsNullOrEmpty(WorkspaceService.VesselsDirectoryName)) WorkspaceService.VesselsDirectoryName = "Vessels";

            // The `as` cast yields null if the registered provider is some other type, and the
            // assertion then fails.
            RuleCalculationsInprocService = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as RuleCalculationsInprocService;
            Assert.IsNotNull(RuleCalculationsInprocService, "RuleCalcultaionsInprocService not found in ServiceContainer.");

            EventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            Assert.IsNotNull(EventAggregator, "IEventAggregator not found in ServiceContainer.");

            RoomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>() as GlobalGeometryAndRoomsService;
            Assert.IsNotNull(RoomService, "GlobalGeometryAndRoomsService not found in ServiceContainer.");

            // Part lookups go through the workspace returned here, while CreateCompartments3DModel
            // and ClearWorkspace use PluginWorkspace.CurrentInstance().
            _workspace = new GlobalScriptMethods().OpenWorkspaceFromFile(workspaceFileFullPath);
            StructuralParts = _workspace?.Children.OfType<StructuralPartModel>();

            // A workspace without ShipData fails here, and so does a null workspace, since the
            // null-conditional turns it into a null result.
            var shipData = _workspace?.Children.OfType<ShipData>().FirstOrDefault();
            Assert.IsNotNull(shipData, "ShipData not found in ServiceContainer.");

            // Dereferences _workspace directly because the ShipData assertion above already ruled
            // out a null workspace.
            var frameTable = _workspace.Children.OfType<FrameTable>().FirstOrDefault();
            Assert.IsNotNull(frameTable, "FrameTable not found in ServiceContainer.");

            var compAndLoads = _workspace.Children.OfType<CompAndLoads>().FirstOrDefault();
            Assert.IsNotNull(compAndLoads, "CompAndLoads not found in ServiceContainer.");
            
            // The ship is created from the vessel id in the ship data, then given ship data, frame
            // table and compartments-and-loads from the first matching workspace children.
            CsisShip = new CsisShip(shipData.CsisShipData.VesselId);
            CsisShip.SetShipData(shipData.CsisShipData);
            CsisShip.SetFrameTable(frameTable.CsisFrameTable);
            CsisShip.SetCompAndLoads(compAndLoads.CsisShip.CompAndLoads);
        }

        /// <summary>
        /// Builds the global compartment model from the current workspace's 3D model. A model that
        /// is not a GeometryPartConceptModel is passed as null by the `as` cast.
        /// </summary>
        public void CreateCompartments3DModel()
        {
            RoomService.CreateCompartmentsGlobalModel(PluginWorkspace.CurrentInstance().Current3DModel as GeometryPartConceptModel, true);
        }

        /// <summary>
        /// The method initializes the Component and loads ActionLibrary in the ServiceContainer
        /// </summary>
        /// <exception cref="AssertionException">if the RuleCalculationInProcService cannot be found after the initialization.</exception>
        public static void RunAndLoadComponents()
        {
            // Fixes the culture for this thread and, through the defaults, for new threads as
            // well, so number and date formatting and parsing do not depend on the machine's
            // locale.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");

            // Set before the bootstrapper runs, so the plugin services start in silent mode.
            PluginServiceConfig.RunSilent = true;

            // After the bootstrapper runs, the data flow service is read from the container into
            // its static slot.
            new RuleCalculationsInprocServiceBootstrapper().Run();
            DataFlowService.Service = ServiceContainer.Current.Resolve<IDataFlowService>();

            // The geometry service is set up only when RunGenericControlTest is null, empty or
            // whitespace.
            if (string.IsNullOrWhiteSpace(PluginServiceConfig.RunGenericControlTest))
            {
                // The service is built directly with argument 1 rather than resolved, stored in
                // the static Service slot, and initialized through that slot.
                var geometryAsyncService = new GeometryAsyncService(1);
                Assert.IsNotNull(geometryAsyncService, "GeometryAsyncService not found in ServiceContainer.");
                GeometryAsyncService.Service = geometryAsyncService;
                GeometryAsyncService.Service.Initialize();
            }

            // Components are loaded last, after the container and static services above are in
            // place.
            ComponentsHelper.LoadComponents();
        }

        /// <summary>
        /// The method initializes cross section part on global model.
        /// </summary>
        /// <param name="xPos">definition of the part</param>
        /// <returns>cross section of the part</returns>
        private StructuralPartModel InitializePartOnGlobalModel(string xPos)
        {
            // Builds a preview cross-section at the given x position and creates its compartments.
            // Unlike InitializePart, nothing is cached, so each call makes a fresh part.
            var crossSection = CrossSectionCommands.PreviewNewCrossSectionCalculationPartOnGlobalModel(xPos);
            RoomService.CreateCompartments(crossSection, true, false);

            return crossSection;
        }

        /// <summary>
        /// The method load the part and creates the compartments according to he 3D model.
        /// </summary>
        /// <param name="part">part definition</param>
        /// <returns>loaded part</returns>
        private StructuralPartModel InitializePart(StructuralPartModel part)
        {
            // Cache hit: the caller gets back the part it passed in, not a reloaded instance.
            if (_initializedStructuralPartNames.Contains(part.ScriptableName)) return part;
            var crossSectionPart = part as CrossSectionPart;
            Assert.IsNotNull(crossSectionPart);

            // Load, assert, create compartments, then record the name, in that order. If loading
            // or an assertion fails, the name is not recorded and a later call tries again.
            var loadedPart = LoadCrossSectionPart(crossSectionPart);
            var crossSection = loadedPart;
            Assert.IsNotNull(crossSection);
            // The loaded part is cast to ICrossSectionPart here; a part that does not implement it
            // throws InvalidCastException.
            RoomService.CreateCompartments((ICrossSectionPart)crossSection, true, false, false);
            _initializedStructuralPartNames.Add(loadedPart.ScriptableName);

            return loadedPart;
        }

        private StructuralPartModel InitializeTBHDPart(StructuralPartModel part)
        {
            // Same caching rule as InitializePart, applied to transverse bulkhead parts.
            if (_initializedStructuralPartNames.Contains(part.ScriptableName)) return part;
            var crossSectionPart = part as TransverseBulkheadPart;
            Assert.IsNotNull(crossSectionPart);

            // Also prepares 2D scantling projections, so the returned part is ready for
            // drawing-based calculations as well as compartments.
            var loadedPart = LoadTBHDPart(crossSectionPart);
            var crossSection = loadedPart;
            Assert.IsNotNull(crossSection);
            RoomService.CreateCompartments((ICrossSectionPart)crossSection, true, false, false);
            _initializedStructuralPartNames.Add(loadedPart.ScriptableName);

            return loadedPart;
        }

        private StructuralPartModel LoadCrossSectionPart(CrossSectionPart part)
        {
            Assert.IsNotNull(this._workspace);
            // After the synchronous load, the last CrossSectionPart child is taken as the loaded
            // concept. The name assertion checks that this last child really is the requested
            // part.
            this._workspace.LoadConceptSync(part, TestUtilities.WorkspaceTestUtilities.ModelLoadedAndDeserializedCallback);
            var loadedConcept = _workspace.Children.OfType<CrossSectionPart>().Last();
            Assert.AreEqual(part.Name, loadedConcept.Name);

            return loadedConcept;
        }

        private StructuralPartModel LoadTBHDPart(TransverseBulkheadPart part)
        {
            Assert.IsNotNull(this._workspace);
            this._workspace.LoadConceptSync(part, TestUtilities.WorkspaceTestUtilities.ModelLoadedAndDeserializedCallback);
            // Same last-child rule as LoadCrossSectionPart, for transverse bulkhead parts.
            var loadedConcept = _workspace.Children.OfType<TransverseBulkheadPart>().Last();
            Assert.AreEqual(part.Name, loadedConcept.Name);
            // The helper selects the loaded bulkhead in the workspace and then prepares its
            // projections. Selection comes first because PrepareProjections is called after
            // SetSelection.
            ScantlingDraw2DHelper _scantlingDraw2DHelper = new ScantlingDraw2DHelper();
            _scantlingDraw2DHelper.SetSelection(_workspace, loadedConcept);
            _scantlingDraw2DHelper.PrepareProjections();

            return loadedConcept;
        }

        /// <summary>
        /// Tries to find the given structural part in the workspace and loads it into CurrentCrossSection.
        /// </summary>
        /// <param name="partName">the specified structural part's name</param>
        /// <param name="calculations">the requested calculation for this structural part.</param>
        /// <returns>the Structural Part</returns>
        /// <exception cref="AssertionException">if the part cannot be found or the CurrentCrossSection is null after initialization.</exception>
        public StructuralPartModel GetStructuralPart(string partName, CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            // Matches on ScriptableName, not Name; if several parts share it, the first one is
            // used.
            var part = StructuralParts.FirstOrDefault(c => c.ScriptableName == partName);
            Assert.IsNotNull(part, "StructuralPart " + partName + " not found in workspace.");
            // A global-model part is not loaded itself. Instead, exactly one calculation must be
            // given and its XPos positions a new cross-section; passing two calculations, for
            // example, fails this assertion.
            if (part.IsGlobalModel)
            {
                Assert.AreEqual(1, calculations.Length, "Calculations on 3D model");
                return InitializePartOnGlobalModel(calculations[0].XPos);
            }
            // Non-global parts go through the cached load path, which requires a CrossSectionPart.
            return InitializePart(part);
        }

        /// <summary>
        /// Tries to find the given Trv Bhd part in the workspace and loads it into CurrentCrossSection.
        /// </summary>
        /// <param name="partName">the specified structural part's name</param>
        /// <returns>the Structural Part</returns>
        /// <exception cref="AssertionException">if the part cannot be found or the CurrentCrossSection is null after initialization.</exception>
        public StructuralPartModel GetTrvBhdPart(string partName)
        {
            // There is no global-model branch here; a part that is not a TransverseBulkheadPart
            // fails the assertion in InitializeTBHDPart.
            var part = StructuralParts.FirstOrDefault(c => c.ScriptableName == partName);
            Assert.IsNotNull(part, "StructuralPart " + partName + " not found in workspace.");
            return InitializeTBHDPart(part);
        }

        /// <summary>
        /// Tries to find and return the ShipData in the workspace.
        /// </summary>
        /// <returns>The ShipData if found, otherwise null.</returns>
        public ShipData GetShipData() => _workspace?.Children.OfType<ShipData>().FirstOrDefault();
        
        /// <summary>
        /// Tries to find and return the GirdersAndBulkheads in the workspace.
        /// </summary>
        /// <returns>The GirdersAndBulkheads if found, otherwise null.</returns>
        public GirdersAndBulkheads GetGirdersAndBulkheads() => _workspace?.Children.OfType<GirdersAndBulkheads>().FirstOrDefault();

        /// <summary>
        /// This method perform additional tests, depending on the VesselId and partName.
        /// </summary>
        /// <param name="part">the structural part to test</param>
        /// <param name="vesselID">the vessel id of the vessel that contains the structural part.</param>
        /// <param name="partName">the specified structural part's name</param>
        public void TestStructuralPart(StructuralPartModel part, string vesselID, string partName)
        {
            // Only this exact vessel id and part name pair triggers extra checks; any other pair
            // returns without asserting anything.
            if (vesselID == "D30418_RV5" && partName == "Scantlings4")
                TestCrossSectionModelID30418(part);
        }

        private void TestCrossSectionModelID30418(StructuralPartModel part)
        {
            // Expects one structural object with nine panels. The last panel's plate and stiffener
            // geometry both start with an in-between-decks zone surface.
            Assert.AreEqual(1, part.StructuralObjects.Count);
            Assert.AreEqual(9, part.StructuralObjects[0].Panels.Count);
            Assert.AreEqual(EnumSurfaceFunctionType.InBetweenDecksZone, part.StructuralObjects[0].Panels.Last().PlateTopology.GeometryPart.Surfaces[0].FunctionType);
            Assert.AreEqual(EnumSurfaceFunctionType.InBetweenDecksZone, part.StructuralObjects[0].Panels.Last().StiffenerTopology.GeometryPart.Surfaces[0].FunctionType);

            // panel 1, all longitudinal
            var panel = part.StructuralObjects[0].Panels[0];
            // The first three panels all have an outside vector with Y equal to 1 on the first
            // stiffener surface. Their stiffeners must all be on the outside side.
            Assert.AreEqual(1, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.Y);
            var stiffeners = panel.GetAllStiffeners();
            Assert.AreEqual(2, stiffeners.Count);
            foreach (var stiffener in stiffeners)
            {
                Assert.AreEqual(StiffenerType.Longitudinal, stiffener.Type);
                Assert.AreEqual(PanelSides.Outside, stiffener.PanelSideValue);
            }

            // panel 2, all longitudinal
            panel = part.StructuralObjects[0].Panels[1];
            Assert.AreEqual(1, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.Y);
            stiffeners = panel.GetAllStiffeners();
            Assert.AreEqual(2, stiffeners.Count);
            foreach (var stiffener in stiffeners)
            {
                Assert.AreEqual(StiffenerType.Longitudinal, stiffener.Type);
                Assert.AreEqual(PanelSides.Outside, stiffener.PanelSideValue);
            }

            // panel 3, girders
            panel = part.StructuralObjects[0].Panels[2];
            Assert.AreEqual(1, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.Y);
            // The third panel must have exactly one stiffener group, and every stiffener in it
            // must be an outside girder.
            Assert.AreEqual(1, panel.StiffenerGroups.Count);
            foreach (var stiffener in panel.StiffenerGroups[0].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Outside, stiffener.PanelSideValue);
            }

            // panel 4
            panel = part.StructuralObjects[0].Panels[3];
            // The fourth panel's outside vector must be exactly (0, 1, -1).
            Assert.AreEqual(0, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.X);
            Assert.AreEqual(1, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.Y);
            Assert.AreEqual(-1, panel.StiffenerTopology.GeometryPart.Surfaces[0].Outside.Z);
            // The fourth panel has four longitudinal stiffeners, all on the inside. Its girder
            // groups 4 to 8 then alternate sides: 4 is outside, 5 to 7 are inside, and 8 is
            // outside. Indexing group 8 requires at least nine stiffener groups.
            stiffeners = panel.LongitudinalStiffeners;
            Assert.AreEqual(4, stiffeners.Count);
            foreach (var stiffener in stiffeners)
            {
                Assert.AreEqual(PanelSides.Inside, stiffener.PanelSideValue);
            }
            foreach (var stiffener in panel.StiffenerGroups[4].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Outside, stiffener.PanelSideValue);
            }
            foreach (var stiffener in panel.StiffenerGroups[5].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Inside, stiffener.PanelSideValue);
            }
            foreach (var stiffener in panel.StiffenerGroups[6].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Inside, stiffener.PanelSideValue);
            }
            foreach (var stiffener in panel.StiffenerGroups[7].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Inside, stiffener.PanelSideValue);
            }
            foreach (var stiffener in panel.StiffenerGroups[8].Stiffeners)
            {
                Assert.AreEqual(StiffenerType.Girder, stiffener.Type);
                Assert.AreEqual(PanelSides.Outside, stiffener.PanelSideValue);
            }
        }

        /// <summary>
        /// This method resets the ServiceContainer.
        /// </summary>
        public void Close()
        {
            // Clears the selection and subscriptions before closing the workspace service;
            // temporary files are kept.
            ClearWorkspace();
            (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.CloseWithoutDeleteTemporaryFiles();
        }

        /// <summary>
        /// This method clear the current workspace and the subscripted events.
        /// </summary>
        [SuppressMessage("ReSharper", "SuspiciousTypeConversion.Global")]
        private static void ClearWorkspace()
        {
            // Works on the current workspace instance rather than _workspace, which is why the
            // method can be static.
            var currentWorkspace = PluginWorkspace.CurrentInstance();
            Assert.IsNotNull(currentWorkspace, "currentWorkspace != null");
            currentWorkspace.SelectionContext.Clear();

            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Copies the subscriptions into a list first, so unsubscribing inside the loop does
            // not change the sequence being enumerated.
            foreach (var subscription in eventAggregator.GetSubscriptions<CategoryChanged>().ToList())
            {
                eventAggregator.Unsubscribe(subscription);
            }
        }
    }
}
