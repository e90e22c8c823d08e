/*
 * Backs a dialog for creating a workspace. It collects a name and a parent folder, derives the
 * workspace folder and file path from them, and lets the user pick either a template or a script
 * to import, plus an input unit definition file. Validation runs through IDataErrorInfo, whose
 * per-property messages feed Error and so CanSubmit. The template and input unit lists are filled
 * from WorkspaceHelper at construction, each with one item flagged as default. On an OK close
 * those flags are written back to the preferences service and saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
	public class NewWorkspaceViewModel : DialogViewModel, IDataErrorInfo
	{
		#region Constructors and Destructor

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

			Title = this.GetLocalizedString(LocalizationKeys.Title);

			ImportScript = false;
			UseTemplates = true;

			// MinWidth and MinHeight copy the starting size, so the dialog cannot shrink below 560
			// by 280; SizeToContent still lets the height grow with the content.
			Width = 560;
			Height = 280;
			MinWidth = Width;
			MinHeight = Height;
			SizeToContent = SizeToContent.Height;

			// The helper is built from the same preferences and constants services and supplies
			// the templates, the input unit files, the empty template and the next free workspace
			// name.
			workspaceHelper = new WorkspaceHelper(this.preferencesService, this.applicationConstants);

			// The lists are created here, before Close or CanSubmit read Templates and
			// InputUnitDefinitionFiles.
			InitializeCommands();
			InitializeTemplates();
			InitializeInputUnits();

			// Location is set before WorkspaceName because the free name is computed inside that
			// folder. The Location setter also raises change notifications for WorkspaceName and
			// WorkspaceFile.
			Location = applicationPreferences.DefaultWorkspaceFolder;
			WorkspaceName = workspaceHelper.GetNextFreeNewWorkspaceName(this.Location);

		}

		#endregion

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

		public string Error
		{
			// Returns the first non-null message in the order name, location, script file, or an
			// empty string when all three pass. For example, a valid name with a missing folder
			// yields the invalid-location text.
			get { return ((IDataErrorInfo)this)["WorkspaceName"] ?? ((IDataErrorInfo)this)["Location"] ?? ((IDataErrorInfo)this)["ScriptFile"] ?? string.Empty; }
		}

		public bool ImportScript
		{
			get
			{
				return importScript;
			}

			set
			{
				// The block runs only when SetValue reports a change, so assigning the current
				// value does nothing.
				if (SetValue(ref importScript, value, () => this.ImportScript))
				{
					// Turning import on with no existing script file opens the file browser. If
					// the user cancels, the property is set back to false, which reruns this
					// setter and turns templates back on. The outer call then also sets
					// UseTemplates from the now-false field.
					if (importScript && !File.Exists(ScriptFile) && !BrowseCommandFile())
					{
						ImportScript = false;
					}

					// Templates and script import are kept mutually exclusive.
					UseTemplates = !importScript;

					// ScriptFile is re-notified so its validation message appears or clears as
					// import is toggled.
					RaisePropertyChanged(() => ScriptFile);
				}
			}
		}

		public IList<InputUnitFileViewModel> InputUnitDefinitionFiles { get; private set; }

		public ICommand JavaScriptFileBrowse { get; private set; }

		public string Location
		{
			get
			{
				return location;
			}

			set
			{
				// The workspace name, folder and file are derived from Location, so bindings to
				// them are refreshed when it changes.
				if (SetValue(ref location, value, () => this.Location))
				{
					RaisePropertyChanged(() => WorkspaceName);
					RaisePropertyChanged(() => WorkspaceFile);
				}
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
				SetValue(ref scriptFile, value, () => this.ScriptFile);
			}
		}

		public InputUnitFileViewModel SelectedInputUnitDefinitionFile
		{
			get
			{
				return selectedInputUnitDefinitionFile;
			}

			set
			{
				SetValue(ref selectedInputUnitDefinitionFile, value, () => this.SelectedInputUnitDefinitionFile);
			}
		}

		public TemplateFileViewModel SelectedTemplate
		{
			get
			{
				return selectedTemplate;
			}

			set
			{
				SetValue(ref selectedTemplate, value, () => this.SelectedTemplate);
			}
		}

		/// <summary>
		/// Gets the template file to use.
		/// </summary>
		/// <value>
		/// The template file to use.
		/// </value>
		public string TemplateFileToUse
		{
			get
			{
				// Without import, the selected template's path is used. A script import starts
				// from the helper's empty template, which InitializeTemplates keeps out of the
				// visible list.
				if (!ImportScript)
					return SelectedTemplate.FilePath;
				else
					return workspaceHelper.GetEmptyTemplate();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the units from the database should be set at startup.
		/// </summary>
		/// <value>
		///   <c>true</c> if database units should be set at startup; otherwise, <c>false</c>.
		/// </value>
		public bool SetDatabaseUnits { get; set; }

		public ICommand SetDefaultInputUnit { get; private set; }

		public ICommand SetDefaultTemplate { get; private set; }


		public IList<TemplateFileViewModel> Templates { get; private set; }

		public bool UseTemplates
		{
			get
			{
				return useTemplates;
			}

			set
			{
				SetValue(ref useTemplates, value, () => this.UseTemplates);
			}
		}

		public string WorkspaceFile
		{
			get
			{
				// Returns an empty string instead of a path whenever the folder cannot be formed,
				// so bindings show nothing for invalid input.
				if (!CheckIfPathIsValid(WorkspaceFolder) || string.IsNullOrEmpty(WorkspaceFolder))
				{
					return string.Empty;
				}

				// The file sits inside the workspace folder and repeats its name. For example,
				// Location C:\Work and name Demo give C:\Work\Demo\Demo followed by the workspace
				// extension. Both parts are trimmed first.
				return Path.GetFullPath(Path.Combine(WorkspaceFolder.Trim(), WorkspaceName.Trim() + applicationConstants.WorkspaceExtension));
			}
		}

		public string WorkspaceName
		{
			get
			{
				return workspaceName;
			}

			set
			{
				if (SetValue(ref workspaceName, value, () => this.WorkspaceName))
				{
					RaisePropertyChanged(() => WorkspaceFile);
				}
			}
		}

		private string WorkspaceFolder
		{
			get
			{
				// Both the parent location and the name must pass their checks. The folder is the
				// trimmed Location combined with the trimmed name, normalized to a full path.
				if (!CheckIfPathIsValid(Location) || !CheckIfFileNameIsValid(WorkspaceName))
				{
					return string.Empty;
				}

				return Path.GetFullPath(Path.Combine(Location.Trim(), WorkspaceName.Trim()));
			}
		}

		#region IDataErrorInfo Members

		string IDataErrorInfo.this[string name]
		{
			get
			{
				// Null means the property is valid, which lets Error chain the three checks with
				// the null-coalescing operator; any other property name is always valid.
				switch (name)
				{
					case "WorkspaceName":
						if (!CheckIfFileNameIsValid(WorkspaceName))
						{
							return this.GetLocalizedString(LocalizationKeys.InvalidWorkspaceName);
						}

						break;

					case "Location":
						// Unlike the path check used when deriving paths, this check also requires
						// the location to exist on disk.
						if (!CheckIfPathIsValid(Location) || !Directory.Exists(Location))
						{
							return this.GetLocalizedString(LocalizationKeys.InvalidLocation);
						}

						break;

					case "ScriptFile":
						// The script file is checked only while import is enabled.
						if (importScript && !File.Exists(ScriptFile))
						{
							return this.GetLocalizedString(LocalizationKeys.InvalidScriptFile);
						}

						break;
				}

				return null;
			}
		}

		#endregion

		public override void Close()
		{
			// Defaults are persisted only on OK, and the stored value is null when no item is
			// flagged. base.Close runs in every case.
			if (DialogResult == ApplicationCore.DialogResult.OK)
			{
				TemplateFileViewModel t = Templates.FirstOrDefault((f) => { return f.IsDefault; });
				preferencesService.Set(PreferenceKeys.DefaultTemplateFile, t != null ? t.FilePath : null);
				InputUnitFileViewModel i = InputUnitDefinitionFiles.FirstOrDefault((f) => { return f.IsDefault; });
				preferencesService.Set(PreferenceKeys.DefaultInputUnitDefinitionFile, i != null ? i.FilePath : null);
				preferencesService.Save();
			}

			base.Close();
		}

		protected override bool CanSubmit()
		{
			// Submitting needs no validation errors and either at least one template to use or
			// script import enabled.
			return string.IsNullOrEmpty(this.Error) && (Templates.Count > 0 || ImportScript);
		}

		private enum LocalizationKeys
		{
			Title,
			InvalidLocation,
			CommandFileFilter,
			InvalidScriptFile,
			InvalidWorkspaceName
		}

		/// <summary>
		/// Matches any single backslash, slash, colon, asterisk, question mark, double quote, angle
		/// bracket or pipe, which are the characters rejected in workspace names.
		/// </summary>
		private static readonly Regex InvalidFileNameExpression = new Regex("[\\\\/:*?\"<>|]");


		private bool BrowseCommandFile()
		{
			this.openFileDialogService.Filter = this.GetLocalizedString(LocalizationKeys.CommandFileFilter);
			// The dialog opens in the chosen location only when that location is non-empty and
			// forms a valid full path.
			if (location.Length != 0 && CheckIfPathIsValid(location))
			{
				this.openFileDialogService.InitialDirectory = Path.GetFullPath(location);
			}

			bool? result = this.openFileDialogService.ShowDialog();
			// Only a true dialog result counts. False and null both leave ScriptFile unchanged and
			// return false.
			if (result.GetValueOrDefault() && result.HasValue)
			{
				ScriptFile = this.openFileDialogService.FileName;
				return true;
			}

			return false;
		}

		private void BrowseFolder()
		{
			var currentDirectory = Location;
			if (!string.IsNullOrWhiteSpace(currentDirectory))
				this.folderDialogService.SelectedPath = currentDirectory;

			var result = this.folderDialogService.ShowDialog();
			// Location is updated only when the user confirms, which in turn refreshes the derived
			// name and file path.
			if (result.GetValueOrDefault() && result.HasValue)
			{
				Location = this.folderDialogService.SelectedPath;
			}
		}

		private bool CheckIfFileNameIsValid(string fileName)
		{
			// Null, empty and whitespace-only names are invalid, so a name of three spaces fails
			// before the regex runs.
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

		private bool CheckIfPathIsValid(string path)
		{
			try
			{
				if (string.IsNullOrEmpty(path))
				{
					return false;
				}

				// Path.GetFullPath throws ArgumentException or NotSupportedException for malformed
				// paths, such as ones with illegal characters or a misplaced colon. Both
				// exceptions are caught below and reported as invalid.
				var pathInfo = Path.GetFullPath(path);

				return !string.IsNullOrEmpty(pathInfo);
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
			LocationBrowse = new DelegateCommand(this.BrowseFolder);
			SetDefaultTemplate = new DelegateCommand(this.SetDefaultTemplateItem);
			SetDefaultInputUnit = new DelegateCommand(this.SetDefaultInputUnitItem);
			// The browse command discards the result; on cancel, ScriptFile simply stays as it
			// was.
			JavaScriptFileBrowse = new DelegateCommand(() => { this.BrowseCommandFile(); });
		}

		/// <summary>
		/// Initializes the input unit definition file list with defaults and the default item.
		/// </summary>
		private void InitializeInputUnits()
		{
			InputUnitDefinitionFiles = new List<InputUnitFileViewModel>();
			// The preference holds the path of the last default file. Each file found is flagged
			// when its path matches that string exactly.
			var defaultInputUnit = preferencesService.Get<string>(PreferenceKeys.DefaultInputUnitDefinitionFile);
			workspaceHelper.GetAllInputUnitFiles().ForEach(file =>
				{
					var model = new InputUnitFileViewModel(file) { IsDefault = string.Equals(file, defaultInputUnit) };
					InputUnitDefinitionFiles.Add(model);
				});

			// Selection falls back in three steps: the flagged default, then the item titled
			// "Metric (m, kg)", then the first item. With an empty list, nothing is selected.
			if (InputUnitDefinitionFiles.Any(x => x.IsDefault))
			{
				SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles.First(x => x.IsDefault);
			}

			if (SelectedInputUnitDefinitionFile == null)
			{
				SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles.FirstOrDefault(t => t.Title == "Metric (m, kg)");
			}

			if (SelectedInputUnitDefinitionFile == null && InputUnitDefinitionFiles.Count > 0)
			{
				SelectedInputUnitDefinitionFile = InputUnitDefinitionFiles[0];
			}

			// Re-flags the list so that only the item equal to the final selection is default,
			// even when the preference matched nothing.
			SetDefaultInputUnitItem();
		}

		/// <summary>
		/// Initializes the templates list with defaults and the default item.
		/// </summary>
		private void InitializeTemplates()
		{
			Templates = new List<TemplateFileViewModel>();
			var defaultTemplate = preferencesService.Get<string>(PreferenceKeys.DefaultTemplateFile);
			// Null entries and any file named Empty, whatever its extension, are left out. That
			// empty template is used through TemplateFileToUse for script imports instead.
			workspaceHelper.GetAllTemplates()
				.Where(x => x != null && !Path.GetFileNameWithoutExtension(x).Equals("Empty"))
				.ForEach(file =>
				{
					var model = new TemplateFileViewModel(file) { IsDefault = file.Equals(defaultTemplate) };
					Templates.Add(model);
				});

			if (Templates.Any(x => x.IsDefault))
			{
				SelectedTemplate = Templates.First(x => x.IsDefault);
			}

			// Uses the same fallback as the input units, with the item titled Default as the
			// middle step.
			if (SelectedTemplate == null)
			{
				SelectedTemplate = Templates.FirstOrDefault(t => t.Title.Equals("Default"));
			}

			if (SelectedTemplate == null && Templates.Count > 0)
			{
				SelectedTemplate = Templates[0];
			}
			
			SetDefaultTemplateItem();
		}

		private void SetDefaultInputUnitItem()
		{
			foreach (var item in InputUnitDefinitionFiles)
			{
				// The SetDefault commands call these methods with the current selection, so
				// clicking one moves the default flag to the selected item. Close then saves
				// whichever item carries the flag.
				item.IsDefault = item.Equals(selectedInputUnitDefinitionFile);
			}
		}

		private void SetDefaultTemplateItem()
		{
			foreach (var item in Templates)
			{
				item.IsDefault = item.Equals(selectedTemplate);
			}
		}
	}
}
