using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    /// <summary>
    /// Resolves images for concept types, files and resource names. Load failures give null rather
    /// than an exception.
    /// </summary>
    public static class IconProvider
    {
        private static readonly Assembly DefaultIconAssembly;

        // **** Icon cache to reduce memory consumption ****
        private static readonly Dictionary<object, ImageSource> IconCache;
        /// <summary>
        /// Loaded lazily by FallbackImage on first use.
        /// </summary>
        private static ImageSource fallbackImage;

        static IconProvider()
        {
            IconCache = new Dictionary<object, ImageSource>();
            DefaultIconAssembly = typeof(IconProvider).Assembly;
        }

        /// <summary>
        /// Loads the "Folder" resource icon of this assembly. If that load gives null, the lookup
        /// runs again on the next access.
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

        /// <summary>
        /// A function that gets the icons
        /// </summary>
        public static ImageSource GetConceptIcon(Type type)
        {
            if (type == null)
            {
                return null;
            }

            // A type with no resource image gets the folder icon, so null comes back only for a
            // null type or when the folder icon itself fails to load.
            return GetIcon(type.Assembly.GetName().Name, type.Name) ?? FallbackImage;
        }

        /// <summary>
        /// Gets an application icon given a path combined with the executable extension (.exe)
        /// </summary>
        public static ImageSource GetFileIcon(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                    return null;

                // The Icon is disposed when the method returns, after the bitmap has been built
                // from its handle.
                using var icon = System.Drawing.Icon.ExtractAssociatedIcon(filePath);
                if (icon == null)
                    return null;

                // Always scaled to 16 by 16 pixels, whatever the size of the source icon.
                return Imaging.CreateBitmapSourceFromHIcon(
                    icon.Handle,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromWidthAndHeight(16, 16));
            }
            catch
            {
                // Any failure, such as an unreadable file or denied access, yields null.
                return null;
            }
        }

        /// <summary>
        /// Gets an application icon given by name (relative path inside assembly)
        /// or a disk location.
        /// </summary>
        public static ImageSource GetIcon( string iconName)
        {
            // A name containing a backslash is read as a disk path. Any other name is looked up as
            // a PNG resource in this assembly.
            if (string.IsNullOrWhiteSpace(iconName))
            {
                return null;
            }

            // determine the source
            return iconName.Contains(value: "\\")
                // application icon
                ? GetIconFromFile(iconName)
                // alias to internal icons
                : GetIcon(DefaultIconAssembly, iconName);
        }

        // Get an application icon based on an assembly
        public static ImageSource GetIcon(Assembly assembly, string iconName)
        {
            return GetIcon(assembly.GetName().Name, iconName);
        }

        // Get an application icon based on an object's assembly
        public static ImageSource GetIcon(string iconName, object instance)
        {
            return instance == null ? GetIcon(iconName) : GetIcon(instance.GetType().Assembly, iconName);
        }

        /// <summary>
        /// Gets an application icon given an assembly and a resource name.
        /// </summary>
        public static ImageSource GetIcon(string assemblyName, string iconName)
        {
            // Because the image is located in the resources in the exe, the icon can not be loaded with following command
            // e.g. BitmapImage uri = new BitmapImage(new Uri(@"resources\Checkmark.ico", UriKind.Relative));

            // Actually the recommended way of loading an image from the compiled resources is using the pack URI format as follows:
            // pack://application:,,,/YourAssembly;component/SomeFolder/SomeResource.png

            // Use cache to reduce memory consumption
            var cacheKey = (assemblyName, iconName);
            if (IconCache.ContainsKey(cacheKey))
            {
                return IconCache[cacheKey];
            }

            var image = GetIconFromResource(assemblyName, iconName);

            // Null results are cached as well, so a name whose image failed to load is not tried
            // again.
            IconCache.Add(cacheKey, image);

            return image;
        }

        private static ImageSource GetIconFromFile(string fileName)
        {
            // Initialize the image with the data.
            var img = new BitmapImage();
            try
            {
                img.BeginInit();
                // OnLoad reads the whole image during EndInit, so load errors surface inside this
                // try block.
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.UriSource = new Uri(fileName);
                img.EndInit();
            }
            catch (Exception)
            {
                img = null;
            }
            return img;
        }

        /// <summary>
        /// Gets the requested image based on its location in the resources
        /// The images are added to the resources in the passed assemblyName and only accessable if they are included in the Resource.resx file and located in the directory Resources
        /// </summary>
        private static BitmapImage GetIconFromResource(string assemblyName, string typeName)
        {
            var path = string.Format("pack://application:,,,/{0};component/Resources/{1}.png", assemblyName, typeName);

            // Initialize the image with the data.
            var img = new BitmapImage();
            try
            {
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                img.UriSource = new Uri(path);
                img.EndInit();
            }
            catch (Exception)
            {
                img = null;
            }
            return img;
        }

    }

    /// <summary>
    /// XAML markup extension. With a Type it loads from that type's assembly; otherwise it goes
    /// through GetIcon(string), which also accepts disk paths.
    /// </summary>
    public class IconProviderExtension : MarkupExtension
    {
        public IconProviderExtension(string iconName, Type type)
        {
            IconName = iconName;
            Type = type;
        }

        /// <summary>
        /// Type stays null here, so the name-only lookup is used.
        /// </summary>
        public IconProviderExtension(string iconName)
        {
            IconName = iconName;
        }

        public string IconName { get; set; }
        public Type Type { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Type != null ? IconProvider.GetIcon(Type.Assembly, IconName) : IconProvider.GetIcon(IconName);
        }

    }

}
