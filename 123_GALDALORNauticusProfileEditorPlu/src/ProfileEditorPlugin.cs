/*
 * Registers a profile editor as a GUI plugin. Initialize builds one shared properties panel and
 * associates it with StiffenerProfile objects. InitializeSession then creates a fresh grid view
 * for each loaded project and wires it to that same panel. The host reads views and entry lists
 * through the properties; those returning null mean the plugin supplies no edit view, options
 * controls or output tabs. Initialize must run before InitializeSession, because the grid view is
 * handed the panel created there.
 */
using System.Collections.Generic;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin
{
    public class ProfileEditorPlugin : IPluginComponent , IWinMDIGuiProvider
    {
        private ProfileGridView mainView;
        private ProfileProperties profilePropView;

        #region IProfileEditor Members

        public string Name => "ProfileEditorPlugin";

        public string AssemblyName => GetType().Assembly.Location;

        public string FullTypeName => GetType().FullName;  // Full Type Name including namespace

        /// <summary>
        /// Each read makes the grid visible and focuses it, so fetching the main view also brings
        /// it forward. It relies on InitializeSession having already assigned mainView.
        /// </summary>
        public IUserControl MainView 
        {
            get
            {
                if (!mainView.IsVisible)
                {
                    mainView.Visibility = Visibility.Visible;
                }

                mainView.Focus();

                return mainView;
            }
        }

        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs { get; private set; }

        /// <summary>
        /// A new ribbon instance is created on every read.
        /// </summary>
        public IUserControl RibbonControl => new ProfileRibbon();

        public IUserControl EditView => null;

        public IList<IControlEntry> EditViewEntries { get; private set; }

        public IList<IControlEntry> OptionsControlEntries => null;

        public IList<IUserControl> OutputPaneTabs => null;

        public void Initialize(IContainerFacade container)
        {
            EditViewEntries = new List<IControlEntry>();
            PropertyControlEntries = new List<IControlEntry>();
            profilePropView = new ProfileProperties { Name = "ProfileProperties" };
            PropertyControlEntries.Add(new ControlEntry(typeof(StiffenerProfile), profilePropView));

            //Tabs
            PropertyTabs = new List<IUserControl> { profilePropView };
            
            IWorkspace workspace = container.Resolve<IWorkspaceService>().CurrentWorkspace;
            if (workspace != null)
            {
                // A missing relative path or file name becomes an empty string; values already set
                // are left as they are.
                workspace.RelativePath ??= string.Empty;
                workspace.FileName ??= string.Empty;
            }
        }

        /// <summary>
        /// Called everytime a new project is loaded to reset all state data
        /// </summary>
        public void InitializeSession()
        {
            // The grid is rebuilt for each session but shares the single properties panel from
            // Initialize, so selecting a row in the new grid updates that same panel.
            mainView = new ProfileGridView { ProfilePropertiesView = profilePropView };
        }

        #endregion
    }
}
