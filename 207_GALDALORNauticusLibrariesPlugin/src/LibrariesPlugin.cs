/*
 * Sets up a workbench plugin that builds the edit and property views for library item types and
 * loads the stiffener profile list into a shared profile view model. Initialize binds the import
 * and export routed commands on every Window. On an STA thread it then builds the views and fills
 * EditViewEntries and PropertyControlEntries; on any other thread it only creates the profile view
 * model. InitializeSession makes sure the workspace holds a Libraries concept, then fills that
 * view model from a workspace XML file or from the default library. The command handlers find the
 * profile grid view in EditViewEntries by type name, and Clear empties the view model and the
 * library.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Libraries.Plugin.Commands;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.Libraries.Plugin.UserControls;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls;
using GALDALOR.Nauticus.ProfileEditor.Plugin.ViewModels;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Commands;

#endregion

namespace GALDALOR.Nauticus.Libraries.Plugin
{
    /// <summary>
    /// Libraries tree with commands
    /// </summary>
	public class LibrariesPlugin : IPluginComponent, IWinMDIGuiProvider
	{
	    /// <summary>
	    /// Command object given to the end-connection view model and used as the DataContext of
	    /// every ribbon returned by RibbonControl; it stays null when Initialize runs off an STA
	    /// thread.
	    /// </summary>
	    LibrariesCommands _vmCmd;

		#region Implementaton of IPluginComponent

        #region Implementation of IPluginComponent

	    /// <summary>
	    /// Created in both branches of Initialize and shared by the profile grid view,
	    /// InitializeSession, Clear and GetProfileData; it is null before Initialize runs.
	    /// </summary>
	    ProfileDataViewModel _profileVM;

        /// <summary>
        /// Initializes the plugin component.
        /// </summary>
        /// <param name="container">Reference to application's dependency 
        /// container (ie. SIGMA service container)</param>
        /// <remarks>
        /// This is called by workbench during initialization of the plugin 
        /// component, and typically involves construction of the view elements.
        /// </remarks>
	    public void Initialize(IContainerFacade container)
        {
            // Both lists are created before the thread check, so they are empty but non-null when
            // no views are built.
            this.EditViewEntries = new List<IControlEntry>();		
            this.PropertyControlEntries = new List<IControlEntry>();		
	        // Class bindings on Window make these commands work in every window; only export has a
	        // CanExecute handler, Command_CanExportProfiles.
	        CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ImportProfiles, Command_ImportProfiles));
	        CommandManager.RegisterClassCommandBinding(typeof(Window), new CommandBinding(GlobalCommands.ExportProfiles, Command_ExportProfiles, Command_CanExportProfiles));
	        // WPF controls can only be created on an STA thread, so view construction is skipped
	        // on any other thread.
	        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) //Only for UNIT testing. You can not create UserControl in Modeless UnitTest
	        {
	            EndConnectionsViewModel vmEndCon = new EndConnectionsViewModel();
	            _vmCmd = new LibrariesCommands();
	            vmEndCon.Commands = _vmCmd;

	            // This property control is passed to the Slots edit control and is also registered
	            // in PropertyControlEntries, so both entries use the same instance.
	            SlotsPropertiesControl slotsProp = new SlotsPropertiesControl();
	            EditViewEntries.Add(new ControlEntry(typeof (Slots), new SlotsControl(slotsProp){DataContext = new SlotsViewModel()}));
	            EndConnectionPropertiesControl endConProp = new EndConnectionPropertiesControl();
	            EditViewEntries.Add(new ControlEntry(typeof (EndConnections),
                                                     new EndConnectionsControl(endConProp) { DataContext = vmEndCon }));

	            // One BracketsView and one property view serve both Brackets and TrippingBrackets;
	            // BracketsViewModel decides which sections to show from the type of the selection.
	            BracketPropertyView bracketProp = new BracketPropertyView();
                BracketsView bracketV = new BracketsView { DataContext = new BracketsViewModel(), PropertyView = bracketProp };
                EditViewEntries.Add(new ControlEntry(typeof(Brackets), bracketV));
                EditViewEntries.Add(new ControlEntry(typeof(TrippingBrackets), bracketV));
	            EditViewEntries.Add(new ControlEntry(typeof (StiffConnDefaults), new StiffConnDefaultsView { DataContext = new StiffConnDefaultsViewModel() }));

	            OpeningsPropertyView openinsProp = new OpeningsPropertyView();
                EditViewEntries.Add(new ControlEntry(typeof(Openings), new OpeningsView { DataContext = new OpeningsViewModel(), PropertyView = openinsProp}));
	            EditViewEntries.Add(new ControlEntry(typeof(Materials), new MaterialControl()));

	            _profileVM = new ProfileDataViewModel();
                ProfileProperties profileProp = new ProfileProperties();
	            ProfileGridView profileView = new ProfileGridView { ProfilePropertiesView = profileProp, DataContext = _profileVM };


                // The import and export handlers find this entry by the type name
                // "StiffenerProfile", so it must stay in EditViewEntries with that type.
                EditViewEntries.Add(new ControlEntry(typeof(StiffenerProfile), profileView));
                EditViewEntries.Add(new ControlEntry(typeof(Weldings), new WeldingControl()));

                this.PropertyControlEntries.Add(new ControlEntry(typeof(StiffenerProfile), profileProp));
                PropertyControlEntries.Add(new ControlEntry(typeof(Slots), slotsProp));
	            PropertyControlEntries.Add(new ControlEntry(typeof (Brackets), bracketProp));
                PropertyControlEntries.Add(new ControlEntry(typeof(TrippingBrackets), bracketProp));
	            PropertyControlEntries.Add(new ControlEntry(typeof (Openings), openinsProp));
	            PropertyControlEntries.Add(new ControlEntry(typeof (EndConnections), endConProp));

                // MainView is set only in this branch and stays null otherwise.
                MainView = new LibrariesControl();
            }
	        else
	        {
	            _profileVM = new ProfileDataViewModel();    
	        }
        }
        #endregion

        public void InitializeSession()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
            var libraries = workspace?.Children.OfType<Model.Libraries>().FirstOrDefault();
            // A Libraries concept is created only when a workspace exists and has none; an
            // existing one is left as it is.
            if (libraries == null && workspace != null)
            {
                libraries = workspaceService.CreateConcept<Model.Libraries>(workspace, null);
                // In shared mode the libraries join the ShipData storage group keyed on the ship
                // data file name; if there is no ShipData child, a null file name is passed.
                if (workspace.UseSharedShipDataAndLibraries)
                {
                    var shipData = workspace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    libraries.StorageLevel = StorageLevel.Shared;
                    workspace.AddToSharedStorageGroup("ShipData", shipData?.FileName, libraries, false);
                }
                else
                {
                    libraries.StorageLevel = StorageLevel.Workspace;
                }
                libraries.FileName = string.Empty;
            }

            // Profiles load only when Initialize has already created the view model.
            if (_profileVM != null)
            {
                _profileVM.StiffenerProfiles = LoadProfiles();
            }
        }

        /// <summary>
        /// Requires Initialize to have run and Collection to be non-null. Items are removed from
        /// the last index down so each remaining index stays valid, and then the collection
        /// reference is dropped.
        /// </summary>
        public void Clear()
        {
            _profileVM.AllProfiles.Clear();
            for (int i = _profileVM.Collection.Count - 1; i >= 0; i--)
            {
                _profileVM.Collection.RemoveAt(i);
            }
            _profileVM.Collection = null;
            Library.Clear();
        }

        void Command_ImportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            // FirstOrDefault plus the as-cast yields null when there is no matching entry, its
            // control is null, or the control is not a ProfileGridView; that case is logged
            // instead of executed.
            var profileView = EditViewEntries.FirstOrDefault(x => x.ObjectType != null && x.ObjectType.Name == "StiffenerProfile")?.Control as ProfileGridView;
            if (profileView != null)
            {
                profileView.ImportProfiles(sender, e);
            }
            else
            {
                LogService.Error("Unexpected error on import profiles: the related view was not found");
            }
        }

        /// <summary>
        /// Enables export only when the command comes from a tree item whose BrowserNode has
        /// HelpContext "3_2". Any other source leaves CanExecute at its default false and the event
        /// unhandled, so it keeps routing.
        /// </summary>
        static void Command_CanExportProfiles(object sender, CanExecuteRoutedEventArgs e)
        {
            var node = ((RoutedEventArgs)e).OriginalSource as System.Windows.Controls.TreeViewItem;
            if (node != null)
            {
                if (((FrameworkElement)node).DataContext is BrowserNode browserNode && browserNode.HelpContext == "3_2")
                {
                    e.CanExecute = true;
                    ((RoutedEventArgs)e).Handled = true;
                }
            }
        }

        void Command_ExportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            var profileView = EditViewEntries.FirstOrDefault(x => x.ObjectType != null && x.ObjectType.Name == "StiffenerProfile")?.Control as ProfileGridView;
            if (profileView != null)
            {
                profileView.ExportProfiles(sender, e);
            }
            else
            {
                LogService.Error("Unexpected error on import profiles: the related view was not found");
            }
        }

        public ProfileDataViewModel GetProfileData()
        {
            return _profileVM;
        }

        /// <summary>
        /// Builds the path as WorkspaceRoot/RelativePath/Libraries/StiffenerProfilesFile. For
        /// example, root R and relative path P give R\P\Libraries\ followed by the file name. A
        /// missing file, or no workspace, leaves the path empty, which selects the default library.
        /// </summary>
        private static StiffenerProfiles LoadProfiles()
	    {
            var xmlFile  = string.Empty;
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
            if (workspace != null)
            {
                xmlFile = Path.Combine(workspace.WorkspaceRoot, workspace.RelativePath, "Libraries", ProfileDataViewModel.StiffenerProfilesFile);
                if (!File.Exists(xmlFile))
                {
                    xmlFile = string.Empty;
                }
            }

            StiffenerProfiles xstiffenerProfiles;
            if (string.IsNullOrWhiteSpace(xmlFile))
            {
                // Profiles from imported classic models are merged only on this default path, and
                // only when a workspace exists.
                xstiffenerProfiles = Library.CreateLibraryFromFiles(null, true).AllProfiles;
                if (workspace != null)
                {
                    AddProfilesFromImportedClassicModels(workspaceService, xstiffenerProfiles);
                }
            }
            else
            {
                // Any failure while reading the XML is logged and falls back to the default
                // library, without merging the classic-model profiles.
                try
                {
                    using (var reader = System.Xml.XmlReader.Create(xmlFile))
                    {
                        xstiffenerProfiles = new StiffenerProfiles();
                        xstiffenerProfiles.ReadXml(reader);
                    }
                }
                catch (Exception ex)
                {
                    LogService.Error($"Unexpected error on reading custom profile list: {ex.Message}(default list will be loaded)");
                    xstiffenerProfiles = Library.CreateLibraryFromFiles(null, true).AllProfiles;
                }
            }

            return xstiffenerProfiles;
	    }

        /// <summary>
        /// Each extra profile is keyed by its V20 name. If the library already has that name, the
        /// existing profile is flagged isNeo and selected; otherwise the extra profile is flagged
        /// the same way and added. The dictionary is then set to null so the merge runs once per
        /// set of extras. The caller must make sure CurrentWorkspace is a PluginWorkspace, because
        /// it is cast directly.
        /// </summary>
        static void AddProfilesFromImportedClassicModels(IWorkspaceService workspaceService, StiffenerProfiles xStiffenerProfiles)
        {
            var libraries = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<Model.Libraries>().FirstOrDefault();
            if (libraries?.ExtraProfilesForInitializeSession != null)
            {
                foreach (var profile in libraries.ExtraProfilesForInitializeSession)
                {
                    var prf = xStiffenerProfiles.GetProfileByV20Name(profile.Key);
                    if (prf == null)
                    {
                        profile.Value.isNeo = true;
                        profile.Value.Selection = true;
                        xStiffenerProfiles.AddProfile(profile.Value);
                    }
                    else
                    {
                        prf.isNeo = true;
                        prf.Selection = true;
                    }
                }
                libraries.ExtraProfilesForInitializeSession = null;
            }
        }

		/// <summary>
		/// XmlIgnore keeps this and the following plugin properties out of XML serialization.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		public String Name
		{
			get { return "LibrariesPlugin"; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public string AssemblyName
		{
			// Returns the file path of the loaded plugin assembly.
			get { return GetType().Assembly.Location; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public string FullTypeName
		{
			get { return GetType().FullName; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public IUserControl MainView { get; private set; }

		[global::System.Xml.Serialization.XmlIgnore]
		public IList<IControlEntry> PropertyControlEntries { get; private set; }

		[global::System.Xml.Serialization.XmlIgnore]
		public IList<IUserControl> PropertyTabs
		{
			// Null here means the plugin adds no property tabs; the output pane and options lists
			// below work the same way.
			get { return null; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public IUserControl 	RibbonControl
		{
			// Each read creates a new ribbon chosen by the type of the selected item. Brackets
			// reuse the end-connection ribbon with IsBrackets set, and TrippingBrackets or any
			// other type get null.
			get
			{
			    var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
			    if (workspace?.SelectionContext?.Selected is EndConnections)
			    {
			        return new RibbonEndCon { DataContext = _vmCmd };
			    }
			    else if (workspace?.SelectionContext?.Selected is Slots)
			    {
			        return new RibbonSlots { DataContext = _vmCmd };
			    }
                else if (workspace?.SelectionContext?.Selected is Brackets)
			    {
			        return new RibbonEndCon { DataContext = _vmCmd, IsBrackets = true };
			    }

                return null;
			}
		}

        /// <summary>
        /// Getter-only and never assigned here, so it returns null; edit views are supplied through
        /// EditViewEntries instead.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnore]
        public IUserControl EditView { get; }

		[global::System.Xml.Serialization.XmlIgnore]
		public IList<IControlEntry> EditViewEntries { get; private set; }

		[global::System.Xml.Serialization.XmlIgnore]
		public IList<IUserControl> OutputPaneTabs
		{
			get { return null; }
		}

		[global::System.Xml.Serialization.XmlIgnore]
		public IList<IControlEntry> OptionsControlEntries
		{
			get { return null; }
		}
		#endregion
	}
}
