/*
 * Starts the program's container with a plugin list written to a temporary file and a storage root
 * in a temporary folder. The tests then drive the workspace service through create, save, close
 * and open, and check what the plugin components and the project browser observe. Start writes the
 * configuration and runs a bootstrapper whose container leaves out the WPF-bound registrations and
 * puts a status bar that does nothing in their place. Both tests change process-wide state: the
 * container's current instance, the static config file path and the multi-user flag. Each finally
 * block resets that state, and the shared "Program" collection keeps xUnit from running these
 * tests in parallel with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Nauticus.Hull.Tests
{
    /// <summary>
    /// A plugin component of the test's own plugin list: it counts its sessions, and the Closed messages its
    /// workspace handler receives.
    /// </summary>
    public class SessionRecorder : IPluginComponent
    {
        /// <summary>
        /// Incremented once for each InitializeSession call on this instance; nothing resets it, so
        /// it counts across every workspace a test opens.
        /// </summary>
        public int Sessions;
        /// <summary>
        /// Counts WorkspaceChanged messages whose Action is Closed; any other action adds 0.
        /// </summary>
        public int Closed;
        public string Name => GetType().Name;
        public string FullTypeName => GetType().FullName;
        /// <summary>
        /// The full path of the loaded assembly; Start writes only its file name into the plugin
        /// list.
        /// </summary>
        public string AssemblyName => GetType().Assembly.Location;

        /// <summary>
        /// The handler is registered on the container's event aggregator when the component is
        /// initialized, and it stays registered for the rest of the test.
        /// </summary>
        public void Initialize(IContainerFacade container) =>
            container.Resolve<IEventAggregator>().Subscribe<WorkspaceChanged>(m => Closed += m.Action == WorkspaceChangeAction.Closed ? 1 : 0);

        public void InitializeSession() => Sessions++;
    }

    /// <summary>
    /// A second type, so the plugin list gets a second category and a second component instance;
    /// the first test expects two counters for that reason.
    /// </summary>
    public class SecondSessionRecorder : SessionRecorder
    {
    }

    /// <summary>
    /// The program's container (BootstrapperApp) with its plugin components loaded as the main docking view loads
    /// them, from a plugin list of the test's own whose storage root is a temporary folder. The WPF services are left
    /// out (Mono has no WPF), the status bar is one without bar.
    /// </summary>
    [Collection("Program")]
    public class WorkspaceSessionTests
    {
        /// <summary>
        /// The counters are cumulative. Create takes Sessions to 1 for each component and Close
        /// takes Closed to 1. Reopening the saved workspace takes Sessions to 2 on the same
        /// instances, and the second Close takes Closed to 2.
        /// </summary>
        [Fact]
        public async Task NewAndOpenedWorkspace_StartEachComponentsSessionOnce_AndClosingReachesClosedHandlers()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run gets its own folder,
            // which the finally block deletes recursively.
            var root = Path.Combine(Path.GetTempPath(), "hullsessions-" + Guid.NewGuid().ToString("N"));
            // GetTempFileName creates an empty file and returns its path; Start overwrites that
            // file with the plugin list.
            var list = Path.GetTempFileName();
            try
            {
                Start(root, list, typeof(SessionRecorder), typeof(SecondSessionRecorder));
                // Both components cast to SessionRecorder because SecondSessionRecorder derives
                // from it.
                var recorders = ((PluginService)ServiceContainer.Current.Resolve<IPluginService>()).Categories
                    .SelectMany(c => c.ComponentTypes).Select(e => (SessionRecorder)e.Component).ToList();
                var workspaces = (WorkspaceService)ServiceContainer.Current.Resolve<IWorkspaceService>();

                // New workspace (the application menu's NewWorkspaceFromVessel)
                workspaces.Create("Hull", "V1");
                // Create alone started exactly one session on each component.
                Assert.Equal(new[] { 1, 1 }, recorders.Select(r => r.Sessions));
                // Saving writes Hull.nhx under root/Vessels/V1/Hull, which the OpenAsync call
                // below reads.
                workspaces.Save();

                // Closing's last step (dropping the subscriptions made after the start) asks WPF's Application, which
                // Mono lacks, so Close reports failure here after its messages are published
                workspaces.Close();
                // Close's return value is not checked, because it reports failure here. The Closed
                // counts are what prove both handlers got the message.
                Assert.Equal(new[] { 1, 1 }, recorders.Select(r => r.Closed));

                // File > Open, the recent list and a dropped .nhx (ApplicationMenuCommands.ProjectOpen)
                Assert.True(await workspaces.OpenAsync(Path.Combine(root, "Vessels", "V1", "Hull", "Hull.nhx")));
                // Opening starts a new session on the existing instances, so the counts go from 1
                // to 2 rather than being reset.
                Assert.Equal(new[] { 2, 2 }, recorders.Select(r => r.Sessions));
                workspaces.Close();
                Assert.Equal(new[] { 2, 2 }, recorders.Select(r => r.Closed));
            }
            finally
            {
                // These statics outlive the test, so they go back to their defaults for the next
                // test in the process.
                PluginServiceConfig.SpecificConfigFile = null;
                PluginStorageService.IsMultiUserEnabled = false;
                File.Delete(list);
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Two parts are added to the new workspace, which is then saved, closed and reopened.
        /// Reopening must rebuild one node per part under the single category node, in the order
        /// the parts were added.
        /// </summary>
        [Fact]
        public async Task NewAndOpenedWorkspace_BuildTheProjectBrowsersTree_WithANodeForEachPart()
        {
            var root = Path.Combine(Path.GetTempPath(), "hullbrowser-" + Guid.NewGuid().ToString("N"));
            var list = Path.GetTempFileName();
            try
            {
                Start(root, list, typeof(SessionRecorder));
                // The browser is built before Create, because it learns about workspaces only
                // through the WorkspaceChanged subscription made in NewProjectBrowserView.
                var browser = NewProjectBrowserView();
                var workspaces = (WorkspaceService)ServiceContainer.Current.Resolve<IWorkspaceService>();

                workspaces.Create("Hull", "V1");
                // There is one category node because Start made one category from one component
                // type; a fresh workspace gives it no children.
                var category = Assert.Single(browser.RootModel.Children);
                Assert.Equal(("SessionRecorder", 0), (category.Name, category.Children.Count));
                foreach (var name in new[] { "Deck", "Bottom" })
                    ((PluginWorkspace)workspaces.CurrentWorkspace).Items.Add(new Part { Name = name, ScriptableName = name });
                workspaces.Save();
                workspaces.Close();

                Assert.True(await workspaces.OpenAsync(Path.Combine(root, "Vessels", "V1", "Hull", "Hull.nhx")));
                category = Assert.Single(browser.RootModel.Children);
                // The nodes come back as Deck then Bottom, the order the parts were added.
                Assert.Equal(new[] { "Deck", "Bottom" }, category.Children.Select(n => n.Name));
                // Each node's Object and WorkspaceItem must be the same instance.
                Assert.All(category.Children, n => Assert.Same(n.Object, n.WorkspaceItem));
            }
            finally
            {
                PluginServiceConfig.SpecificConfigFile = null;
                PluginStorageService.IsMultiUserEnabled = false;
                File.Delete(list);
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// A workspace part of the test's own, in the category of the test's plugin list, with no content of its own.
        /// </summary>
        public class Part : IWorkspaceItem, IModelFacade
        {
            public Guid NpsId { get; set; }
            /// <summary>
            /// Get-only, and a new GUID for every instance, so no two Part objects share an Id.
            /// </summary>
            public Guid Id { get; } = Guid.NewGuid();
            public string Name { get; set; }
            public string ScriptableName { get; set; }
            public string ImageUri { get; set; }
            /// <summary>
            /// Matches the category name Start gives SessionRecorder, so the browser files these
            /// parts under that category's node.
            /// </summary>
            public string Category => "SessionRecorder";
            public string RelativePath => "";
            public StorageLevel StorageLevel { get; set; }
            public string FileName { get; set; }
            public IModelFacade ModelFacade => this;
            public IEnumerable<PanelViewModeEnum> SupportedModes => new PanelViewModeEnum[0];
            public PanelViewModeEnum DefaultMode => default;
            public DateTime LastTimeActivated { get; set; }
            public bool IsSupportingLateLoading { get; set; }
            public void Initialize() { }
            /// <summary>
            /// Save and Open write and read nothing, so a part carries no content of its own
            /// through the stream.
            /// </summary>
            public void Save(Stream stream) { }
            public void Open(Stream stream) { }
            public bool IsModeSupported(PanelViewModeEnum mode) => false;
            public void GetBrowserView(IBrowserNode parentNode, IWorkspaceItem wsItem) { }
        }

        /// <summary>
        /// The program's container with a plugin list of the test's own (one category for each component type) whose
        /// storage root is the given folder, and its components loaded as the main docking view loads them.
        /// </summary>
        private static void Start(string root, string list, params Type[] components)
        {
            // The configuration is loaded and then rewritten so that it holds only the test's
            // categories.
            var config = PluginServiceConfig.OpenConfiguration();
            config.StorageServiceConfig.ClientRoot = root;
            // The server root sits inside the client root, so the single recursive delete in each
            // finally block removes both.
            config.StorageServiceConfig.ServerRoot = Path.Combine(root, "_NHServer");
            // Emptied so that only the components passed in here are loaded.
            config.CommonCategory.ComponentTypes.Clear();
            config.Categories = components.Select(type =>
            {
                // Every component type gets its own category, named after the type, whose tree
                // root holds items.
                var category = new PluginCategory { Name = type.Name, Category = type.Name, ModelTree = new BrowserNode { Name = type.Name, IsItemsContainer = true } };
                // The entry records the type's name, its full name and only the file name of its
                // assembly.
                category.ComponentTypes.Add(new ComponentTypeEntry(type.Name, type.FullName, Path.GetFileName(type.Assembly.Location)));
                return category;
            }).ToList();
            // The config file path is set before SaveConfiguration and the bootstrapper run, and
            // each test's finally block clears it.
            PluginServiceConfig.SpecificConfigFile = list;
            config.SaveConfiguration();
            // TestBootstrapper swaps in the filtered container and empties RunCore.
            new TestBootstrapper().Run();
            // Loaded after the container exists, because a component's Initialize resolves the
            // event aggregator from it.
            ComponentsHelper.LoadComponents();
            // the single-user check-out on open is a WPF dialog, which Mono lacks: open as in multi-user mode
            PluginStorageService.IsMultiUserEnabled = true;
        }

        /// <summary>
        /// The project browser's view model as the browser control creates it. Its constructor ends in a class command
        /// binding on WPF's Window, which Mono lacks, so the view is made without it: with the services its constructor
        /// resolves and its workspace handler subscribed, as the constructor does.
        /// </summary>
        private static ProjectBrowserView NewProjectBrowserView()
        {
            // GetUninitializedObject runs no constructor and no field initializers, so every field
            // the tests rely on is set below by hand.
            var view = (ProjectBrowserView)FormatterServices.GetUninitializedObject(typeof(ProjectBrowserView));
            var container = ServiceContainer.Current;
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The private fields are looked up by name. If one is renamed, GetField returns null
            // and SetValue throws NullReferenceException.
            typeof(ProjectBrowserView).GetField("workspaceService", flags).SetValue(view, container.Resolve<IWorkspaceService>());
            typeof(ProjectBrowserView).GetField("pluginStorageService", flags).SetValue(view, container.Resolve<IPluginStorageService>());
            typeof(ProjectBrowserView).GetField("pluginService", flags).SetValue(view, container.Resolve<IPluginService>());
            // A fresh root node; the tests read the category nodes from its Children.
            view.RootModel = new BrowserNode();
            var handler = typeof(ProjectBrowserView).GetMethod("WorkspaceChanged", flags);
            // Binds the private WorkspaceChanged method to this view as an
            // Action<WorkspaceChanged>. CreateDelegate throws ArgumentException if the method's
            // signature does not match one WorkspaceChanged parameter returning void.
            container.Resolve<IEventAggregator>().Subscribe((Action<WorkspaceChanged>)Delegate.CreateDelegate(typeof(Action<WorkspaceChanged>), view, handler));
            return view;
        }

        /// <summary>
        /// Wraps the base container so that every registration passes through the WPF filter.
        /// </summary>
        private class TestBootstrapper : BootstrapperApp
        {
            /// <summary>
            /// The cast assumes the base container also implements IContainerAdapter, which is what
            /// the wrapper needs.
            /// </summary>
            protected override IContainerAdapter CreateContainer() => new WithoutWpfServices((IContainerAdapter)base.CreateContainer());

            /// <summary>
            /// Left empty, so Run does nothing here beyond what BootstrapperApp does outside
            /// RunCore.
            /// </summary>
            protected override void RunCore()
            {
            }
        }

        /// <summary>
        /// Both members do nothing, so progress calls made while the workspace loads or saves have
        /// no effect.
        /// </summary>
        private class NoStatusBar : IStatusBarService
        {
            public void ShowProgressBar(string message, int numSeconds) { }
            public void HideProgressBar(string message) { }
        }

        private class WithoutWpfServices : IContainerAdapter
        {
            /// <summary>
            /// Matched against the full name of the interface type being registered.
            /// </summary>
            private static readonly string[] WpfServices =
            {
                "GALDALOR.Sesam.Commons.ApplicationCore.IApplicationService", "GALDALOR.Commons.Plugin.Interfaces.IStatusBarService",
                "GALDALOR.Commons.Plugin.Container.Services.IDockDialogService", "GALDALOR.Commons.Plugin.Interfaces.IRunAnalysesCommandProvider",
            };
            private readonly IContainerAdapter inner;

            public WithoutWpfServices(IContainerAdapter inner) => this.inner = inner;

            public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption option) where TImplementation : TInterface
            {
                // Only this overload filters. Three of the listed services are simply not
                // registered, while the status bar gets a NoStatusBar instance in its place.
                if (!WpfServices.Contains(typeof(TInterface).FullName))
                    inner.RegisterTypeIfMissing<TInterface, TImplementation>(option);
                else if (typeof(TInterface) == typeof(IStatusBarService))
                    inner.RegisterInstance<IStatusBarService>(new NoStatusBar());
            }

            /// <summary>
            /// The remaining members forward to the wrapped container unchanged and apply no
            /// filter.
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
