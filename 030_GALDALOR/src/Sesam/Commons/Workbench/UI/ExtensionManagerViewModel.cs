/*
 * Builds the package list shown in this dialog and writes the user's choices back to the
 * dependency manager. At construction, each available package gets the version of the matching
 * installed package, or an empty string if none matches, and is wrapped in a PackageViewModel. On
 * Submit, only packages whose Version is non-empty are turned into dependency ids and handed to
 * UpdatePackageDependencies. So each item's Version decides whether that package is passed on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ExtensionManagerViewModel : DialogViewModel
    {
        #region Private fields
        /// <summary>
        /// Dependency manager.
        /// </summary>
        private readonly IDependencyManager dependencyManager;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="presentationPreferences">The presentations preferences.</param>
        /// <param name="dependencyManager">The dependency manager.</param>
        public ExtensionManagerViewModel(ILocalizationService localizationService, IPresentationPreferences presentationPreferences, IDependencyManager dependencyManager)
            :base(localizationService, presentationPreferences, true)
        {
            this.dependencyManager = dependencyManager;

            Title = this.GetLocalizedString(LocalizationKeys.Title);
            Icon = IconProvider.GetConceptIcon(GetType());

            Width = 640;
            Height = 480;
            // The minimum size equals the starting 640 x 480, so the dialog can grow but never
            // shrink below its initial size.
            MinWidth = Width;
            MinHeight = Height;
            SizeToContent = SizeToContent.Height;

            // GetWorkspaceExtensions is a lazy iterator, so the List constructor runs it right
            // here: versions are assigned and the wrappers are created once, and Submit later
            // reads this same list.
            Packages = new List<PackageViewModel>(GetWorkspaceExtensions());
        }
        #endregion

        #region Properties
        /// <summary>
        /// Available packages.
        /// </summary>
        public List<PackageViewModel> Packages { get; private set; }
        #endregion

        #region Public methods

        /// <inheritdoc />
        public override void Submit()
        {
            base.Submit();
            // Runs after the base submit, so the package update happens only once the dialog's own
            // submit step has finished.
            this.UpdateDependencyManager();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets available workspace extensions.
        /// </summary>
        private IEnumerable<PackageViewModel> GetWorkspaceExtensions()
        {
            // ToArray runs each dependency-manager query once instead of on every pass of the loop
            // below.
            var extensions = this.dependencyManager.GetAvailablePackages().ToArray();
            var installedPackages =
                this.dependencyManager.GetInstalledPackages()
                    .Select(PackageDependency.Parse).ToArray();
            foreach (var package in extensions)
            {
                // If several installed entries share an Id, only the first one's version is used.
                var dependency = installedPackages.FirstOrDefault(pk => pk.Id == package.Id);
                // For example, an available package that is not installed gets Version "", which
                // later leaves it out of the update.
                if (dependency != null)
                {
                    package.Version = dependency.Version;
                }
                else
                {
                    package.Version = string.Empty;
                }

                yield return new PackageViewModel(LocalizationService, package);
            }
        }

        /// <summary>
        /// Updates dependency manager packages.
        /// </summary>
        private void UpdateDependencyManager()
        {
            // For example, with A at version "1.2" and B at "", only CreateId(A.Id, "1.2") is
            // passed on.
            this.dependencyManager
                .UpdatePackageDependencies(this.Packages
                    .Where(w => !string.IsNullOrEmpty(w.Version)).Select(w => PackageDependency.CreateId(w.Id, w.Version)));
        }

        #endregion


        /// <summary>
        /// Localization keys.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            /// Dialog title.
            /// </summary>
            Title,

        }
    }
}
