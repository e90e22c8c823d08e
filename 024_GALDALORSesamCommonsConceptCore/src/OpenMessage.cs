using System;
using System.Collections.Generic;
using System.IO;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
#if CONCEPTCORE_024_COPIES // OpenMessage and RenderContext: 092 holds the versions over GALDALOR.Commons.Graphics (one copy each)
    /// <summary>
    ///     Sent to a registered Concept with the intent of instructing it to open and
    ///     load an external file.
    /// </summary>
    public class OpenMessage
    {
        /// <summary>
        ///     Gets or sets the concept that should load an external file.
        /// </summary>
        public Concept Concept { get; set; }
    }
#endif

    /// <summary>
    ///     Utility class for handling paths.
    /// </summary>
    public static class PathUtilities
    {
        /// <summary>
        ///     Determines if a file path is within a certain directory.
        /// </summary>
        /// <param name="directory">The directory path.</param>
        /// <param name="file">The full file path.</param>
        /// <returns>
        ///     True if  the file is within the directory, false otherwise.
        /// </returns>
        public static bool IsFileInDirectory(string directory, string file)
        {
            if (string.IsNullOrWhiteSpace(directory) || string.IsNullOrWhiteSpace(file))
            {
                return false;
            }

            var fileDirectory = Path.GetDirectoryName(file);
            // This value is only checked for null; the comparison below uses the full directory
            // string.
            var topDirectory = Path.GetDirectoryName(directory);
            if (fileDirectory == null || topDirectory == null)
            {
                return false;
            }

            // The check is a case-insensitive prefix match that ends at a directory separator, so a
            // sibling directory such as "C:\DataX" does not match "C:\Data".
            var upperFileDirectory = fileDirectory.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
            var upperDirectory = directory.ToUpper(System.Globalization.CultureInfo.CurrentCulture)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return upperFileDirectory == upperDirectory
                || upperFileDirectory.StartsWith(upperDirectory + Path.DirectorySeparatorChar);
        }

        public static string GetRelativePath(string basePath, string filePath)
        {
            if (basePath == null)
            {
                return filePath;
            }

            if (filePath == null)
            {
                return null;
            }

            var baseDirPath = Path.GetFullPath(basePath);
            // The trailing separator makes the Uri treat the base as a directory; without it the
            // last segment would be dropped.
            if (!baseDirPath.EndsWith("\\"))
            {
                baseDirPath += "\\";
            }

            // filePath must be absolute; a relative path makes the Uri constructor throw.
            var fileUri = new Uri(filePath);
            var referenceUri = new Uri(baseDirPath);
            // Unescaping restores spaces and other characters that Uri escaped, for example "%20"
            // back to " ".
            return Uri.UnescapeDataString(referenceUri.MakeRelativeUri(fileUri).OriginalString).Replace('/', '\\');
        }

        public static string GetAbsolutePath(string basePath, string relativePath)
        {
            if (relativePath == null)
            {
                return null;
            }

            if (Path.IsPathRooted(relativePath))
            {
                return Path.GetFullPath(relativePath);
            }

            // A null basePath makes Path.Combine throw.
            return Path.GetFullPath(Path.Combine(basePath, relativePath));
        }
    }

#if CONCEPTCORE_024_COPIES // OpenMessage and RenderContext: 092 holds the versions over GALDALOR.Commons.Graphics (one copy each)
    public class RenderContext
    {
        /// <summary>
        /// Caches models by key so a later Create call with the same key can reuse them.
        /// </summary>
        private readonly Dictionary<object, OBBEBEX.One.Graphics.Model> modelMap;

        public RenderContext()
        {
            this.TransparentModels = new List<Model>();
            this.OpaqueModels = new List<Model>();
            this.Models = new List<Model>();
            this.modelMap = new Dictionary<object, Model>();
        }

        public IList<OBBEBEX.One.Graphics.Model> Models { get; private set; }

        public IList<OBBEBEX.One.Graphics.Model> OpaqueModels { get; private set; }

        public IList<OBBEBEX.One.Graphics.Model> TransparentModels { get; private set; }

        public void AddModel(OBBEBEX.One.Graphics.Model model, bool isTransparent = false)
        {
            // Each model goes into exactly one of the opaque or transparent lists, and always into
            // Models.
            if (isTransparent)
            {
                this.TransparentModels.Add(model);
            }
            else
            {
                this.OpaqueModels.Add(model);
            }

            this.Models.Add(model);
        }

        public void AddModel(OBBEBEX.One.Graphics.Model model, params Color[] color)
        {
            var isTransparent = false;

            foreach (var systemColor in color)
            {
                // Any color with alpha below 255 makes the whole model transparent; with no colors
                // it stays opaque.
                if (systemColor.A < 255)
                {
                    isTransparent = true;
                }
            }
          
            this.AddModel(model, isTransparent);
        }

        public T Create<T>(IGraphicsFactory factory, object key) where T : OBBEBEX.One.Graphics.Model
        {
            Model model;
            // A cached model is reused only if it is of the requested type; otherwise it is
            // replaced.
            if (this.modelMap.TryGetValue(key, out model) && model is T)
            {
                return (T)model;
            }
            else
            {
                // T needs a constructor that takes the factory; a new model is cached but not
                // added to any list.
                model = (T)Activator.CreateInstance(typeof(T), factory);
                this.modelMap[key] = model;
                return (T)model;
            }
        }

    }
#endif
}
