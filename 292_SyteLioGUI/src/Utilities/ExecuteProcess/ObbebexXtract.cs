using Microsoft.Win32;

namespace SyteLio.GUI.Utilities.ExecuteProcess
{
    /// <summary>
    /// Finds the Sesam Xtract viewer through its registered application path.
    /// </summary>
    public static class ObbebexXtract
    {
        public static string GetXtractFilePathFromRegistry()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Xtract.exe"))
            {
                return key?.GetValue(null) as string;
            }
        }
    }
}
