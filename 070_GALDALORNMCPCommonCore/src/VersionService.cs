using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace GALDALOR.NMCP.Common.Core
{
    public static class VersionService
    {
        // form assembly
        private static readonly string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        /// <summary>
        /// Built once when the class loads, e.g. "MELVENIX\Machinery\NMCP16.1.3" for assembly
        /// version 16.1.3.0.
        /// </summary>
        public static string DataPath = @"MELVENIX\Machinery\NMCP" + GetVersionInfo();
        private static string installPath;

        /// <summary>
        /// XPath candidates for the version element in each kind of saved model file; they are
        /// tried in this order and the first one present wins.
        /// </summary>
        private static string[] VersionPropertyNodes = new[]
        {
            // machining center
            "Data/Property[@Name='_version']",
            "Data/Property[@Name='Version']",
            // engine balance
            "TvcDataModelData/Version",
            "DataModel/Version",

            // CSFATG
            "CrankShaftFatigue/Version",

            // Propeller Blade
            "PropellerBlade/Version",
            // FPP
            "ControllablePitchMechanism/Version"
        };

        public static string GetVersion()
        {
            return Version;
        }

        /// <summary>
        /// Returns the major, minor and third version numbers as an string
        /// eg "16.1.3"   
        /// </summary>
        public static string GetVersionInfo()
        {
            return GetMainVersion() + "." + GetMinorVersion() + "." + GetThirdVersion();
        }

        /// <summary>
        ///returns Major and Minor Version as a double 
        /// </summary>
        /// <returns></returns>
        public static double GetDoubleVersion()
        {
            double output;

            // Invariant Culture corresponds to US culture
            string version = GetMainVersion() + "." + GetMinorVersion();
            // Parsing "16.1" with the invariant culture normally succeeds; the en-US and
            // current-culture attempts only matter if it fails, and 0 is returned if all three
            // fail.
            if (!double.TryParse(version, NumberStyles.Any, CultureInfo.InvariantCulture, out output) &&
                !double.TryParse(version, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out output) &&
                !double.TryParse(version, NumberStyles.Any, CultureInfo.CurrentCulture, out output))
            {
                output = 0;
            }
            return output;
        }

        /// <summary>
        /// Returns the major version number eg for version 11.0.2.0
        /// 11 will be returned.
        /// </summary>
        public static int GetMainVersion()
        {
            return GetMainVersion(Version);
        }

        /// <summary>
        /// Returns the Minor version number egf for version 11.0.2.0
        /// 0 will be returned
        /// </summary>
        public static int GetMinorVersion()
        {
            return GetMinorVersion(Version);
        }

        /// <summary>
        /// Returns the third version number egf for version 11.0.2.0
        /// 2 will be returned
        /// </summary>
        public static int GetThirdVersion()
        {
            return GetThirdVersion(Version);
        }
        /// <summary>
        /// Returns the major version details from a version string
        /// </summary>
        public static int GetMainVersion(string version)
        {
            // A string with no dots gives a single part, and a non-numeric part leaves TryParse's
            // output at 0.
            string[] big = version.Split(new[] { '.' });
            int value;
            try
            {
                int.TryParse(big[0], out value);
            }
            catch (Exception)
            {
                value = 0;
            }
            return value;
        }

        /// <summary>
        /// Returns the Minor version details from a version string
        /// </summary>
        public static int GetMinorVersion(string version)
        {
            // With fewer than two parts the index throws, and the catch turns that into 0, so "16"
            // gives 0.
            string[] big = version.Split(new[] { '.' });
            int value;
            try
            {
                int.TryParse(big[1], out value);
            }
            catch (Exception)
            {
                value = 0;
            }
            return value;
        }

        /// <summary>
        /// Returns the third version number from version string
        /// </summary>
        public static int GetThirdVersion(string version)
        {
            // With fewer than three parts the catch gives 0, so "16.1" gives 0 rather than
            // failing.
            string[] big = version.Split(new[] { '.' });
            int value;
            try
            {
                int.TryParse(big[2], out value);
            }
            catch (Exception)
            {
                value = 0;
            }
            return value;
        }

        public static string GetNMCPPlusVersion()
        {
            return "NMCP" + GetVersionInfo();
        }

        /// <summary>
        /// Gets the installation path of NMCP+
        /// </summary>
        public static string InstallPath
        {
            get
            {
                // The result is cached once found; the registry value is keyed by the full
                // four-part assembly version.
                if (string.IsNullOrEmpty(installPath))
                {
                    installPath = SystemHelper.GetRegistryValue("InstallDir", GetVersion());
                }
                // Fallback when the registry has no entry, e.g. "<Program Files>\MELVENIX\Nauticus
                // Machinery Client 16.1.3".
                if (string.IsNullOrEmpty(installPath))
                {
                    installPath = Path.Combine(SystemHelper.GetProgramFilesFolder(),
                                               @"MELVENIX\Nauticus Machinery Client " + GetVersionInfo());
                }
                return installPath;
            }
        }

        public static string GetVersionFromModelFile(XmlDocument doc)
        {
            foreach (var node in VersionPropertyNodes)
            {

                // Only element nodes count; the first candidate with non-empty text gives the
                // file's version.
                var versiondNode = doc.SelectSingleNode(node) as XmlElement;
                if (versiondNode != null && !string.IsNullOrEmpty(versiondNode.InnerText))
                {
                    return versiondNode.InnerText;
                }
            }
            // A file with no readable version is taken to be the running version.
            return GetVersion();
        }

        public static bool UpdateVersionInfo(XmlDocument doc, string version)
        {
            foreach (var node in VersionPropertyNodes)
            {
                // Unlike reading, an empty element is still overwritten; only the first matching
                // node is updated.
                var versiondNode = doc.SelectSingleNode(node) as XmlElement;
                if (versiondNode != null)
                {
                    versiondNode.InnerText = version;
                    return true;
                }

            }
            // False means no known version element exists, so the document is left unchanged.
            return false;
        }

        public static string GetMatchedVersion(string version, string[] versions)
        {
            if (versions == null || versions.Length == 0)
            {
                return string.Empty;
            }
            if (string.IsNullOrEmpty(version))
            {
                return versions[0];
            }
            foreach (var v in versions)
            {
                if (v.StartsWith(version))
                {
                    return v;
                }

                var match = Regex.Match(version, @"^\d+\.\d+.\d+");
                if (match.Success && v.StartsWith(match.Value))
                {
                    return v;
                }
            }
            // With no match, the first entry is used as the default.
            return versions[0];
        }

        public static string GetReleaseDate(bool norvevoDateFormat = true)
        {
            // The release date is the assembly file's last write time, so copying or rebuilding
            // the file changes it.
            var exeInfo = (new FileInfo(Assembly.GetExecutingAssembly().Location)).LastWriteTime;
            if (norvevoDateFormat)
            {
                return exeInfo.ToString("yyyy-MM-dd");
            }
            else
            {
                return exeInfo.ToString("yyyy-MMM-dd");
            }

        }
    }
}
