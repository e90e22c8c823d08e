/*
 * Starts and stops the WPF workbench around a dependency container. ConfigureServices fills the
 * container with singleton services, grouped by area. RunCore resolves and configures them:
 * localization, serialization, scripting, tasks, preferences, views, extensions and their
 * licenses. It then builds and shows the shell window. RunStartup, when called, opens a workspace
 * from the command line or from the preferred startup action, and ExitCore stops the long-running
 * services and releases licenses. Most steps are protected virtual, so a derived bootstrapper can
 * replace one area while RunCore keeps the order; the container is the state every method shares.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using OBBEBEX.Commons.CrashReporting.Wpf;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore.Autofac;
using OBBEBEX.Sigma.Scripting;
using OBBEBEX.Sigma.Scripting.Core;
using OBBEBEX.Sigma.Workbench.UI.Services;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Scripting.AutoCompletion;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore.Brix;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Workbench.UI.Views;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
    /// <summary>
    /// Represents the bootstrapper responsible for starting the application.
    /// </summary>
    public class Bootstrapper : ServiceContainerBootstrapper, ILocalizable, IBootstrapper
    {
        /// <summary>
        /// Keys passed to TraceLocalizedLine. Each Description is a format pattern whose {0}
        /// matches the single value given with the key at each call site. For example,
        /// ProgramLocation is paired with the entry assembly's location and StartupException with
        /// the exception message.
        /// </summary>
        private enum LocalizationKeys
        {
            [Description("Build date {0}")]
            BuildDate,

            [Description("Current directory {0}")]
            CurrentDirectory,

            [Description("Debug mode!")]
            DebugMode,

            [Description("Program location {0}")]
            ProgramLocation,

            [Description("Exception {0}\nBootstrapper will exit!")]
            StartupException
        }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Explicit interface implementation that forwards to the base bootstrapper's Run, so
        /// callers holding only an IBootstrapper start the same sequence as callers holding the
        /// class.
        /// </summary>
        void IBootstrapper.Run()
        {
            // Calls the inherited Run, not RunStartup; RunStartup is a separate entry point.
            Run();
        }

        /// <summary>
        /// Runs the application.
        /// </summary>
        public virtual void RunStartup()
        {
            // Both branches run their work inside IExceptionHandler.Handle, so failures in opening
            // or creating a workspace go to that handler. The outer catch only sees exceptions
            // that escape it, such as a failed resolve of the handler itself.
            try
            {
                var exceptionHandler = Container.Resolve<IExceptionHandler>();
                // Any argument after the executable path selects the command-line route, and the
                // preferred startup action is then skipped entirely.
                if (HasCommandLineArguments())
                {
                    exceptionHandler.Handle(delegate
                    {
                        ProcessCommandLineArguments(Container.Resolve<IWorkspaceService>(), Container.Resolve<IApplicationConstants>());
                    });
                }
                else
                {
                    exceptionHandler.Handle(delegate
                    {
                        ProcessStartupAction(Container.Resolve<IPreferencesService>(), Container.Resolve<IWorkspaceService>(),
                            Container.Resolve<IPresentationWorkspaceService>(), Container.Resolve<IRecentWorkspacesService>());
                    });
                }
            }
            catch (Exception ex)
            {
                // The full exception goes to the exception service first, and then only its
                // message is written as a localized trace line followed by a blank line.
                Container.Resolve<IExceptionService>().Trace(ex);
                this.TraceLocalizedLine(LocalizationKeys.StartupException, ex.Message);
                this.TraceLine(string.Empty);
            }
        }


        /// <summary>
        /// Exits the application.
        /// </summary>
        public virtual void Exit()
        {
            // Public entry point that delegates to the overridable ExitCore, so subclasses extend
            // shutdown without changing callers.
            ExitCore();
        }

        /// <summary>
        ///  Creates the container.
        /// </summary>
        /// <returns></returns>
        protected override IContainerAdapter CreateContainer()
        {
            // Supplies the concrete container that every Register and Resolve call in this class
            // works against.
            return new ServiceContainerAdapter();
        }

        /// <summary>
        /// Exits the application.
        /// </summary>
        protected virtual void ExitCore()
        {
            // The direct cast requires the registered change notification service to be a
            // ChangeNotificationService or derived from it; any other registration throws
            // InvalidCastException here, before the null check is reached.
            var cn = (ChangeNotificationService)Container.Resolve<IChangeNotificationService>();
            if (cn != null)
            {
                cn.StopAsync();
            }

            // Shutdown order is change notifications, background workers, the task execution
            // service, and finally licenses, so licenses are released only after work that may
            // hold them has been told to stop.
            var backgroundWorkerService = Container.Resolve<IBackgroundWorkerService>();
            if (backgroundWorkerService != null)
            {
                backgroundWorkerService.Terminate(false);
            }

            // As with the change notification service, a replacement ITaskExecutionService
            // registration must derive from TaskExecutionService for this cast to succeed.
            var taskService = (TaskExecutionService)Container.Resolve<ITaskExecutionService>();
            if (taskService != null)
            {
                taskService.Terminate();
            }

            var licenseService = Container.Resolve<ILicenseService>();
            if (licenseService != null)
            {
                licenseService.ReleaseAll();
            }
        }

        /// <summary>
        /// Gets the required licenses for the given assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns></returns>
        protected string[] GetRequiredLicenseKeys(Assembly assembly)
        {
            // Returns an empty array rather than null for a null assembly or a missing attribute,
            // so callers can enumerate the result without checks.
            if (assembly == null)
            {
                return new string[0];
            }

            var requiredLicensesAttribute = assembly.GetCustomAttribute<RequiredLicensesAttribute>();
            if (requiredLicensesAttribute == null)
            {
                return new string[0];
            }

            return requiredLicensesAttribute.LicenseKeys;
        }

        /// <summary>
        /// Checks the given licenses.
        /// </summary>
        /// <param name="licenseKeys">The array of the required licenses.</param>
        protected void CheckLicenses(string[] licenseKeys)
        {
            // Services are resolved outside the try block, so a failed resolve here is not caught
            // by this method's handler and propagates to RunCore's catch.
            var licenseService = Container.Resolve<ILicenseService>();
            var applicationService = Container.Resolve<IApplicationService>();
            var messageBoxService = Container.Resolve<IMessageBoxService>();
            try
            {
                // Every key is checked even after one fails, so all warning messages are gathered.
                // Example: if key A is available with a warning and key B is unavailable, one box
                // shows A's warning and then exit is requested with code 1.
                var success = true;
                StringBuilder licenseWarningMessage=new StringBuilder();
                // An empty key array skips the loop, leaves success true and shows nothing.
                foreach (var key in licenseKeys)
                {
                    LicenseInfo license = licenseService.GetLicense(key);
                    if (!string.IsNullOrWhiteSpace(license.WarningMessage))
                    {
                        licenseWarningMessage.AppendLine(license.WarningMessage);
                    }

                    success = success && license.IsAvailable;
                }

                // All warnings go into a single message box, one per line, and the box appears
                // before any exit request, whether or not the licenses were granted.
                if (licenseWarningMessage.Length > 0)
                {
                    messageBoxService.Show(licenseWarningMessage.ToString(), string.Empty, MessageBoxButtons.Ok,
                        MessageBoxIcon.Warning);
                }

                if (!success)
                {
                    applicationService.RequestExit(1);
                }
            }
            catch (Exception ex)
            {
                // Any exception while querying licenses is shown, logged with the first key (null
                // when the array is empty) and treated like a missing license with exit code 1.
                messageBoxService.Show(ex.Message, string.Empty, MessageBoxButtons.Ok, MessageBoxIcon.Error);
                this.WriteLicenseLog(ex, licenseKeys.FirstOrDefault());
                applicationService.RequestExit(1);
            }
        }

        /// <summary>
        /// Appends a license failure block to a monthly log file in the default workspace folder,
        /// creating the file if needed because the StreamWriter is opened in append mode.
        /// </summary>
        private void WriteLicenseLog(Exception licenseException, string licenseKey)
        {
            var appConstants = this.Container.Resolve<IApplicationConstants>();

            // The name is the product folder name, an underscore, the current culture's
            // abbreviated month name, the four-digit year and the .MLG extension, so every failure
            // in the same month lands in one file.
            string monthYear =appConstants.ProductFolderName + "_" + DateTime.Now.ToString("MMM") + DateTime.Now.Year.ToString() + ".MLG";
            
            // The using block disposes the writer, which flushes and closes the file even if a
            // write throws.
            using (StreamWriter writer = new StreamWriter(GALDALOR.Sesam.Commons.ConceptCore.PreferenceDefaults.DefaultWorkspaceFolder + "\\" + monthYear, true))
            {
                writer.WriteLine(Environment.NewLine);
                writer.WriteLine("***** LICENSE PROBLEMS ENCOUNTERED: *****"); 
                writer.WriteLine(DateTime.Now.ToString("dddd, dd MMMM yyyy"));
                writer.WriteLine(Environment.NewLine);
                // The message is written without a trailing newline, so the closing line of
                // asterisks follows directly on the same line as the message text.
                writer.Write(licenseException.Message);
                writer.WriteLine("*****************************************"); 
                writer.WriteLine(Environment.NewLine);
            }
        }

        /// <summary>
        /// Configures the services.
        /// </summary>
        protected override void ConfigureServices()
        {
            // Concept services are registered first and presentation services last. Because most
            // entries use RegisterTypeIfMissing, a subclass that registers a type before this
            // runs, or in an earlier group, keeps its own mapping.
            RegisterConceptServices();
            RegisterScriptingServices();
            RegisterPersistenceServices();
            RegisterCoreServices();
            RegisterPresentationServices();
        }

        /// <summary>
        /// Registers the presentation services.
        /// </summary>
        protected virtual void RegisterPresentationServices()
        {
            // Presentation singletons: workspace handling for the UI, dialogs, preferences,
            // application constants, the ribbon and view factories.
            Container.RegisterTypeIfMissing<IPresentationWorkspaceService, PresentationWorkspaceService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IClipboardService, ClipboardService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IApplicationService, WpfApplicationService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IViewModelFactory, ViewModelFactory>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IVisualizationService, VisualizationService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IViewManager, ViewManager>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IConceptTemplateService, ConceptTemplateService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IPreferencesService, PreferencesService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IApplicationConstants, ApplicationConstants>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IApplicationPreferences, ApplicationPreferences>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IPresentationPreferences, PresentationPreferences>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IRibbonManager, RibbonViewModel>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IRecentWorkspacesService, RecentWorkspacesService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IMessageBoxService, MessageBoxService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IFolderDialogService, FolderDialogService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IOpenFileDialogService, OpenFileDialogService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ISaveFileDialogService, SaveFileDialogService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IDialogService, DialogService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IPlotExportService, PlotExportService>(ServiceLifetimeOption.Singleton);
            // The dispatcher service is registered as a ready-made instance rather than a type, so
            // the container hands out this one object built with a null argument.
            Container.RegisterInstance<IDispatcherService>(new DispatcherService(null));
            Container.RegisterTypeIfMissing<IAutoCompletionProvider, AutoCompletionProvider>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IBrowserViewFactory, BrowserViewFactory>(ServiceLifetimeOption.Singleton);
        }

        /// <summary>
        /// Registers the core services.
        /// </summary>
        protected virtual void RegisterCoreServices()
        {
            // Registers the container itself under IContainerFacade so services can resolve other
            // services from it.
            Container.RegisterInstance<IContainerFacade>(Container);
            // UndoRedoService, the extension service and the package manager use RegisterType, not
            // RegisterTypeIfMissing, so these three are registered here regardless of earlier
            // registrations.
            Container.RegisterType<IUndoRedoService, UndoRedoService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IOutputService, OutputService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IChangeNotificationService, ChangeNotificationService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IExceptionHandler, TraceExceptionHandler>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IEventAggregator, EventAggregator>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ITaskExecutionService, TaskExecutionService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IBackgroundWorkerService, BackgroundWorkerService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ILocalizationService, XmlLocalizationService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IArchivingService, ArchivingService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IProcessService, ProcessService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IHelpService, LocalHelpService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IJavaScriptExportService, JavaScriptExportService>(ServiceLifetimeOption.Singleton);
            // The fully qualified name picks the ExceptionService from the Sigma application core
            // namespace.
            Container.RegisterTypeIfMissing<IExceptionService, OBBEBEX.Sigma.ApplicationCore.ExceptionService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ILicenseService, LicenseService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IRenderingService, RenderingService>(ServiceLifetimeOption.Singleton);
            Container.RegisterType<IExtensionService, CompositionExtensionService>(ServiceLifetimeOption.Singleton);
            Container.RegisterType<IPackageManager, PackageManager>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ITaskLicenseService, TaskLicensingService>(ServiceLifetimeOption.Singleton);
        }

        /// <summary>
        /// Registers the persisence services.
        /// </summary>
        protected virtual void RegisterPersistenceServices()
        {
            // Persistence singletons: the JSON serializer, the concept serialization service that
            // RunCore later casts to SerializationService, and workspace export.
            Container.RegisterTypeIfMissing<IJsonSerializer, JsonSerializer>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ISerializationService, ConceptSerializationService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IWorkspaceExportService, WorkspaceExportService>(ServiceLifetimeOption.Singleton);
        }

        /// <summary>
        /// Registers the scripting services.
        /// </summary>
        protected virtual void RegisterScriptingServices()
        {
            // Scripting singletons. RunCore resolves IScriptingEnvironment and adds it to the
            // scripting service as a global object.
            Container.RegisterTypeIfMissing<IScriptBuilder, JavaScriptBuilder>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IScriptableQuantityProvider, QuantityProvider>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IScriptingService, ScriptingService>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IScriptingEnvironment, ScriptingEnvironment>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IJournalService, JournalService>(ServiceLifetimeOption.Singleton);
        }

        /// <summary>
        /// Registers the concept services.
        /// </summary>
        protected virtual void RegisterConceptServices()
        {
            // Concept singletons. The object factory, input unit manager and template manager
            // registered here are resolved again during extension registration, preference
            // defaults and command-line processing.
            Container.RegisterTypeIfMissing<IObjectFactory, WorkspaceObjectFactory>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IWorkspaceService, WorkspaceService>(ServiceLifetimeOption.Singleton);

            Container.RegisterTypeIfMissing<IDependencyManager, DependencyManager>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IInputUnitManager, InputUnitManager>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<ITemplateManager, TemplateManager>(ServiceLifetimeOption.Singleton);
            Container.RegisterTypeIfMissing<IReportGenerator, ConceptCore.ReportGenerator.WordReportGenerator>(ServiceLifetimeOption.Singleton);

        }

        /// <summary>
        /// Runs the core part of the startup process.
        /// </summary>
        protected override void RunCore()
        {
            // Initialize the output service explicitly to make sure it is subscribed to events. This is
            // required because the service is not resolved any where except when the User Interface is
            // shown which could event occur several seconds later.
            Container.TryResolve<IOutputService>();

            // Initialize the localization service to ensure the languages point to the right action.
            var localizationService = Container.TryResolve<ILocalizationService>() as XmlLocalizationService;
            // The cast yields null for any other ILocalizationService implementation, and the
            // locale folder is then left as that implementation sets it.
            if (localizationService != null)
            {
                // If no executable directory is found, the empty fallback makes Path.Combine
                // return the relative path "Locale", which resolves against the current directory.
                var executableDirectory = ApplicationUtilities.GetExecutableDirectory() ?? string.Empty;
                localizationService.RootDirectory = Path.Combine(executableDirectory, @"Locale");
                localizationService.LocalizationFolder = @"Locale";
            }


            // Configure the concept serializer to work with our own objects.
            var serializationService = (SerializationService)Container.Resolve<ISerializationService>();
            // Serialization is set up before the shell exists, so workspaces opened later can read
            // concept and quantity types. This cast requires the registered ISerializationService
            // to derive from SerializationService.
            ConfigureSerialization(serializationService);

            //Configure JSON serialization.
            var jsonSerializationService = Container.Resolve<IJsonSerializer>();
            ConfigureJSON(jsonSerializationService);


            // Configure script builder to be able to have script support.
            var scriptBuilder = Container.Resolve<IScriptBuilder>();
            // The script builder is configured twice in this method, once here and once after the
            // undo service is switched to script commands.
            ConfigureScriptBuilder(scriptBuilder);
            // This registration goes to the static DependencyService, not to the container.
            DependencyService.Current.Register(typeof(IAssemblyProvider), typeof(AssemblyProvider));

            var undoService = Container.Resolve<IUndoRedoService>();
            // Switches undo recording to script commands.
            undoService.UndoCommandType = UndoCommandType.Script;

            ConfigureScriptBuilder(scriptBuilder);

            // Creates the main scripting service instance and configure it. 
            var scriptingService = Container.TryResolve<IScriptingService>();
            // TryResolve may yield null, in which case the namespaces and global object are not
            // added here. ConfigureScripting later in this method resolves the same service with
            // Resolve.
            if (scriptingService != null)
            {
                scriptingService.AddNamespace("System");
                scriptingService.AddNamespace("System.Diagnostics");
                scriptingService.AddNamespace("System.IO");
                scriptingService.AddNamespace("System.Text");

                var scriptingEnvironment = Container.Resolve<IScriptingEnvironment>();
                if (scriptingEnvironment != null)
                {
                    // Add the scripting environment as a global object.
                    scriptingService.AddGlobalObject(scriptingEnvironment);
                }
            }

            var preferencesService = Container.Resolve<IPreferencesService>();

            // Configure the event aggregator.
            var eventAggregator = Container.Resolve<IEventAggregator>();

            // Configure the task service.
            var taskExecutionService = Container.Resolve<ITaskExecutionService>();
            if (taskExecutionService != null)
            {
                // Set the number of processors from the preference before we start configuring it.
                taskExecutionService.NumberOfProcessors = preferencesService.Get(PreferenceKeys.NumberOfLocalExecutionThreads,
                    GALDALOR.Sesam.Commons.ConceptCore.PreferenceDefaults.NumberOfLocalExecutionThreads);
                // The handler captures the task and preference services and re-reads the thread
                // count on every preferences change, not only when that key changes. A value of
                // zero or below is ignored, so the previous count stays in force.
                eventAggregator.Subscribe<PreferencesChangedMessage>(delegate(PreferencesChangedMessage message)
                {
                    // Update the number of processors to the task service if changed from the GUI.
                    var numberOfProcessors = preferencesService.Get(PreferenceKeys.NumberOfLocalExecutionThreads,
                       GALDALOR.Sesam.Commons.ConceptCore.PreferenceDefaults.NumberOfLocalExecutionThreads);
                    if (numberOfProcessors > 0)
                    {
                        taskExecutionService.NumberOfProcessors = numberOfProcessors;
                    }
                });
            }

            var taskLicenseService = Container.Resolve<ITaskLicenseService>();
            if (taskLicenseService != null)
            {
                // Static assignment: every ExecutableTaskBase instance shares this one license
                // service.
                ExecutableTaskBase.TaskLicenseService = taskLicenseService;

            }

            // Check whether the application is exiting. In this case simply return.
            if (Container.Resolve<IApplicationService>().IsExiting())
            {
                // Returning here leaves LocalizationService null and never creates the shell
                // window; the services configured above stay configured.
                return;
            }
            // The public LocalizationService property is assigned only on this path, after the
            // exit check.
            LocalizationService = Container.Resolve<ILocalizationService>();
            var applicationConstants = Container.Resolve<IApplicationConstants>();
            var inputUnitManager = Container.Resolve<IInputUnitManager>();
            var templateManager = Container.Resolve<ITemplateManager>();
            var exceptionService = Container.Resolve<IExceptionService>();

            // Configure visualization service.
            ConfigureVisualization(Container.Resolve<IVisualizationService>());
            
            try
            {

              
                // Falls back to "en-GB" when no interface language preference is stored.
                LocalizationService.CurrentCulture = preferencesService.Get(PreferenceKeys.UserInterfaceLanguage, "en-GB");

                // Configure the preference service.
                ConfigurePreferenceService(preferencesService, applicationConstants, inputUnitManager, templateManager);

                // Initializes the user interface.
                ConfigureViewManager(Container.Resolve<IViewManager>());

                // Configures the scripting service.
                ConfigureScripting(Container.Resolve<IScriptingService>());

                // Configures the auto completion service.
                ConfigureAutoCompletionService(Container.Resolve<IAutoCompletionProvider>(), Container.Resolve<IScriptingService>());

                // Write some useful information in the output.
                TraceStartupInfo();

                // Add core services to the extension service.
                var extensionService = (CompositionExtensionService)Container.Resolve<IExtensionService>();
                // Extension configuration failures are traced but do not abort startup, so the
                // shell is still created even when composition fails.
                try
                {
                    ConfigureExtensionService(extensionService);
                }
                catch (Exception ex)
                {
                    this.TraceLine("Exception during extension configuration:");
                    exceptionService.Trace(ex);
                }

                // Register extension services.
                if (extensionService.Extensions != null)
                {
                    // A set removes duplicates. For example, if two extensions both require key K,
                    // K is checked only once, in a single CheckLicenses call after every
                    // extension's types are registered.
                    var licenseKeys = new HashSet<string>();

                    foreach (var extension in extensionService.Extensions)
                    {
                        // The assembly is taken from the extension object's runtime type, so its
                        // concept, scriptable and enum types become known to the factory,
                        // serializer and scripting service.
                        var assembly = extension.GetType().Assembly;

                        foreach (var licenseKey in GetRequiredLicenseKeys(assembly))
                        {
                            licenseKeys.Add(licenseKey);
                        }
                        RegisterExtensionConceptTypes(assembly, Container.Resolve<IObjectFactory>(), Container.Resolve<ISerializationService>(), Container.Resolve<IScriptingService>());
                    }

                    // CheckLicenses may request exit with code 1, but the shell is still created
                    // on the next line; what happens after the request depends on the application
                    // service.
                    CheckLicenses(licenseKeys.ToArray());
                }
                
                // A null factory from TryResolve makes CreateShell throw ArgumentNullException,
                // which lands in the catch below and shuts the application down with code -1.
                CreateShell(Container.TryResolve<IViewModelFactory>());
            }
            catch (Exception ex)
            {
                this.TraceLine("Exception during startup:");
                exceptionService.Trace(ex);
                // The exception log is written before shutdown, and Explorer is then opened with
                // "/select," so the log file is highlighted in its folder. A failure to start
                // Explorer is ignored so the shutdown still happens.
                string logPath = UnhandledExceptionHandler.WriteExceptionLog(ex, false);
                try
                {
                    System.Diagnostics.Process.Start("EXPLORER.EXE", "/select," + logPath);
                }
                catch { }

                // Exit code -1 marks a failed startup, in contrast to the code 1 used when
                // licenses fail.
                Application.Current.Shutdown(-1);
            }
        }

        protected virtual void ConfigureVisualization(IVisualizationService visualizationService)
        {
            // Sets the visualization service's default to this identifier; subclasses override the
            // method to choose another.
            visualizationService.SetDefault("C3DC");
        }

        /// <summary>
        /// Configures the serialization service to include all concept types and other mine types.
        /// </summary>
        /// <param name="serializationService">The serialization service.</param>
        protected virtual void ConfigureSerialization(SerializationService serializationService)
        {
            // Registers the concept types from the assembly that defines WorkspaceBase and the
            // referential concept list type, which is listed explicitly.
            serializationService.RegisterConceptTypes(typeof(WorkspaceBase).Assembly);
            serializationService.RegisterTypes(new[] { typeof(ReferentialList<Concept>), });

            //Quantities
            serializationService.RegisterTypes(typeof(QuantityTypes.Mass).Assembly.ExportedTypes.Where(t => typeof(QuantityTypes.IQuantity).IsAssignableFrom(t)));
            // From each of the two quantity assemblies, registers only the exported types that
            // implement IQuantity.
            serializationService.RegisterTypes(typeof(MassLength).Assembly.ExportedTypes.Where(t => typeof(QuantityTypes.IQuantity).IsAssignableFrom(t)));
        }

        protected virtual void CreateShell(IViewModelFactory viewModelFactory)
        {
            if (viewModelFactory == null)
            {
                throw new ArgumentNullException("viewModelFactory");
            }

            // Extenders must be registered before the shell view model is created, so browser
            // views built for it can find them.
            RegisterConceptViewModelExtenders();

            var viewModel = viewModelFactory.CreateViewModel<ShellViewModel>();
            // Initial refresh to ensure proper highlight for the home tab.
            viewModel.RibbonViewModel.Refresh();
            // The window gets the view model as its DataContext and is shown here, with no
            // separate call needed.
            var view = new ShellWindow { DataContext = viewModel };
            view.Show();
        }

        private static bool HasCommandLineArguments()
        {
            // GetCommandLineArgs returns the program name as its first element, so skipping one
            // leaves only the user's arguments.
            return Environment.GetCommandLineArgs().Skip(1).Any();
        }

        protected virtual void ConfigureJSON(IJsonSerializer serializationService)
        {
            serializationService.RegisterCommonConverters();
        }

        protected virtual void RegisterExtensionConceptTypes(Assembly assembly, IObjectFactory objectFactory, ISerializationService serializationService, IScriptingService scriptingService)
        {
            // Each extension assembly's types go to the object factory and the serializer, and
            // then public scriptable classes and public enums go to the scripting service as known
            // types.
            objectFactory.RegisterAssembly(assembly);
            serializationService.RegisterConceptTypes(assembly);

            AddKnownTypes<IScriptableObject>(scriptingService, assembly);
            AddKnownTypes<Enum>(scriptingService, assembly);
        }

        protected void AddKnownTypes<T>(IScriptingService scriptingService, Assembly assembly)
        {
            // Type.IsPublic is true only for top-level public types, so nested types are skipped;
            // abstract types are skipped too. For T = Enum, every public enum qualifies, because
            // enums derive from Enum. If a type cannot be loaded, GetTypes throws
            // ReflectionTypeLoadException, which propagates to RunCore's catch.
            foreach (var type in assembly.GetTypes().Where(type => typeof(T).IsAssignableFrom(type) && !type.IsAbstract && type.IsPublic))
            {
                scriptingService.AddKnownType(type);
            }
        }

        protected virtual void RegisterConceptViewModelExtenders()
        {
            var viewFactory = Container.Resolve<IBrowserViewFactory>();
            // Maps each concept interface to an extender view model and its view. IExecutable
            // reuses the contains-results extender and view.
            viewFactory.RegisterConceptViewModelExtender(typeof(ILoadableConcept), typeof(LoadableConceptViewModelExtender), typeof(LoadableConceptViewModelExtenderView));
            //Provide Extender view for Colorable, ContainsResults, Executable etc.
            viewFactory.RegisterConceptViewModelExtender(typeof(IColorable), typeof(ColorableConceptViewModelExtender), typeof(ColorableConceptViewModelExtenderView));
            viewFactory.RegisterConceptViewModelExtender(typeof(IContainsResults), typeof(ContainsResultsConceptViewModelExtender), typeof(ContainsResultsConceptViewModelExtenderView));
            viewFactory.RegisterConceptViewModelExtender(typeof(IExecutable), typeof(ContainsResultsConceptViewModelExtender), typeof(ContainsResultsConceptViewModelExtenderView));
            viewFactory.RegisterConceptViewModelExtender(typeof(IRenderable), typeof(RenderableConceptViewModelExtender), typeof(RenderableConceptViewModelExtenderView));
            viewFactory.RegisterConceptViewModelExtender(typeof(IPlottablePart), typeof(PlottablePartConceptViewModelExtender), typeof(PlottablePartConceptViewModelExtenderView));
        }

        /// <summary>
        /// Configures the extension service to provide required services for extensions.
        /// </summary>
        /// <param name="extensionService">The extension service.</param>
        protected virtual void ConfigureExtensionService(CompositionExtensionService extensionService)
        {
            
            // Each container singleton is exported under its interface so composed extensions can
            // import the same instances that the workbench uses.
            extensionService.AddExportedValue<ILocalizationService>(Container.Resolve<ILocalizationService>());
            extensionService.AddExportedValue<IEventAggregator>(Container.Resolve<IEventAggregator>());
            extensionService.AddExportedValue<IPreferencesService>(Container.Resolve<IPreferencesService>());
            extensionService.AddExportedValue<IApplicationService>(Container.Resolve<IApplicationService>());
            extensionService.AddExportedValue<IApplicationPreferences>(Container.Resolve<IApplicationPreferences>());
            extensionService.AddExportedValue<IRibbonManager>(Container.Resolve<IRibbonManager>());
            extensionService.AddExportedValue<ITaskExecutionService>(Container.Resolve<ITaskExecutionService>());
            extensionService.AddExportedValue<IScriptBuilder>(Container.Resolve<IScriptBuilder>());

            extensionService.AddExportedValue<IScriptingService>(Container.Resolve<IScriptingService>());
            extensionService.AddExportedValue<IScriptingEnvironment>(Container.Resolve<IScriptingEnvironment>());
            extensionService.AddExportedValue<IObjectFactory>(Container.Resolve<IObjectFactory>());
            extensionService.AddExportedValue<ISerializationService>(Container.Resolve<ISerializationService>());
            extensionService.AddExportedValue<IWorkspaceService>(Container.Resolve<IWorkspaceService>());
            extensionService.AddExportedValue<IJsonSerializer>(Container.Resolve<IJsonSerializer>());
            extensionService.AddExportedValue<IDialogService>(Container.Resolve<IDialogService>());
            extensionService.AddExportedValue<IMessageBoxService>(Container.Resolve<IMessageBoxService>());
            extensionService.AddExportedValue<IProcessService>(Container.Resolve<IProcessService>());

            extensionService.AddExportedValue<IViewManager>(Container.Resolve<IViewManager>());
            extensionService.AddExportedValue<IVisualizationService>(Container.Resolve<IVisualizationService>());
            extensionService.AddExportedValue<IViewModelFactory>(Container.Resolve<IViewModelFactory>());
            extensionService.AddExportedValue<IClipboardService>(Container.Resolve<IClipboardService>());
            extensionService.AddExportedValue<IBrowserViewFactory>(Container.Resolve<IBrowserViewFactory>());
            extensionService.AddExportedValue<IPresentationWorkspaceService>(Container.Resolve<IPresentationWorkspaceService>());

            extensionService.AddExportedValue<IPackageManager>(Container.Resolve<IPackageManager>());
            // The extension service exports itself as well, and Compose runs only after every
            // value is added, so imports that need any of these services can be satisfied. The
            // cast requires CompositionExtensionService to derive from ExtensionService.
            extensionService.AddExportedValue<IExtensionService>(extensionService);
            ((ExtensionService)extensionService).Compose();
        }

        /// <summary>
        /// Configures scripting capabilities.
        /// </summary>
        /// <param name="scriptingService">The scripting service.</param>
        protected virtual void ConfigureScripting(IScriptingService scriptingService)
        {
            // Runs after RunCore has added the System namespaces and the environment global
            // object, so the scripting service then holds both sets of registrations.
            scriptingService.AddNamespace("System.Windows");
            scriptingService.RegisterCommonTypes();
            scriptingService.RegisterWorkspaceTypes();
        }

        /// <summary>
        /// Configures the auto completion service.
        /// </summary>
        /// <param name="provider">The autocompletion provider.</param>
        /// <param name="scriptingService">The scripting service.</param>
        protected virtual void ConfigureAutoCompletionService(IAutoCompletionProvider provider, IScriptingService
            scriptingService)
        {
            // Initialization happens only when both the provider and the scripting service are the
            // concrete types; with any other implementation this method does nothing.
            var autoCompletionProvider = provider as AutoCompletionProvider;
            var providerScriptingService = scriptingService as ScriptingService;

            if (providerScriptingService != null && autoCompletionProvider != null)
            {
                // Passes the scripting context and its namespaces, global types, global objects
                // and known types, so this call must follow ConfigureScripting to include its
                // registrations.
                autoCompletionProvider.Initialize(providerScriptingService.Context, providerScriptingService.Namespaces,
                    providerScriptingService.GlobalTypes, providerScriptingService.GlobalObjects,
                    providerScriptingService.KnownTypes);
            }
        }

        /// <summary>
        /// Configures the script builder.
        /// </summary>
        /// <param name="scriptBuilder">The script builder.</param>
        protected virtual void ConfigureScriptBuilder(IScriptBuilder scriptBuilder)
        {
            scriptBuilder.RegisterCommonTypes(); // Datetime coversion etc.
            scriptBuilder.RegisterWorkspaceTypes(); //Concept types
            // Formatters are registered for the non-abstract quantity types in two assemblies: the
            // one defining IQuantity and the one defining LengthAngle.
            RegisterTypeFormatterForAssembly<IQuantity>(scriptBuilder, typeof(IQuantity).Assembly);
            RegisterTypeFormatterForAssembly<IQuantity>(scriptBuilder, typeof(LengthAngle).Assembly);
        }

        protected void RegisterTypeFormatterForAssembly<T>(IScriptBuilder scriptBuilder, Assembly assembly) where T : IQuantity
        {
            // The filter always selects IQuantity types, whatever T is. RegisterTypeFormatter then
            // rejects any of them that are not T, so a T narrower than IQuantity would throw
            // ArgumentException for the other quantities.
            assembly.GetTypes().Where(type => type.Is<IQuantity>() && !type.IsAbstract).ForEach(x => RegisterTypeFormatter<T>(scriptBuilder, x));
        }

        protected void RegisterTypeFormatter<T>(IScriptBuilder scriptBuilder, Type type) where T : IQuantity
        {
            if (!type.Is<T>())
            {
                throw new ArgumentException("type");
            }

            // The formatter handles only non-finite values. For a NaN value whose type has a
            // display unit with symbol s, it returns "NaN s"; for positive and negative infinity
            // it returns "Infinity s" and "-Infinity s". A finite value, or a type with no display
            // unit, yields null.
            Func<object, string> format = delegate(object x)
            {
                if (double.IsNaN(((IQuantity)x).Value))
                {
                    string unitSymbol;
                    IQuantity unit;
                    // The display unit is looked up by the quantity's registered type, captured
                    // from the enclosing method, not from the runtime type of x.
                    if (UnitProvider.Default.TryGetDisplayUnit(type, out unit, out unitSymbol))
                    {
                        return "NaN " + unitSymbol;
                    }
                }
                else if (double.IsPositiveInfinity(((IQuantity)x).Value))
                {
                    string unitSymbol;
                    IQuantity unit;
                    if (UnitProvider.Default.TryGetDisplayUnit(type, out unit, out unitSymbol))
                    {
                        return "Infinity " + unitSymbol;
                    }
                }
                else if (double.IsNegativeInfinity(((IQuantity)x).Value))
                {
                    string unitSymbol;
                    IQuantity unit;
                    if (UnitProvider.Default.TryGetDisplayUnit(type, out unit, out unitSymbol))
                    {
                        return "-Infinity " + unitSymbol;
                    }
                }
                else if (double.IsInfinity(((IQuantity)x).Value))
                {
                    string unitSymbol;
                    IQuantity unit;
                    if (UnitProvider.Default.TryGetDisplayUnit(type, out unit, out unitSymbol))
                    {
                        return "Infinity " + unitSymbol;
                    }
                }
                else
                {
                    return null;
                }

                return null;
            };
            // The formatter is registered under the concrete quantity type being processed.
            scriptBuilder.RegisterFormatter(type, format);
        }

        /// <summary>
        /// Configures the view manager.
        /// </summary>
        /// <param name="viewManager">The view manager.</param>
        protected virtual void ConfigureViewManager(IViewManager viewManager)
        {
            // Register the tool view models.
            viewManager.RegisterToolViewModel<ActivityMonitorViewModel>();
            
            viewManager.RegisterToolViewModel<CommandViewModel>();
            viewManager.RegisterToolViewModel<OutputViewModel>();
            viewManager.RegisterToolViewModel<StatusViewModel>();
            viewManager.RegisterToolViewModel<BrowserViewModel>();
            viewManager.RegisterToolViewModel<DescriptionViewModel>();
            viewManager.RegisterToolViewModel<ListViewModel>();
            viewManager.RegisterToolViewModel<PropertiesViewModel>();
            viewManager.RegisterToolViewModel<ResultsViewModel>();

            // Configure the document view conceptviewmodels.
            viewManager.Configure(typeof(IPlottable), typeof(PlotViewModel));
            // Maps the document interfaces to the view models used to show them: plottable
            // concepts to plots and tables to table views.
            viewManager.Configure(typeof(ITable), typeof(TableViewModel));


        }

        protected virtual void ProcessStartupAction(IPreferencesService preferencesService, IWorkspaceService workspaceService, IPresentationWorkspaceService presentationWorkspaceService, IRecentWorkspacesService recentWorkspacesService)
        {
            // Returns without acting when a workspace is already open, so the startup action never
            // replaces one.
            if (workspaceService.GetCurrentWorkspace() != null)
            {
                return;
            }

            // OpenMostRecent is the default when no startup action preference is stored. Enum
            // values not listed in the switch do nothing.
            StartupAction startupAction = preferencesService.Get(PreferenceKeys.StartupAction, StartupAction.OpenMostRecent);
            switch (startupAction)
            {
                case StartupAction.NewWorkspace:
                    presentationWorkspaceService.Create();
                    break;
                case StartupAction.OpenWorkspace:
                    presentationWorkspaceService.Open();
                    break;
                case StartupAction.OpenMostRecent:
                    // The recent list is sorted by last opened time, newest first. An empty list
                    // opens nothing and leaves the application without a workspace.
                    var recentWorkspace =
                        recentWorkspacesService.GetRecentWorkspaceItems(false).OrderByDescending(x => x.LastOpenedTime).
                            FirstOrDefault();
                    if (recentWorkspace != null)
                    {
                        workspaceService.Open(recentWorkspace.FullPath, null);
                    }
                    break;
            }
        }

        protected virtual void ProcessCommandLineArguments(IWorkspaceService workspaceService, IApplicationConstants applicationConstants)
        {
            // Parses the raw full command line together with the current directory. A help request
            // shows the usage text in a message box and stops before any workspace is touched.
            var result = CommandLineParser.Parse(Directory.GetCurrentDirectory(), Environment.CommandLine);
            if (result.ShowHelp)
            {
                Container.Resolve<IMessageBoxService>().Show(CommandLineParser.GetUsage(), "Usage", MessageBoxButtons.Ok,
                   MessageBoxIcon.Information);
                return;
            }

            var preferences = Container.Resolve<IPreferencesService>();
            var templateManager = Container.Resolve<ITemplateManager>();

            // The template is chosen for both branches but used only when a new workspace is
            // created.
            var resultTemplateFile = SelectTemplateFile(templateManager, result);
            string ulfFile = preferences.Get<string>(PreferenceKeys.UnitFilePath, null);

            if (result.IsNewWorkspace)
            {
                // The new workspace takes its type and extension from the application constants
                // and its folder, name and command input file from the command line. The unit file
                // comes from the stored preference, or null if none is stored.
                workspaceService.Create(
                    applicationConstants.WorkspaceType,
                    result.WorkspaceFolder,
                    string.Empty,
                    result.WorkspaceName,
                    resultTemplateFile,
                    ulfFile,
                    applicationConstants.WorkspaceExtension,
                    result.CommandInputFile);
                // The new workspace is saved straight after creation, before any exit request
                // below.
                workspaceService.Save();
            }
            else
            {
                // Example: folder "work", name "Model" and an extension of ".ext" give
                // "work\Model.ext", which is opened with the command input file.
                var workspaceFile = Path.Combine(result.WorkspaceFolder, result.WorkspaceName + applicationConstants.WorkspaceExtension);
                workspaceService.Open(workspaceFile, result.CommandInputFile);
            }

            if (result.ExitAfterRunning)
            {
                // Requests exit with code 0 after the workspace is created or opened with its
                // command input file; the lock setting below still runs if Exit returns.
                Container.Resolve<IApplicationService>().Exit(0);
            }

            // If the workspace lock state is turned off by command line args, remember it in the workspace service,
            // so that a Save will not end with "the process cannot access the file..." 
            if (result.DontLock)
            {
                // Only WorkspaceServiceBase implementations expose LockWorkspaces, so other
                // workspace services keep their locking unchanged.
                var service = workspaceService as WorkspaceServiceBase;
                if (service != null)
                    service.LockWorkspaces = !result.DontLock;
            }
        }

        /// <summary>
        ///  select the template file according to the result returned by cmd
        /// </summary>
        /// <param name="templateManager"></param>
        /// <param name="result"></param>
        protected string SelectTemplateFile(ITemplateManager templateManager, CommandLineResult result)
        {
            // check if the template file is specified in the cmd arg
            var resultTemplateFile = templateManager.GetTemplateFilePath(result.TemplateName);

            // if it doesn't find the template file but the cmd arg CommandInputFile(-ic) has a valid t57 file path, then we select EmptyTemplate
            if (result.IsNewWorkspace && !string.IsNullOrWhiteSpace(result.CommandInputFile))
            {
                // When an input file is supplied for a new workspace, the empty template overrides
                // any named template, and a named template is then only reported in the trace.
                resultTemplateFile = templateManager.GetEmptyTemplate();

                if (!string.IsNullOrWhiteSpace(result.TemplateName))
                {
                    System.Diagnostics.Trace.WriteLine($"Command input file is provided, omit the template argument and use template {resultTemplateFile}.");
                }
            }

			// template file is absent, use default template instead
            if (result.IsNewWorkspace && String.IsNullOrWhiteSpace(resultTemplateFile))
            {
                // Falls back to the default template for a new workspace when nothing usable was
                // found. When an existing workspace is opened, the looked-up path is returned as
                // is, even if blank.
                resultTemplateFile = templateManager.GetDefaultTemplate();
            }
            return resultTemplateFile;
        }

        protected virtual void ConfigurePreferenceService(IPreferencesService preferencesService, IApplicationConstants applicationConstants, IInputUnitManager inputUnitManager, ITemplateManager templateManager)
        {
            // Each preference that is blank or unset gets a default, and the settings are saved
            // once at the end only if at least one changed. A second start with all four values
            // present therefore writes nothing.
            var saveSettings = false;
            if (string.IsNullOrWhiteSpace(preferencesService.Get<string>(PreferenceKeys.DefaultWorkspaceTemplate, null)))
            {
                preferencesService.Set(PreferenceKeys.DefaultWorkspaceTemplate, templateManager.GetDefaultTemplate());
                saveSettings = true;
            }

            if (string.IsNullOrWhiteSpace(preferencesService.Get<string>(PreferenceKeys.UnitFilePath, null)))
            {
                preferencesService.Set(PreferenceKeys.UnitFilePath, inputUnitManager.GetDefaultInputUnitFile());
                saveSettings = true;
            }

            if (string.IsNullOrWhiteSpace(preferencesService.Get<string>(PreferenceKeys.DefaultSaveFolder, null)))
            {
                // The default save folder becomes whatever the current directory is at startup.
                preferencesService.Set(PreferenceKeys.DefaultSaveFolder, Directory.GetCurrentDirectory());
                saveSettings = true;
            }


            if (string.IsNullOrWhiteSpace(preferencesService.Get<string>(PreferenceKeys.UserTemplatesFolder, null)))
            {
                // The user template folder is derived from the application constants.
                var pathToSetInPreferences = WorkspaceHelper.GetDefaultUserTemplateFolder(applicationConstants);
                preferencesService.Set(PreferenceKeys.UserTemplatesFolder, pathToSetInPreferences);
                saveSettings = true;
            }

            if (saveSettings)
            {
                preferencesService.Save();
            }
        }

        /// <summary>
        /// Traces useful startup information.
        /// </summary>
        protected virtual void TraceStartupInfo()
        {
            // GetEntryAssembly can return null, for example when the process was started from
            // unmanaged code, and the executing assembly is then used instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            var copyright = assembly.GetLegalCopyright();
            var productName = assembly.GetProductName();
            var versionInfo = assembly.GetSesamVersionString();
            var buildDate = assembly.GetSesamBuildDate(true);

            this.TraceLine(string.Format("{0} {1}", productName, versionInfo));
            this.TraceLine(copyright);
            this.TraceLine(string.Empty);
            this.TraceLocalizedLine(LocalizationKeys.ProgramLocation, assembly.Location);
            this.TraceLocalizedLine(LocalizationKeys.CurrentDirectory, Directory.GetCurrentDirectory());
            this.TraceLocalizedLine(LocalizationKeys.BuildDate, buildDate);
        }
    }
}
