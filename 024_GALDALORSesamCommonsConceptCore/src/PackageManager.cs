/*
 * Finds, installs and locates NuGet packages using the enabled package sources from the
 * preferences and a local packages folder that is fixed at construction. GetAvailablePackages
 * queries each enabled source, keeps the packages carrying a required tag and merges them into one
 * Package per id. Install resolves a source when none is set, picks a version and installs it into
 * the packages folder. GetPackageFolder and GetLibFolder map a package to its folder on disk.
 * Failures while querying or installing are traced through the exception service and not rethrown.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using NuGet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Package = GALDALOR.Sesam.Commons.ApplicationCore.Package;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class PackageManager : GALDALOR.Sesam.Commons.ApplicationCore.IPackageManager, ILocalizable
    {
        /// <summary>
        /// Resolved against the user extensions folder; e.g. C:\X\A\B combined with this and passed
        /// through GetFullPath gives C:\X\packages.
        /// </summary>
        const string PackageFolder = @"..\..\packages";
        const string NetFrameworkMoniker = "net45";

        private readonly IApplicationConstants applicationConstants;

        private readonly IApplicationPreferences applicationPreferences;

        private readonly OBBEBEX.Sigma.ApplicationCore.IExceptionService exceptionService;

        private readonly string packagesFolder;

        public PackageManager(ILocalizationService localizationService, IApplicationConstants applicationConstants, IApplicationPreferences applicationPreferences, OBBEBEX.Sigma.ApplicationCore.IExceptionService exceptionService)
        {
            this.applicationConstants = applicationConstants;
            this.applicationPreferences = applicationPreferences;
            this.LocalizationService = localizationService;
            this.exceptionService = exceptionService;

            string extensionsFolder = WorkspaceHelper.GetDefaultUserExtensionsFolder(applicationConstants);

            // A non-empty ExtensionsFolder preference is used as the packages folder as given,
            // without the relative packages path.
            this.packagesFolder = string.IsNullOrEmpty(applicationPreferences.ExtensionsFolder)
                ? System.IO.Path.GetFullPath(Path.Combine(extensionsFolder, PackageFolder))
                : applicationPreferences.ExtensionsFolder;

            // The folder is created up front, so NuGet always installs into an existing root.
            if (!Directory.Exists(this.packagesFolder))
            {
                Directory.CreateDirectory(this.packagesFolder);
            }
        }


        public ILocalizationService LocalizationService { get; }

        public string GetPackageFolder(Package package)
        {
            // The folder name is id and version joined by a dot; e.g. Id "Foo" with Version
            // "1.2.0" gives <packagesFolder>\Foo.1.2.0.
            return Path.Combine(this.packagesFolder, package.Id + "." + package.Version);
        }


        /// <summary>
        /// This is an iterator, so no source is queried until the caller starts enumerating.
        /// </summary>
        public IEnumerable<Package> GetAvailablePackages(string requiredTag)
        {
            var packages = new List<IPackage>();
            // Keyed by the package objects; a later assignment for an equal key replaces the
            // source recorded earlier.
            var packageSourceMap = new Dictionary<IPackage, string>();

            foreach (var source in this.GetPackageSources())
            {
                // A source that fails is traced and skipped, so the remaining sources still
                // contribute.
                try
                {
                    var repo = PackageRepositoryFactory.Default.CreateRepository(source);

                    var current = repo.GetPackages().Where(p => p.Tags.Contains(requiredTag))
                        .ToArray();

                    foreach (var found in current)
                    {
                        packageSourceMap[found] = source;
                    }

                    packages.AddRange(current);
                }
                catch (Exception ex)
                {
                    this.exceptionService.Trace(ex);
                }
            }

            var packageIds = packages.Select(p => p.Id).Distinct();

            // The version list starts with an empty entry; e.g. found versions 1.0 and 1.1 give
            // ["", "1.0", "1.1"].
            string[] noVersion = new[] { string.Empty };

            foreach (var packageId in packageIds)
            {
                var versions = packages.Where(p => p.Id == packageId)
                    .ToArray();

                // The last match in collection order is taken: sources in preference order, then
                // each repository's own order. No versions are compared.
                var latest = versions.Last();

                yield return new Package
                {
                    Id = latest.Id,
                    Title = latest.Title,
                    Description = latest.Description,
                    Authors = string.Join(", ", latest.Authors),
                    Version = latest.Version.ToString(),
                    IconUrl = latest.IconUrl,
                    Tags = latest.Tags,
                    Source = packageSourceMap[latest],
                    Versions = noVersion.Concat(versions.Select(p1 => p1.Version.ToString()))
                        .ToArray(),
                };
            }
        }

        public Package Install(Package package)
        {
            // Uses the first enabled source that has the id.
            if (package.Source == null)
            {
                package.Source = this.GetPackageSource(package.Id);
            }

            if (package.Source == null)
            {
                // This is thrown before the try block, so it reaches the caller instead of being
                // traced.
                throw new InvalidOperationException("Package source not found.");
            }

            try
            {
                IPackageRepository sourceRepository = PackageRepositoryFactory.Default.CreateRepository(package.Source);

                NuGet.PackageManager packageManager = new NuGet.PackageManager(
                    sourceRepository,
                    packagesFolder);

                // Ascending order makes Last the highest version.
                var packages = sourceRepository.GetPackages().Where(p => p.Id == package.Id)
                    .OrderBy(p => p.Version).ToArray();

                // An empty Version requests the highest version; with no matches, Last throws and
                // Install returns null.
                SemanticVersion version =
                    !string.IsNullOrEmpty(package.Version) ? SemanticVersion.Parse(package.Version) : packages.Last().Version;

                // An exact match is tried first; otherwise the highest version at or above the
                // requested one is used. E.g. a request for 1.2.0 with 1.0, 1.3 and 2.0 available
                // picks 2.0.
                var iPackage = packages.FirstOrDefault(p => p.Version == version);
                if (iPackage == null)
                {
                    var versionSpec = new VersionSpec
                    {
                        MinVersion = version,
                        IsMinInclusive = true
                    };

                    iPackage = packages.LastOrDefault(p => versionSpec.Satisfies(p.Version));
                }

                if (iPackage == null)
                {
                    throw new InvalidOperationException("Package not found.");
                }

                // Installs dependencies too (ignoreDependencies false) and allows prerelease
                // versions.
                packageManager.InstallPackage(iPackage, false, true);

                // Only Id and Version are set on the returned Package.
                return new Package { Id = iPackage.Id, Version = iPackage.Version.ToString(), };
            }
            catch (Exception ex)
            {
                // Every failure inside the try, including "Package not found", ends here and makes
                // Install return null.
                this.exceptionService.Trace(ex);
            }

            return null;
        }


        public string GetLibFolder(Package package)
        {
            string packageFolder = GetPackageFolder(package);
            // Monikers are tried in the order the constants give them, and the first existing lib
            // subfolder wins; null is returned when none exists.
            foreach (string supportedFrameworkMoniker in this.applicationConstants.SupportedFrameworkMonikers)
            {
                var path = $@"{packageFolder}\lib\{supportedFrameworkMoniker}";
                if (Directory.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }

        IEnumerable<string> GetPackageSources()
        {
            // Keeps only enabled entries with a non-empty Source and converts each one with
            // ToString.
            return this.applicationPreferences.PackageSources.Where(x => x.IsEnabled && !string.IsNullOrEmpty(x.Source)).Select(x => x.ToString());
        }

        private string GetPackageSource(string id)
        {
            // Returns the first source whose package list contains the id, or null after all of
            // them fail or lack it.
            foreach (string source in this.GetPackageSources())
            {
                try
                {
                    var repo = PackageRepositoryFactory.Default.CreateRepository(source);

                    var current = repo.GetPackages().Where(p => p.Id == id)
                        .ToArray();

                    if (current.Length != 0)
                    {
                        return source;
                    }
                }
                catch (Exception ex)
                {
                    this.exceptionService.Trace(ex);
                }
            }

            return null;
        }
    }
}
