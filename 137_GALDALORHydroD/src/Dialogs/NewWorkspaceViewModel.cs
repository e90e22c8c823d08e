/*
 * Backs the new-workspace dialog. It gathers a parent folder, a workspace name, either a template
 * or an imported JavaScript/Python script, an input-unit file and a Python option, and validates
 * them through IDataErrorInfo. The constructor fills the template and input-unit lists from
 * WorkspaceHelper, picks a selection in each, and proposes the next free workspace name under the
 * default folder. The ImportScript, ScriptFile and UsePythonForScripting setters call one another,
 * so changing one can reset the others. On an OK close the items marked default are written back
 * to preferences and saved, and OnClosed disposes the commands.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.Workbench.UI;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using System.Collections.Generic;
using System.ComponentModel;

namespace GALDALOR.HydroD.Dialogs
{
    public class NewWorkspaceViewModel : DialogViewModel, IDataErrorInfo
    {
        #region Private fields

        private const string JsExtension = ".js";
        private const string PyExtension = ".py";
        /// <summary>
        /// Matches any single character from the set backslash, slash, colon, asterisk, question
        /// mark, quote, angle brackets and pipe; a single match anywhere makes a workspace name
        /// invalid, so "Hull/1" fails.
        /// </summary>
        private static readonly Regex InvalidFileNameExpression = new Regex(@"[\\/:*?""<>|]", RegexOptions.Compiled);
        private readonly IFolderDialogService folderDialogService;
        private readonly IApplicationConstants applicationConstants;
        private readonly IOpenFileDialogService openFileDialogService;
        private readonly IPreferencesService preferencesService;
        private readonly WorkspaceHelper workspaceHelper;
        private bool importScript;
        private string location;
        private string scriptFile;
        private InputUnitFileViewModel selectedInputUnitDefinitionFile;
        private TemplateFileViewModel selectedTemplate;
        private bool useTemplates;
        private string workspaceName;
        private bool usePythonForScripting;
        private bool pythonForScriptingEnabled;

        #endregion Private fields

        #region Public constructors

        public NewWorkspaceViewModel(
            ILocalizationService localizationService,
            IPreferencesService preferencesService,
            IOpenFileDialogService openFileDialogService,
            IFolderDialogService folderDialogService,
            IPresentationPreferences presentationPreferences,
            IApplicationConstants applicationConstants,
            IApplicationPreferences applicationPreferences)
            : base(localizationService, presentationPreferences, true)
        {
            this.preferencesService = preferencesService;
            this.openFileDialogService = openFileDialogService;
            this.folderDialogService = folderDialogService;
            this.applicationConstants = applicationConstants;
            // The workspace helper lists the templates and input units and names the next free
            // workspace; the scripting service runs JavaScript only, so Python stays off.
            this.workspaceHelper = new WorkspaceHelper(preferencesService, applicationConstants);

            // The constructor's order matters: the commands and both lists exist before Location
            // is set, so the first WorkspaceName is computed for a folder that is already known.
            Title = this.GetLocalizedString(() => LocalizedTitle);
            ImportScript = false;
            // With importScript still false, this is the initial template mode rather than a
            // reaction to the ImportScript setter.
            UseTemplates = true;

            // MinWidth and MinHeight are taken from the starting size, so the window cannot shrink
            // below 560 by 280, while SizeToContent.Height lets its height grow to fit the
            // content.
            Width = 560;
            Height = 280;
            MinWidth = Width;
            MinHeight = Height;
            SizeToContent = SizeToContent.Height;

            InitializeCommands();
            InitializeTemplates();
            InitializeInputUnits();

            Location = applicationPreferences.DefaultWorkspaceFolder;
            // Asks the helper for a name not yet used under the default folder, which also
            // triggers a WorkspaceFile refresh through the WorkspaceName setter.
            WorkspaceName = workspaceHelper.GetNextFreeNewWorkspaceName(Location);
        }

        #endregion Public constructors

        #region Private enumerations

        private enum LocalizationKeys
        {
            InvalidLocation,
            CommandFileFilter,
            CommandFileFilterPython,
            InvalidScriptFile,
            InvalidWorkspaceName,
            AccessToPathDenied,
        }

        #endregion Private enumerations

        #region Public properties

        public string Error
        {
            get
            {
                // Casting to the interface is needed because the indexer is implemented
                // explicitly.
                IDataErrorInfo errorInfo = this;
                // Reports only the first failing check, in the order name, location, script. For
                // example, an empty name with a missing folder shows just the name message, and an
                // empty string means the dialog is valid.
                return errorInfo["WorkspaceName"] ?? errorInfo["Location"] ?? errorInfo["ScriptFile"] ?? string.Empty;
            }
        }

        public bool ImportScript
        {
            get { return importScript; }
            set
            {
                // Stops when SetValue returns false, so re-assigning the same value does not
                // reopen the file dialog.
                if (!SetValue(ref importScript, value))
                {
                    return;
                }

                if (importScript)
                {
                    // Turning the import on opens the file dialog only when no existing script is
                    // chosen. If the user cancels, the recursive assignment turns the import back
                    // off, which clears ScriptFile, and UseTemplates then follows the field's
                    // restored false value.
                    if (!File.Exists(ScriptFile) && !BrowseCommandFile())
                    {
                        ImportScript = false;
                    }
                }
                else
                {
                    ScriptFile = string.Empty;
                }

                // Importing a script and using a template exclude each other, so the template
                // option is switched off while a script is imported.
                UseTemplates = !importScript;

                RaisePropertyChanged(nameof(ScriptFile));
                // PythonForScriptingEnabled depends on both ImportScript and ScriptFile, so
                // bindings are told it may have changed.
                RaisePropertyChanged(nameof(PythonForScriptingEnabled));
            }
        }

        public IList<InputUnitFileViewModel> InputUnitDefinitionFiles
        {
            get;
            private set;
        }

        public ICommand JavaScriptFileBrowse { get; private set; }

        public string Location
        {
            get { return location; }
            set
            {
                if (!SetValue(ref location, value))
                {
                    return;
                }

                // WorkspaceName is re-raised so its validation message is re-evaluated against the
                // new folder.
                RaisePropertyChanged(nameof(WorkspaceName));
                RaisePropertyChanged(nameof(WorkspaceFile));
            }
        }

        public ICommand LocationBrowse { get; private set; }

        public string ScriptFile
        {
            get
            {
                return scriptFile;
            }
            set
            {
                if (!SetValue(ref scriptFile, value))
                {
                    return;
                }

                // Python availability depends on the chosen file's extension, so it is
                // re-evaluated on every change.
                RaisePropertyChanged(nameof(PythonForScriptingEnabled));

                // A JavaScript script cannot be run as Python, so choosing one turns Python
                // scripting off. The UsePythonForScripting setter keeps a JavaScript import on.
                if (value?.EndsWith(JsExtension, StringComparison.OrdinalIgnoreCase) == true)
                {
                    UsePythonForScripting = false;
                }
            }
        }

        public InputUnitFileViewModel SelectedInputUnitDefinitionFile
        {
            get { return this.selectedInputUnitDefinitionFile; }
            set
            {
                SetValue(ref this.selectedInputUnitDefinitionFile, value, nameof(SelectedInputUnitDefinitionFile));
            }
        }

        public TemplateFileViewModel SelectedTemplate
        {
            get { return this.selectedTemplate; }
            set
            {
                SetValue(ref this.selectedTemplate, value, nameof(SelectedTemplate));
            }
        }

        /// <summary>
        /// When importing, the helper's empty template is used, which is also why
        /// InitializeTemplates hides the file named "Empty" from the list; otherwise the selected
        /// template's path is used.
        /// </summary>
        public string TemplateFileToUse => ImportScript ? workspaceHelper.GetEmptyTemplate() : SelectedTemplate.FilePath;

        public bool SetDatabaseUnits { get; set; }

        public ICommand SetDefaultInputUnit { get; private set; }

        public ICommand SetDefaultTemplate { get; private set; }

        public IList<TemplateFileViewModel> Templates { get; private set; }

        public bool UseTemplates
        {
            get { return useTemplates; }
            set
            {
                SetValue(ref useTemplates, value, nameof(UseTemplates));
            }
        }

        public bool PythonForScriptingEnabled
        {
            get
            {
                // If the stored flag is false, the result is false. If the flag is true and no
                // script is imported, the result is true. If the flag is true and a script is
                // imported, the result is true only when ScriptFile ends with ".py". For example,
                // "run.py" gives true and "run.js" gives false. This extension test is not
                // case-insensitive, unlike the ".js" checks.
                return pythonForScriptingEnabled ? ImportScript ? ScriptFile?.EndsWith(PyExtension) == true : true : false;
            }
            set
            {
                SetValue(ref pythonForScriptingEnabled, value, nameof(PythonForScriptingEnabled));
            }
        }

        public bool UsePythonForScripting
        {
            get { return usePythonForScripting; }
            set
            {
                if (!SetValue(ref usePythonForScripting, value))
                {
                    return;
                }

                // Switching Python off while a non-JavaScript script is imported drops the import,
                // which also clears ScriptFile.
                if (!value && ImportScript && ScriptFile?.EndsWith(JsExtension, StringComparison.OrdinalIgnoreCase) != true)
                {
                    ImportScript = false;
                }
            }
        }

        public string WorkspaceFile
        {
            get
            {
                // WorkspaceFolder is already empty when the location or name is invalid, so an
                // invalid entry leads to an empty WorkspaceFile rather than an exception.
                if (!CheckIfPathIsValid(WorkspaceFolder) || string.IsNullOrEmpty(WorkspaceFolder))
                {
                    return string.Empty;
                }

                // The workspace file sits inside a folder named after the workspace. For example,
                // Location "C:\Work" and name " Hull1 " give "C:\Work\Hull1\Hull1" plus the
                // application's workspace extension, with both parts trimmed.
                var uncombined = Path.Combine(WorkspaceFolder.Trim(), WorkspaceName.Trim() + this.applicationConstants.WorkspaceExtension);
                return Path.GetFullPath(uncombined);
            }
        }

        public string WorkspaceName
        {
            get { return workspaceName; }
            set
            {
                if (SetValue(ref workspaceName, value))
                {
                    RaisePropertyChanged(nameof(WorkspaceFile));
                }
            }
        }

        private string WorkspaceFolder
        {
            get
            {
                // Only the path syntax is checked here; whether the folder exists is checked
                // separately by the Location validation.
                if (!CheckIfPathIsValid(Location) || !CheckIfFileNameIsValid(WorkspaceName))
                {
                    return string.Empty;
                }

                // Trimming both parts keeps leading and trailing spaces typed in the dialog out of
                // the folder path.
                return Path.GetFullPath(Path.Combine(Location.Trim(), WorkspaceName.Trim()));
            }
        }

        #endregion Public properties

        #region Private properties

        private static string LocalizedTitle => "New workspace";

        #endregion Private properties

        #region IDataErrorInfo implementation

        /// <summary>
        /// WPF bindings with error validation query this indexer by property name, and Error reuses
        /// it. A null result means the property is valid.
        /// </summary>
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
                        // Location must be both a syntactically valid path and an existing
                        // directory; a well-formed but missing folder is still rejected.
                        if (!CheckIfPathIsValid(this.Location) || !Directory.Exists(Location))
                        {
                            return this.GetLocalizedString(LocalizationKeys.InvalidLocation);
                        }
                        break;
                    case "ScriptFile":
                        // A script path is checked only while importing, so a stale or empty
                        // ScriptFile is accepted in template mode.
                        if (importScript && !File.Exists(ScriptFile))
                        {
                            return this.GetLocalizedString(LocalizationKeys.InvalidScriptFile);
                        }

                        break;
                }

                return null;
            }
        }

        #endregion IDataErrorInfo implementation

        #region Public methods

        public override void Close()
        {
            // Preferences are written only on an OK result, so defaults changed in a cancelled
            // dialog are discarded. If no item is marked default, a null path is stored.
            if (DialogResult == DialogResult.OK)
            {
                var defaultTemplate = Templates.FirstOrDefault(t => t.IsDefault);
                preferencesService.Set(PreferenceKeys.DefaultTemplateFile, defaultTemplate?.FilePath);

                var defaultInputUnitFile = InputUnitDefinitionFiles.FirstOrDefault(i => i.IsDefault);
                preferencesService.Set(PreferenceKeys.DefaultInputUnitDefinitionFile, defaultInputUnitFile?.FilePath);

                preferencesService.Save();
            }

            base.Close();
        }

        public override void OnClosed()
        {
            base.OnClosed();

            // DisposeCommand always returns null, so each assignment both disposes the command and
            // clears the property.
            LocationBrowse = DisposeCommand(LocationBrowse);
            SetDefaultTemplate = DisposeCommand(SetDefaultTemplate);
            SetDefaultInputUnit = DisposeCommand(SetDefaultInputUnit);
            JavaScriptFileBrowse = DisposeCommand(JavaScriptFileBrowse);
        }

        #endregion Public methods

        #region Protected methods

        protected override bool CanSubmit()
        {
            // Submission also needs something to build from: at least one listed template, or an
            // imported script.
            return string.IsNullOrEmpty(Error) && (Templates.Count > 0 || ImportScript);
        }

        #endregion Protected methods

        #region Private methods

        private bool BrowseCommandFile()
        {
            // The filter offered depends on the Python option at the moment the dialog opens.
            openFileDialogService.Filter = this.GetLocalizedString(UsePythonForScripting
                ? LocalizationKeys.CommandFileFilterPython
                : LocalizationKeys.CommandFileFilter);

            // The dialog starts in the workspace's parent folder only when that folder is a
            // well-formed path.
            if (location.Length > 0 && CheckIfPathIsValid(location))
            {
                openFileDialogService.InitialDirectory = Path.GetFullPath(location);
            }

            if (openFileDialogService.ShowDialog() != true)
            {
                return false;
            }

            // Assigning through the property means picking a ".js" file switches Python scripting
            // off via the ScriptFile setter.
            ScriptFile = openFileDialogService.FileName;

            // Returns true only when the user confirmed a file, which the ImportScript setter uses
            // to decide whether the import stays on.
            return true;
        }

        private void BrowseFolder()
        {
            var path = Location;

            // Blank locations are not passed on, so the folder dialog keeps its own starting
            // folder in that case.
            if (!string.IsNullOrWhiteSpace(path))
            {
                folderDialogService.SelectedPath = path;
            }

            if (folderDialogService.ShowDialog() == true)
            {
                Location = folderDialogService.SelectedPath;
            }
        }

        private static bool CheckIfFileNameIsValid(string fileName)
        {
            // Whitespace-only names are rejected before the character check, so "   " is invalid
            // even though it contains no forbidden character.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            return !InvalidFileNameExpression.IsMatch(fileName);
        }

        private static bool CheckIfPathIsValid(string path)
        {
            try
            {
                // Path.GetFullPath throws ArgumentException or NotSupportedException for malformed
                // paths. Both are caught and reported as invalid instead of breaking validation.
                if (string.IsNullOrEmpty(path))
                {
                    return false;
                }

                // Used to check if the path is valid.
                return Path.GetFullPath(path)!.Length > 0;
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

        private void InitializeCommands()
        {
            LocationBrowse = new DelegateCommand(BrowseFolder);
            SetDefaultTemplate = new DelegateCommand(SetDefaultTemplateItem);
            SetDefaultInputUnit = new DelegateCommand(SetDefaultInputUnitItem);
            // The lambda discards BrowseCommandFile's result, because a command action returns
            // nothing.
            JavaScriptFileBrowse = new DelegateCommand(() => BrowseCommandFile());
        }

        private void InitializeInputUnits()
        {
            InputUnitDefinitionFiles = new List<InputUnitFileViewModel>();
            // The stored preference is compared to each file path by exact, case-sensitive string
            // equality.
            var defaultInputUnit = preferencesService.Get<string>(PreferenceKeys.DefaultInputUnitDefinitionFile);

            workspaceHelper.GetAllInputUnitFiles().ForEach(file =>
            {
                var definition = new InputUnitFileViewModel(file)
                {
                    IsDefault = string.Equals(file, defaultInputUnit)
                };

                InputUnitDefinitionFiles.Add(definition);
            });

            // Selection falls back in three steps: the preferred default, then the item titled
            // "Metric (m, kg)", then the first item. An empty list leaves the selection null.
            if (InputUnitDefinitionFiles.Any(x => x.IsDefault))
            {
                SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles.First(x => x.IsDefault);
            }

            if (SelectedInputUnitDefinitionFile is null)
            {
                SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles.FirstOrDefault(t => t.Title == "Metric (m, kg)");
            }

            if (SelectedInputUnitDefinitionFile is null && InputUnitDefinitionFiles.Count > 0)
            {
                SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles[0];
            }

            // Makes the chosen item the one flagged as default, so a fallback choice is what Close
            // saves if the user changes nothing.
            SetDefaultInputUnitItem();
        }

        private void InitializeTemplates()
        {
            Templates = new List<TemplateFileViewModel>();
            var defaultTemplate = preferencesService.Get<string>(PreferenceKeys.DefaultTemplateFile);

            // Null entries and the file whose name without extension is exactly "Empty" are left
            // out, because the empty template is used only for script imports.
            workspaceHelper
                .GetAllTemplates()
                .Where(x => x != null && !Path.GetFileNameWithoutExtension(x).Equals("Empty"))
                .ForEach(file =>
                {
                    var template = new TemplateFileViewModel(file)
                    {
                        IsDefault = file.Equals(defaultTemplate)
                    };

                    Templates.Add(template);
                });

            // Same fallback as for input units: the preferred default, then the template titled
            // "Default", then the first template.
            if (Templates.Any(x => x.IsDefault))
            {
                SelectedTemplate = Templates.First(x => x.IsDefault);
            }

            if (SelectedTemplate is null)
            {
                SelectedTemplate = Templates.FirstOrDefault(t => t.Title.Equals("Default"));
            }

            if (SelectedTemplate is null && Templates.Count > 0)
            {
                SelectedTemplate = Templates[0];
            }

            SetDefaultTemplateItem();
        }

        private void SetDefaultInputUnitItem()
        {
            foreach (var inputUnit in InputUnitDefinitionFiles)
            {
                // Each item's flag is replaced by its comparison with the current selection, so
                // the set-default command moves the mark to the selected item.
                inputUnit.IsDefault = inputUnit.Equals(selectedInputUnitDefinitionFile);
            }
        }

        private void SetDefaultTemplateItem()
        {
            foreach (var template in Templates)
            {
                // Also serves as the SetDefaultTemplate command, marking the currently selected
                // template as the one Close stores.
                template.IsDefault = template.Equals(selectedTemplate);
            }
        }

        private static ICommand DisposeCommand(ICommand command)
        {
            (command as IDisposable)?.Dispose();
            return null;
        }

        private static bool HasFullControlAccess(string path)
        {
            // Asks CurrentUserAccessControl whether the current user holds FullControl rights on
            // the directory at path.
            var cua = new CurrentUserAccessControl();
            var info = new DirectoryInfo(path);
            return cua.HasAccess(info, FileSystemRights.FullControl);
        }

        #endregion Private methods
    }
}
