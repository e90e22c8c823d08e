/*
 * Reads the .NET Framework 4 release number from the local machine registry and writes it to the
 * trace.
 */
using Microsoft.Win32;
using SyteLio.GUI.Logging;

namespace SyteLio.GUI.Utilities.DotNet
{
    /// <summary>
    /// Logs the installed .NET Framework 4.5 or later, from its release number in the registry.
    /// </summary>
    public static class GetDotNetVersion
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(GetDotNetVersion));

        public static void Get45PlusFromRegistry()
        {
            const string subkey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";
            // The 32-bit registry view is used. If the key doesn't exist, OpenSubKey returns null,
            // the ?. gives a null release, and the framework is logged as not detected.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(subkey))
            {
                object release = ndpKey?.GetValue("Release");
                if (release == null)
                    logger.Trace(".NET Framework version 4.5 or later is not detected.");
                else
                    logger.Trace(".NET Framework release {0} detected.", release);
            }
        }
    }
}
