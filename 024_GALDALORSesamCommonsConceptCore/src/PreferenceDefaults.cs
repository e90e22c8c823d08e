using OBBEBEX.One.Geometry;
using System;
using System.IO;
using System.Reflection;
using QuantityTypes.Csv;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Default values.
    /// </summary>
    public static class PreferenceDefaults
    {
        /// <summary>
        /// The add ins folder
        /// </summary>
        public const string AddInsFolder = "AddIns";

        /// <summary>
        /// The browser indentation
        /// </summary>
        public const double BrowserIndentation = 16;

        /// <summary>
        /// The maximum number of items in the Add concept menu under concept menu.
        /// </summary>
        public const int ConceptMenuMaximumAddConceptItems = 6;

        /// <summary>
        /// The home page URI
        /// </summary>
        public const string HomePageUri = "http://www.vendor.example/software";

        /// <summary>
        /// The input units folder
        /// </summary>
        public const string InputUnitsFolder = "InputUnits";

        /// <summary>
        /// The localization culture
        /// </summary>
        public const string LocalizationCulture = "en-GB";

        /// <summary>
        /// The output view font family
        /// </summary>
        public const string OutputViewFontFamily = "Courier New";

        /// <summary>
        /// The output view font size
        /// </summary>
        public const double OutputViewFontSize = 12;

        /// <summary>
        /// The rename new concepts
        /// </summary>
        public const bool RenameNewConcepts = false;

        /// <summary>
        /// The shell window is always on top
        /// </summary>
        public const bool ShellWindowIsAlwaysOnTop = false;

        /// <summary>
        /// Defines the local CSV culture that should be used when importing/exporting CSV.
        /// </summary>
        public const Culture CsvCultureLocal = Culture.Local;

        /// <summary>
        /// The shell window scale
        /// </summary>
        public const double ShellWindowScale = 1.0;

        /// <summary>
        /// The shell window state
        /// </summary>
        public const string ShellWindowState = "Normal";

        /// <summary>
        /// The show add filtering folder
        /// </summary>
        public const bool ShowAddFilteringFolder = false;

        /// <summary>
        /// The show open command shell item in the concept menu
        /// </summary>
        public const bool ShowConceptMenuOpenCommandShell = false;

        /// <summary>
        /// Gets the default camera position.
        /// </summary>
        public static Point3D DefaultCameraPosition
        {
            get
            {
                // Camera placement in model units; the look direction below is derived from it.
                return new Point3D(240, -120, 80);
            }
        }

        /// <summary>
        /// The default field of view for the 3D perspective view.
        /// </summary>
        public static double DefaultFieldOfView
        {
            get
            {
                return 45.0;
            }
        }

        /// <summary>
        /// Gets the default look direction.
        /// </summary>
        public static Vector3D DefaultLookDirection
        {
            get
            {
                // Points from the camera to the origin: (0,0,0) − (240,−120,80) = (−240,120,−80).
                return new Point3D() - PreferenceDefaults.DefaultCameraPosition;
            }
        }

        /// <summary>
        /// Gets the default width of the orthographic.
        /// </summary>
        public static double DefaultOrthographicWidth
        {
            get
            {
                return 100.0;
            }
        }

        /// <summary>
        /// The default workspace folder.
        /// </summary>
        public static string DefaultWorkspaceFolder
        {
            get
            {
                // To determine whether we are in deployment or development mode, just
                // check if the directory where the executable lies is the current directory
                var currentDirectory = Directory.GetCurrentDirectory();
                // Equal directories are taken as the installed case; otherwise the current
                // directory is used.
                var executingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                
                // If we are in deployment mode, the default folder will be under the root of the system drive
                // Otherwise if we are in development mode we will use the current folder
                return executingDirectory != null && executingDirectory.Equals(currentDirectory, StringComparison.InvariantCultureIgnoreCase) ?
                    Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), DefaultWorkspacesFolderName) :
                    currentDirectory;
            }
        }

        /// <summary>
        /// Default folder name of the Workspaces.
        /// </summary>
        public const string DefaultWorkspacesFolderName = @"MELVENIX\Workspaces\HydroD";

        /// <summary>
        /// Gets the default up direction.
        /// </summary>
        public static Vector3D DefaultUpDirection
        {
            get
            {
                // Z is up, matching the positive Z of the camera position above.
                return new Vector3D(0, 0, 1);
            }
        }

        /// <summary>
        /// Gets the templates folder.
        /// </summary>
        public const string TemplatesFolder = "Templates";

        /// <summary>
        /// Gets the default report template file.
        /// </summary>
        public const string DefaultReportTemplateFile = "DefaultReportTemplate.docx";

        /// <summary>
        /// Gets Number of execution threads for local evaluations.
        /// </summary>
        /// <value>The number of local execution threads.</value>
        public static int NumberOfLocalExecutionThreads
        {
            get
            {
                var procs = Environment.ProcessorCount;
                // One processor is left free; with a single processor one thread is still used.
                // Example: 8 processors give 7 threads.
                return procs > 1 ? procs - 1 : 1;
            }
        }

        /// <summary>
        /// The show output view when updated
        /// </summary>
        /// <value><c>true</c> if [show output view when updated]; otherwise, <c>false</c>.</value>
        public static bool ShowOutputViewWhenUpdated
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The threshold above and including which numbers will be shown in scientific notation in all views.
        /// </summary>
        public const double ShowScientificNotationGreaterThanOrEqualTo = 100000;
        
        /// <summary>
        /// The threshold below which numbers will be shown in scientific notation in all views.
        /// </summary>
        public const double ShowScientificNotationLessThan = 0.1;

        /// <summary>
        /// The number of significant digits to show in scientific notation.
        /// </summary> 
        public const int NumberOfDigits = 5;
    }
}
