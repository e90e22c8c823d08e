using System;
using System.Globalization;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Product name and version of a program, read from its assembly's attributes.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The AssemblyProduct attribute; an assembly without one gives its simple name.
        /// </summary>
        public static string GetProductName(this Assembly assembly)
        {
            var product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            return product != null ? product.Product : assembly.GetName().Name;
        }

        /// <summary>
        /// The assembly version as "V" major.minor "-" build in two digits: 3.2.5.1234 gives "V3.2-05".
        /// </summary>
        public static string GetSesamVersionString(this Assembly assembly)
        {
            var version = assembly.GetName().Version;
            return "V" + version.Major + "." + version.Minor + "-" + version.Build.ToString("00", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// The full assembly version, e.g. "3.2.5.1234".
        /// </summary>
        public static string GetVersionString(this Assembly assembly)
        {
            return assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// When the assembly was built: the last write time of its file.
        /// </summary>
        public static DateTime GetBuildDateTime(this Assembly assembly)
        {
            return System.IO.File.GetLastWriteTimeUtc(assembly.Location);
        }
    }
}
