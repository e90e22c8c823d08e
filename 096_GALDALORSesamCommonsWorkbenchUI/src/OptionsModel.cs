/*
 * Holds the workbench's general options as an editable model for a property editor: folders and
 * the default report template, startup action, window scale, view rotation and zoom, CSV culture,
 * thread count, browser indentation, concept menu size and number formatting. The constructor
 * loads all the values through Initialize, reading each key from the preferences service with a
 * default beside it. The user then edits the properties, whose setters all pass through the base
 * SetValue. Save writes the values back under the same keys, and Reset restores defaults in memory
 * only. Attributes on the properties declare the ranges, path checks and comparisons used for
 * validation.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using PropertyTools.DataAnnotations;
using Browsable = System.ComponentModel.BrowsableAttribute;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
public class OptionsModel : PreferenceModel
{

/// <summary>
/// Supplies the workspace folder and the data from which the user template folder and report
/// template defaults are built.
/// </summary>
private readonly IApplicationConstants applicationConstants;

private double browserIndentation;

private int conceptMenuMaximumAddConceptItems;

private string defaultWorkspaceFolder;

private bool isInertiaEnabled;

private int numberOfLocalExecutionThreads;

private bool rotateAroundPoint;

private Culture csvCultureLocal;

private RotationMode rotationMode;

private string sharedTemplatesFolder;

/// <summary>
/// Held as a percentage, 50 to 400 in the editor, while the store holds a factor a hundred times
/// smaller; Initialize and Save convert between the two.
/// </summary>
private double shellWindowScale;

private StartupAction startupAction;

private string userTemplatesFolder;

private string defaultReportTemplateFile;

private bool zoomAroundPoint;

private double showScientificNotationGreaterThanOrEqualTo;

private double showScientificNotationLessThan;

private int numberOfDigits;

public OptionsModel(IPreferencesService preferencesService, 

                    ILocalizationService localizationService, 

                    IApplicationConstants applicationConstants)

    : base(preferencesService, localizationService)

{

    // Assigned before Initialize because Initialize and WorkspaceHelper read the application
    // constants to build default folders and the template path.
    this.applicationConstants = applicationConstants;

    this.Initialize();

    // Title is localized after loading; OptionsViewModel sorts the models by Title to order them.
    this.Title = this.GetLocalizedString(LocalizationKeys.Title);

    this.Description = this.GetLocalizedString(LocalizationKeys.Description);
}

/// <summary>
/// Keys for this model's localized texts: the scientific notation note, the template file filter,
/// and the model's title and description.
/// </summary>
public enum LocalizationKeys

{
	ShowScientificNotationDescription,

	FileNameFilter,

	Title,

	Description
}

public Culture CsvCultureLocal
{
	get
	{
        return this.csvCultureLocal;
	}
	set
	{
        this.SetValue(ref this.csvCultureLocal, value, () => this.CsvCultureLocal);
	}
}

/// <summary>
/// The attribute arguments name ReportTemplateDocumentExtension and TemplateFileNameFilter as
/// strings, so renaming those properties detaches the default extension and file filter from this
/// editor.
/// </summary>
[AutoUpdateText, 
    DefaultExtensionProperty("ReportTemplateDocumentExtension"), 
    ExistingFile, 
    FilterProperty("TemplateFileNameFilter"), 
    InputFilePath, 
    Required]
public string DefaultReportTemplateFile
{
	get
	{
        return this.defaultReportTemplateFile;
	}
	set
	{
        this.SetValue(ref this.defaultReportTemplateFile, value, () => this.DefaultReportTemplateFile);
	}
}

/// <summary>
/// Declared valid range 1 to 20 inclusive.
/// </summary>
[Range(1, 20)]
public int ConceptMenuMaximumAddConceptItems
{
	get
	{
        return this.conceptMenuMaximumAddConceptItems;
	}
	set
	{
        this.SetValue(ref this.conceptMenuMaximumAddConceptItems, value, () => this.ConceptMenuMaximumAddConceptItems);
	}
}

/// <summary>
/// Only this folder is marked Required; SharedTemplatesFolder carries no such mark and is empty by
/// default in both Initialize and ResetDefaultFolders.
/// </summary>
[AutoUpdateText, 
    DirectoryPath, 
    ExistingDirectory(true), 
    Required]
public string DefaultWorkspaceFolder
{
	get
	{
        return this.defaultWorkspaceFolder;
	}
	set
	{
        this.SetValue(ref this.defaultWorkspaceFolder, value, () => this.DefaultWorkspaceFolder);
	}
}

public bool IsInertiaEnabled
{
	get
	{
        return this.isInertiaEnabled;
	}
	set
	{
        this.SetValue(ref this.isInertiaEnabled, value, () => this.IsInertiaEnabled);
	}
}

/// <summary>
/// Declared valid range 1 to 32 inclusive.
/// </summary>
[Range(1, 32)]
public int NumberOfLocalExecutionThreads
{
	get
	{
        return this.numberOfLocalExecutionThreads;
	}
	set
	{
        this.SetValue(ref this.numberOfLocalExecutionThreads, value, () => this.NumberOfLocalExecutionThreads);
	}
}

public bool RotateAroundPoint
{
	get
	{
        return this.rotateAroundPoint;
	}
	set
	{
        this.SetValue(ref this.rotateAroundPoint, value, () => this.RotateAroundPoint);
	}
}

public RotationMode RotationMode
{
	get
	{
        return this.rotationMode;
	}
	set
	{
        this.SetValue(ref this.rotationMode, value, () => this.RotationMode);
	}
}

[AutoUpdateText, 
    DirectoryPath, 
    ExistingDirectory(true)]
public string SharedTemplatesFolder
{
	get
	{
        return this.sharedTemplatesFolder;
	}
	set
	{
        this.SetValue(ref this.sharedTemplatesFolder, value, () => this.SharedTemplatesFolder);
	}
}

/// <summary>
/// Shown as a whole percent, so 100 means a factor of 1; Save divides by 100 and clamps the result.
/// </summary>
[FormatString("0"), 
    Range(50.0, 400.0)]
public double ShellWindowScale
{
	get
	{
        return this.shellWindowScale;
	}
	set
	{
        this.SetValue(ref this.shellWindowScale, value, () => this.ShellWindowScale);
	}
}

/// <summary>
/// Read-only localized text shown as a comment, with its header placed above; it has no backing
/// field, and Save does not store it.
/// </summary>
[HeaderPlacement(HeaderPlacement.Above), 
    Comment]
public string ShowScientificNotationDescription
{
	get
	{
        return this.GetLocalizedString(LocalizationKeys.ShowScientificNotationDescription);
	}
}

/// <summary>
/// The attribute compares this value with ShowScientificNotationLessThan, which has to stay below
/// it, and both have to be greater than zero.
/// </summary>
[GreaterThanValueOf("ShowScientificNotationLessThan"), 
    GreaterThanZero]
public double ShowScientificNotationGreaterThanOrEqualTo
{
	get
	{
        return this.showScientificNotationGreaterThanOrEqualTo;
	}
	set
	{
        this.SetValue(ref this.showScientificNotationGreaterThanOrEqualTo, value, () => this.ShowScientificNotationGreaterThanOrEqualTo);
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
        this.SetValue(ref this.showScientificNotationLessThan, value, () => this.ShowScientificNotationLessThan);
	}
}

public StartupAction StartupAction
{
	get
	{
        return this.startupAction;
	}
	set
	{
        this.SetValue(ref this.startupAction, value, () => this.StartupAction);
	}
}

[AutoUpdateText, 
    DirectoryPath, 
    ExistingDirectory(true)]
public string UserTemplatesFolder
{
	get
	{
        return this.userTemplatesFolder;
	}
	set
	{
        this.SetValue(ref this.userTemplatesFolder, value, () => this.UserTemplatesFolder);
	}
}

public bool ZoomAroundPoint
{
	get
	{
        return this.zoomAroundPoint;
	}
	set
	{
        this.SetValue(ref this.zoomAroundPoint, value, () => this.ZoomAroundPoint);
	}
}

/// <summary>
/// Declared valid range 1 to 15 inclusive.
/// </summary>
[Range(1, 15)]
public int NumberOfDigits
{
	get
	{
        return this.numberOfDigits;
	}
	set
	{
        this.SetValue(ref this.numberOfDigits, value, () => this.NumberOfDigits);
	}
}

/// <summary>
/// Declared to be zero or greater.
/// </summary>
[LargerOrEqualTo(0.0)]
public double BrowserIndentation
{
	get
	{
        return this.browserIndentation;
	}
	set
	{
        this.SetValue(ref this.browserIndentation, value, () => this.BrowserIndentation);
	}
}

/// <summary>
/// Restores defaults in the model only; nothing reaches the preferences store until Save runs.
/// ResetDefaultFolders must come first, because the report template path is built from the reset
/// UserTemplatesFolder.
/// </summary>
public override void Reset()
{
	this.ResetDefaultFolders();

	var workspaceHelp = new WorkspaceHelper(this.PreferencesService, this.applicationConstants);
    // Joins the fixed file name to the user template folder; with an empty folder, Path.Combine
    // yields just the file name.
    this.DefaultReportTemplateFile = Path.Combine(this.UserTemplatesFolder, "DefaultReportTemplate.docx");

    // Reset picks NoAction, whereas Initialize falls back to OpenRecentWorkspace when no value is
    // stored.
    this.StartupAction = StartupAction.NoAction;

    // 100 percent, which Save stores as a factor of 1.
    this.ShellWindowScale = 100;

    this.RotationMode = RotationMode.Turntable;
    this.RotateAroundPoint = false;
    this.ZoomAroundPoint = false;
    this.IsInertiaEnabled = false;
    this.CsvCultureLocal = Culture.Local;
    this.NumberOfLocalExecutionThreads = PreferenceDefaults.NumberOfLocalExecutionThreads;

    this.BrowserIndentation = PreferenceDefaults.BrowserIndentation;
    this.ConceptMenuMaximumAddConceptItems = PreferenceDefaults.ConceptMenuMaximumAddConceptItems;

    this.ShowScientificNotationGreaterThanOrEqualTo = PreferenceDefaults.ShowScientificNotationGreaterThanOrEqualTo;
    this.ShowScientificNotationLessThan = PreferenceDefaults.ShowScientificNotationLessThan;
    this.NumberOfDigits = PreferenceDefaults.NumberOfDigits;
}

/// <summary>
/// Writes each edited value under its PreferenceKeys key but does not persist the store itself;
/// OptionsViewModel.Submit calls the preferences service's Save after every model has saved.
/// </summary>
public override void Save()
{
    this.Set(PreferenceKeys.DefaultWorkspaceFolder, this.DefaultWorkspaceFolder);
    this.Set(PreferenceKeys.SharedTemplatesFolder, this.SharedTemplatesFolder);
    this.Set(PreferenceKeys.UserTemplatesFolder, this.UserTemplatesFolder);
    this.Set(PreferenceKeys.DefaultReportTemplateFile, this.DefaultReportTemplateFile);
    this.Set<StartupAction>(PreferenceKeys.StartupAction, this.StartupAction);
    // Converts the percentage to a factor and then clamps it to the PresentationConstants limits.
    // For example, 150 becomes 1.5, and a factor outside the limits is replaced by the nearer
    // limit.
    double shellWindowScale = this.ShellWindowScale * 0.01;

    if (shellWindowScale < PresentationConstants.MinimumShellWindowScale)
    {
        shellWindowScale = PresentationConstants.MinimumShellWindowScale;
    }

    if (shellWindowScale > PresentationConstants.MaximumShellWindowScale)
    {
        shellWindowScale = PresentationConstants.MaximumShellWindowScale;
    }

    // The window scale is kept under the ShellWindowScale key; Initialize reads the same key and
    // multiplies by 100.
    this.Set(PreferenceKeys.ShellWindowScale, shellWindowScale);

    this.Set(PreferenceKeys.BrowserIndentation, this.BrowserIndentation);
    this.Set(PreferenceKeys.CsvCultureLocal, this.CsvCultureLocal);
    this.Set(PreferenceKeys.RotationMode, this.RotationMode);
    this.Set(PreferenceKeys.RotateAroundPoint, this.RotateAroundPoint);
    this.Set(PreferenceKeys.IsInertiaEnabled, this.IsInertiaEnabled);
    this.Set(PreferenceKeys.ZoomAroundPoint, this.ZoomAroundPoint);
    this.Set(PreferenceKeys.NumberOfLocalExecutionThreads, this.NumberOfLocalExecutionThreads);
    this.Set(PreferenceKeys.ConceptMenuMaximumAddConceptItems, this.ConceptMenuMaximumAddConceptItems);
    this.Set(PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo, this.ShowScientificNotationGreaterThanOrEqualTo);
    this.Set(PreferenceKeys.ShowScientificNotationLessThan, this.ShowScientificNotationLessThan);
    this.Set(PreferenceKeys.NumberOfDigits, this.NumberOfDigits);
}

/// <summary>
/// Supplies the file filter named by FilterProperty on DefaultReportTemplateFile; XmlIgnore keeps
/// it out of XML serialization, and Browsable(false) hides it from the property grid.
/// </summary>
[XmlIgnore, 
    Browsable(false)]
public string TemplateFileNameFilter
{
	get
	{
		string localizedString = this.GetLocalizedString(LocalizationKeys.FileNameFilter);
		return localizedString;
	}
}

/// <summary>
/// Supplies the extension named by DefaultExtensionProperty; its value is .docx, matching the file
/// name Reset builds.
/// </summary>
[XmlIgnore, 
    Browsable(false)]
public string ReportTemplateDocumentExtension
{
	get
	{
		string reportTemplateDocumentExtension = this.GetReportTemplateDocumentExtension();
		return reportTemplateDocumentExtension;
	}
}

protected string GetReportTemplateDocumentExtension()
{
	return ".docx";
}

/// <summary>
/// Loads each property from the preferences service, passing the second argument as the default for
/// that key; it is called once, from the constructor, after applicationConstants is set.
/// </summary>
private void Initialize()
{
    this.DefaultWorkspaceFolder = this.PreferencesService.GetUserFolder(PreferenceKeys.DefaultWorkspaceFolder, this.applicationConstants.WorkspaceFolder, PreferenceDefaults.DefaultWorkspaceFolder);
    this.SharedTemplatesFolder = this.Get(PreferenceKeys.SharedTemplatesFolder, string.Empty);
    this.UserTemplatesFolder = this.Get(PreferenceKeys.UserTemplatesFolder, WorkspaceHelper.GetDefaultUserTemplateFolder(this.applicationConstants));

    var workspaceHelp = new WorkspaceHelper(this.PreferencesService, this.applicationConstants);
    // The report template default comes from WorkspaceHelper here, whereas Reset builds it from
    // UserTemplatesFolder.
    this.DefaultReportTemplateFile = this.Get(PreferenceKeys.DefaultReportTemplateFile, workspaceHelp.GetDefaultReportTemplateFile(this.applicationConstants));

    this.StartupAction = this.Get(PreferenceKeys.StartupAction, StartupAction.OpenRecentWorkspace);

    // The stored factor times 100 gives the percentage the editor shows; for example, a stored
    // 1.25 shows as 125.
    this.ShellWindowScale = this.Get(PreferenceKeys.ShellWindowScale, PreferenceDefaults.ShellWindowScale)*100;
    this.CsvCultureLocal = this.Get(PreferenceKeys.CsvCultureLocal, Culture.Local);
    this.RotationMode = this.Get(PreferenceKeys.RotationMode, RotationMode.Turntable);
    this.RotateAroundPoint = this.Get(PreferenceKeys.RotateAroundPoint, false);
    this.ZoomAroundPoint = this.Get(PreferenceKeys.ZoomAroundPoint, false);
    this.IsInertiaEnabled = this.Get(PreferenceKeys.IsInertiaEnabled, false);

    this.NumberOfLocalExecutionThreads = this.Get(PreferenceKeys.NumberOfLocalExecutionThreads, PreferenceDefaults.NumberOfLocalExecutionThreads);

    this.BrowserIndentation = this.Get(PreferenceKeys.BrowserIndentation, PreferenceDefaults.BrowserIndentation);
    this.ConceptMenuMaximumAddConceptItems = this.Get(PreferenceKeys.ConceptMenuMaximumAddConceptItems, PreferenceDefaults.ConceptMenuMaximumAddConceptItems);

    this.ShowScientificNotationGreaterThanOrEqualTo = this.Get(PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo, PreferenceDefaults.ShowScientificNotationGreaterThanOrEqualTo);
    this.ShowScientificNotationLessThan = this.Get(PreferenceKeys.ShowScientificNotationLessThan, PreferenceDefaults.ShowScientificNotationLessThan);
    this.NumberOfDigits = this.Get(PreferenceKeys.NumberOfDigits, PreferenceDefaults.NumberOfDigits);
}

/// <summary>
/// Folder defaults used by Reset; the workspace folder takes PreferenceDefaults directly instead of
/// going through GetUserFolder as Initialize does.
/// </summary>
private void ResetDefaultFolders()
{
    this.DefaultWorkspaceFolder = PreferenceDefaults.DefaultWorkspaceFolder;
    this.SharedTemplatesFolder = string.Empty;
    this.UserTemplatesFolder = WorkspaceHelper.GetDefaultUserTemplateFolder(this.applicationConstants);
}
}
}
