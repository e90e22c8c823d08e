using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActiproSoftware.Windows.Controls.Navigation;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers
{
    /// <summary>
    /// Converts between the folder browser's items (my computer, its drives and their folders) and
    /// folder paths, for the breadcrumb over them.
    /// </summary>
    public static class ConvertItemHelper
    {
        /// <summary>
        /// Answers a breadcrumb's request: the path of e.Item, or the trail of e.Item or e.Path.
        /// </summary>
        public static void HandleConvertItem(object sender, BreadcrumbConvertItemEventArgs e)
        {
            if (e.TargetType == BreadcrumbConvertItemTargetType.Path)
            {
                e.Path = GetPath(e.Item);
            }
            else
            {
                e.Trail = GetTrail(e.RootItem, e.Item ?? e.Path);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The items from the root (my computer) down to the item or path given, taken from the
        /// root's own drive and folder lists, so they are the items the tree shows; null when the
        /// path lies outside them.
        /// </summary>
        public static IList GetTrail(object rootItem, object item)
        {
            var trail = new List<object> { rootItem };
            string path = item as string ?? GetPath(item);
            if (!(rootItem is MyComputerData computer) || string.IsNullOrEmpty(path))
            {
                return trail;
            }
            var drive = computer.Drives.FirstOrDefault(d => path.StartsWith(d.Info.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase));
            if (drive == null)
            {
                return null;
            }
            trail.Add(drive);
            IEnumerable<DirectoryData> directories = drive.Directories;
            foreach (var name in path.Substring(drive.Info.RootDirectory.FullName.Length).Split(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                var directory = directories.FirstOrDefault(d => string.Equals(d.Info.Name, name, StringComparison.OrdinalIgnoreCase));
                if (directory == null)
                {
                    return null;
                }
                trail.Add(directory);
                directories = directory.Directories;
            }
            return trail;
        }

        private static string GetPath(object item)
        {
            switch (item)
            {
                case DriveData drive:
                    return drive.Info.RootDirectory.FullName;
                case DirectoryData directory:
                    return directory.Info.FullName;
                default:
                    return string.Empty;
            }
        }
    }
}
