using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Container.Helpers;
using ActiproSoftware.Windows.Themes;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.Basis;
using System.Windows.Media;
using System.Security.AccessControl;

namespace GALDALOR.Sesam.Hull.Translator
{
    /// <summary>
    /// Application logic.
    /// </summary>
    public partial class App : Application
    {
        private const string DefaultDockSiteLayoutFileName = "DefaultDockSiteLayout.xml";

        /// <summary>
        /// Get or set the warning popup when the app is launched to adjust if the command-line arguments were incorrect.
        /// </summary>
        public string ArgWarnings { get; set; }

        /// <summary>
        /// On start up, parse arguments and initialize the translator.
        /// </summary>
        /// <param name="e">The event args.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            for (int i = 0; i < e.Args.Count(); i++)
            {
                // A "-t" value is taken from the next argument, so a "-t" given as the last
                // argument has no value and falls through to the unknown-argument warning.
                // StartsWith means any argument beginning with "-t" is treated the same way.
                if (e.Args[i].StartsWith("-t", StringComparison.CurrentCultureIgnoreCase) && i + 1 < e.Args.Length)
                {
                    // Step past the category value so the loop does not parse it again as its own
                    // argument.
                    i++;
                    this.Properties["ArgStartCategory"] = e.Args[i];
                }
                else if (e.Args[i].EndsWith(".nhx", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Only the last .nhx argument is kept, because each match overwrites the
                    // earlier one.
                    this.Properties["ArgProjectFile"] = e.Args[i];
                }
                else
                {
                    this.Properties["ArgWarning"] = GetCommandLineInfo($"Unknown startup argument: '{e.Args[i]}'.");
                    // Parsing stops at the first unknown argument. Values set before it stay, and
                    // the arguments after it are ignored.
                    break;
                }
            }

            ActiproSoftware.Windows.Themes.ThemeManager.BeginUpdate();
            // BeginUpdate batches every theme change below, and the finally block always runs
            // EndUpdate, even when the bootstrapper or the layout copy throws.
            try
            {
                // Register the themes that are available from Actipro
                ActiproSoftware.Windows.Themes.ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.ThemesOfficeThemeCatalog>.Register();
                ActiproSoftware.Windows.Themes.ThemeCatalogRegistrarBase<ActiproSoftware.Windows.Themes.ThemesMetroThemeCatalog>.Register();

                // Register use of native themes
                ActiproSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = true;

                // Register our custom color tint themes here; they will automatically show up in the theme selector UI
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomDarkRed", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.DarkRed));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomGoldenrod", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.Goldenrod));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomGreen", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.Green));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomPurple", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.Pink));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomSteelBlue", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.SteelBlue));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("CustomTan", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.Tan));
                // Two further tinted themes are registered here as well
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("Lisa", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.HotPink));
                ActiproSoftware.Windows.Themes.ThemeManager.RegisterThemeCatalog(new ActiproSoftware.Windows.Themes.TintedThemeCatalog("Super", ThemeName.Office2010Black.ToString(), System.Windows.Media.Colors.Gray));

                // Set the default theme, resource files will be lazily loaded when first registered, 
                //  you can also start out w/o setting the CurrentTheme and then set it later on w/ the theme switcher
                ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = ThemeName.MetroDark.ToString();

                // This defines the initial theme, it will be set to windows 7 unless running on windows 8 or higher
                ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = ThemeName.Windows7.ToString();
                // hack set it to Metro Dark until LC Button styling updated
                // Windows 8 can be defined with an Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2
                if (Environment.OSVersion.Version.Major > 6 || (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor >= 2))
                {
                    // Only the final value counts. For example, 6.1 keeps Windows7, while 6.2 or
                    // 10.0 switch to MetroDark.
                    ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = ThemeName.MetroDark.ToString();
                }

                // The docking view starts the plugins only when the program is named so; the ship folders below are
                // read from the settings as the 64-bit project does.
                GALDALOR.Commons.Plugin.Model.PluginWorkspace.ActiveProgramName = "Nauticus Hull";
                Misc.ProjectRunningType = EnumMiscProjectRunningType.NauticusHullProject64;

                // Initialize the container and IoC services
                var bootstrapper = new Bootstrapper();
                // The container must be built here, before ServiceContainer.Current resolves the
                // services below.
                bootstrapper.Run();
                // Initialize static services
                var service = ServiceContainer.Current.Resolve<IDataFlowService>();
                // The static accessors hold the container's instances, so code without container
                // access uses the same services.
                DataFlowService.Service = service;
                var undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                GALDALOR.Commons.Plugin.Service.NauticusHullUndoRedoService.Service = undoRedoService;
                var storage = ServiceContainer.Current.Resolve<IPluginStorageService>();
                // Storage reads the server ship folder as its root and the local ship folder as
                // its client root.
                storage.ServerRoot = HullPath.ShipDir();
                storage.ClientRoot = HullPath.ShipDirLocal();
                
                // First time setup if this is the first run and the layout file was not copied over yet
                string appDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string folderPath = Path.Combine(appDataFolderPath, @"SesamHullTranslator\Config");
                string defaultDockSiteLayoutPath = Path.Combine(folderPath, DefaultDockSiteLayoutFileName);
                // The copy runs only when the file is missing, so a layout already in the user's
                // folder is never replaced. File.Copy without overwrite would throw if the file
                // existed.
                if (!File.Exists(defaultDockSiteLayoutPath))
                {
                    // Create the %appdata%\SesamHullTranslator\Config folder.
                    // Copy the current DefaultDockSiteLayout.xml from the exe's Config folder to that.
                    string exeFullPath = Environment.GetCommandLineArgs()[0];
                    // Argument zero is the program path, so Config is found next to the executable
                    // rather than in the working directory.
                    string exeDirectory = Path.GetDirectoryName(exeFullPath);
                    string exeConfigFolder = Path.Combine(exeDirectory, @"Config");

                    // File.Copy does not create folders, so the folder is made first.
                    // CreateDirectory does nothing when the folder already exists. A missing
                    // source layout makes File.Copy throw out of OnStartup.
                    Directory.CreateDirectory(folderPath);
                    File.Copy(Path.Combine(exeConfigFolder, DefaultDockSiteLayoutFileName), defaultDockSiteLayoutPath);
                }
            }
            finally
            {
                ActiproSoftware.Windows.Themes.ThemeManager.EndUpdate();
            }

            // Before we start anything up, register the select all methods for textbox gotfocus'ed
            EventManager.RegisterClassHandler(typeof(TextBox), TextBox.GotFocusEvent, 
                                                    new RoutedEventHandler(TextBox_GotFocus));
            // This is called last, so themes, services and the TextBox handler are in place before
            // the Startup event is raised.
            base.OnStartup(e);
        }

        /// <summary>
        /// Anything that's not caught within the app goes here for debugging.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The unhandled event args.</param>
        private static void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            StringBuilder msg = new StringBuilder();
            foreach (var ex in e.Exception.Flatten(true))
            {
                msg.AppendLine(ex.Message);
                msg.AppendLine(ex.StackTrace);
            }

            // The name comes from the current time to the second, so two failures in the same
            // second write to the same file, and WriteAllText overwrites it.
            string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                    string.Format("PluginContainer{0:yyyy_MM_dd_hh_mm_ss}.txt", DateTime.Now));
            // Handled is left unset, so WPF's usual unhandled-exception handling still follows the
            // log write.
            File.WriteAllText(filePath, msg.ToString());
        }

        /// <summary>
        /// Build an info message about how to use the command line arguments. Optionally first warns the user about incorrect arguments.
        /// </summary>
        /// <param name="msg">The optional warning message, if any.</param>
        /// <returns>The message that was built.</returns>
        private string GetCommandLineInfo(string msg = "")
        {
            StringBuilder iSb = new StringBuilder();
            if (!String.IsNullOrWhiteSpace(msg))
            {
                // The "\n" plus AppendLine leaves a blank line between the warning and the usage
                // text.
                iSb.AppendLine($"Warning: {msg}\n");
            }

            iSb.AppendLine($"Optional command line arguments:");
            iSb.AppendLine($"GALDALOR.NauticusHull <nhx project file> <-t [Category name]>");
            iSb.AppendLine(String.Empty);

            return iSb.ToString();
        }

        /// <summary>
        /// Before anything is LOADED, before we can override the Template for each TextBox, we need to set up the 
        ///     event subscription to automatically select the text upon got focus. Otherwise, subsequent 
        ///     OnGotFocusEvent can overwrite anything we do in the override template.
        /// </summary>
        /// <param name="sender">Sender TextBox.</param>
        /// <param name="e">The arguments.</param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox iTextBox = sender as TextBox;
            if (iTextBox != null)
            {
                // The handler is registered for the TextBox class, so every TextBox selects all
                // its text on each focus, including ones created later.
                iTextBox.SelectAll();
            }
        }
    }
}
