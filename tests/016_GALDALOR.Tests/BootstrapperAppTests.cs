/*
 * Runs the real BootstrapperApp start-up with a container adapter that records every conditional
 * registration. The test then checks the full set of registered services, and that each non-WPF
 * one resolves to its registered type as a single instance. TestBootstrapper swaps in the Recorder
 * through CreateContainer and empties RunCore. Recorder writes each RegisterTypeIfMissing pair
 * into the dictionary that Start returns, passes everything else straight to the real adapter, and
 * holds back the WPF services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container;
using Xunit;

namespace GALDALOR.Nauticus.Hull.Tests
{
    /// <summary>
    /// The program's start as App runs it before it shows the main window: BootstrapperApp registers the services in its
    /// Autofac container. Mono has no WPF, so the services whose classes hold WPF objects are recorded but not given to the
    /// container: the application service (the WPF Application), the status bar (the main docking view), the docking
    /// dialogs (the dock site), and the rule calculation service, whose constructor requires the docking dialogs. RunCore
    /// does not run: its colour-coding settings (a WPF Color) need PresentationCore.
    /// </summary>
    [Collection("Program")]
    public class BootstrapperAppTests
    {
        /// <summary>
        /// Shared by the test's assertions and by Recorder, so this one list decides both which
        /// services are held back from the container and which ones the resolve loop skips.
        /// </summary>
        private static readonly string[] WpfServices =
        {
            "GALDALOR.Sesam.Commons.ApplicationCore.IApplicationService", "GALDALOR.Commons.Plugin.Interfaces.IStatusBarService",
            "GALDALOR.Commons.Plugin.Container.Services.IDockDialogService", "GALDALOR.Commons.Plugin.Interfaces.IRunAnalysesCommandProvider",
        };

        /// <summary>
        /// Every other service the start-up must register; together with WpfServices it must equal
        /// the recorded keys exactly, so adding or removing a registration needs a matching entry
        /// here.
        /// </summary>
        private static readonly string[] Services =
        {
            "GALDALOR.Commons.ModelCore.IUndoRedoService", "GALDALOR.Commons.ModelCore.IScriptBuilder",
            "GALDALOR.Commons.ModelCore.IScriptingService", "GALDALOR.Brix.Scripting.IScriptableQuantityProvider",
            "GALDALOR.Commons.ModelCore.IJournalService", "GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator",
            "GALDALOR.Sesam.Commons.ApplicationCore.IProcessService", "GALDALOR.Sesam.Commons.ApplicationCore.IPreferencesService",
            "OBBEBEX.One.Graphics.IGraphicsFactory", "GALDALOR.Commons.Plugin.Service.IWorkspaceService",
            "GALDALOR.Commons.Plugin.Service.IConceptCategorySerializationService", "GALDALOR.Commons.Plugin.Interfaces.IPluginService",
            "GALDALOR.Commons.DataFlow.IDataFlowService", "GALDALOR.Commons.Plugin.Storage.Interfaces.IPluginStorageService",
            "GALDALOR.Commons.Plugin.Service.IViewModelFactory", "GALDALOR.Sesam.Commons.ApplicationCore.IDispatcherService",
            "GALDALOR.Commons.Plugin.Service.ICuttingPlanesService", "GALDALOR.Nauticus.Commons.PresentationCore.IDialogService",
            "GALDALOR.Commons.Plugin.Service.IOptionsViewService", "GALDALOR.Commons.Plugin.Interfaces.IGeometryAsyncService",
            "GALDALOR.Commons.Plugin.Interfaces.IGlobalGeometryAndRoomsService",
            "GALDALOR.Commons.SurfaceGeometry.Services.ISelectionAndVisibilityFiltersService",
        };

        [Fact]
        public void Start_RegistersEachServiceAndResolvesTheOnesWithoutWpf()
        {
            // Start returns the interface-to-implementation map gathered during Run.
            var registered = TestBootstrapper.Start();

            // Both sides are sorted, so only the set of names matters, not the registration order;
            // a missing or extra registration fails here.
            Assert.Equal(Services.Concat(WpfServices).OrderBy(s => s), registered.Keys.Select(t => t.FullName).OrderBy(s => s));
            // The global container after Run; the Collection attribute keeps the tests that share
            // it from running in parallel.
            var container = ServiceContainer.Current;
            // one instance of each for the whole program
            foreach (var service in registered.Where(r => !WpfServices.Contains(r.Key.FullName)))
            {
                // IsType requires exactly the recorded implementation type, not a subclass.
                Assert.IsType(service.Value, container.Resolve(service.Key));
                Assert.Same(container.Resolve(service.Key), container.Resolve(service.Key));
            }
        }

        private class TestBootstrapper : BootstrapperApp
        {
            /// <summary>
            /// Filled by Recorder during Run; only RegisterTypeIfMissing&lt;TInterface,
            /// TImplementation&gt; adds to it, and a repeated interface keeps the last
            /// implementation.
            /// </summary>
            private readonly Dictionary<Type, Type> registered = new Dictionary<Type, Type>();

            public static Dictionary<Type, Type> Start()
            {
                var bootstrapper = new TestBootstrapper();
                // Runs the unmodified start-up; only the two overrides below differ from the base
                // behaviour.
                bootstrapper.Run();
                return bootstrapper.registered;
            }

            protected override IContainerAdapter CreateContainer()
            {
                // Wraps the container the base class would have used and shares this instance's
                // dictionary with the Recorder.
                return new Recorder((IContainerAdapter)base.CreateContainer(), registered);
            }

            /// <summary>
            /// An empty override, so the base RunCore is never called.
            /// </summary>
            protected override void RunCore()
            {
            }
        }

        /// <summary>
        /// A decorator over the real adapter: it records one registration form and forwards every
        /// member unchanged.
        /// </summary>
        private class Recorder : IContainerAdapter
        {
            private readonly IContainerAdapter inner;
            private readonly Dictionary<Type, Type> registered;

            public Recorder(IContainerAdapter inner, Dictionary<Type, Type> registered)
            {
                this.inner = inner;
                this.registered = registered;
            }

            public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption option) where TImplementation : TInterface
            {
                // Recorded before the WPF check, so held-back services still appear in the map the
                // test compares.
                registered[typeof(TInterface)] = typeof(TImplementation);
                // Held-back services never reach the container, so resolving them would fail; that
                // is why the test skips them.
                if (!WpfServices.Contains(typeof(TInterface).FullName))
                    inner.RegisterTypeIfMissing<TInterface, TImplementation>(option);
            }

            /// <summary>
            /// The remaining members forward unchanged; registrations made through them are not
            /// recorded and so do not appear in Services.
            /// </summary>
            public void RegisterInstance<TInterface>(TInterface instance) where TInterface : class => inner.RegisterInstance(instance);
            public void RegisterType<TImplementation>(ServiceLifetimeOption option) => inner.RegisterType<TImplementation>(option);
            public void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption option) where TImplementation : TInterface => inner.RegisterType<TInterface, TImplementation>(option);
            public void RegisterType(Type interfaceType, Type implementationType, ServiceLifetimeOption option) => inner.RegisterType(interfaceType, implementationType, option);
            public void RegisterTypeIfMissing<TImplementation>(ServiceLifetimeOption option) => inner.RegisterTypeIfMissing<TImplementation>(option);
            public void RegisterTypeIfMissing(Type interfaceType, Type implementationType, ServiceLifetimeOption option) => inner.RegisterTypeIfMissing(interfaceType, implementationType, option);
            public TInterface Resolve<TInterface>() where TInterface : class => inner.Resolve<TInterface>();
            public object Resolve(Type interfaceType) => inner.Resolve(interfaceType);
            public TInterface TryResolve<TInterface>() where TInterface : class => inner.TryResolve<TInterface>();
            public object TryResolve(Type interfaceType) => inner.TryResolve(interfaceType);
            public TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class => inner.Resolve<TInterface>(serviceLifeTimeID);
            public object Resolve(Type interfaceType, object serviceLifeTimeID) => inner.Resolve(interfaceType, serviceLifeTimeID);
            public TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class => inner.TryResolve<TInterface>(serviceLifeTimeID);
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) => inner.TryResolve(interfaceType, serviceLifeTimeID);
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeID) => inner.ReleaseServiceLifeTimeScope(serviceLifeTimeID);
        }
    }
}
