/*
 * Builds the application ribbon and wires its buttons to the workspace, dialog, process, help and
 * view services: the backstage menu, the Home tab, one tab per add-in file, the Help tab, the tab
 * panel buttons and the quick access toolbar. Refresh clears these four collections and rebuilds
 * them in a fixed order. It runs once in the constructor and again on every
 * PreferencesChangedMessage. Add-in tabs are read from the folders named in preferences.
 * Active-view changes are marshalled to the synchronization context captured at construction,
 * where contextual tabs for the new view are rebuilt. The IRibbonManager members forward to the
 * base ribbon's collections and properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Templates;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.PresentationCore.Actipro;
using GALDALOR.Sesam.Commons.PresentationCore.AddIns;
using GALDALOR.Sesam.Commons.PresentationCore.Ribbon;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using BackstageTabViewModel = GALDALOR.Sesam.Commons.PresentationCore.Ribbon.BackstageTabViewModel;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	using BitmapImage = System.Windows.Media.Imaging.BitmapImage;

	/// <summary>
	/// Represents the view model for the <see cref="IRibbonManager" /> class.
	/// </summary>
	public class RibbonViewModel : PresentationCore.Ribbon.RibbonViewModel, IRibbonManager
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonViewModel" /> class.
		/// </summary>
		/// <param name="localizationService">The localization service.</param>
		/// <param name="viewManager">The view manager.</param>
		/// <param name="viewModelFactory">The view model factory.</param>
		/// <param name="workspaceService">The workspace service.</param>
		/// <param name="presentationWorkspaceService">The presentation workspace service.</param>
		/// <param name="applicationService">The application service.</param>
		/// <param name="applicationConstants">The application constants.</param>
		/// <param name="preferencesService">Capabilty to work with preferences.</param>
		/// <param name="dialogService">The dialog service.</param>
		/// <param name="presentationPreferences">The presentation preferences.</param>
		/// <param name="processService">The process service.</param>
		/// <param name="helpService">The help service.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
	    /// <param name="exceptionService">The exception service.</param>
		public RibbonViewModel(
			ILocalizationService localizationService,
			IViewManager viewManager,
	        IViewModelFactory viewModelFactory,
			IWorkspaceService workspaceService,
			IPresentationWorkspaceService presentationWorkspaceService,
			IApplicationService applicationService,
			IApplicationConstants applicationConstants,
			IPreferencesService preferencesService,
			IDialogService dialogService,
			IPresentationPreferences presentationPreferences,
			IProcessService processService,
			IHelpService helpService,
			IEventAggregator eventAggregator,
            IExceptionService exceptionService)
			: base(localizationService)
		{
			// Every service is stored as given, with no null checks; a null service only fails
			// later, when the code that uses it runs.
			this.viewManager = viewManager;
		    this.viewModelFactory = viewModelFactory;
			this.workspaceService = workspaceService;
			this.presentationWorkspaceService = presentationWorkspaceService;
			this.applicationService = applicationService;
			this.applicationConstants = applicationConstants;
			this.preferencesService = preferencesService;
			this.dialogService = dialogService;
			this.presentationPreferences = presentationPreferences;
			this.processService = processService;
			this.helpService = helpService;
		    this.exceptionService = exceptionService;
		    // Captured here because HandleActiveViewChanged calls Post on it, so the constructor
		    // must run on a thread that has a current synchronization context, normally the UI
		    // thread. On a thread without one this field is null and every later active-view
		    // message would throw.
		    this.synchronizationContext = SynchronizationContext.Current;
			// Must be assigned before the Refresh call below, because Refresh calls
			// Localizer.Localize and would otherwise dereference a null property.
			this.Localizer = new RibbonLocalizer(localizationService);

			// Builds the full ribbon once before any message subscription exists, so the first
			// rebuild is never triggered by a message.
			Refresh();

			// With no aggregator the ribbon is still built, but it is never refreshed, never gets
			// contextual tabs and never closes its application menu in response to messages.
			if (eventAggregator != null)
			{
				// The first two handlers act on this instance directly. The active-view handler
				// defers its work through the synchronization context, and the workspace handler
				// only clears contextual tab groups.
				eventAggregator.Subscribe<RequestCloseApplicationMenuMessage>(this.HandleRequestCloseApplicationMenu);
				eventAggregator.Subscribe<PreferencesChangedMessage>(this.HandlePreferencesChanged);
				eventAggregator.Subscribe<ActiveViewChangedMessage>(HandleActiveViewChanged);
				eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Used only by Exit to ask the application to shut down.
		/// </summary>
		private readonly IApplicationService applicationService;

		/// <summary>
		/// Supplies the user folder name, document file names and the customer portal URL used to
		/// build paths and links in the add-in and help code.
		/// </summary>
		private readonly IApplicationConstants applicationConstants;

		/// <summary>
		/// Opens the modal About and Options dialogs.
		/// </summary>
		private readonly IDialogService dialogService;

		/// <summary>
		/// Opens the help topics file once ShowHelpTopics has confirmed that the file exists.
		/// </summary>
		private readonly IHelpService helpService;

		/// <summary>
		/// Runs the user-facing workspace flows (create, open, import, archive, close with prompt,
		/// command files, templates). It also answers CanImport, which decides whether the Import
		/// button is built at all.
		/// </summary>
		private readonly IPresentationWorkspaceService presentationWorkspaceService;

		/// <summary>
		/// Read for the add-in search paths, the user folder and the home page address each time
		/// these are needed, so changed preferences take effect on the next Refresh or click.
		/// </summary>
		private readonly IPreferencesService preferencesService;
		
		/// <summary>
		/// Holds the status list address, checked by CanShowStatusList and opened by
		/// ShowStatusList.
		/// </summary>
		private readonly IPresentationPreferences presentationPreferences;

		/// <summary>
		/// Starts local document files and opens web addresses in a browser.
		/// </summary>
		private readonly IProcessService processService;

		/// <summary>
		/// Creates the recent workspaces view model that becomes the content of the Recent
		/// backstage tab on each rebuild.
		/// </summary>
		private readonly IViewModelFactory viewModelFactory;

		/// <summary>
		/// Opens the tool windows listed in the Views popup through ShowTool with the tool's view
		/// model type.
		/// </summary>
		private readonly IViewManager viewManager;
		/// <summary>
		/// Gives the current workspace (null when none is open) for the can-execute checks, runs
		/// saving and executes add-in command files.
		/// </summary>
		private readonly IWorkspaceService workspaceService;

	    /// <summary>
	    /// Receives any exception thrown while one add-in menu item is turned into a button, so a
	    /// bad item is traced and skipped instead of stopping the rebuild.
	    /// </summary>
	    private readonly IExceptionService exceptionService;

	    /// <summary>
	    /// Context captured at construction that active-view handling is posted to.
	    /// </summary>
	    private readonly SynchronizationContext synchronizationContext;

	    /// <summary>
	    /// Replaced with a new instance on every CreateAddInsTab call, so add-ins loaded by an
	    /// earlier Refresh are dropped instead of added again.
	    /// </summary>
	    private AddInManager addInManager;

		#endregion

		/// <summary>
		/// Gets the ribbon localizer.
		/// </summary>
		public RibbonLocalizer Localizer { get; private set; }

		#region Methods

		/// <summary>
		/// Refreshes the ribbon controls.
		/// </summary>
		public void Refresh()
		{
			// Clearing all four collections first keeps repeated calls, such as one per
			// preferences change, from duplicating items. ContextualTabGroups and SelectedTab are
			// left as they are.
			this.Backstage.Items.Clear();
			this.Tabs.Clear();
			this.TabPanelItems.Clear();
			this.QuickAccessToolBarCommonItems.Clear();

			// Runs before any control is rebuilt.
			this.Localizer.Localize();

			// Order matters for what the user sees: InitializeTabs adds Home, then the add-in
			// tabs, then Help, and CreateContextualTabs falls back to the first of these tabs.
			this.InitializeBackstage();
			this.InitializeTabs();
			this.InitializeTabPanelItems();
			this.InitializeQuickAccessToolBar();
		}

		/// <summary>
		/// Backstage Archive action; its button is enabled only while HasWorkspaceOpened is true.
		/// </summary>
		private void ArchiveWorkspace()
		{
			presentationWorkspaceService.ArchiveWorkspace();
		}

		/// <summary>
		/// Backstage Read Script action; the presentation service runs the command file it chooses,
		/// unlike ExecuteAddIn, which passes a fixed path.
		/// </summary>
		private void ReadJsCommandFile()
		{
			presentationWorkspaceService.ExecuteCommandFile();
		}

		/// <summary>
		/// Can-execute for add-in buttons, evaluated each time WPF requeries. A button is enabled
		/// only while its command file exists on disk, and an item with no CommandFile passes null,
		/// for which File.Exists returns false, so such a button stays disabled.
		/// </summary>
		private bool CanExecuteAddIn(string commandFilePath)
		{
			return File.Exists(commandFilePath);
		}

		/// <summary>
		/// Save is enabled only when a workspace is open and reports unsaved changes. With no
		/// workspace, or an unmodified one, the result is false.
		/// </summary>
		private bool CanSave()
		{
			var currentWorkspace = this.workspaceService.GetCurrentWorkspace();
			return currentWorkspace != null && currentWorkspace.IsModified;
		}

		/// <summary>
		/// Keeps the Status List button disabled while no status list address is configured, either
		/// null or empty.
		/// </summary>
		private bool CanShowStatusList()
		{
			return !string.IsNullOrEmpty(this.presentationPreferences.StatusListUri);
		}

		/// <summary>
		/// Close goes through the prompting path of the presentation service, not the workspace
		/// service directly.
		/// </summary>
		private void CloseWorkspace()
		{
			presentationWorkspaceService.CloseWithPrompt();
		}

		/// <summary>
		/// Builds one ribbon tab per add-in file found in the configured folders. Each menu in a
		/// file becomes a group and each non-separator item becomes a button whose icon and command
		/// file are resolved against that add-in file's own folder.
		/// </summary>
		private void CreateAddInsTab()
		{
			var list = new List<string>();
			// Semicolon-separated list of add-in locations; a missing preference yields null and
			// adds nothing.
			var addInsFilePath = preferencesService.Get<string>(PreferenceKeys.AddInsPath, null);
			// Also split on semicolons below, so the result may name several locations. For
			// example "C:\AddIns;D:\Shared" gives the two entries "C:\AddIns" and "D:\Shared".
			// Entries from both sources go to the manager in list order: configured paths first,
			// user folder last.
			var userFolderPath = preferencesService.GetUserFolder(PreferenceKeys.UserDirectory, applicationConstants.UserFolder, "AddIns");
			if (!string.IsNullOrWhiteSpace(addInsFilePath))
			{
				list.AddRange(addInsFilePath.Split(';'));
			}

			if (!string.IsNullOrWhiteSpace(userFolderPath))
			{
				list.AddRange(userFolderPath.Split(';'));
			}

			// A fresh manager on every rebuild, so add-ins that were removed from disk or from
			// preferences disappear after the next Refresh.
			this.addInManager = new AddInManager();

			foreach (var filePath in list)
			{
				this.addInManager.Add(filePath);
			}

			// One tab for each add-in file
			foreach (var addInFile in this.addInManager.AddIns)
			{
				// Base folder for the item's relative Icon and CommandFile values. Path.Combine
				// returns the second argument unchanged when it is already rooted, so absolute
				// item paths are also accepted.
				var folder = Path.GetDirectoryName(addInFile.FilePath);

				// Every add-in tab gets the same id, label and key tip "A", so with several add-in
				// files the ribbon shows several tabs with the same caption.
				var tab = new TabViewModel("AddInsTab")
				{
					Label = this.GetLocalizedString(LocalizationKeys.AddIns),
					KeyTipAccessText = "A"
				};
				// For any Menus
				foreach (var menu in addInFile.Menus)
				{
					// The menu header serves as both the group's id and its label.
					var group = new GroupViewModel(menu.Header)
					{
						Label = menu.Header
					};

					// A group is added even if all its items are separators or fail, so a file
					// with at least one menu always produces a tab.
					tab.Groups.Add(@group);

					// For all MenuItems
					foreach (var item in menu.Items)
					{
						// The try covers one item only: an exception while building it (for
						// example from the Uri or BitmapImage constructors for the icon) is
						// traced, that button is left out, and the loop goes on with the next
						// item.
						try
						{
							// Do not show separator buttons
							if (item is Separator) continue;

							// Both paths are null when the item leaves the value blank. A null
							// icon gives the button no image, and a null command path leaves the
							// button permanently disabled through CanExecuteAddIn.
							var icon = !string.IsNullOrWhiteSpace(item.Icon) ? Path.Combine(folder, item.Icon) : null;
							// Declared inside the loop body, so each command lambda below captures
							// its own path and not the last item's.
							var cmd = !string.IsNullOrWhiteSpace(item.CommandFile) ? Path.Combine(folder, item.CommandFile) : null;

							// Make sure that the key and modifiers are valid
							Key key;
							// The return values are ignored. A missing or unparseable value leaves
							// the out variable at its default, Key.None or ModifierKeys.None,
							// which means "no shortcut". Parsing ignores case, and the flags enum
							// accepts comma-separated names, so "control, shift" parses to
							// Ctrl+Shift.
							Enum.TryParse(item.Key, true, out key);
							ModifierKeys modifiers;
							Enum.TryParse(item.Modifiers, true, out modifiers);
							// Example: Key "F5" with Modifiers "Control" stays Ctrl+F5, but Key
							// "F5" with an empty Modifiers is reset to Key.None, so the button has
							// no working shortcut. Function keys are not exempt from this check.
							if (modifiers == ModifierKeys.None && key != Key.None)
							{
								key = Key.None; // A key without modifiers is not a valid gesture
							}

							var gesture = new KeyGesture(key, modifiers);
							// The item header is the button's id as well as its label.
							var button = new ButtonViewModel(item.Header)
							{
								Label = item.Header,
								Command = new DelegateCommand(() => ExecuteAddIn(cmd), () => CanExecuteAddIn(cmd)),
								ImageSourceSmall = icon != null ? new BitmapImage(new Uri(icon)) : null,
                                InputGesture = gesture,
                                InputGestureText = gesture.DisplayString,
							};

							group.Items.Add(button);
						}
						catch (Exception e)
						{
						    this.exceptionService.Trace(e);
						}
					}
				}
				// Tabs with no groups, that is add-in files with no menus, are left out.
				if (tab.Groups.Any())
				{
					Tabs.Add(tab);
				}
			}
		}

		/// <summary>
		/// Builds the Help tab with a single group. The tab is added to Tabs before it is filled;
		/// the group and buttons added afterwards still appear because they are added to the same
		/// tab and group objects.
		/// </summary>
		private void CreateHelpTab()
		{
            var tab = new TabViewModel("HelpTab")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HelpTab),
                KeyTipAccessText = "H"
            };
            this.Tabs.Add(tab);

            var group = new GroupViewModel("HelpGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HelpGroup)
            };
            tab.Groups.Add(group);

            // Bound to F1 here, and also on the tab panel help button in InitializeTabPanelItems;
            // both run ShowHelpTopics.
            var helpTopicsButton = new ButtonViewModel("HelpTopicsButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HelpTopics),
                Command = new DelegateCommand(this.ShowHelpTopics),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.HelpTopicsScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.HelpTopicsScreenTipDescription),
                ImageSourceSmall =
                    IconProvider.GetIcon(this.GetType().Assembly, "HelpTopics16"),
                ImageSourceLarge =
                    IconProvider.GetIcon(this.GetType().Assembly, "HelpTopics32"),
                InputGesture = new KeyGesture(Key.F1),
                InputGestureText = "F1"
            };
            group.Items.Add(helpTopicsButton);

            // Has no keyboard gesture; does nothing when the document file is not found.
            var jsCommandButton = new ButtonViewModel("JsCommandDocumentButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.JsCommandDocument),
                Command = new DelegateCommand(this.ShowJsCommandDocument),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.JsCommandDocumentScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.JsCommandDocumentScreenTipDescription),
                ImageSourceSmall =
                    IconProvider.GetIcon(this.GetType().Assembly, "CompiledHelpFile16"),
                ImageSourceLarge =
                    IconProvider.GetIcon(this.GetType().Assembly, "CompiledHelpFile32")
            };
            group.Items.Add(jsCommandButton);

			// User Manual
			var userManualbutton = new ButtonViewModel("UserManualButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.UserManual),
				Command = new DelegateCommand(this.ShowUserManual),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.UserManualScreenTipHeader),
				ScreenTipDescription =
					this.GetLocalizedString(LocalizationKeys.UserManualScreenTipDescription),
				ImageSourceSmall =
					IconProvider.GetIcon(this.GetType().Assembly, "UserManual16"),
				ImageSourceLarge =
					IconProvider.GetIcon(this.GetType().Assembly, "UserManual32"),
				InputGesture = new KeyGesture(Key.F1, ModifierKeys.Shift),
				InputGestureText = "Shift+F1"
			};
		    group.Items.Add(userManualbutton);

			// The only Help button with a can-execute check; it stays disabled until the status
			// list address is set in presentation preferences.
			var statusListButton = new ButtonViewModel("StatusListButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.StatusList),
				Command = new DelegateCommand(this.ShowStatusList, this.CanShowStatusList),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.StatusListScreenTipHeader),
				ScreenTipDescription =
					this.GetLocalizedString(LocalizationKeys.StatusListScreenTipDescription),
				ImageSourceSmall =
					IconProvider.GetIcon(this.GetType().Assembly, "StatusList16"),
				ImageSourceLarge =
					IconProvider.GetIcon(this.GetType().Assembly, "StatusList32"),
			};
		    group.Items.Add(statusListButton);

			// Opens the portal address from the application constants in the browser; no enabled
			// check.
			var buttonCustomerPortal = new ButtonViewModel("CustomerPortalButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.CustomerPortal),
				Command = new DelegateCommand(ShowCustomerPortal),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.CustomerPortalScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.CustomerPortalScreenTipDescription),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "CustomerPortal16"),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "CustomerPortal32"),
				
			};
			group.Items.Add(buttonCustomerPortal);

			// Opens the home page preference, or the built-in default address when that preference
			// is not set.
			var homePageButton = new ButtonViewModel("HomePageButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.HomePage),
				Command = new DelegateCommand(this.ShowHomePage),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.HomePageScreenTipHeader),
				ScreenTipDescription =
					this.GetLocalizedString(LocalizationKeys.HomePageScreenTipDescription),
				ImageSourceSmall =
					IconProvider.GetIcon(this.GetType().Assembly, "HomePage16"),
				ImageSourceLarge =
					IconProvider.GetIcon(this.GetType().Assembly, "HomePage32")
			};
            group.Items.Add(homePageButton);

            // Alt+F1 opens the modal About dialog with no argument.
            var aboutButton = new ButtonViewModel("AboutButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.About),
                Command = new DelegateCommand(this.ShowAboutDialog),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.AboutScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.AboutScreenTipDescription),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "About16"),
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "About32"),
                InputGesture = new KeyGesture(Key.F1, ModifierKeys.Alt),
                InputGestureText = "Alt+F1"
            };
            group.Items.Add(aboutButton);
        }

        /// <summary>
        /// Builds the Home tab with Clipboard, Select, Views, Show/Hide and Window groups. The tab
        /// is added first so that it stays the first entry in Tabs, which CreateContextualTabs
        /// falls back to when the active view has no contextual tab.
        /// </summary>
        private void CreateHomeTab()
        {
            // Home Tab
            var tab = new TabViewModel("HomeTab")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HomeTab),
                KeyTipAccessText = "H"
            };
            this.Tabs.Add(tab);

            // Clipboard Group
            var clipboardGroup = new GroupViewModel("ClipboardGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ClipboardGroup)
            };

            tab.Groups.Add(clipboardGroup);

            // The clipboard buttons use WPF routed ApplicationCommands, so whether they are
            // enabled and what they act on comes from the element with keyboard focus.
            // InputGestureText is display text only; no InputGesture is assigned to these buttons.
            var buttonCut = new ButtonViewModel("CutButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Cut),
                Command = ApplicationCommands.Cut,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Cut32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Cut16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.CutScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.CutScreenTipDescription),
                InputGestureText = "Ctrl+X"
            };
            clipboardGroup.Items.Add(buttonCut);

            var buttonCopy = new ButtonViewModel("CopyButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Copy),
                Command = ApplicationCommands.Copy,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Copy32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Copy16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.CopyScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.CopyScreenTipDescription),
                InputGestureText = "Ctrl+C"
            };
            clipboardGroup.Items.Add(buttonCopy);

            var buttonPaste = new ButtonViewModel("PasteButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Paste),
                Command = ApplicationCommands.Paste,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Paste32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Paste16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.PasteScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.PasteScreenTipDescription),
                InputGestureText = "Ctrl+V"
            };
            clipboardGroup.Items.Add(buttonPaste);

            var buttonDelete = new ButtonViewModel("DeleteButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Delete),
                Command = ApplicationCommands.Delete,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Delete32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Delete16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.DeleteScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.DeleteScreenTipDescription),
                InputGestureText = "Delete"
            };
            clipboardGroup.Items.Add(buttonDelete);

            // Select Group
            var selectGroup = new GroupViewModel("SelectGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.SelectGroup)
            };
            tab.Groups.Add(selectGroup);

            // Selection commands are shared command objects from elsewhere in the program; as with
            // the clipboard group, only the gesture text is set here.
            var buttonSelectAll = new ButtonViewModel("SelectAllButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.SelectAll),
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "SelectAll32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "SelectAll16"),
                Command = SelectionCommands.SelectAll,
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.SelectAllScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.SelectAllScreenTipDescription),
                InputGestureText = "Ctrl+A"
            };
            selectGroup.Items.Add(buttonSelectAll);

            var buttonSelectNone = new ButtonViewModel("SelectNoneButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.SelectNone),
                Command = SelectionCommands.SelectNone,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "SelectNone32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "SelectNone16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SelectNoneScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.SelectNoneScreenTipDescription),
                InputGestureText = "Ctrl+D"
            };
            selectGroup.Items.Add(buttonSelectNone);

            var buttonSelectComplement = new ButtonViewModel("SelectComplementButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.SelectComplement),
                Command = SelectionCommands.SelectComplement,
                ImageSourceLarge =
                    IconProvider.GetIcon(this.GetType().Assembly, "SelectComplement32"),
                ImageSourceSmall =
                    IconProvider.GetIcon(this.GetType().Assembly, "SelectComplement16"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.SelectComplementScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.SelectComplementScreenTipDescription),
                InputGestureText = "Ctrl+Q"
            };
            selectGroup.Items.Add(buttonSelectComplement);

            // Entries of the Views popup. Each one opens or shows a tool window through
            // viewManager.ShowTool with the matching view model type, and each has a real Ctrl+Alt
            // gesture, unlike the routed-command buttons above.
            var viewsButtons = new List<ButtonViewModel>
            {
                new ButtonViewModel("BrowserViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.BrowserView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "BrowserView"),
                    Command = new DelegateCommand(() => this.viewManager.ShowTool<BrowserViewModel>()),
                    InputGesture = new KeyGesture(Key.W, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+W"
                },
                new ButtonViewModel("PropertiesViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.PropertiesView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "PropertiesView"),
                    Command =
                        new DelegateCommand(
                            () => this.viewManager.ShowTool<PropertiesViewModel>()),
                    InputGesture = new KeyGesture(Key.P, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+P",
                },
                new ButtonViewModel("ResultsViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.ResultsView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "ResultsView"),
                    Command =
                        new DelegateCommand(() => this.viewManager.ShowTool<ResultsViewModel>()),
                    InputGesture = new KeyGesture(Key.R, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+R",
                },
                new ButtonViewModel("DescriptionViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.DescriptionView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "DescriptionView"),
                    Command =
                        new DelegateCommand(
                            () => this.viewManager.ShowTool<DescriptionViewModel>()),
                    InputGesture = new KeyGesture(Key.D, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+D",
                },
                new ButtonViewModel("CommandViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.CommandView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "CommandView"),
                    Command =
                        new DelegateCommand(() => this.viewManager.ShowTool<CommandViewModel>()),
                    InputGesture = new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+C",
                },
                new ButtonViewModel("OutputViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.OutputView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "OutputView"),
                    Command = new DelegateCommand(() => this.viewManager.ShowTool<OutputViewModel>()),
                    InputGesture = new KeyGesture(Key.O, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+O"
                },
                new ButtonViewModel("StatusViewMenu")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.StatusView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(this.GetType().Assembly, "StatusView"),
                    Command =
                        new DelegateCommand(() => this.viewManager.ShowTool<StatusViewModel>()),
                    InputGesture = new KeyGesture(Key.E, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+E",
                },
                new ButtonViewModel("ActivityMonitorViewModel")
                {
                    Label = this.GetLocalizedString(LocalizationKeys.ActivityMonitorView),
                    ImageSourceSmall =
                        IconProvider.GetIcon(
                            this.GetType().Assembly,
                            "ActivityMonitorView"),
                    Command =
                        new DelegateCommand(
                            () => this.viewManager.ShowTool<ActivityMonitorViewModel>()),
                    InputGesture = new KeyGesture(Key.A, ModifierKeys.Control | ModifierKeys.Alt),
                    InputGestureText = "Ctrl+Alt+A",
                },
            };

            var viewsGroup = new GroupViewModel("ViewsGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ViewGroup)
            };


            // The group is attached to the tab before its items are added, just as the other
            // groups are.
            tab.Groups.Add(viewsGroup);

            // Views button
            var buttonViews = new PopupButtonViewModel("ViewsPopupButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Views),
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Views32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Views16"),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ViewsScreenTipDescription),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ViewsScreenTipHeader)
            };
            // The popup's child buttons are added as one batch; the popup then becomes a single
            // entry in the Views group.
            buttonViews.Items.AddRange(viewsButtons);
            viewsGroup.Items.Add(buttonViews);

            // Reset Window Scale button
            var buttonResetWindowLayout = new ButtonViewModel("ResetWindowScaleButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ResetWindowScale),
                Command = WindowCommands.ResetWindowScale,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "ResetWindowScale32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "ResetWindowScale16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ResetWindowScaleScreenTipHeader),
                ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ResetWindowScaleScreenTipDescription)
            };
            viewsGroup.Items.Add(buttonResetWindowLayout);

            // ShowHideGroup
            var showHideGroup = new GroupViewModel("ShowHideGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ShowHideGroup)
            };
            tab.Groups.Add(showHideGroup);

            // The Show/Hide icons are loaded from the assembly that defines VisibilityCommands,
            // not from this class's assembly as the other icons are.
            var visibilityAssembly = typeof(VisibilityCommands).Assembly;
            // Show/Hide buttons only have small icons and display-only gesture text; their
            // commands decide when they are enabled.
            var buttonShowAll = new ButtonViewModel("ShowAllButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ShowAll),
                Command = VisibilityCommands.ShowAll,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "ShowAll"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.ShowAllScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ShowAllScreenTipDescription),
                InputGestureText = "Alt+A"
            };
            showHideGroup.Items.Add(buttonShowAll);

            var buttonHideAll = new ButtonViewModel("HideAllButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HideAll),
                Command = VisibilityCommands.HideAll,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "HideAll"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.HideAllScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.HideAllScreenTipDescription),
                InputGestureText = "Alt+D"
            };
            showHideGroup.Items.Add(buttonHideAll);

            var buttonShowComplement = new ButtonViewModel("ShowComplementButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ShowComplement),
                Command = VisibilityCommands.ShowComplement,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "ShowComplement"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.ShowComplementScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ShowComplementScreenTipDescription),
                InputGestureText = "Alt+Q"
            };
            showHideGroup.Items.Add(buttonShowComplement);

            var buttonShowSelectionOnly = new ButtonViewModel("ShowSelectionOnlyButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ShowSelectionOnly),
                Command = VisibilityCommands.ShowSelectionOnly,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "ShowSelectionOnly"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.ShowSelectionOnlyScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ShowSelectionOnlyScreenTipDescription),
                InputGestureText = "Alt+S"
            };
            showHideGroup.Items.Add(buttonShowSelectionOnly);

            var buttonShowSelection = new ButtonViewModel("ShowSelectionButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ShowSelection),
                Command = VisibilityCommands.ShowSelection,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "ShowSelection"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.ShowSelectionScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ShowSelectionScreenTipDescription),
                InputGestureText = "Alt+Add"
            };
            showHideGroup.Items.Add(buttonShowSelection);

            // The gesture text is shown to the user exactly as written here.
            var buttonHideSelection = new ButtonViewModel("HideSelectionButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HideSelection),
                Command = VisibilityCommands.HideSelection,
                ImageSourceSmall = IconProvider.GetIcon(visibilityAssembly, "HideSelection"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.HideSelectionScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.HideSelectionScreenTipDescription),
                InputGestureText = "Alt+Substract"
            };
            showHideGroup.Items.Add(buttonHideSelection);

            // WindowGroup
            var windowGroup = new GroupViewModel("WindowGroup")
            {
                Label = this.GetLocalizedString(LocalizationKeys.WindowGroup)
            };
            tab.Groups.Add(windowGroup);

            // Window management buttons use shared WindowCommands objects, so what they do and
            // when they are enabled is decided outside this class.
            var buttonCloseAll = new ButtonViewModel("CloseAllButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.CloseAllWindows),
                Command = WindowCommands.CloseAll,
                ImageSourceLarge =
                    IconProvider.GetIcon(this.GetType().Assembly, "CloseAllWindows32"),
                ImageSourceSmall =
                    IconProvider.GetIcon(this.GetType().Assembly, "CloseAllWindows16"),
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.CloseAllWindowsScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.CloseAllWindowsScreenTipDescription)
            };
            windowGroup.Items.Add(buttonCloseAll);

            var buttonResetWindowLayout2 = new ButtonViewModel("ResetWindowLayoutButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.ResetWindowLayout),
                Command = WindowCommands.ResetWindowLayout,
                ScreenTipHeader =
                    this.GetLocalizedString(LocalizationKeys.ResetWindowLayoutScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.ResetWindowLayoutScreenTipDescription),
                ImageSourceSmall =
                    IconProvider.GetIcon(this.GetType().Assembly, "ResetWindowLayout16"),
                ImageSourceLarge =
                    IconProvider.GetIcon(this.GetType().Assembly, "ResetWindowLayout32")
            };
            windowGroup.Items.Add(buttonResetWindowLayout2);
        }

		/// <summary>
		/// Runs the add-in's command file through the workspace service with the flag set to true.
		/// The path comes from the closure built in CreateAddInsTab and is never null here, because
		/// CanExecuteAddIn keeps the command disabled otherwise.
		/// </summary>
		private void ExecuteAddIn(string cmdFilePath)
		{
			workspaceService.ExecuteCommandFile(cmdFilePath, true);
		}

		/// <summary>
		/// Passes 0 to RequestExit; whether and how the application closes is up to the application
		/// service.
		/// </summary>
		private void Exit()
		{
			this.applicationService.RequestExit(0);
		}

        /// <summary>
        /// Shared can-execute for the backstage commands that need an open workspace: export as
        /// template, archive, read script, save as command file and close.
        /// </summary>
        private bool HasWorkspaceOpened()
        {
            return workspaceService.GetCurrentWorkspace() != null;
        }

        /// <summary>
        /// Fills the backstage menu in this order: New, Open, Import (when allowed), Save, Export
        /// as Template, Archive, Read Script, Save as Command File, Close, the Recent tab, Options
        /// and Exit.
        /// </summary>
        private void InitializeBackstage()
		{
	        // A new recent workspaces view model is made on every Refresh and becomes the Recent
	        // tab's content further down.
	        var recentWorkspacesViewModel = viewModelFactory.CreateViewModel<RecentWorkspacesViewModel>();

			var newButton = new ButtonViewModel("NewButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.New),
				Command = new DelegateCommand(NewWorkspace),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "NewWorkspace32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "NewWorkspace16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.NewScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.NewScreenTipDescription),
				InputGesture = new KeyGesture(Key.N, ModifierKeys.Control),
				InputGestureText = "Ctrl+N"
			};
			this.Backstage.Items.Add(newButton);

			var openWorkspaceButton = new ButtonViewModel("OpenButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.Open),
				Command = new DelegateCommand(OpenWorkspace),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "OpenWorkspace32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "OpenWorkspace16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.OpenScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.OpenScreenTipDescription),
				InputGesture = new KeyGesture(Key.O, ModifierKeys.Control),
				InputGestureText = "Ctrl+O"
			};
			this.Backstage.Items.Add(openWorkspaceButton);

			// Checked once per rebuild, not as a can-execute: if import becomes possible or
			// impossible later, the button only appears or disappears on the next Refresh.
			if (this.CanImport())
			{
				var importWorkspaceButton = new ButtonViewModel("ImportButton")
				{
					Label = this.GetLocalizedString(LocalizationKeys.Import),
					Command = new DelegateCommand(this.Import),
					ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Import32"),
					ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Import16"),
					ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ImportScreenTipHeader),
					ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ImportScreenTipDescription),
					InputGesture = new KeyGesture(Key.I, ModifierKeys.Control),
					InputGestureText = "Ctrl+I"
				};
				this.Backstage.Items.Add(importWorkspaceButton);
			}

			// Same action, can-execute, icons and Ctrl+S gesture as the quick access Save button,
			// but with a different id, so both controls coexist.
			var saveWorkspaceButton = new ButtonViewModel("SaveButtonInFile")
			{
				Label = this.GetLocalizedString(LocalizationKeys.Save),
				Command = new DelegateCommand(Save, CanSave),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Save32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Save16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SaveScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SaveScreenTipDescription
                    ),
				InputGesture = new KeyGesture(Key.S, ModifierKeys.Control),
				InputGestureText = "Ctrl+S"
			};
			this.Backstage.Items.Add(saveWorkspaceButton);

			var saveAsTemplateButton = new ButtonViewModel("ExportAsTemplateButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.ExportAsTemplate),
				Command = new DelegateCommand(SaveAsTemplate, HasWorkspaceOpened),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "ExportAsTemplate32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "ExportAsTemplate16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ExportAsTemplateScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ExportAsTemplateScreenTipDescription),
				InputGesture = new KeyGesture(Key.T, ModifierKeys.Control | ModifierKeys.Shift),
				InputGestureText = "Ctrl+Shift+T"
			};
			this.Backstage.Items.Add(saveAsTemplateButton);

			var archiveWorkspaceButton = new ButtonViewModel("ArchiveButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.Archive),
				Command = new DelegateCommand(ArchiveWorkspace, HasWorkspaceOpened),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Archive32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Archive16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ArchiveScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ArchiveScreenTipDescription),
				InputGesture = new KeyGesture(Key.A, ModifierKeys.Control | ModifierKeys.Shift),
				InputGestureText = "Ctrl+Shift+A"
			};
			this.Backstage.Items.Add(archiveWorkspaceButton);

			var readScriptButton = new ButtonViewModel("ReadScriptButton")
			{
                Label = this.GetLocalizedString(LocalizationKeys.ReadScript),
                Command = new DelegateCommand(ReadJsCommandFile, HasWorkspaceOpened),
				ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "ExecuteScriptFile32"),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "ExecuteScriptFile16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ReadScriptScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ReadScriptScreenTipDescription),
				InputGesture = new KeyGesture(Key.R, ModifierKeys.Shift | ModifierKeys.Control),
                InputGestureText = "Ctrl+Shift+R"
			};
			this.Backstage.Items.Add(readScriptButton);

            var commandFileButton = new ButtonViewModel("SaveAsCommandFileButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.SaveAsCommandFile),
                Command = new DelegateCommand(this.SaveAsCommandFile, HasWorkspaceOpened),
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "SaveAsScript32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "SaveAsScript16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SaveAsCommandFileScreenTipHeader),
                ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.SaveAsCommandFileScreenTipDescription),
                InputGesture = new KeyGesture(Key.S, ModifierKeys.Control | ModifierKeys.Shift),
                InputGestureText = "Ctrl+Shift+S"
            };
            this.Backstage.Items.Add(commandFileButton);

		    // Ctrl+Shift+C closes the workspace through the prompting path in CloseWorkspace.
		    var closeWorkspaceButton = new ButtonViewModel("CloseButton")
		    {
		        Label = this.GetLocalizedString(LocalizationKeys.Close),
                Command = new DelegateCommand(CloseWorkspace, HasWorkspaceOpened),
		        ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Close32"),
		        ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Close16"),
		        ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.CloseScreenTipHeader),
		        ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.CloseScreenTipDescription
		            ),
                InputGesture = new KeyGesture(Key.C, ModifierKeys.Control | ModifierKeys.Shift),
                InputGestureText = "Ctrl+Shift+C"
		    };
		    this.Backstage.Items.Add(closeWorkspaceButton);

			// Recently used tab
		    var recentButton = new BackstageTabViewModel("RecentBackstageTab")
		    {
		        Header = this.GetLocalizedString(LocalizationKeys.Recent),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.RecentScreenTipHeader),
                ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.RecentScreenTipDescription
                    ),
		        Content = recentWorkspacesViewModel
		    };

            this.Backstage.Items.Add(recentButton);

            // Options
            var optionsButton = new ButtonViewModel("OptionsButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Options),
                Command = new DelegateCommand(this.ShowOptions),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Options16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.OptionsScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.OptionsScreenTipDescription),
                InputGesture = new KeyGesture(Key.F12),
                InputGestureText = "F12"
            };
            this.Backstage.Items.Add(optionsButton);

			// Exit
			var exitButton = new ButtonViewModel("ExitButton")
			{
				Label = this.GetLocalizedString(LocalizationKeys.Exit),
				Command = new DelegateCommand(this.Exit),
				ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Exit16"),
				ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.ExitScreenTipHeader),
				ScreenTipDescription = this.GetLocalizedString(LocalizationKeys.ExitScreenTipDescription),
				InputGesture = new KeyGesture(Key.F4, ModifierKeys.Alt),
				InputGestureText = "Alt+F4"
			};

			this.Backstage.Items.Add(exitButton);
		}

        /// <summary>
        /// Items shown next to the ribbon tabs: the minimize toggle, which only gets display text,
        /// and a help button that shares F1 and ShowHelpTopics with the Help tab's Help Topics
        /// button.
        /// </summary>
        private void InitializeTabPanelItems()
        {
            this.TabPanelItems.Add(new ToggleMinimizationButtonViewModel("ToggleMinimizationButton")
                {InputGestureText = "Ctrl+F1"});

            var helpButton = new ButtonViewModel("HelpButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.HelpTopics),
                Command = new DelegateCommand(this.ShowHelpTopics),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Help16"),
                InputGesture = new KeyGesture(Key.F1),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.HelpTopicsScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.HelpTopicsScreenTipDescription),
                InputGestureText = "F1"
            };
            this.TabPanelItems.Add(helpButton);
        }

        /// <summary>
        /// The call order fixes the tab order: Home, then each add-in tab, then Help.
        /// </summary>
        private void InitializeTabs()
        {
	        this.CreateHomeTab();
	        this.CreateAddInsTab();
	        this.CreateHelpTab();
		}

		/// <summary>
		/// The quick access toolbar gets Save, which has its own can-execute and a real Ctrl+S
		/// gesture, and the routed Undo and Redo commands, which only get display text. The buttons
		/// are added in the order Save, Undo, Redo.
		/// </summary>
		private void InitializeQuickAccessToolBar()
		{
            var buttonSave = new ButtonViewModel("SaveButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Save),
                Command = new DelegateCommand(Save, CanSave),
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Save32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Save16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.SaveScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.SaveScreenTipDescription),
                InputGesture = new KeyGesture(Key.S, ModifierKeys.Control),
                InputGestureText = "Ctrl+S"
            };

            var buttonUndo = new ButtonViewModel("UndoButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Undo),
                Command = ApplicationCommands.Undo,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Undo32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Undo16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.UndoScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.UndoScreenTipDescription),
                InputGestureText = "Ctrl+Z"
            };

            var buttonRedo = new ButtonViewModel("RedoButton")
            {
                Label = this.GetLocalizedString(LocalizationKeys.Redo),
                Command = ApplicationCommands.Redo,
                ImageSourceLarge = IconProvider.GetIcon(this.GetType().Assembly, "Redo32"),
                ImageSourceSmall = IconProvider.GetIcon(this.GetType().Assembly, "Redo16"),
                ScreenTipHeader = this.GetLocalizedString(LocalizationKeys.RedoScreenTipHeader),
                ScreenTipDescription =
                    this.GetLocalizedString(LocalizationKeys.RedoScreenTipDescription),
                InputGestureText = "Ctrl+Y"
            };

            this.QuickAccessToolBarCommonItems.Add(buttonSave);
            this.QuickAccessToolBarCommonItems.Add(buttonUndo);
            this.QuickAccessToolBarCommonItems.Add(buttonRedo);
		}

		/// <summary>
		/// New, Open and Import delegate the whole user flow to the presentation workspace service.
		/// </summary>
		private void NewWorkspace()
		{
            presentationWorkspaceService.Create();
		}

		private void OpenWorkspace()
		{
            presentationWorkspaceService.Open();
		}

	    /// <summary>
	    /// Read only when the backstage is built; see InitializeBackstage.
	    /// </summary>
	    private bool CanImport()
	    {
            return presentationWorkspaceService.CanImport();
	    }

		private void Import()
		{
            presentationWorkspaceService.Import();
		}

		/// <summary>
		/// The wait cursor scope is disposed when Save returns or throws, because of the using
		/// block.
		/// </summary>
		private void Save()
		{
			using (new WaitCursorScope())
			{
				this.workspaceService.Save();
			}
		}

		/// <summary>
		/// Passes the current workspace explicitly. The button is enabled only while
		/// HasWorkspaceOpened is true, so the value is normally not null.
		/// </summary>
		private void SaveAsCommandFile()
		{
            presentationWorkspaceService.SaveAsCommandFile(workspaceService.GetCurrentWorkspace());
		}

		private void SaveAsTemplate()
		{
            presentationWorkspaceService.SaveAsTemplate();
		}

		/// <summary>
		/// Shows the About dialog with a null argument, the same way ShowOptions shows its dialog.
		/// </summary>
		private void ShowAboutDialog()
		{
            dialogService.ShowDialog<AboutViewModel>(null);
		}

        /// <summary>
        /// Builds the path as executable directory, then "..\Doc", then the document name.
        /// Path.Combine does not collapse "..", so for an executable in C:\App\bin the result is
        /// C:\App\bin\..\Doc\&lt;name&gt;, which the file system resolves to
        /// C:\App\Doc\&lt;name&gt;. When the file is missing the click does nothing and shows no
        /// message.
        /// </summary>
        private void ShowJsCommandDocument( )
        {
	        var filePath = Path.Combine(
		        Path.Combine(ApplicationUtilities.GetExecutableDirectory(), @"..\Doc"), 
		        applicationConstants.JsCommandDocument);

	        if (File.Exists(filePath))
	        {
		        processService.Start(filePath);
	        }
		}

	    /// <summary>
	    /// The address comes from the application constants and is not checked before it is opened.
	    /// </summary>
	    private void ShowCustomerPortal() => processService.OpenBrowser(applicationConstants.CustomerPortalUrl);

	    /// <summary>
	    /// Unlike the two document methods, this looks for the help file directly in the executable
	    /// directory; a missing file is silently ignored.
	    /// </summary>
	    private void ShowHelpTopics()
		{
			var helpTopics = Path.Combine(ApplicationUtilities.GetExecutableDirectory(), applicationConstants.HelpTopics);

			if (File.Exists(helpTopics))
			{
				this.helpService.OpenHelp(helpTopics);
			}
		}

	    /// <summary>
	    /// Reads the website preference on each click, so a changed preference takes effect without
	    /// a Refresh; the default address is used when none is stored.
	    /// </summary>
	    private void ShowHomePage() => processService.OpenBrowser(preferencesService.Get(PreferenceKeys.Website, "http://www.vendor.example/software"));

	    private void ShowOptions()
		{
			dialogService.ShowDialog<OptionsViewModel>(null);
		}

		/// <summary>
		/// Only reachable while CanShowStatusList is true, so the address passed here is not empty.
		/// </summary>
		private void ShowStatusList() => processService.OpenBrowser(presentationPreferences.StatusListUri);

		/// <summary>
		/// Same pattern as ShowJsCommandDocument, but one level deeper in "..\Doc\UserManual" and
		/// with the user manual file name from the constants.
		/// </summary>
		private void ShowUserManual()
		{
			var file = Path.Combine(
				Path.Combine(ApplicationUtilities.GetExecutableDirectory(), @"..\Doc\UserManual"),
				applicationConstants.UserManual);

			if (File.Exists(file))
			{
				processService.Start(file);
			}
		}

		/// <summary>
		/// Closes the backstage or application menu when another part of the program asks for it
		/// through the aggregator.
		/// </summary>
		private void HandleRequestCloseApplicationMenu(RequestCloseApplicationMenuMessage msg)
		{
			this.IsApplicationMenuOpen = false;
		}

		/// <summary>
		/// A preferences change rebuilds the whole ribbon, which also reloads add-ins from the
		/// possibly changed paths and rereads CanImport.
		/// </summary>
		private void HandlePreferencesChanged(PreferencesChangedMessage m)
		{
			Refresh();
		}

		#endregion

		#region Event Handling

				/// <summary>
				/// The message may arrive on any thread, so the update is posted to the context
				/// captured in the constructor. Post is asynchronous, so the tabs change some time
				/// after the handler returns. The message is captured by the closure; the posted
				/// state argument is null and unused.
				/// </summary>
				private void HandleActiveViewChanged(ActiveViewChangedMessage msg)
				{
				this.synchronizationContext.Post(m =>
				{
					this.UpdateTabs(msg);
				}, null);
				}

				/// <summary>
				/// Replaces the contextual tab groups with the ones the active content view
				/// supplies and picks the selected tab. Only one contextual group is shown at a
				/// time.
				/// </summary>
				private void CreateContextualTabs(ContentViewModel activeContent)
				{
					 // Clearing and resetting SelectedTab first means a view that supplies no
					 // contextual tabs removes those of the previous view, instead of leaving them
					 // visible.
					 this.ContextualTabGroups.Clear( ) ;
	                this.SelectedTab = null;
					if (activeContent != null)
					{
					    // The content view decides its own contextual tabs; a null result means it
					    // has none.
					    var tabGroupViewModel = activeContent.CreateContextualTabs();
					    if (tabGroupViewModel != null)
					    {
					        this.ContextualTabGroups.Add(tabGroupViewModel);
					        // Example: a view whose group holds the tabs "Edit" and "Format" gets
					        // "Edit" selected. A group with no tabs is still added but selects
					        // nothing here.
					        var firstTab = tabGroupViewModel.Tabs.FirstOrDefault();
					        if (firstTab != null) this.SelectedTab = firstTab;
					    }
					}
					// Fallback when no contextual tab was selected. Tabs are built with Home
					// first, so Home is chosen; if Tabs is empty, SelectedTab stays null.
					if (this.SelectedTab == null)
					{
					    this.SelectedTab = Tabs.FirstOrDefault();
					}
				}

				/// <summary>
				/// A view that is not a ContentViewModel, or a null view, becomes null through the
				/// "as" cast, so contextual tabs are cleared and the first regular tab is selected.
				/// </summary>
				private void UpdateTabs(ActiveViewChangedMessage message)
				{
				this.CreateContextualTabs(message.ActivatedView as ContentViewModel);
				}

				/// <summary>
				/// Only a Close action clears the contextual tabs; every other workspace change is
				/// ignored. SelectedTab is not reset here, unlike in CreateContextualTabs.
				/// </summary>
				private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
				{
				if (msg.Action == WorkspaceChangeAction.Close)
				{
					this.ContextualTabGroups.Clear();
				}
				}
				#endregion

        #region Local Handling

        /// <summary>
        /// Every localized ribbon string in this class is looked up by one of these members through
        /// GetLocalizedString, so a new label or screen tip needs a new member here.
        /// </summary>
        private enum LocalizationKeys
        {
            About,
            ActivityMonitorView,
            Archive,
            BrowserView,
            Close,
            CloseAllWindows,
            CommandView,
            Copy,
            Cut,
            Delete,
            Exit,
            ExportAsTemplate,
            HelpTab,
            HelpTopics,
            JsCommandDocument,
            CustomerPortal,
            UserManual,
            HomePage,
            New,
            Open,
            Options,
            Paste,
            PropertiesView,
            Redo,
            ResetWindowLayout,
            ResetWindowScale,
            Save,
            SaveAsCommandFile,
            StatusList,
            StatusView,
            Undo,
            DescriptionView,
            ResultsView,
            OutputView,
            SelectAll,
            SelectNone,
            SelectComplement,
            ShowAll,
            HideAll,
            ShowSelectionOnly,
            ShowComplement,
            ShowSelection,
            HideSelection,
            HomeTab,
            NewScreenTipHeader,
            NewScreenTipDescription,
            OpenScreenTipHeader,
            OpenScreenTipDescription,
            SaveScreenTipHeader,
            SaveScreenTipDescription,
            SaveAsCommandFileScreenTipHeader,
            SaveAsCommandFileScreenTipDescription,
            ExportAsTemplateScreenTipHeader,
            ExportAsTemplateScreenTipDescription,
            ArchiveScreenTipHeader,
            ArchiveScreenTipDescription,
            CloseScreenTipHeader,
            ExitScreenTipHeader,
            ExitScreenTipDescription,
            CloseScreenTipDescription,
            UndoScreenTipHeader,
            UndoScreenTipDescription,
            RedoScreenTipHeader,
            RedoScreenTipDescription,
            ClipboardGroup,
            CutScreenTipHeader,
            CutScreenTipDescription,
            CopyScreenTipHeader,
            CopyScreenTipDescription,
            PasteScreenTipHeader,
            PasteScreenTipDescription,
            DeleteScreenTipHeader,
            DeleteScreenTipDescription,
            SelectGroup,
            SelectAllScreenTipHeader,
            SelectAllScreenTipDescription,
            SelectNoneScreenTipHeader,
            SelectNoneScreenTipDescription,
            SelectComplementScreenTipHeader,
            SelectComplementScreenTipDescription,
            ViewGroup,
            Views,
            ViewsScreenTipDescription,
            ViewsScreenTipHeader,
            ResetWindowScaleScreenTipHeader,
            ResetWindowScaleScreenTipDescription,
            ShowHideGroup,
            ShowAllScreenTipHeader,
            ShowAllScreenTipDescription,
            HideAllScreenTipHeader,
            HideAllScreenTipDescription,
            ShowComplementScreenTipHeader,
            ShowComplementScreenTipDescription,
            ShowSelectionOnlyScreenTipHeader,
            ShowSelectionOnlyScreenTipDescription,
            ShowSelectionScreenTipHeader,
            ShowSelectionScreenTipDescription,
            HideSelectionScreenTipHeader,
            HideSelectionScreenTipDescription,
            AddIns,
            WindowGroup,
            CloseAllWindowsScreenTipHeader,
            CloseAllWindowsScreenTipDescription,
            ResetWindowLayoutScreenTipHeader,
            ResetWindowLayoutScreenTipDescription,
            HelpGroup,
            HelpTopicsScreenTipHeader,
            HelpTopicsScreenTipDescription,
            JsCommandDocumentScreenTipHeader,
            JsCommandDocumentScreenTipDescription,
            UserManualScreenTipHeader,
            UserManualScreenTipDescription,
            StatusListScreenTipHeader,
            StatusListScreenTipDescription,
            CustomerPortalScreenTipHeader,
            CustomerPortalScreenTipDescription,
            HomePageScreenTipHeader,
            HomePageScreenTipDescription,
            AboutScreenTipHeader,
            AboutScreenTipDescription,
            OptionsScreenTipHeader,
            OptionsScreenTipDescription,
            Recent,
            RecentScreenTipHeader,
            RecentScreenTipDescription,
            ReadScript,
            ReadScriptScreenTipHeader,
            ReadScriptScreenTipDescription,
            Import,
            ImportScreenTipHeader,
            ImportScreenTipDescription
        }

        #endregion

        #region IRibbonManager interface definitions

        /// <summary>
        /// The explicit interface members return the base ribbon's collections and properties, so
        /// code that holds an IRibbonManager sees the same items that Refresh clears and rebuilds.
        /// </summary>
        ObservableCollection<TabViewModel> IRibbonManager.Tabs
        {
            get { return base.Tabs; }
        }

        ObservableCollection<ControlViewModel> IRibbonManager.TabPanelItems
        {
            get { return base.TabPanelItems; }
        }

        ObservableCollection<ControlViewModel> IRibbonManager.QuickAccessToolBarCommonItems
        {
            get { return base.QuickAccessToolBarCommonItems; }
		}

        /// <summary>
        /// Setting the tab through the interface writes the same SelectedTab that
        /// CreateContextualTabs sets, so the next active-view change may overwrite it.
        /// </summary>
        TabViewModel IRibbonManager.SelectedTab
        {
	        get { return SelectedTab; }
            set { SelectedTab = value; }
        }

        BackstageViewModel IRibbonManager.Backstage
        {
            get { return Backstage; }
        }

        /// <summary>
        /// Lets other code open or close the application menu, just as
        /// HandleRequestCloseApplicationMenu does when a message arrives.
        /// </summary>
        bool IRibbonManager.IsApplicationMenuOpen
        {
            get { return IsApplicationMenuOpen; }
            set { IsApplicationMenuOpen = value; }
        }

	    #endregion


	}
}
