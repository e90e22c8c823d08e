/*
 * Caches the public types of loaded assemblies, optionally filtered, keyed by full name for lookup
 * by name or by predicate. The cache is built under a lock on the first query. A later query
 * rebuilds it after an assembly load or a filter change has marked it stale. Dynamic assemblies
 * are skipped, and an assembly that fails to enumerate adds only its loadable types, or none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    public static class TypeLookup
    {
        static TypeLookup()
        {
            // Subscribing in the static constructor means assemblies loaded after first use mark
            // the cache stale.
            AppDomain.CurrentDomain.AssemblyLoad += _OnAssemblyLoad;
        }

        private static bool _cacheNeedsRefresh = true;
        private static object _cacheLock = new object();
        private static IEnumerable<Type> _allTypes = null;
        private static ILookup<string, Type> _typeLookup;
        private static Func<AssemblyName, bool> _assemblyFilter;

        public static Func<AssemblyName, bool> AssemblyFilter {
            get { return _assemblyFilter; }
            set
            {
                _assemblyFilter = value;
                // Nothing is rebuilt here; the next GetType or GetTypes call does the rebuild
                // under the lock.
                _cacheNeedsRefresh = true; // cache needs refreshing

            }
        }

        public static Type GetType(string typeId)
        {
            Type returnType = null;
            lock (_cacheLock)
            {
                if (_typeLookup == null || _cacheNeedsRefresh)
                    InitializeGlobalTypeLookupCache();

                // An unknown name returns null. For duplicates, with assemblies [A, B] both
                // exporting X.T, B's types are unioned first, so B's X.T is returned.
                if (_typeLookup.Contains(typeId))
                    returnType = _typeLookup[typeId].First();
            }

            return returnType;
        }

        public static IEnumerable<Type> GetTypes(Func<Type, bool> query)
        {
            IEnumerable<Type> types;
            lock (_cacheLock)
            {
                if (_typeLookup == null || _cacheNeedsRefresh)
                    InitializeGlobalTypeLookupCache();

                // Where is deferred, so the query runs when the caller enumerates, after the lock
                // is released, over the type set captured here.
                types = _allTypes.Where(query);
            }
            return types;
        }

        private static void InitializeGlobalTypeLookupCache()
        {
            IEnumerable<Type> types = null;
            Assembly[] assemblies = GetAssemblies();
            // Iterate in reverse so assemblies are iterated in "load" order - so we load
            // user code first and don't step on it from our defaults. this gives us the 
            // overload behavior
            for (int i = assemblies.Length - 1; i >= 0; i--)
            {
                var asm = assemblies[i];
                if (_IsDynamicAssembly(asm))
                    // dynamic assemblies can't return their exported types
                    continue;

                IEnumerable<Type> exportedTypes = _GetExportedTypes(asm);

                types = types == null ? exportedTypes : types.Union(exportedTypes);
            }

            // When every assembly is filtered out or dynamic, the cache is empty rather than null,
            // so lookups return null or nothing.
            if(types == null)
                types = new Type[]{};

            _typeLookup = types.ToLookup(t => t.FullName, t => t);
            _allTypes = types;
            _cacheNeedsRefresh = false;
        }

        private static Assembly[] GetAssemblies()
        {
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            // The filter sees only the AssemblyName, so it can select by name, version or culture
            // but not by contents.
            return _assemblyFilter != null ? asms.Where(asm => _assemblyFilter(asm.GetName())).ToArray() : asms;
        }

        private static IEnumerable<Type> _GetExportedTypes(Assembly asm)
        {
            IEnumerable<Type> exportedTypes = null;
            try
            {
                // IsPublic is false for nested types, including public nested ones, so only
                // top-level public types are cached.
                exportedTypes = asm.GetTypes().Where(t => t != null && t.IsPublic);
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Types holds null for each type that failed to load; those are dropped and the
                // rest still count.
                exportedTypes = ex.Types.Where(t => t != null && t.IsPublic);
            }
            catch (Exception) // any other exception leaves us in a bad state, so ignore that assembly
            {
                exportedTypes = new Type[] { };
            }

            return exportedTypes;
        }

        // Handlers

        private static void _OnAssemblyLoad(object sender, AssemblyLoadEventArgs eventArgs)
        {
            // Only a flag is set here; the rebuild waits for the next query.
            _cacheNeedsRefresh = true; // cache needs refreshing
        }

        // Helpers

        private static bool _IsDynamicAssembly(Assembly assembly)
        {
            return assembly.IsDynamic;
        }
    }
}
