using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore.Localization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Provides XML-baked localization service for concepts.
    /// </summary>
    public class XmlLocalizationService : Commons.ApplicationCore.ILocalizationService, IPropertiesViewProvider, IResultsViewProvider, IListViewProvider
    {
        private static readonly XmlSerializer TypeDictionarySerializer = new XmlSerializer(typeof(TypeDictionary), "http://www.vendor.example/software/2012/Sesam/Localization");

        private static readonly XmlSerializer AssemblyDictionarySerializer = new XmlSerializer(typeof(AssemblyDictionary), "http://www.vendor.example/software/2012/Sesam/Localization");

        /// <summary>
        /// Matches a newline together with whitespace on either side of it, but never a second
        /// newline, so indentation around line breaks is removed while blank lines stay.
        /// </summary>
        private static readonly Regex TrimExpression = new Regex("\\n[^\\S\\n]*|[^\\S\\n]*\\n", RegexOptions.Compiled);

        private string currentCulture;

        private readonly object syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlLocalizationService" /> class.
        /// </summary>
        public XmlLocalizationService()
        {
            AssemblyDictionaries = new Dictionary<Assembly, AssemblyDictionary>();
            CurrentCulture = PreferenceDefaults.LocalizationCulture;
        }

        /// <summary>
        /// Gets or sets the culture name of the CurrentCulture.
        /// </summary>
        /// <value>The name of the CurrentCulture.</value>
        public string CurrentCulture
        {
            get
            {
                return currentCulture;
            }

            set
            {
                // Cached dictionaries belong to the old culture, so they are dropped and reloaded
                // lazily for the new one.
                AssemblyDictionaries.Clear();
                currentCulture = value;
            }
        }

        /// <summary>
        /// Gets or sets the root directory where localization files are stored.
        /// </summary>
        /// <value>The root directory.</value>
        public string RootDirectory { get; set; }

        /// <summary>
        /// Gets or sets the localization folder which is relative to an asembly's
        /// directory where localization files are stored.
        /// </summary>
        /// <value>The localization folder.</value>
        public string LocalizationFolder { get; set; }

        private Dictionary<Assembly, AssemblyDictionary> AssemblyDictionaries { get; set; }

        /// <summary>
        /// Removes leading and trialing spaces.
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <returns>A new string with leading and trailing spaces removed.</returns>
        public static string Trim(string input)
        {
            if (input == null)
            {
                return null;
            }

            // Example: "  a \n    b  " becomes "a\nb": the ends are trimmed first, then whitespace
            // around each inner newline.
            input = input.Trim();
            input = TrimExpression.Replace(input, "\n");
            return input;
        }

        /// <summary>
        /// Gets the cultures available for localization in the root directory.
        /// </summary>
        /// <returns>A collection of culture names.</returns>
        public IEnumerable<string> GetCultures()
        {
            // Each subfolder of the root directory is taken to be a culture name; with no root set
            // the list is empty.
            return RootDirectory != null
                ? Directory.GetDirectories(RootDirectory).Select(Path.GetFileName)
                : new string[0];
        }

        /// <summary>
        /// Gets the localized list view information for a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A list view.</returns>
        public ListView GetListView(Type type)
        {
            // All lookups lock because loading fills the shared dictionary cache on first use.
            lock (syncRoot)
            {
                // Passing true creates empty entries for unknown types, so the views are never
                // missing, though they may be empty.
                var td = GetTypeDictionary(type, true);
                return td.ListView;
            }
        }

        /// <summary>
        /// Gets the localized properties view information for a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A properties view.</returns>
        public PropertiesView GetPropertiesView(Type type)
        {
            lock (syncRoot)
            {
                var td = GetTypeDictionary(type, true);
                return td.PropertiesView;
            }
        }

        /// <summary>
        /// Gets the localized results view information for a type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A results view.</returns>
        public ResultsView GetResultsView(Type type)
        {
            lock (syncRoot)
            {
                var td = GetTypeDictionary(type, true);
                return td.ResultsView;
            }
        }

        /// <summary>
        /// Gets the localized string, or <c>null</c> if the string could not be resolved.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <returns>The localized string or <c>null</c>.</returns>
        public string GetString(string key, Type type = null)
        {
            lock (syncRoot)
            {
                // GetItem throws when the type has no dictionary, unlike TryGetString, which
                // returns false.
                var item = GetItem(type, key);
                return item != null && item.Value != null ? Trim(item.Value) : null;
            }
        }

        /// <summary>
        /// Tries to get the localized string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="type">The type.</param>
        /// <param name="localizedString">The localized string, or <c>null</c> if not found.</param>
        /// <returns><c>true</c> if a non-blank localized string was found, <c>false</c> otherwise.</returns>
        public bool TryGetString(string key, Type type, out string localizedString)
        {
            lock (syncRoot)
            {
                Item item;
                if (!TryGetItem(type, key, out item))
                {
                    localizedString = null;
                    return false;
                }

                localizedString = item != null && item.Value != null ? Trim(item.Value) : null;
                // A found item whose text is null or only whitespace is still reported as not
                // found.
                return !string.IsNullOrWhiteSpace(localizedString);
            }
        }

        /// <summary>
        /// Gets the path for an assembly's localization file in the <see cref="CurrentCulture"/>.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The path.</returns>
        private string GetPath(Assembly assembly)
        {
            string localizationFolder = Path.Combine(Path.GetDirectoryName(assembly.Location) ?? string.Empty, this.LocalizationFolder);
            string assemblyName = assembly.GetName().Name;
            // Example: assembly "Foo" in culture "en-GB" gives "en-GB\Foo.en-GB.xml" below the
            // localization folder.
            string relativePath = Path.Combine(CurrentCulture, string.Format("{1}.{0}.xml", CurrentCulture, assemblyName));
            return Path.Combine(localizationFolder, relativePath);
        }

        private Stream OpenResourceStream(Assembly assembly)
        {
            string assemblyName = assembly.GetName().Name;
            // An embedded resource takes precedence over a file on disk. Example: "Foo" in "en-GB"
            // gives "Foo.Locale.en_GB.Foo_en-GB.xml"; hyphens become underscores only in the
            // folder part.
            string resourceName = string.Format("{0}.Locale.{1}.{0}_{2}.xml", assemblyName, this.CurrentCulture.Replace('-', '_'), this.CurrentCulture);
            var stream = assembly.GetManifestResourceStream(resourceName);
            if (stream != null)
            {
                return stream;
            }

            string path = this.GetPath(assembly);
            return File.Exists(path) ? File.Open(path, FileMode.Open, FileAccess.Read) : null;
        }

        internal AssemblyDictionary GetDictionary(Assembly assembly, bool createIfMissing = true)
        {
            if (!AssemblyDictionaries.ContainsKey(assembly))
            {
                // A failed load is not cached, so without createIfMissing every later call tries
                // to load again and throws.
                if (!Load(assembly) || !AssemblyDictionaries.ContainsKey(assembly))
                {
                    if (createIfMissing)
                    {
                        AssemblyDictionaries.Add(assembly, new AssemblyDictionary());
                    }
                    else
                    {
                        throw new FileNotFoundException(string.Format("Localization file missing for {0}.", assembly));
                    }
                }
            }

            AssemblyDictionary d;
            // Load can return true without adding an entry when there is no main file and no
            // resource yields a type dictionary; that case is handled above like a failed load.
            if (AssemblyDictionaries.TryGetValue(assembly, out d))
            {
                return d;
            }

            throw new InvalidOperationException(string.Format("Localization file missing for {0}.", assembly));
        }

        private static string GetTypeName(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Type.ToString gives the full name including generic arguments, so the keys in the
            // XML must match that form.
            return type.ToString();
        }

        private Item GetItem(Type type, string key)
        {
            TypeDictionary td = GetTypeDictionary(type, false);

            if (td == null)
            {
                throw new InvalidOperationException(string.Format("No localized string found for key {0} in {1}", key, type));
            }

            var item = td.GetItem(key, false);
            return item;
        }


        /// <summary>
        /// Trys the get item.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="key">The key.</param>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if the item was found, <c>false</c> otherwise.</returns>
        private bool TryGetItem(Type type, string key, out Item item)
        {
            TypeDictionary td;
            try
            {
                td = GetTypeDictionary(type, false);
            }
            catch (FileNotFoundException)
            {
                td = null;
            }

            if (td == null)
            {
                item = null;
                return false;
            }

            return td.TryGetItem(key, out item);
        }

        private TypeDictionary GetTypeDictionary(Type type, bool createIfNotFound = true)
        {
            var name = GetTypeName(type);
            // GetTypeName is called first so a null type fails with ArgumentNullException before
            // type.Assembly is read.
            var ad = GetDictionary(type.Assembly, createIfNotFound);
            return ad.Get(name, createIfNotFound);
        }

        private bool Load(Assembly assembly)
        {
            try
            {
                // Every embedded .xml resource is tried as a type dictionary, including the main
                // assembly file found below.
                var names = assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xml")).ToArray();

                Stream resourceStream = this.OpenResourceStream(assembly);
                if (resourceStream != null)
                {
                    var d = AssemblyDictionarySerializer.Deserialize(resourceStream) as AssemblyDictionary;
                    // Add throws if the assembly is already cached; the outer catch then reports
                    // the whole load as failed.
                    AssemblyDictionaries.Add(assembly, d);
                }

                foreach (var n in names)
                {
                    // Resources that are not type dictionaries fail to deserialize here and are
                    // skipped one by one.
                    try
                    {
                        var stream = assembly.GetManifestResourceStream(n);
                        var d = TypeDictionarySerializer.Deserialize(stream) as TypeDictionary;
                        if (d != null)
                        {
                            AssemblyDictionary ad;
                            if (!AssemblyDictionaries.TryGetValue(assembly, out ad))
                            {
                                ad = new AssemblyDictionary();
                                AssemblyDictionaries.Add(assembly, ad);
                            }

                            ad.TypeDictionaries.Add(d);
                        }
                    }
                    catch
                    {
                        // ignore
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }

            return false;
        }
    }
}
