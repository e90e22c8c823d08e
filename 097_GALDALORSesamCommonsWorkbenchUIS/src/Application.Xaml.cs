#region Using Directives

using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Markup;
using OBBEBEX.Commons.CrashReporting.Wpf;
using GALDALOR.Commons.ComponentModel;

#endregion // Using Directives

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
    /// <summary>
    /// Interaction logic for Application
    /// </summary>
    public partial class Application
    {
        #region Constants

        // ExceptionHandler message texts
        private const string UnhandledExceptionMessageTitle = "Unhandled exception";
        /// <summary>
        /// {0} is the exception message and {1} is the log file path.
        /// </summary>
        private const string UnhandledExceptionMessageFormatString = "{0}\r\n\r\nMore information has been written to {1}";

        #endregion // Constants

        #region Fields

        // Bootstrapper for DI etc..
        Bootstrapper bootstrapper;

        #endregion // Fields

        #region Constructors
        public Application()
        {
            InitializeComponent();
            var arguments = Environment.GetCommandLineArgs();
            // Only this exact, case-sensitive argument disables the handler. Any other spelling
            // keeps crash reporting on.
            var disableCrashReporting = arguments.Contains("/ExceptionHandler=false");

            if (!disableCrashReporting)
            {
                // Crash-logging and crash-reporting mechanism.
                // As default, exception logs are written to application data folder under logs, and an error dialog is
                // presented to the user. To disable this behavior, start the ShellApp with the command line argument
                // /ExceptionHandler=false
                DispatcherUnhandledException += UnhandledExceptionHandler.Handle;
            }

            // Closing the main window or the splash screen does not end the process. Shutdown must
            // be called explicitly.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Application entry point.
        /// </summary>
        public new static void Run()
        {
            // This catches failures in the constructor, in startup, and any dispatcher exception
            // not marked handled, including all of them when crash reporting is off.
            try
            {
                // Create the Avalon application object
                var application = new Application();

                // Initialize the shell and invoke the Windows message pump
                ((System.Windows.Application)application).Run();
            }
            catch (Exception ex)
            {
                var crashFileName = UnhandledExceptionHandler.WriteExceptionLog(ex, false);
                var errorMessage = string.Format(UnhandledExceptionMessageFormatString, ex.Message, crashFileName);

                // Inform the user something went wrong
                MessageBox.Show(errorMessage, UnhandledExceptionMessageTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                // Opens Explorer with the written log file selected.
                Process.Start("explorer.exe", "/select," + crashFileName);

                // Force application end. A shutdown will not do now, as the application is not yet running.
                Environment.Exit(1);
            }
        }

        /// <summary>
        ///   Overrides default languageproperty (english) to extract language attributes from the CurrentCulture Source:
        ///   http://stackoverflow.com/questions/3490774/wpf-globalisation-and-localisation-settings
        ///   CurrentUICulture determines what resource files are loaded into memory (from a .resx file, normally
        ///   basically just strings. As the implicit styling in shell uses language attributes from the Xaml, we make
        ///   sure those are overridden, instead of having english styles (possibly with mirrored content). Another
        ///   alternative is to make the styles in another file, which are loaded dynamically on language change.
        /// </summary>
        /// <param name="e"> </param>
        protected override void OnStartup(StartupEventArgs e)
        {
            var splashScreen = new SplashScreen(Assembly.GetEntryAssembly(), "Resources/SplashImage.png");
            // Because autoClose is false, the splash stays up until Close is called. Because
            // topMost is true, it stays above other windows.
            splashScreen.Show(false, true);

            // Metadata for a type can be overridden only once per process, and only before
            // elements use it. This must run before the bootstrapper creates any views.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            bootstrapper = new Bootstrapper();
            bootstrapper.Run();

            // A zero timespan closes the splash at once, with no fade. This happens before
            // RunStartup runs.
            splashScreen.Close(TimeSpan.FromSeconds(0));

            // Use interceptions etc.
            bootstrapper.RunStartup();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The Exit event is raised before the bootstrapper is torn down.
            base.OnExit(e);

            bootstrapper.Exit();
        }
        #endregion // Methods
    }
}
