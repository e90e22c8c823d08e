/*
 * Registers the frame table's scripting types and provider with the application container at
 * startup, then, for each session, makes sure the current workspace holds a frame table and builds
 * its views. Initialize must run before InitializeSession, because the session step uses the view
 * model factory and the EditViewEntries list that Initialize creates. When a workspace has no
 * frame table, InitializeSession creates one, names its file and chooses its storage level from
 * the workspace's shared-data flag. It then replaces the edit view entry and the main view.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Commands;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.ViewModels;

namespace GALDALOR.Nauticus.FrameTable.Plugin
{
    public class FrameTablePlugin : IPluginComponent, IWinMDIGuiProvider
    {
        /// <summary>
        /// Set in Initialize; InitializeSession dereferences it, so calling the session step first
        /// throws a NullReferenceException.
        /// </summary>
        private IViewModelFactory viewModelFactory;

        public string Name => "FrameTablePlugin";

        public string AssemblyName => GetType().Assembly.Location;

        public string FullTypeName => GetType().FullName;

        /// <summary>
        /// Replaced by a new FrameTabControl at the end of every InitializeSession call.
        /// </summary>
        public IUserControl MainView { get; private set; }

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs => null;

        public IUserControl RibbonControl => null;

        public IUserControl EditView => null;

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;

        public void Initialize(IContainerFacade container)
        {
            viewModelFactory = container.Resolve<IViewModelFactory>();
            PropertyControlEntries = new List<IControlEntry>();
            EditViewEntries = new List<IControlEntry>();

            var builder = container.Resolve<IScriptBuilder>();
            // Gives the script builder a factory, so scripts can create FrameSectionEntry
            // instances.
            builder.RegisterType<FrameSectionEntry>(x=> new FrameSectionEntry());

            var scEntry = container.Resolve<IScriptingService>();
            // Makes the frame table model, section entries and PosType known to scripting; a
            // FrameTableScriptCommands instance is then exposed to scripts as a global object.
            scEntry.AddKnownType(typeof(FrameTable.Plugin.Model.FrameTable));
            scEntry.AddKnownType(typeof(FrameSectionEntry));
            scEntry.AddKnownType(typeof(PosType));
            FrameTableScriptCommands frameTableScriptCommands = new FrameTableScriptCommands();
            scEntry.AddGlobalObject(frameTableScriptCommands);

            // IFrameTableProvider is registered here only when the container also implements
            // IContainerAdapter; a plain IContainerFacade gets no provider registration from this
            // method.
            if (container is IContainerAdapter containerAdapter)
            {
                containerAdapter.RegisterType<IFrameTableProvider, FrameTableProvider>(
                    ServiceLifetimeOption.InstancePerDependency);
            }
        }

        public void InitializeSession()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var currentWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            // currentWorkspace is null when the current workspace is not a PluginWorkspace; then
            // no frame table is created, but the views below are still built.
            var ft = currentWorkspace?.Children.OfType<Model.FrameTable>().FirstOrDefault();

            if (ft == null && currentWorkspace != null)
            {
                ft = workspaceService.CreateConcept<FrameTable.Plugin.Model.FrameTable>(currentWorkspace);
                ft.FileName = "FrameTable.xml";
                // Shared workspaces store the table at shared level and add it to the "ShipData"
                // storage group under its file name; otherwise it is stored per workspace.
                if (currentWorkspace.UseSharedShipDataAndLibraries)
                {
                    ft.StorageLevel = StorageLevel.Shared;
                    currentWorkspace.AddToSharedStorageGroup("ShipData", ft.FileName, ft);
                }
                else
                {
                    ft.StorageLevel = StorageLevel.WorkspaceDefined;
                }

                ft.LoadDefaultValues();
            }

            // Clearing first keeps repeated sessions from piling up entries; the single entry maps
            // the FrameTable type to a new control bound to a fresh view model.
            EditViewEntries.Clear();
            var fTableViewModel = viewModelFactory.CreateViewModel<FrameTableViewModel>();
            var fTableControl = new FrameTableControl { DataContext = fTableViewModel };
            EditViewEntries.Add(new ControlEntry(typeof(FrameTable.Plugin.Model.FrameTable), fTableControl));
            MainView = new FrameTabControl();
        }
    }
}
