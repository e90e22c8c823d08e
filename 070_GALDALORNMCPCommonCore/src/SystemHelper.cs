/*
 * Finds registry values and the Program Files folder according to process and OS bitness.
 * GetRegistryValue gets a version-specific subkey path from GetRegistedVersion, which chooses a
 * base key by arch mode, picks a matching child name through VersionService and rebuilds the path
 * relative to HKLM. The value is then read from that subkey.
 */
using System;
using Microsoft.Win32;

namespace GALDALOR.NMCP.Common.Core
{
    public static class SystemHelper
    {
        /// <summary>
        /// Returns an empty string when the subkey cannot be opened and null when the value name is
        /// absent.
        /// </summary>
        public static string GetRegistryValue(string key, string version)
        {
            string subKey = GetRegistedVersion(version);
            string value = string.Empty;
            RegistryKey parentKey = Registry.LocalMachine.OpenSubKey(subKey);
            if (parentKey != null)
            {
                value = parentKey.GetValue(key)?.ToString();
            }
            parentKey?.Close();
            return value;
        }

        private static string GetRegistedVersion(string version)
        {
            string subKey = string.Empty;
            RegistryKey baseKey;
            // X32 means a 32-bit OS and uses the native path; X86 means a 32-bit process on a
            // 64-bit OS and uses the Wow6432Node view. Each tries one vendor key and falls back to
            // a second; X64 uses a third key.
            switch (GetAppArchMode())
            {
                case AppArchMode.X32:
                    baseKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\OBBEBEX\\Nauticus Machinery\\")
                              ?? Registry.LocalMachine.OpenSubKey("SOFTWARE\\GALDALOR\\Nauticus Machinery\\");
                    break;
                case AppArchMode.X86:
                    baseKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\OBBEBEX\\Nauticus Machinery\\")
                              ?? Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\GALDALOR\\Nauticus Machinery\\");
                    break;
                case AppArchMode.X64:
                default:
                    baseKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MELVENIX\\Nauticus Machinery Client\\");
                    break;
            }

            if (baseKey != null)
            {
                string[] versions = baseKey.GetSubKeyNames();
                subKey = VersionService.GetMatchedVersion(version, versions);
                if (!string.IsNullOrEmpty(subKey))
                {
                    // The key name begins with the hive name, so cutting it at "SOFTWARE" gives a
                    // path relative to LocalMachine for the later OpenSubKey.
                    subKey = baseKey.Name.Substring(baseKey.Name.ToUpper().IndexOf("SOFTWARE")) + "\\" + subKey;
                }
            }
            baseKey?.Close();

            return subKey;
        }

        /// <summary>
        /// Returns the folder matching the arch mode, so a 32-bit process on a 64-bit OS gets the
        /// x86 Program Files folder.
        /// </summary>
        public static string GetProgramFilesFolder()
        {
            switch (GetAppArchMode())
            {
                case AppArchMode.X32:
                    return Environment.GetEnvironmentVariable("ProgramFiles");
                case AppArchMode.X86:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                case AppArchMode.X64:
                default:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }

        /// <summary>
        /// A 32-bit OS is always X32. On a 64-bit OS, a pointer size of 8 bytes means X64 and 4
        /// bytes means X86.
        /// </summary>
        public static AppArchMode GetAppArchMode()
        {
            if (!Environment.Is64BitOperatingSystem) return AppArchMode.X32;

            return 8 == IntPtr.Size ? AppArchMode.X64 : AppArchMode.X86;
        }
    }
}
