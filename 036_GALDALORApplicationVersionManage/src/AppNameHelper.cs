/*
 * Loads two XML lookup tables once, in the static constructor, and answers name queries against
 * them. The application table comes from an embedded resource and maps each upper-cased category
 * name to the upper-cased registry names of its applications. The component table comes from a
 * per-user copy under the roaming application data folder, seeded from another embedded resource,
 * and maps each upper-cased application name to its components. Both are static dictionaries
 * filled only there, so every public method sees whatever loaded when the type was first touched,
 * and a failed load leaves a table empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace GALDALOR.ApplicationVersionManager.Core
{
    public class AppNameHelper
    {
        private const string ApplicationsConfig = "GALDALOR_ApplicationsConfig.xml";
        private const string CategoryElement = "Category";
        private const string RegistryNameAttribute = "RegistryName";

        private const string ComponentsConfig = "GALDALOR_ComponentsConfig.xml";
        private const string ApplicationElement = "Application";
        private const string ComponentElement = "Component";
        private const string NameAttribute = "Name";
        private const string SuggestedRelativePathAttribute = "SuggestedRelativePath";

        /// <summary>
        /// Per-user folder holding the editable components config; it is created on demand just
        /// before the default file is copied in.
        /// </summary>
        private static readonly string ApplicationVersionManagerConfigDir =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"GALDALOR\ApplicationVersionManager");

        /// <summary>
        /// Upper-cased category name to the upper-cased registry names of its applications; the set
        /// keeps each name once even if the XML lists it twice.
        /// </summary>
        private static readonly Dictionary<string, HashSet<string>> ApplicationsDict =
            new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// Upper-cased application name to its components in document order; unlike the category
        /// table, duplicate components are kept.
        /// </summary>
        private static readonly Dictionary<string, List<ComponentInfo>> ComponentsDict =
            new Dictionary<string, List<ComponentInfo>>();

        /// <summary>
        /// Applications load before components; the two loads share no state, and each catches and
        /// logs its own XML errors.
        /// </summary>
        static AppNameHelper()
        {
            LoadApplicationsConfig();
            LoadComponentsConfig();
        }

        /// <summary>
        /// Load application config XML from manifest resource.
        /// </summary>
        private static void LoadApplicationsConfig()
        {
            try
            {
                // The resource name is the namespace-qualified file name; if the assembly has no
                // such resource the table simply stays empty.
                var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GALDALOR.ApplicationVersionManager.Core."+ApplicationsConfig);
                if (resourceStream == null)
                {
                    return;
                }
                var configDoc = XDocument.Load(resourceStream);
                if (configDoc.Root != null)
                {
                    var categories = configDoc.Root.Elements(CategoryElement);
                    foreach (var category in categories)
                    {
                        // A category or application element without the expected attribute throws
                        // here, which the catch logs, leaving the categories read so far in place.
                        var categoryName = category.Attribute(NameAttribute).Value.ToUpperInvariant();
                        if (!ApplicationsDict.ContainsKey(categoryName))
                        {
                            ApplicationsDict.Add(categoryName, new HashSet<string>());
                        }
                        var apps = category.Elements(ApplicationElement);
                        foreach (var appElement in apps)
                        {
                            var appName = appElement.Attribute(RegistryNameAttribute).Value.ToUpperInvariant();
                            if (!ApplicationsDict[categoryName].Contains(appName))
                            {
                                ApplicationsDict[categoryName].Add(appName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppVersionLogger.LogError(string.Format("Error occurs when loading the applications config. Details: \r\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Load components config XML from user's ApplicationData folder.
        /// </summary>
        private static void LoadComponentsConfig()
        {
            var configFile = Path.Combine(ApplicationVersionManagerConfigDir, ComponentsConfig);
            // If there is no existing one, then create a default one from manifest resource.
            if (!File.Exists(configFile))
            {
                // The default is copied only when the file is missing, so edits the user made to
                // an existing copy are kept across runs.
                var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("GALDALOR.ApplicationVersionManager.Core."+ComponentsConfig);
                if (manifestResourceStream == null)
                {
                    return;
                }
                // CreateNew throws if the file appears between the existence check and this line.
                // It is also outside the try, so an exception here escapes the static constructor
                // and makes the whole type unusable.
                Directory.CreateDirectory(ApplicationVersionManagerConfigDir);
                using (var file = new FileStream(configFile, FileMode.CreateNew))
                {
                    manifestResourceStream.CopyTo(file);
                }
            }

            try
            {
                var configDoc = XDocument.Load(configFile);
                if (configDoc.Root != null)
                {
                    var apps = configDoc.Root.Elements(ApplicationElement);
                    foreach (var app in apps)
                    {
                        var appName = app.Attribute(NameAttribute).Value.ToUpperInvariant();
                        if (!ComponentsDict.ContainsKey(appName))
                        {
                            ComponentsDict.Add(appName, new List<ComponentInfo>());
                        }
                        var components = app.Elements(ComponentElement);
                        foreach (var component in components)
                        {
                            var componentName = component.Attribute(NameAttribute).Value;
                            var componentSuggestedPath = component.Attribute(SuggestedRelativePathAttribute).Value;
                            // Components with the same name are appended again rather than merged,
                            // and a missing SuggestedRelativePath attribute throws and ends the
                            // whole load.
                            ComponentsDict[appName].Add(new ComponentInfo
                                                            {
                                                                Name = componentName, 
                                                                SuggestedRelativePath = componentSuggestedPath
                                                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppVersionLogger.LogError(string.Format("Error occurs when loading the components config file. Details: \r\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Scans categories in dictionary order and returns the first whose set contains the name,
        /// ignoring case, with only its first letter upper case; for example a key stored as
        /// MODELING comes back as Modeling. Returns an empty string when no category holds the
        /// name.
        /// </summary>
        public static string GetCategoryName(string appName)
        {
            foreach (var categoryName in ApplicationsDict.Keys)
            {
                if (ApplicationsDict[categoryName].Contains(appName, StringComparer.OrdinalIgnoreCase))   // 忽略大小写
                {
                    return char.ToUpper(categoryName.First()) + categoryName.Substring(1).ToLowerInvariant();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Lookup is by upper-cased name, so any casing matches; an unknown name yields a new empty
        /// list, while a known one yields the stored list itself.
        /// </summary>
        public static List<ComponentInfo> GetComponents(string name)
        {
            name = name.ToUpper();
            return !ComponentsDict.ContainsKey(name) ? new List<ComponentInfo>() : ComponentsDict[name];
        }

        public static bool HasComponents(string name)
        {
            return ComponentsDict.ContainsKey(name.ToUpper());
        }

        /// <summary>
        /// Only one hard-coded application name, matched ignoring case, has a known executable
        /// location: the setup program under Bin inside installDir, made absolute. Every other name
        /// returns null.
        /// </summary>
        public static string TryResolveExeFilePath(string name, string installDir)
        {
            if (name.Equals("HydroMesh", StringComparison.OrdinalIgnoreCase))
            {
                return Path.GetFullPath(Path.Combine(installDir, @"Bin\HydroMeshSetup.exe"));
            }
            return null;
        }
    }
}
