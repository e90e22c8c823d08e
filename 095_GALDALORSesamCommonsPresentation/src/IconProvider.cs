namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using DrawingIcon = System.Drawing.Icon;

    /// <summary>
    /// Provides icons.
    /// </summary>
    /// <remarks>
    /// This class has been implemented as static in order to provide central access to obtaining icon objects
    /// and caching as many as possible in the process.
    /// </remarks>
    public static class IconProvider
    {
        private static readonly Assembly DefaultIconAssembly;
        /// <summary>
        /// Keyed by assembly and icon name, so each assembly gets its own image for a name. Only
        /// successful loads are stored, so a missing icon is retried on every call.
        /// </summary>
        private static readonly Dictionary<object, ImageSource> IconCache = new Dictionary<object, ImageSource>();
        private static ImageSource fallbackImage;

        #region Static Constructor

        static IconProvider()
        {
            DefaultIconAssembly = typeof(IconProvider).Assembly;
        }
        #endregion
        #region Static Properties

        private static ImageSource FallbackImage
        {
            get
            {
                // Loaded from this assembly's "Folder" resource. If that load fails, the field
                // stays null and is retried on the next access.
                if (fallbackImage == null)
                {
                    var assembly = typeof(IconProvider).Assembly;
                    fallbackImage = GetIcon(assembly.GetName().Name, "Folder");
                }

                return fallbackImage;
            }
        }

        #endregion
        #region Static methods
        /// <summary>
        /// Gets an <see cref="ImageSource"/> instance for the passed instance.
        /// </summary>
        /// <param name="type">The type to obtain the icon for.</param>
        public static ImageSource GetConceptIcon(Type type)
        {
            if (type == null)
            {
                return null;
            }

            var assembly = type.Assembly;

            var result = GetIcon(assembly.GetName().Name, type.Name);

            // A type without its own icon resource gets the folder fallback instead of null.
            return result ?? FallbackImage;
        }

        /// <summary>
        /// Gets an icon for a certain file.
        /// </summary>
        /// <param name="filePath">The full path to the file where the icon needs to be retrieved.</param>
        /// <returns>The file icon as <see cref="ImageSource"/>.</returns>
        public static ImageSource GetFileIcon(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return null;
                }

                using (var icon = DrawingIcon.ExtractAssociatedIcon(filePath))
                {
                    if (icon == null)
                    {
                        return null;
                    }

                    // The icon handle is copied into a 16x16 bitmap before the using block
                    // disposes the icon.
                    var iconSource = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(16, 16));
                    
                    return iconSource;
                }
            }
            catch 
            {
                // Any failure (bad path, access denied, unreadable icon) yields null rather than
                // an exception.
                return null;
            }
        }

        /// <summary>
        /// Gets an <see cref="ImageSource"/> instance from an icon name.
        /// </summary>
        /// <param name="iconName">The name of the icon.</param>
        /// <returns>
        /// The <see cref="ImageSource"/>.
        /// </returns>
        /// <remarks>
        /// This method provides icons from this assembly, or from a file when the name is a path.
        /// </remarks>
        public static ImageSource GetIcon(string iconName)
        {
            if (string.IsNullOrWhiteSpace(iconName))
            {
                return null;
            }

            // Only backslashes mark a file path. A name with forward slashes is still treated as a
            // resource name.
            if (iconName.Contains("\\"))
            {
                return GetIconFromFile(iconName);
            }

            return GetIcon(DefaultIconAssembly, iconName);
        }

        /// <summary>
        /// Gets an <see cref="ImageSource"/> instance from an icon name.
        /// </summary>
        /// <param name="assembly">The assembly to get the resource from.</param>
        /// <param name="iconName">The name of the icon.</param>
        /// <returns>
        /// The <see cref="ImageSource"/>.
        /// </returns>
        public static ImageSource GetIcon(Assembly assembly, string iconName)
        {
            return GetIcon(assembly.GetName().Name, iconName);
        }

        /// <summary>
        /// Gets an <see cref="ImageSource"/> instance from an icon name.
        /// </summary>
        /// <param name="iconName">The name of the icon.</param>
        /// <param name="instance">The instance to retrieve the icon for.</param>
        /// <returns>
        /// The <see cref="ImageSource"/>.
        /// </returns>
        public static ImageSource GetIcon(string iconName, object instance)
        {
            if (instance == null)
            {
                return GetIcon(iconName);
            }

            return GetIcon(instance.GetType().Assembly, iconName);
        }

        /// <summary>
        /// Gets an <see cref="ImageSource"/> instance from an icon name.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly to get the resource from.</param>
        /// <param name="iconName">The name of the icon.</param>
        /// <returns>
        /// The <see cref="ImageSource"/>.
        /// </returns>
        public static ImageSource GetIcon(string assemblyName, string iconName)
        {
            var cacheKey = (assemblyName, iconName);
            if (IconCache.ContainsKey(cacheKey))
            {
                return IconCache[cacheKey];
            }

            var result = GetIconFromResource(assemblyName, iconName);

            if (result != null)
            {
                IconCache.Add(cacheKey, result);
            }

            return result;
        }
        #endregion

        #region Private Methods
        private static ImageSource GetIconFromFile(string fileName)
        {
            var image = new BitmapImage();
            try
            {
                image.BeginInit();
                // OnLoad reads the whole file during EndInit, so the file is not held open.
                // Freezing makes the image immutable and usable from other threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(fileName);
                image.EndInit();
                if (image.CanFreeze)
                {
                    image.Freeze();
                }
            }
            catch (Exception)
            {
                image = null;
            }
            return image;
        }

        private static BitmapImage GetIconFromResource(string assemblyName, string typeName)
        {
            // Names not ending in ".ico" get ".png" appended. "Folder" becomes "Folder.png" and
            // "Save.ico" stays as is, but "Logo.png" becomes "Logo.png.png".
            if (!typeName.EndsWith(".ico"))
            {
                typeName += ".png";
            }

            var uriString = string.Format("pack://application:,,,/{0};component/Resources/{1}", assemblyName, typeName);

            var image = new BitmapImage();
            try
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(uriString);
                image.EndInit();
                if (image.CanFreeze)
                {
                    image.Freeze();
                }
            }
            catch (Exception)
            {
                image = null;
            }
            return image;
        }
        #endregion
    }
}
