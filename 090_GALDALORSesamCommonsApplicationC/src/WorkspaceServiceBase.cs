/*
 * Manages one current workspace of type T: creating it from a template or empty, opening it from
 * an XML file, saving, closing, and holding the selection. Create and open share one sequence: set
 * the file name, initialize and attach, bind scripting variables, open a log and journal beside
 * the file, point undo/redo at it, and publish Opened. Ownership is marked by a .lock file beside
 * the workspace file, held open without sharing in lockFile and released on close. Public entry
 * points route their core work through ExceptionHandler.Handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.IO.NET;
using GALDALOR.Sesam.Commons.ModelCore;
using System.IO;
using GALDALOR.BRIX.Rules;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public abstract class WorkspaceServiceBase<T> : WorkspaceServiceBase, IWorkspaceService, ILocalizable
                                                    where T : class, IWorkspace
    {
        private readonly IContainerFacade containerFacade;
        private readonly IMessageBoxService messageBoxService;
        private readonly IRecentWorkspacesService recentWorkspacesService;
        private IWorkspace currentWorkspace;
        /// <summary>
        /// Stays open with FileShare.None while a workspace is owned, so a second Lock on the same
        /// path fails with an IOException; Unlock closes it and deletes lockPath.
        /// </summary>
        private Stream lockFile;
        private string lockPath;
        protected abstract string WorkspaceExtension { get; }
        /// <summary>
        /// Replaced wholesale by SetSelectedItems; starts empty.
        /// </summary>
        private IList<SelectedItem> selectedItems = new List<SelectedItem>();

        protected WorkspaceServiceBase(IContainerFacade containerFacade, IObjectFactory objectFactory, ISerializationService serializationService, IJournalService journalService,
                                       IOutputService outputService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService, IExceptionHandler exceptionHandler,
                                       ILocalizationService localizationService, IPreferencesService preferencesService, IMessageBoxService messageBoxService, IRecentWorkspacesService recentWorkspacesService)
        {
            this.containerFacade = containerFacade;
            this.messageBoxService = messageBoxService;
            this.recentWorkspacesService = recentWorkspacesService;

            ObjectFactory = objectFactory;
            SerializationService = serializationService;
            OutputService = outputService;
            JournalService = journalService;
            EventAggregator = eventAggregator;
            ExceptionHandler = exceptionHandler;
            PreferencesService = preferencesService;
            UndoRedoService = undoRedoService;
            LocalizationService = localizationService;
        }
        ILocalizationService ILocalizable.LocalizationService
        {
            get { return LocalizationService; }
        }

        protected IEventAggregator EventAggregator { get; private set; }
        protected IExceptionHandler ExceptionHandler { get; private set; }
        protected IJournalService JournalService { get; private set; }
        protected ILocalizationService LocalizationService { get; private set; }
        protected IObjectFactory ObjectFactory { get; private set; }
        protected IOutputService OutputService { get; private set; }
        protected IPreferencesService PreferencesService { get; private set; }
        protected ISerializationService SerializationService { get; private set; }
        protected IUndoRedoService UndoRedoService { get; private set; }

        public void Close()
        {
            CloseCore();
        }

        /// <summary>
        /// If workspaceExtension is given and a workspace file already exists in the folder, it is
        /// replaced: e.g. folder D:\Work\Alpha with ".ext" gives D:\Work\Alpha\Alpha.ext, whose
        /// lock would be D:\Work\Alpha\Alpha.lock.
        /// </summary>
        public void Create(string workspaceFolder, string templateFile, string workspaceExtension = null)
        {
            if (!string.IsNullOrWhiteSpace(workspaceExtension))
            {
                var workspaceName = Path.GetFileNameWithoutExtension(workspaceFolder);
                var workspaceFile = Path.GetFullPath(Path.Combine(workspaceFolder.Trim(), workspaceName.Trim() + workspaceExtension));

                if (File.Exists(workspaceFile))
                {
                    // Lock overwrites lockFile and lockPath, so the lock of the currently open
                    // workspace is saved here and restored after the trial lock is released.
                    var heldLockFile = lockFile;
                    var heldLockPath = lockPath;
                    // Failing to lock means another holder has the .lock file open, so the
                    // existing workspace is left alone and the call throws.
                    if (!Lock(workspaceFile))
                    {
                        var wsName = Path.GetFileNameWithoutExtension(workspaceFile);
                        var appName = ApplicationUtilities.GetApplicationName();
                        var message = this.FormatLocalizedString(LocalizationKeys.WorkspaceCannotBeDeleted, wsName, workspaceFile, appName);
                        throw new ApplicationCoreException(message, null);
                    }
                    else
                    {
                        // Unlock here releases only the trial lock just taken; the held values are
                        // put back afterwards so the open workspace keeps its own lock.
                        Unlock();
                        lockFile = heldLockFile;
                        lockPath = heldLockPath;
                        ExceptionHandler.Handle(workspaceFile, () => File.Delete(workspaceFile));
                        // Deletes the whole folder recursively, including anything else stored in
                        // it, before CreateCore builds it again.
                        ExceptionHandler.Handle(workspaceFolder, () => Directory.Delete(workspaceFolder, true));
                    }
                }
            }

            ExceptionHandler.Handle(workspaceFolder, () => CreateCore(workspaceFolder, templateFile));
        }

        public void CreateFromScript(string workspaceFolder, string scriptFile)
        {
            
        }

        public void ExecuteCommandFile(string fileName)
        {
            
        }

        public IWorkspace GetCurrentWorkspace()
        {
            return currentWorkspace;
        }

        public virtual IEnumerable<SelectedItem> GetSelectedItems()
        {
            return selectedItems;
        }

        /// <summary>
        /// The update message is published on every call before the flag is read; with no workspace
        /// the result is false.
        /// </summary>
        public bool IsModified()
        {
            EventAggregator.Publish(new UpdateModifiedStateMessage());
            return GetCurrentWorkspace() != null && GetCurrentWorkspace().IsModified;
        }

        public void Open(string workspacePath)
        {
            ExceptionHandler.Handle(workspacePath, () => OpenCore(workspacePath));
        }

        /// <summary>
        /// Saves to the file name the workspace already carries; does nothing when no workspace is
        /// open.
        /// </summary>
        public virtual void Save()
        {
            EventAggregator.Publish(new UpdateModifiedStateMessage());
            var workspace = currentWorkspace;
            if (workspace != null)
            {
                var filePath = workspace.GetFileName();
                ExceptionHandler.Handle(filePath, () => SaveCore(filePath));
            }
        }

        public abstract void Archive(string fileName);
        public abstract bool CanPaste(ICompositeConcept target);
        public abstract void Copy(IEnumerable<IConcept> sources);
        public abstract IConcept CreateConcept(Type type, IConcept parentConcept, string name = null);
        public abstract void DeleteConcept(IConcept concept);
        public abstract void Paste(ICompositeConcept target);

        public void SaveAsCommandFile(string filename, IConcept concept)
        {
            
        }

        /// <summary>
        /// Writes the workspace to fileName with saveAsTemplate set, so IsModified stays as it is
        /// and no Saved message is published.
        /// </summary>
        public void SaveTemplate(string fileName)
        {
            if (currentWorkspace != null)
                ExceptionHandler.Handle(() => SaveCore(fileName, true));
        }

        public void SetSelectedItems(object sender, IEnumerable<SelectedItem> items)
        {
            // The items are copied into a new list, so later changes to the caller's sequence do
            // not alter the selection.
            selectedItems = items.ToList();
            EventAggregator.Publish(new SelectionChangedMessage(sender, selectedItems));
        }

        /// <summary>
        /// Order matters: log, journal and undo history are closed and the lock released first;
        /// Closing is published while currentWorkspace is still set, and Closed after it is nulled,
        /// so Closed carries a null workspace.
        /// </summary>
        protected void CloseCore()
        {
            if (currentWorkspace == null)
                return;

            this.TraceLocalizedLine(LocalizationKeys.ClosingWorkspace);
            this.TraceLine("");

            JournalService.CloseJournal();
            OutputService.CloseLog();
            UndoRedoService.Clear();

            Unlock();

            OnClosing();
            currentWorkspace.OnDetached();
            currentWorkspace = null;
            OnClosed();
        }

        protected virtual void OnClosing()
        {
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closing);
        }

        protected virtual void OnClosed()
        {
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closed);
        }

        /// <summary>
        /// InitializeWorkspace gives the workspace the container before OnAttached runs.
        /// </summary>
        protected virtual void InitializeWorkspace()
        {
            currentWorkspace.InitializeWorkspace(containerFacade);
            currentWorkspace.OnAttached();
        }

        /// <summary>
        /// Any open workspace is closed first, which also releases its lock; the new lock is taken
        /// only at the end, after the folder exists.
        /// </summary>
        protected virtual void CreateCore(string workspaceFolder, string templateFile)
        {
            this.TraceLocalizedLine(LocalizationKeys.CreatingWorkspace, workspaceFolder, templateFile);

            if (currentWorkspace != null)
                Close();

            this.TraceLine("");
            
            var workspaceFile = CreateFileNameFromFolder(workspaceFolder);

            var workspaceName = Path.GetFileNameWithoutExtension(workspaceFolder);

            if (templateFile != null)
            {
                using (var stream = File.Open(templateFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // A template that fails to deserialize, or is not a T, is traced and the code
                    // falls through to an empty workspace named after the folder.
                    try
                    {
                        currentWorkspace = SerializationService.Deserialize(stream, SerializationFormat.XML) as T;
                    }
                    catch (Exception ex)
                    {
                        this.TraceException(ex);
                    }
                }
            }

            if (currentWorkspace == null)
                currentWorkspace = CreateEmptyWorkspace(workspaceName);

            if (currentWorkspace != null)
            {
                currentWorkspace.SetFileName(workspaceFile);
                // InitializeTemplate runs only for a template and always before
                // InitializeWorkspace.
                if (templateFile != null)
                    currentWorkspace.InitializeTemplate();
                InitializeWorkspace();
                // A new workspace counts as modified because nothing has been written to its file
                // yet.
                currentWorkspace.IsModified = true;
            }

            if (!Directory.Exists(workspaceFolder))
                Directory.CreateDirectory(workspaceFolder);

            AddOrUpdateRecentWorkspaceItem(new RecentWorkspaceItem
            {
                FullPath = workspaceFile,
                LastOpenedTime = DateTime.Now
            });

            BindVariables(currentWorkspace);

            OpenLogAndJournal();
            InitializeUndoRedo();

            // The Boolean from Lock is ignored here, so creation completes even if the lock file
            // cannot be opened.
            Lock(workspaceFile);

            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }

        

        /// <summary>
        /// FileMode.Create overwrites any existing file; a null root writes nothing.
        /// </summary>
        protected void SaveAsCleanJavaScriptCore(IConcept root, string filePath)
        {
            if (root == null)
                return;
            var directoryName = Path.GetDirectoryName(filePath);
            if (directoryName != null && !Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);

            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                SerializationService.Serialize(root, fs, SerializationFormat.JavaScript);
            }
        }


        /// <summary>
        /// FileMode.Create truncates the target before serializing; only XML and JSON write
        /// content, so any other format leaves an empty file.
        /// </summary>
        protected void SaveCore(string filePath, bool saveAsTemplate = false, SerializationFormat format = SerializationFormat.XML)
        {
            if (filePath == null)
                throw new ArgumentNullException("filePath");

            // Ensure path for new workspace is available
            var directoryName = Path.GetDirectoryName(filePath);
            if (directoryName != null && !Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);

            if (currentWorkspace != null)
            {
                this.TraceLocalizedLine(LocalizationKeys.SavingWorkspace, filePath);
                this.TraceLine("");
                // OnSerializing runs before the stream is opened so the workspace can prepare its
                // state for serialization.
                currentWorkspace.OnSerializing();
                using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    switch (format)
                    {
                        case SerializationFormat.XML:
                            SerializationService.Serialize(currentWorkspace, fs, SerializationFormat.XML);
                            break;
                        case SerializationFormat.JSON:
                            SerializationService.Serialize(currentWorkspace, fs, SerializationFormat.JSON);
                            break;
                    }
                }

                // Only a real save clears the modified flag and announces Saved; template saves
                // leave both untouched.
                if (!saveAsTemplate)
                {
                    currentWorkspace.IsModified = false;
                    PublishWorkspaceChangedMessage(WorkspaceChangeAction.Saved);
                }
            }
        }

        private IWorkspace CreateEmptyWorkspace(string workspaceName)
        {
            // The null argument and the workspace name are passed to the factory along with the
            // type T.
            return ObjectFactory.CreateObject<T>(null, workspaceName);
        }

        /// <summary>
        /// The workspace file sits inside its folder and takes the folder's name: folder
        /// D:\Work\Alpha becomes D:\Work\Alpha\Alpha plus WorkspaceExtension.
        /// </summary>
        private string CreateFileNameFromFolder(string folderName)
        {
            var workspaceName = Path.GetFileNameWithoutExtension(folderName);
            return Path.Combine(folderName, workspaceName + WorkspaceExtension);
        }

        /// <summary>
        /// Only the concrete UndoRedoService type has Modifiable set; any other implementation is
        /// left unchanged.
        /// </summary>
        private void InitializeUndoRedo()
        {
            var undoRedoService = UndoRedoService as GALDALOR.Commons.ModelCore.UndoRedoService;
            if (undoRedoService != null)
                undoRedoService.Modifiable = GetCurrentWorkspace();
        }

        /// <summary>
        /// The lock path is the workspace path with its extension replaced by .lock; on success
        /// both fields are overwritten, on an IOException they keep their earlier values and false
        /// is returned; other exceptions propagate.
        /// </summary>
        private bool Lock(string path)
        {
            try
            {
                var newLockPath = Path.ChangeExtension(path, ".lock");
                lockFile = File.Open(newLockPath, FileMode.Create, FileAccess.Write, FileShare.None);
                lockPath = newLockPath;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// A missing file is only traced, leaving the current workspace open.
        /// </summary>
        private void OpenCore(string path)
        {
            if (!File.Exists(path))
            {
                this.TraceLocalizedLine(LocalizationKeys.WorkspaceNotFound, path);
                return;
            }

            var heldLockFile = lockFile;
            var heldLockPath = lockPath;
            // Repeats until the lock is obtained or the user answers No; on No the current
            // workspace and its lock remain untouched.
            while (!Lock(path))
            {
                var workspaceName = Path.GetFileNameWithoutExtension(path);
                var appName = ApplicationUtilities.GetApplicationName();
                var msg = this.FormatLocalizedString(LocalizationKeys.WorkspaceLocked, workspaceName, path, appName);
                var caption = appName;
                this.TraceLine(msg);
                var result = messageBoxService.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                if (result == DialogResult.No)
                    return;
            }

            // Close calls Unlock on whatever lockFile holds, so the previous workspace's lock is
            // swapped in for Close to release, then the new lock is put back.
            var newLockFile = lockFile;
            var newLockPath = lockPath;
            lockFile = heldLockFile;
            lockPath = heldLockPath;
            Close();
            lockFile = newLockFile;
            lockPath = newLockPath;

            this.TraceLine("");
            this.TraceLocalizedLine(LocalizationKeys.OpeningWorkspace, path);

            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                currentWorkspace = SerializationService.Deserialize(stream, SerializationFormat.XML) as T;
            }

            // Close has already run, so if the file does not deserialize to a T no workspace is
            // open and the new lock is released.
            if (currentWorkspace == null)
            {
                Unlock();
                return;
            }

            currentWorkspace.SetFileName(path);

            AddOrUpdateRecentWorkspaceItem(new RecentWorkspaceItem
            {
                FullPath = path,
                LastOpenedTime = DateTime.Now
            });

            InitializeWorkspace();
            BindVariables(currentWorkspace);
            OpenLogAndJournal();
            InitializeUndoRedo();

            // Cleared last because initialization and binding above may have set the flag.
            currentWorkspace.IsModified = false;

            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }



        /// <summary>
        /// Log and journal names combine the workspace name with the current time as
        /// yyyy-MM-dd_HH-mm-ss, giving Alpha_&lt;time&gt;.lis and Alpha_&lt;time&gt;.jsx in the
        /// workspace folder; a new pair is created on each open or create.
        /// </summary>
        private void OpenLogAndJournal()
        {
            if (currentWorkspace == null)
                return;

            var workspaceName = Path.GetFileNameWithoutExtension(currentWorkspace.GetFileName());
            var timestamp = workspaceName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            var directoryName = Path.GetDirectoryName(currentWorkspace.GetFileName());
            if (directoryName == null)
                return;

            var logFile = Path.Combine(directoryName, timestamp + ".lis");
            var journalFile = Path.Combine(directoryName, timestamp + ".jsx");

            this.TraceLocalizedLine(LocalizationKeys.CreatingJournal, journalFile);
            JournalService.CreateJournal(journalFile);

            this.TraceLocalizedLine(LocalizationKeys.CreatingLog, logFile);
            OutputService.CreateLog(logFile);
        }

        private void PublishWorkspaceChangedMessage(WorkspaceChangeAction action)
        {
            // The message carries currentWorkspace as it is at the time of the call, which may be
            // null.
            EventAggregator.Publish(new WorkspaceChangedMessage(action, currentWorkspace));
        }

        /// <summary>
        /// Guarded by lockFile being non-null, so repeated calls are harmless; lockPath is left as
        /// is but unused until the next Lock.
        /// </summary>
        private void Unlock()
        {
            if (lockFile != null)
            {
                lockFile.Close();
                File.Delete(lockPath);
                lockFile = null;
            }
        }

        private void BindVariables(IWorkspace workspace)
        {
            var scriptingService = workspace.GetScriptingService();
            if (scriptingService != null)
            {
                // Only scriptable objects with a non-blank variable name are bound, under that
                // name, to the workspace's scripting service; nothing happens if the workspace has
                // no scripting service.
                foreach (var scriptableObject in workspace.GetDescendants<IConcept>(true).OfType<IScriptableObject>())
                {
                    if (!string.IsNullOrWhiteSpace(scriptableObject.GetVariableName()))
                        scriptingService.BindVariable(scriptableObject.GetVariableName(), scriptableObject);
                }
            }
        }

        private void AddOrUpdateRecentWorkspaceItem(RecentWorkspaceItem item)
        {
            // A matching entry passes its pinned state to the new item, so reopening a workspace
            // refreshes its time without unpinning it.
            var existingItem = recentWorkspacesService.GetRecentWorkspaceItems(false).FirstOrDefault(c => c.Equals(item));
            if (existingItem != null)
                item.IsPinned = existingItem.IsPinned;
            recentWorkspacesService.AddOrUpdateRecentWorkspaceItem(item);
        }
    }
}
