namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Model;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Commands;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.UserControls;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    /// <summary>
    /// Plugin entry point that adds the compartments and loads concept to the workspace and
    /// supplies the main view; most other view slots return null, so the host shows nothing for
    /// them.
    /// </summary>
    public class CompAndLoadsPlugin : IPluginComponent, IWinMDIGuiProvider
    {
        #region Private Fields

        private CompAndLoadsCommands _commands;
        private NEOTankPlanAndCompAndLoadsViewModel _compLoadVM;
        private NEOTankPlanAndCompAndLoadsHost _mainView;
        #endregion

        #region Public Properties

        #region IPluginComponent Members

        /// <summary>
        /// Gets the location of the assembly containing the plugin type.
        /// </summary>
        /// <value>The location of the assembly containing the compartments and loads plugin type.</value>
        public string AssemblyName
        {
            get { return GetType().Assembly.Location; }
        }

        /// <summary>
        /// Gets the name of the compartments and loads plugin component.
        /// </summary>
        /// <value>The name of the compartments and loads plugin component.</value>
        public string FullTypeName
        {
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Gets the name of the compartments and loads plugin.
        /// </summary>
        /// <value>The name of the compartments and loads plugin.</value>
        public string Name
        {
            get { return "CompAndLoadsPlugin"; }
        }

        #endregion

        #region IWinMDIGuiProvider

        /// <summary>
        /// Gets the edit view.
        /// </summary>
        /// <value>
        /// The edit view.
        /// </value>
        public IUserControl EditView
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the edit view entries.
        /// </summary>
        /// <value>
        /// The edit view entries.
        /// </value>
        public IList<IControlEntry> EditViewEntries
        {
            // Never assigned in the shown code, so this stays null.
            get; private set;
        }

        /// <summary>
        /// Gets the main view.
        /// </summary>
        /// <value>
        /// The main view.
        /// </value>
        public IUserControl MainView
        {
            get
            {
                if (_mainView == null)
                {
                    // Created lazily on first access, so Initialize must run first or the view
                    // gets a null DataContext; the same instance is then reused for every later
                    // call.
                    _mainView = new NEOTankPlanAndCompAndLoadsHost() { DataContext = _compLoadVM };
                }
                return _mainView;
            }
        }

        /// <summary>
        /// Gets the options control entries.
        /// </summary>
        /// <value>
        /// The options control entries.
        /// </value>
        public IList<IControlEntry> OptionsControlEntries
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the output pane tabs.
        /// </summary>
        /// <value>
        /// The output pane tabs.
        /// </value>
        public IList<IUserControl> OutputPaneTabs
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the property control entries.
        /// </summary>
        /// <value>
        /// The property control entries.
        /// </value>
        public IList<IControlEntry> PropertyControlEntries
        {
            // Never assigned in the shown code, so this stays null.
            get; private set;
        }

        /// <summary>
        /// Gets the property tabs.
        /// </summary>
        /// <value>
        /// The property tabs.
        /// </value>
        public IList<IUserControl> PropertyTabs
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the ribbon control.
        /// </summary>
        /// <value>
        /// The ribbon control.
        /// </value>
        public IUserControl RibbonControl
        {
            get { return null; }
        }

        #endregion

        #endregion

        #region Public Methods

        #region IPluginComponent members

        /// <summary>
        /// Initializes the specified container.
        /// </summary>
        /// <param name="container">The container.</param>
        public void Initialize(IContainerFacade container)
        {
            // Commands and view model are created here, not in the constructor, so MainView
            // depends on Initialize having been called.
            _commands = new CompAndLoadsCommands();
            _compLoadVM = new NEOTankPlanAndCompAndLoadsViewModel();

            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            if (workspaceService != null)
            {
                // Hooked so pending editor changes are written into the model before the workspace
                // saves; with no workspace service nothing is hooked and a save skips the editor.
                workspaceService.BeforeSave += this.WorkspaceService_BeforeSave;
            }
            // Unlike the workspace service, this resolve is not null-checked, so a missing
            // scripting service throws from Initialize.
            ServiceContainer.Current.Resolve<GALDALOR.Commons.ModelCore.IScriptingService>().AddGlobalObject(new CompAndLoadsScriptCommands());
        }

        private void WorkspaceService_BeforeSave(object sender, EventArgs e)
        {
            // Apply only when the view is shown, has content, is enabled and still bound to this
            // plugin's view model; otherwise a save would push stale or foreign editor state.
            if (_mainView != null && _mainView.IsVisible && _mainView.HasContent && _mainView.IsEnabled && _mainView.DataContext == _compLoadVM)
            {
                _mainView.Apply();
            }
        }

        /// <summary>
        /// Initializes the session.
        /// </summary>
        public void InitializeSession()
        {
            // Add new concept to the workspace
            IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            PluginWorkspace pluginWorkspace = workspaceService != null ? workspaceService.CurrentWorkspace as PluginWorkspace : null;
            // Only the first CompAndLoads child is used; any extra ones are ignored.
            var item = pluginWorkspace != null ? pluginWorkspace.Children.OfType<CompAndLoads>().FirstOrDefault() : null;
            // Creates the concept only once per workspace; an existing one keeps its stored values
            // and is not reset to defaults.
            if (item == null && pluginWorkspace != null)
            {
                item = workspaceService.CreateConcept<CompAndLoads>(pluginWorkspace);
                item.FileName = "CompAndLoads.xml";
                if (pluginWorkspace.UseSharedShipDataAndLibraries)
                {
                    item.StorageLevel = StorageLevel.Shared;
                    // In shared mode the file joins the "ShipData" storage group so it is stored
                    // with the shared ship data instead of per project.
                    pluginWorkspace.AddToSharedStorageGroup("ShipData", item.FileName, item, false);
                }
                else
                {
                    item.StorageLevel = StorageLevel.WorkspaceDefined;
                }

                // Defaults are loaded after the storage level is set, so the new concept starts
                // filled in either mode.
                item.LoadDefaultValues();
            }
        }

        #endregion

        #endregion
    }
}
