using System.IO;

namespace SyteLio.GUI.Properties
{
    /// <summary>
    /// Files that ship with the application.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The Tafel material library (.taf format) beside the application.
        /// </summary>
        internal static string LibraryMaterialsFilePath
        {
            get { return Path.Combine(GlobalConstants.InstallationFolder, "LibraryMaterials.taf"); }
        }

        internal static string LibraryMaterials
        {
            get { return File.Exists(LibraryMaterialsFilePath) ? File.ReadAllText(LibraryMaterialsFilePath) : string.Empty; }
        }

        /// <summary>
        /// The potential - current density material library (.mxy format) beside the application.
        /// </summary>
        internal static string LibraryXYMaterialsFilePath
        {
            get { return Path.Combine(GlobalConstants.InstallationFolder, "LibraryMaterials.mxy"); }
        }
    }
}
