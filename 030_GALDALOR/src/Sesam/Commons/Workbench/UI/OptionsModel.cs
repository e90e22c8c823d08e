/*
 * Presents the application's general options as an editable page of bound properties, each stored
 * in a field and assigned through the base SetValue, with attributes that constrain its values.
 * The constructor stores the injected services and calls Initialize, which reads each setting from
 * the preference store with a fallback default and builds the template and extension lists from
 * the package manager. Save writes every setting back, turning the window scale percentage into a
 * clamped factor. It then compares the package specs before and after to decide whether to install
 * the enabled templates or extensions on a background task. Reset puts most settings back to fixed
 * defaults without saving them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Presentation.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class OptionsModel : PreferenceModel
    {
        /// <summary>
        /// Keys passed to GetLocalizedString for the page title and description, the report
        /// template file dialog filter and the scientific notation explanation.
        /// </summary>
        public enum LocalizationKeys
        {
            ShowScientificNotationDescription,
            FileNameFilter,
            Title,
            Description
        }

        private readonly IApplicationConstants applicationConstants;

        private readonly IApplicationPreferences applicationPreferences;

        private readonly IPackageManager packageManager;

        private readonly IVisualizationService visualizationService;

        private double browserIndentation;

        private string default3DView;

        private int conceptMenuMaximumAddConceptItems;

        private string defaultWorkspaceFolder;

        private bool isInertiaEnabled;

        private int numberOfLocalExecutionThreads;

        private bool rotateAroundPoint;

        private Culture csvCultureLocal;

        private RotationMode rotationMode;

        private string sharedTemplatesFolder;

        private double shellWindowScale;

        private StartupAction startupAction;

        private string userTemplatesFolder;

        private string defaultReportTemplateFile;

        private bool zoomAroundPoint;

        private double showScientificNotationGreaterThanOrEqualTo;

        private double showScientificNotationLessThan;

        private int numberOfDigits;

        private bool showOutputViewWhenUpdated;

        public OptionsModel(IPreferencesService preferencesService,
                            ILocalizationService localizationService,
                            IApplicationConstants applicationConstants,
                            IApplicationPreferences applicationPreferences,
                            IPackageManager packageManager,
                            IVisualizationService visualizationService)
            : base(preferencesService, localizationService)
        {
            this.applicationConstants = applicationConstants;
            this.applicationPreferences = applicationPreferences;
            this.packageManager = packageManager;
            this.visualizationService = visualizationService;

            // Must come after the field assignments above, because Initialize reads
            // applicationConstants, applicationPreferences, packageManager and
            // visualizationService.
            Initialize();

            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.Description = this.GetLocalizedString(LocalizationKeys.Description);
        }

        /// <summary>
        /// Holds a separate list copied by ToList in Initialize, so edits made on this page reach
        /// applicationPreferences only when Save assigns this list back.
        /// </summary>
        public System.Collections.Generic.List<PackageSource> PackageSources { get; private set; }

        /// <summary>
        /// Built once in Initialize from packages tagged "workspace-template". Save turns each
        /// entry back into a spec and installs the enabled ones when the joined specs have changed.
        /// </summary>
        public PackageViewModel[] Templates { get; private set; }

        /// <summary>
        /// Same scheme as Templates, but for packages tagged "workbench-extension".
        /// </summary>
        public PackageViewModel[] Extensions { get; private set; }

        public Culture CsvCultureLocal
        {
            get { return this.csvCultureLocal; }

            set { this.SetValue(ref this.csvCultureLocal, value); }
        }

        [LargerOrEqualTo(0)]
        public double BrowserIndentation
        {
            get { return this.browserIndentation; }

            set { this.SetValue(ref this.browserIndentation, value); }
        }

        [ItemsSourceProperty("VisualizationViewTypes")]
        [SelectedValuePath("Id")]
        public string Default3DView
        {
            get { return this.default3DView; }

            set { this.SetValue(ref this.default3DView, value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public System.Collections.Generic.IEnumerable<VisualizationViewType> VisualizationViewTypes
        {
            // Queried from the visualization service on every read, hidden from browsing and XML
            // serialization. It supplies the choices for Default3DView, which stores the chosen
            // view's Id.
            get { return this.visualizationService.GetVisualizationViews(); }
        }

        [Range(1, 20)]
        public int ConceptMenuMaximumAddConceptItems
        {
            get { return this.conceptMenuMaximumAddConceptItems; }

            set { this.SetValue(ref this.conceptMenuMaximumAddConceptItems, value); }
        }

        [DirectoryPath]
        [ExistingDirectory(true)]
        [Required]
        public string DefaultWorkspaceFolder
        {
            get { return this.defaultWorkspaceFolder; }

            set { this.SetValue(ref this.defaultWorkspaceFolder, value); }
        }

        public bool IsInertiaEnabled
        {
            get { return this.isInertiaEnabled; }

            set { this.SetValue(ref this.isInertiaEnabled, value); }
        }

        [Range(1, 32)]
        public int NumberOfLocalExecutionThreads
        {
            get { return this.numberOfLocalExecutionThreads; }

            set { this.SetValue(ref this.numberOfLocalExecutionThreads, value); }
        }

        public bool RotateAroundPoint
        {
            get { return this.rotateAroundPoint; }

            set { this.SetValue(ref this.rotateAroundPoint, value); }
        }

        public RotationMode RotationMode
        {
            get { return this.rotationMode; }

            set { this.SetValue(ref this.rotationMode, value); }
        }

        [DirectoryPath]
        [ExistingDirectory(true)]
        public string SharedTemplatesFolder
        {
            get { return this.sharedTemplatesFolder; }

            set { this.SetValue(ref this.sharedTemplatesFolder, value); }
        }

        /// <summary>
        /// Kept as a percentage for editing. Initialize multiplies the stored factor by 100 and
        /// Save multiplies by 0.01 and clamps it to 0.5–4, which matches this 50–400 range.
        /// </summary>
        [Range(50.0, 400.0)]
        public double ShellWindowScale
        {
            get
            {
                return this.shellWindowScale;
            }

            set
            {
                this.SetValue(ref this.shellWindowScale, value);
            }
        }

        public StartupAction StartupAction
        {
            get { return this.startupAction; }

            set { this.SetValue(ref this.startupAction, value); }
        }

        [DirectoryPath]
        [ExistingDirectory(true)]
        public string UserTemplatesFolder
        {
            get { return this.userTemplatesFolder; }

            set { this.SetValue(ref this.userTemplatesFolder, value); }
        }

        [InputFilePath]
        [FilterProperty("TemplateFileNameFilter")]
        [DefaultExtensionProperty("ReportTemplateDocumentExtension")]
        [Required]
        [ExistingFile]
        public string DefaultReportTemplateFile
        {
            get { return this.defaultReportTemplateFile; }

            set { this.SetValue(ref this.defaultReportTemplateFile, value); }
        }

        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public string TemplateFileNameFilter
        {
            get { return this.GetLocalizedString(LocalizationKeys.FileNameFilter); }
        }

        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public string ReportTemplateDocumentExtension
        {
            get { return this.GetReportTemplateDocumentExtension(); }
        }

        public bool ZoomAroundPoint
        {
            get { return this.zoomAroundPoint; }

            set { this.SetValue(ref this.zoomAroundPoint, value); }
        }

        public string ShowScientificNotationDescription
        {
            get { return this.GetLocalizedString(LocalizationKeys.ShowScientificNotationDescription); }
        }

        /// <summary>
        /// Valid only when it is above zero and above ShowScientificNotationLessThan, e.g. the
        /// defaults 100000 and 0.1 pass.
        /// </summary>
        [GreaterThanZero]
        [GreaterThanValueOf("ShowScientificNotationLessThan")]
        public double ShowScientificNotationGreaterThanOrEqualTo
        {
            get
            {
                return this.showScientificNotationGreaterThanOrEqualTo;
            }

            set
            {
                this.SetValue(ref this.showScientificNotationGreaterThanOrEqualTo, value);
            }
        }

        [GreaterThanZero]
        public double ShowScientificNotationLessThan
        {
            get
            {
                return this.showScientificNotationLessThan;
            }

            set
            {
                // This rule and the GreaterThanValueOf rule on
                // ShowScientificNotationGreaterThanOrEqualTo both depend on this value.
                // Revalidating that property when SetValue reports a change keeps its error state
                // current, e.g. raising this to 200000 while it is 100000 makes it invalid without
                // touching it.
                if (this.SetValue(ref this.showScientificNotationLessThan, value))
                {
                    this.ValidateProperty("ShowScientificNotationGreaterThanOrEqualTo");
                }
            }
        }

        [Range(1, 15)]
        public int NumberOfDigits
        {
            get { return this.numberOfDigits; }

            set { this.SetValue(ref this.numberOfDigits, value); }
        }

        public bool ShowOutputViewWhenUpdated
        {
            get { return this.showOutputViewWhenUpdated; }

            set { this.SetValue(ref this.showOutputViewWhenUpdated, value); }
        }

        /// <summary>
        /// Changes only the in-memory values, which persist only if Save is called later.
        /// Default3DView, ShowOutputViewWhenUpdated, PackageSources and the package lists keep
        /// their current values.
        /// </summary>
        public override void Reset()
        {
            this.ResetDefaultFolders();
            // This fallback is a fixed file name in the default user report template folder,
            // unlike Initialize, which falls back to
            // ReportTemplateUtilities.GetDefaultReportTemplateFile.
            this.DefaultReportTemplateFile = System.IO.Path.Combine(
                                                 WorkspaceHelper.GetDefaultUserReportTemplateFolder(this.applicationConstants),
                                                 "DefaultReportTemplate.docx");
            this.StartupAction = StartupAction.NoAction;
            // Percentage value, equal to a stored factor of 1.0.
            this.ShellWindowScale = 100.0; // Not a good idea to have this as a const in Preferences
            this.RotationMode = RotationMode.Turntable;
            this.RotateAroundPoint = false;
            this.ZoomAroundPoint = false;
            this.IsInertiaEnabled = false;
            this.CsvCultureLocal = Culture.English;
            this.NumberOfLocalExecutionThreads = PreferenceDefaults.NumberOfLocalExecutionThreads;
            this.BrowserIndentation = 16;
            this.ConceptMenuMaximumAddConceptItems = 6;
            // Set before ShowScientificNotationLessThan, whose setter then revalidates this
            // property against the new lower bound.
            this.ShowScientificNotationGreaterThanOrEqualTo = 100000.0;
            this.ShowScientificNotationLessThan = 0.1;
            this.NumberOfDigits = 5;
        }

        /// <summary>
        /// Writes each property to its preference key, then updates the package specs and may start
        /// installations that run after Save returns.
        /// </summary>
        public override void Save()
        {
            this.Set(PreferenceKeys.WorkspaceFolder, this.DefaultWorkspaceFolder);
            this.Set(PreferenceKeys.SharedTemplatesFolder, this.SharedTemplatesFolder);
            this.Set(PreferenceKeys.UserTemplatesFolder, this.UserTemplatesFolder);
            this.Set(PreferenceKeys.DefaultReportTemplateFile, this.DefaultReportTemplateFile);
            // Assigns this page's list itself, not a copy, so later edits to PackageSources also
            // change what applicationPreferences holds.
            this.applicationPreferences.PackageSources = this.PackageSources;
            this.Set(PreferenceKeys.StartupAction, this.StartupAction);

            // Turns the percentage back into a factor, e.g. 150 gives 1.5. A value outside the
            // range, such as 30, gives 0.3 and is raised to 0.5. Likewise 450 gives 4.5 and is
            // lowered to 4.
            double scaleFactor = this.ShellWindowScale * 0.01;

            if (scaleFactor < 0.5)
            {
                scaleFactor = 0.5;
            }

            if (scaleFactor > 4)
            {
                scaleFactor = 4;
            }

            this.Set(PreferenceKeys.ShellScaleFactor, scaleFactor);
            this.Set(PreferenceKeys.BrowserIndentation, this.BrowserIndentation);
            this.Set(PreferenceKeys.ShowOutputViewWhenUpdated, this.ShowOutputViewWhenUpdated);
            this.Set(PreferenceKeys.ResultsCsvSeparator, this.CsvCultureLocal);
            this.Set(PreferenceKeys.RotationMode, this.RotationMode);
            this.Set(PreferenceKeys.RotateAroundPoint, this.RotateAroundPoint);
            this.Set(PreferenceKeys.IsInertiaEnabled, this.IsInertiaEnabled);
            this.Set(PreferenceKeys.ZoomAroundPoint, this.ZoomAroundPoint);
            this.Set(PreferenceKeys.Default3DView, this.Default3DView);
            this.Set(PreferenceKeys.NumberOfLocalExecutionThreads, this.NumberOfLocalExecutionThreads);
            this.Set(PreferenceKeys.ConceptMenuMaximumAddConceptItems, this.ConceptMenuMaximumAddConceptItems);
            this.Set(PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo, this.ShowScientificNotationGreaterThanOrEqualTo);
            this.Set(PreferenceKeys.ShowScientificNotationLessThan, this.ShowScientificNotationLessThan);
            this.Set(PreferenceKeys.NumberOfDigits, this.NumberOfDigits);

            // Captured before the specs are overwritten below, so the joined strings can show
            // whether anything changed. The comparison is by text in list order, so a different
            // order also counts as a change.
            string previousTemplateSettings = string.Join(";", this.applicationPreferences.Templates);
            string previousExtensionSettings = string.Join(";", this.applicationPreferences.Extensions);

            // Each view model's current state becomes a spec, including entries whose IsEnabled is
            // false.
            this.applicationPreferences.Templates = this.Templates.Select(x => x.ToSpec()).ToArray();
            this.applicationPreferences.Extensions = this.Extensions.Select(x => x.ToSpec()).ToArray();

            string currentTemplateSettings = string.Join(
                ";",
                this.applicationPreferences.Templates);

            string currentExtensionSettings = string.Join(
                ";",
                this.applicationPreferences.Extensions);

            bool extensionsChanged = currentExtensionSettings != previousExtensionSettings;
            bool templatesChanged = currentTemplateSettings != previousTemplateSettings;

            // Save does not wait for this task. When a group changed and has at least one enabled
            // entry, every enabled entry of that group is installed, not only the changed ones.
            Task.Run(() =>
            {
                if (templatesChanged)
                {
                    if (this.Templates.Any(x => x.IsEnabled))
                    {
                        Console.WriteLine("Installing templates");
                        this.InstallPackages(this.Templates.Where(p => p.IsEnabled));
                    }
                }

                if (extensionsChanged)
                {
                    if (this.Extensions.Any(x => x.IsEnabled))
                    {
                        Console.WriteLine("Installing extensions");
                        this.InstallPackages(this.Extensions.Where(p => p.IsEnabled));
                    }
                }
            });
        }

        /// <summary>
        /// Fixed extension, exposed through ReportTemplateDocumentExtension as the default
        /// extension for the report template file picker.
        /// </summary>
        protected string GetReportTemplateDocumentExtension()
        {
            return ".docx";
        }

        /// <summary>
        /// Each preference is read with a fallback used when it has no stored value. The
        /// assignments go through the property setters just as user edits do.
        /// </summary>
        private void Initialize()
        {
            // The workspace folder comes from the preferences service's GetUserFolder, which gets
            // the key, the application's workspace folder constant and the default folder.
            this.DefaultWorkspaceFolder = this.PreferencesService.GetUserFolder(
                PreferenceKeys.WorkspaceFolder,
                this.applicationConstants.WorkspaceFolder,
                PreferenceDefaults.DefaultWorkspaceFolder);

            // Copied so this page can edit the list on its own until Save.
            this.PackageSources = this.applicationPreferences.PackageSources.ToList();

            this.SharedTemplatesFolder = this.Get(PreferenceKeys.SharedTemplatesFolder, string.Empty);
            this.UserTemplatesFolder = this.Get(
                PreferenceKeys.UserTemplatesFolder,
                WorkspaceHelper.GetDefaultUserTemplateFolder(this.applicationConstants));
            this.DefaultReportTemplateFile = this.Get(
                PreferenceKeys.DefaultReportTemplateFile,
                ReportTemplateUtilities.GetDefaultReportTemplateFile(this.PreferencesService, this.applicationConstants));

            // Both lists are materialized here with ToArray, so their view models are created once
            // and keep the user's edits until Save reads them.
            this.Templates = this.GetPackages(this.applicationPreferences.Templates, "workspace-template").ToArray();
            this.Extensions = this.GetPackages(this.applicationPreferences.Extensions, "workbench-extension").ToArray();

            this.StartupAction = this.Get(PreferenceKeys.StartupAction, StartupAction.OpenRecentWorkspace);

            // Stored as a factor and shown as a percentage; the default 1.0 becomes 100.
            this.ShellWindowScale = this.Get(PreferenceKeys.ShellScaleFactor, 1.0)
                                    * 100.0; // Not a good idea to have this as a const in Preferences

            this.ShowOutputViewWhenUpdated = this.Get(PreferenceKeys.ShowOutputViewWhenUpdated, PreferenceDefaults.ShowOutputViewWhenUpdated);
            this.CsvCultureLocal = this.Get(PreferenceKeys.ResultsCsvSeparator, Culture.English);
            this.RotationMode = this.Get(PreferenceKeys.RotationMode, RotationMode.Turntable);
            this.RotateAroundPoint = this.Get(PreferenceKeys.RotateAroundPoint, false);
            this.ZoomAroundPoint = this.Get(PreferenceKeys.ZoomAroundPoint, false);
            this.IsInertiaEnabled = this.Get(PreferenceKeys.IsInertiaEnabled, false);
            // When the service has no default view, GetDefault returns null, the id is null and
            // becomes the fallback for Default3DView.
            string defaultViewId = this.visualizationService.GetDefault()?.Id;
            this.Default3DView = this.Get(PreferenceKeys.Default3DView, defaultViewId);
            this.NumberOfLocalExecutionThreads = this.Get(
                PreferenceKeys.NumberOfLocalExecutionThreads,
                PreferenceDefaults.NumberOfLocalExecutionThreads);

            this.BrowserIndentation = this.Get(
                PreferenceKeys.BrowserIndentation,
                16.0);

            this.ConceptMenuMaximumAddConceptItems = this.Get(
                PreferenceKeys.ConceptMenuMaximumAddConceptItems,
                6);

            this.ShowScientificNotationGreaterThanOrEqualTo = this.Get(
                PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo,
                100000.0);

            this.ShowScientificNotationLessThan = this.Get(
                PreferenceKeys.ShowScientificNotationLessThan,
                0.1);

            this.NumberOfDigits = this.Get(
                PreferenceKeys.NumberOfDigits,
                5);
        }

        /// <summary>
        /// Returns one view model per package the package manager offers for the tag, with the
        /// stored enabled flag and version copied onto matching packages. Specs whose Id has no
        /// available package are skipped. Available packages without a spec keep their own values.
        /// </summary>
        private System.Collections.Generic.IEnumerable<PackageViewModel> GetPackages(
            System.Collections.Generic.IEnumerable<PackageSpec> packageSpecs,
            string requiredTag)
        {
            // Keyed by Id for lookup; ToDictionary throws if two available packages share an Id.
            var installedPackages = this.packageManager.GetAvailablePackages(requiredTag).ToDictionary(x => x.Id);

            // Update properties of common templates
            foreach (var ts in packageSpecs)
            {
                if (installedPackages.TryGetValue(ts.Id, out GALDALOR.Sesam.Commons.ApplicationCore.Package pack))
                {
                    // Changes the Package objects returned by the package manager before they are
                    // wrapped below.
                    pack.IsEnabled = ts.IsEnabled;
                    pack.Version = ts.Version;
                }
            }

            // Lazily projected; the callers in Initialize materialize it with ToArray.
            return installedPackages.Values.Select(p => new PackageViewModel(this.LocalizationService, p));
        }

        /// <summary>
        /// Installs the packages one after another on the calling thread, the background task in
        /// Save. Each request gets only the Id and Version of a view model, and the installed
        /// package's Id and Version are written to the console.
        /// </summary>
        private void InstallPackages(System.Collections.Generic.IEnumerable<PackageViewModel> packages)
        {
            foreach (var package in packages)
            {
                var p = this.packageManager.Install(new Package() {Id = package.Id, Version = package.Version});
                Console.WriteLine($"Installed {p.Id} {p.Version}");
            }
        }

        /// <summary>
        /// Used only by Reset. The shared templates folder becomes empty, and the workspace and
        /// user template folders go back to their defaults.
        /// </summary>
        private void ResetDefaultFolders()
        {
            this.DefaultWorkspaceFolder = PreferenceDefaults.DefaultWorkspaceFolder;
            this.SharedTemplatesFolder = string.Empty;
            this.UserTemplatesFolder = WorkspaceHelper.GetDefaultUserTemplateFolder(this.applicationConstants);
        }
    }
}
