/*
 * Resolves type names written as text, such as "double[]&" or "List<int>", to Type objects by
 * scanning the assemblies loaded in the current app domain. It also offers small reflection
 * helpers for reading, setting, copying and creating objects and for turning strings into numbers.
 * Resolved names go into two dictionaries shared by all callers and guarded by one lock: one for
 * searches over all assemblies, and one keyed with an assembly-name prefix for searches limited to
 * one assembly. ClearTypes empties both and can set a namespace filter that narrows the first
 * scan. When a filter is set and that scan finds nothing, a second scan runs without the filter or
 * the assembly restriction.
 */
using Weldetec.TaskExecution;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.ShipRules.Common
{
    public static class DynamicTypeHelper
    {
        /// <summary>
        /// Namespace filter for the first scan in GetTypeFromAssemblies; null means no filter. It
        /// is set only through ClearTypes, which copies the list passed in.
        /// </summary>
        private static List<string> _namespaces;
        /// <summary>
        /// Cache for searches across all assemblies, keyed by the trimmed name as the caller wrote
        /// it (e.g. "double[]&amp;"). ForceUse also fills it, keyed by Type.FullName.
        /// </summary>
        private static readonly Dictionary<string, Type> _foundTypes =
            new Dictionary<string, Type>();
        /// <summary>
        /// Cache for GetTypeFromOneAssembly, keyed as assembly name + "|" + type name, so the same
        /// type name searched in two assemblies keeps two entries.
        /// </summary>
        private static readonly Dictionary<string, Type> _foundTypesOneAssembly =
          new Dictionary<string, Type>();
        /// <summary>
        /// Guards both caches; the assembly scans themselves run outside it.
        /// </summary>
        private static readonly object _foundTypesLock = new object();

        /// <summary>
        /// Passing null keeps the current namespace filter, so this method cannot set the filter
        /// back to null once it has been set.
        /// </summary>
        public static void ClearTypes(List<string> namespaces = null)
        {
            lock (_foundTypesLock)
            {
                _foundTypes.Clear();
                _foundTypesOneAssembly.Clear();

                if (namespaces != null)
                    _namespaces = new List<string>(namespaces);
            }
        }

        /// <summary>
        /// Pre-registers every type of an assembly in the all-assemblies cache under its full name.
        /// Later lookups of those names, or of a name that becomes one of them once "Scripting." is
        /// put in front, then return without scanning. Existing keys are kept, and if GetTypes
        /// throws, the failure is swallowed and the assembly adds nothing.
        /// </summary>
        public static void ForceUse(Assembly assembly)
        {
            if (assembly == null) return;

            try
            {
                foreach (Type type in assembly.GetTypes())
                {
                    lock (_foundTypesLock)
                    {
                        if (!_foundTypes.ContainsKey(type.FullName))
                            _foundTypes.Add(type.FullName, type);
                    }
                }
            }
            catch
            {
            }
        }

        public static Type GetTypeFromAssemblies(string typeFullNameP)
        {
            // Null or empty names resolve to typeof(object) without touching the caches.
            if (string.IsNullOrEmpty(typeFullNameP))
                return typeof(object);

            return GetTypeFromAssemblies(typeFullNameP, null /* assemblyName */, true);
        }

        /// <summary>
        /// Limits the scan to assemblies whose file path contains assemblyName and caches results
        /// separately. An empty or whitespace assemblyName searches every assembly, still using the
        /// per-assembly cache under the prefix "|".
        /// </summary>
        public static Type GetTypeFromOneAssembly(string assemblyName, string typeFullNameP)
        {
            return GetTypeFromAssemblies(typeFullNameP, assemblyName, false);
        }

        /// <summary>
        /// Lookup order: the cache by the exact trimmed name, the cache by "Scripting." + name, a
        /// scan of loaded assemblies, and, when a namespace filter is set, an unfiltered scan
        /// through GetAllPossibleTypesFromLoadedAssemblies. A miss everywhere returns null and is
        /// not cached, so each later call for that name scans again.
        /// </summary>
        private static Type GetTypeFromAssemblies(string typeFullNameP, string assemblyName, bool useCacheForAllAssemblies)
        {
            typeFullNameP = typeFullNameP.TrimStart();
            typeFullNameP = typeFullNameP.TrimEnd();

            // Example: assembly "Hull" and type "Frame" give the one-assembly cache key
            // "Hull|Frame"; the shared cache would use just "Frame".
            string cacheKeyPrefix = useCacheForAllAssemblies ? "" : assemblyName + "|";
            lock (_foundTypesLock)
            {
                Dictionary<string, Type> foundTypes = useCacheForAllAssemblies ? _foundTypes : _foundTypesOneAssembly;
                if (foundTypes.TryGetValue(cacheKeyPrefix + typeFullNameP, out var typ))
                    return typ;

                // Lets a short name find an entry that ForceUse registered under "Scripting." +
                // name; for example, "Rule" hits "Scripting.Rule".
                string t1 = cacheKeyPrefix + "Scripting." + typeFullNameP;
                if (foundTypes.TryGetValue(t1, out typ))
                    return typ;
            }

            // Handle basic data types added to the name for UI (e.g. "double[]&")
            string typeNameWithoutArrayOrRef = typeFullNameP.TrimEnd(new char[] { '[', ']', '&' });
            // Keyword spellings map case-insensitively to framework type names. Example:
            // "double[]&" trims to "double", which becomes "System.Double" for the comparison
            // below.
            if (string.Equals(typeNameWithoutArrayOrRef, "string", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.String";
            else if (string.Equals(typeNameWithoutArrayOrRef, "short", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int32";
            else if (string.Equals(typeNameWithoutArrayOrRef, "int", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int32";
            else if (string.Equals(typeNameWithoutArrayOrRef, "long", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int64";
            else if (string.Equals(typeNameWithoutArrayOrRef, "double", StringComparison.OrdinalIgnoreCase) || string.Equals(typeNameWithoutArrayOrRef, "float", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Double";
            else if (string.Equals(typeNameWithoutArrayOrRef, "bool", StringComparison.OrdinalIgnoreCase) || string.Equals(typeNameWithoutArrayOrRef, "boolean", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Boolean";
            else if (string.Equals(typeNameWithoutArrayOrRef, "object", StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Object";
            
            // Assemblies are visited in the order the app domain returns them, and the first
            // matching type wins. Two types sharing a short name therefore resolve to whichever
            // assembly comes first.
            foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                
                if (!ShouldSearchAssembly(assem, assemblyName)) continue;

                Type[] types = null;
                bool exceptionGettingTypes = false;
                try
                {
                    types = assem.GetTypes();
                }
                catch
                {
                    exceptionGettingTypes = true;
                }

                // An assembly whose types can't all be loaded is skipped entirely rather than
                // searched in part.
                if (exceptionGettingTypes == true) continue;

                foreach (Type typ in types)
                {
                    // The namespace filter applies only to this scan. Types outside the listed
                    // namespaces are skipped here but may still be found by the fallback below.
                    if (_namespaces != null)
                    {
                        if (!_namespaces.Contains(typ.Namespace, StringComparer.OrdinalIgnoreCase))
                            continue;
                    }

                    bool isGeneric = false; //.NET requires generic types to have <> appended in the typename ...
                    // The generic match compares the part before the backquote with the part
                    // before '<': type "List`1" and input "List<int>" both give "List". Arity and
                    // type arguments are not compared, and the generic definition from the
                    // assembly is returned as it is.
                    if (typ.Name.Contains('`')) //a generic type, name will have some 'backquote' in it
                    {
                        string[] names = typ.Name.Split('`');
                        string[] names2 = typeNameWithoutArrayOrRef.Split('<');
                        if (names[0] == names2[0])
                            isGeneric = true;
                    }

                    // Matches either the short name or the full name, e.g. "String" or
                    // "System.String".
                    if ((typ.Name == typeNameWithoutArrayOrRef || typ.FullName == typeNameWithoutArrayOrRef) || isGeneric)
                    {
                        // Only the original input decides the array wrapping. "double[]&" trims
                        // '&' to "double[]" and yields double[], "double&" yields double because
                        // the by-ref marker is dropped, and "double[][]" yields double[], one
                        // level only.
                        Type resultType = typeFullNameP.TrimEnd('&').EndsWith("[]") ? typ.MakeArrayType() : typ;

                        lock (_foundTypesLock)
                        {
                            Dictionary<string, Type> foundTypes = useCacheForAllAssemblies ? _foundTypes : _foundTypesOneAssembly;
                            // Checked again under the lock because the scan ran unlocked and
                            // another thread may have cached the same key meanwhile; Add would
                            // throw on a duplicate.
                            if (!foundTypes.TryGetValue(cacheKeyPrefix + typeFullNameP, out var _))
                                foundTypes.Add(cacheKeyPrefix + typeFullNameP, resultType);
                        }

                        return resultType;
                    }
                }
            }

            // This fallback ignores both the namespace filter and the assembly restriction, so a
            // call from GetTypeFromOneAssembly can get a type from another assembly here.
            if (_namespaces != null) //Yet unsure of search, try again
            {
                List<Type> typeList = GetAllPossibleTypesFromLoadedAssemblies(typeFullNameP);
                if (typeList.Count >= 1)
                {
                    lock (_foundTypesLock)
                    {
                        Dictionary<string, Type> foundTypes = useCacheForAllAssemblies ? _foundTypes : _foundTypesOneAssembly;
                        if (!foundTypes.TryGetValue(cacheKeyPrefix + typeFullNameP, out var _))
                            foundTypes.Add(cacheKeyPrefix + typeFullNameP, typeList[0]);
                    }

                    return typeList[0]; // return first, let user sort out if there are several
                }
            }
            
            return null;
        }

        /// <summary>
        /// Uses the same name normalisation and matching as the main scan but collects every match
        /// across all loaded assemblies, with no namespace filter, no assembly restriction and no
        /// cache. An assembly whose GetTypes throws contributes nothing, and an exception partway
        /// through keeps the matches already added.
        /// </summary>
        private static List<Type> GetAllPossibleTypesFromLoadedAssemblies(string typeFullNameP)
        {
            var retList = new List<Type>();
            typeFullNameP = typeFullNameP.Trim();

            // Handle basic data types added to the name for UI (e.g. "double[]&")
            string typeNameWithoutArrayOrRef = typeFullNameP.TrimEnd(new char[] { '[', ']', '&' });
            if (string.Equals(typeNameWithoutArrayOrRef, "string", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.String";
            else if (string.Equals(typeNameWithoutArrayOrRef, "short", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int32";
            else if (string.Equals(typeNameWithoutArrayOrRef, "int", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int32";
            else if (string.Equals(typeNameWithoutArrayOrRef, "long", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Int64";
            else if (string.Equals(typeNameWithoutArrayOrRef, "double", System.StringComparison.OrdinalIgnoreCase) || string.Equals(typeNameWithoutArrayOrRef, "float", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Double";
            else if (string.Equals(typeNameWithoutArrayOrRef, "bool", System.StringComparison.OrdinalIgnoreCase) || string.Equals(typeNameWithoutArrayOrRef, "boolean", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Boolean";
            else if (string.Equals(typeNameWithoutArrayOrRef, "object", System.StringComparison.OrdinalIgnoreCase))
                typeNameWithoutArrayOrRef = "System.Object";
            
            foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    foreach (Type typ in assem.GetTypes())
                    {
                        bool isGeneric = false;
                        if (typ.Name.Contains('`')) //a generic type, name will have some 'backquote' in it
                        {
                            string[] names = typ.Name.Split('`');
                            string[] names2 = typeNameWithoutArrayOrRef.Split('<');
                            if (names[0] == names2[0])
                                isGeneric = true;
                        }
                        if ((typ.Name == typeNameWithoutArrayOrRef || typ.FullName == typeNameWithoutArrayOrRef) || isGeneric)
                        {
                            if (typeFullNameP.TrimEnd('&').EndsWith("[]"))
                            {
                                retList.Add(typ.MakeArrayType());
                            }
                            else
                                retList.Add(typ);
                        }
                    }
                }
                catch
                {
                }
            }
            return retList;
        }
        
        /// <summary>
        /// An empty or whitespace name admits every assembly. Otherwise the assembly's file path
        /// must contain the name, compared in lower case, and assemblies whose full name starts
        /// with one of the four listed prefixes are excluded. Example: name "hull" admits an
        /// assembly at "bin/Hull.Rules.dll".
        /// </summary>
        private static bool ShouldSearchAssembly(Assembly assembly, string assemblyName)
        {
            if (string.IsNullOrWhiteSpace(assemblyName))
                return true;

            return
                !assembly.FullName.StartsWith("Anonym") &&
                !assembly.FullName.StartsWith("Snippets") &&
                !assembly.FullName.StartsWith("Microsoft") &&
                !assembly.FullName.StartsWith("Dynamic") &&
                assembly.Location.ToLower().Contains(assemblyName.ToLower());
        }

        /// <summary>
        /// Resolves varType, then walks tokens[1] onward as a chain of public properties, each step
        /// replacing the type with that property's type. Example: tokens {"v", "Frame", "Name"}
        /// yield the type of Frame.Name, and tokens[0] is never read. A missing property throws,
        /// and an unresolved varType returns null without walking.
        /// </summary>
        public static Type GetMemberTypeFromAssemblies(string varType, string[] tokens)
        {
            Type type = GetTypeFromAssemblies(varType);

            //Is there property and sub property definition, If so evaluate them as well
            if (type != null)
            {
                for (int i = 1; i < tokens.Length; i++)
                {
                    string aProperty = tokens[i];
                    PropertyInfo propertyInfo = type.GetProperty(aProperty);
                    if (propertyInfo != null)
                    {
                        type = propertyInfo.PropertyType;
                    }
                    else
                    {
                        throw (new Exception(": Property: " + aProperty + " can not be found on Type: " + varType + " ! "));
                    }

                }
            }

            return type;
        }

        public static bool IsAssemblyLoaded(string assemblyNameAndPath)
        {
            // Compares the simple assembly name, case-sensitively, with the file name stripped of
            // folder and extension: "bin/Hull.Rules.dll" checks for "Hull.Rules".
            string executable = System.IO.Path.GetFileNameWithoutExtension(assemblyNameAndPath);

            foreach (var ass in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (ass.GetName().Name == executable)
                {
                    return true;
                }
            }

            return false;
        }
        
        /// <summary>
        /// Uses the same match as IsAssemblyLoaded and returns the first loaded assembly with that
        /// simple name, or null.
        /// </summary>
        public static Assembly GetLoadedAssembly(string assemblyNameAndPath)
        {
            string executable = System.IO.Path.GetFileNameWithoutExtension(assemblyNameAndPath);

            foreach (var ass in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (ass.GetName().Name == executable)
                {
                    return ass;
                }
            }

            return null;
        }

        /// <summary>
        /// Resolves the type by exact full name through Assembly.GetType on each loaded assembly,
        /// bypassing the caches above, then reads the public property named varName from
        /// objList[iRow]. Returns null when the type or the property isn't found; iRow must be a
        /// valid index.
        /// </summary>
        public static object GetValueFromObjArray(object[] objList, int iRow, string itemNameSpaceAndType, string varName)
        {
            Type t = null;
            foreach (Assembly assem in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type tt = assem.GetType(itemNameSpaceAndType, false);
                if (tt != null)
                {
                    t = tt;
                    break;
                }
            }

            if (t == null)
                return null;

            var info = t.GetProperties();
            var o = objList[iRow];
            for (int i = 0; i < info.Length; i++)
            {
                var info2 = info[i];
                if (info2.Name == varName)
                {
                    return info2.GetValue(o, null);
                }
            }
            return null;
        }

        /// <summary>
        /// string gets "" because it has no parameterless constructor; every other type needs one
        /// for Activator.CreateInstance. A name that resolves to null makes Activator throw, and an
        /// empty name yields a new object.
        /// </summary>
        public static object CreateRuleObject(string typeFullName)
        {
            object value;
            Type typ = GetTypeFromAssemblies(typeFullName);
            if (typ == typeof(string))
            {
                value = "";
                
            }
            else
            {
                var instance = Activator.CreateInstance(typ);
                value = instance;
            }
            
            return value;
        }

        /// <summary>
        /// Makes a shallow copy: a new instance from the parameterless constructor receives the
        /// values of all writable public properties. Reference-typed values are shared with the
        /// source, not duplicated, and the four named properties keep whatever the constructor set.
        /// </summary>
        public static object CopyObject(object objectToCopy)
        {
            Type t = objectToCopy.GetType();
            var instance = Activator.CreateInstance(t);

            // skip RootTask, ParentTask, BreakPoints and Oid!
            PropertyInfo[] properties = t.GetProperties();
            foreach (PropertyInfo propInfo in properties)
            {
                if (!propInfo.CanWrite) continue;

                if (!(propInfo.Name == "RootTask" || propInfo.Name == "ParentTask" || propInfo.Name == "BreakPoints" || propInfo.Name == "Oid"))
                    propInfo.SetValue(instance, propInfo.GetValue(objectToCopy, null), null);
            }

            return instance;
        }

        public static void SetObjectProperty(object o, PropertyInfo propInfo, object value)
        {
            propInfo.SetValue(o, value, null);
        }

        /// <summary>
        /// GetProperty returns null for an unknown name, and the SetValue call then throws a
        /// NullReferenceException.
        /// </summary>
        public static void SetObjectProperty(object o, string propertyName, object value)
        {
            PropertyInfo propInfo = o.GetType().GetProperty(propertyName);
            propInfo.SetValue(o, value, null);
        }

        public static object GetObjectProperty(object o, PropertyInfo propInfo)
        {
            return propInfo.GetValue(o, null);
        }

        public static void SetObjectField(object o, FieldInfo fieldInfo, object value)
        {
            fieldInfo.SetValue(o, value);
        }

        public static double GetDoubleFromObjArray(object[] objList, int iRow, string itemNameSpaceAndType, string varName)
        {
            double dVal;
            var val = GetValueFromObjArray(objList, iRow, itemNameSpaceAndType, varName);
            dVal = (double)Convert.ToDouble(val);
            return dVal;
        }

        /// <summary>
        /// Tries double first, so any numeric string comes back as a double: "42" gives 42.0.
        /// Non-numeric text is returned unchanged. Parsing uses the invariant culture without
        /// thousands separators, so "1,5" is not a number here.
        /// </summary>
        public static object ConvertStringToSimpleVaue(string value)
        {
            double d;
            if (Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
            {
                return d;
            }

            int i;
            if (Int32.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            return value;
        }
        /// <summary>
        /// Tries int first: "42" gives int 42, "4.5" fails the int parse and gives double 4.5, and
        /// "abc" stays a string.
        /// </summary>
        public static object ConvertStringToSimpleValue(string value)
        {
            int i;
            if (Int32.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            
            double d;
            if (Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
            {
                return d;
            }

            return value;
        }
    }
}
