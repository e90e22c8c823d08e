/*
 * Manages one current workspace through its whole life: creating it from a type or from an XML
 * template, opening it from a file, saving it as XML together with a JavaScript export, and
 * closing it. The public entry points Create, Open, Save and Close hand their work to the Core
 * methods, mostly inside ExceptionHandler.Handle so that failures are reported to the handler.
 * Shared state is the current workspace, a .lock file kept open beside the workspace file, the
 * selected items and a table of drop types keyed by file extension. Create and Open both read the
 * dependencies file, load extension assemblies and register their types before deserializing, then
 * bind script variables, open a journal, attach undo/redo and publish an Opened message. CloseCore
 * undoes these steps and clears the services.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ModelCore.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;



namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Subclasses supply the workspace file extension, InitializeWorkspace, and the concept
    /// editing, template and scripting operations declared abstract here.
    /// </summary>
    public abstract class WorkspaceServiceBase : IWorkspaceService, ILocalizable
    {
        /// <summary>
        /// Sets IsOpeningWorkspace for the length of a using block: true on construction, false on
        /// Dispose, so the flag is reset even when the wrapped code throws. The flag is a plain
        /// bool, so nested scopes are not counted and the first Dispose clears it.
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
                    workspaceService.IsOpeningWorkspace = false;
            }
        }

        /// <summary>
        /// Keys passed to FormatLocalizedString, TraceLocalizedLine and TraceError to build traced
        /// lines and exception messages.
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
            FailToExecuteCommandInputFile
        }

        /// <summary>
        /// Written next to each saved workspace file by StoreDependencies, and read from the folder
        /// of the workspace or template by ReadDependencies before its extensions are loaded.
        /// </summary>
        private const string DependenciesFile = @"dependencies.json";
        /// <summary>
        /// Shared by the timestamped journals, the root journal, the clean export written on Save
        /// and the journal that Create deletes when it overwrites an existing workspace.
        /// </summary>
        private const string JournalFileExtension = @".js";
        private readonly IRecentWorkspacesService recentWorkspacesService;
        private readonly IExtensionService extensionService;
        private readonly IApplicationConstants applicationConstants;
        private readonly IApplicationService applicationService;

        /// <summary>
        /// The one open workspace, or null when none is open; CreateCore and OpenCore replace it
        /// and CloseCore sets it back to null.
        /// </summary>
        private IWorkspace currentWorkspace;
        /// <summary>
        /// Handle of the .lock file held for the current workspace; it is non-null only while a
        /// lock is held, and Unlock closes it and deletes the file at lockPath.
        /// </summary>
        private Stream lockFile;
        private string lockPath;
        /// <summary>
        /// Keys are stored upper-cased, so lookups ignore case: registering ".xml" and then asking
        /// for ".XML" finds the same entry.
        /// </summary>
        private readonly Dictionary<string, Type> dropTypes = new Dictionary<string, Type>();
        /// <summary>
        /// Holds a list copy of the last selection passed to SetSelectedItems; it starts empty and
        /// CloseCore resets it to empty.
        /// </summary>
        private IList<SelectedItem> selectedItems = new List<SelectedItem>();

        protected WorkspaceServiceBase(
            IContainerFacade containerFacade,
            IObjectFactory objectFactory,
            ISerializationService serializationService,
            IJournalService journalService,
            IJsonSerializer jsonSerializer, ISaveFileDialogService saveFileDialogService, IOutputService outputService, IEventAggregator eventAggregator, IUndoRedoService undoRedoService, IExceptionHandler exceptionHandler, ILocalizationService localizationService, IPreferencesService preferencesService, IMessageBoxService messageBoxService, IRecentWorkspacesService recentWorkspacesService, IJavaScriptExportService javaScriptExportService, IChangeNotificationService changeNotificationService, IExtensionService extensionService, IScriptingService scriptingService, IScriptBuilder scriptBuilder, IDependencyManager dependencyManager, IApplicationConstants applicationConstants, IApplicationService applicationService, IExceptionService exceptionService, ILicenseService licenseService)
        {
            ContainerFacade = containerFacade;
            MessageBoxService = messageBoxService;
            this.recentWorkspacesService = recentWorkspacesService;
            this.extensionService = extensionService;
            this.applicationConstants = applicationConstants;
            ApplicationService = applicationService;
            ScriptingService = scriptingService;
            ScriptBuilder = scriptBuilder;
            ObjectFactory = objectFactory;
            SerializationService = serializationService;
            JsonSerializer = jsonSerializer;
            SaveFileDialogService = saveFileDialogService;
            OutputService = outputService;
            JournalService = journalService;
            EventAggregator = eventAggregator;
            ExceptionHandler = exceptionHandler;
            PreferencesService = preferencesService;
            UndoRedoService = undoRedoService;
            LocalizationService = localizationService;
            JavaScriptExportService = javaScriptExportService;
            ChangeNotificationService = changeNotificationService;
            // Locking is on by default. With it off, Lock always succeeds without creating a file,
            // IsLocked always reports false and Unlock does nothing.
            LockWorkspaces = true;
            DependencyManager = dependencyManager;
            ExceptionService = exceptionService;
            LicenseService = licenseService;
		}

        public IDependencyManager DependencyManager { get; }
        protected abstract string WorkspaceExtension { get; }

        public abstract void Archive(string fileName);

        public abstract bool CanPaste(ICompositeConcept target);

        public abstract void Copy(IEnumerable<IConcept> sources);

        public abstract void Copy(IConcept concept, ICompositeConcept target, int index);

        public abstract IConcept CreateConcept(Type type, IConcept parentConcept, string name = null);

        public abstract void DeleteConcept(IConcept concept);

        public abstract void ExecuteCommandFile(string filePath, bool undoTransaction = true);

        public abstract void Paste(ICompositeConcept target);

        public abstract void ExportAsTemplate(IConcept concept, string filePath);

        public abstract IConcept ImportTemplate(ICompositeConcept parentConcept, string filePath);

        public abstract object ExecuteScript(string currentCommand, ScriptExecutionOptions options);

        public abstract UndoTransactionScope BeginInvokeMethodUndoScope(string assignTo, IScriptableObject instance, string methodName, params object[] arguments);

        protected abstract void InitializeWorkspace();

        /// <summary>
        /// Set and cleared by OpenWorkspaceScope while Open runs, and while Create runs unless
        /// ThrowExceptions is set.
        /// </summary>
        public bool IsOpeningWorkspace { get; set; }

        public string StartupDirectory { get; set; }

        public bool LockWorkspaces { get; set; }

        /// <summary>
        /// When true, Create calls CreateCore directly, so exceptions reach the caller and no
        /// OpenWorkspaceScope is entered.
        /// </summary>
        public bool ThrowExceptions { get; set; }

        public IContainerFacade ContainerFacade { get; private set; }
        protected IScriptingService ScriptingService { get; private set; }
        protected IScriptBuilder ScriptBuilder { get; private set; }
        protected IMessageBoxService MessageBoxService { get; private set; }
        protected IExceptionService ExceptionService { get; private set; }
        protected ILicenseService LicenseService { get; private set; }
        protected IEventAggregator EventAggregator {get; private set; }
        protected IExceptionHandler ExceptionHandler { get; private set; }
        protected IJournalService JournalService { get; private set; }
        protected IJsonSerializer JsonSerializer { get; private set; }
        protected ISaveFileDialogService SaveFileDialogService { get; private set; }
        protected ILocalizationService LocalizationService { get; private set; }
        protected IChangeNotificationService ChangeNotificationService { get; private set; }
        protected IObjectFactory ObjectFactory { get; private set; }
        protected IOutputService OutputService { get; private set; }
        protected IPreferencesService PreferencesService { get; private set; }
        protected ISerializationService SerializationService { get; private set; }
        protected IUndoRedoService UndoRedoService { get; private set; }
        protected IJavaScriptExportService JavaScriptExportService { get; private set; }
        protected IApplicationService ApplicationService { get; private set; }

        /// <summary>
        /// Reads the same field that GetCurrentWorkspace returns; it is null when no workspace is
        /// open.
        /// </summary>
        protected IWorkspace CurrentWorkspace => currentWorkspace;

        ILocalizationService ILocalizable.LocalizationService => LocalizationService;

        public void Close()
        {
            CloseCore();
        }

        /// <summary>
        /// The target path joins the trimmed folder and name with the workspaceExtension argument.
        /// For example, location C:\W, folder " P " and name "A " with ".ws" give C:\W\P\A.ws. When
        /// an extension is given and that file already exists, the file is locked and then deleted
        /// together with its .js journal before the new workspace is built.
        /// </summary>
        public void Create(Type workspaceType, string location, string folderName, string name, string templateFile = null, string inputUnitFile = null, string workspaceExtension = null, string commandFile = null)
        {
            var workspaceRoot = Path.Combine(location, folderName.Trim());
            var workspaceFile = Path.GetFullPath(Path.Combine(workspaceRoot, name.Trim() + workspaceExtension));
            if (!string.IsNullOrWhiteSpace(workspaceExtension) && File.Exists(workspaceFile))
            {
                // Taking the lock first means an existing workspace whose .lock file is held open
                // elsewhere fails here with an exception instead of being deleted. Because Lock
                // releases any earlier lock once the new one is taken, the lock of a workspace
                // that is already open here is given up.
                if (!Lock(workspaceFile))
                {
                    string applicationName = ApplicationUtilities.GetApplicationName();
                    throw new InvalidOperationException(this.FormatLocalizedString(LocalizationKeys.WorkspaceCannotBeDeleted, name, workspaceFile, applicationName));
                }

                // Each delete goes through ExceptionHandler.Handle with the path it concerns, so a
                // failing delete is reported against that file.
                ExceptionHandler.Handle(workspaceFile, () => File.Delete(workspaceFile));

                var journalFile = Path.ChangeExtension(workspaceFile, JournalFileExtension);
                ExceptionHandler.Handle(journalFile, () => File.Delete(journalFile));
            }

            // CreateCore combines location and folderName again on its own and builds the file
            // name from the WorkspaceExtension property, not from the workspaceExtension argument
            // used above.
            Action createWorkspace = () => CreateCore(workspaceType, location, folderName, name, templateFile, inputUnitFile, commandFile);
            if (ThrowExceptions)
            {
                createWorkspace();
                return;
            }

            // The scope sits inside the handled block, so IsOpeningWorkspace is cleared again
            // before ExceptionHandler deals with any exception CreateCore throws.
            ExceptionHandler.Handle(workspaceRoot, () =>
            {
                using (new OpenWorkspaceScope(this))
                {
                    createWorkspace();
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
            EventAggregator.Publish(new UpdateModifiedStateMessage());
            // UpdateModifiedStateMessage is published before the flag is read. The method returns
            // false when no workspace is open.
            return GetCurrentWorkspace() != null && GetCurrentWorkspace().IsModified;
        }

        /// <summary>
        /// OpenCore runs inside a ModelTransaction and an OpenWorkspaceScope. Complete is reached
        /// only if OpenCore returns without throwing, and the scope is disposed first, so
        /// IsOpeningWorkspace is already false when the transaction completes.
        /// </summary>
        public void Open(string workspacePath, string commandInputFile = null)
        {
            if (!ExceptionHandler.Handle(workspacePath, () =>
            {
                using (var transaction = new ModelTransaction(UndoRedoService, ChangeNotificationService as IChangeNotificationServiceControl))
                {
                    using (new OpenWorkspaceScope(this))
                    {
                        OpenCore(workspacePath, commandInputFile);
                    }

                    transaction.Complete();
                }
            }))
            {
                // When Handle returns false, this releases whichever lock is held. After OpenCore
                // has failed partway, that is the lock on the new path.
                Unlock();
            }
        }

        public void Import(string resource)
        {
            Console.WriteLine($"TODO: Importing {resource}");
        }

        /// <summary>
        /// A later registration for the same extension, in any letter case, replaces the earlier
        /// one. A null ext throws from ToUpperInvariant.
        /// </summary>
        public void RegisterDropTypes(string ext, Type conceptType)
        {
            dropTypes[ext.ToUpperInvariant()] = conceptType;
        }

        public Type GetDropConceptType(string ext)
        {
            Type conceptType;
            // Returns null for an extension that was never registered.
            return dropTypes.TryGetValue(ext.ToUpperInvariant(), out conceptType) ? conceptType : null;
        }

        /// <summary>
        /// Writes the workspace file through SaveCore, then a JavaScript export named after the
        /// workspace with "_clean_", a local yyyy-MM-dd_HH-mm-ss stamp and .js, in the same folder.
        /// The modified flag is cleared and Saved is published only when both writes finish inside
        /// the handled block. Two saves within the same second write to the same clean file name,
        /// and the second overwrites the first.
        /// </summary>
        public virtual void Save()
        {
            EventAggregator.Publish(new UpdateModifiedStateMessage());
            var workspace = currentWorkspace;
            if (workspace != null)
            {
                var filePath = workspace.GetFileName();
                var cleanFile = Path.GetFileNameWithoutExtension(filePath) + "_clean_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + JournalFileExtension;
                cleanFile = Path.Combine(Path.GetDirectoryName(workspace.GetFileName()), cleanFile);

                ExceptionHandler.Handle(filePath, () =>
                {
                    SaveCore(filePath);
                    SaveAsCleanJavaScriptCore(currentWorkspace, cleanFile);

                    currentWorkspace.IsModified = false;
                    PublishWorkspaceChangedMessage(WorkspaceChangeAction.Saved);
                });
            }
        }

        /// <summary>
        /// Returns silently when no workspace is open, even for a null filePath. A relative path is
        /// resolved against the folder of the workspace file, for example out\a.js next to
        /// C:\W\P\A.ws becomes C:\W\P\out\a.js. An absolute path is used as it is.
        /// </summary>
        public void SaveAsScript(string filePath)
        {
            if (currentWorkspace == null)
            {
                return;
            }

            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            if (!Path.IsPathRooted(filePath))
            {
                // Relative path, save file relative to workspace root directory.
                var rootDirectory = Path.GetDirectoryName(currentWorkspace.GetFileName());
                if (string.IsNullOrEmpty(rootDirectory))
                {
                    throw new InvalidOperationException("Workspace root directory does not exist.");
                }

                var fullFilePath = Path.Combine(rootDirectory, filePath);
                ExceptionHandler.Handle(() => SaveAsCleanJavaScriptCore(this.GetCurrentWorkspace(), fullFilePath));
            }
            else
            {
                // Absolute path, just save the file in the specified location.
                ExceptionHandler.Handle(() => SaveAsCleanJavaScriptCore(this.GetCurrentWorkspace(), filePath));
            }

            // The path is recorded as written by the caller, not as resolved, with backslashes and
            // quotes escaped for a script string literal. For example, out\a.js becomes
            // SaveAsScript("out\\a.js");. The action is added after the handled export, whatever
            // its outcome.
            var escapedFilePath = filePath.Replace(@"\", @"\\").Replace("\"", "\\\"");
            var script = $"SaveAsScript(\"{escapedFilePath}\");";
            UndoRedoService.AddUndoRedoAction(new CompositeUndoRedoAction(script));
        }


        /// <summary>
        /// Exports only the given concept and what it contains, through the same export used for
        /// the clean workspace file. Null arguments throw before anything is written.
        /// </summary>
        public virtual void SaveAsCommandFile(IConcept concept, string filePath)
        {
            if (concept == null)
            {
                throw new ArgumentNullException(nameof(concept));
            }

            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            ExceptionHandler.Handle(() => SaveAsCleanJavaScriptCore(concept, filePath));
        }

        /// <summary>
        /// Writes only the serialized workspace and its dependencies file. Unlike Save it makes no
        /// clean export, leaves the modified flag alone and publishes nothing. It does nothing when
        /// no workspace is open.
        /// </summary>
        public void SaveTemplate(string fileName)
        {
            if (currentWorkspace != null)
            {
                ExceptionHandler.Handle(() => SaveCore(fileName));
            }
        }

        /// <summary>
        /// The items are copied with ToList, so later changes to the caller's sequence do not alter
        /// the stored selection; a null sequence throws ArgumentNullException. The sender is passed
        /// on in SelectionChangedMessage.
        /// </summary>
        public void SetSelectedItems(object sender, IEnumerable<SelectedItem> items)
        {
            selectedItems = items.ToList();

            EventAggregator.Publish(new SelectionChangedMessage(sender, selectedItems));
        }

        /// <summary>
        /// The local variable hides the field. The file name is read after Save but before Close,
        /// because Close clears the workspace. The restart gets the path without its extension, for
        /// example C:\W\P\A.ws becomes C:\W\P\A.
        /// </summary>
        public void SaveAndRestart()
        {
            var currentWorkspace = GetCurrentWorkspace();
            if (currentWorkspace == null)
            {
                ApplicationService.Restart();
            }
            else
            {
                Save();
                var fullPath = currentWorkspace.GetFileName();
                Close();

                var directory = Path.GetDirectoryName(fullPath) ?? string.Empty;
                var name = Path.GetFileNameWithoutExtension(fullPath) ?? string.Empty;
                ApplicationService.Restart(Path.Combine(directory, name));
            }
        }

        /// <summary>
        /// With a null location, the default name is returned without a number. Otherwise numbers
        /// are appended from 1 until no folder of that name exists in location, so if the default
        /// is Workspace and folders Workspace1 and Workspace2 exist, the result is Workspace3. Only
        /// folders are checked, not files.
        /// </summary>
        public string GetNextFreeNewWorkspaceName(string location)
        {
            var name = applicationConstants.DefaultNewWorkspaceName;
            if (location == null)
            {
                return name;
            }

            var index = 1;
            var workspaceName = name + index;
            while (Directory.Exists(Path.Combine(location, workspaceName)))
            {
                index++;
                workspaceName = name + index;
            }

            return workspaceName;
        }

        /// <summary>
        /// A null root writes nothing. A missing target folder is created and an existing file is
        /// overwritten. Product name and version come from the entry assembly, or from this
        /// assembly when there is no entry assembly. A root that is not an IScriptableObject makes
        /// the cast throw InvalidCastException.
        /// </summary>
        protected void SaveAsCleanJavaScriptCore(IConcept root, string filePath)
        {
            if (root == null)
            {
                return;
            }

            var directory = Path.GetDirectoryName(filePath);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                var entryAssembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                var productName = entryAssembly.GetProductName();
                var productVersion = entryAssembly.GetSesamVersionString();
                JavaScriptExportService.Export((IScriptableObject)root, stream, productName, productVersion);
            }
        }

        /// <summary>
        /// A null path throws even when no workspace is open, and the target folder is created
        /// before the workspace is checked. An XML or JSON format writes the serialized workspace;
        /// any other format leaves the file created empty. The dependencies file is written after
        /// the workspace stream is closed, into the same folder.
        /// </summary>
        protected void SaveCore(string filePath, bool saveAsTemplate = false, SerializationFormat format = SerializationFormat.XML)
        {
            if (filePath == null)
            {
                throw new ArgumentNullException("filePath");
            }

            var directory = Path.GetDirectoryName(filePath);
            if (directory != null && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }


            if (currentWorkspace != null)
            {
                currentWorkspace.OnSerializing();

                // Save all workspace variables to preserve variable bindings.
                currentWorkspace.Variables.Clear();
                // Only variables whose value is a Concept are kept, each stored by its concept
                // path so that BindVariables can find the concept again after loading; values such
                // as numbers or strings are dropped.
                var variables = ScriptingService.GetAllVariables();
                foreach (var variable in variables)
                {
                    var value = ScriptingService.GetValue(variable);
                    var concept = value as Concept;
                    if (concept != null)
                    {
                        currentWorkspace.Variables.Add(new WorkspaceVariable
                        {
                            Name = variable,
                            ConceptPath = concept.GetConceptPath()
                        });
                    }
                }

                using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    switch (format)
                    {
                        case SerializationFormat.XML:
                            SerializationService.Serialize(currentWorkspace, fileStream, SerializationFormat.XML);
                            break;
                        case SerializationFormat.JSON:
                            SerializationService.Serialize(currentWorkspace, fileStream, SerializationFormat.JSON);
                            break;
                    }
                }

                StoreDependencies(Path.GetDirectoryName(filePath));
            }
        }

        /// <summary>
        /// Does nothing when no workspace is open. The order matters: pending updates finish before
        /// the journal, undo history and change notifications are cleared, and OnClosing runs while
        /// currentWorkspace is still set. The field is cleared before OnClosed, so the Closed
        /// message carries a null workspace.
        /// </summary>
        protected void CloseCore()
        {
            if (currentWorkspace == null)
            {
                return;
            }

            this.TraceLocalizedLine(LocalizationKeys.ClosingWorkspace);
            this.TraceLine();

            // Wait for all pending update operations to finish
            ChangeNotificationService.WaitOnUpdate(-1);

            JournalService.CloseJournal();
            UndoRedoService.Clear();
            ChangeNotificationService.Clear();

            // Releases whatever lockFile holds. OpenCore sets its new lock aside around this call
            // so that its new lock survives.
            Unlock();
            OnClosing();
            Unbindvariables(currentWorkspace);

            SetSelectedItems(this, Enumerable.Empty<SelectedItem>());
            currentWorkspace = null;

            OnClosed();
        }

        /// <summary>
        /// Relies on CloseCore having checked that a workspace is open. Every IWorkspaceObject
        /// descendant gets OnClosing before the Closing message is published.
        /// </summary>
        protected virtual void OnClosing()
        {
            this.CurrentWorkspace.GetDescendants<IWorkspaceObject>(true).ForEach(w => w.OnClosing());

            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closing);
        }

        /// <summary>
        /// Runs after currentWorkspace is cleared, so subscribers receive Closed with no workspace;
        /// the journal and output are cleared afterwards.
        /// </summary>
        protected virtual void OnClosed()
        {
            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Closed);

            JournalService.Clear();
            OutputService.Clear();
        }

        /// <summary>
        /// Closes any open workspace first. It builds the workspace from the template if one is
        /// given, and otherwise from the type as an empty workspace. It then sets the file name and
        /// preferences, marks the workspace as modified, creates the folder, records it in the
        /// recent list, binds variables, opens a journal, attaches undo/redo and takes the lock.
        /// The journal starts with a full JavaScript export of the new workspace. Commands from
        /// commandFile run last, and the undo history is cleared afterwards so they cannot be
        /// undone.
        /// </summary>
        protected virtual void CreateCore(Type workspaceType, string location, string folderName, string name, string templateFile, string inputUnitFile, string commandFile)
        {
            var workspaceRoot = Path.Combine(location.Trim(), folderName.Trim());
            this.TraceLocalizedLine(LocalizationKeys.CreatingWorkspace, workspaceRoot, templateFile);
            if (currentWorkspace != null)
            {
                Close();
            }

            this.TraceLine();
            var workspaceFile = Path.GetFullPath(Path.Combine(workspaceRoot, name + WorkspaceExtension));
            if (templateFile != null)
            {
                try
                {
                    // Each Id value gets its own fresh GUID, and every textual occurrence of that
                    // value is replaced with the same GUID. For example, an Id "a1" and a
                    // reference to "a1" elsewhere in the file both end up with one new GUID, so
                    // links inside the template stay consistent while the copy gets new
                    // identities.
                    List<string> idList = this.GetListOfUsedIds(templateFile);
                    MemoryStream newTemplateFile = this.GetMemoryCopyStreamOfFileWhereAllIdsOfTheListAreTextuallyReplaced(templateFile, idList);

                    // Dependencies and extensions are loaded before deserializing, so that the
                    // extension concept types are already registered with the object factory,
                    // serializer and scripting service.
                    ReadDependencies(Path.GetDirectoryName(templateFile));
                    var extensions = DependencyManager.LoadDependencies();
                    LoadExtensions(extensions);

                    currentWorkspace = (IWorkspace)SerializationService.Deserialize(newTemplateFile, SerializationFormat.XML);
                }
                catch (Exception exception)
                {
                    // The exception is traced and then rethrown unchanged, so the caller of Create
                    // still sees it.
                    ExceptionService.Trace(exception);
                    throw;
                }
            }

            if (currentWorkspace == null)
            {
                // Also reached when the template path deserialized to null.
                currentWorkspace = CreateEmptyWorkspace(name, workspaceType);
            }

            if (currentWorkspace != null)
            {
                currentWorkspace.SetFileName(workspaceFile);
                if (templateFile != null)
                    currentWorkspace.InitializeTemplate();
                if (inputUnitFile != null)
                    currentWorkspace.SetInputUnits(inputUnitFile);

                currentWorkspace.InitializeFromPreferences(PreferencesService);
                InitializeWorkspace();

                // A newly created workspace counts as unsaved until the first Save.
                currentWorkspace.IsModified = true;
            }

            if (!Directory.Exists(workspaceRoot))
                Directory.CreateDirectory(workspaceRoot);

            AddOrUpdateRecentWorkspaceItem(workspaceFile);

            BindVariables(currentWorkspace);
            OpenJournal();
            InitializeUndoRedo();
            Lock(workspaceFile);

            using (var stream = new MemoryStream())
            {
                JavaScriptExportService.Export(CurrentWorkspace as IScriptableObject, stream);

                // The export leaves the stream at its end, so it is rewound before it is read into
                // the journal.
                stream.Seek(0, SeekOrigin.Begin);

                using (var reader = new StreamReader(stream))
                {
                    var text = reader.ReadToEnd();
                    JournalService.Append(text);
                }
            }

            if (!string.IsNullOrWhiteSpace(commandFile))
            {
                ExecuteCommandFile(commandFile);
                // Clearing here keeps the setup commands out of the undo history of the new
                // workspace.
                UndoRedoService.Clear();
            }

            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }

        /// <summary>
        /// A missing dependencies file falls back to InitializeDependencies. Other errors, such as
        /// a missing folder, which raises DirectoryNotFoundException rather than
        /// FileNotFoundException, propagate to the caller.
        /// </summary>
        private void ReadDependencies(string directory)
        {
            try
            {

                using (var stream = File.OpenRead(Path.Combine(directory, DependenciesFile)))
                {
                    DependencyManager.ReadDependencies(stream);
                }

            }
            catch (FileNotFoundException)
            {
                DependencyManager.InitializeDependencies();
            }
        }

        private void StoreDependencies(string directory)
        {
            // File.Create overwrites any existing dependencies file.
            using (var stream = File.Create(Path.Combine(directory, DependenciesFile)))
            {
                DependencyManager.StoreDependencies(stream);
            }
        }

        /// <summary>
        /// The composed extension folders replace any earlier set. Each IExtension's assembly is
        /// registered, so an assembly holding two extensions is registered twice.
        /// </summary>
        private void LoadExtensions(IEnumerable<string> extensions)
        {
            extensionService.ExtensionFolders = extensions.ToArray();
            extensionService.Compose();

            foreach (var extension in extensionService.Get<IExtension>())
            {
                var assembly = extension.GetType().Assembly;
                RegisterExtensionConceptTypes(assembly, ObjectFactory, SerializationService, ScriptingService);
            }
        }

        private void RegisterExtensionConceptTypes(Assembly assembly, IObjectFactory objectFactory, ISerializationService serializationService, IScriptingService scriptingService)
        {
            objectFactory.RegisterAssembly(assembly);
            serializationService.RegisterConceptTypes(assembly);
            AddKnownTypes<IScriptableObject>(scriptingService, assembly);
            AddKnownTypes<Enum>(scriptingService, assembly);
        }

        private void AddKnownTypes<T>(IScriptingService scriptingService, Assembly assembly)
        {
            // Only public, non-abstract types assignable to T are added. With T = Enum, this picks
            // out the public enum types of the assembly.
            Type[] types = assembly.GetTypes().Where(type => typeof(T).IsAssignableFrom(type) && !type.IsAbstract && type.IsPublic).ToArray();
            foreach (var type in types)
            {
                scriptingService.AddKnownType(type);
            }
        }

        /// <summary>
        /// Collects the text of every element named Id at any depth below the root, matched by
        /// local name and so regardless of XML namespace. A document without a root gives an empty
        /// list; a load failure is traced and gives null.
        /// </summary>
        private List<string> GetListOfUsedIds(string templateFile)
        {
            try
            {
                XDocument workXmlDocument = XDocument.Load(templateFile);
                return workXmlDocument.Root == null ? new List<string>() : (from node in workXmlDocument.Root.Descendants()
                    where node.Name.LocalName == "Id"
                    select node.Value).ToList();
            }
            catch (Exception exception)
            {
                ExceptionService.Trace(exception);
            }

            return null;
        }

        /// <summary>
        /// Reads the whole file as text, applies the Id replacements and returns a UTF-8 memory
        /// stream positioned at its start. Failures are traced and give null.
        /// </summary>
        private MemoryStream GetMemoryCopyStreamOfFileWhereAllIdsOfTheListAreTextuallyReplaced(string templateFile, List<string> idList)
        {
            try
            {
                using (var reader = new StreamReader(templateFile))
                {
                    string readerText = reader.ReadToEnd();
                    foreach (var id in idList)
                    {
                        readerText = readerText.Replace(id, Guid.NewGuid().ToString());
                    }

                    var newStream = new MemoryStream(Encoding.UTF8.GetBytes(readerText));
                    return newStream;
                }
            }
            catch (Exception exception)
            {
                ExceptionService.Trace(exception);
            }

            return null;
        }

        private IWorkspace CreateEmptyWorkspace(string name, Type type)
        {
            // The workspace is created with a null parent and the given name.
            return (IWorkspace)ObjectFactory.CreateObject(type, null, name);
        }

        private void InitializeUndoRedo()
        {
            // Only the concrete UndoRedoService takes the workspace as its modifiable target;
            // other implementations are left untouched.
            var undoRedoService = UndoRedoService as UndoRedoService;
            if (undoRedoService != null)
            {
                undoRedoService.Modifiable = GetCurrentWorkspace();
            }
        }

        /// <summary>
        /// The lock file is the workspace path with its extension changed, for example A.ws gives
        /// A.lock. Since this process also holds its own lock with FileShare.None, locking a path
        /// it already holds fails as well. Only IOException yields false; other exceptions, such as
        /// UnauthorizedAccessException, propagate to the caller.
        /// </summary>
        private bool Lock(string path)
        {
            if (LockWorkspaces == false)
                return true;

            try
            {
                var newLockPath = Path.ChangeExtension(path, ".lock");
                // FileShare.None makes a second open fail with an IOException while the lock is
                // held, and that failure is how a lock held elsewhere is detected. An earlier
                // lock is released only after the new one has been taken.
                var newLockFile = File.Open(newLockPath, FileMode.Create, FileAccess.Write, FileShare.None);
                Unlock();
                lockPath = newLockPath;
                lockFile = newLockFile;
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Tries to take the lock and asks Retry/Cancel each time it fails. It returns false once
        /// the lock is taken, leaving it held, and true only when the user picks Cancel.
        /// </summary>
        private bool IsLocked(string path)
        {
            if (LockWorkspaces == false)
                return false;

            while (!Lock(path))
            {
                var fileName = Path.GetFileNameWithoutExtension(path);
                var applicationName = ApplicationUtilities.GetApplicationName();
                var text = this.FormatLocalizedString(LocalizationKeys.WorkspaceLocked, fileName, path, applicationName);
                var caption = applicationName;
                this.TraceLine(text);
                if (MessageBoxService.Show(text, caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A missing file is traced and the current workspace stays open. After the lock is taken,
        /// the current workspace closes. Then dependencies and extensions load, the file is
        /// deserialized and the workspace is set up. Errors from the command input file are traced,
        /// not thrown, and its commands run without an undo transaction. The modified flag is
        /// cleared last, so changes made by the command file or by resolving lists do not mark the
        /// workspace as modified.
        /// </summary>
        private void OpenCore(string path, string commandInputFile = null)
        {
            if (!File.Exists(path))
            {
                this.TraceLocalizedLine(LocalizationKeys.WorkspaceNotFound, path);
                return;
            }

            if (IsLocked(path))
                return;

            // The lock on the new path is taken before the current workspace closes, so a failed
            // open leaves the current workspace untouched. The new lock is set aside while Close
            // runs, so its Unlock does not release the lock file of the opened workspace.
            var newLockFile = lockFile;
            lockFile = null;
            Close();
            lockFile = newLockFile;

            this.TraceLine();
            this.TraceLocalizedLine(LocalizationKeys.OpeningWorkspace, path);
            // Dependencies are read from the workspace's own folder before deserializing, so that
            // extension concept types are registered first.
            ReadDependencies(Path.GetDirectoryName(path));

            var extensions = DependencyManager.LoadDependencies();

            LoadExtensions(extensions);

            using (var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                currentWorkspace = (IWorkspace)SerializationService.Deserialize(fileStream, SerializationFormat.XML);
            }

            // By this point the previous workspace is already closed, so a null result leaves no
            // workspace open, and the new lock is released.
            if (currentWorkspace == null)
            {
                Unlock();
                return;
            }

            currentWorkspace.SetFileName(path);

            AddOrUpdateRecentWorkspaceItem(path);

            InitializeWorkspace();
            BindVariables(currentWorkspace);
            OpenJournal();
            InitializeUndoRedo();

            if (!string.IsNullOrWhiteSpace(commandInputFile))
            {
                try
                {
                    ExecuteCommandFile(commandInputFile, false);
                }
                catch (Exception e)
                {
                    this.TraceError(LocalizationKeys.FailToExecuteCommandInputFile, string.Join(Environment.NewLine, e.Flatten().Select(x => x.Message)));
                }
            }

            ResolveReferentialLists();

            this.currentWorkspace.IsModified = false;

            PublishWorkspaceChangedMessage(WorkspaceChangeAction.Opened);
        }

        /// <summary>
        /// Looks only two levels down, at the children of the workspace's children, and finds
        /// public properties of a ReferentialList&lt;&gt; type. Each getter is called only for its
        /// side effects; the returned value is discarded. Undo recording is suspended meanwhile, so
        /// nothing done by the getters lands in the undo history.
        /// </summary>
        private void ResolveReferentialLists()
        {
            using (var scope = new UndoSuspensionScope(CurrentWorkspace.GetUndoRedoService()))
            {
                var modelsWithLists = from model in CurrentWorkspace.GetChildren()
                                      from childModel in model.GetChildren()
                                      from property in childModel.GetType().GetProperties()
                                      where property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(ReferentialList<>)
                                      select new { childModel, property };

                foreach (var modelWithList in modelsWithLists)
                {
                    modelWithList.property.GetMethod.Invoke(modelWithList.childModel, null);
                }
            }
        }

        /// <summary>
        /// Creates a journal named after the workspace with a local yyyy-MM-dd_HH-mm-ss stamp, and
        /// passes the unstamped name.js beside it as the root file. Without a workspace or a
        /// folder, no journal is opened.
        /// </summary>
        private void OpenJournal()
        {
            if (currentWorkspace == null)
            {
                return;
            }

            var baseName = Path.GetFileNameWithoutExtension(currentWorkspace.GetFileName());
            var name = baseName + "_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
            var directory = Path.GetDirectoryName(currentWorkspace.GetFileName());
            if (directory == null)
            {
                return;
            }

            var filePath = Path.Combine(directory, name + JournalFileExtension);
            var rootFilePath = Path.Combine(directory, baseName + JournalFileExtension);

            this.TraceLocalizedLine(LocalizationKeys.CreatingJournal, filePath);

            JournalService.CreateJournal(filePath, rootFilePath);
        }

        private void PublishWorkspaceChangedMessage(WorkspaceChangeAction action)
        {
            // The message carries the current workspace as it is at that moment, which is null for
            // Closed.
            EventAggregator.Publish(new WorkspaceChangedMessage(action, currentWorkspace));
        }

        private void Unlock()
        {
            if (LockWorkspaces == false)
                return;

            // Does nothing when no lock is held. lockPath is left as it was, but it is read only
            // while lockFile is set.
            if (lockFile != null)
            {
                lockFile.Close();
                File.Delete(lockPath);
                lockFile = null;
            }
        }

        /// <summary>
        /// Saved variables, when there are any, take precedence: each name is bound to the concept
        /// found at its stored path. Otherwise every scriptable descendant with a non-blank
        /// variable name is bound under that name. Without a scripting service, nothing is bound.
        /// </summary>
        private void BindVariables(IWorkspace workspace)
        {
            var scriptingService = workspace.GetScriptingService();
            if (scriptingService == null)
            {
                return;
            }

            if (workspace.Variables.Any())
            {
                foreach (var workspaceVariable in workspace.Variables)
                {
                    var concept = workspace.Find(workspaceVariable.ConceptPath);
                    scriptingService.BindVariable(workspaceVariable.Name, concept);
                }
            }
            else
            {
                var scriptableConcepts = from concept in workspace.GetDescendants<IConcept>(true)
                                         let scriptableObject = concept as IScriptableObject
                                         where scriptableObject != null && !string.IsNullOrWhiteSpace(scriptableObject.GetVariableName())
                                         select concept;


                foreach (var concept in scriptableConcepts)
                {
                    var variableName = ((IScriptableObject)concept).GetVariableName();
                    scriptingService.BindVariable(variableName, concept);
                }
            }
        }

        private void Unbindvariables(IWorkspace workspace)
        {
            var scriptingService = workspace.GetScriptingService();
            // Does nothing when the workspace has no scripting service.
            scriptingService?.UnbindAllVariables();
        }

        /// <summary>
        /// The entry is stamped with the current local time. When an existing entry equals the new
        /// one, its pinned state is carried over, so reopening a pinned workspace keeps it pinned.
        /// </summary>
        private void AddOrUpdateRecentWorkspaceItem(string path)
        {
            var recentItem = new RecentWorkspaceItem
            {
                FullPath = path,
                LastOpenedTime = DateTime.Now
            };

            var currentItem = recentWorkspacesService.GetRecentWorkspaceItems(false).FirstOrDefault(item => item.Equals(recentItem));
            if (currentItem != null)
            {
                recentItem.IsPinned = currentItem.IsPinned;
            }

            recentWorkspacesService.AddOrUpdateRecentWorkspaceItem(recentItem);
        }
    }
}
