/*
 * Builds and starts the application's service container. CreateContainer supplies the adapter,
 * ConfigureServices maps each service interface to a concrete class with the single-instance
 * lifetime option, and RunCore then resolves from those registrations, so registration has to come
 * first. RunCore copies stored preferences into static display and workspace settings, installs a
 * default unit provider, gives the scripting service a converter and extra known types, and hands
 * resolved services and factory objects to static hooks that other code reads without going
 * through the container.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Threading;
using OBBEBEX.One.Graphics.Shared.C3DC;
using GALDALOR.Commons.ComponentModel.Autofac;
using OBBEBEX.One.Graphics;
using GALDALOR.Brix.Scripting;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using QuantityTypes;

namespace GALDALOR.Commons.Plugin.Container
{
	public class Bootstrapper : ServiceContainerBootstrapper
	{
		protected override IContainerAdapter CreateContainer()
		{
			return new ServiceContainerAdapter();
		}

		/// <summary>
		/// With the single-instance option, repeated resolves of one interface yield one shared
		/// object, which matters once RunCore stores resolved services in static properties.
		/// </summary>
		protected override void ConfigureServices()
		{
			Container.RegisterTypeIfMissing<IUndoRedoService, NauticusHullUndoRedoService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IScriptBuilder, JavaScriptBuilder>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IScriptingService, ScriptingService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IScriptableQuantityProvider, ScriptableQuantityProvider>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IJournalService, JournalService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IEventAggregator, EventAggregator>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IProcessService, ProcessService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IPreferencesService, PreferencesService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IApplicationService, WpfApplicationService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IGraphicsFactory, IxrivexGraphicsFactory>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IWorkspaceService, WorkspaceService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IConceptCategorySerializationService, ConceptCategorySerializationService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IPluginService, PluginService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IDataFlowService, DataFlowService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IPluginStorageService, PluginStorageService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IViewModelFactory, ViewModelFactory>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<Sesam.Commons.ApplicationCore.IDispatcherService, DispatcherService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<ICuttingPlanesService, CuttingPlanesService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IDialogService, DialogService>(ServiceLifetimeOption.SingleInstance);
			// The implementation is qualified to pin it to this container's Services namespace;
			// the status bar registration below does the same.
			Container.RegisterTypeIfMissing<IDockDialogService, Commons.Plugin.Container.Services.DockDialogService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IOptionsViewService, OptionsViewService>(ServiceLifetimeOption.SingleInstance);
			Container.RegisterTypeIfMissing<IStatusBarService, Commons.Plugin.Container.Services.StatusBarService>(ServiceLifetimeOption.SingleInstance);
        }

        protected override void RunCore()
		{
            // Each Get takes a key and a default, so without stored values mesh lines and owner
            // surfaces stay hidden, geometry and graphics are not saved, the shared-topology
            // tessellator is used and both accuracies are 0.5.
            IPreferencesService preferencesService = Container.Resolve<IPreferencesService>();
			DisplayOptions.ShowGraphicsMeshLines = preferencesService.Get("ShowGraphicsMeshLines", false);
			DisplayOptions.ShowOwnerSurfaces = preferencesService.Get("ShowOwnerSurfaces", false);
            WorkspaceService.SaveGeometryAndGraphics = preferencesService.Get("SaveGeometryAndGraphics", false);
			DisplayOptions.TessellatorType = preferencesService.Get("TessellatorType", TessellatorTypeEnum.SharedTopologyTessellator.GetDescription());
			DisplayOptions.TessellationOverallAccuracy = preferencesService.Get("TessellationOverallAccuracy", 0.5);
			DisplayOptions.TessellationCurvatureAccuracy = preferencesService.Get("TessellationCurvatureAccuracy", 0.5);

            // The provider is built for the invariant culture and knows the Length units.
            // ScriptableQuantityProvider.FindUnit looks units up through UnitProvider.Default, so
            // this assignment has to happen before any script asks for a unit.
            var unitProvider = new UnitProvider(CultureInfo.InvariantCulture);
            unitProvider.RegisterUnits(typeof(Length));
            UnitProvider.Default = unitProvider;

            // The cast with as means the converter and known types are added only when the
            // registered implementation is the concrete ScriptingService; with any other
            // implementation this block is skipped.
            var scriptingService = Container.Resolve<IScriptingService>() as ScriptingService;
            if (scriptingService != null)
            {
                scriptingService.RegisterPreExecutionConverter(FrameExpression.ConvertHashToFr);
                scriptingService.AddKnownType(typeof(LengthParameter));
                scriptingService.AddKnownType(typeof(DynamicArray));
                scriptingService.AddKnownType(typeof(EnumSymmetry));
            }

            // The result is not kept; the call makes the container create the workspace singleton
            // during startup, after SaveGeometryAndGraphics has been set above.
            ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Static Service properties receive the container's shared instances, so code that
            // does not resolve from the container works with the same objects.
            DataFlowService.Service = ServiceContainer.Current.Resolve<IDataFlowService>();
            NauticusHullUndoRedoService.Service = ServiceContainer.Current.Resolve<IUndoRedoService>();
            // Static hooks receive their presentation-layer implementations; each transform class
            // gets its own factory instance.
            V20MessageBox.Implementation = new Nauticus.Commons.PresentationCore.Model.V20MessageBoxImplementation();
            V20TranslateTransform.V20TransformFactory = new Nauticus.Commons.PresentationCore.Model.V20TransformFactory();
            V20RotateTransform.V20TransformFactory = new Nauticus.Commons.PresentationCore.Model.V20TransformFactory();
        }
    }
}
