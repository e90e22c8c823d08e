using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore.Localization;
using OBBEBEX.One.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{

    /// <summary>
    /// Workspace service.
    /// </summary>
    public interface IWorkspaceService
    {
       
        /// <summary>
        /// Specifies if the workspace is opening,this is not reliably set in concrete service implementation
        /// </summary>
        bool IsOpeningWorkspace { get; set; }
       
        /// <summary>
        /// Gets or sets whether the service should throw exception or show UI message in case of business layer action failing.
        /// </summary>
        bool ThrowExceptions { get; set; }

        /// <summary>
        /// Returns whether the clipboard has concepts on it and the target context accepts them.
        /// </summary>
        [Obsolete("This method is deprecated, and should not be used. ")]
        bool CanPaste(ICompositeConcept target);

        /// <summary>
        /// Closes the current workspace.
        /// </summary>
        void Close();

        /// <summary>
        /// Copies the given items.
        /// </summary>
        [Obsolete("Deprecated.  Use GALDALOR.Sesam.Commons.ApplicationCore.Clipboard instead.")]
        void Copy(IEnumerable<IConcept> sources);

        /// <summary>
        /// This overload takes a single concept, a target composite and an index, unlike the
        /// collection overload above. It is marked obsolete with the same replacement, so new
        /// callers should not rely on it.
        /// </summary>
        [Obsolete("Deprecated.  Use GALDALOR.Sesam.Commons.ApplicationCore.Clipboard instead.")]
        void Copy(IConcept concept, ICompositeConcept target, int index);

        /// <summary>
        /// Performs paste operation of items currently in clipboard.
        /// </summary>
        [Obsolete("Deprecated.  Use GALDALOR.Sesam.Commons.ApplicationCore.Clipboard instead.")]
        void Paste(ICompositeConcept target);

        /// <summary>
        /// Gets the current workspace.
        /// </summary>
        IWorkspace GetCurrentWorkspace();
       
        /// <summary>
        /// Creates and opens a new workspace.
        /// </summary>
        /// <param name="workspaceType">Type of the workspace.</param>
        /// <param name="location">The path where the workspace root folder is.</param>
        /// <param name="folderName">Name of the new workspace root folder.</param>
        /// <param name="name">The name of the new workspace.</param>
        /// <param name="templateFile">(Optional) The template file path.</param>
        /// <param name="inputUnitFile">(Optional) The default input unit file path.</param>
        void Create(Type workspaceType, string location, string folderName, string name, string templateFile = null, string inputUnitFile = null, string workspaceExtension = null, string commandFile = null);
       
        /// <summary>
        /// Execute commands on the current workspace.
        /// </summary>
        /// <param name="filePath">The command file path.</param>
        void ExecuteCommandFile(string filePath, bool undoTransaction  = true);
       
        /// <summary>
        /// Gets the selected items.
        /// </summary>
        IEnumerable<SelectedItem> GetSelectedItems();
       
        /// <summary>
        /// Archives and the current workspace and opens the new archived workspace with specified id.
        /// </summary>
        /// <param name="id">Id of the archived workspace which should be opened.</param>
        /// <param name="commandInputFile">(Optional) The command file path.</param>
        void Open(string id, string commandInputFile = null);
       
        /// <summary>
        /// Imports an existing workspace 
        /// </summary>
        /// <param name="resource">The path to existing workspace folder or zip file.</param>
        void Import(string resource);
       
        /// <summary>
        /// Saves the current workspace.
        /// </summary>
        void Save();
       
        /// <summary>
        /// Used to create a Script file together with all referenced files
        /// </summary>
        /// <param name="concept">Saved item, the file will contain creation/initialization of concept and its children</param>
        void SaveAsCommandFile(IConcept concept, string filePath);
       
        /// <summary>
        /// Saves the current workspace as a script.
        /// </summary>
        /// <param name="filePath">The file path where the script should be saved.</param>
        void SaveAsScript(string filePath);
       
        /// <summary>
        /// Creates a template file in the user templates folder.
        /// </summary>
        /// <param name="fileName">The template file name.</param>
        void SaveTemplate(string fileName);

        /// <summary>
        /// Create a concept as a child of the given instance.
        /// </summary>
        /// <param name="type">The type to create.</param>
        /// <param name="parent">The concept to which this new concept will be added.</param>
        /// <param name="defaultName">Preferred name for the new concept</param>
        IConcept CreateConcept(Type type, IConcept parent, string defaultName = null);
       
        /// <summary>
        /// Deletes the given concept.
        /// </summary>
        void DeleteConcept(IConcept concept);

        /// <summary>
        /// Set the currently selected items in browser view and other available places.
        /// </summary>
        void SetSelectedItems(object sender, IEnumerable<SelectedItem> concepts);

        /// <summary>
        /// Archives the current workspace.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        void Archive(string fileName);

        /// <summary>
        /// Reports whether the current workspace has unsaved changes. Because it is a method rather
        /// than a property, an implementation may work out the answer fresh on each call, so avoid
        /// calling it in tight loops.
        /// </summary>
        bool IsModified();

        /// <summary>
        /// Export the given concept to a template file
        /// </summary>
        void ExportAsTemplate(IConcept concept, string filePath);

        /// <summary>
        /// Import a template to give a parent concept
        /// </summary>
        /// <param name="filePath">The full path to the template file</param>
        IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath);

        /// <summary>
        /// Used to register Concept type handling for a specific extension of drag-n-drop file. 
        /// </summary>
        /// <param name="ext">Drag-n-drop file extension, without beginning dot.</param>
        /// <param name="conceptType">The type which is expeted to be able to handle specific file.</param>
        void RegisterDropTypes(string ext, Type conceptType);

        /// <summary>
        /// Gets the Concept type registered for a specific extension of drag-n-drop file.
        /// </summary>
        /// <param name="ext">Drag-n-drop file extension, without beginning dot.</param>
        Type GetDropConceptType(string ext);

        /// <summary>
        /// Returns nothing, so a caller cannot tell from this call alone whether the save succeeded
        /// before the restart.
        /// </summary>
        void SaveAndRestart();
        /// <summary>
        /// Works together with the location and name parameters of Create. Pass the same location
        /// that Create will receive, because the result is only meaningful relative to that folder.
        /// </summary>
        string GetNextFreeNewWorkspaceName(string location);

        /// <summary>
        /// Returns a plain object, so callers must check the runtime type of the result. The
        /// options argument is passed through to control how the command text is executed.
        /// </summary>
        object ExecuteScript(string currentCommand, ScriptExecutionOptions options);

        /// <summary>
        /// Returns a scope similar to the one mentioned in BeginUndoTransaction except that it also executes instance.InvokeMethod(methodName ,arguments) when the using block starts.
        /// <para>As a result, uses of this scope do not require explicit calls to InvokeMethod </para>
        /// </summary>
        /// <param name="assignTo">the value that will be updated with the return value of invoking the method, i.e "@foo@" </param>
        /// <returns>the scope in question </returns>
        UndoTransactionScope BeginInvokeMethodUndoScope(string assignTo, IScriptableObject instance, string methodName, object[] arguments);
    }

    /// <summary>
    /// Specifies the current loading state for some chunk of functionality, typically a model.
    /// </summary>
    [Serializable]
    public enum LoadingState
    {
        /// <summary>
        /// Indicates that the loading state is unknown.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Indicates that the content is not loaded.
        /// </summary>
        Unloaded = 1,

        /// <summary>
        /// Indicates that the content is loaded.
        /// </summary>
        Loaded = 2,

        /// <summary>
        /// Indicates that the content is currently loading.
        /// </summary>
        Loading = 3,

        /// <summary>
        /// Indicates that loading of the content failed.
        /// </summary>
        LoadFailed = 4,

        /// <summary>
        /// Indicates that loading of the content was canceled
        /// </summary>
        LoadCanceled = 5
    }

    /// <summary>
    /// Defines keys for preferences.
    /// </summary>
    public enum PreferenceKeys
    {
        /// <summary>
        /// The default workspace folder key.
        /// </summary>
        DefaultWorkspaceFolder,

        /// <summary>
        /// The home page URI key.
        /// </summary>
        HomePageUri,

        /// <summary>
        /// The localization culture key.
        /// </summary>
        LocalizationCulture,

        /// <summary>
        /// The local cultures for CSV files
        /// </summary>
        CsvCultureLocal,

        /// <summary>
        /// The output view font family key.
        /// </summary>
        OutputViewFontFamily,

        /// <summary>
        /// The output view font size key.
        /// </summary>
        OutputViewFontSize,

        /// <summary>
        /// The shared add-ins folder key.
        /// </summary>
        SharedAddInsFolder,

        /// <summary>
        /// The shell window alwaysOnTop mode.
        /// </summary>
        ShellWindowIsAlwaysOnTop,

        /// <summary>
        /// The shell window scale key.
        /// </summary>
        ShellWindowScale,

        /// <summary>
        /// The shell window state key.
        /// </summary>
        ShellWindowState,

        /// <summary>
        /// The startup action key.
        /// </summary>
        StartupAction,

        /// <summary>
        /// The status list feed URI key.
        /// </summary>
        StatusListFeedUri,

        /// <summary>
        /// The status list URI key.
        /// </summary>
        StatusListUri,

        /// <summary>
        /// The user add-ins folder key.
        /// </summary>
        UserAddInsFolder,

        /// <summary>
        /// The window layout key.
        /// </summary>
        WindowLayout,

        /// <summary>
        /// The templates syncronized folder key.
        /// </summary>
        SharedTemplatesFolder,

        /// <summary>
        /// The user templates folder key.
        /// </summary>
        UserTemplatesFolder,

        /// <summary>
        /// The default report template file key.
        /// </summary>
        DefaultReportTemplateFile,

        /// <summary>
        /// The workspace folder key.
        /// </summary>
        WorkspaceFolder,

        /// <summary>
        /// Shared input units folder key.
        /// </summary>
        SharedInputUnitsFolder,

        /// <summary>
        /// User input units folder key.
        /// </summary>
        UserInputUnitsFolder,

        /// <summary>
        /// Shows the concept menu cut copy paste.
        /// </summary>
        ShowConceptMenuCutCopyPaste,

        /// <summary>
        /// Shows the concept menu rename.
        /// </summary>
        ShowConceptMenuRename,

        /// <summary>
        /// The visualization rotation mode.
        /// </summary>
        RotationMode,

        /// <summary>
        /// Flag indicating if the visualization movement is inertiaed.
        /// </summary>
        IsInertiaEnabled,

        /// <summary>
        /// The visualization rotation center.
        /// </summary>
        RotateAroundPoint,

        /// <summary>
        /// The visualization selection mode.
        /// </summary>
        SelectionMode,

        /// <summary>
        /// The visualization zoom center.
        /// </summary>
        ZoomAroundPoint,

        /// <summary>
        /// The external visualization renderer.
        /// </summary>
        ExternalRenderer,

        /// <summary>
        /// Show standard input units
        /// </summary>
        ShowStandardInputUnits,

        /// <summary>
        /// Indentation in the browser
        /// </summary>
        BrowserIndentation,

        /// <summary>
        /// Allow renaming of new concepts after creation
        /// </summary>
        RenameNewConcepts,

        /// <summary>
        /// Show dropdowns with filtering textboxes
        /// </summary>
        ShowAddFilteringFolder,

        /// <summary>
        /// The default template
        /// </summary>
        DefaultTemplate,

        /// <summary>
        /// The default input unit
        /// </summary>
        DefaultInputUnit,

        /// <summary>
        /// Show the "Open Command Shell Here" (context) option in the concept tree
        /// </summary>
        ShowConceptMenuOpenCommandShell,

        /// <summary>
        /// Maximum number of "New" concepts on default menu
        /// </summary>
        ConceptMenuMaximumAddConceptItems,

        /// <summary>
        /// Custom arguments for the external renderer
        /// </summary>
        ExternalRendererArguments,

        /// <summary>
        /// Selector type for concept
        /// </summary>
        ShowConceptMenuSelectionItems,

        /// <summary>
        /// Selector type for concept
        /// </summary>
        ShowConceptMenuVisibleModelItems,

        /// <summary>
        /// Shows the visualization tool bar model selection buttons.
        /// </summary>
        ShowVisualizationToolBarSelectionButtons,

        /// <summary>
        /// The number of execution threads to use when running application in local computer environment
        /// </summary>
        NumberOfLocalExecutionThreads,

        /// <summary>
        /// Shows the visualization context menu visibility items.
        /// </summary>
        ShowVisualizationContextMenuVisibilityItems,

        /// <summary>
        /// Shows the visualization context menu selection items.
        /// </summary>
        ShowVisualizationContextMenuSelectionItems,

        /// <summary>
        /// The content of the ribbon quick access toolbar.
        /// </summary>
        RibbonQuickAccessToolbar,

        /// <summary>
        /// the number of digits that must be larger than or equal to if the value should be shown in scientific notation
        /// </summary>
        ShowScientificNotationGreaterThanOrEqualTo,

        /// <summary>
        /// the number that must be less than if the value should be shown in scientific notation
        /// </summary>
        ShowScientificNotationLessThan,

        /// <summary>
        /// the number maximum number of digits for a value
        /// </summary>
        NumberOfDigits,

        /// <summary>
        /// the package sources key.
        /// </summary>
        PackageSources,

        /// <summary>
        /// The templates key.
        /// </summary>
        Templates,

        /// <summary>
        /// The extensions key.
        /// </summary>
        Extensions,

        /// <summary>
        /// The extensions folder key.
        /// </summary>
        ExtensionsFolder,

        /// <summary>
        /// The default 3d view key.
        /// </summary>
        Default3DView,

        /// <summary>
        /// If the output view should be shown when OutputBuffers are Updated in method calls from the command line
        /// </summary>
        ShowOutputViewWhenUpdated,
    }

    /// <summary>
    /// Defines formats used for serialization.
    /// </summary>
    [Serializable]
    public enum SerializationFormat
    {
        /// <summary>
        /// XML serialization format.
        /// </summary>
        XML,

        /// <summary>
        /// JSON serialization format.
        /// </summary>
        JSON
    }

    /// <summary>
    /// These members have no explicit values, so each one's number comes from its position: Opened
    /// is 0 and Modified is 4. Inserting or reordering members changes those numbers for any code
    /// that stores or compares them as integers. LoadingState, by contrast, pins its numbers
    /// explicitly.
    /// </summary>
    public enum WorkspaceChangeAction
    {
        /// <summary>
        /// Raised after a workspace has become current, so handlers can read it through
        /// GetCurrentWorkspace.
        /// </summary>
        Opened,
        /// <summary>
        /// Declared separately from Closed so that listeners can react while the workspace still
        /// exists, before it goes away.
        /// </summary>
        Closing,
        /// <summary>
        /// By this point the workspace is gone, so handlers should not expect a current workspace
        /// to be available.
        /// </summary>
        Closed,
        /// <summary>
        /// Kept distinct from Modified, so a listener tracking dirty state can clear it on Saved
        /// and set it again on Modified.
        /// </summary>
        Saved,
        /// <summary>
        /// Signals a change to workspace content, which is separate from the open and close
        /// lifecycle above.
        /// </summary>
        Modified
    }
}
