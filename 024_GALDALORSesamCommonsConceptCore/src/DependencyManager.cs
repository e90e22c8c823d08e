using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Manages the package dependencies of a workspace.
    /// </summary>
    public class DependencyManager : IDependencyManager, ILocalizable
    {
        /// <summary>
        /// Only packages carrying this tag are offered as workspace extensions.
        /// </summary>
        private const string WorkspaceExtensionTag = "workspace-extension";
        private readonly IJsonSerializer jsonSerializer;
        private readonly IPackageManager packageManager;
        private readonly IExceptionService exceptionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DependencyManager" /> class.
        /// </summary>
        public DependencyManager(ILocalizationService localizationService, IPackageManager packageManager, IJsonSerializer jsonSerializer, IExceptionService exceptionService)
        {
            LocalizationService = localizationService;
            this.jsonSerializer = jsonSerializer;
            this.exceptionService = exceptionService;
            this.packageManager = packageManager;
        }

        /// <summary>
        /// Gets the dependencies.
        /// </summary>
        public Dependencies Dependencies { get; private set; }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        public ILocalizationService LocalizationService { get; }

        /// <summary>
        /// Initializes dependencies.
        /// </summary>
        public void InitializeDependencies()
        {
            // Must run, or ReadDependencies must succeed, before any other member, since they all
            // dereference Dependencies.
            Dependencies = new Dependencies();
        }

        /// <summary>
        /// Reads dependencies from the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void ReadDependencies(Stream stream)
        {
            // If the stream yields no object, Dependencies may end up null and later calls will
            // fail.
            Dependencies = jsonSerializer.Deserialize<Dependencies>(stream);
        }

        /// <summary>
        /// Stores the dependencies.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void StoreDependencies(Stream stream)
        {
            jsonSerializer.Serialize(stream, Dependencies);
        }

        /// <summary>
        /// Loads the dependencies.
        /// </summary>
        /// <returns>The lib folders of the installed packages.</returns>
        public IEnumerable<string> LoadDependencies()
        {
            var libFolders = new List<string>();
            // Snapshot taken once, so packages loaded during this loop are not seen by later
            // iterations.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToArray();
            foreach (var package in Dependencies.Packages)
            {
                // Before requesting package install, check if it is already loaded.
                if (assemblies.Any(a => a.GetName().Name == package.Id))
                {
                    Console.WriteLine("{0} is already loaded.", package.Id);
                }
                else
                {
                    // Each package fails on its own: an error is traced and the loop goes on with
                    // the next one.
                    try
                    {
                        Console.WriteLine("Requested package: {0} {1}", package.Id, package.Version);
                        var packageToInstall = new Package { Id = package.Id, Version = package.Version };

                        var installedPackage = packageManager.Install(packageToInstall);
                        Console.WriteLine("Installed package: {0} {1}", installedPackage.Id, installedPackage.Version);

                        // Uses the installed id and version, which may differ from the requested
                        // ones.
                        var libFolder = packageManager.GetLibFolder(installedPackage.Id, installedPackage.Version);
                        // Packages without a lib folder are installed but contribute no folder to
                        // load from.
                        if (libFolder != null)
                        {
                            libFolders.Add(libFolder);
                        }
                    }
                    catch (Exception ex)
                    {
                        exceptionService.Trace(ex);
                    }
                }
            }

            return libFolders;
        }

        /// <summary>
        /// Updates a list of the package dependencies on the format {PackageId};{Version}.
        /// </summary>
        /// <param name="packages">The packages.</param>
        public void UpdatePackageDependencies(IEnumerable<string> packages)
        {
            // Replaces rather than merges; if Parse throws part way, the list is left holding only
            // the entries parsed so far.
            packages = packages.ToList();
            Dependencies.Packages.Clear();
            Dependencies.Packages.AddRange(packages.Select(PackageDependency.Parse));
        }

        /// <summary>
        /// Gets the installed packages.
        /// </summary>
        public IEnumerable<string> GetInstalledPackages()
        {
            // Round-trips with UpdatePackageDependencies, each entry written as "Id;Version".
            return Dependencies.Packages.Select(p => p.ToString());
        }

        /// <summary>
        /// Gets available packages.
        /// </summary>
        /// <returns>List of packages.</returns>
        public IEnumerable<Package> GetAvailablePackages()
        {
            return packageManager.GetAvailablePackages(WorkspaceExtensionTag);
        }
    }
}
