using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace SyteLio.GUI
{
    /// <summary>
    /// Application-wide values: culture for all file formats, identity and build date, licence
    /// feature, file locations and the solver's limits on path lengths.
    /// </summary>
    public static class GlobalConstants
    {
        public static readonly CultureInfo DefaultCulture = CultureInfo.InvariantCulture;

        public static AssemblyName Identity
        {
            get { return typeof(GlobalConstants).Assembly.GetName(); }
        }

        public static Version Version
        {
            get { return Identity.Version; }
        }

        public static DateTime BuildDate
        {
            get { return File.GetLastWriteTime(typeof(GlobalConstants).Assembly.Location); }
        }

        public const string LicenceApplicationName = "SYTELIO";

        /// <summary>
        /// The licence version is the build date as year.month, e.g. 2024.03.
        /// </summary>
        public static string BuildDateForLicenceText
        {
            get { return BuildDate.ToString("yyyy.MM", DefaultCulture); }
        }

        public static float BuildDateForLicenceAsFloat
        {
            get { return float.Parse(BuildDateForLicenceText, DefaultCulture); }
        }

        public static string InstallationFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string HelpFilePath
        {
            get { return Path.Combine(InstallationFolder, "SyteLio Help.pdf"); }
        }

        public static string ExternalLicencesFilePath
        {
            get { return Path.Combine(InstallationFolder, "Licences.txt"); }
        }

        /// <summary>
        /// Sea water conductivity (S/m) used when none is given.
        /// </summary>
        public const double SeawaterConductivity_default = 4.0;

        // The solver keeps names and paths in fixed-length fields.
        public const int MaxAnalysisNameLengthForSolver = 40;
        public const int MaxAnalysisDirLengthForSolver = 200;
        public const int MaxAnalysisFullPathLengthForSolver = 240;
    }
}
