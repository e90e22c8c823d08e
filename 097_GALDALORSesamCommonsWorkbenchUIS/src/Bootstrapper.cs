/*
 * Sets up and starts the workbench UI on top of the concept-core bootstrapper. ConfigureServices
 * registers the UI services, dialogs, export services and preference objects in the container.
 * RunCore then resolves them in a fixed order: it sets the culture, fills in missing preferences,
 * configures views, scripting and auto completion, composes the extensions and registers their
 * concept types, checks their licenses, and shows the shell window. Any failure in that sequence
 * writes a crash log and shuts the application down with code -1. RunStartup is a separate entry
 * point that either processes the command line or applies the preferred startup action, so the
 * services RunCore resolves must already be registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Docking;
using OBBEBEX.Commons.CrashReporting.Wpf;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Scripting.AutoCompletion;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore.Brix;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using System.Windows;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
	/// <summary>
	/// The <see cref="Bootstrapper"/> is responsible for adding the workbench UI specific components to the IoC container.
	/// </summary>
	public class Bootstrapper : ConceptCoreBootstrapper, ILocalizable
	{
		#region LocalizationKeys enum

		/// <summary>
		/// Keys passed to TraceLocalizedLine and TraceError, so startup messages are written
		/// through the localization service instead of as fixed text.
		/// </summary>
		private enum LocalizationKeys
		{
			BuildDate,
			CurrentDirectory,
			DebugMode,
			ProgramLocation,
			StartupException,
			FailToExecuteCommandInputFile,
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Assigned in RunCore only after the exiting check, so it stays null if the application is
		/// already exiting.
		/// </summary>
		public ILocalizationService LocalizationService { get; private set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Chooses a path by whether any argument follows the executable path. Both paths run
		/// inside the resolved exception handler. The outer catch only sees failures from resolving
		/// that handler or exceptions that Handle lets escape, and it traces them instead of
		/// stopping the application.
		/// </summary>
		public void RunStartup()
		{
			try
			{
				// Resolved before the branch, so a missing handler registration ends up in the
				// catch below rather than in either startup path.
				IExceptionHandler exceptionHandler = Container.Resolve<IExceptionHandler>();
				if (HasCommandLineArguments())
					exceptionHandler.Handle(() =>
					{
						ProcessCommandLineArguments(Container.Resolve<IWorkspaceService>(),Container.Resolve<IApplicationConstants>());
					});
				else
					exceptionHandler.Handle(() =>
					{
						ProcessStartupAction(Container.Resolve<IPreferencesService>(), Container.Resolve<IWorkspaceService>(),
							Container.Resolve<IPresentationWorkspaceService>(), Container.Resolve<IRecentWorkspacesService>());
					});
			}
			catch (Exception e)
			{
				this.TraceException(e);
				this.TraceLocalizedLine(LocalizationKeys.StartupException, e.Message);
				this.TraceLine("");
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Configures the services of the IoC container.
		/// </summary>
		protected override void ConfigureServices()
		{
			#region AddServices from Underlying Libraries

			// Add services from underlying libraries
			base.ConfigureServices();

			#endregion

			#region AddServices from Data Integration Client

			// Registered only if missing, like most registrations here, so a registration already
			// made by the base configuration is kept.
			Container.RegisterTypeIfMissing<ILicenseService, LicenseService>();

			#endregion

			#region AddServices from Workbench UI

			// Add missing services, i.e. do not overwrite default services
			Container.RegisterTypeIfMissing<IWorkspaceService, WorkspaceService>();
			Container.RegisterTypeIfMissing<IPresentationWorkspaceService, PresentationWorkspaceService>();
			Container.RegisterTypeIfMissing<IClipboardService, ClipboardService>();
			Container.RegisterTypeIfMissing<IApplicationService, WpfApplicationService>();
			Container.RegisterTypeIfMissing<IViewModelFactory, ViewModelFactory>();
			Container.RegisterTypeIfMissing<IViewManager, ViewManager>();
			Container.RegisterTypeIfMissing<IConceptTemplateService, ConceptTemplateService>();
			Container.RegisterTypeIfMissing<OBBEBEX.Sigma.ApplicationCore.IExceptionService, OBBEBEX.Sigma.ApplicationCore.ExceptionService>();

			// Register the preference services and preferences.
			var preferencesService = new PreferencesService();
			// The preference and constants objects are created here rather than by the container,
			// because ApplicationPreferences needs these exact instances in its constructor.
			Container.RegisterInstance<IPreferencesService>(preferencesService);
			var applicationConstants = new ApplicationConstants();
			Container.RegisterInstance<IApplicationConstants>(applicationConstants);
			// One preferences object is registered under two interfaces, so
			// IApplicationPreferences and IPresentationPreferences resolve to the same instance.
			var preferences = new ApplicationPreferences(preferencesService, applicationConstants);
			Container.RegisterInstance<IApplicationPreferences>(preferences);
			Container.RegisterInstance<IPresentationPreferences>(preferences);

			Container.RegisterTypeIfMissing<IRecentWorkspacesService, RecentWorkspacesService>();
			Container.RegisterTypeIfMissing<IMessageBoxService, MessageBoxService>();

			Container.RegisterTypeIfMissing<IFolderDialogService, FolderDialogService>();
			Container.RegisterTypeIfMissing<IOpenFileDialogService, OpenFileDialogService>();
			Container.RegisterTypeIfMissing<ISaveFileDialogService, SaveFileDialogService>();
			Container.RegisterTypeIfMissing<IDialogService, DialogService>();

			// Plot and picture export service both need to be overridden in Sesam workbench because of 1960+ plot.
			Container.RegisterTypeIfMissing<IPlotExportService, PlotExportService>();
			Container.RegisterTypeIfMissing<IPictureExportService, UI.Visualization.Wpf.PictureExportService>();

			// Register a Dispatcher service to handle the Main thread dispatcher.
			var dispatcherService = new DispatcherService();
			// A single instance is created here and registered, so every resolve of
			// IDispatcherService returns this object.
			Container.RegisterInstance<IDispatcherService>(dispatcherService);

			// Unlike the IfMissing calls, this registration is made unconditionally. RunCore casts
			// the resolved service to CompositionExtensionService, so mapping another type here
			// breaks that cast at startup.
			Container.RegisterType<IExtensionService, CompositionExtensionService>();

			// Register the undo - redo service.
			Container.RegisterType<IUndoRedoService, HydroDUndoRedoService>();

			// Register the auto completion (IntelliSense) functionality for concept commands
			Container.RegisterTypeIfMissing<IAutoCompletionProvider, AutoCompletionProvider>();

			// Register Workbench UI services.
			Container.RegisterTypeIfMissing<IBrowserViewFactory, BrowserViewFactory>();

			// Register export service (command file generation)
			Container.RegisterTypeIfMissing<IWorkspaceExportService, WorkspaceExportService>();

			#endregion
		}

		/// <summary>
		/// Runs the base start-up first, then stops quietly if the application is already exiting.
		/// Otherwise the configuration steps run in order: culture, preferences, views, scripting,
		/// auto completion, script builder, tracing, extensions, licenses, shell. Each later step
		/// relies on what the earlier ones set up.
		/// </summary>
		protected override void RunCore()
		{
			base.RunCore();
			IApplicationService applicationService = Container.Resolve<IApplicationService>();

			// When exiting, no culture, preference or shell setup happens at all.
			if (applicationService.IsExiting())
				return;

			LocalizationService = Container.Resolve<ILocalizationService>();
			IPreferencesService preferencesService = Container.Resolve<IPreferencesService>();
			IApplicationConstants applicationConstants = Container.Resolve<IApplicationConstants>();
			try
			{
				// Falls back to "en-GB" when no culture preference is stored. It is set before
				// TraceStartupInfo so the localized startup lines use it.
				LocalizationService.CurrentCulture = preferencesService.Get(PreferenceKeys.LocalizationCulture, "en-GB");

				// Defaults must be filled before later code reads them;
				// ProcessCommandLineArguments reads the default input unit file.
				ConfigurePreferenceService(preferencesService, applicationConstants);

				ConfigureViewManager(Container.Resolve<IViewManager>());

				// The namespace is added before the auto-completion provider is initialized from
				// the scripting service's namespaces.
				ConfigureScripting(Container.Resolve<IScriptingService>());

				ConfigureAutoCompletionService(Container.Resolve<IAutoCompletionProvider>(), Container.Resolve<IScriptingService>());

				ConfigureScriptBuilder(Container.Resolve<IScriptBuilder>());

				TraceStartupInfo();

				// The direct cast throws InvalidCastException if another IExtensionService
				// implementation is registered, and this aborts startup through the outer catch.
				var extensionService = (CompositionExtensionService) Container.Resolve<IExtensionService>();
				// A failure while exporting services or composing is only traced. Startup
				// continues with whatever Extensions holds.
				try
				{
					ConfigureExtensionService(extensionService);
				}
				catch (Exception ex)
				{
					this.TraceLine("Exception during extension configuration:");
					this.TraceException(ex);
				}

				// The set removes duplicates: if two extensions both require key "A",
				// CheckLicenses receives "A" once.
				var usedLicenseKeys = new HashSet<string>();
				if (extensionService.Extensions != null)
				{
					foreach (IExtension extension in extensionService.Extensions)
					{
						// Extensions are grouped by their defining assembly. Two extensions from
						// one assembly cause that assembly's concept types to be registered twice.
						Assembly assembly = extension.GetType().Assembly;
						foreach (string key in GetRequiredLicenseKeys(assembly))
							usedLicenseKeys.Add(key);

						RegisterExtensionConceptTypes(assembly, Container.Resolve<IObjectFactory>(), Container.Resolve<ISerializationService>(), Container.Resolve<IScriptingService>());
					}
					// Called whenever Extensions is not null, even if no extension requires a key
					// and the array is empty.
					CheckLicenses(usedLicenseKeys.ToArray());
				}

				// TryResolve can yield null. CreateShell then throws ArgumentNullException, which
				// the catch below turns into a crash log and shutdown.
				CreateShell(Container.TryResolve<IViewModelFactory>());
			}
			catch (Exception e)
			{
				this.TraceLine("Exception during startup:");
				this.TraceException(e);

				// Writes the crash log first, so the path exists before Explorer is asked to
				// select it.
				string logFilePath = UnhandledExceptionHandler.WriteExceptionLog(e, false);
				// Any failure to start Explorer is swallowed so the shutdown below still runs.
				try
				{
					// Try to open the explorer in order to display the crash report.
					System.Diagnostics.Process.Start("EXPLORER.EXE", "/select," + logFilePath);
				}
				catch { }

				// Kill the application if the startup failed.
				Application.Current.Shutdown(-1);
			}
		}

		/// <summary>
		/// The concept view-model extenders are registered before ShellViewModel is created, so the
		/// browser factory knows them when the shell's views are built.
		/// </summary>
		protected virtual void CreateShell(IViewModelFactory viewModelFactory)
		{
			if (viewModelFactory == null)
				throw new ArgumentNullException("viewModelFactory");

			RegisterConceptViewModelExtenders();

			// The view model comes from the factory so that its dependencies are supplied by the
			// container.
			var view = new ShellWindow { DataContext = viewModelFactory.CreateViewModel<ShellViewModel>() };
			view.Show();
		}

		#endregion

		#region Private methods

		private static bool HasCommandLineArguments()
		{
			// The first element of GetCommandLineArgs is the program itself. For example,
			// "app.exe" alone gives false and "app.exe ws" gives true.
			return Environment.GetCommandLineArgs().Skip(1).Any();
		}

		/// <summary>
		/// Makes an extension assembly's types known to the object factory, the serializer and the
		/// scripting service. Scripting learns only public concrete scriptable types and enums.
		/// </summary>
		private void RegisterExtensionConceptTypes(Assembly assembly, IObjectFactory objectFactory, ISerializationService serializationService, IScriptingService scriptingService)
		{
			objectFactory.RegisterAssembly(assembly);
			serializationService.RegisterConceptTypes(assembly);
			AddKnownTypes<IScriptableObject>(scriptingService, assembly);
			AddKnownTypes<Enum>(scriptingService, assembly);
		}

		private void AddKnownTypes<T>(IScriptingService scriptingService, Assembly assembly)
		{
			// IsPublic is false for nested types, so even public nested types are skipped. Enums
			// pass the Enum filter because enum types derive from System.Enum and are not
			// abstract. If a type in the assembly fails to load, GetTypes throws, and the
			// exception propagates to RunCore's catch.
			foreach (Type type in assembly.GetTypes().Where(type => typeof(T).IsAssignableFrom(type) && !type.IsAbstract && type.IsPublic))
				scriptingService.AddKnownType(type);
		}

		private void RegisterConceptViewModelExtenders()
		{
			IBrowserViewFactory browserViewFactory = Container.Resolve<IBrowserViewFactory>();

			// Each call links a concept interface to an extender view model and its view.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(ILoadableConcept), typeof(LoadableConceptViewModelExtender), typeof(LoadableConceptViewModelExtenderView));

			browserViewFactory.RegisterConceptViewModelExtender(typeof(IColorable), typeof(ColorableConceptViewModelExtender), typeof(ColorableConceptViewModelExtenderView));

			browserViewFactory.RegisterConceptViewModelExtender(typeof(IContainsResults), typeof(ContainsResultsConceptViewModelExtender), typeof(ContainsResultsConceptViewModelExtenderView));

			// Executable concepts get the same extender and view pair as concepts that contain
			// results.
			browserViewFactory.RegisterConceptViewModelExtender(typeof(IExecutable), typeof(ContainsResultsConceptViewModelExtender), typeof(ContainsResultsConceptViewModelExtenderView));

			browserViewFactory.RegisterConceptViewModelExtender(typeof(IRenderable), typeof(RenderableConceptViewModelExtender), typeof(RenderableConceptViewModelExtenderView));

			browserViewFactory.RegisterConceptViewModelExtender(typeof(IPlottablePart), typeof(PlottablePartConceptViewModelExtender), typeof(PlottablePartConceptViewModelExtenderView));
		}

		/// <summary>
		/// Every service is added as an exported value before Compose, so extensions can import
		/// them. The extension service also exports itself so extensions can reach it.
		/// </summary>
		private void ConfigureExtensionService(CompositionExtensionService extensionService)
		{
			extensionService.AddExportedValue(Container.Resolve<ILocalizationService>());
			extensionService.AddExportedValue(Container.Resolve<IPreferencesService>());
			extensionService.AddExportedValue(Container.Resolve<IApplicationService>());
			extensionService.AddExportedValue(Container.Resolve<IApplicationPreferences>());
			extensionService.AddExportedValue(Container.Resolve<IScriptBuilder>());
			extensionService.AddExportedValue(Container.Resolve<IScriptingService>());
			extensionService.AddExportedValue(Container.Resolve<IScriptingEnvironment>());
			extensionService.AddExportedValue(Container.Resolve<IObjectFactory>());
			extensionService.AddExportedValue(Container.Resolve<ISerializationService>());
			extensionService.AddExportedValue(Container.Resolve<IWorkspaceService>());
			extensionService.AddExportedValue(Container.Resolve<IDialogService>());
			extensionService.AddExportedValue(Container.Resolve<IMessageBoxService>());
			extensionService.AddExportedValue(Container.Resolve<IViewManager>());
			extensionService.AddExportedValue(Container.Resolve<IViewModelFactory>());
			extensionService.AddExportedValue(Container.Resolve<IClipboardService>());
			extensionService.AddExportedValue(Container.Resolve<IBrowserViewFactory>());
			extensionService.AddExportedValue(Container.Resolve<IPresentationWorkspaceService>());
			extensionService.AddExportedValue<IExtensionService>(extensionService);

			// Compose comes last; values added after this call are not part of this composition.
			extensionService.Compose();
		}

		private void ConfigureScripting(IScriptingService scriptingService)
		{
			scriptingService.AddNamespace("System.Windows");
		}

		private void ConfigureAutoCompletionService(IAutoCompletionProvider provider, IScriptingService scriptingService)
		{
			// Initialization needs the concrete types. If either service is a different
			// implementation, the provider is left uninitialized without any error.
			var autoCompletionProvider = provider as AutoCompletionProvider;
			var scripting = scriptingService as ScriptingService;
			if (scripting != null && autoCompletionProvider != null)
				autoCompletionProvider.Initialize(scripting.Context, scripting.Namespaces, scripting.GlobalTypes, scripting.GlobalObjects,
					scripting.KnownTypes);
		}

		private void ConfigureScriptBuilder(IScriptBuilder scriptBuilder)
		{
			// Registers a formatter for each concrete quantity type in the assembly that defines
			// IQuantity.
			RegisterTypeFormatterForAssembly<IQuantity>(scriptBuilder, typeof(IQuantity).Assembly);
		}

		private void RegisterTypeFormatterForAssembly<T>(IScriptBuilder scriptBuilder, Assembly assembly) where T : IQuantity
		{
			// Interfaces count as abstract, so only concrete quantity classes pass the filter.
			assembly.GetTypes().Where(type => type.Is<IQuantity>() && !type.IsAbstract)
				.ForEach(x => RegisterTypeFormatter<T>(scriptBuilder, x));
		}

		private void RegisterTypeFormatter<T>(IScriptBuilder scriptBuilder, Type type) where T : IQuantity
		{
			// Guards the generic constraint at run time, because the type arrives as a plain Type.
			if (!type.Is<T>())
				throw new ArgumentException("type");

			// The formatter only handles NaN values. For a NaN length whose display unit is "m" it
			// returns "NaN m". It returns null for every other value, or when no display unit is
			// found.
			Func<object, string> formatter = x =>
			{
				string unit;
				IQuantity q;
				// The display unit is looked up for the captured registered type, not for the
				// runtime type of x.
				if (double.IsNaN(((IQuantity)x).Value) && UnitProvider.Default.TryGetDisplayUnit(type, out q, out unit))
					return "NaN " + unit;
				return null;
			};
			scriptBuilder.RegisterFormatter(type, formatter);
		}

		/// <summary>
		/// Registers the dockable tool view models. It then maps data interfaces to the view model
		/// used to display them, so a plottable object opens in a PlotViewModel.
		/// </summary>
		private void ConfigureViewManager(IViewManager viewManager)
		{
			// Register Tool view models
			viewManager.RegisterToolViewModel<ActivityMonitorViewModel>();
			viewManager.RegisterToolViewModel<CommandViewModel>();
			viewManager.RegisterToolViewModel<OutputViewModel>();
			viewManager.RegisterToolViewModel<StatusViewModel>();
			viewManager.RegisterToolViewModel<BrowserViewModel>();
			viewManager.RegisterToolViewModel<DescriptionViewModel>();
			viewManager.RegisterToolViewModel<ListViewModel>();
			viewManager.RegisterToolViewModel<PropertiesViewModel>();
			viewManager.RegisterToolViewModel<ResultsViewModel>();

			// Configure 
			viewManager.Configure(typeof(IPlottable), typeof(PlotViewModel));
			// ITable objects open in a TableViewModel.
			viewManager.Configure(typeof(ITable), typeof(TableViewModel));
			viewManager.Configure(typeof(IVisualizationSettings), typeof(UI.Visualization.Wpf.WpfVisualizationViewModel));
		}

		/// <summary>
		/// Does nothing if a workspace is already open, so a workspace opened earlier is never
		/// replaced.
		/// </summary>
		private void ProcessStartupAction(IPreferencesService preferencesService, IWorkspaceService workspaceService,
			IPresentationWorkspaceService presentationWorkspaceService, IRecentWorkspacesService recentWorkspacesService)
		{
			if (workspaceService.GetCurrentWorkspace() != null)
				return;

			// OpenRecentWorkspace applies when no startup action preference is stored.
			var startupAction = preferencesService.Get(PreferenceKeys.StartupAction, StartupAction.OpenRecentWorkspace);
			switch (startupAction)
			{
				case StartupAction.NewWorkspace:
					presentationWorkspaceService.Create();
					break;
				case StartupAction.OpenWorkspace:
					presentationWorkspaceService.Open();
					break;
				case StartupAction.OpenRecentWorkspace:
					// Takes the item with the latest LastOpenedTime. With no recent items nothing
					// opens and the workbench starts empty.
					RecentWorkspaceItem recentWorkspace =
						recentWorkspacesService.GetRecentWorkspaceItems(false).OrderByDescending(x => x.LastOpenedTime).FirstOrDefault();
					if (recentWorkspace != null)
						workspaceService.Open(recentWorkspace.FullPath);
					break;
			}
		}

		/// <summary>
		/// Parses the raw command line relative to the current directory. A help request shows the
		/// usage text and returns before any workspace is created or opened and before any exit
		/// switch is applied.
		/// </summary>
		private void ProcessCommandLineArguments(IWorkspaceService workspaceService,IApplicationConstants applicationConstants)
		{
			var commandLineResult = CommandLineParser.Parse(Directory.GetCurrentDirectory(),Environment.CommandLine);
			if (commandLineResult.ShowHelp)
			{
				var messageBoxService = Container.Resolve<IMessageBoxService>();
				messageBoxService.Show(CommandLineParser.GetUsage(), "Usage", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var preferencesService = Container.Resolve<IPreferencesService>();
			var workspaceHelper = new WorkspaceHelper(preferencesService, applicationConstants);
			// The template is chosen up front but only used when a new workspace is created.
			string templateFile = SelectTemplateFile(workspaceHelper, commandLineResult);

			// Get the currently selected unit file from the preference service.
			string unitFile = preferencesService.Get<string>(PreferenceKeys.DefaultInputUnitDefinitionFile, null);

			// Three cases: create a new workspace, fall back to the startup action when no name is
			// given, or open the named workspace.
			if (commandLineResult.IsNewWorkspace)
			{
				// Switches only (no workspace named): the next free new workspace name in the working directory.
				string workspaceName = string.IsNullOrEmpty(commandLineResult.WorkspaceName)
					? workspaceHelper.GetNextFreeNewWorkspaceName(commandLineResult.WorkspaceFolder) : commandLineResult.WorkspaceName;
				// Uses the default unit file read from preferences, which
				// ConfigurePreferenceService already filled in if it was blank.
				workspaceService.Create(applicationConstants.WorkspaceType, commandLineResult.WorkspaceFolder, string.Empty, workspaceName,
					templateFile, unitFile, applicationConstants.WorkspaceExtension, null);

				// Saving a created workspace is needed in order to create the worksapce folder and initialize the concept catalog
				workspaceService.Save();
			}
			else if (string.IsNullOrEmpty(commandLineResult.WorkspaceName))
			{
				// Switches only (no workspace named): the start action of the preferences opens the workspace.
				ProcessStartupAction(preferencesService, workspaceService, Container.Resolve<IPresentationWorkspaceService>(),
					Container.Resolve<IRecentWorkspacesService>());
			}
			else
			{
				// The file path is the workspace folder combined with the name plus
				// WorkspaceExtension.
				var workspaceFullPath = Path.Combine(commandLineResult.WorkspaceFolder,
					commandLineResult.WorkspaceName + applicationConstants.WorkspaceExtension);
				workspaceService.Open(workspaceFullPath);
			}

			// The command file runs only if a workspace ended up open. Failures are flattened into
			// one message per line and traced, not rethrown.
			if (workspaceService.GetCurrentWorkspace() != null && !string.IsNullOrWhiteSpace(commandLineResult.CommandInputFile))
			{
				try
				{
					workspaceService.ExecuteCommandFile(commandLineResult.CommandInputFile);
				}
				catch (Exception ex)
				{
					this.TraceError(LocalizationKeys.FailToExecuteCommandInputFile, string.Join(Environment.NewLine, ex.Flatten(true).Select(x => x.Message)));
				}
			}

			// Exits with code 0 even when the command file failed.
			if (commandLineResult.ExitAfterRunning)
			{
				var applicationService = Container.Resolve<IApplicationService>();
				applicationService.Exit(0);
			}
		}

		/// <summary>
		/// Starts from the named template. A new workspace with a command input file always uses
		/// the empty template, and a trace line is written if a template name was given as well. A
		/// new workspace with no template found gets the default template.
		/// </summary>
		private string SelectTemplateFile(WorkspaceHelper workspaceHelper, CommandLineResult result)
		{
			string templateFile = workspaceHelper.GetTemplateFilePath(result.TemplateName);

			if (result.IsNewWorkspace && !string.IsNullOrWhiteSpace(result.CommandInputFile))
			{
				templateFile = workspaceHelper.GetEmptyTemplate();
				if (!string.IsNullOrWhiteSpace(result.TemplateName))
					Trace.WriteLine(string.Format("Command input file is provided, omit the template argument and use template {0}.",
						templateFile));
			}

			if (result.IsNewWorkspace && string.IsNullOrWhiteSpace(templateFile))
			{
				templateFile = workspaceHelper.GetDefaultTemplate();
			}
			// No template found (the helper answers an empty path): an empty workspace is created.
			return string.IsNullOrEmpty(templateFile) ? null : templateFile;
		}

		/// <summary>
		/// Each of the four preferences is filled with a default only when it is blank. The
		/// preferences are saved only if at least one value changed, so an already complete set
		/// causes no write.
		/// </summary>
		private void ConfigurePreferenceService(IPreferencesService preferencesService, IApplicationConstants applicationConstants)
		{
			bool dirty = false;

			// Fallback to Default Template if no template has been set
			string templateFile = preferencesService.Get<string>(PreferenceKeys.DefaultTemplateFile, null);
			if (string.IsNullOrWhiteSpace(templateFile))
			{
				preferencesService.Set(PreferenceKeys.DefaultTemplateFile, GetDefaultTemplate(preferencesService, applicationConstants));
				dirty = true;
			}

			// Fallback to default Input Unit if no Input Unit has been set.
			string unitFile = preferencesService.Get<string>(PreferenceKeys.DefaultInputUnitDefinitionFile, null);
			if (string.IsNullOrWhiteSpace(unitFile))
			{
				preferencesService.Set(PreferenceKeys.DefaultInputUnitDefinitionFile, GetDefaultInputUnit(preferencesService, applicationConstants));
				dirty = true;
			}
			
			// Fallback to current directory if no default workspace folder has been set
			string workspaceFolder = preferencesService.Get<string>(PreferenceKeys.DefaultWorkspaceFolder, null);
			if (string.IsNullOrWhiteSpace(workspaceFolder))
			{
				preferencesService.Set(PreferenceKeys.DefaultWorkspaceFolder, Directory.GetCurrentDirectory());
				dirty = true;
			}

			// Fallback to default local template folder if no local templates folder has been set
			string localTemplateFolder = preferencesService.Get<string>(PreferenceKeys.UserTemplatesFolder, null);
			if (string.IsNullOrWhiteSpace(localTemplateFolder))
			{
				var defaultUserTemplateFolder = WorkspaceHelper.GetDefaultUserTemplateFolder(applicationConstants);
				preferencesService.Set(PreferenceKeys.UserTemplatesFolder, defaultUserTemplateFolder);
				dirty = true;
			}

			// Save modified preferences to disk if needed
			if (dirty)
				preferencesService.Save();
		}

		/// <summary>
		/// A new helper is built on each call from the current preferences.
		/// </summary>
		private string GetDefaultInputUnit(IPreferencesService preferencesService, IApplicationConstants applicationConstants)
		{
			var workspaceHelper = new WorkspaceHelper(preferencesService, applicationConstants);
			return workspaceHelper.GetDefaultInputUnitFile();
		}

		/// <summary>
		/// Used only while the default template preference is blank.
		/// </summary>
		private string GetDefaultTemplate(IPreferencesService preferencesService, IApplicationConstants applicationConstants)
		{
			var workspaceHelper = new WorkspaceHelper(preferencesService, applicationConstants);
			return workspaceHelper.GetDefaultTemplate();
		}

		/// <summary>
		/// GetEntryAssembly can return null, for example when the code is hosted by unmanaged code.
		/// The executing assembly is then used for the product, version and location lines.
		/// </summary>
		private void TraceStartupInfo()
		{
			Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
			string legalCopyright = assembly.GetLegalCopyright();
			string productName = assembly.GetProductName();
			string productVersion = assembly.GetSesamVersionString();
			string buildDate = assembly.GetSesamBuildDate(true);

			this.TraceLine(string.Format("{0} {1}", productName, productVersion));
			this.TraceLine(legalCopyright);
			this.TraceLine("");
			this.TraceLocalizedLine(LocalizationKeys.ProgramLocation, assembly.Location);
			this.TraceLocalizedLine(LocalizationKeys.CurrentDirectory, Directory.GetCurrentDirectory());
			this.TraceLocalizedLine(LocalizationKeys.BuildDate, buildDate);
		}

		#endregion
	}
}
