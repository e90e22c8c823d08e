/*
 * Loads WPF images for icons from packed assembly resources, image files and Windows file
 * associations. Named lookups go through GetIcon, which caches hits by icon name and builds a pack
 * URI into the assembly's Resources folder; names containing a backslash are read from disk
 * instead. Type-based lookups fall back to a lazily loaded Folder image. Load failures end up as
 * null rather than exceptions.
 */
namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    public static class IconProvider
    {
        #region Private Fields

        private static readonly Assembly DefaultIconAssembly;

        /// <summary>
        /// Keyed by icon name alone, so the same name requested for two assemblies returns
        /// whichever image was cached first; misses are not stored and are retried on every call.
        /// </summary>
        private static readonly Dictionary<object, ImageSource> IconCache = new Dictionary<object, ImageSource>();

        private static ImageSource fallbackImage;

        #endregion Private Fields

        #region Private Constructors

        static IconProvider()
        {
            DefaultIconAssembly = typeof(IconProvider).Assembly;
        }

        #endregion Private Constructors

        #region Private Properties

        /// <summary>
        /// Loaded on first use from this library's assembly; if Folder cannot be loaded, the field
        /// stays null and the load is attempted again next time.
        /// </summary>
        private static ImageSource FallbackImage
        {
            get
            {
                if (fallbackImage == null)
                {
                    fallbackImage = GetIcon(typeof(IconProvider).Assembly.GetName().Name, "Folder");
                }

                return fallbackImage;
            }
        }

        #endregion Private Properties

        #region Public Methods

        /// <summary>
        /// The type's simple name selects a resource in the type's own assembly, e.g. a type Beam
        /// looks up Beam.png; a null type gives null and a missing icon gives the fallback.
        /// </summary>
        public static ImageSource GetConceptIcon(Type type)
        {
            if (type == null)
            {
                return null;
            }

            // Try to convert the name to an icon
            var icon = GetIcon(type.Assembly.GetName().Name, type.Name);

            return icon ?? FallbackImage; // Return a fallback image
        }

        public static ImageSource GetFileIcon(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return null;
                }

                using (var systemIcon = Icon.ExtractAssociatedIcon(filePath))
                {
                    if (systemIcon == null)
                    {
                        return null;
                    }

                    // The shell icon is rendered into a 16 by 16 bitmap; a missing file, no
                    // associated icon or any exception gives null.
                    return Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty,
                        BitmapSizeOptions.FromWidthAndHeight(16, 16));
                }
            }
            catch
            {
                return null;
            }
        }

        public static ImageSource GetIcon(string iconName)
        {
            if (string.IsNullOrWhiteSpace(iconName))
            {
                return null;
            }

            // A backslash marks a file path, which skips both the cache and the resource lookup.
            if (iconName.Contains(@"\"))
            {
                return GetIconFromFile(iconName);
            }
            return GetIcon(DefaultIconAssembly, iconName);
        }

        public static ImageSource GetIcon(Assembly assembly, string iconName)
        {
            return GetIcon(assembly.GetName().Name, iconName);
        }

        public static ImageSource GetIcon(string iconName, object instance)
        {
            if (instance == null)
            {
                return GetIcon(iconName);
            }

            return GetIcon(instance.GetType().Assembly, iconName);
        }

        public static ImageSource GetIcon(string assemblyName, string iconName)
        {
            if (IconCache.ContainsKey(iconName))
            {
                return IconCache[iconName];
            }

            var image = GetIconFromResource(assemblyName, iconName);
            if (image != null)
            {
                IconCache.Add(iconName, image);
            }

            return image;
        }

        public static BitmapImage GetIconFromUri(Uri uri)
        {
            var bitmap = new BitmapImage();
            try
            {
                bitmap.BeginInit();
                bitmap.UriSource = uri;
                bitmap.EndInit();

                // Freezing makes the image immutable, so it may be used from other threads.
                if (bitmap.CanFreeze)
                {
                    bitmap.Freeze();
                }
            }
            catch (Exception)
            {
                bitmap = null;
            }
            return bitmap;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// OnLoad reads the whole image during EndInit, so the file is not held open afterwards;
        /// the name must form an absolute URI, otherwise Uri throws and null is returned.
        /// </summary>
        private static ImageSource GetIconFromFile(string fileName)
        {
            var bitmap = new BitmapImage();
            try
            {
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(fileName);
                bitmap.EndInit();
                if (bitmap.CanFreeze)
                {
                    bitmap.Freeze();
                }
            }
            catch (Exception)
            {
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// Creates a bitmap image from the specified assembly name and type name.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="typeName">Name of the type.</param>
        private static BitmapImage GetIconFromResource(string assemblyName, string typeName)
        {
            // Names ending in .ico are kept and all others get .png appended, e.g. Folder becomes
            // Folder.png while Folder.png becomes Folder.png.png.
            if (!typeName.EndsWith(".ico"))
            {
                typeName += ".png";
            }
            var uri = string.Format("pack://application:,,,/{0};component/Resources/{1}", assemblyName, typeName);
            try
            {
                return GetIconFromUri(new Uri(uri));
            }
            catch { return null; }
        }

        #endregion Private Methods
    }
}
