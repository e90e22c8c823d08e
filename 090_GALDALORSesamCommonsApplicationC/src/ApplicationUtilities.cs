namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Name, version and folder of the running application, taken from its entry assembly (the
    /// executing one when hosted without an entry assembly).
    /// </summary>
    public static class ApplicationUtilities
    {
        public static string GetApplicationName()
        {
            return GetApplicationAssembly().GetName().Name;
        }

        public static Version GetApplicationVersion()
        {
            return GetApplicationAssembly().GetName().Version;
        }

        public static string GetExecutableDirectory()
        {
            return Path.GetDirectoryName(GetApplicationAssembly().Location);
        }

        private static Assembly GetApplicationAssembly()
        {
            return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }
    }
}
