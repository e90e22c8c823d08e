/*
 * Keeps one static index of completion entries, keyed by context: "" for the root, a dotted
 * namespace for the namespaces and types inside it, and a type's full name for its members or enum
 * values. AddAssemblies loads each named assembly once through AutoCompletionUtil.LoadAssembly and
 * passes it to CacheAssembly, which walks the exported types and then registers every level of
 * each namespace. The Add overloads de-duplicate by Text within a context, and GetList hands out
 * the stored lists. SortAll orders every list, and Clear resets the dictionary, the
 * loaded-reference record and the common namespace list together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// The AutoCompletionDictionary class.
    /// </summary>
    static class AutoCompletionDictionary
    {
        /// <summary>
        /// The dictionary
        /// </summary>
        private static Dictionary<string, List<AutoCompletionData>> _dictionary = new Dictionary<string, List<AutoCompletionData>>();
        /// <summary>
        /// The references added
        /// </summary>
        private static List<string> _referencesAdded = new List<string>();
        /// <summary>
        /// The common namespaces
        /// </summary>
        private static List<string> _commonNamespaces = new List<string>();

        #region Get New Dictionary Methods
        /// <summary>
        /// Adds the specified entry to the autocompletion dictionary.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="description">The description.</param>
        public static void Add(string contextKey, string entry, string description)
        {
            // Passes an empty type, so for a "Field:" or "ariable" description AutoCompletionData
            // picks the unknown-type icon.
            Add(contextKey, entry, description, "");
        }

        /// <summary>
        /// Adds the specified entry to the autocompletion dictionary.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        /// <param name="entry">The entry.</param>
        /// <param name="description">The description.</param>
        /// <param name="type">The type.</param>
        public static void Add(string contextKey, string entry, string description, string type)
        {
            // contextKey must not be null here, because Dictionary.ContainsKey throws
            // ArgumentNullException for a null key. Duplicates are judged only by Text within one
            // context, so the first entry wins and a later description or type for the same text
            // is discarded.
            if (_dictionary.ContainsKey(contextKey))
            {
                foreach (var item in _dictionary[contextKey])
                {
                    if (item.Text == entry)
                        return; // Already exists
                }
                // Entries are appended in arrival order, and the list is only alphabetical after
                // SortAll runs.
                _dictionary[contextKey].Add(new AutoCompletionData(entry, description, type));
            }
            else
            {
                var list = new List<AutoCompletionData>();
                list.Add(new AutoCompletionData(entry, description, type));
                _dictionary.Add(contextKey, list);
            }
        }
        
        /// <summary>
        /// Will add namespaces with no namespace prefix in – i.e. at the dictionary root
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <param name="lastDescription">The last description.</param>
        public static void AddNamespacesToRoot(string entry, string lastDescription)
        {
            // Each segment is keyed by the full dotted path of its parent. For example, "A.B.C"
            // with "Class: X" adds ("", "A", "Namespace"), then ("A", "B", "Namespace"), then
            // ("A.B", "C", "Class: X"). A single segment "A" skips the loop, so the root entry is
            // labelled "Namespace" rather than lastDescription.
            string[] parts = entry.Split('.');

            if (parts.Length == 0)
            {
                if (!string.IsNullOrWhiteSpace(entry))
                    Add("", entry, lastDescription);
            }
            else
            {
                Add("", parts[0], "Namespace");
                string context = parts[0];
                for (int i = 1; i < parts.Length; i++)
                {
                    Add(context, parts[i], i < parts.Length - 1 ? "Namespace" : lastDescription);
                    // The context is extended only after the add, so the next segment lands under
                    // the complete parent path.
                    context += "." + parts[i];
                }
            }
        }

        /// <summary>
        /// Gets the common namespaces.
        /// </summary>
        /// <value>The common namespaces.</value>
        internal static List<string> CommonNamespaces
        {
            // Returns the stored list itself, so a caller that changes it changes the shared state
            // that Clear also empties.
            get { return _commonNamespaces; }
        }

        /// <summary>
        /// Adds the common namespaces.
        /// </summary>
        /// <param name="space">The space.</param>
        public static void AddCommonNamespaces(string space)
        {
            // List.Contains uses ordinal string equality, so names differing only in case are both
            // kept, in insertion order.
            if (!_commonNamespaces.Contains(space))
                _commonNamespaces.Add(space);
        }
        
        /// <summary>
        /// Adds the specified entry to the autocompletion dictionary.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        /// <param name="entry">The entry.</param>
        public static void Add(string contextKey, AutoCompletionData entry)
        {
            // A null key silently drops the entry. CacheAssembly passes item.Namespace, which is
            // null for types outside any namespace, so such types get no entry.
            if (contextKey != null)
            {
                if (_dictionary.ContainsKey(contextKey))
                {
                    foreach (var item in _dictionary[contextKey])
                    {
                        // Matching by Text means overloaded methods collapse to one entry. For
                        // example, Foo(int) followed by Foo(string) leaves only the first, and its
                        // description shows only that signature.
                        if (item.Text == entry.Text)
                            return;
                    }
                    _dictionary[contextKey].Add(entry);
                }
                else
                {
                    var list = new List<AutoCompletionData>();
                    list.Add(entry);
                    _dictionary.Add(contextKey, list);
                }
            }
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        /// <returns>List&lt;AutoCompletionData&gt;.</returns>
        public static List<AutoCompletionData> GetList(string contextKey)
        {
            // A known key returns the live stored list, so sorting or adding through it alters the
            // dictionary. An unknown key returns a fresh empty list that is not stored.
            if (_dictionary.ContainsKey(contextKey))
                return _dictionary[contextKey];

            return new List<AutoCompletionData>();
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public static void Clear()
        {
            // The dictionary is replaced rather than cleared, so lists already returned by GetList
            // keep their entries. Clearing _referencesAdded lets AddAssemblies load the same names
            // again.
            _dictionary = new Dictionary<string, List<AutoCompletionData>>();
            _referencesAdded.Clear();
            _commonNamespaces.Clear();
        }

        /// <summary>
        /// Determines whether the specified context key contains context key.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        /// <returns><c>true</c> if the specified context key contains context key; otherwise, <c>false</c>.</returns>
        internal static bool Contains(string contextKey)
        {
            return _dictionary.ContainsKey(contextKey);
        }

        /// <summary>
        /// Adds the assemblies.
        /// </summary>
        /// <param name="assemblynames">The assemblynames.</param>
        public static void AddAssemblies(List<string> assemblynames)
        {
            // A null or empty list does nothing.
            if (assemblynames != null && assemblynames.Count > 0)
            {
                foreach (var assembly in assemblynames)
                {
                    // The name is recorded before loading. A name whose load or caching throws is
                    // therefore not tried again until Clear, and any entries cached before the
                    // exception remain.
                    if (!_referencesAdded.Contains(assembly))
                    {
                        try
                        {
                            _referencesAdded.Add(assembly);
                            CacheAssembly(AutoCompletionUtil.LoadAssembly(assembly));
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a root entry "Test" and lists TestManager's public properties, methods and
        /// fields under the key "Test", instead of under the type's full name. The filtering
        /// matches the class branch of CacheAssembly. An instance is created only to obtain its
        /// type.
        /// </summary>
        public static void AddTestClass()
        {
            GALDALOR.ShipRules.Common.TestManager testClass = new GALDALOR.ShipRules.Common.TestManager();
            System.Type type = testClass.GetType();
            Add("", "Test", "Special namespace for test class.");
            foreach (var item in new List<PropertyInfo>(type.GetProperties()))
            {
                if (item.CanWrite || item.CanRead)
                    Add("Test", new AutoCompletionData(item));
            }
            foreach (var item in type.GetMethods())
            {
                // Skipping special-name methods drops property accessors, operators and event
                // add/remove methods, so get_X does not appear beside the property entry X.
                if (item.IsSpecialName)
                {
                    continue;
                }
                Add("Test", new AutoCompletionData(item.Name, "Method: " + item.ToString(), ""));
            }
            foreach (var item in type.GetFields())
            {
                Add("Test", new AutoCompletionData(item.Name, "Field: " + item.ToString(), item.FieldType.FullName));
            }
        }

        /// <summary>
        /// Sorts all.
        /// </summary>
        public static void SortAll()
        {
            // List.Sort uses AutoCompletionData.CompareTo, which orders by Text with
            // culture-sensitive string comparison. Entries added after this call are appended
            // unsorted.
            foreach (List<AutoCompletionData> items in _dictionary.Values)
            {
                items.Sort();
            }
        }

        #endregion

        #region Insert Methods

        /// <summary>
        /// Caches the assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        private static void CacheAssembly(Assembly assembly)
        {
            // A null assembly is ignored.
            if (assembly != null)
            {
                List<string> namespaces = new List<string>();
                // GetExportedTypes includes public nested types. These share the namespace of
                // their outer type, so they are listed there under their simple Name.
                foreach (Type item in assembly.GetExportedTypes())
                {
                    // An enum adds itself under its namespace and each of its names under its full
                    // name. For example, Ns.Color yields "Color" under "Ns" and Red, Green under
                    // "Ns.Color".
                    if (item.IsEnum) // Enums
                    {
                        AutoCompletionDictionary.Add(item.Namespace, new AutoCompletionData(item.Name, "Enum: " + item.FullName, ""));
                        string[] enumValues = item.GetEnumNames();
                        foreach (string value in enumValues)
                        {
                            AutoCompletionDictionary.Add(item.FullName, new AutoCompletionData(value, "Enum val: " + item.FullName, ""));
                        }
                    }
                    else if (item.IsAbstract || item.IsInterface || (!item.IsClass && !item.IsValueType)) // Interface or abstract class
                        continue;
                    else
                    {
                        // Only concrete classes and structs reach this branch. Static classes are
                        // abstract in metadata, so they are skipped along with interfaces and
                        // abstract classes.
                        AutoCompletionDictionary.Add(item.Namespace, new AutoCompletionData(item.Name, (item.IsValueType ? "Struct: " : "Class: ") + item.FullName, ""));
                        PropertyInfo[] dictprop = new List<PropertyInfo>(item.GetProperties()).ToArray();
                        foreach (PropertyInfo prop in dictprop)
                        {
                            if (prop.CanWrite || prop.CanRead)
                                AutoCompletionDictionary.Add(item.FullName, new AutoCompletionData(prop));
                        }

                        // GetMethods returns public static and instance methods, including
                        // inherited ones, so members such as ToString and GetHashCode appear for
                        // every class.
                        MethodInfo[] dictmethods = item.GetMethods();
                        foreach (MethodInfo method in dictmethods)
                        {
                            if (method.IsSpecialName)
                            {
                                continue;
                            }
                            AutoCompletionDictionary.Add(item.FullName, new AutoCompletionData(method.Name, "Method: " + method.ToString(), ""));
                        }

                        FieldInfo[] dictfields = item.GetFields();
                        foreach (FieldInfo field in dictfields)
                        {
                            // FieldType.FullName becomes the entry's Type, which selects the
                            // variable icon. FullName is null for a generic type parameter, so
                            // such fields get the unknown icon instead.
                            AutoCompletionDictionary.Add(item.FullName, new AutoCompletionData(field.Name, "Field: " + field.ToString(), field.FieldType.FullName));
                        }
                    }

                    // Types skipped by the continue above never reach this line. A namespace
                    // holding only interfaces or abstract types is therefore not registered.
                    if (item.Namespace != null && !namespaces.Contains(item.Namespace))
                        namespaces.Add(item.Namespace);
                }
                
                foreach (var item in namespaces)
                {
                    string current = item;
                    int delim;
                    // Walks up the dotted name. For "A.B.C" this adds ("A.B", "C") and then ("A",
                    // "B"), both labelled "namespace", and the loop exits with current = "A". The
                    // lowercase label still matches the "amespace" test used to choose the icon.
                    while ((delim = current.LastIndexOf('.')) > 0)
                    {
                        string parent = current.Substring(0, delim);
                        string child = current.Substring(delim + 1);
                        AutoCompletionDictionary.Add(parent, child, "namespace");
                        current = parent;
                    }
                    // The outermost segment is attached to the root, completing the chain down
                    // from "".
                    AutoCompletionDictionary.Add("", current, "Namespace");
                    // The full namespace, not just its last segment, goes into the common list.
                    AutoCompletionDictionary.AddCommonNamespaces(item);
                }
            }
        }

        #endregion
    }
}
