using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// New workspace dialog view model.
    /// </summary>
    public class NewWorkspaceViewModel : DialogViewModel, IDataErrorInfo
    {
        #region Private fields

        /// <summary>
        /// Matches invalid characters for the file name.
        /// </summary>
        private static readonly Regex InvalidFileNameExpression = new Regex("[\\\\/:*?\"<>|]");

        /// <summary>
        /// Folder dialog browser.
        /// </summary>
        private readonly IFolderDialogService folderDialogService;

        /// <summary>
        /// Application constants.
        /// </summary>
        private readonly IApplicationConstants applicationConstants;

        /// <summary>
        /// Open file dialog.
        /// </summary>
        private readonly IOpenFileDialogService openFileDialogService;

        /// <summary>
        /// Preferences service.
        /// </summary>
        private readonly IPreferencesService preferencesService;

        /// <summary>
        /// Template file manager.
        /// </summary>
        private readonly ITemplateManager templateManager;

        /// <summary>
        /// Input unit file manager.
        /// </summary>
        private readonly IInputUnitManager inputUnitManager;

        private bool importScript;
        private string location;
        private string scriptFile;
        private InputUnitFileViewModel selectedInputUnitDefinitionFile;
        private TemplateFileViewModel selectedTemplate;
        private bool useTemplates;
        private string workspaceName;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NewWorkspaceViewModel" /> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="preferencesService">The preferences service.</param>
        /// <param name="openFileDialogService">Open file dialog.</param>
        /// <param name="folderDialogService">Folder dialog browser.</param>
        /// <param name="presentationPreferences">The presentation preferences.</param>
        /// <param name="applicationConstants">Application constants.</param>
        /// <param name="applicationPreferences">The application preferences.</param>
        /// <param name="workspaceService">The workspace service.</param>
        /// <param name="templateManager">The script file manager.</param>
        /// <param name="inputUnitManager">The input unit manager.</param>
        public NewWorkspaceViewModel(ILocalizationService localizationService, IPreferencesService preferencesService,
            IOpenFileDialogService openFileDialogService, IFolderDialogService folderDialogService, IPresentationPreferences presentationPreferences, IApplicationConstants applicationConstants,
            IApplicationPreferences applicationPreferences, IWorkspaceService workspaceService, ITemplateManager templateManager, IInputUnitManager inputUnitManager)
            : base(localizationService, presentationPreferences, true)
        {
            this.preferencesService = preferencesService;
            this.openFileDialogService = openFileDialogService;
            this.folderDialogService = folderDialogService;
            this.applicationConstants = applicationConstants;
            this.templateManager = templateManager;
            this.inputUnitManager = inputUnitManager;

            Title = this.GetLocalizedString(() => LocalizedTitle);
            // The script option starts off, so the template list is in use when the dialog opens.
            ImportScript = false;

            UseTemplates = true;
            Width = 560;
            Height = 280;
            MinWidth = Width;
            MinHeight = Height;
            SizeToContent = SizeToContent.Height;

            // Commands and lists are built before the location and name are set, because setting
            // those raises change notifications the view may read from.
            InitializeCommands();
            InitializeTemplates();
            InitializeInputUnits();

            Location = applicationPreferences.DefaultWorkspaceFolder;
            // The suggested name depends on the default folder, so the location must be set first.
            WorkspaceName = workspaceService.GetNextFreeNewWorkspaceName(Location);
        }

        /// <summary>
        /// Gets localized dialog title.
        /// </summary>
        private static string LocalizedTitle
        {
            get
            {
                return "New workspace";
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Error. Implement IDataErrorInfo
        /// </summary>
        public string Error
        {
            get
            {
                IDataErrorInfo dataErrorInfo = this;
                // Returns the first error in the order name, location, script file, or empty when
                // all pass; CanSubmit relies on this being empty.
                return dataErrorInfo["WorkspaceName"] ?? dataErrorInfo["Location"] ?? dataErrorInfo["ScriptFile"] ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to import a script.
        /// </summary>
        /// <value><c>true</c> if to import a script; otherwise, <c>false</c>.</value>
        public bool ImportScript
        {
            get
            {
                return this.importScript;
            }

            set
            {
                // Turning the script option on with no existing script file opens the file
                // browser; cancelling it sets the option back off through this same setter.
                if (SetValue(ref this.importScript, value, nameof(ImportScript)))
                {
                    if (this.importScript && !File.Exists(this.ScriptFile))
                    {
                        if (!this.BrowseCommandFile())
                        {
                            this.ImportScript = false;
                        }
                    }

                    // Templates and script import are mutually exclusive, so the template flag
                    // always follows the inverse of this one.
                    this.UseTemplates = !this.importScript;

                    // Raised so the script file's validation message is refreshed when the option
                    // changes.
                    this.RaisePropertyChanged(nameof(ScriptFile));
                }
            }
        }

        /// <summary>
        /// Gets list with input unit files available.
        /// </summary>
        public IList<InputUnitFileViewModel> InputUnitDefinitionFiles { get; private set; }

        /// <summary>
        /// Gets command file browse command.
        /// </summary>
        public ICommand JavaScriptFileBrowse { get; private set; }

        /// <summary>
        /// Gets or sets location to store the workspace.
        /// </summary>
        public string Location
        {
            get { return location; }
            set
            {
                if (SetValue(ref location, value, nameof(Location)))
                {
                    // The name and file path are validated against the location, so their bindings
                    // are refreshed too.
                    RaisePropertyChanged(nameof(WorkspaceName));
                    RaisePropertyChanged(nameof(WorkspaceFile));
                }
            }
        }

        /// <summary>
        /// Gets location browse command.
        /// </summary>
        public ICommand LocationBrowse { get; private set; }

        /// <summary>
        /// Gets or sets a script file.
        /// </summary>
        /// <value>The script file.</value>
        public string ScriptFile
        {
            get
            {
                return this.scriptFile;
            }

            set
            {
                SetValue(ref this.scriptFile, value, nameof(ScriptFile));
            }
        }

        /// <summary>
        /// Gets selected input unit definition file.
        /// </summary>
        public InputUnitFileViewModel SelectedInputUnitDefinitionFile
        {
            get { return selectedInputUnitDefinitionFile; }
            set
            {
                SetValue(ref selectedInputUnitDefinitionFile, value, nameof(SelectedInputUnitDefinitionFile));
            }
        }

        /// <summary>
        /// Gets selected template.
        /// </summary>
        public TemplateFileViewModel SelectedTemplate
        {
            get { return selectedTemplate; }
            set
            {
                SetValue(ref selectedTemplate, value, nameof(SelectedTemplate));
            }
        }

        /// <summary>
        /// Gets template file to use to create workspace.
        /// </summary>
        public string TemplateFileToUse
        {
            get
            {
                if (ImportScript)
                {
                    // An imported script uses the empty template; otherwise a selected template
                    // must exist, and with no templates this throws.
                    return templateManager.GetEmptyTemplate();
                }

                return SelectedTemplate.FilePath;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to change database units to workspace default units according to the selected InputUnitDefinition file.
        /// </summary>
        public bool SetDatabaseUnits { get; set; }

        /// <summary>
        /// Gets the command to set default input unit file.
        /// </summary>
        public ICommand SetDefaultInputUnit { get; private set; }

        /// <summary>
        /// Gets the command to set default template file.
        /// </summary>
        public ICommand SetDefaultTemplate { get; private set; }

        /// <summary>
        /// Gets list with script files available. 
        /// </summary>
        public IList<TemplateFileViewModel> Templates { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use template files.
        /// </summary>
        public bool UseTemplates
        {
            get { return useTemplates; }
            set { SetValue(ref useTemplates, value, nameof(UseTemplates)); }
        }

        /// <summary>
        /// Gets or sets workspace file path.
        /// </summary>
        public string WorkspaceFile
        {
            get
            {
                // An empty result means the folder could not be formed from the current location
                // and name.
                if (!CheckIfPathIsValid(WorkspaceFolder) || string.IsNullOrEmpty(WorkspaceFolder))
                {
                    return string.Empty;
                }
                // For example, location C:\Work and name Beam give C:\Work\Beam\Beam plus the
                // workspace extension.
                return Path.GetFullPath(Path.Combine(WorkspaceFolder.Trim(), WorkspaceName.Trim() + applicationConstants.WorkspaceExtension));
            }
        }

        /// <summary>
        /// Gets or sets workspace name.
        /// </summary>
        public string WorkspaceName
        {
            get { return workspaceName; }
            set
            {
                if (SetValue(ref workspaceName, value, nameof(WorkspaceName)))
                {
                    RaisePropertyChanged(nameof(WorkspaceFile));
                }
            }
        }

        /// <summary>
        /// Gets workspace folder.
        /// </summary>
        private string WorkspaceFolder
        {
            get
            {
                if (CheckIfPathIsValid(Location) && CheckIfFileNameIsValid(WorkspaceName))
                {
                    // The workspace gets its own subfolder named after the workspace inside the
                    // chosen location.
                    return Path.GetFullPath(Path.Combine(Location.Trim(), WorkspaceName.Trim()));
                }
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Specifies possible errors. Implement IDataErrorInfo
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <returns>Error text.</returns>
        string IDataErrorInfo.this[string name]
        {
            get
            {
                switch (name)
                {
                    case "WorkspaceName":
                        if (!CheckIfFileNameIsValid(WorkspaceName))
                        {
                            return this.GetLocalizedString(LocalizationKeys.InvalidWorkspaceName);
                        }

                        break;
                    case "Location":
                        // The location must both parse as a path and already exist on disk.
                        if (!CheckIfPathIsValid(Location) || !Directory.Exists(Location))
                        {
                            return this.GetLocalizedString(LocalizationKeys.InvalidLocation);
                        }

                        break;
                    case "ScriptFile":
                        // The script file is only checked while the script option is on.
                        if (importScript && !File.Exists(this.ScriptFile))
                        {
                            return this.GetLocalizedString(LocalizationKeys.InvalidScriptFile);
                        }

                        break;
                }

                return null;
            }
        }

        #region Public methods

        /// <summary>
        /// Closes dialog and sets default template and input unit file.
        /// </summary>
        public override void Close()
        {
            // Defaults are stored only when the dialog closes with OK; cancelling keeps the
            // previous preferences.
            if (DialogResult == DialogResult.OK)
            {
                // Set default template
                var defaultTemplate = Templates.FirstOrDefault(t => t.IsDefault);
                this.preferencesService.Set(PreferenceKeys.DefaultNewWorkspaceTemplate, defaultTemplate != null ? defaultTemplate.FilePath : null);

                // Set default input unit file
                var defaultInputUnit = InputUnitDefinitionFiles.FirstOrDefault(i => i.IsDefault);
                this.preferencesService.Set(PreferenceKeys.DefaultInputUnitDefinition, defaultInputUnit != null ? defaultInputUnit.FilePath : null);
                this.preferencesService.Save();
            }
            
            base.Close();
        }
        #endregion

        #region Protected methods

        /// <inheritdoc />
        protected override bool CanSubmit()
        {
            // Submitting needs no validation errors and either a template to use or a script to
            // import.
            return string.IsNullOrEmpty(Error) && (Templates.Count > 0 || ImportScript);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Browses for a command file.
        /// </summary>
        private bool BrowseCommandFile()
        {
            this.openFileDialogService.Filter = this.GetLocalizedString(LocalizationKeys.CommandFileFilter);
            // The initial directory is only set for a usable location; location is read directly
            // and must not be null here.
            if (location.Length > 0 && CheckIfPathIsValid(location))
            {
                this.openFileDialogService.InitialDirectory = Path.GetFullPath(location);
            }

            var result = this.openFileDialogService.ShowDialog();
            if (result.HasValue && result.Value)
            {
                this.ScriptFile = this.openFileDialogService.FileName;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Browses for a folder.
        /// </summary>
        private void BrowseFolder()
        {
            string initialDirectory = Location;
            if (!string.IsNullOrWhiteSpace(initialDirectory))
            {
                this.folderDialogService.SelectedPath = initialDirectory;
            }

            var result = this.folderDialogService.ShowDialog();
            if (result.HasValue && result.Value)
            {
                this.Location = this.folderDialogService.SelectedPath;
            }
        }

        /// <summary>
        /// Checks if a given file path is valid.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>True if valid.</returns>
        private bool CheckIfFileNameIsValid(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            if (InvalidFileNameExpression.IsMatch(fileName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if a given path is valid.
        /// </summary>
        /// <param name="path">Path to a file or a directory.</param>
        /// <returns>True if a given path is valid.</returns>
        private bool CheckIfPathIsValid(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }

                // Path.GetFullPath throws ArgumentException or NotSupportedException for malformed
                // paths, which are treated as invalid rather than passed on.
                return !string.IsNullOrEmpty(Path.GetFullPath(path));
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes commands.
        /// </summary>
        private void InitializeCommands()
        {
            this.LocationBrowse = new DelegateCommand(this.BrowseFolder);
            SetDefaultTemplate = new DelegateCommand(SetDefaultTemplateItem);
            SetDefaultInputUnit = new DelegateCommand(SetDefaultInputUnitItem);

            // The lambda drops the bool result, which DelegateCommand's action signature cannot
            // return.
            this.JavaScriptFileBrowse = new DelegateCommand(() => this.BrowseCommandFile());
        }

        /// <summary>
        /// Initializes input unit files.
        /// </summary>
        private void InitializeInputUnits()
        {
            InputUnitDefinitionFiles = new List<InputUnitFileViewModel>();
            // The remembered default is matched by exact, case-sensitive path comparison.
            var defaultInputUnit = preferencesService.Get<string>(PreferenceKeys.DefaultInputUnitDefinition, null);
            inputUnitManager.GetAllInputUnitFiles().ForEach(file =>
                                                            {
                                                                var unitFile = new InputUnitFileViewModel(file) { IsDefault = string.Equals(file, defaultInputUnit) };
                                                                InputUnitDefinitionFiles.Add(unitFile);
                                                            });
            if (InputUnitDefinitionFiles.Any(x => x.IsDefault))
            {
                this.SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles.First(x => x.IsDefault);
            }

            // Default preferences
            if (this.SelectedInputUnitDefinitionFile == null)
            {
                // Without a remembered default, the entry titled "Metric (m, kg)" is preferred,
                // then the first entry.
                this.SelectedInputUnitDefinitionFile = this.InputUnitDefinitionFiles.FirstOrDefault(t => t.Title == "Metric (m, kg)");
            }

            if (this.SelectedInputUnitDefinitionFile == null && this.InputUnitDefinitionFiles.Count > 0)
            {
                this.SelectedInputUnitDefinitionFile = this.InputUnitDefinitionFiles[0];
            }

            // Resets the default flags so only the selected entry is marked; with no entries
            // nothing is marked.
            this.SetDefaultInputUnitItem();
        }

        /// <summary>
        /// Initializes templates.
        /// </summary>
        private void InitializeTemplates()
        {
            Templates = new List<TemplateFileViewModel>();
            var defaultTemplate = preferencesService.Get<string>(PreferenceKeys.DefaultNewWorkspaceTemplate, null);
            // Null entries and the template named "Empty" are left out; the empty template is only
            // used for script import.
            this.templateManager.GetAllTemplates().Where(x=>x!=null&&!Path.GetFileNameWithoutExtension(x).Equals("Empty")).ForEach(file =>
                                                                {
                                                                    var template = new TemplateFileViewModel(file) { IsDefault = file.Equals(defaultTemplate) };
                                                                    Templates.Add(template);
                                                                });
            if (Templates.Any(x => x.IsDefault))
            {
                this.SelectedTemplate = Templates.First(x => x.IsDefault);
            }

            // Default preferences
            if (this.SelectedTemplate == null)
            {
                // Without a remembered default, the template titled "Default" is preferred, then
                // the first one.
                this.SelectedTemplate = this.Templates.FirstOrDefault(t => t.Title.Equals("Default"));
            }

            if (this.SelectedTemplate == null && this.Templates.Count > 0)
            {
                this.SelectedTemplate = this.Templates[0];
            }

            this.SetDefaultTemplateItem();
        }

        /// <summary>
        /// Executes set default input unit file item.
        /// </summary>
        private void SetDefaultInputUnitItem()
        {
            foreach (var inputUnitFile in InputUnitDefinitionFiles)
            {
                // Matches by Equals on the view model, so exactly the selected instance becomes
                // the default.
                inputUnitFile.IsDefault = inputUnitFile.Equals(selectedInputUnitDefinitionFile);
            }
        }

        /// <summary>
        /// Executes set default template item.
        /// </summary>
        private void SetDefaultTemplateItem()
        {
            foreach (var template in Templates)
            {
                template.IsDefault = template.Equals(selectedTemplate);
            }
        }

        #endregion

        /// <summary>
        /// Localization keys.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            /// Invalid location.
            /// </summary>
            InvalidLocation,

            /// <summary>
            /// Command file filter.
            /// </summary>
            CommandFileFilter,

            /// <summary>
            /// Invalid script file.
            /// </summary>
            InvalidScriptFile,

            /// <summary>
            /// Invalid workspace name.
            /// </summary>
            InvalidWorkspaceName
        }
    }
}
