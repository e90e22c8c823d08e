/*
 * Plugin entry for the application menu: it supplies a ribbon control, exposes three multi-user
 * and window flags read from application settings, and registers the general settings page with
 * the Options dialog. The host must call Initialize before reading PropertyControlEntries or
 * PropertyTabs, because both stay null until then. Main, edit and output views are all null, so
 * the ribbon is the only UI this plugin contributes.
 */
using System;
using System.Windows;
using System.Collections.Generic;

using GALDALOR.Sesam.Commons.ApplicationCore;

using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ModelCore;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;

using GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu {
    public class ApplicationMenuPlugin : IPluginComponent, IWinMDIGuiProvider {

        /// <summary>
        /// These static flags read Properties.Settings.Default on every access, so they follow the
        /// current setting values rather than a value cached at startup.
        /// </summary>
        public static bool IsMultiUserEnabled {
            get { return Properties.Settings.Default.IsMultiUserEnabled; }
        }
        public static bool ShowOutputWindow {
            get { return Properties.Settings.Default.ShowOutputWindow; }
        }
        public static bool ShowScriptingWindow {
            get { return Properties.Settings.Default.ShowScriptingWindow; }
        }

        /// <summary>
        /// Returns the file path of the assembly the plugin was loaded from, not its display name.
        /// </summary>
        public string AssemblyName {
            get { return GetType().Assembly.Location; }
        }

        public string FullTypeName {
            get { return GetType().FullName; }
        }

        #region IPlugin Members

        public string Name {
            get { return "ApplicationMenuPlugin"; }
        }

        #endregion

        #region IPluginComponent Members

        public IUserControl MainView {
            get { return null; }
        }

        /// <summary>
        /// Null until Initialize sets it to an empty list.
        /// </summary>
        public IList<IControlEntry> PropertyControlEntries { get; private set; }

        public IList<IUserControl> PropertyTabs { get; private set; }

        public IUserControl RibbonControl {
            // Every read builds a new ApplicationMenuRibbon, so two reads give two separate
            // controls.
            get { return new ApplicationMenuRibbon(); }
        }

        public IUserControl EditView {
            get { return null; }
        }

        public IList<IControlEntry> EditViewEntries {
            get { return null; }
        }

        /// <summary>
        /// All plugins that need entries in the Options dialog shall contain this method.
        /// </summary>
        public IList<IControlEntry> OptionsControlEntries {
            get { throw new NotImplementedException(); }
        }

        public IList<IUserControl> OutputPaneTabs {
            get { return null; }
        }

        /// <summary>
        /// Creates the empty property lists, then registers GeneralSettingsViewModel with the
        /// options view service resolved from the container, so the settings page is added to the
        /// Options dialog.
        /// </summary>
        public void Initialize(IContainerFacade container) {

            PropertyControlEntries = new List<IControlEntry>();
            PropertyTabs = new List<IUserControl>();

            ///Register General settings view, i.e Application Settings
            IOptionsViewService optionsViewService = container.Resolve<IOptionsViewService>();
            optionsViewService.RegisterOptionsEntry<GeneralSettingsViewModel>();

        }

        public void InitializeSession() {
        }

        #endregion
    }
}
