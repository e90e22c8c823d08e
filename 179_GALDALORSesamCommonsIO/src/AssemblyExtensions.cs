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
        /// The AssemblyCopyright attribute; empty when the assembly has none.
        /// </summary>
        public static string GetLegalCopyright(this Assembly assembly)
        {
            var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            return copyright != null ? copyright.Copyright : string.Empty;
        }

        /// <summary>
        /// The AssemblyDescription attribute; empty when the assembly has none.
        /// </summary>
        public static string GetDescription(this Assembly assembly)
        {
            var description = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            return description != null ? description.Description : string.Empty;
        }

        /// <summary>
        /// The AssemblyMetadata attribute with key "ProductFamily"; empty when the assembly has none.
        /// </summary>
        public static string GetProductFamily(this Assembly assembly)
        {
            return GetMetadata(assembly, "ProductFamily");
        }

        /// <summary>
        /// The AssemblyMetadata attribute with key "ProductHomePage"; empty when the assembly has none.
        /// </summary>
        public static string GetProductHomePage(this Assembly assembly)
        {
            return GetMetadata(assembly, "ProductHomePage");
        }

        /// <summary>
        /// The build date as "yyyy-MM-dd", with the time as " HH:mm" after it when includeTime is set.
        /// </summary>
        public static string GetSesamBuildDate(this Assembly assembly, bool includeTime)
        {
            return assembly.GetBuildDateTime().ToString(includeTime ? "yyyy-MM-dd HH:mm" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string GetMetadata(Assembly assembly, string key)
        {
            foreach (AssemblyMetadataAttribute metadata in Attribute.GetCustomAttributes(assembly, typeof(AssemblyMetadataAttribute)))
            {
                if (metadata.Key == key)
                    return metadata.Value;
            }
            return string.Empty;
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
