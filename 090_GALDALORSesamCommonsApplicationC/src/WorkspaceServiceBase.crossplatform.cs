/*
 * Keeps one current workspace and drives its lifecycle: creating it from a template or empty,
 * opening it from disk, saving, and closing. While a workspace is open, an exclusive handle on a
 * ".lock" file beside its file is held, and a journal is written into the same folder. Opening
 * locks the new file first, then closes the old workspace, deserializes, initializes, binds script
 * variables, opens the journal and points undo/redo at it. Subscribers learn of each step through
 * WorkspaceChangedMessage. Derived classes supply the file extension and the concept editing
 * operations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Provides basic implementation for a workspace service.
    /// </summary>
    public abstract class WorkspaceServiceBase : IWorkspaceService, ILocalizable
    {
        #region Constants

        /// <summary>
        /// Journal files share the workspace file's folder; Create deletes "Model.js" next to an
        /// existing "Model.ws" before replacing it.
        /// </summary>
        private const string JournalFileExtension = ".js";

        #endregion

        #region Fields

        private readonly IContainerFacade containerFacade;
        private readonly IMessageBoxService messageBoxService;
        private readonly IRecentWorkspacesService recentWorkspacesService;

        /// <summary>
        /// Null when no workspace is open; CreateCore and OpenCore set it and CloseCore clears it.
        /// </summary>
        private IWorkspace currentWorkspace;
        /// <summary>
        /// Non-null exactly while a lock is held: the stream opened with FileShare.None on
        /// lockPath. Unlock closes it but leaves lockPath set.
        /// </summary>
        private Stream lockFile;
        private string lockPath;
        
        #endregion
        
        #region Constructors
        
        /// <summary>
        /// The change notification service is resolved from the container here, so it must already
        /// be registered when the service is built.
        /// </summary>
        protected WorkspaceServiceBase(IContainerFacade containerFacade, IObjectFactory objectFactory, ISerializationService serializationService, IJournalService journalService, IOutputService outputService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService, IExceptionHandler exceptionHandler, ILocalizationService localizationService, IPreferencesService preferencesService, IMessageBoxService messageBoxService, IRecentWorkspacesService recentWorkspacesService, IJavaScriptExportService javaScriptExportService)
        {
            this.containerFacade = containerFacade;
            this.messageBoxService = messageBoxService;
            this.recentWorkspacesService = recentWorkspacesService;
            this.ObjectFactory = objectFactory;
            this.SerializationService = serializationService;
            this.OutputService = outputService;
            this.JournalService = journalService;
            this.EventAggregator = eventAggregator;
            ExceptionHandler = exceptionHandler;
            this.PreferencesService = preferencesService;
            UndoRedoService = undoRedoService;
            LocalizationService = localizationService;
            JavaScriptExportService = javaScriptExportService;

            this.ChangeNotificationService = this.containerFacade.Resolve<IChangeNotificationService>();
        }

        #endregion
        
        #region IWorkspaceService Implementation

        /// <summary>
        /// True only while an OpenWorkspaceScope is active, that is, during CreateCore or OpenCore.
        /// </summary>
        public bool IsOpeningWorkspace { get; set; }

        public string StartupDirectory { get; set; }

        /// <summary>
        /// Member names double as localization keys; with no localization service the name itself
        /// is traced or shown.
        /// </summary>
        protected enum LocalizationKeys
        {
            ApplicationExited,
            ClosingWorkspace,
            CreatingWorkspace,
            OpeningWorkspace,
            WorkspaceCannotBeDeleted,
            WorkspaceFolderExists,
            WorkspaceNotFound,
            CreatingJournal,
            CreatingLog,
            NoWorkspace,
            WorkspaceArchived,
            CreatedBackup,
            WorkspaceLocked,
            NoWorkspaceIsActive,
            PostShutdownReportOutputExitCode
        }

        /// <summary>
        /// Used by CreateCore to name the new file, while Create checks for an existing file with
        /// its own workspaceExtension argument.
        /// </summary>
        protected abstract string WorkspaceExtension { get; }

        public abstract void Archive(string fileName);
        public abstract bool CanPaste(ICompositeConcept target);
        public abstract void Copy(IEnumerable<IConcept> sources);
        public abstract void Copy(IConcept concept, ICompositeConcept target, int index);
        public abstract IConcept CreateConcept(Type type, IConcept parentConcept, string name = null);
        public abstract void DeleteConcept(IConcept concept);
        public abstract void ExecuteCommandFile(string filePath);
        public abstract void Paste(ICompositeConcept target);
        public abstract void ExportAsTemplate(IConcept concept, string filePath);
        public abstract IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath);

        public void Close()
        {
            CloseCore();
        }

        public void Create(Type workspaceType, string location, string folderName, string name, string templateFile = null, string inputUnitFile = null, string workspaceExtension = null, string commandFile = null)
        {
            // For location "C:\W", folderName " Proj " and name "Model" with workspaceExtension
            // ".ws", path is "C:\W\Proj" and workspaceFile "C:\W\Proj\Model.ws".
            string path = Path.Combine(location, folderName.Trim());
            string applicationName;
            string message;

            // Check if workspace with the same name exists.
            string workspaceFile = Path.GetFullPath(Path.Combine(path, name.Trim() + workspaceExtension));
            // A blank or null workspaceExtension skips the check, so no existing file is locked or
            // deleted.
            if (!String.IsNullOrWhiteSpace(workspaceExtension) && File.Exists(workspaceFile))
            {
                // Try and lock the existing workspace before it is deleted.
                if (!Lock(workspaceFile))
                {
                    // It could not be locked, so abort the create.
                    applicationName = ApplicationUtilities.GetApplicationName();
                    // Creation stops if another holder keeps the lock file open. A successful Lock
                    // instead replaces the lock held for the currently open workspace.
                    message = this.FormatLocalizedString<WorkspaceServiceBase>(LocalizationKeys.WorkspaceCannotBeDeleted, name, workspaceFile, applicationName);
                    throw new ApplicationCoreException(message, null);
                }
                
                // Workspace exists, so delete the file.
                ExceptionHandler.Handle(workspaceFile, () => File.Delete(workspaceFile));

                // For "Model.ws" the journal is "Model.js".
                string journalFile = Path.ChangeExtension(workspaceFile, JournalFileExtension);
                ExceptionHandler.Handle(journalFile, () => File.Delete(journalFile));
            }

            // The handler's result is not checked here, so a failed CreateCore leaves any lock it
            // took in place.
            ExceptionHandler.Handle(path, () =>
            {
                using (new OpenWorkspaceScope(this))
                {
                    CreateCore(workspaceType, location, folderName, name, templateFile, inputUnitFile, commandFile);
                }
            });
        }

        public IWorkspace GetCurrentWorkspace()
        {
            return currentWorkspace;
        }

        public virtual IEnumerable<SelectedItem> GetSelectedItems()
        {
            return selectedItems;
        }

        public bool IsModified()
        {
            // The update message is published before the flag is read; with no workspace the
            // result is false.
            EventAggregator.Publish(new UpdateModifiedStateMessage());
            return GetCurrentWorkspace() != null && GetCurrentWorkspace().IsModified;
        }
        
        public void Open(string workspacePath)
        {
            bool result = ExceptionHandler.Handle(workspacePath, () =>
            {
                using (new OpenWorkspaceScope(this))
                {
                    OpenCore(workspacePath);
                }
            });
            // A false result from the handler releases whatever lock OpenCore had taken for the
            // new file.
            if (!result)
            {
                Unlock();
            }
        }
        
        public virtual void Save()
        {
            EventAggregator.Publish(new UpdateModifiedStateMessage());

            // The workspace is captured so the file name is read from the same object that is
            // saved.
            IWorkspace workspace = currentWorkspace;
            if (workspace != null)
            {
                string filePath = workspace.GetFileName();
                ExceptionHandler.Handle(filePath, () =>
                {
                    SaveCore(filePath);
                    // The flag is cleared and Saved published only after SaveCore returns, so a
                    // failed write leaves the workspace marked modified.
                    currentWorkspace.IsModified = false;
                    PublishWorkspaceChangedMessage(WorkspaceChangeAction.Saved);
                });
            }
        }

        public void SaveAsCommandFile(IConcept concept, string filePath)
        {
            if (concept == null)
                throw new ArgumentNullException("concept");
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            // The handler receives the failure, so an export error does not reach the caller.
            ExceptionHandler.Handle(() => SaveAsCleanJavaScriptCore(concept, filePath));
        }

        public void SaveTemplate(string fileName)
        {
            // The template is written without clearing IsModified or publishing a message, so the
            // workspace's own file and state are unchanged.
            if (currentWorkspace != null)
            {
                ExceptionHandler.Handle(() => SaveCore(fileName));
            }
        }

        public void SetSelectedItems(object sender, IEnumerable<SelectedItem> items)
        {
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not affect the stored selection; a null sequence throws from ToList.
            selectedItems = items.ToList();

            EventAggregator.Publish(new SelectionChangedMessage(sender, selectedItems));
        }
        
        #endregion
        
        #region Properties

        protected IEventAggregator EventAggregator { get; private set; }
        protected IExceptionHandler ExceptionHandler { get; private set; }
        protected IJournalService JournalService { get; private set; }
        protected ILocalizationService LocalizationService { get; private set; }
        protected IChangeNotificationService ChangeNotificationService { get; private set; }
        protected IObjectFactory ObjectFactory { get; private set; }
        protected IOutputService OutputService { get; private set; }
        protected IPreferencesService PreferencesService { get; private set; }
        protected ISerializationService SerializationService { get; private set; }
        protected IUndoRedoService UndoRedoService { get; private set; }
        protected IJavaScriptExportService JavaScriptExportService { get; private set; }
        
        protected IWorkspace CurrentWorkspace
        {
            get { return currentWorkspace; }
        }
        
        /// <summary>
        /// Explicit implementation lets the localization extension methods reach the same service
        /// through ILocalizable.
        /// </summary>
        ILocalizationService ILocalizable.LocalizationService
        {
            get { return LocalizationService; }
        }
        
        #endregion
        
        #region Methods
        
        /// <summary>
        /// Closing an already closed service does nothing, so Close can be called unconditionally
        /// before create or open.
        /// </summary>
        protected void CloseCore()
        {
            if (currentWorkspace == null)
                return;

            this.TraceLocalizedLine<WorkspaceServiceBase>(LocalizationKeys.ClosingWorkspace);
            this.TraceLine();

            JournalService.CloseJournal();
            OutputService.CloseLog();
            UndoRedoService.Clear();
            
            // The lock is released before OnClosing, so the file can be taken by others while
            // closing handlers still run.
            Unlock();
            
            // OnClosing runs while currentWorkspace is still set, because it walks its
            // descendants; variables are unbound in the same state.
            OnClosing();
            
            Unbindvariables(currentWorkspace);

            // Clearing the selection publishes SelectionChangedMessage with an empty list.
            SetSelectedItems(this, Enumerable.Empty<SelectedItem>());
            
            currentWorkspace = null;
            
            // Closed is published after the field is cleared, so its message carries a null
            // workspace.
            OnClosed();
        }

        protected virtual void OnClosing()
        {
            // CurrentWorkspace is assumed non-null; CloseCore, the caller here, returns early
            // otherwise.
            CurrentWorkspace.GetDescendants<IWorkspaceObject>(true).ForEach(w => w.OnClosing());
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closing);
        }

        protected virtual void OnClosed()
        {
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closed);
        }

        protected virtual void InitializeWorkspace()
        {
            // The workspace is given the container before it is attached.
            currentWorkspace.InitializeWorkspace(containerFacade);
            currentWorkspace.OnAttached();
        }

        protected virtual void CreateCore(Type workspaceType, string location, string folderName, string name, string templateFile, string inputUnitFile, string commandFile)
        {
            string directory = Path.Combine(location.Trim(), folderName.Trim());

            this.TraceLocalizedLine<WorkspaceServiceBase>(LocalizationKeys.CreatingWorkspace, directory, templateFile);

            // Close releases the old workspace's lock before the new file is locked further down.
            if (currentWorkspace != null)
                Close();

            this.TraceLine();

            string workspaceFile = Path.GetFullPath(Path.Combine(directory, name + WorkspaceExtension));
            
            if (templateFile != null)
            {
                using (var stream = File.Open(templateFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    try
                    {
                        // A failed template read is only traced; currentWorkspace stays null and
                        // an empty workspace is built instead.
                        currentWorkspace = (IWorkspace)SerializationService.Deserialize(stream, SerializationFormat.XML);
                    }
                    catch (Exception e)
                    {
                        this.TraceException(e);
                    }
                }
            }
            
            if (currentWorkspace == null)
            {
                // Also reached when no template is given, since Close left the field null.
                currentWorkspace = CreateEmptyWorkspace(name, workspaceType);
            }
            
            if (currentWorkspace != null)
            {
                currentWorkspace.SetFileName(workspaceFile);

                if (templateFile != null)
                {
                    // Only a template-based workspace gets template initialization; an empty one
                    // skips it.
                    currentWorkspace.InitializeTemplate();
                }

                if (inputUnitFile != null)
                {
                    currentWorkspace.SetInputUnits(inputUnitFile);
                }

                currentWorkspace.InitializeFromPreferences(PreferencesService);
                InitializeWorkspace();
                // A new workspace is marked modified because it has not been written to its file
                // yet.
                currentWorkspace.IsModified = true;
            }

            if (!Directory.Exists(directory))
            {
                // The folder is created after the workspace is built, so a missing folder never
                // blocks construction.
                Directory.CreateDirectory(directory);
            }

            AddOrUpdateRecentWorkspaceItem(new RecentWorkspaceItem { FullPath = workspaceFile, LastOpenedTime = DateTime.Now });

            BindVariables(currentWorkspace);
            OpenJournal();
            InitializeUndoRedo();

            // The lock result is ignored here; creation continues even if the lock file cannot be
            // taken.
            Lock(workspaceFile);

            using (var stream = new MemoryStream())
            {
                // The whole workspace is exported as script into memory and rewound, so the fresh
                // journal starts with a script that rebuilds it.
                this.JavaScriptExportService.Export(this.CurrentWorkspace as IScriptableObject, stream);

                stream.Seek(0, SeekOrigin.Begin);

                using (var reader = new StreamReader(stream))
                {
                    var content = reader.ReadToEnd();
                    
                    this.JournalService.Append(content);
                }
            }

            if (!string.IsNullOrWhiteSpace(commandFile))
            {
                ExecuteCommandFile(commandFile);
                // Undo history is cleared after the command file runs, so its changes cannot be
                // undone.
                UndoRedoService.Clear();
            }
            
            // Creation ends with Opened, the same message an open from disk publishes.
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }

        protected void SaveAsCleanJavaScriptCore(IConcept root, string filePath)
        {
            // A null root writes nothing and creates no file.
            if (root == null)
                return;

            string directory = Path.GetDirectoryName(filePath);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            
            // FileMode.Create truncates an existing file; the cast to IScriptableObject throws for
            // a concept that is not scriptable.
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                this.JavaScriptExportService.Export((IScriptableObject)root, stream);
            }
        }

        protected void SaveCore(string filePath, bool saveAsTemplate = false, SerializationFormat format = SerializationFormat.XML)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            // The target folder is created even when no workspace is open and nothing is written.
            string directory = Path.GetDirectoryName(filePath);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            if (currentWorkspace != null)
            {
                // OnSerializing runs before the file is opened, so the workspace can prepare its
                // state before it is written.
                currentWorkspace.OnSerializing();

                using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    switch (format)
                    {
                        case SerializationFormat.XML:
                            SerializationService.Serialize(currentWorkspace, stream, SerializationFormat.XML);
                            break;
                        case SerializationFormat.JSON:
                            SerializationService.Serialize(currentWorkspace, stream, SerializationFormat.JSON);
                            break;
                    }
                }
            }
        }
        
        private IWorkspace CreateEmptyWorkspace(string name, Type type)
        {
            // The workspace is built by the object factory with no parent and the given name.
            return (IWorkspace)ObjectFactory.CreateObject(type, null, name);
        }

        private void InitializeUndoRedo()
        {
            // Only the concrete UndoRedoService has a Modifiable target; other implementations are
            // left unchanged.
            var undoRedoService = UndoRedoService as UndoRedoService;
            if (undoRedoService != null)
                undoRedoService.Modifiable = GetCurrentWorkspace();
        }

        /// <summary>
        /// Returns false when the lock file is held by someone else. An earlier lock is released
        /// only after the new one has been taken.
        /// </summary>
        private bool Lock(string path)
        {
            try
            {
                // For "C:\W\Proj\Model.ws" the lock file is "C:\W\Proj\Model.lock".
                var newLockPath = Path.ChangeExtension(path, ".lock");
                
                var newLockFile = File.Open(newLockPath, 
                    FileMode.Create,     // overwrite any existing lock files
                    FileAccess.Write,    // lock file need only allow write access
                    FileShare.None);     // claim exclusive access
                
                // Only IOException is caught; other exceptions from File.Open propagate to the
                // caller with the old lock still held.
                Unlock();
                lockPath = newLockPath;
                lockFile = newLockFile;
                return true;
            }
            catch (IOException)
            {
                // Ignore the exception and return false.
            }

            return false;
        }

        private void OpenCore(string path)
        {
            // A missing file is only traced; the current workspace and its lock stay as they are.
            if (!File.Exists(path))
            {
                this.TraceLocalizedLine<WorkspaceServiceBase>(LocalizationKeys.WorkspaceNotFound, path);
                return;
            }

            // Each refused lock shows a Yes/No box; Yes retries the lock, No abandons the open
            // with the current workspace untouched.
            while (!Lock(path))
            {
                string file = Path.GetFileNameWithoutExtension(path);
                string applicationName = ApplicationUtilities.GetApplicationName();
                string message = this.FormatLocalizedString<WorkspaceServiceBase>(LocalizationKeys.WorkspaceLocked, file, path, applicationName);
                string title = applicationName;
                this.TraceLine(message);

                DialogResult result = messageBoxService.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                if (result == DialogResult.No)
                {
                    return;
                }
            }

            // The current workspace is closed only after the new file is locked, so a refused lock
            // leaves it open. The new lock is set aside while Close runs, so its Unlock does not
            // release the lock file of the opened workspace.
            var newLockFile = lockFile;
            lockFile = null;
            Close();
            lockFile = newLockFile;

            this.TraceLine();
            this.TraceLocalizedLine<WorkspaceServiceBase>(LocalizationKeys.OpeningWorkspace, path);

            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // If deserialization throws, the new lock is still held; Open then releases it
                // when the handler reports failure.
                currentWorkspace = (IWorkspace)SerializationService.Deserialize(stream, SerializationFormat.XML);
            }

            // A null result releases the new lock, leaving no workspace open, since the old one is
            // already closed.
            if (currentWorkspace == null)
            {
                Unlock();
                return;
            }

            currentWorkspace.SetFileName(path);

            AddOrUpdateRecentWorkspaceItem(new RecentWorkspaceItem { FullPath = path, LastOpenedTime = DateTime.Now });

            InitializeWorkspace();
            BindVariables(currentWorkspace);
            OpenJournal();
            InitializeUndoRedo();

            // Cleared after initialization and binding, so changes made while loading do not count
            // as edits.
            currentWorkspace.IsModified = false;
            
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }

        private void OpenJournal()
        {
            if (currentWorkspace == null)
                return;

            string fileName = Path.GetFileNameWithoutExtension(currentWorkspace.GetFileName());
            // The timestamp makes each session's journal unique, such as
            // "Model_<yyyy-MM-dd_HH-mm-ss>.js", while "Model.js" is passed as the default path.
            string uniqueName = fileName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");

            string directory = Path.GetDirectoryName(currentWorkspace.GetFileName());
            // A file path with no folder part gets no journal.
            if (directory == null)
                return;

            string uniqueFilePath = Path.Combine(directory, uniqueName + JournalFileExtension);
            string defaultFilePath = Path.Combine(directory, fileName + JournalFileExtension);
            
            this.TraceLocalizedLine<WorkspaceServiceBase>(LocalizationKeys.CreatingJournal, uniqueFilePath);
            JournalService.CreateJournal(uniqueFilePath, defaultFilePath);
        }

        private void PublishWorkspaceChangedMessage(WorkspaceChangeAction action)
        {
            // The message carries the current value of the field, which is null after a close.
            EventAggregator.Publish(new WorkspaceChangedMessage(action, currentWorkspace));
        }

        /// <summary>
        /// Frees the lock on the file, allows other processes to read and write to that file.
        /// </summary>
        private void Unlock()
        {
            if (lockFile != null)
            {
                // The handle is closed before the file is deleted, because the exclusive share
                // mode would block deleting an open file.
                lockFile.Close();
                File.Delete(lockPath);
                lockFile = null;
            }
        }

        private void BindVariables(IWorkspace workspace)
        {
            IScriptingService scriptingService = workspace.GetScriptingService();
            if (scriptingService == null)
                return;

            // Descendants include the workspace itself; only scriptable concepts with a non-blank
            // variable name are bound, under that name.
            foreach (IConcept concept in workspace.GetDescendants<IConcept>(true))
            {
                var scriptableObject = concept as IScriptableObject;
                if (scriptableObject != null && !string.IsNullOrWhiteSpace(scriptableObject.GetVariableName()))
                {
                    scriptingService.BindVariable(scriptableObject.GetVariableName(), concept);
                }
            }
        }

        /// <summary>
        /// Mirrors BindVariables, removing the same names, so it must run before the workspace is
        /// dropped.
        /// </summary>
        private void Unbindvariables(IWorkspace workspace)
        {
            IScriptingService scriptingService = workspace.GetScriptingService();
            if (scriptingService == null)
                return;

            foreach (IConcept concept in workspace.GetDescendants<IConcept>(true))
            {
                var scriptableObject = concept as IScriptableObject;
                if (scriptableObject != null && !string.IsNullOrWhiteSpace(scriptableObject.GetVariableName()))
                {
                    scriptingService.UnbindVariable(scriptableObject.GetVariableName());
                }
            }
        }
        
        private void AddOrUpdateRecentWorkspaceItem(RecentWorkspaceItem item)
        {
            // An entry equal to the new item keeps its pinned state, so reopening a pinned
            // workspace only updates its path and time.
            RecentWorkspaceItem found = recentWorkspacesService.GetRecentWorkspaceItems(false).FirstOrDefault(c => c.Equals(item));
            if (found != null)
            {
                item.IsPinned = found.IsPinned;
            }
            recentWorkspacesService.AddOrUpdateRecentWorkspaceItem(item);
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// Used with using, so IsOpeningWorkspace returns to false even when the create or open
        /// throws.
        /// </summary>
        private class OpenWorkspaceScope : IDisposable
        {
            private readonly IWorkspaceService workspaceService;

            public OpenWorkspaceScope(IWorkspaceService workspaceService)
            {
                this.workspaceService = workspaceService;
                this.workspaceService.IsOpeningWorkspace = true;
            }

            public void Dispose()
            {
                if (workspaceService != null)
                {
                    workspaceService.IsOpeningWorkspace = false;
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Starts empty and is replaced wholesale by SetSelectedItems, never edited in place.
        /// </summary>
        private IList<SelectedItem> selectedItems = new List<SelectedItem>();
        /// <summary>
        /// Keys are stored upper-case, so ".ws" and ".WS" name one entry and a later registration
        /// replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, Type> dropTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Registers a type of concept to drop to the workspace.
        /// </summary>
        /// <param name="ext"> Extension to register type. </param>
        /// <param name="conceptType"> Type of concept to drop. </param>
        public void RegisterDropTypes(string ext, Type conceptType)
        {
            dropTypes[ext.ToUpperInvariant()] = conceptType;
        }

        /// <summary>
        /// Gets the drop type for specified extension.
        /// </summary>
        /// <param name="ext"> Extension to get drop type. </param>
        /// <returns> Drop type for specified extension. </returns>
        public Type GetDropConceptType(string ext)
        {
            Type dropType;
            // Lookup upper-cases the extension the same way; an unregistered extension yields
            // null.
            if (!dropTypes.TryGetValue(ext.ToUpperInvariant(), out dropType))
            {
                return null;
            }

            return dropType;
        }
    }
}
