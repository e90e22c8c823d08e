/*
 * Sets up the application's service container and then starts the services held in it.
 * CreateContainer supplies an Autofac-backed adapter. ConfigureServices maps each service
 * interface to its implementation and copies three menu flags into static settings. RunCore
 * resolves services from the container to apply stored preferences, install the default unit
 * provider and extend scripting. It then initializes the geometry services, publishes instances
 * through static Service properties and subscribes to data-flow completion. Because RunCore
 * resolves interfaces that ConfigureServices maps, those mappings must already exist when RunCore
 * runs.
 */
using GALDALOR.Brix.Scripting;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Hull.ApplicationMenu;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Shared.C3DC;
using QuantityTypes;
using System;
using System.Globalization;


namespace GALDALOR.Commons.Plugin.Container
{
    /// <summary>
    /// Bootstrapper that overrides the container factory, the service mappings and the startup
    /// steps of ServiceContainerBootstrapper.
    /// </summary>
    public class BootstrapperApp : ServiceContainerBootstrapper
    {
        /// <summary>
        /// Each call creates a new Autofac adapter; no instance is cached here.
        /// </summary>
        protected override IContainerAdapter CreateContainer()
        {
            return new Commons.ComponentModel.Autofac.ServiceContainerAdapter();
        }

        /// <summary>
        /// Interface-to-implementation mappings are declared here, and most services are not
        /// created yet.
        /// </summary>
        protected override void ConfigureServices()
        {
            Container.RegisterTypeIfMissing<IUndoRedoService, Commons.Plugin.Service.NauticusHullUndoRedoService>();
            Container.RegisterTypeIfMissing<IScriptBuilder, JavaScriptBuilder>();
            Container.RegisterTypeIfMissing<IScriptingService, ScriptingService>();
            Container.RegisterTypeIfMissing<IScriptableQuantityProvider, ScriptableQuantityProvider>();
            Container.RegisterTypeIfMissing<IJournalService, JournalService>();
            Container.RegisterTypeIfMissing<IEventAggregator, EventAggregator>();
            Container.RegisterTypeIfMissing<IProcessService, ProcessService>();
            Container.RegisterTypeIfMissing<IPreferencesService, PreferencesService>();
            Container.RegisterTypeIfMissing<IApplicationService, WpfApplicationService>();
            Container.RegisterTypeIfMissing<IGraphicsFactory, IxrivexGraphicsFactory>();
            Container.RegisterTypeIfMissing<IWorkspaceService, WorkspaceService>();
            Container.RegisterTypeIfMissing<IConceptCategorySerializationService, ConceptCategorySerializationService>();

            Container.RegisterTypeIfMissing<IPluginService, PluginService>();
            Container.RegisterTypeIfMissing<IDataFlowService, DataFlowService>();
            Container.RegisterTypeIfMissing<IPluginStorageService, PluginStorageService>();

            // The three flags are copied once at this point, so a later change to
            // ApplicationMenuPlugin does not reach PluginStorageService or PluginServiceConfig
            // through this code.
            PluginStorageService.IsMultiUserEnabled = ApplicationMenuPlugin.IsMultiUserEnabled;
            PluginServiceConfig.ShowOutputWindow = ApplicationMenuPlugin.ShowOutputWindow;
            PluginServiceConfig.ShowScriptingWindow = ApplicationMenuPlugin.ShowScriptingWindow;

            Container.RegisterTypeIfMissing<IViewModelFactory, ViewModelFactory>();
            Container.RegisterTypeIfMissing<IDispatcherService, DispatcherService>();
            Container.RegisterTypeIfMissing<ICuttingPlanesService, CuttingPlanesService>();
            Container.RegisterTypeIfMissing<IDialogService, DialogService>();
            Container.RegisterTypeIfMissing<IDockDialogService, DockDialogService>();
            Container.RegisterTypeIfMissing<IOptionsViewService, OptionsViewService>();
            // Rule calculations are registered through their own helper rather than one mapping.
            // RunCore pairs this with RuleCalculationsInprocService.AddToScripting.
            RuleCalculationsInprocService.RegisterIn(Container);
            Container.RegisterTypeIfMissing<IGeometryAsyncService, GeometryAsyncService>();
            Container.RegisterTypeIfMissing<IGlobalGeometryAndRoomsService, GlobalGeometryAndRoomsService>();
            Container.RegisterTypeIfMissing<ISelectionAndVisibilityFiltersService, SelectionAndVisibilityFiltersService>();
            Container.RegisterTypeIfMissing<IStatusBarService, StatusBarService>();
        }

        protected override void RunCore()
        {
            IPreferencesService prefService = Container.Resolve<IPreferencesService>();
            // False is passed as the fallback value for each of these three display and save
            // preferences.
            DisplayOptions.ShowGraphicsMeshLines = prefService.Get("ShowGraphicsMeshLines", false);
            WorkspaceService.SaveGeometryAndGraphics = prefService.Get("SaveGeometryAndGraphics", false);
            DisplayOptions.ShowOwnerSurfaces = prefService.Get("ShowOwnerSurfaces", false);
            ResultsLegendsSettingsViewModel.SynchronizeSettings2d3d();

            // The provider is built with invariant culture and gets its units registered before it
            // becomes UnitProvider.Default. Code that reads the default therefore receives a
            // provider that already has its units.
            UnitProvider unitProvider = new(CultureInfo.InvariantCulture);
            UnitProviderExtensions.RegisterUnits(unitProvider, typeof(Length));
            UnitProvider.Default = unitProvider;

            // Insert the ScriptingService
            ScriptingService scriptingService = Container.Resolve<IScriptingService>() as ScriptingService;
            if (scriptingService != null)
            {
                scriptingService.RegisterPreExecutionConverter(FrameExpression.ConvertHashToFr);
                scriptingService.AddGlobalObject(new GlobalScriptMethods());
                scriptingService.AddKnownType(typeof(LengthParameter));
                scriptingService.AddKnownType(typeof(DynamicArray));
                scriptingService.AddKnownType(typeof(EnumSymmetry));
                RuleCalculationsInprocService.AddToScripting(scriptingService);

            }

            // Instantiated singletons
            ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Initialize runs before the instance is placed in the static Service property. If the
            // cast fails, the static property is left unassigned by this method.
            GeometryAsyncService geometryAsyncService = ServiceContainer.Current.Resolve<IGeometryAsyncService>() as GeometryAsyncService;
            if (geometryAsyncService != null)
            {
                geometryAsyncService.Initialize();
                GeometryAsyncService.Service = geometryAsyncService;
            }

            // Same pattern as the geometry service: the instance is initialized first and
            // published second, and this is skipped when the resolved type differs.
            GlobalGeometryAndRoomsService globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>() as GlobalGeometryAndRoomsService;
            if (globalGeometryAndRoomsService != null)
            {
                globalGeometryAndRoomsService.Initialize();
                GlobalGeometryAndRoomsService.Service = globalGeometryAndRoomsService;
            }

            DataFlowService.Service = ServiceContainer.Current.Resolve<IDataFlowService>();
            if (DataFlowService.Service is not null)
            {
                // Removing the handler before adding it keeps a repeated RunCore from attaching it
                // twice. This works because a static method handler compares equal across both
                // statements.
                DataFlowService.Service.DataFlowUpdateFinished -= OnDataFlowUpdateFinished;
                DataFlowService.Service.DataFlowUpdateFinished += OnDataFlowUpdateFinished;
            }

            // These statics hand resolved or newly created implementations to code that reaches
            // them through static members rather than the container.
            NauticusHullUndoRedoService.Service = ServiceContainer.Current.Resolve<IUndoRedoService>();
            V20MessageBox.Implementation = new Nauticus.Commons.PresentationCore.Model.V20MessageBoxImplementation();
            // Translate and rotate transforms each receive a separate V20TransformFactory
            // instance.
            V20TranslateTransform.V20TransformFactory = new Nauticus.Commons.PresentationCore.Model.V20TransformFactory();
            V20RotateTransform.V20TransformFactory = new Nauticus.Commons.PresentationCore.Model.V20TransformFactory();

            // Both storage roots are set to empty strings as the last startup step, after the
            // multi-user flag was copied in ConfigureServices.
            var pluginStorage = ServiceContainer.Current.Resolve<IPluginStorageService>();
            pluginStorage.ServerRoot = string.Empty;
            pluginStorage.ClientRoot = string.Empty;
        }

        /// <summary>
        /// Runs after every data-flow update and ignores sender and arguments. It only passes the
        /// work of adding the update's messages to the workspace on to DataFlowUpdateHelper.
        /// </summary>
        private static void OnDataFlowUpdateFinished(object? sender, EventArgs eventArgs)
        {
            DataFlowUpdateHelper.AddDataFlowMessagesToWorkspace();
        }
    }
}
