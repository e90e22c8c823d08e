/*
 * Stores and queries application version records in one XML file, implementing IDataContext with
 * LINQ to XML. A constructor fixes the file path and, before any query, either creates a new file
 * with a Global settings block and an empty Applications list or passes an existing file to
 * UpgradeService.Upgrade. Every public method loads the whole document from disk, walks from Root
 * to the Applications or Global child, and methods that change data save the full document back.
 * The file is therefore the only state shared between calls and between instances. Application
 * elements are keyed by their Name attribute and hold Version elements, whose attributes
 * CreateApplication and CreateVersionElement map to and from Application objects.
 */
namespace GALDALOR.ApplicationVersionManager.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// The XmlDataContext class.
    /// </summary>
    public class XmlDataContext : IDataContext
    {
        /// <summary>
        /// XML file name.
        /// </summary>
        internal const string VersionFileName = "GALDALOR_ApplicationVersions.xml";

        /// <summary>
        /// Folder name.
        /// </summary>
        internal const string VersionFolder = @"GALDALOR/ApplicationVersionManager";

        /// <summary>
        /// Root node name in XML.
        /// </summary>
        internal const string RootNodeName = "GALDALOR";

        /// <summary>
        /// Applications node name in XML.
        /// </summary>
        internal const string AppsNodeName = "Applications";

        /// <summary>
        /// Global node name in XML.
        /// </summary>
        internal const string GlobalNodeName = "Global";

        // Global children nodes:
        internal const string AutoUpdateName = "AutoUpdate";
        /// <summary>
        /// Name of the Global child that holds the file format version, written as Major.Minor by
        /// CheckVersionFile; it has the same text as VersionElement.ElementName but sits under
        /// Global, not under an Application.
        /// </summary>
        internal const string VersionName = "Version";
        /// <summary>
        /// Global child whose boolean text is read and written by the AutoUpdateFromRegistry
        /// setting methods; a new file sets it to True.
        /// </summary>
        internal const string AutoUpdateFromRegistryName = "AutoUpdateFromRegistry";
        /// <summary>
        /// Global child whose boolean text is read and written by the AutoSetLatestAsDefault
        /// setting methods; a new file sets it to True.
        /// </summary>
        internal const string AutoSetLatestAsDefaultName = "AutoSetLatestAsDefault";

        /// <summary>
        /// Major and minor parts of the format version stamped into a newly created file; with 2
        /// and 1 the Global Version element reads 2.1.
        /// </summary>
        internal const int CurrentMajorVersion = 2;
        internal const int CurrentMinorVersion = 1;

        /// <summary>
        /// Constructor using the default version file location.
        /// </summary>
        public XmlDataContext()
        {
            // Resolves the current user's roaming application data folder, so every instance built
            // with this constructor under the same user account uses the same file.
            var appDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The nested folder name is appended as it stands, so the file ends up two folder
            // levels below the application data folder.
            var targetDir = Path.Combine(appDataDirectory, VersionFolder);

            // The folder must exist before CheckVersionFile tries to create the file, because
            // saving to a path does not create missing directories.
            EnsureFolderExists(targetDir);

            this.VersionFile = Path.Combine(targetDir, VersionFileName);
            // Creates the file or upgrades an existing one, so a file made here is known to
            // contain the Global and Applications elements that later methods require.
            CheckVersionFile(this.VersionFile);
        }

        /// <summary>
        /// Constructor with XML file name.
        /// </summary>
        /// <param name="versionFile"></param>
        public XmlDataContext(string versionFile)
        {
            // The caller owns this path and no folder is created for it, so for a new file its
            // directory must already exist.
            this.VersionFile = versionFile;
            CheckVersionFile(this.VersionFile);
        }

        /// <summary>
        /// Gets or sets the full XML file name.
        /// </summary>
        protected string VersionFile { get; set; }

        /// <summary>
        /// Get all the application versions.
        /// </summary>
        /// <param name="appName"></param>
        /// <returns></returns>
        public IList<string> GetApplicationVersions(string appName)
        {
            // Each call reads the file again, so changes saved by other methods or other instances
            // are seen, at the cost of a full parse per call.
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            // Only the first Applications child of the root is used; a missing one counts as a
            // broken file and throws, instead of giving an empty list.
            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            // Matching calls appName.Equals, so it is case-sensitive and appName must not be null;
            // Application elements without a Name attribute cast to null and never match.
            var appElements = appsElement.Elements(AppElement.ElementName).Where(app => appName.Equals((string)app.Attribute(AppElement.NameAttribute))).ToList();

            // An unknown application gives an empty list here, whereas GetApplication returns null
            // in the same case.
            if (!appElements.Any())
            {
                return new List<string>();
            }

            // Only the first Application element with the name is read, and version strings are
            // returned verbatim in document order, skipping Version elements without a
            // VersionNumber attribute. For example, children with VersionNumber 1.0, no attribute
            // and 2.0 give the list 1.0, 2.0.
            return
                appElements.First().Elements(VersionElement.ElementName)
                    .Select(version => new { Version = version, noAttribute = version.Attribute(VersionElement.VersionNumberAttribute) })
                    .Where(a => a.noAttribute != null)
                    .Select(a => a.noAttribute.Value)
                    .ToList();
        }

        /// <summary>
        /// Get the application.
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="version"></param>
        /// <param name="platform"></param>
        /// <returns></returns>
        public Application GetApplication(string appName, string version, string platform = null)
        {
            // All arguments are validated before the file is read, so bad input throws without any
            // disk access.
            if (string.IsNullOrWhiteSpace(appName))
            {
                throw new ArgumentException("Name cannot be null or empty.", "appName");
            }

            if (string.IsNullOrWhiteSpace(version))
            {
                throw new ArgumentException("Version cannot be null or empty.", "version");
            }

            // A null, empty or whitespace platform skips this check; any other value must be
            // exactly 32 or 64.
            if (!string.IsNullOrWhiteSpace(platform))
            {
                if (!platform.Equals("32") && !platform.Equals("64"))
                {
                    throw new ArgumentException("Platform can only be 32, 64 or empty.", "platform");
                }
            }

            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            // Same case-sensitive name match as GetApplicationVersions, and again only the first
            // matching Application element is searched.
            var appElements = appsElement.Elements(AppElement.ElementName).Where(app => appName.Equals((string)app.Attribute(AppElement.NameAttribute))).ToList();

            if (!appElements.Any())
            {
                return null;
            }

            XElement vesionElement;
            // This tests for null, not for whitespace, so an empty-string platform passes
            // validation yet takes this branch, where it only matches a Version whose Platform
            // attribute is also empty text.
            if (platform != null)
            {
                // Use version and platform to filter the elements:
                var predicate = new Func<XElement, bool>(x =>
                {
                    var versionString = (string)x.Attribute(VersionElement.VersionNumberAttribute);
                    var platformString = (string)x.Attribute(VersionElement.PlatformAttribute);
                    // Versions count as equal when VersionComparer.CompareVersion returns 0, while
                    // the platform must equal the attribute text exactly.
                    return VersionComparer.CompareVersion(versionString, version) == 0 && platform.Equals(platformString);
                });

                // When several Version elements match, the first in document order is used.
                vesionElement = appElements.First().Elements(VersionElement.ElementName).Where(predicate).ToList().FirstOrDefault();
                if (vesionElement == null)
                {
                    return null;
                }
            }
            else
            {
                // Only use version to filter the elements:
                var predicate = new Func<XElement, bool>(x =>
                {
                    var platformString = (string)x.Attribute(VersionElement.PlatformAttribute);
                    var versionString = (string)x.Attribute(VersionElement.VersionNumberAttribute);
                    // Without a platform, a 32 entry or an entry with a missing or blank Platform
                    // is accepted, and a 64 entry never is. For example, with Version elements
                    // 2.0/64 then 2.0/32 and a requested version of 2.0, the first is skipped and
                    // the 2.0/32 element is returned.
                    return VersionComparer.CompareVersion(versionString, version) == 0 && ("32".Equals(platformString) || string.IsNullOrWhiteSpace(platformString));
                });

                vesionElement = appElements.First().Elements(VersionElement.ElementName).Where(predicate).ToList().FirstOrDefault();
                if (vesionElement == null)
                {
                    return null;
                }
            }

            // The returned Application takes its Name from the requested appName and all other
            // values from the element's attributes.
            return CreateApplication(appName, vesionElement);
        }

        /// <summary>
        /// Gets the default application.
        /// </summary>
        /// <returns></returns>
        public Application GetDefaultApplication(string appName)
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            // Names are compared with ==, which is case-sensitive, the same as the other lookups.
            var appElements =
                appsElement.Elements(AppElement.ElementName)
                    .Where(app => (string)app.Attribute(AppElement.NameAttribute) == appName)
                    .ToList();

            // No match and duplicate Application elements with this name both give null, so a
            // duplicated name hides any default.
            if (appElements.Count() != 1)
            {
                return null;
            }

            // The bool cast reads each IsDefault attribute; a Version element without that
            // attribute makes the cast throw instead of counting as false.
            var defaultVersion =
                appElements.First().Elements(VersionElement.ElementName)
                    .Where(element => (bool)element.Attribute(VersionElement.IsDefaultAttribute))
                    .ToList();

            // Exactly one default version is required; none or several give null.
            if (defaultVersion.Count() != 1)
            {
                return null;
            }

            var vesionElement = defaultVersion.First();
            return CreateApplication(appName, vesionElement);
        }

        /// <summary>
        /// Gets whether to automatically set the latest application as default.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoSetLatestAsDefaultSetting()
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            // Settings live under the first Global child of the root; a missing Global throws,
            // even though a missing setting element below it does not.
            var globalElement = xDoc.Root.Elements(GlobalNodeName).FirstOrDefault();
            if (globalElement == null)
            {
                throw new Exception("No Global element in the file: " + this.VersionFile);
            }

            var autoSetLatestAsDefaultElement = globalElement.Elements(AutoSetLatestAsDefaultName).FirstOrDefault();
            // A missing AutoSetLatestAsDefault element means true; otherwise bool.Parse accepts
            // True or False in any letter case and throws FormatException on other text such as 1.
            return autoSetLatestAsDefaultElement == null || bool.Parse(autoSetLatestAsDefaultElement.Value);
        }

        /// <summary>
        /// Set whether to automatically set the latest version as default.
        /// </summary>
        /// <param name="isAutoSetLatestAsDefault"></param>
        public void SetAutoSetLatestAsDefaultSetting(bool isAutoSetLatestAsDefault)
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var globalElement = xDoc.Root.Elements(GlobalNodeName).FirstOrDefault();
            if (globalElement == null)
            {
                throw new Exception("No Global element in the file: " + this.VersionFile);
            }

            var autoSetLatestAsDefaultElement = globalElement.Elements(AutoSetLatestAsDefaultName).FirstOrDefault();
            // Unlike the getter, the setter does not create a missing element, so a file without
            // it can be read (as true) but not changed.
            if (autoSetLatestAsDefaultElement == null)
            {
                throw new Exception("Can not find the AutoSetLatestAsDefault element in file " +
                                    this.VersionFile);
            }

            // Written as True or False, which bool.Parse in the getter reads back.
            autoSetLatestAsDefaultElement.Value = isAutoSetLatestAsDefault.ToString(CultureInfo.InvariantCulture);
            // The whole loaded document is written back, replacing the file contents.
            xDoc.Save(this.VersionFile);
        }

        /// <summary>
        /// Gets whether version update is from registry.
        /// </summary>
        /// <returns></returns>
        public bool GetAutoUpdateFromRegistrySetting()
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var globalElement = xDoc.Root.Elements(GlobalNodeName).FirstOrDefault();
            if (globalElement == null)
            {
                throw new Exception("No Global element in the file: " + this.VersionFile);
            }

            var autoUpdateFromRegistryElement = globalElement.Elements(AutoUpdateFromRegistryName).FirstOrDefault();
            // Same rule as the other getter: a missing element means true, and any text other than
            // True or False in any case throws FormatException.
            return autoUpdateFromRegistryElement == null || bool.Parse(autoUpdateFromRegistryElement.Value);
        }

        /// <summary>
        /// Set whether version update is from registry.
        /// </summary>
        /// <param name="isAutoUpdateFromRegistry"></param>
        public void SetAutoUpdateFromRegistrySetting(bool isAutoUpdateFromRegistry)
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var globalElement = xDoc.Root.Elements(GlobalNodeName).FirstOrDefault();
            if (globalElement == null)
            {
                throw new Exception("No Global element in the file: " + this.VersionFile);
            }

            var autoUpdateFromRegistryElement = globalElement.Elements(AutoUpdateFromRegistryName).FirstOrDefault();

            // As with the other setter, a missing element is not created; the method throws and
            // the file is left untouched.
            if (autoUpdateFromRegistryElement == null)
            {
                throw new Exception("Can not find the AutoUpdateFromRegistry element in file " +
                                    this.VersionFile);
            }

            // Stored as True or False so the getter's bool.Parse reads it back.
            autoUpdateFromRegistryElement.Value = isAutoUpdateFromRegistry.ToString(CultureInfo.InvariantCulture);
            xDoc.Save(this.VersionFile);
        }

        /// <summary>
        /// Register application.
        /// </summary>
        /// <param name="application"></param>
        public void RegisterAppVersion(Application application)
        {
            // Registers or updates one version, keyed by application name, then version number,
            // platform and product type; nothing reaches the disk until the Save at the end, so
            // any exception leaves the file as it was.
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            // Case-sensitive name match; an existing Application element is reused rather than a
            // second one being added.
            var appElements =
                appsElement.Elements(AppElement.ElementName)
                    .Where(app => (string)app.Attribute(AppElement.NameAttribute) == application.Name)
                    .ToList();

            if (!appElements.Any())
            {
                // App element doesn't exist:
                var newAppElement = new XElement(AppElement.ElementName, new XAttribute(AppElement.NameAttribute, application.Name));
                // A new Application element starts with one Version element that carries every
                // attribute.
                newAppElement.Add(CreateVersionElement(application));

                // The new application is appended after all existing Application elements.
                appsElement.Add(newAppElement);
            }
            else
            {
                // App element exists:
                var appElement = appElements.First();
                
                var versionElements = new List<XElement>();

                foreach (var version in appElement.Elements(VersionElement.ElementName))
                {
                    // Missing attributes count as empty text, matching how CreateVersionElement
                    // stores null properties, so an Application whose Platform is null matches an
                    // element whose Platform is blank or absent.
                    var versionNumber = (string)version.Attribute(VersionElement.VersionNumberAttribute) ?? string.Empty;
                    var platform = (string)version.Attribute(VersionElement.PlatformAttribute) ?? string.Empty;
                    var productType = (string)version.Attribute(VersionElement.ProductTypeAttribute) ?? string.Empty;

                    // Version numbers are compared through VersionComparer, while platform and
                    // product type must match exactly, letter case included. For example,
                    // registering version 2.0, platform 64 and an empty product type against
                    // elements 2.0/32/empty and 2.0/64/empty matches only the second.
                    if (VersionComparer.CompareVersion(versionNumber, application.VersionNumber ?? string.Empty) == 0 &&
                        (application.Platform ?? string.Empty) == platform &&
                        (application.ProductType ?? string.Empty) == productType)
                    {
                        versionElements.Add(version);
                    }
                }

                // Version element doesn't exist:
                if (!versionElements.Any())
                {
                    // A new version of a known application is appended to its Application element,
                    // not placed in version order.
                    appElement.Add(CreateVersionElement(application));
                }
                else
                {
                    // Version element exists, overwrite:
                    var AttributeNotFountTemplate = "Can not find the attribute '{0}' in the version element for application: '" 
                        + application.Name + "' with version: '" + application.VersionNumber + "'";

                    // Only the first matching element is updated, and each attribute to be
                    // overwritten must already exist; a missing one throws before any value is
                    // changed.
                    var pathAttribute = versionElements.First().Attribute(VersionElement.PathAttribute);
                    if (pathAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.PathAttribute));
                    }

                    var exePathAttribute = versionElements.First().Attribute(VersionElement.ExeFilePathAttribute);
                    if (exePathAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.ExeFilePathAttribute));
                    }

                    var helpFileAttribute = versionElements.First().Attribute(VersionElement.HelpFileAttribute);
                    if (helpFileAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.HelpFileAttribute));
                    }

                    var productTypeAttribute = versionElements.First().Attribute(VersionElement.ProductTypeAttribute);
                    if (productTypeAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.ProductTypeAttribute));
                    }

                    var isDefaultAttribute = versionElements.First().Attribute(VersionElement.IsDefaultAttribute);
                    if (isDefaultAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.IsDefaultAttribute));
                    }

                    var userManualAttribute = versionElements.First().Attribute(VersionElement.UserManualAttribute);
                    if (userManualAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.UserManualAttribute));
                    }

                    var platformAttribute = versionElements.First().Attribute(VersionElement.PlatformAttribute);
                    if (platformAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.PlatformAttribute));
                    }

                    var categoryAttribute = versionElements.First().Attribute(VersionElement.CategoryAttribute);
                    if (categoryAttribute == null)
                    {
                        throw new Exception(string.Format(AttributeNotFountTemplate, VersionElement.CategoryAttribute));
                    }

                    // PersistenceType is the only attribute that may be missing: it is added with
                    // the application's value, while an existing one keeps its stored value
                    // because it is not among the assignments below.
                    var persistenceTypeAttribute = versionElements.First().Attribute(VersionElement.PersistenceTypeAttribute);
                    if (persistenceTypeAttribute == null)
                    {
                        persistenceTypeAttribute = new XAttribute(VersionElement.PersistenceTypeAttribute, application.PersistenceType);
                        versionElements.First().Add(persistenceTypeAttribute);
                    }

                    // VersionNumber is not rewritten, so the stored text stays as it was first
                    // registered even when the new number only compares equal through
                    // VersionComparer; null properties become empty text.
                    pathAttribute.Value = application.InstallDir ?? string.Empty;
                    exePathAttribute.Value = application.ExeFilePath ?? string.Empty;
                    userManualAttribute.Value = application.UserManualPath ?? string.Empty;
                    platformAttribute.Value = application.Platform ?? string.Empty;
                    exePathAttribute.Value = application.ExeFilePath ?? string.Empty;
                    helpFileAttribute.Value = application.HelpFile ?? string.Empty;
                    productTypeAttribute.Value = application.ProductType ?? string.Empty;
                    // IsDefault is stored as True or False, and the IsDefault values of other
                    // Version elements are not touched, while GetDefaultApplication returns null
                    // when more than one is True.
                    isDefaultAttribute.Value = application.IsDefault.ToString(CultureInfo.InvariantCulture);
                    categoryAttribute.Value = application.Category ?? string.Empty;
                }
            }

            // One save covers all three paths: new application, new version and overwritten
            // version.
            xDoc.Save(this.VersionFile);
        }

        /// <summary>
        /// Find all applications.
        /// </summary>
        /// <returns></returns>
        public IList<Application> FindAllApplications()
        {
            // The result is flat: one Application for each Version element across every
            // Application element, in document order; an empty Applications element gives an empty
            // list.
            IList<Application> applications = new List<Application>();
            var xDoc = XDocument.Load(this.VersionFile);
            
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            var appElements = appsElement.Elements(AppElement.ElementName).Select(app => app);

            foreach (var appElement in appElements)
            {
                // A missing Name attribute gives null as the Name of every Application built from
                // that element.
                var appName = (string)appElement.Attribute(AppElement.NameAttribute);
                var versionElements = appElement.Elements(VersionElement.ElementName).Select(version => version);

                foreach (var element in versionElements)
                {
                    // CreateApplication throws on a Version element without IsDefault, which
                    // aborts the whole listing.
                    var application = CreateApplication(appName, element);
                    applications.Add(application);
                }
            }
            
            return applications;
        }

        /// <summary>
        /// Delete an application.
        /// </summary>
        /// <param name="application"></param>
        public void DeleteApplication(Application application)
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            var appElements =
                appsElement.Elements(AppElement.ElementName)
                    .Where(app => (string)app.Attribute(AppElement.NameAttribute) == application.Name)
                    .ToList();

            // Unless exactly one Application element carries the name, the method returns without
            // changing or saving anything.
            if (appElements.Count() != 1)
            {
                return;
            }

            // The key has the same parts as in RegisterAppVersion, but stored attributes get no
            // empty-text default here: an absent Platform or ProductType attribute casts to null
            // and never equals the compared text, so such elements are not deleted.
            var versionElements =
                appElements.First()
                        .Elements(VersionElement.ElementName)
                        .Where(
                            app =>
                            VersionComparer.CompareVersion(
                                (string)app.Attribute(VersionElement.VersionNumberAttribute),
                                application.VersionNumber ?? string.Empty) == 0)
                        .Where(
                            app =>
                            (string)app.Attribute(VersionElement.PlatformAttribute)
                            == (application.Platform ?? string.Empty))
                        .Where(
                            app =>
                            (string)app.Attribute(VersionElement.ProductTypeAttribute)
                            == (application.ProductType ?? string.Empty))
                        .ToList();

            // Only the first match is removed, even if duplicates exist.
            var versionToDelete = versionElements.FirstOrDefault();
            if (versionToDelete != null)
            {
                versionToDelete.Remove();
            }

            // IsEmpty looks at content, not attributes, so the Application element is removed when
            // no child remains; Remove on the list detaches that single element.
            if (appElements.First().IsEmpty)
            {
                appElements.Remove();
            }

            // The file is saved even when no version matched.
            xDoc.Save(this.VersionFile);
        }

        /// <summary>
        /// Delete all applications.
        /// </summary>
        public void DeleteAllApplications()
        {
            var xDoc = XDocument.Load(this.VersionFile);
            if (xDoc.Root == null)
            {
                throw new Exception("No root element in the file: " + this.VersionFile);
            }

            var appsElement = xDoc.Root.Elements(AppsNodeName).FirstOrDefault();
            if (appsElement == null)
            {
                throw new Exception("No Applications element in the file: " + this.VersionFile);
            }

            // RemoveAll drops every child and also any attributes of the Applications element
            // itself; the Global settings stay as they are.
            appsElement.RemoveAll();

            xDoc.Save(this.VersionFile);
        }

        /// <summary>
        /// Creates application.
        /// </summary>
        /// <param name="appName"></param>
        /// <param name="vesionElement"></param>
        /// <returns></returns>
        private static Application CreateApplication(string appName, XElement vesionElement)
        {
            PersistenceType persistenceType;
            // PersistenceType is parsed without regard to letter case; a missing attribute or an
            // unknown name falls back to Temp, so elements without it still load.
            if (!Enum.TryParse<PersistenceType>((string)vesionElement.Attribute(VersionElement.PersistenceTypeAttribute), true, out persistenceType))
            {
                persistenceType = PersistenceType.Temp;
            } 
            
            // Absent string attributes become null properties, VersionNumber keeps its stored
            // text, and IsDefault uses the bool cast, which throws on a missing attribute.
            var application = new Application
                                  {
                                      Name = appName,
                                      InstallDir = (string)vesionElement.Attribute(VersionElement.PathAttribute),
                                      ExeFilePath = (string)vesionElement.Attribute(VersionElement.ExeFilePathAttribute),
                                      UserManualPath = (string)vesionElement.Attribute(VersionElement.UserManualAttribute),
                                      Platform = (string)vesionElement.Attribute(VersionElement.PlatformAttribute),
                                      ProductType = (string)vesionElement.Attribute(VersionElement.ProductTypeAttribute),
                                      Category = (string)vesionElement.Attribute(VersionElement.CategoryAttribute),
                                      VersionNumber = (string)vesionElement.Attribute(VersionElement.VersionNumberAttribute),
                                      HelpFile = (string)vesionElement.Attribute(VersionElement.HelpFileAttribute),
                                      IsDefault = (bool)vesionElement.Attribute(VersionElement.IsDefaultAttribute),
                                      PersistenceType = persistenceType
                                  };

            return application;
        }

        /// <summary>
        /// Creates version element.
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        private static XElement CreateVersionElement(Application application)
        {
            // Every attribute that RegisterAppVersion requires is written, so elements made here
            // can always be overwritten later; nulls become empty text and IsDefault uses the
            // invariant culture.
            var versionElement = new XElement(
                VersionElement.ElementName,
                new XAttribute(VersionElement.VersionNumberAttribute, application.VersionNumber ?? string.Empty),
                new XAttribute(VersionElement.PathAttribute, application.InstallDir ?? string.Empty),
                new XAttribute(VersionElement.ExeFilePathAttribute, application.ExeFilePath ?? string.Empty),
                new XAttribute(VersionElement.UserManualAttribute, application.UserManualPath ?? string.Empty),
                new XAttribute(VersionElement.PlatformAttribute, application.Platform ?? string.Empty),
                new XAttribute(VersionElement.ProductTypeAttribute, application.ProductType ?? string.Empty),
                new XAttribute(VersionElement.CategoryAttribute, application.Category ?? string.Empty),
                new XAttribute(VersionElement.HelpFileAttribute, application.HelpFile ?? string.Empty),
                new XAttribute(VersionElement.IsDefaultAttribute, application.IsDefault.ToString(CultureInfo.InvariantCulture)),
                new XAttribute(VersionElement.PersistenceTypeAttribute, application.PersistenceType.ToString())); 
            
            return versionElement;
        }

        /// <summary>
        /// Creates Xml DB folder.
        /// </summary>
        /// <param name="dir"></param>
        private static void EnsureFolderExists(string dir)
        {
            // Directory.CreateDirectory also creates any missing parent folders, so both nested
            // levels are made in one call.
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>
        /// Check version file.
        /// </summary>
        /// <param name="versionFile"></param>
        private static void CheckVersionFile(string versionFile)
        {
            // An existing file is not checked for structure here; it goes straight to
            // UpgradeService.Upgrade.
            if (File.Exists(versionFile))
            {
                UpgradeService.Upgrade(versionFile);
                return;
            }

            // version file does not exist, create one:
            var global = new XElement(GlobalNodeName, 
                new XElement(AutoSetLatestAsDefaultName, true.ToString()),
                new XElement(AutoUpdateFromRegistryName, true.ToString()),
                new XElement(VersionName, string.Format("{0}.{1}", CurrentMajorVersion, CurrentMinorVersion)));
            // A new file gets Global with both settings set to True and the format version, then
            // an empty Applications element, so every getter and setter finds the elements it
            // needs.
            var root = new XElement(RootNodeName, global, new XElement(AppsNodeName));
            // Saving fails if the folder is missing; the default constructor creates the folder
            // first, while the path constructor relies on the caller.
            root.Save(versionFile);
        }

        /// <summary>
        /// Application element.
        /// </summary>
        internal struct AppElement
        {
            /// <summary>
            /// Element name of each child of Applications; NameAttribute holds the key that every
            /// lookup matches on.
            /// </summary>
            public const string ElementName = "Application";

            public const string NameAttribute = "Name";
        }

        /// <summary>
        /// Version element.
        /// </summary>
        internal struct VersionElement
        {
            /// <summary>
            /// Element name of each child of an Application element; the constants below name its
            /// attributes.
            /// </summary>
            public const string ElementName = "Version";

            public const string VersionNumberAttribute = "VersionNumber";

            /// <summary>
            /// The attribute text is InstallDir, which CreateApplication and RegisterAppVersion map
            /// to Application.InstallDir.
            /// </summary>
            public const string PathAttribute = "InstallDir";
            
            public const string ExeFilePathAttribute = "ExeFilePath";

            public const string PlatformAttribute = "Platform";

            public const string CategoryAttribute = "Category";

            public const string UserManualAttribute = "UserManualPath";

            public const string ProductTypeAttribute = "ProductType";

            public const string HelpFileAttribute = "HelpFile";

            /// <summary>
            /// Holds True or False; it is read with the XAttribute bool cast and written with the
            /// invariant culture.
            /// </summary>
            public const string IsDefaultAttribute = "IsDefault";

            /// <summary>
            /// Holds a PersistenceType enum name; this is the only attribute allowed to be missing
            /// when an existing version is overwritten.
            /// </summary>
            public const string PersistenceTypeAttribute = "PersistenceType";
        }
    }
}
