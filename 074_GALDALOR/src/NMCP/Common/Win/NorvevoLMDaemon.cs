using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.BL;

using System.Xml.Linq;
using System.Xml.XPath;

namespace GALDALOR.NMCP.Common.Win
{
    public class NorvevoLMDaemon
    {
        #region Private members

        /// <summary>
        /// Path of the License Manager executable 
        /// </summary>
        private static string LicenseManagerExe = "MELVENIX.One.Licensing.Norvevo.LicenceManager.Desktop.exe";
		
        private static string Norvevo_Licensing_Path_Default = @"C:\ProgramData\MELVENIX\Norvevo\Licensing";
		private static string BOOTSTRAPPERFILE = @"sntlcloudp_configuration_solnezo.xml";
        private static string NMCPLICENSECONFIGURATIONFILE = @"LicenceManagerConfigurationNMCP.xml";
        // Folder of default configuration file, do not change default license filename as it is used by EXO
        private static string OrignalConfigureFileFolder = @"KeyLicenceFiles";

        private static readonly string SCP_CONFIG_FILEPATH_SOLNEZO = "SCP_CONFIG_FILEPATH_SOLNEZO";

        #endregion Private members

        #region Public members

        public const string NorvevoLicenseManager_GeneralMessage =
			 "Activate or manage your Nauticus Machinery licences by clicking above button.\r\n" +
			"Before activation, please make sure you have prepared appropriate licence access key or server address.";

        public const string NorvevoLicenseManager_RestartWarningMessage =
            "Note! Nauticus Machinery should be restarted to apply the Licences. \r\n" +
            "Please ensure that all active calculations are saved and closed before continuing.";

        /// <summary>
        /// Starts the Licence Manager to let the user change licensing options.
        /// </summary>
        public static void StartLicenceManager(bool wait, Action onProcessExited = null)
        {
            // Get path of License Activation Tool
            string licManagerExePath = Path.Combine(GetLicenceManagerPath(), LicenseManagerExe);

            // Prepare to start
            BootStrapCheck();                   // Check if ENV set and intit ENV file

            // The cursor is saved here so the finally block can restore it on every exit path,
            // including the early returns.
            Cursor originalCursor = Mouse.OverrideCursor;

            // These are captured before the tool starts and read later inside the Exited handler.
            // They are the baseline that any change is measured against.
            XDocument configFileOriginal = null;
            XDocument bootstrapperFileOriginal = null;

            try
            {
                // Preliminary check of existence
                if (!File.Exists(licManagerExePath))
                {
                    MessageBox.Show("Licence Activation Tool executable not found: " +
                        licManagerExePath + Environment.NewLine + Environment.NewLine +
                        "Cannot run Licence Activation Tool.", 
                        "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Store original configuration
                configFileOriginal = LoadXmlSafe(Path.Combine(NorvevoFolder, NMCPLICENSECONFIGURATIONFILE));
                bootstrapperFileOriginal = LoadXmlSafe(Path.Combine(NorvevoFolder, BOOTSTRAPPERFILE));

                // Start license manager with default product and language bar
                Mouse.OverrideCursor = Cursors.Wait;

                //Execute license manager
                var licManagerProcess = Process.Start(new ProcessStartInfo(licManagerExePath)
                {
                    UseShellExecute = true,
                    CreateNoWindow = false,
                    Arguments ="Product=NMCP skipLangBar=true"
                });

                // Process.Start may return null when shell execution reuses an existing process,
                // so null is treated as a failure to start.
                if (licManagerProcess == null)
                {
                    MessageBox.Show("Failed to start Licence Activation Tool process.", 
                        "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // If restart needed wait or else it should be managed by event 'Exited' event
                if (wait)
                {
                    // Command-line mode blocks the caller until the tool closes. It then restarts
                    // without comparing the files.
                    licManagerProcess.WaitForExit();

                    Utility.Restart();  // Always restart for command line mode
                }
                else
                {
                    // Listen for process exit
                    licManagerProcess.EnableRaisingEvents = true;
                    // Exited is raised on a thread-pool thread, not the UI thread. The message box
                    // is shown from that thread, and only the restart itself is marshalled to the
                    // dispatcher.
                    licManagerProcess.Exited += (s, e) =>
                    {
                        var configFileModified = LoadXmlSafe(Path.Combine(NorvevoFolder, NMCPLICENSECONFIGURATIONFILE));
                        var bootstrapperFileModified = LoadXmlSafe(Path.Combine(NorvevoFolder, BOOTSTRAPPERFILE));

                        // Each document is null when its file was missing or failed to parse. A
                        // null document makes the XPath lookup throw, the exception is caught
                        // below and the configuration counts as changed, so the restart prompt
                        // appears.
                        if (!IsLicenceConfigUnchanged(configFileOriginal, configFileModified, bootstrapperFileOriginal, bootstrapperFileModified))
                        {
                            var result = MessageBox.Show("Licence activations have been changed. \r\n" +
                            "Please restart Nauticus Machinery to apply the changes.\r\n\r\n" +
                            "If you choose 'Cancel', the licence changes will be applied the next time you restart the application.",
                            "Activate licences", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                            if (result == MessageBoxResult.OK)
                            {
                                // UI restart
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    GALDALOR.NMCP.WorkflowManager.BL.Utility.Restart();
                                });
                            }
                        }

                        // The callback runs whether or not anything changed, and also when the
                        // user declines the restart.
                        onProcessExited?.Invoke();
                    };

                    // This blocks until the tool is ready for input, so the wait cursor stays
                    // until the finally block runs. It throws if the process has no message loop,
                    // and the catch below then reports it as a start error.
                    licManagerProcess.WaitForInputIdle(); // ensure launch before releasing
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in starting Licence Activation Tool: " +
                     Environment.NewLine + Environment.NewLine + ex.Message, 
                     "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Always restore cursor
                Mouse.OverrideCursor = originalCursor;
            }
        }

        /// <summary>
        /// Parse an XML file and remain place holder with value null if occurred issue.
        /// </summary>
        private static XDocument LoadXmlSafe(string path)
        {
            // Parse errors are logged and a missing file returns null. Callers must treat null as
            // unknown content.
            try
            {
                if (File.Exists(path))
                    return XDocument.Load(path);
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(NorvevoLMDaemon), $"Error loading XML file: {path}", ex);
            }
            return null;
        }

        /// <summary>
        /// Gets the path of the License Manager executable folder
        /// </summary>
        /// <returns></returns>
        private static string GetLicenceManagerPath()
        {
            string licenceManagerPath = string.Empty;
            try
            {
                string baseDir = AppContext.BaseDirectory;

                if (!string.IsNullOrEmpty(baseDir))
                {
                    // Simple approach: look for LicenseManager folder in the output directory
                    string foundPath = FindLicenceManagerFolder(baseDir);
                    // An empty return means not found. The caller then combines an empty folder
                    // with the exe name, and the File.Exists check fails.
                    if (!string.IsNullOrEmpty(foundPath) && Directory.Exists(foundPath))
                    {
                        return foundPath;
                    }
                }
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(NorvevoLMDaemon), "Error in getting Licence Activation Tool path", ex);
            }

            return licenceManagerPath;
        }

        /// <summary>
        /// Simple recursive search for LicenseManager folder
        /// </summary>
        /// <param name="startPath">Starting path to search from</param>
        /// <returns>Path to LicenseManager folder or empty string</returns>
        private static string FindLicenceManagerFolder(string startPath)
        {
            try
            {
                var current = new DirectoryInfo(startPath);
                
                // This walks upward from the start folder, looking for LicenseManager\<exe>. The
                // drive root itself is never searched. Example: starting at C:\A\B\bin, it checks
                // bin, B and A, then stops once current is C:\.
                while (current != null)
                {
                    var licenseManagerPath = Path.Combine(current.FullName, "LicenseManager");
                    if (Directory.Exists(licenseManagerPath) && 
                        File.Exists(Path.Combine(licenseManagerPath, LicenseManagerExe)))
                    {
                        return licenseManagerPath;
                    }
                    
                    // Simple optimization: don't search too far up the tree
                    current = current.Parent;
                    // This breaks when the new current has no parent, that is, when it is a root.
                    if (current?.Parent == null) // Stop at drive root or one level above
                        break;
                }
            }
            catch
            {
                // Ignore errors
            }

            return string.Empty;
        }

        #endregion Public members

        #region XML File Check

        /// <summary>
        /// BootStrape file and LiceceConfiguration copy to Norvevo folder
        /// </summary>
        internal static void BootStrapCheck()
        {
            // checkInfo is advanced before each step, so the log message names the step that
            // threw.
            string checkInfo = "Norvevo licensing folder not found.";
            try
            {
                if (!Directory.Exists(NorvevoFolder))
                    Directory.CreateDirectory(NorvevoFolder);

                checkInfo = "Cannot initialize Licence Activation Tool.";

                // Gets the location of the executing assembly
                string sourceRootpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string srcBootStrap = Path.Combine(NorvevoFolder, BOOTSTRAPPERFILE);
                // Existing files are never overwritten, so settings the tool has already saved in
                // the Norvevo folder survive.
                if (!File.Exists(srcBootStrap))
                    File.Copy(Path.Combine(sourceRootpath, BOOTSTRAPPERFILE), srcBootStrap);

                checkInfo = "Cannot find or access licence configuration file for Nauticus Machinery.";

                string srcLicCfgFile = Path.Combine(NorvevoFolder, NMCPLICENSECONFIGURATIONFILE);
                // The packaged copy lives in the KeyLicenceFiles subfolder next to the assembly,
                // not beside it.
                if (!File.Exists(srcLicCfgFile))
                    File.Copy(Path.Combine(Path.Combine(sourceRootpath, OrignalConfigureFileFolder), NMCPLICENSECONFIGURATIONFILE), srcLicCfgFile);

                // This runs on every launch while the folder differs from the default. Each time,
                // it rewrites the licence and log paths to point into that folder.
                if (IsDifferentFromEnvironment)
                    UpdateConfigFilePath(srcLicCfgFile);

                checkInfo = string.Empty;
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(NorvevoLMDaemon), checkInfo, ex);
            }
        }

        /// <summary>
        /// Update the value of license and log file path in xml configration file with PRODUCT environment variable.
        /// </summary>
        /// <param name="fileFullname">filepath of License Management configuration file in Norvevo folder.</param>
        private static void UpdateConfigFilePath(string fileFullname)
        {
            try
            {
                var doc = XDocument.Load(fileFullname);
                var newConfig = doc.Element("LicenceManagerConfiguration");
                var licfileElement = newConfig.Element("LicenseFilePath");
                // Only elements that already exist are updated. Missing elements are not added.
                if (licfileElement != null && licfileElement.Value != null)
                    licfileElement.SetValue(Path.Combine(NorvevoFolder, "lservrc"));
                var licLogFileElement = newConfig.Element("LicenseLogPath");
                if (licLogFileElement != null && licLogFileElement.Value != null)
                    licLogFileElement.SetValue(Path.Combine(NorvevoFolder, "license.log"));
                doc.Save(fileFullname);
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(NorvevoLMDaemon), "Failed to update Norvevo licensing configuration file for NMCP with environment variable path.", ex);
            }
        }

        /// <summary>
        /// Compares two file/folder paths, ignoring differences in trailing directory separator characters ( backslash ) 
        /// </summary>
        /// <param name="path1">Path 1 to compare</param>
        /// <param name="path2">Path 2 to compare</param>
        private static bool ArePathsEqual(string path1, string path2)
        {
            try
            {
                // Both paths are made absolute and trailing separators are trimmed before a
                // case-insensitive comparison. For example, C:\x\ equals c:\X.
                return Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                        .Equals(Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // An invalid path counts as different, so UpdateConfigFilePath then runs.
                return false;
            }
        }

        #endregion XML File Check

        /// <summary>
        /// Gets norvevo licensing folder
        /// </summary>
        internal static string NorvevoFolder
        {
            get
            {
                try
                {
                    // The variable's value is used as given, without normalisation.
                    // Whitespace-only values fall back to the default path through
                    // IsEnvironmentVariableSet.
                    return IsEnvironmentVariableSet
                    ? Environment.GetEnvironmentVariable(SCP_CONFIG_FILEPATH_SOLNEZO)
                   : Norvevo_Licensing_Path_Default;
                }
                catch
                {
                    return Norvevo_Licensing_Path_Default;
                }
            }
        }

        /// <summary>
        /// Check if environment value has been set.
        /// </summary>
        internal static bool IsEnvironmentVariableSet
        {
            get
            {
                try
                {
                    // Empty and whitespace-only values count as not set.
                    return !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(SCP_CONFIG_FILEPATH_SOLNEZO));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Check if path in environment is still same as defualt path in Norvevo folder.
        /// If not return true.
        /// </summary>
        private static bool IsDifferentFromEnvironment
        {
            get { return !ArePathsEqual(NorvevoFolder, Norvevo_Licensing_Path_Default); }
        }

        /// <summary>
        /// Returns true if licence config is unchanged between original and modified XML files, based on the licence mode.
        /// For network: Compares LicenseNetworkServer
        /// For cloud: Compares RegistrationToken in bootstrapper config
        /// For lease: Compares Product elements and AssociatedEntitlementId
        /// </summary>
        /// <param name="configFileOriginal">Original XML document for NMCP config (parsed).</param>
        /// <param name="configFileModified">Modified XML document for NMCP config (parsed).</param>
        /// <param name="bootstrapperFileOriginal">Original XML document for bootstrapper config (parsed).</param>
        /// <param name="bootstrapperFileModified">Modified XML document for bootstrapper config (parsed).</param>
        private static bool IsLicenceConfigUnchanged(XDocument configFileOriginal, XDocument configFileModified, XDocument bootstrapperFileOriginal, XDocument bootstrapperFileModified)
        {
            try
            {
                // Get LicenceMode from original and modified config
                string licenceModePath = "/LicenceManagerConfiguration/LicenceMode";
                string licenceModeOriginal = configFileOriginal.XPathSelectElement(licenceModePath)?.Value ?? string.Empty;
                string licenceModeModified = configFileModified.XPathSelectElement(licenceModePath)?.Value ?? string.Empty;
                // If licence mode changed, return false
                if (!string.Equals(licenceModeOriginal, licenceModeModified, StringComparison.Ordinal))
                    return false;

                // If licence mode is network, compare LicenseNetworkServer
                if (string.Equals(licenceModeOriginal, "network", StringComparison.OrdinalIgnoreCase))
                {
                    string networkPath = "/LicenceManagerConfiguration/LicenseNetworkServer";
                    string networkServerOriginal = configFileOriginal.XPathSelectElement(networkPath)?.Value ?? string.Empty;
                    string networkServerModified = configFileModified.XPathSelectElement(networkPath)?.Value ?? string.Empty;
                    // Server addresses are compared without regard to case.
                    return string.Equals(networkServerOriginal, networkServerModified, StringComparison.OrdinalIgnoreCase);
                }

                // If licence mode is cloud, compare RegistrationToken
                if (string.Equals(licenceModeOriginal, "cloud", StringComparison.OrdinalIgnoreCase))
                {
                    string tokenPath = "/Configuration/RegistrationToken";
                    // Cloud mode is judged only by the RegistrationToken value attribute in the
                    // bootstrapper file, not by the NMCP configuration.
                    string tokenOriginal = bootstrapperFileOriginal.XPathSelectElement(tokenPath)?.Attribute("value")?.Value ?? "";
                    string tokenModified = bootstrapperFileModified.XPathSelectElement(tokenPath)?.Attribute("value")?.Value ?? "";
                    return string.Equals(tokenOriginal, tokenModified, StringComparison.Ordinal);
                }

                // If licence mode is lease, compare Product elements and AssociatedEntitlementId
                if (string.Equals(licenceModeOriginal, "lease", StringComparison.OrdinalIgnoreCase))
                {
                    // Compare Entitlement elements
                    string entitlementFolderPath = "/LicenceManagerConfiguration/Entitlements";
                    var entitlementsOriginal = configFileOriginal.XPathSelectElement(entitlementFolderPath)
                        ?.Elements("Entitlement")?.Select(e => e.Value);
                    var entitlementsModified = configFileModified.XPathSelectElement(entitlementFolderPath)
                        ?.Elements("Entitlement")?.Select(e => e.Value);

                    // The lists match when both are missing, or when both have the same count and
                    // every original value is in the modified list. Except works on distinct
                    // values, so {A,A,B} and {A,B,B} count as equal: both have 3 items and nothing
                    // is left over.
                    bool entitlementsEqual = (entitlementsOriginal == null && entitlementsModified == null) ||
                        (entitlementsOriginal != null && entitlementsModified != null &&
                        entitlementsOriginal.Count() == entitlementsModified.Count() &&
                        !entitlementsOriginal.Except(entitlementsModified).Any());
                    if (entitlementsEqual)
                    {
                        // Compare Product elements' AssociatedEntitlementId
                        string entitlementFolderFullPath = "/LicenceManagerConfiguration/Product";
                        // Products come from the original file only. A product that appears only
                        // in the modified file is not compared.
                        var productList = configFileOriginal.XPathSelectElements(entitlementFolderFullPath)
                            .Select(p => p.Attribute("index")?.Value);
                        foreach (var product in productList)
                        {
                            // A Product without an index attribute gives an empty value here, so
                            // the query looks for index=''.
                            string productPath = $"/LicenceManagerConfiguration/Product[@index='{product}']/AssociatedEntitlementId";
                            string associatedEntitlementIdOriginal = configFileOriginal.XPathSelectElement(productPath)?.Value ?? "";
                            string associatedEntitlementIdModified = configFileModified.XPathSelectElement(productPath)?.Value ?? "";
                            // Ordinal comparison means a difference in case alone counts as a
                            // change.
                            if (!string.Equals(associatedEntitlementIdOriginal, associatedEntitlementIdModified, StringComparison.Ordinal))
                            {
                                entitlementsEqual = false;
                                break; // No need to check further if one product doesn't match
                            }
                        }
                    }                        
                    return entitlementsEqual;
                }
                // For any other licence mode, not implemented, just return true
                return true;
            }
            catch (Exception ex)
            {
                new Logger.Logger().Error(typeof(NorvevoLMDaemon), "Error in comparing licence changes.", ex);
                // Any comparison error counts as a change, so the user is still offered a restart.
                return false;
            }
        }
    }
}
