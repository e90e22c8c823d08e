using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace GALDALOR.ShipRules.Common.Model
{
    /// <summary>
    /// Loads assemblies by path into the default load context and resolves their missing
    /// dependencies from two folders: the program folder and its RuleBase\Bin subfolder.
    /// </summary>
    public static class AssemblyLoaderNetCore
    {
        private const string RuleBaseBinFolder = @"\RuleBase\Bin";

        private static volatile string[] _assemblyFolders = new string[2];
        private static bool _initialized;
        private static bool _resolverAttached;
        private static readonly object _initLock = new object();

        // Path cache — full file path -> loaded assembly.
        private static readonly ConcurrentDictionary<string, Assembly> PathCache
            = new ConcurrentDictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

        // Negative cache — assembly names that pass includeList but don't exist in either folder.
        // Avoids repeated File.Exists checks on hot paths.
        private static readonly ConcurrentDictionary<string, byte> NegativeNameCache
            = new ConcurrentDictionary<string, byte>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Configure the two folders the resolver will probe. Best called once at startup.
        /// Ignored after the first call. If you need to swap folders without restarting,
        /// call <see cref="Reset"/> first.
        /// </summary>
        public static void Initialize(string assemblyPath)
        {
            // Checked again inside the lock, so only the first of several concurrent callers sets
            // the folders.
            if (_initialized) return;

            lock (_initLock)
            {
                if (_initialized) return;

                if (string.IsNullOrWhiteSpace(assemblyPath))
                    throw new ArgumentException("assemblyPath cannot be null or empty.", nameof(assemblyPath));

                var eng = Path.GetDirectoryName(assemblyPath);

                // The two folders are the same whichever one holds the first assembly. For
                // C:\App\RuleBase\Bin\X.dll or C:\App\X.dll the pair is C:\App and
                // C:\App\RuleBase\Bin.
                if (eng.EndsWith(RuleBaseBinFolder, StringComparison.OrdinalIgnoreCase))
                {
                    _assemblyFolders[0] = eng.Substring(0, eng.Length - RuleBaseBinFolder.Length);
                    _assemblyFolders[1] = eng;
                }
                else
                {
                    _assemblyFolders[0] = eng;
                    _assemblyFolders[1] = eng + RuleBaseBinFolder;
                }

                // The folders are filled before the resolver is attached so it never probes a null
                // folder.
                AttachResolver();
                _initialized = true;
            }
        }

        /// <summary>
        /// Load an assembly from a full file path. Initializes the resolver
        /// on first call using the folder portion of the assembly path.
        /// Returns the same instance on repeat calls with the same path.
        /// </summary>
        public static Assembly Load(string assemblyPath)
        {
            // This unlocked check is only a shortcut; Initialize checks again under the lock.
            if (!_initialized)
                Initialize(assemblyPath);

            // De-duplicate equivalent path strings (e.g. relative vs absolute forms of
            // the same file) by normalizing to an absolute canonical form before keying
            // the cache.
            string canonical = Path.GetFullPath(assemblyPath);
            // GetOrAdd may run the loader on two threads at once for the same path, but only one
            // result is stored and returned.
            return PathCache.GetOrAdd(canonical,
                static p => AssemblyLoadContext.Default.LoadFromAssemblyPath(p));
        }

        /// <summary>
        /// Detach the resolver, clear caches, and reset folders. Next call to Load()
        /// (or Initialize) will re-initialize from scratch.
        /// </summary>
        public static void Reset()
        {
            lock (_initLock)
            {
                if (_resolverAttached)
                {
                    AssemblyLoadContext.Default.Resolving -= ResolveFromConfiguredFolders;
                    _resolverAttached = false;
                }

                // A new array is assigned rather than clearing the old one, so a resolve already
                // running keeps the folders it read.
                _assemblyFolders = new string[2];
                _initialized = false;
                PathCache.Clear();
                NegativeNameCache.Clear();
            }
        }

        // ---------- Internals ----------

        private static void AttachResolver()
        {
            if (_resolverAttached) return;
            AssemblyLoadContext.Default.Resolving += ResolveFromConfiguredFolders;
            _resolverAttached = true;
        }

        private static Assembly ResolveFromConfiguredFolders(AssemblyLoadContext context, AssemblyName name)
        {
            // Already asked and failed
            if (NegativeNameCache.ContainsKey(name.Name!)) return null;

            // If runtime already has this exact assembly, return it immediately.
            foreach (var existing in AppDomain.CurrentDomain.GetAssemblies())
            {
                // An assembly that is already loaded is reused before any file is probed, so a
                // second copy is not loaded from disk.
                if (AssemblyName.ReferenceMatchesDefinition(existing.GetName(), name))
                    return existing;
            }

            string fileName = name.Name + ".dll";

            // The array is read once so the whole probe sees one folder set even if Reset runs
            // meanwhile.
            var folders = _assemblyFolders;
            // The program folder is probed before RuleBase\Bin, so the program folder wins when
            // both hold the file.
            for (int i = 0; i < folders.Length; i++)
            {
                string candidate = Path.Combine(folders[i], fileName);
                if (File.Exists(candidate))
                {
                    try
                    {
                        return PathCache.GetOrAdd(candidate,
                            static (string p, AssemblyLoadContext ctx) => ctx.LoadFromAssemblyPath(p),
                            context);
                    }
                    catch
                    {
                        // A file that is found but fails to load is not tried again; the error
                        // still goes to the runtime.
                        NegativeNameCache.TryAdd(name.Name!, 0);
                        throw;
                    }
                }
            }

            // Returning null lets the runtime's other resolvers or its load failure proceed.
            NegativeNameCache.TryAdd(name.Name!, 0);
            return null;
        }
    }
}
