/*
 * Hosts the application's main ribbon and docking shell. It resolves shared services from
 * ServiceContainer.Current and builds a MainViewModel as its DataContext. At startup it loads
 * plugin components and subscribes to aggregator events. It then opens a workspace, prepares a new
 * NPS workspace or runs a script, depending on the command-line entries in
 * Application.Current.Properties. After startup, the category, selection, workspace, settings and
 * message-list handlers rearrange document windows, merge category ribbons, and fill or clear the
 * property and output tool-window containers. A progress bar is driven by a queue of message
 * entries; showing and hiding it is posted to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Common;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
	/// <summary>
	///  Code behind for the main docking view.
	///  Registers to events etc.
	/// </summary>
	public partial class MainDockingViewControl : UserControl
	{
		/// <summary>
		/// One queued progress request: the text shown beside the bar and the seconds one sweep of
		/// the bar from 0 to 100 takes. Entries are matched by Message, so two requests with the
		/// same text share one entry.
		/// </summary>
		internal class ProgressbarEntry
		{
			public string Message { get; set; }
			public int NumSec { get; set; }
		}
		
		/// <summary>
		/// UpdateOutputWindows looks up OutputWindowName and ScriptToolWindowName in the dock site,
		/// and also uses ScriptToolWindowName to recognise the scripting window among the output
		/// windows.
		/// </summary>
		public const string PropertyWindowName   = "PropertyToolWindow";
		public const string BrowseWindowName     = "BrowseToolWindow";
		public const string OutputWindowName     = "OutputToolWindow";
		public const string ScriptToolWindowName = "ScriptToolWindow";
		public const string MessagesWindowName   = "MessagesToolWindow";

		private readonly IEventAggregator _eventAggregator;
		private readonly PluginService _pluginService;
		private readonly MainViewModel _mainViewModel;
		/// <summary>
		/// Categories in which the document host stays visible even when the project browser
		/// reports no selection; see IsExceptionCategory.
		/// </summary>
		private readonly string[] exceptionCategories = { "Scantlings", "CompartmentsAndLoads" };
		/// <summary>
		/// Categories in which the property grid stays visible when nothing is selected.
		/// </summary>
		private readonly string[] exceptionPropertyCategories = { "CompartmentsAndLoads", "Analyses" };
		/// <summary>
		/// Categories in which category ribbons and property tabs are still merged when nothing is
		/// selected; a category named MultiCategory is accepted as well.
		/// </summary>
		private readonly string[] exceptionRibbonCategories = { "CrossSections", "GeneralCrossSections", "Scantlings", "CompartmentsAndLoads", "Analyses", "Geometry", "TransverseBulkheads" };
		/// <summary>
		/// Set at the end of each CategoryChanged that reaches a PluginWorkspace and null until
		/// then; with null, all three exception checks return false, because none of the lists
		/// holds null.
		/// </summary>
		private PluginCategory _currentPluginCategory = null;
		private Storyboard _storyBoard = null;
		/// <summary>
		/// Pending progress requests in arrival order; after one is hidden, the first remaining
		/// entry is shown next.
		/// </summary>
		private readonly List<ProgressbarEntry> _progressEntries = new List<ProgressbarEntry>();
		/// <summary>
		/// Entry considered to be running; while it is non-null, new requests are only queued.
		/// </summary>
		private ProgressbarEntry _currentEntry = null;

		/// <summary>
		///  The only constructor. 
		///  Registers events etc.
		/// </summary>
		public MainDockingViewControl()
		{
			// Must run first, because the named XAML elements used below (commandView,
			// projectBrowserControl, UserNotesWindow) are null until it has.
			InitializeComponent();

			_eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

			_pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;

			// initial progressbar hiding and setup
			_storyBoard = null;

			// The view model receives the shared undo/redo service and becomes the binding source
			// for the whole control.
			DataContext = _mainViewModel = new MainViewModel(ServiceContainer.Current.Resolve<IUndoRedoService>());

			// InitializeControl is async void, so the constructor returns at its first await
			// (component loading). Everything before that point, including the event
			// subscriptions, has already run; component initialization and workspace opening
			// complete later.
			InitializeControl();

			commandView.UpdateJournal(_mainViewModel.CommandViewModel.Journal);

			// The project browser and the notes window share the single
			// UserNotesVM.CurrentInstance, and the browser is also handed the window itself.
			UserNotesWindow.DataContext = projectBrowserControl.UserNotesVM = UserNotesVM.CurrentInstance;
			this.projectBrowserControl.UserNotesWindow = this.UserNotesWindow;
			StatusBarService.Current.SetControl(this);
		}

		/// <summary>
		/// Startup sequence. Any exception from these steps is caught below and written to the
		/// console, so nothing escapes this async void method.
		/// </summary>
		private async void InitializeControl()
		{
			try
			{
				// in an async method, we can in-fact await before the rest proceeds.
				if (!PluginWorkspace.IsActiveProgramNauticuHull)
				{
					Console.WriteLine("Not able to start program, program name not set correctly");
					return;
				}

				var appSettings = ConfigurationManager.AppSettings;
				// The plugin configuration file name is taken from the application settings ahead
				// of any component loading.
				PluginServiceConfig.FileName = appSettings.Get("PluginConfigFile");
				string statusBarText = appSettings.Get("StatusBarName");
				try
				{
					// Adds the version to the status bar text. Any failure is swallowed and the
					// text is left as read; a missing StatusBarName setting, for example, leaves
					// it null, and Replace then throws.
					Version version = Assembly.GetExecutingAssembly().GetName().Version;
					// Example: with assembly version 22.4, the text "Nauticus Hull X" becomes
					// "Nauticus Hull version 22.4 X".
					statusBarText = statusBarText.Replace("Nauticus Hull ", $"Nauticus Hull version {version.Major}.{version.Minor} ");
					// && binds tighter than ||, so this matches versions 20.0 to 20.30 and any
					// version whose minor number is 0, for example 21.0. A match paints the status
					// bar red and appends the entry assembly's target framework name.
					if (version.Major == 20 && version.Minor < 31 || version.Minor == 0)
					{
						MainStatusBar.Background = Brushes.Firebrick;
						statusBarText = statusBarText + ".  Running " + Assembly.GetEntryAssembly()?.GetCustomAttribute<TargetFrameworkAttribute>()?.FrameworkName;
					}
				}
				catch
				{
				}
				MainStatusBar.Content = statusBarText;

				// Subscribed before the first await, so these handlers are already live while
				// components load.
				_eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
				_eventAggregator.Subscribe<CategoryChanged>(CategoryChanged);
				_eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
				_eventAggregator.Subscribe<SelectionChanging>(SelectionChanging);
				_eventAggregator.Subscribe<MessagesListChanged>(MessagesListChanged);
				_eventAggregator.Subscribe<SettingsChanged>(SettingsChanged);

				// Main window and ribbon for the main view.
				mainRibbon.IsQuickAccessToolBarCustomizeButtonVisible = false;
				mainRibbon.IsQuickAccessToolBarCustomizationEnabled = false;

				// Add in clone of Common Tasks tab into Quick Access Toolbar when stating because when user selects active project,
				// this tab is removed and then added to TabsVisible collection so the QAT would then point to a tab that doesn’t exist.
				foreach (UIElement common in mainRibbon.QuickAccessToolBarCommonItems)
				{
					UIElement clone = (UIElement)CloneService.CreateClone(common);
					mainRibbon.QuickAccessToolBarItems.Add(clone);
				}

				// Loading order: common components and the common category ribbon first, then the
				// remaining components asynchronously, then initialization. Only after that is
				// PluginWorkspace told that loading is complete.
				ComponentsHelper.LoadCommonComponents();
				ComponentsHelper.UpdateCommonCategoryGui(mainRibbon);

				await ComponentsHelper.LoadComponentsAsync();

				ComponentsHelper.InitializeComponents();

				PluginWorkspace.SetComponentsLoaded();

				// Document windows are kept when closed, so SetMainView can find and reuse them by
				// title after CloseDocuments.
				dockSite.AreDocumentWindowsDestroyedOnClose = false;

				// Gives the dialog service this control's dock site.
				var dialogService = ServiceContainer.Current.Resolve<IDockDialogService>() as DockDialogService;
				dialogService.DockSite = dockSite;

				// Snapshot of every subscription token that exists at this point for the listed
				// event types, including those made by this control and by the components just
				// loaded. It is stored in the application properties under BaseEventTokens.
				var eventTokens = new List<SubscriptionToken>();
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<CategoryChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<CalculationResultsChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<ColorPlotOptionChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<CompartmentChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<CompartmentsRegenerated>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<FrameTableChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<Graphics2DModelChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<ModelChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<ProfilePlotScaleChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<ProfilePlotSliderVisibilityChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<RangeSliderVisibleChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<SelectionChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<SelectionChanging>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<ShowAllCompartmentsChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<VisibilityFilterChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<WorkspaceChangeAction>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<WorkspaceChanged>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<WorkspaceChangedUIUpdate>());
				eventTokens.AddRange(_eventAggregator.GetSubscriptions<XPositionChanged>());

				Application.Current.Properties["BaseEventTokens"] = eventTokens;

				WorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;

				// Either a workspace is opened straight after loading, or the command line may ask
				// for a new NPS workspace or a script run.
				if (PluginWorkspace.OpenWorkspaceAfterLoad())
				{
					// The workspace is opened inside an InitializationScope. The opened, category
					// and selection messages are published only when Open returns true; comparing
					// with true also covers a missing workspace service.
					using (new InitializationScope(false, true))
					{
						if (workspaceService?.CurrentWorkspace.Open(workspaceService.ProgressFunc) == true)
						{
							workspaceService.RegisterWorkspaceChildrenInScriptingService();

							Console.WriteLine("Workspace file \"" + workspaceService.CurrentWorkspace.FileName + "\" opened successfully.");
							workspaceService.PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
							// The category and selection messages follow the opened message. The
							// selection message names this control as Sender, so this control's
							// own SelectionChanged handler, which only reacts to the project
							// browser, ignores it.
							_eventAggregator.Publish(new CategoryChanged { CategoryName = "CrossSections" });
							_eventAggregator.Publish(new SelectionChanged { Sender = this, Item = (IWorkspaceItem)((PluginWorkspace)workspaceService.CurrentWorkspace).SelectionContext.Selected, Selected = ((PluginWorkspace)workspaceService.CurrentWorkspace).SelectionContext.Selected });

							// When an NPS server argument is present, the opened workspace is
							// marked with its NPS id.
							if (Application.Current.Properties.Contains("ArgNpsServer"))
							{
								PluginWorkspace.CurrentInstance()?.SetNpsId();
							}
						}
					}

					// Any script named on the command line runs after the open attempt, with an
					// undo transaction, whether or not Open succeeded.
					RunScriptOnCommandLineIfPresent(true);
				}
				else
				{
					// A new NPS workspace is prepared only when both the NPS server and project
					// file arguments are present and no workspace instance exists yet.
					if (Application.Current.Properties.Contains("ArgNpsServer") && Application.Current.Properties.Contains("ArgProjectFile") &&
					    PluginWorkspace.CurrentInstance() == null)
					{
						// The project file is expected two folders below the fixed NPS folder. The
						// NPS folder's name becomes the vessels directory name, and its parent
						// becomes the client root.
						var projectFile = new FileInfo(Application.Current.Properties["ArgProjectFile"] as string);
						// Proceeds only when the project file does not exist yet, its grandparent
						// folder is the fixed NPS folder (compared case-insensitively) and the
						// fixed workspaces root exists. Any other case shows an error and shuts
						// down with exit code 602.
						if (!projectFile.Exists &&
						    string.Equals(projectFile.Directory.Parent?.Parent?.FullName, @"C:\MELVENIX\Workspaces\NAUTICUSHULL\NPS", StringComparison.OrdinalIgnoreCase) && Directory.Exists(@"C:\MELVENIX\Workspaces\NAUTICUSHULL"))
						{
							try
							{
								// With the check above, this is the NPS folder itself; it is
								// created if missing.
								if (!projectFile.Directory.Parent.Parent.Exists)
								{
									projectFile.Directory.Parent.Parent.Create();
								}

								var clientRoot = projectFile.Directory.Parent.Parent.Parent.FullName;
								var clientSubFolderName = projectFile.Directory.Parent.Parent.Name;

								IPluginStorageService pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
								// Storage settings are assigned only when they differ from the
								// current values.
								if (WorkspaceService.VesselsDirectoryName != clientSubFolderName)
								{
									WorkspaceService.VesselsDirectoryName = clientSubFolderName;
								}

								if (pluginStorageService.ClientRoot != clientRoot)
								{
									pluginStorageService.ClientRoot = clientRoot;
								}
								// Without multi-user storage, the server root is a _NHServer
								// folder inside the NPS folder.
								if (!PluginStorageService.IsMultiUserEnabled)
								{
									var serverRoot = Path.Combine(clientRoot, clientSubFolderName, "_NHServer");
									if (pluginStorageService.ServerRoot != serverRoot)
									{
										pluginStorageService.ServerRoot = serverRoot;
									}
								}


								// NewWorkspace receives the project file's folder name and that
								// folder's parent name; for ...\NPS\V1\P1\file this gives { "P1",
								// "V1" }.
								GlobalCommands.NewWorkspace?.Execute(new[] { projectFile.Directory.Name, projectFile.Directory.Parent.Name });
								PluginWorkspace.CurrentInstance()?.SetNpsId();

								Console.WriteLine("New workspace for NPS prepared. " + projectFile.FullName);
							}
							catch (Exception e)
							{
								MessageBox.Show("Fail to create new NPS workspace from arguments. " + e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
								Application.Current.Shutdown(601);
							}

						}
						else
						{
							MessageBox.Show("Can't create new NPS workspace when this folder does not exist: " + projectFile.Directory.Parent.Parent.FullName, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
							Application.Current.Shutdown(602);
						}
					}
					else if (Application.Current.Properties.Contains("ArgScriptFile"))
					{
						// A script argument on its own still runs, here with createUndoTransaction
						// false.
						RunScriptOnCommandLineIfPresent(false);
					}
				}
			}
			catch (Exception exception)
			{
				Console.WriteLine("Error loading components:");
				// Each exception yielded by Flatten is printed by its message.
				foreach (Exception e in exception.Flatten(true))
				{
					Console.WriteLine(e.Message);
				}
			}

			// Reached after success or after a caught exception, but not after the early return
			// for a wrong program name.
			MessagesToolWindow.IsSelected = true;
		}

		/// <summary>
		/// Reads the script named by ArgScriptFile, applies any start category, connects contract
		/// providers, then runs the script. Does nothing when no script argument is present.
		/// </summary>
		private void RunScriptOnCommandLineIfPresent(bool createUndoTransaction)
		{
			if (Application.Current.Properties.Contains("ArgScriptFile"))
			{
				var scriptName = Application.Current.Properties["ArgScriptFile"] as string;
				string script = FileHelper.OpenTextFile(scriptName);

				// A script containing relative parent paths runs with the working directory set to
				// the script's own folder, so those paths resolve from there.
				if (script.Contains(@"..\"))
				{
					Environment.CurrentDirectory = Path.GetDirectoryName(scriptName);
				}

				// The category and provider connections are set before the script runs, even when
				// the script turns out to be empty.
				SetCurrentCategory();
				ComponentsHelper.ConnectContractProvidersToClinets();

				if (script.Length > 0)
				{
					Console.WriteLine("Running scriptfile: " + scriptName);
					RunScript(script, createUndoTransaction);
				}
				else
				{
					Console.WriteLine("Not able to run, scriptfile has zero length");
				}
			}
		}

		/// <summary>
		/// Blocks on the script task's Result, so the script finishes before this returns. Each
		/// scripting message is then appended to the journal as a "//" comment line and logged at
		/// its matching level; other message types reach only the journal. The service's message
		/// log is cleared afterwards, so the next run starts empty.
		/// </summary>
		private void RunScript(string currentCommand, bool createUndoTransaction = true)
		{
			var scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
			var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
			var journalService = ServiceContainer.Current.Resolve<IJournalService>();

			_ = ScriptCommandHelper.RunScript(currentCommand, scriptingService, undoRedoService, journalService, createUndoTransaction).Result;

			foreach (var message in ((ScriptingService)scriptingService).MessageLog)
			{
				journalService.Append("//" + message.Text);

				if (message.Type == MessageType.Information)
				{
					LogService.InfoMessage("Scripting", message.Text);
				}
				else if (message.Type == MessageType.Error)
				{
					LogService.ErrorMessage("Scripting", message.Text);
				}
				else if (message.Type == MessageType.Warning)
				{
					LogService.WarningMessage("Scripting", message.Text);
				}
			}

			((ScriptingService)scriptingService).MessageLog.Clear();
		}

		/// <summary>
		/// StoreWindowLayout and LoadWindowLayout pass the same layout name, the dock site and the
		/// ribbon to RibbonViewCommands.
		/// </summary>
		public async Task StoreWindowLayout()
		{
			await RibbonViewCommands.StoreCurrentViewLayout(string.Empty, dockSite, mainRibbon);
		}
		/// <summary>
		/// A failure to load the layout is logged and otherwise ignored.
		/// </summary>
		public void LoadWindowLayout()
		{
			try
			{
				RibbonViewCommands.LoadViewLayout(string.Empty, dockSite, mainRibbon);
			}
			catch (Exception exception)
			{
				LogService.Error("Fail to load windows layout.", exception);
			}
		}

		/// <summary>
		/// Re-applies the output and scripting window flags from PluginServiceConfig whenever
		/// settings change.
		/// </summary>
		private void SettingsChanged(SettingsChanged settingChanged)
		{
			UpdateOutputWindows();
		}

		/// <summary>
		/// Closing a workspace collapses the ribbons, closes the documents and empties the output
		/// and property containers, apart from their fixed windows. Create, open and switch only
		/// retitle the main window; save and renames do nothing here.
		/// </summary>
		private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
		{
			switch (workspaceChanged.Action)
			{
				case WorkspaceChangeAction.Closed:
					ComponentsHelper.CollapseRibbons(mainRibbon);
					CloseDocuments();
					ClearOutputContainer(GetOutputContainer());
					ClearPropertyContainer(GetPropertyContainer());
					break;

				case WorkspaceChangeAction.SwitchedWorkspace:
					UpdateDocumentName(workspaceChanged.Workspace);
					break;

				case WorkspaceChangeAction.Created:
				case WorkspaceChangeAction.Opened:
					UpdateDocumentName(workspaceChanged.Workspace);
					break;

				case WorkspaceChangeAction.Saved:
				case WorkspaceChangeAction.UpdatingNameOrVesselName:
					break;
			}
		}

		/// <summary>
		/// Selects the first plugin category whose name matches ArgStartCategory, ignoring case.
		/// With no argument, no plugin service or no match, the current category is left unchanged.
		/// </summary>
		private static void SetCurrentCategory()
		{
			var startCategory = Application.Current.Properties["ArgStartCategory"] as string;
			if (!string.IsNullOrWhiteSpace(startCategory))
			{
				var service = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
				if (service != null)
				{
					foreach (var category in service.Categories)
					{
						if (string.Compare(category.Category, startCategory, StringComparison.CurrentCultureIgnoreCase) == 0)
						{
							service.CurrentCategory = category;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the output and scripting tool windows to the output container, or removes the
		/// scripting window, according to PluginServiceConfig.
		/// </summary>
		private void UpdateOutputWindows()
		{
			var container = GetOutputContainer();

			// Snapshot taken before any insertion; the positions used for the scripting window
			// below are indexes into this array.
			ToolWindow[] windows = container.Windows.OfType<ToolWindow>().ToArray();
			var resultsWindow = windows.FirstOrDefault(x => x.Name == "Results");
			var importDiagnosticsWindow = windows.FirstOrDefault(x => x.Name == "ImportDiagnostics");
			var scriptingWindow = windows.FirstOrDefault(x => x.Name == MainDockingViewControl.ScriptToolWindowName);

			if (PluginServiceConfig.ShowOutputWindow)
			{
				var outputWindow = ComponentsHelper.GetToolWindowByName(dockSite, OutputWindowName);

				// Only a window that is not docked anywhere is inserted; its OutputControl is
				// created once and reused afterwards.
				if (outputWindow.ParentContainer == null)
				{
					if (outputWindow.Content == null)
					{
						var outputControl = new OutputControl {DataContext = _mainViewModel.Output};
						outputWindow.Content = outputControl;
					}

					// Example: with windows [A, Results], the output window goes to index 1,
					// giving [A, Output, Results]. With none of the three named windows present,
					// it is appended.
					if (resultsWindow != null || importDiagnosticsWindow != null || scriptingWindow != null)
					{
						var pos = 1;
						container.Windows.Insert(pos, outputWindow);
					}
					else
					{
						container.Windows.Add(outputWindow);
					}
				}
			}

			if (PluginServiceConfig.ShowScriptingWindow)
			{
				var scriptWindow = ComponentsHelper.GetToolWindowByName(dockSite, ScriptToolWindowName);
				// The scripting window gets a new CommandView on every call, even when it is
				// already docked.
				var outputControl = new CommandView { DataContext = _mainViewModel.CommandViewModel };
				scriptWindow.Content = outputControl;
				
				if (scriptWindow.ParentContainer == null)
				{
					if (resultsWindow != null)
					{
						int pos = Array.IndexOf(windows, resultsWindow);
						container.Windows.Insert(pos, scriptWindow);
					}
					else if (importDiagnosticsWindow != null)
					{
						int pos = Array.IndexOf(windows, importDiagnosticsWindow);
						container.Windows.Insert(pos, scriptWindow);
					}
					else
					{
						container.Windows.Add(scriptWindow);
					}
				}
			}

			// A second pass over the current windows removes the scripting window when the setting
			// is off; the output window is never removed here.
			ToolWindow[] toolWindows = container.Windows.OfType<ToolWindow>().ToArray();
			foreach (var window in toolWindows)
			{
				if (window == ScriptToolWindow && !PluginServiceConfig.ShowScriptingWindow)
				{
					container.Windows.Remove(window);
				}
			}
		}

		/// <summary>
		/// Sets the title to "&lt;VesselId&gt;: &lt;FileName&gt;", with " - (NPS mode)" appended
		/// for an NPS-mode PluginWorkspace; a null workspace clears it. Nothing happens unless the
		/// main window is a RibbonWindow.
		/// </summary>
		private void UpdateDocumentName(IWorkspace workspace)
		{
			if (Application.Current.MainWindow is RibbonWindow mainWindow)
			{
				if (workspace != null)
				{
					var name = workspace.VesselId + ": " + workspace.FileName;
					if (workspace is PluginWorkspace plugWS && plugWS.IsNPSMode)
					{
						name += " - (NPS mode)";
					}
					mainWindow.DocumentName = name;
				}
				else
				{
					mainWindow.DocumentName = string.Empty;
				}
			}
		}

		/// <summary>
		/// Closes every open document window whose CanClose is true or unset; windows with CanClose
		/// false stay open. The array copy keeps the loop independent of changes that closing makes
		/// to the collection.
		/// </summary>
		private void CloseDocuments()
		{
			if (tabbedMdiHost?.DockSite != null)
			{
				var documents = workspaceDock.DockSite.DocumentWindows.ToArray();
				foreach (var dwindow in documents)
				{
					if (dwindow.IsOpen)
					{
						if (dwindow.CanClose == true ||
							dwindow.CanClose == null)
						{
							dwindow.Close();
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the ribbon from scratch. It collapses it, then merges a new base ribbon and a
		/// new view ribbon. When updateCategoryGui is true, it also merges the category ribbons and
		/// property tabs through UpdateCategoryGui.
		/// </summary>
		private void RestoreCategoryRibbonBar(bool updateCategoryGui = true)
		{
			ComponentsHelper.CollapseRibbons(mainRibbon);
			ComponentsHelper.MergeRibbon(mainRibbon, (Ribbon)new RibbonBase().Content);
			ComponentsHelper.MergeRibbon(mainRibbon, (Ribbon)new RibbonView(dockSite, mainRibbon).Content);
			if (updateCategoryGui)
			{
				UpdateCategoryGui();
			}
		}

		/// <summary>
		/// Uses the XAML propertyContainer while it still holds windows. Once it is empty, the
		/// container found for PropertyToolWindow is used, falling back to propertyContainer when
		/// none is found.
		/// </summary>
		private ToolWindowContainer GetPropertyContainer()
		{
			ToolWindowContainer propertyContainerControl;
			if (propertyContainer.Windows.Count > 0 ||
				(propertyContainerControl = ComponentsHelper.TryGetToolWindowContainer(PropertyToolWindow)) == null)
			{
				propertyContainerControl = propertyContainer;
			}

			return propertyContainerControl;
		}

		/// <summary>
		/// Clears the non-fixed property windows, then, for each GUI provider of the current
		/// category, merges its ribbon and docks its property tabs. Tool windows are looked up by
		/// tab name and added only when they have no parent.
		/// </summary>
		private void UpdateCategoryGui()
		{
			ToolWindowContainer propertyContainerControl = GetPropertyContainer();

			if (propertyContainerControl == null)
			{
				return;
			}

			ClearPropertyContainer(propertyContainerControl);

			foreach (var provider in _pluginService.CurrentCategory.GetGuiProviders())
			{
				if (provider.RibbonControl is UserControl ribbonUserControl)
				{
					var ribbonObject = ribbonUserControl.Content;
					// A provider whose ribbon control does not wrap a Ribbon is logged and skipped
					// for the merge, but its property tabs are still added.
					if (!(ribbonObject is Ribbon ribbon))
					{
						LogService.Error("RibbonControl content is not instance of Ribbon for " + provider.GetType().Name);
					}
					else
					{
						ComponentsHelper.MergeRibbon(mainRibbon, ribbon);
					}
				}

				var propertyTabs = provider.PropertyTabs;
				if (propertyTabs != null)
				{
					foreach (var tab in propertyTabs)
					{
						var toolWindow = ComponentsHelper.GetToolWindowByName(propertyContainerControl.DockSite, tab.Name);

						if (DoNotShowToolWindow(toolWindow))
						{
							continue;
						}
						toolWindow.Content = tab;
						if (toolWindow.Parent == null)
						{
							// ActualWidth is 0 before the container's first layout pass, so the
							// size is copied only once the container has been laid out.
							if (propertyContainerControl.ActualWidth > 0)
							{
								toolWindow.ContainerDockedSize = new System.Windows.Size(propertyContainerControl.ActualWidth, propertyContainerControl.ActualHeight);
							}
							
							propertyContainerControl.Windows.Add(toolWindow);
						}
					}
				}
			}

			// With more than two tabs after merging, HomeTab is selected if it exists and is not
			// already selected.
			if (mainRibbon.Tabs.Count > 2)
			{
				var homeTab = mainRibbon.Tabs.FirstOrDefault(x => x.Id == "HomeTab");
				if (homeTab != null && homeTab != mainRibbon.SelectedTab)
				{
					mainRibbon.SelectedTab = homeTab;
				}
			}
		}

		/// <summary>
		/// Hides the import diagnostics windows, identified by name, in two cases: in Geometry when
		/// the current item is not an IGeometryPart, and whenever the current item is an
		/// IGeometryPart without import diagnostics. A null window, any other window, or a
		/// workspace that is not a PluginWorkspace gives false.
		/// </summary>
		private bool DoNotShowToolWindow(ToolWindow toolWindow)
		{
			if (toolWindow != null)
			{
				if (toolWindow.Name == "ImportDiagnosticsTree" || toolWindow.Name == "ImportDiagnostics")
				{
					var workspace = _pluginService.Workspace as PluginWorkspace;
					if (workspace == null)
					{
						return false;
					}

					if (_pluginService.CurrentCategory.Category == "Geometry" && !(workspace.CurrentItem is IGeometryPart))
					{
						return true;
					}

					if (workspace.CurrentItem is IGeometryPart model && !(model.HasImportDiagnostics()))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Closes every closable window except the property window and, while scripting is enabled,
		/// the scripting window. The loop runs over a copy because Close can change the collection.
		/// </summary>
		private void ClearPropertyContainer(ToolWindowContainer propertyContainerControl)
		{
			foreach (var window in propertyContainerControl.Windows.ToArray())
			{
				if (window == PropertyToolWindow)
				{
					continue;
				}
				if (window == ScriptToolWindow && PluginServiceConfig.ShowScriptingWindow)
				{
					continue;
				}
				if (window.CanCloseResolved)
				{
					window.Close();
				}
			}
		}

		/// <summary>
		/// Runs in this order: close documents, empty the property control, switch and connect the
		/// category. Only for a PluginWorkspace are the ribbon, main views and output tabs then
		/// rebuilt. Errors are written to the console and not rethrown.
		/// </summary>
		public void CategoryChanged(CategoryChanged categoryChanged)
		{
			try
			{
				CloseDocuments();
				propertiesControl.Content = null;
				_pluginService.SetCurrentCategory(categoryChanged.CategoryName);
				ComponentsHelper.ConnectContractProvidersToClinets();

				if (_pluginService.Workspace is PluginWorkspace)
				{
					RestoreCategoryRibbonBar(true);
					// Stored for the exception checks in SelectionChanged and for
					// FillUpOutputContainer.
					_currentPluginCategory = _pluginService.CurrentCategory;

					// Set main views
					foreach (var mainViewToNamePair in _currentPluginCategory.GetMainViewsWithName())
					{
						string name = mainViewToNamePair.Value;
						var mainView = mainViewToNamePair.Key as UserControl;
						SetMainView(name, mainView, true);
					}

					ToolWindowContainer theOutputContainer = GetOutputContainer();

					// ImportDiagnostics windows are removed in every category;
					// FillUpOutputContainer may add them back if DoNotShowToolWindow allows it.
					RemoveImportDiagnosticsOutput(theOutputContainer);

					// Scantlings, CrossSections and TransverseBulkheads keep the existing output
					// windows and add their tabs. Every other category clears the non-fixed output
					// windows, and Geometry then adds its own tabs.
					if (categoryChanged.CategoryName == "Scantlings" ||
						categoryChanged.CategoryName == "CrossSections" ||
						categoryChanged.CategoryName == "TransverseBulkheads")
					{
						FillUpOutputContainer(theOutputContainer);
					}
					else
					{
						ClearOutputContainer(theOutputContainer);

						if (categoryChanged.CategoryName == "Geometry")
						{
							FillUpOutputContainer(theOutputContainer);
						}
					}

					MessagesToolWindow.IsSelected = true;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("MainDockingViewControl.CategoryChanged error " + e.Message);
			}
		}

		private void MessagesListChanged(MessagesListChanged changed)
		{
			// Handling is queued on the control's dispatcher, so it runs on the UI thread after
			// the publisher returns.
			Dispatcher.BeginInvoke((Action)(() => MessagesListChangedDispatched(changed)));
		}
		/// <summary>
		/// Tints the Messages tab by the most severe entry in the workspace log and shows the total
		/// count in its title. Example: one "System Error" error plus two warnings, with
		/// ShowSystemErrors false, gives a transparent tab titled "Messages (3)", because the error
		/// branch is taken and the warnings are not checked.
		/// </summary>
		private void MessagesListChangedDispatched(MessagesListChanged changed)
		{
			var dialogService = ServiceContainer.Current.Resolve<IDockDialogService>();
			var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
			var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
			if (workspace != null && dialogService != null)
			{
				if (workspace.MessageLog.Exists(x => x != null && x.Type == MessageType.Error))
				{
					if (PluginWorkspace.ShowSystemErrors)
					{
						MessagesToolWindow.TabTintColor = Colors.OrangeRed;
					}
					else if (workspace.MessageLog.Exists(x => x != null && x.Type == MessageType.Error && x.Description != "System Error"))
					{
						MessagesToolWindow.TabTintColor = Colors.OrangeRed;
					}
					else
					{
						MessagesToolWindow.TabTintColor = Colors.Transparent;
					}
				}
				else if (workspace.MessageLog.Exists(x => x != null && x.Type == MessageType.Warning))
				{
					MessagesToolWindow.TabTintColor = Colors.Orange;
				}
				else if (workspace.MessageLog.Count > 0)
				{
					MessagesToolWindow.TabTintColor = Colors.LightBlue;
				}
				else
				{
					MessagesToolWindow.TabTintColor = Colors.Transparent;
				}

				MessagesToolWindow.Title = "Messages (" + workspace.MessageLog.Count + ")";
			}
			else
			{
				// Without a PluginWorkspace or a dialog service, the tab is reset to the plain
				// "Messages" title.
				if (MessagesToolWindow != null)
				{
					MessagesToolWindow.TabTintColor = Colors.Transparent;
					MessagesToolWindow.Title = "Messages";
				}
			}
		}

		/// <summary>
		/// For each GUI provider of the stored category, docks its output tabs into the given
		/// container and selects each one that is added.
		/// </summary>
		private void FillUpOutputContainer(ToolWindowContainer theOutputContainer)
		{
			// Create output tabs
			foreach (var guiProvider in _currentPluginCategory.GetGuiProviders())
			{
				var outputTabs = guiProvider.OutputPaneTabs;
				if (outputTabs != null)
				{
					foreach (var tab in outputTabs)
					{
						var theToolWindow = ComponentsHelper.GetToolWindowByName(dockSite, tab.Name);

						if (DoNotShowToolWindow(theToolWindow))
						{
							continue;
						}
						// A tab Tag such as "Title = Hull Girder" has all spaces removed, giving
						// "Title=HullGirder", and the window title becomes "HullGirder".
						if (tab.Tag?.ToString() is string tag)
						{
							string title = tag.Replace(" ", "");
							var prefix = "Title=";
							if (title.StartsWith(prefix))
							{
								theToolWindow.Title = title.Substring(prefix.Length).Trim();
							}
						}
						// A window with no content takes this tab. A window already showing this
						// very tab is re-added when it is neither in this container nor docked
						// anywhere. A window showing a different tab is left alone.
						if (theToolWindow.Content == null)
						{
							theToolWindow.Content = tab;
							if (theToolWindow.ParentContainer == null)
							{
								theOutputContainer.Windows.Add(theToolWindow);
								theOutputContainer.SelectedWindow = theToolWindow;
							}
						}
						else if (theToolWindow.Content == tab && !theOutputContainer.Windows.Contains(theToolWindow) && theToolWindow.ParentContainer == null)
						{
							theOutputContainer.Windows.Add(theToolWindow);
							theOutputContainer.SelectedWindow = theToolWindow;
						}
					}
				}
			}
		}

		/// <summary>
		/// Windows are removed from the container, not closed, so their content stays set and
		/// FillUpOutputContainer's second branch can dock them again.
		/// </summary>
		private void ClearOutputContainer(ToolWindowContainer theOutputContainer)
		{
			foreach (ToolWindow window in theOutputContainer.Windows.OfType<ToolWindow>().ToArray())
			{
				if (window == OutputToolWindow || 
					window == MessagesToolWindow || 
					window == UserNotesWindow)
				{
					continue;
				}
				if (window == ScriptToolWindow && PluginServiceConfig.ShowScriptingWindow)
				{
					continue;
				}

				theOutputContainer.Windows.Remove(window);
			}
		}

		private void RemoveImportDiagnosticsOutput(ToolWindowContainer theOutputContainer)
		{
			foreach (ToolWindow window in theOutputContainer.Windows.OfType<ToolWindow>().ToArray())
			{
				// Matches on Title, whereas DoNotShowToolWindow matches on Name.
				if (window.Title == "ImportDiagnostics")
				{
					theOutputContainer.Windows.Remove(window);
				}
			}
		}

		/// <summary>
		/// Same choice as GetPropertyContainer: the XAML outputContainer while it has windows,
		/// otherwise the container found for MessagesToolWindow, otherwise outputContainer.
		/// </summary>
		private ToolWindowContainer GetOutputContainer()
		{
			ToolWindowContainer outputContainerControl;
			if (outputContainer.Windows.Count > 0 ||
				(outputContainerControl = ComponentsHelper.TryGetToolWindowContainer(MessagesToolWindow)) == null)
			{
				outputContainerControl = outputContainer;
			}

			return outputContainerControl;
		}

		/// <summary>
		/// Reuses a document window with the same title or creates one. New names replace spaces
		/// with underscores and get a leading underscore when they start with a digit, since WPF
		/// element names cannot; for example, "3D view" becomes "_3D_view". New windows are always
		/// activated; reused ones are made visible with the given content and activated only when
		/// doActivate is true.
		/// </summary>
		private void SetMainView(string tabName, UserControl mainView, bool doActivate)
		{
			// Try find preexisting view in dockSite
			var docWindow = FindView(tabName);

			if (docWindow == null)
			{
				string docWindowName = tabName.Replace(" ", "_");
				if (char.IsDigit(docWindowName[0]))
				{
					docWindowName = "_" + docWindowName;
				}

				// create a new view in dock site.
				var newDocWindow = new DocumentWindow(dockSite, docWindowName, tabName, null, mainView);
				newDocWindow.Activate(false);
			}
			else
			{
				if (docWindow.Content != mainView)
				{
					docWindow.Content = mainView;
				}

				if (docWindow.Visibility != Visibility.Visible)
				{
					docWindow.Visibility = Visibility.Visible;
				}

				if (mainView != null &&
					mainView.Visibility != Visibility.Visible)
				{
					mainView.Visibility = Visibility.Visible;
				}

				if (doActivate)
				{
					docWindow.Activate(false);
				}
			}
		}

		/// <summary>
		/// Before the selection leaves an item that provides view state, records in its current
		/// model view the title of the selected tool window in each container (null where none is
		/// selected) and the non-null selected objects.
		/// </summary>
		public void SelectionChanging(SelectionChanging e)
		{
			// stores the selected tool windows and objects in the item's current model view for restore.
			IViewStateProvider provider = e.Item as IViewStateProvider;
			if (provider != null)
			{
				List<ToolWindowContainer> tempList = new List<ToolWindowContainer>();
				foreach (var window in dockSite.ToolWindows)
				{
					// Distinct parent containers of all docked tool windows, in tool-window order.
					if (window.ParentContainer != null && !tempList.Contains(window.ParentContainer))
					{
						tempList.Add(window.ParentContainer as ToolWindowContainer);
					}
				}

				List<string> transientWindowTitles = new List<string>();
				foreach (ToolWindowContainer tWC in tempList)
				{
					ToolWindow temp = tWC.SelectedToolWindow;
					transientWindowTitles.Add(temp?.Title);
				}

				var currentModelView = (e.Item as IViewStateProvider)?.ViewContext?.GetCurrentModelView();
				if (currentModelView != null)
				{
					currentModelView.ActiveToolWindowTitles = transientWindowTitles;
					currentModelView.SelectedObjects = (_pluginService.Workspace as PluginWorkspace)?.SelectionContext.SelectedObjects.Where(a => a != null).ToList();
				}
			}
		}	

		/// <summary>
		/// Only selections published by the project browser are handled; all others are ignored.
		/// Errors are written to the console.
		/// </summary>
		private void SelectionChanged(SelectionChanged selectionChanged)
		{
			try
			{
				if (selectionChanged.Sender is ProjectBrowserControl)
				{
					// With a selection, the ribbon, document host and property grid are all shown.
					// With none, each is shown only for its exception categories; for example,
					// Analyses keeps the property grid and ribbon but collapses the document host.
					bool doActivate = selectionChanged.Selected != null;

					var doShow = doActivate || IsExceptionCategory();
					var doShowPropertyGrid = doActivate || IsExceptionCategoryForPropertyGrid();
					var doRestoreRibbonBar = doActivate || IsExceptionCategoryForRibbon();

					// The ribbon is always rebuilt; false only skips merging the category ribbons
					// and property tabs.
					RestoreCategoryRibbonBar(doRestoreRibbonBar);

					tabbedMdiHost.Visibility = doShow ? Visibility.Visible : Visibility.Collapsed;
					propertiesControl.Visibility = doShowPropertyGrid ? Visibility.Visible : Visibility.Collapsed;

					if (!(_pluginService.Workspace is PluginWorkspace workspace))
					{
						return;
					}

					if (!workspace.SelectionContext.SelectedObjects.Any())
					{
						return;
					}

					// Only the first type in the selection chooses a main view, and the view is
					// not activated. The lookup is skipped when this control's content already
					// carries that type in its Tag.
					var types = SelectionHelper.GetTypesInSelection(workspace.SelectionContext);

					if (types.Count > 0)
					{
						Type t = types.First();
						string mainViewTitle = null;
						var ctr = base.Content as UserControl;
						if (ctr?.Tag == null || (Type)ctr.Tag != t)
						{
							if ((_pluginService.CurrentCategory.GetMainView(t, out mainViewTitle)) is UserControl mainViewContent)
							{
								SetMainView(mainViewTitle, mainViewContent, false);
							}
						}
					}

					// Geometry: an empty help context, or one starting with 8_2, hides the 2D view
					// and its content and activates the 3D view. Any other context shows the 2D
					// view; a context starting with 8_1_ brings the 2D view forward, otherwise the
					// 3D view is brought forward.
					if (_pluginService.CurrentCategory.Category == "Geometry")
					{
						DocumentWindow model = FindView("3D view");
						DocumentWindow viewer2dWindow = FindView("2D view");

						string helpContext = workspace.SelectionContext.CurrentHelpContext ?? string.Empty;
						if (viewer2dWindow != null)
						{
							if (string.IsNullOrWhiteSpace(helpContext) || helpContext.StartsWith("8_2"))
							{
								if (viewer2dWindow.Visibility != Visibility.Collapsed)
								{
									viewer2dWindow.Visibility = Visibility.Collapsed;
									if (viewer2dWindow.Content is UIElement content)
									{
										content.Visibility = Visibility.Collapsed;
									}
									model?.Activate(false);
								}
							}
							else
							{
								if (viewer2dWindow.Visibility != Visibility.Visible)
								{
									viewer2dWindow.Visibility = Visibility.Visible;
									if (viewer2dWindow.Content is UIElement content)
									{
										content.Visibility = Visibility.Visible;
									}
								}

								if (helpContext.StartsWith("8_1_"))
								{
									if (tabbedMdiContainer.SelectedWindow != viewer2dWindow)
									{
										viewer2dWindow.Activate(false);
									}
								}
								else if (tabbedMdiContainer.SelectedWindow != model)
								{
									model?.Activate(false);
								}
							}
						}
					}
					else if (_pluginService.CurrentCategory.Category == "DrawingCheck")
					{
						string helpContext = workspace.SelectionContext.CurrentHelpContext ?? string.Empty;
						if (helpContext.StartsWith("7_3_"))
						{
							DocumentWindow model = FindView("Analyses");
							model?.Activate(false);
						}
						else
						{
							DocumentWindow model = FindView("3D view");
							model?.Activate(false);
						}
					}
					else
					{
						//update transient windows
						IViewStateProvider provider = selectionChanged.Item as IViewStateProvider;
						if (provider != null)
						{
							var activeToolWindowTitles = provider.ViewContext?.GetCurrentModelView().ActiveToolWindowTitles;
							if (activeToolWindowTitles != null && activeToolWindowTitles.Count > 0)
							{
								foreach (var title in activeToolWindowTitles)
								{
									var toolWindow = dockSite.ToolWindows.FirstOrDefault(p => p.Title == title);
									if (toolWindow?.IsSelected == false)
									{
										toolWindow.Activate(false);
									}
								}
								activeToolWindowTitles = null;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("MainDockingViewControl.SelectionChanged error " + e.Message);
			}
		}

		/// <summary>
		/// IsExceptionCategory, IsExceptionCategoryForRibbon and IsExceptionCategoryForPropertyGrid
		/// all read _currentPluginCategory; MultiCategory is matched on Name, while the lists are
		/// matched on Category.
		/// </summary>
		private bool IsExceptionCategory()
		{
			return exceptionCategories.Contains(_currentPluginCategory?.Category);
		}

		private bool IsExceptionCategoryForRibbon()
		{
			return _currentPluginCategory?.Name == "MultiCategory" || exceptionRibbonCategories.Contains(_currentPluginCategory?.Category);
		}

		private bool IsExceptionCategoryForPropertyGrid()
		{
			return exceptionPropertyCategories.Contains(_currentPluginCategory?.Category);
		}

		/// <summary>
		/// Returns the first document window whose title matches exactly, or null.
		/// </summary>
		private DocumentWindow FindView(string title)
		{
			foreach (var document in tabbedMdiHost.DockSite.DocumentWindows)
			{
				if (document.Title == title)
				{
					return document;
				}
			}
			return null;
		}

		/// <summary>
		/// Shortcuts are read from the current key state and the first match wins. The Ctrl+Alt+D+F
		/// chord also holds Left Ctrl and F, so it must be tested before Ctrl+F. Alt+B falls
		/// through when the background cannot be switched. Handled shortcuts return without calling
		/// the base handler.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (Keyboard.IsKeyDown(Key.LeftAlt) || 
				Keyboard.IsKeyDown(Key.RightAlt))
			{
				if (Keyboard.IsKeyDown(Key.B) && _mainViewModel.CanSwitchBackground())
				{
					_mainViewModel.SwitchBackground();
					return;
				}
			}

			if (Keyboard.IsKeyDown(Key.LeftAlt) && Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.D) && Keyboard.IsKeyDown(Key.F))
			{
				var node = (ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService)?.CurrentWorkspace as PluginWorkspace;

				// With no PluginWorkspace, or a selection that is not an IDataFlowTarget, the
				// diagram starts with a null entry.
				var current = node?.SelectionContext.Selected as IDataFlowTarget;
				var diagram = new DataFlowControl();
				var model = DataFlowService.Service as DataFlowService;
				diagram.InitDiagram(model, (current)?.DataFlowEntry as DataFlowEntry);
				diagram.Show();
				return;
			}

			if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.H))
			{
				var depot = new DepotCommands();
				depot.HistoryWorkspace();
				return;
			}

			if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.F))
			{
				GlobalCommands.OpenFrameConverter.Execute(this, null);
				return;
			}

			if (Keyboard.IsKeyDown(Key.F4) && UserNotesWindow.IsOpen)
			{
				UserNotesWindow.Activate();
				return;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Left Ctrl+Z and Left Ctrl+Y map to undo and redo when the view model allows them; the
		/// event is not marked handled.
		/// </summary>
		private void DockSite_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Z && Keyboard.IsKeyDown(Key.LeftCtrl))
			{
				if (_mainViewModel.CanUndo())
				{
					_mainViewModel.Undo();
				}
			}
			else if (e.Key == Key.Y && Keyboard.IsKeyDown(Key.LeftCtrl))
			{
				if (_mainViewModel.CanRedo())
				{
					_mainViewModel.Redo();
				}
			}
		}

		public void ShowProgressBar(string message, int numSeconds)
		{
			// Queues the request on the UI dispatcher and returns at once.
			Dispatcher.BeginInvoke((Action) (() => ShowProgressBarInternal(message, numSeconds)));
		}
		/// <summary>
		/// Adds the request unless an entry with the same message exists, in which case the first
		/// seconds value is kept. When no entry is current, starts an endlessly repeating 0-to-100
		/// animation of the bar; with numSeconds 5, each sweep takes five seconds.
		/// </summary>
		private void ShowProgressBarInternal(string message, int numSeconds)
		{
			ProgressbarEntry entry = _progressEntries.Find(e => e.Message == message);
			if (entry == null)
			{
				entry = new ProgressbarEntry { Message = message, NumSec = numSeconds };
				_progressEntries.Add(entry);
			}

			if (_currentEntry != null)
			{
				return;
			}

			DoubleAnimation doubleAnimation = new DoubleAnimation();
			doubleAnimation.From = 0;
			doubleAnimation.To = 100;
			doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(numSeconds));
			doubleAnimation.AutoReverse = false;
			doubleAnimation.RepeatBehavior = RepeatBehavior.Forever;

			_storyBoard = new Storyboard();
			_storyBoard.Children.Add(doubleAnimation);

			// The bar is registered by name on this control so the storyboard, begun with this
			// control as its container, can resolve its target.
			RegisterName(progressBar.Name, progressBar);
			
			Storyboard.SetTargetName(doubleAnimation, progressBar.Name);
			Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath(RangeBase.ValueProperty));

			progressText.Text = message;
			progressBar.Value = 0;
			progressItem.Visibility = Visibility.Visible;
			_mainViewModel.ShowProgress = true;
			_storyBoard.Begin(this);
		}

		/// <summary>
		/// Queues the hide request on the UI dispatcher and returns at once.
		/// </summary>
		public void HideProgressBar(string message)
		{
			Dispatcher.BeginInvoke((Action) (() => HideProgressBarInternal(message)));
		}

		/// <summary>
		/// Hides the bar. A null or empty message then drops every queued entry. Otherwise the
		/// matching entry is removed and, if entries remain, the first one is shown again with its
		/// own message and seconds.
		/// </summary>
		public void HideProgressBarInternal(string message)
		{
			progressItem.Visibility = Visibility.Hidden;

			if (string.IsNullOrEmpty(message))
			{
				_progressEntries.Clear();
				return;
			}

			ProgressbarEntry entry = _progressEntries.Find(e => e.Message == message);
			if (entry != null)
			{
				_progressEntries.Remove(entry);
				if (_currentEntry?.Message == entry.Message)
				{
					_currentEntry = null;
				}
			}


			if (_progressEntries.Count > 0)
			{
				ShowProgressBarInternal(_progressEntries[0].Message, _progressEntries[0].NumSec);
			}
		}
	}
}
