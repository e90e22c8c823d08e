/*
 * Holds default settings. Constants cover folders, names, fonts, window and number display, while
 * computed properties give the 3D camera, workspace folder and thread count. The computed
 * properties build a new value on each read, so a caller changing what it gets does not affect
 * later reads.
 */
using System;
using System.IO;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    public static class PreferenceDefaults
    {
        public const string AddInsFolder = "AddIns";

        public const double BrowserIndentation = 16.0;

        public const int ConceptMenuMaximumAddConceptItems = 6;

        public const string DefaultNewWorkspaceName = "NewProject";

        public const string HomePageUri = "http://www.vendor.example/software";

        public const string InputUnitsFolder = "InputUnits";

        public const string LocalizationCulture = "en-GB";

        public const string OutputViewFontFamily = "Courier New";

        public const double OutputViewFontSize = 12.0;

        public const bool RenameNewConcepts = false;

        public const bool ShellWindowIsAlwaysOnTop = false;

        public const Culture CsvCultureLocal = Culture.Invariant;

        public const double ShellWindowScale = 1.0;

        public const string ShellWindowState = "Normal";

        public const bool ShowAddFilteringFolder = false;

        public const bool ShowConceptMenuOpenCommandShell = false;

        public const string TemplatesFolder = "Templates";

        public const string DefaultReportTemplateFile = "DefaultReportTemplate.docx";

        public const double ShowScientificNotationGreaterThanOrEqualTo = 100000;

        public const double ShowScientificNotationLessThan = 0.1;

        public const int NumberOfDigits = 5;

        public static Point3D DefaultCameraPosition { get { return new Point3D(240, -120, 80); } }

        public static double DefaultFieldOfView { get { return 45; } }

        /// <summary>
        /// Points from the camera position to the origin: (0,0,0) minus (240,-120,80) gives
        /// (-240,120,-80).
        /// </summary>
        public static Vector3D DefaultLookDirection { get { return new Point3D(0, 0, 0) - DefaultCameraPosition; } }

        public static double DefaultOrthographicWidth { get { return 100; } }

        /// <summary>
        /// Read from the process's current directory at each call, so it follows later directory
        /// changes.
        /// </summary>
        public static string DefaultWorkspaceFolder { get { return Directory.GetCurrentDirectory(); } }

        public static Vector3D DefaultUpDirection { get { return new Vector3D(0, 0, 1); } }

        /// <summary>
        /// Leaves one logical processor free, with a floor of one: 8 processors give 7 threads, and
        /// 1 processor gives 1.
        /// </summary>
        public static int NumberOfLocalExecutionThreads
        {
            get
            {
                var numberOfAvailableLogicalProcessors = Environment.ProcessorCount;
                if (numberOfAvailableLogicalProcessors > 1)
                {
                    return numberOfAvailableLogicalProcessors - 1;
                }

                return 1;
            }
        }
    }
}
