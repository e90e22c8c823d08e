/*
 * Starts the WPF application and wires its global services. Startup forces the en-US culture,
 * hooks handlers for unhandled exceptions and configures logging. It then reads the -c and -t
 * command-line options and applies a theme inside a theme-update batch. Inside that batch a
 * bootstrapper registers shared services and builds a temporary workspace with a frame table and
 * scripting hooks. The license check runs last; on failure it shows a message and closes the main
 * window. The raw arguments are kept in a static field, so other code can read the first one
 * through ArgumentStartUpInputFile.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using Act;
using ActiproSoftware.Windows.Themes;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Graphics.Shared.C3DC;
using OBBEBEX.One.Licensing.ServiceFactory;
using GALDALOR.Brix.Scripting;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ComponentModel.Autofac;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.ApplicationMenuBase.UserControls;
using GALDALOR.Nauticus.FrameTable.Plugin.Commands;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using log4net.Config;
using QuantityTypes;

namespace MELVENIX.GeneralCrossSectionApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Logger named after the declaring type, App, resolved once per process.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
       
        /// <summary>
        /// Set only in OnStartup, and only when at least one argument was given; otherwise it stays
        /// null.
        /// </summary>
        private static string[] inputArgs;

        /// <summary>
        /// Returns the first raw argument, whatever it is. For "-t MetroDark model.xml" it returns
        /// "-t", and with no arguments it returns an empty string.
        /// </summary>
        public static string ArgumentStartUpInputFile
        {
            get
            {
                if (inputArgs == null)
                {
                    return string.Empty;
                }

                if (inputArgs.Length == 0)
                {
                    return string.Empty;
                }

                return inputArgs[0];
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Resources are initialised before culture, logging or theming so that later steps can
            // use them.
            new InitResource().InitResources();

            // Saves the machine's original culture name under "OrgCurrentCulture" before it is
            // overwritten, so it can still be read later.
            Properties["OrgCurrentCulture"] = Thread.CurrentThread.CurrentCulture.Name;
            // The culture is forced for the current thread and, through the Default properties
            // below, for threads created afterwards, so parsing and formatting match on every
            // thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");

            // WPF elements take their Language from this metadata, so bindings format with the
            // culture set above. OverrideMetadata can be applied only once per type in an
            // AppDomain, so this startup path must not run twice.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Both handlers are attached before logging and the bootstrapper, so failures during
            // the rest of startup are already caught.
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Reads the log4net configuration from the application configuration file; log calls
            // made before this point have no configured appenders.
            XmlConfigurator.Configure();

            Log.Info("Application started");

            // Velger riktig tema
            string setTheme = null;

            // Each option consumes the following argument. An option given as the last argument is
            // ignored, and StartsWith means "-color" also counts as "-c". Example: "-c Hull -t
            // MetroDark file" sets ArgStartCategory to "Hull" and setTheme to "MetroDark", and
            // "file" matches neither branch.
            for (var i = 0; i < e.Args.Length; i++)
            {
                if (e.Args[i].StartsWith("-c", StringComparison.CurrentCultureIgnoreCase) && i + 1 < e.Args.Length)
                {
                    i++;
                    Properties["ArgStartCategory"] = e.Args[i];
                    Log.Info($"Command line arument: -c {Properties["ArgStartCategory"]} ");
                }
                else if (e.Args[i].StartsWith("-t", StringComparison.CurrentCultureIgnoreCase) && i + 1 < e.Args.Length)
                {
                    i++;
                    setTheme = e.Args[i];
                    Log.Info("Command line arument: -t " + setTheme + " ");
                }
            }

            // The stored array still contains option names and values, not only file names.
            if (e.Args.Length != 0)
            {
                foreach (var a in e.Args)
                {
                    Log.InfoFormat("Arguments: {0}", a);
                }

                inputArgs = e.Args;
            }

            // The finally block ends the batch of theme changes even if registration or the
            // bootstrapper throws.
            ThemeManager.BeginUpdate();

            try
            {
                ThemeCatalogRegistrarBase<ThemesOfficeThemeCatalog>.Register();

                ThemeManager.AreNativeThemesEnabled = true;

                // Set default theme
                ThemeManager.CurrentTheme = ThemeName.Office2010Blue.ToString();
                // The -t value is applied as given, replacing the default. Only an exact,
                // case-sensitive "MetroDark" also changes the 3D viewer colours.
                if (!string.IsNullOrWhiteSpace(setTheme))
                {
                    ThemeManager.CurrentTheme = setTheme;

                    if (setTheme == "MetroDark")
                    {
                        // Dark version of 3D view
                        var color = Color.FromRgb(63, 63, 63);
                        // Setting both ends to the same grey and turning off the gradient gives
                        // the viewer a flat dark background.
                        DisplayOptions.ViewerBottomColor = color;
                        DisplayOptions.ViewerTopColor = color;
                        DisplayOptions.GradientBackground = false;
                    }
                }

                // The service container, workspace and scripting setup are all built here, before
                // the license check runs.
                var bootstrapper = new Bootstrapper_GeneralCrossSection();

                bootstrapper.Run();
            }
            finally
            {
                ThemeManager.EndUpdate();
            }

            // Selects all text inside a TextBox control
            // when it receives focus.
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), UIElement.GotFocusEvent, new RoutedEventHandler(TextBox_GotFocus));

            // Runs after the bootstrapper so that MainWindow can own the warning and error
            // dialogs.
            Check();
        }

        /// <summary>
        /// Checks out a license feature, reads the days left, warns when fewer than 7 remain, then
        /// checks the license back in. licensePath and status start at -1 and stay negative if
        /// CheckOut or DaysLeft throws, which leads to the closing message. If MainWindow is null,
        /// no dialog is shown and nothing is closed.
        /// </summary>
        private void Check()
        {
            long status = -1;
            long licensePath = -1;
            var errorMessage = string.Empty;
            try
            {
                LogService.ClearMessageCategory("License");

                var licensingService = LicenseServiceFactory.BuildLicensingService("Nauticus Hull V20");
                // The user may be prompted for a license file, but the check does not block
                // waiting for a license to become free.
                licensingService.PromptForFile = true;
                licensingService.WaitForLicense = false;

                var useOne = 20.0f;

                licensePath = licensingService.CheckOut("RuleCheck", useOne);

                status = licensingService.DaysLeft(licensePath);
                Log.Info("License OK. " + status + " days remaining\n" + licensingService.FlexLMHostId);

                // For example, a status of 5 yields "License will expire in 5 days." A negative
                // status also passes this test, and afterwards it triggers the closing path below.
                if (status < 7)
                {
                    var message = "License will expire in " + status + " days.";

                    LogService.InfoMessage("License", message, true);

                    // The message always goes to the log service; the dialog appears only when
                    // warn logging is enabled and a main window exists.
                    if (Log.IsWarnEnabled && MainWindow != null)
                    {
                        MessageBox.Show(MainWindow, message, "Nauticus Hull", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }

                // The license is returned right after the check, so it is only verified at startup
                // and not held while the application runs.
                licensingService.CheckIn(licensePath);
            }
            catch (Exception ex)
            {
                LogService.ErrorMessage("License", "Exception during license check.", ex, true);
                errorMessage = ex.Message;
            }

            // Either value being negative means checkout or the days query failed, whether or not
            // an exception was raised.
            if (licensePath < 0 || status < 0)
            {
                if (MainWindow != null)
                {
                    // The dialog offers only OK, so confirming it logs the failure and closes the
                    // main window.
                    if (MessageBox.Show(MainWindow, "No valid license found.\nClosing down.\n\n" + errorMessage, "Nauticus Hull", MessageBoxButton.OK, MessageBoxImage.Hand) == MessageBoxResult.OK)
                    {
                        LogService.ErrorMessage("License", "No valid license found. Closing down Nauticus Hull.", true);
                        MainWindow.Close();
                    }
                }
            }
        }

        /// <summary>
        /// ex and exception point to the same object. exception walks the InnerException chain for
        /// the log, while ex keeps the outer one for the viewer. If ExceptionObject is not an
        /// Exception, both are null and the log text is empty.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            var exception = e.ExceptionObject as Exception;
            var sb = new StringBuilder();
            while (exception != null)
            {
                sb.AppendLine(exception.ToString());
                exception = exception.InnerException;
            }

            Log.ErrorFormat("----> Application exception: {0} ", sb);

            // This handler can run on any thread, and showing a dialog may fail there. Such
            // failures are swallowed so the handler itself does not throw.
            try
            {
                var ev = new ExceptionViewer("Application exception:\n\nSee log file for more details.", ex, MainWindow);
                ev.ShowDialog();
            }
            catch
            {
                // Ignore all exceptions at this point
            }
        }

        /// <summary>
        /// Builds one framed log block for each exception returned by Flatten. If flattening throws
        /// partway, the text gathered so far is still logged.
        /// </summary>
        private static void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            var sbAll = new StringBuilder();
            var sbLog = new StringBuilder();
            try
            {
                foreach (var excep in GALDALOR.Commons.Plugin.Container.ExceptionExtension.Flatten(e.Exception, true))
                {
                    sbAll.AppendLine(excep.Message);
                    sbAll.AppendLine(excep.StackTrace);
                    sbLog.AppendLine("==============================================================");
                    sbLog.AppendLine("Message: " + excep.Message);
                    sbLog.AppendLine("--------------------------------------------------------------");
                    sbLog.AppendLine("StackTrace: " + excep.StackTrace);
                    sbLog.AppendLine("--------------------------------------------------------------");
                    sbLog.AppendLine("Source: " + excep.Source);
                    sbLog.AppendLine("--------------------------------------------------------------");
                    sbLog.AppendLine("TargetSite:" + (excep.TargetSite == null ? "null" : excep.TargetSite.ToString()));
                    sbLog.AppendLine("--------------------------------------------------------------");
                    sbLog.AppendLine("HResult: " + excep.HResult);
                    sbLog.AppendLine("==============================================================");
                }
            }
            catch
            {
                // Ignore all exceptions at this point
            }

            // Logged before the viewer opens, so the details are saved even if showing the dialog
            // fails.
            Log.Error(sbLog.ToString());

            try
            {
                // The handler is static, so the owner window is taken from Application.Current
                // rather than an instance property.
                var ev = new ExceptionViewer("Unhandled exception on dispatcher:\n\nSee log file for more details.", e.Exception, Application.Current.MainWindow);
                ev.ShowDialog();
            }
            catch
            {
                // Ignore all exceptions at this point
            }

            // Ignore this exception and continue
            e.Handled = true;
        }

        /// <summary>
        /// Registered as a class handler for every TextBox. The cast and null-conditional call make
        /// any other sender a no-op.
        /// </summary>
        private static void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var control = sender as System.Windows.Controls.TextBox;
            control?.SelectAll();
        }
    }

    /// <summary>
    /// Supplies the container adapter, registers the application's services, and in RunCore sets up
    /// static state and a temporary workspace that the rest of the program uses.
    /// </summary>
    public class Bootstrapper_GeneralCrossSection : ServiceContainerBootstrapper
    {
        protected override IContainerAdapter CreateContainer()
        {
            return new ServiceContainerAdapter();
        }

        protected override void ConfigureServices()
        {
            // Each service is registered with a single shared instance, so later Resolve calls for
            // the same interface give back the same object.
            Container.RegisterTypeIfMissing<IUndoRedoService, NauticusHullUndoRedoService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptBuilder, JavaScriptBuilder>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptingService, ScriptingService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IScriptableQuantityProvider, GALDALOR.Commons.Plugin.Container.ScriptableQuantityProvider>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IJournalService, JournalService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IEventAggregator, EventAggregator>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IProcessService, ProcessService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IApplicationService, WpfApplicationService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IPreferencesService, PreferencesService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IGraphicsFactory, IxrivexGraphicsFactory>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IWorkspaceService, WorkspaceService>(ServiceLifetimeOption.SingleInstance);
            Container.RegisterTypeIfMissing<IPluginService, PluginService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IDataFlowService, DataFlowService>(ServiceLifetimeOption.SingleInstance);

            // These static flags switch off multi-user storage, the output and scripting windows
            // and the storage-service requirement. This matches ws.UseStorageService being set to
            // false in RunCore.
            PluginStorageService.IsMultiUserEnabled = false;

            PluginServiceConfig.ShowOutputWindow = false;
            PluginServiceConfig.ShowScriptingWindow = false;
            PluginServiceConfig.RequireStorageService = false;

            Container.RegisterTypeIfMissing<IViewModelFactory, ViewModelFactory>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IDispatcherService, DispatcherService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IDockDialogService, DockDialogService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IGeometryAsyncService, GALDALOR.Commons.SurfaceGeometry.Services.GeometryAsyncService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IGlobalGeometryAndRoomsService, GlobalGeometryAndRoomsService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<ISelectionAndVisibilityFiltersService, SelectionAndVisibilityFiltersService>(ServiceLifetimeOption.SingleInstance);

            Container.RegisterTypeIfMissing<IStatusBarService, StatusBarService>(ServiceLifetimeOption.SingleInstance);
        }

        protected override void RunCore()
        {
            // Setter default farge på stiva's linxjer og plate flaten (for å unngå at den er hvit mot hvit bakgrunn)
            var preferencesService = Container.Resolve<IPreferencesService>();
            // Colours come from saved preferences, with the given hex values used when no
            // preference is stored.
            DisplayOptions.StiffenerColor = Color.Parse(preferencesService.Get("StiffenerColorText", "#FFF5DE83"));
            DisplayOptions.PlateColor = Color.Parse(preferencesService.Get("PlateColorText", "#FFC8E6F0"));
            ResultsLegendsSettingsViewModel.SynchronizeSettings2d3d();

            // Units are parsed and formatted with the invariant culture, and only Length units are
            // registered before this provider becomes the default.
            var up = new UnitProvider(System.Globalization.CultureInfo.InvariantCulture);

            up.RegisterUnits(typeof(Length));

            UnitProvider.Default = up;

            // Resolves the workspace service early so it is created before the geometry and data
            // flow services below; as a single instance it is the same object resolved again
            // later.
            ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Initialised and published through the static Service property only when the resolved
            // object is the concrete GeometryAsyncService; otherwise both steps are skipped.
            var asyncGeometryService = ServiceContainer.Current.Resolve<IGeometryAsyncService>() as GeometryAsyncService;
            if (asyncGeometryService != null)
            {
                asyncGeometryService.Initialize();
                GeometryAsyncService.Service = asyncGeometryService;
            }

            DataFlowService.Service = ServiceContainer.Current.Resolve<IDataFlowService>();
            if (DataFlowService.Service != null)
            {
                // Removing before adding keeps the handler from being attached twice if RunCore
                // runs again against the same service.
                DataFlowService.Service.DataFlowUpdateFinished -= OnDataFlowUpdateFinished;
                DataFlowService.Service.DataFlowUpdateFinished += OnDataFlowUpdateFinished;
            }

            NauticusHullUndoRedoService.Service = ServiceContainer.Current.Resolve<IUndoRedoService>();

            // Startup cannot continue without the concrete WorkspaceService, because the workspace
            // and frame table below are created through it.
            if (!(ServiceContainer.Current.Resolve<IWorkspaceService>() is WorkspaceService ws))
            {
                throw new Exception("Cannot start application - WorkspaceService is null");
            }

            ws.UseStorageService = false;
            // Creates an in-memory workspace and vessel; with storage disabled it is not backed by
            // the storage service.
            ws.Create("TempWorkspace", "TempVessel");

            var pluginWorkspace = PluginWorkspace.CurrentInstance();
            if (pluginWorkspace != null)
            {
                // Stops the workspace from writing a journal file for this session.
                pluginWorkspace.SkipJournalFile = true;
            }

            // Adds a FrameTable concept under the workspace root.
            var ft = ws.CreateConcept<GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameTable>((CompositeConcept)ws.CurrentWorkspace, "FrameTable");

            var service = ServiceContainer.Current.Resolve<IScriptingService>() as ScriptingService;

            // The table gets an initial frame definition before the scripting hooks below use it.
            ft.ParseFrames("0 1");

            if (service != null)
            {
                var frameTableScriptCommands = new FrameTableScriptCommands();

                service.AddGlobalObject(frameTableScriptCommands);

                // Registers FrameExpression.ConvertHashToFr as a converter that the scripting
                // service applies before it runs a script.
                service.RegisterPreExecutionConverter(FrameExpression.ConvertHashToFr);

                // Registers the frame table types with the scripting service, which is done only
                // when the resolved service is the concrete ScriptingService.
                service.AddKnownType(typeof(FrameTable));
                service.AddKnownType(typeof(GALDALOR.Nauticus.FrameTable.Plugin.Model.FrameSectionEntry));
            }

            // Refreshes the static materials list once the workspace exists.
            Materials.UpdateStaticMaterialsList();

            // Keep only one general cross section in the workspace
            GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands.GeneralCrossSectionCommands.KeepOnlyOneGeneralCrossSectionInWorkspace = true;
        }

        /// <summary>
        /// Runs after each data flow update and copies that update's messages into the workspace.
        /// </summary>
        private static void OnDataFlowUpdateFinished(object sender, EventArgs eventArgs)
        {
            DataFlowUpdateHelper.AddDataFlowMessagesToWorkspace();
        }
    }
}
